/*
 * Keeps per-level experience requirements for ten experience types, 50 through 500 in steps of 50.
 * The constructor creates an empty list for each type. Init fills them from an encoded
 * tab-separated table in which each row is one level and columns 1 to 10 map to the ten types in
 * order. The two getters read a level's value from those lists.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Collections.Generic;

public class AfItemExpData
{
	public List<int>	m_iLvExpList = new List<int>();
}

public class AfItemExpTable
{
	/// <summary>
	/// Keys are exactly the ten types created in the constructor, and LoadTable indexes all ten
	/// directly.
	/// </summary>
	private Dictionary<int, AfItemExpData> m_kExpMap = new Dictionary<int, AfItemExpData>();
	
	public AfItemExpTable()
    {
		List<int> kExpTypeList = new List<int>();
		kExpTypeList.Add (50);
		kExpTypeList.Add (100);
		kExpTypeList.Add (150);
		kExpTypeList.Add (200);
		kExpTypeList.Add (250);
		kExpTypeList.Add (300);
		kExpTypeList.Add (350);
		kExpTypeList.Add (400);
		kExpTypeList.Add (450);
		kExpTypeList.Add (500);

		// Creating every list up front lets each row append to all ten without checking for absent
		// keys.
		for (int i = 0; i < 10; ++i) 
		{
			AfItemExpData pkData = new AfItemExpData ();
			m_kExpMap.Add (kExpTypeList [i], pkData);		
		}
    }
	
	public void Init()
    {
		LoadTable ();
    }

	private void LoadTable()
	{		
		string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "ItemPetExpTable.tsv";
		FileInfo kFileInfo = new FileInfo(kPath);
		
		if(true == kFileInfo.Exists)
		{
			StreamReader kStreamReader = new StreamReader(kPath, Encoding.UTF8);
			string text = kStreamReader.ReadToEnd();
            text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);
			string[] splitText = Regex.Split(text, "\n");
			int iSplitLength = splitText.Length; 
			for(int i = 0; i < iSplitLength; ++i)
			{
				if (splitText[i].Trim().Length == 0)
					continue;
				// Column 0 is not read. Row order sets the level, so the n-th nonblank row becomes
				// position n-1 in every list.
				string[] splitText2 = Regex.Split(splitText[i], "\t");
				
				AfItemExpData pkData_50 = m_kExpMap[50];
				pkData_50.m_iLvExpList.Add(int.Parse(splitText2[1]));

				AfItemExpData pkData_100 = m_kExpMap[100];
				pkData_100.m_iLvExpList.Add(int.Parse(splitText2[2]));

				AfItemExpData pkData_150 = m_kExpMap[150];
				pkData_150.m_iLvExpList.Add(int.Parse(splitText2[3]));
				
				AfItemExpData pkData_200 = m_kExpMap[200];
				pkData_200.m_iLvExpList.Add(int.Parse(splitText2[4]));
				
				AfItemExpData pkData_250 = m_kExpMap[250];
				pkData_250.m_iLvExpList.Add(int.Parse(splitText2[5]));
				
				AfItemExpData pkData_300 = m_kExpMap[300];
				pkData_300.m_iLvExpList.Add(int.Parse(splitText2[6]));
				
				AfItemExpData pkData_350 = m_kExpMap[350];
				pkData_350.m_iLvExpList.Add(int.Parse(splitText2[7]));
				
				AfItemExpData pkData_400 = m_kExpMap[400];
				pkData_400.m_iLvExpList.Add(int.Parse(splitText2[8]));
				
				AfItemExpData pkData_450 = m_kExpMap[450];
				pkData_450.m_iLvExpList.Add(int.Parse(splitText2[9]));
				
				AfItemExpData pkData_500 = m_kExpMap[500];
				pkData_500.m_iLvExpList.Add(int.Parse(splitText2[10]));
			}			
			kStreamReader.Close();
		}
	}
	
	/// <summary>
	/// ExpType과 Lv을 이용하여, 필요한 경험치를 구한다.
	/// </summary>
	/// <param name='a_iExpType'>
	/// 물약 경험치 수치
	/// </param>
	/// <param name='a_iLv'>
	/// 레벨
	/// </param>
	public int GetLvMaxExp(int a_iExpType, int a_iLv)
	{
		int iValue = 0;
		
		// An experience type other than the ten returns 0.
		if(false == m_kExpMap.ContainsKey(a_iExpType))
		{
			return iValue;
		}
		
		// Levels 0 and 1 both read position 0, and level n reads position n-1: with [100, 250,
		// 500], level 2 gives 250. A level beyond the list's length throws
		// ArgumentOutOfRangeException.
		List<int> kLvExpList = m_kExpMap[a_iExpType].m_iLvExpList;
		if(0 == a_iLv)
		{
			iValue = kLvExpList[a_iLv];
		}
		else
		{
			iValue = kLvExpList[a_iLv-1];
		}
		return iValue;
	}

    public int GetNextLvMaxExp(int a_iExpType, int a_iLv)
    {
        int iValue = 0;

        if (false == m_kExpMap.ContainsKey(a_iExpType))
        {
            return iValue;
        }

        List<int> kLvExpList = m_kExpMap[a_iExpType].m_iLvExpList;
        // Reads position a_iLv, one past GetLvMaxExp's, and returns 0 past the end: with [100,
        // 250, 500], level 2 gives 500 and level 3 gives 0.
        if(a_iLv >= kLvExpList.Count)
        {
            return iValue;
        }

        iValue = kLvExpList[a_iLv];
        return iValue;
    }
}
