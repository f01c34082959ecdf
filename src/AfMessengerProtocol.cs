/*
 * Runs the client side of the messenger screens: the friend list, incoming friend requests, friend
 * search and invites, and an in-box of notes. Each feature pairs a Send method, which calls the
 * matching request on the shared network object with the player's UID, with a Ret handler that the
 * network object calls back with the server's JSON text. A handler reads "ret". On the OK code it
 * rebuilds or edits the lists in the global messenger data, and it sets or clears the new-item and
 * m_bSend flags on the AfMessengerLogic given to SetLogic. On any other code it reads "reason" and
 * shows a message box, and the catch-all case passes OnError as the box callback, which tears down
 * the global objects and reloads the DataDownLoad scene. Coroutine senders then wait in
 * CheckSendError while m_bSendError is held.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jboy;
using CodeStage.AntiCheat.ObscuredTypes;

public class AfMessengerProtocol : MonoBehaviour 
{
	/// <summary>
	/// Logic object that the Ret handlers write to, both its new-item flags and its sub-panels
	/// (find friend, friend list, friend request, note list); it is assigned only through SetLogic.
	/// </summary>
	AfMessengerLogic m_kLogic;

	/// <summary>
	/// Raised by the failure branches of the friend list, request list, in-box list, read-note and
	/// delete-note handlers, and lowered only by OnError. CheckSendError keeps the calling
	/// coroutine waiting for as long as it stays raised.
	/// </summary>
	bool m_bSendError;

	public void SetLogic( AfMessengerLogic a_kLogic )
	{
		m_kLogic = a_kLogic;
	}

	/// <summary>
	/// Yields until the network coroutine has finished and RetFriendData has run, then yields on
	/// CheckSendError, so a caller that yields on this coroutine never moves past a failed
	/// friend-list reply.
	/// </summary>
	public IEnumerator SendFriendData()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFriendData( UID , RetFriendData ) );

		yield return StartCoroutine( CheckSendError() );
	}

	/// <summary>
	/// Replaces the whole stored friend list with the server's list. Each entry is built from its
	/// own fields plus a pet taken from the pet table and updated with the entry's pet values.
	/// </summary>
	void RetFriendData( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;

		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// The list is emptied before the reply is read, so the result mirrors the server
			// instead of being merged with stale entries.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AllRemoveFriend();

			int count = (int)jo["count"].AsNumber;
			for( int i=0 ; i<count ; i++ )
			{
				AfFriendData friendData = new AfFriendData();
				
				// Entries are read by index from 0 to count-1 of the friend_data array, where
				// count comes from the reply's own "count" field.
				JsonObject jsonFriend = jo["friend_data"].AsArray[i].AsObject;
				
				{
				string cate = jsonFriend["uid"].AsString;
				// The uid arrives as a JSON string and is parsed to a long; long.Parse throws on
				// text that is not a 64-bit integer.
				friendData.m_lCharGuid = long.Parse(cate);

				friendData.m_kCharName = jsonFriend["nickname"].AsString;
				friendData.m_iCharLv = (int)jsonFriend["rank"].AsNumber;
				
				
				JsonObject jsonPet = jsonFriend["pet_data"].AsObject;
				
				int petId = (int)jsonPet["pet_id"].AsNumber;
				AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(petId);
				// A friend whose pet id is not in the pet table is skipped entirely. The continue
				// goes to the next friend, so that entry is never added.
				if (petData == null)
					continue;
				
				// Stats are written to the object returned by Clone rather than to the table entry
				// that GetPetData returned.
				AfPetData newPetData = (AfPetData)petData.Clone();
				
				newPetData.m_iLv = (int)(jsonPet["level"].AsNumber);				
				newPetData.m_iMaxLv = (int)(jsonPet["max_level"].AsNumber);

				newPetData.m_iPlusAttack = (int)(jsonPet["attack_plus"].AsNumber);
				newPetData.m_iPlusCritcal = (int)(jsonPet["critical_plus"].AsNumber);
				newPetData.m_iPlusHp = (int)(jsonPet["hp_boost_plus"].AsNumber);

				newPetData.m_iFriendlyCount = (int)(jsonPet["friendly"].AsNumber);


				// Copies at most five skill levels, and only for slots the pet's skill list
				// already has. With three skills, j = 0..2 take skill[0..2] and j = 3 and 4 are
				// skipped without reading the array.
				for( int j=0 ; j<5 ; j++ )
				{
					if( newPetData.m_kSkillList.Count <= j )
						continue;
					
					int skillLv = (int)(jsonPet["skill"].AsArray[j].AsNumber);
					newPetData.m_kSkillList[j].iLv = skillLv;
				}
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( newPetData , (int)newPetData.m_iLv  );
				
				friendData.m_kPetData = newPetData;
				friendData.m_iPetLv = (int)(newPetData.m_iLv);

				// Both times come as JSON numbers and are cast to uint.
				friendData.m_iLastPalyTime = (uint)(jsonFriend["last_login_date"].AsNumber);
				friendData.m_iHelpUserTime = (uint)(jsonFriend["help_date"].AsNumber);
				
				friendData.m_bNew = jsonFriend["is_new"].AsBoolean;
				
				// One new friend is enough to raise the flag. This handler never lowers it;
				// RetFriendRemoveNew does.
				if( friendData.m_bNew )
				{
					m_kLogic.m_bNewFriend = true;
				}
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddFriend( friendData );
				}
			}

			// Sorted once, after every entry has been added, rather than on each insert.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.SortFriendList();
			// The slots in use, as the full-list checks and the friend slot shop read them.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendCount = count;
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;

			// Raising the flag before showing the box keeps SendFriendData parked in
			// CheckSendError until the player confirms and OnError runs.
			m_bSendError = true;
			
			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
		}
	}

	/// <summary>
	/// Same send-then-wait pattern as SendFriendData, for the list of friend requests the player
	/// has received.
	/// </summary>
	public IEnumerator SendRecvFriendData()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendRecvFriendData( UID , RetRecvFriendData ) );

		yield return StartCoroutine( CheckSendError() );
	}

	/// <summary>
	/// Rebuilds the stored request list. Each entry comes from an invite_data element and is read
	/// the same way as a friend in RetFriendData, plus a receive time.
	/// </summary>
	void RetRecvFriendData( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// Emptied first so that requests the server no longer returns disappear locally.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AllRemoveFriendRequest();
			
			int count = (int)jo["count"].AsNumber;
			for( int i=0 ; i<count ; i++ )
			{
				AfFriendRequestData friendRequestData = new AfFriendRequestData();
				
				JsonObject jsonfriendrequest = jo["invite_data"].AsArray[i].AsObject;
				
				{
				string cate = jsonfriendrequest["uid"].AsString;
				friendRequestData.m_lCharGuid = long.Parse(cate);
				
				friendRequestData.m_kCharName = jsonfriendrequest["nickname"].AsString;
				friendRequestData.m_iCharLv = (int)jsonfriendrequest["rank"].AsNumber;

				friendRequestData.m_iLastPalyTime = (uint)(jsonfriendrequest["last_login_date"].AsNumber);

				friendRequestData.m_iReceiveTime = (uint)(jsonfriendrequest["receive_date"].AsNumber);

				JsonObject jsonPet =  jsonfriendrequest["pet_data"].AsObject;
				
				int petId = (int)jsonPet["pet_id"].AsNumber;
				AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(petId);
				// A request whose pet id is missing from the pet table is dropped, and the loop
				// goes on with the next one.
				if (petData == null)
					continue;
				
				AfPetData newPetData = (AfPetData)petData.Clone();
				
				newPetData.m_iLv = (int)jsonPet["level"].AsNumber;				
				newPetData.m_iMaxLv = (int)jsonPet["max_level"].AsNumber;
				newPetData.m_iPlusAttack = (int)jsonPet["attack_plus"].AsNumber;
				newPetData.m_iPlusCritcal = (int)jsonPet["critical_plus"].AsNumber;
				newPetData.m_iPlusHp = (int)jsonPet["hp_boost_plus"].AsNumber;

				newPetData.m_iFriendlyCount = (int)jsonPet["friendly"].AsNumber;


				for( int j=0 ; j<5 ; j++ )
				{
					if( newPetData.m_kSkillList.Count <= j )
						continue;
					
					int skillLv = (int)jsonPet["skill"].AsArray[j].AsNumber;
					newPetData.m_kSkillList[j].iLv = skillLv;
				}
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( newPetData , (int)newPetData.m_iLv  );
				
				friendRequestData.m_kPetData = newPetData;
				friendRequestData.m_iPetLv = (int)(newPetData.m_iLv);

				friendRequestData.m_iLastPalyTime = (uint)jsonfriendrequest["last_login_date"].AsNumber;

				friendRequestData.m_iReceiveTime = (uint)jsonfriendrequest["receive_date"].AsNumber;

				friendRequestData.m_bNew = jsonfriendrequest["is_new"].AsBoolean;

				// Raises the new-request flag if any received request is marked new;
				// RetRecvFriendRemoveNew lowers it.
				if( friendRequestData.m_bNew )
				{
					m_kLogic.m_bNewFriendRequest = true;
				}

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddFriendRequest( friendRequestData );
				}
			}
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;

			m_bSendError = true;

			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
		}
	}

	/// <summary>
	/// Unlike the coroutine senders, this returns at once. The loading indicator shown here is
	/// hidden when RetFindFriend runs, and the searched id is passed on as a string.
	/// </summary>
	public void SendFindFriend( string a_kGuid )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFindFriend( UID , a_kGuid , RetFindFriend );
	}

	/// <summary>
	/// Builds a single AfFindFriendData from friend_data and hands it to the find-friend panel. The
	/// stored friend lists are not touched.
	/// </summary>
	void RetFindFriend( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			JsonObject jsonFriend = jo["friend_data"].AsObject;
			
			AfFindFriendData friendData = new AfFindFriendData();
				
			string cate = jsonFriend["uid"].AsString;
			friendData.m_lCharGuid = long.Parse(cate);
			
			friendData.m_kCharName = jsonFriend["nickname"].AsString;
			friendData.m_iCharLv = (int)jsonFriend["rank"].AsNumber;
			
			
			JsonObject jsonPet = jsonFriend["pet_data"].AsObject;
			
			int petId = (int)jsonPet["pet_id"].AsNumber;
			AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(petId);
			// If the pet id is not in the table the handler returns here, and the panel receives
			// no result.
			if (petData == null)
				return;
			
			AfPetData newPetData = (AfPetData)petData.Clone();
			
			newPetData.m_iLv = (int)jsonPet["level"].AsNumber;				
			newPetData.m_iMaxLv = (int)jsonPet["max_level"].AsNumber;
			newPetData.m_iPlusAttack = (int)jsonPet["attack_plus"].AsNumber;
			newPetData.m_iPlusCritcal = (int)jsonPet["critical_plus"].AsNumber;
			newPetData.m_iPlusHp = (int)jsonPet["hp_boost_plus"].AsNumber;
			
			newPetData.m_iFriendlyCount = (int)jsonPet["friendly"].AsNumber;

			for( int j=0 ; j<5 ; j++ )
			{
				if( newPetData.m_kSkillList.Count <= j )
					continue;
				
				int skillLv = (int)jsonPet["skill"].AsArray[j].AsNumber;
				newPetData.m_kSkillList[j].iLv = skillLv;
			}
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( newPetData , (int)newPetData.m_iLv  );
			
			friendData.m_iLastPalyTime = (uint)jsonFriend["last_login_date"].AsNumber;
			friendData.m_kPetData = newPetData;
			friendData.m_iPetLv = (int)(newPetData.m_iLv);

			m_kLogic.m_kFindFriend.RetFindFriend( friendData );
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;

			string Desc = string.Empty;
			// Reason 100024 shows string 10199 with the button text from word 262 and has no
			// callback, so the game keeps running. Any other reason takes the OnError path.
			if( reason == 100024 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);

				string ok = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , ok );
			}
			else
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
			}
		}

		// The panel's busy flag is lowered after either branch, so another search can be sent.
		m_kLogic.m_kFindFriend.m_bSend = false;
	}

	/// <summary>
	/// Sends without a loading indicator; the result reaches the friend list panel through
	/// RetDeleteFriend.
	/// </summary>
	public void SendDeleteFriend( long a_lFriendUID )
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendDeleteFriend( UID , a_lFriendUID , RetDeleteFriend );
	}

	void RetDeleteFriend( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;

		// Lowered before "ret" is checked, so the panel is unblocked whether the delete worked or
		// not.
		m_kLogic.m_kFriendList.m_bSend = false;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// The deleted friend's id is echoed back as a string, and the panel removes that entry
			// using the parsed value.
			string cate = jo["friend_uid"].AsString;

			m_kLogic.m_kFriendList.RetDeleteFriend( long.Parse(cate) );
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;
			
			string Desc = string.Empty;
			if( reason == 100024 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
			}
		}
	}

	/// <summary>
	/// Starts the invite request as a coroutine on this component and shows the loading indicator,
	/// which RetInviteFriend hides.
	/// </summary>
	public void SendInviteFriend( long a_lFriendUID )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInviteFriend( UID , a_lFriendUID , RetInviteFriend ) );
	}

	void RetInviteFriend( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		// The find-friend panel's busy flag is lowered before the result is checked.
		m_kLogic.m_kFindFriend.m_bSend = false;

		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			m_kLogic.m_kFindFriend.RetFriendRequest();
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;

			string Desc = string.Empty;
			// Reasons 100024, 150200, 150201 and 150203 each map to their own string (10199,
			// 10002, 10198 and 10000) and close with no callback. Only an unlisted reason leads to
			// OnError.
			if( reason == 100024 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else if( reason == 150200 ) 
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10002);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else if( reason == 150201 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10198);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else if( reason == 150203 ) 
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10000);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
			}
		}
	}

	/// <summary>
	/// Accepting a request sends only the two ids; the new friend entry is built locally in
	/// RetInviteFriendAccept.
	/// </summary>
	public void SendInviteFriendAccept( long a_lFriendUID )
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInviteFriendAccept( UID , a_lFriendUID , RetInviteFriendAccept );
	}

	void RetInviteFriendAccept( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		// The request panel's busy flag is lowered before "ret" is checked.
		m_kLogic.m_kFriendrequest.m_bSend = false;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			string cate = jo["friend_uid"].AsString;
			// The reply carries only friend_uid, so the new friend is copied from the request
			// already stored under that id.
			AfFriendRequestData friendReq = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendRequestData( long.Parse(cate) );
			// If no stored request matches, nothing more changes; the busy flag has already been
			// lowered above.
			if( friendReq == null )
				return;
			
			AfFriendData friendData = new AfFriendData();
			friendData.m_lCharGuid = friendReq.m_lCharGuid;
			friendData.m_kCharName = friendReq.m_kCharName;
			friendData.m_iCharLv = friendReq.m_iCharLv;
			friendData.m_iPetIndex = friendReq.m_iPetIndex;
			friendData.m_iPetLv = friendReq.m_iPetLv;
			friendData.m_iLastPalyTime = friendReq.m_iLastPalyTime;
			// An accepted request always shows as a new friend.
			friendData.m_bNew = true;
			friendData.m_kPetData = friendReq.m_kPetData;
			
			// The request is removed before the friend is added, and the friend count goes up by
			// one. The list is then sorted and the lobby menu refreshed, so the counts shown there
			// match.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.RemoveFriendRequest( long.Parse(cate) );
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddFriend( friendData );
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendCount++;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.SortFriendList();
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();

			// The panel is told of success only after the stored data is updated.
			m_kLogic.m_kFriendrequest.RetFriendRequestOk();
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;
			
			string Desc = string.Empty;
			if( reason == 100024 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else if( reason == 150200 )
			{
				// For accept, reason 150200 shows string 10197 and 150202 shows 10017; the invite
				// handler maps 150200 to a different string.
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10197);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else if( reason == 150202 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10017);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
			}
		}
	}

	/// <summary>
	/// Rejecting a request sends only the ids and shows no loading indicator.
	/// </summary>
	public void SendInviteFriendReject( long a_lFriendUID )
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInviteFriendReject( UID , a_lFriendUID , RetInviteFriendReject );
	}

	void RetInviteFriendReject( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		m_kLogic.m_kFriendrequest.m_bSend = false;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			string cate = jo["friend_uid"].AsString;
			
			// On success the request is removed locally, the lobby menu is refreshed, and then the
			// panel is told.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.RemoveFriendRequest( long.Parse(cate) );
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			m_kLogic.m_kFriendrequest.RetFriendRequestCancel();
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;
			
			string Desc = string.Empty;
			if( reason == 100024 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
			}
		}
	}

	/// <summary>
	/// Same send-then-wait pattern as SendFriendData, for the player's in-box of notes.
	/// </summary>
	public IEnumerator SendInBoxList()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInBoxList( UID , RetInBoxList ) );

		yield return StartCoroutine( CheckSendError() );
	}

	/// <summary>
	/// Replaces the stored in-box with the mail_data entries, keyed by each mail's numeric id.
	/// </summary>
	void RetInBoxList( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// Cleared first, so deleted or expired mail does not linger locally.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AllRemoveInBoxData();
			
			int count = (int)jo["count"].AsNumber;
			for( int i=0 ; i<count ; i++ ) 
			{
				AfInBoxData boxData = new AfInBoxData();
				
				
				JsonObject jsonMail =  jo["mail_data"].AsArray[i].AsObject;
				
				{
				// The mail id is read as a JSON number and cast to long. The sender id, by
				// contrast, is a string parsed with long.Parse.
				long id = (long)jsonMail["id"].AsNumber;
				
				string cate = jsonMail["sender_uid"].AsString;
				boxData.m_lFriendUID = long.Parse(cate);
				
				boxData.m_kType = jsonMail["type"].AsString;
				
				// Mail of type "USER" gets an empty subject without reading "subject"; every other
				// type reads it from the reply.
				if( "USER" == boxData.m_kType )
				{
					boxData.m_kSubject = string.Empty;
				}
				else
				{
					boxData.m_kSubject = jsonMail["subject"].AsString;
				}
				
				boxData.m_kDesc = jsonMail["contents"].AsString;

				boxData.m_iSendTime = (uint)jsonMail["send_date"].AsNumber;
				
				boxData.m_bNew = jsonMail["is_new"].AsBoolean;
				if( boxData.m_bNew )
				{
					// Any new mail raises the in-box flag; RetInBoxMailRemoveNew lowers it.
					m_kLogic.m_bNewInBoxMail = true;
				}
				
				// Stored under the server's mail id, which RetReadNote and RetDeleteNote later use
				// to find or remove it.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddInBoxData( id, boxData );
				}
			}
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;
			
			m_bSendError = true;
			
			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
		}
	}

	/// <summary>
	/// Unlike the other coroutine senders, this one does not wait in CheckSendError, and RetNote
	/// never raises m_bSendError.
	/// </summary>
	public IEnumerator SendNote( long a_lFriendUID , string a_kDesc )
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendNote( UID , a_lFriendUID 
                                                                                                           , a_kDesc , RetNote ) );
	}

	void RetNote( string JBoyData )
	{
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		// The note panel's busy flag is lowered before the result is checked, so a failed send can
		// be retried.
		m_kLogic.m_kNoteList.m_bSend = false;

		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			m_kLogic.m_kNoteList.HideDialogWriteNote();
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;
			
			string Desc = string.Empty;
			// Notes use their own reason codes: 150600 shows string 10199 and 150800 shows 10109.
			// Only other reasons lead to OnError.
			if( reason == 150600 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else if( reason == 150800 )
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10109);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc );
			}
			else
			{
				Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
			}
		}
	}

	/// <summary>
	/// Shows the loading indicator, which RetReadNote hides, then marks one note read on the server
	/// and waits in CheckSendError.
	/// </summary>
	public IEnumerator SendReadNote( long a_lIndex )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendReadNote( UID , a_lIndex , RetReadNote ) );
		
		yield return StartCoroutine( CheckSendError() );
	}
	
	void RetReadNote( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// The reply echoes the note's mail id, and that id is used to find the stored note,
			// which is then marked not new.
			long index = (long)jo["mail_id"].AsNumber;
			AfInBoxData boxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData( index );
			boxData.m_bNew = false;

			// Refreshing the lobby menu lets it pick up the changed unread state.
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;

			m_bSendError = true;
			
			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
		}
	}

	/// <summary>
	/// Same flow as SendReadNote, but the note is removed instead of marked read.
	/// </summary>
	public IEnumerator SendDeleteNote( long a_lIndex )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendDeleteNote( UID , a_lIndex , RetDeleteNote ) );
		
		yield return StartCoroutine( CheckSendError() );
	}
	
	void RetDeleteNote( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			long index = (long)jo["mail_id"].AsNumber;
			// The stored note is removed by the mail id the server echoes back, not by the
			// a_lIndex that was sent.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.RemoveInBoxData(index);

			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		}
		else
		{
			int reason = (int)jo["reason"].AsNumber;
			
			m_bSendError = true;
			
			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( Desc , OnError );
		}
	}

	/// <summary>
	/// Asks the server to clear the new mark on every in-box mail, showing the loading indicator
	/// until the reply arrives.
	/// </summary>
	public IEnumerator SendInBoxMailRemoveNew()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInBoxRemoveNew( UID , RetInBoxMailRemoveNew ) );
		
		yield return StartCoroutine( CheckSendError() );
	}
	
	void RetInBoxMailRemoveNew( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// The logic's new-mail flag is lowered on both outcomes. A failure shows no box and
			// does not raise m_bSendError, so the CheckSendError wait ends at once.
			m_kLogic.m_bNewInBoxMail = false;
		}
		else
		{
			m_kLogic.m_bNewInBoxMail = false;

			int reason = (int)jo["reason"].AsNumber;
		}
	}

	/// <summary>
	/// Same flow as SendInBoxMailRemoveNew, for the new mark on friends.
	/// </summary>
	public IEnumerator SendFriendRemoveNew()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFriendRemoveNew( UID , RetFriendRemoveNew ) );
		
		yield return StartCoroutine( CheckSendError() );
	}
	
	void RetFriendRemoveNew( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// Lowered on both outcomes, with no message and no error wait.
			m_kLogic.m_bNewFriend = false;
		}
		else
		{
			m_kLogic.m_bNewFriend = false;
			
			int reason = (int)jo["reason"].AsNumber;
		}
	}

	/// <summary>
	/// Same flow as SendInBoxMailRemoveNew, for the new mark on received friend requests.
	/// </summary>
	public IEnumerator SendRecvFriendRemoveNew()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendRecvFriendRemoveNew( UID , RetRecvFriendRemoveNew ) );
		
		yield return StartCoroutine( CheckSendError() );
	}
	
	void RetRecvFriendRemoveNew( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree jt = JsonTree.ReadTree(JBoyData);
		JsonObject jo = jt.AsObject;
		
		int ret = (int)jo["ret"].AsNumber;
		if( ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// Lowered whether or not the server accepted the request.
			m_kLogic.m_bNewFriendRequest = false;
		}
		else
		{
			m_kLogic.m_bNewFriendRequest = false;
			
			int reason = (int)jo["reason"].AsNumber;
		}
	}

	/// <summary>
	/// Holds the caller for as long as m_bSendError is raised; when the flag is down it finishes
	/// without yielding at all.
	/// </summary>
	IEnumerator CheckSendError()
	{
		while( m_bSendError )
		{
			// The flag is rechecked only every 100 seconds of scaled game time.
			yield return new WaitForSeconds(100.0f);
		}
	}

	/// <summary>
	/// Callback for the generic error box: it leaves the messenger and restarts from the
	/// DataDownLoad scene.
	/// </summary>
	void OnError()
	{
		// The error flag is lowered first, so that CheckSendError can end the next time it checks.
		m_bSendError = false;

		// The lobby logic is released only if a GameObject named LobbyLogic exists and carries
		// that component; otherwise this step is skipped.
		GameObject lobbyLogic = GameObject.Find( "LobbyLogic" );
		if( lobbyLogic != null )
		{
			AfLobbyLogic logic = lobbyLogic.GetComponent<AfLobbyLogic>();
			if( logic != null )
			{
				logic.Release();
			}
		}
		
		// Destroys the persistent global data and UI objects before the scene load.
		Destroy( MonoSingletonPersistent<AfGlobalData>.Instance.gameObject );
		Destroy( MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject );

		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
		// Sound is stopped at once, then the scene load is started asynchronously.
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
