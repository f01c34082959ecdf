/*
 * Drives the messenger mail screen: a list dialog with an inbox tab and a friend tab, plus
 * read-note and write-note popups, all taken from the logic object given to SetLogic. Rows are
 * built from the global messenger data singleton, and server requests go through the protocol
 * object from SetProtocol as coroutines, with m_bSend turning away new requests while one is
 * pending. Dialogs close by playing a hide animation, and each finished-animation callback reads
 * flags set by the button that began the close (icon, delete, reply, sent) to pick the next
 * screen. SetLogic and SetProtocol need to run before ShowUI; without a logic object every dialog
 * getter returns null and the screen does nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class AfNote : MonoBehaviour
{
	/// <summary>
	/// Values are passed to the list dialog's SetBtnType as ints, so eInBox is 0 and eOutBox is 1.
	/// </summary>
	public enum eTabType
	{
		eInBox,
		eOutBox,

	} // enum eTabType


	private AfMessengerLogic m_kLogic = null;
	private AfMessengerProtocol m_kProtocol = null;

	/// <summary>
	/// Not reset between openings, so ShowUI reopens on whichever tab was last selected.
	/// </summary>
	private eTabType m_eTabType = eTabType.eInBox;

	/// <summary>
	/// Set by an icon tap just before the list hides, so the hide callback opens pet info instead
	/// of returning to the messenger menu.
	/// </summary>
	private bool m_bIconBtn = false;
	/// <summary>
	/// On the inbox tab this is a mail key; on the friend tab it is a row position in the current
	/// sorted friend list.
	/// </summary>
	private long m_lIconIndex = 0;
	private long m_lWriteFriendUID = 0;
	/// <summary>
	/// Key of the mail being read; ShowReadNote and the reply path look it up again in the inbox
	/// map.
	/// </summary>
	private long m_lReadMailUID = 0;
	/// <summary>
	/// Set by the read popup's delete button so its hide callback shows the deletion message.
	/// </summary>
	private bool m_bReadNoteDeleteBtn = false;
	/// <summary>
	/// Set by the read popup's reply button so its hide callback opens the write popup for the
	/// sender.
	/// </summary>
	private bool m_bReadNoteReplyBtn = false;
	/// <summary>
	/// Set by HideDialogWriteNote so the write popup's hide callback shows the sent message.
	/// </summary>
	private bool m_bSendNote = false;
	/// <summary>
	/// Kept because the confirmation box callbacks take no arguments and need the mail chosen for
	/// deletion.
	/// </summary>
	private long m_lDeleteIndex = 0;
	/// <summary>
	/// True while a read, delete or send request coroutine is waiting; the button handlers that
	/// check it ignore taps until it is cleared.
	/// </summary>
	public bool m_bSend = false;


	/// <summary>
	/// Only the first assignment while the field is null sticks; later calls are ignored, and
	/// passing null leaves it open for a later call.
	/// </summary>
	public void SetLogic(AfMessengerLogic a_kLogic)
	{
		if (m_kLogic == null)
		{
			m_kLogic = a_kLogic;
		}
	}

	/// <summary>
	/// Same rule as SetLogic: once a protocol is stored, later calls do not replace it.
	/// </summary>
	public void SetProtocol(AfMessengerProtocol a_kProtocol)
	{
		if (m_kProtocol == null)
		{
			m_kProtocol = a_kProtocol;
		}
	}


	/// <summary>
	/// Returns null when no logic object is set, and every caller returns early in that case.
	/// </summary>
	AfDialogNoteList GetDialogNoteList()
	{
		AfDialogNoteList kDialog = null;

		if (m_kLogic == null)
		{
			return kDialog;
		}

		kDialog = m_kLogic.m_kDialogNoteList;

		return kDialog;
	}


	/// <summary>
	/// Unlike the other getters, this one also activates the pet info dialog and calls its SetUp as
	/// it fetches it.
	/// </summary>
	AfDialogPetInfo GetDialogPetInfo()
	{
		AfDialogPetInfo kDialog = null;

		if (m_kLogic == null)
		{
			return kDialog;
		}

		kDialog = m_kLogic.m_kDialogPetInfo;
		kDialog.SetActive(true);
		kDialog.SetUp();

		return kDialog;
	}


	AfDialogReadNote GetDialogReadNote()
	{
		AfDialogReadNote kDialog = null;

		if (m_kLogic == null)
		{
			return kDialog;
		}

		kDialog = m_kLogic.m_kDialogReadNote;

		return kDialog;
	}


	AfDialogWriteNote GetDialogWriteNote()
	{
		AfDialogWriteNote kDialog = null;

		if (m_kLogic == null)
		{
			return kDialog;
		}

		kDialog = m_kLogic.m_kDialogWriteNote;

		return kDialog;
	}


	public void ShowUI()
	{
		ShowNote();
	}


	/// <summary>
	/// Waits for the protocol request to finish before rebuilding the list, so the rows read the
	/// inbox data as it is after the request.
	/// </summary>
	IEnumerator SendInBoxMailRemoveNew()
	{
		yield return StartCoroutine(m_kProtocol.SendInBoxMailRemoveNew());

		ShowNote();
	} // SendInBoxMailRemoveNew()


	/// <summary>
	/// Rows are filled before the delegates are set and the show animation plays, so the list
	/// appears already filled for the current tab.
	/// </summary>
	void ShowNote()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.SetActive(true);
		kDialog.SetBtnType((int)m_eTabType);

		// The friend tab is built with a full rebuild, which also clears its drag panel.
		if (m_eTabType == eTabType.eInBox)
		{
			SetNoteDialogInBoxInfo();
		}
		else
		{
			SetNoteDialogOutBoxInfo(false);
		}

		SetNoteDialogDelegates();
		kDialog.ShowAni();
	} // ShowNote()


	public void ShowOnlyAniNote()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.SetActive(true);
		kDialog.ShowAni();
	}


	void HideNote()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.SetActive(false);
	} // HideNote()


	/// <summary>
	/// Clears existing rows and the drag panel, then adds one row per entry of the inbox map in the
	/// map's enumeration order; SendReadNote depends on that order to find a row's position.
	/// </summary>
	void SetNoteDialogInBoxInfo()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.ShowSortBtn(false);
		kDialog.ShowInBoxDesc(true);
		kDialog.ActiveInBoxInfo(true);
		kDialog.ActiveOutBoxInfo(false);
		kDialog.RemoveInBoxInfoList();
		kDialog.RemoveInBoxDragglePanel();

		//受信BOXリストの上からデータを設定
		//アイコン、名前、件名、受領日時、未読フラグ
		foreach (var kData in MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.m_kInBoxMap)
		{
			AfInBoxData kInBoxData = kData.Value;

			AfInBoxInfo kInBoxInfo = new AfInBoxInfo();

			kInBoxInfo.m_lIndex = kData.Key;

			// For player mail the icon, name and rank come from the sender's friend data; if the
			// sender is no longer a friend, those fields are left unset on the row.
			if (kInBoxData.m_kType.Equals("USER"))
			{
				AfFriendData kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(kInBoxData.m_lFriendUID);
				if (kFriendData != null)
				{
					kInBoxInfo.m_kIconName = kFriendData.m_kPetData.m_kIconName;
					kInBoxInfo.m_kIconBgName = kFriendData.m_kPetData.m_kIconBgName;
					// Takes the first attribute entry, so the pet data is expected to have at
					// least one attribute.
					kInBoxInfo.m_iIconAttribute = kFriendData.m_kPetData.m_iAttributeTypeList[0];
					kInBoxInfo.m_iGradeType = kFriendData.m_kPetData.m_iGradeType;
					kInBoxInfo.m_kCharName = kFriendData.m_kCharName;
					kInBoxInfo.m_iRank = kFriendData.m_iCharLv;
				}
			}
			else
			{
				// System mail gets one icon for type "RAID" and the other icon for every other
				// non-player type, and shows the subject in the name field.
				string kIconName = (kInBoxData.m_kType.Equals("RAID")) ? "raid_mail_info" : "raid_mail_jewel";
				kInBoxInfo.m_kCharName = kInBoxData.m_kSubject;
				kInBoxInfo.m_kIconName = kIconName;
			}

			kInBoxInfo.m_kType = kInBoxData.m_kType;
			kInBoxInfo.m_kDesc = kInBoxData.m_kDesc;
			kInBoxInfo.m_kTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSendNoteTime(kInBoxData.m_iSendTime);
			kInBoxInfo.m_bNew = kInBoxData.m_bNew;
			
			kDialog.AddInBoxInfo(kInBoxInfo);
		}

		// Called once after every row is added, so the dialog receives the whole list in one step.
		kDialog.AllInBoxInfoAdd();

	} // SetNoteDialogInBoxInfo()	


	/// <summary>
	/// When a_bReflash is true (re-sorting) the drag panel is kept and rows are refreshed in place;
	/// when false the panel is cleared and rows are added fresh.
	/// </summary>
	void SetNoteDialogOutBoxInfo(bool a_bReflash)
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.ShowSortBtn(true);
		kDialog.ShowInBoxDesc(false);
		kDialog.ActiveInBoxInfo(false);
		kDialog.ActiveOutBoxInfo(true);
		kDialog.RemoveOutBoxInfoList();

		if (a_bReflash == false)
		{
			kDialog.RemoveOutBoxDragglePanel();
		}

		//ソート名変更
		int iFriendListSortType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType;
		string kFriendListSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetFriendSortName(iFriendListSortType);
		kDialog.SetSortName(kFriendListSortName);

		// Row positions come from this sorted list, and OnOutBoxWriteBtn and ShowPetInfo map a row
		// position back to a friend by fetching the same list again, so the sort type must not
		// change between building and tapping.
		List<long> kFriendList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendSortList(iFriendListSortType);
		if (kFriendList == null)
		{
			return;
		}

		//送信可能BOXリストの上からデータを設定
		//アイコン、フレンド名、ランク、ソート先に応じた値
		for (int i = 0; i < kFriendList.Count; i++)
		{
			AfFriendData kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(kFriendList[i]);
			// A missing friend or pet data ends the method at once, so later friends get no row
			// and neither ReflashOutBoxInfo nor AllOutBoxInfoAdd runs.
			if (kFriendData == null)
			{
				return;
			}
			if (kFriendData.m_kPetData == null)
			{
				return;
			}

			AfOutBoxInfo kOutBoxInfo = new AfOutBoxInfo();

			// Stores the position in the sorted list, not a friend id; taps report this value
			// back.
			kOutBoxInfo.m_iIndex = i;
			kOutBoxInfo.m_kIconName = kFriendData.m_kPetData.m_kIconName;
			kOutBoxInfo.m_kIconBgName = kFriendData.m_kPetData.m_kIconBgName;
			kOutBoxInfo.m_iIconAttribute = kFriendData.m_kPetData.m_iAttributeTypeList[0];
			kOutBoxInfo.m_kCharName = kFriendData.m_kCharName;
			kOutBoxInfo.m_iRank = kFriendData.m_iCharLv;
			kOutBoxInfo.m_iLastPlayTime = kFriendData.m_iLastPalyTime;
			
			//プラス値
			int iPlus = (int)(kFriendData.m_kPetData.m_iPlusAttack) + (int)(kFriendData.m_kPetData.m_iPlusHp) + (int)(kFriendData.m_kPetData.m_iPlusCritcal);

			string kValus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);

			// The value column follows the sort: types 0, 3 and 4 show the label from word table
			// entry 19 followed by the pet level, type 1 shows attack, type 2 shows the added HP;
			// any other type leaves it unset.
			switch(iFriendListSortType)
			{
				case 0:
				case 3:
				case 4:
					{
						kValus += kFriendData.m_iPetLv;
						kOutBoxInfo.m_kValus = kValus;
					}
					break;

				case 1:
					kOutBoxInfo.m_kValus = kFriendData.m_kPetData.m_iAttack.ToString();
					break;

				case 2:
					kOutBoxInfo.m_kValus = kFriendData.m_kPetData.m_iAddCharHp.ToString();
					break;
			}

			kOutBoxInfo.m_iPetPlusCount = iPlus;

			kDialog.AddOutBoxInfo(kOutBoxInfo);
		}

		if (a_bReflash)
		{
			kDialog.ReflashOutBoxInfo();
		}
		else
		{
			kDialog.AllOutBoxInfoAdd();
		}

	} // SetNoteDialogOutBoxInfo()


	/// <summary>
	/// Set on every ShowNote, so the dialog's buttons always call back into this instance.
	/// </summary>
	void SetNoteDialogDelegates()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.SetHideAniDelegate(OnFinishedNoteDialogHideAni);
		kDialog.SetBtnDelegate(OnBackBtn, OnInBoxBtn, OnOutBoxBtn);
		kDialog.SetIconBtnDelegate(OnIconBtn);
		kDialog.SetInBoxDelegate(OnInBoxOkBtn, OnInBoxDeleteBtn);
		kDialog.SetOutBoxDelegate(OnOutBoxWriteBtn, OnOutBoxSortBtn);
	}


	/// <summary>
	/// Both the back button and an icon tap end in this callback; the flag is cleared before
	/// ShowPetInfo so a later back press returns to the messenger menu.
	/// </summary>
	void OnFinishedNoteDialogHideAni()
	{
		if (m_bIconBtn)
		{
			m_bIconBtn = false;
			ShowPetInfo(m_lIconIndex);
		}
		else
		{
			HideNote();
			m_kLogic.ShowMessengerMenu();
		}
	}


	/// <summary>
	/// Only starts the hide animation; the list is deactivated and the menu shown in
	/// OnFinishedNoteDialogHideAni.
	/// </summary>
	void OnBackBtn()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		kDialog.HideAni();
	}


	/// <summary>
	/// A tap on the tab already selected is ignored, so the rows are not rebuilt.
	/// </summary>
	void OnInBoxBtn()
	{
		if (m_eTabType == eTabType.eInBox)
		{
			return;
		}

		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		m_eTabType = eTabType.eInBox;
		
		kDialog.SetBtnType((int)m_eTabType);

		SetNoteDialogInBoxInfo();
	}


	/// <summary>
	/// Switching to the friend tab always does a full rebuild, including clearing the drag panel.
	/// </summary>
	void OnOutBoxBtn()
	{
		if (m_eTabType == eTabType.eOutBox)
		{
			return;
		}

		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		m_eTabType = eTabType.eOutBox;

		kDialog.SetBtnType((int)m_eTabType);

		SetNoteDialogOutBoxInfo(false);
	}


	/// <summary>
	/// On both tabs the list hides first, and the pet info opens from the hide callback using
	/// m_lIconIndex.
	/// </summary>
	void OnIconBtn(long a_lIndex)
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}

		if (m_eTabType == eTabType.eInBox)
		{
			AfInBoxData kInBoxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData(a_lIndex);
			// Only player mail from a friend opens pet info; other mail has no friend to show.
			if (kInBoxData.m_kType.Equals("USER") && MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(kInBoxData.m_lFriendUID) != null)
			{
				m_bIconBtn = true;
				m_lIconIndex = a_lIndex;
				kDialog.HideAni();
			}
		}
		else
		{
			// On the friend tab the tapped row index is stored; pet info looks it up in the
			// sorted list.
			m_bIconBtn = true;
			m_lIconIndex = a_lIndex;
			kDialog.HideAni();
		}
	}


	/// <summary>
	/// Resolves m_lIconIndex by tab: a mail key gives the sender id directly, while a row position
	/// is looked up in the friend list sorted by the current sort type.
	/// </summary>
	void ShowPetInfo(long a_lIndex)
	{
		long FriendUID = 0;

		if (m_eTabType == eTabType.eInBox)
		{
			AfInBoxData kInBoxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData(a_lIndex);
			FriendUID = kInBoxData.m_lFriendUID;
		}
		else
		{
			int iFriendListSortType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType;
			List<long> kFriendList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendSortList(iFriendListSortType);
			FriendUID = kFriendList[(int)a_lIndex];
		}

		AfFriendData kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(FriendUID);

		m_kLogic.ShowPetInfo(kFriendData.m_kPetData, kFriendData.m_kCharName, kFriendData.m_lCharGuid);
	}

	
	/// <summary>
	/// Stores the mail key before branching so that ShowReadNote, reached directly or after the
	/// read request, reads the same mail.
	/// </summary>
	void OnInBoxOkBtn(long a_lIndex)
	{
		if (m_bSend)
		{
			return;
		}

		// チェックして再取得
		AfInBoxData kInBoxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData(a_lIndex);
		if (kInBoxData == null)
		{
			return;
		}

		m_lReadMailUID = a_lIndex;

		// Unread mail is first reported as read to the server; mail already read opens at once.
		if (kInBoxData.m_bNew == true)
		{
			StartCoroutine(SendReadNote(a_lIndex));
		}
		else
		{
			ShowReadNote();
		}
	} // OnInBoxOkBtn()


	/// <summary>
	/// After the read request, walks the inbox map counting entries to find the row position of the
	/// mail, e.g. keys enumerated as 10, 25, 31 with a_lIndex 31 give iCount 2, so row 2 is
	/// replaced with fresh data showing its new unread state.
	/// </summary>
	IEnumerator SendReadNote(long a_lIndex)
	{
		m_bSend = true;

		yield return StartCoroutine(m_kProtocol.SendReadNote(a_lIndex));

		m_bSend = false;

		int iCount = 0;
		Dictionary <long, AfInBoxData> kInBoxMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.m_kInBoxMap;
		foreach (var kTempData in kInBoxMap)
		{
			if (kTempData.Key == a_lIndex)
			{
				AfDialogNoteList kDialog = GetDialogNoteList();
				if (kDialog != null)
				{
					AfInBoxData kInBoxData = kTempData.Value;

					AfInBoxInfo kInBoxInfo = new AfInBoxInfo();

					kInBoxInfo.m_lIndex = kTempData.Key;

					// Same row rules as SetNoteDialogInBoxInfo: player mail takes icon and name
					// from the sender's friend data, other mail uses the subject and a type-based
					// icon.
					if (kInBoxData.m_kType.Equals("USER"))
					{
						AfFriendData kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(kInBoxData.m_lFriendUID);
						if (kFriendData != null)
						{
							kInBoxInfo.m_kIconName = kFriendData.m_kPetData.m_kIconName;
							kInBoxInfo.m_iIconAttribute = kFriendData.m_kPetData.m_iAttributeTypeList[0];
							kInBoxInfo.m_iGradeType = kFriendData.m_kPetData.m_iGradeType;
							kInBoxInfo.m_kCharName = kFriendData.m_kCharName;
							kInBoxInfo.m_iRank = kFriendData.m_iCharLv;
						}
					}
					else
					{
						string kIconName = (kInBoxData.m_kType.Equals("RAID")) ? "raid_mail_info" : "raid_mail_jewel";
						kInBoxInfo.m_kCharName = kInBoxData.m_kSubject;
						kInBoxInfo.m_kIconName = kIconName;
					}

					kInBoxInfo.m_kType = kInBoxData.m_kType;
					kInBoxInfo.m_kDesc = kInBoxData.m_kDesc;
					kInBoxInfo.m_kTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSendNoteTime(kInBoxData.m_iSendTime);
					kInBoxInfo.m_bNew = kInBoxData.m_bNew;

					kDialog.ChangeInBoxInfo(iCount, kInBoxInfo);
				}
				break;
			}

			iCount++;
		}

		// Runs even if the key was not found in the map, so the read popup still opens.
		ShowReadNote();
	} // SendReadNote()


	/// <summary>
	/// Only asks for confirmation here; the delete request starts from OnDeleteMsgBoxOkBtn.
	/// </summary>
	void OnInBoxDeleteBtn(long a_lIndex)
	{
		m_lDeleteIndex = a_lIndex;

		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10255);
		string kPlusBtn = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
		string kMinusBtn = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kDesc, kPlusBtn, kMinusBtn, OnDeleteMsgBoxOkBtn, OnDeleteMsgBoxCancelBtn);
	}


	void OnDeleteMsgBoxOkBtn()
	{
		if (m_bSend)
		{
			return;
		}

		// チェックして再取得
		AfInBoxData kInBoxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData(m_lDeleteIndex);
		if (kInBoxData == null)
		{
			return;
		}

		StartCoroutine(SendDeleteNote(m_lDeleteIndex));

	} // OnDeleteMsgBoxOkBtn()


	/// <summary>
	/// Cancelling gives the Android back key back to the list dialog.
	/// </summary>
	void OnDeleteMsgBoxCancelBtn()
	{
		AfDialogNoteList kDialog = GetDialogNoteList();
		if (kDialog == null)
		{
			return;
		}
		kDialog.SetAndroidBackBtnDelegate();
	}


	/// <summary>
	/// The inbox is rebuilt from global data after the request finishes, then the deletion message
	/// is shown.
	/// </summary>
	IEnumerator SendDeleteNote(long a_lIndex)
	{
		m_bSend = true;

		yield return StartCoroutine(m_kProtocol.SendDeleteNote(a_lIndex));

		m_bSend = false;

		SetNoteDialogInBoxInfo();

		//メール削除の効果
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10101);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);

	} // SendDeleteNote()


	/// <summary>
	/// Converts the tapped row position into a friend id using the list for the current sort type,
	/// then opens the write popup for that friend.
	/// </summary>
	void OnOutBoxWriteBtn(long a_lIndex)
	{
		int iFriendListSortType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType;
		List<long> kFriendList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendSortList(iFriendListSortType);

		m_lWriteFriendUID = kFriendList[(int)a_lIndex];

		// ポップアップ表示
		ShowWriteNote();
	}


	/// <summary>
	/// Steps the sort type through 0 to 4 and back to 0: a value of 2 gives 3, while 4 fails the 5
	/// &gt; i + 1 test and any value outside 0 to 4 matches no i, so both reset to 0.
	/// </summary>
	void OnOutBoxSortBtn()
	{
		int iSortNum = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType;
		int iTempSortType = 0;
		for (int i = 0; i < 5; ++i)
		{
			if (iSortNum == i && 5 > i + 1)
			{
				iTempSortType = iSortNum + 1;
				break;
			}
		}

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iFriendListSortType = iTempSortType;

		// Rebuilt right after the change with a refresh, keeping row positions in step with the
		// new sort order.
		SetNoteDialogOutBoxInfo(true);
	}


	/// <summary>
	/// Shows a black overlay behind the popup, which OnFinishedReadNoteHideAni removes.
	/// </summary>
	void ShowReadNote()
	{
		AfDialogReadNote kDialog = GetDialogReadNote();
		if (kDialog == null)
		{
			return;
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

		kDialog.SetActive(true);
		kDialog.SetHideAniDelegate(OnFinishedReadNoteHideAni);

		AfInBoxData kInBoxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData(m_lReadMailUID);

		string kSubject = kInBoxData.m_kSubject;

		bool bUser = kInBoxData.m_kType.Equals("USER");

		//相手がプレイヤーならこっち
		//なら件名はテロップを作る
		//任務として送られてきたのならその名前が件名となる
		if (bUser)
		{
			AfFriendData kSenderData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(kInBoxData.m_lFriendUID);
			string kFriendName = (kSenderData != null) ? kSenderData.m_kCharName : string.Empty;		
			kSubject = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(153).Replace("1%", kFriendName);		
			kDialog.SetBtnDelegate(OnReadNotDeleteBtn, OnReadNotOkBtn, OnReadNotReplyBtn);
		}
		else
		{
			kDialog.SetBtnDelegate(OnReadNotDeleteBtn, OnReadNotOkBtn, null);
		}

		kDialog.SetFriendName(kSubject);
		kDialog.SetDesc(kInBoxData.m_kDesc);
		kDialog.ShowAni();
	}


	void HideReadNote()
	{
		AfDialogReadNote kDialog = GetDialogReadNote();
		if (kDialog == null)
		{
			return;
		}

		kDialog.SetActive(false);
	}


	/// <summary>
	/// Delete is checked before reply; with neither flag set, as after the OK button, the popup
	/// simply closes and the list gets the back key back.
	/// </summary>
	void OnFinishedReadNoteHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		HideReadNote();

		AfDialogNoteList kDialogNoteList = GetDialogNoteList();
		if (kDialogNoteList != null)
		{
			kDialogNoteList.SetAndroidBackBtnDelegate();
		}

		if (m_bReadNoteDeleteBtn)
		{
			m_bReadNoteDeleteBtn = false;

			//メール削除の効果
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10101);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
		}
		else if (m_bReadNoteReplyBtn)
		{
			m_bReadNoteReplyBtn = false;

			// The reply goes to the mail's sender, which becomes the target of the write popup.
			AfInBoxData kInBoxData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetInBoxData(m_lReadMailUID);
			m_lWriteFriendUID = kInBoxData.m_lFriendUID;

			ShowWriteNote();
		}
	}


	/// <summary>
	/// The flag is set before the request so the hide callback, reached after deletion, shows the
	/// deletion message.
	/// </summary>
	void OnReadNotDeleteBtn()
	{
		if (m_bSend)
		{
			return;
		}

		m_bReadNoteDeleteBtn = true;

		StartCoroutine(SendReadNotDelete(m_lReadMailUID));
	}


	/// <summary>
	/// Rebuilds the inbox before hiding the popup, so the list is current once the popup has
	/// closed.
	/// </summary>
	IEnumerator SendReadNotDelete(long a_lMailID)
	{
		m_bSend = true;

		yield return StartCoroutine(m_kProtocol.SendDeleteNote(a_lMailID));

		m_bSend = false;

		SetNoteDialogInBoxInfo();

		AfDialogReadNote kDailog = GetDialogReadNote();
		kDailog.HideAni();

	} // SendReadNotDelete()


	void OnReadNotOkBtn()
	{
		AfDialogReadNote kDialog = GetDialogReadNote();
		kDialog.HideAni();
	}


	void OnReadNotReplyBtn()
	{
		m_bReadNoteReplyBtn = true;
		AfDialogReadNote kDialog = GetDialogReadNote();
		kDialog.HideAni();
	}


	/// <summary>
	/// Resets the edit box each time, so text from a previous note does not carry over; the name is
	/// empty when the target id is not in the friend data.
	/// </summary>
	void ShowWriteNote()
	{
		AfDialogWriteNote kDialog = GetDialogWriteNote();
		if (kDialog == null)
		{
			return;
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

		kDialog.SetActive(true);
		kDialog.SetHideAniDelegate(OnFinishedWriteNoteHideAni);
		kDialog.SetBtnDelegate(OnWriteNoteCancelBtn, OnWriteNoteSendBtn);

		AfFriendData kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData(m_lWriteFriendUID);

		kDialog.SetFriendName((kFriendData != null) ? kFriendData.m_kCharName : string.Empty);
		kDialog.ResetEditBox();	//エディットボックスリセット
		kDialog.ShowAni();
	}


	void HideWriteNote()
	{
		AfDialogWriteNote kDialog = GetDialogWriteNote();
		if (kDialog == null)
		{
			return;
		}

		kDialog.SetActive(false);
	}


	/// <summary>
	/// Removes the overlay and returns the back key to the list before any sent message is shown.
	/// </summary>
	void OnFinishedWriteNoteHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		HideWriteNote();

		AfDialogNoteList kDialogNoteList = GetDialogNoteList();
		if (kDialogNoteList != null)
		{
			kDialogNoteList.SetAndroidBackBtnDelegate();
		}

		if (m_bSendNote)
		{
			m_bSendNote = false;
			//メール送信に成功したときの効果
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10102);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
		}
	}


	void OnWriteNoteCancelBtn()
	{
		AfDialogWriteNote kDialog = GetDialogWriteNote();
		if (kDialog == null)
		{
			return;
		}

		kDialog.HideAni();
	}


	/// <summary>
	/// Checks run in order: empty text, banned words, then length, each showing its own message;
	/// only then is a pending request checked.
	/// </summary>
	void OnWriteNoteSendBtn(string a_kMsg)
	{
		if (string.IsNullOrEmpty(a_kMsg))
		{
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10007);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
			return;
		}

		// NGワードチェック
		if (MonoSingletonPersistent<AfNGWordTable>.Instance.CheckNGWord(a_kMsg, true) == false)
		{
			// 使用できないキーワードが含まれています
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10186);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
			return;
		}

		int iStr = a_kMsg.Length;	//文字数 送信時最大
		// Length counts string characters, so 250 passes and 251 is rejected.
		if (iStr > 250)	//送信時最大文字数
		{
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10247);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
			return;
		}

		if (m_bSend)
		{
			return;
		}

		StartCoroutine(SendNote(a_kMsg));
	} // OnWriteNoteSendBtn()


	/// <summary>
	/// This coroutine does not close the popup; HideDialogWriteNote is the public call that marks
	/// the note as sent and hides it.
	/// </summary>
	IEnumerator SendNote(string a_kMsg)
	{
		m_bSend = true;

		yield return StartCoroutine(m_kProtocol.SendNote(m_lWriteFriendUID, a_kMsg));
	} // SendNote()


	/// <summary>
	/// Sets m_bSendNote only when the dialog exists, then starts the hide animation whose callback
	/// shows the sent message.
	/// </summary>
	public void HideDialogWriteNote()
	{
		AfDialogWriteNote kDialog = GetDialogWriteNote();
		if (kDialog != null)
		{
			m_bSendNote = true;
			kDialog.HideAni();
		}
	}

} // class AfNote
