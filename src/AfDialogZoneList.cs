using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stage list dialog. Rows slide in and out with their own tweens, input is blocked while they
/// play, and button clicks are forwarded by SendMessage to the target and method name each caller
/// registers.
/// </summary>
public class AfDialogZoneList : AfDialog
{
	// [NOTE] 프리팹의 요소 중 애니매이션이 필요한 요소에 대하여
	// 프리팹에 TweenPositionAni 컴포넌트를 붙인다.
	/// <summary>
	/// 애니매이션이 필요한 최상위 요소
	/// </summary>
	public GameObject	AniGroup1;
	
	/// <summary>
	/// 뒤로가기 버튼(최상위 요소에 이 버튼이 포함되어 있다.)
	/// </summary>
	public GameObject	ABtn_Back;
	
	/// <summary>
	/// 타이틀 이미지(최상위 요소에 이 요소가 포함되어 있다.)
	/// </summary>
	public GameObject	AImgLabel_Title;
	
	/// <summary>
	/// 기본 스크롤 뷰 에니매이션이 필요한 최하위 요소
	/// </summary>
	public GameObject	AniGroup2;
	
	public GameObject	DraggablePanel;
	
	/// <summary>
	/// Set only in Init when DraggablePanel is assigned, so every method that dereferences it
	/// assumes that field is set.
	/// </summary>
	private AfUIDraggablePanel	m_kDragglePanel;
	/// <summary>
	/// Rows currently built by the panel, kept in on-screen order. OnSetValue shifts this list as
	/// rows are reused while scrolling.
	/// </summary>
	private List<GameObject>	m_kZoneList = new List<GameObject>();
	
	private AfZoneInfoList		m_kZoneInfoList = new AfZoneInfoList();
	
	private GameObject		ShowAniTarget = null;
	private string				ShowAniFunctionName = string.Empty;

	private GameObject			HideAniTarget = null;
	private string				HideAniFunctionName = string.Empty;

	private GameObject			BackBtnTarget = null;
	private string				BackBtnFunctionName = string.Empty;

	private GameObject			ZoneBtnTarget = null;
	private string				ZoneBtnFunctionName = string.Empty;

	private bool				m_bShowAni = false;
	private bool				m_bPlayAni = false;
	
	// 처음 SetValue(OnSetValue 델리게이트 함수)를 호출하는지의 여부
	// true이면, SetValue에서 초기화를 해준다.
	private bool				m_bFirstSetValue = false;
	
	protected override void Init ()
	{
		m_kZoneInfoList = new AfZoneInfoList();
		
		if(DraggablePanel != null)
		{
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			m_kDragglePanel.onSetValue	= OnSetValue;
		}
	}

