/*
 * Runs the equipment screen. On first show, Update loads five character mannequins one page at a
 * time. It then fills the equip dialog with each page's slot icons and the current page's stats.
 * Screens change through hide-animation callbacks: a click flag is set, the dialog hides, and the
 * finished-animation handler reads the flag to open the next dialog. An equipment change is
 * written to the inventory manager, and m_kPlayerCameraList for that page is switched off. Update
 * then waits for the mannequin manager to finish that page before FinishedChangeEuqipItem closes
 * whichever dialog started the change. SetLogic must run before ShowUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfEquip : MonoBehaviour {

	/// <summary>
	/// Owner of every dialog this component drives. Each GetDialog* helper returns null while it is
	/// unset, so most handlers do nothing before SetLogic.
	/// </summary>
	private AfInventoryLogic m_kLogic = null;
	private AfInventoryProtocol m_kProtocol = null;
	/// <summary>
	/// Set once all five mannequin pages have finished loading. ShowUI reads it to choose between a
	/// quick re-show and the first-time load with the loading overlay.
	/// </summary>
	private bool m_bInitMannequin = false;
	public AfDialogCharacterZoom m_kDialogCharacterZoom = null;
	/// <summary>
	/// Four parallel lists indexed directly by equip page number. ActivePlayerCamera,
	/// ActivePlayerQuad and ActivePlayerZoomCamera do no bounds checks, so each list needs an entry
	/// for every page that can be shown.
	/// </summary>
	public List<GameObject> m_kPlayerCameraList = new List<GameObject>();
	public List<GameObject> m_kPlayerCameraQuadList = new List<GameObject>();
	public List<GameObject> m_kPlayerCameraZoomList = new List<GameObject>();
	public List<GameObject> m_kPlayerCameraZoomQuadList = new List<GameObject>();
	
	/// <summary>
	/// Sequential load state. While the flag is set, Update advances m_iLoadEquipPageMannequin from
	/// 0 to 5 as each page's mannequin reports it has finished loading.
	/// </summary>
	private bool m_bLoadInitMannequin = false;
	private int m_iLoadEquipPageMannequin = 0;
	/// <summary>
	/// Guids of the item and the pet shown in the info dialogs. The equip buttons and CheckItemCost
	/// / CheckPetEquip read them after the dialog is open.
	/// </summary>
	private long m_lShowItemInfoGuid = 0L;
	private long m_lShowPetInfoGuid = 0L;
	/// <summary>
	/// Polled by Update each frame. While true, Update waits for the current page's mannequin to
	/// finish rebuilding, then calls FinishedChangeEuqipItem.
	/// </summary>
	private bool m_bChangeEquipItem = false;
	/// <summary>
	/// Click flags read by the finished-animation handlers. OnFinishedAni, FinishedChangeEuqipItem
	/// and the info-hide handlers check them in a fixed priority order to decide which dialog opens
	/// next; each is cleared by the handler that consumes it.
	/// </summary>
	private bool m_bShowDialogEquip = false;
	private bool m_bEquipIconClick = false;
	private bool m_bEquipClick = false;
	private bool m_bEquipReleaseClick = false;
	private bool m_bPetEquipClick = false;
	private bool m_bSkillInfoClick = false;
	private bool m_bAutoSetting = false;
	
	/// <summary>
	/// Cycles of sort-type ids for each list category, filled by SetLogic and stepped through by
	/// OnItemListSortBtn. Each cycle ends with eCost2 and then wraps to its first entry.
	/// </summary>
	private List<int> m_iWeaponSortTypeList = new List<int>();
	private List<int> m_iDefenseSortTypeList = new List<int>();
	private List<int> m_iPetSortTypeList = new List<int>();
	/// <summary>
	/// Equip slot whose item list is open, or -1 before any slot icon is clicked. GetItemList,
	/// DialogAddPet, OnItemListIconBtn and the release and equip handlers all key off it.
	/// </summary>
	private int m_iItemListType = -1;
	private int m_iSortIndex = 5;
	
	/// <summary>
	/// Page whose zoom camera is on. OnCharacterZoomOkBtn uses it to switch back to that page's
	/// normal camera.
	/// </summary>
	private int iPlayerIndex = 0;
	/// <summary>
	/// True while the first half-second of a page slide runs. The left and right handlers ignore
	/// clicks until PlayLeftAni or PlayRightAni clears it.
	/// </summary>
	private bool m_bEquipPageAni = false;

	/// <summary>
	/// Set by OnItemListIconBtn. OnFinishedItemListHideAni then opens the item or pet info dialog
	/// for m_lItemListGuid instead of returning to the equip screen.
	/// </summary>
	private bool m_bItemListClick = false;
	private long m_lItemListGuid = 0L;
	
	/// <summary>
	/// Returns early if either argument is null, which leaves the sort cycles empty. Builds three
	/// cycles: weapons get 0..5 then eCost2; defence starts with eHp, then 1..4, then eCost2; pets
	/// get 0..7 then eCost2. Finally it hides the zoom dialog and every zoom camera and quad.
	/// </summary>
	public void SetLogic(AfInventoryLogic a_kLogic, AfInventoryProtocol a_kProtocol){
		if(a_kLogic == null || a_kProtocol == null){
			return;
		}
		
		m_kLogic = a_kLogic;
		m_kProtocol = a_kProtocol;
		
		for(int i = 0; i < 6; i++){
			m_iWeaponSortTypeList.Add(i);
		}
		m_iWeaponSortTypeList.Add((int)eItemSortType.eCost2);
		
		m_iDefenseSortTypeList.Add((int)eItemSortType.eHp);
		for(int i = 1; i < 5; i++){
			m_iDefenseSortTypeList.Add(i);
		}
		m_iDefenseSortTypeList.Add((int)eItemSortType.eCost2);
		
		for(int i = 0; i < 8; i++){
			m_iPetSortTypeList.Add(i);
		}
		m_iPetSortTypeList.Add((int)eItemSortType.eCost2);
		
		if(m_kDialogCharacterZoom != null)
			m_kDialogCharacterZoom.SetActive(false);
		
		AllActivePlayerZoomCamera(false);	
	}
	
	/// <summary>
	/// Gives every page quad and zoom quad the global background texture for the current background
	/// type. Going through Renderer.material gives each renderer its own material instance before
	/// mainTexture is assigned.
	/// </summary>
	private void ChangeShadowGuadBG()
	{
		Texture2D kTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.GetBgTexture(MonoSingletonPersistent<AfGlobalData>.Instance.GetBGType());
		for(int i = 0; i < m_kPlayerCameraQuadList.Count; ++i)
		{
			m_kPlayerCameraQuadList[i].gameObject.GetComponent<MeshRenderer>().material.mainTexture = kTexture;	
		}
		
		for(int i = 0; i < m_kPlayerCameraZoomQuadList.Count; ++i)
		{
			m_kPlayerCameraZoomQuadList[i].gameObject.GetComponent<MeshRenderer>().material.mainTexture = kTexture;	
		}
	}
	
	/// <summary>
	/// Each call activates the dialog and runs SetUp before returning it. Helpers that only want to
	/// hide the dialog, such as HideEquipUI, therefore set it up and activate it before
	/// deactivating it.
	/// </summary>
	private AfDialogEquip GetDialogEquip(){
		AfDialogEquip kDialog = null;
		
		if(m_kLogic == null){
			return kDialog;
		}
		
		if(m_kLogic.m_kDialogEquip == null){
			return kDialog;
		}
		
		kDialog = m_kLogic.m_kDialogEquip;
		kDialog.SetActive(true);
		kDialog.SetUp();
		
		return kDialog;
	}

	/// <summary>
	/// Same pattern as GetDialogEquip: the item list dialog is activated and SetUp runs on every
	/// fetch, including fetches made just to hide it.
	/// </summary>
	private AfDialogItemList GetDialogItemList(){
		AfDialogItemList kDialog = null;
		
		if(m_kLogic == null){
			return kDialog;
		}
		
		if(m_kLogic.m_kDialogItemList == null){
			return kDialog;
		}
		
		kDialog = m_kLogic.m_kDialogItemList;
		kDialog.SetActive(true);
		kDialog.SetUp();
		return kDialog;
	}
	
	/// <summary>
	/// Same pattern for the item info dialog: activation and SetUp happen on each fetch, and null
	/// is returned when the logic or the dialog is missing.
	/// </summary>
	private AfDialogItemInfo GetDialogItemInfo(){
		AfDialogItemInfo kDialog = null;
		
		if(m_kLogic == null){
			return kDialog;
		}
		
		if(m_kLogic.m_kDialogItemInfo == null){
			return kDialog;
		}
		
		kDialog = m_kLogic.m_kDialogItemInfo;
		kDialog.SetActive(true);
		kDialog.SetUp();
		return kDialog;
	}
	
	/// <summary>
	/// Activates the pet info dialog and runs SetUp on every fetch. Callers such as HidePetInfo and
	/// OnPetInfoBackBtn therefore also trigger SetUp.
	/// </summary>
	private AfDialogPetInfo GetDialogPetInfo(){
		AfDialogPetInfo kDialog = null;
		
		if(m_kLogic == null){
			return kDialog;
		}
		
		m_kLogic.m_kDialogPetInfo.SetActive(true);
		m_kLogic.m_kDialogPetInfo.SetUp();
		
		return kDialog = m_kLogic.m_kDialogPetInfo;
	}
	
	/// <summary>
	/// Activates the skill info dialog and runs SetUp on every fetch, then returns it.
	/// </summary>
	private AfDialogSkillInfo GetDialogSkillInfo(){
		AfDialogSkillInfo kDialog = null;
		
		if(m_kLogic == null){
			return kDialog;
		}
		
		m_kLogic.m_kDialogSkillInfo.SetActive(true);
		m_kLogic.m_kDialogSkillInfo.SetUp();
		
		return kDialog = m_kLogic.m_kDialogSkillInfo;
	}
		
	/// <summary>
	/// Two independent polls run each frame. The first drives the initial load: when page N's
	/// mannequin is done the cursor moves to N+1 and loading of that page starts, so 0 finishing
	/// starts 1, and so on. When the cursor reaches 5, the overlay is hidden, the current page's
	/// camera and quad are shown, character images come back, and the start tutorial talk runs if
	/// the tutorial is not yet done. The second poll waits out an equipment change on the current
	/// page.
	/// </summary>
	private void Update () {
		if(m_bLoadInitMannequin){
			if(MonoSingleton<AfMannequinManager>.Instance.GetFinishLoad(m_iLoadEquipPageMannequin))
			{
				++m_iLoadEquipPageMannequin;
				if(m_iLoadEquipPageMannequin >= 5)
				{
					MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
					m_bInitMannequin = true;
					m_bLoadInitMannequin = false;
					
					// The page is read again here because the player may have switched pages
					// during the load. Only that page's camera is turned on; the other pages'
					// cameras are left as they were.
					int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
					ActivePlayerCamera(iEquipPage, true);
					StartCoroutine(ActivePlayerQuad(0.0f, iEquipPage, true));
					
					AfDialogEquip kDialog = GetDialogEquip();
					if(kDialog != null){
						kDialog.AllShowCharacterImg(true);
					}
					
					if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial == false)
					{
						m_kLogic.m_kTutorialStartLogic.ShowTutorialTalk();	
					}
				}else
				{
					InitMannequin(m_iLoadEquipPageMannequin);
				}
			}
		}
		
		// Only the current page is polled. ChangeEuqipItem turned this page's camera off, and it
		// is turned back on here before the result is handled.
		if(m_bChangeEquipItem){
			int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
			if(MonoSingleton<AfMannequinManager>.Instance.GetFinishLoad(iEquipPage)){
				m_bChangeEquipItem = false;
				
				m_kPlayerCameraList[iEquipPage].SetActive(true);
	
				FinishedChangeEuqipItem();
			}
		}
	}
	
	/// <summary>
	/// Starts loading at the current cursor, which is 0 on the first show. Update then chains the
	/// remaining pages.
	/// </summary>
	public void Init(){
		InitMannequin(m_iLoadEquipPageMannequin);
	}
	
	/// <summary>
	/// Raises the load flag before asking the mannequin manager to build the page under the scene
	/// object named "3D_Object". That object is looked up by name on every call.
	/// </summary>
	private void InitMannequin(int a_iEquipPage){
		m_bLoadInitMannequin = true;
		MonoSingleton<AfMannequinManager>.Instance.InitMannequin(GameObject.Find("3D_Object").GetComponent<Transform>(), a_iEquipPage);
	}
	
	/// <summary>
	/// Does nothing if the pet table has no entry for the index. Otherwise it builds the pet
	/// mannequin under "3D_PetObject" and shows that pet.
	/// </summary>
	private void ShowPet(int a_iPetIndex){
		AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kData == null){
			return;
		}
		
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}
	
	public void HidePet(){
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}
	
	/// <summary>
	/// After the first full load this just re-enables the current page camera and shows the dialog.
	/// On the first call it sets the quad backgrounds, shows the loading overlay, shows the dialog,
	/// and starts the sequential mannequin load. Character images stay hidden until Update turns
	/// them back on once all five pages are ready.
	/// </summary>
	public void ShowUI(){
		if(m_bInitMannequin){
			int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
			ActivePlayerCamera(iEquipPage, true);
			ShowEquipUI();
		}else{
			ChangeShadowGuadBG();

			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();

			ShowEquipUI();
			Init();
			
			AfDialogEquip kDialog = GetDialogEquip();
			if(kDialog == null){
				return;
			}
				
			kDialog.AllShowCharacterImg(false);
		}
	}
		
	/// <summary>
	/// Resorts the equip pages, resets the dialog position, and sets the title and page indicator.
	/// It hides the left arrow on page 0 and the right arrow on page 4. It refills page and stat
	/// info and rebinds every handler before playing the show animation. The page quad appears
	/// through a coroutine half a second later, so StopAllCoroutines in the page buttons can cancel
	/// it.
	/// </summary>
	private void ShowEquipUI() {
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.EquipPageSort();
		kDialog.gameObject.transform.localPosition = new Vector3(0f, 0.0f, 0f);
		kDialog.SetActive(true);
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eTitle_EquipInfo);
		kDialog.SetTitle(kText);
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		kDialog.SetEquipPage(iEquipPage, (int)eEquipPageType.eEquip_Max);
		
		kDialog.ShowLeftBtn(true);
		kDialog.ShowRightBtn(true);
		
		if(iEquipPage == 0){
			kDialog.ShowLeftBtn(false);
		}
		
		if(iEquipPage == 4){
			kDialog.ShowRightBtn(false);
		}
		
		SetEquipInfo();
		SetEquipCharInfo();
		
		SetEquipDelegates();
		kDialog.ShowAni();
		
		// While this flag is set, the next OnFinishedAni call only clears it and ignores the other
		// click flags.
		m_bShowDialogEquip = true;
		
		StartCoroutine(ActivePlayerQuad(0.5f, iEquipPage, true));
	}
	
	/// <summary>
	/// Only deactivates the dialog; page data and bound handlers stay in place for the next
	/// ShowEquipUI.
	/// </summary>
	private void HideEquipUI() {
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		kDialog.SetActive(false);
	}
	
	/// <summary>
	/// Builds one AfEquipPageInfo per equip page from that page's slot guid list. Pets are shown
	/// whenever the guid resolves. Weapon, head, body and pants are skipped when IsBaseItem is
	/// true, so those cells stay empty. Plus text appears only for a positive count: 3 becomes
	/// "+3", 0 gives nothing. Level text comes from GetLvString with the level and max level.
	/// </summary>
	private void SetEquipInfo(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		for(int i = 0; i < (int)eEquipPageType.eEquip_Max; i++){
			AfEquipPageInfo kEquipInfo = new AfEquipPageInfo();
			List<long> m_lItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(i);
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lItemList[(int)eEquipType.ePet]);
			
			if(kPetData != null){
				kEquipInfo.kPetIconName_1 = kPetData.m_kIconName;
				kEquipInfo.kPetIconBgName_1 = kPetData.m_kIconBgName;
				kEquipInfo.iPetGrade_1 = kPetData.m_iGradeType;
				// Only the first attribute in the list is shown as the element.
				kEquipInfo.iPetElement_1 = kPetData.m_iAttributeTypeList[0];
				
				int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData.m_lGuid);
				if(0 < iPlusCount){
					kEquipInfo.kPetPlusCount_1 = "+" + iPlusCount.ToString();
				}
				
				kEquipInfo.kPetLv_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kPetData.m_iLv, kPetData.m_iMaxLv); 
			}
			
			AfPetData kPetData2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lItemList[(int)eEquipType.ePet_2]);
			
			if(kPetData2 != null){
				kEquipInfo.kPetIconName_2 = kPetData2.m_kIconName;
				kEquipInfo.kPetIconBgName_2 = kPetData2.m_kIconBgName;
				kEquipInfo.iPetGrade_2 = kPetData2.m_iGradeType;
				kEquipInfo.iPetElement_2 = kPetData2.m_iAttributeTypeList[0];
				
				int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData2.m_lGuid);
				if(0 < iPlusCount){
					kEquipInfo.kPetPlusCount_2 = "+" + iPlusCount.ToString();
				}
				
				kEquipInfo.kPetLv_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kPetData2.m_iLv, kPetData2.m_iMaxLv);
			}
			
			AfItemData kWeapon = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lItemList[(int)eEquipType.eWeapon]);
			if(kWeapon != null){
				bool bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kWeapon.m_iIndex);
				if(bIsBaseItem == false){
					kEquipInfo.kWeaponIconName = kWeapon.m_kIconName;
					kEquipInfo.kWeaponIconBgName = kWeapon.m_kIconBgName;
					kEquipInfo.iWeaponGrade = kWeapon.m_iGradeType;
					kEquipInfo.iWeaponElement = kWeapon.m_iAttributeTypeList[0];
					
					int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kWeapon.m_lGuid);
					if(0 < iPlusCount){
						kEquipInfo.kWeaponPlusCount = "+" + iPlusCount.ToString();
					}
					
					kEquipInfo.kWeaponLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kWeapon.m_iLv, kWeapon.m_iMaxLv); 
				}
			}
			
			AfItemData kHead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lItemList[(int)eEquipType.eHead]);
			if(kHead != null){
				bool bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kHead.m_iIndex);
				if(bIsBaseItem == false){
					kEquipInfo.kHeadIconName = kHead.m_kIconName;
					kEquipInfo.kHeadIconBgName = kHead.m_kIconBgName;
					kEquipInfo.iHeadGrade = kHead.m_iGradeType;
					
					int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kHead.m_lGuid);
					if(0 < iPlusCount){
						kEquipInfo.kHeadPlusCount = "+" + iPlusCount.ToString();
					}
					
					kEquipInfo.kHeadLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kHead.m_iLv, kHead.m_iMaxLv);
				}
			}
			
			AfItemData kBody = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lItemList[(int)eEquipType.eBody]);
			if(kBody != null){
				bool bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kBody.m_iIndex);
				if(bIsBaseItem == false){
					kEquipInfo.kBodyIconName = kBody.m_kIconName;
					kEquipInfo.kBodyIconBgName = kBody.m_kIconBgName;
					kEquipInfo.iBodyGrade = kBody.m_iGradeType;
					
					int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kBody.m_lGuid);
					if(0 < iPlusCount){
						kEquipInfo.kBodyPlusCount = "+" + iPlusCount.ToString();
					}
					
					kEquipInfo.kBodyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kBody.m_iLv, kBody.m_iMaxLv);
				}
			}
			
			AfItemData kPants = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lItemList[(int)eEquipType.ePants]);
			if(kPants != null){
				bool bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kPants.m_iIndex);
				if(bIsBaseItem == false){
					kEquipInfo.kPantsIconName = kPants.m_kIconName;
					kEquipInfo.kPantsIconBgName = kPants.m_kIconBgName;
					kEquipInfo.iPantsGrade = kPants.m_iGradeType;
					
					int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kPants.m_lGuid);
					if(0 < iPlusCount){
						kEquipInfo.kPantsPlusCount = "+" + iPlusCount.ToString();
					}
					
					kEquipInfo.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString(kPants.m_iLv, kPants.m_iMaxLv);
				}
			}else if(kBody.m_iIndex >= 40000){
				kEquipInfo.kPantsIconName = kBody.m_kIconName;
				kEquipInfo.kPantsIconBgName = kBody.m_kIconBgName;
				kEquipInfo.iPantsGrade = kBody.m_iGradeType;
			}
			
			kDialog.SetEquipPageInfo(i, kEquipInfo);
		}
	}
	
	/// <summary>
	/// Clears old values and shows the current page's stats. The HP value is base HP plus the
	/// equipped pets' HP boost, e.g. 500 + 120 shows "620". The cost gauge compares the current
	/// page's total equip cost with the character's cost limit.
	/// </summary>
	private void SetEquipCharInfo(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		kDialog.ResetValus();
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_HP);
		string kValus = string.Format("{0}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetHp() + MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMyPetHpBoost());
		kDialog.SetValus((int)eEquipInfoValueType.eHp, kText, kValus);
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_ATK);
		kValus = string.Format("{0}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAttack());
		kDialog.SetValus((int)eEquipInfoValueType.eAttack, kText, kValus);
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_CRT);
		kValus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetCritical().ToString();
		kDialog.SetValus((int)eEquipInfoValueType.eCritical, kText, kValus);
		
		int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage());
		kDialog.SetCost(iEquipCost, (int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost);
	}
	
	/// <summary>
	/// String-named handlers are bound to methods on this GameObject by name, so renaming
	/// OnEquipBackBtn, OnFinishedAni, OnAutoSettingBtn, OnEquipIcon or OnPlayerBtn breaks their
	/// binding. The skill-info and arrow buttons take method delegates directly.
	/// </summary>
	private void SetEquipDelegates(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		kDialog.BackBtnDelegates(gameObject, "OnEquipBackBtn");
		kDialog.HideAniDelegates(gameObject, "OnFinishedAni");
		
		kDialog.AutoSettingBtnDelegates(gameObject, "OnAutoSettingBtn");
		kDialog.SkillInfoDelegates(OnSkillInfoBtn);
		kDialog.LeftBtnDelegates(OnEquipLeftBtn);
		kDialog.RightBtnDelegates(OnEquipRightBtn);
		
		kDialog.EquipIconDelegates(gameObject, "OnEquipIcon");
		
		kDialog.PlayerBtnDelegates(gameObject, "OnPlayerBtn");
	}
	
	/// <summary>
	/// Sends six AfInfo entries to the skill dialog in a fixed order: pet, second pet, weapon,
	/// head, body, pants. Each entry carries at most the first two skills in the item's skill list.
	/// A skill index missing from the skill table leaves that skill's fields at their defaults.
	/// bNoEquip marks an empty slot, or for armour and weapon also a base item.
	/// </summary>
	private void ShowSkillInfo(){
		AfDialogSkillInfo kDialog = GetDialogSkillInfo();
		if(kDialog == null){
			return;
		}
		
		kDialog.SetActive(true);
		kDialog.HideAniDelegates(OnFinishedSkillInfoHideAni);
		
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage());
		
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kList[(int)eEquipType.ePet]);
		AfDialogSkillInfo.AfInfo kPetInfo = new AfDialogSkillInfo.AfInfo();
		kPetInfo.iEquipType = (int)eEquipType.ePet;
		if(kPetData != null){
			kPetInfo.kIconName = kPetData.m_kIconName;
			kPetInfo.kIconBgName = kPetData.m_kIconBgName;
			kPetInfo.iGrade = kPetData.m_iGradeType;
			kPetInfo.iElement = kPetData.m_iAttributeTypeList[0];
			
			if(0 < kPetData.m_kSkillList.Count){
				int iSkillIndex = (int)kPetData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kPetInfo.bNoSkill_1 = false;
					kPetInfo.kSkillName_1 = kSkillInfo.kName;
					kPetInfo.iLv_1 = (int)kPetData.m_kSkillList[0].iLv;
					kPetInfo.iMaxLv_1 = (int)kSkillInfo.iMaxLv;
					kPetInfo.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if(1 < kPetData.m_kSkillList.Count){
				int iSkillIndex = (int)kPetData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kPetInfo.bNoSkill_2 = false;
					kPetInfo.kSkillName_2 = kSkillInfo.kName;
					kPetInfo.iLv_2 = (int)kPetData.m_kSkillList[1].iLv;
					kPetInfo.iMaxLv_2 = (int)kSkillInfo.iMaxLv;
					kPetInfo.kSkillDesc_2 = kSkillInfo.kDesc;
					
				}
			}
		}else{
			kPetInfo.bNoEquip = true;
		}
		kDialog.SetSkillInfo(kPetInfo);
		
		AfPetData kPetData2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kList[(int)eEquipType.ePet_2]);
		AfDialogSkillInfo.AfInfo kPetInfo2 = new AfDialogSkillInfo.AfInfo();
		kPetInfo2.iEquipType = (int)eEquipType.ePet_2;
		if(kPetData2 != null){
			kPetInfo2.kIconName = kPetData2.m_kIconName;
			kPetInfo2.kIconBgName = kPetData2.m_kIconBgName;
			kPetInfo2.iGrade = kPetData2.m_iGradeType;
			kPetInfo2.iElement = kPetData2.m_iAttributeTypeList[0];
			
			if(0 < kPetData2.m_kSkillList.Count){
				int iSkillIndex = (int)kPetData2.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kPetInfo2.bNoSkill_1 = false;
					kPetInfo2.kSkillName_1 = kSkillInfo.kName;
					kPetInfo2.iLv_1 = (int)kPetData2.m_kSkillList[0].iLv;
					kPetInfo2.iMaxLv_1 = (int)kSkillInfo.iMaxLv;
					kPetInfo2.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if(1 < kPetData2.m_kSkillList.Count){
				int iSkillIndex = (int)kPetData2.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kPetInfo2.bNoSkill_2 = false;
					kPetInfo2.kSkillName_2 = kSkillInfo.kName;
					kPetInfo2.iLv_2 = (int)kPetData2.m_kSkillList[1].iLv;
					kPetInfo2.iMaxLv_2 = (int)kSkillInfo.iMaxLv;
					kPetInfo2.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}else{
			kPetInfo2.bNoEquip = true;
		}
		kDialog.SetSkillInfo(kPetInfo2);
		
		//weapon
		AfItemData kWeaponData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kList[(int)eEquipType.eWeapon]);
		// The base-item check runs before the null check on the same data; the combined condition
		// below treats either an empty slot or a base item as unequipped.
		bool bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kWeaponData.m_iIndex);
		AfDialogSkillInfo.AfInfo kWeaponInfo = new AfDialogSkillInfo.AfInfo();
		kWeaponInfo.iEquipType = (int)eEquipType.eWeapon;
		if(kWeaponData != null && bIsBaseItem == false){
			kWeaponInfo.kIconName = kWeaponData.m_kIconName;
			kWeaponInfo.kIconBgName = kWeaponData.m_kIconBgName;
			kWeaponInfo.iGrade = kWeaponData.m_iGradeType;
			kWeaponInfo.iElement = kWeaponData.m_iAttributeTypeList[0];
			
			if(0 < kWeaponData.m_kSkillList.Count){
				int iSkillIndex = (int)kWeaponData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kWeaponInfo.bNoSkill_1 = false;
					kWeaponInfo.kSkillName_1 = kSkillInfo.kName;
					kWeaponInfo.iLv_1 = (int)kWeaponData.m_kSkillList[0].iLv;
					kWeaponInfo.iMaxLv_1 = (int)kSkillInfo.iMaxLv;
					kWeaponInfo.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if(1 < kWeaponData.m_kSkillList.Count){
				int iSkillIndex = (int)kWeaponData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kWeaponInfo.bNoSkill_2 = false;
					kWeaponInfo.kSkillName_2 = kSkillInfo.kName;
					kWeaponInfo.iLv_2 = (int)kWeaponData.m_kSkillList[1].iLv;
					kWeaponInfo.iMaxLv_2 = (int)kSkillInfo.iMaxLv;
					kWeaponInfo.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}else{
			kWeaponInfo.bNoEquip = true;
		}
		kDialog.SetSkillInfo(kWeaponInfo);
		
		//head
		AfItemData kHeadData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kList[(int)eEquipType.eHead]);
		bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kHeadData.m_iIndex);
		AfDialogSkillInfo.AfInfo kHeadInfo = new AfDialogSkillInfo.AfInfo();
		kHeadInfo.iEquipType = (int)eEquipType.eHead;
		if(kHeadData != null && bIsBaseItem == false){
			kHeadInfo.kIconName = kHeadData.m_kIconName;
			kHeadInfo.kIconBgName = kHeadData.m_kIconBgName;
			kHeadInfo.iGrade = kHeadData.m_iGradeType;
			
			if(0 < kHeadData.m_kSkillList.Count){
				int iSkillIndex = (int)kHeadData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kHeadInfo.bNoSkill_1 = false;
					kHeadInfo.kSkillName_1 = kSkillInfo.kName;
					kHeadInfo.iLv_1 = (int)kHeadData.m_kSkillList[0].iLv;
					kHeadInfo.iMaxLv_1 = (int)kSkillInfo.iMaxLv;
					kHeadInfo.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if(1 < kHeadData.m_kSkillList.Count){
				int iSkillIndex = (int)kHeadData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kHeadInfo.bNoSkill_2 = false;
					kHeadInfo.kSkillName_2 = kSkillInfo.kName;
					kHeadInfo.iLv_2 = (int)kHeadData.m_kSkillList[1].iLv;
					kHeadInfo.iMaxLv_2 = (int)kSkillInfo.iMaxLv;
					kHeadInfo.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}else{
			kHeadInfo.bNoEquip = true;
		}
		kDialog.SetSkillInfo(kHeadInfo);
		
		//body
		AfItemData kBodyData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kList[(int)eEquipType.eBody]);
		bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kBodyData.m_iIndex);
		AfDialogSkillInfo.AfInfo kBodyInfo = new AfDialogSkillInfo.AfInfo();
		kBodyInfo.iEquipType = (int)eEquipType.eBody;
		if(kBodyData != null && bIsBaseItem == false){
			kBodyInfo.kIconName = kBodyData.m_kIconName;
			kBodyInfo.kIconBgName = kBodyData.m_kIconBgName;
			kBodyInfo.iGrade = kBodyData.m_iGradeType;
			
			if(0 < kBodyData.m_kSkillList.Count){
				int iSkillIndex = (int)kBodyData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kBodyInfo.bNoSkill_1 = false;
					kBodyInfo.kSkillName_1 = kSkillInfo.kName;
					kBodyInfo.iLv_1 = (int)kBodyData.m_kSkillList[0].iLv;
					kBodyInfo.iMaxLv_1 = (int)kSkillInfo.iMaxLv;
					kBodyInfo.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if(1 < kBodyData.m_kSkillList.Count){
				int iSkillIndex = (int)kBodyData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
				if(kSkillInfo != null){
					kBodyInfo.bNoSkill_2 = false;
					kBodyInfo.kSkillName_2 = kSkillInfo.kName;
					kBodyInfo.iLv_2 = (int)kBodyData.m_kSkillList[1].iLv;
					kBodyInfo.iMaxLv_2 = (int)kSkillInfo.iMaxLv;
					kBodyInfo.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}else{
			kBodyInfo.bNoEquip = true;
		}
		kDialog.SetSkillInfo(kBodyInfo);
		
		//pants
		AfDialogSkillInfo.AfInfo kPantsInfo = new AfDialogSkillInfo.AfInfo();
		kPantsInfo.iEquipType = (int)eEquipType.ePants;
		
		// A body item with index in [40000, 50000) also fills the pants entry: it takes the body's
		// icon, background and grade, with no skill lookup. Otherwise the pants slot's own item is
		// read like the other slots.
		if(40000 <= kBodyData.m_iIndex && kBodyData.m_iIndex < 50000){
			kPantsInfo.kIconName = kBodyData.m_kIconName;
			kPantsInfo.kIconBgName = kBodyData.m_kIconBgName;
			kPantsInfo.iGrade = kBodyData.m_iGradeType;
		}else{
			AfItemData kPantsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kList[(int)eEquipType.ePants]);
			bIsBaseItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kPantsData.m_iIndex);
			
			if(kPantsData != null && bIsBaseItem == false){
				kPantsInfo.kIconName = kPantsData.m_kIconName;
				kPantsInfo.kIconBgName = kPantsData.m_kIconBgName;
				kPantsInfo.iGrade = kPantsData.m_iGradeType;
				
				if(0 < kPantsData.m_kSkillList.Count){
					int iSkillIndex = (int)kPantsData.m_kSkillList[0].iIndex;
					AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
					if(kSkillInfo != null){
						kPantsInfo.bNoSkill_1 = false;
						kPantsInfo.kSkillName_1 = kSkillInfo.kName;
						kPantsInfo.iLv_1 = (int)kPantsData.m_kSkillList[0].iLv;
						kPantsInfo.iMaxLv_1 = (int)kSkillInfo.iMaxLv;
						kPantsInfo.kSkillDesc_1 = kSkillInfo.kDesc;
					}
				}
				if(1 < kPantsData.m_kSkillList.Count){
					int iSkillIndex = (int)kPantsData.m_kSkillList[1].iIndex;
					AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
					if(kSkillInfo != null){
						kPantsInfo.bNoSkill_2 = false;
						kPantsInfo.kSkillName_2 = kSkillInfo.kName;
						kPantsInfo.iLv_2 = (int)kPantsData.m_kSkillList[1].iLv;
						kPantsInfo.iMaxLv_2 = (int)kSkillInfo.iMaxLv;
						kPantsInfo.kSkillDesc_2 = kSkillInfo.kDesc;
					}
				}
			}else{
				kPantsInfo.bNoEquip = true;
			}
		}
		kDialog.SetSkillInfo(kPantsInfo);
		
		kDialog.ShowAni();
	}
	
	/// <summary>
	/// Called when the skill dialog finishes hiding; it deactivates that dialog and rebuilds and
	/// shows the equip screen.
	/// </summary>
	private void OnFinishedSkillInfoHideAni(){
		AfDialogSkillInfo kDialog = GetDialogSkillInfo();
		if(kDialog == null){
			return;
		}
		
		kDialog.SetActive(false);
		
		ShowEquipUI();
	}
	
	/// <summary>
	/// Yields once, then fetches the list dialog. If the inventory marks the category as unread, it
	/// sends the matching identify-all request and waits for it to complete before building the
	/// list. Pets use the pet request; other slots use the item request with a kind. After the list
	/// is shown, the unread marks are cleared for that category and the lobby menu is refreshed.
	/// </summary>
	private IEnumerator ShowItemList(int a_iEquipType){
		yield return new WaitForSeconds(0.0f);
		
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			yield break;
		}
		
		bool bIsRead = false;
		if(a_iEquipType == (int)eEquipType.ePet || a_iEquipType == (int)eEquipType.ePet_2){
			bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadPet();
			if(bIsRead == true){
				yield return StartCoroutine(m_kProtocol.SendIdentifyPetAll());
			}
		}else{
			bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem(a_iEquipType);
			if(bIsRead == true){
				// Maps the equip slot to the identify kind: weapon, or defence for every armour
				// slot.
				int iKind = 0;
				if(a_iEquipType == (int)eEquipType.eWeapon){
					iKind = (int)AfUtility.eIdentifyAllType.Equip;
				}else if(a_iEquipType == (int)eEquipType.eHead){
					iKind = (int)AfUtility.eIdentifyAllType.Defense;
				}else if(a_iEquipType == (int)eEquipType.eBody){
					iKind = (int)AfUtility.eIdentifyAllType.Defense;
				}else{
					iKind = (int)AfUtility.eIdentifyAllType.Defense;
				}
				
				yield return StartCoroutine(m_kProtocol.SendIdentifyItemAll(iKind));
			}
		}
		
		// The list is emptied, retitled and rebound before SetItemList fills it. AllItemAdd then
		// builds the entries that were queued.
		kDialog.gameObject.SetActive(true);
		kDialog.RemoveAllItemInfo(true);
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEquipTypeName(a_iEquipType);
		kDialog.SetTitle(kText);
		
		SetItemListDelegates();
		
		SetItemList(a_iEquipType);
		kDialog.AllItemAdd();
		
		kDialog.ShowAni();
		m_iItemListType = a_iEquipType;
		
		if(bIsRead == true){
			if(a_iEquipType == (int)eEquipType.ePet || a_iEquipType == (int)eEquipType.ePet_2){
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllPet();
			}else{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType(a_iEquipType);
			}
			
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		}
	}
	
	/// <summary>
	/// Replays the list's show animation without rebuilding entries. Returning from item or pet
	/// info keeps the same list and sort.
	/// </summary>
	private void ShowOnlyAniItemList(){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		kDialog.gameObject.SetActive(true);
		kDialog.ShowAni();
	}

	private void HideItemList(){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		kDialog.SetActive(false);
	}
	
	/// <summary>
	/// The tab and long-press handlers are bound to empty names, so only sort, release, icon and
	/// hide-finished reach this component.
	/// </summary>
	private void SetItemListDelegates(){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		kDialog.TabBtnDelegates(gameObject, string.Empty);
		kDialog.SortBtnDelegates(gameObject, "OnItemListSortBtn");
		kDialog.ReleaseBtnDelegates(gameObject, "OnItemListReleaseBtn");
		kDialog.IconBtnDelegates(gameObject, "OnItemListIconBtn", AfDialogItemList.eDelegatesType.eIndex);
		kDialog.IconBtnPressDelegates(gameObject, string.Empty, AfDialogItemList.eDelegatesType.eIndex);
		kDialog.FinishedHideAniDelegates(gameObject, "OnFinishedItemListHideAni");
	}
	
	/// <summary>
	/// Sets the sort button label and a single tab named after the slot. The list is fetched with
	/// m_iItemListType while the pet-or-item branch uses the argument. The callers here pass the
	/// same value for both. An unknown slot type yields no list and no entries.
	/// </summary>
	private void SetItemList(int a_iEquipType){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iSortIndex);
		kDialog.SetSortBtnName(kText);
		
		kDialog.SetTabBtnType(AfDialogItemList.eTabType.ePet, 0);
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEquipTypeName(a_iEquipType);
		kDialog.SetTabBtnName(0, kText);
		
		List<long> kList = GetItemList(m_iItemListType);
		if(kList == null){
			return;
		}
		if(a_iEquipType == (int)eEquipType.ePet || a_iEquipType == (int)eEquipType.ePet_2){
			DialogAddPet(kList, m_iSortIndex);
		}else{
			DialogAddItem(kList, m_iSortIndex);
		}		
	}
	
	/// <summary>
	/// Rebuilds entries in place after a sort change. The argument false to RemoveAllItemInfo
	/// differs from the true used when the list is first opened, and AllItemReflash is used instead
	/// of AllItemAdd.
	/// </summary>
	private void ReflashItemList(){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		kDialog.RemoveAllItemInfo(false);
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iSortIndex);
		kDialog.SetSortBtnName(kText);
		
		List<long> kList = GetItemList(m_iItemListType); 
		if(kList != null){
			if(m_iItemListType == (int)eEquipType.ePet || m_iItemListType == (int)eEquipType.ePet_2){
				DialogAddPet(kList, m_iSortIndex);
			}else{
				DialogAddItem(kList, m_iSortIndex);
			}
			
			kDialog.AllItemReflash();
		}
	}
	
	/// <summary>
	/// Returns the inventory's list for the slot in the current sort order. Both pet slots share
	/// the ePet list. Any other value, including the initial -1, returns null.
	/// </summary>
	private List<long> GetItemList(int a_iEquipType){
		List<long> kList = null;
		switch(a_iEquipType){
		case (int)eEquipType.eWeapon:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList((int)eEquipType.eWeapon, m_iSortIndex);
			break;
		case (int)eEquipType.eHead:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList((int)eEquipType.eHead, m_iSortIndex);
			break;
		case (int)eEquipType.eBody:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList((int)eEquipType.eBody, m_iSortIndex);
			break;
		case (int)eEquipType.ePants:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList((int)eEquipType.ePants, m_iSortIndex);
			break;
		case (int)eEquipType.ePet:
		case (int)eEquipType.ePet_2:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList((int)eEquipType.ePet, m_iSortIndex);
			break;
		}
		
		return kList;
	}
	
	/// <summary>
	/// The first entry is always the release entry. Dialog index i therefore maps to list index
	/// i-1, which OnItemListIconBtn relies on. Entries with unresolved guids are skipped. Equipped
	/// items get the equip grid, and only weapons carry an attribute.
	/// </summary>
	private void DialogAddItem(List<long> a_kItemList, int a_iSortType){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		// 장착 해제 Icon
		AfItemInfo kInfo = new AfItemInfo();
		kInfo.m_bRelease = true;
		kInfo.m_bEquipActive = true;
		kDialog.AddItemInfo(kInfo);
		
		for(int i = 0; i < a_kItemList.Count; ++i){
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kItemList[i]);
			if(kItemData == null){
				continue;
			}
			
			AfItemInfo kInfo2 = new AfItemInfo();
			kInfo2.m_eLabelType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLabelType(a_iSortType);
			kInfo2.m_kIconName = kItemData.m_kIconName;
			kInfo2.m_kIconBgName = kItemData.m_kIconBgName;
			kInfo2.m_iEquipType = kItemData.m_iEquipType;
			kInfo2.m_iGrade = kItemData.m_iGradeType;
			kInfo2.m_bLike = kItemData.m_bFavor;
			kInfo2.m_bNew = kItemData.m_bNew;
			kInfo2.m_bEquipActive = true;
			if(kItemData.m_iEquipType == (int)eEquipType.eWeapon){
				kInfo2.m_iAttribute = kItemData.m_iAttributeTypeList[0]; 
			}
	
			kInfo2.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsCurrEquipItem(kItemData.m_lGuid);
			if(kInfo2.m_bEquip){
				kInfo2.m_bEquipGrid = true;
			}
	
			// The default label is the level word followed by the level or "Max". For example,
			// level 12 of 20 gives the word plus "12", and level 20 of 20 gives the word plus
			// "Max".
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipList_LV);
			if(kItemData.m_iLv == kItemData.m_iMaxLv){
				kText += "Max";
			}else{
				kText += kItemData.m_iLv.ToString();
			}
			
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
			string kText2 = string.Empty;
			
			if(iPlusCount > 0){
				kText2 = "+" + iPlusCount.ToString();
			}
	
			// The sort type picks the stat shown in the entry's first text. Sell coin, food exp
			// (truncated to int), HP, attack or cost are shown for those sorts; any other sort
			// shows the level label.
			switch(a_iSortType){
			case (int)eItemSortType.eCost:
				kInfo2.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
				break;
			case (int)eItemSortType.eFoodExp:
				int iExp = (int)kItemData.m_fFoodExp;
				kInfo2.m_kText0 = iExp.ToString();
				break;
			case (int)eItemSortType.eHp:
				kInfo2.m_kText0 = kItemData.m_iHp.ToString();
				break;
			case (int)eItemSortType.eAttack:
				kInfo2.m_kText0 = kItemData.m_iAttack.ToString();
				break;
			case (int)eItemSortType.eCost2:
				kInfo2.m_kText0 = kItemData.m_iCost.ToString();
				break;
			default:
				kInfo2.m_kText0 = kText;
				break;
			}

			kInfo2.m_kText1 = kText2;
			kDialog.AddItemInfo(kInfo2);
		}
	}
	
	/// <summary>
	/// Only the second pet slot gets a leading release entry. In the first pet slot the dialog
	/// index equals the list index, as OnItemListIconBtn assumes. Pet rows use the pet's bonus HP,
	/// percent food exp and sell coin for the sort label, and always carry an attribute.
	/// </summary>
	private void DialogAddPet(List<long> a_kItemList, int a_iSortType){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		int iIndex = 0;
		if(m_iItemListType == (int)eEquipType.ePet_2){
			// 장착 해제 Icon
			AfItemInfo kInfo = new AfItemInfo();
			kInfo.m_bRelease = true;
			kInfo.m_bEquipActive = true;
			kDialog.AddItemInfo(kInfo);
			iIndex++;
		}
		
		for(int i = 0; i < a_kItemList.Count; ++i){
			AfPetData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kItemList[i]);
			if(kItemData == null){
				continue;
			}
			
			AfItemInfo kInfo2 = new AfItemInfo();
			kInfo2.m_eLabelType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLabelType(a_iSortType);
			kInfo2.m_kIconName = kItemData.m_kIconName;
			kInfo2.m_kIconBgName = kItemData.m_kIconBgName;
			kInfo2.m_iEquipType = (int)eEquipType.ePet;
			kInfo2.m_iGrade = kItemData.m_iGradeType;
			kInfo2.m_bNew = kItemData.m_bNew;
			kInfo2.m_bLike = kItemData.m_bFavor;
			kInfo2.m_bEquipActive = true;
			kInfo2.m_iAttribute = kItemData.m_iAttributeTypeList[0];
	
			kInfo2.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsCurrEquipItem(kItemData.m_lGuid);
	
			if(kInfo2.m_bEquip){
				kInfo2.m_bEquipGrid = true;
			}
	
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipList_LV);
			if(kItemData.m_iLv == kItemData.m_iMaxLv){
				kText += "Max";
			}else{
				kText += kItemData.m_iLv.ToString();
			}
			
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kItemData.m_lGuid);
			string kText2 = string.Empty;
			
			if(iPlusCount > 0){
				kText2 = "+" + iPlusCount.ToString();
			}
	
			switch(a_iSortType){
			case (int)eItemSortType.eCost:
				kInfo2.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
				break;
			case (int)eItemSortType.eFoodExp:
				int iExp = (int)kItemData.m_fPercentFoodExp;
				kInfo2.m_kText0 = iExp.ToString();
				break;
			case (int)eItemSortType.eHp:
				kInfo2.m_kText0 = kItemData.m_iAddCharHp.ToString();
				break;
			case (int)eItemSortType.eAttack:
				kInfo2.m_kText0 = kItemData.m_iAttack.ToString();
				break;
			case (int)eItemSortType.eCost2:
				kInfo2.m_kText0 = kItemData.m_iCost.ToString();
				break;
			default:
				kInfo2.m_kText0 = kText;
				break;
			}

			kInfo2.m_kText1 = kText2;
			kDialog.AddItemInfo(kInfo2);
		}
	}
	
	/// <summary>
	/// Returns without changes if the dialog or the item is missing. Otherwise it hides every
	/// dialog, remembers the guid for the equip button, and binds the OK, equip and hide-finished
	/// handlers by name. It then fills name with plus count, level, grade, description, cost and
	/// icon. Only weapons pass an attribute to the icon; other items pass 0.
	/// </summary>
	public void ShowItemInfo(long a_kGuid){
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null){
			return;
		}
		
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kGuid);
		if(kItemData == null){
			return;
		}
		
		m_kLogic.AllHideDialog();
		m_lShowItemInfoGuid = a_kGuid;
		kDialog.gameObject.SetActive(true);
		kDialog.ResetDialog();
		
		kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eEquip);

		kDialog.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
		kDialog.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");
		kDialog.EquipBtnDelegates(gameObject, "OnItemInfoEquipBtn");
		
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kGuid);
		kDialog.SetItemName(kItemData.m_kName, iPlusCount);
		kDialog.SetItemLv(kItemData.m_iLv, kItemData.m_iMaxLv);
		kDialog.SetGrade(kItemData.m_iGradeType);
		kDialog.SetItemDesc(kItemData.m_kDesc);
		kDialog.SetCost(kItemData.m_iCost);
		
		int iAttribute = 0;
		if(kItemData.m_iEquipType == (int)eEquipType.eWeapon){
			iAttribute = kItemData.m_iAttributeTypeList[0];	
		}
		kDialog.SetItemIcon(kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_kIconName, kItemData.m_kIconBgName, iAttribute);
		kDialog.SetNextLvUpExp(kItemData.m_iRemainExp);
		
		// At max level only the max marker is shown. Otherwise the bar is exp / (exp + remaining);
		// for example 30 exp with 70 remaining gives 0.3.
		if(kItemData.m_iLv == kItemData.m_iMaxLv){
			kDialog.ShowMaxLv(true);
		}else{
			float fValus = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
			kDialog.SetProgressBarExp(fValus);
			kDialog.ShowMaxLv(false);
		}
		
		
		if(kItemData.m_iEquipType == (int)eEquipType.eWeapon){
			SetItemInfoWeaponValus(kItemData);
		}else{
			SetItemInfoDefenseValus(kItemData);
		}
		
		// Both skill rows start as "no skill" and are overwritten only for skills found in the
		// skill table. An item with one skill leaves row 1 empty.
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);
		
		for(int i = 0; i < kItemData.m_kSkillList.Count; i++){
			int iSkillIndex = (int)kItemData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			if(kSkillInfo == null){
				continue;
			}
			
			kDialog.ShowNotSkill(i, false);
			kDialog.SetSkill(i, kSkillInfo.kName, kSkillInfo.kDesc, (int)kItemData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv);
			bool bIsMaxLv = (int)kItemData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv ? true : false;
			kDialog.ShowSkillMaxLv(i, bIsMaxLv);
			kDialog.ShowSkillProgressBar(i, true);
			// The skill bar is iExp / (iExp + iRamainExp), e.g. 5 / (5 + 15) = 0.25. It stays 0
			// when no remaining exp is recorded below max level, and is full at max.
			if(bIsMaxLv == false){
				float fValus = 0.0f;
				if(0 < (int)kItemData.m_kSkillList[i].iRamainExp)
					fValus = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);

				kDialog.SetSkillProgressBar(i, fValus);
			}else{
				kDialog.SetSkillProgressBar(i, 1f);
			}
		}
		
		kDialog.ShowAni();
	}
	
	/// <summary>
	/// Row 0 shows attack and row 1 critical. A bonus from the plus table appears as "+N" beside
	/// the base value only when the item has plus levels in that stat. The attack bonus is
	/// truncated to int; the critical bonus keeps its float text.
	/// </summary>
	private void SetItemInfoWeaponValus(AfItemData a_kItemData){
		if(a_kItemData == null){
			return;
		}
		
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null){
			return;
		}
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_ATK);
		string kValus = string.Empty;
		if(0 < a_kItemData.m_iPlusAttack){
			kValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, (int)a_kItemData.m_iPlusAttack)).ToString();
			kValus = "+" + kValus;
		}
		kDialog.SetItemValue(0, kText, (int)a_kItemData.m_iAttack, kValus);
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_CRT);
		kValus = string.Empty;
		if(0 < a_kItemData.m_iPlusCritcal){
			kValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, (int)a_kItemData.m_iPlusCritcal).ToString();
			kValus = "+" + kValus;
		}		
		kDialog.SetItemValue(1, kText, (int)a_kItemData.m_iCritcal, kValus);
	}
	
	/// <summary>
	/// Armour shows a single HP row. Its bonus text comes from the plus table the same way as the
	/// weapon's attack bonus, and is shown only when HP plus levels are above 0.
	/// </summary>
	private void SetItemInfoDefenseValus(AfItemData a_kItemData){
		if(a_kItemData == null){
			return;
		}
		
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null){
			return;
		}
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_HP);
		string kValus = string.Empty;
		if(0 < a_kItemData.m_iPlusHp){
			kValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, (int)a_kItemData.m_iPlusHp)).ToString();
			kValus = "+" + kValus;
		}
		kDialog.SetItemValue((int)eEquipInfoValueType.eHp, kText,(int)a_kItemData.m_iHp, kValus);
	}
	
	/// <summary>
	/// Only deactivates the GameObject; the guid from ShowItemInfo stays set.
	/// </summary>
	private void HideItemInfo(){
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null){
			return;
		}
		
		kDialog.gameObject.SetActive(false);
	}

	
	/// <summary>
	/// Turns on the pet camera before hiding the other dialogs. It stores the guid for the equip
	/// button, fills the dialog, and rebinds its handlers before the slide-in animation.
	/// </summary>
	public void ShowPetInfo(long a_lGuid){
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null){
			return;
		}
		
		m_kLogic.SetActivePetCamera(true);
		m_kLogic.AllHideDialog();
		kDialog.SetActive(true);
		m_lShowPetInfoGuid = a_lGuid;
		
		SetPetInfo(a_lGuid);
		SetPetInfoDeletes();
		kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eEquip);
		kDialog.ShowPositionAni();
	}
	
	/// <summary>
	/// Spawns the pet's 3D mannequin. It fills element, name with plus count, cost, grade and
	/// level, plus friendliness text and ratio from the friendly table. The exp bar uses the same
	/// exp / (exp + remaining) ratio as items. The HP row shows the pet's bonus character HP rather
	/// than its own HP. Plus bonuses come from the plus table under the pet equip type.
	/// </summary>
	private void SetPetInfo(long a_lGuid){
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null){
			return;
		}
		
		AfPetData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_lGuid);
		if(kItemData == null){
			return;
		}
		
		ShowPet(kItemData.m_iIndex);
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eTitle_PetInfo);
		kDialog.SetTitle(kText);
		kDialog.SetElement(kItemData.m_iAttributeTypeList[0]);
		
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(a_lGuid);
		kDialog.SetName(kItemData.m_kName, iPlusCount);
		kDialog.SetCost(kItemData.m_iCost);
		kDialog.SetGrade(kItemData.m_iGradeType);
		kDialog.SetLv(kItemData.m_iLv, kItemData.m_iMaxLv);
		
		string kText2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(kItemData.m_iFriendlyID, kItemData.m_iFriendlyCount);
		float fValus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(kItemData.m_iFriendlyID, kItemData.m_iFriendlyCount);
		string kText3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(kItemData.m_iFriendlyID, kItemData.m_iFriendlyCount);
		kDialog.SetFriendly(kText2, fValus, kText3, false);
		kDialog.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kItemData.m_iIndex));
		
		if(kItemData.m_iLv == kItemData.m_iMaxLv){
			kDialog.ShowMaxLv(true);
		}else{
			kDialog.ShowMaxLv(false);
			kDialog.SetNextLvUpExp(kItemData.m_iRemainExp);
			fValus = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
			kDialog.SetProgressBarExp(fValus);
		}
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_HP);
		string kValus = string.Empty;
		if(0 < kItemData.m_iPlusHp){
			int iPlus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, kItemData.m_iGradeType, ePlusType.eHP, (int)kItemData.m_iPlusHp);
			kValus = iPlus.ToString();
			kValus = "+" + kValus;
		}
		kDialog.SetValue((int)ePetInfoValueType.ePetInfoValue_HP, kText,(int)kItemData.m_iAddCharHp, kValus);
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_ATK);
		kValus = string.Empty;
		if(0 < kItemData.m_iPlusAttack){
			int iPlus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, kItemData.m_iGradeType, ePlusType.eAttack, (int)kItemData.m_iPlusAttack);
			kValus = iPlus.ToString();
			kValus = "+" + kValus;
		}
		kDialog.SetValue((int)ePetInfoValueType.ePetInfoValue_ATK, kText,(int)kItemData.m_iAttack, kValus);
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)eOutputWordsType.eChar_EquipInfo_CRT);
		kValus = string.Empty;
		if(0 < kItemData.m_iPlusCritcal){
			float iPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, kItemData.m_iGradeType, ePlusType.eCritical, (int)kItemData.m_iPlusCritcal);
			kValus = iPlus.ToString();
			kValus = "+" + kValus;
		}
		kDialog.SetValue((int)ePetInfoValueType.ePetInfoValue_CRT, kText,(int)kItemData.m_iCritcal, kValus);
		
		kDialog.SetPetDesc(kItemData.m_kDesc);
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);
		
		// Skill rows follow the same rules as in ShowItemInfo. Rows start as "no skill" and are
		// filled only for skills found in the table, with a full bar at max level.
		for(int i = 0; i < kItemData.m_kSkillList.Count; i++){
			int iSkillIndex = (int)kItemData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			if(kSkillInfo == null){
				continue;
			}
			
			kDialog.ShowNotSkill(i, false);
			kDialog.SetSkillInfo(i, kSkillInfo.kName, (int)kItemData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv, kSkillInfo.kDesc);
			kDialog.ShowSkillProgressBar(i, true);

			bool bIsMaxLv = (int)kItemData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv ? true : false;
			if(bIsMaxLv == true){
				kDialog.SetSkillProgressBar(i, 1f);
				kDialog.ShowSkillMaxLv(i, true);
			}else{
				kDialog.ShowSkillMaxLv(i, false);
				fValus = 0.0f;
				
				if(0 < kItemData.m_kSkillList[i].iRamainExp)
					fValus = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);

				kDialog.SetSkillProgressBar(i, fValus);
			}
		}
	}
	
	/// <summary>
	/// Binds the three handlers the equip-mode pet dialog uses and clears the OK, like and unlike
	/// handlers by passing null.
	/// </summary>
	private void SetPetInfoDeletes(){
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null){
			return;
		}
		
		kDialog.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		kDialog.BackBtnDeletes(OnPetInfoBackBtn);
		kDialog.EquipBtnDeletes(OnPetInfoEquipBtn);
		
		kDialog.OkBtnDeletes(null);
		kDialog.LikeBtnDeletes(null);
		kDialog.UnLikeBtnDeletes(null);
		kDialog.OkBtnDeletes(null);
	}
	
	private void HidePetInfo(){
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null){
			return;
		}
		
		kDialog.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the overlay, raises the flag Update polls, and turns off this page's camera while the
	/// mannequin manager rebuilds the page from the new equipment. Update turns the camera back on
	/// once loading finishes.
	/// </summary>
	private void ChangeEuqipItem(int a_iEquipPage){
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		m_bChangeEquipItem = true;
		m_kPlayerCameraList[a_iEquipPage].SetActive(false);
		MonoSingleton<AfMannequinManager>.Instance.ChangeEquipItem(a_iEquipPage);
	}
	
	/// <summary>
	/// Hides both overlays, then handles one source in priority order. An equip click closes item
	/// info; m_bEquipClick is cleared later in OnFinishedItemInfoHideAni. A release closes the list
	/// and clears its flag here. Auto-setting clears its flag and refreshes page info, stats and
	/// the current page in place.
	/// </summary>
	private void FinishedChangeEuqipItem(){
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		if(m_bEquipClick){
			AfDialogItemInfo kDialog = GetDialogItemInfo();
			if(kDialog == null){
				return;
			}
			
			kDialog.HideAni();
		}else if(m_bEquipReleaseClick){
			AfDialogItemList kDialog = GetDialogItemList();
			if(kDialog == null){
				return;
			}
			
			kDialog.HideAni();
			m_bEquipReleaseClick = false;
		}else if(m_bAutoSetting){
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
			m_bAutoSetting = false;			
			SetEquipInfo();
			SetEquipCharInfo();
			
			AfDialogEquip kDialog = GetDialogEquip();
			if(kDialog != null){
				int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
				kDialog.ShowEquipPage(iEquipPage);
			}
		}
	}
		
	/// <summary>
	/// Ranks every owned item per slot, splits the cost limit into budgets, and picks the best
	/// affordable item per slot. The order is pet, second pet, weapon, head, body, pants. It writes
	/// the picks to the current page and starts the mannequin rebuild. kMaxList holds one empty
	/// list per eEquipPageType.eEquip_Max and is then indexed by equip type. kItemList holds item
	/// lists for the types below ePet, followed by every owned pet guid.
	/// </summary>
	private void OnAutoSettingBtn()
	{
		List<List<long>> kMaxList = new List<List<long>>();
		List<List<long>> kItemList = new List<List<long>>();
		
		for(int i = 0; i < (int)eEquipPageType.eEquip_Max; ++i)
		{
			List<long>	kSortList = new List<long>();
			kMaxList.Add(kSortList);
		}
		for(int i = (int)eEquipType.eWeapon; i < (int)eEquipType.ePet; ++i)
		{
			kItemList.Add( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemList(i) );	
		}
		List<long> kPetList = new List<long>();
		Dictionary<long, AfPetData> kPetMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_kInventoryPetMap;
		foreach(KeyValuePair<long, AfPetData> kIter in kPetMap)
		{
			kPetList.Add( kIter.Key );	
		}
		kItemList.Add( kPetList );
		
		
		for(int i = 0; i < (int)eEquipPageType.eEquip_Max; ++i)
		{
			GetAutoSettingItemSort(i, kMaxList[i], kItemList[i]);
		}	
		
		// First-pass budgets are equal sixths of the cost limit, with the remainder added to the
		// first pet slot. For example, a limit of 50 gives 8 per slot, and the pet slot gets 8 + 2
		// = 10.
		int iCost = (int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost / 6;
		int iLeftCost = (int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost % 6;
		List<int> kCostList = new List<int>();
		for(int i = 0; i < 6; ++i)
		{
			kCostList.Add(iCost);	
		}
		kCostList[(int)eEquipType.ePet] += iLeftCost;
		
		// Picked guid per equip type. 0 means nothing picked, and the write-back loops turn 0 into
		// an unequip.
		List<long> kSelectedList = new List<long>();
		for(int i = 0; i < 6; ++i)
		{
			kSelectedList.Add(0);	
		}
		
		List<int> kEquipTypeList = new List<int>();
		kEquipTypeList.Add((int)eEquipType.ePet);
		kEquipTypeList.Add((int)eEquipType.ePet_2);
		kEquipTypeList.Add((int)eEquipType.eWeapon);
		kEquipTypeList.Add((int)eEquipType.eHead);
		kEquipTypeList.Add((int)eEquipType.eBody);
		kEquipTypeList.Add((int)eEquipType.ePants);
		
		// A slot stays "possible" unless its ranked list contains a Normal-type item. When it is
		// not possible, Temporary-type items are skipped for that slot. The pet list adds an extra
		// entry so both pet slots share the result, and clearing it clears both.
		List<bool> kIsPossibleEquip = new List<bool>();
		for(int i = 0; i < (int)eEquipPageType.eEquip_Max; ++i)
		{
			List<long> kList = kMaxList[i];
			if(i == (int)eEquipType.ePet){
				kIsPossibleEquip.Add(true);
			}
			kIsPossibleEquip.Add(true);
			
			for(int j = 0; j < kList.Count; ++j)
			{
				if(i == (int)eEquipType.ePet){
					AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kList[j]);
					if(kData == null){
						continue;
					}
					
					if(kData.m_iType == (int)eItemType.eItemType_Normal){
						kIsPossibleEquip[(int)eEquipType.ePet] = false;
						kIsPossibleEquip[(int)eEquipType.ePet + 1] = false;
						break;
					}
				}else{
					AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kList[j]);
					if(kData == null){
						continue;
					}
					
					if(kData.m_iType == (int)eItemType.eItemType_Normal){
						kIsPossibleEquip[i] = false;
						break;
					}
				}
			}
		}
		
		bool bIsWeaponEquip = false;
			
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		// Runs two passes over the slot order. Pass 0 uses the equal shares. Pass 1 rebudgets each
		// slot against what is actually equipped. It also writes all picks back after every slot,
		// so the next slot's GetAllEquipCost sees them. All picks are written back again at the
		// end of each pass.
		for(int i = 0; i < 2; ++i)
		{
			for(int j = 0; j < kEquipTypeList.Count; ++j)
			{
				// Once a body with index 40000 or more is picked, the pants slot is skipped for
				// the rest of both passes.
				if(bIsWeaponEquip == true && kEquipTypeList[j] == (int)eEquipType.ePants){
					continue;
				}
				
				if(i == 1)
				{
					// cost 계산
					int iCurrEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost(iEquipPage);
					int iCurrSelectCost = 0;
					if(kEquipTypeList[j] == (int)eEquipType.ePet || kEquipTypeList[j] == (int)eEquipType.ePet_2)
					{
						AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kSelectedList[kEquipTypeList[j]]);
						if(kData != null){
							iCurrSelectCost = (int)kData.m_iCost;
						}
					}else
					{
						AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kSelectedList[kEquipTypeList[j]]);
						if(kData != null && MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( (int)kData.m_iIndex) == false){
							iCurrSelectCost = (int)kData.m_iCost;
						}
					}
					
					// The slot's budget is the cost limit minus everything else currently equipped
					// on the page. For example, with a limit of 60, a page total of 50 and this
					// slot's pick costing 8, the budget is 60 - (50 - 8) = 18.
					kCostList[kEquipTypeList[j]] = (int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost - (iCurrEquipCost - iCurrSelectCost);
				}
			
				List<long> kList = null;
				if(kEquipTypeList[j] == (int)eEquipType.ePet_2)
				{
					kList = kMaxList[(int)eEquipType.ePet];	
				}else
				{
					kList = kMaxList[kEquipTypeList[j]];	
				}
				
				// Ranked lists are in descending order, so the first item whose cost fits the
				// budget and passes the Temporary rule is picked, and the loop stops.
				for(int k = 0; k < kList.Count; ++k)
				{
					if(kEquipTypeList[j] < (int)eEquipType.ePet)
					{
						AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kList[k]);
						if(kCostList[kEquipTypeList[j]] >= kData.m_iCost)
						{
							//갑옷일 경우 Set 장착 풀어줌
							if(kEquipTypeList[j] == (int)eEquipType.eBody && kData.m_iIndex >= 40000 && (kIsPossibleEquip[kEquipTypeList[j]] == true || kData.m_iType != (int)eItemType.eItemType_Temporary))
							{
								kSelectedList[(int)eEquipType.ePants] = 0;								
								bIsWeaponEquip = true;
							}
							
							if(kIsPossibleEquip[kEquipTypeList[j]] == true)
							{
								kSelectedList[kEquipTypeList[j]] = kData.m_lGuid;
								break;
							}else if(kData.m_iType != (int)eItemType.eItemType_Temporary)
							{
								kSelectedList[kEquipTypeList[j]] = kData.m_lGuid;
								break;
							}
						}	
					}else
					{
						AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kList[k]);
						if(kEquipTypeList[j] == (int)eEquipType.ePet)
						{
							if(kCostList[kEquipTypeList[j]] >= kData.m_iCost)
							{
								if(kIsPossibleEquip[kEquipTypeList[j]] == true)
								{
									kSelectedList[kEquipTypeList[j]] = kData.m_lGuid;
									break;
								}else if(kData.m_iType != (int)eItemType.eItemType_Temporary)
								{
									kSelectedList[kEquipTypeList[j]] = kData.m_lGuid;
									break;
								}
							}
						}else
						{									
							// The second pet slot skips the guid already picked for the first pet
							// slot, so one pet is never picked twice.
							if(kSelectedList[(int)eEquipType.ePet] != kData.m_lGuid && kCostList[kEquipTypeList[j]] >= kData.m_iCost)
							{
								//펫 2번째 오토일 경우
								if(kIsPossibleEquip[kEquipTypeList[j]] == true)
								{
									kSelectedList[kEquipTypeList[j]] = kData.m_lGuid;
									break;
								}else if(kData.m_iType != (int)eItemType.eItemType_Temporary)
								{
									kSelectedList[kEquipTypeList[j]] = kData.m_lGuid;
									break;
								}
							}
						}
					}
				}
				
				if(i == 1)
				{
					for(int l = 0; l < (int)eEquipType.eEquip_Max; ++l)
					{
						if(kSelectedList[l] == 0)
						{
							MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem(l);
						}else
						{
							MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, l, kSelectedList[l]);
						}
					}
				}
			}
			for(int k = 0; k < (int)eEquipType.eEquip_Max; ++k){
				if(kSelectedList[k] == 0){
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem(k);
				}else{
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, k, kSelectedList[k]);	
				}
			}
		}
		
		// Both flags are raised before the rebuild. FinishedChangeEuqipItem then takes its
		// auto-setting branch and refreshes the equip screen.
		m_bAutoSetting = true;
		m_bChangeEquipItem = true;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		ChangeEuqipItem(iEquipPage);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
	}
	
	/// <summary>
	/// Insertion-sorts guids in descending order of a key: attack for weapons, bonus character HP
	/// for pets, HP for other slots. Each item goes before the first entry with a strictly smaller
	/// key, so equal keys keep input order. For example, attacks 10, 30, 20 give [10], then [30,
	/// 10], then [30, 20, 10].
	/// </summary>
	private void GetAutoSettingItemSort(int a_iEquipType, List<long> a_kSortList, List<long> a_kItemList)
	{
		if(a_iEquipType == (int)eEquipType.eWeapon)
		{
			for(int i = 0; i < a_kItemList.Count; ++i)
			{
				int iIndex = -1;
				long lGuid = a_kItemList[i];	
				AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(lGuid);
				
				for(int j = 0; j < a_kSortList.Count; ++j)
				{
					AfItemData kSortItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kSortList[j]);
					
					if(kData.m_iAttack > kSortItemData.m_iAttack)
					{
						iIndex = j;
						break;
					}
				}
				
				if(iIndex == -1)
				{
					a_kSortList.Add(lGuid);
				}else
				{
					a_kSortList.Insert(iIndex, lGuid);
				}
			}
		}else if(a_iEquipType == (int)eEquipType.ePet)
		{
			for(int i = 0; i < a_kItemList.Count; ++i)
			{
				int iIndex = -1;
				long lGuid = a_kItemList[i];			
				AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(lGuid);
				
				for(int j = 0; j < a_kSortList.Count; ++j)
				{
					AfPetData kSortItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kSortList[j]);
					
					if(kData.m_iAddCharHp > kSortItemData.m_iAddCharHp)
					{
						iIndex = j;
						break;
					}
				}
				
				if(iIndex == -1)
				{
					a_kSortList.Add(lGuid);
				}else
				{
					a_kSortList.Insert(iIndex, lGuid);
				}
			}
		}else
		{
			for(int i = 0; i < a_kItemList.Count; ++i)
			{
				int iIndex = -1;
				long lGuid = a_kItemList[i];			
				AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(lGuid);
				
				for(int j = 0; j < a_kSortList.Count; ++j)
				{
					AfItemData kSortItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kSortList[j]);
					
					if(kData.m_iHp > kSortItemData.m_iHp)
					{
						iIndex = j;
						break;
					}
				}
				
				if(iIndex == -1)
				{
					a_kSortList.Add(lGuid);
				}else
				{
					a_kSortList.Insert(iIndex, lGuid);
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the show flag and hides all quads before asking the logic to change scene with an
	/// empty name.
	/// </summary>
	private void OnEquipBackBtn(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		m_bShowDialogEquip = false;
		AllActivePlayerQuad(false);
		m_kLogic.ChangeScene(string.Empty);
	}
	
	/// <summary>
	/// Raises the flag and hides the equip dialog. OnFinishedAni then swaps in the skill info
	/// dialog.
	/// </summary>
	private void OnSkillInfoBtn(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		m_bSkillInfoClick = true;
		AllActivePlayerQuad(false);
		kDialog.HideAni();
	}
	
	/// <summary>
	/// Ignored while a slide is in its first half-second. StopAllCoroutines cancels pending quad
	/// reveals and any slide still settling before the new slide starts. It is started by name so
	/// it could be stopped by name.
	/// </summary>
	private void OnEquipLeftBtn(){
		if(m_bEquipPageAni){
			return;
		}
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		if(iEquipPage < 0){
			return;
		}
		
		StopAllCoroutines();
		AllActivePlayerQuad(false);
		StartCoroutine("PlayLeftAni");
	}
	
	/// <summary>
	/// Locks lobby and dialog buttons, hides the current quad and slides the page out for 0.5 s. It
	/// then fixes the arrows, with left hidden when landing on page 0, and swaps cameras to the
	/// previous page. It slides that page in and saves it as the current page. m_bEquipPageAni
	/// clears before the 1.5 s settle so further clicks can cancel it. After the settle it resorts,
	/// shows the new quad and page, and unlocks the buttons. For example, from page 1 to page 0 the
	/// left arrow hides.
	/// </summary>
	private IEnumerator PlayLeftAni(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			yield break;
		}
				
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
		kDialog.m_bBtnActive = false;
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		m_bEquipPageAni = true;
		
		m_kPlayerCameraQuadList[iEquipPage].SetActive(false);
		kDialog.PlayEquipPageLeftAni(iEquipPage, false);
		yield return new WaitForSeconds(0.5f);
		kDialog.ShowRightBtn(true);
		if((iEquipPage - 1) == 0){
			kDialog.ShowLeftBtn(false);
		}else{
			kDialog.ShowLeftBtn(true);
		}
		
		ActivePlayerCamera(iEquipPage, false);
		m_kPlayerCameraList[iEquipPage - 1].SetActive(true);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EquipPageSlide, false, 0.0f, 0.0f);
		kDialog.PlayEquipPageLeftAni(iEquipPage - 1, true);
				
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipPage(iEquipPage - 1);
		kDialog.SetEquipPage(iEquipPage - 1, (int)eEquipPageType.eEquip_Max);
		
		m_bEquipPageAni = false;
		
		SetEquipCharInfo();
		yield return new WaitForSeconds(1.5f);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.EquipPageSort();
		
		m_kPlayerCameraQuadList[iEquipPage - 1].SetActive(true);
		kDialog.ShowEquipPage(iEquipPage - 1);
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		kDialog.m_bBtnActive = true;
	}

	/// <summary>
	/// Mirror of OnEquipLeftBtn for the next page; ignored during a slide's first half-second.
	/// </summary>
	private void OnEquipRightBtn(){
		if(m_bEquipPageAni){
			return;
		}
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		if(iEquipPage > (int)eEquipPageType.eEquip_5){
			return;
		}
		
		StopAllCoroutines();
		AllActivePlayerQuad(false);
		StartCoroutine("PlayRightAni");
	}
	
	/// <summary>
	/// Same sequence as PlayLeftAni toward the next page. The right arrow is hidden when the new
	/// page equals eEquip_5. For example, from page 3 to page 4 it hides, assuming eEquip_5 is 4 as
	/// ShowEquipUI's page-4 check implies.
	/// </summary>
	private IEnumerator PlayRightAni(){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			yield break;
		}
				
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
		kDialog.m_bBtnActive = false;

		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		m_bEquipPageAni = true;
		
		m_kPlayerCameraQuadList[iEquipPage].SetActive(false);
		kDialog.PlayEquipPageRightAni(iEquipPage, false);
		yield return new WaitForSeconds(0.5f);
		kDialog.ShowLeftBtn(true);
		if((iEquipPage + 1) == (int)eEquipPageType.eEquip_5){
			kDialog.ShowRightBtn(false);
		}else{
			kDialog.ShowRightBtn(true);
		}
		ActivePlayerCamera(iEquipPage, false);
		m_kPlayerCameraList[iEquipPage + 1].SetActive(true);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EquipPageSlide, false, 0.0f, 0.0f);
		kDialog.PlayEquipPageRightAni(iEquipPage + 1, true);
				
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipPage(iEquipPage + 1);
		kDialog.SetEquipPage(iEquipPage + 1, (int)eEquipPageType.eEquip_Max);
		
		m_bEquipPageAni = false;
	
		SetEquipCharInfo();
		yield return new WaitForSeconds(1.5f);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.EquipPageSort();
		
		m_kPlayerCameraQuadList[iEquipPage + 1].SetActive(true);
		kDialog.ShowEquipPage(iEquipPage + 1);
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		kDialog.m_bBtnActive = true;
	}
	
	/// <summary>
	/// Restores the remembered sort type for the slot's category: weapon, pet (either pet slot) or
	/// defence. It raises the icon flag and hides the equip dialog; OnFinishedAni then opens the
	/// item list for this slot.
	/// </summary>
	private void OnEquipIcon(int a_iEquipType){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null){
			return;
		}
		
		m_iItemListType = a_iEquipType;
		
		if(m_iItemListType == (int)eEquipType.eWeapon){
			m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWeaponSortType;
		}else if(m_iItemListType == (int)eEquipType.ePet || m_iItemListType == (int)eEquipType.ePet_2){
			m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iPetSortType;
		}else{
			m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iDefenseSortType;
		}
		
		m_iItemListType = a_iEquipType;
		m_bEquipIconClick = true;
		AllActivePlayerQuad(false);
		kDialog.HideAni();
	}
	
	/// <summary>
	/// Ignored while the zoom dialog is open. Otherwise it moves the camera from the old page to
	/// the dragged-to page, saves that page, and refreshes the stats.
	/// </summary>
	private void OnFinishedPageDrag(int a_iPageIndex){
		AfDialogEquip kDialog = GetDialogEquip();
		if(kDialog == null || m_kDialogCharacterZoom == null)
		{
			return;	
		}
		
		if(m_kDialogCharacterZoom.gameObject.activeSelf)
		{
			return;
		}
		
		int iPrevEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		ActivePlayerCamera(iPrevEquipPage, false);
		
		ActivePlayerCamera(a_iPageIndex, true);
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipPage(a_iPageIndex);
		kDialog.SetEquipPage(a_iPageIndex, (int)eEquipPageType.eEquip_Max);
		
		SetEquipCharInfo();
	}
	
	private void OnPlayerBtn(int a_iIndex)
	{
		ShowCharacterZoom(a_iIndex);
	}
	
	/// <summary>
	/// Replaces the page's normal camera with its zoom camera and quad, and remembers the page for
	/// the OK button.
	/// </summary>
	private void ShowCharacterZoom(int a_iIndex)
	{
		if(m_kDialogCharacterZoom == null){
			return;	
		}
		
		iPlayerIndex = a_iIndex;
		ActivePlayerCamera(iPlayerIndex, false);
		ActivePlayerZoomCamera(iPlayerIndex, true);
		m_kDialogCharacterZoom.SetActive(true);
		m_kDialogCharacterZoom.OkBtnDelegates(OnCharacterZoomOkBtn);
		m_kDialogCharacterZoom.ShowAni(a_iIndex, false);
	}
	
	/// <summary>
	/// Restores the normal camera for the remembered page and hides the zoom view before the
	/// dialog's hide animation.
	/// </summary>
	private void OnCharacterZoomOkBtn(){
		ActivePlayerCamera(iPlayerIndex, true);
		ActivePlayerZoomCamera(iPlayerIndex, false);
		
		m_kDialogCharacterZoom.HideAni();
	}
		
	private void ActivePlayerCamera(int a_iIndex, bool a_bActive){
		m_kPlayerCameraList[a_iIndex].SetActive(a_bActive);
	}
	
	/// <summary>
	/// Delayed toggle of one page quad. It runs as a coroutine, so StopAllCoroutines in the page
	/// buttons cancels it before it fires.
	/// </summary>
	private IEnumerator ActivePlayerQuad(float a_fWaitTime, int a_iIndex, bool a_bActive){
		yield return new WaitForSeconds(a_fWaitTime);
		m_kPlayerCameraQuadList[a_iIndex].SetActive(a_bActive);
	}
	
	/// <summary>
	/// Switches a page's zoom camera and its quad together.
	/// </summary>
	private void ActivePlayerZoomCamera(int a_iIndex, bool a_bActive){
		m_kPlayerCameraZoomList[a_iIndex].SetActive(a_bActive);
		m_kPlayerCameraZoomQuadList[a_iIndex].SetActive(a_bActive);
	}
	
	/// <summary>
	/// Toggles every page camera and every page quad together.
	/// </summary>
	public void AllActivePlayerCamera(bool a_bActive){
		for(int i = 0; i < m_kPlayerCameraList.Count; i++)
		{
			m_kPlayerCameraList[i].SetActive(a_bActive);
		}
		
		for(int i = 0; i < m_kPlayerCameraQuadList.Count; i++)
		{
			m_kPlayerCameraQuadList[i].SetActive(a_bActive);
		}
	}
	
	public void AllActivePlayerZoomCamera(bool a_bActive){
		for(int i = 0; i < m_kPlayerCameraZoomList.Count; i++)
		{
			m_kPlayerCameraZoomList[i].SetActive(a_bActive);
		}
		
		for(int i = 0; i < m_kPlayerCameraZoomQuadList.Count; i++)
		{
			m_kPlayerCameraZoomQuadList[i].SetActive(a_bActive);
		}
	}
	
	public void AllActivePlayerQuad(bool a_bActive){
		for(int i = 0; i < m_kPlayerCameraQuadList.Count; i++)
		{
			m_kPlayerCameraQuadList[i].SetActive(a_bActive);
		}
	}

	
	/// <summary>
	/// Runs when the equip dialog finishes hiding, checking flags in order. The show flag is only
	/// cleared. An icon click opens that slot's item list. The skill button opens skill info. With
	/// no flag set, it returns to the inventory menu and resorts the inventory.
	/// </summary>
	private void OnFinishedAni(){
		if(m_bShowDialogEquip){
			m_bShowDialogEquip = false;
		}else if(m_bEquipIconClick){
			m_bEquipIconClick = false;
			HideEquipUI();
			StartCoroutine(ShowItemList(m_iItemListType));
		}else if(m_bSkillInfoClick){
			m_bSkillInfoClick = false;
			
			HideEquipUI();
			ShowSkillInfo();
		}else{
			m_kLogic.ShowInventoryMenu();
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
		}
	}
		
	/// <summary>
	/// Hides the list without setting m_bItemListClick, so OnFinishedItemListHideAni returns to the
	/// equip screen.
	/// </summary>
	public void OnItemListBackBtn(){
		AfDialogItemList kDialog = GetDialogItemList();
		if(kDialog == null){
			return;
		}
		
		kDialog.HideAni();
	}
		
	/// <summary>
	/// Ignored while a release is still rebuilding. Writing -1 as the guid clears a slot. If the
	/// equipped body's index is 40000 or more, releasing pants goes through UnEquipItem, and
	/// releasing that body clears both body and pants. The change then goes through
	/// ChangeEuqipItem, and FinishedChangeEuqipItem hides the list.
	/// </summary>
	private void OnItemListReleaseBtn()
	{
		if(m_bEquipReleaseClick)
		{
			return;	
		}
				
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		//갑옷 Set 아이템의 경우 바지도 장착 해제
		if(m_iItemListType == (int)eEquipType.ePants)
		{
			AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(iEquipPage, (int)eEquipType.eBody);
			if(kData.m_iIndex >= 40000)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem(iEquipPage, m_iItemListType);
			}else
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, m_iItemListType, -1);
			}
		}else if(m_iItemListType == (int)eEquipType.eBody)
		{
			AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(iEquipPage, (int)eEquipType.eBody);
			if(kData.m_iIndex >= 40000)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, m_iItemListType, -1);	//바지도 decal로 no change
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, (int)eEquipType.ePants, -1);	//바지도 decal로 no change
			}else
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, m_iItemListType, -1);
			}				
		}else
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, m_iItemListType, -1);
		}
		
		ChangeEuqipItem(iEquipPage);
		m_bChangeEquipItem = true;
		m_bEquipReleaseClick = true;
	}

	/// <summary>
	/// Steps the category's saved sort type to the next entry in its cycle, wrapping at the end.
	/// For the weapon cycle [0..5, eCost2], 5 becomes eCost2 and eCost2 becomes 0. A saved type not
	/// in the cycle stays unchanged. The result is saved back to the global var and the list is
	/// rebuilt.
	/// </summary>
	private void OnItemListSortBtn(){
		List<int> kList = null;
		if(m_iItemListType == (int)eEquipType.eWeapon){
			m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWeaponSortType;
			kList = m_iWeaponSortTypeList;
		}else if(m_iItemListType == (int)eEquipType.ePet || m_iItemListType == (int)eEquipType.ePet_2){
			m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iPetSortType;
			kList = m_iPetSortTypeList;
		}else{
			m_iSortIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iDefenseSortType;
			kList = m_iDefenseSortTypeList;
		}
		
		for(int i = 0; i < kList.Count; i++)
		{
			if(m_iSortIndex != kList[i])
			{
				continue;	
			}
			
			if(kList.Count <= (i + 1))
			{
				m_iSortIndex = kList[0];
			}else
			{
				m_iSortIndex = kList[i + 1];
			}
			
			break;
		}
			
		if(m_iItemListType == (int)eEquipType.eWeapon){
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWeaponSortType = m_iSortIndex;
		}else if(m_iItemListType == (int)eEquipType.ePet || m_iItemListType == (int)eEquipType.ePet_2){
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iPetSortType = m_iSortIndex;
		}else{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iDefenseSortType = m_iSortIndex;
		}
		
		ReflashItemList();
	}

	/// <summary>
	/// Maps the tapped dialog index to a guid. The first pet slot has no release entry, so the
	/// index is used as is. Other slots, including the second pet slot, skip the leading release
	/// entry with index - 1. The list dialog hides, and OnFinishedItemListHideAni opens the
	/// matching info dialog.
	/// </summary>
	private void OnItemListIconBtn(int a_iIndex){
		m_bItemListClick = true;
		
		List<long> kList = GetItemList(m_iItemListType);
		if(kList == null){return;}
		if(kList.Count < a_iIndex){return;}
		
		m_lItemListGuid = 0L;
		if(m_iItemListType == (int)eEquipType.ePet){
			m_lItemListGuid = kList[a_iIndex];
		}else{
			m_lItemListGuid = kList[a_iIndex - 1];
		}
		
		AfDialogItemList kDialog = GetDialogItemList();
		kDialog.HideAni();
	}
	
	/// <summary>
	/// Opens pet or item info for the tapped guid when an icon was tapped. Any other hide, such as
	/// back or release, closes the list and returns to the equip screen.
	/// </summary>
	private void OnFinishedItemListHideAni(){
		if(m_bItemListClick){
			m_bItemListClick = false;
			if(m_iItemListType == (int)eEquipType.ePet || m_iItemListType == (int)eEquipType.ePet_2){
				ShowPetInfo(m_lItemListGuid);
			}else{
				ShowItemInfo(m_lItemListGuid);
			}
		}else{
			HideItemList();
			ShowEquipUI();
		}
	}
		
	/// <summary>
	/// After an equip, returns to the equip screen and clears the equip flag. After OK, replays the
	/// list without rebuilding it.
	/// </summary>
	private void OnFinishedItemInfoHideAni(){
		HideItemInfo();
		if(m_bEquipClick){
			m_bEquipClick = false;
			ShowEquipUI();
		}else{
			ShowOnlyAniItemList();
		}
	}
	
	private void OnItemInfoOkBtn(){
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null){
			return;
		}
		
		kDialog.HideAni();
	}
		
	/// <summary>
	/// Ignored while an equip is still rebuilding. Pants equipped under a body with index 40000 or
	/// more clear the body slot. An item with index 40000 or more unequips pants. A normal body
	/// replacing such a body clears pants. The flag is raised before ChangeEuqipItem so
	/// FinishedChangeEuqipItem closes item info when loading ends.
	/// </summary>
	private void OnItemInfoEquipBtn(){
		if(m_bEquipClick){
			return;
		}
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lShowItemInfoGuid);
		if(kData == null){
			return;
		}
		
		if(kData.m_iEquipType == (int)eEquipType.ePants)
		{
			AfItemData kTempData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem((int)eEquipType.eBody);
			if(kTempData.m_iIndex >= 40000)
			{
				int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost(iEquipPage);
				iEquipCost -= kTempData.m_iCost;
				iEquipCost -= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipCost(iEquipPage, (int)eEquipType.ePants);
				iEquipCost += kData.m_iCost;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem((int)eEquipType.eBody, 0);
			}
		}else if(kData.m_iIndex >= 40000)
		{
			int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost(iEquipPage);
			iEquipCost -= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipCost(iEquipPage, (int)eEquipType.eBody);
			iEquipCost -= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipCost(iEquipPage, (int)eEquipType.ePants);
			iEquipCost += kData.m_iCost;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem((int)eEquipType.ePants);
		}else if(kData.m_iEquipType == (int)eEquipType.eBody)
		{
			AfItemData kTempData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem((int)eEquipType.eBody);
			if(kTempData.m_iIndex >= 40000)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem((int)eEquipType.ePants, 0);
			}
		}
		
		m_bEquipClick = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(kData.m_iEquipType, kData.m_lGuid);
		ChangeEuqipItem(iEquipPage);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Equip, false, 0.0f, 0.0f);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
	}
	
	/// <summary>
	/// Projects the page total after swapping the shown item into its slot: total - current slot
	/// cost + new cost. It returns true if that is within the cost limit. For example, 40 - 10 + 15
	/// = 45 fits a limit of 50. It returns false when the shown guid does not resolve.
	/// </summary>
	private bool CheckItemCost(){
		bool bCheck = false;
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lShowItemInfoGuid);
		if(kData != null){
			int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost(iEquipPage);
			
			int iItemCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipCost(iEquipPage, kData.m_iEquipType);
			iEquipCost = iEquipCost - iItemCost;
			iEquipCost += kData.m_iCost;
	
			if(iEquipCost <= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost){
				bCheck = true;
			}
		}
		
		return bCheck;
	}
	
	/// <summary>
	/// Turns off the pet camera and hides the dialog. After an equip it returns to the equip
	/// screen; otherwise it replays the list.
	/// </summary>
	private void OnFinishedPetInfoHideAni(){
		m_kLogic.SetActivePetCamera(false);
		HidePetInfo();
		if(m_bPetEquipClick){
			m_bPetEquipClick = false;
			ShowEquipUI();
		}else{
			ShowOnlyAniItemList();   
		}
	}
	
	/// <summary>
	/// Validates the pick, removes the pet mannequin, and starts the slide-out. It writes the shown
	/// pet into the open slot on the current page, and the slide-out handler then returns to the
	/// equip screen.
	/// </summary>
	private void OnPetInfoEquipBtn(){
		if(CheckPetEquip() == false){
			return;
		}
		
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null){
			return;
		}
		
		HidePet();
		kDialog.HidePositionAni();
		m_bPetEquipClick = true;
		
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, m_iItemListType, m_lShowPetInfoGuid);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
	}
	
	/// <summary>
	/// Both pet slots of a page may not hold pets with the same pet index. Equipping into slot 1
	/// the guid already in slot 2 frees slot 2 and succeeds. A different guid with the same index
	/// shows message string 10163 and fails. For slot 2, any pet with slot 1's index is refused,
	/// including the same guid.
	/// </summary>
	private bool CheckPetEquip()
	{
		bool bCheck = true;
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage());
		AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lShowPetInfoGuid);
		
		
		if(m_iItemListType == (int)eEquipType.ePet){
			AfPetData kTempData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kList[(int)eEquipType.ePet_2]);
			if(kTempData != null)
			{
				if(kData.m_lGuid == kTempData.m_lGuid)	//펫1과 펫2 같은 펫을 장착시 풀어준다
				{
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iEquipPage, (int)eEquipType.ePet_2, 0);
				}else if(kData.m_iIndex == kTempData.m_iIndex)	//펫1과 펫2는 같은 index의 펫이 장착될 수 없다
				{
					string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10163);
					MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
					return bCheck = false;
				}
			}
		}else
		{
			AfPetData kTempData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kList[(int)eEquipType.ePet]);
			if(kTempData != null)
			{
				if(kData.m_iIndex == kTempData.m_iIndex)	//펫1과 펫2는 같은 index의 펫이 장착될 수 없다
				{
					string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10163);
					MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kText);
					return bCheck = false;
				}
			}
		}
		
		return bCheck;
	}
	
	/// <summary>
	/// Removes the pet mannequin and slides the dialog out without setting the equip flag, so the
	/// hide handler replays the item list.
	/// </summary>
	private void OnPetInfoBackBtn(){
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null){
			return;
		}
		
		HidePet();
		kDialog.HidePositionAni();
	}
}
