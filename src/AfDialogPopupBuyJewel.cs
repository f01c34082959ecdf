/*
 * Shows a popup that lists jewel purchase options in a draggable panel and opens and closes it
 * with a scale tween. Callers fill m_kBuyJewelList through AddBuyJewelInfo and then call
 * AllBuyJewelAdd, which adds one panel cell per entry. The panel fills each cell through the
 * onSetValue hook set in Init, and each cell's buy button is routed to OnBuyJewelBtn. ShowAni and
 * HideAni set m_bPlayAni, which blocks the Ok/back and buy handlers until FinishedHideAni clears
 * it. After a hide, FinishedHideAni calls the delegate given to HideAniDelegates.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogPopupBuyJewel : AfDialog 
{
	/*=============================================================================
    UI 컴포넌트
    ============================================================================ */
	public GameObject AImgLabel_Title;
	public GameObject ABtnLabel_Ok;


	public AfUIDraggablePanel m_kDragglePanel;


	/*=============================================================================
    private 변수
    ============================================================================ */		
	private	BtnFunc _HideAniDelegate;
	private BtnIndexFunc _BuyBtnDelegate;
	
	private bool m_bShowAni = false;			// ShowAni == true HideAni == false 
	private bool m_bPlayAni = false;			// true 재생중


	private List< AfPopupBuyJewelInfo > m_kBuyJewelList = new List< AfPopupBuyJewelInfo>(); 


	/*=============================================================================
    Delegate 정의
    ============================================================================ */
	public delegate void BtnFunc();
	public delegate void BtnIndexFunc(int a_iIndex);


	/*=============================================================================
    public 함수 
    ============================================================================ */	
	protected override	void Init()
	{
		// Lets the panel ask this dialog to fill a cell by its index; OnSetValue reads
		// m_kBuyJewelList, so the list must be filled before cells are added.
		m_kDragglePanel.onSetValue = OnSetValue;

		SetLabel();
	}



	private void SetLabel()
	{
		string kMsg = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 67 );
		AImgLabel_Title.GetComponentInChildren<UILabel>().text = kMsg;


		kMsg = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 132 );
		ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = kMsg;
	}

	public void HideAniDelegates( BtnFunc a_kDelegate )
	{
		_HideAniDelegate = a_kDelegate;
	}

	public void SetBuyBtnDelegate( BtnIndexFunc a_kDelegate )
	{
		_BuyBtnDelegate = a_kDelegate;
	}


	/// <summary>
	/// 구입 목록을 지운다
	/// </summary>
	public void RemoveBuyJewelInfo()
	{
		// Clears only the data list; cells already added to m_kDragglePanel stay in the panel.
		m_kBuyJewelList.Clear();
	}

	/// <summary>
	/// 구입목록을 넣는다 
	/// </summary>
	/// <param name="a_kInfo"></param>
	public void AddBuyJewelInfo( AfPopupBuyJewelInfo a_kInfo )
	{
		m_kBuyJewelList.Add( a_kInfo );
	}

	/// <summary>
	/// 넣어둔 정보를 보여준다
	/// </summary>
	public void AllBuyJewelAdd()
	{
		if( m_kDragglePanel == null )
		{
			return;
		}
		
		// Adds one cell per stored entry, for example three entries add three cells.
		for( int i=0; i<m_kBuyJewelList.Count; ++i )
		{
			m_kDragglePanel.AddCell();	
		}

		// 크기 조절
		if( m_kBuyJewelList.Count > 4 )
		{
			// With more than four entries, for example five, the drag scale (0,1,0) lets the list
			// scroll vertically; with four or fewer entries the zero scale keeps it from dragging.
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f);
		}
		else
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 0f, 0f);
		}
	}


	public void ShowAni()
	{
		// The Android back key now goes to OnOkBtn, so it closes the popup the same way the Ok
		// button does.
		AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;
		m_bShowAni = true;
		m_bPlayAni = true;

		// Lobby buttons stay disabled for the whole tween and are turned back on in
		// FinishedHideAni.
		AfGlobalData.Instance.SetActiveLobbyBtn( false );

		gameObject.GetComponent<TweenScale>().Play(true);
	}

	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;

		AfGlobalData.Instance.SetActiveLobbyBtn( false );
		
		gameObject.GetComponent<TweenScale>().Play(false);
	}

	/// <summary>
	/// 리스트 아이템 설정
	/// </summary>
	/// <param name="index"></param>
	/// <param name="cell"></param>
	private void OnSetValue( int index, GameObject cell )
	{
		// An index past the end of the list or a missing cell is skipped without error.
		if( m_kBuyJewelList.Count <= index || cell == null )
		{
			return;
		}

		Vector3 kScale = cell.transform.localPosition;
		kScale.z = -200f;
		cell.transform.localPosition = kScale;


		AfBuyJewelControl kShopControl = cell.GetComponent<AfBuyJewelControl>();
		// The cell's buy button reports its index back to OnBuyJewelBtn, which forwards it to the
		// caller's delegate.
		kShopControl.SetBtnDelegates(OnBuyJewelBtn);
		kShopControl.SetInfo( m_kBuyJewelList[index] );
	}


	/*=============================================================================
    private 함수 
    ============================================================================ */	
	private void FinishedHideAni()
	{
		// Handles the end of both the show and hide tweens; m_bShowAni tells them apart, so the
		// hide delegate runs only after HideAni.
		m_bPlayAni = false;

		AfGlobalData.Instance.SetActiveLobbyBtn( true );
		if( m_bShowAni == false )
		{
			if( _HideAniDelegate != null )
			{
				_HideAniDelegate();
			}
		}
	}


	private void OnOkBtn()
	{
		// Ignored while the Ok button is hidden or a tween is running, so repeated presses cannot
		// restart HideAni mid-animation.
		if( ABtnLabel_Ok.activeSelf == false )
		{
			return;
		}
		
		if( m_bPlayAni == true )
		{
			return;
		}

		HideAni();
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick);
	}

	private void OnBuyJewelBtn( int a_iIndex )
	{
		// Purchases are ignored during either tween.
		if( m_bPlayAni == true )
		{
			return;
		}


		if( _BuyBtnDelegate != null )
		{
			_BuyBtnDelegate( a_iIndex );
		}

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
}
