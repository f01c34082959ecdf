/*
 * Runs the messenger scene: the friend list, friend requests, friend search and notes sections,
 * plus views of a friend's pet and equipment. Start gives the shared protocol object to each
 * section controller and shows the menu. It then fetches friend, request and inbox data one after
 * another to fill the menu's counters. Moving between screens follows one pattern: a handler
 * records the target in m_iSceneType or a flag and starts a hide animation, and that animation's
 * finished callback opens the next dialog. The friend equipment and skill views are built from
 * m_kUserPlayerInfo, which RetFriendPlayerInfo fills from a server reply. Scene changes go through
 * the same hide path before the level loads.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using Jboy;
using System.Collections.Generic;

/// <summary>
/// Attach this to an object in the messenger scene. Start, ShowMessengerMenu and several handlers
/// use the cameras, m_kProtocol, m_kDialogMenu and m_kDialogSNSMsg without a null check, so these
/// inspector fields must be assigned.
/// </summary>
public class AfMessengerLogic : MonoBehaviour 
{
	/// <summary>
	/// The single protocol instance. Start passes it to every section controller, so all of them
	/// send requests through the same object.
	/// </summary>
	public AfMessengerProtocol m_kProtocol = null;

	public AfFriendList m_kFriendList = null;
	public AfFriendrequest m_kFriendrequest = null;
	public AfFindFriend m_kFindFriend = null;
	public AfNote m_kNoteList = null;

	public bool m_bChangeFriendList = false;

	/// <summary>
	/// Holds the eMessngerType value of the section last picked from the menu, or -1 while the menu
	/// itself is showing. OnFinishedMenuHideAni, OnFinishedPetInfoHideAni and
	/// OnFinishedFriendEquipHideAni read it to decide which screen to open after an animation ends.
	/// </summary>
	public int m_iSceneType = -1;
	/// <summary>
	/// The menu button index is stored straight into m_iSceneType, so the menu's buttons must
	/// report 0 to 3 in this order for the switch statements below to pick the right section.
	/// </summary>
	public enum eMessngerType
	{
		eMT_Menu = -1,
		eMT_FriendList,
		eMT_FriendRequest,
		eMT_FindFriend,
		eMT_Note,
	};

	public AfDialogMessengerMenu m_kDialogMenu = null;
	public AfDialogSNSMsg m_kDialogSNSMsg = null;	
	public AfDialogFriendList m_kDialogFriendList = null;
	public AfDialogFriendRequestList m_kDialogFriendRequestList = null;
	public AfDialogFindFriend m_kDialogFindFriend = null;
	public AfDialogPetInfo m_kDialogPetInfo = null;
	public AfDialogNoteList m_kDialogNoteList = null;
	public AfDialogReadNote m_kDialogReadNote = null;
	public AfDialogWriteNote m_kDialogWriteNote = null;
	public AfDialogSkillInfo m_kDialogSkillInfo = null;
	public AfDialogCharacterZoom m_kDialogCharacterZoom = null;
	public AfDialogFriendEquip m_kDialogFriendEquip = null;

	/// <summary>
	/// The pet camera is on only while the pet info dialog is open. The friend camera is turned on
	/// by Update once the friend mannequin has loaded.
	/// </summary>
	public GameObject m_kPetCamera = null;
	public GameObject m_kPetZoomCamera = null;
	public GameObject m_kFriendCamera = null;
	public GameObject m_kFriendZoomCamera = null;

	/// <summary>
	/// ShowPetInfo stores the pet, the friend's name and the friend's uid here. When the equipment
	/// view's pet-info button is used, the same pet is reopened from these fields without asking
	/// the section controller again.
	/// </summary>
	string m_kFriendName = string.Empty;
	AfPetData m_kPetData = null;
	long m_lPlayerUid = 0;
	/// <summary>
	/// Set when the player-info button should lead to the equipment view. OnFinishedPetInfoHideAni
	/// reads it and clears it, so one hide animation opens the equipment view instead of going back
	/// to the section.
	/// </summary>
	bool m_bFriendPlayerInfoBtn = false;

	/// <summary>
	/// These record which button closed the friend equipment dialog. OnFinishedFriendEquipHideAni
	/// checks them in the order back, pet info, skill info, and clears only the one it acts on.
	/// </summary>
	bool m_bFriendEquipBackBtn = false;
	bool m_bFriendEquipPetInfoBtn = false;
	bool m_bFriendEquipSkillInfo = false;

	public bool m_bNewFriend = false;
	public bool m_bNewFriendRequest = false;
	public bool m_bNewInBoxMail = false;

	/// <summary>
	/// Cache of the last friend whose equipment was fetched. Its lUid is compared with
	/// m_lPlayerUid, so viewing the same friend again skips the network request.
	/// </summary>
	AfUserPlayerInfo m_kUserPlayerInfo = new AfUserPlayerInfo();
	/// <summary>
	/// Set while the friend mannequin is loading. Update polls it until the mannequin manager
	/// reports that loading has finished.
	/// </summary>
	bool m_bLoadFriendMannequin = false;

	/// <summary>
	/// When empty, finished hide animations return to the messenger menu. When set, FinishedHideAni
	/// loads this scene and then clears the field.
	/// </summary>
	string m_kChangeScenesName = string.Empty;

	void Awake()
	{}

	/// <summary>
	/// The order here matters: the lobby button stays disabled until SendMessengerInfo finishes,
	/// and every dialog and the pet cameras are hidden before the menu is shown.
	/// </summary>
	void Start () 
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

		m_kProtocol.SetLogic(this);
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		HideAllDialog();
		m_kPetCamera.SetActive(false);
		m_kPetZoomCamera.SetActive(false);
		MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager((int)eSceneType.eST_Friend);

		// Each controller is null-checked, so the scene still starts when only some sections are
		// assigned. Each controller gets a reference to this logic and to the shared protocol.
		if(m_kFriendList != null)
		{
			m_kFriendList.SetLogic(this);
			m_kFriendList.SetProtocol(m_kProtocol);
		}

		if(m_kFriendrequest != null)
		{
			m_kFriendrequest.SetLogic(this);
			m_kFriendrequest.SetProtocol(m_kProtocol);
		}
		if(m_kFindFriend != null)
		{
			m_kFindFriend.SetLogic(this);
			m_kFindFriend.SetProtocol(m_kProtocol);
		}
		if(m_kNoteList != null)
		{
			m_kNoteList.SetLogic(this);
			m_kNoteList.SetProtocol(m_kProtocol);
		}

		// The menu opens right away with whatever counts the global messenger data already holds.
		// The coroutine below then refreshes them from the server.
		ShowMessengerMenu();

		StartCoroutine(SendMessengerInfo());
	}

	/// <summary>
	/// Each yield waits for the nested protocol coroutine to finish, so the three requests run
	/// strictly in order. After each one, the matching badge is read from the global messenger data
	/// and updated.
	/// </summary>
	IEnumerator SendMessengerInfo()
	{
		// Clears every menu counter before the refresh, so no old numbers stay on screen while the
		// requests are in flight.
		m_kDialogMenu.AllHideMenuCount();

		// 친구 리스트
		yield return StartCoroutine(m_kProtocol.SendFriendData());
		int iCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewFriendCount();
		m_kDialogMenu.SetMenuCount((int)eMessngerType.eMT_FriendList, iCount);

		// 친구 요청
		yield return StartCoroutine(m_kProtocol.SendRecvFriendData());
		iCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewFriendRequestCount();
		m_kDialogMenu.SetMenuCount((int)eMessngerType.eMT_FriendRequest, iCount);

		// 편지 리스트
		yield return StartCoroutine(m_kProtocol.SendInBoxList());
		iCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewInBoxCount();
		// The inbox count goes to menu slot 2, not to eMT_Note (3). ShowMessengerMenu uses the
		// same slot, so keep the two in step if the menu layout changes.
		m_kDialogMenu.SetMenuCount(2, iCount);

		// The lobby button and the loading indicator are released only after all three requests
		// have completed.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();

		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
	}

	/// <summary>
	/// Deactivates each assigned dialog; unassigned slots are skipped. Cameras and mannequins are
	/// not touched here, so callers handle them separately.
	/// </summary>
	void HideAllDialog()
	{
		if(m_kDialogMenu != null)		m_kDialogMenu.SetActive(false);
		if(m_kDialogSNSMsg != null)		m_kDialogSNSMsg.SetActive(false);
		if(m_kDialogFriendList != null)	m_kDialogFriendList.SetActive(false);
		if(m_kDialogFriendRequestList != null)	m_kDialogFriendRequestList.SetActive(false);
		if(m_kDialogPetInfo != null)	m_kDialogPetInfo.SetActive(false);
		if(m_kDialogFindFriend != null)	m_kDialogFindFriend.SetActive(false);
		if(m_kDialogNoteList != null)	m_kDialogNoteList.SetActive(false);
		if(m_kDialogReadNote != null)	m_kDialogReadNote.SetActive(false);
		if(m_kDialogSkillInfo != null)	m_kDialogSkillInfo.SetActive(false); 
		if(m_kDialogCharacterZoom != null)	m_kDialogCharacterZoom.SetActive(false);
		if(m_kDialogFriendEquip != null)	m_kDialogFriendEquip.SetActive(false);
	}

	/// <summary>
	/// The common return point for the scene. It resets m_iSceneType to -1, copies the cached
	/// new-item counts into the menu, and rebinds the menu's callbacks, because PlayHideAni can
	/// redirect the menu's hide callback to FinishedHideAni.
	/// </summary>
	public void ShowMessengerMenu()
	{
		if(m_kDialogMenu == null)	return;

		HideAllDialog();

		m_kDialogMenu.SetActive(true);
		m_kDialogMenu.SetUp();

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

		// 메신저 메뉴 초기화
		m_iSceneType = (int)eMessngerType.eMT_Menu;

		// These counts come from the global messenger data without a network call. They reflect
		// the last fetch made by SendMessengerInfo or a section refresh.
		int iNewFriendCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewFriendCount();
		int iNewFriendRequestCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewFriendRequestCount();
		int iNewInboxCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewInBoxCount();

		m_kDialogMenu.SetMenuCount((int)eMessngerType.eMT_FriendList, iNewFriendCount);
		m_kDialogMenu.SetMenuCount((int)eMessngerType.eMT_FriendRequest, iNewFriendRequestCount);
		m_kDialogMenu.SetMenuCount(2, iNewInboxCount);

		// The callbacks are bound by method name on this GameObject, so renaming
		// OnFinishedMenuShowAni, OnFinishedMenuHideAni or OnMessengerMenuBtn needs the matching
		// string changed here.
		m_kDialogMenu.ShowAniDelegates(gameObject, "OnFinishedMenuShowAni");
		m_kDialogMenu.HideAniDelegates(gameObject, "OnFinishedMenuHideAni");
		m_kDialogMenu.MenuBtnDelegates(gameObject, "OnMessengerMenuBtn");
		m_kDialogMenu.ShowAni();

		// The SNS message panel appears with the menu. Every path that hides the menu hides it
		// too.
		m_kDialogSNSMsg.SetActive(true);
		m_kDialogSNSMsg.ShowAni();
	}

	/// <summary>
	/// Each section opener clears all dialogs first and then lets the section's controller build
	/// and show its own UI.
	/// </summary>
	public void ShowFriendList()
	{
		HideAllDialog();

		m_kFriendList.ShowUI();
	}

	public void ShowFriendRequestList()
	{
		HideAllDialog();	

		m_kFriendrequest.ShowUI();
	}

	public void ShowFindFriendUI()
	{
		HideAllDialog();
		
		m_kFindFriend.ShowUI();
	}

	public void ShowNoteList()
	{
		HideAllDialog();

		m_kNoteList.ShowUI();
	}


	/// <summary>
	/// Opens a friend's pet. The pet, name and uid are stored first, because the player-info button
	/// and the equipment view's pet-info button both rely on them later. The pet camera is turned
	/// on here, and OnFinishedPetInfoHideAni turns it off.
	/// </summary>
	public void ShowPetInfo(AfPetData a_kPetData, string a_kFriendName, long a_lPlayerUid)
	{
		if(m_kDialogPetInfo == null)	return;

		m_kPetData = a_kPetData;
		m_kFriendName = a_kFriendName;
		m_lPlayerUid = a_lPlayerUid;
		
 		m_kPetCamera.SetActive(true);
		
		HideAllDialog();

  		m_kDialogPetInfo.SetActive(true);
		m_kDialogPetInfo.SetUp();
		// In this scene the player-info button is enabled every time a pet is shown, so any
		// friend's pet can lead to that friend's equipment view.
		m_kDialogPetInfo.SetActiveFriendPlayerInfoBtn(true);
		
		SetPetInfo(a_kPetData);
		// Callbacks are bound after the content is set, so OnPetInfoBack, OnFrindPlayerInfo and
		// OnFinishedPetInfoHideAni handle this dialog.
		SetPetInfoDeletes();

		m_kDialogPetInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
		m_kDialogPetInfo.ShowPositionAni();
	}

	/// <summary>
	/// Returns without showing anything if the pet index is not in the pet table. The mannequin is
	/// placed under the scene object named "3D_PetObject", which must exist or GetComponent fails
	/// on null.
	/// </summary>
	void ShowPetMannequin(int a_iPetIndex)
	{
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kPetData == null)	return;
		
		AfMannequinManager mannequinManager = MonoSingleton<AfMannequinManager>.Instance;
		mannequinManager.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		mannequinManager.ShowPetMannequin(a_iPetIndex);
	}

	/// <summary>
	/// Copies one pet's data into the pet info dialog: title, element, name, level, cost, grade,
	/// friendship, stats, description and up to two skills. It also shows the pet's mannequin.
	/// </summary>
	void SetPetInfo(AfPetData a_kData)
	{
		if(m_kDialogPetInfo == null)	return;

		ShowPetMannequin(a_kData.m_iIndex);

		// 타이틀
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		m_kDialogPetInfo.SetTitle(kTitle);

		// 속성
		m_kDialogPetInfo.SetElement((int)a_kData.m_iAttributeTypeList[0]);

		// 이름
		int iCount = (int)a_kData.m_iPlusAttack + (int)a_kData.m_iPlusHp + (int)a_kData.m_iPlusCritcal;
		m_kDialogPetInfo.SetName(a_kData.m_kName, iCount);

		// 레벨
		m_kDialogPetInfo.SetLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);

		// Cost
		m_kDialogPetInfo.SetCost(a_kData.m_iCost);

		// 그레이드
		m_kDialogPetInfo.SetGrade((int)(a_kData.m_iGradeType));

		// 레벨 설정
		m_kDialogPetInfo.SetLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);

		// 우정
		string kFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		// The friendship level text, bar ratio and exp text all come from the friendly table,
		// using the pet's friendly id and count.
		float fFriendlyRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		string kFriendligExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		m_kDialogPetInfo.SetFriendly(kFriendlyLv, fFriendlyRatio, kFriendligExp, true);

		m_kDialogPetInfo.ShowMatser(false);

		// 최대 레벨 체크
		bool bMaxPetLevel = ((int)a_kData.m_iLv == a_kData.m_iMaxLv) ? true : false;
		m_kDialogPetInfo.ShowMaxLv(bMaxPetLevel);

		// Below maximum level, the exp bar and the next-level exp are hidden, so this friend view
		// shows no growth progress.
		if(bMaxPetLevel == false)
		{
			m_kDialogPetInfo.ShowProgressBarExp(false);
			m_kDialogPetInfo.HideNextLvUpExp();
		}

		// HP 정보
		string kHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kHpValus = string.Empty;

		// The bonus text is filled only when there are plus upgrades. For example, if the plus
		// table returns 15 for the pet's grade and plus count, the text is "+15"; with no upgrades
		// it stays empty and only the base value shows.
		if(0 < (int)a_kData.m_iPlusHp)
		{
			int iValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, 
			                                                                        a_kData.m_iGradeType, ePlusType.eHP, (int)a_kData.m_iPlusHp);
			kHpValus = iValus.ToString();
			kHpValus = "+" + kHpValus;
		}
		// Row 0 is HP and shows m_iAddCharHp, the amount the pet adds to the character. Rows 1 and
		// 2 show attack and critical.
		m_kDialogPetInfo.SetValue(0, kHp, (int)a_kData.m_iAddCharHp, kHpValus);

		// 공격력
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kHpValus = string.Empty;

		if(0 < (int)a_kData.m_iPlusAttack)
		{
			int iValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, 
			                                                                        a_kData.m_iGradeType, ePlusType.eAttack, (int)a_kData.m_iPlusAttack);
			kHpValus = iValus.ToString();
			kHpValus = "+" + kHpValus;
		}
		m_kDialogPetInfo.SetValue(1, kAttack, (int)a_kData.m_iAttack, kHpValus);

		// 크리티컬
		string kCritical = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kHpValus = string.Empty;

		if(0 < (int)a_kData.m_iPlusCritcal)
		{
			// Unlike the HP and attack bonuses, the critical bonus is kept as a float. A
			// fractional bonus such as 1.5 therefore shows as "+1.5".
			float iValus =  MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, 
			                                                                           a_kData.m_iGradeType, ePlusType.eCritical, (int)a_kData.m_iPlusCritcal);
			kHpValus = iValus.ToString();
			kHpValus = "+" + kHpValus;
		}
		m_kDialogPetInfo.SetValue(2, kCritical, (int)a_kData.m_iCritcal, kHpValus);

		// 펫 설명
		m_kDialogPetInfo.SetPetDesc(a_kData.m_kDesc);

		// Both skill slots start out marked as empty. The loop below clears the mark only for
		// skills found in the skill table; a skill index missing from the table leaves its slot
		// empty.
		m_kDialogPetInfo.ShowNotSkill(0, true);
		m_kDialogPetInfo.ShowNotSkill(1, true);

		for(int i = 0; i < a_kData.m_kSkillList.Count; i++)
		{
			int iSkillIndex = (int)a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);

			if(kInfo == null)	continue;

			m_kDialogPetInfo.ShowNotSkill(i, false);
			m_kDialogPetInfo.SetSkillInfo(i, kInfo.kName, (int)a_kData.m_kSkillList[i].iLv, (int)kInfo.iMaxLv, kInfo.kDesc);

			// At maximum skill level the progress bar is shown and filled. For example, level 5 of
			// max 5 sets the bar to 1.0.
			bool bSkillMaxLv = ((int)a_kData.m_kSkillList[i].iLv == (int)kInfo.iMaxLv) ? true : false;
			m_kDialogPetInfo.ShowSkillMaxLv(i, bSkillMaxLv);

			m_kDialogPetInfo.ShowSkillProgressBar(i, bSkillMaxLv);

			if(bSkillMaxLv)
			{
				m_kDialogPetInfo.SetSkillProgressBar(i, 1.0f);
			}
		}
	}

	/// <summary>
	/// Back and OK both go to OnPetInfoBack. Equip, like and unlike get null, so those buttons have
	/// no handler while a friend's pet is shown.
	/// </summary>
	void SetPetInfoDeletes()
	{
		if(m_kDialogPetInfo == null)	return;

		m_kDialogPetInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		m_kDialogPetInfo.BackBtnDeletes(OnPetInfoBack);
		m_kDialogPetInfo.OkBtnDeletes(OnPetInfoBack);
		m_kDialogPetInfo.PlayerInfoBtnDeletes(OnFrindPlayerInfo);
		m_kDialogPetInfo.EquipBtnDeletes(null);
		m_kDialogPetInfo.LikeBtnDeletes(null);
		m_kDialogPetInfo.UnLikeBtnDeletes(null);
	}

	void HidePetMannequin()
	{		
		AfMannequinManager mannequinManager = MonoSingleton<AfMannequinManager>.Instance;
		mannequinManager.HidePetMannequin();
	}

	/// <summary>
	/// "Home" skips the dialog animations: a black loading screen is shown and the scene loads
	/// after a 0.5 s delay. Any other name is stored, and the current dialog's hide animation runs;
	/// FinishedHideAni then loads the scene.
	/// </summary>
	public void ChangeScene(string a_kChangeScenesName) 
	{
		m_kChangeScenesName = a_kChangeScenesName;

		if(m_kChangeScenesName == "Home")
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			StartCoroutine(WaitAndLoad(m_kChangeScenesName));
		}
		else
		{
			PlayHideAni();
		}
	}

	/// <summary>
	/// A fixed half-second wait before the load, giving the black loading screen time to appear.
	/// </summary>
	public IEnumerator WaitAndLoad(string a_kScenes)
	{
		yield return new WaitForSeconds(0.5f);

		LoadLevelAsync(a_kScenes);
	}

	/// <summary>
	/// Hides only the first active dialog found, checked in a fixed order from the menu to the
	/// skill info. With an empty m_kChangeScenesName no loading indicator is shown, and the
	/// finished callback goes back to the menu.
	/// </summary>
	public void PlayHideAni()
	{
		if(!string.IsNullOrEmpty(m_kChangeScenesName))
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		}

		if(m_kDialogMenu != null && m_kDialogMenu.gameObject.activeSelf)
		{
			// The menu's hide callback is redirected from OnFinishedMenuHideAni to
			// FinishedHideAni. This stops the hide from opening the section stored in
			// m_iSceneType.
			m_kDialogMenu.HideAniDelegates(gameObject, "FinishedHideAni");
			m_kDialogMenu.HideAni();
			m_kDialogSNSMsg.HideAni();
		}
		else if(m_kDialogFriendList != null && m_kDialogFriendList.gameObject.activeSelf)
		{
			m_kDialogFriendList.HideAniDelegates(gameObject, "FinishedHideAni");
			m_kDialogFriendList.HideAni();
		}
		else if(m_kDialogFriendRequestList != null && m_kDialogFriendRequestList.gameObject.activeSelf)
		{
			m_kDialogFriendRequestList.HideAniDelegates(gameObject, "FinishedHideAni");
			m_kDialogFriendRequestList.HideAni();
		}
		else if(m_kDialogFindFriend != null && m_kDialogFindFriend.gameObject.activeSelf)
		{
			m_kDialogFindFriend.HideAniDelegates(gameObject, "FinishedHideAni");
			m_kDialogFindFriend.HideAni();
			
			// Clears the search state, so the next visit to friend search starts fresh.
			if(m_kFindFriend != null)		
				m_kFindFriend.ResetFindFriend();
		}
		else if(m_kDialogPetInfo != null && m_kDialogPetInfo.gameObject.activeSelf)
		{
			// The mannequin is hidden before the animation starts. The finished callback is
			// replaced, so OnFinishedPetInfoHideAni does not run for this hide.
			HidePetMannequin();

			m_kDialogPetInfo.FinishedHideAniDeletes(FinishedHideAni);
			m_kDialogPetInfo.HidePositionAni();
		}
		else if(m_kDialogNoteList != null && m_kDialogNoteList.gameObject.activeSelf)
		{
			m_kDialogNoteList.SetHideAniDelegate(FinishedHideAni);
			m_kDialogNoteList.HideAni();
		}
		else if(m_kDialogFriendEquip != null && m_kDialogFriendEquip.gameObject.activeSelf)
		{
			m_kDialogFriendEquip.HideAniDelegates(gameObject, "FinishedHideAni");
			m_kDialogFriendEquip.HideAni();
		}
		else if(m_kDialogSkillInfo != null && m_kDialogSkillInfo.gameObject.activeSelf)
		{
			m_kDialogSkillInfo.HideAniDelegates(FinishedHideAni); 
			m_kDialogSkillInfo.HideAni();
		}
	}

	/// <summary>
	/// With no target scene this goes back to the menu. Otherwise it loads the scene and clears the
	/// name, so later hide animations return to the menu.
	/// </summary>
	void FinishedHideAni()
	{
		if(m_kChangeScenesName == string.Empty)
		{
			ShowMessengerMenu();
		}
		else
		{
			LoadLevelAsync(m_kChangeScenesName);
			m_kChangeScenesName = string.Empty;
		}
	}

	void LoadLevelAsync(string scene)
	{
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(scene);
	}

	/// <summary>
	/// Once the menu is fully shown, the Android back button is bound to the global home-scene
	/// change.
	/// </summary>
	void OnFinishedMenuShowAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene;
	}

	/// <summary>
	/// Called when the menu's hide animation ends. It opens the section chosen in
	/// OnMessengerMenuBtn. For -1 or any value not listed, nothing opens.
	/// </summary>
	void OnFinishedMenuHideAni()
	{
		switch(m_iSceneType)
		{
			case (int)eMessngerType.eMT_FriendList:	ShowFriendList();		break;
			case (int)eMessngerType.eMT_FriendRequest: ShowFriendRequestList();	break;
			case (int)eMessngerType.eMT_FindFriend:	ShowFindFriendUI();	break;
			case (int)eMessngerType.eMT_Note: ShowNoteList();					break;			
		}
	}

	/// <summary>
	/// For the friend list, friend requests and notes, a global update flag decides whether the
	/// list is fetched again before the menu hides. Friend search and any other index just hide the
	/// menu. Hiding the menu leads to OnFinishedMenuHideAni, which opens the section.
	/// </summary>
	void OnMessengerMenuBtn(int a_iIndex)
	{
		if(m_kDialogMenu == null)	return;

		m_iSceneType = a_iIndex;

		// 친구리스트
		if(m_iSceneType == (int)eMessngerType.eMT_FriendList)
		{
			bool bUpdataFriendList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bUpdateFriendList;

			if(bUpdataFriendList)
			{
				StartCoroutine(SendFriendList());
				// The flag is cleared right after the coroutine starts, so later visits reuse the
				// data until other code sets the flag again.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bUpdateFriendList = false;
			}
			else
			{
				m_kDialogMenu.HideAni();
				m_kDialogSNSMsg.HideAni();
			}
		}
		// 친구요청
		else if(m_iSceneType == (int)eMessngerType.eMT_FriendRequest)
		{
			bool bRequestList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bUpdateRequestList;

			if(bRequestList)
			{
				StartCoroutine(SendFriendRequestList());
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bUpdateRequestList = false;
			}
			else
			{
				m_kDialogMenu.HideAni();
				m_kDialogSNSMsg.HideAni();
			}
		}
		// 친구 찾기
		else if(m_iSceneType == (int)eMessngerType.eMT_FindFriend)
		{
			m_kDialogMenu.HideAni();
			m_kDialogSNSMsg.HideAni();
		}
		// 편지
		else if(m_iSceneType == (int)eMessngerType.eMT_Note)
		{
			bool bInBox = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bUpdateInBoxList;

			if(bInBox)
			{
				StartCoroutine(SendNoteList());
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bUpdateInBoxList = false;
			}
			else
			{
				m_kDialogMenu.HideAni();
				m_kDialogSNSMsg.HideAni();
			}
		}
		else
		{
			m_kDialogMenu.HideAni();
			m_kDialogSNSMsg.HideAni();
		}
	}

	/// <summary>
	/// Waits for the friend data request to finish before hiding the menu, so the friend list opens
	/// after the new data has arrived. The next two coroutines do the same for friend requests and
	/// the inbox.
	/// </summary>
	IEnumerator SendFriendList()
	{
		yield return StartCoroutine(m_kProtocol.SendFriendData());
		m_kDialogMenu.HideAni();
		m_kDialogSNSMsg.HideAni();
	}

	IEnumerator SendFriendRequestList()
	{
		yield return StartCoroutine(m_kProtocol.SendRecvFriendData());
		m_kDialogMenu.HideAni();
		m_kDialogSNSMsg.HideAni();
	}

	IEnumerator SendNoteList()
	{
		yield return StartCoroutine(m_kProtocol.SendInBoxList());
		m_kDialogMenu.HideAni();
		m_kDialogSNSMsg.HideAni();
	}

	/// <summary>
	/// Leaves m_bFriendPlayerInfoBtn unset, so OnFinishedPetInfoHideAni returns to the current
	/// section instead of opening the equipment view.
	/// </summary>
	void OnPetInfoBack()
	{
		if(m_kDialogPetInfo == null)	return;

		HidePetMannequin();

		m_kDialogPetInfo.HidePositionAni();
	}

	/// <summary>
	/// For a different friend than the cached one, all six equipment slots are cleared so nothing
	/// from the previous friend remains, and the request is sent; RetFriendPlayerInfo continues the
	/// flow. For the same uid, the cached data is reused and the pet info dialog is hidden straight
	/// away.
	/// </summary>
	void OnFrindPlayerInfo()
	{
		if(m_kUserPlayerInfo.lUid != m_lPlayerUid)
		{
			m_kUserPlayerInfo.kPetData_1 = null;
			m_kUserPlayerInfo.kPetData_2 = null;
			m_kUserPlayerInfo.kWeaponData = null;
			m_kUserPlayerInfo.kHeadData = null;
			m_kUserPlayerInfo.kBodyData = null;
			m_kUserPlayerInfo.kPantsData = null;

			StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFriendEquipData(m_lPlayerUid, RetFriendPlayerInfo));
		}
		else
		{
			// 최신 데이터
			m_bFriendPlayerInfoBtn = true;
			m_kDialogPetInfo.HidePositionAni();
		}
	}

	/// <summary>
	/// Parses the friend's equipment reply. Only a "ret" equal to RES_OK fills m_kUserPlayerInfo.
	/// In that case the pet info dialog hides with the flag set, so OnFinishedPetInfoHideAni opens
	/// ShowFriendEquip.
	/// </summary>
	public void RetFriendPlayerInfo(string JBoyData)
	{
		JsonTree kTree = JsonTree.ReadTree(JBoyData);
		JsonObject kObject = kTree.AsObject;

		int iKey = (int)kObject["ret"].AsNumber;

		if(iKey == (int)Protocall.RES_MSG.RES_OK)
		{	
// 아이템 저장
			int iItemCount = (int)kObject["item_count"].AsNumber;

			for(int i = 0; i < iItemCount; i++)
			{
				// Entries are read by position from "item_data", up to "item_count". Items missing
				// from the local item manager are skipped.
				JsonObject kItem = kObject["item_data"].AsArray[i].AsObject;
				int iItemIndex = (int)kItem["item_id"].AsNumber;

				AfItemData kPlayerItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemIndex);

				if(kPlayerItem == null)	continue;
	
				// The server's levels and upgrades are written to the object returned by Clone,
				// not to the one the item manager returned.
				AfItemData kItemData = (AfItemData)kPlayerItem.Clone();
				kItemData.m_iLv = (int)kItem["level"].AsNumber;
				kItemData.m_iMaxLv = (int)kItem["max_level"].AsNumber;
				kItemData.m_iPlusAttack = (int)kItem["attack_plus"].AsNumber;
				kItemData.m_iPlusHp = (int)kItem["hp_plus"].AsNumber;
				kItemData.m_iPlusCritcal = (int)kItem["critical_plus"].AsNumber;

				// At most five skills are updated, and only as many as the clone's own skill list
				// holds. The server's skill array is read at the same positions.
				for(int j = 0; j < 5; j++)
				{
					if(kItemData.m_kSkillList.Count <= j)	continue;

					JsonObject kSkill = kItem["skill"].AsArray[j].AsObject;
					kItemData.m_kSkillList[j].iLv = (int)kSkill["level"].AsNumber;
					kItemData.m_kSkillList[j].iExp = (int)kSkill["exp"].AsNumber;
					kItemData.m_kSkillList[j].iRamainExp = (int)kSkill["remain_exp"].AsNumber;
				}

				// The slot is chosen by index range: below 10000 is the weapon, 10000-19999 the
				// head, 20000-29999 the body, 30000-39999 the pants, and 40000-49999 the body
				// again. For example, 23015 becomes the body. Indexes of 50000 or more are
				// ignored, and a later item in the same range replaces an earlier one.
				if(kItemData.m_iIndex < 10000)
				{
					m_kUserPlayerInfo.kWeaponData = kItemData;
				}
				else if(kItemData.m_iIndex < 20000)
				{
					m_kUserPlayerInfo.kHeadData = kItemData;
				}
				else if(kItemData.m_iIndex < 30000)
				{
					m_kUserPlayerInfo.kBodyData = kItemData;
				}
				else if(kItemData.m_iIndex < 40000)
				{
					m_kUserPlayerInfo.kPantsData = kItemData;
				}
				else if(kItemData.m_iIndex < 50000)
				{
					m_kUserPlayerInfo.kBodyData = kItemData;
				}
			}

			int iPetCount = (int)kObject["pet_count"].AsNumber;

			for(int i = 0; i < iPetCount; i++)
			{
				// Entry 0 of "pet_data" is never read. Each later valid entry overwrites
				// kPetData_2, so the last one becomes the second pet. The first pet is set below
				// from the pet being viewed.
				if(i == 0)	continue;

				JsonObject kPet = kObject["pet_data"].AsArray[i].AsObject;
				int iPetIndex = (int)kPet["pet_id"].AsNumber;
				
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetIndex);
				
				if(kPetData == null)	continue;

				AfPetData kPet_1 = (AfPetData)kPetData.Clone();
				kPet_1.m_iLv = (int)kPet["level"].AsNumber;
				kPet_1.m_iMaxLv = (int)kPet["max_level"].AsNumber;
				kPet_1.m_iPlusAttack = (int)kPet["attack_plus"].AsNumber;
				// For pets, the HP upgrade is read from "hp_boost_plus"; for items it is read from
				// "hp_plus".
				kPet_1.m_iPlusHp = (int)kPet["hp_boost_plus"].AsNumber;
				kPet_1.m_iPlusCritcal = (int)kPet["critical_plus"].AsNumber;
				kPet_1.m_iFriendlyCount = (int)kPet["friendly"].AsNumber;
				
				for(int j = 0; j < 5; j++)
				{
					if(kPet_1.m_kSkillList.Count <= j)	continue;
					
					JsonObject kSkill = kPet["skill"].AsArray[j].AsObject;
					kPet_1.m_kSkillList[j].iLv = (int)kSkill["level"].AsNumber;
					kPet_1.m_kSkillList[j].iExp = (int)kSkill["exp"].AsNumber;
					kPet_1.m_kSkillList[j].iRamainExp = (int)kSkill["remain_exp"].AsNumber;
				}

				m_kUserPlayerInfo.kPetData_2 = kPet_1;
			}

			// 아이템
			if(m_kUserPlayerInfo.kWeaponData == null)
			{
				m_kUserPlayerInfo.kWeaponData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(0);
			}

			if(m_kUserPlayerInfo.kHeadData == null)
			{
				m_kUserPlayerInfo.kHeadData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(1);
			}

			if(m_kUserPlayerInfo.kBodyData == null)
			{
				m_kUserPlayerInfo.kBodyData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(2);
			}

			if(m_kUserPlayerInfo.kPantsData == null)
			{  
				// Body가 원피스일때는 Default 하의는 Null
				if((40000 <= m_kUserPlayerInfo.kBodyData.m_iIndex && m_kUserPlayerInfo.kBodyData.m_iIndex <= 50000))
				{
					m_kUserPlayerInfo.kPantsData = null;
				}
				else
				{
					m_kUserPlayerInfo.kPantsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(3);
				}
			}

			m_kUserPlayerInfo.iMaxCost = (int)kObject["max_cost"].AsNumber;
			// The uid is stored only on success, so a failed request is sent again the next time
			// the same friend is opened.
			m_kUserPlayerInfo.lUid = m_lPlayerUid;

			m_kUserPlayerInfo.kPetData_1 = m_kPetData;

			m_bFriendPlayerInfoBtn = true;
			m_kDialogPetInfo.HidePositionAni();
		}
		else
		{
			// For any other result a message from the output string table is shown, and the pet
			// info dialog stays open.
			int iReason = (int)kObject["reason"].AsNumber;
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10229);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
		}
	}

	/// <summary>
	/// Turns off the pet camera. If the player-info flag is set, it opens the equipment view.
	/// Otherwise it returns to the stored section using that controller's animation-only show,
	/// except friend search, which is rebuilt through ShowFindFriendUI.
	/// </summary>
	void OnFinishedPetInfoHideAni()
	{
		m_kPetCamera.SetActive(false);

		if(m_bFriendPlayerInfoBtn)
		{
			m_bFriendPlayerInfoBtn = false;
			ShowFriendEquip();
		}
		else
		{
			switch(m_iSceneType)
			{
				case (int)eMessngerType.eMT_FriendList: 	m_kFriendList.ShowOnlyAniFriendList(); break;
				case (int)eMessngerType.eMT_FriendRequest:	m_kFriendrequest.ShowOnlyAniFriendRequestList(); break;
				case (int)eMessngerType.eMT_FindFriend:		ShowFindFriendUI(); break;
				case (int)eMessngerType.eMT_Note:			m_kNoteList.ShowOnlyAniNote(); break;
			}
		}
	}

	/// <summary>
	/// A loading indicator is shown here, and Update hides it once the mannequin has loaded. The
	/// friend cameras stay off until then. Callbacks are bound before the content is filled and the
	/// dialog is animated in.
	/// </summary>
	public void ShowFriendEquip()
	{
		if(m_kDialogFriendEquip == null)	return;

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();

		m_kDialogFriendEquip.SetActive(true);
		m_kDialogFriendEquip.SetUp();

		m_kDialogFriendEquip.HideAniDelegates(gameObject, "OnFinishedFriendEquipHideAni");
		m_kDialogFriendEquip.BackBtnDelegates(gameObject, "OnFriendEquipBackBtn");
		m_kDialogFriendEquip.BackPetInfoBtnDelegates(gameObject, "OnFriendEquipPetInfoBtn");
		m_kDialogFriendEquip.SkillInfoDelegates(OnFriendEquipSkillInfo);

		SetEquipInfo();
		SetEquipCharInfo();

		ShowFriendMannequin();

		m_kFriendCamera.SetActive(false);
		m_kFriendZoomCamera.SetActive(false);

		m_kDialogFriendEquip.ShowAni();
	}

	/// <summary>
	/// Builds the icon page from m_kUserPlayerInfo. Default base items leave their slot's fields
	/// unset. For each slot the upgrade counts are summed into text; for example, 1 attack + 0
	/// critical + 2 HP gives "+3", and a total of zero leaves the text unset.
	/// </summary>
	void SetEquipInfo()
	{
		if(m_kDialogFriendEquip == null)	return;

		AfEquipPageInfo kInfo = new AfEquipPageInfo();

		// 펫 1
		AfPetData kPetData_1 = m_kUserPlayerInfo.kPetData_1;
		if(kPetData_1 != null)
		{
			kInfo.kPetIconName_1 = kPetData_1.m_kIconName;
			kInfo.kPetIconBgName_1 = kPetData_1.m_kIconBgName;

			kInfo.iPetGrade_1 = kPetData_1.m_iGradeType;
			// Only pets and the weapon set an element on the page; the armour slots have no
			// element.
			kInfo.iPetElement_1 = (int)kPetData_1.m_iAttributeTypeList[0];

			int iPluseCount = (int)kPetData_1.m_iPlusAttack + (int)kPetData_1.m_iPlusHp + (int)kPetData_1.m_iPlusCritcal;
			if(0 < iPluseCount)		kInfo.kPetPlusCount_1 = "+" + iPluseCount.ToString();
			kInfo.kPetLv_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kPetData_1.m_iLv, kPetData_1.m_iMaxLv);
		}

		// 펫2
		AfPetData kPetData_2 = m_kUserPlayerInfo.kPetData_2;
		if(kPetData_2 != null)
		{
			kInfo.kPetIconName_2 = kPetData_2.m_kIconName;
			kInfo.kPetIconBgName_2 = kPetData_2.m_kIconBgName;

			kInfo.iPetGrade_2 = kPetData_2.m_iGradeType;
			kInfo.iPetElement_2 = (int)kPetData_2.m_iAttributeTypeList[0];

			int iPluseCount = (int)kPetData_2.m_iPlusAttack + (int)kPetData_2.m_iPlusHp + (int)kPetData_2.m_iPlusCritcal;
			if(0 < iPluseCount)		kInfo.kPetPlusCount_2 = "+" + iPluseCount.ToString();
			kInfo.kPetLv_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kPetData_2.m_iLv, kPetData_2.m_iMaxLv);
		}

		// 무기
		AfItemData kWeaponData = m_kUserPlayerInfo.kWeaponData;
		if(kWeaponData != null)
		{
			bool bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kWeaponData.m_iIndex);

			if(bBaseItem == false)
			{
				kInfo.kWeaponIconName = kWeaponData.m_kIconName;
				kInfo.kWeaponIconBgName = kWeaponData.m_kIconBgName;

				kInfo.iWeaponGrade = kWeaponData.m_iGradeType;
				kInfo.iWeaponElement = (int)kWeaponData.m_iAttributeTypeList[0];

				int iPluseCount = (int)kWeaponData.m_iPlusAttack + (int)kWeaponData.m_iPlusCritcal + (int)kWeaponData.m_iPlusHp;
				if(0 < iPluseCount)		kInfo.kWeaponPlusCount = "+" + iPluseCount.ToString();
				kInfo.kWeaponLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kWeaponData.m_iLv, kWeaponData.m_iMaxLv);
			}
		}

		// 혜드
		AfItemData kHeadData = m_kUserPlayerInfo.kHeadData;
		if(kHeadData != null)
		{
			bool bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kHeadData.m_iIndex);

			if(bBaseItem == false)
			{
				kInfo.kHeadIconName = kHeadData.m_kIconName;
				kInfo.kHeadIconBgName = kHeadData.m_kIconBgName;
				
				kInfo.iHeadGrade = kHeadData.m_iGradeType;
				
				int iPluseCount = (int)kHeadData.m_iPlusAttack + (int)kHeadData.m_iPlusCritcal + (int)kHeadData.m_iPlusHp;
				if(0 < iPluseCount)		kInfo.kHeadPlusCount = "+" + iPluseCount.ToString();
				kInfo.kHeadLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kHeadData.m_iLv, kHeadData.m_iMaxLv);
			}
		}

		// 바디
		AfItemData kBodyData = m_kUserPlayerInfo.kBodyData;
		if(kBodyData != null)
		{
			bool bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kBodyData.m_iIndex);
			
			if(bBaseItem == false)
			{
				kInfo.kBodyIconName = kBodyData.m_kIconName;
				kInfo.kBodyIconBgName = kBodyData.m_kIconBgName;

				kInfo.iBodyGrade = kBodyData.m_iGradeType;
				
				int iPluseCount = (int)kBodyData.m_iPlusAttack + (int)kBodyData.m_iPlusCritcal + (int)kBodyData.m_iPlusHp;
				if(0 < iPluseCount)		kInfo.kBodyPlusCount = "+" + iPluseCount.ToString();
				kInfo.kBodyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kBodyData.m_iLv, kBodyData.m_iMaxLv);
			}
		}

		// 바지
		AfItemData kPantsData = m_kUserPlayerInfo.kPantsData;
		if(kPantsData != null)
		{
			bool bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kPantsData.m_iIndex);
			
			if(bBaseItem == false)
			{
				kInfo.kPantsIconName = kPantsData.m_kIconName;
				kInfo.kPantsIconBgName = kPantsData.m_kIconBgName;

				kInfo.iPantsGrade = kPantsData.m_iGradeType;
				
				int iPluseCount = (int)kPantsData.m_iPlusAttack + (int)kPantsData.m_iPlusCritcal + (int)kPantsData.m_iPlusHp;
				if(0 < iPluseCount)		kInfo.kPantsPlusCount = "+" + iPluseCount.ToString();
				kInfo.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kPantsData.m_iLv, kPantsData.m_iMaxLv);
			}
		}
		else
		{

			// 원피스면
			if(40000 <= kBodyData.m_iIndex)
			{
				// With no pants and a body index of 40000 or more, the body's icon, background and
				// grade also fill the pants slot, so a one-piece shows in both places. This relies
				// on RetFriendPlayerInfo having given the body a default.
				kInfo.kPantsIconName = kBodyData.m_kIconName;
				kInfo.kPantsIconBgName = kBodyData.m_kIconBgName;
				kInfo.iPantsGrade = kBodyData.m_iGradeType;
			}
		}

		m_kDialogFriendEquip.SetEquipInfo(kInfo);
	}

	/// <summary>
	/// Computes the friend's stats for the equipment view. HP comes from the head, body and pants
	/// plus both pets; attack and critical come only from the weapon. The weapon, head and body
	/// must be non-null here, while the pants and pets may be null.
	/// </summary>
	void SetEquipCharInfo()
	{
		if(m_kDialogFriendEquip == null)	return;

		m_kDialogFriendEquip.ResetValus();

		// HP
		int iChracterHp = 0;
		List<AfItemData> kEquipItemList = new List<AfItemData>();

		kEquipItemList.Add(m_kUserPlayerInfo.kHeadData);
		kEquipItemList.Add(m_kUserPlayerInfo.kBodyData);
		kEquipItemList.Add(m_kUserPlayerInfo.kPantsData);
		
		for(int i = 0; i < kEquipItemList.Count; i++)
		{
			AfItemData kItem = kEquipItemList[i];

			if(kItem == null)	continue;
			
			int iItemPlusHp = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kItem.m_iEquipType, kItem.m_iGradeType, 
			                                                                                  ePlusType.eHP, (int)kItem.m_iPlusHp);
			// HP adds each item's base HP and its plus bonus. For example, head 100 + 10 and body
			// 200 + 0 make 310; a pet adding 50 then gives 360.
			iChracterHp += (int)kItem.m_iHp + iItemPlusHp;
		}
		
		List<AfPetData> kEquipPetList = new List<AfPetData>();
		kEquipPetList.Add(m_kUserPlayerInfo.kPetData_1);
		kEquipPetList.Add(m_kUserPlayerInfo.kPetData_2);
		
		for(int i = 0; i < kEquipPetList.Count; i++)
		{
			AfPetData kPetData = kEquipPetList[i];
			
			if(kPetData == null)	continue;
			
			int iPetPlus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, 
			                                                                               kPetData.m_iGradeType, ePlusType.eHP, (int)kPetData.m_iPlusHp);
			
			iChracterHp += (int)kPetData.m_iAddCharHp + iPetPlus;
		}
		string kHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		m_kDialogFriendEquip.SetValus(0, kHp, iChracterHp.ToString());
		
		// Attack
		AfItemData kWeaponData = m_kUserPlayerInfo.kWeaponData;
		
		int iWeaponPlus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kWeaponData.m_iEquipType, kWeaponData.m_iGradeType, 
		                                                                                  ePlusType.eAttack, (int)kWeaponData.m_iPlusAttack);
		
		// Attack is the weapon's base attack plus its upgrade bonus from the plus table. For
		// example, 40 + 12 gives 52.
		int iWeaponAttack = (int)kWeaponData.m_iAttack + iWeaponPlus;
		
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		m_kDialogFriendEquip.SetValus(1, kAttack, iWeaponAttack.ToString());
		
		// Critical
		float fWeaponPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kWeaponData.m_iEquipType, kWeaponData.m_iGradeType, 
		                                                                               ePlusType.eCritical, (int)kWeaponData.m_iPlusCritcal);
		
		// The critical value stays a float. For example, base 5 and bonus 1.5 display as "6.5".
		float fWeaponCritical = (int)kWeaponData.m_iCritcal + fWeaponPlus;
		
		string kCritical = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		m_kDialogFriendEquip.SetValus(2, kCritical, fWeaponCritical.ToString());

		// Cost
		int iCost = m_kUserPlayerInfo.kWeaponData.m_iCost + m_kUserPlayerInfo.kHeadData.m_iCost + 
				m_kUserPlayerInfo.kBodyData.m_iCost;	
		// The cost is the sum over the equipped slots; a null pants or pet adds nothing. For
		// example, 5 + 3 + 4 + 2 = 14, shown against the friend's iMaxCost from the reply.
		if(m_kUserPlayerInfo.kPantsData != null)	iCost += m_kUserPlayerInfo.kPantsData.m_iCost;
		if(m_kUserPlayerInfo.kPetData_1 != null)	iCost += m_kUserPlayerInfo.kPetData_1.m_iCost;
		if(m_kUserPlayerInfo.kPetData_2 != null)	iCost += m_kUserPlayerInfo.kPetData_2.m_iCost;
		
		m_kDialogFriendEquip.SetCost(iCost, m_kUserPlayerInfo.iMaxCost);
	}

	/// <summary>
	/// The mannequin loads asynchronously under the scene object "3D_Object". The flag set first
	/// lets Update notice when loading ends.
	/// </summary>
	void ShowFriendMannequin()
	{
		m_bLoadFriendMannequin = true;

		AfMannequinManager mannequinManager = MonoSingleton<AfMannequinManager>.Instance;
		mannequinManager.InitFriendMannequin(GameObject.Find("3D_Object").GetComponent<Transform>(), 
		                                     m_kUserPlayerInfo.kHeadData,
		                                     m_kUserPlayerInfo.kBodyData,
		                                     m_kUserPlayerInfo.kPantsData,
		                                     m_kUserPlayerInfo.kWeaponData);
	}

	/// <summary>
	/// Turns off both friend cameras before releasing the mannequin, so they no longer render the
	/// released model.
	/// </summary>
	void HideFriendMannequin()
	{
		m_kFriendCamera.SetActive(false);
		m_kFriendZoomCamera.SetActive(false);
		MonoSingleton<AfMannequinManager>.Instance.ReleaseFriendMannequin();
	}

	/// <summary>
	/// Runs once per load. When the manager reports that the friend mannequin has finished loading,
	/// the flag is cleared, the loading indicator is hidden and the main friend camera is turned
	/// on; the zoom camera stays off.
	/// </summary>
	void Update()
	{
		if(m_bLoadFriendMannequin && MonoSingleton<AfMannequinManager>.Instance.GetFinishFriendLoad())
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();

			m_bLoadFriendMannequin = false;

			m_kFriendCamera.SetActive(true);
			m_kFriendZoomCamera.SetActive(false);
		}
	}

	/// <summary>
	/// Each equipment-dialog button only sets its own flag and starts the hide animation. The
	/// actual switch happens in OnFinishedFriendEquipHideAni.
	/// </summary>
	void OnFriendEquipBackBtn()
	{
		m_bFriendEquipBackBtn = true;
		m_kDialogFriendEquip.HideAni();
	}

	void OnFriendEquipPetInfoBtn()
	{
		m_bFriendEquipPetInfoBtn = true;
		m_kDialogFriendEquip.HideAni();
	}

	void OnFriendEquipSkillInfo()
	{
		m_bFriendEquipSkillInfo = true;
		m_kDialogFriendEquip.HideAni();
	}

	/// <summary>
	/// The mannequin is released and the dialog deactivated before the next screen opens. Back
	/// reopens the stored section through its full show method, pet info reopens the stored pet,
	/// and skill info opens the skill summary.
	/// </summary>
	void OnFinishedFriendEquipHideAni()
	{
		HideFriendMannequin();
		m_kDialogFriendEquip.SetActive(false);

		if(m_bFriendEquipBackBtn)
		{
			m_bFriendEquipBackBtn = false;

			switch(m_iSceneType)
			{
			case (int)eMessngerType.eMT_FriendList:		ShowFriendList();	break;
			case (int)eMessngerType.eMT_FriendRequest:	ShowFriendRequestList();	break;
			case (int)eMessngerType.eMT_FindFriend:		ShowFindFriendUI();	break;
			case (int)eMessngerType.eMT_Note:			ShowNoteList();	break;
			}
		}
		else if(m_bFriendEquipPetInfoBtn)
		{
			m_bFriendEquipPetInfoBtn = false;
			// Reopens the same pet from the stored fields. Pressing player info again then reuses
			// the cache, because lUid now matches m_lPlayerUid.
			ShowPetInfo(m_kPetData, m_kFriendName, m_lPlayerUid);
		}
		else if(m_bFriendEquipSkillInfo)
		{
			m_bFriendEquipSkillInfo = false;

			ShowFriendSkillInfo();
		}
	}

	/// <summary>
	/// Sends six slot descriptions in a fixed order: pet 1, pet 2, weapon, head, body, pants. Each
	/// carries up to its first two skills. A missing or default-base item is marked bNoEquip, and
	/// skills not found in the skill table leave their bNoSkill value as created.
	/// </summary>
	void ShowFriendSkillInfo()
	{
		if(m_kDialogSkillInfo == null)	return;

		m_kDialogSkillInfo.SetActive(true);
		m_kDialogSkillInfo.SetUp();
		
		m_kDialogSkillInfo.HideAniDelegates(OnFinishedFriendSkillInfo);

		// Pet Info
		AfPetData kPet_1 = m_kUserPlayerInfo.kPetData_1;
		AfDialogSkillInfo.AfInfo tempInfo_1 = new AfDialogSkillInfo.AfInfo();
		// iEquipType tells the dialog which slot each AfInfo fills, so every block sets it even
		// when the slot is empty.
		tempInfo_1.iEquipType = (int)eEquipType.eEquipType_Pet1;

		if(kPet_1 != null)
		{
			tempInfo_1.kIconName = kPet_1.m_kIconName;
			tempInfo_1.kIconBgName = kPet_1.m_kIconBgName;
			tempInfo_1.iGrade = kPet_1.m_iGradeType;
			tempInfo_1.iElement = kPet_1.m_iAttributeTypeList[0];

			// 스킬 1
			if(0 < kPet_1.m_kSkillList.Count)
			{
				int iSkill_1 = (int)kPet_1.m_kSkillList[0].iIndex;

				AfSkillInfo kSkillInfo_1 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_1);

				if(kSkillInfo_1 != null)
				{
					tempInfo_1.bNoSkill_1 = false;
					tempInfo_1.kSkillName_1 = kSkillInfo_1.kName;
					tempInfo_1.iLv_1 = (int)kPet_1.m_kSkillList[0].iLv;
					tempInfo_1.iMaxLv_1 = (int)kSkillInfo_1.iMaxLv;
					tempInfo_1.kSkillDesc_1 = kSkillInfo_1.kDesc;		
				}
			}

			// 스킬 2
			if(1 < kPet_1.m_kSkillList.Count)
			{
				int iSkill_2 = (int)kPet_1.m_kSkillList[1].iIndex;

				AfSkillInfo kSkillInfo_2 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_2);

				if(kSkillInfo_2 != null)
				{
					tempInfo_1.bNoSkill_2 = false;
					tempInfo_1.kSkillName_2 = kSkillInfo_2.kName;
					tempInfo_1.iLv_2 = (int)kPet_1.m_kSkillList[1].iLv;
					tempInfo_1.iMaxLv_2 = (int)kSkillInfo_2.iMaxLv;
					tempInfo_1.kSkillDesc_2 = kSkillInfo_2.kDesc;
				}
			}
		}
		else
		{
			tempInfo_1.bNoEquip = true;
		}

		m_kDialogSkillInfo.SetSkillInfo(tempInfo_1);
		
		// 펫2
		AfPetData kPet_2 = m_kUserPlayerInfo.kPetData_2;
		AfDialogSkillInfo.AfInfo tempInfo_2 = new AfDialogSkillInfo.AfInfo();
		tempInfo_2.iEquipType = (int)eEquipType.eEquipType_Pet2;

		if(kPet_2 != null)
		{
			tempInfo_2.kIconName = kPet_2.m_kIconName;
			tempInfo_2.kIconBgName = kPet_2.m_kIconBgName;
			tempInfo_2.iGrade = kPet_2.m_iGradeType;
			tempInfo_2.iElement = kPet_2.m_iAttributeTypeList[0];

			// 스킬 1
			if(0 < kPet_2.m_kSkillList.Count)
			{
				int iSkill_1 = (int)kPet_2.m_kSkillList[0].iIndex;
				
				AfSkillInfo kSkillInfo_1 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_1);
				
				if(kSkillInfo_1 != null)
				{
					tempInfo_2.bNoSkill_1 = false;
					tempInfo_2.kSkillName_1 = kSkillInfo_1.kName;
					tempInfo_2.iLv_1 = (int)kPet_2.m_kSkillList[0].iLv;
					tempInfo_2.iMaxLv_1 = (int)kSkillInfo_1.iMaxLv;
					tempInfo_2.kSkillDesc_1 = kSkillInfo_1.kDesc;		
				}
			}
			
			// 스킬 2
			if(1 < kPet_2.m_kSkillList.Count)
			{
				int iSkill_2 = (int)kPet_2.m_kSkillList[1].iIndex;
				
				AfSkillInfo kSkillInfo_2 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_2);
				
				if(kSkillInfo_2 != null)
				{
					tempInfo_2.bNoSkill_2 = false;
					tempInfo_2.kSkillName_2 = kSkillInfo_2.kName;
					tempInfo_2.iLv_2 = (int)kPet_2.m_kSkillList[1].iLv;
					tempInfo_2.iMaxLv_2 = (int)kSkillInfo_2.iMaxLv;
					tempInfo_2.kSkillDesc_2 = kSkillInfo_2.kDesc;
				}
			}
		}
		else
		{
			tempInfo_2.bNoEquip = true;
		}

		m_kDialogSkillInfo.SetSkillInfo(tempInfo_2);
		
		// 무기
		AfItemData kWeaponData = m_kUserPlayerInfo.kWeaponData;
		// Default base items are treated as not equipped, so they show as empty slots instead of
		// with their skills.
		bool bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kWeaponData.m_iIndex);	
		AfDialogSkillInfo.AfInfo tempInfo_3 = new AfDialogSkillInfo.AfInfo();
		tempInfo_3.iEquipType = (int)eEquipType.eEquipType_Weapon;
		
		if(kWeaponData != null && bBaseItem == false)
		{
			tempInfo_3.kIconName = kWeaponData.m_kIconName;
			tempInfo_3.kIconBgName = kWeaponData.m_kIconBgName;
			tempInfo_3.iGrade = kWeaponData.m_iGradeType;
			tempInfo_3.iElement = kWeaponData.m_iAttributeTypeList[0];

			// 스킬 1
			if(0 < kWeaponData.m_kSkillList.Count)
			{
				int iSkill_1 = (int)kWeaponData.m_kSkillList[0].iIndex;
				
				AfSkillInfo kSkillInfo_1 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_1);
				
				if(kSkillInfo_1 != null)
				{
					tempInfo_3.bNoSkill_1 = false;
					tempInfo_3.kSkillName_1 = kSkillInfo_1.kName;
					tempInfo_3.iLv_1 = (int)kWeaponData.m_kSkillList[0].iLv;
					tempInfo_3.iMaxLv_1 = (int)kSkillInfo_1.iMaxLv;
					tempInfo_3.kSkillDesc_1 = kSkillInfo_1.kDesc;		
				}
			}
			
			// 스킬 2
			if(1 < kWeaponData.m_kSkillList.Count)
			{
				int iSkill_2 = (int)kWeaponData.m_kSkillList[1].iIndex;
				
				AfSkillInfo kSkillInfo_2 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_2);
				
				if(kSkillInfo_2 != null)
				{
					tempInfo_3.bNoSkill_2 = false;
					tempInfo_3.kSkillName_2 = kSkillInfo_2.kName;
					tempInfo_3.iLv_2 = (int)kWeaponData.m_kSkillList[1].iLv;
					tempInfo_3.iMaxLv_2 = (int)kSkillInfo_2.iMaxLv;
					tempInfo_3.kSkillDesc_2 = kSkillInfo_2.kDesc;
				}
			}
		}
		else
		{
			tempInfo_3.bNoEquip = true;
		}

		m_kDialogSkillInfo.SetSkillInfo(tempInfo_3);
		
		// 헤드
		AfItemData kHeadData = m_kUserPlayerInfo.kHeadData;
		bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kHeadData.m_iIndex);
		AfDialogSkillInfo.AfInfo tempInfo_4 = new AfDialogSkillInfo.AfInfo();
		tempInfo_4.iEquipType = (int)eEquipType.eEquipType_Head;
		
		if(kHeadData != null && bBaseItem == false)
		{
			tempInfo_4.kIconName = kHeadData.m_kIconName;
			tempInfo_4.kIconBgName = kHeadData.m_kIconBgName;
			// Head, body and pants blocks set no element; only pets and the weapon do.
			tempInfo_4.iGrade = kHeadData.m_iGradeType;

			// 스킬 1
			if(0 < kHeadData.m_kSkillList.Count)
			{
				int iSkill_1 = (int)kHeadData.m_kSkillList[0].iIndex;
				
				AfSkillInfo kSkillInfo_1 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_1);
				
				if(kSkillInfo_1 != null)
				{
					tempInfo_4.bNoSkill_1 = false;
					tempInfo_4.kSkillName_1 = kSkillInfo_1.kName;
					tempInfo_4.iLv_1 = (int)kHeadData.m_kSkillList[0].iLv;
					tempInfo_4.iMaxLv_1 = (int)kSkillInfo_1.iMaxLv;
					tempInfo_4.kSkillDesc_1 = kSkillInfo_1.kDesc;		
				}
			}
			
			// 스킬 2
			if(1 < kHeadData.m_kSkillList.Count)
			{
				int iSkill_2 = (int)kHeadData.m_kSkillList[1].iIndex;
				
				AfSkillInfo kSkillInfo_2 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_2);
				
				if(kSkillInfo_2 != null)
				{
					tempInfo_4.bNoSkill_2 = false;
					tempInfo_4.kSkillName_2 = kSkillInfo_2.kName;
					tempInfo_4.iLv_2 = (int)kHeadData.m_kSkillList[1].iLv;
					tempInfo_4.iMaxLv_2 = (int)kSkillInfo_2.iMaxLv;
					tempInfo_4.kSkillDesc_2 = kSkillInfo_2.kDesc;
				}
			}
		}
		else
		{
			tempInfo_4.bNoEquip = true;
		}

		m_kDialogSkillInfo.SetSkillInfo(tempInfo_4);
		
		// 바디
		AfItemData kBodyData = m_kUserPlayerInfo.kBodyData;
		bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kBodyData.m_iIndex);
		AfDialogSkillInfo.AfInfo tempInfo_5 = new AfDialogSkillInfo.AfInfo();
		tempInfo_5.iEquipType = (int)eEquipType.eEquipType_Body;
		
		if(kBodyData != null && bBaseItem == false)
		{
			tempInfo_5.kIconName = kBodyData.m_kIconName;
			tempInfo_5.kIconBgName = kBodyData.m_kIconBgName;
			tempInfo_5.iGrade = kBodyData.m_iGradeType;
			
			// 스킬 1
			if(0 < kBodyData.m_kSkillList.Count)
			{
				int iSkill_1 = (int)kBodyData.m_kSkillList[0].iIndex;
				
				AfSkillInfo kSkillInfo_1 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_1);
				
				if(kSkillInfo_1 != null)
				{
					tempInfo_5.bNoSkill_1 = false;
					tempInfo_5.kSkillName_1 = kSkillInfo_1.kName;
					tempInfo_5.iLv_1 = (int)kBodyData.m_kSkillList[0].iLv;
					tempInfo_5.iMaxLv_1 = (int)kSkillInfo_1.iMaxLv;
					tempInfo_5.kSkillDesc_1 = kSkillInfo_1.kDesc;		
				}
			}
			
			// 스킬 2
			if(1 < kBodyData.m_kSkillList.Count)
			{
				int iSkill_2 = (int)kBodyData.m_kSkillList[1].iIndex;
				
				AfSkillInfo kSkillInfo_2 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_2);
				
				if(kSkillInfo_2 != null)
				{
					tempInfo_5.bNoSkill_2 = false;
					tempInfo_5.kSkillName_2 = kSkillInfo_2.kName;
					tempInfo_5.iLv_2 = (int)kBodyData.m_kSkillList[1].iLv;
					tempInfo_5.iMaxLv_2 = (int)kSkillInfo_2.iMaxLv;
					tempInfo_5.kSkillDesc_2 = kSkillInfo_2.kDesc;
				}
			}
		}
		else
		{
			tempInfo_5.bNoEquip = true;
		}

		m_kDialogSkillInfo.SetSkillInfo(tempInfo_5);
		
		// 바지		
		AfDialogSkillInfo.AfInfo tempInfo_6 = new AfDialogSkillInfo.AfInfo();
		tempInfo_6.iEquipType = (int)eEquipType.eEquipType_Pant;
		
		// 원피스
		if(40000 <= kBodyData.m_iIndex && kBodyData.m_iIndex < 50000)
		{
			tempInfo_6.kIconName = kBodyData.m_kIconName;
			tempInfo_6.kIconBgName = kBodyData.m_kIconBgName;
			tempInfo_6.iGrade = kBodyData.m_iGradeType;
		}
		else
		{
			AfItemData kPantsData = m_kUserPlayerInfo.kPantsData;
			bBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kPantsData.m_iIndex);
			
			if(kPantsData != null && bBaseItem == false)
			{
				tempInfo_6.kIconName = kPantsData.m_kIconName;
				tempInfo_6.kIconBgName = kPantsData.m_kIconBgName;
				tempInfo_6.iGrade = kPantsData.m_iGradeType;
				
				// 스킬 1
				if(0 < kPantsData.m_kSkillList.Count)
				{
					int iSkill_1 = (int)kPantsData.m_kSkillList[0].iIndex;
					
					AfSkillInfo kSkillInfo_1 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_1);
					
					if(kSkillInfo_1 != null)
					{
						tempInfo_6.bNoSkill_1 = false;
						tempInfo_6.kSkillName_1 = kSkillInfo_1.kName;
						tempInfo_6.iLv_1 = (int)kPantsData.m_kSkillList[0].iLv;
						tempInfo_6.iMaxLv_1 = (int)kSkillInfo_1.iMaxLv;
						tempInfo_6.kSkillDesc_1 = kSkillInfo_1.kDesc;		
					}
				}
				
				// 스킬 2
				if(1 < kPantsData.m_kSkillList.Count)
				{
					int iSkill_2 = (int)kPantsData.m_kSkillList[1].iIndex;
					
					AfSkillInfo kSkillInfo_2 = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkill_2);
					
					if(kSkillInfo_2 != null)
					{
						tempInfo_6.bNoSkill_2 = false;
						tempInfo_6.kSkillName_2 = kSkillInfo_2.kName;
						tempInfo_6.iLv_2 = (int)kPantsData.m_kSkillList[1].iLv;
						tempInfo_6.iMaxLv_2 = (int)kSkillInfo_2.iMaxLv;
						tempInfo_6.kSkillDesc_2 = kSkillInfo_2.kDesc;
					}
				}
			}
			else
			{
				tempInfo_6.bNoEquip = true;
			}
		}

		m_kDialogSkillInfo.SetSkillInfo(tempInfo_6);

		// The skill dialog animates in only after all six slots have been filled.
		m_kDialogSkillInfo.ShowAni();
	}

	/// <summary>
	/// Closing the skill summary rebuilds the equipment view from the cached m_kUserPlayerInfo.
	/// This loads the friend mannequin again and shows the loading indicator until Update sees it
	/// finish.
	/// </summary>
	void OnFinishedFriendSkillInfo()
	{
		m_kDialogSkillInfo.SetActive(false);

		ShowFriendEquip();
	}
}
