/*
 * Drives a mission list dialog with two tabs, one-day and accumulate, each backed by its own info
 * list and its own scrolling AfUIDraggablePanel. The owner fills an info list, then calls the
 * matching All...Add method to create one panel cell per entry. OnOneDaySetValue and
 * OnAccumlateSetValue, installed as each panel's onSetValue callback, bind a cell to the info at
 * the same position. Button presses, including per-cell get buttons, play a click sound and
 * forward to delegates the owner set. ShowAni and HideAni lock input until OnFinishedHideAni
 * clears the flag, which also fires the hide delegate after a hide.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;
using System;


/// <summary>
/// Holds one-day mission infos in insertion order. Null infos are skipped, a positional lookup past
/// the end returns null, and a guid lookup scans for the first entry whose m_iIndex matches, or
/// returns null.
/// </summary>
public class AfOneDayMissionInfoList
{
	List<AfOneDayMissionControlInfo>		m_kOneDayMissionList			= new List<AfOneDayMissionControlInfo>();

	public void AddOneDayMissionInfo(AfOneDayMissionControlInfo a_kInfo)
	{
		if(a_kInfo == null)
			return;
		m_kOneDayMissionList.Add(a_kInfo);
	}

	public void RemoveAll()
	{
		m_kOneDayMissionList.Clear();
	}

	public int GetCount()
	{
		return m_kOneDayMissionList.Count;
	}

	public AfOneDayMissionControlInfo GetOneDayMissionInfo(int a_iIndex)
	{
		if(m_kOneDayMissionList.Count <= a_iIndex)
			return null;
		
		return m_kOneDayMissionList[a_iIndex];
	}

	public AfOneDayMissionControlInfo GetOneDayMissionInfoToGuid(int a_iGuid)
	{
		AfOneDayMissionControlInfo cAccumulateMissionControlInfo = null;
		for(int i = 0 ; i < m_kOneDayMissionList.Count ; ++i)
		{
			if(m_kOneDayMissionList[i].m_iIndex == a_iGuid)
			{
				cAccumulateMissionControlInfo = m_kOneDayMissionList[i];
				break;
			}
		}
		return cAccumulateMissionControlInfo;
	}
}

/// <summary>
/// Same shape and lookup rules as the one-day list, for accumulate mission infos.
/// </summary>
public class AfAccumulateMissionInfoList
{
	List<AfAccumulateMissionControlInfo>	m_kAccumulateMissionList		= new List<AfAccumulateMissionControlInfo>();

	public void AddAccumlateMissionInfo(AfAccumulateMissionControlInfo a_kInfo)
	{
		if(a_kInfo == null)
			return;
		m_kAccumulateMissionList.Add(a_kInfo);
	}
	
	public void RemoveAll()
	{
		m_kAccumulateMissionList.Clear();
	}
	
	public int GetCount()
	{
		return m_kAccumulateMissionList.Count;
	}
	
	public AfAccumulateMissionControlInfo GetAccumulateMissionInfo(int a_iIndex)
	{
		if(m_kAccumulateMissionList.Count <= a_iIndex)
			return null;
		
		return m_kAccumulateMissionList[a_iIndex];
	}

	public AfAccumulateMissionControlInfo GetAccumulateMissionInfoToGuid(int a_iGuid)
	{
		AfAccumulateMissionControlInfo cAccumulateMissionControlInfo = null;
		for(int i = 0 ; i < m_kAccumulateMissionList.Count ; ++i)
		{
			if(m_kAccumulateMissionList[i].m_iIndex == a_iGuid)
			{
				cAccumulateMissionControlInfo = m_kAccumulateMissionList[i];
				break;
			}
		}
		return cAccumulateMissionControlInfo;
	}
}


public class AfDialogMissionList : AfDialog
{
	public GameObject				AniGroup1						= null;
	public GameObject				ABtn_Back						= null;
	public GameObject				AImgLabel_Title					= null;
	public GameObject				AniGroup2						= null;
	public GameObject				ABtnLabel_AllGet				= null;
	public GameObject				ABtnLabel_OneDay				= null;
	public GameObject				ABtnLabel_Accumlate				= null;
	public GameObject				AImg_BG							= null;

	public GameObject				ALabel_AccumulateCount			= null;
	public GameObject				ALabel_OneDayCount				= null;

	public GameObject				DraggablePanel_Accumulate		= null;
	public GameObject				DraggablePanel_OneDay			= null;

	/// <summary>
	/// Callbacks supplied by the owner through the Set...Delegate methods. The button handlers
	/// invoke them without a null check, so each must be set before its button can fire.
	/// </summary>
	public delegate void			BtnFunc();
	public delegate void			BtnFuncIndex(int a_iIndex);
	BtnFunc							m_kHideAniDelegate				= null;
	BtnFunc							m_kBackBtnDelegate				= null;
	BtnFunc							m_kAccumulateBtnDelegate		= null;
	BtnFunc							m_kOneDayBtnDelegate			= null;
	BtnFunc							m_kAllGetBtnDelegate			= null;
	BtnFuncIndex					m_kAccumulateListDelegate		= null;
	BtnFuncIndex					m_kOneDayListDelegate			= null;

	AfUIDraggablePanel				m_kOneDayMissionDragglePanel	= null;
	AfUIDraggablePanel				m_kAccumlateMissionDragglePanel = null;

	/// <summary>
	/// m_bPlayAni is true from ShowAni or HideAni until OnFinishedHideAni runs, and every button
	/// handler returns early while it is set. m_bShowAni tells that handler whether the finished
	/// tween was a hide.
	/// </summary>
	bool							m_bShowAni						= false;
	bool							m_bPlayAni						= false;

	AfOneDayMissionInfoList			m_kOneDayMissionInfoList		= new AfOneDayMissionInfoList();
	AfAccumulateMissionInfoList		m_kAccumulateMissionInfoList	= new AfAccumulateMissionInfoList();
	/// <summary>
	/// Caches both draggable panels and installs the cell-fill callbacks, so it must run before any
	/// method that touches the panels. Repeated calls return at once because of m_bSetUp.
	/// </summary>
	public void SetUp()
	{
		if(m_bSetUp == true)
			return;
		m_kOneDayMissionDragglePanel					= DraggablePanel_OneDay.GetComponent<AfUIDraggablePanel>();
		m_kOneDayMissionDragglePanel.onSetValue			= OnOneDaySetValue;
		
		m_kAccumlateMissionDragglePanel					= DraggablePanel_Accumulate.GetComponent<AfUIDraggablePanel>();
		m_kAccumlateMissionDragglePanel.onSetValue		= OnAccumlateSetValue;
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	void SetLabel()
	{
		string text							= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(227);
		SetObjLabel(AImgLabel_Title, text);

		text								= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(228);
		SetObjLabel(ABtnLabel_OneDay, text);

		text								= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(229);
		SetObjLabel(ABtnLabel_Accumlate, text);

		text								= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(56);
		SetObjLabel(ABtnLabel_AllGet, text);
	}

	public void SetHideAniDelegate(BtnFunc _delegate)
	{
		m_kHideAniDelegate = _delegate;
	}

	public void SetBtnDelegate(BtnFunc a_kBack, BtnFunc a_kOneDay, BtnFunc a_kAccumulate)
	{
		// Registers OnBack as the global back-button delegate in AfGlobalData, so that path gets
		// the same visibility and animation checks as the on-screen back button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate	= OnBack;
		m_kBackBtnDelegate				= a_kBack;
		m_kAccumulateBtnDelegate		= a_kAccumulate;
		m_kOneDayBtnDelegate			= a_kOneDay;
	}

	public void SetAllGetBtnDelegate(BtnFunc _delegate)
	{
		m_kAllGetBtnDelegate = _delegate;
	}
	
	public void SetAccumulateListDelegate(BtnFuncIndex _delegate)
	{
		m_kAccumulateListDelegate = _delegate;
	}
	
	public void SetOneDayListDelegate(BtnFuncIndex _delegate)
	{
		m_kOneDayListDelegate = _delegate;
	}

	public void ActiveAccumulateInfo(bool a_bActive)
	{
		// Shows or hides the whole accumulate panel object; SetUp must have cached it first.
		m_kAccumlateMissionDragglePanel.gameObject.SetActive(a_bActive);
	}

	public void ActiveOneDayInfo(bool a_bActive)
	{
		m_kOneDayMissionDragglePanel.gameObject.SetActive(a_bActive);
	}

	public void AddOneDayMissionInfo(AfOneDayMissionControlInfo a_kInfo)
	{
		m_kOneDayMissionInfoList.AddOneDayMissionInfo(a_kInfo);
	}

	public AfOneDayMissionControlInfo GetOneDayMissionControlInfo(int a_iIndex)
	{
		// The argument is matched against each entry's m_iIndex, not against its position in the
		// list.
		AfOneDayMissionControlInfo cMissionControlInfo = m_kOneDayMissionInfoList.GetOneDayMissionInfoToGuid(a_iIndex);
		
		return cMissionControlInfo;
	}

	public void RefreshOneDayMissionInfo()
	{
		m_kOneDayMissionDragglePanel.RefreshCellValue();
	}

	public void AllOneDayMissionInfoAdd()
	{
		// Adds one cell per stored info without clearing the cells already there;
		// RemoveOneDayMissionDragglePanel is what clears them.
		for(int i = 0 ; i < m_kOneDayMissionInfoList.GetCount() ; ++i)
		{
			m_kOneDayMissionDragglePanel.AddCell();
		}

		// NGUI drag scale: with more than three missions, only vertical dragging is allowed; with
		// three or fewer, the zero vector stops dragging.
		if(m_kOneDayMissionInfoList.GetCount() > 3)
			m_kOneDayMissionDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,1f,0f);
		else
			m_kOneDayMissionDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,0f,0f);
	}
	
	/// <summary>
	/// Clears only the data; the cells on the panel stay until RemoveOneDayMissionDragglePanel
	/// runs.
	/// </summary>
	public void RemoveOneDayMissionInfoList()
	{
		m_kOneDayMissionInfoList.RemoveAll();
	}
	
	public void RemoveOneDayMissionDragglePanel()
	{
		if(m_kOneDayMissionDragglePanel != null)
		{
			m_kOneDayMissionDragglePanel.RemoveAll();
			m_kOneDayMissionDragglePanel.Reposition();
		}
	}

	public void AddAccumlateMissionInfo(AfAccumulateMissionControlInfo a_kInfo)
	{
		m_kAccumulateMissionInfoList.AddAccumlateMissionInfo(a_kInfo);
	}

	public AfAccumulateMissionControlInfo GetAccumlateMissionControlInfo(int a_iIndex)
	{
		AfAccumulateMissionControlInfo cMissionControlInfo = m_kAccumulateMissionInfoList.GetAccumulateMissionInfoToGuid(a_iIndex);
		
		return cMissionControlInfo;
	}

	
	public void RefreshAccumlateMissionInfo()
	{
		m_kAccumlateMissionDragglePanel.RefreshCellValue();
	}
	
	/// <summary>
	/// Same rebuild rule and same three-entry drag threshold as the one-day list.
	/// </summary>
	public void AllAccumlateMissionInfoAdd()
	{
		for(int i = 0 ; i < m_kAccumulateMissionInfoList.GetCount() ; ++i)
		{
			m_kAccumlateMissionDragglePanel.AddCell();
		}

		if(m_kAccumulateMissionInfoList.GetCount() > 3)
			m_kAccumlateMissionDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,1f,0f);
		else
			m_kAccumlateMissionDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,0f,0f);
	}
	
	public void RemoveAccumlateMissionInfoList()
	{
		m_kAccumulateMissionInfoList.RemoveAll();
	}
	
	public void RemoveAccumlateMissionDragglePanel()
	{
		if(m_kAccumlateMissionDragglePanel != null)
		{
			m_kAccumlateMissionDragglePanel.RemoveAll();
			m_kAccumlateMissionDragglePanel.Reposition();
		}
	}
	
	/// <summary>
	/// The index is the cell's position and selects the info by position. An index past the end
	/// gives null, which is still passed to SetInfo. Cells without the control component are left
	/// untouched.
	/// </summary>
	void OnOneDaySetValue(int index, GameObject cell)
	{
		AfOneDayMissionControl cOneDayMissopnControl = cell.GetComponentInChildren<AfOneDayMissionControl>();
		
		if(cOneDayMissopnControl == null)
			return;
		
		AfOneDayMissionControlInfo cInfo = m_kOneDayMissionInfoList.GetOneDayMissionInfo(index);
		
		cOneDayMissopnControl.SetInfo(cInfo);
		cOneDayMissopnControl.SetGetBtnDelegates(OnOneDayListBtn);
	}
	
	/// <summary>
	/// Accumulate counterpart; the cell's get button is routed to OnAccumulateListBtn.
	/// </summary>
	void OnAccumlateSetValue(int index, GameObject cell)
	{
		AfAccumlateMissionControl cAccumlateMissionControl = cell.GetComponentInChildren<AfAccumlateMissionControl>();
		
		if(cAccumlateMissionControl == null)
			return;
		
		AfAccumulateMissionControlInfo cInfo = m_kAccumulateMissionInfoList.GetAccumulateMissionInfo(index);
		
		cAccumlateMissionControl.SetInfo(cInfo);
		cAccumlateMissionControl.SetGetBtnDelegates(OnAccumulateListBtn);
	}

	/// <summary>
	/// Type 0 highlights the one-day tab, and any other value highlights the accumulate tab. The
	/// chosen tab gets the "storage_choice-_tap" sprite, a -3 y offset, height 67 instead of 65, z
	/// -10 instead of 0, and a count badge z of -15 instead of -1. Example: 1 gives the one-day tab
	/// "storage_tap" at (0,0,0), 163x65, z 0, badge z -1.
	/// </summary>
	public void SetBtnType(int a_iType)
	{
		//a_iType == 0 ? 일일 : 누적
		string oneDay					= a_iType == 0 ? "storage_choice-_tap" : "storage_tap";
		string accumulate				= a_iType == 0 ? "storage_tap" : "storage_choice-_tap";

		Vector3 oneDayPosition			= a_iType == 0 ? new Vector3(0, -3, 0) : Vector3.zero;
		Vector3 accumulatePosition		= a_iType == 0 ? Vector3.zero : new Vector3(0, -3, 0);
		
		Vector3 oneDayScale				= a_iType == 0 ? new Vector3(163, 67, 0) : new Vector3(163, 65, 0);
		Vector3 accumulateScale			= a_iType == 0 ? new Vector3(163, 65, 0) : new Vector3(163, 67, 0);
		
		float oneDayDepth				= a_iType == 0 ? -10f : 0f;
		float accumlateDepth			= a_iType == 0 ? 0f : -10f;

		float oneDayCountDepth			= a_iType == 0 ? -15 : -1;
		float accumlateCountDepth		= a_iType == 0 ? -1 : -15;

		// Only z changes on each tab root and badge, so their x and y layout is kept.
		Vector3 pos						= ABtnLabel_OneDay.transform.localPosition;
		pos.z							= oneDayDepth;
		ABtnLabel_OneDay.transform.localPosition							= pos;
		ABtnLabel_OneDay.GetComponentInChildren<UISlicedSprite>().spriteName = oneDay;
		ABtnLabel_OneDay.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localPosition	= oneDayPosition;		
		ABtnLabel_OneDay.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localScale = oneDayScale;
		
		pos								= ABtnLabel_Accumlate.transform.localPosition;
		pos.z							= accumlateDepth;
		ABtnLabel_Accumlate.transform.localPosition						= pos;
		ABtnLabel_Accumlate.GetComponentInChildren<UISlicedSprite>().spriteName = accumulate;
		ABtnLabel_Accumlate.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localPosition = accumulatePosition;
		ABtnLabel_Accumlate.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localScale = accumulateScale;

		pos								= ALabel_OneDayCount.transform.localPosition;
		pos.z							= oneDayCountDepth;
		ALabel_OneDayCount.transform.localPosition	= pos;

		pos								= ALabel_AccumulateCount.transform.localPosition;
		pos.z							= accumlateCountDepth;
		ALabel_AccumulateCount.transform.localPosition	= pos;

	}

	public void SetOneDayRewardCount(int iCount)
	{
		// Zero or negative hides the badge; 1 to 98 shows digits, and 99 or more shows "99+".
		if(iCount > 0)
		{
			ALabel_OneDayCount.SetActive(true);
			if(iCount < 99)
				ALabel_OneDayCount.GetComponentInChildren<UILabel>().text = iCount.ToString();			
			else
				ALabel_OneDayCount.GetComponentInChildren<UILabel>().text = "99+";			
		}
		else
			ALabel_OneDayCount.SetActive(false);
	}

	public void SetAccumlateRewardCount(int iCount)
	{
		if(iCount > 0)
		{
			ALabel_AccumulateCount.SetActive(true);
			if(iCount < 99)
				ALabel_AccumulateCount.GetComponentInChildren<UILabel>().text = iCount.ToString();			
			else
				ALabel_AccumulateCount.GetComponentInChildren<UILabel>().text = "99+";			
		}
		else
			ALabel_AccumulateCount.SetActive(false);
	}

	/// <summary>
	/// Sets m_bPlayAni and disables the lobby buttons; both stay that way until OnFinishedHideAni
	/// runs.
	/// </summary>
	public void ShowAni()
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

		m_bShowAni = true;
		m_bPlayAni = true;
		// 로비 버튼 비활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void HideAni()
	{

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		m_bShowAni = false;
		m_bPlayAni = true;
		
		// 로비 버튼 비활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	//----------------- Button ----------------- 
	void OnBack()
	{
		// Ignored while the back button object is inactive, which also mutes the global back
		// delegate, and while a tween plays.
		if(ABtn_Back.activeSelf == false)
			return;
		
		if(m_bPlayAni == true)
			return;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);
		m_kBackBtnDelegate();
	}
	
	void OnFinishedHideAni()
	{
		m_bPlayAni = false;
		// 로비 버튼 활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		// After a show tween only the lock is lifted; the hide callback fires only when the
		// finished tween was a hide.
		if(m_bShowAni == false)
		{
			m_kHideAniDelegate();
		}

	}

	void OnOneDayBtn()
	{
		if(m_bPlayAni == true)
			return;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
		m_kOneDayBtnDelegate();
	}
	
	void OnAccumulateBtn()
	{
		if(m_bPlayAni == true)
			return;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
		m_kAccumulateBtnDelegate();
	}

	void OnAllGetBtn()
	{
		if(m_bPlayAni == true)
			return;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
		m_kAllGetBtnDelegate();
	}
	
	/// <summary>
	/// Receives the index passed from a one-day cell's get button and forwards it after the
	/// animation guard and the click sound.
	/// </summary>
	void OnOneDayListBtn(int a_iIndex)
	{
		if(m_bPlayAni == true)
			return;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
		m_kOneDayListDelegate(a_iIndex);
	}
	
	void OnAccumulateListBtn(int a_iIndex)
	{
		if(m_bPlayAni == true)
			return;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
		m_kAccumulateListDelegate(a_iIndex);
	}
}
