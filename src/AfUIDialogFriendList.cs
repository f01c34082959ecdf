/*
 * Drives a scrolling friend list dialog. Friend records are kept in an AfFriendInfoList, and a
 * recycling draggable panel asks OnSetValue to fill each cell from the record at that cell's
 * index. m_kFriendList holds the cell objects in display order; the show and hide slides animate
 * them, and ResetTweenPos uses them to pick the one row whose tween reports the end of a slide.
 * AllFriendAdd must follow the AddFriendInfo calls, and ShowAni must follow AllFriendAdd so that
 * the first fill places cells off-screen. Button presses are forwarded by SendMessage to target
 * and method-name pairs, and are ignored while a slide plays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain record for one friend row, handed to each cell's button control by OnSetValue.
/// </summary>
public class AfFriendInfo
{
	public	int		m_iIndex			= -1;
	
	public	string	m_kIconName			= string.Empty;
	public	string	m_kIconBgName		= string.Empty;
	public	int		m_iAttribute		= -1;
	
	public	string	m_kFriendName		= string.Empty;
	public	int		m_iFriendLv			= -1;
	public	int		m_iPetPlusCount		= -1;
	
	public	uint	m_iLastPlayTime		= 0;
	public	string	m_kValus			= string.Empty;
	public	bool	m_bNew				= false;
}

public class AfFriendInfoList
{
	List<AfFriendInfo>	m_kFriendInfoList	= new List<AfFriendInfo>();
	
	public AfFriendInfoList()
	{
	}
	
	public void AddFriendInfo( AfFriendInfo a_kInfo )
	{
		if( a_kInfo == null )
		{
			return;
		}
		
		m_kFriendInfoList.Add(a_kInfo);
	}
	
	public void RemoveAll()
	{
		m_kFriendInfoList.Clear();
	}
	
	public int GetCount()
	{
		return m_kFriendInfoList.Count;
	}
	
	/// <summary>
	/// Returns null for an index at or past the end instead of throwing.
	/// </summary>
	public AfFriendInfo GetFriendInfo(int a_iIndex)
	{
		if( m_kFriendInfoList.Count <= a_iIndex )
		{
			return null;
		}
		
		return m_kFriendInfoList[a_iIndex];
	}
}

public class AfDialogFriendList : AfDialog
{
	public void SetAndroidBackBtnDelegate()
	{
		// Registers OnBackBtn as the global Android back-button handler; BackBtnDelegates calls
		// this.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate	= OnBackBtn;
	}
	
	public GameObject	AniGroup1;
	public GameObject	ABtn_Back;
	public GameObject	AImgLabel_Title;
	
	public GameObject	AniGroup2;
	public GameObject	ABtnLabel_Sort;
	
	public GameObject	DraggablePanel;
	private	AfUIDraggablePanel	m_kDragglePanel;
	
	/// <summary>
	/// Each pair below holds a receiver object and the method name invoked on it by SendMessage; a
	/// null target or an empty name skips the call.
	/// </summary>
	private	GameObject	HideAniTarget	= null;
	private string		HideAniFunctionName	= string.Empty;
		
	private	GameObject	BackBtnTarget	= null;
	private string		BackBtnFunctionName	= string.Empty;
	
	private	GameObject	SortBtnTarget	= null;
	private string		SortBtnFunctionName	= string.Empty;
	
	private	GameObject	DeleteBtnTarget	= null;
	private string		DeleteBtnFunctionName	= string.Empty;
	
	private	GameObject	IconBtnTarget	= null;
	private string		IconBtnFunctionName	= string.Empty;
	
	private	bool				m_bShowAni				= false;
	private	bool				m_bPlayAni				= false;
	private AfFriendInfoList	m_kFriendInfoList		= new AfFriendInfoList();
	private List<GameObject>	m_kFriendList			= new List<GameObject>();
	
	/// <summary>
	/// True from AllFriendAdd until ShowAni; while it is true, OnSetValue treats each cell as a
	/// first fill.
	/// </summary>
	private	bool				m_bFirstSetValue		= false;
	/// <summary>
	/// Gates the sort, delete and icon handlers; the back handler ignores it.
	/// </summary>
	public	bool				m_bBtnAtive				= true;
	
	protected override void Init()
	{
		if( DraggablePanel != null )
		{
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			// The panel fills cells through this callback, passing each cell's index.
			m_kDragglePanel.onSetValue = OnSetValue;
		}
	}
	
	public void HideAniDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		HideAniTarget		= a_kTarget;
		HideAniFunctionName	= a_kFunctionName;
	}
	
	public void BackBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		SetAndroidBackBtnDelegate();
		
		BackBtnTarget		= a_kTarget;
		BackBtnFunctionName	= a_kFunctionName;
	}
	
	public void SortBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		SortBtnTarget		= a_kTarget;
		SortBtnFunctionName	= a_kFunctionName;
	}
	
	public void DeleteBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		DeleteBtnTarget		= a_kTarget;
		DeleteBtnFunctionName	= a_kFunctionName;
	}
	
	public void IconBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		IconBtnTarget		= a_kTarget;
		IconBtnFunctionName	= a_kFunctionName;
	}
	
	public void ShowAni()
	{
		ResetTweenPos();
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		ABtnLabel_Sort.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		
		for( int i = 0; i < m_kFriendList.Count; ++i )
		{
			m_kFriendList[i].GetComponent<AfTweenPosAniControl>().PlayAni( true );
		}
		
		// Cells the panel fills after this point have been recycled by scrolling, so they take the
		// second branch of OnSetValue.
		m_bFirstSetValue				= false;
		m_bShowAni						= true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
		
		// Cleared in FinishedHideAni, which is named as a tween callback in ResetTweenPos or, when
		// there are no friends, in AllFriendAdd.
		m_bPlayAni		= true;
	}
	
	public void HideAni()
	{
		ResetTweenPos();
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		ABtnLabel_Sort.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		
		for( int i = 0; i < m_kFriendList.Count; ++i )
		{
			m_kFriendList[i].GetComponent<AfTweenPosAniControl>().PlayAni( false );
		}
		
		m_bShowAni						= false;
		
		// The lobby button stays disabled during the hide as well; FinishedHideAni enables it
		// again.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
		
		m_bPlayAni		= true;
	}
	
	public void SetTitleName( string a_kTitle )
	{
		if( AImgLabel_Title == null )
		{
			return;
		}
		
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		
		if( kLabel == null )
		{
			return;
		}
		
		kLabel.text = a_kTitle;
	}
	
	public void SetSortName( string a_kSortName )
	{
		if( ABtnLabel_Sort == null )
		{
			return;
		}
		
		UILabel kLabel = ABtnLabel_Sort.GetComponentInChildren<UILabel>();
		
		if( kLabel == null )
		{
			return;
		}
		
		kLabel.text = a_kSortName;
	}
	
	public void AddFriendInfo( AfFriendInfo a_kInfo )
	{
		m_kFriendInfoList.AddFriendInfo( a_kInfo );
	}
	
	public void AllFriendAdd()
	{
		if( m_kDragglePanel == null )
		{
			return;
		}
		
		// Set before the cells are added, so the cells filled now start off-screen and are
		// collected into m_kFriendList.
		m_bFirstSetValue	= true;
		
		for( int i = 0; i < m_kFriendInfoList.GetCount(); ++i )
		{
			m_kDragglePanel.AddCell();
		}
		
		// More than six rows gets a vertical drag scale, so seven friends give (0, 1, 0), while
		// six or fewer give zero scale on every axis.
		if( m_kFriendInfoList.GetCount() > 6 )
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3( 0f, 1f, 0f );
		}
		else
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3( 0f, 0f, 0f );
		}
		
		TweenPosition kTween	= AniGroup1.GetComponent<TweenPosition>();
		if( kTween != null )
		{
			// With no friends, m_kFriendList stays empty and ResetTweenPos returns early, so no
			// row carries the end callback and AniGroup1's tween takes it instead. Otherwise the
			// callback is cleared here, so that only a row reports the end.
			if( m_kFriendInfoList.GetCount() == 0 )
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
	
	public void ReflashFriendInfo()
	{
		if( m_kDragglePanel == null )
		{
			return;
		}
		
		m_kDragglePanel.RefreshCellValue();
	}
	
	public void RemoveFriendInfoList()
	{
		m_kFriendInfoList.RemoveAll();
	}
	
	public void RemoveDragglePanel()
	{
		m_kFriendList.Clear();
		
		if( m_kDragglePanel != null )
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}
	
	private void OnSetValue(int index, GameObject cell)
	{
		// Indexes past the stored records are left unfilled.
		if( m_kFriendInfoList.GetCount() <= index || cell == null )
		{
			return;
		}
		
		AfFriendInfo kInfo	= m_kFriendInfoList.GetFriendInfo(index);
		if( kInfo == null )
		{
			return;
		}
		
		AfFriendListBtnControl kFriendBtnControl = cell.GetComponentInChildren<AfFriendListBtnControl>();
		TweenPosition kTweenPos = cell.GetComponent<TweenPosition>();
		if( kFriendBtnControl == null || kTweenPos == null )
		{
			return;
		}
		
		kFriendBtnControl.SetInfo( kInfo );
		// The cell reports delete and icon presses back to this dialog's OnDeleteBtn and
		// OnIconBtn, passing its index.
		kFriendBtnControl.SetDeleteBtnDelegates( gameObject, "OnDeleteBtn" );
		kFriendBtnControl.SetIconBtnDelegates( gameObject, "OnIconBtn" );
		
		// On the first fill, the cell is moved to x = 640 and appended, so ShowAni slides it in
		// from 640 to 0 at its own height.
		if( m_bFirstSetValue == true )
		{
			Vector3 kPos		= cell.transform.localPosition;
			kPos.x				= 640f;
			cell.transform.localPosition = kPos;
			
			kTweenPos.from		= new Vector3( 640f, kPos.y, 0f );
			kTweenPos.to		= new Vector3( 0f, kPos.y, 0f );
			m_kFriendList.Add( cell );
		}
		else
		{
			// A recycled cell is placed straight at x = 0 and gets the same 640-to-0 tween for
			// later slides.
			Vector3 kPos		= cell.transform.localPosition;
			kPos.x				= 0f;
			cell.transform.localPosition = kPos;
			
			kTweenPos.from		= new Vector3( 640f, kPos.y, 0f );
			kTweenPos.to		= new Vector3( 0f, kPos.y, 0f );
			// While scrolling, m_kFriendList is kept as a window of the cells in display order: a
			// recycled first cell goes to the end and drops the first, otherwise
			// it goes to the front and drops the last.
			if( m_kFriendList[0] == cell )
			{
				m_kFriendList.RemoveAt(0);
				
				m_kFriendList.Add( cell );
			}
			else
			{
				m_kFriendList.RemoveAt( m_kFriendList.Count - 1 );
				
				m_kFriendList.Insert( 0, cell );
			}
		}
	}
	
	private void ResetTweenPos()
	{
		// With no rows there is nothing to mark; AllFriendAdd covers the empty-list case.
		if( m_kFriendList.Count < 1 )
		{
			return;
		}
		
		Vector3 kDraggablePos	= m_kDragglePanel.gameObject.transform.localPosition;
		float	kCellHeight		= m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;	// clipPanel上下に出てるCellは半分だけ表示される為。
		// The visible band runs from the panel's local y down to that value plus the clip height,
		// and rows are compared against it by absolute y.
		float	kExtentsUp		= kDraggablePos.y;
		float	kExtentsDown	= kDraggablePos.y + m_kDragglePanel.clipSize.y;
		
		// Example: with panel y 100, clip height 500 and cell height 100, a row at y = -50 is
		// inside the band (150 is not below 100, and 50 does not exceed 600). A row at y = -650 is
		// below it, since 650 > 600.
		int		kExtentsIndex	= 0;
		int		kNormalIndex	= 0;
		
		for( int i = 0; i < m_kFriendList.Count; ++i )
		{
			Vector3			kPos			= m_kFriendList[i].transform.localPosition;
			TweenPosition	kPosAni			= m_kFriendList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kAniControl = m_kFriendList[i].GetComponent<AfTweenPosAniControl>();
			if( kPosAni == null || kAniControl == null )
			{
				continue;
			}
			kPosAni.eventReceiver 		= null;
			kPosAni.callWhenFinished 	= string.Empty;
			// 画面内に表示されていないものは
			if( Mathf.Abs( kPos.y ) + kCellHeight < kExtentsUp )
			{
				// Rows wholly above the band keep their previous _ListIndex and get no callback.
				continue;
			}
			else if( Mathf.Abs( kPos.y ) > kExtentsDown )
			{
				// Records the first row below the band. Because 0 also means none found, the
				// callback lands on row 0 when no row lies below.
				if( kExtentsIndex == 0 )
				{
					kExtentsIndex = i;
				}
				kAniControl._ListIndex		= 0;
				kPosAni.eventReceiver 		= null;
				kPosAni.callWhenFinished 	= string.Empty;
			}
			else
			{
				// Rows inside the band are numbered 0, 1, 2 in display order, while rows below it
				// all get 0.
				kAniControl._ListIndex		= kNormalIndex;
				kPosAni.eventReceiver 		= null;
				kPosAni.callWhenFinished 	= string.Empty;
				++kNormalIndex;
			}
		}
		
		// Callbacks were cleared on every row above, so this row is the only one left to
		// report the end of the slide.
		TweenPosition kTween		= m_kFriendList[kExtentsIndex].GetComponent<TweenPosition>();
		kTween.eventReceiver		= gameObject;
		kTween.callWhenFinished	= "FinishedHideAni";
	}
	
	public void EndPosItem()
	{
		// Snaps every tracked row to x = 0 and keeps its y, so rows sit in place without waiting
		// for their tweens.
		for( int i = 0; i < m_kFriendList.Count; ++i )
		{
			Vector3			kPos			= m_kFriendList[i].transform.localPosition;
			kPos.x							= 0f;
			m_kFriendList[i].transform.localPosition	= kPos;
		}
	}
	
	private void FinishedHideAni()
	{
		// Runs at the end of either slide; only after a hide does it call the hide receiver,
		// passing this dialog.
		m_bPlayAni = false;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		if( !m_bShowAni && HideAniTarget != null && !string.IsNullOrEmpty(HideAniFunctionName))
		{
			HideAniTarget.SendMessage( HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	private void OnBackBtn()
	{
		// Back presses are ignored while the back button object is inactive or a slide is playing.
		if( ABtn_Back.activeSelf == false )
		{
			return;
		}
		
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( BackBtnTarget != null && !string.IsNullOrEmpty(BackBtnFunctionName))
		{
			BackBtnTarget.SendMessage( BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false , 0, 0 );
	}
	
	private void OnSortBtn()
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_bBtnAtive == false )
		{
			return;
		}
		
		if( SortBtnTarget != null && !string.IsNullOrEmpty(SortBtnFunctionName))
		{
			SortBtnTarget.SendMessage( SortBtnFunctionName, this, SendMessageOptions.DontRequireReceiver );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false , 0, 0 );
	}
	
	private void OnDeleteBtn( int a_iIndex )
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_bBtnAtive == false )
		{
			return;
		}
		
		if( DeleteBtnTarget != null && !string.IsNullOrEmpty(DeleteBtnFunctionName))
		{
			// Passes the cell index rather than the dialog and uses the default SendMessage
			// options, so Unity logs an error if the target has no such method.
			DeleteBtnTarget.SendMessage( DeleteBtnFunctionName, a_iIndex );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false , 0, 0 );
	}
	
	private void OnIconBtn( int a_iIndex )
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_bBtnAtive == false )
		{
			return;
		}
		
		if( IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
		{
			// Forwards the same way as delete: the cell index, with default SendMessage options.
			IconBtnTarget.SendMessage( IconBtnFunctionName, a_iIndex );
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false , 0, 0 );
	}
}
