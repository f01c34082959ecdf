/*
 * Shows incoming friend requests as rows of a draggable panel, sliding the dialog and its rows in
 * and out with position tweens. Requests are queued with AddFriendRequestInfo, then
 * AllFriendRequestAdd asks the panel for one cell per request. The panel's OnSetValue callback
 * fills each cell and records it in m_kFriendRequestList for animation. ShowAni and HideAni set
 * m_bPlayAni, which makes every button handler return early until the tween finish handler
 * FinishedHideAni clears it. Button presses are forwarded by SendMessage to the objects and method
 * names registered through the Delegates setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class AfDialogFriendRequestList : AfDialog{
	public GameObject AniGroup1 = null;
	public GameObject ABtn_Back = null;	
	public GameObject AImgLabel_Title = null;	

	public GameObject AniGroup2 = null;
	public GameObject ALabel_NotRequest = null;
	
	public GameObject DraggablePanel = null;

	/// <summary>
	/// Taken from DraggablePanel in Init; with no panel assigned it stays null, and
	/// AllFriendRequestAdd and ReflashFriendInfo return at once.
	/// </summary>
	AfUIDraggablePanel m_kDragglePanel;

	/// <summary>
	/// Messaged by FinishedHideAni with this dialog as argument, only after a hide; BackBtnTarget
	/// likewise gets the dialog, while the OK, cancel and icon targets get the row index.
	/// </summary>
	GameObject HideAniTarget = null;
	string HideAniFunctionName = string.Empty;

	GameObject BackBtnTarget = null;
	string BackBtnFunctionName = string.Empty;
	
	GameObject OkBtnTarget = null;
	string OkBtnFunctionName = string.Empty;
	
	GameObject CancelBtnTarget = null;
	string CancelBtnFunctionName = string.Empty;
		
	GameObject IconBtnTarget = null;
	string IconBtnFunctionName = string.Empty;

	bool m_bShowAni = false;
	bool m_bPlayAni = false;	
	
	/// <summary>
	/// True from AllFriendRequestAdd until the next ShowAni; OnSetValue uses it to tell a first
	/// fill, which is appended, from a recycled row swapped into the tracked list.
	/// </summary>
	bool m_bFirstSetValue = false;
	
	AfFriendRequestInfoList m_kFriendRequestInfoList = new AfFriendRequestInfoList();
	/// <summary>
	/// Cell objects bound by OnSetValue, in the order the panel filled them; ShowAni, HideAni and
	/// ResetTweenPos animate these.
	/// </summary>
	List<GameObject> m_kFriendRequestList = new List<GameObject>();

	public AfDialogFriendRequestList()
	{
	}

	protected override void Init()
	{
		if(DraggablePanel != null)
		{		
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			m_kDragglePanel.onSetValue = OnSetValue;
		}		
	}
	
	public void SetUp()
	{
		// ShowAni calls SetUp on every show, so this flag keeps the label lookup to the first
		// call.
		if(m_bSetUp)
			return;
				
		SetLabel();
		
		m_bSetUp = true;
	}
	
	void SetLabel()
	{
		string kString = string.Empty;
		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10288);
		SetObjLabel(ALabel_NotRequest, kString);		
	}
	
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Routes the hardware back key to OnBackBtn, so it passes the same active-button and
		// animation checks as the on-screen button.
		SetAndroidBackBtnDelegate ();

		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}

	public void SetAndroidBackBtnDelegate ()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
	}
	
	public void OkBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		OkBtnTarget = a_kTarget;
		OkBtnFunctionName = a_kFunctionName;
	}
	
	public void CancelBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		CancelBtnTarget = a_kTarget;
		CancelBtnFunctionName = a_kFunctionName;
	}
	
	public void IconBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
	}
	
	public void ShowAni()
	{
		SetUp();
		
		// Runs first so the rows get their list indices and one of them carries the finish
		// callback before any tween starts.
		ResetTweenPos();
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		
		// With no rows, the no-request label is animated in their place.
		if(m_kFriendRequestList.Count > 0)
		{
			for(int i=0; i<m_kFriendRequestList.Count; ++i)
				m_kFriendRequestList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}
		else
		{
			ALabel_NotRequest.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}
		
		// Cells the panel fills after this point are treated as recycled rows placed directly at x
		// 0.
		m_bFirstSetValue = false;
		
		m_bShowAni = true;
		// Lobby buttons stay off during the tween; FinishedHideAni turns them back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

		m_bPlayAni = true;
	}
	
	public void HideAni()
	{		
		ResetTweenPos();
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		if(m_kFriendRequestList.Count > 0)
		{
			for(int i=0; i<m_kFriendRequestList.Count; ++i)
				m_kFriendRequestList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}
		else
		{
			ALabel_NotRequest.GetComponent<AfTweenPosAniControl>().PlayAni(false);	
		}

		m_bShowAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

		m_bPlayAni = true;
	}
		
	public void SetTitleName(string a_kTitle)
	{
		if(AImgLabel_Title == null)
			return;
		
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		
		if(kLabel == null)
			return;
		
		kLabel.text = a_kTitle;
	}
	
	public void AddFriendRequestInfo(AfFriendRequestInfo a_kInfo)
	{
		m_kFriendRequestInfoList.AddFriendRequestInfo(a_kInfo);
	}
	
	/// <summary>
	/// Call after the requests are queued: each queued request adds one panel cell, which the panel
	/// fills through OnSetValue.
	/// </summary>
	public void AllFriendRequestAdd()
	{		
		if(m_kDragglePanel == null)
			return;
		
		m_bFirstSetValue = true;

		for(int i=0; i<m_kFriendRequestInfoList.GetCount(); ++i)
		{			
			m_kDragglePanel.AddCell();			
		}
		
		// NGUI drag scale: more than six requests allows vertical dragging only, otherwise a zero
		// scale keeps the list from being dragged.
		if(m_kFriendRequestInfoList.GetCount() > 6)
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 1.0f, 0.0f);
		else
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 0.0f, 0.0f);
		
		TweenPosition kAniGroup1 = AniGroup1.GetComponent<TweenPosition>();
		
		if(kAniGroup1 != null)
		{
			// With no requests there is no row tween to carry the finish callback, so AniGroup1's
			// tween does. Otherwise its callback is cleared, because ResetTweenPos puts one on a
			// row.
			if(m_kFriendRequestInfoList.GetCount() == 0)
			{
				kAniGroup1.eventReceiver = this.gameObject;
				kAniGroup1.callWhenFinished = "FinishedHideAni";
			}
			else
			{
				kAniGroup1.eventReceiver = null;
				kAniGroup1.callWhenFinished = string.Empty;
			}
		}		
	}
	
	public void ReflashFriendInfo()
	{
		if(m_kDragglePanel == null)
			return;
		
		m_kDragglePanel.RefreshCellValue();
	}
	
	/// <summary>
	/// Clears only the request data; the cells and the tracked list are cleared by
	/// RemoveDragglePanel.
	/// </summary>
	public void RemoveFriendInfoList()
	{
		m_kFriendRequestInfoList.RemoveAll();
	}
	
	public void RemoveDragglePanel()
	{
		m_kFriendRequestList.Clear();		
		
		if(m_kDragglePanel != null)
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}
		
	/// <summary>
	/// Binds the request at index to a cell and points its buttons at this dialog's handlers by
	/// name. An index at or past the count, a null cell, or a cell lacking its button control or
	/// TweenPosition is ignored.
	/// </summary>
	void OnSetValue(int index, GameObject cell)
	{
		if(m_kFriendRequestInfoList.GetCount() <= index || cell == null)
			return;
		
		AfFriendRequestInfo kInfo = m_kFriendRequestInfoList.GetFriendRequestInfo(index);
		if(kInfo == null)
			return;
		
		AfFriendRequestListBtnControl kBtnControl = cell.GetComponentInChildren<AfFriendRequestListBtnControl>();
		TweenPosition kTweenPos = cell.GetComponent<TweenPosition>();
		
		if(kBtnControl == null || kTweenPos == null)
			return;
		
		kBtnControl.SetInfo(kInfo);		
		kBtnControl.SetOkBtnDelegates(this.gameObject, "OnOkBtn");
		kBtnControl.SetCancelBtnDelegates(this.gameObject, "OnCancelBtn");		
		kBtnControl.SetIconBtnDelegates(this.gameObject, "OnIconBtn");
		
		if(m_bFirstSetValue)
		{
			// A first fill starts at x 640 and tweens to 0 at its own height, e.g. a row at y -110
			// goes from (640,-110) to (0,-110).
			Vector3 kPosition = cell.transform.localPosition;
			kPosition.x = 640;
			cell.transform.localPosition = kPosition;
			
			kTweenPos.from = new Vector3(640, kPosition.y, 0);
			kTweenPos.to = new Vector3(0, kPosition.y, 0);
			
			m_kFriendRequestList.Add(cell);
		}
		else
		{
			// A recycled row appears at once at x 0, but gets the same tween endpoints so a later
			// HideAni or ShowAni still slides it.
			Vector3 kPosition = cell.transform.localPosition;
			kPosition.x = 0;
			cell.transform.localPosition = kPosition;
			
			kTweenPos.from = new Vector3(640, kPosition.y, 0);
			kTweenPos.to = new Vector3(0, kPosition.y, 0);
			
			// A cell placed below the last tracked cell means scrolling down, so the oldest tracked
			// cell drops from the front; otherwise the last drops and the new one goes in front.
			if(Mathf.Abs(kPosition.y) > Mathf.Abs(m_kFriendRequestList[m_kFriendRequestList.Count-1].transform.localPosition.y))
			{
				// Each branch removes one entry and adds one, so the list keeps the length reached
				// during the first fill.
				m_kFriendRequestList.RemoveAt(0);
				m_kFriendRequestList.Add(cell);
			}
			else
			{
				m_kFriendRequestList.RemoveAt(m_kFriendRequestList.Count-1);
				m_kFriendRequestList.Insert(0, cell);
			}
		}
	}
	
	/// <summary>
	/// Sorts tracked rows against the clip range. Rows where |y| plus one row pitch is still below
	/// the panel's y are skipped, rows past y plus clip height get list index 0, and rows inside
	/// get 0, 1, 2 in list order. With panel y 0, clip height 600 and pitch 110, a row at y -330 is
	/// inside and one at y -700 is past.
	/// </summary>
	void ResetTweenPos()
	{
		if(m_kFriendRequestList.Count < 1)
			return;

		Vector3 kPanelPosition = m_kDragglePanel.gameObject.transform.localPosition;
		
		float kTargetPosY = m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;
		float kPanelMinY = kPanelPosition.y;
		float kPanelMaxY = kPanelPosition.y + m_kDragglePanel.clipSize.y;
		// First row past the bottom; it stays 0 when none is, so the first tracked row then
		// carries the finish callback.
		int iHideIndex = 0;
		int iListIndex = 0;
		
		for(int i=0; i<m_kFriendRequestList.Count; ++i)
		{
			Vector3 kPosition = m_kFriendRequestList[i].transform.localPosition;
			TweenPosition kTweenPos = m_kFriendRequestList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kAniControl = m_kFriendRequestList[i].GetComponent<AfTweenPosAniControl>();
			
			if(kTweenPos == null || kAniControl == null)
				continue;
			
			// Every row's callback is cleared so only the row chosen after the loop fires
			// FinishedHideAni.
			kTweenPos.eventReceiver = null;
			kTweenPos.callWhenFinished = string.Empty;
			
			if(Mathf.Abs(kPosition.y) + kTargetPosY < kPanelMinY)
			{
				continue;
			}
			else if(Mathf.Abs(kPosition.y) > kPanelMaxY)
			{
				if(iHideIndex == 0)
					iHideIndex = i;
				
				kAniControl._ListIndex = 0;
				kTweenPos.eventReceiver = null;
				kTweenPos.callWhenFinished = string.Empty;
			}
			else
			{
				kAniControl._ListIndex = iListIndex;
				kTweenPos.eventReceiver = null;
				kTweenPos.callWhenFinished = string.Empty;

				++iListIndex;
			}
		}
		
		TweenPosition kHideTween = m_kFriendRequestList[iHideIndex].GetComponent<TweenPosition>();
		kHideTween.eventReceiver = this.gameObject;
		kHideTween.callWhenFinished = "FinishedHideAni";
	}
	
	public void EndPosItem()
	{
		for(int i=0; i<m_kFriendRequestList.Count; ++i)
		{
			Vector3 kPosition = m_kFriendRequestList[i].transform.localPosition;
			kPosition.x = 0;
			m_kFriendRequestList[i].transform.localPosition = kPosition;
		}
	}
	
	/// <summary>
	/// Named as the finish callback by AllFriendRequestAdd and ResetTweenPos, so it runs after
	/// shows as well as hides; only a hide reaches HideAniTarget.
	/// </summary>
	void FinishedHideAni()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		
		if(!m_bShowAni)
		{
			if(HideAniTarget != null && !string.IsNullOrEmpty(HideAniFunctionName))
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Ignored while the back button is inactive or a tween plays; once past these checks the sound
	/// plays even without a target.
	/// </summary>
	void OnBackBtn()
	{
		if(!ABtn_Back.activeSelf)
			return;

		if(m_bPlayAni)
			return;
		
		if(BackBtnTarget != null && !string.IsNullOrEmpty(BackBtnFunctionName))
			BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);
	}

	/// <summary>
	/// Uses default SendMessage options, unlike the back and hide messages, so Unity reports an
	/// error if the target lacks the method.
	/// </summary>
	void OnOkBtn(int a_iIndex)
	{
		if(m_bPlayAni)
			return;
		
		if(OkBtnTarget != null && !string.IsNullOrEmpty(OkBtnFunctionName))
			OkBtnTarget.SendMessage(OkBtnFunctionName, a_iIndex);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	void OnCancelBtn(int a_iIndex)
	{
		if(m_bPlayAni)
			return;
		
		if(CancelBtnTarget != null && !string.IsNullOrEmpty(CancelBtnFunctionName))
			CancelBtnTarget.SendMessage(CancelBtnFunctionName, a_iIndex);

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	void OnIconBtn(int a_iIndex)
	{
		if(m_bPlayAni)
			return;
		
		if(IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
			IconBtnTarget.SendMessage(IconBtnFunctionName, a_iIndex);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
}
