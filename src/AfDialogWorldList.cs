/*
 * Runs the world-select dialog. It slides its panels in and out, keeps a description label sliding
 * in and out on a loop, and, while the world carousel is shown, moves a map marker between three
 * fixed positions according to the carousel's scroll offset. Callers register a target object and
 * a method name for the hide-finished, world-button and mission-button events, and these are
 * delivered with SendMessage. ShowAni hides the carousel, and FinishedAni shows it again and turns
 * on the per-frame map tracking, so Update does nothing until the show animation has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogWorldList : AfDialog
{
	public enum eWorldType
	{
		eNomal = 0,
		eEvwnt = 1,
		eTechnical = 2,
		eRaid = 3,
	}
	
	public GameObject AniGroup1;
	public GameObject AImgLabel_Title;
	public GameObject m_kUIDraggablePanel;
	
	public GameObject AniGroup2;
	public GameObject AImg_DescBG;
	public GameObject AImg_MapBG;
	public GameObject Img_Map;
	public GameObject Label_Desc;
	
	public GameObject Item_EventBtn;
	public GameObject Item_NomalBtn;
	public GameObject Item_RaidBtn;
	
	public GameObject ABtnLabel_Mission;
	
	/// <summary>
	/// Each event is stored as a target plus a method name; with a null target or an empty name,
	/// the event is not sent.
	/// </summary>
	private GameObject HideAniTarget;
	private string HideAniFunctionName = string.Empty;
	
	private GameObject WorldBtnTarget;
	private string WorldBtnFunctionName = string.Empty;
	
	private GameObject MissionBtnTarget;
	private string MissionBtnFunctionName = string.Empty;
	
	private bool m_bShowAni;
	private bool m_bCheckMap;
	
	/// <summary>
	/// Buttons are stored in normal, event, raid order; SetWorldName and SetActiveWorldNew use this
	/// list's positions directly.
	/// </summary>
	List<GameObject> m_kWorldBtnList = new List<GameObject>();
	
	/// <summary>
	/// Holds one marker position per carousel page; Update interpolates between consecutive entries
	/// and wraps from the last entry back to the first.
	/// </summary>
	List<Vector3> m_v3MapIconPosList = new List<Vector3>();
	
	protected override void Init()
	{
		m_ObjUIList.Add( AImg_DescBG );
		m_ObjUIList.Add( AImg_MapBG );
		m_ObjUIList.Add( AImgLabel_Title );
		m_ObjUIList.Add( Img_Map );
		m_ObjUIList.Add( Label_Desc );
		m_ObjUIList.Add( m_kUIDraggablePanel );
		
		m_kWorldBtnList.Add( Item_NomalBtn );
		m_kWorldBtnList.Add( Item_EventBtn );
		m_kWorldBtnList.Add( Item_RaidBtn );
		
		UICenterOnChild kDragPanel = m_kUIDraggablePanel.GetComponentInChildren<UICenterOnChild>();
		if( kDragPanel != null )
		{
			kDragPanel.onFinished = OnDragFinished;
		}

		m_v3MapIconPosList.Add( new Vector3( -215.0f, -120.0f, 0.0f ) ); // -215 -120
		m_v3MapIconPosList.Add( new Vector3( 145.0f, 290.0f, 0.0f ) ); // 145 290
		m_v3MapIconPosList.Add( new Vector3( 130.0f, -310.0f, 0.0f ) ); // 130 -310
		
		
		// Mission 다국어 적용
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 227 ); // Mission
		if( ABtnLabel_Mission != null )
		{
			ABtnLabel_Mission.GetComponentInChildren<UILabel>().text = kText;
		}
	}
	
	public void HideAniDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}
	
	public void WorldBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		WorldBtnTarget = a_kTarget;
		WorldBtnFunctionName = a_kFunctionName;
	}
	
	public void MissionBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		MissionBtnTarget = a_kTarget;
		MissionBtnFunctionName = a_kFunctionName;
	}
	
	public void SetTitleName( string a_kTitle )
	{
		if( AImgLabel_Title == null ) { return; }
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if( kLabel == null ) { return; }
		kLabel.text = a_kTitle;
	}
	
	public void SetWorldName( int a_iType, string a_kName )
	{
		// Indices at or past the list count are ignored.
		if( m_kWorldBtnList.Count <= a_iType ) { return; }
		
		AfWorldBtnControl kWorldBtnControl = m_kWorldBtnList[a_iType].GetComponentInChildren<AfWorldBtnControl>();
		if( kWorldBtnControl == null ) { return; }
		
		kWorldBtnControl.SetWorldName( a_kName );
	}
	
	public void SetActiveWorldNew( int a_iType, bool a_bActive )
	{
		if( m_kWorldBtnList.Count <= a_iType ) { return; }
		
		AfWorldBtnControl kWorldBtnControl = m_kWorldBtnList[a_iType].GetComponentInChildren<AfWorldBtnControl>();
		if( kWorldBtnControl == null ) { return; }
		
		kWorldBtnControl.SetActiveNew( a_bActive );
	}
	
	public void SetDesc( string a_kDesc )
	{
		if( Label_Desc == null ) { return; }
		UILabel kLabel = Label_Desc.GetComponentInChildren<UILabel>();
		if( kLabel == null ) { return; }
		kLabel.text = a_kDesc;
	}
	
	public void SetMoveMapPos( Vector3 a_kPos )
	{
		if( Img_Map == null ) { return; }
		TweenPosition kTween = Img_Map.GetComponentInChildren<TweenPosition>();
		if( kTween == null ) { return; }
		
		// The new tween starts where the previous one was headed, so successive calls chain; z is
		// forced to 1 whatever the argument holds.
		kTween.from = kTween.to;
		kTween.to = a_kPos;
		kTween.to.z = 1.0f;
		
		kTween.Reset();
		kTween.Play( true );
	}

	// 화면이 들어올 때
	public void ShowAni()
	{
		if( AniGroup1 == null || AniGroup2 == null ) { return; }
		PlayControlAni( AniGroup1, true );
		UITweener kGroup2Temp = AniGroup2.GetComponent<UITweener>();
		if( kGroup2Temp != null )
		{
			kGroup2Temp.Play( true );
		}
		// 설명 재생하면서 스타트 되게 위해 코루틴으로 돌림
		StartCoroutine(PlayDescAni(0.0f));
		
		
		// Map tracking stays off and the carousel stays hidden until FinishedAni runs after the
		// show animation.
		m_bCheckMap = false;
		
		m_bShowAni = true;
		m_kUIDraggablePanel.SetActive(false);
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	// 화면이 나갈 때
	public void HideAni()
	{
		if( AniGroup1 == null || AniGroup2 == null ) { return; }
		PlayControlAni( AniGroup1, false );
		UITweener kGroup2Temp = AniGroup2.GetComponent<UITweener>();
		if( kGroup2Temp != null )
		{
			kGroup2Temp.Play( false );
		}
		
		m_bCheckMap = false;
		
		m_bShowAni = false;
		m_kUIDraggablePanel.SetActive(false);
		
		// Lobby buttons stay disabled while hiding; FinishedAni turns them back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	// Drag 애니가 끝났을 시
	private void FinishedAni()
	{
		// This handles the end of the animation in either direction. The hide branch notifies the
		// registered target, passing this dialog, and does not complain if no receiver exists.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		if( !m_bShowAni )
		{
			if( HideAniTarget != null && !string.IsNullOrEmpty(HideAniFunctionName) )
			{
				HideAniTarget.SendMessage( HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver );
			}
		}
		else
		{
			m_kUIDraggablePanel.SetActive(true);
			m_bCheckMap = true;

			if( Img_Map != null )
			{
				UITexture kUserSpr = Img_Map.GetComponentInChildren<UITexture>();
				Vector3 v3Temp = kUserSpr.transform.localPosition;
				// The marker is placed at the same coordinates as m_v3MapIconPosList[1].
				v3Temp.x = 145.0f;
				v3Temp.y = 290.0f;
				kUserSpr.transform.localPosition = v3Temp;
			}
			
		}
		
	}
	
	// Desc 애니메이션 작동
	public IEnumerator PlayDescAni( float a_fWaitTime )
	{
		yield return new WaitForSeconds( a_fWaitTime );
		
		if( Label_Desc != null )
		{
			TweenPosition kTween = Label_Desc.GetComponentInChildren<TweenPosition>();
			if( kTween != null )
			{
				// With from.x at 640 the label slides from 0 to -640; otherwise it slides from 640
				// to 0. Consecutive runs therefore alternate between sliding out and sliding in.
				if( kTween.from.x == 640.0f )
				{
					kTween.from.x = 0.0f;
					kTween.to.x = -640.0f;
				}
				else
				{
					kTween.from.x = 640.0f;
					kTween.to.x = 0.0f;
				}
				
				kTween.Reset();
				kTween.Play( true );
			}
		
		}

	}
	
	// 설명 애니가 끝났을 시
	private void FinishedDescAni()
	{
		// Restarting with a 2-second wait makes the description cycle repeat, with a pause before
		// each slide.
		StartCoroutine(PlayDescAni(2.0f));
	}
	
	// 드래그가 멈췃을 시
	private void OnDragFinished()
	{
	}
	
   void Update()
   {
   	// Maps the carousel's horizontal scroll offset to a page index and a fraction within that
   	// page. It then places the map marker that fraction of the way from the page's position toward
   	// the next one.
   	if( !m_bCheckMap ) { return; }

       UIDraggablePanel kDragScrollView = m_kUIDraggablePanel.GetComponentInChildren<UIDraggablePanel>();
       if( kDragScrollView == null ) { return; }
       UIGrid kGrid = kDragScrollView.gameObject.GetComponentInChildren<UIGrid>();
       if( kGrid == null ) { return; }
       
       int iCountChild = kGrid.gameObject.GetComponentsInChildren<AfUIDragPanelContents>().Length;
       float fWidthMoveCount = kGrid.cellWidth;
       float fWidthTotal = fWidthMoveCount * ( iCountChild );
       
       Vector3 v3UserPos = kDragScrollView.gameObject.transform.localPosition;
       
       string kCheckWidth = v3UserPos.x.ToString(); // 숫자가 3.308714E-05 같이 되어 있을 때 0으로 초기화 시키기 위해서
       if( kCheckWidth.Contains("e") || kCheckWidth.Contains("E") ) { v3UserPos.x = 0.0f; }
       
       // An offset that is an exact multiple of the cell width means the carousel rests on a page,
       // so the marker is left where it is.
       if( v3UserPos.x % fWidthMoveCount == 0.0f ) { return; } // 멈춰 있을 경우
       
       int iMoveArrayVal = 0;
       float fSubtractWidth = 0.0f;
       // iPrePosVal counts whole laps of the total width, so that offsets beyond one lap are
       // folded back into a single lap.
       int iPrePosVal = (int)(v3UserPos.x / fWidthTotal);
       if( 0.0f < v3UserPos.x ) // +방향
       {
           float fMoveValue = 0.0f; // 움직인값
           // A rightward offset is measured back from the lap end. With 3 cells of 400 (total
           // 1200) and x = 300, fMoveValue is 900, which gives index 2 and fraction 0.25.
           if( iPrePosVal == 0 )
           {
               fMoveValue = fWidthTotal-(v3UserPos.x);
           }
           else
           {
               fMoveValue = (v3UserPos.x) - (iPrePosVal * fWidthTotal);
               if( fMoveValue != 0.0f ) { fMoveValue = fWidthTotal - fMoveValue; }
           }
           if( fMoveValue != 0.0f )
           {
               iMoveArrayVal = (int)(fMoveValue / fWidthMoveCount); // 인덱스에 사용됨
               fSubtractWidth = (fMoveValue) % fWidthMoveCount / fWidthMoveCount; // 로딩 값에 사용됨
           }
       }
       else // -방향
       {
           float fMoveValue = 0.0f; // 움직인값
           // A leftward offset uses its own value. With x = -500 and 400-wide cells, this gives
           // index -1, flipped to 1, and fraction -0.25, which is made positive below.
           if( 0 > iPrePosVal )
           {
               fMoveValue = (v3UserPos.x) - (iPrePosVal * fWidthTotal);
           }
           else
           {
               fMoveValue = (v3UserPos.x);
           }
           
           if( fMoveValue != 0.0f )
           {
               iMoveArrayVal = (int)(fMoveValue / fWidthMoveCount); // 인덱스에 사용됨
               fSubtractWidth = (fMoveValue) % fWidthMoveCount / fWidthMoveCount; // 로딩 값에 사용됨
           }
           iMoveArrayVal *= -1;
       }
       fSubtractWidth = System.Math.Abs( fSubtractWidth );
       
       Vector3 v3Temp = Vector3.zero;
       // On an exact page the marker sits on that page's position; otherwise it is interpolated,
       // and page 2 interpolates toward entry 0 to wrap around.
       if( fSubtractWidth == 0.0f )
       {
           v3Temp = m_v3MapIconPosList[iMoveArrayVal];
       }
       else
       {
           switch( iMoveArrayVal )
           {
               case 0:
                   // For x = -500, page 1 with fraction 0.25 gives (145,290) + ((130,-310) -
                   // (145,290)) * 0.25 = (141.25, 140, 0).
                   v3Temp = ( m_v3MapIconPosList[iMoveArrayVal+1] - m_v3MapIconPosList[iMoveArrayVal] ) * fSubtractWidth;
                   v3Temp += m_v3MapIconPosList[iMoveArrayVal];
                   break;
               case 1:
                   v3Temp = ( m_v3MapIconPosList[iMoveArrayVal+1] - m_v3MapIconPosList[iMoveArrayVal] ) * fSubtractWidth;
                   v3Temp += m_v3MapIconPosList[iMoveArrayVal];
                   break;
               case 2:
                   v3Temp = ( m_v3MapIconPosList[0] - m_v3MapIconPosList[iMoveArrayVal] ) * fSubtractWidth;
                   v3Temp += m_v3MapIconPosList[iMoveArrayVal];
                   break;
           }
       }
       
       if( Img_Map != null )
       {
           UITexture kUserSpr = Img_Map.GetComponentInChildren<UITexture>();
           kUserSpr.transform.localPosition = v3Temp;
       }
   }
  
	
	// 일반 월드 버튼
	private void OnNomalWorldBtn()
	{
		if( WorldBtnTarget != null && !string.IsNullOrEmpty(WorldBtnFunctionName) )
		{
			// Each world button sends its own fixed number to the registered world handler. The
			// default SendMessage options log an error if no receiver exists.
			WorldBtnTarget.SendMessage( WorldBtnFunctionName, 100000 );
		}
	}
	
	// 관계 기간 이벤트 월드 버튼
	private void OnEventWorldBtn()
	{
		if( WorldBtnTarget != null && !string.IsNullOrEmpty(WorldBtnFunctionName) )
		{
			WorldBtnTarget.SendMessage( WorldBtnFunctionName, 200000 );
		}
	}
	
	// Technical 월드 버튼
	private void OnTechnicalWorldBtn()
	{
	}
	
	// Raid
	private void OnRaidBtn()
	{
		if( WorldBtnTarget != null && !string.IsNullOrEmpty(WorldBtnFunctionName) )
		{
			WorldBtnTarget.SendMessage( WorldBtnFunctionName, 4 );
		}
	}
	
	// Mission Btn
	private void OnMissionBtn()
	{
		// The mission button plays its click sound even when no handler is registered, and it
		// sends its message without an argument.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
		if( MissionBtnTarget != null && !string.IsNullOrEmpty(MissionBtnFunctionName) )
		{
			MissionBtnTarget.SendMessage( MissionBtnFunctionName );
		}
	}
}
