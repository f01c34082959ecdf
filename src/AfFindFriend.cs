/*
 * Runs the find-friend dialog. It binds the dialog buttons to its handlers, checks a typed ID,
 * asks the protocol to search, shows the player that comes back, and sends that player a friend
 * invite. Search results come in through RetFindFriend, and invite confirmations come in through
 * RetFriendRequest. The found player and the edit-box text stay between openings. The
 * hide-finished handler clears them for any close that the icon button did not start.
 */
using UnityEngine;

public class AfFindFriend : MonoBehaviour 
{
	private AfMessengerLogic m_kLogic;
	private AfMessengerProtocol m_kProtocol;

	/// <summary>
	/// OnIconBtn sets this so the hide-finished handler opens pet info instead of the messenger
	/// menu. The handler clears it once read.
	/// </summary>
	private bool m_bIconBtnClick;
	/// <summary>
	/// ShowUI puts this text back into the search box, and ResetFindFriend empties it.
	/// </summary>
	private string m_kEditBoxLabel = string.Empty;
	/// <summary>
	/// Last result from RetFindFriend. Null means the info panel is hidden and OnOkBtn sends
	/// nothing.
	/// </summary>
	private AfFindFriendData m_kFindFriendData;
	/// <summary>
	/// While true, OnSurchBtn and OnOkBtn send nothing. Each send path sets it just before its
	/// request goes out.
	/// </summary>
	public bool m_bSend;


	/// <summary>
	/// Keeps the first non-null logic. Later calls are ignored once one is stored.
	/// </summary>
	public void SetLogic(AfMessengerLogic a_kLogic)
	{
		if(m_kLogic == null)
		{
			m_kLogic = a_kLogic;
		}
	}

	public void SetProtocol(AfMessengerProtocol a_kProtocol)
	{
		if(m_kProtocol == null)
		{
			m_kProtocol = a_kProtocol;
		}
	}

	/// <summary>
	/// Returns null when no logic is set, so every caller treats a missing logic like a missing
	/// dialog and returns early.
	/// </summary>
	private AfDialogFindFriend GetDialogFindFriend()
	{
		AfDialogFindFriend m_kDialog = null;
		if(m_kLogic == null)
		{
			return m_kDialog;
		}

		m_kDialog = m_kLogic.m_kDialogFindFriend;
		return m_kDialog;
	}

	/// <summary>
	/// Handlers are bound by method name on this GameObject, so the handler methods must keep these
	/// exact names. The saved edit text and any earlier result are applied before ShowAni plays.
	/// </summary>
	public void ShowUI()
	{
		AfDialogFindFriend m_kDialog = GetDialogFindFriend();
		if(m_kDialog == null)
		{
			return;
		}
		
		m_kDialog.SetActive(true);
		m_kDialog.HideAniDelegates(gameObject,"OnFinishedFindFriendHideAni");
		m_kDialog.SetBackBtnDelegates(gameObject,"OnBackBtn");
		m_kDialog.SetSurchBtnDelegates(gameObject,"OnSurchBtn");
		m_kDialog.SetCopyBtnDelegates(gameObject,"OnCopyBtn");
		m_kDialog.SetOkBtnDelegates(gameObject,"OnOkBtn");
		m_kDialog.SetIconBtnDelegates(gameObject,"OnIconBtn");

		string m_kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.FIND_FRIEND);
		m_kDialog.SetTitle(m_kTitle);

