/*
 * Shows the mail list. Entries collected in an AfMailInfoList become scrollable cells of an
 * AfUIDraggablePanel, whose onSetValue callback fills each cell and keeps m_kMailList as the
 * tracked cells in order. ShowAni and HideAni slide both header groups and every tracked cell,
 * lock input through m_bPlayAni and turn the lobby buttons off. FinishedHideAni, attached to one
 * tween as its finish callback, unlocks both. Button presses reach the caller's registered target
 * and method through SendMessage. SetUp must come before AllMailAdd, which does nothing without
 * the panel that SetUp finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogMailList : AfDialog 
{
	// ---------------------------------------
	// RES
	// ---------------------------------------
	public GameObject AniGroup1;
	public GameObject ABtn_Back;
	public GameObject AImgLabel_Title;

	public GameObject AniGroup2;
	public GameObject ABtnLabel_AllGet;
	public GameObject AImgLabel_MailDesc;
	
	public GameObject DraggablePanel;

	// ---------------------------------------
	// Property
	// ---------------------------------------
	private AfUIDraggablePanel			m_kDragglePanel = null;

	private AfMailInfoList				m_kMailInfoList = new AfMailInfoList();

	private List<GameObject>			m_kMailList = new List<GameObject>();

	private GameObject 					HideAniTarget = null; 
	private string						HideAniFunctionName = string.Empty;

	private GameObject					BackBtnTarget = null; 
	private string						BackBtnFunctionName = string.Empty;

	private GameObject					GetAllBtnTarget = null; 
	private string						GetAllBtnFunctionName = string.Empty;

	private GameObject					GetBtnTarget = null; 
	private string						GetBtnFunctionName = string.Empty;

	/// <summary>
	/// m_bShowAni tells FinishedHideAni which direction just ended; m_bPlayAni blocks the back,
	/// get-all and get buttons while a tween runs.
	/// </summary>
	private bool						m_bShowAni = false;
	private bool						m_bPlayAni = false;

	/// <summary>
	/// True between AllMailAdd and the next ShowAni: cells filled in that span are placed for the
	/// slide-in and appended, while later fills are handled as scroll recycling.
	/// </summary>
	private bool 						m_bFirstSetValue = false;

	public void SetUp()
	{
		// m_bSetUp comes from AfDialog; once it is set, later calls return at once, so the panel
		// hook and labels are applied only one time.
		if ( m_bSetUp == true )
		{
			return;
		}

		if ( DraggablePanel != null)
		{
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			m_kDragglePanel.onSetValue = this.OnSetValue;
		}
		
		SetLabel();

		m_bSetUp = true;
	}

	private void SetLabel()
	{
		string kStr = MonoSingletonPersistent< AfGlobalData >.Instance.m_kOutputStringTable.GetOutputString(10026);
		SetObjLabel( AImgLabel_MailDesc, kStr );

		kStr = MonoSingletonPersistent< AfGlobalData >.Instance.m_kOutputWordTable.GetOutputWords(56);
		SetObjLabel( ABtnLabel_AllGet, kStr );
	}

	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}
	
	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// This also makes OnBackBtn the global Android back handler, so the hardware key passes
		// through the same checks as the on-screen button.
		MonoSingletonPersistent< AfGlobalData >.Instance.m_kAndroidBackBtnDelegate = this.OnBackBtn;
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}
	
	public void GetAllBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		GetAllBtnTarget = a_kTarget;
		GetAllBtnFunctionName = a_kFunctionName;
	}
	
	public void GetBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		GetBtnTarget = a_kTarget;
		GetBtnFunctionName = a_kFunctionName;
	}

	public void ShowAni()
	{
		ResetTweenPos();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

		// Clearing the flag here means any fill after the show starts is treated as recycling, not
		// as a new cell.
		m_bFirstSetValue = false;
		for ( int i = 0; i < m_kMailList.Count; ++i)
		{
			m_kMailList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}

		m_bShowAni = true;
		m_bPlayAni = true;

		// Lobby buttons stay off until FinishedHideAni, which runs when either the show or the
		// hide tween ends.
		MonoSingletonPersistent< AfGlobalData >.Instance.SetActiveLobbyBtn ( false );
	}
	
	public void HideAni()
	{
		ResetTweenPos();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);

		for ( int i = 0; i < m_kMailList.Count; ++i)
		{
			m_kMailList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}

		m_bShowAni = false;
		m_bPlayAni = true;

		MonoSingletonPersistent< AfGlobalData >.Instance.SetActiveLobbyBtn ( false );
	}

	public void SetTitleName(string a_kTitle)
	{
		if ( AImgLabel_Title == null )
		{
			return;
		}

		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if ( kLabel == null )
		{
			return;
		}

		kLabel.text = a_kTitle;
	}

	
	public void AddMailInfo(AfMailInfo a_kInfo)
	{
		m_kMailInfoList.AddMailInfo ( a_kInfo );
	}
	
	public void AddMailInfoToIndex(int a_iIndex, AfMailInfo a_kInfo)
	{
		m_kMailInfoList.AddMailInfoToIndex ( a_iIndex, a_kInfo );
	}

	public void AllMailAdd()
	{
		if ( m_kDragglePanel == null )
		{
			return;
		}

		m_bFirstSetValue = true;
		// Adds one panel cell per mail entry; with an empty list none are added.
		for ( int i = 0; i < m_kMailInfoList.GetCount (); ++i)
		{
			m_kDragglePanel.AddCell ();
		}

		// Panel을 drag 가능 여부 조절;
		if ( m_kMailInfoList.GetCount () > 4)
		{
			DraggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,1f,0f);
		}
		else
		{
			DraggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,0f,0f);
		}

		// FinishedHideAni
		TweenPosition kTween1 = AniGroup1.GetComponent<TweenPosition>();
		if ( kTween1 != null )
		{
			// With no mails, ResetTweenPos has no cell to carry the finish callback, so the header
			// tween carries it instead; otherwise it is cleared here and a cell carries it.
			if ( m_kMailInfoList.GetCount () == 0)
			{
				kTween1.eventReceiver = this.gameObject;
				kTween1.callWhenFinished = "FinishedHideAni";
			}
			else
			{
				kTween1.eventReceiver = null;
				kTween1.callWhenFinished = string.Empty;
			}
		}
	}

	public void ChangeMailInfoGetReward(int a_iIndex)
	{
		// Marks the entry as claimed and redraws only the cell at that index.
		AfMailInfo kInfo = m_kMailInfoList.GetMailInfo(a_iIndex);		
		kInfo.m_bGetItem = true;

		m_kDragglePanel.RefreshCellValue ( a_iIndex );
	}
	
	public void ReflashMailInfo()
	{
		if ( m_kDragglePanel == null )
		{
			return;
		}

		m_kDragglePanel.RefreshCellValue ();
	}

	public void RemoveMailInfoList()
	{
		// Clears the entries only; the cells and m_kMailList are emptied separately by
		// RemoveDragglePanel.
		m_kMailInfoList.RemoveAll();
	}
	
	public void RemoveDragglePanel()
	{
		m_kMailList.Clear();

		if ( m_kDragglePanel != null )
		{
			m_kDragglePanel.RemoveAll ();
			m_kDragglePanel.Reposition ();
		}

	}

	/// <summary>
	/// Callback for each cell the panel fills. After the first fill, cells are recycled: a cell
	/// that was at the front means scrolling down, so the oldest cell leaves the front and the new
	/// one joins the back; otherwise the back one leaves and the new one joins the front.
	/// </summary>
	private void OnSetValue( int index, GameObject cell )
	{
		if ( m_kMailInfoList.GetCount() <= index )
		{
			return;
		}
	
		if ( cell == null )
		{
			return;
		}

		AfMailInfo kInfo = m_kMailInfoList.GetMailInfo(index);
		if ( kInfo == null )
		{
			return;
		}

		// ---------------
		AfMailInfoBtnControl	kControl  = cell.GetComponentInChildren<AfMailInfoBtnControl>();
		TweenPosition		kTweenPos = cell.GetComponent<TweenPosition>();
		if ( kControl == null || kTweenPos == null)
		{
			return;
		}
		
		kControl.SetInfo ( kInfo );
		kControl.SetGetBtnDelegates( this.gameObject, "OnGetBtn");


		// Example: a cell at local y -120 is moved to (640, -120) and its tween is set to run from
		// there to (0, -120), so ShowAni slides it in from the right.
		if ( m_bFirstSetValue == true )
		{
			Vector3 kTargetPosition = cell.transform.localPosition;
			kTargetPosition.x = 640f;
			cell.transform.localPosition = kTargetPosition;

			kTweenPos.from = new Vector3(640f, kTargetPosition.y, 0f );
			kTweenPos.to = new Vector3(0f, kTargetPosition.y, 0f );

			m_kMailList.Add ( cell );
		}
		else
		{
			if ( m_kMailList.Count > 0 && m_kMailList[0] == cell )
			{
				m_kMailList.RemoveAt( 0 );
				m_kMailList.Add ( cell );
			}
			else 
			{
				m_kMailList.RemoveAt( m_kMailList.Count-1 );
				m_kMailList.Insert( 0, cell );
			}
		}	
	}

	

	private void ResetTweenPos()
	{
		if ( m_kMailList.Count < 1)
		{
			return;
		}

		// Clipping 영역을 구한다;
		Vector3 kClippingPos = this.DraggablePanel.gameObject.transform.localPosition;
		// Example: a clip area at y 0 with height 400, and cells 100 tall plus a 10 margin, give
		// fMinY 0, fMaxY 400 and a row step of 110; cells are compared by absolute y.
		float fCellHeight = m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;
		float fMinY = kClippingPos.y;
		float fMaxY = kClippingPos.y + m_kDragglePanel.clipSize.y;

		int iInvalidCellIndex = 0;
		int iValidListIndex = 0;

		for ( int i = 0; i < m_kMailList.Count; ++i)
		{
			Vector3 kPos = m_kMailList[i].transform.localPosition;
			TweenPosition kTweenPos = m_kMailList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kAniControl = m_kMailList[i].GetComponent<AfTweenPosAniControl>();

			if ( kTweenPos == null || kAniControl == null)
			{
				continue;
			}

			// Every cell's finish callback is cleared first, so only the one chosen below fires
			// FinishedHideAni.
			kTweenPos.eventReceiver = null;
			kTweenPos.callWhenFinished = string.Empty;

			// Cells above the clip area are skipped.
			if (  Mathf.Abs(kPos.y) +  fCellHeight < fMinY )
			{
				continue;
			}

			if ( Mathf.Abs(kPos.y) > fMaxY)
			{
				// 유효하지 않다, 숨기지 않을 경우 연산 한다;
				if ( iInvalidCellIndex == 0 )
				{
					iInvalidCellIndex = i;
				}

				kAniControl._ListIndex = 0;
			}
			else
			{
				// 유효하다, FinishedHideAni 이벤트를 제거한다;
				kAniControl._ListIndex = iValidListIndex;
				kTweenPos.eventReceiver = null;
				kTweenPos.callWhenFinished = string.Empty;

				iValidListIndex ++;
			}
		}

		// If no cell lies past the clip area, the index stays 0 and the first tracked cell carries
		// the callback.
		TweenPosition kTween = m_kMailList[iInvalidCellIndex].GetComponent<TweenPosition>();
		kTween.eventReceiver = this.gameObject;
		kTween.callWhenFinished = "FinishedHideAni";
	}

	private void FinishedHideAni()
	{		
		m_bPlayAni = false;
		MonoSingletonPersistent< AfGlobalData >.Instance.SetActiveLobbyBtn ( true );
		
		// Hide Ani 가 완료되었을 때만 Delegate를 호출한다;
		if (m_bShowAni == false )
		{
			if ( HideAniTarget != null && !string.IsNullOrEmpty ( HideAniFunctionName ) )
			{
				HideAniTarget.SendMessage( HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private void OnBackBtn()
	{
		// An inactive back button also ignores the Android back key; the back sound plays only
		// when the press passes both checks.
		if ( ABtn_Back.activeSelf == false )
		{
			return;
		}

		// 연출 중에는(트윈 돌고있는 도중) 입력을 받지 않겠다;
		if ( m_bPlayAni == true )
		{
			return;
		}
	
		if ( BackBtnTarget != null && !string.IsNullOrEmpty ( BackBtnFunctionName ) )
		{
			BackBtnTarget.SendMessage( BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound ( SoundIndex.FX_BackClick, false, 0f, 0f);
	}

	private void OnGetAllBtn()
	{
		// 연출 중에는(트윈 돌고있는 도중) 입력을 받지 않겠다;
		if ( m_bPlayAni == true )
		{
			return;
		}

		if ( GetAllBtnTarget != null && !string.IsNullOrEmpty ( GetAllBtnFunctionName ) )
		{
			GetAllBtnTarget.SendMessage( GetAllBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnGetBtn(int a_iIndex)
	{
		// 연출 중에는(트윈 돌고있는 도중) 입력을 받지 않겠다;
		if ( m_bPlayAni == true )
		{
			return;
		}

		if ( GetBtnTarget != null && !string.IsNullOrEmpty ( GetBtnFunctionName ) )
		{
			// Unlike the other handlers, this passes the mail index rather than the dialog and
			// uses SendMessage's default option, which requires a receiver.
			GetBtnTarget.SendMessage( GetBtnFunctionName, a_iIndex );
		}
	}

}
