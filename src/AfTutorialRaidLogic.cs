/*
 * Runs a scripted raid tutorial in the lobby as a chain of callbacks: each dialog's show or hide
 * animation, Dialoguer conversation or message box ends by calling the next step. The chain moves
 * from the dungeon list through the raid menu, raid list, raid info, pet list and pet info, then
 * back through a join flow to a reward request and the main dungeon UI. At most steps,
 * ShowRaidGuide_N(true) hides a real button, places a copy of it on the lobby's black overlay and
 * routes the copy's click to a handler here; ShowRaidGuide_N(false) destroys that copy and
 * reactivates the source. The shared m_bClick flag is cleared whenever a guide is shown and set by
 * the first accepted click, so repeated taps are ignored. SetLogic must be called before the flow
 * ends, because the last step calls back into that logic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jboy;

public class AfTutorialRaidLogic : MonoBehaviour
{
	// ======================================================
	// enum
	// ======================================================

	private enum eRaidMonsterAniType
	{
		/// <summary>
		/// Passed to ShowMonsterMannequin, where eAttack, eWin and eDie each start a matching
		/// animation coroutine and eIdle matches no case. Both calls in this class pass eIdle.
		/// </summary>
		eIdle = 0,
		eAttack,
		eWin,
		eDie,
	};

	// ======================================================
	// variable
	// ======================================================

	private AfDungeonListLogic 	m_kMainLogic		= null;
	/// <summary>
	/// Its hide-animation callback is pointed at OnWorldListHideAni when the tutorial starts, and
	/// its AniGroup2/RaidWorld child is both the effect parent and the source of the first guide
	/// copy.
	/// </summary>
	public AfDialogDungeon 		m_kDialogDungeon	= null;
	public AfDialogSNSMsg		m_kDialogSNSMsg		= null;
	/// <summary>
	/// Opened three times: for the create button (guide 2), after the pet info step for the sign-up
	/// button (guide 8), and at the end for the last conversation. Its show and hide callbacks are
	/// re-registered each time to pick the right continuation.
	/// </summary>
	public AfDialogRaidMenu 	m_kDialogRaidMenu	= null;
	/// <summary>
	/// Used twice: first as the create list filled from every tutorial raid, then as the join list
	/// holding a single recruitment entry.
	/// </summary>
	public AfDialogRaidList		m_kDialogRaidList	= null;
	/// <summary>
	/// Used for both the create view (ShowRaidInfo) and the join view (ShowJoinRaidInfo); the join
	/// view is later edited in place through GetRaidInfoData.
	/// </summary>
	public AfDialogRaidInfo		m_kDialogRaidInfo	= null;
	public AfDialogItemList		m_kDialogItemList 	= null;
	public AfDialogPetInfo		m_kDialogPetInfo	= null;

	public AfDialogTutorialGuide m_kDialogTutorialGuide = null;

	public GameObject			m_kNPCCamera;
	/// <summary>
	/// Switched on by both raid info steps; ShowMonsterMannequin sets its orthographic size from
	/// the monster data.
	/// </summary>
	public GameObject			m_kMonsterCamera;
	/// <summary>
	/// Must carry the AfLoadMannequin and AfMannequinAni components that ShowMonsterMannequin and
	/// RemoveMonsterMannequin fetch.
	/// </summary>
	public GameObject			m_kMonsterMannequin;
	/// <summary>
	/// Switched on in ShowPetInfo before the pet dialog opens.
	/// </summary>
	public GameObject			m_kPetCamera;

	/// <summary>
	/// Key into the raid data table that ShowRaidInfo uses for both the tutorial raid data and the
	/// reward data. OnRaidListBtn sets it to 1 whatever entry was clicked, and nothing resets it.
	/// </summary>
	private int					m_iRaidIndex = 0;
	/// <summary>
	/// Set by OnRaidInfoBaseBtn just before the raid info dialog hides, so
	/// OnFinishedRaidInfoHideAni can tell this hide apart and open the pet list; it is cleared as
	/// soon as it is read.
	/// </summary>
	private bool				m_bRaidCreatBtn = false;

	/// <summary>
	/// Built in StartTutorialRaid and read by the pet list and pet info steps for every value they
	/// show, so StartTutorialRaid must run before those steps.
	/// </summary>
	private AfPetData			m_kTutorialPet = null;

	/// <summary>
	/// Click guard shared by all guide handlers: each ShowRaidGuide_N(true) sets it to false, and
	/// the first handler to run sets it to true and blocks later taps.
	/// </summary>
	private bool				m_bClick = false;

	// ======================================================
	// basic
	// ======================================================

	public void SetLogic(AfDungeonListLogic a_kLogic)
	{
		// Needed by OnFinishedRaidMenuHideAni_2, which calls ShowUI and SendDungeonInfo on this
		// logic at the end of the tutorial.
		m_kMainLogic = a_kLogic;
	}

	// ======================================================
	// function
	// ======================================================

	public void StartTutorialRaid()
	{
		// Cleared first so a guard left true by an earlier pass through the flow cannot swallow
		// the first tap.
		m_bClick = false;

		// If the pet table has no entry for this index, the method returns here, before the lobby
		// tutorial button, the dungeon callback or the black UI are touched, so the tutorial does
		// not start.
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(50195);
		if(kPetData == null)
		{
			return;
		}

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtnTutorial(true);

		// SetPetLv is applied to the object returned by Clone, not to the table entry fetched
		// above; later steps display this object's level, stats and skills.
		m_kTutorialPet = kPetData.Clone() as AfPetData;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv(m_kTutorialPet, 1);
		
		// 던전 목록 창 릴리즈
		m_kDialogDungeon.HideAniDelegates(OnWorldListHideAni);

		// The dungeon hide animation is not started yet. OnRaidBtn starts it when the player taps
		// the guide copy, and the OnWorldListHideAni registered above then opens the raid menu.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		// Dialoguer calls OnFinishedRaidTalk_1 when the Raid_1 conversation ends, and that starts
		// the icon effect coroutine.
		Dialoguer.StartDialogue(DialoguerDialogues.Raid_1,  new DialoguerCallback(OnFinishedRaidTalk_1));
	}

	private void OnFinishedRaidTalk_1()
	{
		StartCoroutine(StartRaidIconProduction());
	}

	/// <summary>
	/// Takes one second in total: the effect is attached to the RaidWorld icon at once, the raid
	/// button is unlocked after 0.5 s, and input is released and guide 1 shown after another 0.5 s.
	/// </summary>
	private IEnumerator StartRaidIconProduction()
	{
		GameObject Raid = m_kDialogDungeon.transform.FindChild("AniGroup2/RaidWorld").gameObject;
		GameObject prefab = Resources.Load("Prefabs/UI/Effect/FXPrefab/FX_UI_ICON") as GameObject;
		GameObject kEffect = Instantiate( prefab ) as GameObject;
		// Parented under RaidWorld with a zero local offset so the effect sits on the icon; the
		// scale of 130 is applied in that parent's local space.
		kEffect.transform.parent = Raid.transform;
		kEffect.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		kEffect.transform.localScale = new Vector3( 130.0f, 130.0f, 130.0f );

		yield return new WaitForSeconds(0.5f);

		// 쥬얼 몬스터 버튼({f28}버튼 숨기기)
		m_kDialogDungeon.SetLockRaidBtn(false);

		yield return new WaitForSeconds(0.5f);

		// Input is released only here, just before the first guide appears.
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		ShowRaidGuide_1(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_1(bool a_bShow)
	{
		// Overlay guides all follow this pattern with the lobby's m_kDialogBlack as parent. If
		// LobbyLogic or its overlay is missing, the method returns before the tutorial guide step
		// is updated.
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// The real RaidWorld icon is hidden while its copy is up and shown again on hide, because
		// SetActive receives the negated flag.
		GameObject kPrefab = m_kDialogDungeon.transform.FindChild("AniGroup2/RaidWorld").gameObject;

		// Deactivating before Instantiate makes the copy start inactive, which is why the copy is
		// switched on right after cloning.
		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			// Each time a guide is shown the click guard reopens, so the first tap on this copy is
			// accepted.
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			// NGUITools.SetLayer moves the copy and all of its children to layer 29. The copy is
			// then parented to the overlay at a fixed local position with unit scale.
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.layer = 29;
			// Named so the hide branch can find and destroy it under the overlay by this exact
			// name.
			kObject.name = "RaidWorld";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 155.0f, -225.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// UIButtonMessage sends functionName to target by name through SendMessage, which is
			// how the private OnRaidBtn receives the tap; the string must match the method name
			// exactly.
			kObject.transform.FindChild("AImg_RaidBG2").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.transform.FindChild("AImg_RaidBG2").gameObject.GetComponent<UIButtonMessage>().functionName = "OnRaidBtn";

			kObject.transform.FindChild("AImg_RaidBG2").gameObject.layer = 29;
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("RaidWorld").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		// Called in both directions so the guide dialog shows or hides its e01 step together with
		// the copy.
		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e01, a_bShow);
	}

	private void OnRaidBtn()
	{
		// Only the first tap after a guide appears gets through; the flag stays set until the next
		// ShowRaidGuide_N(true) clears it.
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		// Removing the copy first reactivates the real icon; the dungeon hide then ends in the
		// OnWorldListHideAni callback registered in StartTutorialRaid.
		ShowRaidGuide_1(false);

		m_kDialogSNSMsg.HideAni();
		m_kDialogDungeon.HideAni();
	}

	private void OnWorldListHideAni()
	{
		// Runs when the dungeon dialog's hide animation ends; both dialogs are deactivated before
		// the raid menu opens.
		m_kDialogSNSMsg.SetActive(false);
		m_kDialogDungeon.SetActive(false);

		ShowRaidMenu();
	}

	// 레이드메뉴창 	
	private void ShowRaidMenu()
	{		
		// Callbacks are registered before ShowAni starts the animation. OnFinishedPetInfoHideAni
		// reuses this method and replaces the two animation callbacks afterwards.
		m_kDialogRaidMenu.SetActive(true);

		m_kDialogRaidMenu.ShowAniDelegates(OnFinishedRaidMenuShowAni);
		m_kDialogRaidMenu.HideAniDelegates(OnFinishedRaidMenuHideAni);
		m_kDialogRaidMenu.MenuBtnDelegates(null, null);

		m_kDialogRaidMenu.ShowAni();
	}

	private void OnFinishedRaidMenuShowAni()
	{
		ShowRaidGuide_2(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_2(bool a_bShow)
	{
		// Same overlay pattern as guide 1, copying the menu's ReidCreat group to (0, 90); its
		// ABtn_ReidCreat child sends OnMarkRaidBtn by name.
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		GameObject kPrefab = m_kDialogRaidMenu.transform.FindChild("AniGroup2/ReidCreat").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "ReidCreat";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, 90.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			kObject.transform.FindChild("ABtn_ReidCreat").gameObject.layer = 29;
			kObject.transform.FindChild("ABtn_ReidCreat").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.transform.FindChild("ABtn_ReidCreat").gameObject.GetComponent<UIButtonMessage>().functionName = "OnMarkRaidBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("ReidCreat").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e02, a_bShow);
	}

	private void OnMarkRaidBtn()
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		// Removing the copy first reactivates the real ReidCreat group before the menu hides; the
		// first-pass hide callback then leads to OnFinishedRaidMenuHideAni and the create list.
		ShowRaidGuide_2(false);
		m_kDialogRaidMenu.HideAni();
	}

	private void OnFinishedRaidMenuHideAni()
	{
		m_kDialogRaidMenu.SetActive(false);

		ShowRanidList();
	}

	// 레이드리스트창 
	private void ShowRanidList()
	{
		// Entries are queued with AddRaidInfo and put on screen by AllRaidAdd, so every add
		// happens before that call and before ShowAni.
		m_kDialogRaidList.SetActive(true);

		m_kDialogRaidList.ShowAniDelegates(OnFinishedRanidListShowAni);
		m_kDialogRaidList.HideAniDelegates(OnFinishedRanidListHideAni);
		// OnRaidListBtn is also wired to the copy made in guide 3, and both paths share the click
		// guard.
		m_kDialogRaidList.BtnDelegates(OnRaidListBtn);

		// 기존 표시 삭제
		m_kDialogRaidList.AllRemoveRaidList();	
		m_kDialogRaidList.RemoveDragglePanel();

		// 모든 정보 가져오기
		Dictionary<int, AfTutorialRaidData> kDataMap = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetTutorialRaidDataMap();
		// Each entry's index is its dictionary key. An empty map gives an empty list, but the show
		// animation and guide 3 still run.
		foreach(KeyValuePair<int, AfTutorialRaidData> kPair in kDataMap)
		{							
			AfTutorialRaidData kData = kPair.Value;

			AfRaidInfo kInfo = new AfRaidInfo();
			kInfo.iIndex			= kPair.Key;
			kInfo.kIconName			= kData.kMonsterIconName;
			kInfo.iIconAttribute	= kData.iMonster_Element;

			kInfo.kName				= kData.kMonsterName;
			string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(192);
			// Replace swaps every "1%" in the text from table entry 192 for the raid difficulty,
			// so a difficulty of 3 puts "3" in each place.
			kDesc = kDesc.Replace("1%",kData.iDifficulty.ToString());
			kInfo.kDesc				= kDesc;

			kInfo.m_eBtnType		= AfRaidInfo.eBtnType.eCreat;

			m_kDialogRaidList.AddRaidInfo(kInfo);
		}

		// 화면에 표시
		m_kDialogRaidList.AllRaidAdd();

		// 애니메이션 시작
		m_kDialogRaidList.ShowAni();
	}

	private void OnFinishedRanidListShowAni()
	{
		ShowRaidGuide_3(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_3(bool a_bShow)
	{
		// Copies the first grid entry, so it is called from the show-animation callback, after
		// ShowRanidList has added the entries.
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		GameObject kPrefab = m_kDialogRaidList.transform.FindChild("AniGroup2/DraggablePanel/UIGrid/0_AfRaidListControl").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			// Renamed so the hide branch can look it up under this name; guide 9 uses the same
			// name for its copy.
			kObject.name = "AfRaidListControl_0";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, 230.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			kObject.GetComponent<AfRaidControl>().gameObject.SetActive(true);

			kObject.transform.FindChild("ABtnLabel_Creat").gameObject.layer = 29;
			// Wired through the control's create-button delegate rather than UIButtonMessage, so
			// the tap arrives in OnRaidListBtn with an int index.
			kObject.GetComponent<AfRaidControl>().SetCreatBtnDelegates(OnRaidListBtn);
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("AfRaidListControl_0").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e03, a_bShow);
	}

	private void OnRaidListBtn(int a_iIndex)
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		// The clicked index is ignored, so ShowRaidInfo always reads raid and reward data under
		// key 1.
		m_iRaidIndex = 1;
		
		ShowRaidGuide_3(false);
		m_kDialogRaidList.HideAni();
	}

	private void OnFinishedRanidListHideAni()
	{
		m_kDialogRaidList.SetActive(false);

		ShowRaidInfo();
	}

	private void ShowRaidInfo()
	{
		// Turns on the dialog and the monster camera, then looks up data. If any of the five
		// lookups below fails, it returns before ShowAni, leaving the dialog active with no show
		// callback to continue the flow.
		m_kDialogRaidInfo.SetActive(true);
		m_kMonsterCamera.SetActive(true);

		// Delegate
		m_kDialogRaidInfo.ShowAniDelegates(OnFinishedRaidInfoShowAni);
		m_kDialogRaidInfo.HideAniDelegates(OnFinishedRaidInfoHideAni);
		m_kDialogRaidInfo.UseJewelBtnDelegates(null);

		AfTutorialRaidData kTutorialRaidData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetTutorialRaidData(m_iRaidIndex);
		AfRaidRewardData kRewardData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidRewardData(m_iRaidIndex);
		if(kTutorialRaidData == null || kRewardData == null)
		{
			return;
		}

		// The reward record holds three reward ids: base and success become list rows through
		// GetRaidRewardInfo, and the master reward fills the host reward fields further down.
		AfRewardData kBaseReward = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iBase);
		AfRewardData kSuccessReward = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iSuccess);
		AfRewardData kMasterReward = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iMaster);
		if(kBaseReward == null || kSuccessReward == null || kMasterReward == null)
		{
			return;
		}

		// 몬스터 매니퀸을 보여주는 코루틴 시작
		StartCoroutine(ShowMonsterMannequin(kTutorialRaidData, eRaidMonsterAniType.eIdle));

		// 처음에 줄 정보
		AfDialogRaidInfoData kInfo = new AfDialogRaidInfoData();
		kInfo.m_eRaidType			= eRaidType.eCreat;
		kInfo.iMonster_Element		= kTutorialRaidData.iMonster_Element;
		kInfo.kMonster_Name			= kTutorialRaidData.kMonsterName;
		kInfo.iMonster_Lv			= kTutorialRaidData.iMonster_Lv;
		kInfo.iMonster_Hp			= kTutorialRaidData.iMonster_HP;
		kInfo.iRaidDifficulty		= kTutorialRaidData.iDifficulty;
		kInfo.iRaidLvLimits			= kTutorialRaidData.iLvLimits;
		
		// 보상
		AfRaidRewardControlInfo kBaseRewardInfo = GetRaidRewardInfo(eRaidRewardType.eBase, kBaseReward);
		// GetRaidRewardInfo returns null only for eMaster, so for eBase and eSuccess these checks
		// always pass and a row is added even when the reward has no positive field.
		if(kBaseRewardInfo != null)
		{
			kBaseRewardInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(194);
			kInfo.m_kRewardList.Add(kBaseRewardInfo);
		}
		
		AfRaidRewardControlInfo kSuccessRewardInfo = GetRaidRewardInfo(eRaidRewardType.eSuccess, kSuccessReward);
		if(kSuccessRewardInfo != null)
		{
			kSuccessRewardInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(193);
			kInfo.m_kRewardList.Add(kSuccessRewardInfo);
		}
		
		// Host reward - 진화석	
		if(kMasterReward.iEvolutionStoneIndex > 0)
		{
			AfEvolutionStoneData kEvolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(kMasterReward.iEvolutionStoneIndex);
			if(kEvolutionStoneData != null)
			{
				kInfo.m_eHostRewardIconType			= eRewardIconType.eEvolutionStone;
				kInfo.m_kHostRewardIconName			= kEvolutionStoneData.kIconName;
				kInfo.m_kHostRewardIconBgName		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);

				// 굳건한 진화석
				if(kEvolutionStoneData.iType == 1)
				{					
					kInfo.m_iHostRewardGrade		= 4;
				}
				// 빛나는 진화석
				else
				{				
					kInfo.m_iHostRewardGrade		= 6;
				}

				kInfo.m_iHostRewardElement			= 3;																	
				kInfo.m_kHostRewardItemName 		= kEvolutionStoneData.kName;
			}		
		}
		// Host reward - 아이템 
		else if(kMasterReward.iItemIndex > 0)
		{
			kInfo.m_eHostRewardIconType = eRewardIconType.eDefault;
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(kMasterReward.iItemIndex);
			if(kItemData != null)
			{
				kInfo.m_eHostRewardIconType			= eRewardIconType.eDefault;
				kInfo.m_kHostRewardIconName			= kItemData.m_kIconName;
				kInfo.m_kHostRewardIconBgName		= kItemData.m_kIconBgName;
				kInfo.m_iHostRewardGrade			= kItemData.m_iGradeType;
				kInfo.m_iHostRewardEquipType		= kItemData.m_iEquipType;
				// The element is read from the first attribute only when the equip type is 0; in
				// that case the list must hold at least one entry.
				if(kInfo.m_iHostRewardEquipType == 0)
				{
					kInfo.m_iHostRewardElement			= kItemData.m_iAttributeTypeList[0];
				}
				kInfo.m_kHostRewardItemName 		= kItemData.m_kName;
				kInfo.m_iHostRewardItemLv			= kMasterReward.iLv;
			}
		}
		// Host reward - 펫 
		else if(kMasterReward.iPetIndex > 0)
		{
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(kMasterReward.iPetIndex);
			if(kPetData != null)
			{
				kInfo.m_eHostRewardIconType			= eRewardIconType.eDefault;
				kInfo.m_kHostRewardIconName 		= kPetData.m_kIconName;
				kInfo.m_kHostRewardIconBgName		= kPetData.m_kIconBgName;
				kInfo.m_iHostRewardGrade			= kPetData.m_iGradeType;
				// Equip type 4 is the same value the pet list and GetEquipTypeName(4) use for
				// pets; the pet's first attribute is always read.
				kInfo.m_iHostRewardEquipType		= 4;						// 펫
				kInfo.m_iHostRewardElement			= kPetData.m_iAttributeTypeList[0];
				kInfo.m_kHostRewardItemName			= kPetData.m_kName;
				kInfo.m_iHostRewardItemLv			= kMasterReward.iLv;
			}
		}
		// Host reward - 코인
		else if(kMasterReward.iCoin > 0)
		{
			kInfo.m_eHostRewardIconType = eRewardIconType.eCoin;
			kInfo.m_iHostRewardCount = kMasterReward.iCoin;
		}
		// Host reward - 친밀도
		else if(kMasterReward.iFriendPoint > 0)
		{
			kInfo.m_eHostRewardIconType = eRewardIconType.eFriendPoint;
			kInfo.m_iHostRewardCount = kMasterReward.iFriendPoint;
		}
		// Host reward - 쥬얼
		else if(kMasterReward.iJewel > 0)
		{
			kInfo.m_eHostRewardIconType = eRewardIconType.eJewel;
			kInfo.m_iHostRewardCount = kMasterReward.iJewel;
		}
										
		// The playing and join times are blanked for the create view.
		kInfo.m_kPlayingTime 		= string.Empty;	
		kInfo.m_kJoinTime			= string.Empty;						
				
		// SetInfo receives the finished data before ShowAni. The raid panel is switched off after
		// the animation starts, and OnFinishedRaidInfoHideAni switches it back on.
		m_kDialogRaidInfo.SetInfo(kInfo);
		m_kDialogRaidInfo.ShowAni();
		m_kDialogRaidInfo.SetActiveRaidPanel(false);
	}

	/// <summary>
	/// Builds one reward row, or returns null for eMaster. For any other type a row is always
	/// returned, filled from the first positive field in the order item, pet, evolution stone,
	/// coin, friend point, jewel; this order differs from the host order in ShowRaidInfo. With
	/// iPetIndex 7 and iCoin 50 only the pet fills the row, and if the chosen lookup fails the row
	/// is returned empty.
	/// </summary>
	private AfRaidRewardControlInfo GetRaidRewardInfo(eRaidRewardType a_eType, AfRewardData a_kRewardData)
	{
		AfRaidRewardControlInfo kData = null;

		if(a_eType == eRaidRewardType.eMaster)
		{
			return kData;
		}

		int iItemIndex = a_kRewardData.iItemIndex;
		int iPetIndex = a_kRewardData.iPetIndex;
		int iEvolutionStoneIndex = a_kRewardData.iEvolutionStoneIndex;
		int iLv = a_kRewardData.iLv;
		int iCoin = a_kRewardData.iCoin;
		int iFriendPoint = a_kRewardData.iFriendPoint;
		int iJewel = a_kRewardData.iJewel;

		kData = new AfRaidRewardControlInfo();
		if(iItemIndex > 0)
		{		
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemIndex);
			if(kItemData != null)
			{
				kData.kIconName					= kItemData.m_kIconName;
				kData.iGreade					= kItemData.m_iGradeType;
				kData.iEquipType				= kItemData.m_iEquipType;
				// As in the host reward, the element comes from the first attribute only for equip
				// type 0.
				if(kData.iEquipType == 0)
				{
					kData.iIconAttribute			= kItemData.m_iAttributeTypeList[0];
				}
				kData.kItemName 				= kItemData.m_kName;
				kData.iItemLv					= iLv;
			}
		}
		// Host reward - 펫 
		else if(iPetIndex > 0)
		{
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetIndex);
			if(kPetData != null)
			{
				kData.kIconName 				= kPetData.m_kIconName;
				kData.iGreade					= kPetData.m_iGradeType;
				kData.iEquipType				= 4;						// 펫
				kData.iIconAttribute			= kPetData.m_iAttributeTypeList[0];
				kData.kItemName					= kPetData.m_kName;
				kData.iItemLv					= iLv;
			}
		}		
		else if(iEvolutionStoneIndex > 0)
		{					
			AfEvolutionStoneData kEvolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(iEvolutionStoneIndex);
			if(kEvolutionStoneData != null)
			{			
				// Only the evolution stone branch sets m_eRewardIconType among the index-based
				// rewards; the item and pet rows leave it at its default. Here, iType 1 gives
				// grade 4, any other type gives 6, and the equip type is 3.
				kData.m_eRewardIconType			= eRewardIconType.eEvolutionStone;			
				kData.kIconName					= kEvolutionStoneData.kIconName;

				// 굳건한 진화석
				if(kEvolutionStoneData.iType == 1)
				{					
					kData.iGreade				= 4;
				}
				// 빛나는 진화석
				else
				{				
					kData.iGreade				= 6;
				}

				kData.iEquipType			= 3;																	
				kData.kItemName 			= kEvolutionStoneData.kName;
			}		
		}
		else if(iCoin > 0)
		{		
			// Count rewards fill only the count and the icon type.
			kData.iRewardCount				= iCoin;			
			kData.m_eRewardIconType			= eRewardIconType.eCoin;
		}			
		else if(iFriendPoint > 0)
		{
			kData.iRewardCount				= iFriendPoint;
			kData.m_eRewardIconType			= eRewardIconType.eFriendPoint;			
		}
		else if(iJewel > 0)
		{		
			kData.iRewardCount				= iJewel;			
			kData.m_eRewardIconType			= eRewardIconType.eJewel;
		}

		return kData;
	}

	/// <summary>
	/// Positions the model only after the LoadMannequin coroutine completes. The x and y values
	/// come from v3MonsterPos while z is fixed at 10, and the z of v3MonsterPos becomes the
	/// camera's orthographic size: (10, -20, 300) places the model at (10, -20, 10) with a size of
	/// 300.
	/// </summary>
	private IEnumerator ShowMonsterMannequin(AfTutorialRaidData a_kData, eRaidMonsterAniType a_eType)
	{			
		AfLoadMannequinInfo kInfo = new AfLoadMannequinInfo();
		kInfo.m_kModeName = a_kData.kMonsterObjcetName;
		kInfo.m_kEventName = a_kData.kMonsterEventName;
		kInfo.m_kControllerName = a_kData.kMonsterControlName;
		kInfo.m_iMainHue = 0;
		kInfo.m_iMaskHue = 0;
	
		// 몬스터
		yield return StartCoroutine(m_kMonsterMannequin.GetComponent<AfLoadMannequin>().LoadMannequin(kInfo));
		m_kMonsterMannequin.transform.localPosition = new Vector3(a_kData.v3MonsterPos.x, a_kData.v3MonsterPos.y, 10.0f);
		m_kMonsterMannequin.transform.localRotation = Quaternion.Euler(a_kData.v3MonsterRotation);
		
		// 카메라의 크기
		m_kMonsterCamera.GetComponent<Camera>().orthographicSize = a_kData.v3MonsterPos.z;

		// The animation coroutines are started on this component rather than on the mannequin;
		// eIdle has no case and starts none.
		switch(a_eType)
		{	
			case eRaidMonsterAniType.eAttack:
				StartCoroutine(m_kMonsterMannequin.GetComponent<AfMannequinAni>().LoopAttackAni());
				break;
	
			case eRaidMonsterAniType.eWin:
				StartCoroutine(m_kMonsterMannequin.GetComponent<AfMannequinAni>().LoopWinAni());
				break;

			case eRaidMonsterAniType.eDie:
				StartCoroutine(m_kMonsterMannequin.GetComponent<AfMannequinAni>().DieAni());
				break;
		}
	}

	private void RemoveMonsterMannequin()
	{
		m_kMonsterMannequin.GetComponent<AfLoadMannequin>().RemoveMannequin();
	}
	
	private void OnFinishedRaidInfoShowAni()
	{
		// The Raid_2 conversation starts once the info dialog is fully shown, and guide 4 appears
		// only after it ends.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		Dialoguer.StartDialogue(DialoguerDialogues.Raid_2,  new DialoguerCallback(OnFinishedRaidTalk_2));
	}

	private void OnFinishedRaidTalk_2()
	{
		ShowRaidGuide_4(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_4(bool a_bShow)
	{		
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Same overlay pattern with the raid info's blue base button, placed at (0, -335) and
		// sending OnRaidInfoBaseBtn by name.
		GameObject kPrefab = m_kDialogRaidInfo.transform.FindChild("AniGroup2/RaidPanel (Clipped View)/Base/ABtnLabel_Blue").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "CreateBtn";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, -335.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			kObject.gameObject.layer = 29;
			kObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.GetComponent<UIButtonMessage>().functionName = "OnRaidInfoBaseBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("CreateBtn").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e04, a_bShow);
	}

	private void OnRaidInfoBaseBtn()
	{		
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;
		
		// Marks this hide as coming from the create button, so the hide callback opens the pet
		// list.
		m_bRaidCreatBtn = true;

		ShowRaidGuide_4(false);
		m_kDialogRaidInfo.HideAni();
	}

	private void OnFinishedRaidInfoHideAni()
	{
		// The raid panel is turned back on before the dialog is deactivated, undoing the
		// SetActiveRaidPanel(false) from ShowRaidInfo.
		m_kDialogRaidInfo.SetActiveRaidPanel(true);
		m_kDialogRaidInfo.SetActive(false);
		
		// Creat창일 경우
		if(m_bRaidCreatBtn == true)
		{
			m_bRaidCreatBtn = false;
			
			// Pet창
			ShowPetList();		
		}
	}

	// 펫 리스트창 
	private void ShowPetList()
	{	
		// Setup and clearing come before the title, delegates and data. SetPetList queues the
		// single pet, and AllItemAdd puts it on screen before ShowAni.
		if(m_kDialogItemList == null)
		{
			return;
		}
		
		m_kDialogItemList.SetActive(true);
		m_kDialogItemList.SetUp();
		m_kDialogItemList.RemoveAllItemInfo(true);
		
		// SetTitle
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEquipTypeName(4);
		m_kDialogItemList.SetTitle(kTitle);
		
		// Set Delgates
		SetPetListDelegates();
		
		// Set Info
		SetPetList();
		m_kDialogItemList.AllItemAdd();	
		
		// ShowAni()
		m_kDialogItemList.ShowAni();
	}
	
	private void SetPetListDelegates()
	{
		if(m_kDialogItemList == null)
		{
			return;
		}
		
		// These registrations pass this object and a method name rather than a delegate, so
		// renaming OnFinishedPetListShowAni, OnFinishedPetListHideAni or OnItemListIconClick means
		// changing these strings too.
		m_kDialogItemList.FinishedShowAniDelegates(gameObject, "OnFinishedPetListShowAni");
		m_kDialogItemList.FinishedHideAniDelegates(gameObject, "OnFinishedPetListHideAni");
		m_kDialogItemList.IconBtnDelegates(gameObject, "OnItemListIconClick", AfDialogItemList.eDelegatesType.eIndex);
				
		m_kDialogItemList.TabBtnDelegates(gameObject, string.Empty);
		m_kDialogItemList.ReleaseBtnDelegates(gameObject, string.Empty);
		m_kDialogItemList.IconBtnPressDelegates(gameObject, string.Empty, AfDialogItemList.eDelegatesType.eIndex);		
	}
	
	private void SetPetList()
	{
		if(m_kDialogItemList == null)
		{
			return;
		}
		
		// 소팅 이름
		string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(0);
		m_kDialogItemList.SetSortBtnName(kSortName);
		
		// 텝 타입
		m_kDialogItemList.SetTabBtnType(AfDialogItemList.eTabType.ePet, 0);
			
		// 텝 이름 - 펫
		string kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEquipTypeName(4);
		m_kDialogItemList.SetTabBtnName(0, kTabName);
		
		// 펫 정보
		AfItemInfo kPetInfo = new AfItemInfo();
		// The list holds only the tutorial pet, with m_kText0 carrying its attack value. Its first
		// attribute is read, so the pet needs at least one.
		kPetInfo.m_eLabelType		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLabelType(0);
		kPetInfo.m_kIconName		= m_kTutorialPet.m_kIconName;
		kPetInfo.m_kIconBgName		= m_kTutorialPet.m_kIconBgName;
		kPetInfo.m_iEquipType		= 4;
		kPetInfo.m_iGrade			= m_kTutorialPet.m_iGradeType;
		kPetInfo.m_bNew				= false;
		kPetInfo.m_bLike			= false;
		kPetInfo.m_bEquipActive		= true;
		kPetInfo.m_iAttribute		= m_kTutorialPet.m_iAttributeTypeList[0];
		kPetInfo.m_bEquip			= false;
		
		// 펫에 대한 LV표시
		string kLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
		kLv += m_kTutorialPet.m_iLv.ToString();
		kPetInfo.m_kText0 = m_kTutorialPet.m_iAttack.ToString();
		
		m_kDialogItemList.AddItemInfo(kPetInfo);
	}
	
	private void OnFinishedPetListShowAni()
	{
		ShowRaidGuide_5(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_5(bool a_bShow)
	{
		// Unlike most guides, the icon is cloned while still active, so the copy starts active
		// without SetActive(true), and the source is hidden only after the clone or destroy. No
		// button target is rewired on the copy.
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		GameObject kPrefab = m_kDialogItemList.transform.FindChild("AniGroup2/DraggablePanel/UIGrid/0_AImgBtn_ItemIcon").gameObject;

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.layer = 29;
			kObject.name = "0_AImgBtn_ItemIcon";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( -238.0f, 144.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("0_AImgBtn_ItemIcon").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		kPrefab.SetActive(!a_bShow);

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e05, a_bShow);
	}

	private void OnItemListIconClick(int a_iIndex)
	{	
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		// The icon index is not used; the single tutorial pet is always the one shown next.
		ShowRaidGuide_5(false);
		
		m_kDialogItemList.HideAni();
	}

	private void OnFinishedPetListHideAni()
	{
		m_kDialogItemList.SetActive(false);
		ShowPetInfo();
	}
	
	// 펫 정보창 
	private void ShowPetInfo()
	{
		if(m_kDialogPetInfo == null)
		{
			return;
		}
		
		// The pet camera is turned on before the dialog. SetPetInfo fills the data and shows the
		// mannequin, the delegates and the raid-create button type are set, and then the position
		// animation starts.
		m_kPetCamera.SetActive(true);
		
		// 펫창 셋 업
		m_kDialogPetInfo.SetActive(true);
		m_kDialogPetInfo.SetUp();

		// 펫에 대한 정보 셋팅
		SetPetInfo();		
		
		// 델리게이트 셋팅
		SetPetInfoDeletes();
				
		// 버튼 타입 셋팅
		m_kDialogPetInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eRaidCreate);
		
		// 포지션 애니
		m_kDialogPetInfo.ShowPositionAni();
	}
	
	private void SetPetInfo()
	{		
		// Show Pet
		ShowPet(m_kTutorialPet.m_iIndex);
				
		// Every value shown comes from m_kTutorialPet, except the experience bar, which is set to
		// 0 below whatever the pet's experience is.
		string kKind = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		m_kDialogPetInfo.SetTitle(kKind);
		
		// 공격 타입
		m_kDialogPetInfo.SetElement(m_kTutorialPet.m_iAttributeTypeList[0]);
		
		// 이름
		m_kDialogPetInfo.SetName(m_kTutorialPet.m_kName, 0);

		// 코스트
		m_kDialogPetInfo.SetCost(m_kTutorialPet.m_iCost);

		// 등급
		m_kDialogPetInfo.SetGrade(m_kTutorialPet.m_iGradeType);
		
		// Lv
		m_kDialogPetInfo.ShowMaxLv(false);
		m_kDialogPetInfo.SetLv(m_kTutorialPet.m_iLv, m_kTutorialPet.m_iMaxLv);
		m_kDialogPetInfo.SetNextLvUpExp(m_kTutorialPet.m_iRemainExp);
		m_kDialogPetInfo.SetProgressBarExp(0.0f);

		// 친밀도
		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(m_kTutorialPet.m_iFriendlyID, m_kTutorialPet.m_iFriendlyCount);
		float fRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(m_kTutorialPet.m_iFriendlyID, m_kTutorialPet.m_iFriendlyCount);
		string kValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(m_kTutorialPet.m_iFriendlyID, m_kTutorialPet.m_iFriendlyCount);
		m_kDialogPetInfo.SetFriendly(kName, fRatio, kValue, false);
		
		// 펫마스터
		m_kDialogPetInfo.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(m_kTutorialPet.m_iIndex));

		// HP
		string kHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kHpPlus = string.Empty;
		// Bonus text appears only for a positive plus level, as "+" followed by the table value
		// cast to int; a table value of 15.7 shows "+15". Critical keeps the float, so 2.5 shows
		// "+2.5".
		if(m_kTutorialPet.m_iPlusHp > 0)
		{
			int iPlus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, m_kTutorialPet.m_iGradeType, ePlusType.eHP, m_kTutorialPet.m_iPlusHp);
			kHpPlus = iPlus.ToString();
			kHpPlus = "+" + kHpPlus;
		}
		m_kDialogPetInfo.SetValue(0, kHp, m_kTutorialPet.m_iAddCharHp, kHpPlus);
		
		// Attack
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kAttackPlus = string.Empty;
		if(m_kTutorialPet.m_iPlusAttack > 0)
		{
			int iPlus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, m_kTutorialPet.m_iGradeType, ePlusType.eAttack, m_kTutorialPet.m_iPlusAttack);
			kAttackPlus = iPlus.ToString();
			kAttackPlus = "+" + kAttackPlus;
		}
		m_kDialogPetInfo.SetValue(1, kAttack, m_kTutorialPet.m_iAttack, kAttackPlus);
		
		// Critical
		string kCritical = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		string kCriticalPlus = string.Empty;
		if(m_kTutorialPet.m_iPlusCritcal > 0)
		{
			float fPlusCritical = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, m_kTutorialPet.m_iGradeType, ePlusType.eCritical, m_kTutorialPet.m_iPlusCritcal);
			kCriticalPlus = fPlusCritical.ToString();
			kCriticalPlus = "+" + kCriticalPlus;
		}
		m_kDialogPetInfo.SetValue(2, kCritical, m_kTutorialPet.m_iCritcal, kCriticalPlus);
		
		// Desc
		m_kDialogPetInfo.SetPetDesc(m_kTutorialPet.m_kDesc);
			
		// [스킬] 없음으로 기본 셋팅
		m_kDialogPetInfo.ShowNotSkill(0, true);
		m_kDialogPetInfo.ShowNotSkill(1, true);

		// Skill
		for(int i  = 0; i < m_kTutorialPet.m_kSkillList.Count; i++)
		{
			int iIndex = (int)m_kTutorialPet.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			// [스킬] 없음 카드 숨기고
			m_kDialogPetInfo.ShowNotSkill(i, false);
			
			//  아이콘
			m_kDialogPetInfo.SetSkillInfo(i, kSkillInfo.kName, m_kTutorialPet.m_kSkillList[i].iLv, kSkillInfo.iMaxLv, kSkillInfo.kDesc);
			m_kDialogPetInfo.ShowSkillProgressBar(i, true);
			
			// At max level the bar is full. Otherwise the ratio is exp / (exp + remaining), so 30
			// and 70 give 0.3; a remaining value of 0 or less leaves the ratio at 0, which also
			// skips the division when both values are 0.
			bool bIsMax = m_kTutorialPet.m_kSkillList[i].iLv == kSkillInfo.iMaxLv ? true : false;
			if(bIsMax == true)
			{		
				// 프로그래스바
				m_kDialogPetInfo.SetSkillProgressBar(i, 1.0f);
				
				// Max표시
				m_kDialogPetInfo.ShowSkillMaxLv(i, true);
			}
			else
			{
				m_kDialogPetInfo.ShowSkillMaxLv(i, false);

				// 프로그래스바
				float fSkillExpRatio = 0.0f;
				if(m_kTutorialPet.m_kSkillList[i].iRamainExp > 0)
				{
					fSkillExpRatio = (float)m_kTutorialPet.m_kSkillList[i].iExp / (float)(m_kTutorialPet.m_kSkillList[i].iExp + m_kTutorialPet.m_kSkillList[i].iRamainExp);
				}
				m_kDialogPetInfo.SetSkillProgressBar(i, fSkillExpRatio);
			}
		}
	}

	private void SetPetInfoDeletes()
	{
		if(m_kDialogPetInfo == null)
		{
			return;
		}
		
		// Only the two animation callbacks are given handlers; every button callback is passed
		// null.
		m_kDialogPetInfo.FinishedShowAniDeletes(OnFinishedPetInfoShowAni);
		m_kDialogPetInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		
		m_kDialogPetInfo.BackBtnDeletes(null);
		m_kDialogPetInfo.RaidJoinBtnDeletes(null);
		m_kDialogPetInfo.EquipBtnDeletes(null);
		m_kDialogPetInfo.OkBtnDeletes(null);
		m_kDialogPetInfo.LikeBtnDeletes(null);
		m_kDialogPetInfo.UnLikeBtnDeletes(null);
		m_kDialogPetInfo.OkBtnDeletes(null);
	}

	private void ShowPet(int a_iPetIndex)
	{	
		// The index is checked against the pet table first. If it is found, the manager's pet
		// mannequin is reset under the 3D_PetObject transform and then shown.
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kPetData == null)
		{
			return;
		}		

		// 매니퀸 초기화 후 보여주기
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find ("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}
	
	public void HidePet()
	{
		// Public counterpart to ShowPet, hiding the pet mannequin through the same manager.
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}

	private void OnFinishedPetInfoShowAni()
	{
		ShowRaidGuide_6(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_6(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Same overlay pattern with the pet info raid-create button at (175, -215), sending
		// OnPetInfoRaidCreateBtn by name.
		GameObject kPrefab = m_kDialogPetInfo.transform.FindChild("AniGroup2/Btn/ABtnLabel_ReidCreate").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "ABtnLabel_ReidCreate";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 175.0f, -215.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			kObject.gameObject.layer = 29;
			kObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.GetComponent<UIButtonMessage>().functionName = "OnPetInfoRaidCreateBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("ABtnLabel_ReidCreate").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e06, a_bShow);
	}

	private void OnPetInfoRaidCreateBtn()
	{		
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		ShowRaidGuide_6(false);

		// 창 만드는 메시지 박스
		string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10115);
		int iGemCount = 12;
		kMessage = kMessage.Replace("1%",iGemCount.ToString());

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMessage, OnCreateRaidMsgBoxOkBtn, false);			

		ShowRaidGuide_7(true);		
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_7(bool a_bShow)
	{
		// Guide 7 only toggles the guide dialog's step; the message box supplies the button.
		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e07, a_bShow);
	}

	private void OnCreateRaidMsgBoxOkBtn()
	{
		// Not guarded by m_bClick, which stays true from OnPetInfoRaidCreateBtn until guide 8 is
		// shown. HidePositionAni leads to OnFinishedPetInfoHideAni.
		ShowRaidGuide_7(false);
		m_kDialogPetInfo.HidePositionAni();
	}

	private void OnFinishedPetInfoHideAni()
	{
		m_kDialogPetInfo.SetActive(false);
		// ShowRaidMenu registers the first-pass callbacks and starts ShowAni, and the next two
		// lines replace them so the finished show opens guide 8 and the later hide opens the join
		// list. This relies on the show animation finishing after these calls return; a callback
		// fired inside ShowAni would reach the first-pass handlers.
		ShowRaidMenu();
		m_kDialogRaidMenu.ShowAniDelegates(OnFinishedRaidMenuShowAni_1);
		m_kDialogRaidMenu.HideAniDelegates(OnFinishedRaidMenuHideAni_1);
	}

	private void OnFinishedRaidMenuShowAni_1()
	{
		ShowRaidGuide_8(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_8(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Like guide 5, the source is cloned while active and hidden afterwards. The ReidSignUp
		// copy sits at (0, -250), and its ABtn_ReidSignUp child sends OnJoinRaidBtn.
		GameObject kPrefab = m_kDialogRaidMenu.transform.FindChild("AniGroup2/ReidSignUp").gameObject;

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "ReidSignUp";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, -250.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			kObject.transform.FindChild("ABtn_ReidSignUp").gameObject.layer = 29;
			kObject.transform.FindChild("ABtn_ReidSignUp").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.transform.FindChild("ABtn_ReidSignUp").gameObject.GetComponent<UIButtonMessage>().functionName = "OnJoinRaidBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("ReidSignUp").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		kPrefab.SetActive(!a_bShow);

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e08, a_bShow);
	}

	private void OnJoinRaidBtn()
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		ShowRaidGuide_8(false);
		// The hide callback is now OnFinishedRaidMenuHideAni_1, so this leads to the join list.
		m_kDialogRaidMenu.HideAni();		
	}

	private void OnFinishedRaidMenuHideAni_1()
	{
		m_kDialogRaidMenu.SetActive(false);

		ShowJoinRaidList();
	}

	private void ShowJoinRaidList()
	{
		// Shows a single recruitment entry built from tutorial raid 1 at index 0, with the
		// player's m_iName as its description. If raid 1 is missing, it returns after clearing the
		// list and before ShowAni, so no show callback follows.
		m_kDialogRaidList.SetActive(true);

		m_kDialogRaidList.ShowAniDelegates(OnFinishedJoinRaidListShowAni);
		m_kDialogRaidList.HideAniDelegates(OnFinishedJoinRaidListHideAni);

		// 기존 표시 삭제
		m_kDialogRaidList.AllRemoveRaidList();	
		m_kDialogRaidList.RemoveDragglePanel();

		// 모든 정보 가져오기
		AfTutorialRaidData kData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetTutorialRaidData(1);
		if(kData == null)
		{
			return;
		}
		
		AfRaidInfo kInfo = new AfRaidInfo();
		kInfo.iIndex = 0;
		kInfo.kIconName = kData.kMonsterIconName;
		kInfo.iIconAttribute = kData.iMonster_Element;
		kInfo.kName	= kData.kMonsterName;
		kInfo.kDesc	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName;
		kInfo.m_eBtnType = AfRaidInfo.eBtnType.eRecruitment;
		m_kDialogRaidList.AddRaidInfo(kInfo);

		// 화면에 표시
		m_kDialogRaidList.AllRaidAdd();

		// 애니메이션 시작
		m_kDialogRaidList.ShowAni();
	}

	private void OnFinishedJoinRaidListShowAni()
	{
		// Black UI goes up for the Raid_3 conversation, and guide 9 appears when it ends.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		Dialoguer.StartDialogue(DialoguerDialogues.Raid_3,  new DialoguerCallback(OnFinishedRaidTalk_3));
	}

	private void OnFinishedRaidTalk_3()
	{
		ShowRaidGuide_9(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_9(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Same as guide 3, with the same copy name, but the copy's recruitment button gets layer
		// 29 and is wired to OnRecruitmentRaidListBtn.
		GameObject kPrefab = m_kDialogRaidList.transform.FindChild("AniGroup2/DraggablePanel/UIGrid/0_AfRaidListControl").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "AfRaidListControl_0";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, 230.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			kObject.GetComponent<AfRaidControl>().gameObject.SetActive(true);

			kObject.transform.FindChild("ABtnLabel_Recruitment").gameObject.layer = 29;
			kObject.GetComponent<AfRaidControl>().SetRecruitmentBtnDelegates(OnRecruitmentRaidListBtn);
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("AfRaidListControl_0").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e09, a_bShow);
	}

	private void OnRecruitmentRaidListBtn(int a_iIndex)
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		// The index argument is not used; the join info always loads raid 1.
		ShowRaidGuide_9(false);

		m_kDialogRaidList.HideAni();		
	}

	private void OnFinishedJoinRaidListHideAni()
	{
		m_kDialogRaidList.SetActive(false);

		ShowJoinRaidInfo();
	}
	
	private void ShowJoinRaidInfo()
	{		
		// Join-side counterpart of ShowRaidInfo. It reads raid 1 directly instead of m_iRaidIndex,
		// puts the dialog in tutorial mode, fills no host reward fields, and fixes the user limits
		// and remaining time. Failed lookups return before ShowAni, as in ShowRaidInfo.
		m_kMonsterCamera.SetActive(true);

		// 창 보여주기	
		m_kDialogRaidInfo.SetActive(true);

		// Delegate
		m_kDialogRaidInfo.ShowAniDelegates(OnFinishedJoinRaidInfoShowAni);
		m_kDialogRaidInfo.HideAniDelegates(OnFinishedJoinRaidInfoHideAni);
		m_kDialogRaidInfo.SetTutorial(true);

		AfTutorialRaidData kTutorialRaidData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetTutorialRaidData(1);
		AfRaidRewardData kRewardData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidRewardData(1);
		if(kTutorialRaidData == null || kRewardData == null)
		{
			return;
		}

		// Reward
		AfRewardData kBaseReward = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iBase);
		AfRewardData kSuccessReward = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iSuccess);
		AfRewardData kMasterReward = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kRewardData.iMaster);
		if(kBaseReward == null || kSuccessReward == null || kMasterReward == null)
		{
			return;
		}

		// Info
		AfDialogRaidInfoData kInfo = new AfDialogRaidInfoData();
		kInfo.iMonster_Element = kTutorialRaidData.iMonster_Element;
		kInfo.kMonster_Name = kTutorialRaidData.kMonsterName;
		kInfo.iMonster_Lv	= kTutorialRaidData.iMonster_Lv;
		kInfo.iMonster_Hp	= kTutorialRaidData.iMonster_HP;
		kInfo.iRaidDifficulty = kTutorialRaidData.iDifficulty;
		kInfo.iRaidLvLimits = kTutorialRaidData.iLvLimits;

		StartCoroutine(ShowMonsterMannequin(kTutorialRaidData, eRaidMonsterAniType.eIdle));

		kInfo.m_eRaidType = eRaidType.eRecruitment;
		
		// 보상
		AfRaidRewardControlInfo kBaseRewardInfo = GetRaidRewardInfo(eRaidRewardType.eBase, kBaseReward);
		if(kBaseRewardInfo != null)
		{
			kBaseRewardInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(194);
			kInfo.m_kRewardList.Add(kBaseRewardInfo);
		}
		
		AfRaidRewardControlInfo kSuccessRewardInfo = GetRaidRewardInfo(eRaidRewardType.eSuccess, kSuccessReward);
		if(kSuccessRewardInfo != null)
		{
			kSuccessRewardInfo.kRewardTypeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(193);
			kInfo.m_kRewardList.Add(kSuccessRewardInfo);
		}

		// 인원
		kInfo.m_iMinUser = 1;
		kInfo.m_iMaxUser = 1;

		// 남은 시간
		kInfo.m_iRemainTime = 3600;

		m_kDialogRaidInfo.SetInfo(kInfo);
		m_kDialogRaidInfo.ShowAni();
		// Called after SetInfo and ShowAni, so it stops every coroutine running on the dialog
		// component at that point.
		m_kDialogRaidInfo.StopAllCoroutines();
		m_kDialogRaidInfo.SetActiveRaidPanel(false);
	}
		
	private void OnFinishedJoinRaidInfoShowAni()
	{
		ShowRaidGuide_10(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_10(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Showing sets the source button's sprite to full white before it is cloned, so the copy
		// starts white. Hiding reactivates the source and tints it 0.4 grey.
		GameObject kPrefab = m_kDialogRaidInfo.transform.FindChild("AniGroup2/RaidPanel (Clipped View)/Base/ABtnLabel_Blue").gameObject;
		// 튜토리얼용 버튼처리
		if(a_bShow)
		{
			kPrefab.GetComponentInChildren<UISlicedSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else
		{
			kPrefab.SetActive(true);
			kPrefab.GetComponentInChildren<UISlicedSprite>().color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
		}

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "BaseBtn";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, -335.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			kObject.gameObject.layer = 29;
			// The copy's collider is resized to 640 by 1136 in its local space, so taps across
			// that whole area, not only on the button, reach OnJoinRaidInfoBaseBtn.
			kObject.GetComponent<BoxCollider>().size = new Vector3(640.0f, 1136.0f, 1.0f);
			kObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.GetComponent<UIButtonMessage>().functionName = "OnJoinRaidInfoBaseBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("BaseBtn").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e10, a_bShow);
	}

	private void OnJoinRaidInfoBaseBtn()
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;
		
		ShowRaidGuide_10(false);

		// Black UI goes up again for the Raid_4 conversation, and the next guide waits for it to
		// end.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		Dialoguer.StartDialogue(DialoguerDialogues.Raid_4,  new DialoguerCallback(OnFinishedRaidTalk_4));	
	}
	
	private void OnFinishedRaidTalk_4()
	{
		// Edits the object returned by GetRaidInfoData in place and does not pass it back through
		// SetInfo; the SetBaseBtn and SetBaseBtnLabel calls come after the change to eMyPlay.
		AfDialogRaidInfoData kInfo = m_kDialogRaidInfo.GetRaidInfoData();
		kInfo.m_iRemainTime = 3600;		
		kInfo.m_eRaidType = eRaidType.eMyPlay;

		// Shows the jewel button that guide 12 later copies.
		m_kDialogRaidInfo.ShowUserJewelBtn(true);
		m_kDialogRaidInfo.SetBaseBtn();		
		m_kDialogRaidInfo.SetBaseBtnLabel();
		
		ShowRaidGuide_11(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_11(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Same tint and enlarged-collider handling as guide 10, using the red button, with the
		// copy sending OnJoinRaidInfoPlayBtn.
		GameObject kPrefab = m_kDialogRaidInfo.transform.FindChild("AniGroup2/RaidPanel (Clipped View)/Base/ABtnLabel_Red").gameObject;
		// 튜토리얼용 버튼처리
		if(a_bShow)
		{
			kPrefab.GetComponentInChildren<UISlicedSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else
		{
			kPrefab.SetActive(true);
			kPrefab.GetComponentInChildren<UISlicedSprite>().color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
		}

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "PlayBtn";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, -335.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			kObject.gameObject.layer = 29;
			kObject.GetComponent<BoxCollider>().size = new Vector3(640.0f, 1136.0f, 1.0f);
			kObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.GetComponent<UIButtonMessage>().functionName = "OnJoinRaidInfoPlayBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("PlayBtn").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e11, a_bShow);
	}	

	private void OnJoinRaidInfoPlayBtn()
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		ShowRaidGuide_11(false);

		// No dialog is hidden. Guide 12 follows at once and clears m_bClick, so the next accepted
		// tap is on the jewel copy.
		ShowRaidGuide_12(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_12(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// Copies the jewel button shown by ShowUserJewelBtn(true), placing it at (205, 355) with
		// the enlarged collider and sending OnUserJewelBtn.
		GameObject kPrefab = m_kDialogRaidInfo.transform.FindChild("AniGroup2/ABtnLabel_UserJewel").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "ABtnLabel_UserJewel";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 205.0f, 355.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			kObject.gameObject.layer = 29;
			kObject.GetComponent<BoxCollider>().size = new Vector3(640.0f, 1136.0f, 1.0f);
			kObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.GetComponent<UIButtonMessage>().functionName = "OnUserJewelBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("ABtnLabel_UserJewel").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e12, a_bShow);
	}

	private void OnUserJewelBtn()
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;

		ShowRaidGuide_12(false);

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		
		// 메시지
		// 듀얼 몬스터 필요 갯수
		string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10121);
		kMessage = kMessage.Replace("1%","1");		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMessage, OnUseJewelOkBtn, false);

		ShowRaidGuide_13(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_13(bool a_bShow)
	{
		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e13, a_bShow);
	}

	private void OnUseJewelOkBtn()
	{
		ShowRaidGuide_13(false);

		// Two message boxes run back to back: this one shows text 10122 with guide 14, and its OK
		// starts the Raid_5 conversation.
		string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10122);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMessage, OnMsgOkBtn, false);
		
		ShowRaidGuide_14(true);	
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_14(bool a_bShow)
	{
		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e14, a_bShow);
	}

	private void OnMsgOkBtn()
	{
		ShowRaidGuide_14(false);

		Dialoguer.StartDialogue(DialoguerDialogues.Raid_5,  new DialoguerCallback(OnFinishedRaidTalk_5));
	}

	private void OnFinishedRaidTalk_5()
	{
		// Same in-place edit as after Raid_4, now to eSuccessReward, and the jewel button is
		// hidden again.
		AfDialogRaidInfoData kInfo = m_kDialogRaidInfo.GetRaidInfoData();
		kInfo.m_iRemainTime = 3600;		
		kInfo.m_eRaidType = eRaidType.eSuccessReward;

		m_kDialogRaidInfo.ShowUserJewelBtn(false);
		m_kDialogRaidInfo.SetBaseBtn();		
		m_kDialogRaidInfo.SetBaseBtnLabel();
		
		// 보상받기		
		ShowRaidGuide_15(true);
	}

	// {f28}가이드 처리
	private void ShowRaidGuide_15(bool a_bShow)
	{
		AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLogic == null)
		{
			return;
		}
		if(kLogic.m_kDialogBlack == null)
		{
			return;
		}

		// The yellow button is copied without the tint handling of guides 10 and 11 but with the
		// same enlarged collider, and it sends OnJoinRaidInfoRewardBtn.
		GameObject kPrefab = m_kDialogRaidInfo.transform.FindChild("AniGroup2/RaidPanel (Clipped View)/Base/ABtnLabel_Yellow").gameObject;

		kPrefab.SetActive(!a_bShow);

		if(a_bShow == true)
		{
			m_bClick = false;

			GameObject kObject = Instantiate(kPrefab) as GameObject;
			NGUITools.SetLayer(kObject, 29);
			kObject.SetActive(true);
			kObject.name = "RewardBtn";
			kObject.transform.parent = kLogic.m_kDialogBlack.transform;
			kObject.transform.localPosition = new Vector3( 0.0f, -335.0f, -10.0f);
			kObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			kObject.gameObject.layer = 29;
			kObject.GetComponent<BoxCollider>().size = new Vector3(640.0f, 1136.0f, 1.0f);
			kObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObject.GetComponent<UIButtonMessage>().functionName = "OnJoinRaidInfoRewardBtn";
		}
		else
		{
			GameObject kGuideObject = kLogic.m_kDialogBlack.transform.FindChild("RewardBtn").gameObject;
			if(kGuideObject != null)
			{
				Destroy(kGuideObject);
			}
		}

		m_kDialogTutorialGuide.RaidGuid(AfDialogTutorialGuide.eRaidStep.e15, a_bShow);
	}

	private void OnJoinRaidInfoRewardBtn()
	{
		if(m_bClick == true)
		{
			return;
		}
		m_bClick = true;
		
		// m_bClick stays set after this, so no guide copy can be tapped again while the reward
		// request is out.
		ShowRaidGuide_15(false);

		// 보상 보내기
		SendTutorialRaidReward();
	}

	private void SendTutorialRaidReward()
	{		
		long iUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// The request runs as a coroutine on this component with the player's UID, and
		// RetTutorialRaidReward receives the raw JSON reply string.
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendRaidTutorialReward(iUID, RetTutorialRaidReward));
	}

	private void RetTutorialRaidReward(string JBoyData)
	{
		// The loading indicator is hidden before parsing, on both branches.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree kTreeParse = JsonTree.ReadTree(JBoyData);
		JsonObject kParams = kTreeParse.AsObject;
		
		// The reply must contain a numeric "ret": RES_OK selects the success branch and any other
		// value the failure branch.
		int iRet = (int)kParams["ret"].AsNumber;
		
		// ANS_RAIDTUTORIAL_REWARD
		if(iRet == (int)Protocall.RES_MSG.RES_OK)			
		{						
			int iMailCount = (int)kParams["mail_count"].AsNumber;

			// One local mail stub is added per reported mail, with ids counting down from -100. A
			// mail_count of 3 gives -100, -101 and -102, all marked new; a count of 0 adds none.
			long iMsgID = -100;
			for(int i = 0; i < iMailCount; i++)
			{
				AfMailData kMail = new AfMailData();
				kMail.m_lID = iMsgID;
				kMail.m_bNew = true;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData(kMail);

				iMsgID--;
			}
						
			// The tutorial is marked finished only on success; the failure branch leaves both
			// flags unchanged.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isStartRaidTutorial = false;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneRaidTutorial = true;
		
			// 메일이랑 돌원보 업데이트		
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			
			// 창 지우기
			m_kDialogRaidInfo.HideAni();
		}
		// ANS_RAIDTUTORIAL_REWARD
		else
		{				
			int iReason = (int)kParams["reason"].AsNumber;			
			
			// Shows text 10203, then still updates the lobby UI and hides the dialog, so both
			// branches continue into OnFinishedJoinRaidInfoHideAni.
			string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10203);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMessage);
			// 메일이랑 돌원보 업데이트		
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			
			// 창 닫기
			m_kDialogRaidInfo.HideAni();
		}
	}

	private void OnFinishedJoinRaidInfoHideAni()
	{
		// Restores the raid panel as OnFinishedRaidInfoHideAni does, then opens the raid menu a
		// third time with the _2 callbacks set before ShowAni.
		m_kDialogRaidInfo.SetActiveRaidPanel(true);
		m_kDialogRaidInfo.SetActive(false);

		m_kDialogRaidMenu.SetActive(true);	
		m_kDialogRaidMenu.ShowAniDelegates(OnFinishedRaidMenuShowAni_2);
		m_kDialogRaidMenu.HideAniDelegates(OnFinishedRaidMenuHideAni_2);		
		m_kDialogRaidMenu.MenuBtnDelegates(null, null);		
		m_kDialogRaidMenu.ShowAni();
	}

	private void OnFinishedRaidMenuShowAni_2()
	{
		// The Raid_6 conversation runs over the shown menu; its end hides the menu and the black
		// UI.
		Dialoguer.StartDialogue(DialoguerDialogues.Raid_6,  new DialoguerCallback(OnFinishedRaidTalk_6));
	}

	private void OnFinishedRaidTalk_6()
	{
		m_kDialogRaidMenu.HideAni();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}

	private void OnFinishedRaidMenuHideAni_2()
	{
		m_kDialogRaidMenu.SetActive(false);
		
		// 튜토리얼 레이드 버튼 비활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtnTutorial(false);
		
		m_kMainLogic.ShowUI();
		StartCoroutine(m_kMainLogic.SendDungeonInfo(true));
	}
}
