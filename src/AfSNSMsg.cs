/*
 * Builds a rotating feed of announcement lines from three sources: the local player's own gacha
 * results, results reported by the server, and fallback lines from SNSBaseTable.tsv. Init requests
 * the server list once and schedules a single clear of the shown-gid list after 300 seconds.
 * Replies go through RetSNSList, which formats new gids into m_kSNSList. Once StartSendSNSList is
 * called, Update repeats the request every 300 seconds. GetSNSMsg takes one line per call, drawing
 * first on the player's own results, then on server results, then on the base table. A failed
 * reply shows a message box, and confirming it tears the game objects down and loads the
 * DataDownLoad scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

using Jboy;

using CodeStage.AntiCheat.ObscuredTypes;

public class AfSNSBaseData
{
	public string kDesc_KR = string.Empty;
	public string kDesc_JP = string.Empty;
	public string kDesc_EU = string.Empty;
}

public class AfSNSMsg : MonoSingletonPersistent<AfSNSMsg>
{
	private List<AfSNSBaseData> m_kSNSBaseList = new List<AfSNSBaseData>();

	/// <summary>
	/// Gids already shown by GetSNSMsg. RetSNSList skips them so a later reply cannot bring a shown
	/// line back before the one-time clear.
	/// </summary>
	private Dictionary<long, string> m_kTempSNSList = new Dictionary<long, string>();
	/// <summary>
	/// Formatted server announcements waiting to be shown, keyed by gid.
	/// </summary>
	private Dictionary<long, string> m_kSNSList = new Dictionary<long, string>();

	/// <summary>
	/// The local player's own announcements, shown before any server line and in the order they
	/// were added.
	/// </summary>
	private List<string> m_kMySNSList = new List<string>();

	/// <summary>
	/// True until the first successful reply; that reply fills the list without turning on polling.
	/// </summary>
	private bool m_bStart = true;

	private bool m_bSendSNSCheck;
	private float m_fSendStartTime;
	/// <summary>
	/// Polling interval in seconds used by Update, matching the delay in RemoveTemSNSList.
	/// </summary>
	private float m_fSendWaitTime = 300.0f;

	private bool m_bSendError;

	public AfSNSMsg()
	{

	}

	public override void Init()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSNSList(UID, this.RetSNSList));
		StartCoroutine(RemoveTemSNSList());
	}

	/// <summary>
	/// GetSNSMsg needs this to have added at least one row before it falls back to base lines. Each
	/// call appends the rows again, so repeated calls duplicate them in the rotation.
	/// </summary>
	public void LoadGlobalPushMsgBaseTable()
	{
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "SNSBaseTable.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if( false == fileInfo.Exists )
			return;
		StreamReader sr = new StreamReader(path, System.Text.Encoding.UTF8);
		string tableData = sr.ReadToEnd();
		tableData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(tableData, Encoding.UTF8, true);

		//---------------------------------
		string[] lineData = Regex.Split(tableData, "\n");
		// Lines are not parsed as numbers here; an empty line is skipped, but a line with fewer than
		// three tab columns throws.
		for( int i=0; i<lineData.Length; ++i )
		{
			if( lineData[i].Trim().Length == 0 )
				continue;
			string[] data = Regex.Split(lineData[i], "\t");

			AfSNSBaseData kSNSBaseData = new AfSNSBaseData();
			kSNSBaseData.kDesc_KR = data[0];
			kSNSBaseData.kDesc_JP = data[1];
			kSNSBaseData.kDesc_EU = data[2];

			m_kSNSBaseList.Add(kSNSBaseData);
		}

		sr.Close();
	}

	void Update()
	{
		if( true == m_bSendSNSCheck )
		{
			// E.g. with the start time at 10 s, the next request goes out once Time.time passes
			// 310 s. The start time is then reset, so requests repeat about every 300 s.
			if( m_fSendStartTime + m_fSendWaitTime < Time.time )
			{
				m_fSendStartTime = Time.time;
				StartCoroutine(SendSNSList());
			}
		}
	}

	//5분 후 한번 받아온 SNS는 제거
	private IEnumerator RemoveTemSNSList()
	{
		yield return new WaitForSeconds(300.0f);
		m_kTempSNSList.Clear();
	}

	private IEnumerator SendSNSList()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSNSList(UID, this.RetSNSList));

		// Runs after the reply callback has had its chance to set m_bSendError.
		yield return StartCoroutine(CheckSendError());
	}

	private void RetSNSList(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject root = jsonTree.AsObject;

		int iret = (int)root["ret"].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iret )
		{
			int iCount = (int)root["count"].AsNumber;
			for( int i=0; i<iCount; ++i )
			{
				JsonObject data = root["gacha_list"].AsArray[i].AsObject;
				long gid = (long)data["gid"].AsNumber;
				// A gid that is already pending or already shown is ignored, so overlapping
				// replies do not queue the same line twice.
				if( m_kTempSNSList.ContainsKey(gid) )
					continue;
				if( m_kSNSList.ContainsKey(gid) )
					continue;

				string kNickName = data["nickname"].AsString;
				string kGachaName = data["gacha_name"].AsString;
				int iGachaRare = (int)data["gacha_rare"].AsNumber;
				string kGachaType = data["gacha_type"].AsString;
				string kGachaPos = data["gacha_pos"].AsString;

				string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10175);

				// The template's placeholders 1% to 5% become nickname, rarity, type word,
				// localized item name and acquisition word, the same slots SetMySNS fills.
				kText = kText.Replace("1%", kNickName);
				kText = kText.Replace("2%", iGachaRare.ToString());
				kText = kText.Replace("3%", GetItemTypeToString(kGachaType));
				string kItemName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, kGachaName);
				kText = kText.Replace("4%", kItemName);
				kText = kText.Replace("5%", GetItemGetTypeToString(kGachaPos));

				m_kSNSList.Add(gid, kText);
			}

			// Every successful reply after the first one restarts the polling timer from now.
			if( false == m_bStart )
				StartSendSNSList();
			else
				m_bStart = false;
		}
		//실패
		else
		{
			int ireason = (int)root["reason"].AsNumber;

			m_bSendError = true;

			string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMessage, OnError);
		}
	}

	/// <summary>
	/// An unknown type string yields an empty word, leaving that slot blank in the message.
	/// </summary>
	private string GetItemTypeToString(string a_kType)
	{
		string kType = string.Empty;

		switch(a_kType)
		{
		case "WEAPON":
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
		break;

		case "ARMOR":
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);
		break;

		case "PET":
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
		break;
		}

		return kType;
	}

	private string GetItemGetTypeToString(string a_kType)
	{
		string kType = string.Empty;
		switch(a_kType)
		{
		case "PREMIUM":
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(242);
		break;

		case "FRIEND":
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(243);
		break;

		case "BATTLE":
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(95);
		break;
		}

		return kType;
	}

	public void StartSendSNSList()
	{
		m_bSendSNSCheck = true;
		m_fSendStartTime = Time.time;
	}

	public void StopSendSNSList()
	{
		m_bSendSNSCheck = false;
		// This also stops RemoveTemSNSList, any request still in flight and CheckSendError. If
		// RemoveTemSNSList is stopped, nothing here clears the shown-gid list any more.
		StopAllCoroutines();
	}

	public void SetMySNS(string a_kItemName, int a_iGrade, int a_iEquipType, bool a_bPremium)
	{
		string kGetType = string.Empty;
		if( true == a_bPremium )
			kGetType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(242);
		else
			kGetType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(243);

		string kType = string.Empty;
		// Pet and weapon use the same word ids as GetItemTypeToString. Every other equip type gets
		// the ARMOR word.
		if( (int)eEquipType.ePet == a_iEquipType )
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
		else if( (int)eEquipType.eWeapon == a_iEquipType )
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
		else
			kType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);

		string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10175);
		kMsg = kMsg.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName);
		kMsg = kMsg.Replace("2%", a_iGrade.ToString());
		kMsg = kMsg.Replace("3%", kType);
		kMsg = kMsg.Replace("4%", a_kItemName);
		kMsg = kMsg.Replace("5%", kGetType);

		m_kMySNSList.Add(kMsg);
	}

	public string GetSNSMsg()
	{
		string kMsg = string.Empty;

		//나의 가챠 데이
		if( m_kMySNSList.Count > 0 )
		{
			kMsg = m_kMySNSList[0];
			m_kMySNSList.RemoveAt(0);
		}
		else if( m_kSNSList.Count > 0 )
		{
			long gid = 0;
			// Keeps the last entry the loop visits. Dictionary order is not defined, so which
			// pending line is shown is not fixed.
			foreach(KeyValuePair<long, string> iter in m_kSNSList)
			{
				gid = iter.Key;
				kMsg = iter.Value;
			}

			m_kSNSList.Remove(gid);
			// Moving the gid into the temp list keeps later replies from adding it again.
			m_kTempSNSList.Add(gid, kMsg);
		}
		else
		{
			// The first base line is shown, then moved to the back. With lines A, B, C, successive
			// calls give A, B, C, A. The country type picks the column; any value other than 0 to
			// 2 returns an empty string.
			AfSNSBaseData kSNSBaseData = m_kSNSBaseList[0];
			switch( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType )
			{
			case 0 :
				kMsg = kSNSBaseData.kDesc_KR;
			break;

			case 1 :
				kMsg = kSNSBaseData.kDesc_JP;
			break;

			case 2 :
				kMsg = kSNSBaseData.kDesc_EU;
			break;
			}

			m_kSNSBaseList.RemoveAt(0);
			m_kSNSBaseList.Add(kSNSBaseData);
		}

		return kMsg;
	}

	private IEnumerator CheckSendError()
	{
		// Keeps SendSNSList running while the error flag stays set, checking it again every 100
		// seconds; OnError clears the flag.
		while(true)
		{
			if( false == m_bSendError )
				break;

			yield return new WaitForSeconds(100.0f);
		}
	}

	private void OnError()
	{
		m_bSendError = false;

		GameObject kLobbyLogic = GameObject.Find("LobbyLogic");
		if( null != kLobbyLogic )
		{
			AfLobbyLogic kAfLobbyLogic = kLobbyLogic.GetComponent<AfLobbyLogic>();
			if( null != kAfLobbyLogic )
				kAfLobbyLogic.Release();
		}

		// Destroying these persistent objects before loading DataDownLoad means their singletons
		// are built fresh there.
		Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);

		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
