/*
 * Runs the pet evolution flow in the inventory UI. It fills a shared item list dialog with pets
 * that pass an evolution-type filter, opens an evolution dialog for the clicked pet, sends the
 * evolution request and, on the reply, puts the reward pet into equipment pages before playing a
 * full-screen production and showing the new pet's info. The list, evolution and pet info dialogs
 * come from the AfInventoryLogic handed in by SetLogic, which has to run before ShowUI. Control
 * moves between dialogs through named callbacks that fire when each hide animation finishes, and
 * m_bIconClick, m_bIconPress and m_bEvolutionBtn decide which screen opens next. Three readiness
 * flags, filled while the evolution dialog is built, gate the send, and m_bSend blocks a second
 * request until the reply arrives.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AfPetEvolution : MonoBehaviour {

	/// <summary>
	/// Source of all three dialogs; it stays null until SetLogic succeeds, and many methods here
	/// return early while it is unset.
	/// </summary>
	private AfInventoryLogic m_kLogic;
	private AfInventoryProtocol m_kProtocol;
	/// <summary>
	/// Public so it can be assigned in the Unity inspector; while it is unassigned, material button
	/// presses do nothing.
	/// </summary>
	public AfDialogEvolutionStoneDesc m_kDialogEvolutionStoneDesc;

	/// <summary>
	/// Guid of the pet clicked in the list; the evolution dialog, the send and the production all
	/// read the base pet through it.
	/// </summary>
	private long m_lSeleteItemGuid;
	/// <summary>
	/// Guid of the long-pressed pet, shown by the eNomal pet info view.
	/// </summary>
	private long m_lBtnPressItemGuid;
	/// <summary>
	/// Set by the click and press handlers and consumed by OnFinishedItemListHideAni, which checks
	/// the click flag first.
	/// </summary>
	private bool m_bIconClick;
	private bool m_bIconPress;

	/// <summary>
	/// Readiness flags computed while the evolution dialog is built: level at max, every stone
	/// count sufficient, enough coin. SendEvolutionPet checks them in that order.
	/// </summary>
	private bool m_bEvolutionMateriaLv;
	private bool m_bEvolutionMateriaOk;
	private bool m_bEvolutionCoinOk;
	/// <summary>
	/// Set once an evolution reply is handled and when the reward info opens; OnHideEvolutionAni
	/// and OnFinishedPetInfoHideAni read it to pick the next screen, and they clear it.
	/// </summary>
	private bool m_bEvolutionBtn;

	/// <summary>
	/// Guid of the reward pet from the server reply, read by the production and the reward info
	/// view.
	/// </summary>
	private long m_lEvoutionGuid;
	/// <summary>
	/// Guids from the reply; kept until EndProduction removes them from the inventory.
	/// </summary>
	private List<long> m_lRemoveGuidList;

	/// <summary>
	/// Current sort key for GetSortList and GetSortName; it starts at 10, the last entry of the
	/// cycle built in SetUp.
	/// </summary>
	private int m_iPetSort = 10;
	private List<int> m_iPetSortList = new List<int>();
	/// <summary>
	/// True from the send until RetEvolutionPet starts; OnEvolutionBtn ignores presses in between.
	/// </summary>
	public bool m_bSend;

	/// <summary>
	/// Selects the pet info title, the guid shown and the matching show/hide animation pair.
	/// </summary>
	private enum ePetInfoShowType
	{
		eNomal,
		eEvolution,
	}

	private ePetInfoShowType m_ePetInfoShowType;
	private bool m_bSetUp;

	/// <summary>
	/// 로직 셋팅
	/// </summary>
	public void SetLogic (AfInventoryLogic a_kLogic, AfInventoryProtocol a_kProtocol) {
		// If either argument is null, the previous references stay unchanged rather than being
		// half replaced.
		if (a_kLogic == null || a_kProtocol == null) {
			return;
		}
		m_kLogic = a_kLogic;
		m_kProtocol = a_kProtocol;
	}

	private void SetUp () {
		// Runs once; without this guard every ShowUI would append the sort keys again.
		if (m_bSetUp == true) {
			return;
		}
		// The cycle becomes 0,1,2,3,4,5,6,7,10.
		for (int iCount=0; iCount<8; iCount++) {
			m_iPetSortList.Add(iCount);
		}
		m_iPetSortList.Add(10);
		m_bSetUp = true;
	}

	public void ShowUI () {
		SetUp();
		// Runs as a coroutine because it may wait on the identify request.
		StartCoroutine(ShowItemList());
	}

	/// <summary>
	/// 진화페트 리스트 불림
	/// </summary>
	private IEnumerator ShowItemList () {
		// The zero-second wait suspends the coroutine, so the rest runs in a later frame rather
		// than inside ShowUI.
		yield return new WaitForSeconds(0.0f);

		if (m_kLogic == null) {
			yield break;
		}

		if (m_kLogic.m_kDialogItemList == null) {
			yield break;
		}

		m_kLogic.m_kDialogItemList.gameObject.SetActive(true);
		m_kLogic.m_kDialogItemList.SetUp();
		// Entries are rebuilt from scratch; SetItemList collects them, but AllItemAdd displays
		// them only after the optional identify round trip.
		m_kLogic.m_kDialogItemList.RemoveAllItemInfo(true);

		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(73);
		m_kLogic.m_kDialogItemList.SetTitle(kText);

		// Callbacks are registered by method name before items are added.
		SetItemListDelegates();
		SetItemList();

		// When IsReadPet reports true, the identify request is awaited before pets are marked read
		// locally and the lobby menu refreshes. The item infos were already built, so they keep
		// the m_bNew values read before this.
		bool bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadPet();
		if (bIsRead == true) {
			yield return StartCoroutine(m_kProtocol.SendIdentifyPetAll());
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllPet();
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		}

		m_kLogic.m_kDialogItemList.AllItemAdd();
		m_kLogic.m_kDialogItemList.ShowAni();
	}

	/// <summary>
	/// 진화페트 리스트 불림(Ani)
	/// </summary>
	private void ShowOnlyAniItemList () {
		// Re-shows the existing list without rebuilding it; used on returns where m_bEvolutionBtn
		// is false.
		if (m_kLogic.m_kDialogItemList == null) {
			return;
		}

		m_kLogic.m_kDialogItemList.gameObject.SetActive(true);
		m_kLogic.m_kDialogItemList.ShowAni();
	}

	/// <summary>
	/// 리스트 정보
	/// </summary>
	private void SetItemList () {
		if (m_kLogic == null) {
			return;
		}
		if (m_kLogic.m_kDialogItemList == null) {
			return;
		}

		// The sort button label follows m_iPetSort.
		string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iPetSort);
		m_kLogic.m_kDialogItemList.SetSortBtnName(kSortName);
		m_kLogic.m_kDialogItemList.SetTabBtnType(AfDialogItemList.eTabType.ePet, 0);

		// Guids are fetched in the current sort order with the same first argument 4 used
		// throughout this file; DialogAddPet then filters them.
		List<long> kItemGuidList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iPetSort);
		DialogAddPet(kItemGuidList, m_iPetSort);
	}

	private void SetItemListDelegates () {
		if (m_kLogic == null) {
			return;
		}
		if (m_kLogic.m_kDialogItemList == null) {
			return;
		}
		m_kLogic.m_kDialogItemList.TabBtnDelegates(null, string.Empty);
		m_kLogic.m_kDialogItemList.SortBtnDelegates(this.gameObject, "OnItemListSortBtn");
		// Click and press callbacks receive the entry index, which the handlers map back to a
		// guid.
		m_kLogic.m_kDialogItemList.IconBtnDelegates(this.gameObject, "OnItemListIconBtn", AfDialogItemList.eDelegatesType.eIndex);
		m_kLogic.m_kDialogItemList.IconBtnPressDelegates(this.gameObject, "OnItemListIconBtnPress", AfDialogItemList.eDelegatesType.eIndex);
		// This hide-animation callback is where the next screen is chosen.
		m_kLogic.m_kDialogItemList.FinishedHideAniDelegates(this.gameObject, "OnFinishedItemListHideAni");
	}

	/// <summary>
	/// 리스트 갱신
	/// </summary>
	private void ReflashBaseItemList () {
		if (m_kLogic == null) {
			return;
		}
		if (m_kLogic.m_kDialogItemList == null) {
			return;
		}

		// Used after a sort change: it clears and refills the entries with the new key.
		m_kLogic.m_kDialogItemList.RemoveAllItemInfo(false);
		string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iPetSort);
		m_kLogic.m_kDialogItemList.SetSortBtnName(kSortName);

		List<long> kItemGuidList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iPetSort);
		DialogAddPet(kItemGuidList, m_iPetSort);
		m_kLogic.m_kDialogItemList.AllItemReflash();
	}

	private void DialogAddPet (List<long> a_kItemList, int a_iSortType) {
		// Skips guids with no pet data and those whose GetEvolutionType is 2. Skipped pets leave
		// no gap, so the display index counts only the kept pets.
		for (int iCount=0; iCount<a_kItemList.Count; iCount++) {
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kItemList[iCount]);
			if (kPetData == null) {
				continue;
			}
			int iEvolutionResult = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(4, a_kItemList[iCount]);
			if (iEvolutionResult == 2) {
				continue;
			}
			AfItemInfo kItemInfo = new AfItemInfo();
			kItemInfo.m_eLabelType = GetLabelType(a_iSortType);
			kItemInfo.m_kIconName = kPetData.m_kIconName;
			kItemInfo.m_kIconBgName = kPetData.m_kIconBgName;
			kItemInfo.m_iEquipType = 4;
			kItemInfo.m_iGrade = kPetData.m_iGradeType;
			kItemInfo.m_bLike = kPetData.m_bFavor;
			kItemInfo.m_bNew = kPetData.m_bNew;
			// Only the first attribute is shown, so every listed pet needs at least one attribute
			// entry.
			kItemInfo.m_iAttribute = kPetData.m_iAttributeTypeList[0];
			kItemInfo.m_bEvolution = true;
			kItemInfo.m_iEvolutionType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(4, a_kItemList[iCount]);
			if (kItemInfo.m_iEvolutionType == 2) {
				kItemInfo.m_bEquipActive = false;
			} else {
				kItemInfo.m_bEquipActive = true;
			}
			// Level text example: at level 12 of 30 it is the word plus "12"; at 30 of 30 it is
			// the word plus "Max".
			string kLvText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
			if (kPetData.m_iLv == kPetData.m_iMaxLv) {
				kLvText = kLvText + "Max";
			} else {
				kLvText = kLvText + kPetData.m_iLv.ToString();
			}
			// A plus count of 3 gives "+3" as the second text; zero leaves it empty.
			int iPetPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData.m_lGuid);
			string kPetPlusText = string.Empty;
			if (iPetPlusCount > 0) {
				kPetPlusText = "+" + iPetPlusCount.ToString();
			}
			// The sort key picks the value text. Key 8 shows sell coin percent, 9 shows food exp
			// percent truncated toward zero (12.9 becomes "12"), 7 shows HP, 0 shows attack, and
			// any other key shows the level text.
			switch (a_iSortType) {
			case 8:
				kItemInfo.m_kText0 = kPetData.m_iPercentSellCoin.ToString();
				break;
			case 9:
				int iPercentFoodExp = (int)kPetData.m_fPercentFoodExp;
				kItemInfo.m_kText0 = iPercentFoodExp.ToString();
				break;
			case 7:
				kItemInfo.m_kText0 = kPetData.m_iAddCharHp.ToString();
				break;
			case 0:
				kItemInfo.m_kText0 = kPetData.m_iAttack.ToString();
				break;
			default:
				kItemInfo.m_kText0 = kLvText;
				break;
			}
			kItemInfo.m_kText1 = kPetPlusText;
			m_kLogic.m_kDialogItemList.AddItemInfo(kItemInfo);
		}
	}

	private AfItemInfo.eLabelType GetLabelType (int a_iSortType) {
		// Keys not listed fall back to eLvType, the same result as the explicit keys 1, 2, 3, 5, 6
		// and 10.
		AfItemInfo.eLabelType eType = AfItemInfo.eLabelType.eLvType;
		switch (a_iSortType) {
		case 1:
		case 2:
		case 3:
		case 5:
		case 6:
		case 10:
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

	private void HideItemList () {
		if (m_kLogic == null) {
			return;
		}

		if (m_kLogic.m_kDialogItemList == null) {
			return;
		}
		m_kLogic.m_kDialogItemList.gameObject.SetActive(false);
	}

	/// <summary>
	/// 진화 화면
	/// </summary>
	private void ShowEvolution () {
		if (m_kLogic == null) {
			return;
		}
		// Order matters: the three setters below each fill one readiness flag for
		// SendEvolutionPet, all from m_lSeleteItemGuid, which OnItemListIconBtn sets before the
		// list hides.
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}
		kDialog.gameObject.SetActive(true);
		kDialog.ResetDialog();
		SetEvolutionDeletes();
		SetBasePetInfo();
		SetEvolutionMateria();
		SetEvolutionPetInfo();
		kDialog.StartAni();
	}

	private void SetEvolutionDeletes () {
		if (m_kLogic == null) {
			return;
		}
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}
		kDialog.HideAniDelegates(this.gameObject, "OnHideEvolutionAni");
		kDialog.BackBtnDelegates(this.gameObject, "OnEvolutionBackBtn");
		kDialog.EvolutionBtnDelegates(this.gameObject, "OnEvolutionBtn");
		kDialog.EvolutionMateriaBtnDelegates(this.gameObject, "OnEvolutionMateriaBtn");
	}

	private void SetBasePetInfo () {
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}
		AfPetData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if (kBaseData == null) {
			return;
		}
		kDialog.SetBaseItemName(kBaseData.m_kName, kBaseData.m_iLv, kBaseData.m_iMaxLv);
		kDialog.SetGrade(kBaseData.m_iGradeType);
		// True only at max level; at 29 of 30 the send stops with message 10033.
		if (kBaseData.m_iLv == kBaseData.m_iMaxLv) {
			m_bEvolutionMateriaLv = true;
		} else {
			m_bEvolutionMateriaLv = false;
		}

		int iPetPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kBaseData.m_lGuid);
		kDialog.SetBaseIcon(4, kBaseData.m_iGradeType, kBaseData.m_iAttributeTypeList[0], iPetPlusCount, kBaseData.m_kIconName, kBaseData.m_kIconBgName);

		string kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kHpPlusText = string.Empty;
		if (kBaseData.m_iPlusHp > 0) {
			// The cast drops the fraction of HP and attack bonuses (12.7 shows "12"); the critical
			// bonus below keeps its float value.
			int iHpPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kBaseData.m_iGradeType, ePlusType.eHP, kBaseData.m_iPlusHp);
			kHpPlusText = iHpPlusValus.ToString();
			kHpPlusText = string.Format("[ffff00]+{0}", kHpPlusText);
		}
		kDialog.SetBaseValus(0, kHpText, kBaseData.m_iAddCharHp.ToString(), kHpPlusText);

		kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kHpPlusText = string.Empty;
		if (kBaseData.m_iPlusAttack > 0) {
			int iHpPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kBaseData.m_iGradeType, ePlusType.eAttack, kBaseData.m_iPlusAttack);
			kHpPlusText = iHpPlusValus.ToString();
			kHpPlusText = string.Format("[ffff00]+{0}", kHpPlusText);
		}
		kDialog.SetBaseValus(1, kHpText, kBaseData.m_iAttack.ToString(), kHpPlusText);

		kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kHpPlusText = string.Empty;
		if (kBaseData.m_iPlusCritcal > 0) {
			float iHpPlusValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kBaseData.m_iGradeType, ePlusType.eCritical, kBaseData.m_iPlusCritcal);
			kHpPlusText = iHpPlusValus.ToString();
			kHpPlusText = string.Format("[ffff00]+{0}", kHpPlusText);
		}
		kDialog.SetBaseValus(2, kHpText, kBaseData.m_iCritcal.ToString(), kHpPlusText);
	}

	private void SetEvolutionMateria () {
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}
		AfPetData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if (kBaseData == null) {
			return;
		}
		AfEvolutionData kEvolutionData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetEvolutionData.GetEvolutionData(kBaseData.m_iIndex);
		if (kEvolutionData == null) {
			return;
		}
		// Starts true, and any stone short of its required count clears it: owning 2 with 3
		// required fails. An empty material list leaves it true.
		m_bEvolutionMateriaOk = true;
		for (int iCount=0, iLoopMax=kEvolutionData.m_kEvolutionMateriaList.Count; iCount<iLoopMax; iCount++) {
			int iStoneIndex = kEvolutionData.m_kEvolutionMateriaList[iCount];
			AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneIndex);
			int iGrade = 0;
			// Stones with iType 1 get grade value 4 for their icon and all others get 6;
			// StartProduction uses the same mapping.
			if (kStoneData.iType == 1) {
				iGrade = 4;
			} else {
				iGrade = 6;
			}
			// The material and count lists are paired by position, so both need the same length.
			kDialog.SetMateriaIcon(iCount,
									kStoneData.kIconName,
									iGrade,
									kStoneData.iCount,
									kEvolutionData.m_kEvolutionMateriaCountList[iCount],
									kStoneData.kName);
			if (kStoneData.iCount < kEvolutionData.m_kEvolutionMateriaCountList[iCount]) {
				m_bEvolutionMateriaOk = false;
			}
		}
	}

	private void SetEvolutionPetInfo () {
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}
		AfPetData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if (kBaseData == null) {
			return;
		}
		AfEvolutionData kEvolutionData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetEvolutionData.GetEvolutionData(kBaseData.m_iIndex);
		if (kEvolutionData == null) {
			return;
		}
		int iRewardIndex = kEvolutionData.m_iEvolutionItemIndex;
		// The reward comes from the pet data table by index, not from owned pets. bTake is
		// IsTakeItem for that index, which RetEvolutionPet records through AddTakeItem.
		AfPetData kRewardData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iRewardIndex);
		if (kRewardData == null) {
			return;
		}
		bool bTake = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItem(iRewardIndex);

		int iPetPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lSeleteItemGuid);
		// The reward title shows level 1 with the reward's max level.
		kDialog.SetRewardTitle(kRewardData.m_kName, 1, kRewardData.m_iMaxLv);
		kDialog.SetEvolutionIcon(bTake, 4, kRewardData.m_iGradeType, kRewardData.m_iAttributeTypeList[0], iPetPlusCount, kRewardData.m_kIconName, kRewardData.m_kIconBgName);

		string kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kHpPlusText = string.Empty;
		if (kBaseData.m_iPlusHp > 0) {
			// The preview applies the base pet's plus counts under the reward's grade, while the
			// base values come from the reward's table m_iBase fields.
			int iHpPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kRewardData.m_iGradeType, ePlusType.eHP, kBaseData.m_iPlusHp);
			kHpPlusText = iHpPlusValus.ToString();
			kHpPlusText = string.Format("[ffff00]+{0}", kHpPlusText);
		}
		kDialog.SetEvolutionValus(0, bTake, kHpText, kRewardData.m_svAddCharHp.m_iBase.ToString(), kHpPlusText);

		kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kHpPlusText = string.Empty;
		if (kBaseData.m_iPlusAttack > 0) {
			int iHpPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kRewardData.m_iGradeType, ePlusType.eAttack, kBaseData.m_iPlusAttack);
			kHpPlusText = iHpPlusValus.ToString();
			kHpPlusText = string.Format("[ffff00]+{0}", kHpPlusText);
		}
		kDialog.SetEvolutionValus(1, bTake, kHpText, kRewardData.m_svAttack.m_iBase.ToString(), kHpPlusText);

		kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kHpPlusText = string.Empty;
		if (kBaseData.m_iPlusCritcal > 0) {
			float iHpPlusValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kRewardData.m_iGradeType, ePlusType.eCritical, kBaseData.m_iPlusCritcal);
			kHpPlusText = iHpPlusValus.ToString();
			kHpPlusText = string.Format("[ffff00]+{0}", kHpPlusText);
		}
		kDialog.SetEvolutionValus(2, bTake, kHpText, kRewardData.m_iCritcal.ToString(), kHpPlusText);

		// Coin cost is max level × 100 × material count; for example 30 × 100 × 3 = 9000.
		int iNeedCoin = kBaseData.m_iMaxLv * 100 * kEvolutionData.m_kEvolutionMateriaList.Count;
		kDialog.SetNeedCoin(iNeedCoin);

		// Both skill slots are reset to empty, then one is filled for each reward skill.
		for (int iCount=0; iCount<2; iCount++) {
			kDialog.SetNotSkill(iCount);
		}
		for (int iCount=0; iCount<kRewardData.m_kSkillList.Count; iCount++) {
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(kRewardData.m_kSkillList[iCount].iIndex);
			kDialog.SetSkillName(iCount, kSkillInfo.kName, kRewardData.m_kSkillList[iCount].iLv, kSkillInfo.iMaxLv);
		}

		// The comparison is strict: with 9000 needed, 9000 coins fails and 9001 passes.
		if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin > iNeedCoin) {
			m_bEvolutionCoinOk = true;
		} else {
			m_bEvolutionCoinOk = false;
		}
	}

	/// <summary>
	/// 진화 패킷
	/// </summary>
	private void SendEvolutionPet () {
		// The first failing check plays the popup sound, shows its message and returns without
		// sending.
		if (m_bEvolutionMateriaLv == false) {
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false);
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10033);
			string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg, kTitle);
			return;
		}
		if (m_bEvolutionMateriaOk == false) {
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false);
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10040);
			string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg, kTitle);
			return;
		}
		if (m_bEvolutionCoinOk == false) {
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false);
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028);
			string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg, kTitle);
			return;
		}
		// Set before the request, so repeated presses are ignored until RetEvolutionPet clears it.
		m_bSend = true;
		m_kProtocol.SendEvolutionPet(m_lSeleteItemGuid);
	}

	/// <summary>
	/// 진화 리시브 패킷
	/// </summary>
	/// <param name="a_RewardPetData">A_ reward pet data.</param>
	/// <param name="a_lRemoveList">A_l remove list.</param>
	public IEnumerator RetEvolutionPet (AfPetData a_RewardPetData, List<long> a_lRemoveList) {
		m_bSend = false;
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			yield break;
		}
		// The reward is added to the inventory first, so later GetPetData(m_lEvoutionGuid) calls
		// find it. Removed pets stay in the inventory until EndProduction.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(a_RewardPetData.m_iIndex);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(a_RewardPetData);

		m_lEvoutionGuid = a_RewardPetData.m_lGuid;
		// This is the caller's list object, not a copy, so EndProduction's Clear empties it too.
		m_lRemoveGuidList = a_lRemoveList;

		// Checks every removed guid against each of five equipment pages. Slot argument 4 pairs
		// with GetPageEquipPet_1 and 5 with GetPageEquipPet_2, both read before any change on that
		// pass.
		for (int iBaseCount=0; iBaseCount<a_lRemoveList.Count; iBaseCount++) {
			for (int iCount=0; iCount<5; iCount++) {
				bool bChangeEquipInfo = false;
				AfPetData kPetData_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPageEquipPet_1(iCount);
				AfPetData kPetData_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPageEquipPet_2(iCount);
				// When slot 1 held the removed pet, the reward takes slot 1. Slot 2 is set to 0 if
				// it holds a pet with the reward's index, so this page does not keep two of that
				// index.
				if (kPetData_1 != null && kPetData_1.m_lGuid == a_lRemoveList[iBaseCount]) {
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iCount, 4, a_RewardPetData.m_lGuid);
					if (kPetData_2 != null && kPetData_2.m_iIndex == a_RewardPetData.m_iIndex) {
						MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iCount, 5, 0);
					}
					bChangeEquipInfo = true;
				} 
				// Checked only when slot 1 did not match. If slot 1 already holds a pet with the
				// reward's index, slot 2 is emptied instead of receiving the reward.
				if (kPetData_2 != null && bChangeEquipInfo == false && kPetData_2.m_lGuid == a_lRemoveList[iBaseCount]) {
					// If slot 1 is empty, slot 2 takes the reward pet's guid, and the page is marked
					// as changed and re-sent.
					if (kPetData_1 != null && kPetData_1.m_iIndex == a_RewardPetData.m_iIndex) {
						MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iCount, 5, 0);
					} else {
						MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(iCount, 5, a_RewardPetData.m_lGuid);
					}
					bChangeEquipInfo = true;
				}
				// Each changed page is sent and awaited before the loop goes on. A page holding
				// two removed guids is sent twice.
				if (bChangeEquipInfo == true) {
					List<long> kEquipItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(iCount);
					yield return StartCoroutine(m_kProtocol.SendChangeEquipData(iCount, kEquipItemList));
				}
			}
		}
		kDialog.EndAni();
		// OnHideEvolutionAni reads this flag to run the production instead of returning to the
		// list.
		m_bEvolutionBtn = true;
	}

	/// <summary>
	/// 진화 연출
	/// </summary>
	public void ShowProduction () {
		// Moves the object named "3D_Camera" to z -3 if it exists and starts a 0.5 s white fade
		// in; StartProduction waits the same 0.5 s before changing the scene.
		GameObject Obj = GameObject.Find("3D_Camera");
		if (Obj != null) {
			Obj.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
		}
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		StartCoroutine(StartProduction());
	}

	private IEnumerator StartProduction () {
		yield return new WaitForSeconds(0.5f);
		// The prefab is loaded asynchronously and awaited; the lobby panels stay hidden until
		// EndProduction restores them.
		ResourceRequest resourcesRequest = Resources.LoadAsync("Prefabs/UI/AfUIControls/FX_EVOLUTION_SKY", typeof(GameObject));
		yield return resourcesRequest;
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Evolution, false);
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		kLobby.m_kDialogCharInfo.SetActive(false);
		kLobby.m_kDialogLobbyMenu.SetActive(false);
		kLobby.m_kDialogBG.SetActive(false);
		GameObject Obj = resourcesRequest.asset as GameObject;
		Obj = Instantiate(Obj) as GameObject;
		Obj.transform.localPosition = new Vector3(0.0f, 10000.0f, 0.0f);
		AfEvolutionProductionControl kControl = Obj.GetComponent<AfEvolutionProductionControl>();
		kControl.Reset();
		// The selected pet is read here, before EndProduction removes the reply's guids from the
		// inventory; the reward icon uses the pet added by RetEvolutionPet.
		AfPetData kSelectPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		AfPetData kEvoutionPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lEvoutionGuid);
		kControl.SetRewardIcon(kEvoutionPet.m_kIconName, kEvoutionPet.m_kIconBgName, kEvoutionPet.m_iGradeType, kEvoutionPet.m_iAttributeTypeList[0]);
		AfEvolutionData kEvolutionData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetEvolutionData.GetEvolutionData(kSelectPet.m_iIndex);
		for (int iCount=0; iCount<kEvolutionData.m_kEvolutionMateriaList.Count; iCount++) {
			// Stone data here comes from AfEvolutionStoneDataTable rather than from the inventory
			// as in the dialog.
			AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(kEvolutionData.m_kEvolutionMateriaList[iCount]);
			if (kStoneData.iType == 1) {
				kControl.SetMatIcon(iCount, kStoneData.kIconName, 4);
			} else {
				kControl.SetMatIcon(iCount, kStoneData.kIconName, 6);
			}
		}
		StartCoroutine(EndProduction());
	}

	private IEnumerator EndProduction () {
		// Timeline: 3 s of production, a 1 s white fade in, then a fade out while the lobby panels
		// come back.
		yield return new WaitForSeconds(3.0f);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(1.0f);
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(1.0f));
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		kLobby.m_kDialogCharInfo.SetActive(true);
		kLobby.m_kDialogLobbyMenu.SetActive(true);
		kLobby.m_kDialogBG.SetActive(true);
		kLobby.UpdataMenuUI();
		// Deletes the consumed pets, clears the list, re-sorts the inventory, then opens the
		// reward view.
		for (int iCount=0; iCount<m_lRemoveGuidList.Count; iCount++) {
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemovePet(m_lRemoveGuidList[iCount]);
		}
		m_lRemoveGuidList.Clear();
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
		ShowEvolutionReward();
	}

	public void ShowEvolutionReward () {
		// Sound follows grade: below 3 normal, 3 or 4 rare, 5 and up gold, so grade 4 plays rare.
		// If the pet is not found, no sound plays but the info view still opens.
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lEvoutionGuid);
		if (kPetData != null) {
			if (kPetData.m_iGradeType < 3) {
				MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Normal, false);
			} else if (kPetData.m_iGradeType < 5) {
				MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Rare, false);
			} else {
				MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Gold, false);
			}
		}
		ShowPetInfo(ePetInfoShowType.eEvolution);
	}

	private void ShowPetInfo (ePetInfoShowType a_eType) {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if (kDialog == null) {
			return;
		}
		// All inventory dialogs are hidden and the pet camera enabled before the info is filled.
		m_kLogic.AllHideDialog();
		m_kLogic.SetActivePetCamera(true);
		kDialog.SetActive(true);
		SetPetInfo(a_eType);
		SetPetInfoDeletes();
		kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
		switch(a_eType) {
		case ePetInfoShowType.eNomal:
			kDialog.ShowPositionAni();
			break;
		case ePetInfoShowType.eEvolution:
			// This makes closing the reward info rebuild the whole list in
			// OnFinishedPetInfoHideAni.
			m_bEvolutionBtn = true;
			kDialog.ShowAlphaAni();
			break;
		}
	}

	/// <summary>
	/// infopet 3D연출
	/// </summary>
	private void ShowPetMannequin (int a_iPetIndex) {
		// The table lookup only validates the index; the mannequin is reinitialised under
		// "3D_PetObject" on every call.
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if (kPetData == null) {
			return;
		}
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}

	private void SetPetInfo (ePetInfoShowType a_eType) {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if (kDialog == null) {
			return;
		}

		string kTitle = string.Empty;
		// The guid stays 0 for unlisted types. m_ePetInfoShowType is updated only when the pet is
		// found, so OnPetInfoBack uses the type of the last pet actually shown.
		long lPetGuid = 0;
		switch(a_eType) {
		case ePetInfoShowType.eNomal:
			kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
			lPetGuid = m_lBtnPressItemGuid;
			break;
		case ePetInfoShowType.eEvolution:
			kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(87);
			lPetGuid = m_lEvoutionGuid;
			break;
		}

		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(lPetGuid);
		if (kPetData == null) {
			return;
		}
		
		m_ePetInfoShowType = a_eType;

		ShowPetMannequin(kPetData.m_iIndex);
		
		kDialog.SetTitle(kTitle);
		kDialog.SetElement(kPetData.m_iAttributeTypeList[0]);

		int iPetPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(lPetGuid);
		kDialog.SetName(kPetData.m_kName, iPetPlusCount);
		kDialog.SetGrade(kPetData.m_iGradeType);
		kDialog.SetCost(kPetData.m_iCost);
		kDialog.SetLv(kPetData.m_iLv, kPetData.m_iMaxLv);
		
		string kFriendly = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		float fFriendlyRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		string kFriendlyRatioText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		kDialog.SetFriendly(kFriendly, fFriendlyRatio, kFriendlyRatioText, false);
		kDialog.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kPetData.m_iIndex));

		if (kPetData.m_iLv == kPetData.m_iMaxLv) {
			kDialog.ShowMaxLv(true);
		} else {
			kDialog.ShowMaxLv(false);
			kDialog.SetNextLvUpExp(kPetData.m_iRemainExp);
			// Exp bar example: exp 30 with 70 remaining gives 30 / 100 = 0.3; it is computed only
			// below max level.
			float fExpRatio = (float)kPetData.m_iExp/(float)(kPetData.m_iExp+kPetData.m_iRemainExp);
			kDialog.SetProgressBarExp(fExpRatio);
		}

		string kHpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kHpPlusText = string.Empty;
		if (kPetData.m_iPlusHp > 0) {
			int iHpPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eHP, kPetData.m_iPlusHp);
			kHpPlusText = iHpPlusValus.ToString();
			// This view prefixes plus values with "+" only, without the markup the evolution
			// dialog adds.
			kHpPlusText = "+" + kHpPlusText;
		}
		kDialog.SetValue(0, kHpText, kPetData.m_iAddCharHp, kHpPlusText);

		string kAttackText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kAttackPlusText = string.Empty;
		if (kPetData.m_iPlusAttack > 0) {
			int iAttackPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eAttack, kPetData.m_iPlusAttack);
			kAttackPlusText = iAttackPlusValus.ToString();
			kAttackPlusText = "+" + kAttackPlusText;
		}
		kDialog.SetValue(1, kAttackText, kPetData.m_iAttack, kAttackPlusText);

		string kCriticalText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		string kCriticalPlusText = string.Empty;
		if (kPetData.m_iPlusCritcal > 0) {
			float fCriticalPlusValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eCritical, kPetData.m_iPlusCritcal);
			kCriticalPlusText = fCriticalPlusValus.ToString();
			kCriticalPlusText = "+" + kCriticalPlusText;
		}
		kDialog.SetValue(2, kCriticalText, kPetData.m_iCritcal, kCriticalPlusText);

		kDialog.SetPetDesc(kPetData.m_kDesc);
		// Both skill slots start empty; a skill without table info leaves its slot marked empty.
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);
		for (int iCount=0; iCount<kPetData.m_kSkillList.Count; iCount++) {
			int iSkillIndex = kPetData.m_kSkillList[iCount].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			if (kSkillInfo == null) {
				continue;
			}
			kDialog.ShowNotSkill(iCount, false);
			kDialog.SetSkillInfo(iCount, kSkillInfo.kName, kPetData.m_kSkillList[iCount].iLv, kSkillInfo.iMaxLv, kSkillInfo.kDesc);

			kDialog.ShowSkillProgressBar(iCount, true);
			bool bMax = kPetData.m_kSkillList[iCount].iLv == kSkillInfo.iMaxLv ? true : false;
			if (bMax) {
				kDialog.SetSkillProgressBar(iCount, 1.0f);
				kDialog.ShowSkillMaxLv(iCount, true);
			} else {
				kDialog.ShowSkillMaxLv(iCount, false);
				float fExpRatio = 0.0f;
				// The ratio stays 0 unless remaining exp is positive; exp 40 with 60 remaining
				// gives 0.4.
				if (kPetData.m_kSkillList[iCount].iRamainExp > 0) {
					fExpRatio = (float)kPetData.m_kSkillList[iCount].iExp/(float)(kPetData.m_kSkillList[iCount].iExp+kPetData.m_kSkillList[iCount].iRamainExp);
				}
				kDialog.SetSkillProgressBar(iCount, fExpRatio);
			}
		}
	}

	private void SetPetInfoDeletes () {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if (kDialog == null) {
			return;
		}
		// Back and Ok share one handler; equip, like and unlike get no handler.
		kDialog.FinishedHideAniDeletes(OnFinishedPetInfoHideAni); 
		kDialog.BackBtnDeletes(OnPetInfoBack);
		kDialog.OkBtnDeletes(OnPetInfoBack);
		kDialog.EquipBtnDeletes(null);
		kDialog.LikeBtnDeletes(null);
		kDialog.UnLikeBtnDeletes(null);
	}

	private void HidePetMannequin () {
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}

	private void HidePetInfo () {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if (kDialog == null) {
			return;
		}
		kDialog.gameObject.SetActive(false);
	}

	private AfDialogEvolution GetDialogEvolution () {
		// Every call activates and sets up the dialog, so each caller also shows it.
		// OnHideEvolutionAni deactivates it through m_kLogic directly, since going through this
		// getter would re-enable it.
		AfDialogEvolution kDialog = null;
		if (m_kLogic == null) {
			return kDialog;
		}
		if (m_kLogic.m_kDialogEvolution == null) {
			return kDialog;
		}
		m_kLogic.m_kDialogEvolution.SetActive(true);
		m_kLogic.m_kDialogEvolution.SetUp();
		return kDialog = m_kLogic.m_kDialogEvolution;
	}

	private AfDialogPetInfo GetDialogPetInfo () {
		// Same as GetDialogEvolution. HidePetInfo therefore activates and sets up the dialog
		// before deactivating it.
		AfDialogPetInfo kDialog = null;
		if (m_kLogic == null) {
			return kDialog;
		}
		if (m_kLogic.m_kDialogPetInfo == null) {
			return kDialog;
		}
		m_kLogic.m_kDialogPetInfo.SetActive(true);
		m_kLogic.m_kDialogPetInfo.SetUp();
		return kDialog = m_kLogic.m_kDialogPetInfo;
	}

	private void OnItemListSortBtn () {
		// Steps to the next key in the cycle and wraps: 7 goes to 10, and 10, the last entry, goes
		// to 0. A key not in the list stays unchanged.
		for (int iCount=0; iCount<m_iPetSortList.Count; iCount++) {
			if (m_iPetSort == m_iPetSortList[iCount]) {
				if (m_iPetSortList.Count <= iCount+1) {
					m_iPetSort = m_iPetSortList[0];
					break;
				} else {
					m_iPetSort = m_iPetSortList[iCount+1];
					break;
				}
			}
		}
		ReflashBaseItemList();
	}

	private void OnItemListIconBtn (int a_iIndex) {
		// Rebuilds the guids with the current sort and the same evolution-type filter as
		// DialogAddPet, so the clicked index maps to the guid shown; the choice is acted on once
		// the list finishes hiding.
		List<long> kItemGuidList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iPetSort);
		List<long> kTempItemGuidList = new List<long>();
		for (int iCount=0; iCount<kItemGuidList.Count; iCount++) {
			int iEvolutionResult = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(4, kItemGuidList[iCount]);
			if (iEvolutionResult != 2) {
				kTempItemGuidList.Add(kItemGuidList[iCount]);
			}
		}
		m_lSeleteItemGuid = kTempItemGuidList[a_iIndex];
		m_bIconClick = true;
		m_kLogic.m_kDialogItemList.HideAni();
	}

	private void OnItemListIconBtnPress (int a_iIndex) {
		List<long> kItemGuidList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iPetSort);
		List<long> kTempItemGuidList = new List<long>();
		for (int iCount=0; iCount<kItemGuidList.Count; iCount++) {
			int iEvolutionResult = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(4, kItemGuidList[iCount]);
			if (iEvolutionResult != 2) {
				kTempItemGuidList.Add(kItemGuidList[iCount]);
			}
		}
		m_lBtnPressItemGuid = kTempItemGuidList[a_iIndex];
		m_bIconPress = true;
		m_kLogic.m_kDialogItemList.HideAni();
	}

	private void OnFinishedItemListHideAni () {
		// A click wins over a press, and each flag is cleared once used. With neither set, control
		// returns to the inventory menu.
		HideItemList();
		if (m_bIconClick == true) {
			ShowEvolution();
			m_bIconClick = false;
		} else if (m_bIconPress == true) {
			StartCoroutine(CheckNewPet());
			m_bIconPress = false;
		} else {
			m_kLogic.ShowInventoryMenu();
		}
	}

	private IEnumerator CheckNewPet () {
		// Defers ShowPetInfo to a later frame.
		yield return new WaitForSeconds(0.0f);
		ShowPetInfo(ePetInfoShowType.eNomal);
	}

	private void OnHideEvolutionAni () {
		m_kLogic.m_kDialogEvolution.SetActive(false);
		// After an evolution reply the flag is cleared and the production runs; otherwise, as
		// after the back button, the list reappears.
		if (m_bEvolutionBtn == true) {
			m_bEvolutionBtn = false;
			ShowProduction();
		} else {
			ShowOnlyAniItemList();
		}
	}

	private void OnEvolutionBackBtn () {
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}
		kDialog.EndAni();
	}

	private void OnEvolutionBtn () {
		// m_bSend stays true until RetEvolutionPet runs.
		if (m_bSend == true) {
			return;
		}
		SendEvolutionPet();
	}

	private void OnEvolutionMateriaBtn (int a_iIndex) {
		if (m_kDialogEvolutionStoneDesc == null) {
			return;
		}

		AfPetData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if (kBaseData == null) {
			return;
		}
		AfEvolutionData kEvolutionData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetEvolutionData.GetEvolutionData(kBaseData.m_iIndex);
		if (kEvolutionData == null) {
			return;
		}
		// a_iIndex is the material slot index, in the same order used by SetMateriaIcon.
		int iStoneIndex = kEvolutionData.m_kEvolutionMateriaList[a_iIndex];
		AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneIndex);
		
		m_kDialogEvolutionStoneDesc.SetActive(true);
		m_kDialogEvolutionStoneDesc.HideAniDelegates(OnFinishedEvolutionStoneDescHideAni); 
		m_kDialogEvolutionStoneDesc.SetStoneName(kStoneData.kName);
		m_kDialogEvolutionStoneDesc.SetStoneDesc(kStoneData.kDesc);
		m_kDialogEvolutionStoneDesc.SetStoneCount(kStoneData.iCount);
		m_kDialogEvolutionStoneDesc.SetIcon(kStoneData.kIconName, kStoneData.iType);
		m_kDialogEvolutionStoneDesc.ShowAni();
	}

	private void OnFinishedEvolutionStoneDescHideAni () {
		AfDialogEvolution kDialog = GetDialogEvolution();
		if (kDialog == null) {
			return;
		}		
		// Hands the Android back button delegate back to the evolution dialog once the stone
		// description has hidden.
		kDialog.SetAndroidBackBtnDelegate();
	}

	private void OnPetInfoBack () {
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if (kDialog == null) {
			return;
		}
		// The hide animation matches the show animation chosen in ShowPetInfo; the mannequin hides
		// right away, without waiting for the animation.
		switch(m_ePetInfoShowType) {
		case ePetInfoShowType.eNomal:
			kDialog.HidePositionAni();
			break;
		case ePetInfoShowType.eEvolution:
			kDialog.HideAlphaAni();
			break;
		}
		HidePetMannequin();
	}

	private void OnFinishedPetInfoHideAni () {
		m_kLogic.SetActivePetCamera(false);
		HidePetInfo();
		// After the reward info the list is rebuilt through ShowItemList, so it reflects the added
		// and removed pets; otherwise it only replays its animation.
		if (m_bEvolutionBtn == true) {
			m_bEvolutionBtn = false;
			StartCoroutine(ShowItemList());
		} else {
			ShowOnlyAniItemList();
		}
	}
}
