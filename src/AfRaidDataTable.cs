/*
 * Loads four tab-separated raid tables from the global table path into dictionaries when Init
 * runs, then serves lookups by index from them. Each loader reads the whole file, passes the text
 * through m_kUtility.ConvertBase64ToString, splits it into lines on "\n" and into columns on "\t",
 * and builds one data object per row, keyed by the first column. Every loader reads the table
 * path, and most read the country type and localizer, from AfGlobalData, so that singleton must be
 * ready before Init. A missing file leaves its map empty. The getters then return null, or an
 * empty string for talk lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

using CodeStage.AntiCheat.ObscuredTypes;

//==================================
// RAID 테이블 데이터 
//==================================
public class AfRaidDataTable : MonoSingletonPersistent<AfRaidDataTable>
{
	//노말 레이드 관련 데이터 맵
	private Dictionary<int, AfRaidData> m_kRaidDataMap = new Dictionary<int, AfRaidData>();
	private Dictionary<int, AfTutorialRaidData> m_kTutorialRaidDataMap = new Dictionary<int, AfTutorialRaidData>();
	private Dictionary<int, AfRaidRewardData> m_kRaidRewardDataMap = new Dictionary<int, AfRaidRewardData>();
	/// <summary>
	/// Keyed by talk step. Rows with index 4 to 6 are folded onto 1 to 3, so one entry can collect
	/// lines from two source indices.
	/// </summary>
	private Dictionary<int, AfRaidTalkData> m_kRaidTalkDataMap = new Dictionary<int, AfRaidTalkData>();

	//==============================
	// 생성자
	public AfRaidDataTable()
	{

	}

	/// <summary>
	/// The four loads do not depend on each other and can run in any order; each one fills only its
	/// own map.
	/// </summary>
	public override void Init()
	{
		LoadRaidTable();
		LoadTutorialRaidTable();
		LoadRaidRewardTable();
		LoadRaidTalkTable();
	}

	/// <summary>
	/// A missing file returns silently. Columns: 0 index, 1 name key localized for the current
	/// country, 2-4 object, event and control names, 5-6 hues, 7 icon, 8-9 position and rotation,
	/// 10-20 level limit, user counts, join and play times, jewel cost, difficulty and monster
	/// stats.
	/// </summary>
	private void LoadRaidTable()
	{
		//레이드 테이블
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "RaidTable.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if( false == fileInfo.Exists )
			return;
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string tableData = sr.ReadToEnd();
		sr.Close();
		tableData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(tableData, Encoding.UTF8, true);

		//---------------------------------
		string[] lineData = Regex.Split(tableData, "\n");
		// Blank lines, such as a trailing empty line, are skipped; every other line must parse.
		for( int i=0; i<lineData.Length; ++i )
		{
			if( lineData[i].Trim().Length == 0 )
				continue;
			string[] data = Regex.Split(lineData[i], "\t");

			// A non-numeric or missing column makes Parse throw, which aborts the rest of the load
			// and keeps only the rows already added.
			int iIndex = int.Parse(data[0]);

			// The first row with a given index wins; later rows with the same index are ignored
			// without error.
			if( true == m_kRaidDataMap.ContainsKey(iIndex) )
				continue;

			AfRaidData kRaidData = new AfRaidData();

			int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
			// The name is resolved once, at load time, so it stays in the language of the country
			// type that was active when Init ran.
			kRaidData.kMonsterName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, data[1]);
			kRaidData.kMonsterObjcetName = data[2];
			kRaidData.kMonsterEventName = data[3];
			kRaidData.kMonsterControlName = data[4];
			kRaidData.kMonsterMainHue = int.Parse(data[5]);
			kRaidData.kMonsterMaskHue = int.Parse(data[6]);
			kRaidData.kMonsterIconName = data[7];

			// Position and rotation are comma-separated x,y,z inside one tab column, e.g.
			// "1.5,0,-2" gives (1.5, 0, -2). The invariant culture keeps '.' as the decimal mark
			// whatever the device locale. Fewer than three parts throws.
			string[] posData = data[8].Split(',');
			kRaidData.v3MonsterPos.x = float.Parse(posData[0], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterPos.y = float.Parse(posData[1], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterPos.z = float.Parse(posData[2], CultureInfo.InvariantCulture);

			string[] rotData = data[9].Split(',');
			kRaidData.v3MonsterRotation.x = float.Parse(rotData[0], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterRotation.y = float.Parse(rotData[1], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterRotation.z = float.Parse(rotData[2], CultureInfo.InvariantCulture);

			kRaidData.iLvLimits = int.Parse(data[10]);
			kRaidData.iMinUser = int.Parse(data[11]);
			kRaidData.iMaxUser = int.Parse(data[12]);
			kRaidData.kJoinTime = data[13];
			kRaidData.kPlayTime = data[14];
			kRaidData.iUseJewel = int.Parse(data[15]);
			kRaidData.iDifficulty = int.Parse(data[16]);
			kRaidData.iMonster_Element = int.Parse(data[17]);
			kRaidData.iMonster_Lv = int.Parse(data[18]);
			kRaidData.iMonster_HP = int.Parse(data[19]);
			// Lines are split on "\n" only, so the "\r" of a CRLF file stays on the last column;
			// int.Parse accepts it as trailing whitespace.
			kRaidData.iMonster_Attack = int.Parse(data[20]);

			m_kRaidDataMap.Add(iIndex, kRaidData);
		}
	}

	/// <summary>
	/// Same flow as LoadRaidTable with a shorter layout: there are no hues, user counts, times,
	/// jewel cost or attack, so the columns shift (icon at 5, position at 6, rotation at 7, stats
	/// at 8-12).
	/// </summary>
	private void LoadTutorialRaidTable()
	{
		//튜토리얼 레이드 테이블
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "TutorialRaidTable.tsv";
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

			int iIndex = int.Parse(data[0]);

			if( true == m_kTutorialRaidDataMap.ContainsKey(iIndex) )
				continue;

			AfTutorialRaidData kRaidData = new AfTutorialRaidData();

			int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
			kRaidData.kMonsterName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, data[1]);
			kRaidData.kMonsterObjcetName = data[2];
			kRaidData.kMonsterEventName = data[3];
			kRaidData.kMonsterControlName = data[4];
			kRaidData.kMonsterIconName = data[5];

			string[] posData = data[6].Split(',');
			kRaidData.v3MonsterPos.x = float.Parse(posData[0], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterPos.y = float.Parse(posData[1], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterPos.z = float.Parse(posData[2], CultureInfo.InvariantCulture);

			string[] rotData = data[7].Split(',');
			kRaidData.v3MonsterRotation.x = float.Parse(rotData[0], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterRotation.y = float.Parse(rotData[1], CultureInfo.InvariantCulture);
			kRaidData.v3MonsterRotation.z = float.Parse(rotData[2], CultureInfo.InvariantCulture);

			kRaidData.iLvLimits = int.Parse(data[8]);
			kRaidData.iDifficulty = int.Parse(data[9]);
			kRaidData.iMonster_Element = int.Parse(data[10]);
			kRaidData.iMonster_Lv = int.Parse(data[11]);
			kRaidData.iMonster_HP = int.Parse(data[12]);

			m_kTutorialRaidDataMap.Add(iIndex, kRaidData);
		}
	}

	/// <summary>
	/// Each row holds an index and three integers (base, success, master). Without the file,
	/// GetRaidRewardData returns null for every index.
	/// </summary>
	private void LoadRaidRewardTable()
	{
		//레이드 보상 테이블
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "RaidRewardTable.tsv";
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

			int iIndex = int.Parse(data[0]);

			if( true == m_kRaidRewardDataMap.ContainsKey(iIndex) )
				continue;

			AfRaidRewardData kRaidRewardData = new AfRaidRewardData();

			kRaidRewardData.iBase = int.Parse(data[1]);
			kRaidRewardData.iSuccess = int.Parse(data[2]);
			kRaidRewardData.iMaster = int.Parse(data[3]);

			m_kRaidRewardDataMap.Add(iIndex, kRaidRewardData);
		}
	}

	/// <summary>
	/// Unlike the other loaders, repeated indices are expected here: every row appends one voice
	/// line to its step's lists instead of being skipped.
	/// </summary>
	private void LoadRaidTalkTable()
	{
		//레이드 휘둘리기 보이스 테이블
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "RaidTalkTable.tsv";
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

			int iIndex = int.Parse(data[0]);
			// E.g. a row with index 5 adds its line to step 2. Any other index keeps its own
			// entry, so keys 4 to 6 never exist in the map.
			if( 4 == iIndex )
				iIndex = 1;
			else if( 5 == iIndex )
				iIndex = 2;
			else if( 6 == iIndex )
				iIndex = 3;

			AfRaidTalkData kRaidTalkData = null;
			if( true == m_kRaidTalkDataMap.ContainsKey(iIndex) )
			{
				kRaidTalkData = m_kRaidTalkDataMap[iIndex];
			}
			else
			{
				kRaidTalkData = new AfRaidTalkData();
				m_kRaidTalkDataMap.Add(iIndex, kRaidTalkData);
			}

			string kTalkVoice = string.Empty;
			// The voice column depends on the country type: 0 reads column 4, 1 reads column 5, 2
			// reads column 6. Any other value appends an empty string.
			if( 0 == MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType )
			{
				kTalkVoice = data[4];
			}
			else if( 1 == MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType )
			{
				kTalkVoice = data[5];
			}
			else if( 2 == MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType )
			{
				kTalkVoice = data[6];
			}

			// Column 2 picks the list: any positive value makes a success line, and zero or a
			// negative value makes a fail line.
			int iType = int.Parse(data[2]);
			//성공 타입
			if( iType > 0 )
			{
				kRaidTalkData.kSuccessTalkList.Add(kTalkVoice);
			}
			//실패 타입
			else
			{
				kRaidTalkData.kFailTalkList.Add(kTalkVoice);
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown index or when RaidTable.tsv was absent, so callers must check
	/// the result.
	/// </summary>
	public AfRaidData GetRaidData(int a_iIndex)
	{
		AfRaidData kRaidData = null;
		if( true == m_kRaidDataMap.ContainsKey(a_iIndex) )
			kRaidData = m_kRaidDataMap[a_iIndex];

		return kRaidData;
	}

	public AfRaidRewardData GetRaidRewardData(int a_iIndex)
	{
		AfRaidRewardData kRaidRewardData = null;
		if( true == m_kRaidRewardDataMap.ContainsKey(a_iIndex) )
			kRaidRewardData = m_kRaidRewardDataMap[a_iIndex];

		return kRaidRewardData;
	}

	/// <summary>
	/// a_iStep is matched against the folded keys, so asking for step 4, 5 or 6 always yields an
	/// empty string.
	/// </summary>
	public string GetRaidTalk(int a_iStep, bool a_bSuccess)
	{
		string kTalk = string.Empty;
		if( true == m_kRaidTalkDataMap.ContainsKey(a_iStep) )
		{
			AfRaidTalkData kRaidTalkData = m_kRaidTalkDataMap[a_iStep];

			List<string> kTalkList = null;
			if( true == a_bSuccess )
				kTalkList = kRaidTalkData.kSuccessTalkList;
			else
				kTalkList = kRaidTalkData.kFailTalkList;

			if( kTalkList.Count > 0 )
			{
				// Random.Range with int arguments excludes the maximum, so with 3 lines the pick
				// is 0, 1 or 2, each equally likely.
				int iIndex = UnityEngine.Random.Range(0, kTalkList.Count);
				kTalk = kTalkList[iIndex];
			}
		}

		return kTalk;
	}

	/// <summary>
	/// Returns the live dictionary, not a copy; a caller that changes it also changes what
	/// GetTutorialRaidData returns.
	/// </summary>
	public Dictionary<int, AfTutorialRaidData> GetTutorialRaidDataMap()
	{
		return m_kTutorialRaidDataMap;
	}

	/// <summary>
	/// Returns null for an unknown index, as GetRaidData does.
	/// </summary>
	public AfTutorialRaidData GetTutorialRaidData(int a_iIndex)
	{
		AfTutorialRaidData kTutorialRaidData = null;
		if( true == m_kTutorialRaidDataMap.ContainsKey(a_iIndex) )
			kTutorialRaidData = m_kTutorialRaidDataMap[a_iIndex];

		return kTutorialRaidData;
	}
}
