/*
 * Runs one inventory-purchase dialog in two modes. ShowLackInventory opens a full-inventory prompt
 * with expand, sell and synthesize buttons, and ShowBuyInventory opens a direct expansion offer
 * with OK and Cancel. Buttons set flags and start the hide animation, and the finished-animation
 * handlers read those flags to open a confirm box, the jewel shop or a caller delegate. A
 * confirmed purchase goes to the server, whose reply overwrites the jewel count and inventory cap.
 * m_bBuyInventory records which mode opened last, and that decides how the reply continues.
 */
using UnityEngine;
using System.Collections;
using Jboy;

public class AfBuyInventory : MonoSingletonPersistent<AfBuyInventory>
{
    /// <summary>
    /// ShowLackInventory loads this dialog if it is missing, but ShowBuyInventory uses it as it
    /// stands.
    /// </summary>
    public AfDialogBuyInventory m_kDialogBuyInventory;
    public delegate void DelegateFunc();
    /// <summary>
    /// Caller callback for expansion mode, run after a clean close or after the product error box.
    /// </summary>
    DelegateFunc m_kHideAniDelegate;
    /// <summary>
    /// These three delegates are set by SetLackHideAniDelegate for full-inventory mode. Expansion
    /// runs once the cap covers the items, and sell or synthesis runs after the dialog hides
    /// following that button.
    /// </summary>
    DelegateFunc m_kExpansionHideAniDelegate;
    DelegateFunc m_kSellHideAniDelegate;
    DelegateFunc m_kSynthesisHideAniDelegate;

    /// <summary>
    /// True when ShowBuyInventory opened the dialog and false when ShowLackInventory did.
    /// RetBuyInventory branches on this value.
    /// </summary>
    bool m_bBuyInventory;
    /// <summary>
    /// Sell and synthesis flags record which button closed the full-inventory dialog, so the
    /// matching delegate runs after the animation.
    /// </summary>
    bool m_bSellBtn;
    bool m_bSynthesisBtn;
    /// <summary>
    /// The expansion button sets exactly one of these two flags. The hide-animation handler
    /// consumes them to pick the confirm box or the lack-of-jewels box.
    /// </summary>
    bool m_bShowMsgBuyInventory;
    bool m_bShowMsgLackJewel;
    /// <summary>
    /// Error flags for expansion mode, read and cleared in OnFinishedBuyInventoryHideAni.
    /// </summary>
    bool m_bBuyInventoryError;
    bool m_bSendError;

    /// <summary>
    /// True while a purchase request is in flight.
    /// </summary>
    bool m_bSend;

    public override void Init()
    {
        LoadDialog();
    }

    void LoadDialog()
    {
        // The lobby UI is tried first, and the battle UI root and its anchor are the fallback.
        GameObject root = GameObject.Find("UI_Lobby");

        GameObject anchor = null;
        if (root)
        {
            anchor = GameObject.Find("UI_Lobby/Camera/Anchor_Center");
        }
        else
        {
            root = GameObject.Find("Battle_UI");
            anchor = GameObject.Find("Battle_UI/UICamera/MainUI/Anchor_Center");
        }


        GameObject prefab = Resources.Load("Prefabs/UI/Shop/AfDialogInventory") as GameObject;

        if (prefab != null)
        {
            prefab = Object.Instantiate(prefab) as GameObject;

            m_kDialogBuyInventory = prefab.GetComponent<AfDialogBuyInventory>();
            m_kDialogBuyInventory.m_UIRoot = root.GetComponent<UIRoot>();

            m_kDialogBuyInventory.gameObject.transform.parent = anchor.transform;
            m_kDialogBuyInventory.gameObject.transform.localPosition = new Vector3(0, 0, -60);

            m_kDialogBuyInventory.ReSize();
        }
    }

    public void SetHideAniDelegate(DelegateFunc _delegate)
    {
        m_kHideAniDelegate = _delegate;
    }

    public void SetLackHideAniDelegate(DelegateFunc _Expansion, DelegateFunc _Sell, DelegateFunc _Synthesis)
    {
        m_kExpansionHideAniDelegate = _Expansion;
        m_kSellHideAniDelegate = _Sell;
        m_kSynthesisHideAniDelegate = _Synthesis;
    }

