/*
 * Maps Korean text to its Japanese and English forms, read from an encoded tab-separated table,
 * and returns the form for a country type. Rows with fewer than three cells are skipped, and the
 * first row for each Korean key wins.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

public class AfLocalizingStringData
{
    public string m_kJapanString;
    public string m_kUSAString;
}


public class AfLocalizingStringTable
{
    /// <summary>
    /// Keyed by the Korean text in column 0.
    /// </summary>
    private Dictionary<string, AfLocalizingStringData> m_kLocalizingStringMap = new Dictionary<string, AfLocalizingStringData>();

    public AfLocalizingStringTable()
    {
    }

    public void LoadTable()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "LocalizionStringTable.tsv";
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
                // A blank line splits into a single cell, so the length check also drops blank
                // lines.
                string[] splitText2 = Regex.Split(splitText[i], "\t");
                if (splitText2.Length < 3)
                {
                    continue;
                }

                string kKORString = splitText2[0];
                string kJapanString = splitText2[1];
                string kUSAString = splitText2[2];
                if (true == m_kLocalizingStringMap.ContainsKey(kKORString))
                {
                    continue;
                }

                AfLocalizingStringData pkData = new AfLocalizingStringData();
                pkData.m_kJapanString = kJapanString;
                pkData.m_kUSAString = kUSAString;


                m_kLocalizingStringMap.Add(kKORString, pkData);
            }
            kStreamReader.Close();
        }
    }

    /// <summary>
    /// Returns the input unchanged when it has no entry or when the country type is 0. Type 1 gives
    /// the Japanese column and any other type the English one; for example, type 2 with a known key
    /// returns that row's third cell.
    /// </summary>
    public string GetLocalizingString(int a_iCountryType, string a_kKorString)
    {
        string kValue = a_kKorString;
        if (false == m_kLocalizingStringMap.ContainsKey(a_kKorString))
        {
            return kValue;
        }

        if (a_iCountryType != 0)
        {
            AfLocalizingStringData pkData = m_kLocalizingStringMap[a_kKorString];
            if (a_iCountryType == 1)
            {
                kValue = pkData.m_kJapanString;
            }
            else
            {
                kValue = pkData.m_kUSAString;
            }
        }
        return kValue;
    }

}
