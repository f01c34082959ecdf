/*
 * Translates Korean words into Japanese or English using an encoded tab-separated table. The
 * evolution tables route item, pet and material names through GetLocalizingWord before resolving
 * them to indices.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

public class AfLocalizingWordData
{
    public string m_kJapanWord;
    public string m_kUSAWord;
}


public class AfLocalizingWordTable
{
    /// <summary>
    /// Keyed by the Korean word; later rows with the same word are ignored.
    /// </summary>
    private Dictionary<string, AfLocalizingWordData> m_kLocalizingWordMap = new Dictionary<string, AfLocalizingWordData>();

    public AfLocalizingWordTable()
    {
    }

    public void LoadTable()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "LocalizionWordTable.tsv";
        FileInfo kFileInfo = new FileInfo(kPath);

        if (true == kFileInfo.Exists)
        {
            StreamReader kStreamReader = new StreamReader(kPath, Encoding.UTF8);
            string text = kStreamReader.ReadToEnd();
			text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);
            string[] splitText = Regex.Split(text, "\n");
            int iSplitLength = splitText.Length;
            for (int i = 0; i < iSplitLength; ++i)
            {
                // Rows without at least three cells, blank ones included, are skipped, and cells
                // beyond the third are ignored.
                string[] splitText2 = Regex.Split(splitText[i], "\t");
                if (splitText2.Length < 3)
                {
                    continue;
                }

                string kKORWord = splitText2[0];
                string kJapanWord = splitText2[1];
                string kUSAWord = splitText2[2];
                if (true == m_kLocalizingWordMap.ContainsKey(kKORWord))
                {
                    continue;
                }

                AfLocalizingWordData pkData = new AfLocalizingWordData();
                pkData.m_kJapanWord = kJapanWord;
                pkData.m_kUSAWord = kUSAWord;


                m_kLocalizingWordMap.Add(kKORWord, pkData);
            }
            kStreamReader.Close();
        }
    }

    /// <summary>
    /// Falls back to the given word when it is unknown or the country type is 0. Type 1 maps to the
    /// Japanese column and any other value to the English column.
    /// </summary>
    public string GetLocalizingWord(int a_iCountryType, string a_kKorWord)
    {
        string kValue = a_kKorWord;
        if (false == m_kLocalizingWordMap.ContainsKey(a_kKorWord))
        {
            return kValue;
        }

        if (a_iCountryType != 0)
        {
            AfLocalizingWordData pkData = m_kLocalizingWordMap[a_kKorWord];
            if (a_iCountryType == 1)
            {
                kValue = pkData.m_kJapanWord;
            }
            else
            {
                kValue = pkData.m_kUSAWord;
            }
        }
        return kValue;
    }

}
