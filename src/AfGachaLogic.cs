/*
 * Runs the gacha screen. On start it hides every dialog, waits half a second, links the protocol,
 * friend and premium handlers back to this logic, then opens either the premium gacha (when the
 * global event-gacha flag is set) or the menu. A menu button checks friend points or jewels
 * against the shop table costs, stores the chosen mode in m_iSceneType and plays the menu hide
 * animation, whose callback opens the matching gacha. m_kChangeScenesName is shared by
 * ChangeScene, PlayHideAni and FinishedHideAni: empty means go back to the menu after a hide
 * animation, otherwise show the lobby menu and load that scene.
 */
using UnityEngine;
using System.Collections;

public class AfGachaLogic : MonoBehaviour 
{
	/// <summary>
	/// These values equal the menu button indexes passed to OnMenuBtn and the m_iSceneType values
	/// tested in OnFinishedMenuHideAni.
	/// </summary>
	public enum eGachaType
	{
		eMenu		= 0,
		ePremium	= 1,
		eFriend		= 2,
	};  	
	public AfGachaProtocol	m_kProtocol;
	public AfGachaFriend	m_kGachaFriend;
	public AfGachaPremium	m_kGachaPremium;
	
	/// <summary>
	/// Set to 1 by an event gacha, 0 by ShowMenu, 2 after the friend message OK, or the clicked
	/// button index; OnFinishedMenuHideAni reads it.
	/// </summary>
	public int m_iSceneType; 	// 0:견적보여줌., 1:프리미엄 고양이 보여줌., 2:프렌드 고양이 보여줌.
	
	public AfDialogGachaMenu		m_kDialogGachaMenu;
	public AfDialogSNSMsg			m_kDialogSNSMsg;
	public AfDialogPremiumGacha		m_kDialogPremiumGacha;
	public AfDialogFriendGachaMsg	m_kDialogFriendGachaMsg;
	public AfDialogFriendGacha		m_kDialogFriendGacha;
	public AfDialogFriendGachaReward m_kDialogFriendGachaReward;
	public AfDialogGrade			m_kDialogGrade;
	public AfDialogItemInfo			m_kDialogItemInfo;
	public AfDialogPetInfo			m_kDialogPetInfo;
	
	//SNS 프렌드 질문 OK 클릭 확인하기.
	bool m_bFriendGachaMsgOkClick;
		
	// 그래챠 친구로 갈때.
	public bool m_bFriendGacha; 
	
	/// <summary>
	/// An empty string means no scene change is pending, so FinishedHideAni returns to the menu.
	/// </summary>
	private string m_kChangeScenesName = string.Empty;
	
	void Awake()  
	{
		
	}
	
	void Start()
	{
		// SetUp is a coroutine so it can wait before touching the global UI.
		StartCoroutine( SetUp() );
	}

	IEnumerator SetUp()
	{
		// Dialogs are hidden before the wait so none appear during the half-second delay.
		HideAllDialog();		
		yield return new WaitForSeconds( 0.5f );	
		
		// The lobby button stays disabled while the handlers are linked and is enabled again after
		// the sound manager starts.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		
		// Each handler gets this logic and the shared protocol, so the friend and premium flows
		// send requests through the same object.
		if( m_kProtocol != null )
			m_kProtocol.SetLogic( this );	
				
		if( m_kGachaFriend != null )
		{
			m_kGachaFriend.SetLogic( this );
			m_kGachaFriend.SetProtocol( m_kProtocol );
		}
		
		if( m_kGachaPremium != null )
		{
			m_kGachaPremium.SetLogic( this );
			m_kGachaPremium.SetProtocol( m_kProtocol );			
		}
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager( 6 );
		
		// 로비버튼을 활성화 시킨다.	
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		// The event flag skips the menu; m_iSceneType is set to the premium value so the state
		// matches the screen shown.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventGacha == true )
		{
			m_iSceneType = 1;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG( eBGType.eBase );
			
			ShowGachaPremium();
		}
		else
			ShowMenu();
	}
	
	IEnumerator WaitShowGachaPremium()
	{
		yield return new WaitForSeconds( 0.5f );		
		ShowGachaPremium();		
	}
		
