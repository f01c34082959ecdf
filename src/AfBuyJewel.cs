/*
 * Runs the jewel purchase flow as a persistent singleton. Init builds three dialogs from prefabs
 * under the lobby or battle UI, and it asks the server for a license key and a payload.
 * ShowShopJewel opens either the full shop list or a popup list, each filled once from the shop
 * data table, and both send their buy button to ShowBuyJewelConfirm. The confirm dialog's OK
 * button passes the stored index and payload to the Google billing listener. SendBuyJewelEditor
 * instead buys through the game server, and RetBuyJewel applies the new jewel total. Callers learn
 * that a list has closed through the delegate given to SetHideAniDelegate.
 */
using UnityEngine;
using System.Collections;
using Jboy;

public class AfBuyJewel : MonoSingletonPersistent< AfBuyJewel > {

	public delegate void DelegateFunc();

	public AfDialogShopJewel m_kDialogShopJewel;
    private AfDialogPopupBuyJewel m_kDialogNotShowJewel;
    private AfDialogBuyJewel m_kDialogConfirm;
	/// <summary>
	/// Runs after the shop list or popup finishes its hide animation. It is never cleared here, so
	/// it fires on every later close until SetHideAniDelegate replaces it.
	/// </summary>
	private DelegateFunc m_kHideAniDelegate;

    private GameObject UIRoot;  //전투씬일경우  Battle_UI
    private GameObject UIParent;  //전투씬일경우  Battle_UI/UICamera/MainUI/Anchor_Center

    /// <summary>
    /// Table index of the pack chosen in ShowBuyJewelConfirm. The OK handler sends this stored
    /// value, so it must be set before the confirm dialog opens.
    /// </summary>
    private int _jewelBuyIndex = 0;
	//if setting json index
	private bool _setJewelInfo = false;
    private bool _setPopupJewelInfo = false;

    /// <summary>
    /// Both are filled by OnRetAndroidLicenseKey and stay empty until that reply arrives. Their
    /// users pass whatever value is held at call time.
    /// </summary>
    private string _licenseKey = string.Empty;
	private string _payload = string.Empty;

