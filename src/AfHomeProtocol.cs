/*
 * Handles the home-screen requests for notices, banners, GM mail and missions, and the pet
 * community reward, then applies each server reply to shared game state. Each public Send
 * coroutine starts the matching AfGlobalData.g_afNetWork call and passes a private Ret handler as
 * the callback. The handler parses the reply with JsonTree, checks "ret" against RES_OK, and on
 * success fills AfGlobalData's home data, inventory or character info and tells the AfHome logic
 * set by SetLogic. On a general failure most handlers set m_bSendError and show a message box with
 * OnError as its callback. List-style Send coroutines then wait in CheckSendError until that flag
 * is clear, and OnError clears it, tears down the global objects and reloads the "DataDownLoad"
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Jboy;

/// <summary>
/// Every request is run with StartCoroutine, so an instance must sit on an active GameObject for
/// the Send coroutines and the effect coroutines they start to run.
/// </summary>
public class AfHomeProtocol : MonoBehaviour
{
	/// <summary>
	/// Home logic that receives parsed results (notice counts, NEW flags, banners, mail and mission
	/// callbacks). It stays null until SetLogic runs, and most success paths call into it, so
	/// SetLogic must come before any reply arrives.
	/// </summary>
	private AfHome m_kLogic = null;
	// 프로토콜 에러 확인용 (true면 에러)
	private bool m_bSendError = false;
	
	/// <summary>
	/// Stores the home logic that handlers report to. It is the only way m_kLogic is set, and a
	/// later call replaces the earlier reference.
	/// </summary>
	public void SetLogic(AfHome a_kLogic)
	{
		m_kLogic = a_kLogic;	
	}
	
	/// <summary>
	/// Asks the server for the unread notice count, with RetNoticeCount as the callback. Once that
	/// network coroutine finishes, it waits on CheckSendError, so a caller that yields on this
	/// method stays blocked while a failure is pending.
	/// </summary>
	public IEnumerator SendNoticeCount()
	{
		// 공지 읽지않은 공지 개수
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendNoticeCount(RetNoticeCount));
		
		// Waits here only when a failure handler has set m_bSendError by the time the request
		// coroutine returns. If the flag is false, CheckSendError ends on its first check and the
		// caller continues at once.
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for the unread count. On success it passes the server count straight to the home
	/// logic. On any failure it takes the common-failure path that flags the error and resets the
	/// game through OnError.
	/// </summary>
	void RetNoticeCount(string JBoyData)
	{
		// The reply string is parsed as a whole tree and its root is read as an object, so every
		// field below is looked up by key on that root.
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		// "ret" comes back as a JSON number, and the cast to int truncates any fraction before it
		// is compared with RES_OK.
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// "count" is the unread total the home logic uses, for example 3 unread notices gives
			// SetNoticeCount(3). No range check is made here, so zero or any other value is passed
			// through unchanged.
			int iCount = (int)root["count"].AsNumber;
			m_kLogic.SetNoticeCount(iCount);
		}
		else
		{
			// The reason code is read, but this handler picks no branch by it. Every failure gets
			// the same common-failure text.
			int reason = (int)root["reason"].AsNumber;
			// The flag is set before the message box is shown, so CheckSendError in the waiting
			// Send coroutine sees it and keeps that caller parked until OnError clears it.
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			// OnError is handed to the message box as its callback. That is the only code in this
			// class that clears m_bSendError, and it does so before starting the scene reset.
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}		
	}
	
	/// <summary>
	/// Requests the main notice list, with RetMainNoticeList as the callback. Like the other list
	/// requests, it then blocks in CheckSendError while a failure is flagged.
	/// </summary>
	public IEnumerator SendMainNoticeList()
	{
		// 공지 메인 공지 리스트
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendMainNoticeList(RetMainNoticeList));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for the main notice list. It rebuilds the home data's notice lists from
	/// "notice_list" and raises the lobby's NEW notice badge for any notice that has no PlayerPrefs
	/// key yet.
	/// </summary>
	void RetMainNoticeList(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// The stored main notice info is cleared before refilling, so a repeated request
			// replaces the earlier results instead of appending duplicates to them.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveAllMainNoticeInfo();
			
			// The loop is driven by the server's "count", not by the array length. Index i must be
			// valid in "notice_list" for every i below count, and a count of zero leaves the lists
			// empty after the clear.
			int count = (int)root["count"].AsNumber;
			for(int i = 0; i < count; ++i)
			{
				// The array is looked up from the root on each pass, and element i is read as an
				// object holding notice_id, type and subject.
				JsonObject noticeList = root["notice_list"].AsArray[i].AsObject;
				
				AfNoticeInfo info = new AfNoticeInfo();
				// The notice ID doubles as the PlayerPrefs key as a decimal string, for example ID
				// 42 is checked as key "42". A notice whose key is absent counts as unread.
				int iNoticeID = (int)noticeList["notice_id"].AsNumber;
				string strType = noticeList["type"].AsString;
				string strSubject = noticeList["subject"].AsString;
				
				// 읽지않은 공지가 있을때
				if(!PlayerPrefsManager.HasKey(iNoticeID.ToString()))
				{
					// 로비의 메인화면 공지 버튼에 NEW 이미지를 띄운다.
					m_kLogic.SetNewNotice(true);
				}
				
				// Only the ID and subject are copied into the info. Type decides which list it
				// joins and is not stored on it.
				info.m_iNotice_ID = iNoticeID;
				info.m_kSubject = strSubject;
				
				// 메인같은 경우엔 메인 대표 공지 리스트에 넣는다.
				if(strType.Equals("MAIN"))
				{
					// Equals is an exact, case-sensitive match. Type "MAIN" goes to the main list,
					// "NORMAL" to the normal list, and any other string joins neither, though it
					// can still have raised the NEW badge above.
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMainNoticeInfo(info);
				}
				// 일반 공지 리스트에 넣는다.
				if(strType.Equals("NORMAL"))
				{
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddNormalNoticeInfo(info);
				}
					
			}
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}		
	}	
	
	/// <summary>
	/// Requests one notice's subject and contents by index, with RetNoticeData as the callback. It
	/// then waits in CheckSendError like the list requests.
	/// </summary>
	public IEnumerator SendNoticeData(int a_iIndex)
	{
		// 공지 내용 요청
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendNoticeData(a_iIndex,RetNoticeData));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for a single notice. The subject and contents are sent to whichever notice view is
	/// open, which is known from two flags on m_kLogic.m_kNotice.
	/// </summary>
	void RetNoticeData(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// Subject and contents are read before the flags are checked, and both flags are
			// tested separately, so when both are true the same text goes to both views in order.
			string strSubject= root["subject"].AsString;
			string strContents= root["contents"].AsString;
			
			// 로비에서 공지 버튼을 눌러서 공지 창을 켠 상태
			if(m_kLogic.m_kNotice.m_bFromHomeNoticeBtn)
			{
				// 홈 메인 공지 갱신
				m_kLogic.m_kNotice.RetFromHomeNoticeData(strSubject, strContents);				
			}
			
			// 공지 리스트 윈도우에서 refresh 버튼을 눌러 켠 상태
			if(m_kLogic.m_kNotice.m_bFromListNoticeBtn)
			{
				// 공지목록에서 버튼 눌러 공지 컨테츠 표시
				m_kLogic.m_kNotice.RetFromListNoticeData(strSubject, strContents);
			}
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			// This one reason code shows the notice-not-in-DB text with no callback and leaves
			// m_bSendError clear. The game keeps running and the waiting Send coroutine is not
			// held. Every other reason takes the reset path.
			if(reason == 100030)
			{
				// DB에 해당 공지가 없음.
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_NOTICE_NOT_EXIST_DB);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText);
			}
			else
			{
				m_bSendError = true;
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
			}
		}		
	}
	
	/// <summary>
	/// Requests one page of the full notice list. The current count and view count are forwarded to
	/// SendNoticePage unchanged, and RetAllNoticeList handles the reply.
	/// </summary>
	public IEnumerator SendAllNoticeList(int a_iCurrCount, int a_iViewCount)
	{
		// 공지 전체 공지 리스트
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendNoticePage(a_iCurrCount, a_iViewCount, RetAllNoticeList));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for the paged full notice list. It replaces the stored list with the returned page,
	/// then asks the notice logic to refresh through RetAllNoticeList once every entry is added.
	/// </summary>
	void RetAllNoticeList(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// Clearing first means only the most recent page is kept. A reply for page two
			// replaces page one instead of adding to it.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveAllNoticeInfo();
			
			int count = (int)root["count"].AsNumber;
			for(int i = 0; i < count; ++i)
			{
				JsonObject noticeList = root["notice_list"].AsArray[i].AsObject;
				
				AfNoticeInfo info = new AfNoticeInfo();
				info.m_iNotice_ID = (int)noticeList["notice_id"].AsNumber;
				info.m_kSubject = noticeList["subject"].AsString;
				// "date" is parsed with DateTime.Parse under the current culture. A string it
				// cannot read throws FormatException, which ends the handler before
				// AddAllNoticeInfo and the refresh call run.
				info.m_DateTime = DateTime.Parse(noticeList["date"].AsString);
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddAllNoticeInfo(info);
			}
			
			// The refresh call comes after the loop, so the notice view reads a fully built list
			// and not a partly filled one.
			m_kLogic.m_kNotice.RetAllNoticeList();
		}
		else
		{
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}		
	}
	
	/// <summary>
	/// Requests the home banner list, with RetBannerList as the callback. It then waits in
	/// CheckSendError while a failure is flagged.
	/// </summary>
	public IEnumerator SendBannerList()
	{
		// 홈 배너 리스트 요청
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendBannerList(RetBannerList));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for the banner list. Each returned entry with an image becomes an AfBannerInfo
	/// handed to the home logic in server order.
	/// </summary>
	void RetBannerList(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// As with notices, "count" drives the loop over "banner_list", and each index below it
			// must exist in that array.
			int count = (int)root["count"].AsNumber;
			for(int i = 0; i < count; ++i)
			{
				JsonObject bannerList = root["banner_list"].AsArray[i].AsObject;
				
				int ID = (int)bannerList["id"].AsNumber;	
				string strImage = bannerList["image"].AsString;
					
				// 이미지 정보가 빈게오지 않으면 추가
				if(!string.IsNullOrEmpty(strImage))
				{
					AfBannerInfo info = new AfBannerInfo();
					info.m_iBanner_ID = ID;
					info.m_kImage = strImage;
					
					m_kLogic.AddBannerInfo(info);				
				}
			}			
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);				
		}
	}
	
	/// <summary>
	/// Requests the detail of one banner, with RetBannerData as the callback. Unlike the list
	/// requests it does not wait in CheckSendError, and its failure path never sets m_bSendError.
	/// </summary>
	public IEnumerator SendBannerData(int a_iIndex)
	{
		// 홈 배너 리스트 Detail 요청
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendBannerData(a_iIndex, RetBannerData));
	}	
	
	/// <summary>
	/// Callback for a tapped banner. It decides between opening a web page and moving to a world or
	/// zone, and a non-empty "url" takes priority over "world_index".
	/// </summary>
	void RetBannerData(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// 월드 인덱스
			string strWorldIndex = root["world_index"].AsString;
			// 존 인덱스
			string strZoneIndex = root["zone_index"].AsString;
			// 웹
			string strURL = root["url"].AsString;
			// "memo" only has an effect in the URL branch, where the exact value "UID" turns on
			// the UID suffix below.
			string strMemo = root["memo"].AsString;

			// An empty URL and an empty world index together lead to neither branch, so the reply
			// is parsed and nothing further happens.
			if(!string.IsNullOrEmpty(strURL))
			{
				// 이미지가 URL이면 웹연결
				if(!string.IsNullOrEmpty(strMemo))
				{
					// UID요청
					if (strMemo.Equals("UID"))
					{
						// The character UID is appended as plain decimal digits to the end of the
						// URL. For example, UID 12345 adds "12345" after whatever the server URL
						// ends with, so that URL must already end where the value belongs.
						long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
						strURL += lUID.ToString();
					}
				}
				
				// Every backslash is removed from the URL before it is opened, which drops escape
				// slashes left in the JSON string.
				MonoSingletonPersistent<AfGlobalUI>.Instance.m_webView.ShowBannerUrl(strURL.Replace("\\", string.Empty));
				// closeEvent is cleared right after the page opens, so no close callback set
				// earlier fires for this banner page.
				MonoSingletonPersistent<AfGlobalUI>.Instance.m_webView.closeEvent = null;
			}
			else if(!string.IsNullOrEmpty(strWorldIndex))
			{
				// 이미지가 월드이면 해당 월드로 이동
				int iWorldIndex = Convert.ToInt32(strWorldIndex);
				
				// The zone stays 0 whenever the world index is 0, whatever the server sent. For
				// example, world "0" with zone "5" still goes to ChangeDungeonList(0, 0).
				int iZoneIndex = 0;
				if(iWorldIndex != 0)
				{
					if(!string.IsNullOrEmpty(strZoneIndex))
						iZoneIndex = Convert.ToInt32(strZoneIndex);
				}
				
				// The dungeon change runs as a coroutine on this component, so it keeps going
				// after the handler returns.
				StartCoroutine(m_kLogic.ChangeDungeonList(iWorldIndex,iZoneIndex));
			}

			
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			// This reason code shows the banner-not-in-DB text with no callback. The player stays
			// where they are, and every other reason shows the common failure text with OnError.
			if(reason == 100030)
			{
				// DB에 해당 배너가 없음.
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_BANNER_NOT_EXIST_DB);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText);
			}
			else
			{
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
			}		
		}		
	}
	
	/// <summary>
	/// Requests the GM mail list for the current character. The UID is read once, before the
	/// request is sent, and RetGMMailList handles the reply.
	/// </summary>
	public IEnumerator SendGMMailList()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		
		// 우편물 목록 요청
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGMMailList(UID, RetGMMailList));
		yield return StartCoroutine(CheckSendError());		
	}
	
	/// <summary>
	/// Callback for the GM mail list. It rebuilds the home data's mail list from "mail_data" and
	/// raises the NEW mail badge when any entry has is_new set.
	/// </summary>
	void RetGMMailList(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// All stored mail is removed before refilling, so the list always mirrors the latest
			// reply. A count of zero leaves it empty.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AllRemoveMail();
			
			int count = (int)root["count"].AsNumber;
			
			for(int i = 0; i < count; i++)
			{
				JsonObject mailList = root["mail_data"].AsArray[i].AsObject;
				
				AfMailData data = new AfMailData();
				
				data.m_lID = (long)mailList["id"].AsNumber;
				data.m_bNew = mailList["is_new"].AsBoolean;
				
				// The badge is only raised here and never lowered in this loop. One new mail
				// anywhere in the list is enough to turn it on.
				if(data.m_bNew == true)
				{
					// NEW표시 띄워줌.
					m_kLogic.SetNewGmMail(true);
				}
				
				data.m_bGetReward = mailList["is_recv"].AsBoolean;
				
				// The reward kind comes from the first attachment key present, checked in this
				// order: coin, jewel, friend_point, item_pet, stone_id, material_id. A mail with
				// none of these keeps whatever reward type and count AfMailData already holds.
				if(mailList.Contains("coin"))
				{
					// Coin maps to reward type 1 and jewel, just below, maps to 0. The numbers are
					// the codes the mail data uses, not the order of these checks.
					data.m_iRewardType = 1;
					data.m_iRewardCount = (int)mailList["coin"].AsNumber;
				}
				else if(mailList.Contains("jewel"))
				{
					data.m_iRewardType = 0;
					data.m_iRewardCount = (int)mailList["jewel"].AsNumber;
				}
				else if(mailList.Contains("friend_point"))
				{
					data.m_iRewardType = 2;
					data.m_iRewardCount = (int)mailList["friend_point"].AsNumber;
				}
				else if(mailList.Contains("item_pet"))
				{
					// An "item_pet" value is one index shared by items and pets. IsItem decides
					// the type: 3 when the item manager knows the index, otherwise 4.
					data.m_iItemIndex = (int)mailList["item_pet"].AsNumber;
					if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.IsItem(data.m_iItemIndex))
					{
						data.m_iRewardType = 3;
					}
					else
					{
						data.m_iRewardType = 4;
					}
				}
				
				// 진화석 / 강화재료
				else if(mailList.Contains("stone_id"))
				{
					// Stone and material rewards store only their index in m_iItemIndex, with
					// types 5 and 6, and no count. Their reward count stays untouched.
					data.m_iItemIndex = (int)mailList["stone_id"].AsNumber;
					data.m_iRewardType = 5;
				}
				else if(mailList.Contains("material_id"))
				{
					data.m_iItemIndex = (int)mailList["material_id"].AsNumber;
					data.m_iRewardType = 6;
				}
				
				// Subject and contents are read for every mail, whichever reward branch was taken.
				data.m_kTitle = mailList["subject"].AsString;
				data.m_kDesc = mailList["contents"].AsString;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData(data);
				
			}
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}		
	}
	
	/// <summary>
	/// Claims the attachment of one GM mail. It does not wait in CheckSendError, and RetGetGMMail
	/// signals completion back to the mail logic.
	/// </summary>
	public IEnumerator SendGetGMMail(long a_lMailId)
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		
		// 우편물 선물 받을 때 요청
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGetGMMail(UID,a_lMailId, RetGetGMMail));
	}
	
	/// <summary>
	/// Callback for a claimed mail. It applies the attachment to character info or inventory,
	/// builds a result message, and either shows it or moves on to the next mail during a claim-all
	/// run.
	/// </summary>
	void RetGetGMMail(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		// m_bSend is cleared before "ret" is checked, so the mail logic can send again after
		// success and after failure alike.
		m_kLogic.m_kMail.m_bSend = false;
		int ret = (int)root["ret"].AsNumber;
		
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			JsonObject attachResult = root["attach_result"].AsObject;
			
			string strText = string.Empty;
			
			// Attachment keys are tested in this order: coin, jewel, friend_point, stone_data,
			// material_data, item_data. Anything else is read as "pet_data", so the first matching
			// key decides the branch.
			if(attachResult.Contains("coin"))
			{
				// 코인 추가
				int iAdd = (int)attachResult["coin"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)attachResult["coin"].AsNumber;
				
				// The lobby is found by GameObject name. The Unity bool test skips the coin
				// animation when the component is missing or destroyed.
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if(kLobbyLogic)
				{
					// The animation gets the updated total, read after the assignment above, and a
					// 0.5 second duration.
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
				}
				
				// 코인 변경 갱신 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COIN_IS_CHANGED_GET_COIN);
				// "1%" is the placeholder in the looked-up text, and it is replaced with the
				// computed gain.
				strText = strText.Replace("1%", iAdd.ToString());;
			}
			else if(attachResult.Contains("jewel"))
			{
				// 젬 추가
				int iAdd = (int)attachResult["jewel"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)attachResult["jewel"].AsNumber;
				
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if(kLobbyLogic)
				{
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeJewel(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel));
				}
				
				// 코젬 변경 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_JEWEL_IS_CHANGED_GET_JEWEL);
				strText = strText.Replace("1%", iAdd.ToString());
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			else if(attachResult.Contains("friend_point"))
			{
				// 친밀도 추가
				int iAdd = (int)attachResult["friend_point"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)attachResult["friend_point"].AsNumber;
				
				// 친밀도 변경 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_FRIENDSHIP_IS_CHANGED_GET_FRIENDSHIP);
				strText = strText.Replace("1%", iAdd.ToString());
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			else if(attachResult.Contains("stone_data"))
			{
				// 진화석
				JsonObject stoneData = attachResult["stone_data"].AsObject;
				
				int iStoneID = (int)stoneData["stone_id"].AsNumber;
				int iCurrCount = (int)stoneData["curr_count"].AsNumber;
				
				AfEvolutionStoneData kEvoStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneID);
				// The new-stone counter grows by the difference between the server count and the
				// old local count. For example, iNewCount 2 and iCount 3 with curr_count 5 gives
				// iNewCount 4, then iCount becomes 5.
				kEvoStone.iNewCount = kEvoStone.iNewCount + (iCurrCount - kEvoStone.iCount);	// 새로얻은 개수
				kEvoStone.iCount = iCurrCount;					// 실제 개수
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kEvoStone.kName);
			}
			else if(attachResult.Contains("material_data"))
			{
				// 강화재료
				JsonObject materialData = attachResult["material_data"].AsObject;
				
				int iMatID = (int)materialData["material_id"].AsNumber;
				
				// 1. MaterialTable에서 해당 인덱스의 강화재료 데이터를 찾는다.
				AfEnhanceMaterialsData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMatID);
				
				// 2. 1에서 얻은 강화 재료 데이터를 복제한다.
				AfEnhanceMaterialsData kData = (AfEnhanceMaterialsData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다.
				string strUID = materialData["guid"].AsString;
				// "guid" comes as a string and is parsed to long. A non-numeric value throws
				// FormatException before the material is added.
				kData.m_lUid = long.Parse(strUID);
				kData.m_bNew = materialData["is_new"].AsBoolean;
				// The acquire order is the current material count plus one, taken before the add.
				// For example, 7 materials already held gives the new one the value 8.
				kData.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;
				
				// 4. 완성된 데이터를 강화 재료 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(kData);
				// Sort runs right after each add, so the inventory order includes the new entry
				// before the lobby menu UI is refreshed.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			else if(attachResult.Contains("item_data"))
			{
				// 아이템
				JsonObject itemData = attachResult["item_data"].AsObject;
				int iID = (int)itemData["item_id"].AsNumber;
				
				// 1. ItemTable에서 해당 인덱스의 아이템 데이터를 찾는다..
				AfItemData kOriData =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iID);
				
				// 2. 1에서 얻은 아템 데이터를 복제한다..
				AfItemData kData = (AfItemData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다..
				string strUID = itemData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)itemData["level"].AsNumber;
				kData.m_iMaxLv = (int)itemData["max_level"].AsNumber;
				kData.m_iExp = (int)itemData["exp"].AsNumber;
				kData.m_iRemainExp = (int)itemData["remain_exp"].AsNumber;
				kData.m_iPlusAttack = (int)itemData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)itemData["hp_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)itemData["critical_plus"].AsNumber;
				
				// Up to five skill levels are copied, and only for slots the cloned skill list
				// has. For example, with three skills, indexes 0 to 2 are read from "skill" and 3
				// and 4 are skipped.
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					// Index i of the "skill" array must exist for each slot the item has, so the
					// server array must be at least as long as the filled skill list.
					kData.m_kSkillList[i].iLv = (int)itemData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = itemData["is_new"].AsBoolean;
				kData.m_bFavor = itemData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다..
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			else
			{
				// 펫			
				JsonObject petData = attachResult["pet_data"].AsObject;
				int iID = (int)petData["pet_id"].AsNumber;
				
				//1. PetDataTable에서 해당 인덱스의 펫 데이터를 찾는다.
				AfPetData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iID) ;	
				
				//2. 1에서 얻은 펫 데이터를 복제한다.
				AfPetData kData = (AfPetData)kOriData.Clone();
				
				//3. 2에 다른 정보들을 채워 넣는다.
				string strUID = petData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)petData["level"].AsNumber;
				kData.m_iMaxLv = (int)petData["max_level"].AsNumber;
				kData.m_iExp = (int)petData["exp"].AsNumber;	
				kData.m_iRemainExp = (int)petData["remain_exp"].AsNumber;
				
				kData.m_iPlusAttack = (int)petData["attack_plus"].AsNumber;
				// Pet replies name the HP bonus "hp_boost_plus", while item replies use "hp_plus".
				// Both fill m_iPlusHp.
				kData.m_iPlusHp = (int)petData["hp_boost_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)petData["critical_plus"].AsNumber;
				
				kData.m_iFriendlyCount = (int)petData["friendly"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)petData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = petData["is_new"].AsBoolean;
				kData.m_bFavor = petData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			
			// The mail logic is told the claim succeeded before the claim-all check, so its own
			// state is updated before any next request goes out.
			m_kLogic.m_kMail.GetGMMailOk();
			
			// 전체받기 중 일 때 보상이 정상 수령되면 다음 데이터에 대한 프로토콜 보냄.
			if(m_kLogic.m_kMail.m_bAllGetReward)
			{
				m_kLogic.m_kMail.SendGetAllGMMail();
			}
			else
			{
				// 메시지 박스에 띄워준다.
				string strBtn = 
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eTextOutputWordsTable.TEXT_WORDS_CONFIRM);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, strBtn);
			}
		}
		else
		{
			// Only the failure path hides the protocol loading indicator in this handler.
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
			int reason = (int)root["reason"].AsNumber;
			string strText = string.Empty;
			// Two reason codes get their own text and a confirm button (server maintenance and
			// already received, as the Korean comments say) and do not reset the game. Any other
			// reason shows the common failure text with OnError.
			if(reason == 151000)
			{
				// 서버 점검중
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_CHECKING_TIME);
				string strBtn = 
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eTextOutputWordsTable.TEXT_WORDS_CONFIRM);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, strBtn);
			}
			else if(reason == 151001)
			{
				// 이미 받았음.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_RESOURCE_ALREADY_GET);
				
				string strBtn = 
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eTextOutputWordsTable.TEXT_WORDS_CONFIRM);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, strBtn);
			}
			else
			{
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
			}
		}		
	}
	
	/// <summary>
	/// Asks the server to clear the NEW mark on mail for this character. The loading indicator is
	/// shown before the request, and RetMailRemoveNew hides it.
	/// </summary>
	public IEnumerator SendMailRemoveNew()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
		
		// 우편물 New 제거 요청
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendMailRemoveNew(UID, RetMailRemoveNew));
		yield return StartCoroutine(CheckSendError());		
	}
	
	/// <summary>
	/// Callback for clearing the NEW mark. The loading indicator is hidden first, before parsing,
	/// so it closes whatever the reply holds.
	/// </summary>
	void RetMailRemoveNew(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// The mail badge is lowered on success and on failure alike, and a failure shows no
			// message and sets no error flag.
			m_kLogic.SetNewGmMail(false);
		}
		else
		{
			m_kLogic.SetNewGmMail(false);
			
			int reason = (int)root["reason"].AsNumber;
		}	
	}	
	
	/// <summary>
	/// Requests the daily mission list for the current UID, with RetOneDayMission as the callback.
	/// It then waits in CheckSendError.
	/// </summary>
	public IEnumerator SendOneDayMission()
	{
		// 일일 미션 리스트 요청
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendOneDayMissionList(UID, RetOneDayMission));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for the daily mission list. It clears the stored daily missions and rebuilds them
	/// from "mission_data".
	/// </summary>
	void RetOneDayMission(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveAllOneDayMission();
			
			int count = (int)root["count"].AsNumber;
			for(int i = 0; i < count; ++i)
			{
				JsonObject missionList = root["mission_data"].AsArray[i].AsObject;
				
				AfOneDayMissionInfo info = new AfOneDayMissionInfo();
				// mission_guid identifies this player's mission instance and is the value
				// SendMissionReward later takes. mission_id is the mission index.
				info.iGuid 		= (int)missionList["mission_guid"].AsNumber;
				info.iIndex 	= (int)missionList["mission_id"].AsNumber;
				info.bSuccess	= missionList["is_success"].AsBoolean;
				info.bReward	= missionList["is_reward"].AsBoolean;
				// "expire_day" is stored in iRewardDay as a whole number after the int cast.
				info.iRewardDay = (int)missionList["expire_day"].AsNumber;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddOneDayMission(info);
			}
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}	
	}
	
	/// <summary>
	/// Requests the accumulated mission list for the current UID, with RetAccumMission as the
	/// callback. It then waits in CheckSendError.
	/// </summary>
	public IEnumerator SendAccumMission()
	{
		// 누적 미션 리스트 요청
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendAccumMissionList(UID, RetAccumMission));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Callback for accumulated missions. It clears the stored list and rebuilds it, reading the
	/// index from "achieve_id" instead of "mission_id".
	/// </summary>
	void RetAccumMission(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveAllAccumMission();
			
			int count = (int)root["count"].AsNumber;
			for(int i = 0; i < count; ++i)
			{
				JsonObject missionList = root["mission_data"].AsArray[i].AsObject;
				
				AfAccumulateMissionInfo info = new AfAccumulateMissionInfo();
				
				info.iGuid = (int)missionList["mission_guid"].AsNumber;
				info.iIndex = (int)missionList["achieve_id"].AsNumber;
				
				// "curr_count" is the progress so far, stored in iAccumulateCount next to the
				// success and reward flags.
				info.iAccumulateCount = (int)missionList["curr_count"].AsNumber;
				info.bSuccess = missionList["is_success"].AsBoolean;
				info.bReward = missionList["is_reward"].AsBoolean;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddAccumMission(info);
			}
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			m_bSendError = true;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}	
	}
	
	/// <summary>
	/// Claims the reward for one daily mission by its guid. The loading indicator is shown first
	/// and RetMissionReward hides it, and no CheckSendError wait follows.
	/// </summary>
	public IEnumerator SendMissionReward(int a_iMissionGuid)
	{
		// 일일 미션 보상 요청
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(
			MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendMissionReward(UID, a_iMissionGuid, RetMissionReward));
	}
	
	/// <summary>
	/// Callback for a daily mission reward. It applies the result the same way as the mail claim,
	/// always shows the message box, then tells the mission logic.
	/// </summary>
	void RetMissionReward(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// All reward data sits under "reward_result", with the same keys and branch order as
			// the mail attachment.
			JsonObject rewardResult = root["reward_result"].AsObject;
			
			string strText = string.Empty;
			
			// The coin and friend-point branches here do not call UpdataLobbyMenuUI. The jewel
			// branch starts the lobby effect but does not call it either.
			if(rewardResult.Contains("coin"))
			{
				// 코인 추가
				int iAdd = (int)rewardResult["coin"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)rewardResult["coin"].AsNumber;
				
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if(kLobbyLogic)
				{
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
				}
				
				// 코인 변경 갱신 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COIN_IS_CHANGED_GET_COIN);
				strText = strText.Replace("1%", iAdd.ToString());;
			}
			else if(rewardResult.Contains("jewel"))
			{
				// 젬 추가
				int iAdd = (int)rewardResult["jewel"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)rewardResult["jewel"].AsNumber;
				
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if(kLobbyLogic)
				{
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeJewel(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel));
				}
				
				// 코젬 변경 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_JEWEL_IS_CHANGED_GET_JEWEL);
				strText = strText.Replace("1%", iAdd.ToString());
			}
			else if(rewardResult.Contains("friend_point"))
			{
				// 친밀도 추가
				int iAdd = (int)rewardResult["friend_point"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)rewardResult["friend_point"].AsNumber;
				
				// 친밀도 변경 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_FRIENDSHIP_IS_CHANGED_GET_FRIENDSHIP);
				strText = strText.Replace("1%", iAdd.ToString());
			}
			else if(rewardResult.Contains("stone_data"))
			{
				// 진화석
				JsonObject stoneData = rewardResult["stone_data"].AsObject;
				
				int iStoneID = (int)stoneData["stone_id"].AsNumber;
				int iCurrCount = (int)stoneData["curr_count"].AsNumber;
				
				AfEvolutionStoneData kEvoStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneID);
				kEvoStone.iNewCount = kEvoStone.iNewCount + (iCurrCount - kEvoStone.iCount);	// 새로얻은 개수
				kEvoStone.iCount = iCurrCount;					// 실제 개수
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				// This handler and RetAccumulateMissionReward use TEXT_ITEM_IS_ACQUIRE_PET_INFO
				// for stones, while the mail claim uses TEXT_ITEM_IS_ACQUIRE_ROOM.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_PET_INFO);
				strText = strText.Replace("1%", kEvoStone.kName);
			}
			else if(rewardResult.Contains("material_data"))
			{
				// 강화재료
				JsonObject materialData = rewardResult["material_data"].AsObject;
				
				int iMatID = (int)materialData["material_id"].AsNumber;
				
				// 1. MaterialTable에서 해당 인덱스의 강화재료 데이터를 찾는다.
				AfEnhanceMaterialsData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMatID);
				
				// 2. 1에서 얻은 강화 재료 데이터를 복제한다.
				AfEnhanceMaterialsData kData = (AfEnhanceMaterialsData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다.
				string strUID = materialData["guid"].AsString;
				kData.m_lUid = long.Parse(strUID);
				kData.m_bNew = materialData["is_new"].AsBoolean;
				kData.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;
				
				// 4. 완성된 데이터를 강화 재료 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			else if(rewardResult.Contains("item_data"))
			{
				// 아이템
				JsonObject itemData = rewardResult["item_data"].AsObject;
				int iID = (int)itemData["item_id"].AsNumber;
				
				// 1. ItemTable에서 해당 인덱스의 아이템 데이터를 찾는다..
				AfItemData kOriData =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iID);
				
				// 2. 1에서 얻은 아템 데이터를 복제한다..
				AfItemData kData = (AfItemData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다..
				string strUID = itemData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)itemData["level"].AsNumber;
				kData.m_iMaxLv = (int)itemData["max_level"].AsNumber;
				kData.m_iExp = (int)itemData["exp"].AsNumber;
				kData.m_iRemainExp = (int)itemData["remain_exp"].AsNumber;
				kData.m_iPlusAttack = (int)itemData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)itemData["hp_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)itemData["critical_plus"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)itemData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = itemData["is_new"].AsBoolean;
				kData.m_bFavor = itemData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다..
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			else
			{
				// 펫			
				JsonObject petData = rewardResult["pet_data"].AsObject;
				int iID = (int)petData["pet_id"].AsNumber;
				
				//1. PetDataTable에서 해당 인덱스의 펫 데이터를 찾는다.
				AfPetData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iID) ;	
				
				//2. 1에서 얻은 펫 데이터를 복제한다.
				AfPetData kData = (AfPetData)kOriData.Clone();
				
				//3. 2에 다른 정보들을 채워 넣는다.
				string strUID = petData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)petData["level"].AsNumber;
				kData.m_iMaxLv = (int)petData["max_level"].AsNumber;
				kData.m_iExp = (int)petData["exp"].AsNumber;	
				kData.m_iRemainExp = (int)petData["remain_exp"].AsNumber;
				
				kData.m_iPlusAttack = (int)petData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)petData["hp_boost_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)petData["critical_plus"].AsNumber;
				
				kData.m_iFriendlyCount = (int)petData["friendly"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)petData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = petData["is_new"].AsBoolean;
				kData.m_bFavor = petData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			
			string strBtn = 
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eTextOutputWordsTable.TEXT_WORDS_CONFIRM);
			// The result box is shown before the mission logic is told, so the box appears
			// whatever RetOneDayMissionReward does next.
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, strBtn);
			
			m_kLogic.m_kMission.RetOneDayMissionReward();
		}
		else
		{
			// A failed reward claim does not set m_bSendError. OnError still resets the game when
			// the message box invokes it.
			int reason = (int)root["reason"].AsNumber;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}		
	}
	
	// 누적 미션 보상 요청
	public IEnumerator SendAccumulateMissionReward(int a_iMissionGuid)
	{
		// The loading indicator is shown before the UID is read and the request is sent.
		// RetAccumulateMissionReward hides it when the reply arrives.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(
			MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendAccumulateMissionReward(UID, a_iMissionGuid, RetAccumulateMissionReward));
	}
	
	/// <summary>
	/// Callback for an accumulated mission reward. It applies the reward, shows the text with no
	/// custom button, and passes the server's "next_id" to the mission logic.
	/// </summary>
	void RetAccumulateMissionReward(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			JsonObject rewardResult = root["reward_result"].AsObject;
			
			string strText = string.Empty;
			
			if(rewardResult.Contains("coin"))
			{
				// 코인 추가
				int iAdd = (int)rewardResult["coin"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)rewardResult["coin"].AsNumber;
				
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if(kLobbyLogic)
				{
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
				}
				
				// 코인 변경 갱신 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COIN_IS_CHANGED_GET_COIN);
				strText = strText.Replace("1%", iAdd.ToString());;
			}
			else if(rewardResult.Contains("jewel"))
			{
				// 젬 추가
				int iAdd = (int)rewardResult["jewel"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)rewardResult["jewel"].AsNumber;
				
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if(kLobbyLogic)
				{
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeJewel(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel));
				}
				
				// 코젬 변경 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_JEWEL_IS_CHANGED_GET_JEWEL);
				strText = strText.Replace("1%", iAdd.ToString());
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			else if(rewardResult.Contains("friend_point"))
			{
				// 친밀도 추가
				int iAdd = (int)rewardResult["friend_point"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)rewardResult["friend_point"].AsNumber;
				
				// 친밀도 변경 텍스트를 가져온다.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_FRIENDSHIP_IS_CHANGED_GET_FRIENDSHIP);
				strText = strText.Replace("1%", iAdd.ToString());
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			else if(rewardResult.Contains("stone_data"))
			{
				// 진화석
				JsonObject stoneData = rewardResult["stone_data"].AsObject;
				
				int iStoneID = (int)stoneData["stone_id"].AsNumber;
				int iCurrCount = (int)stoneData["curr_count"].AsNumber;
				
				AfEvolutionStoneData kEvoStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneID);
				kEvoStone.iNewCount = kEvoStone.iNewCount + (iCurrCount - kEvoStone.iCount);	// 새로얻은 개수
				kEvoStone.iCount = iCurrCount;					// 실제 개수
				
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_PET_INFO);
				strText = strText.Replace("1%", kEvoStone.kName);
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			else if(rewardResult.Contains("material_data"))
			{
				// 강화재료
				JsonObject materialData = rewardResult["material_data"].AsObject;
				
				int iMatID = (int)materialData["material_id"].AsNumber;
				
				// 1. MaterialTable에서 해당 인덱스의 강화재료 데이터를 찾는다.
				AfEnhanceMaterialsData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMatID);
				
				// 2. 1에서 얻은 강화 재료 데이터를 복제한다.
				AfEnhanceMaterialsData kData = (AfEnhanceMaterialsData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다.
				string strUID = materialData["guid"].AsString;
				kData.m_lUid = long.Parse(strUID);
				kData.m_bNew = materialData["is_new"].AsBoolean;
				kData.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;
				
				// 4. 완성된 데이터를 강화 재료 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			else if(rewardResult.Contains("item_data"))
			{
				// 아이템
				JsonObject itemData = rewardResult["item_data"].AsObject;
				int iID = (int)itemData["item_id"].AsNumber;
				
				// 1. ItemTable에서 해당 인덱스의 아이템 데이터를 찾는다..
				AfItemData kOriData =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iID);
				
				// 2. 1에서 얻은 아템 데이터를 복제한다..
				AfItemData kData = (AfItemData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다..
				string strUID = itemData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)itemData["level"].AsNumber;
				kData.m_iMaxLv = (int)itemData["max_level"].AsNumber;
				kData.m_iExp = (int)itemData["exp"].AsNumber;
				kData.m_iRemainExp = (int)itemData["remain_exp"].AsNumber;
				kData.m_iPlusAttack = (int)itemData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)itemData["hp_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)itemData["critical_plus"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)itemData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = itemData["is_new"].AsBoolean;
				kData.m_bFavor = itemData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다..
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			else
			{
				// 펫			
				JsonObject petData = rewardResult["pet_data"].AsObject;
				int iID = (int)petData["pet_id"].AsNumber;
				
				//1. PetDataTable에서 해당 인덱스의 펫 데이터를 찾는다.
				AfPetData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iID) ;	
				
				//2. 1에서 얻은 펫 데이터를 복제한다.
				AfPetData kData = (AfPetData)kOriData.Clone();
				
				//3. 2에 다른 정보들을 채워 넣는다.
				string strUID = petData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)petData["level"].AsNumber;
				kData.m_iMaxLv = (int)petData["max_level"].AsNumber;
				kData.m_iExp = (int)petData["exp"].AsNumber;	
				kData.m_iRemainExp = (int)petData["remain_exp"].AsNumber;
				
				kData.m_iPlusAttack = (int)petData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)petData["hp_boost_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)petData["critical_plus"].AsNumber;
				
				kData.m_iFriendlyCount = (int)petData["friendly"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)petData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = petData["is_new"].AsBoolean;
				kData.m_bFavor = petData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_ITEM_IS_ACQUIRE_ROOM);
				strText = strText.Replace("1%", kData.m_kName);
			}
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText);
			
			// "next_id" is read after the reward is applied and the box is shown, and it must be
			// present in "reward_result" on every successful reply.
			int iNextID = (int)rewardResult["next_id"].AsNumber;
			
			m_kLogic.m_kMission.RetAccumulateMissionReward(iNextID);
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
		}		
	}

	// 펫 교감 보상
	public IEnumerator SendPetCommunityReward()
	{
		// Requests the pet community reward, with RetPetCommunityReward as the callback. The
		// loading indicator is shown here and hidden when the reply arrives.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(
			MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendPetCommunityReward(UID, RetPetCommunityReward));
	}
	
	/// <summary>
	/// Callback for the pet community reward. It applies the reward, fills an
	/// AfPetCommunityRewardInfo with text and icon data, marks the reward as taken, and passes the
	/// info to the home logic instead of showing a box.
	/// </summary>
	void RetPetCommunityReward(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
              JsonObject root = jsonTree.AsObject;
				
		int ret = (int)root["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			JsonObject rewardResult = root["reward_result"].AsObject;
			AfPetCommunityRewardInfo kInfo = new AfPetCommunityRewardInfo();
			// The keys checked are coin, jewel, friend_point, stone_data and item_data. There is
			// no material_data branch, so any other result is read as "pet_data".
			if(rewardResult.Contains("coin"))
			{
				// 코인 추가
				int iAdd = (int)rewardResult["coin"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)rewardResult["coin"].AsNumber;
				
				// Currency rewards here refresh the character info UI through
				// UpdataLobbyCharInfoUI, where other handlers start lobby effects.
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
				
				// 코인 변경 갱신 텍스트를 가져온다.
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_INVENTORY_SERVER_GIVED_COIN);
				kInfo.kDesc = strText.Replace("1%", iAdd.ToString());;
				kInfo.m_eIconType = eGMRewardType.eCoin;
			}
			else if(rewardResult.Contains("jewel"))
			{
				// 젬 추가
				int iAdd = (int)rewardResult["jewel"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)rewardResult["jewel"].AsNumber;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
				
				// 코젬 변경 텍스트를 가져온다.
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_INVENTORY_SERVER_GIVED_JEWEL);
				kInfo.kDesc = strText.Replace("1%", iAdd.ToString());
				kInfo.m_eIconType = eGMRewardType.eCash;
			}
			else if(rewardResult.Contains("friend_point"))
			{
				// 친밀도 추가
				int iAdd = (int)rewardResult["friend_point"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)rewardResult["friend_point"].AsNumber;
				
				// 친밀도 변경 텍스트를 가져온다.
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_SERVER_GIVED_FRIEND_SHIP_POINT);
				kInfo.kDesc = strText.Replace("1%", iAdd.ToString());
				kInfo.m_eIconType = eGMRewardType.eFriendShipPoint;
			}
			else if(rewardResult.Contains("stone_data"))
			{
				// 진화석
				JsonObject stoneData = rewardResult["stone_data"].AsObject;			
				
				int iStoneID = (int)stoneData["stone_id"].AsNumber;
				int iCurrCount = (int)stoneData["curr_count"].AsNumber;
				
				AfEvolutionStoneData kEvoStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneID);
				kEvoStone.iNewCount = kEvoStone.iNewCount + (iCurrCount - kEvoStone.iCount);	// 새로얻은 개수
				kEvoStone.iCount = iCurrCount;					// 실제 개수	
				
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_INVENTORY_SERVER_GIVED_ITEM);
				kInfo.kDesc = strText.Replace("1%", kEvoStone.kName);
				kInfo.m_eIconType = eGMRewardType.eEvolutionStone;
				// Stone rewards carry the stone's icon name and type, so the result view can draw
				// the icon without a further lookup.
				kInfo.m_kIconName = kEvoStone.kIconName;
				kInfo.m_iStoneType = kEvoStone.iType;
			}
			else if(rewardResult.Contains("item_data"))
			{
				// 아이템
				JsonObject itemData = rewardResult["item_data"].AsObject;
				int iID = (int)itemData["item_id"].AsNumber;
				
				// 1. ItemTable에서 해당 인덱스의 아이템 데이터를 찾는다..
				AfItemData kOriData =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iID);
				
				// 2. 1에서 얻은 아템 데이터를 복제한다..
				AfItemData kData = (AfItemData)kOriData.Clone();
				
				// 3. 2에 다른 정보들을 채워 넣는다..
				string strUID = itemData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)itemData["level"].AsNumber;
				kData.m_iMaxLv = (int)itemData["max_level"].AsNumber;
				kData.m_iExp = (int)itemData["exp"].AsNumber;
				kData.m_iRemainExp = (int)itemData["remain_exp"].AsNumber;
				kData.m_iPlusAttack = (int)itemData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)itemData["hp_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)itemData["critical_plus"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)itemData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = itemData["is_new"].AsBoolean;
				kData.m_bFavor = itemData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다..
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				kInfo.m_eIconType = eGMRewardType.eItem;
				kInfo.m_kIconName = kData.m_kIconName;
				kInfo.m_kIconBgName = kData.m_kIconBgName;
				// The first attribute is used as the icon attribute only for equip type 0. For
				// other equip types, m_iIconAttribute keeps its default.
				if(kData.m_iEquipType == 0)
				{
					kInfo.m_iIconAttribute = kData.m_iAttributeTypeList[0];
				}
				
				kInfo.m_iEquipType = kData.m_iEquipType;
				kInfo.m_iGradeType = kData.m_iGradeType;
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_INVENTORY_SERVER_GIVED_ITEM);
				kInfo.kDesc = strText.Replace("1%", kData.m_kName);
			}
			else
			{
				// 펫			
				JsonObject petData = rewardResult["pet_data"].AsObject;
				int iID = (int)petData["pet_id"].AsNumber;
				
				//1. PetDataTable에서 해당 인덱스의 펫 데이터를 찾는다.
				AfPetData kOriData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iID) ;	
				
				//2. 1에서 얻은 펫 데이터를 복제한다.
				AfPetData kData = (AfPetData)kOriData.Clone();
				
				//3. 2에 다른 정보들을 채워 넣는다.
				string strUID = petData["guid"].AsString;
				kData.m_lGuid = long.Parse(strUID);
				kData.m_iLv = (int)petData["level"].AsNumber;
				kData.m_iMaxLv = (int)petData["max_level"].AsNumber;
				kData.m_iExp = (int)petData["exp"].AsNumber;	
				kData.m_iRemainExp = (int)petData["remain_exp"].AsNumber;
				
				kData.m_iPlusAttack = (int)petData["attack_plus"].AsNumber;
				kData.m_iPlusHp = (int)petData["hp_boost_plus"].AsNumber;
				kData.m_iPlusCritcal = (int)petData["critical_plus"].AsNumber;
				
				kData.m_iFriendlyCount = (int)petData["friendly"].AsNumber;
				
				for(int i = 0; i < 5; ++i)
				{
					if(kData.m_kSkillList.Count <= i)
						continue;
					
					kData.m_kSkillList[i].iLv = (int)petData["skill"].AsArray[i].AsNumber;
				}
				
				kData.m_bNew = petData["is_new"].AsBoolean;
				kData.m_bFavor = petData["is_favor"].AsBoolean;
				
				// 완성된 데이터를 인벤토리에 넣어준다.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kData);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
				kInfo.m_eIconType = eGMRewardType.ePet;
				kInfo.m_kIconName = kData.m_kIconName;
				kInfo.m_kIconBgName = kData.m_kIconBgName;
				kInfo.m_iIconAttribute = kData.m_iAttributeTypeList[0];
				// Pets have no equip type of their own here, so the info is given the fixed equip
				// type 4 next to the pet's grade.
				kInfo.m_iEquipType = 4;
				kInfo.m_iGradeType = kData.m_iGradeType;
				
				string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_INVENTORY_SERVER_GIVED_ITEM);
				kInfo.kDesc = strText.Replace("1%", kData.m_kName);
			}	
			
			// m_bPetCommunityReward is set only on success, after the reward is applied and before
			// the home logic gets the info.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_bPetCommunityReward = true;
			
			m_kLogic.RetPetCommunityGetReward(kInfo);
		}
		else
		{
			int reason = (int)root["reason"].AsNumber;
			string strText = string.Empty;
			// This reason code (already received, per the Korean comment) shows its text and calls
			// ErrorRetPetCommunityGetReward without resetting. Other reasons go to the common
			// failure box with OnError.
			if(reason == 500003)
			{
				// 이미 받았음.
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_RESOURCE_ALREADY_GET);
				
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText);
				m_kLogic.ErrorRetPetCommunityGetReward();
			}
			else
			{
				strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eTextOutputStringTable.TEXT_COMMON_FAIL);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strText, OnError);
			}
		}		
	}
	
	/// <summary>
	/// Holds a caller while m_bSendError is true, checking once every 100 seconds. If OnError
	/// clears the flag 5 seconds after a check, the loop still ends only at the next check, 100
	/// seconds in. With the flag clear it returns at once.
	/// </summary>
	IEnumerator CheckSendError()
	{
		while(true)
		{
 			if(!m_bSendError)
				break;
            yield return new WaitForSeconds(100);
		}
    }
	
	/// <summary>
	/// Failure callback given to message boxes. It clears the error flag, releases the lobby logic
	/// if present, destroys the global data and UI singletons, stops all sounds and loads the
	/// "DataDownLoad" scene asynchronously.
	/// </summary>
	void OnError()
	{
		// The flag is cleared first, so any CheckSendError loop still running ends at its next
		// check instead of holding its caller.
		m_bSendError= false;

		// The lobby is looked up by name, and each lookup step is null-checked, so this reset also
		// works outside the lobby scene.
		GameObject goLogic = GameObject.Find("LobbyLogic");
		if(goLogic != null)
		{
			AfLobbyLogic logic = goLogic.GetComponent<AfLobbyLogic>();
			if(logic != null)
			{
				logic.Release();
			}
		}		
		
		// Unity destroys these GameObjects at the end of the frame, so the sound and scene
		// managers below are still reached through their own singletons in this call.
		Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
       	Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll();
        // The next scene loads asynchronously, so this method returns before the download scene is
        // active.
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