		m_kDialog.SetEditBoxLabel(m_kEditBoxLabel);
		SetFindFriendInfo();
		m_kDialog.ShowAni();
	}

	/// <summary>
	/// Shows only the first attribute type, so the pet needs at least one. The plus count is the
	/// sum of the three plus stats: attack 2, HP 3 and critical 1 give 6.
	/// </summary>
	private void SetFindFriendInfo()
	{
		//对话框信息
		AfDialogFindFriend m_kDialog = GetDialogFindFriend();
		if(m_kDialog == null)
		{
			return;
		}

		if(m_kFindFriendData != null )
		{
			AfFindFriendInfo m_kInfo = new AfFindFriendInfo();
			m_kInfo.m_kIconName = m_kFindFriendData.m_kPetData.m_kIconName;
			m_kInfo.m_kIconBgName = m_kFindFriendData.m_kPetData.m_kIconBgName;
			m_kInfo.m_iAttribute = m_kFindFriendData.m_kPetData.m_iAttributeTypeList[0];
			m_kInfo.m_kFriendName = m_kFindFriendData.m_kCharName;
			m_kInfo.m_iFriendLv = m_kFindFriendData.m_iCharLv;
			m_kInfo.m_iLastPalyTime = m_kFindFriendData.m_iLastPalyTime;
			m_kInfo.m_iPetLv = m_kFindFriendData.m_iPetLv;
			int m_iPlus = m_kFindFriendData.m_kPetData.m_iPlusAttack + 
				m_kFindFriendData.m_kPetData.m_iPlusHp + 
				m_kFindFriendData.m_kPetData.m_iPlusCritcal;
			m_kInfo.m_iPetPlusCount = m_iPlus;
			m_kDialog.ShowFindFriendInfo(m_kInfo);
		}
		else
		{
			m_kDialog.HideFindFriendInfo();
		}
	}

	public void ResetFindFriend()
	{
		m_kFindFriendData = null;
		m_kEditBoxLabel = string.Empty;
	}
	//关闭找好友对话框，开启好友系统有关对话框

	private void OnFinishedFindFriendHideAni()
	{
		if(m_bIconBtnClick)
		{
			m_bIconBtnClick = false;
			if(m_kLogic != null && m_kFindFriendData != null)
			{
				m_kLogic.ShowPetInfo(m_kFindFriendData.m_kPetData, 
				                     m_kFindFriendData.m_kCharName,
				                     m_kFindFriendData.m_lCharGuid);
			}
		}
		else
		{
			if(m_kLogic == null)
			{
				return;
			}
			ResetFindFriend();
			m_kLogic.ShowMessengerMenu();
		}
	}

	private void OnBackBtn()
	{
		AfDialogFindFriend m_kDialog = GetDialogFindFriend();
		if(m_kDialog == null)
		{
			return;
		}
		m_kDialog.HideAni();
	}

	/// <summary>
	/// Checks run in this order: empty input, the player's own UID compared as text, then the
	/// pending flag. The ID is sent as typed, without trimming or parsing.
	/// </summary>
	private void OnSurchBtn(string a_kText)
	{
		//输入为空
		if(a_kText == string.Empty)
		{
			string m_kStr = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputStringTable.GetOutputString((int)OutputStringIndex.TIP_COPY_ID);
			string m_kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.TIP);

			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(m_kStr, m_kMsg);
			return;
		}

		//输入的是自己的ID
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID.ToString() == a_kText)
		{
			string m_kStr = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputStringTable.GetOutputString((int)OutputStringIndex.TIP_TOO_SELF);
			string m_kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.TIP);
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(m_kStr, m_kMsg);
			return;
		}

		if(m_bSend == true)
		{
			return;
		}
		SendFindFriend(a_kText);
	}

	private void OnCopyBtn()
	{
		// Puts the player's own UID, as its ToString text, on the clipboard.
		MonoSingleton<Clipboard>.Instance.ExportString(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID.ToString());
	}

	/// <summary>
	/// A full friend list is reported even before anything has been found. After that come the
	/// missing-result check, the check for an existing friend with this GUID, and the pending flag,
	/// in that order.
	/// </summary>
	private void OnOkBtn()
	{
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendCount >=
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount)
		{
			//弹出对话框　提示好友满了无法添加
			string m_kStr = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputStringTable.GetOutputString((int)OutputStringIndex.TIP_FRIEND_FULL);
			string m_kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.TIP);
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(m_kStr, m_kMsg);
			return;
		}

		if(m_kFindFriendData == null)
		{
			return;
		}

		//先检查是否已经添加过该好友
		AfFriendData m_kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kMessengerData.GetFriendData(m_kFindFriendData.m_lCharGuid);
		if(m_kFriendData != null)
		{
			//弹出对话框　提示已经添加过该好友
			string m_kStr = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputStringTable.GetOutputString((int)OutputStringIndex.TIP_OTHER_ADDED);
			string m_kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.TIP);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(m_kStr, m_kMsg);
			return;
		}
		if(m_kFindFriendData == null)
		{
			return;
		}

		if(m_bSend == true)
		{
			return;
		}
		SendFriendRequest(m_kFindFriendData.m_lCharGuid);
	}

	private void OnIconBtn()
	{
		AfDialogFindFriend m_kDialog = GetDialogFindFriend();
		if(m_kDialog == null)
		{
			return;
		}
		m_bIconBtnClick = true;
		m_kDialog.HideAni();
	}

	/// <summary>
	/// Without a protocol it returns before setting the flag, so a later search can still be sent.
	/// </summary>
	private void SendFindFriend(string a_kCharGuid)
	{
		if(m_kProtocol == null)
		{
			return;
		}
		//请求协议中
		m_bSend = true;
		m_kProtocol.SendFindFriend(a_kCharGuid);
	}

	//RET找好友协议
	public void RetFindFriend(AfFindFriendData a_kData)
	{
		if(a_kData == null)
		{
			return;
		}

		m_kFindFriendData = a_kData;
		SetFindFriendInfo();

		AfDialogFindFriend m_kDialog = GetDialogFindFriend();
		if(m_kDialog == null)
		{
			return;
		}
		m_kDialog.PlayFindFriendInfoAni();
	}

	private void SendFriendRequest(long a_lCharGuid)
	{
		m_bSend = true;
		//对方ID
		m_kProtocol.SendInviteFriend(a_lCharGuid);
	}

	/// <summary>
	/// Shows the sent tip, clears the search box and info panel, and plays the add-friend sound.
	/// The stored result and m_kEditBoxLabel are left as they are.
	/// </summary>
	public void RetFriendRequest()
	{
		//kMsg对话框提示请求已经发送．请等到对方批准
		string m_kStr = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputStringTable.GetOutputString((int)OutputStringIndex.TIP_FIND_SUCCESS);
		string m_kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.TIP);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(m_kStr, m_kMsg);


		AfDialogFindFriend m_kDialog = GetDialogFindFriend();
		if(m_kDialog == null)
		{
			return;
		}

		m_kDialog.SetEditBoxLabel(string.Empty);
		m_kDialog.HideFindFriendInfo();

		MonoSingletonPersistent<AfSoundManager>.Instance.
			PlaySound(SoundIndex.FX_AddFriend, false, 0.0f, 0.0f);
	}
}
