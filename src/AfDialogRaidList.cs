/*
 * Shows a scrollable list of raids inside a recycling draggable panel and slides the header and
 * the visible rows in or out together. Callers fill an AfRaidInfoList through AddRaidInfo, then
 * AllRaidAdd creates one panel cell per entry. The panel calls OnSetValue to bind each cell to its
 * info, wire the row buttons back into this dialog and track the cells that are on screen. ShowAni
 * and HideAni reorder the tracked cells' tween indexes, pick one tween to report completion, and
 * block buttons and lobby buttons until OnFinishedAniGroup runs. Row-button presses are passed on
 * with their row index to caller delegates.
 */
using System.Collections.Generic;
using UnityEngine;
using P31RestKit;

//------------------------------------------------------------------------
public class AfDialogRaidList : AfDialog 
//------------------------------------------------------------------------
{
	public delegate void Func();
	public delegate void FuncIndex(int a_iIndex);

	public GameObject AniGroup1 = null;
	public GameObject AImgLabel_Title = null;
	
	public GameObject ABtn_Back = null;
	
	public GameObject AniGroup2 = null;
	
	/// <summary>
	/// Recycling list panel; Init binds its onSetValue callback, so without a panel no row ever
	/// receives data.
	/// </summary>
	public AfUIDraggablePanel m_kDragglePanel = null;
	private AfRaidInfoList m_kRaidInfoList = new AfRaidInfoList();
	/// <summary>
	/// Cells tracked for the slide animation, kept in top-to-bottom order: appended during the
	/// first binding pass and rotated by OnSetValue as the panel reuses cells.
	/// </summary>
	private List<GameObject> m_kRaidList = new List<GameObject>();
	
	private Func m_kShowAni = null;
	private Func m_kHideAni = null;
	
	private Func m_kBackBtn = null;
	private FuncIndex m_kCreatBtn = null;
	private FuncIndex m_kPlayIngBtn = null;
	private FuncIndex m_kRecruitmentBtn = null;
	private FuncIndex m_kRewardBtn = null;
	private FuncIndex m_kRewardFinishedBtn = null;
	private FuncIndex m_kJoinBtn = null;
	private FuncIndex m_kFinished = null;
	
	/// <summary>
	/// m_bShowAni records the direction of the last animation so OnFinishedAniGroup knows which
	/// delegate to call; m_bPlayAni blocks every button handler while a tween runs;
	/// m_bFirstSetValue keeps OnSetValue on the off-screen, append-to-tracked path until a show
	/// animation completes.
	/// </summary>
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	private bool m_bFirstSetValue = false;
	
	//------------------------------------------------------------------------
	protected override void Init()
	//------------------------------------------------------------------------
	{
		if(m_kDragglePanel != null)
		{
			m_kDragglePanel.onSetValue = OnSetValue;
		}
	}
	
	//------------------------------------------------------------------------
	public void SetUp()
	//------------------------------------------------------------------------
	{
		// Guarded by the inherited m_bSetUp flag, so the title is read from the table only once
		// even though ShowAni calls this every time.
		if(m_bSetUp == true)
		{
			return;
		}
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	//------------------------------------------------------------------------
	private void SetLabel()
	//------------------------------------------------------------------------
	{
		string kStr = "";
		
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(186); //타이틀
		SetObjLabel(AImgLabel_Title,kStr);
	}
	
	//------------------------------------------------------------------------
	public void ShowAniDelegates(Func a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kShowAni = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void HideAniDelegates(Func a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kHideAni = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void BackBtnDelegates(Func a_kDelegate)
	//------------------------------------------------------------------------
	{
		// Replaces whatever back-key handler is stored globally, so the hardware back key reaches
		// this dialog's OnBackBtn until another dialog registers its own.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		m_kBackBtn = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void BtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		// Routes every row button to the same delegate, which then receives only the row index;
		// the single-button setters below can override individual buttons afterwards.
		m_kCreatBtn = a_kDelegate;
		m_kCreatBtn = a_kDelegate;
		m_kPlayIngBtn = a_kDelegate;
		m_kRecruitmentBtn = a_kDelegate;
		m_kRewardBtn = a_kDelegate;
		m_kRewardFinishedBtn = a_kDelegate;
		m_kJoinBtn = a_kDelegate;
		m_kFinished = a_kDelegate;
	}

	//------------------------------------------------------------------------
	public void PlayIngBtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kPlayIngBtn = a_kDelegate;
	}

	//------------------------------------------------------------------------
	public void RecruitmentBtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kRecruitmentBtn = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void RewardBtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kRewardBtn = a_kDelegate;
	}

	//------------------------------------------------------------------------
	public void RewardFinishedBtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kRewardFinishedBtn = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void JoinBtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kJoinBtn = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void FinishedBtnDelegates(FuncIndex a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kFinished = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void AddRaidInfo(AfRaidInfo a_kInfo)
	//------------------------------------------------------------------------
	{
		// Only stores the data; no cell exists for it until AllRaidAdd runs.
		m_kRaidInfoList.AddRaidInfo(a_kInfo);
	}
	
	//------------------------------------------------------------------------
	public void AllRemoveRaidList()
	//------------------------------------------------------------------------
	{
		// Clears the data only; RemoveDragglePanel is what drops the cells and the tracked list.
		m_kRaidInfoList.RemoveAll();
	}
	
	//------------------------------------------------------------------------
	public void RemoveDragglePanel()
	//------------------------------------------------------------------------
	{
		// Tracked cells are forgotten along with the panel's cells, so a later ShowAni or HideAni
		// animates only cells bound afterwards.
		m_kRaidList.Clear();
		
		if(m_kDragglePanel != null)
		{    
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}
	
	//------------------------------------------------------------------------
	public void AllRaidAdd()
	//------------------------------------------------------------------------
	{
		if(m_kDragglePanel == null)
		{    return;    }
		
		// Set before cells are added so each OnSetValue call during this fill places its cell at x
		// 640 and appends it to m_kRaidList.
		m_bFirstSetValue = true;
		
		// One cell per stored raid; the panel supplies each cell's content through OnSetValue.
		for(int i = 0; i < m_kRaidInfoList.GetCount(); ++i)
		{
			m_kDragglePanel.AddCell();
		}

		// With more than five rows the drag scale (0,1,0) lets the panel drag only vertically;
		// with five or fewer the all-zero scale leaves no axis to drag.
		if(m_kRaidInfoList.GetCount() > 5)
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0,1,0);
		}
		else
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0,0,0);
		}
		
		TweenPosition kPos = AniGroup1.GetComponent<TweenPosition>();
		if(kPos != null)
		{
			// With no rows ResetTweenPos returns before choosing a reporting cell, so the header
			// tween must call OnFinishedAniGroup itself; otherwise its callback is cleared so only
			// one cell reports.
			if(m_kRaidInfoList.GetCount() == 0)
			{
				kPos.eventReceiver = this.gameObject;
				// The tween calls the method by this name, so renaming OnFinishedAniGroup stops
				// the animation from ever completing.
				kPos.callWhenFinished = "OnFinishedAniGroup";
			}
			else
			{
				kPos.eventReceiver = null;
				kPos.callWhenFinished = string.Empty;
			}
		}
	}
	
	//------------------------------------------------------------------------
	public void ReflashFriendInfo()
	//------------------------------------------------------------------------
	{
		if(m_kDragglePanel == null)
		{    return;    }
		
		m_kDragglePanel.RefreshCellValue();
	}
	
	//------------------------------------------------------------------------
	private void OnSetValue(int index, GameObject cell)
	//------------------------------------------------------------------------
	{
		// An index past the stored data, or a missing cell, info, control or tween, leaves the
		// cell unchanged.
		if(m_kRaidInfoList.GetCount() <= index || cell == null)
		{    return;    }
		
		AfRaidInfo kInfo = m_kRaidInfoList.GetRaidInfo(index);
		if(kInfo == null)
		{    return;    }
		
		AfRaidControl kControl = cell.GetComponentInChildren<AfRaidControl>();
		TweenPosition kPos = cell.GetComponent<TweenPosition>();
		if(kControl == null || kPos == null)
		{    return;    }
		
		// Each row button goes to this dialog's handler, which checks m_bPlayAni before passing
		// the row index to the caller's delegate.
		kControl.SetInfo(kInfo);
		kControl.SetCreatBtnDelegates(OnCreatBtn);
		kControl.SetPlayIngBtnDelegates(OnPlayIngBtn);
		kControl.SetRecruitmentBtnDelegates(OnRecruitmentBtn);
		kControl.SetRewardBtnDelegates(OnRewardBtn);
		kControl.SetFinishedRewardBtnDelegates(OnRewardFinishedBtn);
		kControl.SetJoinBtnDelegates(OnJoinBtn);
		kControl.SetFinishedBtnDelegates(OnFinishedBtn);
		
		// On a first fill the cell starts at x 640 and is tracked in binding order, so the coming
		// show tween slides it from 640 to 0 on its own row.
		if(m_bFirstSetValue == true)
		{//애니메이션 준비	
			Vector3 kCellPos = cell.transform.localPosition;
			kCellPos.x = 640.0f;
			cell.transform.localPosition = kCellPos;
			
			kPos.from = new Vector3(640.0f, kCellPos.y, 0.0f);
			kPos.to = new Vector3(0.0f, kCellPos.y, 0.0f);
			
			m_kRaidList.Add(cell);
		}
		else
		{//새로 추가 되었을 때
			// A cell bound after the show has finished is placed straight at x 0; its tween still
			// spans 640 to 0 on the new row, so a later hide or show moves it correctly.
			Vector3 kCellPos = cell.transform.localPosition;
			kCellPos.x = 0;
			cell.transform.localPosition = kCellPos;
			
			kPos.from = new Vector3(640.0f, kCellPos.y, 0.0f);
			kPos.to = new Vector3(0.0f, kCellPos.y, 0.0f);
			
			// Reusing the front cell means scrolling down, so the oldest tracked cell is
			// dropped from the front; otherwise the cell came in at the top and the last one is
			// dropped.
			if(m_kRaidList[0] == cell)
			{ //스크롤이 가려진 안쪽을 이동함
				// Example: with tracked A, B, C, D, rebinding A gives B, C, D, A.
				m_kRaidList.RemoveAt(0);
				m_kRaidList.Add(cell);
			}
			else
			{ //아래쪽 칸을 이동함
				// Rebinding any other cell, for example D, drops the last entry and puts the cell
				// first: D, A, B, C. Both branches index the list, so they rely on the first fill
				// having tracked at least one cell.
				m_kRaidList.RemoveAt(m_kRaidList.Count - 1);
				m_kRaidList.Insert(0, cell);
			}
		}
	}
	
	//------------------------------------------------------------------------
	public void ShowAni()
	//------------------------------------------------------------------------
	{
		// SetUp fills the title before the slide; ResetTweenPos must run before the play calls so
		// the indexes and the completion callback are already set.
		SetUp();
		ResetTweenPos();
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		for(int i = 0; i < m_kRaidList.Count; ++i)
		{
			m_kRaidList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}
		// Keeps OnSetValue on the first-fill path while the show runs; OnFinishedAniGroup clears
		// it once the show completes.
		m_bFirstSetValue = true;
		m_bShowAni = true;
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	//------------------------------------------------------------------------
	public void HideAni()
	//------------------------------------------------------------------------
	{
		ResetTweenPos();
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		for(int i = 0; i < m_kRaidList.Count; ++i)
		{
			m_kRaidList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}
		
		m_bShowAni = false;
		// m_bPlayAni is set for hiding too, so row and back buttons stay blocked until the hide
		// completes.
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	//------------------------------------------------------------------------
	private void ResetTweenPos()
	//------------------------------------------------------------------------
	{
		// With no tracked cells there is no cell to report completion; AllRaidAdd covers the empty
		// list by giving the header tween the callback.
		if(m_kRaidList.Count < 1)
		{    return;    }
		
		Vector3 kPanelPos = m_kDragglePanel.gameObject.transform.localPosition;
		float fTempGap = m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;
		
		// Cell y values are compared by magnitude, so lower rows have larger |y|, and the visible
		// band runs from the panel's y to that plus its clip height. Example: panel y 0, clip 500,
		// pitch 120: a cell at y -240 is visible and takes the next index, while a cell at y -600
		// is past 500 and counts as hidden.
		float fBattleArea = kPanelPos.y;
		float fHideArea = kPanelPos.y + m_kDragglePanel.clipSize.y;
		
		int iHideCnt = 0;
		int iIndex = 0;
		for(int i = 0; i < m_kRaidList.Count; ++i)
		{
			Vector3 kPos = m_kRaidList[i].transform.localPosition;
			TweenPosition kPosAni = m_kRaidList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kAniCtrl = m_kRaidList[i].GetComponent<AfTweenPosAniControl>();
			
			if(kPosAni == null || kAniCtrl == null)
			{	continue;    }
			
			// Every tracked cell's callback is cleared first so that only the cell chosen after
			// the loop reports completion.
			kPosAni.eventReceiver = null;
			kPosAni.callWhenFinished = string.Empty;
			
			// Cells whose row lies above the panel top are skipped and keep their previous index.
			if((Mathf.Abs(kPos.y) + fTempGap) < fBattleArea)
			{    continue;    }
			
			if(Mathf.Abs(kPos.y) > fHideArea)
			{//숨김 낌-. 왼쪽 방향으로 인덱스 초기화
				// The position in m_kRaidList of the first hidden cell is kept as the completion
				// reporter; all hidden cells take index 0.
				if(iHideCnt == 0)
				{	iHideCnt = i;	}
				kAniCtrl._ListIndex = 0;
			}
			else
			{
				// Visible cells get consecutive _ListIndex values 0, 1, 2 and so on, in tracked
				// order.
				kAniCtrl._ListIndex = iIndex;
				kPosAni.eventReceiver = null;
				kPosAni.callWhenFinished = string.Empty;
				++iIndex;
			}
		}
		
		if(iHideCnt == 0 && m_kRaidList.Count > 0)
		{//숨는 놈이 없을 때
			iHideCnt = m_kRaidList.Count-1;
		}
		
		TweenPosition kTweenPos = m_kRaidList[iHideCnt].GetComponent<TweenPosition>();
		
		// When the chosen cell's tween ends, OnFinishedAniGroup is sent by name to this object.
		kTweenPos.eventReceiver = this.gameObject;
		kTweenPos.callWhenFinished = "OnFinishedAniGroup";		
	}
	
	//------------------------------------------------------------------------
	private void OnFinishedAniGroup()
	//------------------------------------------------------------------------
	{
		// Unblocks buttons and restores lobby buttons first, then calls the delegate for the
		// direction recorded by ShowAni or HideAni.
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		if(m_bShowAni == true)
		{
			// After a completed show, later bindings take the reuse path in OnSetValue.
			m_bFirstSetValue = false;
			if(m_kShowAni != null)
			{    m_kShowAni();    }
		}
		else
		{
			if(m_kHideAni != null)
			{    m_kHideAni();    }
		}
	}
	
	//------------------------------------------------------------------------
	private void OnBackBtn()
	//------------------------------------------------------------------------
	{
		// Back is ignored while the back button is inactive or an animation runs; otherwise the
		// back sound plays even when no delegate is set.
		if(ABtn_Back.activeSelf == false)
		{    return;    }
		
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kBackBtn != null)
		{    m_kBackBtn();    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnCreatBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		// All row handlers follow this pattern: drop the press during animation, pass on the row
		// index, then play the click sound.
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kCreatBtn != null)
		{    m_kCreatBtn(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	//------------------------------------------------------------------------
	private void OnPlayIngBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kPlayIngBtn != null)
		{    m_kPlayIngBtn(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	//------------------------------------------------------------------------
	private void OnRecruitmentBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kRecruitmentBtn != null)
		{    m_kRecruitmentBtn(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnRewardBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kRewardBtn != null)
		{    m_kRewardBtn(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnRewardFinishedBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kRewardFinishedBtn != null)
		{    m_kRewardFinishedBtn(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnJoinBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kJoinBtn != null)
		{    m_kJoinBtn(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnFinishedBtn(int a_iIndex)
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kFinished != null)
		{    m_kFinished(a_iIndex);    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}  
}
