/*
 * Runs the pre-battle equipment dialog. It slides two tween groups in and out, fills labels and
 * five draggable equipment pages, and pages a draggable panel either by drag or by left/right
 * buttons animated in Update. Button presses are forwarded by SendMessage to target objects and
 * method names registered beforehand. m_bPlayAni blocks every button while a show or hide tween
 * runs. A page snap requested through m_bSetEquipPage is carried by ShowAni and OnFinishedHideAni
 * into m_bSetEquipPage2, which Update then carries out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data for one equipment page, passed field by field to AfBattleEquipPageControl in
/// SetEquipPageInfo. Grades and elements are ints defaulting to 0; icon names, plus counts and
/// levels are strings defaulting to empty. Head, body and pants have no element value.
/// </summary>
public class AfBattleEquipPageInfo
{
	public int iPetGrade_1 = 0;
	public int iPetElement_1 = 0;
	public string kPetIconName_1 = string.Empty;
	public string kPetIconBgName_1 = string.Empty;
	public string kPetPlusCount_1 = string.Empty;
	public string kPetLv_1 = string.Empty;
	
	public int iPetGrade_2 = 0;
	public int iPetElement_2 = 0;
	public string kPetIconName_2 = string.Empty;
	public string kPetIconBgName_2 = string.Empty;
	public string kPetPlusCount_2 = string.Empty;
	public string kPetLv_2 = string.Empty;
	
	public int iWeaponGrade = 0;
	public int iWeaponElement = 0;
	public string kWeaponIconName = string.Empty;
	public string kWeaponIconBgName = string.Empty;
    public string kWeaponPlusCount = string.Empty;
    public string kWeaponLv = string.Empty;
	
	public int iHeadGrade = 0;
	public string kHeadIconName = string.Empty;
	public string kHeadIconBgName = string.Empty;
	public string kHeadPlusCount = string.Empty;
	public string kHeadLv = string.Empty;
	
	public int iBodyGrade = 0;
	public string kBodyIconName = string.Empty;
	public string kBodyIconBgName = string.Empty;
	public string kBodyPlusCount = string.Empty;
    public string kBodyLv = string.Empty;
	
	public int iPantsGrade = 0;
	public string kPantsIconName = string.Empty;
	public string kPantsIconBgName = string.Empty;
	public string kPantsPlusCount = string.Empty;
    public string kPantsLv = string.Empty;
	
	public int iHelperPetGrade = 0;
	public int iHelperPetElement = 0;
	public string kHelperPetIconName = string.Empty;
	public string kHelperPetIconBgName = string.Empty;
	public string kHelperPetPlusCount = string.Empty;
    public string kHelperPetLv = string.Empty;
}

public class AfDialogBattleEquip : AfDialog
{
    public delegate void BtnFunc();
	
	public GameObject AniGroup1;				// tween anim
	public GameObject ABtn_Back;				// static
	public GameObject AImgLabel_Title;			// static
	
	public GameObject AniGroup2;				// tween anim
	public GameObject AImg_BG1;					// static
	public GameObject AImg_BG2;					// static
	public GameObject AImg_BG3;					// static
	public GameObject AImgLabel_Cost;			// static
	public GameObject ABtn_Left;				// static
	public GameObject ABtn_Right;				// static
	public GameObject ABtnLabel_BattleStart;	// static
	public GameObject ABtnLabel_SkillInfo;		// static
	public GameObject Label_Desc;				// static
	public GameObject Label_Valus0;				// static
	public GameObject Label_Valus1;				// static
	public GameObject Label_Valus2;				// static
	public GameObject Label_Valus3;				// static
	public GameObject Label_ValusName0;			// static
	public GameObject Label_ValusName1;			// static
	public GameObject Label_ValusName2;			// static
	public GameObject Label_ValusName3;			// static
	public GameObject PageIcon_0;				// static
	public GameObject PageIcon_1;				// static
	public GameObject PageIcon_2;				// static
	public GameObject PageIcon_3;				// static
	public GameObject PageIcon_4;				// static
	public UISlicedSprite PageIconActive_0;		// static
	public UISlicedSprite PageIconActive_1;		// static
	public UISlicedSprite PageIconActive_2;		// static
	public UISlicedSprite PageIconActive_3;		// static
	public UISlicedSprite PageIconActive_4;		// static
	public GameObject m_kUIDraggablePanel;		// static
	public GameObject DragItem_0;				// static
	public GameObject DragItem_1;				// static
	public GameObject DragItem_2;				// static
	public GameObject DragItem_3;				// static
	public GameObject DragItem_4;				// static
	public GameObject AImgLabel_Desc;			// static

    /// <summary>
    /// Except for the skill-info delegate, each callback is a target object plus a method name
    /// invoked by SendMessage; a call is sent only when the target is non-null and the name is
    /// non-empty.
    /// </summary>
    private BtnFunc m_kSkillInfoDelegate = null;
	private string ShowAniFunctionName = string.Empty;
	private string HideAniFunctionName = string.Empty;
	private string BackBtnFunctionName = string.Empty;
	private string BattleStartBtnFunctionName = string.Empty;
	private string PageDragFinishedFunctionName = string.Empty;
	private string EquipIconFunctionName = string.Empty;
	
	private GameObject ShowAniTarget = null;
	private GameObject HideAniTarget = null;
	private GameObject BackBtnTarget = null;
	private GameObject BattleStartBtnTarget = null;
	private GameObject PageDragFinishedTarget = null;
	private GameObject EquipIconTarget = null;
	
	/// <summary>
	/// m_bShowAni records which direction the last tween went, so OnFinishedHideAni can choose the
	/// show or the hide callback. m_bPlayAni stays true from ShowAni or HideAni until
	/// OnFinishedHideAni, and every button handler returns early while it is set.
	/// </summary>
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	/// <summary>
	/// Page index the Update snap moves the panel to; it is only written by SetEquipPage.
	/// </summary>
	private int m_iEquipPage = 0;
	private List<GameObject> m_kValusNameList = new List<GameObject>();
	private List<GameObject> m_kValusList = new List<GameObject>();
	private List<UISlicedSprite> m_kPageIconList = new List<UISlicedSprite>();
	private List<GameObject> m_kDragItemList = new List<GameObject>();
    /// <summary>
    /// Set by the caller before ShowAni to ask for a page snap; OnFinishedHideAni moves it into
    /// m_bSetEquipPage2 after a show tween, and Update clears that once the panel sits on
    /// m_iEquipPage.
    /// </summary>
    public bool m_bSetEquipPage = false;
    private bool m_bSetEquipPage2 = false;
    
	/// <summary>
	/// m_bPageBtnAni is true while a left/right button slide runs, and m_fMoveTo holds the panel
	/// local x that slide ends on.
	/// </summary>
	private bool m_bPageBtnAni = false;
	private float m_fMoveTo = 0f;
	
	/// <summary>
	/// Runs once thanks to the setup flag. The lists are filled in index order, so index i in
	/// SetValus, SetEquipPage and SetEquipPageInfo maps to the field ending in i. The methods that
	/// use these lists do nothing useful before this runs.
	/// </summary>
	public void SetUp()
	{
		if( m_bSetUp )
			return;
		
		m_kPageIconList.Add( PageIconActive_0 );
		m_kPageIconList.Add( PageIconActive_1 );
		m_kPageIconList.Add( PageIconActive_2 );
		m_kPageIconList.Add( PageIconActive_3 );
		m_kPageIconList.Add( PageIconActive_4 );
		
		m_kValusNameList.Add( Label_ValusName0 );
		m_kValusNameList.Add( Label_ValusName1 );
		m_kValusNameList.Add( Label_ValusName2 );
		m_kValusNameList.Add( Label_ValusName3 );
		
		m_kValusList.Add( Label_Valus0 );
		m_kValusList.Add( Label_Valus1 );
		m_kValusList.Add( Label_Valus2 );
		m_kValusList.Add( Label_Valus3 );
		
		m_kDragItemList.Add( DragItem_0 );
		m_kDragItemList.Add( DragItem_1 );
		m_kDragItemList.Add( DragItem_2 );
		m_kDragItemList.Add( DragItem_3 );
		m_kDragItemList.Add( DragItem_4 );
		
		UICenterOnChild kCenterOnChild = m_kUIDraggablePanel.GetComponentInChildren<UICenterOnChild>();
		if( kCenterOnChild != null )
		{
			// A drag that settles on a child page reports the page through OnDragFinished.
			kCenterOnChild.onFinished = OnDragFinished;
		}
		
		this.SetLabel();
		
		this.m_bSetUp = true;
	}
	
	/// <summary>
	/// Fills four fixed labels from the global word and string tables by fixed IDs; it is only
	/// called from SetUp, so the texts are set once.
	/// </summary>
	void SetLabel()
	{
		string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 124 );
		this.SetObjLabel( ABtnLabel_BattleStart, kString );
	
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 233 );
		this.SetObjLabel( ABtnLabel_SkillInfo, kString );
	
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10248 );
		this.SetObjLabel( Label_Desc, kString );
		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10287 );
		this.SetObjLabel( AImgLabel_Desc, kString );
		
	}
	
	// 페이지 이동 처리
	void Update()
	{
		// Page snap: the panel moves left by page times cell width plus the grid offset, while the
		// clip centre moves right by the same amount. This keeps the visible window in place on
		// screen. Clip y goes back to 48 from the 10000 that ShowAni set.
		if( m_bSetEquipPage2 )
		{
			if( m_kUIDraggablePanel != null )
			{
				UIPanel kPanel = m_kUIDraggablePanel.GetComponentInChildren<UIPanel>();
				UIGrid kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
			
				if( kGrid != null && kPanel != null )
				{
					Vector3 kPos = m_kUIDraggablePanel.transform.localPosition;
					
					// Page snap runs once the show animation has finished; it repeats each frame
					// until the panel sits at minus page times cell width plus the grid offset.
					if( kPos.x != ( m_iEquipPage * kGrid.cellWidth + kGrid.transform.localPosition.x ) * -1.0f )
					{
						// Example with page 2, cellWidth 200 and grid x 10: kPos.x becomes 410,
						// the clip centre x is 410 and the panel local x is -410. On the next
						// frame -(2*200+10) equals -410, so the else branch runs and clears the
						// flag.
						kPos.x = m_iEquipPage * kGrid.cellWidth;
						kPos.x += kGrid.transform.localPosition.x;
	
						kPanel.clipRange = new Vector4(kPos.x, 48.0f, 510.0f, 350.0f);
		
						kPos.x *= -1.0f;
						kPanel.transform.localPosition = kPos;
					}
					else
					{
						kPanel.clipRange = new Vector4(kPos.x * -1.0f, 48.0f, 510.0f, 350.0f);
						m_bSetEquipPage2 = false;
					}
				}
			}
		}
		
		// Button-driven slide. Both SmoothDamp calls use a smooth time of 1 second, and fV is a
		// fresh local reset to 1250 on every frame, so no velocity is carried between frames.
		if( m_bPageBtnAni )
		{
			if( m_kUIDraggablePanel == null )
				return;
				
			UIGrid kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
			UIPanel kPanel = m_kUIDraggablePanel.GetComponentInChildren<UIPanel>();
			if( kGrid == null || kPanel == null )
				return;
				
			Vector3 kPos = m_kUIDraggablePanel.transform.localPosition;
			
			float fX = 0f;
			float fV = 1250f;
			
			// Moving to a higher x, for example from -410 to -210, damps the raw values.
			// Otherwise, for example from -210 to -410, the absolute values 210 to 410 are damped
			// upward and the result is negated. This works while both positions are zero or
			// negative.
			if( kPos.x < m_fMoveTo )
			{
				fX = Mathf.SmoothDamp( kPos.x, m_fMoveTo, ref fV, 1.0f );
				kPos.x = fX;
			}
			else
			{
				float x1 = Mathf.Abs( kPos.x );
				float x2 = Mathf.Abs( m_fMoveTo );
				fX = Mathf.SmoothDamp( x1, x2, ref fV, 1.0f );
				kPos.x = fX * -1.0f;
			}

			// Clip centre x is the negated panel x, so the visible window stays fixed while the
			// content slides.
			kPanel.clipRange = new Vector4(kPos.x * -1.0f, 48.0f, 510.0f, 350.0f);
			kPanel.transform.localPosition = kPos;
			
			// The slide ends only on exact equality with m_fMoveTo. Dragging, which was turned off
			// by OnLeftBtn or OnRightBtn, is enabled again here.
			if( kPos.x == m_fMoveTo )
			{
				m_bPageBtnAni = false;
				
				m_kUIDraggablePanel.GetComponent<UIDraggablePanel>().enabled = true;
				
				if( PageDragFinishedTarget != null && !string.IsNullOrEmpty( PageDragFinishedFunctionName ) )
				{
					// Only the local copy is negated, after it has been applied. The page is (-x -
					// gridX) / cellWidth, truncated: with x = -410, grid x 10 and cellWidth 200,
					// this gives 400 / 200 = 2.
					kPos.x *= -1.0f;
					kPos.x -= kGrid.transform.localPosition.x;
					int iPage = (int)(kPos.x / kGrid.cellWidth);
					PageDragFinishedTarget.SendMessage( PageDragFinishedFunctionName , iPage );
				}
			}
		}
	}
	
	public void ShowAniDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		ShowAniTarget = a_kTarget;
		ShowAniFunctionName = a_kFunctionName;
	}
	
	public void HideAniDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}
	
	public void BackBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		// Also routes the global Android back-button delegate to OnBackBtn, so the hardware back
		// key passes the same active and animation checks as the on-screen button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}
	
	public void SkillInfoDelegates(BtnFunc a_kDelegate)
	{
		m_kSkillInfoDelegate = a_kDelegate;
	}
	
	public void PageDragFinishedDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		PageDragFinishedTarget = a_kTarget;
		PageDragFinishedFunctionName = a_kFunctionName;
	}
	
	public void BattleStartBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		BattleStartBtnTarget = a_kTarget;
		BattleStartBtnFunctionName = a_kFunctionName;
	}
	
	public void EquipIconBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		EquipIconTarget = a_kTarget;
		EquipIconFunctionName = a_kFunctionName;
	}
	
	public void SetTitle( string a_kName )
	{
		if( AImgLabel_Title == null )
			return;
		
		// Returns quietly when either the title object or its UILabel is missing.
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>() as UILabel;
		if( kLabel == null )
			return;
		
		kLabel.text = a_kName;
	}
	
	/// <summary>
	/// Hides all four name and value rows; SetValus shows them again one index at a time.
	/// </summary>
	public void ResetValus()
	{
		for( int i = 0; i < m_kValusNameList.Count; ++ i )
		{
			m_kValusNameList[i].SetActive( false );
		}
		
		for( int i = 0; i < m_kValusList.Count; ++ i )
		{
			m_kValusList[i].SetActive( false );
		}
	}
	
	public void SetValus( int a_iIndex , string a_kValusName , string a_kValus )
	{
		// Indices at or above the list size, which is 4 after SetUp, are ignored. A valid call
		// always activates both the name and the value object, even if one has no UILabel.
		if( m_kValusList.Count <= a_iIndex || m_kValusNameList.Count <= a_iIndex )
			return;
		
		m_kValusNameList[a_iIndex].SetActive( true );
		UILabel kValusNameLabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>() as UILabel;
		if( kValusNameLabel != null )
		{
			kValusNameLabel.text = a_kValusName;
		}
		
		m_kValusList[a_iIndex].SetActive( true );
		UILabel kValusLabel = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>() as UILabel;
		if( kValusLabel != null )
		{
			kValusLabel.text = a_kValus;
		}
	}
	
	/// <summary>
	/// Only stores the page and shows the highlight icon that matches it; the panel itself moves
	/// later through the Update snap. A page outside 0 to 4 leaves every highlight hidden.
	/// </summary>
	public void SetEquipPage( int a_iEquipPage )
	{
		m_iEquipPage = a_iEquipPage;
		for( int i = 0; i < m_kPageIconList.Count; ++ i )
		{
			bool bActive = ( i == a_iEquipPage ) ? true : false;
			m_kPageIconList[i].gameObject.SetActive( bActive );
		}
	}
	
	public void SetCost( int a_iCurr , int a_iMax )
	{
		if( AImgLabel_Cost == null )
			return;
		
		// The prefix text has its "1%" placeholder turned into the [f6f60f] colour tag. The cost
		// text then gets the current value for "1%" and the maximum for "2%", and is appended to
		// the prefix.
		string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 232 );
		kMessage = kMessage.Replace( "1%", "[f6f60f]" );

		string kCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 230 );
		if( a_iCurr <= a_iMax )
		{
			kCost = kCost.Replace("1%", a_iCurr.ToString() );
			kCost = kCost.Replace("2%", a_iMax.ToString() );
		}
		else
		{
			// When the current value exceeds the maximum, only the current number is wrapped in
			// red. With current 12 and max 10, "[ff0000]12[f6f60f]" goes in place of "1%", and the
			// colour returns to the prefix's tag for the rest.
			string kTemp = string.Format( "[ff0000]{0}[f6f60f]" , a_iCurr.ToString() );
			kCost = kCost.Replace("1%", kTemp );
			kCost = kCost.Replace("2%", a_iMax.ToString() );
		}

		kMessage += kCost;
		AImgLabel_Cost.GetComponentInChildren<UILabel>().text = kMessage;
	}

	public void SetEquipPageInfo( int a_iIndex , AfBattleEquipPageInfo a_kInfo )
	{
		// Index selects one of the five drag items; the call is skipped when the index is too high
		// or the item has no AfBattleEquipPageControl.
		if( m_kDragItemList.Count <= a_iIndex )
			return;
		
		AfBattleEquipPageControl kEquipPageControl = m_kDragItemList[a_iIndex].GetComponentInChildren<AfBattleEquipPageControl>();
		if( kEquipPageControl == null )
			return;
		
		// 팻 1
		kEquipPageControl.SetPetIcon_1( a_kInfo.kPetIconName_1, a_kInfo.kPetIconBgName_1, a_kInfo.iPetGrade_1 , a_kInfo.iPetElement_1 , a_kInfo.kPetLv_1, a_kInfo.kPetPlusCount_1);

		// 팻 2
		kEquipPageControl.SetPetIcon_2( a_kInfo.kPetIconName_2, a_kInfo.kPetIconBgName_2, a_kInfo.iPetGrade_2 , a_kInfo.iPetElement_2 , a_kInfo.kPetLv_2, a_kInfo.kPetPlusCount_2);

		// 무기
		kEquipPageControl.SetWeaponIcon( a_kInfo.kWeaponIconName , a_kInfo.kWeaponIconBgName , a_kInfo.iWeaponGrade , a_kInfo.iWeaponElement, a_kInfo.kWeaponLv, a_kInfo.kWeaponPlusCount);
		
		// 머리
		kEquipPageControl.SetHeadIcon( a_kInfo.kHeadIconName , a_kInfo.kHeadIconBgName , a_kInfo.iHeadGrade, a_kInfo.kHeadLv, a_kInfo.kHeadPlusCount );

		// 몸
		kEquipPageControl.SetBodyIcon( a_kInfo.kBodyIconName , a_kInfo.kBodyIconBgName , a_kInfo.iBodyGrade, a_kInfo.kBodyLv, a_kInfo.kBodyPlusCount );

		// 다리
		kEquipPageControl.SetPantsIcon( a_kInfo.kPantsIconName , a_kInfo.kPantsIconBgName , a_kInfo.iPantsGrade, a_kInfo.kPantsLv, a_kInfo.kPantsPlusCount );
		
		// 조력 팻
		kEquipPageControl.SetHelperPetIcon( a_kInfo.kHelperPetIconName, a_kInfo.kHelperPetIconBgName, a_kInfo.iHelperPetGrade , a_kInfo.iHelperPetElement, a_kInfo.kHelperPetLv, a_kInfo.kHelperPetPlusCount);
	}
	
	public void SetActiveDesc( bool a_bActive )
	{
		Label_Desc.SetActive( a_bActive );
	}
	
	// 각종 등장 Hide Show 처리
	public void ShowAni()
	{
		// Both tween groups must be assigned; otherwise no flag changes and no tween plays.
		if( AniGroup1 == null || AniGroup2 == null )
			return;

		m_bShowAni = true;
		m_bPlayAni = true;
		
		// A clip centre y of 10000 moves the visible window off the page content, so the pages
		// stay hidden during the slide until the Update snap sets y back to 48.
		if( m_bSetEquipPage )
		{
			UIPanel kPanel = m_kUIDraggablePanel.GetComponentInChildren<UIPanel>();
			kPanel.clipRange = new Vector4(0.0f, 10000.0f, 510.0f, 350.0f);
		}
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		
		// Lobby buttons are turned off for both show and hide; only OnFinishedHideAni turns them
		// back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	public void HideAni()
	{
		if( AniGroup1 == null || AniGroup2 == null )
			return;

		// m_bShowAni set to false makes OnFinishedHideAni fire the hide callback instead of the
		// show callback.
		m_bShowAni = false;
		m_bPlayAni = true;
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	public void ResetAni()
	{
		// The two groups are reset differently: group 1 through ResetPlayControlAni, group 2 by
		// resetting its TweenPosition directly when one exists.
		ResetPlayControlAni( AniGroup1 );
		
		TweenPosition kTween = AniGroup2.GetComponent<TweenPosition>();
		if( kTween != null )
			kTween.Reset();
	}
	
	public void SetDraggablePanelEquipPage()
	{
		
	}
	
	public void OnDragFinished()
	{
		if( m_kUIDraggablePanel == null )
			return;
		
		UIGrid kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
		if( kGrid == null )
			return;
		
		// Page from the settled position is -(x + gridX) / cellWidth, truncated toward zero. With
		// x = -405, grid x 10 and cellWidth 200, 395 / 200 gives page 1. The page is sent without
		// SendMessageOptions, so Unity requires a receiver.
		Vector3 kPos = m_kUIDraggablePanel.transform.localPosition;
		kPos.x += kGrid.transform.localPosition.x;
		kPos.x *= -1.0f;
		int iPage = (int)(kPos.x / kGrid.cellWidth);
		
		if( PageDragFinishedTarget != null && !string.IsNullOrEmpty( PageDragFinishedFunctionName ) )
		{
			PageDragFinishedTarget.SendMessage( PageDragFinishedFunctionName , iPage );
		}
	}

	/// <summary>
	/// Clears the animation lock and restores lobby buttons before any callback, so the callback
	/// can already use the buttons. m_bShowAni then picks the show or the hide callback, and only a
	/// finished show hands a pending page snap to Update.
	/// </summary>
	void OnFinishedHideAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		m_bPlayAni = false;
		if( m_bShowAni )
		{
			if( ShowAniTarget != null && !string.IsNullOrEmpty(ShowAniFunctionName) )
			{
				ShowAniTarget.SendMessage( ShowAniFunctionName , this , SendMessageOptions.DontRequireReceiver );
			}
			
			if( m_bSetEquipPage )
			{
				m_bSetEquipPage = false;
				m_bSetEquipPage2 = true;
			}
		}
		else
		{
			if( HideAniTarget != null && !string.IsNullOrEmpty(HideAniFunctionName) )
			{
				HideAniTarget.SendMessage( HideAniFunctionName , this , SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	void OnBackBtn()
	{
		// A hidden back button also blocks the Android back key, which is routed here by
		// BackBtnDelegates.
		if( !ABtn_Back.activeSelf )
			return;
		
		if( m_bPlayAni )
			return;

		if( BackBtnTarget != null && !string.IsNullOrEmpty(BackBtnFunctionName) )
		{
			BackBtnTarget.SendMessage( BackBtnFunctionName , this , SendMessageOptions.DontRequireReceiver );
		}
		
		// The sound plays only when neither check above returned early, whether or not a target is
		// registered.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick );
	}
	
	void OnSkillInfo()
	{
		if( m_bPlayAni )
			return;
		
		// Unlike the other handlers, the click sound plays before the callback runs.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
		
		if( this.m_kSkillInfoDelegate != null )
			this.m_kSkillInfoDelegate();
	}
	
	void OnBattleStartBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( BattleStartBtnTarget != null && !string.IsNullOrEmpty(BattleStartBtnFunctionName) )
		{
			BattleStartBtnTarget.SendMessage( BattleStartBtnFunctionName , this , SendMessageOptions.DontRequireReceiver );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnLeftBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( m_kUIDraggablePanel == null )
			return;
		
		UIGrid kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
		if( kGrid == null )
			return;
		
		// Current page uses the same formula as OnDragFinished. Target x is -(page-1)*cellWidth -
		// gridX; from page 2 with cellWidth 200 and grid x 10, that is -210. Left stops at page 0,
		// and a second press is ignored while a slide is running.
		Vector3 kPos = m_kUIDraggablePanel.transform.localPosition;
		kPos.x += kGrid.transform.localPosition.x;
		kPos.x *= -1.0f;
		int iPage = (int)(kPos.x / kGrid.cellWidth);	// 현재 페이지
		
		if( iPage == 0 || this.m_bPageBtnAni )
			return;
		
		m_bPageBtnAni = true;
		
		m_fMoveTo = ((iPage-1) * kGrid.cellWidth * -1.0f) - kGrid.transform.localPosition.x;
		
		// Dragging is switched off so a user drag cannot fight the slide; Update enables it again
		// when the slide reaches m_fMoveTo.
		m_kUIDraggablePanel.GetComponent<UIDraggablePanel>().enabled = false;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnRightBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( m_kUIDraggablePanel == null )
			return;
		
		UIGrid kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
		if( kGrid == null )
			return;
		
		Vector3 kPos = m_kUIDraggablePanel.transform.localPosition;
		kPos.x += kGrid.transform.localPosition.x;
		kPos.x *= -1.0f;
		int iPage = (int) (kPos.x / kGrid.cellWidth);	// 현재 페이지
		
		// The upper bound 4 matches the five drag items and page icons; the target is
		// -(page+1)*cellWidth - gridX.
		if( iPage == 4 || this.m_bPageBtnAni )
			return;
		
		m_bPageBtnAni = true;
		
		m_fMoveTo = ((iPage+1) * kGrid.cellWidth * -1.0f) - kGrid.transform.localPosition.x;
		
		m_kUIDraggablePanel.GetComponent<UIDraggablePanel>().enabled = false;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}

	/// <summary>
	/// The equipment icon handlers differ only in the slot index they send: weapon 0, head 1, body
	/// 2, pants 3, pet one 4, pet two 5, helper pet 6. Each sends without SendMessageOptions, so
	/// Unity requires a receiver on the target.
	/// </summary>
	void OnPageWeaponBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 0 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnPageHeadBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 1 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnPageBodyBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 2 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnPagePantsBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 3 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnPagePet_1Btn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 4 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnPagePet_2Btn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 5 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	void OnPageHelperPetBtn()
	{
		if( m_bPlayAni )
			return;
		
		if( EquipIconTarget != null && !string.IsNullOrEmpty( EquipIconFunctionName ) )
		{
			EquipIconTarget.SendMessage( EquipIconFunctionName , 6 );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
}
