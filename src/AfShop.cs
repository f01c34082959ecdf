/*
 * Drives the shop scene: a menu dialog with an SNS message panel, jewel, stamina, inventory and
 * friend purchase screens held by singletons, and scene exits. A menu choice is stored in
 * _eSceneType, then the menu's hide animation runs and its completion opens that screen, handing
 * it ShowMenu as its hide callback so closing it returns to the menu. Leaving goes through
 * ChangeScene, which either loads Home after a short delay or hides the open dialog and loads the
 * target when that animation ends.
 */
using UnityEngine;
using System.Collections;

public class AfShop : MonoBehaviour
{
	// 인스펙터 팝업
	public enum eSceneType : int {
		eMenu 			= -1,
		eBuyJewel 		= 0,
		eBuyStamina 	= 1,
		eBuyInventory 	= 2,
		eBuyFriend 		= 3
	};
	/// <summary>
	/// Tells the menu's hide callback which screen to open; eMenu matches no case there, so hiding
	/// the menu in that state opens nothing.
	/// </summary>
	public eSceneType 		_eSceneType = eSceneType.eMenu;
	/// <summary>
	/// Target scene for the exit path; empty means FinishedHideAni returns to the shop menu instead
	/// of loading a scene.
	/// </summary>
	string 					_changeScenesName = string.Empty;
	
	[HideInInspector]
    public AfDialogShop 	_dialogShopMenu;
	[HideInInspector]
    public AfDialogSNSMsg 	m_kDialogSNSMsg =  null;

	/// <summary>
	/// Lobby buttons are disabled while loading overlays and every dialog are hidden, then
	/// re-enabled before the menu opens.
	/// </summary>
	private void Start()
	{
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();

		AllHideDialog();

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading ();

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        ShowMenu();
	}

   private void AllHideDialog()
   {
       _dialogShopMenu.SetActive(false);

       m_kDialogSNSMsg.SetActive(false);
       
       MonoSingletonPersistent<AfBuyJewel>.Instance.HideAllDialog();
       MonoSingletonPersistent<AfBuyStamina>.Instance.HideAllDialog();
       MonoSingletonPersistent<AfBuyInventory>.Instance.HideAllDialog();
       MonoSingletonPersistent<AfBuyFriend>.Instance.HideAllDialog();
   }
    
	/// <summary>
	/// Delegates are registered again on every call because PlayHideAni replaces the menu's hide
	/// callback with FinishedHideAni; without this, a later menu choice would exit instead of
	/// opening a purchase screen.
	/// </summary>
	private void ShowMenu()
	{
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

		_eSceneType = eSceneType.eMenu;
		_dialogShopMenu.SetActive(true);
		_dialogShopMenu.SetBtnDelegate(OnMenuBtn);
		_dialogShopMenu.SetShowAniDelegate(OnFinishedShowAni);
		_dialogShopMenu.SetHideAniDelegate(OnFinishedHideAni);
		_dialogShopMenu.ShowAni ();

        ShowSNS();
	}
	
    private void HideMenu()
    {
        _dialogShopMenu.SetActive(false);
    }

    private void ShowSNS()
    {
        m_kDialogSNSMsg.SetActive(true);
        m_kDialogSNSMsg.ShowAni();
    }

    private void HideSNS()
    {
        m_kDialogSNSMsg.SetActive(false);
    }