    public void HideAllDialog()
    {
        if (m_kDialogBuyInventory == null) return;

        m_kDialogBuyInventory.SetActive(false);
    }

    ////////////////////////////////////////////////////////////////////////////
    //1. 인벤토리 하드코딩 부족
    public void ShowLackInventory()
    {
        if (m_kDialogBuyInventory == null)
        {
            LoadDialog();
        }

        // Marks full-inventory mode, so a later purchase reply rechecks the item count instead of
        // only closing the dialog.
        m_bBuyInventory = false;

        m_kDialogBuyInventory.SetActive(true);

        m_kDialogBuyInventory.SetBtnGroupType(AfDialogBuyInventory.eBtnType.e3Btn);

        // HideAni 종료후 곧바로 반응하는 부분
        m_kDialogBuyInventory.SetHideAniDelegate(OnFinishedLackInventoryHideAni);

        // 버튼이 눌렸을때 , HideAni 실행하는 부분.
        m_kDialogBuyInventory.SetBtnGroup1Delegate(OnLackInventoryExpansionBtn, OnLackInventorySellBtn, OnLackInventorySynthesisBtn);

        // 다이얼 로그 설정
        // 타이틀 write
        string Title = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eWordTable.INVENTORY);
        m_kDialogBuyInventory.SetTitle(Title);

