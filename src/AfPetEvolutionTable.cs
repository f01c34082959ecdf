/*
 * Builds, from an encoded tab-separated table, a map from a base pet's index to the pet it evolves
 * into and the evolution stones it needs, with their counts. Pet names are localized for the
 * current country and resolved through the pet data table. Stone names are resolved through the
 * evolution stone singleton, and both are queried while Init runs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

public class AfPetEvolutionTable
{
    /// <summary>
    /// Reuses AfEvolutionData: m_iEvolutionItemIndex holds the result pet index,
    /// m_kEvolutionMateriaList the stone indices, and m_kEvolutionMateriaCountList the matching
    /// counts.
    /// </summary>
    private Dictionary<int, AfEvolutionData> m_kEvolutionMap = new Dictionary<int, AfEvolutionData>();

    public AfPetEvolutionTable()
    {
    }

    public void Init()
    {
        LoadTable();
    }

    private void LoadTable()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "PetEvolutionTable.tsv";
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
                if (splitText[i].Trim().Length == 0) continue;
                string[] splitText2 = Regex.Split(splitText[i], "\t");
                string kBasePetName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, splitText2[0]);
                string kResultPetName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, splitText2[1]);

                int iBasePetIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetIndex(kBasePetName);
                int iResultPetIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetIndex(kResultPetName);

                // Rows whose base or result pet does not resolve to a nonzero index are dropped.
                if(iBasePetIndex == 0 || iResultPetIndex == 0) continue;

                AfEvolutionData pkData = new AfEvolutionData();
                pkData.m_iEvolutionItemIndex = iResultPetIndex;
                const int iStoneTypeCount = 5;
                for (int j = 0; j < iStoneTypeCount; ++j)
                {

                    // Stones come as five name and count pairs at columns 2+2j and 3+2j; for j = 2
                    // these are columns 6 and 7.
                    var kEvolutionStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, splitText2[2 + j * 2]);
                    // An empty stone name skips its whole pair, so the stone and count lists stay
                    // the same length and aligned.
                    if (string.IsNullOrEmpty(kEvolutionStone) == false)
                    {
                        int iEvolutionStoneDataIndex = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneDataIndex(kEvolutionStone);
                        pkData.m_kEvolutionMateriaList.Add(iEvolutionStoneDataIndex);

                        int iEvolutionStoneNum = int.Parse(splitText2[2 + j * 2 + 1]);
                        pkData.m_kEvolutionMateriaCountList.Add(iEvolutionStoneNum);
                    }
                }
                // A repeated base pet index makes Dictionary.Add throw ArgumentException.
                m_kEvolutionMap.Add(iBasePetIndex, pkData);
            }
            kStreamReader.Close();
        }
    }

    /// <summary>
    /// Returns null when the pet has no evolution row.
    /// </summary>
    public AfEvolutionData GetEvolutionData(int a_iBaseItemIndex)
    {
        AfEvolutionData pkData = null;
        if (true == m_kEvolutionMap.ContainsKey(a_iBaseItemIndex))
        {
            pkData = m_kEvolutionMap[a_iBaseItemIndex];
        }
        return pkData;
    }
}
