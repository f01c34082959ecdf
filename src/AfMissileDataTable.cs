/*
 * Loads missile settings per index from a tab-separated table, read as plain text without the
 * Base64 step the other tables use. The first line is skipped. Each later row fills an
 * AfMissileData whose fields keep their defaults wherever a cell is empty, and GetMissileData
 * returns the record or null.
 */
using System.IO;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Collections.Generic;

public class AfMissileData
{
    public int m_iIndex;
    public string m_kFileName;
    public int m_iType;
    public string m_kTextureName;
    /// <summary>
    /// Flags default to true and numbers to 0; a row overrides a value only when its cell is
    /// non-empty.
    /// </summary>
    public bool m_bTrail = true;
    public float m_fDelayTime;
    public float m_fSpeed;
    public bool m_bAcceleration = true;
    public bool m_bBezier = true;
    public float m_fBezierHeight;
    public int m_iTotalFrame;
    public int m_iMultiCount;
    public float m_fMultiDelayTime;

    public bool m_bHoming = true;

}

public class AfMissileDataTable
{
    private Dictionary<int, AfMissileData> m_kDataMap = new Dictionary<int, AfMissileData>();

    public AfMissileDataTable()
    {
    }

    public void Init()
    {
        LoadMissileData();
    }

    private void LoadMissileData()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "MissileTable.tsv";
        FileInfo kFileInfo = new FileInfo(kPath);
        if (true == kFileInfo.Exists)
        {
            StreamReader kStreamReader = new StreamReader(kPath, Encoding.UTF8);
            string text = kStreamReader.ReadToEnd();

            string[] splitText = Regex.Split(text, "\n");
            int iSplitLength = splitText.Length;
            
            // Starts at 1, so the first line is never parsed as data.
            for (int i = 1; i < iSplitLength; ++i)
            {
                string[] splitText2 = Regex.Split(splitText[i], "\t");

                // Rows with an empty first cell, such as a trailing blank line, are skipped. Later
                // cells are still indexed, so a data row needs at least thirteen cells.
                if(splitText2[0].Length <= 0)
                {
                    continue;
                }

                int index = int.Parse(splitText2[0]);


                // Only the first row for an index is kept.
                if (true == m_kDataMap.ContainsKey(index))
                {
                    continue;
                }

                AfMissileData pkData = new AfMissileData();
                pkData.m_iIndex = index;

                pkData.m_kFileName = splitText2[1];

                if (splitText2[2].Length > 0)
                {
                    // The type is stored one lower than the table value: a cell of 2 gives m_iType
                    // 1.
                    pkData.m_iType = int.Parse(splitText2[2]) - 1;

                    if(pkData.m_iType == 3 || pkData.m_iType == 1)
                    {
                        pkData.m_bHoming = true;
                    }
                }
                if (splitText2[3].Length > 0)
                {
                    pkData.m_kTextureName = splitText2[3];
                }
                if (splitText2[4].Length > 0)
                {
                    // bool.Parse accepts True or False in any letter case and throws
                    // FormatException for anything else.
                    pkData.m_bTrail = bool.Parse(splitText2[4]);
                }
                if (splitText2[5].Length > 0)
                {
                    // InvariantCulture keeps a dot as the decimal separator on every device
                    // locale.
                    pkData.m_fDelayTime = float.Parse(splitText2[5], CultureInfo.InvariantCulture);
                }
                if (splitText2[6].Length > 0)
                {
                    pkData.m_fSpeed = float.Parse(splitText2[6], CultureInfo.InvariantCulture);
                }
                if (splitText2[7].Length > 0)
                {
                    pkData.m_bAcceleration = bool.Parse(splitText2[7]);
                }
                if (splitText2[8].Length > 0)
                {
                    pkData.m_bBezier = bool.Parse(splitText2[8]);
                }
                if (splitText2[9].Length > 0)
                {
                    pkData.m_fBezierHeight = float.Parse(splitText2[9], CultureInfo.InvariantCulture);
                }
                if (splitText2[10].Length > 0)
                {
                    pkData.m_iTotalFrame = int.Parse(splitText2[10]);
                }
                if (splitText2[11].Length > 0)
                {
                    pkData.m_iMultiCount = int.Parse(splitText2[11]);
                }
                if (splitText2[12].Length > 0)
                {
                    pkData.m_fMultiDelayTime = float.Parse(splitText2[12], CultureInfo.InvariantCulture);
                }

                m_kDataMap.Add(index, pkData);
            }
            kStreamReader.Close();
        }
    }

    /// <summary>
    /// Returns null when no row had this index.
    /// </summary>
    public AfMissileData GetMissileData(int a_iIndex)
    {
        AfMissileData pkData = null;
        if(true == m_kDataMap.ContainsKey(a_iIndex))
        {
            pkData = m_kDataMap[a_iIndex];
        }
        return pkData;
    }
}
