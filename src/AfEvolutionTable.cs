/*
 * Builds a lookup from a base item's index to the item it evolves into and the materials it needs,
 * read from an encoded tab-separated table. LoadTable reads the whole file and decodes it through
 * the shared utility. For each nonblank row it translates the names with the localizing-word table
 * for the current country, then turns them into item indices through the item manager held by
 * AfGlobalData. GetEvolutionData answers lookups from the map that LoadTable filled.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Collections.Generic;

public class AfEvolutionTable
{
    /// <summary>
    /// Keyed by the base item's index; each value holds the result item index and the material
    /// indices in table order.
    /// </summary>
    private Dictionary<int, AfEvolutionData> m_kEvolutionMap = new Dictionary<int, AfEvolutionData>();

    public AfEvolutionTable()
    {
    }

    public void Init()
    {
    }

    private void LoadTable()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "ItemEvolutionTable.tsv";
        FileInfo kFileInfo = new FileInfo(kPath);

        if (true == kFileInfo.Exists)
        {
            StreamReader kStreamReader = new StreamReader(kPath, Encoding.UTF8);
            string text = kStreamReader.ReadToEnd();
            text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);
            // Rows are split on newline only, and whitespace-only rows such as a trailing empty
            // line are skipped.
            string[] splitText = Regex.Split(text, "\n");
            int iSplitLength = splitText.Length;
            for (int i = 0; i < iSplitLength; ++i)
            {
                if (splitText[i].Trim().Length == 0)
                    continue;
                string[] splitText2 = Regex.Split(splitText[i], "\t");
                // Column 0 is the base item name and column 1 the result name; both are translated
                // for the current country before GetItemIndex resolves them.
                string kBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, splitText2[0]);
                string kResultItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, splitText2[1]);

                int iBaseItemIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemIndex(kBaseItem);
                int iResultItemIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemIndex(kResultItem);
                
				List<string> kMeteriaStringList = new List<string> ();
				List<int> kMeteriaIndexList = new List<int>();
                // Columns 2 to 6 hold up to five material names, and all five are read, so every
                // row needs at least seven cells.
                for (int j = 0; j < 5; ++j)
                {
                    string kMeteriaItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, splitText2[2 + j]);
                    kMeteriaStringList.Add(kMeteriaItem);
                }

                for (int j = 0; j < 5; ++j)
                {
                    int iItemIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemIndex(kMeteriaStringList[j]);
                    // A material index of 0 ends the list, so materials after the first unresolved
                    // or empty cell are dropped: with indices 12, 0, 30 only 12 is kept.
                    if(0 == iItemIndex)
                    {
                        break;
                    }
                    kMeteriaIndexList.Add(iItemIndex);
                }
                AfEvolutionData pkData = new AfEvolutionData();
                pkData.m_iEvolutionItemIndex = iResultItemIndex;

                int iMeteriaCount = kMeteriaIndexList.Count;
                for(int j = 0; j < iMeteriaCount; ++j)
                {
                    pkData.m_kEvolutionMateriaList.Add(kMeteriaIndexList[j]);
                }
                // A repeated base index makes Dictionary.Add throw ArgumentException and stops the
                // load.
                m_kEvolutionMap.Add(iBaseItemIndex, pkData);
            }
            kStreamReader.Close();
        }
    }

    public AfEvolutionData GetEvolutionData(int a_iBaseItemIndex)
    {
        AfEvolutionData pkData = null;
        // Returns null when the base item has no evolution row.
        if(true == m_kEvolutionMap.ContainsKey(a_iBaseItemIndex))
        {
            pkData = m_kEvolutionMap[a_iBaseItemIndex];
        }
        return pkData;
    }

}
