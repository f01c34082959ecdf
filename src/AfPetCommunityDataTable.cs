/*
 * Loads a list of pet community entries for each day-of-week index from PetCommunityTable.tsv,
 * storing cumulative percentages, and picks one entry at random for a given day. Init creates an
 * empty list for each day index from 0 up to eDayOfWeek.MaxCount before loading. Rows whose day
 * index has no list are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

public class AfPetCommunityData
{
	public int iIndex;
	// 누적확률(%)
	public int iProbability;
}

public class AfPetCommunityDataTable : MonoSingletonPersistent<AfPetCommunityDataTable>
{
	private Dictionary<int, List<AfPetCommunityData>> m_kPetCommunityDataMap = new Dictionary<int, List<AfPetCommunityData>>();
	
	public override void Init ()
	{
		for (int i = 0; i < (int)eDayOfWeek.MaxCount; i++)
		{
			List<AfPetCommunityData> kList = new List<AfPetCommunityData>();
			m_kPetCommunityDataMap.Add(i, kList);
		}
		
		LoadPetCommunityTable();
	}
	
	private void LoadPetCommunityTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "PetCommunityTable.tsv";
		
		FileInfo t = new FileInfo(kTablePath);
		if (!t.Exists)
		{
			return;
		}
		
		StreamReader kSr = new StreamReader(kTablePath, Encoding.UTF8);
		string data = kSr.ReadToEnd();
		kSr.Close();
		
		data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(data, Encoding.UTF8, true);
		
		string[] dataSplit = Regex.Split(data, "\n");
		
		for (int i = 0; i < dataSplit.Length; i++)
		{
			if (dataSplit[i].Trim().Length == 0)
				continue;
			
			string[] kCell = Regex.Split(dataSplit[i], "\t");
			
			int iDayIndex = int.Parse(kCell[0]);
			
			if (!m_kPetCommunityDataMap.ContainsKey(iDayIndex))
				continue;
			
			List<AfPetCommunityData> kList = m_kPetCommunityDataMap[iDayIndex];
			
			AfPetCommunityData kPetCommunityData = new AfPetCommunityData();
			kPetCommunityData.iIndex			= int.Parse(kCell[1]);
			
			// Table에는 Percent로 기록되어 있다.
			if (kList.Count > 0)
			{
				// Each row's percentage is added to the previous entry's total for the same day,
				// in file order; e.g. rows of 30, 50 and 20 store 30, 80 and 100.
				kPetCommunityData.iProbability	= int.Parse(kCell[2]) + kList[kList.Count - 1].iProbability;
			}
			else
			{
				kPetCommunityData.iProbability	= int.Parse(kCell[2]);
			}
		
			kList.Add(kPetCommunityData);
		}
	}
	
	public List<AfPetCommunityData> GetPetCommunityDataList(int a_iIndex)
	{
		List<AfPetCommunityData> kRetData = null;
		
		if (m_kPetCommunityDataMap.ContainsKey(a_iIndex))
		{
			kRetData = m_kPetCommunityDataMap[a_iIndex];
		}

		return kRetData;
	}
	
	public int GetPetCommunityIndex(int a_iDayOfWeek)
	{
		int iRetData = 0;
		List<AfPetCommunityData> kList = GetPetCommunityDataList(a_iDayOfWeek);
		
		if (kList != null)
		{	
			// Random.Range with int arguments excludes the max, so the roll is 1 to 100. The first
			// entry whose cumulative value reaches the roll wins: with totals 30, 80 and 100, a
			// roll of 45 picks the second entry. A roll above the last total, or an unknown day,
			// returns 0.
			int iRandom = Random.Range(1, 101);
			
			for (int j = 0; j < kList.Count; j++)
			{
				if (iRandom <= kList[j].iProbability)
				{
					iRetData = kList[j].iIndex;
					break;
				}
			}
		}
		
		return iRetData;
	}
}
