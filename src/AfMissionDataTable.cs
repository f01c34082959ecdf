/*
 * Loads three mission tables when the singleton initializes: daily missions with reward and
 * description, descriptions for accumulated missions, and the counts and rewards for accumulated
 * missions. Each loader reads and closes its file, decodes it through the shared utility and skips
 * blank rows. It keeps only the first row per index and picks the description column that matches
 * the current country. The getters return null, or an empty string for descriptions, when an index
 * was not loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

public class AfMissionDataTable : MonoSingletonPersistent<AfMissionDataTable>
{
	/// <summary>
	/// Keyed by the daily mission index in column 0.
	/// </summary>
	private Dictionary<int, AfOneDayMissionData> m_kOneDayMissionDataMap = new Dictionary<int, AfOneDayMissionData>();
	/// <summary>
	/// Accumulated mission descriptions and their count and reward data come from separate files
	/// but share the index in column 0.
	/// </summary>
	private Dictionary<int, string> m_kAccumulateDescMap = new Dictionary<int, string>();
	private Dictionary<int, AfAccumulateMissionData> m_kAccumulateMissionDataMap = new Dictionary<int, AfAccumulateMissionData>();
	
	/// <summary>
	/// The three loads are independent; a missing file only leaves its own map empty.
	/// </summary>
	public override void Init()
	{
		LoadOneDayMissionTable();
		LoadAccumulateDescTable();
		LoadAccumulateMissionTable();
	}
	
	private void LoadOneDayMissionTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "OneDayMissionTable.tsv";
		
		FileInfo t = new FileInfo(kTablePath);
		if (!t.Exists)
		{
			return;
		}
		
		StreamReader kSr = new StreamReader(kTablePath, Encoding.UTF8);
		string data = kSr.ReadToEnd();
		// The reader is closed as soon as the text is read, before any parsing that could throw.
		kSr.Close();
		
		data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(data, Encoding.UTF8, true);
		
		// Blank rows, such as a trailing empty line, are skipped before reaching int.Parse.
		string[] dataSplit = Regex.Split(data, "\n");
		
		for (int i = 0; i < dataSplit.Length; i++)
		{
			if (dataSplit[i].Trim().Length == 0)
				continue;
			
			string[] kCell = Regex.Split(dataSplit[i], "\t");
			
			int index = int.Parse(kCell[0]);
			
			if (m_kOneDayMissionDataMap.ContainsKey(index))
				continue;
			
			AfOneDayMissionData kData = new AfOneDayMissionData();
			kData.iRewardIndex			= int.Parse(kCell[1]);
			
			// Columns 2, 3 and 4 hold the Korean, Japanese and English descriptions; a country
			// type matching none of the cases leaves kDesc empty.
			switch (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType)
			{
			case (int)eCountryType.KOREA:
				kData.kDesc = kCell[2];
				break;
			case (int)eCountryType.JAPAN:
				kData.kDesc = kCell[3];
				break;
			case (int)eCountryType.USA:
				kData.kDesc = kCell[4];
				break;
			}
				
			m_kOneDayMissionDataMap.Add(index, kData);
		}
	}
	
	private void LoadAccumulateDescTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "AccumMissionTable.tsv";
		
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
			
			int index = int.Parse(kCell[0]);
			
			if (m_kAccumulateDescMap.ContainsKey(index))
				continue;
			
			string kDesc = string.Empty;
			
			// In this table the description columns are 1, 2 and 3, and a country type matching no
			// case stores an empty string.
			switch (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType)
			{
			case (int)eCountryType.KOREA:
				kDesc = kCell[1];
				break;
			case (int)eCountryType.JAPAN:
				kDesc = kCell[2];
				break;
			case (int)eCountryType.USA:
				kDesc = kCell[3];
				break;
			}
				
			m_kAccumulateDescMap.Add(index, kDesc);
		}
	}
	
	private void LoadAccumulateMissionTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "AccumMissionAchieveTable.tsv";
		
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
			
			int index = int.Parse(kCell[0]);
			
			if (m_kAccumulateMissionDataMap.ContainsKey(index))
				continue;
			
			AfAccumulateMissionData kData = new AfAccumulateMissionData();
			// Column 1 is the count to reach and column 2 the reward index.
			kData.iAccumulateCount			= int.Parse(kCell[1]);
			kData.iRewardIndex				= int.Parse(kCell[2]);
				
			m_kAccumulateMissionDataMap.Add(index, kData);
		}
	}
	
	public AfOneDayMissionData GetOneDayMissionData(int a_iIndex)
	{
		AfOneDayMissionData kRetData = null;
		
		if (m_kOneDayMissionDataMap.ContainsKey(a_iIndex))
		{
			kRetData = m_kOneDayMissionDataMap[a_iIndex];	
		}
		
		return kRetData;
	}
	
	/// <summary>
	/// Returns string.Empty, not null, for an unknown index.
	/// </summary>
	public string GetAccumulateDesc(int a_iIndex)
	{
		if (m_kAccumulateDescMap.ContainsKey(a_iIndex))
			return m_kAccumulateDescMap[a_iIndex];

		return string.Empty;
	}
	
	public AfAccumulateMissionData GetAccumulateMissionData(int a_iIndex)
	{
		AfAccumulateMissionData kRetData = null;
		
		if (m_kAccumulateMissionDataMap.ContainsKey(a_iIndex))
		{
			kRetData = m_kAccumulateMissionDataMap[a_iIndex];	
		}
		
		return kRetData;
	}
}