    /// <summary>
    /// Once the menu has finished appearing, the Android back button is pointed at the global
    /// home-scene change.
    /// </summary>
    private void OnFinishedShowAni()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene;
    }

    /// <summary>
    /// Runs after the menu hide animation; the menu and SNS panel are deactivated before the chosen
    /// screen opens. The jewel screen opens without the black overlay that the other three show
    /// first.
    /// </summary>
    private void OnFinishedHideAni()
    {
        HideMenu();
        HideSNS();

        switch (_eSceneType)
        {
            case eSceneType.eBuyJewel:
                MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate(ShowMenu);
                MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel(true);
            break;
            case eSceneType.eBuyStamina:
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

                MonoSingletonPersistent<AfBuyStamina>.Instance.SetHideAniDelegate(ShowMenu);
                MonoSingletonPersistent<AfBuyStamina>.Instance.ShowBuyStamina(true);
            break;
            case eSceneType.eBuyInventory:
                    MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

                    MonoSingletonPersistent<AfBuyInventory>.Instance.SetHideAniDelegate(ShowMenu);
                MonoSingletonPersistent<AfBuyInventory>.Instance.ShowBuyInventory(true);
            break;
            case eSceneType.eBuyFriend:
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

                MonoSingletonPersistent<AfBuyFriend>.Instance.SetHideAniDelegate(ShowMenu);
                MonoSingletonPersistent<AfBuyFriend>.Instance.ShowBuyFriend(true);
            break;
        }
    }

	/// <summary>
	/// Index 0 opens the jewel screen directly. For 1 to 3 the jewel price of that purchase is
	/// compared with the character's jewels: with 5 jewels and a stamina price of 10, 5 &lt; 10, so
	/// a two-button message offers the jewel shop instead.
	/// </summary>
	private void OnMenuBtn( int a_iIndex )
	{
		if( a_iIndex == 0 )
		{
			_eSceneType = (eSceneType)a_iIndex;
			_dialogShopMenu.HideAni();
			
			m_kDialogSNSMsg.HideAni();
		}
        else
        {
            //현재 테이블 보유량
            int iTableJewel = 0;
            switch (a_iIndex)
            {
                case 1:
                    iTableJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iStaminaJewel;
                    break;
                case 2:
                    iTableJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel;
                    break;
                case 3:
                    iTableJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendJewel;
                    break;
            }

            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel < iTableJewel)
            {
                string strMent = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10059);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(strMent, OnMsgOkBtn, OnMsgCancelBtn);
            }
            else
            {
                _eSceneType = (eSceneType)a_iIndex;
                _dialogShopMenu.HideAni();

                m_kDialogSNSMsg.HideAni();
            }
		}
	}

    /// <summary>
    /// Accepting the shortage message sends the player to the jewel purchase screen through the
    /// same hide-animation path.
    /// </summary>
    private void OnMsgOkBtn()
    {
        _eSceneType = eSceneType.eBuyJewel;
        _dialogShopMenu.HideAni();

        m_kDialogSNSMsg.HideAni();
    }

    /// <summary>
    /// Declining clears the Android back button handler; the menu stays open.
    /// </summary>
    private void OnMsgCancelBtn()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
    }

	/// <summary>
	/// Only the exact name Home takes the delayed path; any other name, including empty, plays the
	/// hide animation of whichever dialog is open.
	/// </summary>
	public void ChangeScene(string a_kChangeScenesName)
	{
		_changeScenesName = a_kChangeScenesName;

        if( _changeScenesName == "Home" )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
				StartCoroutine(WaitAndLoad(_changeScenesName));
			}
			else
			{
				PlayHideAni();
			}
	}
	
	// 로드 정지시키기
	public IEnumerator WaitAndLoad(string a_kScenes)
	{
		// Waits half a second after the black loading overlay was shown, then hides the purchase
		// dialogs and starts the async load.
		yield return new WaitForSeconds(0.5f);
		
		//다이얼 끄기
		MonoSingletonPersistent<AfBuyJewel>.Instance.HideAllDialog();
		MonoSingletonPersistent<AfBuyStamina>.Instance.HideAllDialog();
		MonoSingletonPersistent<AfBuyInventory>.Instance.HideAllDialog();
		MonoSingletonPersistent<AfBuyFriend>.Instance.HideAllDialog();
		
		LoadLevelAsync(a_kScenes); 
	}
	
	private void LoadLevelAsync(string scene)
	{
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(scene);
	}

    /// <summary>
    /// Checks the menu first, then the jewel, stamina, inventory and friend dialogs, and hides only
    /// the first one found active, with FinishedHideAni as its completion; if none is active, no
    /// animation runs.
    /// </summary>
    public void PlayHideAni()
    {
        if (!string.IsNullOrEmpty(_changeScenesName))
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
        }

        // 닫히는 애니를 넣자...
        if( _dialogShopMenu != null && _dialogShopMenu.gameObject.activeSelf )
        {
            _dialogShopMenu.SetHideAniDelegate(FinishedHideAni);
            _dialogShopMenu.HideAni();

            m_kDialogSNSMsg.HideAni();
        }
        else
        {
            if (MonoSingletonPersistent<AfBuyJewel>.Instance.m_kDialogShopJewel != null && MonoSingletonPersistent<AfBuyJewel>.Instance.m_kDialogShopJewel.gameObject.activeSelf)
            {
                MonoSingletonPersistent<AfBuyJewel>.Instance.m_kDialogShopJewel.SetHideAniDelegate(FinishedHideAni);
                MonoSingletonPersistent<AfBuyJewel>.Instance.m_kDialogShopJewel.HideAni();
            }
            else if (MonoSingletonPersistent<AfBuyStamina>.Instance.m_kDialogBuyStamina != null && MonoSingletonPersistent<AfBuyStamina>.Instance.m_kDialogBuyStamina.gameObject.activeSelf)
            {
                MonoSingletonPersistent<AfBuyStamina>.Instance.m_kDialogBuyStamina.SetHideAniDelegate(FinishedHideAni);
                MonoSingletonPersistent<AfBuyStamina>.Instance.m_kDialogBuyStamina.HideAni();
            }
            else if (MonoSingletonPersistent<AfBuyInventory>.Instance.m_kDialogBuyInventory != null && MonoSingletonPersistent<AfBuyInventory>.Instance.m_kDialogBuyInventory.gameObject.activeSelf)
            {
                MonoSingletonPersistent<AfBuyInventory>.Instance.m_kDialogBuyInventory.SetHideAniDelegate(FinishedHideAni);
                MonoSingletonPersistent<AfBuyInventory>.Instance.m_kDialogBuyInventory.HideAni();
            }
            else if (MonoSingletonPersistent<AfBuyFriend>.Instance.m_kDialogBuyFriend != null && MonoSingletonPersistent<AfBuyFriend>.Instance.m_kDialogBuyFriend.gameObject.activeSelf)
            {
                MonoSingletonPersistent<AfBuyFriend>.Instance.m_kDialogBuyFriend.SetHideAniDelegate(FinishedHideAni);
                MonoSingletonPersistent<AfBuyFriend>.Instance.m_kDialogBuyFriend.HideAni();
            }
        }
    }
	
	/// <summary>
	/// All dialogs are hidden, then the menu reopens when no target scene is set; otherwise the
	/// target loads and the name is cleared so a later hide returns to the menu.
	/// </summary>
	void FinishedHideAni()
	{
		AllHideDialog();
		
		// 자기 메뉴로 돌아온다...
		if( _changeScenesName == string.Empty )
		{
			ShowMenu();
		}
		else
		{
			LoadLevelAsync( _changeScenesName ); // 빈값이 아닌경우는 다른 씬으로 전환
			_changeScenesName = string.Empty; // 로드 되었으니 씬이름 재설정.
		}
	}
}
