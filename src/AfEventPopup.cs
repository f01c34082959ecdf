/*
 * Shows an event popup over either the lobby or the battle UI, then leads the player into one of
 * two follow-ups: a jewel purchase list filtered by a shop group, or a jump to the gacha scene.
 * Init builds the three dialogs from prefabs under the current scene's center anchor, hides them,
 * and requests a license key and payload that the purchase path later hands to the billing
 * listener. ShowEventPopup loads the event image, fills the popup, and wires its OK and
 * hide-animation callbacks by event type. Boolean flags set by the OK handlers decide what each
 * hide-animation callback does next. When the popup closes with no follow-up, or the jewel list
 * closes, the delegate registered through HideAniEventPopupDelegate is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Jboy;

public class AfEventPopup : MonoSingletonPersistent<AfEventPopup>
{
    /// <summary>
    /// Signature shared by every button and hide-animation callback this class hands to the
    /// dialogs.
    /// </summary>
    public delegate void DelegateFunc();

    private AfDialogEventPopup m_kDialogEventPopup;
    private AfDialogEventBuyJewel m_kDialogEventBuyJewel;
    private AfDialogBuyJewel m_kDialogConfirm;

    /// <summary>
    /// Outside listener called when the popup closes with no follow-up, or when the jewel list
    /// closes; when it is null those paths just end.
    /// </summary>
    private DelegateFunc m_kHideAniDelegate;

    /// <summary>
    /// Set on each ShowEventPopup; only the gacha path reads it, to swap the battle-reward music
    /// for the world music before leaving for the gacha scene.
    /// </summary>
    private bool m_bBattleReward;
    /// <summary>
    /// Set by the buy-path OK button and cleared in the hide-animation callback, which opens the
    /// jewel list when it is set and calls the outside delegate otherwise.
    /// </summary>
    private bool m_bEventBuyJewel;
    /// <summary>
    /// Plays the same role as m_bEventBuyJewel, but for the gacha path.
    /// </summary>
    private bool m_bEventGacha;

    /// <summary>
    /// Shop group taken from non-gacha event data; SetShopJewelInfo lists only jewel entries of
    /// this group.
    /// </summary>
    private int m_iShopGroupIndex;
    /// <summary>
    /// Shop index picked in OnBuyBtn and sent with the purchase request in OnBuyJewelOkBtn.
    /// </summary>
    private int m_iBuyJewelIndex;

    /// <summary>
    /// Both stay empty until OnRetAndroidLicenseKey fills them; an empty key stops
    /// ShowEventBuyJewelList from starting the billing-support wait.
    /// </summary>
    private string _licenseKey = string.Empty;
    private string _payload = string.Empty;

    /// <summary>
    /// Holds the most recently loaded event image, overwritten on each ShowEventPopup.
    /// </summary>
    private Texture2D m_kEventTexture = null;

    public override void Init()
    {
        GameObject lobby = GameObject.Find("UI_Lobby");
        GameObject goAnchor_Center = null;

        // If a lobby root exists the dialogs attach to its center anchor; otherwise the battle UI
        // hierarchy is used.
        if (lobby)
        {
            goAnchor_Center = GameObject.Find("UI_Lobby/Camera/Anchor_Center");
        }
        // Battle
        else
        {
            lobby = GameObject.Find("Battle_UI");
            goAnchor_Center = GameObject.Find("Battle_UI/UICamera/MainUI/Anchor_Center");
        }

        // Popup
        GameObject goEventPopup = Resources.Load("Prefabs/UI/AfUIControls/AfDialogEventPopup") as GameObject;
        if (goEventPopup != null)
        {
            goEventPopup = Instantiate(goEventPopup) as GameObject;
            m_kDialogEventPopup = goEventPopup.GetComponent<AfDialogEventPopup>();
            m_kDialogEventPopup.m_UIRoot = lobby.GetComponent<UIRoot>();
            m_kDialogEventPopup.gameObject.transform.parent = goAnchor_Center.transform;
            // The three dialogs get distinct z offsets of -100, -120 and -140 under the same
            // anchor.
            m_kDialogEventPopup.gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
            m_kDialogEventPopup.ReSize();
        }

        // Buyjewl
        GameObject goEventBuyJewl = Resources.Load("Prefabs/UI/Shop/AfDialogEventBuyJewel") as GameObject;
        if (goEventBuyJewl != null)
        {
            goEventBuyJewl = Instantiate(goEventBuyJewl) as GameObject;

            m_kDialogEventBuyJewel = goEventBuyJewl.GetComponent<AfDialogEventBuyJewel>();
            m_kDialogEventBuyJewel.m_UIRoot = lobby.GetComponent<UIRoot>();
            m_kDialogEventBuyJewel.gameObject.transform.parent = goAnchor_Center.transform;
            m_kDialogEventBuyJewel.gameObject.transform.localPosition = new Vector3(0f, 0f, -120f);
            m_kDialogEventBuyJewel.ReSize();
        }

        // Confirm
        GameObject goDialogConfirm = Resources.Load("Prefabs/UI/Shop/AfDialogBuyJewel") as GameObject;
        if (goDialogConfirm != null)
        {
            goDialogConfirm = Instantiate(goDialogConfirm) as GameObject;

            m_kDialogConfirm = goDialogConfirm.GetComponent<AfDialogBuyJewel>();
            m_kDialogConfirm.m_UIRoot = lobby.GetComponent<UIRoot>();
            m_kDialogConfirm.gameObject.transform.parent = goAnchor_Center.transform;
            m_kDialogConfirm.gameObject.transform.localPosition = new Vector3(0f, 0f, -140f);
            m_kDialogConfirm.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            m_kDialogConfirm.ReSize();
        }

        // The dialogs stay hidden after setup until a show method activates one of them.
        HideAllDialog();

        // Runs on this object as a coroutine; the reply arrives in OnRetAndroidLicenseKey.
        StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendReqAndroidLicenseKey(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID, OnRetAndroidLicenseKey));
    }

    private void OnRetAndroidLicenseKey(string JBoyData)
    {
        JsonTree rTree = JsonTree.ReadTree(JBoyData);
        JsonObject rObject = rTree.AsObject;

        // On any result other than OK the key and payload stay as they were, and even on OK each
        // is copied only if the reply holds that field.
        int iRet = (int)rObject["ret"].AsNumber;

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            string strLicenseKey = "LicenseKey";
            string strPayload    = "payload";
            if (rObject.Contains(strLicenseKey))
                _licenseKey = rObject[strLicenseKey].AsString;
            if (rObject.Contains(strPayload))
                _payload = rObject[strPayload].AsString;
        }
    }

	private void HideAllDialog()
    {
        m_kDialogEventBuyJewel.SetActive(false);
        m_kDialogEventPopup.SetActive(false);
        m_kDialogConfirm.SetActive(false);
    }

    public void HideAniEventPopupDelegate(DelegateFunc _delegate)
    {
        // Replaces any delegate set before, so there is only one listener at a time.
        m_kHideAniDelegate = _delegate;
    }

    public IEnumerator ShowEventPopup(int a_iIndex, bool a_bBattleReward)
    {
        AfEventPopupData kData = MonoSingletonPersistent<AfEventPopupDataTable>.Instance.GetEventPopupData(a_iIndex);
        // An index with no table entry shows nothing and ends the coroutine.
        if (kData != null)
        {
            string kPath = string.Format("{0}Event/{1}", MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath, kData.kImgName);


            string klocalPath = string.Format("file://{0}", kPath);

            // Waits until the image has loaded so that SetImg below receives the new texture.
            yield return StartCoroutine(LoadEventImg(klocalPath));

            m_bBattleReward = a_bBattleReward;
            
            m_kDialogEventPopup.SetActive(true);
            m_kDialogEventPopup.SetImg(m_kEventTexture);
            m_kDialogEventPopup.SetTitle(kData.kTitle);

            string kDesc = kData.kDesc;
            // Turns the two-character sequence backslash-n stored in the table into real line
            // breaks.
            kDesc = kDesc.Replace("\\n", "\n");

            if (kData.iType == 2)
            {
                // For gacha events the token "1%" is swapped for the level, e.g. "Lv 1%" with iLv
                // 30 becomes "Lv 30".
                kDesc = kDesc.Replace("1%", kData.iLv.ToString());
            }

            m_kDialogEventPopup.SetDesc(kDesc);

            // Type 2 takes the gacha path; any other type takes the jewel purchase path and
            // records its shop group.
            if (kData.iType == 2)
            {
                m_kDialogEventPopup.HideAniDelegates(OnFinishedEventGachaHideAni);
                m_kDialogEventPopup.OkBtnDelegates(OnEventGachaOkBtn);
            }
            else
            {
                m_iShopGroupIndex = kData.iGroup;
                m_kDialogEventPopup.HideAniDelegates(OnFinishedEventBuyJewelHideAni);
                m_kDialogEventPopup.OkBtnDelegates(OnEventBuyJewelOkBtn);
            }

            m_kDialogEventPopup.ShowAni();
            
            // The black backdrop stays on while the popup is open and is hidden again by whichever
            // path ends the flow.
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
            MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
        }
    }

    private IEnumerator LoadEventImg(string a_kPath)
    {
        using( WWW www = new WWW(a_kPath)) 
        {
            yield return www;
            // On error the path and message are logged, but the texture is still taken from the
            // request.
            if (www.error != null)
            {
                MonoSingletonPersistent<AFServerLog>.Instance.EventLog(a_kPath, www.error.Trim());
            }

            m_kEventTexture = www.texture;
        }
    }

    // 구입 ///////////////////////////////////////////////////////////////
    private void OnEventBuyJewelOkBtn()
    {
        m_bEventBuyJewel = true;

        // The popup's hide-animation callback, OnFinishedEventBuyJewelHideAni, sees the flag and
        // opens the jewel list.
        m_kDialogEventPopup.HideAni();
    }

    private void OnEventBuyJewelCancelBtn()
    {
        // Asks for confirmation with output string 10172; OK hides the backdrop and closes the
        // popup with no flag set, so the outside delegate runs afterwards.
        string msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10172);
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(msg, OnEventBuyJewelCancelMsgBoxOkBtn, null);
    }

    private void OnEventBuyJewelCancelMsgBoxOkBtn()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

        m_kDialogEventPopup.HideAni();
    }

    private void OnFinishedEventBuyJewelHideAni()
    {
        m_kDialogEventPopup.SetActive(false);

        if (m_bEventBuyJewel)
        {
            // Cleared before the list opens so that a later close of the popup goes to the outside
            // delegate.
            m_bEventBuyJewel = false;

            ShowEventBuyJewelList();
        }
        else
        {
            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }

    // 가챠 ///////////////////////////////////////////////////////////////
    private void OnEventGachaOkBtn()
    {
        m_bEventGacha = true;
        // The global flag is set as well as the local one, so the gacha side can see the entry
        // came from an event.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventGacha = true;

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();

        // The popup is not animated out here; WaitGachaHideAni calls the finish handler directly
        // after a delay.
        StartCoroutine(WaitGachaHideAni());
    }


    IEnumerator WaitGachaHideAni()
    {
        // Gives the loading overlay half a second before the backdrop is hidden and the scene
        // switch starts.
        yield return new WaitForSeconds(0.5f);

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
        OnFinishedEventGachaHideAni();
    }



    private void OnEventGachaCancelBtn()
    {
        string msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10172);
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(msg, OnEventGachaCancelMsgBoxOkBtn, null);
    }

    private void OnEventGachaCancelMsgBoxOkBtn()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

        m_kDialogEventPopup.HideAni();
    }

    private void OnFinishedEventGachaHideAni()
    {
        m_kDialogEventPopup.SetActive(false);

        // The gacha branch acts only when LobbyLogic exists. From battle, nothing else happens
        // after the popup is deactivated, and m_bEventGacha is cleared either way.
        if (m_bEventGacha) 
        {
            m_bEventGacha = false;
            GameObject lobbyLogic = GameObject.Find("LobbyLogic");
            if (lobbyLogic)
            {
                AfLobbyLogic lobby = lobbyLogic.GetComponent<AfLobbyLogic>();
                if (lobby != null)
                {
                    // After a battle reward, the reward music fades out over 0.5 s and the world
                    // music loops in its place.
                    if (m_bBattleReward)
                    {
                        m_bBattleReward = false;
                        MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, 0.5f);
                        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0, 0.5f);
                    }

                    lobby.m_iCurrScenes = 6;
                    lobby.ShowMenu();

                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iEventGacha = true;
                    MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn((int)AfGlobalVar.MenuSelectBtn.Gacha);
                    // The lobby menu and the gacha button are set first, then the Gacha scene
                    // loads asynchronously.
                    MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Gacha");    
                }
        
            }
        }
        else
        {
            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }

    // Shop 구입///////////////////////////////////////////////////////////////



    private void ShowEventBuyJewelList() 
    {
        m_kDialogEventBuyJewel.SetActive(true);
       
        SetShopJewelInfo();

        m_kDialogEventBuyJewel.BuyBtnDelegates(OnBuyBtn);
        m_kDialogEventBuyJewel.HideAniDelegates(OnFinishedHideAniEventBuyJewelList);

        m_kDialogEventBuyJewel.ShowAni();

        // The billing-support wait starts only once a license key has arrived; when it ends it
        // runs OnBuyJewelConfirmHideAniFinish.
        if (!string.IsNullOrEmpty(_licenseKey))
            StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGoogleIABEventListener.WaitForBillingSupported(_licenseKey, OnBuyJewelConfirmHideAniFinish));
        
    }

    private void SetShopJewelInfo()
    {
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopDataTable != null)
        {
            Dictionary<int, AfJewelData> kDataMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopDataTable.GetJewelDataMap();

            foreach (var kValue in kDataMap)
            {
                AfJewelData kData = kValue.Value;
                // Stock-type entries and entries of other shop groups are skipped.
                if (kData.type == (int)Global.JewelStock.Stock)
                {
                    continue;
                }

                if (kData.group != m_iShopGroupIndex)
                {
                    continue;
                }

                AfEventBuyJewelInfo kInfo = new AfEventBuyJewelInfo();
                kInfo.iIndex    = kValue.Key;
                // Count shown is the base amount without the bonus, e.g. jewel 110 and addcount 10
                // give count 100 plus 10 added.
                kInfo.iCount    = kValue.Value.jewel - kValue.Value.addcount;
                kInfo.iGold     = kValue.Value.gold;
                kInfo.iAddCount = kValue.Value.addcount;

                m_kDialogEventBuyJewel.AddBuyJewelInfo(kInfo);
            }

            // Called once after every matching entry has been queued.
            m_kDialogEventBuyJewel.AllBuyJewelAdd();
        }
    }

    private void OnBuyBtn(int a_iIndex)
    {
        AfJewelData data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopDataTable.GetJewelData(a_iIndex);
        // An unknown index ignores the tap and leaves the stored index unchanged.
        if (data == null)
        {
            return;
        }

        m_iBuyJewelIndex = a_iIndex;

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
        // Inventory is requested for the chosen index while the confirm dialog shows the full
        // jewel total, bonus included.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGoogleIABEventListener.RequestAndroidInventory(m_iBuyJewelIndex);
        
        ShowBuyJewelConfirm(data.jewel);
    }


    private void OnFinishedHideAniEventBuyJewelList()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

        m_kDialogEventBuyJewel.SetActive(false);

        if (m_kHideAniDelegate != null)
        {
            m_kHideAniDelegate();
        }
    }

    private void ShowBuyJewelConfirm(int a_iCount)
    {
        m_kDialogConfirm.SetActive(true);
        // Scale is reset to one each time before the show animation plays.
        m_kDialogConfirm.transform.localScale = Vector3.one;

        m_kDialogConfirm.SetHideAniDelegate(OnBuyJewelConfirmHideAniFinish);
        m_kDialogConfirm.SetBtnDelegate(OnBuyJewelOkBtn, OnBuyJewelCancelBtn);
        m_kDialogConfirm.SetJewelCount(a_iCount);

        m_kDialogConfirm.ShowAni();
    }

    private void OnBuyJewelOkBtn()
    {
        string kType = "EVENT";

        // When the billing listener exits, the confirm dialog is closed through the same finish
        // handler.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGoogleIABEventListener.SetExitDeletgate(OnBuyJewelConfirmHideAniFinish);
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGoogleIABEventListener.SendBuyJewelPrime31(kType, m_iBuyJewelIndex, _payload);
    }

    private void OnBuyJewelCancelBtn()
    {
        GameObject goLobby = GameObject.Find("LobbyLogic");
        AfLobbyLogic lobby = goLobby ? goLobby.GetComponent<AfLobbyLogic>() : null;
        // In battle there is no LobbyLogic, so only the confirm animation plays; its hide callback
        // then deactivates it.
        if (lobby)
        {
            lobby.m_kDialogBlack.SetActive(false);
        }

        m_kDialogConfirm.HideAni();
    }

    /// <summary>
    /// Reached from the confirm dialog's hide animation, the billing exit delegate or the
    /// billing-support wait; each time it clears the lobby black dialog and deactivates the confirm
    /// dialog.
    /// </summary>
    private void OnBuyJewelConfirmHideAniFinish()
    {
        GameObject goLobby = GameObject.Find("LobbyLogic");
        AfLobbyLogic lobby = goLobby ? goLobby.GetComponent<AfLobbyLogic>() : null;
        if (lobby)
        {
            lobby.m_kDialogBlack.SetActive(false);
        }

        m_kDialogConfirm.SetActive(false);
    }

    /// <summary>
    /// Buys by calling the game server directly with the character UID and shop index, with no
    /// billing step, and handles the reply in RetBuyJewel.
    /// </summary>
    public IEnumerator SendBuyJewelEditor(int index)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

        long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendBuyJewel(UID, index, RetBuyJewel));

    }


    void RetBuyJewel(string JBoyData)
    { 
        // The confirm dialog closes and the loading overlay goes away whatever the server
        // answered.
        m_kDialogConfirm.HideAni();

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        JsonTree rTree = JsonTree.ReadTree(JBoyData);
        JsonObject rObject = rTree.AsObject;

        int iRet = (int)rObject["ret"].AsNumber;

        // On OK the server's jewel total replaces the local one and the lobby character UI is
        // refreshed; otherwise a non-empty reason string is shown in a message box.
        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            int iJewel = (int)rObject["jewel"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = iJewel;

            MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
        }
        else
        {
            if (rObject.Contains("reason"))
            {
                // 실패 처리....
                string reason = rObject["reason"].AsString;

                if (!string.IsNullOrEmpty(reason))
                {
                    MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(reason);
                }
            }            
        }
    }
}