	#region BaseFunctions
	public override void Init()
	{
		LoadDialogShopJewel();
		LoadDialogNotShowJewel();
		LoadDialogConfirm();   
		// The request runs as a coroutine, so the dialogs are usable at once while the key and
		// payload arrive later.
		StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendReqAndroidLicenseKey( AfGlobalData.Instance.m_kCharInfo.m_UID,OnRetAndroidLicenseKey));
	}
	#endregion

	private void OnRetAndroidLicenseKey(string JBoyData)
	{
		JsonTree tree = JsonTree.ReadTree( JBoyData );
		JsonObject JsonRoot = tree.AsObject;

		// The reply is read only when ret is 1. Each key is copied only if present, so a missing
		// key keeps the earlier value.
		int type = (int)JsonRoot[ "ret" ].AsNumber;
		if ( type == 1 )
		{
			string LicenseKey = "LicenseKey";
			string payload = "payload";
			if (JsonRoot.Contains(LicenseKey))
				_licenseKey = (string)JsonRoot[ LicenseKey ].AsString;
			if (JsonRoot.Contains(payload))
				_payload = (string)JsonRoot[ payload ].AsString;
		}
	}

    /// <summary>
    /// Prefers the lobby UI and falls back to the battle UI paths when no UI_Lobby object exists.
    /// Both fields stay null if neither is found.
    /// </summary>
    private void LoadRootAndParent()
    {
        UIRoot = GameObject.Find("UI_Lobby");
        UIParent = null;

        if (UIRoot)
        {
            UIParent = GameObject.Find("UI_Lobby/Camera/Anchor_Center");
        }
        else
        {
            UIRoot = GameObject.Find("Battle_UI");
            UIParent = GameObject.Find("Battle_UI/UICamera/MainUI/Anchor_Center");
        }
    }
    #region Dialog보석상점_Function
    private void LoadDialogShopJewel()
    {
        // Returns early once a dialog exists, so the call from ShowShopJewelList keeps a single
        // instance.
        if (m_kDialogShopJewel != null)
            return;

        GameObject kBuyJewelListObj = Resources.Load("Prefabs/UI/Shop/AfDialogJewel") as GameObject;
        if (kBuyJewelListObj != null)
        {
            LoadRootAndParent();

            kBuyJewelListObj = Instantiate(kBuyJewelListObj) as GameObject;
            m_kDialogShopJewel = kBuyJewelListObj.GetComponent<AfDialogShopJewel>();

            m_kDialogShopJewel.m_UIRoot = UIRoot.GetComponent<UIRoot>();
            m_kDialogShopJewel.gameObject.transform.parent = UIParent.transform;
            // Each dialog gets its own z offset under the shared anchor: -60 here, -300 for the
            // popup and -800 for the confirm dialog. ShowShopJewelList later moves this one to z
            // 15.
            m_kDialogShopJewel.gameObject.transform.localPosition = new Vector3(0, 0, -60f);

            m_kDialogShopJewel.ReSize();
            // Starts hidden. Items are added on first show, hence the flag reset.
            m_kDialogShopJewel.SetActive(false);
            _setJewelInfo = false;
        }
    }
    #endregion

    #region Dialog보석상점팝업_Function
    private void LoadDialogNotShowJewel()
    {
        if (m_kDialogNotShowJewel != null)
            return;

        GameObject kBuyJewelListObj = Resources.Load("Prefabs/UI/Shop/AfDialogPopupBuyJewel") as GameObject;
        if (kBuyJewelListObj != null)
        {
            LoadRootAndParent();

            kBuyJewelListObj = Instantiate(kBuyJewelListObj) as GameObject;
            m_kDialogNotShowJewel = kBuyJewelListObj.GetComponent<AfDialogPopupBuyJewel>();

            m_kDialogNotShowJewel.m_UIRoot = UIRoot.GetComponent<UIRoot>();
            m_kDialogNotShowJewel.gameObject.transform.parent = UIParent.transform;
            m_kDialogNotShowJewel.gameObject.transform.localPosition = new Vector3(0, 0, -300f);

            m_kDialogNotShowJewel.ReSize();
            m_kDialogNotShowJewel.SetActive(false);

            _setPopupJewelInfo = false;
        }
    }
    #endregion

    #region Dialog구매확인_Function
    private void LoadDialogConfirm()
    {
        if (m_kDialogConfirm != null)
            return;

        GameObject kBuyJewelConfirmObj = Resources.Load("Prefabs/UI/Shop/AfDialogBuyJewel") as GameObject;
        if (kBuyJewelConfirmObj != null)
        {
            LoadRootAndParent();

            kBuyJewelConfirmObj = Instantiate(kBuyJewelConfirmObj) as GameObject;
            m_kDialogConfirm = kBuyJewelConfirmObj.GetComponent<AfDialogBuyJewel>();

            m_kDialogConfirm.m_UIRoot = UIRoot.GetComponent<UIRoot>();
            m_kDialogConfirm.gameObject.transform.parent = UIParent.transform;
            m_kDialogConfirm.gameObject.transform.localPosition = new Vector3(0, 0, -800f);
            m_kDialogConfirm.gameObject.transform.localScale = new Vector3( 1f, 1f, 1f );

            m_kDialogConfirm.ReSize();
            m_kDialogConfirm.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// Only deactivates the dialogs. Unlike the hide-animation callbacks, it neither runs
    /// m_kHideAniDelegate nor touches the lobby overlay.
    /// </summary>
    public void HideAllDialog()
	{
		if (m_kDialogShopJewel != null)
		{
			m_kDialogShopJewel.SetActive(false);
		}

        if (m_kDialogNotShowJewel != null)
        {
            m_kDialogNotShowJewel.SetActive(false);
        }

        if (m_kDialogConfirm != null)
        {
            m_kDialogConfirm.SetActive(false);
        }
	}

	public void SetHideAniDelegate(DelegateFunc _delegate)
	{
		m_kHideAniDelegate = _delegate;
	}

    /// <summary>
    /// True picks the full shop list and false picks the popup list. Either way, a billing-support
    /// check then starts with the current license key and OnBackBtn.
    /// </summary>
    public void ShowShopJewel( bool bIsShop  )
    {
        if( bIsShop == true )
        {
            ShowShopJewelList();
        }
        else
        {
            ShowNotShopJewelList();
        }

        StartCoroutine( AfGlobalData.Instance.m_kGoogleIABEventListener.WaitForBillingSupported( _licenseKey, OnBackBtn  ));
    }

	private void ShowShopJewelList()
	{
		LoadDialogShopJewel();
		if ( m_kDialogShopJewel == null )
				return;

		m_kDialogShopJewel.SetActive( true );

        Vector3 kTemp = m_kDialogShopJewel.gameObject.transform.localPosition;
        kTemp.z = 15f;
		m_kDialogShopJewel.gameObject.transform.localPosition = kTemp;

		// Filled once per dialog instance, so later shows reuse the rows already added. Entries
		// whose type is 2 are left out of both lists.
		if ( _setJewelInfo == false )
		{
            if (AfGlobalData.Instance.m_kShopDataTable != null)
            {
                var AfJewelDataMap = AfGlobalData.Instance.m_kShopDataTable.GetJewelDataMap();
                foreach (var elem in AfJewelDataMap)
                {
                    AfJewelData AfJewelInfo = elem.Value;
					
					if( AfJewelInfo.type == 2 )
						continue;
						
                    m_kDialogShopJewel.SetJewelItem(AfJewelInfo.index, AfJewelInfo.jewel, AfJewelInfo.gold );
                }

                m_kDialogShopJewel.TableReposition();
            }

			_setJewelInfo = true;
		}

		// The delegates are reassigned on every show.
		m_kDialogShopJewel.SetBackBtnDelegate( OnBackBtn );
		m_kDialogShopJewel.SetBuyBtnDelegate( ShowBuyJewelConfirm );
			
		m_kDialogShopJewel.SetHideAniDelegate( OnShopJewelHideAniFinish );
		m_kDialogShopJewel.ShowAni();
	}

	/// <summary>
	/// Only starts the hide animation. Deactivation and the caller's delegate follow in
	/// OnShopJewelHideAniFinish.
	/// </summary>
	private void OnBackBtn()
	{
		m_kDialogShopJewel.HideAni();		
	}

	private void OnShopJewelHideAniFinish()
	{
		if ( m_kDialogShopJewel != null )
		{
			m_kDialogShopJewel.SetActive( false );
		}
		
		// The confirm dialog closes together with the list so it is not left open alone.
		if ( m_kDialogConfirm != null )
		{
			m_kDialogConfirm.SetActive( false );
		}

		if ( m_kHideAniDelegate != null )
		{
			m_kHideAniDelegate();
		}
	}

    private void ShowNotShopJewelList()
    {
        LoadDialogNotShowJewel();
        if (m_kDialogNotShowJewel == null)
            return;

        m_kDialogNotShowJewel.SetActive(true);
        
        if (_setPopupJewelInfo == false)
        {
            SetPopupShopJewelInfo();

            _setPopupJewelInfo = true;
        }

        m_kDialogNotShowJewel.SetBuyBtnDelegate(ShowBuyJewelConfirm);
        m_kDialogNotShowJewel.HideAniDelegates(OnNotShopJewelHideAniFinish);
        m_kDialogNotShowJewel.ShowAni();
    }

    private void SetPopupShopJewelInfo()
    {
        if (AfGlobalData.Instance.m_kShopDataTable != null)
        {
            var AfJewelDataMap = AfGlobalData.Instance.m_kShopDataTable.GetJewelDataMap();
            foreach (var elem in AfJewelDataMap)
            {
                AfJewelData AfJewelInfo = elem.Value;

				if( AfJewelInfo.type == 2 )
						continue;

                AfPopupBuyJewelInfo kInfo = new AfPopupBuyJewelInfo();

                // Popup rows use the map key as their index, while shop rows use the entry's own
                // index field. ShowBuyJewelConfirm looks the pack up with whichever value it
                // receives.
                kInfo.iIndex = elem.Key;
                kInfo.iCount = AfJewelInfo.jewel;
                kInfo.iGold = AfJewelInfo.gold;

                m_kDialogNotShowJewel.AddBuyJewelInfo(kInfo);
            }

            // Builds the popup rows in one pass after every info has been queued.
            m_kDialogNotShowJewel.AllBuyJewelAdd();
        }
    }

    private void OnNotShopJewelHideAniFinish()
    {
        if (m_kDialogNotShowJewel != null)
        {
            m_kDialogNotShowJewel.SetActive(false);
        }

        if (m_kDialogConfirm != null)
        {
            m_kDialogConfirm.SetActive(false);
        }

        if (m_kHideAniDelegate != null)
        {
            m_kHideAniDelegate();
        }
    }

	private void ShowBuyJewelConfirm( int a_iIndex  )
	{
		LoadDialogConfirm();
		if ( m_kDialogConfirm == null )
			return;
        
		// Stores the index for the OK handler. It then shows the loading indicator and asks the
		// billing listener for that item's inventory before the dialog appears.
		_jewelBuyIndex = a_iIndex;
		AfGlobalUI.Instance.ShowProtocolLoading();
		AfGlobalData.Instance.m_kGoogleIABEventListener.RequestAndroidInventory( _jewelBuyIndex );
		
		m_kDialogConfirm.SetActive( true );
		m_kDialogConfirm.transform.localScale = Vector3.one;
		m_kDialogConfirm.SetBtnDelegate( OnBuyJewelConfirmOkBtn, OnBuyJewelConfirmCancelBtn );
		m_kDialogConfirm.SetHideAniDelegate( OnBuyJewelConfirmHideAniFinish );
		
		// Shows the pack's jewel count. For example, an index whose entry has jewel 100 shows 100.
		AfJewelData kInfo = AfGlobalData.Instance.m_kShopDataTable.GetJewelData( _jewelBuyIndex );
		
		m_kDialogConfirm.SetJewelCount( kInfo.jewel );
		m_kDialogConfirm.ShowAni();

        // Darkens the lobby behind the confirm dialog. OnBuyJewelConfirmHideAniFinish turns the
        // same overlay off.
        AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        if (kLogic)
        {
            kLogic.m_kDialogBlack.SetActive(true);
        }
	}

	private void OnBuyJewelConfirmHideAniFinish()
	{
        AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        if (kLogic)
        {
            kLogic.m_kDialogBlack.SetActive(false);
        }

		m_kDialogConfirm.SetActive( false );
	}
	
	private void OnBuyJewelConfirmOkBtn()
	{
		string strShop = "SHOP";
		// When it exits, the billing listener calls OnBuyJewelConfirmHideAniFinish, which removes
		// the overlay and closes the confirm dialog.
		AfGlobalData.Instance.m_kGoogleIABEventListener.SetExitDeletgate( OnBuyJewelConfirmHideAniFinish );
		AfGlobalData.Instance.m_kGoogleIABEventListener.SendBuyJewelPrime31( strShop, _jewelBuyIndex, _payload );
	}

	private void OnBuyJewelConfirmCancelBtn()
	{
		m_kDialogConfirm.HideAni();
	}

	public IEnumerator SendBuyJewelEditor( int index)
	{
		AfGlobalUI.Instance.ShowProtocolLoading( 1f );
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyJewel( UID, index, RetBuyJewel ));
	}

	private void RetBuyJewel( string JBoyData )
	{
		AfGlobalUI.Instance.HideProtocolLoading();

		JsonTree tree = JsonTree.ReadTree( JBoyData );
		JsonObject JsonRoot = tree.AsObject;

		// On ret 1, the server's jewel total replaces the local one, the lobby panel animates to
		// it over 0.5 seconds, and the confirm dialog hides. Otherwise a non-empty reason is shown
		// and the dialog stays open.
		int type = (int)JsonRoot[ "ret" ].AsNumber;
		if ( type == 1 )
		{
			int iJewel = (int)JsonRoot[ "jewel" ].AsNumber;

			AfGlobalData.Instance.m_kCharInfo.m_iJewel = iJewel;
			
            AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
            if (kLogic)
            {
                StartCoroutine(kLogic.m_kDialogCharInfo.ShowEffectChangeJewel(0.5f,
                                                                                AfGlobalData.Instance.m_kCharInfo.m_iJewel));
            }
			
			m_kDialogConfirm.HideAni();
		}
		else
		{
			string reason = (string)JsonRoot[ "reason" ].AsString;
			if ( string.IsNullOrEmpty( reason ) == false )
			{
				AfGlobalUI.Instance.ShowMsgBox( reason );
			}
		}
	}
}
