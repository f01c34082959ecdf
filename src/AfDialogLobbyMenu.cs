/*
 * Drives the lobby's bottom menu. Init hides the six count badges and gathers badges and buttons
 * into lists ordered to match eUiType, so an enum cast to int picks its badge. SetMenuCount shows
 * or hides one type's badge with a capped number. SetSelectMenu swaps each icon's normal and
 * selected backgrounds. OnBtnClick forwards a pressed index first to the lobby logic and then to
 * the registered delegate. Init must run before SetMenuCount, which otherwise finds an empty list
 * and does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogLobbyMenu : AfDialog
{
	public enum eUiType
	{
		eUI_Home = 0,
		eUI_Dungeon,
		eUI_Inventory,
		eUI_Shop,
		eUI_Gacha,
		eUI_Messenger
	}

	public delegate void BtnFuncIndex(int a_iIndex);

	// ---------------------------------------
	// RES
	// ---------------------------------------
	public GameObject m_kDungeonCount;
	public GameObject m_kInventoryCount;
	public GameObject m_kShopCount;
	public GameObject m_kGachaCount;
	public GameObject m_kMessengerCount;
	public GameObject m_kHomeCount;

	public GameObject m_kBtn_Dungeon;
	public GameObject m_kBtn_Inventory;
	public GameObject m_kBtn_Shop;
	public GameObject m_kBtn_Gacha;
	public GameObject m_kBtn_Messenger;
	public GameObject m_kBtn_Home;

	/// <summary>
	/// Normal and selected icon backgrounds are matched by position: entry i of each list belongs
	/// to the same menu.
	/// </summary>
	public List<GameObject> m_kIconBGList = new List<GameObject>();
	public List<GameObject> m_kIconBGSelectList = new List<GameObject>();

	// ---------------------------------------
	// property
	// ---------------------------------------
	private BtnFuncIndex m_MenuBtn = null;

	private List<GameObject> m_kCountList = new List<GameObject>();
	private List<GameObject> m_kBtnList = new List<GameObject>();
	
	private AfLobbyLogic	 m_kLogic = null;

	// ---------------------------------------
	// public member variables
	// ---------------------------------------
	public int m_iCurrUIType = 0;
	/// <summary>
	/// If m_bTutorial is true or m_bBtnActive is false, OnBtnClick ignores the press, sound
	/// included.
	/// </summary>
	public bool m_bTutorial = false;
	public bool m_bBtnActive = true;

	protected override void Init()
	{
		m_kDungeonCount.SetActive ( false );
		m_kInventoryCount.SetActive ( false );
		m_kShopCount.SetActive ( false );
		m_kGachaCount.SetActive ( false );
		m_kMessengerCount.SetActive ( false );
		m_kHomeCount.SetActive ( false );

		// Order here must follow eUiType (Home 0 to Messenger 5), because SetMenuCount indexes
		// this list by the cast enum.
		m_kCountList.Add ( m_kHomeCount );
		m_kCountList.Add ( m_kDungeonCount );
		m_kCountList.Add ( m_kInventoryCount );
		m_kCountList.Add ( m_kShopCount );
		m_kCountList.Add ( m_kGachaCount );
		m_kCountList.Add ( m_kMessengerCount );

		m_kBtnList.Add ( m_kBtn_Home );
		m_kBtnList.Add ( m_kBtn_Dungeon );
		m_kBtnList.Add ( m_kBtn_Inventory );
		m_kBtnList.Add ( m_kBtn_Shop );
		m_kBtnList.Add ( m_kBtn_Gacha );
		m_kBtnList.Add ( m_kBtn_Messenger );
	}

	public void SetLogic(AfLobbyLogic a_kLogic)
	{
		if ( a_kLogic == null)
		{
			return;
		}

		m_kLogic = a_kLogic;
	}


	public void MenuBtnDelegate(BtnFuncIndex a_kDelegate)
	{
		m_MenuBtn = a_kDelegate;
	}
	
	public void SetMenuCount(eUiType a_eType, int a_iCount)
	{
		if ( m_kCountList.Count <= (int)a_eType)
		{
			return;
		}

		if ( m_kCountList[ (int)a_eType ] == null )
		{
			return;
		}

		// A count of zero or below hides the badge instead of showing 0.
		if ( a_iCount <= 0 )
		{
			m_kCountList[ (int)a_eType ].SetActive(false);
			return;
		}

		m_kCountList[ (int)a_eType ].SetActive(true);

		UILabel kLabel = m_kCountList[ (int)a_eType ].GetComponentInChildren<UILabel>();
		if ( kLabel == null )
		{
			return;
		}

		// Only 1 to 98 print as numbers; 99 and above show 99+, so a count of exactly 99 reads 99+
		// as well.
		if ( a_iCount < 99)
		{
			kLabel.text = a_iCount.ToString();
		}
		else
		{
			kLabel.text = "99+";
		}
	}
	
	public void ResetIconBG()
	{
		for ( int i = 0; i < m_kIconBGList.Count; ++i)
		{
			m_kIconBGList[i].SetActive( true );
		}

		for ( int i = 0; i < m_kIconBGSelectList.Count; ++i)
		{
			m_kIconBGSelectList[i].SetActive( false );
		}
	}
	
	public void SetSelectMenu(int a_iType)
	{
		// Example: a_iType 2 hides normal background 2, shows selected background 2 and reverts
		// all others; a value matching no index leaves every icon unselected, as ResetIconBG does.
		for ( int i = 0; i < m_kIconBGList.Count; ++i)
		{
			bool bActive = ( a_iType == i ) ? false: true;  
			m_kIconBGList[i].SetActive( bActive );
		}
		
		for ( int i = 0; i < m_kIconBGSelectList.Count; ++i)
		{
			bool bActive = ( a_iType == i ) ? true: false;  
			m_kIconBGSelectList[i].SetActive( bActive );
		}
	}

	public void OnBtnClick(int a_iIndex)
	{
		if ( m_bTutorial == true )
		{
			return;
		}

		if ( m_bBtnActive == false )
		{
			return;
		}

		// 기본적으로 BtnClick Sound를 출력한다;
		// 개별적인 Sound가 필요한 경우 => AfLobbyLogic.OnMenuBtn() 에 개별적으로 추가하는 방향으로..
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound ( SoundIndex.FX_BtnClick, false, 0f, 0f);

		// Logic runs before the delegate and both are optional, so a press with neither set only
		// plays the click sound.
		if ( m_kLogic != null )
		{
			m_kLogic.OnMenuBtn( a_iIndex );	
		}
		
		if ( m_MenuBtn != null )
		{
			m_MenuBtn( a_iIndex );	
		}
		
	}

}
