/*
 * Drives the friend-request list dialog in the messenger: it fills the dialog from the global
 * messenger data's friend-request map, wires the dialog's buttons back to this object's handlers,
 * and sends accept or reject requests through the protocol. ShowUI is the entry point; when a
 * new-request flag is set, it waits for the protocol's remove-new coroutine before building the
 * list. The Ret methods rebuild the rows from the map. Closing the dialog ends in
 * OnFinishedHideAni, which opens pet info if an icon was clicked and otherwise returns to the
 * messenger menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfFriendrequest : MonoBehaviour
{
	private string m_kCharName = string.Empty;
	private AfMessengerLogic m_kLogic;
	private AfMessengerProtocol m_kProtocol;
	/// <summary>
	/// Row index saved by OnOkBtn so that OnPopupOkBtn, which runs later from the confirm box,
	/// knows which request to accept.
	/// </summary>
	private int m_iFriendRequestDataIndex;
	/// <summary>
	/// Icon-click state: OnIconBtn sets this flag and the pet data, name and uid, and
	/// OnFinishedHideAni reads them after the hide animation ends.
	/// </summary>
	private bool m_bIconBtnClick;
	private AfPetData m_kIconPetData;
	private long m_lUid;
	public bool m_bSend;

	/// <summary>
	/// Only the first non-null assignment is kept; later calls are ignored while a logic is set,
	/// and the same holds for SetProtocol.
	/// </summary>
	public void SetLogic(AfMessengerLogic a_kLogic) {
		if ( m_kLogic == null ) {
			m_kLogic = a_kLogic;
		}
	}
	public void SetProtocol(AfMessengerProtocol a_kProtocol) {
		if ( m_kProtocol == null ) {
			m_kProtocol = a_kProtocol;
		}
	}
	/// <summary>
	/// Returns null when no logic is set, and each caller checks the result before using it.
	/// </summary>
	private AfDialogFriendRequestList GetDialogFriendRequestList() {
		AfDialogFriendRequestList kDialogFriendRequestList = null;

		if ( m_kLogic == null ) {
			return kDialogFriendRequestList;
		}

		kDialogFriendRequestList = m_kLogic.m_kDialogFriendRequestList;
		return kDialogFriendRequestList;
	}

	public void ShowUI() {
		// When new requests are flagged, the list is built only after the remove-new coroutine has
		// finished.
		if(m_kLogic.m_bNewFriendRequest) {
			StartCoroutine( SendFriendRequestRemoveNew() );
		} else {
			ShowFriendRequestList();
		}
	}

	private IEnumerator SendFriendRequestRemoveNew() {
		yield return StartCoroutine( m_kProtocol.SendRecvFriendRemoveNew() );

		ShowFriendRequestList(); 
	}

	private void ShowFriendRequestList() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		// The old panel and rows are cleared before the map is read again, so rows from an earlier
		// opening do not remain.
		kDialog.SetActive(true);
		kDialog.RemoveDragglePanel();
		kDialog.RemoveFriendInfoList();
		
		// 친구요청.
		string kOutputWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(53);
		kDialog.SetTitleName(kOutputWord);
		// The request infos are added by SetDialogInfo before AllFriendRequestAdd runs, which is
		// the same order the Ret methods use.
		SetDialogInfo();
		SetDialogDelegates();
		kDialog.AllFriendRequestAdd();
		kDialog.ShowAni();
		// Each request's new flag has already been copied into the rows by this point, and only
		// then are the requests marked as read and the lobby menu refreshed.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.ReadFriendRequestList();
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
	}

	/// <summary>
	/// Reopens the dialog with its current rows, without rebuilding them from the map or rewiring
	/// the delegates.
	/// </summary>
	public void ShowOnlyAniFriendRequestList() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		kDialog.SetActive(true);
		kDialog.ShowAni();
	}

	private void SetDialogInfo() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		Dictionary<long, AfFriendRequestData> kFriendRequestMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.m_kFriendRequestMap;
		// iCount counts only non-null entries, so for entries A, null, B the indices given are 0
		// and 1, following the dictionary's enumeration order.
		int iCount = 0;
		foreach(KeyValuePair<long, AfFriendRequestData> kPair in kFriendRequestMap) {
			AfFriendRequestData kData = kPair.Value;
			if ( kData == null ) {
				continue;
			}

			AfFriendRequestInfo kFriendRequestInfo = new AfFriendRequestInfo();
			kFriendRequestInfo.m_iIndex = iCount;
			kFriendRequestInfo.m_kIconName = kData.m_kPetData.m_kIconName;
			kFriendRequestInfo.m_kIconBgName = kData.m_kPetData.m_kIconBgName;
			// Reads the first attribute type, so each pet is expected to have at least one.
			kFriendRequestInfo.m_iAttribute = kData.m_kPetData.m_iAttributeTypeList[0];
			kFriendRequestInfo.m_kFriendName = kData.m_kCharName;
			kFriendRequestInfo.m_iFriendLv = kData.m_iCharLv;
			kFriendRequestInfo.m_iReceiveTime = kData.m_iReceiveTime;
			kFriendRequestInfo.m_bNew = kData.m_bNew;
			// The plus count is the sum of the three plus stats; for example, attack 2, hp 1 and
			// critical 0 give 3.
			int iPlusCount = (int)kData.m_kPetData.m_iPlusAttack + (int)kData.m_kPetData.m_iPlusHp + (int)kData.m_kPetData.m_iPlusCritcal;
			kFriendRequestInfo.m_iPetPlusCount = iPlusCount;

			kFriendRequestInfo.m_iPetLv = kData.m_iPetLv;
			kDialog.AddFriendRequestInfo(kFriendRequestInfo);
			iCount++;
		}
	}

	private void SetDialogDelegates() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		// Handlers are bound by method name on this game object, so renaming any of these methods
		// would break the link to its button.
		kDialog.HideAniDelegates(gameObject, "OnFinishedHideAni");
		kDialog.BackBtnDelegates(gameObject, "OnBackBtn");
		kDialog.OkBtnDelegates(gameObject, "OnOkBtn");
		kDialog.CancelBtnDelegates(gameObject, "OnCancelBtn");
		kDialog.IconBtnDelegates(gameObject, "OnIconBtn");
	}

	private IEnumerator RefreshFriendRequestList() {
		yield return new WaitForSeconds(60.0f);

		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog != null ) {
			kDialog.ReflashFriendInfo();
		}
	}

	public void PlayHideAni() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}
		
		kDialog.HideAni();
	}

	//
	// Callback.
	//
	private void OnFinishedHideAni() {
		StopCoroutine("RefreshFriendRequestList");

		// An icon click hides the dialog first, and the saved pet, name and uid are used here. The
		// flag is reset so that the next close returns to the messenger menu instead.
		if(true == m_bIconBtnClick) {
			m_bIconBtnClick = false;
			if(null != m_kLogic) {
				m_kLogic.ShowPetInfo(m_kIconPetData, m_kCharName, m_lUid);
			}
			return;
		}

		if ( m_kLogic == null ) {
			return;
		}

		m_kLogic.ShowMessengerMenu();
	}
	public void OnBackBtn() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		kDialog.HideAni();
	}
	/// <summary>
	/// Only records the row and asks for confirmation; the accept itself is sent from OnPopupOkBtn,
	/// and no cancel callback is passed.
	/// </summary>
	public void OnOkBtn(int a_iIndex) {
		m_iFriendRequestDataIndex = a_iIndex;

		string s = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10003);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(s, OnPopupOkBtn, null);
	}

	public void OnCancelBtn(int a_iIndex) {
		if(true == m_bSend) {
			return;
		}
		AfFriendRequestData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendRequestDataCountIndex(a_iIndex);
		if ( kData == null ) {
			return;
		}

		SendFriendRequestCancel(kData.m_lCharGuid);
	}

	private void OnIconBtn(int a_iIndex) {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		AfFriendRequestData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendRequestDataCountIndex(a_iIndex);
		if ( kData == null ) {
			return;
		}

		kDialog.HideAni();
		m_bIconBtnClick = true;
		m_kIconPetData = kData.m_kPetData;
		m_kCharName = kData.m_kCharName;
		m_lUid = kData.m_lCharGuid;
	}

	private void OnPopupOkBtn() {
		// A full friend list blocks acceptance: when the count equals or exceeds the maximum, for
		// example 50 of 50, a message is shown and nothing is sent.
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendCount >= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount) {
			string s = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10004);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(s);
			return;
		}

		AfFriendRequestData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendRequestDataCountIndex(m_iFriendRequestDataIndex);
		if ( kData == null ) {
			return;
		}

		if(true == m_bSend) {
			return;
		}
		SendFriendRequestOk(kData.m_lCharGuid);
	}

	private void OnPopupCancelBtn() {
		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}
		
		kDialog.SetAndroidBackBtnDelegate();
	}

	/// <summary>
	/// Does nothing when no protocol is set; the guid is the requesting character's m_lCharGuid.
	/// </summary>
	public void SendFriendRequestOk(long a_kFriendGuid) {
		if ( m_kProtocol == null ) {
			return;
		}

		m_kProtocol.SendInviteFriendAccept( a_kFriendGuid );
	}
	/// <summary>
	/// Accept result: shows the message first, even when no dialog exists, then rebuilds the rows
	/// from the map without rewiring the delegates, and finally calls EndPosItem.
	/// </summary>
	public void RetFriendRequestOk() {
		string s = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10006);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(s);

		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		kDialog.RemoveDragglePanel();
		kDialog.RemoveFriendInfoList();
		SetDialogInfo();
		kDialog.AllFriendRequestAdd();
		kDialog.EndPosItem();
	}
	
	public void SendFriendRequestCancel(long a_kFriendGuid) {
		if ( m_kProtocol == null ) {
			return;
		}
		
		m_kProtocol.SendInviteFriendReject( a_kFriendGuid );
	}
	/// <summary>
	/// Same rebuild as RetFriendRequestOk, but without calling EndPosItem.
	/// </summary>
	public void RetFriendRequestCancel() {
		string s = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10002);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(s);

		AfDialogFriendRequestList kDialog = GetDialogFriendRequestList();
		if ( kDialog == null ) {
			return;
		}

		kDialog.RemoveDragglePanel();
		kDialog.RemoveFriendInfoList();
		SetDialogInfo();
		kDialog.AllFriendRequestAdd();
	}
}
