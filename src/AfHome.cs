/*
 * Runs the home screen of the lobby. Start asks the home protocol, in order, for the notice count,
 * the notices when there are any, the banners, the one-day and accumulated missions and the GM
 * mail. It then loads banner textures from local files, picks a daily community pet and loads the
 * mannequin. After that it either shows the login reward UI or checks for a saved battle, which in
 * turn calls ShowUI. ShowUI sets m_bStart, and Update waits for the mannequin to finish loading
 * before it starts a tutorial dialogue or sets the Android back button to a quit prompt.
 * Main-dialog buttons set a pending flag and play the hide animation, and
 * OnFinishedHomeMainHideAni acts on that flag. PlayHideAni and FinishedHideAni bring the player
 * back from notice, mission and mail dialogs, and most shared state lives in the AfGlobalData
 * singleton.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

public class AfHome : MonoBehaviour
{
    /// <summary>
    /// Screen states stored in m_eType; within this class only eMain is tested, by CheckHomeType.
    /// </summary>
    public enum eHomoType
    {
        eMain,
        eHome,
        eNotice,
        eNoticeList,
        eMission,
        eRewardBox,
    }

    /// <summary>
    /// Awake calls SetLogic on these helpers, giving each one this component and the shared
    /// protocol before Start sends any request.
    /// </summary>
    public AfHomeProtocol m_kHomeProtocol;
    public AfLoginRequitalLogic m_kLoginRequital;
    public AfMissionLogic m_kMission;
    public AfMail m_kMail;
    public AfNotice m_kNotice;
    public AfHomeMannequin m_kMannequin;

    /// <summary>
    /// AllHideDialog and PlayHideAni null-check these dialog references. ShowHomeMain and the pet
    /// community handlers use m_kDialogHomeMain and m_kDialogPetCommunity without a check.
    /// </summary>
    public AfDialogHomeMain m_kDialogHomeMain = null;
    public AfDialogHome m_kDialogHome = null;
    public AfDialogNotice m_kDialogNotice = null;
    public AfDialogNoticeList m_kDialogNoticeList = null;
    public AfDialogMissionList m_kDialogMissionList = null;
    public AfDialogMailList m_kDialogMailList = null;

    public AfDialogPetCommunity m_kDialogPetCommunity = null;
    public AfDialogPetCommunityReward m_kDialogPetCommunityReward = null;

    public AfDialogTutorialGuide m_kDialogTutorialGuide = null;

    public GameObject m_kHomeMannequinCamera = null;
    public GameObject m_kPetZoomCamera = null;

    public AfHome.eHomoType m_eType = AfHome.eHomoType.eMain;

    /// <summary>
    /// Filled through AddBannerInfo. OnBannerBtn uses a position in this list as the index it
    /// receives.
    /// </summary>
    private List<AfBannerInfo> m_kBannerList = new List<AfBannerInfo>();
    /// <summary>
    /// Textures are appended only when a download succeeds, so this list can be shorter than
    /// m_kBannerList. ShowHomeMain copies it into the main dialog each time the dialog is shown.
    /// </summary>
    private List<Texture2D> m_kBannerImgList = new List<Texture2D>();

    /// <summary>
    /// Start reads this after SendNoticeCount completes and requests the full notice list only when
    /// the count is above zero.
    /// </summary>
    private int m_iNoticeCount = 0;
    public void SetNoticeCount(int a_iCount) { m_iNoticeCount = a_iCount; }
    public int GetetNoticeCount() { return m_iNoticeCount; }

    /// <summary>
    /// Passed to ShowNoticeNew each time the main dialog is shown.
    /// </summary>
    private bool m_bNewNotice = false;
    public void SetNewNotice(bool a_bNew) { m_bNewNotice = a_bNew; }

    /// <summary>
    /// Set in Start from the day of the week. It selects the pet used for the mannequin, the
    /// main-dialog pet icon and the community dialog.
    /// </summary>
    private int m_iPetCommunityIndex = 0;

    private bool m_bNewGmMail = false;
    public void SetNewGmMail(bool a_bNew) { m_bNewGmMail = a_bNew; }

    /// <summary>
    /// Set by ShowUI. Update polls it and clears it only after the mannequin has finished loading,
    /// so the one-time start work in Update runs once for each ShowUI call.
    /// </summary>
    private bool m_bStart = false;
    /// <summary>
    /// These pending-action flags are set by the main-dialog or pet community buttons and cleared
    /// by the matching hide-animation callback.
    /// </summary>
    private bool m_bMissionBtn = false;
    private bool m_bRewardBoxBtn = false;
    private bool m_bNoticeBtn = false;
    private bool m_bPetCommunityGachaBtn = false;

    /// <summary>
    /// An empty name makes ChangeScene go back to the home main dialog through PlayHideAni instead
    /// of loading a scene.
    /// </summary>
    private string m_kChangeScenesName = string.Empty;

    /// <summary>
    /// Blocks a second pet reward request until RetPetCommunityGetReward or
    /// ErrorRetPetCommunityGetReward clears it.
    /// </summary>
    private bool m_bSend = false;

    /// <summary>
    /// 0 means the player mannequin is shown, 1 the first equipped pet, and any other value the
    /// second.
    /// </summary>
    private int m_iMannequinIndex = 0;
    
    //광고 관련
    private static int _visitHomeCount = 0;
    /// <summary>
    /// -1 means Ad.tsv has not been read yet; after the read it holds the parsed number, or 0. Only
    /// 1 enables ads. Both fields are static, so they keep their values across new instances of
    /// this component.
    /// </summary>
    private static int _canShowAdvertisement = -1;
    
    public bool GetNewGMMail() { return m_bNewGmMail; }

    /// <summary>
    /// Shows the home background and hides the lobby button. OnFinishedHomeMainShowAni turns the
    /// button back on once the main dialog has animated in. The helpers are wired here so they are
    /// ready before Start's coroutines run.
    /// </summary>
    void Awake()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eHome);
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

        m_kLoginRequital.SetLogic(this, m_kHomeProtocol);
        m_kMission.SetLogic(this, m_kHomeProtocol);
        m_kMail.SetLogic(this, m_kHomeProtocol);
        m_kNotice.SetLogic(this, m_kHomeProtocol);

        m_kHomeProtocol.SetLogic(this);

        AllHideDialog();
    }

    /// <summary>
    /// Each yield waits for the previous request or download to finish, so later steps can rely on
    /// the data stored by earlier ones.
    /// </summary>
    public IEnumerator Start()
    {
        yield return StartCoroutine(m_kHomeProtocol.SendNoticeCount());

        if (m_iNoticeCount > 0)
        {
            yield return StartCoroutine(m_kNotice.SendAllNoticeList());
        }

        yield return StartCoroutine(m_kHomeProtocol.SendBannerList());

        // 배너 이미지
        // 여기서 이미지 다운 받아놓고 ShowHomeMain 호출시만 셋팅하면 됨
        for (int i = 0; i < m_kBannerList.Count; ++i)
        {
            AfBannerInfo kInfo = m_kBannerList[i];
            yield return StartCoroutine(DownLoadBannerImg(kInfo.m_iBanner_ID, kInfo.m_kImage));
        }

        yield return StartCoroutine(m_kHomeProtocol.SendOneDayMission());
        yield return StartCoroutine(m_kHomeProtocol.SendAccumMission());
        yield return StartCoroutine(m_kHomeProtocol.SendGMMailList());

        MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();

        // DayOfWeek is cast to int, 0 for Sunday through 6 for Saturday, so each weekday can map
        // to a different community pet.
        m_iPetCommunityIndex = MonoSingletonPersistent<AfPetCommunityDataTable>.Instance.GetPetCommunityIndex((int)System.DateTime.Now.DayOfWeek);

        // The int overload of Random.Range excludes its maximum, so this yields 1 or 2 and the
        // attack animation plays about half the time.
        int iRandom = UnityEngine.Random.Range(1, 3);

        bool bAttackAni = (iRandom == 1) ? true : false;

        ShowPetMannequin(m_iPetCommunityIndex, bAttackAni);

        // The main dialog stays hidden until ShowUI calls ShowHomeMain, either directly or through
        // the saved-battle check.
        m_kDialogHomeMain.SetActive(false);

        yield return StartCoroutine(m_kMannequin.LoadHomeMannequin());

        // The flag is cleared before the reward UI opens so the login reward shows only once per
        // new day. On this path ShowUI is not called from here.
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_bNewDay)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_bNewDay = false;
            StartCoroutine(m_kLoginRequital.ShowUI());
        }
        else
        {
            CheckContinueSavedBattle();
        }
    }

    private void OnFinishedEventPopup()
    {
        ShowUI();
    }

    /// <summary>
    /// Reads Ad.tsv from the table path once per process and parses its whole text as one integer.
    /// For example "1" or "1\n" gives 1, since Integer parsing allows surrounding whitespace. A
    /// missing file or text that is not a number gives 0. While ads are enabled each call
    /// increments _visitHomeCount, and only the 2nd, 5th, 10th and 20th calls return true. After
    /// the 20th call it always returns false.
    /// </summary>
    public bool CanShowAdvertisement()
    {
        if(_canShowAdvertisement == -1)
        {
            string strFilePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "Ad.tsv";
            FileInfo ctwFile = new FileInfo(strFilePath);
            if(ctwFile.Exists)
            {
                using (StreamReader sr = new StreamReader(strFilePath, System.Text.Encoding.UTF8))
                {
                    string file_data = sr.ReadToEnd();                    
                    // TryParse writes its out value even when it fails; the conditional then
                    // stores 0 in that case and keeps the parsed number otherwise.
                    _canShowAdvertisement = int.TryParse(file_data, out _canShowAdvertisement)?_canShowAdvertisement:0;
                }
            }
            else
            {
                _canShowAdvertisement = 0;
            }            
        }

        if(_canShowAdvertisement == 1)
        {
            ++_visitHomeCount;
            if(_visitHomeCount == 2 || _visitHomeCount == 5 || _visitHomeCount == 10 || _visitHomeCount == 20)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears every loading overlay first, then adds an AfContinueSavedBattle component and gives
    /// it ShowUI to call when it shows the normal state. Each call adds another component to this
    /// object.
    /// </summary>
    public void CheckContinueSavedBattle()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        AfContinueSavedBattle continueSavedBattle = gameObject.AddComponent<AfContinueSavedBattle>() as AfContinueSavedBattle;
        continueSavedBattle.showNormalState = ShowUI;
    }

    /// <summary>
    /// When the start tutorial is not done, any pending event popup is skipped and the home opens
    /// at once. Otherwise a pending popup is shown first. Its flag is cleared and
    /// OnFinishedEventPopup calls ShowUI again, which then finds the flag false and shows the home.
    /// </summary>
    public void ShowUI()
    {
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial == false)
        {
            // 초기 튜토리얼 체크만 하고 바로 온 경우
            m_bStart = true;
            ShowHomeMain();
            return;
        }
        
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup = false;

            MonoSingletonPersistent<AfEventPopup>.Instance.HideAniEventPopupDelegate(OnFinishedEventPopup);

            StartCoroutine(MonoSingletonPersistent<AfEventPopup>.Instance.ShowEventPopup(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iEventPopupIndex, false));
            
            return;
        }

        m_bStart = true;
        ShowHomeMain();
    }

    /// <summary>
    /// Waits until ShowUI has set m_bStart and the mannequin has loaded, then turns on the
    /// mannequin camera and removes the loading overlays. The first tutorial not yet done decides
    /// the next step: the start tutorial, then the multiplay tutorial, otherwise the back button
    /// opens the quit prompt. In both tutorial branches m_bNotUpdate is set on the main dialog.
    /// </summary>
    void Update()
    {
        if (m_bStart == false)
        {
            return;
        }

        if (m_kMannequin.m_bFinishLoad == false)
        {
            return;
        }

        m_bStart = false;

        m_kHomeMannequinCamera.SetActive(true);

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();

        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial == false)
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
            Dialoguer.StartDialogue(DialoguerDialogues.Dungeon_1, new DialoguerCallback(OnFinishedStartTutorialTalk_1));
            m_kDialogHomeMain.m_bNotUpdate = true;
        }
        else if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial == false &&
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial == true)
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
            m_kDialogHomeMain.m_bNotUpdate = true;
            Dialoguer.StartDialogue(DialoguerDialogues.Multi_1, new DialoguerCallback(OnFinishedMultiTutorialTalk_1));
        }
        else
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = ShowGameQuitMsgBox;
        }
    }

    /// <summary>
    /// Shows a two-button box with output string 10298, where OK quits the application and Cancel
    /// closes the box.
    /// </summary>
    public void ShowGameQuitMsgBox()
    {
        string msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10298);
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(msg, GameQuitOk, GameQuitCancel);

        StartCoroutine(WaitSetGameQuitShowDelegate());
    }

    /// <summary>
    /// Clears the back-button delegate for 0.3 seconds, so back presses in that window do nothing.
    /// After that, back acts as Cancel on the open box.
    /// </summary>
    private IEnumerator WaitSetGameQuitShowDelegate()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
        yield return new WaitForSeconds(0.3f);
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = GameQuitCancel;
    }

    private void GameQuitOk()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides the box with its animation; after a 0.3 second gap, back opens the quit prompt again.
    /// </summary>
    private void GameQuitCancel()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox.HidePlayAni();
        StartCoroutine(WaitSetGameQuitHideDelegate());
    }
    
    private IEnumerator WaitSetGameQuitHideDelegate()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
        yield return new WaitForSeconds(0.3f);
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = ShowGameQuitMsgBox;
    }

#region "Start Tutorial "

    /// <summary>
    /// Dialoguer callback at the end of the start tutorial talk; it shows the inventory guide.
    /// </summary>
    private void OnFinishedStartTutorialTalk_1()
    {
        ShowStartTutorialGuide_1(true);
    }

    /// <summary>
    /// With a_bShow true, hides the lobby menu's inventory button, label and count and puts clones
    /// of them under the black overlay dialog at fixed local positions. The clone's click goes to
    /// OnStartTutorialBtn. With false, the originals are re-activated and the clones are destroyed
    /// by the names set below. The guide step is shown or hidden to match.
    /// </summary>
    private void ShowStartTutorialGuide_1(bool a_bShow)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();

        if (kLobbyLogic == null)
        {
            return;
        }

        if (kLobbyLogic.m_kDialogBlack == null)
        {
            return;
        }

        GameObject kBtnInven = kLobbyLogic.m_kDialogLobbyMenu.transform.Find("Btn/ABtn_Inventory").gameObject;
        GameObject kLabelInven = kLobbyLogic.m_kDialogLobbyMenu.transform.Find("Img/AImg_Label_Inventory").gameObject;
        GameObject kCountInven = kLobbyLogic.m_kDialogLobbyMenu.transform.Find("Count/AImg_Inventory_Count").gameObject;

        kBtnInven.SetActive(!a_bShow);
        kLabelInven.SetActive(!a_bShow);
        kCountInven.SetActive(!a_bShow);

        if (a_bShow)
        {
            GameObject kBtn = (GameObject)GameObject.Instantiate(kBtnInven);
            GameObject kLabel = (GameObject)GameObject.Instantiate(kLabelInven);
            GameObject kCount = (GameObject)GameObject.Instantiate(kCountInven);

            kBtn.SetActive(true);
            // Instantiate changes a clone's name, so each clone is renamed here. The false branch
            // finds the clones by these exact names.
            kBtn.name = "ABtn_Inventory";
            kBtn.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            // The z values -10, -20 and -30 put the button, label and count at different depths
            // under the black dialog.
            kBtn.transform.localPosition = new Vector3(-51.0f, -508.0f, -10.0f);
            kBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            kLabel.SetActive(true);
            kLabel.name = "AImg_Label_Inventory";
            kLabel.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            kLabel.transform.localPosition = new Vector3(-51.0f, -550.0f, -20.0f);
            kLabel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            kCount.SetActive(true);
            // Gives the count clone its own UIPanel.
            kCount.AddComponent<UIPanel>();
            kCount.name = "AImg_Inventory_Count";
            kCount.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            kCount.transform.localPosition = new Vector3(-25.0f, -473.5f, -30.0f);
            kCount.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            // Redirects the cloned button's click message to OnStartTutorialBtn on this object,
            // which receives the button's index.
            kBtn.GetComponentInChildren<AfUIButtonMessage_Index>().target = gameObject;
            kBtn.GetComponentInChildren<AfUIButtonMessage_Index>().functionName = "OnStartTutorialBtn";
        }
        else
        {
            GameObject kBtn = kLobbyLogic.m_kDialogBlack.transform.FindChild("ABtn_Inventory").gameObject;
            if (kBtn != null)
            {
                Destroy(kBtn);
            }

            GameObject kLabel = kLobbyLogic.m_kDialogBlack.transform.FindChild("AImg_Label_Inventory").gameObject;
            if (kLabel != null)
            {
                Destroy(kLabel);
            }

            GameObject kCount = kLobbyLogic.m_kDialogBlack.transform.FindChild("AImg_Inventory_Count").gameObject;
            if (kLabel != null)
            {
                Destroy(kCount);
            }
        }

        m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e01, a_bShow);
    }

    /// <summary>
    /// Removes the tutorial clones and restores the real menu items first, then forwards the index
    /// to the lobby's OnMenuBtn as if the real inventory button had been pressed.
    /// </summary>
    private void OnStartTutorialBtn(int a_iIndex)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();

        if (kLobbyLogic == null)
        {
            return;
        }

        ShowStartTutorialGuide_1(false);

        kLobbyLogic.OnMenuBtn(a_iIndex);
    }

#endregion

#region "Multi Tutorial"

    /// <summary>
    /// Dialoguer callback at the end of the multiplay tutorial talk; it shows the dungeon guide.
    /// </summary>
    private void OnFinishedMultiTutorialTalk_1()
    {
        ShowMultiTutorialGuide_1(true);
    }

    /// <summary>
    /// Works like ShowStartTutorialGuide_1 but for the dungeon button and label only. The clone's
    /// click goes to OnMultiTutorialBtn.
    /// </summary>
    private void ShowMultiTutorialGuide_1(bool a_bShow)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();

        if (kLobbyLogic == null)
        {
            return;
        }

        if (kLobbyLogic.m_kDialogBlack == null)
        {
            return;
        }

        GameObject kBtnDungeon = kLobbyLogic.m_kDialogLobbyMenu.transform.Find("Btn/ABtn_Dungeon").gameObject;
        GameObject kLabelDungeon = kLobbyLogic.m_kDialogLobbyMenu.transform.Find("Img/AImg_Label_Dungeon").gameObject;

        kBtnDungeon.SetActive(!a_bShow);
        kLabelDungeon.SetActive(!a_bShow);

        if (a_bShow)
        {
            GameObject kBtn = (GameObject)GameObject.Instantiate(kBtnDungeon);
            GameObject kLabel = (GameObject)GameObject.Instantiate(kLabelDungeon);
            
            kBtn.SetActive(true);
            // This renaming is the lookup key for the clean-up in the false branch.
            kBtn.name = "ABtn_Dungeon";
            kBtn.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            kBtn.transform.localPosition = new Vector3(-156.0f, -508.0f, -10.0f);
            kBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            kLabel.SetActive(true);
            kLabel.name = "AImg_Label_Dungeon";
            kLabel.transform.parent = kLobbyLogic.m_kDialogBlack.transform;
            kLabel.transform.localPosition = new Vector3(-156.0f, -550.0f, -20.0f);
            kLabel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            kBtn.GetComponentInChildren<AfUIButtonMessage_Index>().target = gameObject;
            kBtn.GetComponentInChildren<AfUIButtonMessage_Index>().functionName = "OnMultiTutorialBtn";
        }
        else
        {
            GameObject kBtn = kLobbyLogic.m_kDialogBlack.transform.FindChild("ABtn_Dungeon").gameObject;
            if (kBtn != null)
            {
                Destroy(kBtn);
            }

            GameObject kLabel = kLobbyLogic.m_kDialogBlack.transform.FindChild("AImg_Label_Dungeon").gameObject;
            if (kLabel != null)
            {
                Destroy(kLabel);
            }
        }

        m_kDialogTutorialGuide.MultiGuid(AfDialogTutorialGuide.eMultiStep.e01, a_bShow);
    }

    /// <summary>
    /// Removes the dungeon clones and restores the originals, then forwards the index to the
    /// lobby's OnMenuBtn.
    /// </summary>
    private void OnMultiTutorialBtn(int a_iIndex)
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();

        if (kLobbyLogic == null)
        {
            return;
        }

        ShowMultiTutorialGuide_1(false);

        kLobbyLogic.OnMenuBtn(a_iIndex);
    }

#endregion

    /// <summary>
    /// Deactivates every dialog reference that is set, except the tutorial guide.
    /// </summary>
    private void AllHideDialog()
    {
        if (m_kDialogHomeMain != null)
        {
            m_kDialogHomeMain.SetActive(false);
        }

        if (m_kDialogHome != null)
        {
            m_kDialogHome.SetActive(false);
        }

        if (m_kDialogNotice != null)
        {
            m_kDialogNotice.SetActive(false);
        }

        if (m_kDialogNoticeList != null)
        {
            m_kDialogNoticeList.SetActive(false);
        }

        if (m_kDialogMissionList != null)
        {
            m_kDialogMissionList.SetActive(false);
        }

        if (m_kDialogMailList != null)
        {
            m_kDialogMailList.SetActive(false);
        }

        if (m_kDialogPetCommunity != null)
        {
            m_kDialogPetCommunity.SetActive(false);
        }

        if (m_kDialogPetCommunityReward != null) 
        {
            m_kDialogPetCommunityReward.SetActive(false);
        }

    }

    #region Banner Image

    /// <summary>
    /// Appended in call order; that order fixes both the download order in Start and the banner
    /// indexes.
    /// </summary>
    public void AddBannerInfo(AfBannerInfo a_kInfo)
    {
        m_kBannerList.Add(a_kInfo);
    }

    public void AddBannerImg(Texture2D a_kTexture)
    {
        m_kBannerImgList.Add(a_kTexture);
    }

    public IEnumerator DownLoadBannerImg(int bannerId, string fileName)
    {
        string ps3UrlMobile = String.Format("file://{0}/Banner/{1}", MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath, fileName);
        string localPath = ps3UrlMobile;
        using (WWW www = new WWW(localPath))
        {
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                AddBannerImg(www.texture);
            }
            else
            {
                MonoSingletonPersistent<AFServerLog>.Instance.EventLog(new System.Object[] { localPath, www.error.Trim() });
            }
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the main dialog on every call. It clears and re-adds the banners, re-registers the
    /// callbacks and refreshes the mission, mail, notice and pet badges. It then resets the
    /// mannequin view to the player with current HP and attack, and plays the show animation.
    /// </summary>
    public void ShowHomeMain()
    {
        // On the ShowUI path m_bStart is true and Update turns the camera on once loading ends.
        // Other callers, such as FinishedHideAni, turn it on here.
        if(m_bStart == false)
        {
            m_kHomeMannequinCamera.SetActive(true);
        }
        
        m_kPetZoomCamera.SetActive(false);

        m_kDialogHomeMain.SetActive(true);

        m_kDialogHomeMain.ClearBannerList();

        SetHomeMainDelegate();

        for (int i = 0; i < m_kBannerImgList.Count; ++ i)
        {
            m_kDialogHomeMain.AddBannerImg(m_kBannerImgList[i]);
        }

        bool bNewMission = false;

        // 진행중인 미션 체크
        Dictionary<long, AfOneDayMissionInfo> kOneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kOneDayMissionMap;
        // The reward icon is shown if any one-day mission is succeeded but not yet rewarded. The
        // accumulated missions are checked only when no one-day mission matched.
        foreach (KeyValuePair<long, AfOneDayMissionInfo> kPair in kOneList)
        {
            AfOneDayMissionInfo kInfo = kPair.Value;

            if (kInfo.bSuccess && !kInfo.bReward)
            {
                bNewMission = true;
                break;
            }
        }

        if (bNewMission == false)
        {
            // 누적 미션 체크
            Dictionary<long, AfAccumulateMissionInfo> kAccumList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAccumulateMissionMap;
            foreach (KeyValuePair<long, AfAccumulateMissionInfo> kPair in kAccumList)
            {
                AfAccumulateMissionInfo kInfo = kPair.Value;

                if (kInfo.bSuccess && !kInfo.bReward)
                {
                    bNewMission = true;
                    break;
                }
            }
        }

        // 카운트
        int iCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetOnDayMissionNotSuccessCount();
        m_kDialogHomeMain.SetMissionCount(iCount);
        m_kDialogHomeMain.ShowMissionRewardIcon(bNewMission);

        // 펫 daily 리워드
        AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_iPetCommunityIndex);
        if(kPetData != null)
        {
            m_kDialogHomeMain.SetPetIcon(kPetData.m_kIconName);
        }

        // 우편 카운트
        int iMailCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetNewMailCount();
        m_kDialogHomeMain.SetRewardBoxCount(iMailCount);

        // 공지
        m_kDialogHomeMain.ShowNoticeNew(m_bNewNotice);

        // The pet "like" mark is shown while today's pet community reward has not been taken.
        m_kDialogHomeMain.ShowPetLike(!MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_bPetCommunityReward);

        // 매니퀸
        int iHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetHp();
        int iAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAttack();

        // Back to the player view, matching the ShowPlayerInfo call below.
        m_iMannequinIndex = 0;

        m_kDialogHomeMain.ShowPlayerInfo(iHp, iAttack, true);

        m_kDialogHomeMain.ShowAni();
    }

    /// <summary>
    /// Registered again on each ShowHomeMain call, so the dialog always calls back into this
    /// instance.
    /// </summary>
    private void SetHomeMainDelegate()
    {
        m_kDialogHomeMain.DialogAniDelegates(OnFinishedHomeMainShowAni, OnFinishedHomeMainHideAni);
        m_kDialogHomeMain.BannerBtnDelegates(OnBannerBtn);
        m_kDialogHomeMain.NoticeBtnDelegates(OnNoticeBtn);
        m_kDialogHomeMain.RewardBoxBtnDelegates(OnRewardBoxBtn);
        m_kDialogHomeMain.PetBonusBtnDelegates(OnPetBonusBtn);
        m_kDialogHomeMain.MissionBtnDelegates(OnMissionBtn);
        m_kDialogHomeMain.NormalWorldBtnDelegates(OnNormalWorldBtn);

        m_kDialogHomeMain.MoveDelegates(OnManequinMove, OnManequinMoveEnd);
    }

    private void OnFinishedHomeMainShowAni()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
    }

    /// <summary>
    /// Runs when the main dialog finishes hiding. The flags are checked in a fixed order, notice
    /// then mission then reward box, and only the first one set is cleared and acted on. If none is
    /// set, the dialog and camera simply stay hidden.
    /// </summary>
    private void OnFinishedHomeMainHideAni()
    {
        m_kDialogHomeMain.SetActive(false);
        m_kHomeMannequinCamera.SetActive(false);

        if (m_bNoticeBtn)
        {
            m_bNoticeBtn = false;
            ShowNotice();
            return;
        }

        if (m_bMissionBtn)
        {
            m_bMissionBtn = false;
            ShowMission();
            return;
        }

        if (m_bRewardBoxBtn)
        {
            m_bRewardBoxBtn = false;
            ShowRewardBox();
            return;
        }
    }


    /// <summary>
    /// Runs when a mannequin swipe starts and hides the info panel of the view being left, using
    /// the index from before the move.
    /// </summary>
    private void OnManequinMove()
    {
        if (m_iMannequinIndex == 0)
        {
            m_kDialogHomeMain.HidePlayerInfo();
        }
        else
        {
            m_kDialogHomeMain.HidePetInfo();
        }
    }

    /// <summary>
    /// Stores the new view index. Index 0 shows the player's stats. For a pet, HP is the plus-table
    /// value for its grade and plus level added to m_iAddCharHp, and attack is the plus-table value
    /// added to m_iAttack. The equipped pet for that slot must be non-null and must have at least
    /// one attribute type, since the first one is shown.
    /// </summary>
    private void OnManequinMoveEnd(int a_iIndex)
    {
        m_iMannequinIndex = a_iIndex;

        if (m_iMannequinIndex == 0)
        {
            int iHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetHp();
            int iAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAttack();

            m_kDialogHomeMain.ShowPlayerInfo(iHp, iAttack, true);

            return;
        }        

        AfPetData kData = null;

        if (m_iMannequinIndex == 1)
        {
            kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
        }
        else
        {
            kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
        }

        int iPetHp = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
            4, kData.m_iGradeType, ePlusType.eHP, (int)kData.m_iPlusHp);
        iPetHp += (int)kData.m_iAddCharHp;

        int iPetAttack = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
            4, kData.m_iGradeType, ePlusType.eAttack, (int)kData.m_iPlusAttack);
        iPetAttack += (int)kData.m_iAttack;

        m_kDialogHomeMain.ShowPetInfo(kData.m_iAttributeTypeList[0],
            kData.m_iGradeType, iPetHp, iPetAttack, kData.m_kName, true);
    }

    #region Event

    /// <summary>
    /// a_iIndex is a position in m_kBannerList, and its banner id is sent to the protocol.
    /// </summary>
    private void OnBannerBtn(int a_iIndex)
    {
        StartCoroutine(m_kHomeProtocol.SendBannerData(m_kBannerList[a_iIndex].m_iBanner_ID));
    }

    /// <summary>
    /// WaitForSeconds(0) still defers the rest to a later frame. If LobbyLogic exists, it records
    /// lobby scene 3 and the world and zone indexes, selects lobby menu button 1, and then loads
    /// DungeonList after WaitAndLoad's 0.5 second delay.
    /// </summary>
    public IEnumerator ChangeDungeonList(int a_iWorldIndex, int a_iZoneIndex)
    {
        yield return new WaitForSeconds(0.0f);

        GameObject kLobby = GameObject.Find("LobbyLogic");
        if (kLobby)
        {
            AfLobbyLogic kLobbyLogic = kLobby.GetComponent<AfLobbyLogic>();

            if (kLobbyLogic != null)
            {
                kLobbyLogic.m_iCurrScenes = 3;

                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = a_iWorldIndex;
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = a_iZoneIndex;
                MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(1);
                StartCoroutine(WaitAndLoad("DungeonList"));
            }
        }
    }
    /// <summary>
    /// Only marks the request and hides the main dialog; OnFinishedHomeMainHideAni opens the
    /// notices after the animation.
    /// </summary>
    private void OnNoticeBtn()
    {
        m_bNoticeBtn = true;
        m_kDialogHomeMain.HideAni();
    }

    /// <summary>
    /// Deferred like OnNoticeBtn; the mail UI opens after the hide animation.
    /// </summary>
    private void OnRewardBoxBtn()
    {
        m_bRewardBoxBtn = true;
        m_kDialogHomeMain.HideAni();
    }

    /// <summary>
    /// Opens the pet community dialog at once, without hiding the main dialog first.
    /// </summary>
    private void OnPetBonusBtn()
    {
        ShowPetCommunity();
    }

    /// <summary>
    /// Deferred like OnNoticeBtn; the mission UI opens after the hide animation.
    /// </summary>
    private void OnMissionBtn()
    {
        m_bMissionBtn = true;
        m_kDialogHomeMain.HideAni();
    }

    /// <summary>
    /// Entering the world is blocked only when the item count is strictly above the maximum; an
    /// equal count passes. When blocked, the lack-inventory popup is shown with three callbacks for
    /// its choices. Otherwise the dungeon list opens with world index 100000 and zone index 0.
    /// </summary>
    private void OnNormalWorldBtn()
    {
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount <
           MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount())
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

            MonoSingletonPersistent<AfBuyInventory>.Instance.SetLackHideAniDelegate(
                OnFinishedExpansionBtnHideAni, OnFinishedSellBtnHideAni, OnFinishedSynthesisBtnHideAni);
            MonoSingletonPersistent<AfBuyInventory>.Instance.ShowLackInventory();

            return;
        }

        StartCoroutine(ChangeDungeonList(100000, 0));        
    }

    /// <summary>
    /// Once the inventory expansion popup has hidden, it continues to the same dungeon list as
    /// OnNormalWorldBtn.
    /// </summary>
    private void OnFinishedExpansionBtnHideAni()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
        StartCoroutine(ChangeDungeonList(100000, 0));
    }

    /// <summary>
    /// Sets the global item-sell flag before moving to the Inventory scene; the synthesis path
    /// below goes there without it.
    /// </summary>
    private void OnFinishedSellBtnHideAni()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = true;
        StartCoroutine(WaitChangeInventoryScenes());
    }

    private void OnFinishedSynthesisBtnHideAni()
    {
        StartCoroutine(WaitChangeInventoryScenes());
    }

    /// <summary>
    /// Shows the black loading screen, waits 0.5 seconds, records lobby scene 4, selects lobby menu
    /// button 2 and starts loading Inventory asynchronously.
    /// </summary>
    private IEnumerator WaitChangeInventoryScenes()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();

        yield return new WaitForSeconds(0.5f);

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
        MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);

        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        kLobbyLogic.m_iCurrScenes = 4;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(2);
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Inventory");
    }

    #endregion

    private void ShowNotice()
    {
        m_kNotice.ShowUI();
    }

    private void ShowRewardBox()
    {
        m_kMail.ShowUI();
    }

    private void ShowMission()
    {
        m_kMission.ShowUI();
    }

    /// <summary>
    /// Does nothing if the dialog or today's pet data is missing. It stops main-dialog updates and
    /// hides the mannequin camera while open. If the reward was already taken, no touches earn one
    /// and description 10156 is shown. Otherwise description 10155 is shown and a random touch
    /// target is set.
    /// </summary>
    private void ShowPetCommunity()
    {
        if (m_kDialogPetCommunity == null)
        {
            return;
        }

        AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_iPetCommunityIndex);
        if ( kPetData == null )
        {
            return;
        }

        m_kDialogHomeMain.m_bNotUpdate = true;

        m_kHomeMannequinCamera.SetActive(false);

        m_kDialogPetCommunity.SetActive(true);
        m_kDialogPetCommunity.SetUp();

        SetPetCommunityDelegate();

        if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_bPetCommunityReward)
        {
            m_kDialogPetCommunity.SetRewardTouchCount(0);

            string desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10156);
            m_kDialogPetCommunity.SetDesc(desc);            
        }
        else
        {        
            // Random.Range(1, 6) gives 1 to 5, so the touch target is 4 to 8.
            int iRandCount = UnityEngine.Random.Range(1, 6);
            m_kDialogPetCommunity.SetRewardTouchCount(iRandCount + 3);
            
            string desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10155);
            m_kDialogPetCommunity.SetDesc(desc);            
        }
        
        m_kDialogPetCommunity.SetGrade(kPetData.m_iGradeType);
        m_kDialogPetCommunity.SetName(kPetData.m_kName);
        m_kDialogPetCommunity.ShowAni();
    }

    /// <summary>
    /// Wires the hide animation, OK, gacha and touch-reward callbacks of the community dialog to
    /// this instance.
    /// </summary>
    private void SetPetCommunityDelegate()
    {
        m_kDialogPetCommunity.FinishedHideAniDelegates(OnFinishedPetCommunityHideAni);
        m_kDialogPetCommunity.OkBtnDelegates(OnPetCommunityOkBtn);
        m_kDialogPetCommunity.GachaBtnDelegates(OnPetCommunityGachaBtn);
        m_kDialogPetCommunity.GetTouchRewardDelegates(OnPetCommunityGetReward);
    }

    /// <summary>
    /// Needs a scene object named "3D_PetObject" as the mannequin parent. Returns early when the
    /// pet index has no data.
    /// </summary>
    private void ShowPetMannequin(int a_iPetIndex, bool a_bAttackAni)
    {
        AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
        if (kPetData == null)
        {
            return;
        }

        MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
        MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex, a_bAttackAni);
    }

    /// <summary>
    /// If gacha was pressed, it records lobby scene 6, selects lobby menu button 4 and loads Gacha.
    /// ChangeScene clears the back-button delegate there. Otherwise back goes to the quit prompt
    /// again. In both cases main-dialog updates resume.
    /// </summary>
    private void OnFinishedPetCommunityHideAni()
    {
        if(m_bPetCommunityGachaBtn)
        {
            m_bPetCommunityGachaBtn = false;

            AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
            if (kLobbyLogic != null)
            {
                kLobbyLogic.m_iCurrScenes = 6;
                MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(4);
                ChangeScene("Gacha");
            }
        }
        else
        { 
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = ShowGameQuitMsgBox;
        }

        m_kDialogHomeMain.m_bNotUpdate = false;
    }

    /// <summary>
    /// The mannequin camera comes back on before the dialog hides, reversing the change made in
    /// ShowPetCommunity.
    /// </summary>
    private void OnPetCommunityOkBtn()
    {
        m_kHomeMannequinCamera.SetActive(true);
        m_kDialogPetCommunity.HideAni();
    }

    /// <summary>
    /// The gacha choice is stored and handled once the hide animation finishes.
    /// </summary>
    private void OnPetCommunityGachaBtn()
    {
        m_kHomeMannequinCamera.SetActive(true);
        m_bPetCommunityGachaBtn = true;
        m_kDialogPetCommunity.HideAni();
    }

    /// <summary>
    /// Sends at most one reward request at a time; further touches are ignored while m_bSend is
    /// set.
    /// </summary>
    private void OnPetCommunityGetReward()
    {
        if(m_bSend)
        {
            return;
        }

        m_bSend = true;

        StartCoroutine(m_kHomeProtocol.SendPetCommunityReward());
    }

    /// <summary>
    /// Handles a successful reward response. It clears the pending flag, sets the touch target to 0
    /// and swaps in the already-rewarded description (10156), so the community dialog matches its
    /// reopened state. It then shows the reward popup and removes the main dialog's like mark.
    /// </summary>
    public void RetPetCommunityGetReward(AfPetCommunityRewardInfo a_kInfo)
    {
        if (m_kDialogPetCommunityReward == null)
        {
            return;
        }

        m_bSend = false;
        m_kDialogPetCommunityReward.SetActive(true);

        m_kDialogPetCommunity.SetRewardTouchCount(0);

        string desc = string.Empty;
        desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10156);

        m_kDialogPetCommunity.SetDesc(desc);

        m_kDialogPetCommunityReward.SetInfo(a_kInfo);
        m_kDialogPetCommunityReward.SetTouchDelegate(PetCommunityRewardTouchDelegate);
        m_kDialogPetCommunityReward.ShowAni();

        m_kDialogHomeMain.ShowPetLike(false);
    }

    /// <summary>
    /// Touching the reward popup re-enables the community dialog's buttons.
    /// </summary>
    private void PetCommunityRewardTouchDelegate()
    {
        m_kDialogPetCommunity.BtnActive();
    }

    /// <summary>
    /// On a failed request it allows another send, resets the touch count and draws a new target
    /// from 4 to 8, as in ShowPetCommunity.
    /// </summary>
    public void ErrorRetPetCommunityGetReward()
    {
        m_bSend = false;
        int iRandCount = UnityEngine.Random.Range(1, 6);
        m_kDialogPetCommunity.m_iTouchCount = 0;
        m_kDialogPetCommunity.SetRewardTouchCount(iRandCount + 3);
    }

    /// <summary>
    /// True only while m_eType is eMain.
    /// </summary>
    public bool CheckHomeType()
    {
        bool bCheck = false;

        if (m_eType == eHomoType.eMain)
        {
            bCheck = true;
        }

        return bCheck;
    }

    /// <summary>
    /// Clears the back-button delegate first in both branches. An empty or null name returns to the
    /// home main dialog through PlayHideAni. Any other name shows the black loading screen and
    /// loads that scene after WaitAndLoad's delay.
    /// </summary>
    public void ChangeScene(string a_kChangeScenesName)
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
        m_kChangeScenesName = a_kChangeScenesName;
        
        if (string.IsNullOrEmpty(m_kChangeScenesName))
        {
            PlayHideAni();
        }
        else
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
            StartCoroutine(WaitAndLoad(m_kChangeScenesName));
        }
    }

    /// <summary>
    /// Waits 0.5 seconds, switches to the base background and starts the asynchronous load through
    /// AfScenesManager.
    /// </summary>
    public IEnumerator WaitAndLoad(string a_kScenes)
    {
        yield return new WaitForSeconds(0.5f);
        MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);
        LoadLevelAsync(a_kScenes);
    }

    private void LoadLevelAsync(string scene)
    {
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(scene);
    }

    /// <summary>
    /// Checks the dialogs in a fixed order and hides only the first one that is set and active.
    /// FinishedHideAni runs when it has hidden. Closing either notice dialog also resets the notice
    /// logic. The mail list takes the callback as a target object and method name. If no listed
    /// dialog is active, nothing happens and the main dialog is not shown.
    /// </summary>
    public void PlayHideAni()
    {
        if (m_kDialogHome != null && m_kDialogHome.gameObject.activeSelf)
        {
            m_kDialogHome.SetFinishedHideAniDelegate(FinishedHideAni);
            m_kDialogHome.HideAni();
            return;
        }

        if (m_kDialogNotice != null && m_kDialogNotice.gameObject.activeSelf)
        {
            m_kDialogNotice.SetFinishedHideAniDelegate(FinishedHideAni);
            m_kDialogNotice.HideAni();
            m_kNotice.DialogReset();
            return;
        }

        if (m_kDialogNoticeList != null && m_kDialogNoticeList.gameObject.activeSelf)
        {
            m_kDialogNoticeList.SetFinishedHideAniDelegate(FinishedHideAni);
            m_kDialogNoticeList.HideAni();
            m_kNotice.DialogReset();
            return;
        }

        if (m_kDialogMissionList != null && m_kDialogMissionList.gameObject.activeSelf)
        {
            m_kDialogMissionList.SetHideAniDelegate(FinishedHideAni);
            m_kDialogMissionList.HideAni();
            return;
        }

        if (m_kDialogMailList != null && m_kDialogMailList.gameObject.activeSelf)
        {
            m_kDialogMailList.HideAniDelegates(gameObject, "FinishedHideAni");
            m_kDialogMailList.HideAni();
            return;
        }
    }

    /// <summary>
    /// Hides every dialog, makes back open the quit prompt again and rebuilds the main dialog. Here
    /// m_bStart is false, so ShowHomeMain turns the mannequin camera on itself.
    /// </summary>
    private void FinishedHideAni()
    {
        AllHideDialog();

        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = ShowGameQuitMsgBox;

        ShowHomeMain();
    }
}
