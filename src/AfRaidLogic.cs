/*
 * Runs the raid screens as a chain of dialogs: a menu, a raid list for creating or joining, a raid
 * detail with a 3D monster, a pet picker and a pet detail. Each button handler records its choice
 * in a bool flag and starts the current dialog's hide animation. The hide-finished callback checks
 * the flags in a fixed order, clears the one it acts on and opens the next dialog, or steps back
 * when none is set. Server data arrives through AfDungeonProtocol coroutines, which the Send
 * methods await before sorting or navigating. SetLogic must run first, since it builds the tables
 * that later steps index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfRaidLogic : MonoBehaviour
{
    /// <summary>
    /// Animation chosen for the raid monster model by ShowMonsterMannequin. eIdle matches no case
    /// in its switch, so no animation coroutine is started for it.
    /// </summary>
    private enum eRaidMonsterAniType
    {
        eIdle,
        eAttack,
        eWin,
        eDie,
    }

    /// <summary>
    /// Set only by SetLogic. It is used to return to the dungeon list when the raid menu closes
    /// with no choice pending, and to open another user's pet from the raid detail.
    /// </summary>
    private AfDungeonListLogic m_kMainLogic = null;
    /// <summary>
    /// Set by SetLogic, which also hands this object to it through SetRaidLogic. Every server
    /// request in this class goes through it.
    /// </summary>
    private AfDungeonProtocol m_kProtocol = null;

    /// <summary>
    /// The five dialog references must be non-null before SetLogic runs, because SetLogic
    /// deactivates them all through AllHideDialog.
    /// </summary>
    public AfDialogRaidMenu m_kDialogRaidMenu = null;
    public AfDialogRaidList m_kDialogRaidList = null;
    public AfDialogRaidInfo m_kDialogRaidInfo = null;
    public AfDialogItemList m_kDialogItemList = null;
    public AfDialogPetInfo m_kDialogPetInfo = null;

    /// <summary>
    /// The NPC camera is turned on only for finished raids in ShowJoinRaidInfo and off when the
    /// raid detail hides. Both raid detail views turn the monster camera on, and
    /// ShowMonsterMannequin sets its orthographic size for each raid.
    /// </summary>
    public GameObject m_kNPCCamera = null;
    public GameObject m_kMonsterCamera = null;

    /// <summary>
    /// Carries the AfLoadMannequin and AfMannequinAni components through which the monster model is
    /// loaded, placed and animated.
    /// </summary>
    public GameObject m_kMonsterMannequin = null;

    /// <summary>
    /// Active only while the pet detail is shown: ShowPetInfo turns it on and
    /// OnFinishedPetInfoHideAni turns it off.
    /// </summary>
    public GameObject m_kPetCamera = null;

    /// <summary>
    /// Navigation flags: a handler sets one, the matching Send coroutine or hide-finished callback
    /// reads it, and only the hide-finished callback clears it. These two tell the menu which list
    /// to open once it has hidden.
    /// </summary>
    private bool m_bMakeRaidBtn = false;
    private bool m_bJoinRaidBtn = false;

    /// <summary>
    /// Set when a row of the create list is pressed. m_iCreatRaidIndex holds the raid table index
    /// taken from m_kMakeRaidList, not the row position. ShowMakeRaidInfo, OnPetInfoRaidCreateBtn
    /// and SendRaidCreate reuse it.
    /// </summary>
    private bool m_bCreatRaidBtn = false;
    private int m_iCreatRaidIndex = 0;

    /// <summary>
    /// m_iJoinRaidIndex is a position in the bucket for m_eJoinRaidSortType. Every later lookup of
    /// the selected join entry indexes that same bucket, so the position holds only until the next
    /// SendJoinRaidList rebuilds the buckets.
    /// </summary>
    private bool m_bJoinRaidListBtn = false;
    private int m_iJoinRaidIndex = 0;

    /// <summary>
    /// Set by the raid detail back buttons. After the refreshed list arrives, the detail hides and
    /// its hide-finished callback reopens the matching list.
    /// </summary>
    private bool m_bMakeRaidBackBtn = false;
    private bool m_bJoinRaidBackBtn = false;

    /// <summary>
    /// Set when the raid detail's base button is pressed to choose a pet. The detail's
    /// hide-finished callback then opens the pet list.
    /// </summary>
    private bool m_bRaidBaseBtn = false;

    /// <summary>
    /// Set when a finished raid's reward is claimed. While it is set, SendJoinRaidList hides the
    /// raid detail, and the detail's hide-finished callback returns to the menu.
    /// </summary>
    private bool m_bRaidInfoRewardBtn = false;

    /// <summary>
    /// m_iRaidInfoUserIndex is a position in m_kRaidRoomInfo.kUserList. It is recorded when a
    /// participant icon is pressed and read after the raid detail has hidden.
    /// </summary>
    private bool m_bRaidInfoUserIconBtn = false;
    private int m_iRaidInfoUserIndex = 0;
    /// <summary>
    /// Room details for the selected join entry, stored by SetJoinRaidRoomInfo. ShowJoinRaidInfo
    /// returns early while this is null.
    /// </summary>
    private AfRaidRoomInfo m_kRaidRoomInfo = null;

    /// <summary>
    /// Tell the pet list which raid detail opened it. OnFinishedPetListHideAni uses them to pick
    /// the pet detail's create or join button, and to decide which detail to reopen when the list
    /// closes without a pick.
    /// </summary>
    private bool m_bShowMakeRaidInfo = false;
    private bool m_bShowJoinRaidInfo = false;

    /// <summary>
    /// Also the pet sent with the create or join request.
    /// </summary>
    private long m_lShowPetInfoGuid = 0; // 펫 정보 보기 GUID
    private bool m_bShowPetInfo = false; // 펫 정보를 보려냐에 대한 FLAG
    /// <summary>
    /// Set by the pet detail's create and join handlers. OnFinishedPetInfoHideAni clears both
    /// together and goes to the menu if either is set; the join handler sets
    /// m_bPetInfoRaidCreateBtn, which that callback treats the same way.
    /// </summary>
    private bool m_bPetInfoRaidCreateBtn = false;
    private bool m_bPetInfoRaidJoinBtn = false;

    /// <summary>
    /// Raid table indexes that can be created, in the order AddMakeRaid received them. The list is
    /// cleared by ShowUI and before each create-list request.
    /// </summary>
    private List<int> m_kMakeRaidList = new List<int>();
    /// <summary>
    /// Join entries in arrival order, filled by AddJoinRaid. The master and duplicate-join checks
    /// scan this list, while the display and the selection use the sorted buckets in
    /// m_kSortJoinRaidMap.
    /// </summary>
    public List<AfJoinRaidInfo> m_kJoinRaidList = new List<AfJoinRaidInfo>();
    /// <summary>
    /// One bucket per eRaidSortType value, keyed by its int and created once in SetLogic.
    /// SortRaidJoinList fills the create-time, state and difficulty buckets. RemoveRaidJoinList
    /// empties every bucket in place, so the list objects themselves are kept.
    /// </summary>
    private Dictionary<int, List<AfJoinRaidInfo>> m_kSortJoinRaidMap = new Dictionary<int, List<AfJoinRaidInfo>>();
    /// <summary>
    /// Set when the jewel button of a playing raid is pressed, and it stays set until the raid
    /// detail's hide-finished callback clears it. While it is set, every SendJoinRaidList
    /// completion hides the raid detail.
    /// </summary>
    private bool m_bRaidInfoUseJewelBtn = false;

    /// <summary>
    /// Cycle order for the pet sort button: the ints from 0 to ePetSortType.eMax - 1, added by
    /// SetLogic.
    /// </summary>
    private List<int> m_iPetSortTypeList = new List<int>();
    /// <summary>
    /// Current pet list sort, passed to GetNotEquipPetSortList and GetSortName. OnPetListSortBtn
    /// replaces it with the value after the globally stored sort type.
    /// </summary>
    private int m_iSortIndex = (int)eItemSortType.ePet_Lv;

    /// <summary>
    /// Selects which bucket of m_kSortJoinRaidMap the join list shows and every selection lookup
    /// reads. This class never reassigns it after the initial eNone.
    /// </summary>
    private eRaidSortType m_eJoinRaidSortType = eRaidSortType.eNone;

    /// <summary>
    /// Must be called once before any other member. Without it the bucket lookups throw
    /// KeyNotFoundException, and a second call would throw from Dictionary.Add on the existing
    /// keys. It also hides every dialog and both the NPC and monster cameras, so the section starts
    /// closed.
    /// </summary>
    public void SetLogic(AfDungeonListLogic a_kLogic, AfDungeonProtocol a_kProtocol)
    {
        m_kMainLogic = a_kLogic;
        m_kProtocol = a_kProtocol;
        m_kProtocol.SetRaidLogic(this);

        // 시작전 모든 Dialog Hide
        AllHideDialog();

        // Pet sort values are kept as plain ints so that OnPetListSortBtn can step to the next one
        // and wrap around.
        for(int i = 0; i < (int)ePetSortType.eMax; ++i)
        {
            m_iPetSortTypeList.Add(i);
        }

        // Empty buckets are created up front so later code can index any eRaidSortType key without
        // a check.
        for (int i = 0; i < (int)eRaidSortType.eMax; ++i)
        {
            List<AfJoinRaidInfo> kList = new List<AfJoinRaidInfo>();
            m_kSortJoinRaidMap.Add(i, kList);
        }

        m_kNPCCamera.SetActive(false);
        m_kMonsterCamera.SetActive(false);
    }

    /// <summary>
    /// Deactivates the five dialogs at once instead of playing their HideAni animations.
    /// </summary>
    public void AllHideDialog()
    {
        m_kDialogRaidMenu.SetActive(false);
        m_kDialogRaidList.SetActive(false);
        m_kDialogRaidInfo.SetActive(false);
        m_kDialogItemList.SetActive(false);
        m_kDialogPetInfo.SetActive(false);
    }

    /// <summary>
    /// Entry into the raid section. It opens the menu first, then fetches the create list and the
    /// join list one after the other under a single loading overlay, passing false for a_bLoading.
    /// When no navigation flag is set, the two Send coroutines only refresh data and leave the menu
    /// open.
    /// </summary>
    public IEnumerator ShowUI()
    {
        // Clearing here drops entries left from an earlier visit; the Send calls below clear again
        // before their requests.
        m_kMakeRaidList.Clear();
        m_kJoinRaidList.Clear();

        MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(0);
        
        ShowMenu();

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
        yield return StartCoroutine(SendMakeRaidList(false));
        yield return StartCoroutine(SendJoinRaidList(false));
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
    }

    /// <summary>
    /// The only method here that adds to m_kMakeRaidList. Duplicate indexes are kept as separate
    /// rows.
    /// </summary>
    public void AddMakeRaid(int a_iRaidIndex)
    {
        m_kMakeRaidList.Add(a_iRaidIndex);
    }

    /// <summary>
    /// Appends in arrival order. The sorted buckets aren't updated until SortRaidJoinList runs
    /// after the join-list request completes.
    /// </summary>
    public void AddJoinRaid(AfJoinRaidInfo a_kInfo)
    {
        m_kJoinRaidList.Add(a_kInfo);
    }

    /// <summary>
    /// Stores the room that ShowJoinRaidInfo and the jewel and user-icon handlers read. A later
    /// call replaces the previous room.
    /// </summary>
    public void SetJoinRaidRoomInfo(AfRaidRoomInfo a_kInfo)
    {
        m_kRaidRoomInfo = a_kInfo;
    }

    private void RemoveRaidMakeList()
    {
        m_kMakeRaidList.Clear();
    }

    /// <summary>
    /// Empties every bucket as well as the raw list. SortRaidJoinList appends to the buckets, so
    /// skipping this would leave each entry in them twice after the next sort.
    /// </summary>
    private void RemoveRaidJoinList()
    {
        for (int i = 0; i < (int)eRaidSortType.eMax; ++i)
        {
            m_kSortJoinRaidMap[i].Clear();
        }
        m_kJoinRaidList.Clear();
    }

    
    /// <summary>
    /// Builds three orderings of m_kJoinRaidList. The create-time bucket is an insertion sort,
    /// newest first: each entry goes before the first one with an older time, or at the end.
    /// Arrival times 5, 9, 7 give [5], then [9, 5], then [9, 7, 5]. The state bucket copies that
    /// order split into ready, then playing, then the rest. The difficulty bucket inserts entries
    /// in create-time order by difficulty, highest first.
    /// </summary>
    private void SortRaidJoinList()
    {
        // Works on the bucket object held in the map, so the inserts below fill the create-time
        // bucket directly.
        List<AfJoinRaidInfo> kListSortCreateTime = m_kSortJoinRaidMap[(int)eRaidSortType.eCreateTime];

        for (int i = 0; i < (int)m_kJoinRaidList.Count; ++i)
        {
            int iIndex = -1;
            for (int j = 0; j < (int)kListSortCreateTime.Count; ++j)
            {
                // Strict comparison, so an entry with the same time as an existing one is placed
                // after it and arrival order is kept for ties.
                if (m_kJoinRaidList[i].lCreateTime > kListSortCreateTime[j].lCreateTime)
                {
                    iIndex = j;
                    break;
                }
            }

            // No older entry was found, so this one is the oldest so far and goes last.
            if (iIndex == -1)
            {
                kListSortCreateTime.Add(m_kJoinRaidList[i]);
            }
            else
            {
                kListSortCreateTime.Insert(iIndex, m_kJoinRaidList[i]);
            }
        }

        
        List<AfJoinRaidInfo> kListReady = new List<AfJoinRaidInfo>();
        List<AfJoinRaidInfo> kListPlay = new List<AfJoinRaidInfo>();
        List<AfJoinRaidInfo> kListFinished = new List<AfJoinRaidInfo>();
        // Anything that isn't ready or playing, including finished raids, falls into the last
        // group.
        for(int i = 0; i < (int)kListSortCreateTime.Count; ++i)
        {
            if(kListSortCreateTime[i].eType == eRaidListType.eReady)
            {
                kListReady.Add(kListSortCreateTime[i]);
            }
            else if (kListSortCreateTime[i].eType == eRaidListType.ePlay)
            {
                kListPlay.Add(kListSortCreateTime[i]);
            }
            else
            {
                kListFinished.Add(kListSortCreateTime[i]);
            }
        }

        // Appended group by group, so within each state the newest-first order from above is kept.
        for (int i = 0; i < (int)kListReady.Count; ++i)
        {
            m_kSortJoinRaidMap[(int)eRaidSortType.eState].Add(kListReady[i]);
        }

        for (int i = 0; i < (int)kListPlay.Count; ++i)
        {
            m_kSortJoinRaidMap[(int)eRaidSortType.eState].Add(kListPlay[i]);
        }

        for (int i = 0; i < (int)kListFinished.Count; ++i)
        {
            m_kSortJoinRaidMap[(int)eRaidSortType.eState].Add(kListFinished[i]);
        }

        // Iterates the create-time bucket rather than the raw list, so raids of equal difficulty
        // end up newest first.
        List<AfJoinRaidInfo> kListReiderLv = m_kSortJoinRaidMap[(int)eRaidSortType.eReiderLv];
        for (int i = 0; i < (int)kListSortCreateTime.Count; ++i)
        {
            int iIndex = -1;
            for (int j = 0; j < (int)kListReiderLv.Count; ++j)
            {
                // Difficulty is read from the raid table for both raids on each comparison.
                AfRaidData kData_01 = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(kListSortCreateTime[i].iRaidIndex);
                AfRaidData kData_02 = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(kListReiderLv[j].iRaidIndex);


                // Highest difficulty first: with difficulties 2, 5, 2 in create-time order, the
                // bucket goes [2], then [5, 2], then [5, 2, 2].
                if (kData_01.iDifficulty > kData_02.iDifficulty)
                {
                    iIndex = j;
                    break;
                }
            }

            if (iIndex == -1)
            {
                kListReiderLv.Add(kListSortCreateTime[i]);
            }
            else
            {
                kListReiderLv.Insert(iIndex, kListSortCreateTime[i]);
            }
        }

    }

    /// <summary>
    /// Opens the raid menu and registers its handlers again before showing it. Every path back to
    /// the menu comes through here.
    /// </summary>
    private void ShowMenu()
    {
        m_kDialogRaidMenu.SetActive(true);
        m_kDialogRaidMenu.ShowAniDelegates(null);
        // Closing the menu always ends in OnFinishedMenuHideAni, which reads the create and join
        // flags to decide where to go.
        m_kDialogRaidMenu.HideAniDelegates(OnFinishedMenuHideAni);
        m_kDialogRaidMenu.BackBtnDelegates(OnMenuBack);
        m_kDialogRaidMenu.MenuBtnDelegates(OnMarkRaidBtn, OnJoinRaidBtn);
        m_kDialogRaidMenu.ShowAni();
    }


    /// <summary>
    /// Starts the hide animation with no flag set, so OnFinishedMenuHideAni falls through to the
    /// dungeon list.
    /// </summary>
    private void OnMenuBack()
    {
        m_kDialogRaidMenu.HideAni();
    }

    /// <summary>
    /// Refuses to open the create list while the user is master of any raid that hasn't finished;
    /// it shows a message box and leaves the menu open. Otherwise it sets m_bMakeRaidBtn and
    /// refreshes the list. SendMakeRaidList hides the menu once the reply is in, and the hide
    /// callback opens the create list.
    /// </summary>
    private void OnMarkRaidBtn()
    {
        for (int i = 0; i < (int)m_kJoinRaidList.Count; ++i)
        {
            // The raw list is scanned in arrival order, and the first matching entry is enough to
            // block.
            if (m_kJoinRaidList[i].bIsMaster == true && (eRaidListType)m_kJoinRaidList[i].eType != eRaidListType.eFinished)
            {
                string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eOutputStringTableType.INTERVAL_DISABLED);
                string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.WAIT_REWARD_TEXT);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg, kTitle);
                return;
            }
        }

        m_bMakeRaidBtn = true;

        StartCoroutine(SendMakeRaidList(true));
    }

    /// <summary>
    /// Clears the create list and waits for the server request to finish. It then hides the dialog
    /// the pending flag names: the menu when coming from the create button, or the raid detail when
    /// coming back from it. With neither flag set, it only refreshes the list.
    /// </summary>
    public IEnumerator SendMakeRaidList(bool a_bLoading)
    {
        RemoveRaidMakeList();
        yield return StartCoroutine(m_kProtocol.SendMakeRaidList(a_bLoading));
        if (m_bMakeRaidBtn == true)
        {
            m_kDialogRaidMenu.HideAni();
        }

        if (m_bMakeRaidBackBtn == true)
        {
            m_kDialogRaidInfo.HideAni();
        }
    }

    /// <summary>
    /// Join counterpart of OnMarkRaidBtn, but with no precondition check. It sets m_bJoinRaidBtn
    /// and refreshes the join list, which hides the menu when done.
    /// </summary>
    private void OnJoinRaidBtn()
    {
        m_bJoinRaidBtn = true;

        StartCoroutine(SendJoinRaidList(true));
    }

    /// <summary>
    /// Empties the raw list and every bucket before the request and sorts once it completes, so the
    /// buckets always match the latest reply. It hides the menu for the join button, and hides the
    /// raid detail when the back, reward or jewel flag is set. The detail's hide callback then
    /// checks those flags in its own order.
    /// </summary>
    public IEnumerator SendJoinRaidList(bool a_bLoading)
    {
        RemoveRaidJoinList();
        yield return StartCoroutine(m_kProtocol.SendJoinRaidList(a_bLoading));

        // 리스트가 오면 소팅을 한다.
        SortRaidJoinList();

        if (m_bJoinRaidBtn == true)
        {
            m_kDialogRaidMenu.HideAni();
        }

        if (m_bJoinRaidBackBtn == true ||
            m_bRaidInfoRewardBtn == true ||
            m_bRaidInfoUseJewelBtn == true)
        {
            m_kDialogRaidInfo.HideAni();
        }

    }

    /// <summary>
    /// The create flag is checked before the join flag, and each branch clears its flag and
    /// returns, so only one list opens. With neither flag set, control goes back to the dungeon
    /// list screen, and its dungeon data is requested again with loading shown.
    /// </summary>
    private void OnFinishedMenuHideAni()
    {
        m_kDialogRaidMenu.SetActive(false);

        if (m_bMakeRaidBtn == true)
        {
            m_bMakeRaidBtn = false;
            ShowMakeRaidList();
            return;
        }

        if (m_bJoinRaidBtn == true)
        {
            m_bJoinRaidBtn = false;
            ShowJoinRaidList();
            return;
        }

		m_kMainLogic.ShowUI();

        // 되돌아갈때는 던전 정보를 보내준다.
        StartCoroutine(m_kMainLogic.SendDungeonInfo(true));
    }

    /// <summary>
    /// Rebuilds the create list dialog from m_kMakeRaidList. Raids missing from the raid table are
    /// skipped, yet every row keeps its position in m_kMakeRaidList as iIndex, matching the lookup
    /// OnMakeRaidListCreatBtn does with its argument. The description is the RAID_LV_TXT word with
    /// its "1%" placeholder replaced by the difficulty, so difficulty 3 turns "1%" into "3".
    /// </summary>
    private void ShowMakeRaidList()
    {

        m_kDialogRaidList.SetActive(true);
        m_kDialogRaidList.ShowAniDelegates(null);
        m_kDialogRaidList.HideAniDelegates(OnFinishedMakeRaidListHideAni);
        m_kDialogRaidList.BackBtnDelegates(OnMakeRaidListBackBtn);
        m_kDialogRaidList.BtnDelegates(OnMakeRaidListCreatBtn);

        // Existing rows are removed first because this dialog is shared with the join list.
        m_kDialogRaidList.AllRemoveRaidList();
        m_kDialogRaidList.RemoveDragglePanel();

        for (int i = 0; i < (int)m_kMakeRaidList.Count; ++i)
        {
            AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(m_kMakeRaidList[i]);
            if (kData == null)
            {
                continue;
            }

            AfRaidInfo kInfo = new AfRaidInfo();
            kInfo.iIndex = i;
            kInfo.kIconName = kData.kMonsterIconName;
            kInfo.iIconAttribute = kData.iMonster_Element;
            kInfo.kName = kData.kMonsterName;
            string kRaidLvText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.RAID_LV_TXT);
            kRaidLvText = kRaidLvText.Replace("1%", kData.iDifficulty.ToString());
            kInfo.kDesc = kRaidLvText;
            kInfo.m_eBtnType = AfRaidInfo.eBtnType.eCreat;

            m_kDialogRaidList.AddRaidInfo(kInfo);
        }

        m_kDialogRaidList.AllRaidAdd();
        m_kDialogRaidList.ShowAni();
    }

    /// <summary>
    /// Hides the list with no flag set, so its hide callback returns to the menu.
    /// </summary>
    private void OnMakeRaidListBackBtn()
    {
        m_kDialogRaidList.HideAni();
    }

    /// <summary>
    /// Opens the raid detail for the chosen raid if a row was pressed; otherwise it returns to the
    /// menu.
    /// </summary>
    private void OnFinishedMakeRaidListHideAni()
    {
        m_kDialogRaidList.SetActive(false);

        if (m_bCreatRaidBtn == true)
        {
            m_bCreatRaidBtn = false;
            ShowMakeRaidInfo(m_iCreatRaidIndex);
            return;
        }

        ShowMenu();
    }

    /// <summary>
    /// Converts the row position to a raid table index right away, so later steps don't depend on
    /// m_kMakeRaidList staying unchanged.
    /// </summary>
    private void OnMakeRaidListCreatBtn(int a_iIndex)
    {
        m_bCreatRaidBtn = true;
        m_iCreatRaidIndex = m_kMakeRaidList[a_iIndex];
        m_kDialogRaidList.HideAni();
    }

    /// <summary>
    /// Shows the bucket selected by m_eJoinRaidSortType in two passes: first the raids the user
    /// joined or is master of, then the rest, each pass keeping the bucket's order. iIndex is the
    /// position in the bucket, not on screen. For a bucket [A open, B joined], the rows show B then
    /// A with iIndex 1 and 0, and OnJoinRaidListBtn indexes the same bucket with that value.
    /// </summary>
    private void ShowJoinRaidList()
    {
        m_kDialogRaidList.SetActive(true);
        m_kDialogRaidList.ShowAniDelegates(null);
        m_kDialogRaidList.HideAniDelegates(OnFinishedJoinRaidListHideAni);
        m_kDialogRaidList.BackBtnDelegates(OnJoinRaidListBackBtn);
        m_kDialogRaidList.BtnDelegates(OnJoinRaidListBtn);

        m_kDialogRaidList.AllRemoveRaidList();
        m_kDialogRaidList.RemoveDragglePanel();

        List<AfJoinRaidInfo> kList = m_kSortJoinRaidMap[(int)m_eJoinRaidSortType];


        // 1. 참여 중이거나 마스터인 것을 먼저 추가한다.
        for (int i = 0; i < (int)kList.Count; ++i)
        {
            if (kList[i].bIsJoin == true ||
                kList[i].bIsMaster == true)
            {
                AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(kList[i].iRaidIndex);
                if (kData == null)
                {
                    continue;
                }

                AfRaidInfo kInfo = new AfRaidInfo();
                kInfo.iIndex = i;
                kInfo.kIconName = kData.kMonsterIconName;
                kInfo.iIconAttribute = kData.iMonster_Element;
                kInfo.kName = kData.kMonsterName;
                kInfo.kDesc = kList[i].iMasterName;


                // The description holds the master's name, and the button kind comes from the
                // raid's state and the user's role.
                kInfo.m_eBtnType = GetRaidListBtnType(kList[i].eType, kList[i].bIsMaster, kList[i].bIsJoin);

                m_kDialogRaidList.AddRaidInfo(kInfo);
            }
        }

        // 2. 참여 가능한 것들을 리스트에 추가한다. (정렬된 상태로)
        for (int i = 0; i < (int)kList.Count; ++i)
        {
            if (kList[i].bIsJoin == false &&
                kList[i].bIsMaster == false)
            {
                AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(kList[i].iRaidIndex);
                if (kData == null)
                {
                    continue;
                }

                AfRaidInfo kInfo = new AfRaidInfo();
                kInfo.iIndex = i;
                kInfo.kIconName = kData.kMonsterIconName;
                kInfo.iIconAttribute = kData.iMonster_Element;
                kInfo.kName = kData.kMonsterName;
                kInfo.kDesc = kList[i].iMasterName;


                kInfo.m_eBtnType = GetRaidListBtnType(kList[i].eType, kList[i].bIsMaster, kList[i].bIsJoin);

                m_kDialogRaidList.AddRaidInfo(kInfo);
            }
        }
        m_kDialogRaidList.AllRaidAdd();
        m_kDialogRaidList.ShowAni();
    }

    /// <summary>
    /// Maps a raid's state and the user's role to the button on its list row. Ready raids give
    /// recruitment for the master, joined for a participant and join for anyone else. Playing raids
    /// always give playing. Finished raids give reward to the master or a participant and finished
    /// otherwise. Any other state keeps the eCreat default. Master is tested before join, so a
    /// ready raid where both are true shows recruitment.
    /// </summary>
    private AfRaidInfo.eBtnType GetRaidListBtnType(eRaidListType a_eType, bool a_IsMaster, bool a_IsJoin)
    {
        AfRaidInfo.eBtnType eBtONType = AfRaidInfo.eBtnType.eCreat;
        switch (a_eType)
        {
            case eRaidListType.eReady:
            {
                if (a_IsMaster == true)
                {
                    eBtONType = AfRaidInfo.eBtnType.eRecruitment;
                }
                else if (a_IsJoin == true)
                {
                    eBtONType = AfRaidInfo.eBtnType.eJoinOk;
                }
                else
                {
                    eBtONType = AfRaidInfo.eBtnType.eJoin;
                }                
            }
            break;
            case eRaidListType.ePlay:
            {
                eBtONType = AfRaidInfo.eBtnType.ePlayIng;
            }
            break;
            case eRaidListType.eFinished:
            {
                // 종료된 것은 마스터도 이지만 참여하도 중복되어 온다.
                if (a_IsMaster == true || a_IsJoin == true)
                {
                    eBtONType = AfRaidInfo.eBtnType.eReward;
                }
                else
                {
                    eBtONType = AfRaidInfo.eBtnType.eFinished;
                }
            }
            break;
        }
        return eBtONType;
    }

    /// <summary>
    /// Opens the raid detail only after RetJoinRaidRoomInfo has set the flag; otherwise it returns
    /// to the menu.
    /// </summary>
    private void OnFinishedJoinRaidListHideAni()
    {
        m_kDialogRaidList.SetActive(false);

        if (m_bJoinRaidListBtn == true)
        {
            m_bJoinRaidListBtn = false;
            ShowJoinRaidInfo();
            return;
        }

        ShowMenu();
    }

    private void OnJoinRaidListBackBtn()
    {
        m_kDialogRaidList.HideAni();
    }

    /// <summary>
    /// Records the selection and asks the server for that room's details. The list stays open until
    /// RetJoinRaidRoomInfo is called.
    /// </summary>
    private void OnJoinRaidListBtn(int a_iIndex)
    {
        m_iJoinRaidIndex = a_iIndex;

        int iRaidRoomID = m_kSortJoinRaidMap[(int)m_eJoinRaidSortType][a_iIndex].iRaidRoomId;
        StartCoroutine(SendJoinRaidRoomInfo(iRaidRoomID));
    }

    private IEnumerator SendJoinRaidRoomInfo(int a_iRaidRoomID)
    {
        yield return StartCoroutine(m_kProtocol.SendJoinRaidRoomInfo(a_iRaidRoomID));
    }

    /// <summary>
    /// Continues the join flow once room details are available: it sets the flag and hides the
    /// list, whose hide callback opens the raid detail. SetJoinRaidRoomInfo has to have stored the
    /// room first, because ShowJoinRaidInfo returns early while it is null.
    /// </summary>
    public void RetJoinRaidRoomInfo()
    {
        m_bJoinRaidListBtn = true;
        m_kDialogRaidList.HideAni();
    }

    /// <summary>
    /// Builds the raid detail for a raid not yet created, from table data only. It marks create
    /// mode for the pet picker, wires back to the create list and the base button to the pet
    /// picker, and leaves the jewel button unwired. If the raid, its reward set or any of the three
    /// reward entries is missing, it returns before SetInfo and ShowAni.
    /// </summary>
    private void ShowMakeRaidInfo(int a_iRaidIndex)
    {
        m_bShowMakeRaidInfo = true;
        m_bShowJoinRaidInfo = false;

        m_kDialogRaidInfo.SetActive(true);
        m_kMonsterCamera.SetActive(true);
        m_kDialogRaidInfo.SetTutorial(false);
        m_kDialogRaidInfo.BackBtnDelegates(OnRaidInfoBackBtnToMakeRaid);
        m_kDialogRaidInfo.ShowAniDelegates(null);
        m_kDialogRaidInfo.HideAniDelegates(OnFinishedRaidInfoHideAni);
        m_kDialogRaidInfo.BaseBtnDelegates(OnRaidInfoBaseBtn);
        m_kDialogRaidInfo.UseJewelBtnDelegates(null);


        // 여기서 레이드 정보와 버튼 상태에 대해 설정해 준다.
        AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(a_iRaidIndex);
        AfRaidRewardData kRewardData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidRewardData(a_iRaidIndex);
        if (kData == null || kRewardData == null)
        {
            return;
        }

        AfRewardData kRewardBaseData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iBase);
        AfRewardData kRewardSuccessData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iSuccess);
        AfRewardData kRewardMasterData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iMaster);
        if (kRewardBaseData == null || kRewardSuccessData == null || kRewardMasterData == null)
        {
            return;
        }

        // 여기서 몬스터를 보여준다.
        StartCoroutine(ShowMonsterMannequin(kData, eRaidMonsterAniType.eIdle));



        // The model loads in its own coroutine, so this data is filled and the dialog animated
        // while the model is still loading.
        AfDialogRaidInfoData kDataInfo = new AfDialogRaidInfoData();
        kDataInfo.m_eRaidType = eRaidType.eCreat;
        kDataInfo.iMonster_Element = kData.iMonster_Element;
        kDataInfo.kMonster_Name = kData.kMonsterName;
        kDataInfo.iMonster_Lv = kData.iMonster_Lv;
        kDataInfo.iMonster_Hp = kData.iMonster_HP;
        kDataInfo.iRaidDifficulty = kData.iDifficulty;
        kDataInfo.iRaidLvLimits = kData.iLvLimits;
        kDataInfo.m_iMinUser = kData.iMinUser;
        kDataInfo.m_iMaxUser = kData.iMaxUser;

        // GetRaidRewardInfo returns null only for eMaster, so both checks pass for base and
        // success rewards. The master reward is shown through the separate host fields below.
        AfRaidRewardControlInfo kControllInfo = GetRaidRewardInfo(eRaidRewardType.eBase, kRewardBaseData);
        if (kControllInfo != null)
        {
            kControllInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.RAID_BASE_BOX_TXT);
            kDataInfo.m_kRewardList.Add(kControllInfo);
        }

        kControllInfo = GetRaidRewardInfo(eRaidRewardType.eSuccess, kRewardSuccessData);
        if (kControllInfo != null)
        {
            kControllInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.RAID_CLEAR_REWARD_TXT);
            kDataInfo.m_kRewardList.Add(kControllInfo);
        }

        // The master reward takes the first positive field in the order evolution stone, item,
        // pet, coin, friend point, jewel. A failed lookup leaves the host fields at their
        // defaults, and later fields aren't tried.
        if (kRewardMasterData.iEvolutionStoneIndex > 0)
        {
            AfEvolutionStoneData kEvolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(kRewardMasterData.iEvolutionStoneIndex);
            if (kEvolutionStoneData != null)
            {
                kDataInfo.m_eHostRewardIconType = eRewardIconType.eEvolutionStone;
                kDataInfo.m_kHostRewardIconName = kEvolutionStoneData.kIconName;
                kDataInfo.m_kHostRewardIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name((int)eElementType.None);

                // The evolution stone's grade comes from its type: a normal stone shows as rare
                // and any other type as epic. The element is fixed to fire.
                if (kEvolutionStoneData.iType == (int)eEvolutionStoneType.eNormal)
                {
                    kDataInfo.m_iHostRewardGrade = (int)eItemGradeType.eRare;
                }
                else
                {
                    kDataInfo.m_iHostRewardGrade = (int)eItemGradeType.eEpic;
                }

                kDataInfo.m_iHostRewardElement = (int)eElementType.eFire;
                kDataInfo.m_kHostRewardItemName = kEvolutionStoneData.kName;
            }
        }
        else if (kRewardMasterData.iItemIndex > 0)
        {
            kDataInfo.m_eHostRewardIconType = eRewardIconType.eDefault;

            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(kRewardMasterData.iItemIndex);
            if (kItemData != null)
            {
                kDataInfo.m_eHostRewardIconType = eRewardIconType.eDefault;
                kDataInfo.m_kHostRewardIconName = kItemData.m_kIconName;
                kDataInfo.m_kHostRewardIconBgName = kItemData.m_kIconBgName;
                kDataInfo.m_iHostRewardGrade = kItemData.m_iGradeType;
                kDataInfo.m_iHostRewardEquipType = kItemData.m_iEquipType;

                // Only weapons carry an element here, taken from the first attribute; other
                // equipment leaves it at its default.
                if (kDataInfo.m_iHostRewardEquipType == (int)eEquipType.eWeapon)
                {
                    kDataInfo.m_iHostRewardElement = kItemData.m_iAttributeTypeList[0];
                }
                kDataInfo.m_kHostRewardItemName = kItemData.m_kName;
                kDataInfo.m_iHostRewardItemLv = kRewardMasterData.iLv;
            }
        }
        else if (kRewardMasterData.iPetIndex > 0)
        {
            AfPetData rPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(kRewardMasterData.iPetIndex);
            if (rPetData != null)
            {
                kDataInfo.m_eHostRewardIconType = eRewardIconType.eDefault;
                kDataInfo.m_kHostRewardIconName = rPetData.m_kIconName;
                kDataInfo.m_kHostRewardIconBgName = rPetData.m_kIconBgName;
                kDataInfo.m_iHostRewardGrade = rPetData.m_iGradeType;
                kDataInfo.m_iHostRewardEquipType = (int)eEquipType.ePet;
                kDataInfo.m_iHostRewardElement = rPetData.m_iAttributeTypeList[0];
                kDataInfo.m_kHostRewardItemName = rPetData.m_kName;
                kDataInfo.m_iHostRewardItemLv = kRewardMasterData.iLv;



            }
        }
        else if (kRewardMasterData.iCoin > 0)
        {
            kDataInfo.m_eHostRewardIconType = eRewardIconType.eCoin;
            kDataInfo.m_iHostRewardCount = kRewardMasterData.iCoin;
        }
        else if (kRewardMasterData.iFriendPoint > 0)
        {
            kDataInfo.m_eHostRewardIconType = eRewardIconType.eFriendPoint;
            kDataInfo.m_iHostRewardCount = kRewardMasterData.iFriendPoint;
        }
        else if (kRewardMasterData.iJewel > 0)
        {
            kDataInfo.m_eHostRewardIconType = eRewardIconType.eJewel;
            kDataInfo.m_iHostRewardCount = kRewardMasterData.iJewel;
        }

        // The play and join durations come from the raid table as time strings and are shown as
        // hours and minutes.
        kDataInfo.m_kPlayingTime = GetTimeString(kData.kPlayTime);
        kDataInfo.m_kJoinTime = GetTimeString(kData.kJoinTime);

        m_kDialogRaidInfo.SetInfo(kDataInfo);
        m_kDialogRaidInfo.ShowAni();
    }

    /// <summary>
    /// Turns one reward table entry into a display entry. For every type except eMaster it returns
    /// a new object, filled from the first positive field in the order item, pet, material,
    /// evolution stone, coin, friend point, jewel. When no field is positive or the lookup fails,
    /// the object is still returned with default values, so callers add an empty entry. An entry
    /// with only iCoin 500 positive becomes a coin entry with count 500.
    /// </summary>
    private AfRaidRewardControlInfo GetRaidRewardInfo(eRaidRewardType a_eType, AfRewardData a_kRewardData)
    {
        AfRaidRewardControlInfo kControllInfo = null;

        if (a_eType == eRaidRewardType.eMaster)
        {
            return kControllInfo;
        }

        int iItemIndex = a_kRewardData.iItemIndex;
        int iPetIndex = a_kRewardData.iPetIndex;
        int iMaterialIndex = a_kRewardData.iMaterialIndex;
        int iEvolutionStoneIndex = a_kRewardData.iEvolutionStoneIndex;
        int iLv = a_kRewardData.iLv;
        int iCoin = a_kRewardData.iCoin;
        int iFriendPoint = a_kRewardData.iFriendPoint;
        int iJewel = a_kRewardData.iJewel;


        // Created after the eMaster check, so every other type yields a non-null result.
        kControllInfo = new AfRaidRewardControlInfo();

        if (iItemIndex > 0)
        {
            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemIndex);


            if (kItemData != null)
            {
                kControllInfo.kIconName = kItemData.m_kIconName;
                kControllInfo.kIconBgName = kItemData.m_kIconBgName;
                kControllInfo.iGreade = kItemData.m_iGradeType;
                kControllInfo.iEquipType = kItemData.m_iEquipType;
                if (kControllInfo.iEquipType == (int)eEquipType.eWeapon)
                {
                    kControllInfo.iIconAttribute = kItemData.m_iAttributeTypeList[0];
                }
                kControllInfo.kItemName = kItemData.m_kName;
                kControllInfo.iItemLv = iLv;
            }
        }
        else if (iPetIndex > 0)
        {
            AfPetData rPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetIndex);

            if (rPetData != null)
            {
                kControllInfo.kIconName = rPetData.m_kIconName;
                kControllInfo.kIconBgName = rPetData.m_kIconBgName;
                kControllInfo.iGreade = rPetData.m_iGradeType;
                kControllInfo.iEquipType = (int)eEquipType.ePet;
                kControllInfo.iIconAttribute = rPetData.m_iAttributeTypeList[0];
                kControllInfo.kItemName = rPetData.m_kName;
                kControllInfo.iItemLv = iLv;
            }
        }
        else if (iMaterialIndex > 0)
        {
            AfEnhanceMaterialsData kMaterialData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMaterialIndex);
            if (kMaterialData != null)
            {
                kControllInfo.kIconName = kMaterialData.m_kIconName;
                kControllInfo.kIconBgName = kMaterialData.m_kIconNameBG;
                kControllInfo.iEquipType = (int)eEquipType.eMaterials;
                kControllInfo.kItemName = kMaterialData.m_kName;
            }
        }
        else if (iEvolutionStoneIndex > 0)
        {
            AfEvolutionStoneData kEvolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(iEvolutionStoneIndex);
            if (kEvolutionStoneData != null)
            {
                kControllInfo.m_eRewardIconType = eRewardIconType.eEvolutionStone;
                kControllInfo.kIconName = kEvolutionStoneData.kIconName;

                kControllInfo.kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name((int)eElementType.None);

                if (kEvolutionStoneData.iType == (int)eEvolutionStoneType.eNormal)
                {
                    kControllInfo.iGreade = (int)eItemGradeType.eRare;
                }
                else
                {
                    kControllInfo.iGreade = (int)eItemGradeType.eEpic;
                }

                // The evolution stone's equip type comes from the AfEquipTableInfo enum, while the
                // other branches use eEquipType values.
                kControllInfo.iEquipType = (int)AfEquipTableInfo.eEquipType.eEvolutionStone;
                kControllInfo.kItemName = kEvolutionStoneData.kName;
            }
        }
        else if (iCoin > 0)
        {
            kControllInfo.iRewardCount = iCoin;
            kControllInfo.m_eRewardIconType = eRewardIconType.eCoin;
        }
        else if (iFriendPoint > 0)
        {
            kControllInfo.iRewardCount = iFriendPoint;
            kControllInfo.m_eRewardIconType = eRewardIconType.eFriendPoint;
        }
        else if (iJewel > 0)
        {
            kControllInfo.iRewardCount = iJewel;
            kControllInfo.m_eRewardIconType = eRewardIconType.eJewel;
        }

        return kControllInfo;
    }

    /// <summary>
    /// Parses a time string with the current culture and keeps only its hour and minute, joined
    /// with localized unit words and a space, without zero padding. For example, "01:05:00" yields
    /// "1", the hour word, " 5" and the minute word. Seconds and any date part are dropped, and an
    /// unparseable string makes DateTime.Parse throw a FormatException.
    /// </summary>
    private string GetTimeString(string a_kTime)
    {

        System.DateTime dateTime = System.DateTime.Parse(a_kTime);
        string kHourString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.TIME_TYPE_HOUR);
        string kMinuteString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.TIME_TYPE_MINUTE);

        string kTimeString = dateTime.Hour.ToString() + kHourString;
        kTimeString = kTimeString + " ";
        kTimeString = kTimeString + dateTime.Minute.ToString();
        kTimeString = kTimeString + kMinuteString;

        return kTimeString;
    }

    /// <summary>
    /// Refreshes the create list first. SendMakeRaidList then hides the raid detail because this
    /// flag is set, and the hide callback reopens the create list.
    /// </summary>
    private void OnRaidInfoBackBtnToMakeRaid()
    {
        m_bMakeRaidBackBtn = true;
        StartCoroutine(SendMakeRaidList(true));
    }

    /// <summary>
    /// Refreshes the join list first. SendJoinRaidList then hides the raid detail because this flag
    /// is set, and the hide callback reopens the join list.
    /// </summary>
    private void OnRaidInfoBackBtnToJoinRaid()
    {
        m_bJoinRaidBackBtn = true;
        StartCoroutine(SendJoinRaidList(true));
    }

    /// <summary>
    /// Removes the monster model and the NPC camera, then follows the first set flag in this order:
    /// create list, join list, pet picker, menu after a reward, another user's pet, join list after
    /// the jewel prompt. Each branch clears only its own flag. The monster camera is not turned off
    /// here.
    /// </summary>
    private void OnFinishedRaidInfoHideAni()
    {
        RemoveMonsterMannequin();
        m_kDialogRaidInfo.SetActive(false);
        m_kNPCCamera.SetActive(false);

        if (m_bMakeRaidBackBtn == true)
        {
            m_bMakeRaidBackBtn = false;
            ShowMakeRaidList();
            return;
        }

        if (m_bJoinRaidBackBtn == true)
        {
            m_bJoinRaidBackBtn = false;
            ShowJoinRaidList();
            return;
        }

        if (m_bRaidBaseBtn == true)
        {
            m_bRaidBaseBtn = false;
            StartCoroutine(ShowPetList());
            return;
        }

        if (m_bRaidInfoRewardBtn == true)
        {
            m_bRaidInfoRewardBtn = false;
            ShowMenu();
            return;
        }

        if (m_bRaidInfoUserIconBtn == true)
        {
            m_bRaidInfoUserIconBtn = false;
            // Reads the participant stored by OnRaidInfoUserBtn, so m_kRaidRoomInfo must still
            // hold the same room.
            m_kMainLogic.m_bRaidUserIconClick = true;
            m_kMainLogic.ShowPetInfo(m_kRaidRoomInfo.kUserList[m_iRaidInfoUserIndex].kPetData, m_kRaidRoomInfo.kUserList[m_iRaidInfoUserIndex].kUserName, m_kRaidRoomInfo.kUserList[m_iRaidInfoUserIndex].lUid, true);

            return;
        }

        if (m_bRaidInfoUseJewelBtn)
        {
            m_bRaidInfoUseJewelBtn = false;
            ShowJoinRaidList();
            return;
        }
    }


    private void OnRaidInfoBaseBtn()
    {
        m_bRaidBaseBtn = true;
        m_kDialogRaidInfo.HideAni();
    }

    /// <summary>
    /// Builds the raid detail for an existing room from the selected bucket entry and
    /// m_kRaidRoomInfo, and returns without showing anything if either is null. The button wiring,
    /// monster animation and dialog mode depend on the entry's state and on whether the user is
    /// master or participant. Raid table data is looked up by the room's raid index, not the
    /// entry's.
    /// </summary>
    public void ShowJoinRaidInfo()
    {
        AfJoinRaidInfo kInfo = m_kSortJoinRaidMap[(int)m_eJoinRaidSortType][m_iJoinRaidIndex];
        if (m_kRaidRoomInfo == null || kInfo == null)
        {
            return;
        }

        m_kMonsterCamera.SetActive(true);

        m_bShowJoinRaidInfo = true;
        m_bShowMakeRaidInfo = false;

        m_kDialogRaidInfo.SetActive(true);
        m_kDialogRaidInfo.SetTutorial(false);
        m_kDialogRaidInfo.BackBtnDelegates(OnRaidInfoBackBtnToJoinRaid);
        m_kDialogRaidInfo.ShowAniDelegates(null);
        m_kDialogRaidInfo.HideAniDelegates(OnFinishedRaidInfoHideAni);
        m_kDialogRaidInfo.UserBtnDelegates(OnRaidInfoUserBtn);
        // The base and jewel buttons are cleared first, and at most one is wired below. An open
        // raid the user isn't in gets join with a pet, a playing raid the user is in gets jewel
        // use, and a finished raid the user was in gets the reward.
        m_kDialogRaidInfo.BaseBtnDelegates(null);
        m_kDialogRaidInfo.UseJewelBtnDelegates(null);

        if (kInfo.eType == eRaidListType.eReady)
        {
            if (kInfo.bIsMaster == false && kInfo.bIsJoin == false)
            {
                m_kDialogRaidInfo.BaseBtnDelegates(OnRaidInfoBaseBtn);
            }
        }
        else if (kInfo.eType == eRaidListType.ePlay)
        {
            if (kInfo.bIsMaster == true || kInfo.bIsJoin == true)
            {
                m_kDialogRaidInfo.UseJewelBtnDelegates(OnRaidInfoUseJewel);
            }
        }
        else if (kInfo.eType == eRaidListType.eFinished)
        {
            if (kInfo.bIsMaster == true || kInfo.bIsJoin == true)
            {
                m_kDialogRaidInfo.BaseBtnDelegates(OnRaidInfoRewardBtn);
            }
        }
        

        AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(m_kRaidRoomInfo.iRaidIndex);
        AfRaidRewardData kRewardData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidRewardData(m_kRaidRoomInfo.iRaidIndex);

        if (kData == null || kRewardData == null)
        {
            return;
        }

        AfRewardData kRewardBaseData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iBase);
        AfRewardData kRewardSuccessData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iSuccess);
        AfRewardData kRewardMasterData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iMaster);
        if (kRewardBaseData == null || kRewardSuccessData == null || kRewardMasterData == null)
        {
            return;
        }

        AfDialogRaidInfoData kDataInfo = new AfDialogRaidInfoData();
        kDataInfo.iMonster_Element = kData.iMonster_Element;
        kDataInfo.kMonster_Name = kData.kMonsterName;
        kDataInfo.iMonster_Lv = kData.iMonster_Lv;
        kDataInfo.iMonster_Hp = kData.iMonster_HP;
        kDataInfo.iRaidDifficulty = kData.iDifficulty;
        kDataInfo.iRaidLvLimits = kData.iLvLimits;

        // Ready raids idle and playing raids loop the attack animation. Finished raids show the
        // NPC with a line from GetRaidTalk for the room's step; a successful raid plays the
        // monster's death, and any other result plays its win loop.
        if (kInfo.eType == eRaidListType.eReady)
        {
            StartCoroutine(ShowMonsterMannequin(kData, eRaidMonsterAniType.eIdle));

            if (kInfo.bIsMaster == true)
            {
                kDataInfo.m_eRaidType = eRaidType.eRecruitment;
            }
            else if (kInfo.bIsJoin == true)
            {
                kDataInfo.m_eRaidType = eRaidType.eJoinOk;
            }
            else
            {
                kDataInfo.m_eRaidType = eRaidType.eJoin;
            }

            kDataInfo.m_iRemainTime = m_kRaidRoomInfo.iRemainTime;
        }
        else if (kInfo.eType == eRaidListType.ePlay)
        {
            StartCoroutine(ShowMonsterMannequin(kData, eRaidMonsterAniType.eAttack));

            if (kInfo.bIsMaster == true || kInfo.bIsJoin == true)
            {
                kDataInfo.m_eRaidType = eRaidType.eMyPlay;
            }
            else
            {
                kDataInfo.m_eRaidType = eRaidType.ePlay;
            }

            kDataInfo.m_iRemainTime = m_kRaidRoomInfo.iRemainTime;
        }
        else if (kInfo.eType == eRaidListType.eFinished)
        {
            m_kNPCCamera.SetActive(true);
            if (m_kRaidRoomInfo.eType == eRaidResultType.eSuccess)
            {
                StartCoroutine(ShowMonsterMannequin(kData, eRaidMonsterAniType.eDie));

                if (kInfo.bIsMaster == true || kInfo.bIsJoin == true)
                {
                    kDataInfo.m_eRaidType = eRaidType.eSuccessReward;
                }
                else
                {
                    kDataInfo.m_eRaidType = eRaidType.eSuccess;
                }

                string kTalk = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidTalk(m_kRaidRoomInfo.iStep, true);
                kDataInfo.m_kNPCDesc = kTalk;
            }
            else
            {
                StartCoroutine(ShowMonsterMannequin(kData, eRaidMonsterAniType.eWin));

                if (kInfo.bIsMaster == true || kInfo.bIsJoin == true)
                {
                    kDataInfo.m_eRaidType = eRaidType.eFailReward;
                }
                else
                {
                    kDataInfo.m_eRaidType = eRaidType.eFail;
                }

                string kTalk = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidTalk(m_kRaidRoomInfo.iStep, false);
                kDataInfo.m_kNPCDesc = kTalk;
            }

            kDataInfo.m_iRemainTime = m_kRaidRoomInfo.iRemainTime;
        }


        AfRaidRewardControlInfo kControllInfo = GetRaidRewardInfo(eRaidRewardType.eBase,kRewardBaseData);
        if(kControllInfo != null)
        {
            kControllInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.RAID_BASE_BOX_TXT);
            kDataInfo.m_kRewardList.Add(kControllInfo);
        }

        kControllInfo = GetRaidRewardInfo(eRaidRewardType.eSuccess,kRewardSuccessData);
        if (kControllInfo != null)
        {
            kControllInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.RAID_CLEAR_REWARD_TXT);
            kDataInfo.m_kRewardList.Add(kControllInfo);
        }

        // The minimum field carries the current number of participants here, while the create view
        // fills it with the table minimum.
        kDataInfo.m_iMinUser = m_kRaidRoomInfo.kUserList.Count;
        kDataInfo.m_iMaxUser = kData.iMaxUser;

        for (int i = 0; i < (int)m_kRaidRoomInfo.kUserList.Count; ++i)
        {
            AfRaidUserControllInfo kUserInfo = new AfRaidUserControllInfo();
            kUserInfo.iIndex = i;
            kUserInfo.kIconName = m_kRaidRoomInfo.kUserList[i].kPetData.m_kIconName;
            kUserInfo.iIconAttribute = m_kRaidRoomInfo.kUserList[i].kPetData.m_iAttributeTypeList[0];
            kUserInfo.kName = m_kRaidRoomInfo.kUserList[i].kUserName;
            kUserInfo.iHp = (int)m_kRaidRoomInfo.kUserList[i].kPetData.m_iAddCharHp;
            kUserInfo.iAttack = (int)m_kRaidRoomInfo.kUserList[i].kPetData.m_iAttack;
            kUserInfo.m_eType = m_kRaidRoomInfo.kUserList[i].eUserType;

            kUserInfo.iPetLv = (int)m_kRaidRoomInfo.kUserList[i].kPetData.m_iLv;
            // The plus count is the sum of the pet's three plus values: attack 2, critical 1 and
            // HP 0 show as 3.
            kUserInfo.iPetPlusCount = (int)m_kRaidRoomInfo.kUserList[i].kPetData.m_iPlusAttack +
                                        (int)m_kRaidRoomInfo.kUserList[i].kPetData.m_iPlusCritcal +
                                        (int)m_kRaidRoomInfo.kUserList[i].kPetData.m_iPlusHp;


            kDataInfo.m_kUserList.Add(kUserInfo);
        }


        m_kDialogRaidInfo.SetInfo(kDataInfo);
        m_kDialogRaidInfo.ShowAni();
    }

    /// <summary>
    /// Remembers which participant was pressed and hides the detail; the hide callback then opens
    /// that user's pet.
    /// </summary>
    private void OnRaidInfoUserBtn(int a_iIndex)
    {
        m_iRaidInfoUserIndex = a_iIndex;
        m_bRaidInfoUserIconBtn = true;
        m_kDialogRaidInfo.HideAni();
    }

    /// <summary>
    /// The flag is set before the prompt appears, whether or not the user confirms.
    /// </summary>
    private void OnRaidInfoUseJewel()
    {
        m_bRaidInfoUseJewelBtn = true;
        ShowUseJewel();
    }

    /// <summary>
    /// Shows the jewel prompt with the cost substituted for "1%" and the balance before and after.
    /// The after value is a plain subtraction and can be negative: 30 owned and a cost of 50 show
    /// -20.
    /// </summary>
    private void ShowUseJewel()
    {
        AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(m_kRaidRoomInfo.iRaidIndex);
        string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eOutputStringTableType.NOT_ENOUGH_JEWEL);
        kMsg = kMsg.Replace("1%", kData.iUseJewel.ToString());
        
        int iNowJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
        int iAfterJewel = iNowJewel - kData.iUseJewel;

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowJewelMsgBox(kMsg, iNowJewel, iAfterJewel, OnUseJewelOkBtn, OnUseJewelCancelBtn);
    }

    /// <summary>
    /// Checks the balance again on confirm. A cost equal to the balance is allowed; a higher cost
    /// offers the jewel shop instead of sending the request.
    /// </summary>
    private void OnUseJewelOkBtn()
    {
        AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(m_kRaidRoomInfo.iRaidIndex);
        if(kData.iUseJewel <= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel)
        {
            StartCoroutine(m_kProtocol.SendRaidUseJewel(m_kRaidRoomInfo.iRaidRoomId));
        }
        else
        {
            string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eOutputStringTableType.NOT_HAVE_JEWEL);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsg, ShowBuyJewelConfirm, DouleMsgBoxCancelBtn);
        }        
    }

    /// <summary>
    /// Both cancel paths, this one and DouleMsgBoxCancelBtn, re-register the raid detail's back
    /// handler through SetAndroidBackBtnDelegate.
    /// </summary>
    private void OnUseJewelCancelBtn()
    {
        m_kDialogRaidInfo.SetAndroidBackBtnDelegate();
    }

    /// <summary>
    /// Shows the black overlay and registers its removal as the shop's hide callback, so the
    /// overlay goes away when the shop's hide animation ends.
    /// </summary>
    private void ShowBuyJewelConfirm()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();

        // 자잿의 돌 상점 연출시에 뒤로가기 키 상점에서 처리하지 않고 블락UI로 인해서 처리하는 부분
        MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate(MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI);

        MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel(false);
    }

    void DouleMsgBoxCancelBtn()
    {
        m_kDialogRaidInfo.SetAndroidBackBtnDelegate();
    }

    /// <summary>
    /// Requests the reward for the selected room. The flag makes the next SendJoinRaidList hide the
    /// detail and return to the menu.
    /// </summary>
    private void OnRaidInfoRewardBtn()
    {
        m_bRaidInfoRewardBtn = true;
        AfJoinRaidInfo kInfo = m_kSortJoinRaidMap[(int)m_eJoinRaidSortType][m_iJoinRaidIndex];

        StartCoroutine(m_kProtocol.SendRaidReward(kInfo.iRaidRoomId));
    }

    /// <summary>
    /// Public refresh of the join list. Whether it also closes the raid detail depends on the back,
    /// reward or jewel flag being set.
    /// </summary>
    public void HideRaidInfo()
    {
        StartCoroutine(SendJoinRaidList(true));
    }




    /// <summary>
    /// Opens the pet picker with the user's unequipped pets. It yields once first, so the rest runs
    /// after the calling callback has returned, and it stops if the dialog has been destroyed,
    /// which Unity's null check also reports. Unread pets are identified on the server before the
    /// list is built, then marked read in the inventory after it is shown, followed by a lobby menu
    /// update.
    /// </summary>
    private IEnumerator ShowPetList()
    {
        yield return new WaitForSeconds(0.0f);

        // 타이밍상 파괴되고 있을 수 있으므로
        if (m_kDialogItemList == null)
            yield break;

        bool bIsReadPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadPet();
        if (bIsReadPet == true)
        {
            yield return StartCoroutine(m_kProtocol.SendIdentifyPetAll());
        }
            
        m_kDialogItemList.gameObject.SetActive(true);
        m_kDialogItemList.SetUp();

        // Passes true here and false in ReflashPetList; here the rows are added with AllItemAdd,
        // and there they are refreshed with AllItemReflash.
        m_kDialogItemList.RemoveAllItemInfo(true);

        m_kDialogItemList.SetTitle(MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEquipTypeName((int)eEquipType.ePet));
        SetPetListDelegates();
        SetPetList();

        m_kDialogItemList.AllItemAdd();

        m_kDialogItemList.ShowAni();

        if (bIsReadPet == true)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllPet();
            MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
        }
    }

    /// <summary>
    /// Wires the picker by this object and method-name strings. OnPetListSortBtn,
    /// OnFinishedPetListHideAni and OnPetListIconBtn are referenced only through these strings, so
    /// they must be renamed together with them. Unused buttons get an empty name.
    /// </summary>
    private void SetPetListDelegates()
    {
        if (m_kDialogItemList == null)
        {
            return;
        }

        m_kDialogItemList.SortBtnDelegates(gameObject, "OnPetListSortBtn");
        m_kDialogItemList.FinishedShowAniDelegates(null, string.Empty);
        m_kDialogItemList.FinishedHideAniDelegates(gameObject, "OnFinishedPetListHideAni");
        m_kDialogItemList.IconBtnDelegates(gameObject, "OnPetListIconBtn", AfDialogItemList.eDelegatesType.eIndex);
        m_kDialogItemList.TabBtnDelegates(gameObject, string.Empty);
        m_kDialogItemList.ReleaseBtnDelegates(gameObject, string.Empty);
        m_kDialogItemList.IconBtnPressDelegates(gameObject, string.Empty, AfDialogItemList.eDelegatesType.eIndex);
    }

    /// <summary>
    /// Sets the sort button, a single pet tab and the rows for the current sort. A null list from
    /// the inventory leaves the picker with its headings but no rows.
    /// </summary>
    private void SetPetList()
    {
        if (m_kDialogItemList == null)
        {
            return;
        }

        string petSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iSortIndex);

        m_kDialogItemList.SetSortBtnName(petSortName); // 정렬 버튼 이름
        m_kDialogItemList.SetTabBtnType(AfDialogItemList.eTabType.ePet, 0); // TAB 버튼 타입 설정
        m_kDialogItemList.SetTabBtnName(0, MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEquipTypeName((int)eEquipType.ePet)); // TAB 버튼 이름 설정

        List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNotEquipPetSortList(m_iSortIndex);
        if (kList == null)
        {
            return;
        }

        DialogAddPet(kList, m_iSortIndex);
    }

    /// <summary>
    /// Rebuilds the rows in place after a sort change, keeping the open dialog.
    /// </summary>
    private void ReflashPetList()
    {
        if (m_kDialogItemList == null)
        {
            return;
        }

        m_kDialogItemList.RemoveAllItemInfo(false);

        string petSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iSortIndex);

        m_kDialogItemList.SetSortBtnName(petSortName);

        List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNotEquipPetSortList(m_iSortIndex);
        if (kList != null)
        {
            DialogAddPet(kList, m_iSortIndex);
            m_kDialogItemList.AllItemReflash();
        }
    }

    /// <summary>
    /// Adds one row per GUID and skips any the inventory no longer knows. The main text follows the
    /// sort: sell coin, food exp cut to a whole number (12.7 shows 12), HP, or attack. Every other
    /// sort shows the level mark followed by the level, or "Max" at the maximum level. The second
    /// text is "+N" for a positive plus count and empty otherwise.
    /// </summary>
    private void DialogAddPet(List<long> a_kItemList, int a_iSortType)
    {
        if (m_kDialogItemList == null)
        {
            return;
        }

        for (int i = 0; i < (int)a_kItemList.Count; ++i)
        {
            AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kItemList[i]);
            if (kData == null)
            {
                continue;
            }

            AfItemInfo kInfo = new AfItemInfo();

            kInfo.m_eLabelType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLabelType(a_iSortType);

            kInfo.m_kIconName = kData.m_kIconName;
            kInfo.m_kIconBgName = kData.m_kIconBgName;
            kInfo.m_iEquipType = (int)eEquipType.ePet;
            kInfo.m_iGrade = kData.m_iGradeType;
            kInfo.m_bNew = kData.m_bNew;
            kInfo.m_bLike = kData.m_bFavor;
            kInfo.m_bEquipActive = true;
            kInfo.m_iAttribute = kData.m_iAttributeTypeList[0];
            kInfo.m_bEquip = false;

            string kText0 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.CHAR_LV_MARK);

            if ((int)kData.m_iLv == kData.m_iMaxLv)
            {
                kText0 += "Max";
            }
            else
            {
                kText0 += kData.m_iLv.ToString();
            }

            int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kData.m_lGuid);

            string kPlusCount = string.Empty;    
            if (iPlusCount > 0)
            {
                kPlusCount = "+" + iPlusCount.ToString();
            }
            
            switch (a_iSortType)
            {
                case (int)eItemSortType.ePet_SellCoin:
                {
                    kInfo.m_kText0 = kData.m_iPercentSellCoin.ToString();
                }
                break;

                case (int)eItemSortType.ePet_FoodExp:
                {
                    int iPercentFoodExp = (int)kData.m_fPercentFoodExp;
                    kInfo.m_kText0 = iPercentFoodExp.ToString();
                }
                break;

                case (int)eItemSortType.ePet_Hp:
                {
                    kInfo.m_kText0 = kData.m_iAddCharHp.ToString();
                }
                break;

                case (int)eItemSortType.ePet_Attack:
                {
                    kInfo.m_kText0 = kData.m_iAttack.ToString();
                }
                break;

                default:
                {
                    kInfo.m_kText0 = kText0;
                }
                break;
            }



            kInfo.m_kText1 = kPlusCount;

            m_kDialogItemList.AddItemInfo(kInfo);

        }

    }

    /// <summary>
    /// Advances the sort starting from the globally stored sort type, not from m_iSortIndex, and
    /// writes the result back, so the choice is shared beyond this picker. With sort values 0, 1
    /// and 2, a stored 2 wraps to 0. A stored value that isn't in the cycle stays unchanged.
    /// </summary>
    private void OnPetListSortBtn()
    {
        m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iPetSortType;

        for (int i = 0; i < (int)m_iPetSortTypeList.Count; ++i)
        {
            if (m_iSortIndex == m_iPetSortTypeList[i])
            {
                // 다음값을 정렬 인덱스로 넣어준다.
                if (m_iPetSortTypeList.Count <= i + 1)
                {
                    m_iSortIndex = m_iPetSortTypeList[0];
                }
                else
                {
                    m_iSortIndex = m_iPetSortTypeList[i + 1];
                }
                break;
            }
        }

        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iPetSortType = m_iSortIndex;
        ReflashPetList();
    }

    /// <summary>
    /// Maps the pressed row back to a GUID by fetching the sorted list again and indexing it. A
    /// null list or an index past its end is ignored.
    /// </summary>
    private void OnPetListIconBtn(int a_iIndex)
    {
        List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNotEquipPetSortList(m_iSortIndex);
        if (kList == null)
        {
            return;
        }

        if (kList.Count <= a_iIndex)
        {
            return;
        }

        StartCoroutine(CheckNew(kList[a_iIndex]));
    }

    /// <summary>
    /// Yields first, then records the chosen pet and hides the picker; the hide callback opens the
    /// pet detail.
    /// </summary>
    private IEnumerator CheckNew(long lGuid)
    {
        yield return new WaitForSeconds(0.0f);

        m_bShowPetInfo = true;
        m_lShowPetInfoGuid = lGuid;
        m_kDialogItemList.HideAni();
    }

    /// <summary>
    /// After a pick, opens the pet detail with the create or join button for the current mode and
    /// keeps the mode flags, so closing the detail and then the picker still finds its way back.
    /// Without a pick, it clears the mode flag and reopens that raid detail. With neither mode set,
    /// nothing further opens.
    /// </summary>
    private void OnFinishedPetListHideAni()
    {
        if (m_kDialogItemList != null)
        {
            m_kDialogItemList.SetActive(false);
        }

        if (m_bShowPetInfo == true)
        {
            m_bShowPetInfo = false;

            if (m_bShowMakeRaidInfo == true)
            {
                ShowPetInfo(m_lShowPetInfoGuid, AfDialogPetInfo.eBtnType.eRaidCreate);
            }
            else if (m_bShowJoinRaidInfo == true)
            {
                ShowPetInfo(m_lShowPetInfoGuid, AfDialogPetInfo.eBtnType.eRaidJoin);
            }
            
            return;
        }


        if (m_bShowMakeRaidInfo == true)
        {
            m_bShowMakeRaidInfo = false;
            ShowMakeRaidInfo(m_iCreatRaidIndex);
            return;
        }

        if (m_bShowJoinRaidInfo == true)
        {
            m_bShowJoinRaidInfo = false;
            ShowJoinRaidInfo();
            return;
        }
    }

    /// <summary>
    /// Stores the GUID that the later create or join request sends, fills the detail and shows it
    /// with the given button set.
    /// </summary>
    private void ShowPetInfo(long a_lGuid, AfDialogPetInfo.eBtnType a_eBtnType)
    {
        if (m_kDialogPetInfo == null)
        {
            return;
        }

        m_kPetCamera.SetActive(true);

        m_lShowPetInfoGuid = a_lGuid;

        m_kDialogPetInfo.SetActive(true);
        m_kDialogPetInfo.SetUp();
        SetPetInfo(a_lGuid);
        SetPetInfoDeletes();
        m_kDialogPetInfo.ShowBtnType(a_eBtnType);
        m_kDialogPetInfo.ShowPositionAni();
    }

    /// <summary>
    /// Fills the pet detail from the inventory entry and shows its 3D model. Level progress is exp
    /// divided by exp plus remaining exp, so 30 and 70 give 0.3. Plus bonuses come from AfPlusTable
    /// for the pet's grade; the HP and attack bonuses are cut to whole numbers, while the critical
    /// bonus keeps its fraction.
    /// </summary>
    private void SetPetInfo(long a_lGuid)
    {
        if (m_kDialogPetInfo == null)
        {
            return;
        }

        AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_lGuid);
        if (kData == null)
        {
            return;
        }

        ShowPet(kData.m_iIndex);

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.OBJECT_INFO_TITLE);
        m_kDialogPetInfo.SetTitle(kText);

        m_kDialogPetInfo.SetElement(kData.m_iAttributeTypeList[0]);

        int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(a_lGuid);
        m_kDialogPetInfo.SetName(kData.m_kName, iPlusCount);
        m_kDialogPetInfo.SetCost(kData.m_iCost);
        m_kDialogPetInfo.SetGrade(kData.m_iGradeType);

        m_kDialogPetInfo.SetLv((int)kData.m_iLv, kData.m_iMaxLv);

        string kText2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(kData.m_iFriendlyID, kData.m_iFriendlyCount);
        float fRadio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(kData.m_iFriendlyID, kData.m_iFriendlyCount);
        string kValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(kData.m_iFriendlyID, kData.m_iFriendlyCount);
        m_kDialogPetInfo.SetFriendly(kText2, fRadio, kValue, false);

        m_kDialogPetInfo.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kData.m_iIndex));

        if ((int)kData.m_iLv == kData.m_iMaxLv)
        {
            m_kDialogPetInfo.ShowMaxLv(true);
        }
        else
        {
            m_kDialogPetInfo.ShowMaxLv(false);
            // 다음레벨 업 까지 남은 경험치
            m_kDialogPetInfo.SetNextLvUpExp((int)kData.m_iRemainExp);

            // 프로그레스바 경험치 및 게이지
            float fValue = ((int)kData.m_iExp / (float)((int)kData.m_iExp + (int)kData.m_iRemainExp));
            m_kDialogPetInfo.SetProgressBarExp(fValue);
        }

        string kText3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.STARUS_HP_TXT);
        string kPlusText = string.Empty;
        if ((int)kData.m_iPlusHp > 0)
        {
            int iValue2 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, kData.m_iGradeType, ePlusType.eHP, (int)kData.m_iPlusHp);
            kPlusText = iValue2.ToString();
            kPlusText = "+" + kPlusText;
        }
        m_kDialogPetInfo.SetValue(0, kText3, (int)kData.m_iAddCharHp, kPlusText);

        kText3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.STATUS_ATTACK_TXT);
        kPlusText = string.Empty;
        if ((int)kData.m_iPlusAttack > 0)
        {
            int iValue2 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, kData.m_iGradeType, ePlusType.eAttack, (int)kData.m_iPlusAttack);
            kPlusText = iValue2.ToString();
            kPlusText = "+" + kPlusText;
        }
        m_kDialogPetInfo.SetValue(1, kText3, (int)kData.m_iAttack, kPlusText);

        kText3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordTableType.STATUS_CRITICAL_TXT);
        kPlusText = string.Empty;
        if ((int)kData.m_iPlusCritcal > 0)
        {
            float value2 = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, kData.m_iGradeType, ePlusType.eCritical, (int)kData.m_iPlusCritcal);
            kPlusText = value2.ToString();
            kPlusText = "+" + kPlusText;
        }
        m_kDialogPetInfo.SetValue(2, kText3, (int)kData.m_iCritcal, kPlusText);

        m_kDialogPetInfo.SetPetDesc(kData.m_kDesc);

        // Both skill slots start hidden and are revealed only for skills found in the skill table.
        // Skill i always goes to slot i.
        m_kDialogPetInfo.ShowNotSkill(0, true);
        m_kDialogPetInfo.ShowNotSkill(1, true);

        // 스킬 정보
        for (int i = 0; i < (int)kData.m_kSkillList.Count; ++i)
        {
            int iSkillIndex = (int)kData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
            if (kSkillInfo == null)
            {
                continue;
            }

            m_kDialogPetInfo.ShowNotSkill(i, false);
            m_kDialogPetInfo.SetSkillInfo(i, kSkillInfo.kName, (int)kData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv, kSkillInfo.kDesc);

            m_kDialogPetInfo.ShowSkillProgressBar(i, true);

            bool bIsMaxLv = ((int)kData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
            if (bIsMaxLv == true)
            {
                m_kDialogPetInfo.SetSkillProgressBar(i, 1.0f);
                m_kDialogPetInfo.ShowSkillMaxLv(i, true);
            }
            else
            {
                m_kDialogPetInfo.ShowSkillMaxLv(i, false);
                float kPercentTest = 0.0f;
                // A skill below max level with no remaining exp shows an empty bar instead of
                // dividing. Exp 40 with 60 remaining shows 0.4.
                if ((int)kData.m_kSkillList[i].iRamainExp > 0)
                {
                    kPercentTest = ((int)kData.m_kSkillList[i].iExp / (float)((int)kData.m_kSkillList[i].iExp + (int)kData.m_kSkillList[i].iRamainExp));
                }
                m_kDialogPetInfo.SetSkillProgressBar(i, kPercentTest);


            }



        }
    }

    /// <summary>
    /// Wires only the back, hide-finished, create and join handlers; the equip, ok and like buttons
    /// get null.
    /// </summary>
    private void SetPetInfoDeletes()
    {
        if (m_kDialogPetInfo == null)
        {
            return;
        }

        m_kDialogPetInfo.FinishedShowAniDeletes(null);
        m_kDialogPetInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
        m_kDialogPetInfo.BackBtnDeletes(OnPetInfoBackBtn);
        m_kDialogPetInfo.RaidCreatBtnDeletes(OnPetInfoRaidCreateBtn);
        m_kDialogPetInfo.RaidJoinBtnDeletes(OnPetInfoRaidJoinBtn);
        m_kDialogPetInfo.EquipBtnDeletes(null);
        m_kDialogPetInfo.OkBtnDeletes(null);
        m_kDialogPetInfo.LikeBtnDeletes(null);
        m_kDialogPetInfo.UnLikeBtnDeletes(null);
        m_kDialogPetInfo.OkBtnDeletes(null);
    }

    /// <summary>
    /// Public way to close the pet detail with its animation. After a create or join request, the
    /// flag makes the hide callback go to the menu.
    /// </summary>
    public void PlayPetInfoHideAni()
    {
        if (m_kDialogPetInfo != null)
        {
            m_kDialogPetInfo.HidePositionAni();
        }
    }

    /// <summary>
    /// Removes the pet model and the pet camera. After a create or join request it clears both
    /// flags and goes to the menu; otherwise it goes back to the pet picker.
    /// </summary>
    private void OnFinishedPetInfoHideAni()
    {
        HidePet();
        m_kPetCamera.SetActive(false);

        m_kDialogPetInfo.SetActive(false);

        if(m_bPetInfoRaidCreateBtn == true ||
            m_bPetInfoRaidJoinBtn == true)
        {
            m_bPetInfoRaidJoinBtn = false;
            m_bPetInfoRaidCreateBtn = false;
            ShowMenu();
            return;
        }

        StartCoroutine(ShowPetList());
    }

    private void OnPetInfoBackBtn()
    {
        if (m_kDialogPetInfo != null)
        {
            m_kDialogPetInfo.HidePositionAni();
        }
    }

    /// <summary>
    /// Blocks creation below the raid's level limit with a message; if the raid isn't in the table,
    /// the level check is skipped. Otherwise it sets the flag and sends the create request with the
    /// stored raid index and pet. This handler doesn't close the pet detail itself.
    /// </summary>
    private void OnPetInfoRaidCreateBtn()
    {
        AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(m_iCreatRaidIndex);
        if(kData !=null)
        {
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv < kData.iLvLimits)
            {
                string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eOutputStringTableType.LEV_LIMIT_RAID);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
                return;
            }
        }
        

        m_bPetInfoRaidCreateBtn = true;
        StartCoroutine(SendRaidCreate());
    }

    private IEnumerator SendRaidCreate()
    {
        yield return StartCoroutine(m_kProtocol.SendCreateRaid(m_iCreatRaidIndex, m_lShowPetInfoGuid));
    }


    /// <summary>
    /// Applies the level limit like the create handler, then refuses a join while the user already
    /// takes part, not as master, in any unfinished raid. It sets m_bPetInfoRaidCreateBtn rather
    /// than the join flag, and OnFinishedPetInfoHideAni treats both the same.
    /// </summary>
    private void OnPetInfoRaidJoinBtn()
    {
        AfJoinRaidInfo kInfo = m_kSortJoinRaidMap[(int)m_eJoinRaidSortType][m_iJoinRaidIndex];
        AfRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(kInfo.iRaidIndex);

        if (kData !=null)
        {
            if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv < kData.iLvLimits)
            {
                string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eOutputStringTableType.LEV_LIMIT_RAID);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
                return;
            }
        }

        for (int i = 0; i < (int)m_kJoinRaidList.Count; ++i)
        {
            if (m_kJoinRaidList[i].bIsMaster == false &&
                m_kJoinRaidList[i].bIsJoin == true &&
                (eRaidListType)m_kJoinRaidList[i].eType != eRaidListType.eFinished)
            {
                string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eOutputStringTableType.CANT_ENTER_DUPLICATION_RAID);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
                return;
            }
        }

        m_bPetInfoRaidCreateBtn = true;
        StartCoroutine(SendRaidJoin(kInfo.iRaidRoomId));
    }

    private IEnumerator SendRaidJoin(int a_iRoomID)
    {
        yield return StartCoroutine(m_kProtocol.SendJoinRaid(a_iRoomID, m_lShowPetInfoGuid));
    }

    /// <summary>
    /// Returns the master name of the selected bucket entry, or an empty string when that entry is
    /// null.
    /// </summary>
    public string GetJoinMasterName()
    {
        string kName = string.Empty;

        AfJoinRaidInfo kInfo = m_kSortJoinRaidMap[(int)m_eJoinRaidSortType][m_iJoinRaidIndex];
        if (kInfo != null)
        {
            kName = kInfo.iMasterName;
        }

        return kName; 
    }

    /// <summary>
    /// Loads the pet model by its table index under the scene object named 3D_PetObject, which is
    /// found by name on each call; GameObject.Find only sees active objects. Nothing is shown if
    /// the index isn't in the pet table.
    /// </summary>
    private void ShowPet(int a_iPetIndex)
    {
        AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);

        if (kData == null)
        {
            return;
        }

        MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
        MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
    }

    public void HidePet()
    {
        MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
    }


    /// <summary>
    /// Loads the monster model, then places and rotates it from the raid table and starts the
    /// animation for the given type. The z value of the monster position also becomes the monster
    /// camera's orthographic size, so changing it both moves the model and zooms the camera.
    /// </summary>
    private IEnumerator ShowMonsterMannequin(AfRaidData a_kData, eRaidMonsterAniType a_eType)
    {
        AfLoadMannequinInfo kInfo = new AfLoadMannequinInfo();
        kInfo.m_kModeName = a_kData.kMonsterObjcetName;
        kInfo.m_kEventName = a_kData.kMonsterEventName;
        kInfo.m_kControllerName = a_kData.kMonsterControlName;
        kInfo.m_iMainHue = a_kData.kMonsterMainHue;
        kInfo.m_iMaskHue = a_kData.kMonsterMaskHue;

        // 몬스터 생성
        yield return StartCoroutine(m_kMonsterMannequin.GetComponent<AfLoadMannequin>().LoadMannequin(kInfo));

        m_kMonsterMannequin.transform.localPosition = new Vector3(a_kData.v3MonsterPos.x, a_kData.v3MonsterPos.y, a_kData.v3MonsterPos.z);
        m_kMonsterMannequin.transform.localRotation = Quaternion.Euler(a_kData.v3MonsterRotation);
        m_kMonsterCamera.GetComponent<Camera>().orthographicSize = a_kData.v3MonsterPos.z;

        switch (a_eType)
        {
            case eRaidMonsterAniType.eAttack:
                {
                    StartCoroutine(m_kMonsterMannequin.GetComponent<AfMannequinAni>().LoopAttackAni());
                }
                break;

            case eRaidMonsterAniType.eWin:
                {
                    StartCoroutine(m_kMonsterMannequin.GetComponent<AfMannequinAni>().LoopWinAni());
                }
                break;

            case eRaidMonsterAniType.eDie:
                {
                    StartCoroutine(m_kMonsterMannequin.GetComponent<AfMannequinAni>().DieAni());
                }
                break;
        }



    }

    /// <summary>
    /// Stops coroutines on the model's AfMannequinAni component, then unloads the model. It is
    /// called from the raid detail's hide callback.
    /// </summary>
    private void RemoveMonsterMannequin()
    {
        m_kMonsterMannequin.GetComponent<AfMannequinAni>().StopAllCoroutines();
        m_kMonsterMannequin.GetComponent<AfLoadMannequin>().RemoveMannequin();
    }

}
