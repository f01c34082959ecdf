/*
 * Shows a scrollable collection of book icons with tab buttons. AfBookInfo holds one entry's
 * display data, and AfBookInfoList wraps a list with range-checked add, remove and get. The dialog
 * fills an AfBookInfoList, AllBookAdd adds one draggable-panel cell per entry, and the panel calls
 * OnSetValue with an index and a cell to draw that entry. Back, tab and icon clicks are forwarded
 * to delegates set by the caller and are ignored while a slide animation runs. FinishedAniGroup2
 * ends that state and calls the hide delegate after an outgoing animation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Display data for one entry. The type, attribute and grade fields start at -1, and
/// m_bQuestionMark marks an entry drawn as a placeholder.
/// </summary>
public class AfBookInfo {
    public bool		m_bQuestionMark = false;
	public bool		m_bNew			= false;

    public string   m_kIconName     = string.Empty;
    public string   m_kIconBgName   = string.Empty;

    public int m_iEquipType = -1;
    public int m_iAttribute = -1;
    public int m_iGrade = -1;
}

public class AfBookInfoList {
    List<AfBookInfo> m_kBookInfoList = new List<AfBookInfo>();

    public void AddBookInfo ( AfBookInfo a_kInfo ) {
        if ( a_kInfo == null ) return;
        m_kBookInfoList.Add ( a_kInfo );
    }

    public void RemoveBookInfo ( int a_iIndex ) {
        // A negative index or one at or past the count is ignored.
        if ( a_iIndex < 0 || m_kBookInfoList.Count <= a_iIndex ) return;
        m_kBookInfoList.RemoveAt ( a_iIndex );
    }

    public void RemoveAllBookInfo () {
        m_kBookInfoList.Clear ();
    }

    public AfBookInfo GetBookInfo ( int a_iIndex ) {
        AfBookInfo     kInfo    = null;

        // Returns null when the index is at or past the count.
        if(m_kBookInfoList.Count > a_iIndex)
            kInfo               = m_kBookInfoList[a_iIndex];

        return kInfo;
    }

    public int GetBookInfoCount () {
        return m_kBookInfoList.Count;
    }
}

public class AfDialogBookList : AfDialog {

    /// <summary>
    /// Chooses which tab labels SetTabBtnType shows: eItem names two tabs, ePet names only the
    /// first.
    /// </summary>
    public enum		eTabType {
        eItem,
        ePet,
    };

    public delegate void Func();
    public delegate void FuncIndex( int a_iIndex );

    public GameObject   AniGroup1;
    public GameObject   ABtn_Back;
    public GameObject   AImgLabel_Title;

    public GameObject  AniGroup2;

    public GameObject  ABtnLabel_Tab0;
    public GameObject  ABtnLabel_Tab1;

    public GameObject  AImg_BG;
    public GameObject   AImgLabel_Count;

    // 슬라이드
    public GameObject   DraggablePanel;
    public GameObject   ScrollBar;
    AfUIDraggablePanel  m_kDragglePanel;

    /// <summary>
    /// True after ShowAni and false after HideAni, so FinishedAniGroup2 can tell which direction
    /// just ended.
    /// </summary>
    bool	m_bStartAni     = false;
    /// <summary>
    /// True from the start of a slide until FinishedAniGroup2; the click handlers ignore input
    /// while it is set.
    /// </summary>
    bool	m_bPlayAni      = false;

	Func        m_kHideAni;
    Func        m_kBackBtn;
    FuncIndex   m_kTabBtn;
    FuncIndex   m_kIconBtn;
	
	AfBookInfoList          m_kBookInfoList = new AfBookInfoList();
	List<GameObject>	    m_kTabBtnList   = new List<GameObject>();

    // Use this for initialization
    protected override void Init () {

        m_ObjUIList.Add ( ABtn_Back );
        m_ObjUIList.Add ( AImgLabel_Title );

        m_kTabBtnList.Add ( ABtnLabel_Tab0 );
        m_kTabBtnList.Add ( ABtnLabel_Tab1 );

        for ( int i = 0 ; i < m_kTabBtnList.Count ; i++ )
             m_ObjUIList.Add ( m_kTabBtnList[i] );

        m_ObjUIList.Add ( AImg_BG );

        m_ObjUIList.Add ( DraggablePanel );
        m_ObjUIList.Add ( ScrollBar );

        if ( DraggablePanel != null ) {
            m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
            // Without a DraggablePanel, this callback is never hooked up, and AllBookAdd,
            // RefreshBookIcon and AllBookReflash return early.
            m_kDragglePanel.onSetValue = OnSetValue;
        }
    }


    public void TabBtnDelegates ( FuncIndex a_kDelegate ) {
        m_kTabBtn = a_kDelegate;
    }

    public void IconBtnDelegates ( FuncIndex a_kDelegate ) {
        m_kIconBtn = a_kDelegate;
    }

    public void BackBtnDelegates ( Func a_kDelegate ) {

        // Also points the global Android back handler at OnBackBtnClick, so the hardware back key
        // passes through the same active-button and animation checks.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtnClick;

        m_kBackBtn = a_kDelegate;
    }

    // 애니 끝 함수 등록
    public void FinishedHideAniDelegates ( Func a_kDelegate ) {
        m_kHideAni	= a_kDelegate;
    }

    /// <summary>
    /// 타이틀을 설정한다.
    /// </summary>
    public void SetTitle ( string a_kTitle ) {

        if ( AImgLabel_Title == null )    return;

        UILabel kLabel  = AImgLabel_Title.GetComponentInChildren<UILabel>();
        if ( kLabel == null ) return;

        kLabel.text     = a_kTitle;
    }

    // 탭 버튼을 설정하는 함수
    public void SetTabBtnType( eTabType eType, int a_iSeleteTab = 0 ) {

        if ( ABtnLabel_Tab0 == null || ABtnLabel_Tab1 == null ) return;

        // 탭 이름을 초기화 한다.
        for ( int i = 0 ; i < m_kTabBtnList.Count ; i++ ) {
            // Every tab is hidden first; SetTabBtnName shows again only the tabs that the type
            // names.
            m_kTabBtnList[i].SetActive( false );
        }

        string kMsg	= string.Empty;
        switch ( eType ) {

        case eTabType.eItem : {
            kMsg	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( (int)eWordClient.Client_Word_28 );
            SetTabBtnName ( 0, kMsg );

			kMsg	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( (int)eWordClient.Client_Word_83 );
			SetTabBtnName ( 1, kMsg );
        }
            break;

        case eTabType.ePet : {
            kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eWordClient.Client_Word_32);
            SetTabBtnName(0, kMsg);
		}
            break;
        }

		SetTabSelete ( a_iSeleteTab );

    }

    void SetTabSelete ( int a_iIndex ) {
       
        if ( m_kTabBtnList.Count == 0 ) return;
        // An index past the tab count falls back to tab 0.
        if ( m_kTabBtnList.Count <= a_iIndex ) a_iIndex = 0;

		// 배경이미지 depth 하나 내려주기 위한 체크용
		int kSpeDepth			= 1;

		// The selected tab gets depth 2 and the others get 1, 0, -1 and so on, in list order; with
		// two tabs and tab 1 selected, tab 0 gets depth 1 and tab 1 gets depth 2.
		for ( int i  = 0 ; i < m_kTabBtnList.Count ; i++ ) {

            UISlicedSprite	 Sprite     = m_kTabBtnList[i].GetComponentInChildren<UISlicedSprite>();
            if ( Sprite == null ) continue;

            if ( a_iIndex == i ) {
                Sprite.gameObject.transform.localPosition = new Vector3(0.0f, -1.0f, 0.0f);
                Sprite.gameObject.transform.localScale    = new Vector3(163.0f, 69.0f, 0.0f);
                Sprite.spriteName       = "storage_choice-_tap";
				Sprite.depth			= 2;
            }
            else {
                Sprite.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                Sprite.gameObject.transform.localScale    = new Vector3(163.0f, 65.0f, 0.0f);
                Sprite.spriteName       = "storage_tap";
				Sprite.depth			= kSpeDepth;
				kSpeDepth--;
            }
		}
    }

    /// <summary>
    /// 탭 버튼의 초기화
    /// </summary>
    /// <param name="a_iIndex"></param>
    /// <param name="a_kName"></param>
	public void SetTabBtnName ( int a_iIndex, string a_kName  ) {

        // An index at or past the tab count is ignored; otherwise the tab is re-shown before its
        // label is set.
        if ( m_kTabBtnList.Count <= a_iIndex )  return;
        m_kTabBtnList[a_iIndex].SetActive(true);

        UILabel kLabel  = m_kTabBtnList[a_iIndex].GetComponentInChildren<UILabel>();
        if ( kLabel == null ) return;

        kLabel.text = a_kName;

	}



    /// <summary>
    /// 카운트 라벨을 셋팅하는 함수
    /// </summary>
    public void SetHaveCount ( int iCurr, int iMax ) {

        if ( AImgLabel_Count == null )       return;

        // Produces word-table entry 94, a space, then "current / max"; for example, 3 and 20 give
        // entry 94 + " 3 / 20".
        string msg      = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eWordClient.Client_Word_94);
        msg            += " ";
        msg            += iCurr;
        msg            += " / ";
        msg            += iMax;

        AImgLabel_Count.GetComponentInChildren<UILabel>().text = msg;;
    }
	

	// 도감 아이콘 추가
	public void AddBookInfo(AfBookInfo _kInfo) {
		m_kBookInfoList.AddBookInfo ( _kInfo );
	}


	// 도감 아이콘 정보 리턴
	public AfBookInfo GetBookInfo(int _iIndex) {

        AfBookInfo a_kInfo = null;
        if ( m_kBookInfoList.GetBookInfoCount() > _iIndex ) {
			a_kInfo = m_kBookInfoList.GetBookInfo(_iIndex);
        }

		return a_kInfo;
	}

	// 도감 아이콘을 제거한다.
	public void RemoveAllBookInfo ( bool a_bDraggleRemove = true ) {

		// Passing false clears the data but keeps the panel's existing cells.
		m_kBookInfoList.RemoveAllBookInfo ();

        if ( m_kDragglePanel != null && a_bDraggleRemove ) {
            m_kDragglePanel.RemoveAll();
            m_kDragglePanel.Reposition();
        }

	}

	// 도감 아이콘 정보갱신
	public void RefreshBookIcon(int _iIndex) {
        if ( m_kDragglePanel == null )    return;
        m_kDragglePanel.RefreshCellValue ( _iIndex );
	}


    // 드래그 패널 추가
    public void AllBookAdd () {

        if ( m_kDragglePanel == null ) return;

		// One cell is added per stored entry; OnSetValue fills each cell later by its index.
		for ( int i = 0 ; i < m_kBookInfoList.GetBookInfoCount() ; i++ ) {
            m_kDragglePanel.AddCell();
        }

		// NGUI's drag scale limits dragging to the axes that are not zero, so more than 20 entries
		// allows vertical dragging and 20 or fewer allows none.
		if ( m_kBookInfoList.GetBookInfoCount() > 20 ) {
			DraggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f,1.0f,0.0f);
		}
		else {
			DraggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f,0.0f,0.0f);
		}
    }

    public void PanelReposition () {
        m_kDragglePanel.Reposition();
    }


    public void AllBookReflash () {

        if ( m_kDragglePanel == null )    return;

        m_kDragglePanel.RefreshCellValue ();
    }

    // 도감이 보여질때 보여줄 정보 셋팅
    void OnSetValue ( int index, GameObject cell ) {

        // An index with no stored entry leaves the cell unchanged.
        AfBookInfo  _kTempInfo  = m_kBookInfoList.GetBookInfo(index);
		if ( _kTempInfo == null ) return;

        cell.SetActive ( true );

		// Icon Setting
        AfUIBookIconControl		kBookIocn = cell.GetComponent<AfUIBookIconControl>();
        if ( kBookIocn == null ) return;

		// A placeholder entry gets a question-mark icon and no click delegate; other entries pass
		// their index, which OnIconClickIndex reports back.
		if ( _kTempInfo.m_bQuestionMark ) {
            kBookIocn.SetQuestionMarkIcon ();
            kBookIocn.SetBtnDelegate ( null );
        }
		else {
            kBookIocn.SetIcon ( index, _kTempInfo.m_kIconName, _kTempInfo.m_kIconBgName, _kTempInfo.m_iEquipType, _kTempInfo.m_iGrade, _kTempInfo.m_iAttribute, _kTempInfo.m_bNew );
            kBookIocn.SetBtnDelegate ( OnIconClickIndex );
        }

    }

    // 스크롤 업데이트
    public void UpdateScroll () {
        if ( ScrollBar == null ) return;

        ScrollBar.SetActive ( true );
        // The scroll bar is sized from the number of stored entries, not from the number of panel
        // cells.
        ScrollBar.GetComponent<AfScroll>().UpdateScroll ( m_kBookInfoList.GetBookInfoCount() );
    }

    public void ShowAni () {

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( true );
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( true );

        m_bPlayAni		= true;
        m_bStartAni     = true;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( false );
    }

    public void HideAni () {

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( false );
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( false );

        // Both show and hide set m_bPlayAni, so clicks are blocked in either direction until
        // FinishedAniGroup2 runs.
        m_bPlayAni      = true;
        m_bStartAni     = false;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( false );
    }


    void StartAniGroup1 ( bool a_bStart ) {
        if ( AniGroup1 == null ) return;
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( a_bStart );
    }

    void StartAniGroup2 ( bool a_bStart ) {
        if ( AniGroup2 == null )    return;

        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( a_bStart );
        // Unlike StartAniGroup1, this also records the direction, which FinishedAniGroup2 later
        // reads.
        m_bStartAni = a_bStart;

    }

    void	FinishedAniGroup2 () {

        // Re-enables the lobby buttons that ShowAni and HideAni switched off, and ends the click
        // lock.
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( true );

        m_bPlayAni  = false;

        if ( m_bStartAni == false && m_kHideAni != null )
			m_kHideAni();
    }

    void	OnBackBtnClick () {

        // The back press is ignored while the back button is inactive or a slide is running; the
        // sound plays after the caller's delegate.
        if ( ABtn_Back.activeSelf == false ) return;
        if ( m_bPlayAni == true )        return;

        if ( m_kBackBtn != null )
            m_kBackBtn ();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0.0f, 0.0f );
    }

    void  OnTabBtnClick ( int a_iIndex ) {

        // Tab clicks are dropped while a slide animation runs; otherwise the index goes to the
        // delegate from TabBtnDelegates.
        if ( m_bPlayAni == true )	     return;

        if ( m_kTabBtn != null )
			m_kTabBtn ( a_iIndex );

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
    }

    void  OnIconClickIndex ( int a_iIndex ) {

        // The index is the one given to SetIcon in OnSetValue, so the delegate from
        // IconBtnDelegates receives the entry's position in the list.
        if ( m_bPlayAni == true )   return;

        if ( m_kIconBtn != null )
			m_kIconBtn(a_iIndex);

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
    }

}
