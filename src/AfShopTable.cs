/*
 * Two login bonus tables, cumulative and consecutive, each map a day number to a gem count read
 * from its own tab-separated file. LoadTable must be called before lookups; until then, or when
 * the file is missing, every lookup returns 0. Blank rows are skipped and only the first two
 * columns are read.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/******************************************************************
 * table data class
 ******************************************************************/

/***********************
	보상 테이블
 ***********************/
public class AfBounusAccumTable {
    /// <summary>
    /// Day number to gems given; filled only by LoadTable.
    /// </summary>
    Dictionary<int, int>            m_kBounusAccumMap = new Dictionary<int, int>();

    public void LoadTable()
    {
        string filePath             = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "LoginBonusAccumTable.tsv";

        //File string read
        FileInfo fileInfo			= new FileInfo(filePath);
        if (!fileInfo.Exists)
        {
            return;
        }
        StreamReader reader 		= new StreamReader(filePath, Encoding.UTF8); string text = (reader.ReadToEnd());
        text =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);

        // Split into rows.
        string[] rows = Regex.Split(text, "\n");

        // Read each row.
        for (int i = 0; i < rows.Length; ++i)
        {
            // Blank rows, such as the empty piece after a trailing newline, are skipped before
            // parsing.
            if (rows[i].Trim().Length == 0)
                continue;
            // Split row into cells.
            string[] cells = Regex.Split(rows[i], "\t");

            int iIndex              = int.Parse(cells[0]);
            int iGiveGemCount       = int.Parse(cells[1]);
            
            // A day listed twice makes Add throw, ending the load with the earlier rows kept.
            m_kBounusAccumMap.Add(iIndex, iGiveGemCount);
		}
		
		reader.Close(); 
	}

    /// <summary>
    /// Returns the gem count for the day, or 0 for a day not in the table, so an absent day 7
    /// yields 0.
    /// </summary>
    public int GetBounusAccumData(int a_iDay)
    {
        int iGetCount = 0;

        if (m_kBounusAccumMap.ContainsKey(a_iDay) == true)
        {
            iGetCount           = m_kBounusAccumMap[a_iDay];
        }

        return iGetCount;
    }
}

/***********************
	연속 보상 테이블
 ***********************/
public class AfBounusContTable {
    /// <summary>
    /// Same layout as the cumulative map but filled from the consecutive-login file.
    /// </summary>
    Dictionary<int, int>            m_kBounusContMap = new Dictionary<int, int>();

    public void LoadTable()
    {
        string filePath             = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "LoginBonusContTable.tsv";

        //File string read
        FileInfo fileInfo			= new FileInfo(filePath);
        if (!fileInfo.Exists)
        {
            return;
        }
        StreamReader reader 		= new StreamReader(filePath, Encoding.UTF8); string text = (reader.ReadToEnd());
        text =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);

        // Split into rows.
        string[] rows = Regex.Split(text, "\n");

        // Read each row.
        for (int i = 0; i < rows.Length; ++i)
        {
            if (rows[i].Trim().Length == 0)
                continue;
            // Split row into cells.
            string[] cells = Regex.Split(rows[i], "\t");

            int iIndex              = int.Parse(cells[0]);
            int iGiveGemCount       = int.Parse(cells[1]);

            m_kBounusContMap.Add(iIndex, iGiveGemCount);
        }

        reader.Close(); 
    }

    /// <summary>
    /// Looks the day up in the consecutive-login map; a missing day gives 0.
    /// </summary>
    public int GetBounusAccumData(int a_iDay)
    {
        int iGetCount = 0;

        if (m_kBounusContMap.ContainsKey(a_iDay) == true)
        {
            iGetCount               = m_kBounusContMap[a_iDay];
        }

        return iGetCount;
    }
}
