/*
 * Loads RewardTable.tsv into a map of AfRewardData keyed by the first column and returns entries
 * by index, or null when absent. Each row gives coin, friend point and jewel amounts and a level.
 * It also gives a reward name, which is localized for the current country and then looked up in
 * the item, pet, evolution stone and enhance material tables. The first row for an index wins, and
 * a malformed number throws and stops the load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One reward row. The four index fields are all derived from the same name column, each holding
/// whatever its own table returns for that name.
/// </summary>
public class AfRewardData
{
	public int iIndex;

	public int iCoin;
	public int iFriendPoint;
	public int iJewel;

	public int iItemIndex;
	public int iPetIndex;
	public int iEvolutionStoneIndex;
	public int iMaterialIndex;

	public int iLv;
}

public class AfRewardDataTable : MonoSingletonPersistent<AfRewardDataTable>
{
	//리워드 테이블 데이터 맵
	private Dictionary<int, AfRewardData> m_kRewadDataMap = new Dictionary<int, AfRewardData>();

	public AfRewardDataTable()
	{

	}

	public override void Init()
	{
		LoadRewardTable();
	}

	private void LoadRewardTable()
	{
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "RewardTable.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if( false == fileInfo.Exists )
			return;
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string tableData = sr.ReadToEnd();
		sr.Close();
		tableData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(tableData, Encoding.UTF8, true);

		//---------------------------------
		string[] lineData = Regex.Split(tableData, "\n");
		for( int i=0; i<lineData.Length; ++i )
		{
			if( lineData[i].Trim().Length == 0 )
				continue;
			string[] data = Regex.Split(lineData[i], "\t");

			// The index is stored both as the map key and in iIndex, so a returned object carries
			// its own index.
			int iIndex = int.Parse(data[0]);

			if( true == m_kRewadDataMap.ContainsKey(iIndex) )
				continue;

			AfRewardData kRewardData = new AfRewardData();

			int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;

			kRewardData.iIndex = iIndex;
			kRewardData.iCoin = int.Parse(data[1]);
			kRewardData.iFriendPoint = int.Parse(data[2]);
			kRewardData.iJewel = int.Parse(data[3]);
			string kItemName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, data[4]);
			// These lookups query the other tables while this one loads, so those tables must
			// already be filled for the localized name to be found.
			kRewardData.iItemIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemIndex(kItemName);
			kRewardData.iPetIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetIndex(kItemName);
			kRewardData.iEvolutionStoneIndex = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneDataIndex(kItemName);
			kRewardData.iMaterialIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsIndex(kItemName);
			// The level sits after the name, in column 5.
			kRewardData.iLv = int.Parse(data[5]);

			m_kRewadDataMap.Add(iIndex, kRewardData);
		}
	}

	//Reward 테이블
	public AfRewardData GetRewardData(int a_iIndex)
	{
		AfRewardData kRewardData = null;
		if( true == m_kRewadDataMap.ContainsKey(a_iIndex) )
			kRewardData = m_kRewadDataMap[a_iIndex];

		return kRewardData;
	}
}
