/*
 * Runs the inventory screen. It lists pets, weapons, defense gear or enhance materials from the
 * shared inventory manager, in the order of a per-tab sort list. A tap toggles an entry into a
 * sell selection of up to 10 uids, with a running price. A long press opens a detail dialog for
 * favoriting or, for materials, a description. Favor and sell requests go out through the protocol
 * object, and the replies come back through the public Ret* methods, which update the lists and
 * flags that the hide-animation callbacks read later. SetLogic must be called before ShowUI,
 * because every dialog getter returns null until the logic is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One component holds all inventory state, so the inventory, detail and sell dialogs share one
/// sell selection and one set of sort choices.
/// </summary>
public class AfItemInventory : MonoBehaviour {
	/// <summary>
	/// These values match the raw ints in m_iTabType: SetInventoryInfo casts to this enum, while
	/// GetSortList and OnSortBtn switch on 0 to 3 in the same order.
	/// </summary>
	private enum eTabType {
		ePet = 0,
		eWeapon,
		eDefense,
		eMaterials,
	}

	/// <summary>
	/// Supplies every dialog through the getters below; while it is null the getters return null
	/// and most handlers stop early.
	/// </summary>
	private AfInventoryLogic m_kLogic = null;
	private AfInventoryProtocol m_kProtocol = null;

	/// <summary>
	/// Index of the selected tab, set by OnTabBtn and passed to the dialog's SetTabSelete.
	/// </summary>
	private int m_iTabType = 0;
	/// <summary>
	/// Sum of the sell coin of every uid in m_kSellList. OnIconBtn adds or subtracts it,
	/// RetSellList subtracts each sold entry, and cancel, back or a fully successful sale reset it
	/// to 0.
	/// </summary>
	private int m_iTotalSellPrice = 0;
	/// <summary>
	/// The press flags and guids are set by OnPressIconBtn and read in OnFinishedHideAni once the
	/// inventory hide animation ends; the guids then stay as the target of the detail and favor
	/// calls.
	/// </summary>
	private bool m_bPressPetIcon = false;
	private bool m_bPressItemIcon = false;
	private long m_lPressPetGuid = 0;
	private long m_lPressItemGuid = 0;

	/// <summary>
	/// Set by RetFavorPet or RetItemFavor with the row index of the changed entry, so the detail
	/// dialog's hide callback refreshes that one icon once.
	/// </summary>
	private bool m_bChangeFavor = false;
	private int m_iChangeFavorListIndex = 0;

	/// <summary>
	/// Made true by a favor reply when the current sort value is 1; the hide callback then rebuilds
	/// the whole list through ShowUI instead of only replaying the animation.
	/// </summary>
	private bool m_bSortFavor = false;

	/// <summary>
	/// Set true before SendSellList starts; any failed reply in RetSellList clears it, which moves
	/// the end of the send onto the partial-result path.
	/// </summary>
	private bool m_bAllSendSell = false;

	/// <summary>
	/// Cycle orders used by OnSortBtn, filled once by SetUp.
	/// </summary>
	private List<int> m_kPetSortList = new List<int>();
	private List<int> m_kWeaponSortList = new List<int>();
	private List<int> m_kDefenseSortList = new List<int>();
	private List<int> m_kMaterialsSortList = new List<int>();

	/// <summary>
	/// Public so the protocol side can set them during a sell request; SendSellList clears both
	/// before its loop and checks them after each request.
	/// </summary>
	public bool m_bSendError = false;
	public bool m_bCoinFull = false;

	/// <summary>
	/// Busy flag: true while a sell batch or an item favor request is in flight, and the item favor
	/// and sell OK handlers return early while it is set.
	/// </summary>
	public bool m_bSend = false;

	/// <summary>
	/// Each starting value is a member of its tab's cycle list: 5 is in the pet and weapon lists, 7
	/// in the defense list and 1 in the materials list. OnSortBtn would not advance a value missing
	/// from its list.
	/// </summary>
	private int m_iPetSort = 5;
	private int m_iWeaponSort = 5;
	private int m_iDefenseSort = 7;
	private int m_iMaterialsSort = 1;

	/// <summary>
	/// Stops SetUp from appending the cycle values again on every ShowUI call.
	/// </summary>
	private bool m_bSetUp = false;

	/// <summary>
	/// Uids chosen for sale, in tap order. Position plus one is the number shown on the icon, and
	/// OnIconBtn caps the count at 10. Switching tabs does not clear it, so it can hold pets, items
	/// and materials together.
	/// </summary>
	private List<long> m_kSellList = new List<long>();
	/// <summary>
	/// Uids that the server accepted during the current SendSellList run, removed from m_kSellList
	/// only after the loop has finished.
	/// </summary>
	private List<long> m_kRemoveSellList = new List<long>();

	//-----------------------------------------------------------------------------

	public void SetLogic(AfInventoryLogic a_kLogic, AfInventoryProtocol a_kProtocol) {
		// If either argument is null the call is ignored and any earlier references are kept.
		if(a_kLogic == null || a_kProtocol == null) return;
		m_kLogic = a_kLogic;
		m_kProtocol = a_kProtocol;
	}
	//-----------------------------------------------------------------------------

	private void SetUp() {
		if(m_bSetUp) return;
		// Pet cycle becomes 0,1,2,3,4,5,7,8.
		for(int i=0; i<6; ++i) {
			m_kPetSortList.Add(i);
		}
		m_kPetSortList.Add(7);
		m_kPetSortList.Add(8);
		// Weapon cycle becomes 0,1,2,3,4,5,8.
		for(int i=0; i<6; ++i) {
			m_kWeaponSortList.Add(i);
		}
		m_kWeaponSortList.Add(8);
		// Defense cycle starts at 1, giving 1,2,3,4,7,8.
		for(int i=1; i<5; ++i) {
			m_kDefenseSortList.Add(i);
		}
		m_kDefenseSortList.Add(7);
		m_kDefenseSortList.Add(8);

		// Materials hold only 1 and 0, so the sort button toggles between the two.
		m_kMaterialsSortList.Add(1);
		m_kMaterialsSortList.Add(0);
		m_bSetUp = true;
	}
	//-----------------------------------------------------------------------------

	private AfDialogInventory GetDialogInventory() {
		// All four getters follow one pattern: take the dialog from the logic, activate it and
		// call its SetUp on every call. Even a caller that only wants to hide the dialog activates
		// it first.
		AfDialogInventory kDialogPart = null;
		if(m_kLogic != null) {
			kDialogPart = m_kLogic.m_kDialogInventory;
			kDialogPart.SetActive(true);
			kDialogPart.SetUp();
		}
		return kDialogPart;
	}
	//-----------------------------------------------------------------------------

	private AfDialogItemInfo GetDialogItemInfo() {
		AfDialogItemInfo kDialogPart = null;
		if(m_kLogic != null) {
			kDialogPart = m_kLogic.m_kDialogItemInfo;
			kDialogPart.SetActive(true);
			kDialogPart.SetUp();
		}
		return kDialogPart;
	}
	//-----------------------------------------------------------------------------

	private AfDialogPetInfo GetDialogPetInfo() {
		AfDialogPetInfo kDialogPart = null;
		if(m_kLogic != null) {
			kDialogPart = m_kLogic.m_kDialogPetInfo;
			kDialogPart.SetActive(true);
			kDialogPart.SetUp();
		}
		return kDialogPart;
	}
	//-----------------------------------------------------------------------------

	private AfDialogSell GetDialogSell() {
		AfDialogSell kDialogPart = null;
		if(m_kLogic != null) {
			kDialogPart = m_kLogic.m_kDialogSell;
			kDialogPart.SetActive(true);
			kDialogPart.SetUp();
		}
		return kDialogPart;
	}
	//-----------------------------------------------------------------------------

	public void ShowUI() {
		// Order: cycle lists, then button callbacks, then the row build coroutine, which resumes
		// after a yield, so rows arrive after ShowAni has started. The sell count and price are
		// pushed straight away.
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		SetUp();
		kDialog.SetActive(true);
		SetInventoryDelegates();
		StartCoroutine(SetInventoryInfo());
		SetSellInfo();
		kDialog.ShowAni();
	}
	
	/// <summary>
	/// Shows the dialog again without rebuilding rows or registering callbacks again; used after a
	/// detail dialog closes when the order cannot have changed.
	/// </summary>
	public void ShowOnlyAniUI() {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		kDialog.SetActive(true);
		kDialog.ShowAni();
	}

	//-----------------------------------------------------------------------------

	private IEnumerator SetInventoryInfo() {
		// Defers the build by one yield, so a tab tap or ShowUI returns before any rows are made.
		yield return new WaitForSeconds(0.0f);

		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) yield break;
		// The full build clears with true and ends with AllItemAdd; the refresh path clears with
		// false and ends with AllItemReflash.
		kDialog.RemoveAllItemInfo(true);

		kDialog.SetTabSelete(m_iTabType);

		bool IsRead = false;
		string kSortName = string.Empty;
		// Row a of the dialog stands for kList[a]; OnIconBtn and OnPressIconBtn look uids up by
		// that index, so both lists must come from the same sort call.
		List<long> kList = GetSortList(m_iTabType);
		switch((eTabType)m_iTabType) {
		case eTabType.ePet:
			DialogAddPet(kList, m_iPetSort);
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iPetSort);
			// Rows are built before the read state changes, so each row's m_bNew comes from the
			// current data. When IsReadPet reports true, the identify request is sent and awaited,
			// then the flags are cleared locally and the lobby menu is updated.
			IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadPet();
			if(IsRead == true) {
				yield return StartCoroutine(m_kProtocol.SendIdentifyPetAll());
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllPet();
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			break;
		case eTabType.eWeapon:
			DialogAddItem(kList, m_iWeaponSort);
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iWeaponSort);
			// Weapons are checked as inventory type 0 but the server is sent 1.
			IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem(0);
			if(IsRead == true) {
				yield return StartCoroutine(m_kProtocol.SendIdentifyItemAll(1));
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType(0);
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			break;
		case eTabType.eDefense:
			DialogAddItem(kList, m_iDefenseSort);
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iDefenseSort);
			// Defense covers item types 1, 2 and 3. Any one reporting true causes a single request
			// with 2, and then all three types are marked read.
			IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem(1);
			if(IsRead == false) IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem(2);
			if(IsRead == false) IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem(3);
			if(IsRead == true) {
				yield return StartCoroutine(m_kProtocol.SendIdentifyItemAll(2));
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType(1);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType(2);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType(3);
				MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			}
			break;
		case eTabType.eMaterials:
			DialogAddMaterials(kList);
			// The full build takes the materials label from GetEnhaceMaterialsSortName, while
			// SetRefreshInventoryInfo uses GetSortName with 6 or 2.
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhaceMaterialsSortName(m_iMaterialsSort);
			if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsNewCount() > 0) {
				yield return StartCoroutine(m_kProtocol.SendIdentifyMaterialAll());
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllEnhanceMaterials();
			}
			break;
		}
		kDialog.SetSortBtnName(kSortName);
		kDialog.AllItemAdd();
	}


	/// <summary>
	/// Rebuilds rows from the current sort at once, with no yield and no read marking. Used after a
	/// sort change, a deselect or a sell cancel.
	/// </summary>
	private void SetRefreshInventoryInfo() {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		kDialog.RemoveAllItemInfo(false);
		string kSortName = string.Empty;
		List<long> kList = GetSortList(m_iTabType);
		switch((eTabType)m_iTabType) {
		case eTabType.ePet:
			DialogAddPet(kList, m_iPetSort);
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iPetSort);
			break;
		case eTabType.eWeapon:
			DialogAddItem(kList, m_iWeaponSort);
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iWeaponSort);
			break;
		case eTabType.eDefense:
			DialogAddItem(kList, m_iDefenseSort);
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iDefenseSort);
			break;
		case eTabType.eMaterials:
			DialogAddMaterials(kList);
			// Materials sort 0 shows label 6, and any other value (in practice 1) shows label 2.
			if(m_iMaterialsSort == 0) {
				kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(6);
			} else {
				kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(2);
			}
			break;
		}
		kDialog.SetSortBtnName(kSortName);
		kDialog.AllItemReflash();
	}
	//-----------------------------------------------------------------------------

	private void DialogAddMaterials(List<long> a_kList) {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;

		// Uids with no materials data are skipped, so no row is added for them.
		for(int i=0; i<a_kList.Count; ++i) {
			AfEnhanceMaterialsData kEnhaceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(a_kList[i]);
			if(kEnhaceMaterialsData == null) continue;
			AfItemInfo kItemInfo = new AfItemInfo();
			kItemInfo.m_eLabelType = AfItemInfo.eLabelType.eValus;
			kItemInfo.m_kIconName = kEnhaceMaterialsData.m_kIconName;
			kItemInfo.m_kIconBgName = kEnhaceMaterialsData.m_kIconNameBG;
			// Material rows always use equip type 7, grade 0 and no favor, and stay active since
			// they cannot be equipped; the sell dialog uses 7 as well.
			kItemInfo.m_iEquipType = 7;
			kItemInfo.m_iGrade = 0;
			kItemInfo.m_bLike = false;
			kItemInfo.m_bEquipGrid = false;
			kItemInfo.m_bEquipActive = true;
			kItemInfo.m_bNew = kEnhaceMaterialsData.m_bNew;
			kItemInfo.m_kText0 = string.Empty;
			kItemInfo.m_kText1 = string.Empty;

			// Selection number is the uid's position in m_kSellList plus one, so the third
			// selected uid shows 3; unselected rows keep AfItemInfo's default.
			for(int j=0; j<m_kSellList.Count; ++j) {
				if(kEnhaceMaterialsData.m_lUid == m_kSellList[j]) {
					kItemInfo.m_iSeleteNumber = j+1;
					break;
				}
			}
			kDialog.AddItemInfo(kItemInfo);
		}
	}
	//-----------------------------------------------------------------------------

	private void DialogAddItem(List<long> a_kItemList, int a_iSortType) {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;

		for(int i=0; i<a_kItemList.Count; ++i) {
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kItemList[i]);
			if(kItemData == null) continue;
			AfItemInfo kItemInfo = new AfItemInfo();
			kItemInfo.m_eLabelType = GetLabelType(a_iSortType);
			kItemInfo.m_kIconName = kItemData.m_kIconName;
			kItemInfo.m_kIconBgName = kItemData.m_kIconBgName;
			kItemInfo.m_iEquipType = kItemData.m_iEquipType;
			kItemInfo.m_iGrade = kItemData.m_iGradeType;
			kItemInfo.m_bLike = kItemData.m_bFavor;
			// Equipped rows get the equipped grid and are marked not active.
			kItemInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kItemData.m_lGuid);
			kItemInfo.m_bEquipGrid = kItemInfo.m_bEquip;
			kItemInfo.m_bEquipActive = !kItemInfo.m_bEquip;
			kItemInfo.m_bNew = kItemData.m_bNew;

			for(int j=0; j<m_kSellList.Count; ++j) {
				if(kItemData.m_lGuid == m_kSellList[j]) {
					kItemInfo.m_iSeleteNumber = j+1;
					break;
				}
			}

			// Only equip type 0 (weapons) shows an attribute, taken from the first entry of the
			// list.
			if(kItemData.m_iEquipType == 0) {
				kItemInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
			}

			// A plus count of 3 gives "+3", and 0 leaves the text empty.
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
			string kPlusStr = string.Empty;
			if(iPlusCount > 0) kPlusStr = "+" + iPlusCount.ToString();

			// The sort value chooses the number shown: 8 sell coin, 9 food exp truncated (12.9
			// shows 12), 7 HP, 0 attack, anything else the level string. 0, 7, 8 and 9 are exactly
			// the values GetLabelType maps to eValus.
			switch(a_iSortType) {
			case 8:
				kItemInfo.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
				break;
			case 9:
				int iSomeBodyExp = (int)kItemData.m_fFoodExp;
				kItemInfo.m_kText0 = iSomeBodyExp.ToString();
				break;
			case 7:
				kItemInfo.m_kText0 = kItemData.m_iHp.ToString();
				break;
			case 0:
				kItemInfo.m_kText0 = kItemData.m_iAttack.ToString();
				break;
			default:
				kItemInfo.m_kText0 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString((int)kItemData.m_iLv, kItemData.m_iMaxLv);
				break;
			}
			kItemInfo.m_kText1 = kPlusStr;
		
			kDialog.AddItemInfo(kItemInfo);
		}
	}
	//-----------------------------------------------------------------------------

	private void DialogAddPet(List<long> a_kItemList, int a_iSortType) {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;

		for(int i=0; i<a_kItemList.Count; ++i) {
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kItemList[i]);
			if(kPetData == null) continue;
			AfItemInfo kItemInfo = new AfItemInfo();
			kItemInfo.m_eLabelType = GetLabelType(a_iSortType);
			kItemInfo.m_kIconName = kPetData.m_kIconName;
			kItemInfo.m_kIconBgName = kPetData.m_kIconBgName;
			// Pet rows always use equip type 4, the same number GetSortList passes for pets, and
			// always take the first attribute.
			kItemInfo.m_iEquipType = 4;
			kItemInfo.m_iGrade = kPetData.m_iGradeType;
			kItemInfo.m_bLike = kPetData.m_bFavor;
			kItemInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kPetData.m_lGuid);
			kItemInfo.m_bEquipGrid = kItemInfo.m_bEquip;
			kItemInfo.m_bEquipActive = !kItemInfo.m_bEquip;
			kItemInfo.m_bNew = kPetData.m_bNew;

			for(int j=0; j<m_kSellList.Count; ++j) {
				if(kPetData.m_lGuid == m_kSellList[j]) {
					kItemInfo.m_iSeleteNumber = j+1;
					break;
				}
			}
			kItemInfo.m_iAttribute = kPetData.m_iAttributeTypeList[0];

			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData.m_lGuid);
			string kPlusStr = string.Empty;
			if(iPlusCount > 0) kPlusStr = "+" + iPlusCount.ToString();

			// Same mapping as for items, with pet fields: 7 reads m_iAddCharHp and 9 reads
			// m_fPercentFoodExp.
			switch(a_iSortType) {
			case 8:
				kItemInfo.m_kText0 = kPetData.m_iPercentSellCoin.ToString();
				break;
			case 9:
				int iSomeBodyExp = (int)kPetData.m_fPercentFoodExp;
				kItemInfo.m_kText0 = iSomeBodyExp.ToString();
				break;
			case 7:
				kItemInfo.m_kText0 = kPetData.m_iAddCharHp.ToString();
				break;
			case 0:
				kItemInfo.m_kText0 = kPetData.m_iAttack.ToString();
				break;
			default:
				kItemInfo.m_kText0 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString((int)kPetData.m_iLv, kPetData.m_iMaxLv);
				break;
			}
			kItemInfo.m_kText1 = kPlusStr;
			kDialog.AddItemInfo(kItemInfo);
		}
	}
	//-----------------------------------------------------------------------------

	private void SetSellInfo() {
		// Pushes the selection count and m_iTotalSellPrice to the footer; call it after any change
		// to either.
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		int iCount = m_kSellList.Count;
		kDialog.SetSellSelectCount(iCount);
		kDialog.SetSellPrice(m_iTotalSellPrice);
	}
	
	private void SetInventoryDelegates() {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		// Handlers are found by method name on this GameObject, so renaming one of these private
		// methods means changing its string here too.
		kDialog.HideAniDelegates(gameObject, "OnFinishedHideAni");
		kDialog.BackBtnDelegates(gameObject, "OnBackBtn");
		kDialog.SortBtnDelegates(gameObject, "OnSortBtn");
		kDialog.TabBtnDelegates(gameObject, "OnTabBtn");
		// eIndex makes the icon callbacks pass a row index, which is why OnIconBtn and
		// OnPressIconBtn take an int.
		kDialog.IconBtnDelegates(gameObject, "OnIconBtn", AfDialogInventory.eDelegatesType.eIndex);
		kDialog.IconBtnPressDelegates(gameObject, "OnPressIconBtn", AfDialogInventory.eDelegatesType.eIndex);
		kDialog.SellBtnDelegates(gameObject, "OnSellOkBtn");
		kDialog.SellCancelBtnDelegates(gameObject, "OnSellCancelBtn");
	}
	//-----------------------------------------------------------------------------

	private List<long> GetSortList(int a_iTabType) {
		// Returns null for a tab outside 0 to 3, and callers index into the result without
		// checking.
		List<long> kList = null;
		switch(a_iTabType) {
		case 0:
			// Pets are asked for as type 4 and weapons as type 0, the numbers that also appear as
			// m_iEquipType; defense and materials have their own queries.
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iPetSort);
			break;
		case 1:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, m_iWeaponSort);
			break;
		case 2:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList(m_iDefenseSort);
			break;
		case 3:
			kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(m_iMaterialsSort);
			break;
		}
		return kList;
	}
	//-----------------------------------------------------------------------------

	private AfItemInfo.eLabelType GetLabelType(int a_iSortType) {
		// Values outside the listed cases, such as 11, fall back to eLvType.
		AfItemInfo.eLabelType eType = AfItemInfo.eLabelType.eLvType;
		switch(a_iSortType) {
		case 1: case 2: case 3: case 5:
		case 6: case 10:
			eType = AfItemInfo.eLabelType.eLvType;
			break;
		case 4:
			eType = AfItemInfo.eLabelType.eGrade;
			break;
		case 0:
		case 7:
		case 8:
		case 9:
			eType = AfItemInfo.eLabelType.eValus;
			break;
		}
		return eType;
	}
	//-----------------------------------------------------------------------------

	private void ShowPetInfo() {
		// Hides every dialog through the logic and turns the pet camera on;
		// OnFinishedPetInfoHideAni turns it off again. Fields and callbacks are set before the
		// position animation plays.
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null) return;
		m_kLogic.AllHideDialog();
		m_kLogic.SetActivePetCamera(true);
		kDialog.SetActive(true);
		SetPetInfo();
		SetPetInfoDeletes();
		kDialog.ShowPositionAni();
	}

	private void ShowPetMannequin(int a_iPetIndex) {
		// The table lookup only checks that the index exists. The mannequin needs a scene object
		// named "3D_PetObject".
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kPetData == null) return;

		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);

	}
	//-----------------------------------------------------------------------------

	private void SetPetInfo() {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null) return;
		// m_lPressPetGuid was stored by OnPressIconBtn; if the pet is gone the dialog stays active
		// but unfilled.
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lPressPetGuid);
		if(kPetData == null) return;
		ShowPetMannequin(kPetData.m_iIndex);

		string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		kDialog.SetTitle(kString);
		kDialog.SetElement(kPetData.m_iAttributeTypeList[0]);

		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lPressPetGuid);
		kDialog.SetName(kPetData.m_kName, iPlusCount);
		kDialog.SetLv((int)kPetData.m_iLv, kPetData.m_iMaxLv);
		kDialog.SetCost(kPetData.m_iCost);
		kDialog.SetGrade(kPetData.m_iGradeType);
		kDialog.SetLv((int)kPetData.m_iLv, kPetData.m_iMaxLv);

		string kFriendlyStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		float fRetio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		string kFrienldyExpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		kDialog.SetFriendly(kFriendlyStr, fRetio, kFrienldyExpText, false);

		kDialog.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kPetData.m_iIndex));

		// At max level the exp bar is hidden. Otherwise the ratio is exp / (exp + remaining), so
		// 30 exp with 70 remaining fills 0.3.
		if((int)kPetData.m_iLv == kPetData.m_iMaxLv) {
			kDialog.ShowMaxLv(true);
		} else {
			kDialog.ShowMaxLv(false);
			kDialog.SetNextLvUpExp((int)kPetData.m_iRemainExp);
			float fExpRatio = (float)kPetData.m_iExp / (float)(kPetData.m_iExp + kPetData.m_iRemainExp);
			kDialog.SetProgressBarExp(fExpRatio);
		}

		string kStates = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kPlusStr = string.Empty;
		// Each stat line adds a bonus from AfPlusTable, keyed by equip type 4, grade, stat and
		// plus level, shown as "+N". HP and attack are cast to int, while critical keeps its float
		// text.
		if(kPetData.m_iPlusHp > 0) {
			int iPlusVlaus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eHP, kPetData.m_iPlusHp);
			kPlusStr = iPlusVlaus.ToString();
			kPlusStr = "+" + kPlusStr;
		}
		kDialog.SetValue(0, kStates, kPetData.m_iAddCharHp, kPlusStr);

		kStates = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kPlusStr = string.Empty;
		if(kPetData.m_iPlusAttack > 0) {
			int iPlusVlaus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eAttack, kPetData.m_iPlusAttack);
			kPlusStr = iPlusVlaus.ToString();
			kPlusStr = "+" + kPlusStr;
		}
		kDialog.SetValue(1, kStates, kPetData.m_iAttack, kPlusStr);

		kStates = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kPlusStr = string.Empty;
		if(kPetData.m_iPlusCritcal > 0) {
			float iPlusVlaus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eCritical, kPetData.m_iPlusCritcal);
			kPlusStr = iPlusVlaus.ToString();
			kPlusStr = "+" + kPlusStr;
		}
		kDialog.SetValue(2, kStates, kPetData.m_iCritcal, kPlusStr);

		kDialog.SetPetDesc(kPetData.m_kDesc);

		if(kPetData.m_bFavor == true) {
			kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eUnLike);
		} else {
			kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eLike);
		}
		// Both skill slots start as empty and the loop shows a slot only when its skill is found
		// in the skill table.
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);
		for(int i=0; i<kPetData.m_kSkillList.Count; ++i) {
			int iIndex = (int)kPetData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
			if(kSkillInfo == null) continue;
			kDialog.ShowNotSkill(i, false);
			kDialog.SetSkillInfo(i, kSkillInfo.kName, (int)kPetData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv, kSkillInfo.kDesc);
			kDialog.ShowSkillProgressBar(i, true);

			// A maxed skill gets a full bar. Otherwise the bar is exp over exp plus remaining, and
			// it is 0 when nothing remains, so it never divides by zero there.
			bool bSkilMaxLv = ((int)kPetData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
			
			if(bSkilMaxLv == true) {
				kDialog.SetSkillProgressBar(i, 1.0f);
				kDialog.ShowSkillMaxLv(i, true);
			} else {
				kDialog.ShowSkillMaxLv(i, false);
				float fRatio = 0.0f;
				if((int)kPetData.m_kSkillList[i].iRamainExp > 0) {
					fRatio = (float)kPetData.m_kSkillList[i].iExp / (float)(kPetData.m_kSkillList[i].iExp + kPetData.m_kSkillList[i].iRamainExp);
				}
				kDialog.SetSkillProgressBar(i, fRatio);
			}
		}
	}
	//-----------------------------------------------------------------------------

	private void SetPetInfoDeletes() {
		// The pet dialog takes delegates directly, where the inventory dialog takes method names.
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null) return;
		kDialog.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		kDialog.BackBtnDeletes(OnPetInfoBack);
		kDialog.LikeBtnDeletes(OnPetLikeBtn);
		kDialog.UnLikeBtnDeletes(OnPetUnLikeBtn);
		kDialog.OkBtnDeletes(null);
		kDialog.EquipBtnDeletes(null);
		kDialog.OkBtnDeletes(null);
	}
	//-----------------------------------------------------------------------------

	private void HidePetMannequin() {
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}
	//-----------------------------------------------------------------------------

	private void HidePetInfo() {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null) return;
		kDialog.gameObject.SetActive(false);
	}
	//-----------------------------------------------------------------------------

	private void ShowItemInfo() {
		// Works from m_lPressItemGuid. If the item is missing the method returns before the dialog
		// is reset or shown.
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null) return;

		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lPressItemGuid);
		if(kItemData == null) return;
		kDialog.gameObject.SetActive(true);

		kDialog.ResetDialog();
		if(kItemData.m_bFavor == true) {
			kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eUnLike);
		} else {
			kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eLike);
		}

		// The callbacks are registered again each time the dialog opens, mixing a name-based hide
		// and OK handler with delegate-based like handlers.
		kDialog.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
		kDialog.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");
		kDialog.LikeBtnDelegates(OnItemInfoLikeBtn, OnItemInfoUnLikeBtn);

		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_lPressItemGuid);
		kDialog.SetItemName(kItemData.m_kName, iPlusCount);
		kDialog.SetItemLv((int)kItemData.m_iLv, kItemData.m_iMaxLv);
		kDialog.SetGrade(kItemData.m_iGradeType);
		kDialog.SetItemDesc(kItemData.m_kDesc);
		kDialog.SetCost(kItemData.m_iCost);

		// Only weapons (equip type 0) pass their first attribute to the icon; every other type
		// passes 0.
		int element = 0;
		if(kItemData.m_iEquipType == 0) {
			element = kItemData.m_iAttributeTypeList[0];
		}
		kDialog.SetItemIcon(kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_kIconName, kItemData.m_kIconBgName, element);

		// The next-level exp is set even at max level; only the bar and the max marker depend on
		// the level check.
		kDialog.SetNextLvUpExp((int)kItemData.m_iRemainExp);
		if((int)kItemData.m_iLv == kItemData.m_iMaxLv) {
			kDialog.ShowMaxLv(true);
		} else {
			float fExpRatio = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
			kDialog.SetProgressBarExp(fExpRatio);
			kDialog.ShowMaxLv(false);
		}

		// Equip type 0 shows attack and critical; every other type shows HP only.
		if(kItemData.m_iEquipType == 0) {
			SetItemInfoWeaponValus(kItemData);
		} else {
			SetItemInfoDefenseValus(kItemData);
		}
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);
		for(int i=0; i<kItemData.m_kSkillList.Count; ++i) {
			int iIndex = (int)kItemData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
			if(kSkillInfo == null) continue;
			kDialog.ShowNotSkill(i, false);
			// The item dialog's SetSkill takes the description before the levels, unlike the pet
			// dialog's SetSkillInfo.
			kDialog.SetSkill(i, kSkillInfo.kName, kSkillInfo.kDesc, (int)kItemData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv);

			bool bSkilMaxLv = ((int)kItemData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
			kDialog.ShowSkillMaxLv(i, bSkilMaxLv);

			kDialog.ShowSkillProgressBar(i, true);
			if(bSkilMaxLv == false) {
				float fRatio = 0.0f;
				if((int)kItemData.m_kSkillList[i].iRamainExp > 0) {
					fRatio = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
				}
				kDialog.SetSkillProgressBar(i, fRatio);
			} else {
				kDialog.SetSkillProgressBar(i, 1.0f);
			}
		}
		kDialog.ShowAni();
	}
	//-----------------------------------------------------------------------------

	private void SetItemInfoWeaponValus(AfItemData a_kItemData) {
		if(a_kItemData == null) return;
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null) return;
		string kStates = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kPlusStr = string.Empty;
		if(a_kItemData.m_iPlusAttack > 0) {
			kPlusStr = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack)).ToString();
			kPlusStr = "+" + kPlusStr;
		}
		kDialog.SetItemValue(0, kStates, a_kItemData.m_iAttack, kPlusStr);

		kStates = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kPlusStr = string.Empty;
		if(a_kItemData.m_iPlusCritcal > 0) {
			kPlusStr = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal).ToString();
			kPlusStr = "+" + kPlusStr;
		}
		kDialog.SetItemValue(1, kStates, a_kItemData.m_iCritcal, kPlusStr);
	}
	//-----------------------------------------------------------------------------

	private void SetItemInfoDefenseValus(AfItemData a_kItemData) {
		if(a_kItemData == null) return;
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null) return;
		string kStates = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kPlusStr = string.Empty;
		if(a_kItemData.m_iPlusHp > 0) {
			kPlusStr = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp)).ToString();
			kPlusStr = "+" + kPlusStr;
		}
		kDialog.SetItemValue(0, kStates, a_kItemData.m_iHp, kPlusStr);
	}
	//-----------------------------------------------------------------------------

	private void HideItemInfo() {
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null) return;
		kDialog.gameObject.SetActive(false);
	}
	//-----------------------------------------------------------------------------

	private void ShowSell() {
		// Darkens the screen behind the sell dialog; onMsgSellCancel and the end of a fully
		// successful send hide it again.
		AfDialogSell kDialog = GetDialogSell();
		if(kDialog == null) return;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		kDialog.SetActive(true);
		kDialog.HideAniDelegate(OnFinishedSellHideAni);
		kDialog.SetBtnDelegate(onMsgSellOk, onMsgSellCancel);
		SetMsgSellInfo();
		kDialog.ShowAni();
	}

	/// <summary>
	/// Gives the Android back button back to the inventory once the sell dialog has closed.
	/// </summary>
	private void OnFinishedSellHideAni() {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		kDialog.SetAndroidBackBtnDelegate();
	}

	/// <summary>
	/// Looks each uid up as an item, then a pet, then a material, and the first match wins.
	/// m_iIndex is the position in the sell list, so a uid that matches nothing leaves its slot
	/// unfilled.
	/// </summary>
	private void SetMsgSellInfo() {
		AfDialogSell kDialog = GetDialogSell();
		if(kDialog == null) return;
		kDialog.ResetDialog();
		kDialog.SetGetCoin(m_iTotalSellPrice);
		
		for(int i=0; i<m_kSellList.Count; ++i) {
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kSellList[i]);
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kSellList[i]);
			AfEnhanceMaterialsData kEnhanceMatrialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kSellList[i]);

			if(kItemData != null) {
				AfSellIconInfo kIconInfo = new AfSellIconInfo();
				kIconInfo.m_iIndex = i;
				kIconInfo.m_kIconName = kItemData.m_kIconName;
				kIconInfo.m_kIconBgName = kItemData.m_kIconBgName;
				kIconInfo.m_kIconBgName = kItemData.m_kIconBgName;
				kIconInfo.m_iEquipType = kItemData.m_iEquipType;
				if(kItemData.m_iEquipType == 0) {
					kIconInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
				}
				kIconInfo.m_iGrade = kItemData.m_iGradeType;
				kIconInfo.m_iLv = (int)kItemData.m_iLv;
				kIconInfo.m_iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_kSellList[i]);
				kDialog.SetSellIcon(kIconInfo);
			} else if(kPetData != null) {
				AfSellIconInfo kIconInfo = new AfSellIconInfo();
				kIconInfo.m_iIndex = i;
				kIconInfo.m_kIconName = kPetData.m_kIconName;
				kIconInfo.m_kIconBgName = kPetData.m_kIconBgName;
				kIconInfo.m_iEquipType = 4;
				kIconInfo.m_iAttribute = kPetData.m_iAttributeTypeList[0];
				kIconInfo.m_iGrade = kPetData.m_iGradeType;
				kIconInfo.m_iLv = (int)kPetData.m_iLv;
				kIconInfo.m_iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_kSellList[i]);
				kDialog.SetSellIcon(kIconInfo);
			} else if(kEnhanceMatrialsData != null) {
				AfSellIconInfo kIconInfo = new AfSellIconInfo();
				kIconInfo.m_iIndex = i;
				kIconInfo.m_kIconName = kEnhanceMatrialsData.m_kIconName;
				kIconInfo.m_kIconBgName = kEnhanceMatrialsData.m_kIconNameBG;
				kIconInfo.m_iEquipType = 7;
				kIconInfo.m_iGrade = 0;
				kIconInfo.m_iLv = 0;
				kIconInfo.m_iPlusCount = 0;
				kDialog.SetSellIcon(kIconInfo);
			}
		}
	}
	//-----------------------------------------------------------------------------

	private void OnFinishedHideAni() {
		// Runs when the inventory hide animation ends; the press flags choose what opens next. A
		// plain back, with neither flag set, returns to the inventory menu.
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog != null) kDialog.SetActive(false);

		if(m_bPressPetIcon == true) {
			// The flag is cleared before the coroutine starts, so a later plain hide does not
			// reopen the detail dialog.
			m_bPressPetIcon = false;
			StartCoroutine(CheckNewPet());
		} else if(m_bPressItemIcon == true) {
			m_bPressItemIcon = false;
			StartCoroutine(CheckNewItem());
		} else {
			if(m_kLogic == null) return;
			m_kLogic.ShowInventoryMenu();
		}
	}

	/// <summary>
	/// Opens the pet detail one yield after the inventory has been deactivated.
	/// </summary>
	IEnumerator CheckNewPet() {
		yield return new WaitForSeconds(0.0f);
		ShowPetInfo();
	}
	//-----------------------------------------------------------------------------

	private void OnBackBtn() {
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		kDialog.HideAni();
		m_kSellList.Clear();
		m_iTotalSellPrice = 0;
	}
	//-----------------------------------------------------------------------------

	private void OnSortBtn() {
		List<int> kList = null;
		int iSortType = 0;
		switch(m_iTabType) {
		case 0:
			kList = m_kPetSortList;
			iSortType = m_iPetSort;
			break;
		case 1:
			kList = m_kWeaponSortList;
			iSortType = m_iWeaponSort;
			break;
		case 2:
			kList = m_kDefenseSortList;
			iSortType = m_iDefenseSort;
			break;
		case 3:
			kList = m_kMaterialsSortList;
			iSortType = m_iMaterialsSort;
			break;
		}
		for(int i=0; i<kList.Count; ++i) {
			if(iSortType != kList[i]) continue;
			if(kList.Count <= i+1) {
				iSortType = kList[0];
			} else {
				iSortType = kList[i+1];
			}
			break;
		}
		switch(m_iTabType) {
		case 0:
			m_iPetSort = iSortType;
			break;
		case 1:
			m_iWeaponSort = iSortType;
			break;
		case 2:
			m_iDefenseSort = iSortType;
			break;
		case 3:
			m_iMaterialsSort = iSortType;
			break;
		}
		SetRefreshInventoryInfo();
	}
	//-----------------------------------------------------------------------------

	private void OnTabBtn(int a_iIndex) {
		// Changing tabs keeps the sell selection, so picks from several tabs can be sold together.
		m_iTabType = a_iIndex;
		StartCoroutine(SetInventoryInfo());
	}
	//-----------------------------------------------------------------------------

	private void OnIconBtn(int a_iIndex) {
		// Tapping an icon toggles its uid in the sell selection and moves its price in or out of
		// the total.
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		List<long> kList = GetSortList(m_iTabType);
		// Takes the uid from a fresh sort list, relying on the dialog rows being in that same
		// order.
		long lUid = kList[a_iIndex];
		
		bool bAdd = false;

		for(int i=0; i<m_kSellList.Count; ++i) {
			if(lUid == m_kSellList[i]) {
				bAdd = true;
				break;
			}
		}

		int iSellCoin = 0;
		// Tab 0 prices come from pet data, tab 3 from the material's m_iSale, and tabs 1 and 2
		// from item data.
		if(m_iTabType == 0) {
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(lUid);
			if(kPetData == null) return;
			iSellCoin = kPetData.m_iPercentSellCoin;
		} else if(m_iTabType == 3) {
			AfEnhanceMaterialsData kMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(lUid);
			iSellCoin = kMaterialsData.m_iSale;
		} else {
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(lUid);
			if(kItemData == null) return;
			iSellCoin = kItemData.m_iPercentSellCoin;
		}
		// A deselect needs a full refresh because later numbers shift: removing the 2nd of 4 makes
		// the old 3rd and 4th show 2 and 3. A select only appends, so one icon is redrawn.
		if(bAdd == true) {
			m_iTotalSellPrice -= iSellCoin;
			m_kSellList.Remove(lUid);
			SetRefreshInventoryInfo();
		} else {
			// Once 10 uids are selected further taps are ignored, with no change to the price or
			// icons.
			if(m_kSellList.Count == 10) return;
			m_iTotalSellPrice += iSellCoin;
			m_kSellList.Add(lUid);
			AfItemInfo kItemInfo = kDialog.GetItemInfo(a_iIndex);
			kItemInfo.m_iSeleteNumber = m_kSellList.Count;
			kDialog.RefreshItemIcon(a_iIndex);
		}
		SetSellInfo();
	}
	//-----------------------------------------------------------------------------

	private void OnPressIconBtn(int a_iIndex) {
		// An index past the end of the sort list is ignored.
		List<long> kList = GetSortList(m_iTabType);
		if(kList.Count <= a_iIndex) return;
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		// Materials open a description popup over the inventory. Pets and items first hide the
		// inventory and store their guid, and the detail dialog opens from OnFinishedHideAni.
		if(m_iTabType == 3) {
			ShowMaterials(kList[a_iIndex]);
		} else {
			kDialog.HideAni();
			if(m_iTabType == 0) {
				m_lPressPetGuid = kList[a_iIndex];
				m_bPressPetIcon = true;
			} else {
				m_lPressItemGuid = kList[a_iIndex];
				m_bPressItemIcon = true;
			}
		}
	}
	private void ShowMaterials(long a_lUid) {
		AfDialogMaterialsDesc kDialog = m_kLogic.m_kDialogMaterialsDesc;  
		AfEnhanceMaterialsData kMaterials = MonoSingletonPersistent<AfGlobalData>.Instance.
			m_kInventoryManager.GetEnhanceMaterialsData(a_lUid);
		// Nothing opens when the material or its dialog is missing.
		if(kMaterials == null || kDialog == null) return;
		kDialog.SetActive(true);
		kDialog.HideAniDeldgate(OnFinishedMaterialsDescHideAni);
		kDialog.SetName(kMaterials.m_kName);
		kDialog.SetDesc(kMaterials.m_kDesc);
		kDialog.SetIcon(kMaterials.m_kIconName, kMaterials.m_kIconNameBG);
		kDialog.ShowAni();
	}
	//-----------------------------------------------------------------------------

	void OnFinishedMaterialsDescHideAni(){
		// Gives the Android back button back to the inventory after the materials popup closes.
		AfDialogInventory kDialog = GetDialogInventory();
		if(kDialog == null) return;
		kDialog.SetAndroidBackBtnDelegate();
	}

	/// <summary>
	/// Opens the item detail one yield after the inventory has been deactivated.
	/// </summary>
	IEnumerator CheckNewItem() {
		yield return new WaitForSeconds(0.0f);
		ShowItemInfo();
	}
	//-----------------------------------------------------------------------------

	private void OnSellOkBtn() {
		// With nothing selected the sell button does nothing.
		if(m_kSellList.Count == 0) return;
		ShowSell();
	}
	//-----------------------------------------------------------------------------

	private void OnSellCancelBtn() {
		// Drops every selection and zeroes the price, then refreshes the rows to clear their
		// numbers and updates the footer.
		m_kSellList.Clear();
		m_iTotalSellPrice = 0;
		SetRefreshInventoryInfo();
		SetSellInfo();
	}
	//-----------------------------------------------------------------------------

	private void OnPetInfoBack() {
		// Starts the pet dialog's exit; OnFinishedPetInfoHideAni runs once the position animation
		// ends.
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null) return;
		HidePetMannequin();
		kDialog.HidePositionAni();
	}
	//-----------------------------------------------------------------------------

	private void OnPetLikeBtn() {
		StartCoroutine(SendFavorPet(true));
	}
	//-----------------------------------------------------------------------------

	private void OnPetUnLikeBtn() {
		StartCoroutine(SendFavorPet(false));
	}
	//-----------------------------------------------------------------------------

	IEnumerator SendFavorPet(bool a_bLike) {
		// Only sends and waits; the protocol side reports the result through RetFavorPet. Unlike
		// the item path, this path does not set m_bSend.
		yield return StartCoroutine(m_kProtocol.SendFavorPet(m_lPressPetGuid, a_bLike));
	}
	//-----------------------------------------------------------------------------

	public void RetFavorPet() {
		// Runs after a favor reply. It sets the button from the pet's stored favor flag, sorts
		// again, finds the pet's new row in the current tab's list and updates that row's like
		// flag. A pet sort of 1 marks the whole list for a rebuild when the dialog closes.
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lPressPetGuid);
		if(kDialog != null && kPetData != null) {
			if(kPetData.m_bFavor == true) {
				kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eUnLike);
			} else {
				kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eLike);
			}
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			AfDialogInventory kInventoryDialog = GetDialogInventory();
			List<long> kList = GetSortList(m_iTabType);
			for(int i=0; i<kList.Count; ++i) {
				if(m_lPressPetGuid == kList[i]) {
					m_iChangeFavorListIndex = i;
					AfItemInfo kItemInfo = kInventoryDialog.GetItemInfo(i);
					kItemInfo.m_bLike = kPetData.m_bFavor;
					break;
				}
			}
			if(m_iPetSort == 1) {
				m_bSortFavor = true;
			} else {
				m_bSortFavor = false;
			}
			m_bChangeFavor = true;
		}
	}
	//-----------------------------------------------------------------------------

	void OnFinishedPetInfoHideAni() {
		// Reads the flags left by RetFavorPet: rebuild or just reshow, then redraw the changed
		// icon once. Without a favor reply the flags stay false.
		m_kLogic.SetActivePetCamera(false);
		if(m_bSortFavor == true) {
			ShowUI();
		} else {
			ShowOnlyAniUI();
		}
		m_bSortFavor = false;
		if(m_bChangeFavor == true) {
			m_bChangeFavor = false;
			AfDialogInventory kDialog = GetDialogInventory();
			kDialog.RefreshItemIcon(m_iChangeFavorListIndex);
		}
	}
	void OnFinishedItemInfoHideAni() {
		// Mirrors the pet hide callback, also deactivating the item dialog first.
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog != null) kDialog.SetActive(false);
		if(m_bSortFavor == true) {
			ShowUI();
		} else {
			ShowOnlyAniUI();
		}
		m_bSortFavor = false;
		if(m_bChangeFavor == true) {
			m_bChangeFavor = false;
			AfDialogInventory kDialogInventory = GetDialogInventory();
			kDialogInventory.RefreshItemIcon(m_iChangeFavorListIndex);
		}
	}
	//-----------------------------------------------------------------------------

	void OnItemInfoOkBtn() {
		// Closing works through the hide animation, so OnFinishedItemInfoHideAni still runs.
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null) return;
		kDialog.HideAni();
	}
	//-----------------------------------------------------------------------------
	
	void OnItemInfoLikeBtn() {
		// m_bSend blocks repeated taps until RetItemFavor clears it.
		if(m_bSend == true) return;
		StartCoroutine(SendItemFavor(true));
	}
	//-----------------------------------------------------------------------------

	void OnItemInfoUnLikeBtn() {
		if(m_bSend == true) return;
		StartCoroutine(SendItemFavor(false));
	}
	//-----------------------------------------------------------------------------

	IEnumerator SendItemFavor(bool a_bFavor) {
		// The flag stays set after the coroutine ends; only RetItemFavor clears it.
		m_bSend = true;
		yield return StartCoroutine(m_kProtocol.SendFavorItem(m_lPressItemGuid, a_bFavor));
	}
	//-----------------------------------------------------------------------------
	
	public void RetItemFavor() {
		// Same steps as RetFavorPet for items. The sort that decides a full rebuild is the weapon
		// sort when tab 1 is shown, otherwise the defense sort. m_bSend is cleared even when the
		// dialog or item is missing.
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lPressItemGuid);
		if(kDialog != null && kItemData != null) {
			if(kItemData.m_bFavor == true) {
				kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eUnLike);
			} else {
				kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eLike);
			}
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			AfDialogInventory kInventoryDialog = GetDialogInventory();
			List<long> kList = GetSortList(m_iTabType);
			for(int i=0; i<kList.Count; ++i) {
				if(m_lPressItemGuid == kList[i]) {
					m_iChangeFavorListIndex = i;
					AfItemInfo kItemInfo = kInventoryDialog.GetItemInfo(i);
					kItemInfo.m_bLike = kItemData.m_bFavor;
					break;
				}
			}

			int iSortType = 0;
			if(m_iTabType == 1) {
				iSortType = m_iWeaponSort;
			} else {
				iSortType = m_iDefenseSort;
			}

			if(iSortType == 1) {
				m_bSortFavor = true;
			} else {
				m_bSortFavor = false;
			}
			m_bChangeFavor = true;
		}
		m_bSend = false;
	}
	//-----------------------------------------------------------------------------

	void onMsgSellOk() {
		// Stops at the first item or pet in the selection that is favorited or has grade 4 or
		// more, and asks for confirmation: OK continues to SendSellList, cancel returns to the
		// sell dialog. Materials are never checked.
		if(m_bSend == true) return;
		for(int i=0; i<m_kSellList.Count; ++i) {
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kSellList[i]);
			if(kItemData != null) {
				if(kItemData.m_bFavor == true || 4 <= kItemData.m_iGradeType) {
					string kErrorMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10032);
					string kOkBtnStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
					string kCancelBtnStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
					MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kErrorMsg, kOkBtnStr, kCancelBtnStr, 
						OnMsgBoxFavorOk, OnMsgBoxFavorCancel);
					return;
				}				
			} else {
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kSellList[i]);
				if(kPetData != null) {
					if(kPetData.m_bFavor == true || 4 <= kPetData.m_iGradeType) {
						string kErrorMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10032);
						string kOkBtnStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
						string kCancelBtnStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
						MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kErrorMsg, kOkBtnStr, kCancelBtnStr, 
							OnMsgBoxFavorOk, OnMsgBoxFavorCancel);
						return;
					}
				}
			}
		}
		// Started by name, like OnMsgBoxFavorOk.
		m_bAllSendSell = true;
		StartCoroutine("SendSellList");
	}
	//-----------------------------------------------------------------------------

	void OnMsgBoxFavorOk() {
		m_bAllSendSell = true;
		StartCoroutine("SendSellList");
	}
	//-----------------------------------------------------------------------------

	void OnMsgBoxFavorCancel() {
		// Gives the Android back button back to the sell dialog after the confirmation box is
		// dismissed.
		AfDialogSell kDialog = GetDialogSell();
		if(kDialog == null) return;
		kDialog.SetAndroidBackBtnDelegate();
	}
	//-----------------------------------------------------------------------------

	void onMsgSellCancel() {
		AfDialogSell kDialog = GetDialogSell();
		if(kDialog == null) return;
		// Removes the darkening and closes the sell dialog without touching the selection.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		kDialog.HideAni();
	}
	//-----------------------------------------------------------------------------

	IEnumerator SendSellList() {
		// Sends one request per selected uid, each awaited before the next, and replies reach
		// RetSellList while the requests run. A uid held as an item is sold as an item, one with
		// pet data as a pet, and anything else as a material.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
		m_bSend = true;
		m_kRemoveSellList.Clear();
		m_bCoinFull = false;
		m_bSendError = false;
		for(int i=0; i<m_kSellList.Count; ++i) {
			if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsHaveItem(m_kSellList[i]) == true) {
				yield return StartCoroutine(m_kLogic.m_kInventoryProtocol.SendSellItem(m_kSellList[i]));
			} else if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kSellList[i]) != null) {
				yield return StartCoroutine(m_kLogic.m_kInventoryProtocol.SendSellPet(m_kSellList[i]));
			} else {
				yield return StartCoroutine(m_kLogic.m_kInventoryProtocol.SendSellMaterial(m_kSellList[i]));
			}
			// A send error aborts the batch: the loading indicator closes and the message box
			// leads to OnError, which restarts from the download scene.
			if(m_bSendError == true) {
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
				string kErrorMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorMsg, OnError);
				yield break;
			}
			// When coins are full the loop stops and the remaining uids are not sent.
			if(m_bCoinFull == true) {
				break;
			}
		}
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();

		// Sold uids are removed only after the loop, because the loop indexes m_kSellList;
		// removing inside it would skip entries.
		for(int i=0; i<m_kRemoveSellList.Count; ++i) {
			m_kSellList.Remove(m_kRemoveSellList[i]);
		}
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
		// If every reply succeeded the selection, price and dialogs reset and the list is rebuilt.
		// Otherwise a message is shown and the sell dialog is refilled with the unsold uids.
		if(m_bAllSendSell == true) {
			m_iTotalSellPrice = 0;
			m_kSellList.Clear();
			AfDialogSell kDialog = GetDialogSell();
			if(kDialog != null) {
				kDialog.HideAni();
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
			}
			StartCoroutine(SetInventoryInfo());
			SetSellInfo();
		} else {
			string kErrorMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10207);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorMsg);
			SetMsgSellInfo();
		}
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		m_bSend = false;
	}
	//-----------------------------------------------------------------------------

	public void RetSellList(bool a_bSend, long a_lGuid) {
		// On success the price is subtracted before the removal calls, since lookups after
		// RemoveItem, RemovePet or RemoveEnhanceMaterials would no longer find the entry. All
		// three removals are called, and the uid is queued for removal from m_kSellList.
		if(a_bSend == true) {
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_lGuid);
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_lGuid);
			AfEnhanceMaterialsData kMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(a_lGuid);
			if(kItemData != null) {
				m_iTotalSellPrice -= kItemData.m_iPercentSellCoin;
			} else if(kPetData != null) {
				m_iTotalSellPrice -= kPetData.m_iPercentSellCoin;
			} else if(kMaterialsData != null) {
				m_iTotalSellPrice -= kMaterialsData.m_iSale;
			}
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(a_lGuid);
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemovePet(a_lGuid);
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveEnhanceMaterials(a_lGuid);
			m_kRemoveSellList.Add(a_lGuid);
		} else {
			// A single failed reply moves the end of SendSellList onto the partial-result message.
			m_bAllSendSell = false;
		}
	}
	//-----------------------------------------------------------------------------

	private void OnError() {
		// Releases the lobby if its object and component exist, destroys the global data and UI
		// singletons, stops every sound and loads the "DataDownLoad" scene.
		GameObject kLobbyLogicGameObject = GameObject.Find("LobbyLogic");
		if(kLobbyLogicGameObject != null) {
			AfLobbyLogic kLobby = kLobbyLogicGameObject.GetComponent<AfLobbyLogic>();
			if(kLobby != null) {
				kLobby.Release();
			}
		}
		Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
	//-----------------------------------------------------------------------------
}