	/// <summary>
	/// Each dialog is null-checked, so a dialog left unassigned in the inspector is skipped.
	/// </summary>
	void HideAllDialog()
	{
		if( m_kDialogGachaMenu != null)
			m_kDialogGachaMenu.SetActive( false );
			
		if( m_kDialogSNSMsg != null)
			m_kDialogSNSMsg.SetActive( false );
			
		if( m_kDialogPremiumGacha != null)
			m_kDialogPremiumGacha.SetActive( false );
		
		if( m_kDialogItemInfo != null)
			m_kDialogItemInfo.SetActive( false );
			
		if( m_kDialogPetInfo != null)
			m_kDialogPetInfo.SetActive( false );
									
		if( m_kDialogFriendGachaMsg != null)
			m_kDialogFriendGachaMsg.SetActive( false );
		
		if( m_kDialogFriendGacha != null)
			m_kDialogFriendGacha.SetActive( false );
			
		if( m_kDialogFriendGachaReward != null)
			m_kDialogFriendGachaReward.SetActive( false );
			
		if( m_kDialogGrade != null)
			m_kDialogGrade.SetActive( false );
	}	
	
	public void ShowLobbyMenu()
	{
		// Needs a GameObject named LobbyLogic in the loaded scenes; the if only handles that
		// object lacking an AfLobbyLogic component.
		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLobbyLogic )
		{
			kLobbyLogic.ShowLobbyMenu();
			kLobbyLogic.UpdataMenuUI();
		}
	}
	
	public void HideLobbyMenu()
	{
		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLobbyLogic )
		{
			kLobbyLogic.HideLobbyMenu();					
		}
	}
	
	public void ShowLobbyCharInfo()
	{
		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLobbyLogic )
		{
			kLobbyLogic.ShowCharInfo();
		}
	}
	
	public void HideLobbyCharInfo()
	{
		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLobbyLogic )
		{
			kLobbyLogic.HideCharInfo();
		}
	}

	public void ShowMenu()
	{
		if( m_kDialogGachaMenu == null )
			return;
			
		// The friend gacha's 3D object is hidden so it does not stay visible behind the menu.
		if( m_kGachaFriend != null )
			m_kGachaFriend.m_k3DGachaObj.SetActive( false );
		
		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLobbyLogic )
		{
			kLobbyLogic.ShowOptionBtn( true );
		}
		
		m_iSceneType = (int) eGachaType.eMenu;
		
		HideAllDialog();		
			
		m_kDialogGachaMenu.SetActive( true );	
		m_kDialogGachaMenu.SetUp();					
		// Callbacks are bound by method name on this GameObject, so renaming these methods breaks
		// the menu without a compile error.
		m_kDialogGachaMenu.ShowDelegates( gameObject, "OnFinishedMenuShowAni" );
		m_kDialogGachaMenu.MenuBtnDelegates( gameObject, "OnMenuBtn" );
		// This binding is replaced by PlayHideAni with FinishedHideAni and is only restored when
		// ShowMenu runs again.
		m_kDialogGachaMenu.HideAniDelegates( gameObject, "OnFinishedMenuHideAni" );
		
		int iFriendGachaCount	= 0;
		int iPremiumGachaCount	= 0;
		
		// Integer division truncates: 250 friend points at a cost of 100 give 2 draws; zero or
		// negative points keep the count at 0.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint > 0)
			iFriendGachaCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint / MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendPoint;
		
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel > 0)
			iPremiumGachaCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel / MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel;
		
		m_kDialogGachaMenu.SetFriendGachaCount( iFriendGachaCount );
		m_kDialogGachaMenu.SetPremiumGachaCount( iPremiumGachaCount );
		
		StartCoroutine( m_kDialogGachaMenu.ShowAni() );
	}	
	
	// 메뉴보여줌 애니가 끝났다.
	void OnFinishedMenuShowAni()
	{
		// sns 대화팝업보여줌.
		ShowDialogSNSMsg();

		// While the menu is up, the Android back button returns to the home scene.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc( MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene );		
	}
	
	void ShowDialogSNSMsg()
	{
		m_kDialogSNSMsg.SetActive( true );
		m_kDialogSNSMsg.ShowAni();
	}
	
	public void HideMenu()
	{
		// 메뉴 & SNS 대화애니메이션을 숨긴다.
		HideAllDialog();	
	}
	
	/// <summary>
	/// Show is an IEnumerator, so it only runs when started as a coroutine, here on this component.
	/// </summary>
	public void ShowGachaPremium()
	{
		if( m_kGachaPremium == null )
			return;
			
		StartCoroutine( m_kGachaPremium.Show() );
		// 프리미엄 그래챠 화면 보여줌.				
	}
	
	void ShowFriendGachaMsg()
	{
		// 프렌드 겨챠 메시지를 보여줌.	
		if( m_kDialogFriendGachaMsg == null )
			return;
			
		m_kDialogFriendGachaMsg.SetActive( true );			
		int iFriendPoint = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint ;	// 보유량		
		m_kDialogFriendGachaMsg.SetHavePoint( iFriendPoint );
		
		// OK and Cancel only set m_bFriendGachaMsgOkClick and start the hide animation; the choice
		// is acted on in FinishedFriendGachaMsgAni.
		m_kDialogFriendGachaMsg.HideAniDelegates( FinishedFriendGachaMsgAni );
		m_kDialogFriendGachaMsg.OkBtnDelegates( OnFriendGachaMsg_OkBtn );			
		m_kDialogFriendGachaMsg.CancelBtnDelegates( OnFriendGachaMsg_CancelBtn );	
			
		m_kDialogFriendGachaMsg.ShowAni();
	}
	
	void HideFriendGachaMsg()
	{
		if( m_kDialogFriendGachaMsg == null )
			return;
		// 프렌드 겨챠 메시지를 숨김.	
		m_kDialogFriendGachaMsg.SetActive( false );	
	}
	
	/// <summary>
	/// On OK this sets the friend mode and hides the menu; OnFinishedMenuHideAni then calls
	/// ShowGachaFriend. On Cancel the menu stays open.
	/// </summary>
	void FinishedFriendGachaMsgAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc( MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene );		
		HideFriendGachaMsg();
		
		if( m_bFriendGachaMsgOkClick == true )
		{			
			if( m_kDialogGachaMenu == null )
				return;

			m_iSceneType = (int) eGachaType.eFriend;
			m_kDialogGachaMenu.HideAni();
			m_kDialogSNSMsg.HideAni();
		}
	}
	
	void OnFriendGachaMsg_OkBtn()
	{
		if( m_kDialogFriendGachaMsg == null )
			return;
			
		m_bFriendGachaMsgOkClick = true;
		m_kDialogFriendGachaMsg.HideAni();				
	}
	
	void OnFriendGachaMsg_CancelBtn()
	{
		if( m_kDialogFriendGachaMsg == null )
			return;
			
		m_bFriendGachaMsgOkClick = false;
		m_kDialogFriendGachaMsg.HideAni();		
	}
	
	public void ShowGachaFriend()
	{
		if( m_kGachaFriend == null )
			return;
			
		m_kGachaFriend.Show();		
	}
	
	/// <summary>
	/// Reached from a hide animation; a pending scene name is cleared after loading so a later hide
	/// returns to the menu.
	/// </summary>
	void FinishedHideAni()
	{
		if( m_kChangeScenesName == string.Empty )
		{		
			ShowMenu();			
		}
		else
		{		
			ShowLobbyMenu();				
			
			LoadLevelAsync( m_kChangeScenesName );
			m_kChangeScenesName = string.Empty;			
		}
	}
	
	void OnFinishedMenuHideAni()
	{
		m_kDialogGachaMenu.SetActive( false );
		m_kDialogSNSMsg.SetActive( false );
		
		// 씬타입에 따라 보여줄 대화상자를 띄운다.
		switch( m_iSceneType )
		{
		// The menu mode opens nothing, so both dialogs stay hidden.
		case (int)eGachaType.eMenu:			
			break;
		case (int)eGachaType.ePremium:
			ShowGachaPremium();
			break;
		case (int)eGachaType.eFriend:
			ShowGachaFriend();
			break;
		}
	}
	
	// 메뉴 버튼 클릭 딜리게이트.
	void OnMenuBtn( int a_iIndex )
	{
		// a_iIndex 0:일반, 1:프리미엄, 2:프렌드
		// 메뉴 3버튼 중 프렌드 버튼을 제외하고는 점보 비용에 관련되어 있다.
		if( a_iIndex == (int)eGachaType.eFriend )
		{
			// 프렌드 포인트가 부족하다.
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint < MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendPoint )
			{
				// Friend points below one draw's cost show a single message box and leave the menu
				// as it is.
				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10063 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
				
				return;
			}
			else
			{			
				// 프렌드 겨챠 메시지!...
				ShowFriendGachaMsg();
			}
		}
		else
		{
			// 점보 비용이 부족하다.
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel < MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel )
			{
				// Buttons 0 and 1 both cost premium jewels; when short, a two-button box offers
				// the jewel shop.
				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10059 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kMsg, OnBuyJewelMsgBoxOkBtn, OnBuyJewelMsgBoxCancelBtn );
			}
			else
			{
				if( m_kDialogGachaMenu == null )
					return;
					
				// The button index becomes the mode; index 0 maps to eMenu, for which
				// OnFinishedMenuHideAni opens nothing.
				m_iSceneType = a_iIndex;
				m_kDialogGachaMenu.HideAni();
				m_kDialogSNSMsg.HideAni();															
			}
		}
	}
	
	void OnBuyJewelMsgBoxOkBtn()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		// When the shop closes, OnFinishedShopJewelHideAni recounts draws, because the jewel total
		// may have changed.
		MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate( OnFinishedShopJewelHideAni );
		MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel( false );
	}
	
	void OnBuyJewelMsgBoxCancelBtn()
	{
		// Cancelling clears the back button delegate.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
	}
	
	void OnFinishedShopJewelHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
				
		int iPremiumGachaCount = 0;
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel > 0)
			iPremiumGachaCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel / MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel;
			
		// Only the premium count is refreshed, since buying jewels does not change friend points.
		m_kDialogGachaMenu.SetPremiumGachaCount( iPremiumGachaCount );
	}
	
	// p31을 통한 씬 이동시 페이드 아웃을 처리한다.
	public void ChangeScene( string a_kChangeScenesName )
	{			
		m_kChangeScenesName = a_kChangeScenesName;

		// Home skips the dialog hide animations: it shows the black loading screen and loads after
		// half a second, leaving m_kChangeScenesName set.
		if( m_kChangeScenesName == "Home" )
		{			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			
			StartCoroutine( WaitAndLoad( m_kChangeScenesName ) );
		}
		else
		{
			PlayHideAni();
		}
	}
	
	public IEnumerator WaitAndLoad( string a_kScenes )
	{
		yield return new WaitForSeconds( 0.5f );
		LoadLevelAsync( a_kScenes );
	}
	
	void LoadLevelAsync( string scene )
	{
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( scene );
	}
	
	public void PlayHideAni()
	{
		// The loading overlay is only shown when a scene change is pending, not when a hide
		// animation just returns to the menu.
		if( string.IsNullOrEmpty( m_kChangeScenesName ) == false )
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
					
		// The menu takes priority over the reward dialog; if neither is active, FinishedHideAni
		// never runs and the scene name stays pending.
		if( m_kDialogGachaMenu != null && m_kDialogGachaMenu.gameObject.activeSelf == true )
		{
			m_kDialogGachaMenu.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogGachaMenu.HideAni();
			m_kDialogSNSMsg.HideAni();			
		}
		else if( m_kDialogFriendGachaReward != null && m_kDialogFriendGachaReward.gameObject.activeSelf == true )
		{
			m_kDialogFriendGachaReward.HideAniDelegates( FinishedHideAni );
			m_kDialogFriendGachaReward.HideAni();		
		}
	}
		
	// 프렌드 밑 프리미업 그래챠후 인벤토리 갯수를 체크하여 갯수가 모잘라면 판매화면으로 넘어간다.
	public void CheckInventoryCount()
	{
		// The popup opens only when items exceed the maximum: with a maximum of 50, 51 items
		// trigger it and 50 do not.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount < MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount() )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
			// Each of the three popup buttons gets its own callback; all of them remove the black
			// UI.
			MonoSingletonPersistent<AfBuyInventory>.Instance.SetLackHideAniDelegate( OnFinishedExpansionBtnHideAni, OnFinishedSellBtnHideAni, OnFinishedSynthesisBtnHideAni );
			MonoSingletonPersistent<AfBuyInventory>.Instance.ShowLackInventory();		
			return;
		}
	}
		
	void OnFinishedExpansionBtnHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}
	
	void OnFinishedSellBtnHideAni()
	{		
		// The sell flag is set before the scene change so the inventory scene knows the player
		// came to sell.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = true;
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		kLobbyLogic.m_iCurrScenes = 4;
		
		// Not Home, so this goes through PlayHideAni and FinishedHideAni, which shows the lobby
		// menu and loads Inventory.
		ChangeScene( "Inventory" );
	}
	
	void OnFinishedSynthesisBtnHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		
		AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		// Same route as the sell button, but the sell flag is not set.
		kLobbyLogic.m_iCurrScenes = 4;
		
		ChangeScene( "Inventory" );
	}
}