        // 설명   set
        string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eStringTable.STRING_SHOP_INVEN_2);
        m_kDialogBuyInventory.SetDesc(Desc);

        int InvenCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount();
        int MaxInventoryCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount;

        m_kDialogBuyInventory.SetInventoryCount(InvenCount, MaxInventoryCount);
        // The second value is the balance after paying. For example, 50 jewels at a price of 30
        // show 50 and 20.
        m_kDialogBuyInventory.SetJewelCount(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel - MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel);

        m_kDialogBuyInventory.ShowAni();
    }

    /// <summary>
    /// Runs after the full-inventory dialog hides, which it does before any box opens. Lack of
    /// jewels is checked before the confirm flag. The sell and synthesis checks are separate ifs,
    /// so both delegates would run if both flags were set.
    /// </summary>
    void OnFinishedLackInventoryHideAni()
    {
        HideBuyInventory();

        if (m_bShowMsgLackJewel == true)
        {
            m_bShowMsgLackJewel = false;
            string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10096);
            // Cancel on either box reopens the full-inventory dialog through OnMsgBoxCancelBtn.
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(Desc, OnMsgLackJewelOkBtn, OnMsgBoxCancelBtn);
        }
        else if (m_bShowMsgBuyInventory == true)
        {
            m_bShowMsgBuyInventory = false;
            string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10091);
            int Jewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel;
            int Count = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventorycount;
            // Fills the placeholders in the string. With a price of 30 and a count of 5, "1%"
            // becomes "30" and "2%" becomes "5".
            Desc = Desc.Replace("1%", Jewel.ToString());
            Desc = Desc.Replace("2%", Count.ToString());

            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(Desc, OnMsgBuyInventoryOkBtn, OnMsgBoxCancelBtn);
        }
        else
        {
            if (m_bSellBtn == true && m_kSellHideAniDelegate != null)
            {
                m_bSellBtn = false;
                m_kSellHideAniDelegate();
            }
            if (m_bSynthesisBtn == true && m_kSynthesisHideAniDelegate != null)
            {
                m_bSynthesisBtn = false;
                m_kSynthesisHideAniDelegate();
            }
        }
    }
    /// <summary>
    /// The choice is made at click time by a strict less-than. With price 30, a balance of 29 gets
    /// the lack-of-jewels box, while 30 gets the confirm box.
    /// </summary>
    void OnLackInventoryExpansionBtn()
    {
        //2. 구매가 안되는 경우
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel < MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel)
        {
            m_bShowMsgLackJewel = true;
        }
        else
        {
            m_bShowMsgBuyInventory = true;
        }

        // 현재창 숨기기
        m_kDialogBuyInventory.HideAni();
    }

    /// <summary>
    /// Opens the jewel shop outside shop-scene mode. Closing it leads to
    /// OnFinishedShopJewelHideAni.
    /// </summary>
    void OnMsgLackJewelOkBtn()
    {
        // AfBuyJewel
        MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate(OnFinishedShopJewelHideAni);
        MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel(false);
    }


    /// <summary>
    /// m_bBuyInventory is still false here, so the reply follows the full-inventory path through
    /// CheckInventoryCount.
    /// </summary>
    void OnMsgBuyInventoryOkBtn()
    {
        // 서버에 구입 요청
        StartCoroutine(SendBuyInventory());
    }

    void OnMsgBoxCancelBtn()
    {
        ShowLackInventory();
    }

    /// <summary>
    /// Runs when the jewel shop closes, whether or not anything was bought. With 52 items and a cap
    /// of 50 the prompt reopens, while an equal count counts as fitting and runs the expansion
    /// delegate.
    /// </summary>
    void OnFinishedShopJewelHideAni() // 재화 구입시..
    {
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount < MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount())
        {
            ShowLackInventory();
        }
        else			// 구매 성공후 반응하는 부분
        {
            if (m_kExpansionHideAniDelegate != null)
            {
                m_kExpansionHideAniDelegate();
            }
        }
    }

    /// <summary>
    /// Sell and synthesis only set their flag and hide the dialog. Their delegates run from
    /// OnFinishedLackInventoryHideAni.
    /// </summary>
    void OnLackInventorySellBtn()
    {
        m_bSellBtn = true;
        m_kDialogBuyInventory.HideAni();
    }

    void OnLackInventorySynthesisBtn()
    {
        m_bSynthesisBtn = true;
        m_kDialogBuyInventory.HideAni();
    }

    ////////////////////////////////////////////////////////////////////////////
    //2. 인벤토리 확장으로 접속
    public void ShowBuyInventory(bool bShopScenes)
    {
        // Marks expansion mode, so the reply closes the dialog via its hide animation.
        m_bBuyInventory = true;
        m_kDialogBuyInventory.SetActive(true);

        // The shop scene turns the box collider off, and other scenes turn it on.
        if (bShopScenes == true)
            m_kDialogBuyInventory.GetComponent<BoxCollider>().enabled = false;
        else
            m_kDialogBuyInventory.GetComponent<BoxCollider>().enabled = true;

        m_kDialogBuyInventory.SetBtnGroupType(AfDialogBuyInventory.eBtnType.e2Btn);

        // HideAni 종료후 곧바로 반응하는 부분
        m_kDialogBuyInventory.SetHideAniDelegate(OnFinishedBuyInventoryHideAni);

        // 버튼이 눌렸을때 , HideAni 실행하는 부분.
        m_kDialogBuyInventory.SetBtnGroup2Delegate(OnBuyInventoryOkBtn, OnBuyInventoryCancelBtn);

        // 다이얼 로그 설정
        // 타이틀 write
        string Title = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eWordTable.INVENTORY_EXPANSION);
        m_kDialogBuyInventory.SetTitle(Title);

        int InvenCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount();
        int MaxInventoryCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount;

        m_kDialogBuyInventory.SetInventoryCount(InvenCount, MaxInventoryCount);


        int Price = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel;
        int DescCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventorycount;

        m_kDialogBuyInventory.SetDesc(Price, DescCount);
        // Same pair as in full-inventory mode: the current jewels and the jewels after paying the
        // expansion price.
        m_kDialogBuyInventory.SetJewelCount(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel - MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel);

        m_kDialogBuyInventory.ShowAni();
    }

    void HideBuyInventory()
    {
        if (m_kDialogBuyInventory == null) return;

        m_kDialogBuyInventory.SetActive(false);
    }


    /// <summary>
    /// Runs when the expansion dialog hides. If both error flags are set, the product-data flag
    /// wins, and each flag is cleared before its box opens.
    /// </summary>
    void OnFinishedBuyInventoryHideAni()
    {
        HideBuyInventory();

        if (m_bBuyInventoryError == true)
        {
            m_bBuyInventoryError = false;
            string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10200);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(Desc, OnMsgBoxOkDelegate);
        }
        else if (m_bSendError == true)
        {
            m_bSendError = false;
            string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(Desc, OnError);
        }
        else
        {
            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }
    void OnMsgBoxOkDelegate()
    {
        if (m_kHideAniDelegate != null)
        {
            m_kHideAniDelegate();
        }
    }

    /// <summary>
    /// Ignores OK while a request is in flight.
    /// </summary>
    void OnBuyInventoryOkBtn()
    {
        if (m_bSend == true)
            return;

        StartCoroutine(SendBuyInventory());
    }

    void OnBuyInventoryCancelBtn()
    {
        m_kDialogBuyInventory.HideAni();
    }

    //////////////////////////////////////////////////////////////////////////////



    public IEnumerator SendBuyInventory()
    {
        // m_bSend stays set until RetBuyInventory finishes, whether the reply is a success or a
        // failure.
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
        m_bSend = true;

        long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendBuyInventory(UID, new Protocall.RecvFuncXML(RetBuyInventory)));
    }

    /// <summary>
    /// The reply is JSON with "ret", plus "jewel" and "inventory" on success or "reason" on
    /// failure. The server totals overwrite the local values and the lobby UI is refreshed.
    /// </summary>
    void RetBuyInventory(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        JsonTree stringJason = JsonTree.ReadTree(JBoyData);
        JsonObject RetJson = stringJason.AsObject;

        // 1. 성공
        int ret = (int)RetJson["ret"].AsNumber;
        if (ret == (int)Protocall.RES_MSG.RES_OK)
        {
            MetapsAnalyticsScript.TrackSpend("Inventory", "Jewel", MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iInventoryJewel);
            
            int TotalJewel = (int)RetJson["jewel"].AsNumber;
            int MaxInventoryCount = (int)RetJson["inventory"].AsNumber;

            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount = MaxInventoryCount;

            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = TotalJewel;

            MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();

            // 1-1. 인벤토리 확장 시도시
            if (m_bBuyInventory == true)
            {
                m_kDialogBuyInventory.HideAni();
            }
                // 1-2. 부족한 인벤토리 확장시
            else
            {
                // In full-inventory mode the dialog already hid before the confirm box, so no hide
                // animation will run. The count is checked directly instead.
                CheckInventoryCount();
            }
        }
        // 2. 실패
        else
        {
            int reason = (int)RetJson["reason"].AsNumber;

            if (reason == (int)Protocall.RES_ERRORMSG.ERR_PRODUCT_DATA)
            {
                m_bBuyInventoryError = true;
            }
            else
            {
                m_bSendError = true;
            }

            // On failure in expansion mode the dialog's hide animation delivers the message box.
            // In full-inventory mode the dialog is already hidden, so the message box is shown here
            // and its OK reopens the full-inventory dialog (or runs the fatal path on a send error).
            if (m_bBuyInventory == true)
            {
                m_kDialogBuyInventory.HideAni();
            }
            else if (m_bBuyInventoryError == true)
            {
                // Cleared here because no hide animation will consume the flag in this mode. OK on
                // this box reopens the full-inventory dialog.
                m_bBuyInventoryError = false;
                string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10200);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(Desc, OnMsgBoxCancelBtn);
            }
            else
            {
                m_bSendError = false;
                string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(Desc, OnError);
            }
        }

        // Cleared on every path, so OK works again after any reply.
        m_bSend = false;
    }

    /// <summary>
    /// Items above the cap reopen the full-inventory dialog. For example, after a cap of 50 becomes
    /// 55 with 52 items, the dialog hides and the expansion delegate runs.
    /// </summary>
    void CheckInventoryCount()	//현재 인벤토리 수 중심
    {
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount < MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount())
        {
            ShowLackInventory();
        }
        else
        {
            HideBuyInventory();

            if (m_kExpansionHideAniDelegate != null)
            {
                m_kExpansionHideAniDelegate();
            }
        }
    }

    /// <summary>
    /// Reached from the send-error box. It releases the lobby logic if found, destroys the global
    /// data and UI singletons, stops all sound and loads the DataDownLoad scene.
    /// </summary>
    void OnError()
    {
        m_bSendError = false;

        // 2. 로비로 리턴
        GameObject LobbyLogic = GameObject.Find("LobbyLogic");
        if (LobbyLogic != null)
        {
            AfLobbyLogic afLobbyLogic = LobbyLogic.GetComponent<AfLobbyLogic>();
            if (afLobbyLogic != null)
            {
                afLobbyLogic.Release();
            }
        }

        // 4. 싱글톤 메니져 삭제.
        Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
        Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);

        // 5. 사운드 삭제
        MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll();

        // 6. 데이타 다운로드 씬으로 이동
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
    }
}
