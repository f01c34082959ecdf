/*
 * Runs the item-enhance part of the tutorial as a chain of dialog callbacks. The inventory menu
 * opens the base item list, and picking its second row opens the synthesis dialog. Tapping the
 * synthesis material slot opens the material list, and two picks plus OK return to the synthesis
 * dialog, whose button sends the enhance request. Dialogs call back through handler names
 * registered against this GameObject, and the guide dialog's _curEnhance step decides which branch
 * a shared handler takes. The chosen base guid and the material guid list live in fields that the
 * display, coin and request code all read. On a successful reply the result is cached, a
 * production prefab plays, and a reward dialog animates from the old item state to the new one
 * before the home screen returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Every guide helper and several handlers dereference m_kMainLogic, so SetMainLogic must be called
/// before ShowUI starts the chain.
/// </summary>
public class AfTutorialEnhance : MonoBehaviour
{
	/// <summary>
	/// Owning tutorial controller, assigned in SetMainLogic; it supplies the guide, shadow, lobby,
	/// background and character-info dialogs used throughout.
	/// </summary>
	private AfTutorialMain m_kMainLogic = null;

	/// <summary>
	/// Dialogs used in sequence. AllHideDialog turns off the first five, while
	/// m_kDialogEnforceProduction is switched only by the production code near the end.
	/// </summary>
	public AfDialogInventoryMenu m_kDialogInventoryMenu = null;
	public AfDialogItemList m_kDialogItemList = null;
	public AfDialogMateriaList m_kDialogMateriaList = null;
	public AfDialogSynthesis m_kDialogSynthesis = null;
	public AfDialogSynthesisReward m_kDialogSynthesisReward = null;
	public AfDialogEnforceProduction m_kDialogEnforceProduction = null;

	/// <summary>
	/// Icons for the first three rows of the base item list. DialogAddItem binds only rows 0 to 2,
	/// and guide step 3 tweens row 1.
	/// </summary>
	public GameObject m_kItemListIcon_0 = null;
	public GameObject m_kItemListIcon_1 = null;
	public GameObject m_kItemListIcon_2 = null;

	/// <summary>
	/// Icons for the first three rows of the material list; guide steps 5 and 6 tween rows 0 and 2.
	/// </summary>
	public GameObject m_kMatListIcon_0 = null;
	public GameObject m_kMatListIcon_1 = null;
	public GameObject m_kMatListIcon_2 = null;
	
	/// <summary>
	/// Controls that a guide step brings forward to z -200 while it is shown and moves back when it
	/// hides. m_kMatIcon_0 serves both step 4 and step 8.
	/// </summary>
	public GameObject m_kItemEnhanceBtn = null;
	public GameObject m_kMatIcon_0 = null;
	public GameObject m_kMatIcon_1 = null;
	public GameObject m_kMatOk_1 = null;
	public GameObject m_kEnhanceBtn = null;

	/// <summary>
	/// Guids of the picked materials, in pick order. A position plus one is the number shown on an
	/// icon; the list is cleared in ShowBaseItemList and sent to the server unchanged.
	/// </summary>
	private List<long> m_kMateriaSeleteList = new List<long>();

	/// <summary>
	/// Guid of the chosen base item, set in OnBaseItemListIconBtn; the synthesis, material, request
	/// and reward code all look the item up with it.
	/// </summary>
	private long m_lSeleteItemGuid = 0;
	/// <summary>
	/// Reward type from the server reply. ShowGradeProduction maps 1, 2 and 3 to its three success
	/// animations, and ShowSynthesisReward picks the sound from it.
	/// </summary>
	private int m_iSuccessType = 0;
	/// <summary>
	/// After-enhance state built in RetEnhanceItem. The reward code compares it with the inventory
	/// copy of the base item, which this class does not update.
	/// </summary>
	private AfItemData m_kRewardItemData = null;
	/// <summary>
	/// reward_exp from the server reply, shown as gained experience on the reward dialog.
	/// </summary>
	private int m_iRewardExp = 0;

	/// <summary>
	/// Set only at guide step 9 in OnSynthesisIconBtn; until then OnSynthesisBtn ignores presses.
	/// </summary>
	private bool m_bSynthesis = false;		// 합성 버튼 누를수 있는지
	/// <summary>
	/// Set only when the second material is tapped during step 6; OnMateriaItemListOkBtn returns
	/// early while it is false.
	/// </summary>
	private bool m_bMateriaListOkBtn = false;	// 다음 가이드 이벤트

	/// <summary>
	/// Clears both gates so the OK and synthesis buttons stay inert until the guide reaches them.
	/// </summary>
	void Start()
	{
		m_bSynthesis = false;
		m_bMateriaListOkBtn = false;
	}

	/// <summary>
	/// Must run before ShowUI.
	/// </summary>
	public void SetMainLogic(AfTutorialMain a_kLogic)
	{
		m_kMainLogic = a_kLogic;
	}

	/// <summary>
	/// Leaves m_kDialogEnforceProduction alone; only the production coroutines change it.
	/// </summary>
	private void AllHideDialog()
	{
		m_kDialogInventoryMenu.SetActive(false);
		m_kDialogItemList.SetActive(false);
		m_kDialogMateriaList.SetActive(false);
		m_kDialogSynthesis.SetActive(false);
		m_kDialogSynthesisReward.SetActive(false);
	}


	#region Inventory Menu

	/// <summary>
	/// Entry point for this tutorial section. It hides the dialogs, shows the inventory menu with
	/// fixed counts of 4 and 0 rather than values read from the inventory, wires the callbacks and
	/// starts the show animation.
	/// </summary>
	public void ShowUI()
	{
		AllHideDialog();

		// Turns off the lobby menu buttons for the whole section; WaitShow turns them back on at
		// the end.
		m_kMainLogic.m_kDialogLobbyMenu.m_bBtnActive = false;
		m_kDialogInventoryMenu.SetActive(true);

		m_kDialogInventoryMenu.SetInventoryCount(4);
		m_kDialogInventoryMenu.SetEvolutionStoneCount(0);

        // Handlers are passed by name, so these strings must stay in step with the method names
        // below.
        m_kDialogInventoryMenu.ShowAniDelegates(gameObject, "OnFinishedMenuShowAni");
        m_kDialogInventoryMenu.HideAniDelegates(gameObject, "OnFinishedMenuHideAni");
        m_kDialogInventoryMenu.MenuBtnDelegates(gameObject, "OnSelectInventory");
        m_kDialogInventoryMenu.ShowAni();
	}

	/// <summary>
	/// Once the menu has appeared it removes the black loading cover, raises the shadow and shows
	/// guide step 2 on the item enhance button.
	/// </summary>
	void OnFinishedMenuShowAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		
		m_kMainLogic.m_kDialogShadow.SetActive(true);

		ShowEnhanceGuid_2(true);
	}

	/// <summary>
	/// Shared pattern for guides 2, 4, 8, 9 and 10: the target moves to z -200 while its step is
	/// shown and back to 0 when hidden (guide 10 uses -10), then the guide dialog is told the step
	/// and visibility.
	/// </summary>
	public void ShowEnhanceGuid_2(bool a_bShow)
	{
		Vector3 vTemp = m_kItemEnhanceBtn.transform.localPosition;
		if (a_bShow)
			vTemp.z = -200;
		else
			vTemp.z = 0;
		m_kItemEnhanceBtn.transform.localPosition = vTemp;
		// Later handlers branch on the guide dialog's _curEnhance, so the order of these
		// EnhanceGuid calls has to match the steps those branches test.
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e02, a_bShow);
	}

	/// <summary>
	/// The menu's hide animation is what opens the base item list, so OnSelectInventory only needs
	/// to start that animation.
	/// </summary>
	void OnFinishedMenuHideAni()
	{
		ShowBaseItemList();
	}

	/// <summary>
	/// Only menu index 2 moves the tutorial on; every other menu button is ignored here.
	/// </summary>
	void OnSelectInventory(int a_iIndex)
	{
		// 아이템
		if (a_iIndex == 2)
		{
			ShowEnhanceGuid_2(false);
			m_kDialogInventoryMenu.HideAni();
		}
	}

	#endregion


	#region Base Item List

	/// <summary>
	/// Clears any previous material picks, then prepares the list in a fixed order: activate,
	/// SetUp, clear, title, callbacks, fill rows, AllItemAdd, ShowAni.
	/// </summary>
	private void ShowBaseItemList()
	{
		m_kMateriaSeleteList.Clear();

		m_kDialogItemList.gameObject.SetActive(true);
		m_kDialogItemList.SetUp();
		m_kDialogItemList.RemoveAllItemInfo(true);

		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(73);
		m_kDialogItemList.SetTitle(kTitle);

		SetBaseItemListDelegates();
		SetBaseItemList();

		m_kDialogItemList.AllItemAdd();
		m_kDialogItemList.ShowAni();
	}

	void SetBaseItemListDelegates()
	{
		m_kDialogItemList.IconBtnDelegates(gameObject, "OnBaseItemListIconBtn", AfDialogItemList.eDelegatesType.eIndex);
		m_kDialogItemList.FinishedShowAniDelegates(gameObject, "OnFinishedBaseItemListShowAni");
		m_kDialogItemList.FinishedHideAniDelegates(gameObject, "OnFinishedBaseItemListHideAni");
	}

	void SetBaseItemList()
	{
		// GetSortList(0, 0) is also called in OnBaseItemListIconBtn, SetMateriaItemList and
		// OnMateriaItemListIconBtn. Row indices only map to the same guids if this list keeps the
		// same order between calls.
		List<long> kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, 0);
		string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(0);
		m_kDialogItemList.SetSortBtnName(kSortName);
		m_kDialogItemList.SetTabBtnType(AfDialogItemList.eTabType.eEquipment, 0);
		DialogAddItem(kItemList, 0);
	}

	/// <summary>
	/// Builds one AfItemInfo per guid. A guid with no item data is skipped but still uses up its
	/// index, so positions stay aligned with the sorted list. Only positions 0 to 2 are handed to
	/// the dialog, each with its tutorial icon.
	/// </summary>
	void DialogAddItem(List<long> a_kItemList, int a_iSortType)
	{
        int iCount = a_kItemList.Count;
		for (int i = 0; i < iCount; ++i)
		{
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kItemList[i]);

            if (null == kItemData)
            {
                continue;
            }

			AfItemInfo kItemInfo = new AfItemInfo();
			kItemInfo.m_eLabelType = GetLabelType(a_iSortType);
			kItemInfo.m_kIconName = kItemData.m_kIconName;
			kItemInfo.m_kIconBgName = kItemData.m_kIconBgName;
			kItemInfo.m_iEquipType = kItemData.m_iEquipType;
			kItemInfo.m_iGrade = kItemData.m_iGradeType;
			kItemInfo.m_bLike = kItemData.m_bFavor;
			kItemInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kItemData.m_lGuid);
			kItemInfo.m_bNew = kItemData.m_bNew;
			kItemInfo.m_bEquipActive = true;

			// Any non-zero m_iType shows the row on the greyed grid and marks it not equippable.
			if (kItemData.m_iType != 0)
			{
				kItemInfo.m_bEquipActive = false;
				kItemInfo.m_bEquipGrid = true;
			}

			// Weapon
			if (kItemData.m_iEquipType == 0)
			{
				// Equip type 0 is treated as a weapon and shows its first attribute, which assumes
				// the attribute list is not empty.
				kItemInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
			}

			// The level label is "MaxLv" at the cap, otherwise the word-table prefix followed by
			// the level; level 5 of 20 gives that prefix plus "5".
			string kLvText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
            if (kItemData.m_iLv == (ObscuredInt)kItemData.m_iMaxLv)
            {
                kLvText = "MaxLv";
            }
			else
            {
                kLvText += kItemData.m_iLv.ToString();
            }

			// The plus label reads "+3" for a plus count of 3 and stays empty at 0.
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
			string kPlusString = string.Empty;
			if (iPlusCount > 0)
			{
				kPlusString = "+" + iPlusCount.ToString();
			}
			kItemInfo.m_kText1 = kPlusString;

			// The main label depends on the sort type: 8 sell coin, 9 food exp truncated (12.7
			// shows "12"), 7 HP, 0 attack, anything else the level text. SetBaseItemList passes 0,
			// so attack is shown.
			switch (a_iSortType)
			{
				case 8:
					kItemInfo.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
					break;
				case 9:
					int iExp = (int)kItemData.m_fFoodExp;
					kItemInfo.m_kText0 = iExp.ToString();
					break;
				case 7:
					kItemInfo.m_kText0 = kItemData.m_iHp.ToString();
					break;
				case 0:
					kItemInfo.m_kText0 = kItemData.m_iAttack.ToString();
					break;
				default:
					kItemInfo.m_kText0 = kLvText;
					break;
			}

			// Rows past index 2 fall through with no case and are never set on the dialog.
			switch(i)
			{
				case 0:
					m_kDialogItemList.OnSetValueWithItemInfo(i, kItemInfo, m_kItemListIcon_0);
					break;
				case 1:	
					m_kDialogItemList.OnSetValueWithItemInfo(i, kItemInfo, m_kItemListIcon_1);
					break;
				case 2:
					m_kDialogItemList.OnSetValueWithItemInfo(i, kItemInfo, m_kItemListIcon_2);
					break;
			}

		}
	}

	/// <summary>
	/// Sort types 0, 7, 8 and 9 show a numeric value, 4 shows grade, and 1, 2, 3, 5, 6, 10 and any
	/// unlisted type fall back to the level label. This matches the text chosen in the switch
	/// inside DialogAddItem.
	/// </summary>
	AfItemInfo.eLabelType GetLabelType(int a_iSortType)
	{
		AfItemInfo.eLabelType eResult = AfItemInfo.eLabelType.eLvType;

		switch (a_iSortType)
		{
			case 1:
			case 2:
			case 3:
			case 5:
			case 6:
			case 10:
				eResult = AfItemInfo.eLabelType.eLvType;
				break;
			case 4:
				eResult = AfItemInfo.eLabelType.eGrade;
				break;
			case 0: 
			case 7:
			case 8:
			case 9:
				eResult = AfItemInfo.eLabelType.eValus;
				break;
		}

		return eResult;
	}

	/// <summary>
	/// Only row 1 is accepted, matching the row that guide step 3 points at. The base guid is read
	/// again from the sorted list at that index before the list closes.
	/// </summary>
	void OnBaseItemListIconBtn(int a_iIndex)
	{
		if (a_iIndex == 1)
		{
			ShowEnhanceGuid_3(false);
            
			List<long> kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, 0);
			m_lSeleteItemGuid = kItemList[a_iIndex];

			m_kDialogItemList.HideAni();
		}
	}

	/// <summary>
	/// The guide waits until the list has finished appearing so the tweened icon is already in
	/// place.
	/// </summary>
	void OnFinishedBaseItemListShowAni()
	{
		ShowEnhanceGuid_3(true);
	}
	
	/// <summary>
	/// Plays the row 1 icon's TweenPosition forward to show and in reverse to hide, alongside guide
	/// step 3.
	/// </summary>
	public void ShowEnhanceGuid_3(bool a_bShow)
	{
		m_kItemListIcon_1.GetComponent<TweenPosition>().Play(a_bShow);
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e03, a_bShow);
	}

	/// <summary>
	/// The list's hide animation opens the synthesis dialog. OnFinishedMateriaItemListHideAni
	/// reaches the same method, so the synthesis dialog is built twice: first with no materials,
	/// then with the two picks.
	/// </summary>
	void OnFinishedBaseItemListHideAni()
	{
		m_kDialogItemList.SetActive(false);

		ShowItemSynthesis();
	}
	#endregion


	#region Item Synthesis

	/// <summary>
	/// Reset comes before setup so that the second pass shows no leftovers from the first; base
	/// values are filled before the material preview, then the dialog animates in.
	/// </summary>
	void ShowItemSynthesis()
	{
		m_kDialogSynthesis.SetActive(true);
		m_kDialogSynthesis.SetUp();
		m_kDialogSynthesis.ResetDialog();

		SetSynthesisDelegates();
		SetSynthesisBase();
		SetSynthesisMateria();

		m_kDialogSynthesis.StartAni();
	}

	void SetSynthesisDelegates()
	{
		m_kDialogSynthesis.ShowAniDelegates(gameObject, "OnFinishedSynthesisShowAni");
		m_kDialogSynthesis.HideAniDelegates(gameObject, "OnFinishedSynthesisHideAni");
		m_kDialogSynthesis.IconBtnDelegates(gameObject, "OnSynthesisIconBtn");
		m_kDialogSynthesis.SynthesisBtnDelegates(gameObject, "OnSynthesisBtn");
	}

	/// <summary>
	/// Fills the base item side. If the guid no longer resolves it returns with the dialog still
	/// reset.
	/// </summary>
	void SetSynthesisBase()
	{
		m_kDialogSynthesis.gameObject.SetActive(true);
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

        if (kItemData == null)
        {
            return;
        }

		m_kDialogSynthesis.SetItemName(kItemData.m_kName);
		m_kDialogSynthesis.SetItemLv((int)kItemData.m_iLv, kItemData.m_iMaxLv);
        m_kDialogSynthesis.SetItemGrade(kItemData.m_iGradeType);

		// Experience ratio is exp divided by (exp + remaining); exp 30 with 70 remaining gives
		// 0.3. At max level the bar is not set.
		bool bMaxLv = (kItemData.m_iLv == kItemData.m_iMaxLv) ? true : false;
        m_kDialogSynthesis.SetMaxLv(bMaxLv);

		if (!bMaxLv)
		{
			float fProgress = ((int)kItemData.m_iExp / (float)((int)kItemData.m_iExp + (int)kItemData.m_iRemainExp));
			m_kDialogSynthesis.SetCurProgressBar(fProgress);
		}
		m_kDialogSynthesis.SetNextLvUpExp((int)kItemData.m_iRemainExp);
		
		int iWeaponType = 0;
		if (kItemData.m_iEquipType == 0)
		{
			iWeaponType = kItemData.m_iAttributeTypeList[0];
		}

		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
        m_kDialogSynthesis.SetBaseIcon(kItemData.m_iEquipType, kItemData.m_iGradeType, iWeaponType, kItemData.m_kIconName, kItemData.m_kIconBgName, iPlusCount);

		// 무기류 (공격력, 크리티컬)
		if (kItemData.m_iEquipType == 0)
		{
			SetSynthesisWeaponValus(kItemData);
		}	
		// 방어구류 (체력)
		else
		{
			SetSynthesisDefenseValus(kItemData);
		}

		// 스킬 세팅		
		for (int i = 0; i < 2; ++i)
		{
			// Both skill slots start as empty; the loop below turns a slot on for each skill,
			// using the skill's position in the list as the slot number.
			m_kDialogSynthesis.ShowSkill(i, false);
			m_kDialogSynthesis.ShowSkillProgress(i, false);
			m_kDialogSynthesis.ShowSkillMaxLv(i, false);

			m_kDialogSynthesis.ShowNotSkill(i, true);
		}

		int iSkillNum = kItemData.m_kSkillList.Count;
		for (int i = 0; i < iSkillNum; ++i)
		{   
            int iIndex = kItemData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);

            // A skill index with no table entry leaves its slot showing as empty.
            if (kSkillInfo == null) 
            {
                continue;
            }

			m_kDialogSynthesis.ShowNotSkill(i, false);
			m_kDialogSynthesis.ShowSkill(i, true);

			m_kDialogSynthesis.SetSkillLv(i, kSkillInfo.kName, kItemData.m_kSkillList[i].iLv, kSkillInfo.iMaxLv); 

			bool bSkillMaxLv = (kItemData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv) ? true : false;
			m_kDialogSynthesis.ShowSkillProgress(i, true);

			if(bSkillMaxLv == false)
			{
				float fProgress = 0;

				// Guarded by remaining exp > 0, so the bar stays at 0 instead of dividing by zero;
				// skill exp 40 with 60 remaining gives 0.4.
				if (kItemData.m_kSkillList[i].iRamainExp > 0)
				{
					fProgress = ((int)kItemData.m_kSkillList[i].iExp / (float)((int)kItemData.m_kSkillList[i].iExp + (int)kItemData.m_kSkillList[i].iRamainExp));
				}

				m_kDialogSynthesis.SetSkillProgressBar(i, fProgress);
			}
			else
			{
				// A skill at its max level shows a full bar.
				m_kDialogSynthesis.SetSkillProgressBar(i, 1.0f);
			}
		}
	}

	/// <summary>
	/// Weapon stats use slot 0 for attack and slot 2 for critical. A plus bonus is shown as
	/// "+value" from the plus table only when that plus count is above 0. The attack bonus is cast
	/// to int; the critical bonus is not.
	/// </summary>
	void SetSynthesisWeaponValus(AfItemData a_kItemData)
	{
		if (a_kItemData == null)
		{
			return;
		}

		string kName;
		string kValus;
		
		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kValus = string.Empty;

		if ((int)a_kItemData.m_iPlusAttack > 0)
		{
			kValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack)).ToString();
			kValus = "+" + kValus;
		}
		m_kDialogSynthesis.SetValus(0, kName, a_kItemData.m_iAttack, kValus);
		
		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kValus = string.Empty;

		if ((int)a_kItemData.m_iPlusCritcal > 0)
		{
			kValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal).ToString();		
			kValus = "+" + kValus;
		}
        m_kDialogSynthesis.SetValus(2, kName, a_kItemData.m_iCritcal, kValus);
	}

	/// <summary>
	/// Armour shows only HP, in slot 0, with the same "+value" rule as the weapon stats.
	/// </summary>
	void SetSynthesisDefenseValus(AfItemData a_kItemData)
	{
		if (a_kItemData == null)
		{
			return;
		}
		
		string kName;
		string kValus;
		
		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12); 
		kValus = string.Empty;

		if ((int)a_kItemData.m_iPlusHp > 0)
		{
			kValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp)).ToString();
			kValus = "+" + kValus;
		}
		m_kDialogSynthesis.SetValus(0, kName, a_kItemData.m_iHp, kValus);
	}

	void SetSynthesisMateria()
	{
		// 기본 재료 정보 가져오기
		AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);
        // Builds the preview of what the current material picks would give: total exp, needed
        // coins, the added exp bar and added skill bars. On the first pass the pick list is empty,
        // so exp is 0 and only the base coin cost applies.
        if (kBaseItemData == null)
        {
            return;
        }

		m_kDialogSynthesis.gameObject.SetActive(true);

		// 스킬
		List<int> kSkillSameCountList = new List<int>();
		// One entry per base skill, running parallel to the base skill list, collecting the skill
		// exp that the materials would add.
		for (int i = 0; i < kBaseItemData.m_kSkillList.Count; ++i)
		{
			kSkillSameCountList.Add(0);
		}

		int iBasePlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kBaseItemData.m_lGuid);
		int iPlusCount = 0;
		// 소재 개수
		int iMaterialNum = m_kMateriaSeleteList.Count;
		float fGetExp = 0;
		int iNeedCoin = 0;
		
		for (int i = 0; i < iMaterialNum; ++i)
		{
			AfItemData kMatData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);

            if (kMatData == null)
            {
                continue;
            }
			
			int iWeaponType = 0;
			if (kMatData.m_iEquipType == 0)
			{
				iWeaponType = kMatData.m_iAttributeTypeList[0];
			}

			bool bSkillSame = false;
			int iBaseSkillNum = kBaseItemData.m_kSkillList.Count;
			for (int j = 0; j < iBaseSkillNum; j++)
			{
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(kBaseItemData.m_kSkillList[j].iIndex);
				
				// Only base skills with a non-zero type that are below max level can gain. The
				// first material skill with the same index adds its reward exp times its level;
				// reward exp 10 at level 3 adds 30.
				if ((int)kSkillInfo.eSkillType != 0 && (int)kSkillInfo.iMaxLv > (int)kBaseItemData.m_kSkillList[j].iLv)
				{
					int iSkillIndex = kBaseItemData.m_kSkillList[j].iIndex;

					int iMatSkillNum = kMatData.m_kSkillList.Count;
					for (int k = 0; k < iMatSkillNum; k++)
					{
						if (iSkillIndex == kMatData.m_kSkillList[k].iIndex)
						{
							bSkillSame = true;
							AfSkillInfo kMatSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(kMatData.m_kSkillList[k].iIndex);
							kSkillSameCountList[j] += ((int)kMatSkillInfo.iRewardExp * (int)kMatData.m_kSkillList[k].iLv);
							break;
						}
					}
				}
			} 

			bool bPlusSame = false;
			int iOldPlusCount = 0;
			// 플러스 강화 (같은 무기류일 경우 플러스 수치 증가)
			if (kBaseItemData.m_iIndex == kMatData.m_iIndex)
			{
				// A material with the same catalog index adds its own plus count plus one, so a +2
				// copy adds 3 to iPlusCount.
				bPlusSame = true;
				iOldPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kMatData.m_lGuid);
				iOldPlusCount++;
			}

			int iMatPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kMatData.m_lGuid);
			m_kDialogSynthesis.SetMaterialIcon(i, kMatData.m_iEquipType, kMatData.m_iGradeType, iWeaponType, kMatData.m_kIconName, kMatData.m_kIconBgName, bPlusSame, bSkillSame, iMatPlusCount);

			// A weapon material with the same first attribute, or a non-weapon of the same equip
			// type, gets its food exp multiplied by m_fTypeBoundsExp and truncated. With 100 food
			// exp and a factor of 1.5 that adds 150; a mismatch adds 100.
			if (kMatData.m_iEquipType == 0)
			{
                if (kMatData.m_iAttributeTypeList[0] == kBaseItemData.m_iAttributeTypeList[0])
				{
					fGetExp += (int)(kMatData.m_fFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp) ;
				}
				else
				{
					fGetExp += (int)kMatData.m_fFoodExp;
				}
			}
			else
			{
				if (kMatData.m_iEquipType == kBaseItemData.m_iEquipType)
				{
					fGetExp += (int)(kMatData.m_fFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
				}
				else
				{
					fGetExp += (int)kMatData.m_fFoodExp;
				}
			}

			iPlusCount += iOldPlusCount;
		}

		// 필요 코인
		iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin((int)kBaseItemData.m_iLv, kBaseItemData.m_iGradeType, false, m_kMateriaSeleteList.Count);
		// The extra coin cost applies only when some material shares the base's catalog index. A
		// +1 base and one +2 copy (counting 3) add (1 + 3) times m_iPlusCoin to the base cost.
		if (iPlusCount > 0)
		{
			iNeedCoin += (iBasePlusCount + iPlusCount) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
		}

		m_kDialogSynthesis.SetGetExp((int)fGetExp);
		m_kDialogSynthesis.SetNeedCoin(iNeedCoin);

		float fProgreess = 0;
		// Added bar = gain / (exp + remaining) + current ratio, capped at 1. With exp 30, 70
		// remaining and a gain of 50 this gives 0.5 + 0.3 = 0.8; a gain of 100 would give 1.3,
		// which is capped to 1. It stays 0 when there is no gain or no remaining exp.
		if ((int)kBaseItemData.m_iRemainExp != 0 && fGetExp != 0)
		{
			fProgreess = (fGetExp / ((int)kBaseItemData.m_iExp + (int)kBaseItemData.m_iRemainExp));
			fProgreess += ((int)kBaseItemData.m_iExp / (float)((int)kBaseItemData.m_iExp + (int)kBaseItemData.m_iRemainExp));
		}

		if (fProgreess > 1.0f)
		{
			fProgreess = 1.0f;
		}

		m_kDialogSynthesis.SetAddProgressBar(fProgreess);

		int iBaseSkillItemNum = kBaseItemData.m_kSkillList.Count;
		// For skills with a non-zero type, each bar is collected skill exp over (exp + remaining)
		// plus the current ratio; skills of type 0 keep a bar of 0.
		for (int i = 0; i < iBaseSkillItemNum; i++)
		{
			float fSkillProgress = 0;
			float fSkillStatus = 0;
			AfSkillInfo kBaseSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(kBaseItemData.m_kSkillList[i].iIndex);
			if (kBaseSkillInfo.eSkillType != 0)
			{
				if (kBaseItemData.m_kSkillList[i].iRamainExp > 0)
				{
					fSkillProgress = (kSkillSameCountList[i] / (float)((int)kBaseItemData.m_kSkillList[i].iExp + (int)kBaseItemData.m_kSkillList[i].iRamainExp));
				}
				fSkillStatus = (int)kBaseItemData.m_kSkillList[i].iExp / (float)((int)kBaseItemData.m_kSkillList[i].iExp + (int)kBaseItemData.m_kSkillList[i].iRamainExp);
				fSkillProgress += fSkillStatus;
			}
			m_kDialogSynthesis.SetAddSkillProgressBar(i, fSkillProgress);
		}
	}

	/// <summary>
	/// The dialog appears twice. At step 3, right after the base pick, it shows guide 4 on the
	/// material slot; at step 7, after the material list is confirmed, it shows guide 8.
	/// </summary>
	void OnFinishedSynthesisShowAni()
	{
		if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e03)
		{
			ShowEnhanceGuid_4(true);
		}
		else if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e07)
		{
			ShowEnhanceGuid_8(true);
		}
	}

	public void ShowEnhanceGuid_4(bool a_bShow)
	{
		Vector3 vTemp = m_kMatIcon_0.transform.localPosition;
		if (a_bShow)
			vTemp.z = -200;
		else
			vTemp.z = 0;
		m_kMatIcon_0.transform.localPosition = vTemp;
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e04, a_bShow);
	}

	/// <summary>
	/// Closing at step 4 opens the material list. At step 10 nothing happens here, because
	/// RetEnhanceItem drives the flow from then on.
	/// </summary>
	void OnFinishedSynthesisHideAni()
	{
		if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e04)
		{
			ShowMateriaItemList();
		}
		else if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e10)
		{
			
		}
	}

	/// <summary>
	/// Step 4 closes the dialog, and its hide callback opens the material list. Step 8 moves the
	/// guide to the second material icon. Step 9 unlocks the synthesis button and points guide 10
	/// at it. Taps at any other step do nothing.
	/// </summary>
	void OnSynthesisIconBtn()
	{
		if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e04)
		{
			ShowEnhanceGuid_4(false);
			m_kDialogSynthesis.EndAni();
		}
		else if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e08)
		{
			ShowEnhanceGuid_8(false);
			ShowEnhanceGuid_9(true);
		}
		else if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e09)
		{
			m_bSynthesis = true;

			ShowEnhanceGuid_9(false);
			ShowEnhanceGuid_10(true);
		}
	}

	#endregion


	#region Item Materia List

	/// <summary>
	/// Fills and animates the material list. Unlike ShowBaseItemList it does not call SetUp before
	/// clearing.
	/// </summary>
	void ShowMateriaItemList()
	{
		m_kDialogMateriaList.gameObject.SetActive(true);
		m_kDialogMateriaList.RemoveAllItemInfo(true);
		
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(74);
		m_kDialogMateriaList.SetTitle(kTitle);
		
		SetMateriaItemListDelegates();
		SetMateriaItemList();
		
		m_kDialogMateriaList.AllItemAdd();
		m_kDialogMateriaList.ShowAni();
	}
	
	void SetMateriaItemListDelegates()
	{
		m_kDialogMateriaList.OkBtnDelegates(gameObject, "OnMateriaItemListOkBtn");
		m_kDialogMateriaList.IconBtnDelegates(gameObject, "OnMateriaItemListIconBtn", AfDialogMateriaList.eDelegatesType.eGameObject);
		m_kDialogMateriaList.FinishedShowAniDelegates(gameObject, "OnFinishedMateriaItemListShowAni");
		m_kDialogMateriaList.FinishedHideAniDelegates(gameObject, "OnFinishedMateriaItemListHideAni");
	}
	
	void SetMateriaItemList()
	{
		// Uses the same sorted list as the base list, so the base item appears here as a row
		// flagged as the base.
		List<long> kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, 0);
		int iSortType = 0;
		string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(iSortType);
		m_kDialogMateriaList.SetSortBtnName(kSortName);
		m_kDialogMateriaList.SetTabBtnType(AfDialogMateriaList.eTabType.eEquipment, 0);

		MateriaDialogAddItem(kItemList, iSortType, false);		
	}
	
	/// <summary>
	/// Marks each row for material picking. Equipped rows and the base row are greyed out. Free
	/// rows get a plus-up or skill-up flag, with the new badge hidden whenever either flag is set.
	/// The totals at the end feed the coin and exp labels.
	/// </summary>
	void MateriaDialogAddItem(List<long> a_kItemList, int a_iSortType, bool a_bEquipActive)
	{
		AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

        if (null == kBaseItemData)
        {
            return;
        }

		int iMatExpSum = 0;
		int iMatPlusSum = 0;
		int iCount = a_kItemList.Count;
		
		for (int i = 0; i < iCount; ++i)
		{
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kItemList[i]);

            if (null == kItemData)
            {
                continue;
            }			

			AfItemInfo kItemInfo = new AfItemInfo();
			kItemInfo.m_eLabelType = GetLabelType(a_iSortType);
			kItemInfo.m_kIconName = kItemData.m_kIconName;
			kItemInfo.m_kIconBgName = kItemData.m_kIconBgName;
			kItemInfo.m_iEquipType = kItemData.m_iEquipType;
			kItemInfo.m_iGrade = kItemData.m_iGradeType;
			kItemInfo.m_bLike = kItemData.m_bFavor;
			kItemInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kItemData.m_lGuid);
			
			// Compared by guid, so only the exact chosen item is flagged, not other copies of it.
			if (m_lSeleteItemGuid == kItemData.m_lGuid)
			{
				kItemInfo.m_bBase = true;
			}

			// A free row with the same catalog index is flagged plus-up. Otherwise it is flagged
			// skill-up if it shares any skill index with the base, and the search stops at the
			// first match.
			if (kItemInfo.m_bEquip == false && kItemInfo.m_bBase == false)
			{
				kItemInfo.m_bPlusUp = (kBaseItemData.m_iIndex == kItemData.m_iIndex) ? true : false;

				if (kItemInfo.m_bPlusUp)
				{
					kItemInfo.m_bNew = false;
					kItemInfo.m_bSkillUp = false;
				}
				else
				{
					for (int j = 0; j < kBaseItemData.m_kSkillList.Count; ++j)
					{
						
						for (int k = 0; k < kItemData.m_kSkillList.Count; ++k)
						{
							if ((int)kBaseItemData.m_kSkillList[j].iIndex == (int)kItemData.m_kSkillList[k].iIndex)
							{
								kItemInfo.m_bSkillUp = true;
								break;
							}
						}

						if (kItemInfo.m_bSkillUp == true)
						{
							break;
						}
					}

					if (kItemInfo.m_bSkillUp == true)
					{
						kItemInfo.m_bNew = false;
					}
					else
					{
						kItemInfo.m_bNew = kItemData.m_bNew;
					}
				}

			}
			
			// Equipped and base rows sit on the greyed grid and cannot be picked.
			if (kItemInfo.m_bEquip || kItemInfo.m_bBase)
			{
				kItemInfo.m_bEquipGrid = true;
				kItemInfo.m_bEquipActive = false;
			}
			else
			{
				kItemInfo.m_bEquipGrid = false;
				kItemInfo.m_bEquipActive = true;
			}
			
			// Rows already in the pick list show their 1-based pick order; the second pick shows
			// 2. A same-index pick also adds its plus count plus one to the plus total.
			int iMaterialNum = m_kMateriaSeleteList.Count;
			for (int j = 0; j < iMaterialNum; j++)
			{
				if (kItemData.m_lGuid == m_kMateriaSeleteList[j])
				{
					iMatExpSum = (int)kItemData.m_fFoodExp;
					kItemInfo.m_iSeleteNumber = (j+1);

					if (kItemData.m_iIndex == kBaseItemData.m_iIndex)
					{
						iMatPlusSum += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
						iMatPlusSum += 1;
					}
					break;
				}
			}

			// Weapon
			if (kItemData.m_iEquipType == 0)
			{
				kItemInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
			}

			string kLvText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
            if (kItemData.m_iLv == (ObscuredInt)kItemData.m_iMaxLv)
            {
                kLvText = "MaxLv";
            }
			else
            {
                kLvText += kItemData.m_iLv.ToString();
            }

			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
			string kPlusString = string.Empty;
			if (iPlusCount > 0)
			{
				kPlusString = "+" + iPlusCount.ToString();
			}
			kItemInfo.m_kText1 = kPlusString;

			switch (a_iSortType)
			{
				case 8:
					kItemInfo.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
					break;
				case 9:
					int iExp = (int)kItemData.m_fFoodExp;
					kItemInfo.m_kText0 = iExp.ToString();
					break;
				case 7:
					kItemInfo.m_kText0 = kItemData.m_iHp.ToString();
					break;
				case 0:
					kItemInfo.m_kText0 = kItemData.m_iAttack.ToString();
					break;
				default:
					kItemInfo.m_kText0 = kLvText;
					break;
			}

			switch(i)
			{
				case 0:
					m_kDialogMateriaList.OnSetValueWithItemInfo(i, kItemInfo, m_kMatListIcon_0);
					break;
				case 1:	
					m_kDialogMateriaList.OnSetValueWithItemInfo(i, kItemInfo, m_kMatListIcon_1);
					break;
				case 2:
					m_kDialogMateriaList.OnSetValueWithItemInfo(i, kItemInfo, m_kMatListIcon_2);
					break;
			}			
		}

		// Coin cost follows the same formula as SetSynthesisMateria, so the list and the synthesis
		// dialog agree.
		int iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin((int)kBaseItemData.m_iLv, kBaseItemData.m_iGradeType, false, m_kMateriaSeleteList.Count);
		int iBasePlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_lSeleteItemGuid);
		if (iMatPlusSum > 0)
		{
			iNeedCoin += (iBasePlusCount + iMatPlusSum) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
		}

		m_kDialogMateriaList.SetGetExp(iMatExpSum);
		m_kDialogMateriaList.SetNeedCoin(iNeedCoin);
	}

	void OnFinishedMateriaItemListShowAni()
	{
		ShowEnhanceGuid_5(true);
	}

	/// <summary>
	/// Guide 5 tweens material row 0, the first pick the tutorial expects.
	/// </summary>
	public void ShowEnhanceGuid_5(bool a_bShow)
	{
		m_kMatListIcon_0.GetComponent<TweenPosition>().Play(a_bShow);
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e05, a_bShow);
	}

	/// <summary>
	/// Guide 6 tweens material row 2, the second pick.
	/// </summary>
	public void ShowEnhanceGuid_6(bool a_bShow)
	{
		m_kMatListIcon_2.GetComponent<TweenPosition>().Play(a_bShow);
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e06, a_bShow);
	}

	/// <summary>
	/// Maps the tapped button's m_iIndex into the same sorted list, appends that guid and shows the
	/// new pick count on the button.
	/// </summary>
	void OnMateriaItemListIconBtn(GameObject a_kGameObject)
	{
		List<long> kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, 0);
		AfUIItemIconBtnControl kBtnControl = a_kGameObject.GetComponent<AfUIItemIconBtnControl>();

        if (null == kBtnControl)
		{
			return;
		}

		// The index is used on the list without a range check, so the buttons must only carry
		// indices from this list.
		int iIndex = kBtnControl.m_iIndex;
		long lGuid = kItemList[iIndex];
		m_kMateriaSeleteList.Add(lGuid);
		kBtnControl.ShowNumber(m_kMateriaSeleteList.Count);

		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

		if (kItemData == null)
		{
			return;
		}

		// Totals are rebuilt from the whole pick list on every tap. Food exp is truncated for each
		// material, so 50.9 plus 30.2 shows 80.
		int iMatExpSum = 0;
		int iMatPlusSum = 0;
		for (int i = 0; i < m_kMateriaSeleteList.Count; ++i)
		{
			AfItemData MatItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);
			iMatExpSum += (int)MatItemData.m_fFoodExp;

			if (kItemData.m_iIndex == MatItemData.m_iIndex)
			{
				iMatPlusSum += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_kMateriaSeleteList[i]);
				iMatPlusSum += 1;
			}
		}
		
		int iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin((int)kItemData.m_iLv, kItemData.m_iGradeType, false, m_kMateriaSeleteList.Count);
		int iBasePlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_lSeleteItemGuid);
		if (iMatPlusSum > 0)
		{
			iNeedCoin += (iBasePlusCount + iMatPlusSum) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
		}
		
		m_kDialogMateriaList.SetGetExp(iMatExpSum);
		m_kDialogMateriaList.SetNeedCoin(iNeedCoin);

		// Step 5 moves the guide from row 0 to row 2. Step 6 unlocks OK and points guide 7 at it,
		// so the tutorial flow expects exactly two picks.
		if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e05)
		{
            ShowEnhanceGuid_5(false);
			ShowEnhanceGuid_6(true);
		}
		else if (m_kMainLogic.m_kDialogTutorialGuide._curEnhance == AfDialogTutorialGuide.eEnhanceStep.e06)
		{
			m_bMateriaListOkBtn = true;

			ShowEnhanceGuid_6(false);
			ShowEnhanceGuid_7(true);
		}
	}

	/// <summary>
	/// Tweens the OK button while guide 7 is shown.
	/// </summary>
	public void ShowEnhanceGuid_7(bool a_bShow)
	{
		m_kMatOk_1.GetComponent<TweenPosition>().Play(a_bShow);
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e07, a_bShow);
	}

	/// <summary>
	/// OK presses before step 6 is complete are ignored. After that the list hides, and its hide
	/// callback rebuilds the synthesis dialog with the picks.
	/// </summary>
	void OnMateriaItemListOkBtn()
	{
		// 예외 처리
		if (m_bMateriaListOkBtn == false)
		{
			return;
		}

		ShowEnhanceGuid_7(false);
		m_kDialogMateriaList.HideAni();
	}

	/// <summary>
	/// Deactivates the list and reopens synthesis, which now runs SetSynthesisMateria with the
	/// picks present.
	/// </summary>
	void OnFinishedMateriaItemListHideAni()
	{
		m_kDialogMateriaList.SetActive(false);

		ShowItemSynthesis();
	}

	#endregion


	#region Item Synthesis

	/// <summary>
	/// Reuses m_kMatIcon_0, the same target as guide 4, this time to point at the first filled
	/// material slot.
	/// </summary>
	public void ShowEnhanceGuid_8(bool a_bShow)
	{
		Vector3 vTemp = m_kMatIcon_0.transform.localPosition;
		if (a_bShow)
			vTemp.z = -200;
		else
			vTemp.z = 0;
		m_kMatIcon_0.transform.localPosition = vTemp;
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e08, a_bShow);
	}

	public void ShowEnhanceGuid_9(bool a_bShow)
	{
		Vector3 vTemp = m_kMatIcon_1.transform.localPosition;
		if (a_bShow)
			vTemp.z = -200;
		else
			vTemp.z = 0;
		m_kMatIcon_1.transform.localPosition = vTemp;
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e09, a_bShow);
	}

	/// <summary>
	/// Unlike the other helpers, the hidden position is -10 rather than 0.
	/// </summary>
	public void ShowEnhanceGuid_10(bool a_bShow)
	{
		Vector3 vTemp = m_kEnhanceBtn.transform.localPosition;
		if (a_bShow)
			vTemp.z = -200;
		else
			vTemp.z = -10;
		m_kEnhanceBtn.transform.localPosition = vTemp;
		m_kMainLogic.m_kDialogTutorialGuide.EnhanceGuid(AfDialogTutorialGuide.eEnhanceStep.e10, a_bShow);
	}

	/// <summary>
	/// Does nothing until step 9 has unlocked synthesis; then it removes guide 10 and sends the
	/// request.
	/// </summary>
	void OnSynthesisBtn()
	{
		if (m_bSynthesis == false)
			return;

		ShowEnhanceGuid_10(false);
		SendEnhanceItem();
	}

	#endregion


	#region Send Enhance Item

	/// <summary>
	/// Records an analytics event, then sends the user id, base guid and material guid list; the
	/// reply arrives in RetEnhanceItem.
	/// </summary>
	public void SendEnhanceItem()
	{
		MetapsAnalyticsScript.TrackEvent("Tutorial-NickName", "Clear");

        long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEnhanceItemTutorial(lUID, m_lSeleteItemGuid, m_kMateriaSeleteList, RetEnhanceItem);
	}

	/// <summary>
	/// Handles the JSON reply. Only a result of RES_OK moves the tutorial on.
	/// </summary>
	void RetEnhanceItem(string JBoyData)
	{
		Jboy.JsonTree _tree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject _rootNode = _tree.AsObject;

		int ret = (int)_rootNode["ret"].AsNumber;

		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// The new coin total comes from the server, and the character dialog is updated from
			// it further down.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)_rootNode["coin"].AsNumber;

			// 보상 정보 받기
			int iRewardType = (int)_rootNode["reward_type"].AsNumber;
			Jboy.JsonObject _BaseItemDataObject = _rootNode["base_data"].AsObject;

			string szGuid = _BaseItemDataObject["guid"].AsString;

			// The base item is found by the guid the server returns; if it is not in the inventory
			// the method stops there.
			AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(long.Parse(szGuid));

            if (kBaseItemData == null)
            {
                return;
            }

			// The after-state is built on a clone of the catalog entry, not the inventory copy.
			// The inventory copy keeps the old values that the reward animation starts from.
			AfItemData kCloneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(kBaseItemData.m_iIndex);
			AfItemData kRewardItemData = (AfItemData)kCloneData.Clone();
			kRewardItemData.m_lGuid = long.Parse(szGuid);

			kRewardItemData.m_iLv = (int)_BaseItemDataObject["level"].AsNumber;
			kRewardItemData.m_iExp = (int)_BaseItemDataObject["exp"].AsNumber;
			kRewardItemData.m_iRemainExp = (int)_BaseItemDataObject["remain_exp"].AsNumber;
			int iRewardExp = (int)_BaseItemDataObject["reward_exp"].AsNumber;

			kRewardItemData.m_iPlusAttack = (int)_BaseItemDataObject["attack_plus"].AsNumber;
			kRewardItemData.m_iPlusHp = (int)_BaseItemDataObject["hp_plus"].AsNumber;
			kRewardItemData.m_iPlusCritcal = (int)_BaseItemDataObject["critical_plus"].AsNumber;

			// Copies server values for up to five skills, but only as many as the template's skill
			// list holds, matched by position in the server's skill array.
			for (int i = 0; i < 5; ++i)
			{
				if (kRewardItemData.m_kSkillList.Count <= i)
				{
					continue;
				}

				Jboy.JsonObject _jSkillObject = _BaseItemDataObject["skill"].AsArray[i].AsObject;
				kRewardItemData.m_kSkillList[i].iLv = (int)_jSkillObject["level"].AsNumber;
				kRewardItemData.m_kSkillList[i].iExp = (int)_jSkillObject["exp"].AsNumber;
				kRewardItemData.m_kSkillList[i].iRamainExp = (int)_jSkillObject["remain_exp"].AsNumber;
			}

			// Collects the guids from delete_guid into a list.
			List<long> kDeleteItem = new List<long>();
			for (int i = 0; i < _rootNode["delete_guid"].AsArray.Count; ++i)
			{

				string szDeleteGuid = _rootNode["delete_guid"].AsArray[i].AsString;
				kDeleteItem.Add(long.Parse(szDeleteGuid));
			}

			m_iSuccessType = iRewardType;
			m_kRewardItemData = kRewardItemData;
			m_iRewardExp = iRewardExp;
			// Writes the enhanced item's guid into slot 0 of equip lists 0 to 4; each list must
			// already have at least one entry.
			for (int i = 0; i < 5; i++)
			{
				List<long> equipItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(i);
				equipItemList[0] = m_kRewardItemData.m_lGuid;
			}

			// Sets the tutorial type to the nickname step and marks the main step as ended before
			// the production starts.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType = eTutorialType.eNickName;

            m_kMainLogic.m_kDialogCharInfo.SetCoin(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin);
            m_kMainLogic.m_eStep = AfTutorialMain.eStep.eEnd;

			// Closes the synthesis dialog and starts the production sequence.
			m_kDialogSynthesis.EndAni();
			ShowProduction();
		}
		else
		{
			// On failure only the reason is read and no dialog changes, so the synthesis screen
			// stays up.
			int reason = (int)_rootNode["reason"].AsNumber;
		}
	}

    /// <summary>
    /// Resets the 3D camera when it exists, drops the shadow and starts a 0.5 s white fade-in;
    /// StartProduction waits for that same 0.5 s.
    /// </summary>
    public void ShowProduction()
    {
        GameObject kCameraObj = GameObject.Find("3D_Camera");
        if (kCameraObj != null)
        {
            kCameraObj.transform.localPosition = new Vector3(0, 0, -3);
        }

        m_kMainLogic.m_kDialogShadow.SetActive(false);

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);

        StartCoroutine(StartProduction());
    }

    /// <summary>
    /// After the fade it loads the production prefab asynchronously, fades out, plays the synthesis
    /// sound, hides the lobby and instantiates the prefab. It then fills the base and material
    /// icons and starts the EndProduction timer.
    /// </summary>
    IEnumerator StartProduction()
    {
        yield return new WaitForSeconds(0.5f);
        ResourceRequest resourcesRequest = Resources.LoadAsync("Prefabs/UI/AfUIControls/ENFORCE", typeof(GameObject));
        yield return resourcesRequest;

		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Synthesis, false, 0.0f, 0.0f);

        SetActiveLobby(false);

        GameObject Obj = resourcesRequest.asset as GameObject;
        Obj = Instantiate(Obj) as GameObject;
        Obj.transform.localPosition = new Vector3(0.0f, 10000.0f, 0.0f);
        AfSynthesisProductionControl kControl = Obj.GetComponent<AfSynthesisProductionControl>();

        kControl.Reset();
        // The prefab calls ShowGradeProduction through this delegate to reveal the result grade.
        kControl.m_kShowEnforceDelegate = ShowGradeProduction;

        AfItemData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

        if (kBaseData.m_iEquipType == 0)
        {
            kControl.SetBaseIcon(kBaseData.m_kIconName, kBaseData.m_kIconBgName, kBaseData.m_iEquipType, kBaseData.m_iGradeType, kBaseData.m_iAttributeTypeList[0]);
        }
        else
        {
            kControl.SetBaseIcon(kBaseData.m_kIconName, kBaseData.m_kIconBgName, kBaseData.m_iEquipType, kBaseData.m_iGradeType, 0);
        }

        // Material icons follow pick order; equip type 0 also passes the first attribute.
        for (int i = 0; i < m_kMateriaSeleteList.Count; i++)
        {
            AfItemData kMatData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);
            if (kMatData.m_iEquipType == 0)
            {
                kControl.SetMatIcon(i, kMatData.m_kIconName, kMatData.m_kIconBgName, kMatData.m_iEquipType, kMatData.m_iGradeType, kMatData.m_iAttributeTypeList[0]);
            }
            else
            {
                kControl.SetMatIcon(i, kMatData.m_kIconName, kMatData.m_kIconBgName, kMatData.m_iEquipType, kMatData.m_iGradeType, 0);
            }
        }

        // The end of the production runs on a fixed timer, not on a signal from the prefab.
        StartCoroutine(EndProduction());
    }

    void SetActiveLobby(bool a_bShow)
    {
        m_kMainLogic.m_kDialogBG.SetActive(a_bShow);
        m_kMainLogic.m_kDialogCharInfo.SetActive(a_bShow);
        m_kMainLogic.m_kDialogLobbyMenu.SetActive(a_bShow);
    }

    /// <summary>
    /// The reward type is shifted down by one: 1 shows success, 2 great success, 3 the highest
    /// tier. Any other value leaves all parts hidden after HideAll.
    /// </summary>
    void ShowGradeProduction()
    {
        m_kDialogEnforceProduction.SetActive(true);
        m_kDialogEnforceProduction.HideAll();

        switch ((m_iSuccessType - 1))
        {
            case 0:
                m_kDialogEnforceProduction.ShowSuccess();
                break;
            case 1:
                m_kDialogEnforceProduction.ShowGreatSuccess();
                break;
            case 2:
                m_kDialogEnforceProduction.ShowSuperUtraGreatSuccess();
                break;
        }
    }

	/// <summary>
	/// Waits 6.5 s, fades to white for 0.5 s, then restores the lobby, hides the grade display and
	/// opens the reward dialog while the fade-out runs.
	/// </summary>
	IEnumerator EndProduction()
	{
		yield return new WaitForSeconds(6.5f);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));

		SetActiveLobby(true);

		m_kDialogEnforceProduction.HideAll();

		ShowSynthesisReward();
	}

    IEnumerator HideProduction()
    {
        yield return new WaitForSeconds(0.6f);
    }


	#region Show Synthesis Reward

	/// <summary>
	/// The header, icon and current bars come from the inventory copy, which is the before-state.
	/// SetSynthesisRewardProductionInfo then queues the animation toward m_kRewardItemData. Both
	/// lookups must succeed or nothing is shown.
	/// </summary>
	void ShowSynthesisReward()
	{
		if (m_kRewardItemData == null)
		{
			return;
		}

		AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

		if (kBaseItemData == null)
		{
			return;
		}
        
		m_kDialogSynthesisReward.gameObject.SetActive(true);
		m_kDialogSynthesisReward.ResetDialog();
		m_kDialogSynthesisReward.SetFinishedDelegate(OnFinishedSynthesisReward);
		m_kDialogSynthesisReward.HideAniDelegates(gameObject, "OnFinishedSynthesisRewardHideAni");
		
		m_kDialogSynthesisReward.SetItemName(kBaseItemData.m_kName);
		m_kDialogSynthesisReward.SetItemLv((int)kBaseItemData.m_iLv, kBaseItemData.m_iMaxLv);
		m_kDialogSynthesisReward.SetItemGrade(kBaseItemData.m_iGradeType);
		
		int iWeaponType = 0;
		if (kBaseItemData.m_iEquipType == 0)
		{
			iWeaponType = kBaseItemData.m_iAttributeTypeList[0];
		}

		// The icon's plus count is the sum of the three plus stats after enhancing; attack +2,
		// critical +1 and HP 0 show 3.
		int iPlusCount = m_kRewardItemData.m_iPlusAttack + m_kRewardItemData.m_iPlusCritcal + m_kRewardItemData.m_iPlusHp;
		m_kDialogSynthesisReward.SetIcon(kBaseItemData.m_iEquipType, kBaseItemData.m_iGradeType, iWeaponType, kBaseItemData.m_kIconName, kBaseItemData.m_kIconBgName, iPlusCount);
		
		bool bMaxLv = (kBaseItemData.m_iLv == kBaseItemData.m_iMaxLv) ? true : false;
		m_kDialogSynthesisReward.ShowMaxLv(bMaxLv);
		if (!bMaxLv)
		{
			float fProgress = ((int)kBaseItemData.m_iExp / (float)((int)kBaseItemData.m_iExp + (int)kBaseItemData.m_iRemainExp));
			m_kDialogSynthesisReward.SetProgressBar(fProgress);
			m_kDialogSynthesisReward.SetNextLvUpExp((int)kBaseItemData.m_iRemainExp);
			m_kDialogSynthesisReward.SetGetExp(m_iRewardExp);
		}

		// Same slot reset as the synthesis dialog: both slots start empty, and each resolved skill
		// turns its slot on.
		for (int i = 0; i < 2; ++i)
		{
			m_kDialogSynthesisReward.ShowSkillLabel(i, false);
			m_kDialogSynthesisReward.ShowSkillProgressBar(i, false);
			m_kDialogSynthesisReward.ShowSkillMaxLv(i, false);

			m_kDialogSynthesisReward.ShowNotSkill(i, true);
		}
		
		int iSkillNum = kBaseItemData.m_kSkillList.Count;
		for (int i = 0; i < iSkillNum; ++i)
		{   
            int iIndex = kBaseItemData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);

            if (kSkillInfo == null)
            {
                continue;
            }

			m_kDialogSynthesisReward.ShowNotSkill(i, false);
			m_kDialogSynthesisReward.ShowSkillLabel(i, true);

			m_kDialogSynthesisReward.SetSkillLv(i, kSkillInfo.kName, kBaseItemData.m_kSkillList[i].iLv, kSkillInfo.iMaxLv);

			bool bSkillMaxLv = (kBaseItemData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv) ? true : false;
			m_kDialogSynthesisReward.ShowSkillProgressBar(i, true);
			if (!bSkillMaxLv)
			{
				float fProgress = 0f;

				if (kBaseItemData.m_kSkillList[i].iRamainExp > 0)
				{
					fProgress = ((int)kBaseItemData.m_kSkillList[i].iExp / (float)((int)kBaseItemData.m_kSkillList[i].iExp + (int)kBaseItemData.m_kSkillList[i].iRamainExp));
				}
				m_kDialogSynthesisReward.SetSkillProgressBar(i, fProgress);
			}
			else
			{
				m_kDialogSynthesisReward.SetSkillProgressBar(i, 1f);
			}
		}
		
		// The weapon stat labels are filled whatever the equip type.
		SetWeaponSynthesisReward();
		SetSynthesisRewardProductionInfo();
		
		m_kDialogSynthesisReward.StartAni();

		// Type 1 plays the normal reward sound, type 2 the rare one, and any other value the gold
		// one.
		if (m_iSuccessType == 1)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EvolutionReward_Normal, false, 0.0f, 0.0f);
		}
		else if (m_iSuccessType == 2)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EvolutionReward_Rare, false, 0.0f, 0.0f);
		}
		else
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Gold, false, 0.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// Shows the current attack in slot 0 and critical in slot 2, with their word-table names.
	/// </summary>
	void SetWeaponSynthesisReward()
	{
		AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

        if (kBaseItemData == null)
        {
            return;
        }

		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		m_kDialogSynthesisReward.SetValus(0, kBaseItemData.m_iAttack);
		m_kDialogSynthesisReward.SetValusName(0, kName);
		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		m_kDialogSynthesisReward.SetValus(2, kBaseItemData.m_iCritcal);
		m_kDialogSynthesisReward.SetValusName(2, kName);
	}
	
	/// <summary>
	/// Queues reward segments for the dialog to play. At the same level there is one segment from
	/// the current ratio to the new one. After a level-up there is one full-bar segment per level
	/// gained, then a final segment for the reached level. Skill and plus segments follow.
	/// </summary>
	void SetSynthesisRewardProductionInfo()
	{     
		if (m_kRewardItemData == null)
		{
			return;
		}

		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);

        if (kItemData == null)
        {
            return;
        }
		
		// 현재 스텟 정보
		float fNowStatsBarRatio = ((int)kItemData.m_iExp / (float)((int)kItemData.m_iExp + (int)kItemData.m_iRemainExp));
		// Both levels are compared as ints, unwrapping the obscured values.
		if ((int)kItemData.m_iLv == (int)m_kRewardItemData.m_iLv)
		{
			// 경험치
			AfDialogSynthesisRewardInfo kRewardInfo = new AfDialogSynthesisRewardInfo();
			
			// 마지막 레벨일 경우
			kRewardInfo.m_bMaxLv = ((int)kItemData.m_iLv == kItemData.m_iMaxLv) ? true : false;

			// 마지막 레벨이 아닐 경우
			if (!kRewardInfo.m_bMaxLv)
			{
				kRewardInfo.m_iLv = (int)kItemData.m_iLv;
				kRewardInfo.m_iMaxLv = kItemData.m_iMaxLv;
				kRewardInfo.m_fFromExpRatio = fNowStatsBarRatio;
				
				float fToStatsBarRatio = ((int)m_kRewardItemData.m_iExp / (float)((int)m_kRewardItemData.m_iExp + (int)m_kRewardItemData.m_iRemainExp));
				kRewardInfo.m_fToExpRatio = fToStatsBarRatio;
			}
			m_kDialogSynthesisReward.AddRewardInfo(kRewardInfo);		
		}
		else
		{
			// 몇 차 레벨업까지 하는가?
			int iGetLvUpCount = (int)m_kRewardItemData.m_iLv - (int)kItemData.m_iLv;
			// Going from level 3 to 5 gives two loop segments, labelled 4 and 5. The first fills
			// from the current ratio to 1 and the second from 0 to 1. The final segment, labelled
			// 5, then fills from 0 to the new ratio.
			for (int i = 0; i < iGetLvUpCount; i++)
			{
				AfDialogSynthesisRewardInfo kRewardInfo = new AfDialogSynthesisRewardInfo();
				
				// 만렙이 아니고 마지막 레벨 전까지는 최대 경험치까지 꽉 찬 상태
				// 첫 레벨과 마지막 레벨을 처리해줘야 한다.
				if (i == 0)
				{
					kRewardInfo.m_fFromExpRatio = fNowStatsBarRatio;
				}
				else
				{
					kRewardInfo.m_fFromExpRatio = 0;
				}
				
				kRewardInfo.m_fToExpRatio = 1.0f;
				
				// Exp needed for each level is the difference between the level-max values of that
				// level and the one before. Table values of 100 and 250 give 150.
				int iNextLv = (int)kItemData.m_iLv + (i + 1);
				int iNowMaxExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kItemData.m_iExpType, iNextLv - 1);
				int iNextMaxExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kItemData.m_iExpType, iNextLv);
				kRewardInfo.m_iNextLvUpExp = iNextMaxExp - iNowMaxExp;
				
				kRewardInfo.m_iLv = iNextLv;
				kRewardInfo.m_iMaxLv = kItemData.m_iMaxLv;
				
				if (kItemData.m_iEquipType == 0)
				{
					// Attack is recomputed for the segment's level, while critical keeps the
					// current value; armour recomputes HP in slot 0.
					kRewardInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel(kItemData.m_svAttack, kItemData.m_iMaxLv, iNextLv);
					kRewardInfo.m_iValusList[2] = kItemData.m_iCritcal;
				}
				else
				{
					kRewardInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel(kItemData.m_svHp, kItemData.m_iMaxLv, iNextLv);
				}
				
				m_kDialogSynthesisReward.AddRewardInfo(kRewardInfo);
			}
			
			// 마지막으로 올라간 레벨에 대한 정보
			AfDialogSynthesisRewardInfo kLastRewardInfo = new AfDialogSynthesisRewardInfo();
			// If the reached level is the cap, the final segment only carries the level and the
			// max flag, with no bar or stats.
			kLastRewardInfo.m_bMaxLv = ((int)m_kRewardItemData.m_iLv == kItemData.m_iMaxLv) ? true : false;
			kLastRewardInfo.m_iLv = (int)m_kRewardItemData.m_iLv;
			kLastRewardInfo.m_iMaxLv = kItemData.m_iMaxLv;
			
			// 마지막 레벨이 아닐 경우
			if (!kLastRewardInfo.m_bMaxLv)
			{
				kLastRewardInfo.m_fFromExpRatio = 0;
				
				int iNowMaxExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kItemData.m_iExpType, kLastRewardInfo.m_iLv - 1);
				int iNextMaxExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kItemData.m_iExpType, kLastRewardInfo.m_iLv);
				kLastRewardInfo.m_iNextLvUpExp = iNextMaxExp - iNowMaxExp;
				
				if (kItemData.m_iEquipType == 0)
				{
					kLastRewardInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel(kItemData.m_svAttack, kItemData.m_iMaxLv, kLastRewardInfo.m_iLv);
					kLastRewardInfo.m_iValusList[2] = kItemData.m_iCritcal;
				}
				else
				{
					kLastRewardInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel(kItemData.m_svHp, kItemData.m_iMaxLv, kLastRewardInfo.m_iLv);
				}
				
				float fToStatsBarRatio = ((int)m_kRewardItemData.m_iExp / (float)((int)m_kRewardItemData.m_iExp + (int)m_kRewardItemData.m_iRemainExp));
				kLastRewardInfo.m_fToExpRatio = fToStatsBarRatio;
			}
			
			m_kDialogSynthesisReward.AddRewardInfo(kLastRewardInfo);
		}


		// 스킬 정보
		int iSkillNum = kItemData.m_kSkillList.Count;
		// Skill segments follow the same pattern per slot. Skills of type 0 are skipped, and so is
		// a skill whose level and remaining exp are both unchanged. This indexes the reward skill
		// list by position, so it must hold at least as many entries as the base.
		for (int i = 0; i < iSkillNum; ++i)
		{
            int iIndex = kItemData.m_kSkillList[i].iIndex;            
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);

            if (kSkillInfo.eSkillType == 0)
            {
                continue;
            }
			
			// 같은 레벨일 경우.
			if (kItemData.m_kSkillList[i].iLv == m_kRewardItemData.m_kSkillList[i].iLv)
			{
				// Equal remaining exp at the same level means the skill gained nothing, so no
				// segment is queued.
				if (kItemData.m_kSkillList[i].iRamainExp == m_kRewardItemData.m_kSkillList[i].iRamainExp)
				{
					continue;
				}
				
				AfDialogRewardSkillInfo kRewardSkillInfo = new AfDialogRewardSkillInfo();
				kRewardSkillInfo.m_eType = kSkillInfo.eSkillType;
				kRewardSkillInfo.m_kName = kSkillInfo.kName;
				kRewardSkillInfo.m_iSkillLv = kItemData.m_kSkillList[i].iLv;
				kRewardSkillInfo.m_iSkillMaxLv = kSkillInfo.iMaxLv;

				fNowStatsBarRatio = 0;
				if (kItemData.m_kSkillList[i].iRamainExp > 0)
				{
					fNowStatsBarRatio = ((int)kItemData.m_kSkillList[i].iExp / (float)((int)kItemData.m_kSkillList[i].iExp + (int)kItemData.m_kSkillList[i].iRamainExp));
				}
				kRewardSkillInfo.m_fFromSkillExpRatio = fNowStatsBarRatio;
				
				float fToStatsBarRatio = ((int)m_kRewardItemData.m_kSkillList[i].iExp / (float)((int)m_kRewardItemData.m_kSkillList[i].iExp + (int)m_kRewardItemData.m_kSkillList[i].iRamainExp));
				kRewardSkillInfo.m_fToSkillExpRatio = fToStatsBarRatio;
				
				m_kDialogSynthesisReward.AddRewardSkillInfo(i, kRewardSkillInfo);
			}
			else
			{
				// Skill levels 2 to 4 give segments labelled 2 and 3, each filled to 1; only the
				// first starts from the current ratio, and only when remaining exp is above 0. A
				// final segment labelled 4 then fills from 0 to the new ratio.
				int iGetLvUpCount = (int)m_kRewardItemData.m_kSkillList[i].iLv - (int)kItemData.m_kSkillList[i].iLv;
				for (int j = 0; j < iGetLvUpCount; j++)
				{
					float fNowStatsBarRatio2 = 0f;
					AfDialogRewardSkillInfo kRewardSkillInfo = new AfDialogRewardSkillInfo();
					
					// 만렙이 아니고 마지막 레벨 전까지는 최대 경험치까지 꽉 찬 상태
					if (j == 0 && kItemData.m_kSkillList[i].iRamainExp > 0)
					{
						fNowStatsBarRatio2 = ((int)kItemData.m_kSkillList[i].iExp / (float)((int)kItemData.m_kSkillList[i].iExp + (int)kItemData.m_kSkillList[i].iRamainExp));
					}
					kRewardSkillInfo.m_fFromSkillExpRatio = fNowStatsBarRatio2;
					kRewardSkillInfo.m_fToSkillExpRatio = 1.0f;

					kRewardSkillInfo.m_eType = kSkillInfo.eSkillType;
					kRewardSkillInfo.m_kName = kSkillInfo.kName;
					kRewardSkillInfo.m_iSkillLv = (kItemData.m_kSkillList[i].iLv + j);
					kRewardSkillInfo.m_iSkillMaxLv = kSkillInfo.iMaxLv;
					m_kDialogSynthesisReward.AddRewardSkillInfo(i, kRewardSkillInfo);	
				}
		
				AfDialogRewardSkillInfo kLastRewardSkillInfo = new AfDialogRewardSkillInfo();
				kLastRewardSkillInfo.m_fFromSkillExpRatio = 0f;
				kLastRewardSkillInfo.m_fToSkillExpRatio = ((int)m_kRewardItemData.m_kSkillList[i].iExp / (float)((int)m_kRewardItemData.m_kSkillList[i].iExp + (int)m_kRewardItemData.m_kSkillList[i].iRamainExp));
				kLastRewardSkillInfo.m_eType = kSkillInfo.eSkillType;
				kLastRewardSkillInfo.m_kName = kSkillInfo.kName;
				kLastRewardSkillInfo.m_iSkillLv = m_kRewardItemData.m_kSkillList[i].iLv;
				kLastRewardSkillInfo.m_iSkillMaxLv = kSkillInfo.iMaxLv;
				
				m_kDialogSynthesisReward.AddRewardSkillInfo(i, kLastRewardSkillInfo);
			}
			
		}		
		
		// A plus segment is added only when the total plus count rose; it carries the new total
		// and the table bonuses for the new plus levels of attack and critical, or HP for armour.
		int iBaseItemPlusCount = kItemData.m_iPlusAttack + kItemData.m_iPlusCritcal + kItemData.m_iPlusHp;
		int iRewardPlusCount = m_kRewardItemData.m_iPlusAttack + m_kRewardItemData.m_iPlusCritcal + m_kRewardItemData.m_iPlusHp;
		if (iBaseItemPlusCount < iRewardPlusCount)
		{
			AfDialogRewardPlusCountInfo kRewardInfo = new AfDialogRewardPlusCountInfo();
			kRewardInfo.m_iPlusCount = iRewardPlusCount;
			
			if (kItemData.m_iEquipType == 0)
			{
				kRewardInfo.m_fPlusValus_1 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(m_kRewardItemData.m_iEquipType, m_kRewardItemData.m_iGradeType, ePlusType.eAttack, (int)m_kRewardItemData.m_iPlusAttack);
				kRewardInfo.m_fPlusValus_3 = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(m_kRewardItemData.m_iEquipType, m_kRewardItemData.m_iGradeType, ePlusType.eCritical, (int)m_kRewardItemData.m_iPlusCritcal);
			}
			else
			{
				kRewardInfo.m_fPlusValus_1 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(m_kRewardItemData.m_iEquipType, m_kRewardItemData.m_iGradeType, ePlusType.eHP, (int)m_kRewardItemData.m_iPlusHp);
			}
			
			m_kDialogSynthesisReward.AddRewardPlusCountInfo(kRewardInfo);
		}	
	}

	//다이얼로그 나오고 터치 하면 다이얼로그 나감.
	void OnFinishedSynthesisReward()
	{
		// Runs when the reward dialog's finished delegate fires: it raises the shadow and starts
		// the Enhance_2 conversation, whose end closes the dialog.
		m_kMainLogic.m_kDialogShadow.SetActive(true);
		Dialoguer.StartDialogue(DialoguerDialogues.Enhance_2, OnFinishedEnhanceTalk_2);
	}

	/// <summary>
	/// EndAni leads to the hide callback registered in ShowSynthesisReward.
	/// </summary>
	void OnFinishedEnhanceTalk_2()
	{
		m_kDialogSynthesisReward.EndAni();
	}

	/// <summary>
	/// Marks the step as ended and hands over to the home screen after a short cover.
	/// </summary>
	void OnFinishedSynthesisRewardHideAni()
	{
		m_kMainLogic.m_eStep = AfTutorialMain.eStep.eEnd;
		StartCoroutine(WaitShow());
	}

	/// <summary>
	/// Shows the black loading cover for 0.5 s before switching screens.
	/// </summary>
	IEnumerator WaitShow()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
		yield return new WaitForSeconds(0.5f);
	
		// Turns the lobby buttons back on after ShowUI disabled them, then restores the shadow and
		// home background before showing the home screen.
		m_kMainLogic.m_kDialogLobbyMenu.m_bBtnActive = true;
		m_kMainLogic.m_kDialogShadow.SetActive(true);
		m_kMainLogic.m_kDialogBG.ShowBG(eBGType.eHome);

		m_kMainLogic.ShowHomeMain();
	}

	#endregion

	#endregion
}
