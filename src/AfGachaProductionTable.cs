/*
 * Loads per-grade gacha production data from an encoded tab-separated table when the singleton
 * initializes, and answers lookups by grade. Each row's cells are turned into running totals, so
 * each list holds cumulative thresholds rather than raw values. Lists 1 to 4 take two, two, three
 * and four cells in turn.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

public class AfGachaProductionData
{
    public List<int> Gacha_Production_1 = new List<int>();
    public List<int> Gacha_Production_2 = new List<int>();
    public List<int> Gacha_Production_3 = new List<int>();
    public List<int> Gacha_Production_4 = new List<int>();

    public AfGachaProductionData()
    {        
    }
}

public class AfGachaProductionTable : MonoSingletonPersistent<AfGachaProductionTable>
{
    /// <summary>
    /// Keyed by the grade in column 0.
    /// </summary>
    private Dictionary<int, AfGachaProductionData> m_kDataMap = new Dictionary<int, AfGachaProductionData>();

    public AfGachaProductionTable()
    {
    }
    
    public override void Init()
    {
        // Init loads the table at once, so the map is filled after Init has run.
        LoadTable();
    }

    public void LoadTable()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "GachaProductionTable.tsv";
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
                if (splitText[i].Trim().Length == 0)
                    continue;
                string[] splitText2 = Regex.Split(splitText[i], "\t");

                AfGachaProductionData pkData = new AfGachaProductionData();
                int iGrade = int.Parse(splitText2[0]);

                pkData.Gacha_Production_1.Add(int.Parse(splitText2[1]));
                pkData.Gacha_Production_1.Add(int.Parse(splitText2[1]) + int.Parse(splitText2[2]));

                pkData.Gacha_Production_2.Add(int.Parse(splitText2[3]));
                pkData.Gacha_Production_2.Add(int.Parse(splitText2[3]) + int.Parse(splitText2[4]));

                // Example: cells 5, 6 and 7 holding 10, 20 and 30 give Gacha_Production_3 = [10,
                // 30, 60]; each later entry adds the next cell to the previous total.
                pkData.Gacha_Production_3.Add(int.Parse(splitText2[5]));
                pkData.Gacha_Production_3.Add(int.Parse(splitText2[5]) + int.Parse(splitText2[6]));
                pkData.Gacha_Production_3.Add(int.Parse(splitText2[5]) + int.Parse(splitText2[6]) + int.Parse(splitText2[7]));

                pkData.Gacha_Production_4.Add(int.Parse(splitText2[8]));
                pkData.Gacha_Production_4.Add(int.Parse(splitText2[8]) + int.Parse(splitText2[9]));
                pkData.Gacha_Production_4.Add(int.Parse(splitText2[8]) + int.Parse(splitText2[9]) + int.Parse(splitText2[10]));
                pkData.Gacha_Production_4.Add(int.Parse(splitText2[8]) + int.Parse(splitText2[9]) + int.Parse(splitText2[10]) + int.Parse(splitText2[11]));
                
                // A repeated grade makes Dictionary.Add throw ArgumentException.
                m_kDataMap.Add(iGrade, pkData);
            }
            kStreamReader.Close();
        }
    }

    public AfGachaProductionData GetGachaProductionData(int a_iGrade)
    {
        // Uses the indexer directly, so a grade that was not loaded raises KeyNotFoundException
        // instead of returning null.
        AfGachaProductionData pkData = m_kDataMap[a_iGrade];
        return pkData;
    }
}