	#region Event Function
	public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowAniTarget = a_kTarget;
		ShowAniFunctionName = a_kFunctionName;
	}

	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Registering the back delegate also takes over the global Android back key for this
		// dialog, replacing any handler set before.
		AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}

	public void ZoneBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ZoneBtnTarget = a_kTarget;
		ZoneBtnFunctionName = a_kFunctionName;
	}
	#endregion

	#region ShowAniHide
	public void ShowAni()
	{
		// Input stays blocked until FinishedHideAni runs on a tween end callback. If no tween
		// reports back, the screen stays locked.
		AfGlobalUI.Instance.BlockInput(true);
		// Must run before PlayAni, because it picks which tween fires FinishedHideAni and sets the
		// order index of each visible row.
		ResetTweenPos();
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		for(int i = 0; i < m_kZoneList.Count; ++i)
		{
			m_kZoneList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}
		m_bFirstSetValue = false;

		m_bShowAni = true;
		m_bPlayAni = true;

		AfGlobalData.Instance.SetActiveLobbyBtn(false);
	}

	public void HideAni()
	{
		AfGlobalUI.Instance.BlockInput(true);
		ResetTweenPos();
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		for(int i = 0; i < m_kZoneList.Count; ++i)
		{
			m_kZoneList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}

		m_bShowAni = false;
		m_bPlayAni = true;

		AfGlobalData.Instance.SetActiveLobbyBtn(false);
	}
	#endregion

	#region SetValue
	public void SetTitleName(string a_kTitle)
	{
		if(AImgLabel_Title == null)
		{
			return;
		}
		
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{
			return;
		}
		
		kLabel.text = a_kTitle;
	}

	public void AddZoneInfo(AfZoneInfo a_kInfo)
	{
		m_kZoneInfoList.AddZoneInfo(a_kInfo);
	}

	/// <summary>
	/// 한방에 모든 데이터를 추가하고 셋팅하기
	/// </summary>
	public void AllZoneAdd()
	{
		if(m_kDragglePanel == null)
		{
			return;
		}
		
		m_bFirstSetValue = true;
		for(int i = 0; i < m_kZoneInfoList.GetCount(); ++i)
		{
			m_kDragglePanel.AddCell();
		}

		// More than five zones lets the list drag vertically (scale y = 1). Five or fewer locks it
		// in place.
		if(m_kZoneInfoList.GetCount() > 5)
		{
			DraggablePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 1.0f, 0.0f);
		}
		else
		{
			DraggablePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 0.0f, 0.0f);
		}

		TweenPosition kTween = AniGroup1.GetComponent<TweenPosition>();
		if(kTween != null)
		{
			// With no zones there is no row tween to unlock input, so the header group's tween is
			// made to call FinishedHideAni instead.
			if(m_kZoneInfoList.GetCount() == 0)
			{
				kTween.eventReceiver	= gameObject;
				kTween.callWhenFinished	= "FinishedHideAni";		
			}
			else
			{
				kTween.eventReceiver	= null;
				kTween.callWhenFinished	= string.Empty;			
			}
		}

	}

	/// <summary>
	/// 가지고 있는 모든 ZoneInfo를 제거함(화면에 셋팅된 값도)
	/// </summary>
	public void RemoveAllZoneInfo()
	{
		m_kZoneInfoList.RemoveAll();

		m_kZoneList.Clear();
		if(m_kDragglePanel != null)
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}

	/// <summary>
	/// Clears only the data. Built rows and m_kZoneList stay as they are until RemoveAllZoneInfo or
	/// a refresh.
	/// </summary>
	public void RemoveAllZoneInfoData()
	{
		m_kZoneInfoList.RemoveAll();
	}

	/// <summary>
	/// Zone 정보를 다시 새로고침함
	/// </summary>
	public void RefreshAllZoneInfo()
	{
		if(m_kDragglePanel != null)
		{
			m_kDragglePanel.RefreshCellValue();
		}
	}
	#endregion

	#region private
	private void OnSetValue(int index, GameObject cell)
	{
		// The panel can ask for more cells than there are zones. Those cells, and cells without
		// the expected components, are left untouched.
		if(m_kZoneInfoList.GetCount() <= index || cell == null)
		{
			return;
		}

		AfZoneInfo kInfo = m_kZoneInfoList.GetZoneInfo(index);
		if(kInfo == null)
		{
			return;
		}
		
		AfZoneBtnControl kCtrl = cell.GetComponentInChildren<AfZoneBtnControl>();
		TweenPosition kTween = cell.GetComponent<TweenPosition>();
		if(kCtrl == null || kTween == null)
		{
			return;
		}

		kCtrl.SetIndex(kInfo.m_iIndex);
		kCtrl.SetName(kInfo.m_kName);
		kCtrl.SetTopDesc(kInfo.m_kTopDesc);
		kCtrl.SetBottomDesc(kInfo.m_kBottomDesc);
		kCtrl.ShowClearIcon(kInfo.m_bClear);
		kCtrl.ShowNewIcon(kInfo.m_bNew);
		kCtrl.SetBtnDelegates(gameObject, "OnZoneBtn");

		if(m_bFirstSetValue == true)
		{
			Vector3 kPos = cell.transform.localPosition;
			// New rows start 640 units to the right and tween in to x = 0 at their own height.
			kPos.x = 640.0f;
			cell.transform.localPosition = kPos;
			
			kTween.from = new Vector3(640.0f, kPos.y , 0.0f);
			kTween.to = new Vector3(0.0f, kPos.y , 0.0f);

			m_kZoneList.Add(cell);
		}
		else
		{
			// Reused-cell bookkeeping: reusing the top row's cell means scrolling down, so
			// the top row leaves and the new one goes to the end. Otherwise the bottom row
			// leaves and the new one goes to the front. This needs m_kZoneList to hold exactly one
			// entry per visible cell.
			if(m_kZoneList[0] == cell)
			{
				m_kZoneList.RemoveAt(0);
				m_kZoneList.Add(cell);
			}
			else
			{
				m_kZoneList.RemoveAt(m_kZoneList.Count-1);
				m_kZoneList.Insert(0, cell);
			}
		}
	}

	// 애니매이션 처리전에 해야하는 처리
	private void ResetTweenPos()
	{
		if(m_kZoneList.Count < 1)
		{
			return;
		}
		
		Vector3	kDragPanelPos = DraggablePanel.gameObject.transform.localPosition;
		// Distance between row centres, for example a cell height of 100 plus a margin of 10 gives
		// 110.
		float fCellCenter = m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;
		float fTopCenter = kDragPanelPos.y;
		float fBottomCenter = kDragPanelPos.y + m_kDragglePanel.clipSize.y;
		int iHideFuncCellIndex = 0;
		int iResetListIndex = 0;
		
		// Rows above the clip area keep their old order index, rows below get order index 0, and
		// visible rows are numbered 0, 1, 2, and so on. Only the tween picked last gets the finish
		// callback.
		for(int i = 0; i < m_kZoneList.Count; ++i)
		{
			Vector3 kPanelPos = m_kZoneList[i].transform.localPosition;
			
			TweenPosition	kTween = m_kZoneList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kAniControl = m_kZoneList[i].GetComponent<AfTweenPosAniControl>();
			if(kTween == null || kAniControl == null)
			{
				continue;
			}
			
			kTween.eventReceiver	= null;
			kTween.callWhenFinished	= string.Empty;
			
			// 패널 윗쪽에 걸쳐있는 것은 정리해줄 필요 없음.
			if(Mathf.Abs(kPanelPos.y) + fCellCenter < fTopCenter)
			{
				continue;
			}
			else if(Mathf.Abs(kPanelPos.y) > fBottomCenter)
			{
				// 패널 보이는 위치 밖의 것인 마지막 Zone을 찾는다.
				if(iHideFuncCellIndex == 0)
				{
					iHideFuncCellIndex = i;
				}
				
				kAniControl._ListIndex = 0;
			}
			else
			{
				// 패널 보이는 위치 안의 것인 마지막 Zone을 찾는다.
				iHideFuncCellIndex = i;
				
				kAniControl._ListIndex = iResetListIndex;
				kTween.eventReceiver	= null;
				kTween.callWhenFinished	= string.Empty;				
				iResetListIndex++;
			}
		}

		// iHideFuncCellIndex stays 0 when no row qualifies, so row 0 then carries the callback
		// even if it was skipped.
		TweenPosition kLastTween = m_kZoneList[iHideFuncCellIndex].GetComponent<TweenPosition>();
		kLastTween.eventReceiver	= gameObject;
		kLastTween.callWhenFinished	= "FinishedHideAni";
	}

	/// <summary>
	/// Runs as the tween callback chosen in ResetTweenPos or AllZoneAdd. It unlocks input, then
	/// reports to the show or hide target depending on which animation ran.
	/// </summary>
	private void FinishedHideAni()
	{		
		AfGlobalUI.Instance.BlockInput(false);
		m_bPlayAni = false;

		AfGlobalData.Instance.SetActiveLobbyBtn(true);
	
		if(m_bShowAni == true)
		{
			if(ShowAniTarget != null
				&& string.IsNullOrEmpty(ShowAniFunctionName) == false)
			{
				ShowAniTarget.SendMessage(ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if(HideAniTarget != null
				&& string.IsNullOrEmpty(HideAniFunctionName) == false)
			{
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void OnBackBtn()
	{
		if(ABtn_Back.activeSelf == false)
		{
			return;
		}

		// Back and zone clicks are ignored while an animation plays, so the user cannot leave
		// mid-slide.
		if(m_bPlayAni == true)
		{
			return;
		}

		if(BackBtnTarget != null
			&& string.IsNullOrEmpty(BackBtnFunctionName) == false)
		{
			BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// Sound
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick);
	}

	private void OnZoneBtn(int a_iIndex)
	{
		if(m_bPlayAni == true)
		{
			return;
		}
		
		if(ZoneBtnTarget != null
		   && string.IsNullOrEmpty(ZoneBtnFunctionName) == false)
		{
			ZoneBtnTarget.SendMessage(ZoneBtnFunctionName, a_iIndex);
		}

		// Sound
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	#endregion

}
