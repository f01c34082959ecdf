/*
 * Runs a scripted tutorial through the dungeon lobby screens, from world choice through zone,
 * stage and helper pet to the battle start button. Each ShowStartTutorialGuide_N(true) clones a
 * real UI element onto the lobby's black dialog on layer 29, points the clone's button at a
 * handler on this component and shows guide step N. Calling it with false destroys the clone and
 * hides that step. Each handler records the choice in the main logic and in global data, then
 * chains through hide/show animation callbacks to the next step. The shared m_bClick flag makes
 * only the first click per step count, and SetLogic must run before TutorialStart because every
 * handler reads m_kMainLogic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfTutorialStartLogic : MonoBehaviour
{
    /// <summary>
    /// Dungeon list logic given through SetLogic; it owns the dialogs, indices and protocol that
    /// every step after TutorialStart uses.
    /// </summary>
    AfDungeonListLogic m_kMainLogic;

    public AfDialogDungeon	        m_kDialogDaungeon;
    public AfDialogTutorialGuide    m_kDialogTutorialGuide;

    /// <summary>
    /// Cleared whenever a step is shown and set by the first click on its clone, so further clicks
    /// are ignored until the next step is shown.
    /// </summary>
    bool m_bClick = false;

    public void SetLogic(AfDungeonListLogic a_kLogic)
    {
        m_kMainLogic = a_kLogic;
    }

    /// <summary>
    /// Entry point: enables the lobby button tutorial flag in global data, shows the black overlay
    /// and opens step 8 (world choice).
    /// </summary>
    public void TutorialStart()
    {
        m_bClick = false;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtnTutorial(true);
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
        ShowStartTutorialGuide_8(true);
    }

    void ShowStartTutorialGuide_8(bool a_bShow)
    {
        // The lobby logic is looked up by object name on every call; if it or its black dialog is
        // missing, the method returns before touching the original element or the guide.
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>() as AfLobbyLogic;
        if (kLobbyLogic == null)
            return;
        if (kLobbyLogic.m_kDialogBlack == null)
            return;

        GameObject goNormalWorld = m_kDialogDaungeon.transform.FindChild("AniGroup2/NormalWorld").gameObject;

        // The original is hidden while its clone is on the overlay, and made visible again when
        // the step is closed with false.
        goNormalWorld.SetActive(!a_bShow);

        if (a_bShow == true)
        {
            m_bClick = false;
            GameObject goNormalWorld_Clone = Instantiate(goNormalWorld) as GameObject;
            // NGUITools.SetLayer moves the whole clone hierarchy to layer 29; the root and the
            // button child are also set directly below.
            NGUITools.SetLayer(goNormalWorld_Clone, 29);
            goNormalWorld_Clone.SetActive(true);
            goNormalWorld_Clone.layer = 29;
            // The false branch finds the clone under the black dialog by this exact name, so the
            // name and that lookup must stay in step.
            goNormalWorld_Clone.name = "NormalWorld";
            goNormalWorld_Clone.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            goNormalWorld_Clone.transform.localPosition = new Vector3(-155.0f, 65.0f, -10.0f);
            goNormalWorld_Clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Rewires the clone's button so a click calls OnNormailWorldBtn on this object instead
            // of the original's handler.
            goNormalWorld_Clone.transform.FindChild("AImg_NormalBG2").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
            goNormalWorld_Clone.transform.FindChild("AImg_NormalBG2").gameObject.GetComponent<UIButtonMessage>().functionName = "OnNormailWorldBtn";
            goNormalWorld_Clone.transform.FindChild("AImg_NormalBG2").gameObject.layer = 29;
        }
        else
        {
            GameObject goNormalWorld_Clone = kLobbyLogic.m_kDialogBlack.transform.FindChild("NormalWorld").gameObject;
            if ( goNormalWorld_Clone != null )
            {
                Destroy ( goNormalWorld_Clone ) ;
            }
        }

        // Shows or hides guide step 8 to match a_bShow, after the clone has been created or
        // removed.
        m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e08, a_bShow);
    }

    /// <summary>
    /// Handles the world click: closes step 8, writes world index 100000 to both the main logic and
    /// global data, then hides the dungeon and SNS dialogs; the chain continues in
    /// OnFinishedDungeonHideAni.
    /// </summary>
    void OnNormailWorldBtn()
    {
        if (m_bClick == true)
            return;
        m_bClick = true;

        ShowStartTutorialGuide_8(false);

        m_kMainLogic.m_iWorldIndex = 100000;
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = 100000;

        // The completion callback is registered before the hide animation is started.
        m_kMainLogic.m_kDialogDungeon.HideAniDelegates(new AfDialogDungeon.BtnFunc(OnFinishedDungeonHideAni));
        m_kMainLogic.m_kDialogDungeon.HideAni();
        m_kMainLogic.m_kDialogSNSMsg.HideAni();
    }

    void OnFinishedDungeonHideAni()
    {
        m_kMainLogic.m_kDialogDungeon.SetActive(false);
        // Input stays blocked from here until the coroutine has waited out its one second.
        MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

        m_kMainLogic.ShowZoneUI();

        StartCoroutine(FinishedZoneListShowAni());
    }

    IEnumerator FinishedZoneListShowAni()
    {
        // The overlay is hidden while the zone list appears, then shown again after one second,
        // just before step 9 clones a zone onto it.
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
        yield return new WaitForSeconds(1.0f);
        MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

        ShowStartTutorialGuide_9(true);
    }

    void ShowStartTutorialGuide_9(bool a_bShow)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>() as AfLobbyLogic;
        if (kLobbyLogic == null)
            return;
        if (kLobbyLogic.m_kDialogBlack == null)
            return;

        // The first zone entry on the first page of the normal zone list is the element shown in
        // step 9.
        GameObject goNormalWorld = m_kMainLogic.m_kDialogNormalZoneList.transform.FindChild("AniGroup2/Page_1/Zone1_1").gameObject;

        goNormalWorld.SetActive(!a_bShow);

        if (a_bShow == true)
        {
            m_bClick = false;
            GameObject goNormalWorld_Clone = Instantiate(goNormalWorld) as GameObject;
            NGUITools.SetLayer(goNormalWorld_Clone, 29);
            goNormalWorld_Clone.SetActive(true);
            goNormalWorld_Clone.layer = 29;
            // Same name as the one the teardown branch looks up under the black dialog.
            goNormalWorld_Clone.name = "Zone1_1";
            goNormalWorld_Clone.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            goNormalWorld_Clone.transform.localPosition = new Vector3(-125.0f, -308.0f, -10.0f);
            goNormalWorld_Clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The clone uses UIButtonMessage_Index, so OnZone1_1 receives the index that component
            // sends as a_iIndex.
            goNormalWorld_Clone.transform.FindChild("ALabel_ZoneBG").gameObject.GetComponent<UIButtonMessage_Index>().target = gameObject;
            goNormalWorld_Clone.transform.FindChild("ALabel_ZoneBG").gameObject.GetComponent<UIButtonMessage_Index>().functionName = "OnZone1_1";
            goNormalWorld_Clone.transform.FindChild("ALabel_ZoneBG").gameObject.layer = 29;
        }
        else
        {
            GameObject goNormalWorld_Clone = kLobbyLogic.m_kDialogBlack.transform.FindChild("Zone1_1").gameObject;
            if ( goNormalWorld_Clone != null )
            {
                Destroy ( goNormalWorld_Clone ) ;
            }
        }

        m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e09, a_bShow);
    }

    /// <summary>
    /// Handles the zone click: closes step 9, stores the zone index, hides the zone list and shows
    /// the lobby menu; OnHideAni continues once the list has hidden.
    /// </summary>
    void OnZone1_1(int a_iIndex)
    {
        if (m_bClick == true)
            return;
        m_bClick = true;

        ShowStartTutorialGuide_9(false);

        m_kMainLogic.m_iZoneIndex = a_iIndex;
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = m_kMainLogic.m_iZoneIndex;
        m_kMainLogic.m_kDialogNormalZoneList.HideAni();
        m_kMainLogic.m_kDialogNormalZoneList.HideAniDelegates(new AfDialogNormalZoneList.BtnFunc(OnHideAni));

        m_kMainLogic.ShowLobbyMenu();
    }

    void OnHideAni()
    {
        // Hides the zone list, shows the stage UI and asks the stage list to call
        // OnFinishedStageShowAni by name on this object when its show animation ends.
        m_kMainLogic.m_kDialogNormalZoneList.SetActive(false);
        m_kMainLogic.ShowStageUI();
        m_kMainLogic.m_kDialogStageList.ShowAniDelegates(gameObject, "OnFinishedStageShowAni");
    }

    void OnFinishedStageShowAni()
    {
        ShowStartTutorialGuide_10(true);
    }

    void ShowStartTutorialGuide_10(bool a_bShow)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>() as AfLobbyLogic;
        if (kLobbyLogic == null)
            return;
        if (kLobbyLogic.m_kDialogBlack == null)
            return;

        // Step 10 uses the first entry of the stage list's grid.
        GameObject goStage = m_kMainLogic.m_kDialogStageList.transform.FindChild("AniGroup2/DraggablePanel/UIGrid/0_AfStageBtnControl").gameObject;

        goStage.SetActive(!a_bShow);

        // Read from the original so its index can be copied onto the clone at SetIndex below.
        AfStageBtnControl kStageBtnControl = goStage.GetComponent<AfStageBtnControl>();

        if (a_bShow == true)
        {
            m_bClick = false;
            GameObject goStage_Clone = Instantiate(goStage) as GameObject;
            NGUITools.SetLayer(goStage_Clone, 29);
            goStage_Clone.SetActive(true);
            goStage_Clone.layer = 29;
            goStage_Clone.name = "0_AfStageBtnControl";
            goStage_Clone.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            goStage_Clone.transform.localPosition = new Vector3(0.0f, 212.0f, -30.0f);
            goStage_Clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            AfStageBtnControl kStageBtnControl_Clome = goStage_Clone.GetComponent<AfStageBtnControl>();
            // The clone's button now reports to OnStageBtn on this object, passing the index set
            // next.
            kStageBtnControl_Clome.SetBtnDelegates(gameObject, "OnStageBtn");
            kStageBtnControl_Clome.SetIndex(kStageBtnControl.GetIndex());

            TweenPosition tweenPosition = goStage_Clone.GetComponent<TweenPosition>();
            // The position tween is disabled so it does not move the clone away from the position
            // set above.
            tweenPosition.enabled = false;
        }
        else
        {
            GameObject goStage_Clone = kLobbyLogic.m_kDialogBlack.transform.FindChild("0_AfStageBtnControl").gameObject;
            if ( goStage_Clone != null )
            {
                Destroy ( goStage_Clone ) ;
            }
        }

        m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e10, a_bShow);
    }

    /// <summary>
    /// Handles the stage click: closes step 10, stores the stage index and requests the helper
    /// list; the chain waits there until RetHelperPetList is called.
    /// </summary>
    void OnStageBtn(int a_iIndex)
    {
        if (m_bClick == true)
            return;
        m_bClick = true;

        ShowStartTutorialGuide_10(false);

        m_kMainLogic.m_iStageIndex = a_iIndex;
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex = m_kMainLogic.m_iStageIndex;

        m_kMainLogic.m_kProtocol.SendHelperList( );
    }
    /// <summary>
    /// Resumes the tutorial after the helper list request: hides the stage list, and
    /// OnFinishedStageListHide then opens the helper pet list.
    /// </summary>
    public void RetHelperPetList()
    {
        m_kMainLogic.m_kDialogStageList.HideAniDelegates(gameObject, "OnFinishedStageListHide");
        m_kMainLogic.m_kDialogStageList.HideAni();
    }

    void OnFinishedStageListHide()
    {
        m_kMainLogic.m_kDialogStageList.SetActive(false);
        m_kMainLogic.ShowHelperPetUI();
        m_kMainLogic.m_kDialogHelpPetList.ShowAniDelegates(gameObject, "OnFinishedHelpPetListShow");
    }

    void OnFinishedHelpPetListShow()
    {
        // Plays the Dungeon_4 dialogue once the helper pet list has appeared; step 11 opens only
        // when that dialogue calls back.
        Dialoguer.StartDialogue(DialoguerDialogues.Dungeon_4, new DialoguerCallback(OnFinishedStartTutorialTalk_4));
    }

    void OnFinishedStartTutorialTalk_4()
    {
        ShowStartTutorialGuide_11(true);
    }

    void ShowStartTutorialGuide_11(bool a_bShow)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>() as AfLobbyLogic;
        if (kLobbyLogic == null)
            return;
        if (kLobbyLogic.m_kDialogBlack == null)
            return;

        // Unlike the other steps, the original helper pet entry is not deactivated while its clone
        // is shown.
        GameObject goHelperPet = m_kMainLogic.m_kDialogHelpPetList.transform.FindChild("AniGroup2/DraggablePanel/UIGrid/0_AfHelpPetBtnControl").gameObject;

        if (a_bShow == true)
        {
            m_bClick = false;
            GameObject goHelperPet_Clone = Instantiate(goHelperPet) as GameObject;
            NGUITools.SetLayer(goHelperPet_Clone, 29);
            goHelperPet_Clone.SetActive(true);
            goHelperPet_Clone.layer = 29;
            goHelperPet_Clone.name = "0_AfHelpPetBtnControl";
            goHelperPet_Clone.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            goHelperPet_Clone.transform.localPosition = new Vector3(0.0f, 235.0f, -30.0f);
            goHelperPet_Clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Clearing draggablePanel stops drags on the clone from being passed to the original
            // list's scroll panel.
            goHelperPet_Clone.GetComponent<UIDragPanelContents>().draggablePanel = null;
            AfHelpPetBtnControl kStageBtnControl_Clome = goHelperPet_Clone.GetComponent<AfHelpPetBtnControl>();
            kStageBtnControl_Clome.SetBtnDelegates(gameObject, "OnHelperPetBtn");
        }
        else
        {
            GameObject goHelperPet_Clone = kLobbyLogic.m_kDialogBlack.transform.FindChild("0_AfHelpPetBtnControl").gameObject;
            if ( goHelperPet_Clone != null )
            {
                Destroy ( goHelperPet_Clone ) ;
            }
        }

        m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e11, a_bShow);
    }

    /// <summary>
    /// Handles the helper pet click: closes step 11, starts hiding the list, then looks up the
    /// chosen pet and stores its data in global data.
    /// </summary>
    void OnHelperPetBtn(int a_iIndex)
    {
        if (m_bClick == true)
            return;
        m_bClick = true;

        ShowStartTutorialGuide_11(false);

        m_kMainLogic.m_kDialogHelpPetList.HideAniDelegates(gameObject, "OnFinishedHelperPetHide");
        m_kMainLogic.m_kDialogHelpPetList.HideAni();

        // a_iIndex indexes the list sorted by the current sort type; with sorted guids [g0, g1]
        // and index 0, the pet with guid g0 is stored. The index must be within the list.
        List<long> kHelperPetGuids = m_kMainLogic.m_kHelperPetManager.GetHelperPetSortList(m_kMainLogic.m_iHelperSortType);
        AfHelperPetData kHelperPetData = m_kMainLogic.m_kHelperPetManager.GetHelperPetDataToCharGuid(kHelperPetGuids[a_iIndex]);
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData = kHelperPetData;
    }

    /// <summary>
    /// Hides the helper pet list, shows the equip UI and waits for OnFinishedEquipShow before
    /// opening step 12.
    /// </summary>
    void OnFinishedHelperPetHide()
    {
        m_kMainLogic.m_kDialogHelpPetList.SetActive(false);
        m_kMainLogic.ShowEquipUI();
        m_kMainLogic.m_kDialogBattleEquip.ShowAniDelegates(gameObject, "OnFinishedEquipShow");
    }

    void OnFinishedEquipShow()
    {
        ShowStartTutorialGuide_12(true);
    }

    void ShowStartTutorialGuide_12(bool a_bShow)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>() as AfLobbyLogic;
        if (kLobbyLogic == null)
            return;
        if (kLobbyLogic.m_kDialogBlack == null)
            return;

        GameObject goBattleStart = m_kMainLogic.m_kDialogBattleEquip.transform.FindChild("AniGroup2/ABtnLabel_BattleStart").gameObject;

        goBattleStart.SetActive(!a_bShow);

        if (a_bShow == true)
        {
            m_bClick = false;
            GameObject goBattleStart_Clone = Instantiate(goBattleStart) as GameObject;
            NGUITools.SetLayer(goBattleStart_Clone, 29);
            goBattleStart_Clone.SetActive(true);
            goBattleStart_Clone.layer = 29;
            goBattleStart_Clone.name = "ABtnLabel_BattleStart";
            goBattleStart_Clone.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            goBattleStart_Clone.transform.localPosition = new Vector3(0.0f, -370.0f, -30.0f);
            goBattleStart_Clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The clone's button sends OnBattleStart to this object.
            goBattleStart_Clone.GetComponent<UIButtonMessage>().target = gameObject;
            goBattleStart_Clone.GetComponent<UIButtonMessage>().functionName = "OnBattleStart";
        }
        else
        {
            GameObject goBattleStart_Clone = kLobbyLogic.m_kDialogBlack.transform.FindChild("ABtnLabel_BattleStart").gameObject;
            if (goBattleStart_Clone != null)
            {
                Destroy(goBattleStart_Clone);
            }
        }

        m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e12, a_bShow);
    }

    /// <summary>
    /// Last step: closes step 12 and hands control to the main logic's battle start; nothing else
    /// in this component runs after it.
    /// </summary>
    void OnBattleStart()
    {
        if (m_bClick == true)
            return;
        m_bClick = true;

        ShowStartTutorialGuide_12(false);

        m_kMainLogic.OnBattleStartBtn();
    }
}
