/*
 * Drives the friend-list dialog. It builds one row per friend in the order of the current sort
 * type, cycles that sort type, and routes row clicks to pet info or to a confirmed delete request.
 * Each row carries its position in the sorted id list. The icon and delete handlers map that
 * position back to an id through the same list, so the list and sort type must match the rows when
 * a click is handled. Closing plays the hide animation, and its end handler opens pet info or the
 * messenger menu depending on what started it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfFriendList : MonoBehaviour 
{
	private AfMessengerLogic m_kLogic;
	private AfMessengerProtocol m_kProtocol;

	/// <summary>
	/// OnIconBtn sets this together with m_kIconPetData, m_kCharName and m_lUid. The hide-finished
	/// handler passes those three to pet info.
	/// </summary>
	private bool m_bIconBtnClick;
	/// <summary>
	/// Row position chosen in OnDeleteBtn. SendDeleteFriend reads it only if the user confirms.
	/// </summary>
	private int m_iDeleteIndex;
	private string m_kCharName = string.Empty;
	private AfPetData m_kIconPetData;
	private long m_lUid;
	/// <summary>
	/// While true, SendDeleteFriend sends nothing.
	/// </summary>
	public bool m_bSend;

	#region 公共接口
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
	
	private AfDialogFriendList GetDialogFriendList()
	{
		AfDialogFriendList m_kDialog = null;
		if(m_kLogic == null)
		{
			return m_kDialog;
		}
		
		m_kDialog = m_kLogic.m_kDialogFriendList;
		return m_kDialog;
	}

	/// <summary>
	/// Needs the logic to be set. When it flags new friends, the protocol's remove-new coroutine
	/// must finish before the list is shown. Otherwise the list is shown at once.
	/// </summary>
	public void ShowUI()
	{
		if(m_kLogic.m_bNewFriend)
		{
			StartCoroutine( SendFriendRemoveNew() );
		}
		else
		{
			ShowFriendList();
		}
	}

	#endregion


	/// <summary>
	/// 移除新好友
	/// </summary>
	/// <returns>The friend remove new.</returns>
	IEnumerator SendFriendRemoveNew()
	{
		//向服务器发送查看新的好友请求
		yield return StartCoroutine( m_kProtocol.SendFriendRemoveNew() );

		//界面显示完成以后
		ShowFriendList();
	}

	/// <summary>
	/// Rows are rebuilt and handlers bound by method name before the show animation. After that,
	/// ReadFriendList runs on the messenger data and the lobby menu is refreshed.
	/// </summary>
	private void ShowFriendList()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}
		
		m_kDialog.SetActive(true);
		m_kDialog.RemoveDragglePanel();
		string m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.MY_FRIEND);
		m_kDialog.SetTitleName(m_kName);

		SetDialogInfo();
		SetDialogDelegates();
		m_kDialog.AllFriendAdd();
		m_kDialog.ShowAni();

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.ReadFriendList();

		//刷新一下标志
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
	}

	/// <summary>
	/// Reopens the dialog with its existing rows, without rebuilding them or rebinding handlers.
	/// </summary>
	public void ShowOnlyAniFriendList()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}
		
		m_kDialog.SetActive(true);
		m_kDialog.ShowAni();
	}

	//扫描新好友.
	IEnumerator RefreshFriendList()
	{
		// Waits 60 seconds once, then refreshes the rows a single time if the dialog still exists.
		yield return new WaitForSeconds(60.0f);
		AfDialogFriendList kDialog = GetDialogFriendList();
		if(kDialog != null)
		{
			kDialog.ReflashFriendInfo();
		}
	}

	//刷新整个界面
	public void ReflashShowUI()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}

		//防止连续点击按钮
		m_kDialog.m_bBtnAtive = false;
		// Rows are rebuilt from the current sort while buttons are off, then the dialog refreshes
		// their display.
		SetDialogInfo();

		m_kDialog.ReflashFriendInfo();
		m_kDialog.m_bBtnAtive = true;
	}

	//删除刷新界面
	public void DeleteReflashShowUI()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}

		m_kDialog.m_bBtnAtive = false;
		// Unlike ReflashShowUI, this also removes the drag panel, re-adds every friend and moves
		// to the end item.
		m_kDialog.RemoveDragglePanel();
		SetDialogInfo();
		m_kDialog.AllFriendAdd();
		m_kDialog.EndPosItem();
		m_kDialog.m_bBtnAtive = false;
	}

	//刷新界面信息，全部重新创建
	private void SetDialogInfo()
	{
		//对话框信息
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}

		// Old rows are removed first, so each call rebuilds the whole list.
		m_kDialog.RemoveFriendInfoList();

		//排序名稱
		int m_iSort = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType;
		string m_kSortName = GetSortName(m_iSort);

		m_kDialog.SetSortName(m_kSortName);
		List<long> m_kList = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kMessengerData.GetFriendSortList(m_iSort);
		// A null sort list leaves the dialog with only the sort name and no rows.
		if(m_kList == null)
		{
			return;
		}
		for(int i = 0; i < m_kList.Count; ++i)
		{
			AfFriendData m_kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kMessengerData.GetFriendData(m_kList[i]);
			// A missing friend record or missing pet data ends the whole loop, so no rows after
			// that position are added.
			if(m_kFriendData == null)
			{
				return;
			}
			if(m_kFriendData.m_kPetData == null)
			{
				return;
			}
			AfFriendInfo m_kInfo = new AfFriendInfo();
			// The row index is the position in this sorted id list. OnIconBtn and SendDeleteFriend
			// resolve it against the same list.
			m_kInfo.m_iIndex = i;
			m_kInfo.m_kIconName = m_kFriendData.m_kPetData.m_kIconName;
			m_kInfo.m_kIconBgName = m_kFriendData.m_kPetData.m_kIconBgName;
			m_kInfo.m_iAttribute = m_kFriendData.m_kPetData.m_iAttributeTypeList[0];
			m_kInfo.m_kFriendName = m_kFriendData.m_kCharName;
			m_kInfo.m_iFriendLv = m_kFriendData.m_iCharLv;
			m_kInfo.m_iLastPlayTime = m_kFriendData.m_iLastPalyTime;
			m_kInfo.m_bNew = m_kFriendData.m_bNew;
			// Sum of the three plus stats: 4 + 0 + 2 gives 6.
			int m_iPlus = m_kFriendData.m_kPetData.m_iPlusAttack + 
				          m_kFriendData.m_kPetData.m_iPlusHp + 
				          m_kFriendData.m_kPetData.m_iPlusCritcal;

			int m_iType = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kGlobalVar.m_iFriendListSortType;

			string m_kValue = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.LV);

			// Types 0, 3 and 4 show the level word with the pet level appended, so level 12 gives
			// that word followed by 12. Type 1 shows attack, type 2 the HP added to the character,
			// and any other type leaves the value unset.
			switch(m_iType)
			{
			case 0:	case 3: case 4:
				m_kValue += m_kFriendData.m_iPetLv;
				m_kInfo.m_kValus = m_kValue;
				break;
			case 1:
				m_kInfo.m_kValus = m_kFriendData.m_kPetData.m_iAttack.ToString();
				break;
			case 2:
				m_kInfo.m_kValus = m_kFriendData.m_kPetData.m_iAddCharHp.ToString();
				break;

			}
			m_kInfo.m_iPetPlusCount = m_iPlus;
			
			m_kDialog.AddFriendInfo(m_kInfo);
		}
	}

	//dialog delegates
	private void SetDialogDelegates()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}

		m_kDialog.HideAniDelegates(gameObject,"OnFinishedFriendListHideAni");
		m_kDialog.BackBtnDelegates(gameObject,"OnBackBtn");
		m_kDialog.SortBtnDelegates(gameObject,"OnSortBtn");
		m_kDialog.DeleteBtnDelegates(gameObject,"OnDeleteBtn");
		m_kDialog.IconBtnDelegates(gameObject,"OnIconBtn");
	}

	#region 消息接口
	public void PlayHideAni()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}
		m_kDialog.HideAni();
	}

	#endregion

	/// <summary>
	/// Maps sort types 0 to 4 to their label. Any other value returns an empty string.
	/// </summary>
	private string GetSortName(int a_iSrotType)
	{
		string m_kName = string.Empty;
		switch(a_iSrotType)
		{
		case 0:
			m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.SORT_LV_ASCENDING);
			break;
		case 1:
			m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.SORT_ATTACK_ASCENDING);
			break;
		case 2:
			m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.SORT_HP_ASCENDING);
			break;
		case 3:
			m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.SORT_LAST_PLAY_DESCENDING);
			break;
		case 4:
			m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.
				m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.SORT_LAST_PLAY_ASCENDING);
			break;
		}
		return m_kName;
	}

	private void OnFinishedFriendListHideAni()
	{
		// Stops a RefreshFriendList that was started by name, before deciding where to go next.
		StopCoroutine("RefreshFriendList");

		//发送打开icon对话框
		if(m_bIconBtnClick)
		{
			m_bIconBtnClick = false;
			if(m_kLogic != null)
			{
				m_kLogic.ShowPetInfo(m_kIconPetData, m_kCharName, m_lUid);
			}
		}
		else
		{
			if(m_kLogic == null)
			{
				return;
			}
			m_kLogic.ShowMessengerMenu();
		}
	}

	private void OnBackBtn()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}
		m_kDialog.HideAni();
	}

	/// <summary>
	/// Advances the sort type by one and wraps to 0 after the last type below MAX_TYPE. A stored
	/// value outside that range also becomes 0. For example, type 2 becomes 3 when MAX_TYPE is
	/// above 3. The new type is saved globally before the rows are rebuilt.
	/// </summary>
	private void OnSortBtn()
	{
		int m_iCurrentSort = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kGlobalVar.m_iFriendListSortType;

		int m_iNewSort = 0;
		for(int i = 0; i < (int)FRIEND_LIST_SORT.MAX_TYPE; ++i)
		{
			if(m_iCurrentSort == i)
			{
				if((int)FRIEND_LIST_SORT.MAX_TYPE > i + 1)
				{
					m_iNewSort = m_iCurrentSort + 1;
					break;
				}
			}
		}

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType = m_iNewSort;
		ReflashShowUI();
	}

	/// <summary>
	/// Ignores an index past the end of the current sorted list. The friend's pet data, name and id
	/// are saved for the hide-finished handler.
	/// </summary>
	private void OnIconBtn(int a_iIndex)
	{
		int m_iCurrentSort = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kGlobalVar.m_iFriendListSortType;
		
		List<long> m_kList = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kMessengerData.GetFriendSortList(m_iCurrentSort);
		if(m_kList == null)
		{
			return;
		}

		if(m_kList.Count <= a_iIndex)
		{
			return;
		}

		AfFriendData m_kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kMessengerData.GetFriendData(m_kList[a_iIndex]);
		if(m_kFriendData == null)
		{
			return;
		}
		
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog == null)
		{
			return;
		}
		m_kDialog.HideAni();
		m_kIconPetData = m_kFriendData.m_kPetData;
		m_kCharName = m_kFriendData.m_kCharName;
		m_lUid = m_kFriendData.m_lCharGuid;
		m_bIconBtnClick = true;
	}

	/// <summary>
	/// Only the row position is stored, and the friend id is looked up again on confirm. Confirm
	/// runs SendDeleteFriend, and cancel rebinds the dialog's Android back button.
	/// </summary>
	private void OnDeleteBtn(int a_iIndex)
	{
		m_iDeleteIndex = a_iIndex;

		//发送打开delete对话框
		string m_kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputStringTable.GetOutputString((int)OutputStringIndex.REMOVE_FRIEND);
		string m_kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.REMOVE_FRIEND);
		string m_kCancel = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.CANCEL);

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(m_kMsg, m_kTitle,
		                                                             m_kCancel,
		                                                             SendDeleteFriend, 
		                                                             OnDouleMsgBoxCancelBtn);

	}
	private void OnDouleMsgBoxCancelBtn()
	{
		AfDialogFriendList m_kDialog = GetDialogFriendList();
		if(m_kDialog != null)
		{
			m_kDialog.SetAndroidBackBtnDelegate();
		}
	}

	#region 内部接口
	private void SendDeleteFriend()
	{
		//协议中请勿使用按钮
		if(m_bSend == true)
		{
			return;
		}

		int m_iCurrentSort = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kGlobalVar.m_iFriendListSortType;
		List<long> m_kList = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kMessengerData.GetFriendSortList(m_iCurrentSort);

		// A stored position at or past the end of the current list sends nothing.
		if(m_kList.Count <= m_iDeleteIndex)
		{
			return;
		}

		//现在的用户id为服务器给的值
		long m_lUid = m_kList[m_iDeleteIndex];
		m_kProtocol.SendDeleteFriend(m_lUid);
	}

	/// <summary>
	/// Removes the friend, re-sorts and lowers the friend count by one before rebuilding, so the
	/// rows and later index lookups follow the new list.
	/// </summary>
	public void RetDeleteFriend(long a_lUiD)
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.RemoveFriend(a_lUiD);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.SortFriendList();
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendCount--;

		DeleteReflashShowUI();

		//提示删除成功
		string m_kMsg =MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputStringTable.GetOutputString((int)OutputStringIndex.TIP_REMOVE_FRIEND);
		string m_kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kOutputWordTable.GetOutputWords((int)OutputWordIndex.TIP);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(m_kMsg, m_kTitle);
	}


	#endregion
}
