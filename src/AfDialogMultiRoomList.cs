/*
 * Holds a scrollable list of multiplayer rooms in a draggable panel that recycles its cells, plus
 * code-entry and refresh buttons. The caller clears the list with RemoveAllMultiRoomInfo, adds
 * each room with AddMultiRoomInfo and then calls AllMultiRoomAdd, which creates one panel cell per
 * room. The panel fills each cell through OnSetValue, and m_kMultiRoomList tracks the cells
 * currently in use, top to bottom. ShowAni and HideAni block input and tween the panels and cells.
 * ResetTweenPos decides which tween calls FinishedHideAni, which unblocks input and, after a hide,
 * runs the hide callback.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One room's display data, copied into a cell by OnSetValue. m_iIndex is what the room button
/// reports back when clicked.
/// </summary>
public class AfMultiRoomInfo
{
	public int		m_iIndex = -1;
	public string	m_kElementIcon = string.Empty;
	public string 	m_kName = string.Empty;
	public string	m_kTopDesc = string.Empty;
	public string	m_kBottomDesc = string.Empty;
}

public class AfDialogMultiRoomList : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnIndexFunc(int a_iIndex);

	public GameObject AniGroup1;					// 애니 그룹

	public GameObject ABtn_Back;					// 뒤 로 가 기 버튼
	public GameObject AImgLabel_Title;				// 타이틀 레이블

	public GameObject AniGroup2;					// 애니 그룹

	public GameObject DraggablePanel;				// 드래그 패널
	
	public GameObject ElementTip;					// 화살표 툴 팁

	public GameObject ABtnLabel_Code;				// 코드입력 버튼
	public GameObject ABtnLabel_Refresh;			// 다시검색 버튼

	/// <summary>
	/// Stays null when DraggablePanel is unassigned; AllMultiRoomAdd then does nothing.
	/// </summary>
	private AfUIDraggablePanel m_kDragglePanel;		// 드래그 패널


	private BtnFunc m_kHideAniDelegate;				// 숨기기 콜백

	private BtnFunc m_kBackBtnDelegate;				// 뒤로가기 버튼
	private BtnFunc m_kCodeBtnDelegate;				// 코드입력 버튼
	private BtnFunc m_kRefreshBtnDelegate;			// 다시검색 버튼
	private BtnIndexFunc m_kRoomBtnDelegate;		// 방

	/// <summary>
	/// Rooms in display order; the row index from the panel is used directly as an index into this
	/// list.
	/// </summary>
	private List<AfMultiRoomInfo> m_kMultiRoomInfoList = new List<AfMultiRoomInfo>();		// 등록하는 멀티방들 리스트
	/// <summary>
	/// Cells currently in use, kept in top-to-bottom order by OnSetValue so ResetTweenPos can walk
	/// them in order.
	/// </summary>
	private List<GameObject> m_kMultiRoomList = new List<GameObject>();						// cell 리스트

	private bool m_bShowAni;
	public bool m_bPlayAni;

	/// <summary>
	/// True from AllMultiRoomAdd until ShowAni, while cells are being filled for the first time.
	/// </summary>
	private bool m_bFirstSetValue; // 처음 등록 값이 있는지
	private int m_iLastSetIndex; // most recently filled row index
    public bool m_bBtnAtive = true;

	//==============================================================================================//
	//=============================================셋업=============================================//
	//==============================================================================================//
	public void SetUp()
	{
		if (m_bSetUp == true)
			return;

		if(DraggablePanel != (GameObject)null)
		{
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			// Routes every cell fill from the panel to OnSetValue. Without this hook, cells would
			// be created but stay empty.
			m_kDragglePanel.onSetValue = OnSetValue;
		}

		SetLabel();

		m_bSetUp = true;
	}

	private void SetLabel()
	{
		// 코드입력 레이블
		string kCodeText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(282);
		ABtnLabel_Code.GetComponentInChildren<UILabel>().text = kCodeText;

		// 다시검색 레이블
		string kRefreshText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(281);
		ABtnLabel_Refresh.GetComponentInChildren<UILabel>().text = kRefreshText;
	}

	//==============================================================================================//
	//============================================델리게이트=========================================//
	//==============================================================================================//
	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}
	
	public void BackBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kBackBtnDelegate = a_kDelegate;
	}

	public void CodeBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kCodeBtnDelegate = a_kDelegate;
	}

	public void RefreshBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kRefreshBtnDelegate = a_kDelegate;
	}

	public void MultiRoomBtnDelegates(BtnIndexFunc a_kDelegate)
	{
		m_kRoomBtnDelegate = a_kDelegate;
	}

	//==============================================================================================//
	//=============================================함수=============================================//
	//==============================================================================================//
	// 보이기 애니
	public void ShowAni()
	{
		// Input stays blocked until FinishedHideAni runs. That depends on ResetTweenPos or
		// RefreshMultiRoomInfo having attached the finish callback to some tween.
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		ResetTweenPos();
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

		for (int i = 0; i < m_kMultiRoomList.Count; i++)
		{
			m_kMultiRoomList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}

		// From here on, OnSetValue treats new fills as scroll recycling instead of first
		// placement.
		m_bFirstSetValue = false;
		m_bShowAni = true;
		m_bPlayAni = true;

		// Lobby buttons stay hidden during both show and hide; FinishedHideAni turns them back on.
		AfGlobalData.Instance.SetActiveLobbyBtn(false);
	}

	// 숨기기 애니
	public void HideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		ResetTweenPos();
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);

		for (int i = 0; i < m_kMultiRoomList.Count; i++)
		{
			m_kMultiRoomList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}

		m_bShowAni = false;
		m_bPlayAni = true;

		AfGlobalData.Instance.SetActiveLobbyBtn(false);
	}

	// 멀티 방 타이틀 세팅
	public void SetTitleName(string a_kTitle)
	{
		if (AImgLabel_Title == (GameObject)null)
			return;

		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if (kLabel == (UILabel)null)
			return;

		kLabel.text = a_kTitle;
	}

	// 멀티 방 정보 추가
	public void AddMultiRoomInfo(AfMultiRoomInfo a_kInfo)
	{
		m_kMultiRoomInfoList.Add(a_kInfo);
	}

	// 멀티 방 정보 리스트 다 추가 했을 때 호출
	public void AllMultiRoomAdd()
	{
		if (m_kDragglePanel == null)
			return;

		m_bFirstSetValue = true;
		RefreshMultiRoomInfo();
	}

	// 멀티 방 리스트 갱신
	public void RefreshMultiRoomInfo()
	{
		for (int i = 0; i < m_kMultiRoomInfoList.Count; i++)
		{
			m_kDragglePanel.AddCell();
		}

		// NGUI's drag scale uses zero on an axis to block dragging along it. For example, 6 rooms
		// allow vertical drag only, while 5 or fewer fit and dragging is turned off.
		if (m_kMultiRoomInfoList.Count > 5)
		{
            m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
		}

		else
            m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);

		TweenPosition kTweenEvent = AniGroup1.GetComponent<TweenPosition>();
		if (kTweenEvent != (TweenPosition)null)
		{
			// With no rooms there are no cell tweens, and ResetTweenPos returns early. The finish
			// callback is therefore hung on the group tween so input is still unblocked.
			if (m_kMultiRoomInfoList.Count == 0)
			{
				kTweenEvent.eventReceiver = gameObject;
				kTweenEvent.callWhenFinished = "FinishedHideAni";
			}
			else
			{
				kTweenEvent.eventReceiver = null;
				kTweenEvent.callWhenFinished = string.Empty;
			}
		}
	}

	// 멀티 방 정보 리스트 다 지우기
	public void RemoveAllMultiRoomInfo()
	{
		// Clears both the data and the tracked cells before the panel's cells are destroyed, so
		// OnSetValue does not index stale rows.
		m_kMultiRoomInfoList.Clear();
		m_kMultiRoomList.Clear();

		if(m_kDragglePanel != null)
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}

	// 셀 데이터 전달
	private void OnSetValue(int index, GameObject cell)
	{
		// Fills from the panel for rows past the data, or for a missing cell, are ignored.
		if (m_kMultiRoomInfoList.Count <= index || cell == (GameObject)null)
			return;
		
		AfMultiRoomInfo kInfo = m_kMultiRoomInfoList[index];
		if (kInfo == null)
			return;
		
		AfMultiRoomBtnControl kControl = cell.GetComponentInChildren<AfMultiRoomBtnControl>();
		TweenPosition kTweenEvent = cell.GetComponent<TweenPosition>();
		if (kControl == (AfMultiRoomBtnControl)null || kTweenEvent == (TweenPosition)null)
			return;

		kControl.SetElement(kInfo.m_kElementIcon);
		kControl.SetIndex(kInfo.m_iIndex);
		kControl.SetName(kInfo.m_kName);
		kControl.SetTopDesc(kInfo.m_kTopDesc);
		kControl.SetBottomDesc(kInfo.m_kBottomDesc);

		// Room clicks pass through OnMultiRoomBtn so the animation and m_bBtnAtive gates apply.
		kControl.SetBtnDelegates(OnMultiRoomBtn);

		// On the first fill, each cell is parked at x = 640 and its tween runs from x = 640 to x =
		// 0 at the same y, so ShowAni slides every row in from the side.
		if (m_bFirstSetValue == true)
		{
			Vector3 vPos = cell.transform.localPosition;
			vPos.x = 640.0f;
			cell.transform.localPosition = vPos;
			
			kTweenEvent.from = new Vector3(640.0f, vPos.y, 0.0f);
			kTweenEvent.to = new Vector3(0.0f, vPos.y, 0.0f);
			
			m_kMultiRoomList.Add(cell);
		}

		// An index above the last filled one means scrolling down, reusing the top cell at the end
		else if (m_iLastSetIndex < index)
		{
			// Up view
			m_kMultiRoomList.RemoveAt(0);
			m_kMultiRoomList.Add(cell);
		}
		else
		{
			// Down view
			if (m_kMultiRoomList.Count > 0)
				m_kMultiRoomList.RemoveAt(m_kMultiRoomList.Count - 1);

			m_kMultiRoomList.Insert(0, cell);
		}

		m_iLastSetIndex = index;
	}

	// TweenPosition Callback 위치 재조정
	private void ResetTweenPos()
	{
		// Returns early with no cells, which leaves the finish callback on AniGroup1 as set in
		// RefreshMultiRoomInfo.
		if (m_kMultiRoomList.Count < 1)
			return;

		Vector3 vDragglePanelPos = m_kDragglePanel.gameObject.transform.localPosition;
		// Vertical pitch of one row. Cells sit at y <= 0, so |y| is the depth from the top of the
		// list.
		float fCell_Y = m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;

		float fDragglePanelMin_Y = vDragglePanelPos.y;
		// Visible window in list depth: from the panel's y up to that y plus the clip height. For
		// example, panel y = 100, clip height 400 and pitch 100 give a window of 100 to 500.
		float fDragglePanelMax_Y = vDragglePanelPos.y + m_kDragglePanel.clipSize.y;

		int iCallIndex = 0;
		int iShowListIndex = 0;

		for (int i = 0; i < m_kMultiRoomList.Count; i++)
		{
			Vector3 vCellPos = m_kMultiRoomList[i].transform.localPosition;

			TweenPosition kTweenPos = m_kMultiRoomList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kControl = m_kMultiRoomList[i].GetComponent<AfTweenPosAniControl>();
			if (kTweenPos == (TweenPosition)null || kControl == (AfTweenPosAniControl)null)
				continue;

			// Clears every tracked cell's callback first, so only the one chosen below will fire
			// FinishedHideAni.
			kTweenPos.eventReceiver = null;
			kTweenPos.callWhenFinished = string.Empty;

			// Skips rows scrolled fully above the window. With the example numbers, a cell at y =
			// -50 stays in, because 50 + 100 is not below 100.
			if (Mathf.Abs(vCellPos.y) + fCell_Y < fDragglePanelMin_Y)
				continue;

			// Rows below the window, such as one at y = -600 where 600 > 500, get list index 0.
			// The first such row becomes the callback row.
			if (Mathf.Abs(vCellPos.y) > fDragglePanelMax_Y)
			{
				if (iCallIndex == 0)
					iCallIndex = i;

				kControl._ListIndex = 0;
			}
			else
			{
				// Visible rows get consecutive indices 0, 1, 2 in top-to-bottom order for
				// AfTweenPosAniControl.
				kControl._ListIndex = iShowListIndex;
				kTweenPos.eventReceiver = null;
				kTweenPos.callWhenFinished = string.Empty;
				iShowListIndex++;
			}

		}

		// If no row lies below the window, iCallIndex stays 0, and the first tracked cell carries
		// the finish callback.
		TweenPosition kCallTweenPos = m_kMultiRoomList[iCallIndex].GetComponent<TweenPosition>();
		kCallTweenPos.eventReceiver = gameObject;
		kCallTweenPos.callWhenFinished = "FinishedHideAni";
	}

	//==============================================================================================//
	//==============================================콜백============================================//
	//==============================================================================================//
	
	// 숨기기 끝
	private void FinishedHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		m_bPlayAni = false;
		AfGlobalData.Instance.SetActiveLobbyBtn(true);

		// Only hiding has a callback here; after a show, this method just unblocks input and
		// restores the lobby buttons.
		if (m_bShowAni == false)
		{
			// 숨기기 애니메이션 끝날 때 부른다.
			if (m_kHideAniDelegate != null)
				m_kHideAniDelegate();
		}
	}

	//==============================================================================================//
	//===========================================버튼 콜백==========================================//
	//==============================================================================================//
	private void OnBackBtn()
	{
		// Every button handler ignores clicks while a show or hide tween is running, or while
		// m_bBtnAtive is off.
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kBackBtnDelegate != null)
			m_kBackBtnDelegate();

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick);
	}

	private void OnCodeBtn()
	{
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kCodeBtnDelegate != null)
			m_kCodeBtnDelegate();

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}

	private void OnRefreshBtn()
	{
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kRefreshBtnDelegate != null)
			m_kRefreshBtnDelegate();

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}

	private void OnMultiRoomBtn(int a_iIndex)
	{
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kRoomBtnDelegate != null)
			m_kRoomBtnDelegate(a_iIndex);

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
}
