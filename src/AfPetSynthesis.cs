/*
 * Runs the pet enhancement flow as a chain of dialogs. The player first picks a base pet from a
 * list. A synthesis dialog then shows that pet and a preview of the chosen materials, and a
 * materia list lets the player pick up to five pets or enhance materials, with the exp and coin
 * cost shown as the choice changes. Sending runs a chain of confirmation boxes before the request
 * goes out. The server result is stored by RetPetSynthesis, then a production scene plays, and the
 * reward dialog animates the change and writes the result into the local inventory. Which dialog
 * opens next is decided in each hide-animation callback from flags that the click handlers set
 * just before starting the hide, so the handlers and the callbacks depend on each other's flags.
 * SetLogic must run before ShowUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most dialog handlers are passed to the dialogs as method-name strings together with this
/// gameObject. Renaming one of these private methods therefore also means changing the matching
/// string in the Set...Delegates method that registers it.
/// </summary>
public class AfPetSynthesis : MonoBehaviour
{

	// Member Variable
	private AfInventoryLogic	m_kLogic; 
	/// <summary>
	/// Used for the identify-all requests when lists open and for SendEnhancePet.
	/// </summary>
	private AfInventoryProtocol	m_kProtocol;	
	
	// Set DialogBase - Member Variable	
	private List<int>			m_iBasePetSortList = new List<int>();	
	/// <summary>
	/// Set by the base-list icon tap just before the list hides. OnFinishedBaseItemListHideAni
	/// reads it to open the synthesis dialog and then clears it.
	/// </summary>
	private bool				m_bIconClick;
	/// <summary>
	/// Set by a long press on a pet in either list. The matching hide callback reads it to open the
	/// pet info dialog for m_lPressItemGuid and then clears it.
	/// </summary>
	private bool				m_bIconPress;
	/// <summary>
	/// Read by OnFinishedMateriaItemListHideAni to route to the item info dialog for
	/// m_lPressItemGuid. It is cleared there before CheckNewItem starts.
	/// </summary>
	private bool				m_bItemIconPress = false;
	/// <summary>
	/// These two flags record which list a pet info dialog was opened from, so that
	/// OnFinishedPetInfoHideAni replays that list's show animation and no other.
	/// </summary>
	private bool				m_bBaseItemList = false;
	private bool				m_bMateriaItemList = false;
	/// <summary>
	/// Guid of the chosen base pet. Synthesis, material filtering, coin cost, sending and the
	/// reward dialog all look the pet up again through this guid instead of keeping a reference to
	/// it.
	/// </summary>
	private long				m_lSeleteItemGuid;
	/// <summary>
	/// Guid of the long-pressed entry. It is shown by the pet info, item info or material
	/// description dialog.
	/// </summary>
	private long				m_lPressItemGuid;
	/// <summary>
	/// Current sort key for the base list. It is passed to GetSortList(4, ...), to GetSortName and,
	/// per entry, to GetLabelType.
	/// </summary>
	private int					m_iBasePetSort = 5;
	
	// Set DialogSynthesis - Member Variable	
	private int					m_iMateriaTabType;
	private bool				m_bMateriaIconClick;
	private bool				m_bSynthesisClick;
	/// <summary>
	/// Sort cycle for the pet tab: 0..7 and then 9, so pressing the button at 7 jumps to 9 and
	/// pressing it at 9 wraps to 0.
	/// </summary>
	private List<int>			m_iPetSortList = new List<int>();	
	/// <summary>
	/// Sort cycle for the materials tab, in the order 1, 0, 9. Both tab sorts start at 9, which is
	/// the value GetSortList treats as "pick the list by the base pet's grade".
	/// </summary>
	private List<int>			m_iMaterialsSortList = new List<int>();	
	private int					m_iPetSort = 9;
	private int					m_iMaterialsSort = 9;
	/// <summary>
	/// Ordered guids of the chosen materials. Each entry's index plus one is the number drawn on
	/// its icon. OnMateriaItemListIconBtn caps the list at five. It is cleared whenever the base
	/// list is shown and after a reward is applied.
	/// </summary>
	private List<long>			m_kMateriaSeleteList = new List<long>();	

	// Synthesis - Member Variable
	public bool					m_bSend = false;	
	/// <summary>
	/// Cost computed by SetSynthesisMateria and compared with the player's coins in
	/// SendPetSynthesis. The synthesis dialog must therefore have been filled before the send
	/// button can give a correct check.
	/// </summary>
	private int 				m_iNeedCoin;
	/// <summary>
	/// Both are recomputed by SetSynthesisMateria. CheckBaseMaxLv and CheckBaseMaxPlusLv use them
	/// to decide whether to warn.
	/// </summary>
	private bool 				m_bPlusUp;
	private bool 				m_bSkillUp;	
	
	// Synthesis Reward - Member Variable
	private int					m_iSuccessType;
	private AfPetData 			m_kRewardPetData;
	private int					m_iRewardExp;
	private List<long> 			m_kRemoveItemList;
	
	/// <summary>
	/// True after the base list has been (re)built, so the first opening of the materia list
	/// rebuilds it. ShowMateriaItemList sets it to false, so later openings from the synthesis
	/// dialog only replay the show animation unless a reward has happened in between.
	/// </summary>
	private bool				m_bShowMateriaItemList = false;
	/// <summary>
	/// Set by OnFinishedSynthesisRewardHideAni. After a synthesis, the next return to either list
	/// rebuilds it from the changed inventory instead of replaying a stale one.
	/// </summary>
	private bool				m_bBaseReward = false;
	private bool				m_bMateriaReward = false;	
	
	/// <summary>
	/// Guards SetUp so the sort-cycle lists are filled once per instance however often ShowUI is
	/// called.
	/// </summary>
	private bool				m_bSetUp = false;
	
	
	/// <summary>
	/// Stores the inventory logic and protocol. If either argument is null the call is ignored and
	/// any earlier pair stays in place.
	/// </summary>
	public void SetLogic(AfInventoryLogic a_kLogic, 
						AfInventoryProtocol a_kProtocol)
	{
		if(a_kLogic == null || a_kProtocol == null)
		{
			return;
		}
		m_kLogic = a_kLogic;
		m_kProtocol = a_kProtocol;
	}
	
	/// <summary>
	/// Builds the three sort-cycle lists on first use only. The lists keep their values across
	/// later ShowUI calls.
	/// </summary>
	private void SetUp()
	{
		if(m_bSetUp == true)
		{
			return;
		}
		
		for(int a=0; a<8; ++a)
		{
			m_iBasePetSortList.Add(a);
		}
		
		for(int a=0; a<8; ++a)
		{
			m_iPetSortList.Add(a);
		}
		// The pet tab's cycle has 9 appended after 0..7, so 8 is skipped.
		m_iPetSortList.Add(9);
		
		// Materials tab order: 1, then 0, then 9.
		m_iMaterialsSortList.Add(1);
		m_iMaterialsSortList.Add(0);
		m_iMaterialsSortList.Add(9);
		
		m_bSetUp = true;	
	}
	
////////////////////////////////////////////////////////////////////////
// Instant Member Function
////////////////////////////////////////////////////////////////////////		
	private AfDialogPetInfo GetDialogPetInfo()
	{
		AfDialogPetInfo kInfo = null;
		if(m_kLogic == null)
		{
			return kInfo;
		}

		m_kLogic.m_kDialogPetInfo.SetActive(true);
		m_kLogic.m_kDialogPetInfo.SetUp();
		kInfo = m_kLogic.m_kDialogPetInfo;
		
		return kInfo;
	}
	
	/// <summary>
	/// Like GetDialogPetInfo, but it also returns null when the item info dialog itself is missing.
	/// Each call activates the dialog and runs its SetUp again.
	/// </summary>
	private AfDialogItemInfo GetDialogItemInfo()
	{
		AfDialogItemInfo kInfo = null;
		if(m_kLogic == null)
		{
			return kInfo;
		}
		
		if(m_kLogic.m_kDialogItemInfo == null)
		{
			return kInfo;
		}

		kInfo = m_kLogic.m_kDialogItemInfo;
		kInfo.SetActive(true);
		kInfo.SetUp();
		
		return kInfo;
	}
	
	/// <summary>
	/// Only returns the production dialog, or null. Unlike the other two getters it neither
	/// activates it nor calls SetUp.
	/// </summary>
	private AfDialogEnforceProduction GetDialogEnforceProduction()
	{
		AfDialogEnforceProduction kDialog = null;
		if(m_kLogic == null)
		{
			return kDialog;
		}
		
		if(m_kLogic.m_kDialogEnforceProduction != null)
		{
			kDialog = m_kLogic.m_kDialogEnforceProduction;
		}
		
		return kDialog;
	}
////////////////////////////////////////////////////////////////////////
// Show UI
////////////////////////////////////////////////////////////////////////
	public void ShowUI()
	{	
		SetUp();

		m_bBaseReward = false;		
		m_bMateriaReward = false;		
		StartCoroutine(ShowBaseItemList());
	}

////////////////////////////////////////////////////////////////////////
// Show Base ItemList
////////////////////////////////////////////////////////////////////////
	private IEnumerator ShowBaseItemList()
	{
		// A zero-second wait defers the rest of the coroutine to a later frame instead of running
		// it inside the caller.
		yield return new WaitForSeconds(0.0f);	
		
		if(m_kLogic == null)
		{
			yield break;
		}

		if(m_kLogic.m_kDialogItemList == null)
		{
			yield break;
		}

		// Marks that the materia list must be rebuilt on its next opening, since a new base may be
		// chosen. Clearing the selection drops materials chosen for an earlier base.
		m_bShowMateriaItemList = true;
		m_kMateriaSeleteList.Clear();
		
		m_kLogic.m_kDialogItemList.gameObject.SetActive(true);	
		m_kLogic.m_kDialogItemList.SetUp();	
		m_kLogic.m_kDialogItemList.RemoveAllItemInfo(true);				
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(73);
		m_kLogic.m_kDialogItemList.SetTitle(kText);
		
		// Handlers are registered before the entries are added, so icon presses on the freshly
		// built list reach this class.
		SetBaseItemListDelegates();
		SetBaseItemList();

		bool bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadPet();

		if(bIsRead == true)
		{
			// Waits for the server to acknowledge that all pets were seen, then clears the flags
			// locally and refreshes the lobby menu badge.
			yield return StartCoroutine(m_kProtocol.SendIdentifyPetAll());
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllPet();
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();			
		}		
		
		m_kLogic.m_kDialogItemList.AllItemAdd();		
		m_kLogic.m_kDialogItemList.ShowAni();
	}

	/// <summary>
	/// Reopens the base list as it was left, without rebuilding it, for returns where the inventory
	/// has not changed. It clears the material selection like the full build does. It dereferences
	/// m_kLogic without checking it.
	/// </summary>
	private void ShowOnlyAniBaseItemList()
	{
		if(m_kLogic.m_kDialogItemList == null)
		{
			return;
		}
		
		m_kMateriaSeleteList.Clear();
		m_bShowMateriaItemList = true;		
		m_kLogic.m_kDialogItemList.gameObject.SetActive(true);	
		
		m_kLogic.m_kDialogItemList.ShowAni();
	}

	/// <summary>
	/// The list is built from GetSortList(4, m_iBasePetSort). The icon handlers call the same
	/// function again and index into it, so the tapped index maps to the right guid only while that
	/// list keeps the same order.
	/// </summary>
	private void SetBaseItemList()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogItemList == null)
		{
			return;
		}

		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iBasePetSort);
		m_kLogic.m_kDialogItemList.SetSortBtnName(kName);
		m_kLogic.m_kDialogItemList.SetTabBtnType(AfDialogItemList.eTabType.ePet, 0);

		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iBasePetSort);
		DialogAddPet(kList, m_iBasePetSort, true);		
	}

	/// <summary>
	/// The base list has no tabs, so its tab handler is cleared with a null target. Icon taps and
	/// presses report the entry index (eIndex).
	/// </summary>
	private void SetBaseItemListDelegates()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogItemList == null)
		{
			return;
		}

		m_kLogic.m_kDialogItemList.TabBtnDelegates(null, string.Empty);
		m_kLogic.m_kDialogItemList.SortBtnDelegates(gameObject, "OnBaseItemListSortBtn");
		
		m_kLogic.m_kDialogItemList.IconBtnDelegates(gameObject, 
													"OnBaseItemListIconBtn", 
													AfDialogItemList.eDelegatesType.eIndex);
		
		m_kLogic.m_kDialogItemList.IconBtnPressDelegates(gameObject, 
														 "OnBaseItemListIconPressBtn",
														 AfDialogItemList.eDelegatesType.eIndex);

		m_kLogic.m_kDialogItemList.FinishedHideAniDelegates(gameObject, "OnFinishedBaseItemListHideAni");
	}
	
	/// <summary>
	/// Rebuilds the entries in place after a sort change, without hiding the dialog or replaying
	/// its show animation.
	/// </summary>
	private void ReflashBaseItemList()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogItemList == null)
		{
			return;
		}
		
		m_kLogic.m_kDialogItemList.RemoveAllItemInfo(false);					

		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iBasePetSort);
		m_kLogic.m_kDialogItemList.SetSortBtnName(kName);
		
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iBasePetSort);
		DialogAddPet(kList, m_iBasePetSort, true);		
			
		m_kLogic.m_kDialogItemList.AllItemReflash();		
	}

	/// <summary>
	/// Only deactivates the list object. Its entries stay in the dialog, which is what lets
	/// ShowOnlyAniBaseItemList show it again without a rebuild.
	/// </summary>
	private void HideBaseItemList()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogItemList == null)
		{
			return;
		}
	
		m_kLogic.m_kDialogItemList.gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Converts each pet guid into an AfItemInfo row. Guids that have no pet data are skipped, so
	/// the row count can be lower than the list count and row indexes stop matching list indexes.
	/// Pets whose m_iType is not 0 are drawn greyed and inactive. The main label depends on the
	/// sort key: 8, 9, 7 and 0 show a number (sell coin, food exp, HP, attack), and every other key
	/// shows the level text.
	/// </summary>
	private void DialogAddPet(List<long> a_kItemList, int a_iSortType, bool a_bEquipActive)
	{
		for(int i=0; i<a_kItemList.Count; ++i)
		{
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kItemList[i]);
			if(kPetData == null)
			{
				continue;
			}

			AfItemInfo kInfo = new AfItemInfo();
			kInfo.m_eLabelType = GetLabelType(a_iSortType);
			kInfo.m_kIconName = kPetData.m_kIconName;			
			kInfo.m_kIconBgName = kPetData.m_kIconBgName;						
			kInfo.m_iEquipType = 4;
			kInfo.m_iGrade = (int)kPetData.m_iGradeType;			
			kInfo.m_bLike = kPetData.m_bFavor;
			kInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kPetData.m_lGuid);
			kInfo.m_bNew = kPetData.m_bNew;
			kInfo.m_bEquipActive = true;
			if(kPetData.m_iType != 0)
			{
				kInfo.m_bEquipActive = false;
				kInfo.m_bEquipGrid = true;
			}
						
			// Assumes every pet has at least one attribute type, because index 0 is read with no
			// bounds check.
			kInfo.m_iAttribute = (int)kPetData.m_iAttributeTypeList[0];
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
			// Level text is output word 19 followed by either "Max" or the level number, for
			// example word 19 plus "12" for a level-12 pet below its cap.
			if(kPetData.m_iLv == kPetData.m_iMaxLv)
			{
				kText += "Max";
			}
			else
			{
				kText += kPetData.m_iLv.ToString();
			}
			
			// The second label holds "+n" only when the pet has a positive plus count, for example
			// "+3"; otherwise it stays empty.
			int iPlusCount =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData.m_lGuid);
			string kPlusCount = string.Empty;
			if(iPlusCount > 0)
			{
				kPlusCount = "+" + iPlusCount.ToString();
			}
			
			switch(a_iSortType)
			{
				case 8:
					kInfo.m_kText0 = kPetData.m_iPercentSellCoin.ToString();
					break;

				case 9:
					// The float food exp is truncated for display, so 10.9 shows as 10.
					int iExp = (int)kPetData.m_fPercentFoodExp;					
					kInfo.m_kText0 = iExp.ToString();
					break;

				case 7:
					kInfo.m_kText0 = kPetData.m_iAddCharHp.ToString();
					break;

				case 0:
					kInfo.m_kText0 = kPetData.m_iAttack.ToString();
					break;

				default:
					kInfo.m_kText0 = kText;
					break;
			}
			
			kInfo.m_kText1 = kPlusCount;
			m_kLogic.m_kDialogItemList.AddItemInfo(kInfo);
		}
	}
	
	/// <summary>
	/// Maps a sort key to how the row label is styled: 4 gives a grade label; 0, 7, 8 and 9 give a
	/// numeric value; the listed level keys and any unlisted key, including the -1 from
	/// GetSortType, fall back to eLvType.
	/// </summary>
	private AfItemInfo.eLabelType GetLabelType(int a_iSortType)
	{
		AfItemInfo.eLabelType eType = AfItemInfo.eLabelType.eLvType;
		switch(a_iSortType)
		{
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

////////////////////////////////////////////////////////////////////////
// Show Synthesis
////////////////////////////////////////////////////////////////////////
	private void ShowPetSynthesis()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogSynthesis == null)
		{
			return;
		}

		m_kLogic.m_kDialogSynthesis.gameObject.SetActive(true);	
		m_kLogic.m_kDialogSynthesis.SetUp();
		m_kLogic.m_kDialogSynthesis.ResetDialog();
		
		SetSynthesisDelegates();
		SetSynthesisBase();
		SetSynthesisMateria();
		m_kLogic.m_kDialogSynthesis.StartAni();
	}
	
	/// <summary>
	/// Only deactivates the dialog. Its contents are rebuilt the next time ShowPetSynthesis runs.
	/// </summary>
	private void HidePetSynthesis()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogSynthesis == null)
		{
			return;
		}
		
		m_kLogic.m_kDialogSynthesis.gameObject.SetActive(false);	
	}

	/// <summary>
	/// Fills the base pet's side of the synthesis dialog: name, level, the three stats with their
	/// plus bonus, icon, exp bar and skill slots. It stops quietly if m_lSeleteItemGuid no longer
	/// resolves to a pet.
	/// </summary>
	private void SetSynthesisBase()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogSynthesis == null)
		{
			return;
		}

		m_kLogic.m_kDialogSynthesis.gameObject.SetActive(true);

		
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kBasePetData == null)
		{
			return;
		}
		m_kLogic.m_kDialogSynthesis.SetItemName(kBasePetData.m_kName);
		m_kLogic.m_kDialogSynthesis.SetItemLv(kBasePetData.m_iLv, kBasePetData.m_iMaxLv);
		
		// The bonus suffix comes from the plus table for the pet's grade and plus count. HP and
		// attack bonuses are truncated to int before "+" is added, while the critical bonus is
		// printed from the float as it is.
		string kName1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kSign1 = string.Empty;
		if(kBasePetData.m_iPlusHp > 0)
		{
			float fPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kBasePetData.m_iGradeType, ePlusType.eHP, kBasePetData.m_iPlusHp);
			kSign1 = ((int)fPlus).ToString();
			kSign1 = "+" + kSign1;
		}
		m_kLogic.m_kDialogSynthesis.SetValus(0, kName1, kBasePetData.m_iAddCharHp, kSign1);
		
		string kName2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kSign2 = string.Empty;		
		if(kBasePetData.m_iPlusAttack > 0)
		{
			float fPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kBasePetData.m_iGradeType, ePlusType.eAttack, kBasePetData.m_iPlusAttack);
			kSign2 = ((int)fPlus).ToString();			
			kSign2 = "+" + kSign2;
		}
		m_kLogic.m_kDialogSynthesis.SetValus(1, kName2, kBasePetData.m_iAttack, kSign2);
		
		string kName3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);	
		string kSign3 = string.Empty;
		if(kBasePetData.m_iPlusCritcal > 0)
		{
			float fPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kBasePetData.m_iGradeType, ePlusType.eCritical, kBasePetData.m_iPlusCritcal);
			kSign3 = fPlus.ToString();			
			kSign3 = "+" + kSign3;
		}

		m_kLogic.m_kDialogSynthesis.SetValus(2, kName3, kBasePetData.m_iCritcal, kSign3);
		
		// For pets the first attribute type is passed in SetBaseIcon's third slot, the same value
		// SetMaterialIcon receives for pet materials.
		int iAllPlusCount = kBasePetData.m_iAttributeTypeList[0];	
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kBasePetData.m_lGuid);
		m_kLogic.m_kDialogSynthesis.SetBaseIcon(4, kBasePetData.m_iGradeType, 
												iAllPlusCount, kBasePetData.m_kIconName, kBasePetData.m_kIconBgName, iPlusCount);
		
		// The bar shows exp as a share of this level's total, for example 40 exp with 60 remaining
		// gives 0.4. It is only computed below the level cap, where exp plus remaining is not
		// expected to be zero.
		bool bMaxLv = ((int)kBasePetData.m_iLv == kBasePetData.m_iMaxLv) ? true : false;
		if(bMaxLv == false)
		{
			float fExp = (float)kBasePetData.m_iExp / (float)(kBasePetData.m_iExp+kBasePetData.m_iRemainExp);
			m_kLogic.m_kDialogSynthesis.SetCurProgressBar(fExp);
		}
		
		m_kLogic.m_kDialogSynthesis.SetMaxLv(bMaxLv);
		m_kLogic.m_kDialogSynthesis.SetNextLvUpExp(kBasePetData.m_iRemainExp);
		
		m_kLogic.m_kDialogSynthesis.SetItemGrade((int)kBasePetData.m_iGradeType);	

		// Both skill slots are first reset to "no skill", so a pet with fewer than two skills
		// leaves the unused slot empty.
		for(int i=0; i<2; ++i)	
		{
			m_kLogic.m_kDialogSynthesis.ShowSkill(i, false);
			m_kLogic.m_kDialogSynthesis.ShowSkillProgress(i, false);
			m_kLogic.m_kDialogSynthesis.ShowSkillMaxLv(i, false);
			m_kLogic.m_kDialogSynthesis.ShowNotSkill(i, true);
		}
		
		for(int i=0; i<kBasePetData.m_kSkillList.Count; ++i)
		{
			int skill_index = (int)kBasePetData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill_index);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			m_kLogic.m_kDialogSynthesis.ShowNotSkill(i, false);
			m_kLogic.m_kDialogSynthesis.ShowSkill(i, true);
			m_kLogic.m_kDialogSynthesis.SetSkillLv(i, kSkillInfo.kName, (int)kBasePetData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv);
			
			// Skills whose type is eNone show their name and level but no progress bar.
			if(kSkillInfo.eSkillType != eSkillType.eNone)
			{
				bool bSkillMaxLv = ((int)kBasePetData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
				m_kLogic.m_kDialogSynthesis.ShowSkillProgress(i, true);
				
				if(bSkillMaxLv == false)	
				{
					float fSkillExp = 0.0f;
					// The skill ratio is only computed when some exp remains. Otherwise the bar
					// stays at 0, which avoids dividing by zero.
					if( kBasePetData.m_kSkillList[i].iRamainExp > 0 )
					{
						fSkillExp = (float)kBasePetData.m_kSkillList[i].iExp / (float)(kBasePetData.m_kSkillList[i].iExp+kBasePetData.m_kSkillList[i].iRamainExp);
					}
					m_kLogic.m_kDialogSynthesis.SetSkillProgressBar(i, fSkillExp);
				}
				else
				{
					m_kLogic.m_kDialogSynthesis.SetSkillProgressBar(i, 1.0f);	
				}
			}
		}
	}
	
	/// <summary>
	/// Previews what the selected materials give the base pet and what the synthesis costs. Each
	/// guid is looked up as a pet, an item and an enhance material, and the first non-null result
	/// is used in that order. The method adds up the exp, the skill exp per base skill, the plus
	/// gains and the material coins. It sets m_iNeedCoin, m_bPlusUp and m_bSkillUp, draws each
	/// material icon, and projects the exp and skill bars.
	/// </summary>
	private void SetSynthesisMateria()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogSynthesis == null)
		{
			return;
		}
		
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kBasePetData == null)
		{
			return;
		}
		
		m_kLogic.m_kDialogSynthesis.gameObject.SetActive(true);
		
		// Holds the skill exp gained per base skill, parallel to the base pet's m_kSkillList.
		List<int> kSkiilLv = new List<int>();
		for(int i=0; i<kBasePetData.m_kSkillList.Count; ++i)
		{
			kSkiilLv.Add(0);			
		}
		
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kBasePetData.m_lGuid);
		int iTotalPlusCount = 0;
		
		m_bPlusUp = false;
		m_bSkillUp = false;
		float fGetExp = 0.0f;
		int iGetCoin = 0;
		// The loop bound j caches the selection count once before the loop starts.
		for(int j=m_kMateriaSeleteList.Count, i=0; i<j; ++i)
		{
			bool bPlus = false;
			bool bSkill = false;
			int iAddPlusCount = 0;
			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);
			AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kMateriaSeleteList[i]);
			AfEnhanceMaterialsData kMateria = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kMateriaSeleteList[i]);
			
			if(kPet != null)
			{
				bool bTypeBounds = false;			
				// Only the first attribute of each pet is compared. A match multiplies the
				// material's food exp by m_fTypeBoundsExp from the global variables.
				if(kBasePetData.m_iAttributeTypeList[0] == kPet.m_iAttributeTypeList[0])
				{
					bTypeBounds = true;
				}
				
				if(bTypeBounds == true)
				{
					fGetExp += ((float)kPet.m_fPercentFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
				}
				else
				{
					fGetExp += (float)kPet.m_fPercentFoodExp;				
				}
				
				// Only base skills that are not eNone and are below their max level can gain exp.
				// The lookup assumes the skill table holds every skill the base pet has, because
				// kSkillInfo is used without a null check.
				for(int k=0; k<kBasePetData.m_kSkillList.Count; ++k)	
				{
				    int iSkillUid = (int)kBasePetData.m_kSkillList[k].iIndex;
					AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillUid);
					if(kSkillInfo.eSkillType == eSkillType.eNone)
					{
						continue;
					}
					
					if(kSkillInfo.iMaxLv <= (int)kBasePetData.m_kSkillList[k].iLv)
					{
						continue;
					}

					// The first material skill with the same index adds its table iRewardExp
					// multiplied by its level. For example, a reward exp of 10 on a level-3 skill
					// adds 30. The break keeps one material from counting the same skill twice.
					for(int l=0; l<kPet.m_kSkillList.Count; ++l)
					{										
						// Skill Check
						int iMateriaSkillUid = (int)kPet.m_kSkillList[l].iIndex;
						if(iSkillUid != iMateriaSkillUid)
						{						
                        	continue;
						}

						bSkill = true;
						AfSkillInfo kMateriaSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iMateriaSkillUid);
						kSkiilLv[k] += kMateriaSkillInfo.iRewardExp * (int)kPet.m_kSkillList[l].iLv;
						break;						
					}
				}
				
				// A material pet with the same m_iIndex as the base passes on its own plus count
				// plus one. For example, a +2 copy adds 3 to iTotalPlusCount.
				if(kBasePetData.m_iIndex == kPet.m_iIndex)
				{
					bPlus = true;
					// + 계산
					iAddPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPet.m_lGuid);
					++iAddPlusCount;
				}
				
				iTotalPlusCount += iAddPlusCount;
				
				// Plus Check	
				int iMateriaPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPet.m_lGuid);	
				m_kLogic.m_kDialogSynthesis.SetMaterialIcon(i, 
															4, 
															kPet.m_iGradeType, 
															kPet.m_iAttributeTypeList[0],
															kPet.m_kIconName, 
															kPet.m_kIconBgName, 
															bPlus,
															bSkill,
															iMateriaPlusCount);				
			}
			else if(kItem != null)
			{	
				// Only items with m_iEquipType 0 pass their first attribute type to the icon.
				// Other items pass 0.
				int iAllPlusCount = 0;
				if(kItem.m_iEquipType == 0)
				{
					iAllPlusCount = kItem.m_iAttributeTypeList[0];	
				}
				
				int iMateriaPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItem.m_lGuid);
				m_kLogic.m_kDialogSynthesis.SetMaterialIcon(i, 
															kItem.m_iEquipType, 
															kItem.m_iGradeType,
															iAllPlusCount, 
															kItem.m_kIconName,
															kItem.m_kIconBgName,
															false, 
															false,
															iMateriaPlusCount);

				fGetExp += (float)kItem.m_fFoodExp;	
			}
			else if(kMateria != null)
			{
				// Enhance materials in 70100–70199 add one plus when the base pet's grade appears
				// in their star list. The break stops a second match from adding another.
				if(70100 <= kMateria.m_iIndex &&
				   kMateria.m_iIndex < 70200)
				{
					for(int k=0; k<kMateria.m_StarList.Count; ++k)
					{
						if(kBasePetData.m_iGradeType == kMateria.m_StarList[k])
						{
							iTotalPlusCount++;							
							bPlus = true;
							break;						
						}
					}
				}
				else if(70300 <= kMateria.m_iIndex &&
						kMateria.m_iIndex < 70500)
				{
					for(int k=0; k<kBasePetData.m_kSkillList.Count; ++k)	
					{
						AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo((int)kBasePetData.m_kSkillList[k].iIndex);
						if((kSkillInfo.eSkillType == eSkillType.eAtcive) &&
						   (kMateria.m_iType == (int)eSkillType.eAtcive))
						{
							kSkiilLv[k] += kMateria.m_iValue;
							bSkill = true;
						}
						else if((kSkillInfo.eSkillType == eSkillType.ePassive) &&
						        (kMateria.m_iType == (int)eSkillType.ePassive))
						{
							kSkiilLv[k] += kMateria.m_iValue;		
							bSkill = true;
						}

					}
				}
				

				// Whatever its index range, every enhance material adds its own m_iCoin to the
				// cost.
				iGetCoin += kMateria.m_iCoin;
				m_kLogic.m_kDialogSynthesis.SetMaterialIcon(i, 
															7, 
															0,
															0,
															kMateria.m_kIconName,
															kMateria.m_kIconNameBG,
															bPlus,
															bSkill,
															0);			
			}
		}
		
		// The cost is the utility's base cost for the pet's level, grade and material count, plus
		// the material coins, plus a plus charge whenever any plus is gained. That charge is
		// (current plus + gained plus) × m_iPlusCoin. For example, with current plus 2, gain 1 and
		// m_iPlusCoin 100 it adds 300.
		int iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin(kBasePetData.m_iLv, kBasePetData.m_iGradeType, true, m_kMateriaSeleteList.Count);			
		iNeedCoin += iGetCoin;
		
		if(iTotalPlusCount > 0)
		{
			m_bPlusUp = true;
			iNeedCoin += (iPlusCount + iTotalPlusCount) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
		}
		
		m_iNeedCoin = iNeedCoin;		
		// The displayed gain is truncated only once, after the float exps are summed. The materia
		// list header truncates each material separately, so two pets worth 10.5 each show 21 here
		// and 20 there.
		m_kLogic.m_kDialogSynthesis.SetGetExp((int)fGetExp);	
		m_kLogic.m_kDialogSynthesis.SetNeedCoin(iNeedCoin);
		
		float fAddExp = 0.0f;
		// The projected bar is (gain + exp) / (exp + remaining), capped at 1. With exp 40,
		// remaining 60 and gain 80 it comes to 1.2, which is capped to 1.0. With no remaining exp
		// (max level) or no gain, the bar stays at 0.
		if(kBasePetData.m_iRemainExp != 0 && fGetExp != 0)
		{
			fAddExp = fGetExp / (kBasePetData.m_iExp + kBasePetData.m_iRemainExp);
			fAddExp += (float)kBasePetData.m_iExp / (float)(kBasePetData.m_iExp + kBasePetData.m_iRemainExp);
		}
		
		if(fAddExp > 1.0f)
		{
			fAddExp = 1.0f;
		}
		
		m_kLogic.m_kDialogSynthesis.SetAddProgressBar(fAddExp);
		
		// For each non-eNone skill with exp still remaining, the projected bar is (gained +
		// current) / (current + remaining), with no cap. For example, gained 30, current 20 and
		// remaining 80 give 0.5. m_bSkillUp is set as soon as any such skill exists, even if no
		// material adds exp to it.
		for(int i=0; i<kBasePetData.m_kSkillList.Count; ++i)
		{
			float fCurrentSkillExp = 0.0f;
			float fSkillExp = 0.0f;
			AfSkillInfo kInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo((int)kBasePetData.m_kSkillList[i].iIndex);
			if(kInfo.eSkillType != eSkillType.eNone)
			{
				if(kBasePetData.m_kSkillList[i].iRamainExp > 0)
				{
					m_bSkillUp = true;
					fSkillExp = (float)kSkiilLv[i] / (float)(kBasePetData.m_kSkillList[i].iExp + kBasePetData.m_kSkillList[i].iRamainExp);
					fCurrentSkillExp = (float)kBasePetData.m_kSkillList[i].iExp / (float)(kBasePetData.m_kSkillList[i].iExp+kBasePetData.m_kSkillList[i].iRamainExp);
				}
				
				fSkillExp += fCurrentSkillExp;
			}
			m_kLogic.m_kDialogSynthesis.SetAddSkillProgressBar(i, fSkillExp);
		}
	}
	
	/// <summary>
	/// Registers the handlers for the dialog's hide animation, the material slot icon and the
	/// synthesis button.
	/// </summary>
	private void SetSynthesisDelegates()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogSynthesis == null)
		{
			return;
		}

		m_kLogic.m_kDialogSynthesis.HideAniDelegates(gameObject, "OnFinishedSynthesisHideAni");
		m_kLogic.m_kDialogSynthesis.IconBtnDelegates(gameObject, "OnSynthesisIconBtn");
		m_kLogic.m_kDialogSynthesis.SynthesisBtnDelegates(gameObject, "OnSynthesisBtn");
	}

////////////////////////////////////////////////////////////////////////
// Show Materials ItemList
////////////////////////////////////////////////////////////////////////
	private IEnumerator ShowMateriaItemList()
	{
		yield return new WaitForSeconds(0.0f);	
		
		if(m_kLogic == null)
		{
			yield break;
		}

		if(m_kLogic.m_kDialogMateriaList == null)
		{
			yield break;
		}
		
		// Sort
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ExpSort(4, kBasePetData.m_iAttributeTypeList[0]);
		
		// After this full build, later openings from the synthesis dialog only replay the
		// animation until a new base or a reward forces another build.
		m_bShowMateriaItemList = false;		
		m_kLogic.m_kDialogMateriaList.gameObject.SetActive(true);	
		m_kLogic.m_kDialogMateriaList.RemoveAllItemInfo(true);				
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(74);
		m_kLogic.m_kDialogMateriaList.SetTitle(kText);
		
		SetMateriaItemListDelegates();
		SetMateriaItemList();
		
		bool bIsRead = false;
		// Pets tab: identify every pet if any is unread. Materials tab: identify every material
		// only when the new-material count is above zero. Other tabs skip both.
		switch(m_iMateriaTabType)
		{
			// Pet
			case 0:
				bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadPet();
	
				if(bIsRead == true)
				{
					yield return StartCoroutine(m_kProtocol.SendIdentifyPetAll());
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllPet();
					MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();			
				}
				
				break;
				
			// Materials	
			case 1:
				bool bIsReadMaterials = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsNewCount() > 0 ? true : false;
				if(bIsReadMaterials == true)
				{
					yield return StartCoroutine(m_kProtocol.SendIdentifyMaterialAll());
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllEnhanceMaterials();
				}
				
				break;
		}
		
		m_kLogic.m_kDialogMateriaList.AllItemAdd();		
		m_kLogic.m_kDialogMateriaList.ShowAni();
	}
	
	/// <summary>
	/// Shows the materia list again without rebuilding it. The current selection numbers stay as
	/// they were. It dereferences m_kLogic without checking it.
	/// </summary>
	private void ShowOnlyAniMateriaItemList()
	{
		if(m_kLogic.m_kDialogMateriaList == null)
		{
			return;	
		}
				
		m_kLogic.m_kDialogMateriaList.gameObject.SetActive(true);	
		m_kLogic.m_kDialogMateriaList.ShowAni();
	}
	
	/// <summary>
	/// Fills the materia list for the current tab and then recomputes the header's exp and coin
	/// summary from the current selection. A matching first attribute uses the constant 1.5 here,
	/// while OnMateriaItemListIconBtn and SetSynthesisMateria read m_fTypeBoundsExp. This summary
	/// also truncates each material's exp on its own.
	/// </summary>
	private void SetMateriaItemList()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogMateriaList == null)
		{
			return;
		}

		// The sort name comes from GetSortName on the pet tab and from GetEnhaceMaterialsSortName
		// on the other tabs.
		int iSortType = GetSortType(m_iMateriaTabType);
		
		string kName = string.Empty;
		if(m_iMateriaTabType == 0)
		{
			kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(iSortType);
		}
		else
		{
			kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhaceMaterialsSortName(iSortType);
		}

		m_kLogic.m_kDialogMateriaList.SetSortBtnName(kName);
		m_kLogic.m_kDialogMateriaList.SetTabBtnType(AfDialogMateriaList.eTabType.ePet, m_iMateriaTabType);

		List<long> kList = GetSortList(m_iMateriaTabType);
		if(m_iMateriaTabType == 0)
		{
			MateriaDialogAddPet(kList, iSortType, false);
		}
		else
		{
			MateriaDialogAdd(kList, iSortType, false);		
		}
		
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kBasePetData == null)
		{
			return;
		}
		int iGetExp = 0;	
		int iTotalPlusCount = 0;
		int iGetCoin = 0;
		for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
		{
			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);
			AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kMateriaSeleteList[i]);			
			AfEnhanceMaterialsData kMateria = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kMateriaSeleteList[i]);
			if(kItem != null)
			{
				iGetExp += (int)(float)kItem.m_fFoodExp;	
			}
			else if(kPet != null)
			{
				
				if(kBasePetData.m_iAttributeTypeList[0] == kPet.m_iAttributeTypeList[0])
				{
					iGetExp += (int)((float)kPet.m_fPercentFoodExp * 1.5f);
				}
				else
				{
					iGetExp += (int)(float)kPet.m_fPercentFoodExp;	
				}
				
				if(kBasePetData.m_iIndex == kPet.m_iIndex)
				{
					iTotalPlusCount += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_kMateriaSeleteList[i]);
					iTotalPlusCount++;
				}
			}
			else if(kMateria != null)
			{
				if(70100 <= kMateria.m_iIndex &&
				   kMateria.m_iIndex < 70200)
				{
					for(int j=0; j<kMateria.m_StarList.Count; ++j)
					{
						if(kBasePetData.m_iGradeType == kMateria.m_StarList[j])
						{
							iTotalPlusCount++;
							break;
						}
					}
				}
				
				iGetCoin += kMateria.m_iCoin;
			}
		}
		
		// The cost follows the same formula as in SetSynthesisMateria: base cost, plus material
		// coins, plus (current plus + gained plus) × m_iPlusCoin when any plus is gained.
		int iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin(kBasePetData.m_iLv, kBasePetData.m_iGradeType, true, m_kMateriaSeleteList.Count);			
		iNeedCoin += iGetCoin;
		int iCurPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lSeleteItemGuid);
		if(iTotalPlusCount > 0)
		{
			iNeedCoin += (iCurPlusCount + iTotalPlusCount) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
		}
		
		m_kLogic.m_kDialogMateriaList.SetGetExp(iGetExp);
		m_kLogic.m_kDialogMateriaList.SetNeedCoin(iNeedCoin);
	}
	
	/// <summary>
	/// Builds the rows for enhance materials. CheckEnhanceMaterials decides which rows are
	/// selectable. Selectable rows are then marked for a plus gain (grade in the star list, index
	/// 70100–70199) or a skill gain (index 70300–70499 and the type matches a base skill's type).
	/// The base pet is used without a null check.
	/// </summary>
	private void MateriaDialogAdd(List<long> a_kList, int a_iSortType, bool a_bEquipActive)
	{
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		for(int i=0; i<a_kList.Count; ++i)
		{
			AfEnhanceMaterialsData kMateria = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(a_kList[i]);
			if(kMateria == null)
			{
				continue;
			}

			AfItemInfo kInfo = new AfItemInfo();
			kInfo.m_eLabelType = AfItemInfo.eLabelType.eValus;
			kInfo.m_kIconName = kMateria.m_kIconName;			
			kInfo.m_kIconBgName = kMateria.m_kIconNameBG;			
			kInfo.m_iEquipType = 7;
			kInfo.m_iGrade = 0;			
			kInfo.m_bLike = false;
			// A material that fails the check is drawn in the grey grid and cannot be selected.
			// One that passes is active.
			kInfo.m_bEquipGrid = !CheckEnhanceMaterials(kMateria);
			kInfo.m_bNew = kMateria.m_bNew;
			kInfo.m_kText0 = string.Empty;
			kInfo.m_kText1 = string.Empty;	
			kInfo.m_bEquipActive = CheckEnhanceMaterials(kMateria);
			if(kInfo.m_bEquipActive == true)
			{
				if(70100 <= kMateria.m_iIndex &&
				   kMateria.m_iIndex < 70200)
				{
					for(int j=0; j<kMateria.m_StarList.Count; ++j)
					{
						if(kBasePetData.m_iGradeType == kMateria.m_StarList[j])
						{
							kInfo.m_bPlusUp = true;
							break;						
						}
					}
				}
				else if(70300 <= kMateria.m_iIndex &&
						kMateria.m_iIndex < 70500)
				{
					for(int j=0; j<kBasePetData.m_kSkillList.Count; ++j)	
					{
						AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo((int)kBasePetData.m_kSkillList[j].iIndex);
						if((kSkillInfo.eSkillType == eSkillType.eAtcive) &&
						   (kMateria.m_iType == (int)eSkillType.eAtcive))
						{
							kInfo.m_bSkillUp = true;
							break;
						}
						else if((kSkillInfo.eSkillType == eSkillType.ePassive) &&
						        (kMateria.m_iType == (int)eSkillType.ePassive))
						{
							kInfo.m_bSkillUp = true;
							break;
						}					
					}					
				}
			}
				
			// An orange plus or skill marker replaces the new badge, so the two never show
			// together.
			if(kInfo.m_bPlusUp == true || kInfo.m_bSkillUp == true)
			{
				kInfo.m_bNew = false;
			}	
			
			// A row that is already chosen gets its position in the selection plus one, for
			// example 3 for the third chosen guid.
			for(int k=0; k<m_kMateriaSeleteList.Count; ++k)
			{
				if(kMateria.m_lUid == m_kMateriaSeleteList[k])
				{
					kInfo.m_iSeleteNumber = k+1;
					break;
				}
			}
			m_kLogic.m_kDialogMateriaList.AddItemInfo(kInfo);
		}		
	}
	
	/// <summary>
	/// Decides whether an enhance material may be used on the current base. 70200–70299 and
	/// anything from 70500 up are refused. 70300–70499 are always allowed. Every lower index is
	/// allowed only if the base pet's grade is in its star list. For example, index 70150 with
	/// stars {3, 4} is allowed for a grade-4 base and refused for grade 2.
	/// </summary>
	private bool CheckEnhanceMaterials(AfEnhanceMaterialsData a_kData)
	{
		if(70200 <= a_kData.m_iIndex &&
		   a_kData.m_iIndex < 70300)
		{
			return false;
		}
	
		if(70500 <= a_kData.m_iIndex)
		{
			return false;
		}

		// Skill 설정
		if(70300 <= a_kData.m_iIndex &&
		   a_kData.m_iIndex < 70500)
		{
			return true;
		}
		

		bool bItem = false;
		// The base pet is used without a null check here.
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		for(int i=0; i<a_kData.m_StarList.Count; ++i)
		{
			if(kBasePetData.m_iGradeType == a_kData.m_StarList[i])
			{
				bItem = true;
				break;						
			}
		}		
		
		if(bItem == false)
		{
			return false;
		}
				
		return true;
	}
	
	/// <summary>
	/// Builds rows for equipment items the same way the pet builder does, with the item's own
	/// stats. The base item and equipped items are drawn greyed and cannot be selected. At max
	/// level the level text becomes "MaxLv" alone instead of word 19 followed by a suffix.
	/// </summary>
	private void MateriaDialogAddItem(List<long> a_kItemList, int a_iSortType, bool a_bEquipActive)
	{
		for(int i=0; i<a_kItemList.Count; ++i)
		{
			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kItemList[i]);
			if(kItem == null)
			{
				continue;
			}
			
			AfItemInfo kInfo = new AfItemInfo();
			kInfo.m_eLabelType = GetLabelType(a_iSortType);
			kInfo.m_kIconName = kItem.m_kIconName;
			kInfo.m_kIconBgName = kItem.m_kIconBgName;	
			kInfo.m_iEquipType = kItem.m_iEquipType;
			kInfo.m_iGrade = (int)kItem.m_iGradeType;
			kInfo.m_bLike = kItem.m_bFavor;
			kInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kItem.m_lGuid);
			kInfo.m_bNew = kItem.m_bNew;		
			
			if(m_lSeleteItemGuid == kItem.m_lGuid)
			{
				kInfo.m_bBase = true;
			}
			
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);			
			if(kInfo.m_bEquip == true || kInfo.m_bBase == true)
			{
				kInfo.m_bEquipGrid = true;
				kInfo.m_bEquipActive = false;
			}
			else
			{
				kInfo.m_bEquipGrid = false;
				kInfo.m_bEquipActive = true;
			}
			
			for(int j=0; j<m_kMateriaSeleteList.Count; ++j)
			{
				if(kItem.m_lGuid == m_kMateriaSeleteList[j])
				{
					kInfo.m_iSeleteNumber = j+1;
					break;
				}
			}
			
			if(kItem.m_iEquipType == 0)
			{
				kInfo.m_iAttribute = (int)kItem.m_iAttributeTypeList[0];	
			}
			
			if(kItem.m_iLv == kItem.m_iMaxLv)
			{
				kText = "MaxLv";
			}
			else
			{
				kText += kItem.m_iLv.ToString();
			}
			
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItem.m_lGuid);
			string kPlusCount = string.Empty;
			if(iPlusCount > 0)
			{
				kPlusCount = "+" + iPlusCount.ToString();
			}
			
			kInfo.m_kText1 = kPlusCount;
			switch(a_iSortType)
			{
				case 8:
					kInfo.m_kText0 = kItem.m_iPercentSellCoin.ToString();
					break;

				case 9:					
					int iExp = (int)kItem.m_fFoodExp;					
					kInfo.m_kText0 = iExp.ToString();
					break;

				case 7:
					kInfo.m_kText0 = kItem.m_iHp.ToString();
					break;

				case 0:
					kInfo.m_kText0 = kItem.m_iAttack.ToString();
					break;

				default:
					kInfo.m_kText0 = kText;
					break;
			}
			m_kLogic.m_kDialogMateriaList.AddItemInfo(kInfo);
		}
	}
	
	/// <summary>
	/// Builds the rows for the pet tab. Nothing is added when the base pet cannot be found. The
	/// base pet and equipped pets are greyed and get no markers. Every other pet gets a plus marker
	/// if it has the base pet's m_iIndex. Otherwise it gets a skill marker if it shares any skill
	/// index with the base pet. The new badge shows only when neither marker applies.
	/// </summary>
	private void MateriaDialogAddPet(List<long> a_kItemList, int a_iSortType, bool a_bEquipActive)
	{
		AfPetData kBasePet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kBasePet == null)
		{
			return;
		}
		
		for(int i=0; i<a_kItemList.Count; ++i)
		{
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(a_kItemList[i]);
			if(kPetData == null)
			{
				continue;
			}
		
			AfItemInfo kInfo = new AfItemInfo();
			kInfo.m_eLabelType = GetLabelType(a_iSortType);
			kInfo.m_kIconName = kPetData.m_kIconName;
			kInfo.m_kIconBgName = kPetData.m_kIconBgName;	
			kInfo.m_iEquipType = 4;
			kInfo.m_iGrade = (int)kPetData.m_iGradeType;
			kInfo.m_bLike = kPetData.m_bFavor;
			kInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem(kPetData.m_lGuid);
		
			if(m_lSeleteItemGuid == kPetData.m_lGuid)
			{
				kInfo.m_bBase = true;
			}

			if(kInfo.m_bEquip == false && kInfo.m_bBase == false)
			{
				// 주황 New 표기
				kInfo.m_bPlusUp = kBasePet.m_iIndex == kPetData.m_iIndex ? true : false;

				if(kInfo.m_bPlusUp == true)
				{
					kInfo.m_bNew = false;	
					kInfo.m_bSkillUp = false;
				}
				else
				{
					// The nested loops stop at the first shared skill index, since one match is
					// enough for the marker.
					for(int k=0; k<kBasePet.m_kSkillList.Count; ++k)
					{
						for(int j=0; j<kPetData.m_kSkillList.Count; ++j)
						{
							if((int)kBasePet.m_kSkillList[k].iIndex == (int)kPetData.m_kSkillList[j].iIndex)
							{
								kInfo.m_bSkillUp = true;
								break;
							}
						}
						
						if(kInfo.m_bSkillUp == true)
						{
							break;
						}
					}
					
					if(kInfo.m_bSkillUp == true)
					{
						kInfo.m_bNew = false;
					}
					else
					{
						kInfo.m_bNew = kPetData.m_bNew;
					}
				}
			}
			
			if(kInfo.m_bEquip == true || kInfo.m_bBase == true)
			{
				kInfo.m_bEquipGrid = true;
				kInfo.m_bEquipActive = false;
			}
			else
			{
				kInfo.m_bEquipGrid = false;
				kInfo.m_bEquipActive = true;
			}

			for(int j=0; j<m_kMateriaSeleteList.Count; ++j)
			{
				if(kPetData.m_lGuid == m_kMateriaSeleteList[j])
				{
					kInfo.m_iSeleteNumber = j+1;
					break;
				}
			}
			
			kInfo.m_iAttribute = (int)kPetData.m_iAttributeTypeList[0];
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
			if(kPetData.m_iLv == kPetData.m_iMaxLv)
			{
				kText += "Max";
			}
			else
			{
				kText += kPetData.m_iLv.ToString();
			}
			
			int iPlusCount =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData.m_lGuid);
			string kPlusCount = string.Empty;
			if(iPlusCount > 0)
			{
				kPlusCount = "+" + iPlusCount.ToString();
			}
			
			kInfo.m_kText1 = kPlusCount;
			switch(a_iSortType)
			{
				case 8:
					kInfo.m_kText0 = kPetData.m_iPercentSellCoin.ToString();
					break;

				// With the food-exp sort, a matching first attribute scales the shown value by 1.5
				// after truncation: 10.9 becomes 10 and then 15.
				case 9:
					int iExp = (int)kPetData.m_fPercentFoodExp;					
					if(kPetData.m_iAttributeTypeList[0] == kBasePet.m_iAttributeTypeList[0])
					{
						iExp = (int)(iExp * 1.5f);
					}
					kInfo.m_kText0 = iExp.ToString();
					break;

				case 7:
					kInfo.m_kText0 = kPetData.m_iAddCharHp.ToString();
					break;

				case 0:
					kInfo.m_kText0 = kPetData.m_iAttack.ToString();
					break;

				default:
					kInfo.m_kText0 = kText;
					break;
			}
			
			m_kLogic.m_kDialogMateriaList.AddItemInfo(kInfo);
		}
	}

	/// <summary>
	/// Icon taps on the materia list report the tapped GameObject (eGameObject), while presses
	/// report an index. The two handlers therefore take different parameter types.
	/// </summary>
	private void SetMateriaItemListDelegates()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogMateriaList == null)
		{
			return;
		}

		m_kLogic.m_kDialogMateriaList.TabBtnDelegates(gameObject, "OnMateriaItemListTabBtn");
		m_kLogic.m_kDialogMateriaList.SortBtnDelegates(gameObject, "OnMateriaItemListSortBtn");
		
		m_kLogic.m_kDialogMateriaList.IconBtnDelegates(gameObject, 
													   "OnMateriaItemListIconBtn",
													   AfDialogMateriaList.eDelegatesType.eGameObject);
		
		m_kLogic.m_kDialogMateriaList.IconBtnPressDelegates(gameObject, 
														    "OnMateriaItemListIconPressBtn",
														    AfDialogMateriaList.eDelegatesType.eIndex);

		m_kLogic.m_kDialogMateriaList.FinishedHideAniDelegates(gameObject, "OnFinishedMateriaItemListHideAni");
	}
	
	/// <summary>
	/// Rebuilds the entries in place after a sort change, keeping the current selection numbers.
	/// </summary>
	private void ReflashMateriaItemList()
	{
		if(m_kLogic == null)
		{
			return;
		}

		if(m_kLogic.m_kDialogMateriaList == null)
		{
			return;
		}
		
		m_kLogic.m_kDialogMateriaList.RemoveAllItemInfo(false);		
		
		List<long> kList = GetSortList(m_iMateriaTabType);
		int iSortType = GetSortType(m_iMateriaTabType);
		
		string kName = string.Empty;
		if(m_iMateriaTabType == 0)
		{
			kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(iSortType);
		}
		else
		{
			kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhaceMaterialsSortName(iSortType);
		}
		
		m_kLogic.m_kDialogMateriaList.SetSortBtnName(kName);
		
		if(m_iMateriaTabType == 0)
		{
			MateriaDialogAddPet(kList, iSortType, false);
		}
		else
		{
			MateriaDialogAdd(kList, iSortType, false);
		}
		
		m_kLogic.m_kDialogMateriaList.AllItemReflash();				
	}
	
	/// <summary>
	/// Returns the guid list for a tab. The pet tab uses the inventory's pet sort. On the materials
	/// tab, sort 9 picks a list from the base pet's grade: below 3 gives list 2, 3–4 gives list 3,
	/// and 5 or more gives list 4. For example, a grade-4 base uses GetMaterialsSortList(3). Any
	/// other materials sort is passed through as is. Other tabs get null.
	/// </summary>
	private List<long> GetSortList(int a_iTabType)
	{
		List<long> kList = null;
		switch(a_iTabType)
		{
			case 0:
				kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iPetSort);		
				break;
				
			case 1:
				if(m_iMaterialsSort == 9)
				{
					AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
					if(kBasePetData.m_iGradeType < 3)
					{
						kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(2);
					}
					else if(kBasePetData.m_iGradeType < 5)
					{
						kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(3);
					}
					else
					{
						kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(4);
					}
				}
				else
				{
					kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(m_iMaterialsSort);
				}
				break;
		}
	
		return kList;
	}
	
	/// <summary>
	/// Returns the current sort key of the tab, or -1 for any tab other than 0 or 1.
	/// </summary>
	private int GetSortType(int a_iTabType)
	{
		int iSortType = -1;
		switch(a_iTabType)
		{
			case 0:
				iSortType = m_iPetSort;
				break;
				
			case 1:
				iSortType = m_iMaterialsSort;
				break;
		}
		
		return iSortType;
	}

////////////////////////////////////////////////////////////////////////
// Synthesis
////////////////////////////////////////////////////////////////////////
	private void SendPetSynthesis()
	{
		// 베이스가 교배할 슬롯이 없으면
		if(m_kMateriaSeleteList.Count == 0)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false);
			string kContext = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10038);
			string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kContext, kTitle);
			return;
		}
		
		// C o i n   확인
		if(m_iNeedCoin > MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false);
			string kContext = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028);
			string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kContext, kTitle);
			return;
		}
		
		// 경고창
		string kMsgBoxOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
		string kMsgBoxCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);

		// Materia Skill MaxLv
		string kMsgText = CheckEnhanceMaterialsMaxLv();	
		if(0 < kMsgText.Length)
		{		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel,
																		 OnMsgBoxEnhanceMaterialsOk,
																		 OnMsgBoxCancelBtn);
			return;
		}
		
		// Skill MaxLv
		kMsgText = CheckBaseMaxLv();		
		if(0 < kMsgText.Length)
		{		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel,
																		 OnMsgBoxMaxLvOk,
																		 OnMsgBoxCancelBtn);
			return;
		}
		
		// Plus MaxLv
		kMsgText = CheckBaseMaxPlusLv();		
		if(0 < kMsgText.Length)
		{		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel, 
																		 OnMsgBoxMaxPlusLvOk,
																		 OnMsgBoxCancelBtn);
			return;
		}	
		
		// 3단계 비교배
		kMsgText = CheckFavor();
		if(0 < kMsgText.Length)
		{		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel, 
																		 OnMsgBoxFavorOk,
																		 OnMsgBoxCancelBtn);
			return;
		}
		
		// Only reached when every check returns empty text. Otherwise OnMsgBoxFavorOk sends the
		// request once the last confirmation is accepted.
		m_kProtocol.SendEnhancePet(m_lSeleteItemGuid, m_kMateriaSeleteList);
	}
	
	/// <summary>
	/// Returns the warning only when the base pet's plus count is exactly 297 and the selection
	/// gives a plus gain. Every other count, higher or lower, gives empty text.
	/// </summary>
	private string CheckBaseMaxPlusLv()
	{
		string kText = string.Empty;		
		int iPlusCount =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lSeleteItemGuid);
		if(iPlusCount == 297 && m_bPlusUp == true)
		{
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10261);
		}		
		
		return kText;
	}
	
	/// <summary>
	/// Warns when the base is at max level, gains no plus, and m_bSkillUp is set. The base pet is
	/// read without a null check.
	/// </summary>
	private string CheckBaseMaxLv()
	{
		string kText = string.Empty;		
		AfPetData kBasePet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kBasePet.m_iLv == kBasePet.m_iMaxLv &&
		   m_bPlusUp == false &&
		   m_bSkillUp == true)
		{
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10299);
		}
		
		return kText;
	}
	
	/// <summary>
	/// Scans the selected enhance materials and returns the first warning found. In 70100–70199 it
	/// warns when the plus count is 297. In 70000–70099 it warns when the friendly level from the
	/// friendly table is 4. In 70300–70499 it warns when a max-level skill's type matches the
	/// material's half of that range: active for 70300–70399, passive for 70400–70499.
	/// </summary>
	private string CheckEnhanceMaterialsMaxLv()
	{
		AfPetData kBasePet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
	
		// Check
		string kText = string.Empty;
		for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
		{
			AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kMateriaSeleteList[i]);
			if(kData == null)
			{
				continue;
			}
			
			if(70100 <= kData.m_iIndex &&
			   kData.m_iIndex < 70200)
			{
				int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lSeleteItemGuid);
				if(iPlusCount == 297)
				{
					kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10261);
					break;
				}
			}
			
			if(70000 <= kData.m_iIndex &&
			   kData.m_iIndex < 70100)
			{
				int iPlayerFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(kBasePet.m_iFriendlyID, kBasePet.m_iFriendlyCount);
				if(iPlayerFriendlyLv == 4)
				{
					kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10262);
					break;
				}
			}
			
			if(70300 <= kData.m_iIndex &&
			   kData.m_iIndex < 70500)
			{
				// Every base skill is checked, so a later max-level skill overwrites an earlier
				// skill's text. The loop over materials then breaks as soon as any text is set.
				for(int j=0; j<kBasePet.m_kSkillList.Count; ++j)	
				{
					int iSkillUid = (int)kBasePet.m_kSkillList[j].iIndex;
					AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillUid);
					if((int)kSkillInfo.iMaxLv == (int)kBasePet.m_kSkillList[j].iLv)
					{
						if((kSkillInfo.eSkillType == eSkillType.eAtcive) &&
						   (70300 <= kData.m_iIndex && 
						    kData.m_iIndex < 70400))
						{
							kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10263);
						}
						else if((kSkillInfo.eSkillType == eSkillType.ePassive) &&
						        (70400 <= kData.m_iIndex && 
						         kData.m_iIndex < 70500))
						{
							kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10266);
						}
					}
				}
				
				if(0 < kText.Length)
				{
					break;
				}
			}
		}
		
		return kText;
	}

	/// <summary>
	/// Warns when any selected item or pet is marked as a favourite or has grade 3 or higher.
	/// Enhance materials are not checked.
	/// </summary>
	private string CheckFavor()
	{
		string kText = string.Empty;
		for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
		{
			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);
			AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kMateriaSeleteList[i]);			
			if(kItem != null)
			{
				if(kItem.m_bFavor == true || kItem.m_iGradeType >= 3)
				{
					kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10032);
					break;					
				}
			}
			else if(kPet != null)
			{
				if(kPet.m_bFavor == true || kPet.m_iGradeType >= 3)
				{
					kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10032);
					break;					
				}
			}
		}
		
		return kText;
	}
	
	/// <summary>
	/// Declining any confirmation hands the device back button back to the synthesis dialog.
	/// </summary>
	private void OnMsgBoxCancelBtn()
	{
		m_kLogic.m_kDialogSynthesis.SetAndroidBackBtnDelegate();
	}
	
	/// <summary>
	/// Runs the remaining checks after the material warning has been accepted, in the same order as
	/// SendPetSynthesis.
	/// </summary>
	private void OnMsgBoxEnhanceMaterialsOk()
	{
		string kMsgText = CheckBaseMaxLv();		
		if(0 < kMsgText.Length)
		{		
			string kMsgBoxOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
			string kMsgBoxCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);

			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel,
																		 OnMsgBoxMaxLvOk,
																		 OnMsgBoxCancelBtn);
			return;
		}
		
		OnMsgBoxMaxLvOk();
	}
	
	/// <summary>
	/// Runs the checks that remain after the skill max-level warning: plus max, then favourite.
	/// </summary>
	private void OnMsgBoxMaxLvOk()
	{
		string kMsgText = CheckBaseMaxPlusLv();
		if(0 < kMsgText.Length)
		{		
			string kMsgBoxOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
			string kMsgBoxCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel,
																		 OnMsgBoxMaxPlusLvOk,
																		 OnMsgBoxCancelBtn);
			return;
		}
		
		OnMsgBoxMaxPlusLvOk();
	}	
	
	/// <summary>
	/// Runs the last check. If it gives no text, the request is sent at once.
	/// </summary>
	private void OnMsgBoxMaxPlusLvOk()
	{
		string kMsgText = CheckFavor();
		if(0 < kMsgText.Length)
		{		
			string kMsgBoxOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
			string kMsgBoxCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsgText,
																		 kMsgBoxOk, 
																		 kMsgBoxCancel,
																		 OnMsgBoxFavorOk,
																		 OnMsgBoxCancelBtn);
			return;
		}
		
		OnMsgBoxFavorOk();
	}		
	
	private void OnMsgBoxFavorOk()
	{
		m_kProtocol.SendEnhancePet(m_lSeleteItemGuid, m_kMateriaSeleteList);
	}

	/// <summary>
	/// Receives the server's enhance result. The flag routes the synthesis dialog's hide callback
	/// to ShowProduction, and EndAni starts that hide. The stored values are only used once the
	/// production has played.
	/// </summary>
	public void RetPetSynthesis(int a_iSuccessType, 
								AfPetData a_kRewardPetData, 
								int a_iRewardExp, 
								List<long> a_kRemoveItemList)
	{
		m_iSuccessType = a_iSuccessType;
		m_kRewardPetData = a_kRewardPetData;
		m_iRewardExp = a_iRewardExp;
		m_kRemoveItemList = a_kRemoveItemList;
		m_bSynthesisClick = true;
		m_kLogic.m_kDialogSynthesis.EndAni();
	}

	/// <summary>
	/// Moves the object named "3D_Camera", if it exists, starts a half-second white fade-in and
	/// begins the production coroutine.
	/// </summary>
	public void ShowProduction()
	{
		GameObject obj = GameObject.Find("3D_Camera");
		if(obj != null)
		{
			obj.transform.localPosition = new Vector3(0, 0, -3);
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		StartCoroutine(StartProduction());
	}
	
	/// <summary>
	/// Waits for the fade to cover the screen, then loads and instantiates the production prefab
	/// far from the scene origin, hides the lobby dialogs, and fills the base and material icons.
	/// "LobbyLogic" must exist, because GameObject.Find can return null and the result is used
	/// directly. A guid that is not an enhance material is looked up as a pet, so item materials
	/// would leave kPetItemData null.
	/// </summary>
	private IEnumerator StartProduction()
	{
		yield return new WaitForSeconds(0.5f);			
		ResourceRequest resourcesRequest = Resources.LoadAsync("Prefabs/UI/AfUIControls/ENFORCE", typeof(GameObject));
        yield return resourcesRequest;
        
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Synthesis, false);
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		kLobby.m_kDialogCharInfo.SetActive(false);
		kLobby.m_kDialogLobbyMenu.SetActive(false);
		kLobby.m_kDialogBG.SetActive(false);
		
		GameObject Obj = resourcesRequest.asset as GameObject;
		Obj = Instantiate(Obj) as GameObject;
		Obj.transform.localPosition = new Vector3(0, 10000, 0);
		
		AfSynthesisProductionControl kControl = Obj.GetComponent<AfSynthesisProductionControl>();
		kControl.Reset();
		// The production control calls ShowGradeProduction back to show the grade banner at its
		// own point in the animation.
		kControl.m_kShowEnforceDelegate = ShowGradeProduction;
		
		// PetIcon 
		AfPetData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		kControl.SetBaseIcon(kBaseData.m_kIconName, kBaseData.m_kIconBgName, 4, kBaseData.m_iGradeType, kBaseData.m_iAttributeTypeList[0]);
		
		// Materia
		for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
		{
			AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kMateriaSeleteList[i]);
			if(kData != null)
			{
				kControl.SetMatIcon(i, kData.m_kIconName, kData.m_kIconNameBG, 7, 0, 0);
			}
			else
			{
				AfPetData kPetItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kMateriaSeleteList[i]);
				kControl.SetMatIcon(i, kPetItemData.m_kIconName, kPetItemData.m_kIconBgName, 4, kPetItemData.m_iGradeType, kPetItemData.m_iAttributeTypeList[0]);	
			}
		}
		
		StartCoroutine(EndProduction());
	}
	
	/// <summary>
	/// Shows one of three result banners for success types 1, 2 and 3. Any other value only hides
	/// them all.
	/// </summary>
	private void ShowGradeProduction()
	{
		AfDialogEnforceProduction kDialog = GetDialogEnforceProduction();
		if(kDialog != null)
		{
			kDialog.SetActive(true);
			kDialog.HideAll();
			
			switch(m_iSuccessType)
			{
				case 1:
					 kDialog.ShowSuccess();
					 break;
					 
				case 2:
					 kDialog.ShowGreatSuccess();
					 break;
					 
				case 3:
					 kDialog.ShowSuperUtraGreatSuccess();
					 break;
			}
		}
	}
	
	/// <summary>
	/// Waits six seconds for the production, fades to white and back, brings the lobby dialogs
	/// back, hides the result banner and opens the reward dialog.
	/// </summary>
	private IEnumerator EndProduction()
	{
		yield return new WaitForSeconds(6.0f);
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));

		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		kLobby.m_kDialogCharInfo.SetActive(true);
		kLobby.m_kDialogLobbyMenu.SetActive(true);
		kLobby.m_kDialogBG.SetActive(true);
		
		AfDialogEnforceProduction kDialog = GetDialogEnforceProduction();
		if(kDialog != null)
		{
			kDialog.HideAll();
		}
		ShowSynthesisReward();		
	}
	
	/// <summary>
	/// Animates the change from the pet's local data, which still holds the values from before the
	/// synthesis, to m_kRewardPetData, then writes the reward values into the local pet. The
	/// animation steps must be built before the copy, or there is nothing to compare. It stops
	/// silently if the reward pet is null or the base pet is gone, with the reward dialog already
	/// active.
	/// </summary>
	public void ShowSynthesisReward()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogSynthesisReward == null)
		{
			return;
		}

		m_kLogic.m_kDialogSynthesisReward.gameObject.SetActive(true);
		if(m_kRewardPetData == null)
		{
			return;
		}
		
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kPetData == null)
		{
			return;
		}
		
		AfDialogSynthesisReward kDialog = m_kLogic.m_kDialogSynthesisReward;
		kDialog.ResetDialog();
		kDialog.HideAniDelegates(gameObject, "OnFinishedSynthesisRewardHideAni");
		
		kDialog.SetItemName(kPetData.m_kName);
		kDialog.SetItemLv(kPetData.m_iLv, kPetData.m_iMaxLv);
		kDialog.SetItemGrade(kPetData.m_iGradeType);
		
		// The plus count shown here is the sum of the three plus stats. The same sum computed from
		// the reward pet decides whether a plus step is added further down.
		int iPlusCount = kPetData.m_iPlusAttack + kPetData.m_iPlusCritcal + kPetData.m_iPlusHp;
		kDialog.SetIcon(4, 
						kPetData.m_iGradeType,
						kPetData.m_iAttributeTypeList[0],
						kPetData.m_kIconName,
						kPetData.m_kIconBgName,
						iPlusCount);

		string kName0 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		kDialog.SetValus(0, kPetData.m_iAddCharHp);
		kDialog.SetValusName(0, kName0);

		string kName1 =	MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kDialog.SetValus(1, kPetData.m_iAttack);
		kDialog.SetValusName(1, kName1);
			
		string kName2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kDialog.SetValus(2, kPetData.m_iCritcal);
		kDialog.SetValusName(2, kName2);

		bool bMaxLv = ((int)kPetData.m_iLv == kPetData.m_iMaxLv) ? true : false;
		kDialog.ShowMaxLv(bMaxLv);
		
		if(bMaxLv == false)
		{
			// These are the pre-synthesis values. The reward dialog animates them toward the
			// values in the info entries added below.
			float fExp = (float)kPetData.m_iExp / (float)(kPetData.m_iExp+kPetData.m_iRemainExp);

			kDialog.SetProgressBar(fExp);
			kDialog.SetNextLvUpExp(kPetData.m_iRemainExp);
			kDialog.SetGetExp(m_iRewardExp);
		}		

		for(int i=0; i<2; ++i)	
		{
			kDialog.ShowSkillLabel(i, false);
			kDialog.ShowSkillProgressBar(i, false);
			kDialog.ShowSkillMaxLv(i, false);
			kDialog.ShowNotSkill(i, true);
		}

		for(int i=0; i<kPetData.m_kSkillList.Count; ++i)
		{
			int skill_index = (int)kPetData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill_index);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			kDialog.ShowNotSkill(i, false);
			kDialog.ShowSkillLabel(i, true);
			kDialog.SetSkillLv(i, kSkillInfo.kName, (int)kPetData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv);
			
			if((int)kSkillInfo.eSkillType != (int)eSkillType.eNone)
			{
				bool bSkillMaxLv = ((int)kPetData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
				kDialog.ShowSkillProgressBar(i, true);
				
				if(bSkillMaxLv == false)	
				{
					float fSkillExp = 0.0f;

					if( kPetData.m_kSkillList[i].iRamainExp > 0 )
					{
						fSkillExp = (float)kPetData.m_kSkillList[i].iExp / (float)(kPetData.m_kSkillList[i].iExp+kPetData.m_kSkillList[i].iRamainExp);
					}

					kDialog.ShowSkillProgressBar(i, true);
					kDialog.SetSkillProgressBar(i, fSkillExp);
				}
				else
				{
					kDialog.SetSkillProgressBar(i, 1.0f);
				}
			}
		}
		
		// Without a level change a single entry is added, animating the old exp ratio toward the
		// new one. At max level the entry carries only the level fields.
		if(kPetData.m_iLv == m_kRewardPetData.m_iLv)
		{   
			AfDialogSynthesisRewardInfo kRewardInfo = new AfDialogSynthesisRewardInfo();		
			kRewardInfo.m_bMaxLv = ((int)kPetData.m_iLv == kPetData.m_iMaxLv) ? true : false;
			kRewardInfo.m_iLv = kPetData.m_iLv;
			kRewardInfo.m_iMaxLv = kPetData.m_iMaxLv;
			
			if(kRewardInfo.m_bMaxLv == false)
			{
				float fExp = (float)kPetData.m_iExp / (float)(kPetData.m_iExp+kPetData.m_iRemainExp);
	
				kRewardInfo.m_iLv = kPetData.m_iLv;
				kRewardInfo.m_iMaxLv = kPetData.m_iMaxLv;				
				kRewardInfo.m_fFromExpRatio = fExp;
				
				float fToExp = (float)m_kRewardPetData.m_iExp / (float)(m_kRewardPetData.m_iExp+m_kRewardPetData.m_iRemainExp);
				kRewardInfo.m_fToExpRatio = fToExp;
				
			}
			
			kDialog.AddRewardInfo(kRewardInfo);
		}
		else
		{
			// For each level gained, one entry fills the bar to 1. The first starts from the old
			// ratio and the rest start from 0. Each one carries the exp span GetLvMaxExp(level) −
			// GetLvMaxExp(level − 1) and stats from GetValueByLevel. A final entry at the new
			// level then goes from 0 to the new ratio. For example, going from level 5 to 7 adds
			// full-bar entries for levels 6 and 7 and then the final entry at 7.
			int iLvCount = m_kRewardPetData.m_iLv - kPetData.m_iLv;
			for(int i=0; i<iLvCount; ++i)
			{   
				AfDialogSynthesisRewardInfo kRewardInfo = new AfDialogSynthesisRewardInfo();		
				
				float fExp = (float)kPetData.m_iExp / (float)(kPetData.m_iExp+kPetData.m_iRemainExp);
				if(i == 0)
				{
					kRewardInfo.m_fFromExpRatio = fExp;
				}
				else
				{
					kRewardInfo.m_fFromExpRatio = 0.0f;
				}
				kRewardInfo.m_fToExpRatio = 1.0f;
				
				int iCurLv = kPetData.m_iLv + (i+1);
				int iCurLvNextExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kPetData.m_iExpType, iCurLv-1);
				int iMaxLvNextExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kPetData.m_iExpType, iCurLv);
				kRewardInfo.m_iNextLvUpExp = iMaxLvNextExp - iCurLvNextExp;
				
				kRewardInfo.m_iLv = iCurLv;
				kRewardInfo.m_iMaxLv = kPetData.m_iMaxLv;				
				kRewardInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel(kPetData.m_svAddCharHp, kPetData.m_iMaxLv, iCurLv);
				kRewardInfo.m_iValusList[1] = AfMathmatics.GetValueByLevel(kPetData.m_svAttack, kPetData.m_iMaxLv, iCurLv);
				kRewardInfo.m_iValusList[2] = kPetData.m_iCritcal;
				kDialog.AddRewardInfo(kRewardInfo);
			}
			
			AfDialogSynthesisRewardInfo kGetMaxExpInfo = new AfDialogSynthesisRewardInfo();
			kGetMaxExpInfo.m_bMaxLv = ((int)m_kRewardPetData.m_iLv == kPetData.m_iMaxLv) ? true : false;
			kGetMaxExpInfo.m_iLv = m_kRewardPetData.m_iLv;
			kGetMaxExpInfo.m_iMaxLv = kPetData.m_iMaxLv;
			
			if(kGetMaxExpInfo.m_bMaxLv == false)
			{
				kGetMaxExpInfo.m_fFromExpRatio = 0.0f;
				kGetMaxExpInfo.m_iLv = m_kRewardPetData.m_iLv;
				kGetMaxExpInfo.m_iMaxLv = kPetData.m_iMaxLv;
				int iCurLvNextExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kPetData.m_iExpType, kGetMaxExpInfo.m_iLv-1);
				int iMaxLvNextExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp(kPetData.m_iExpType, kGetMaxExpInfo.m_iLv);
				kGetMaxExpInfo.m_iNextLvUpExp = iMaxLvNextExp - iCurLvNextExp;
				
				kGetMaxExpInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel(kPetData.m_svAddCharHp, kPetData.m_iMaxLv, kGetMaxExpInfo.m_iLv);
				kGetMaxExpInfo.m_iValusList[1] = AfMathmatics.GetValueByLevel(kPetData.m_svAttack, kPetData.m_iMaxLv, kGetMaxExpInfo.m_iLv);
				kGetMaxExpInfo.m_iValusList[2] = kPetData.m_iCritcal;
				
				float fExp = (float)m_kRewardPetData.m_iExp / (float)(m_kRewardPetData.m_iExp+m_kRewardPetData.m_iRemainExp);
				kGetMaxExpInfo.m_fToExpRatio = fExp;
			}
			kDialog.AddRewardInfo(kGetMaxExpInfo);		
		}

		// The reward pet's skill list is indexed with the same positions as the local pet's, so
		// the two lists are assumed to have the same length and order.
		for(int i=0; i<kPetData.m_kSkillList.Count; ++i)	
		{
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo((int)kPetData.m_kSkillList[i].iIndex);
			if((int)kSkillInfo.eSkillType == (int)eSkillType.eNone)
			{
				continue;
			}
			
			// With an unchanged skill level, the skill is skipped when its remaining exp is also
			// unchanged. Otherwise one entry animates from the old ratio to the new one.
			if((int)kPetData.m_kSkillList[i].iLv == (int)m_kRewardPetData.m_kSkillList[i].iLv)
			{
				// 레벨이 올랐나.
				// 경험치는 올랐나.
				if((int)kPetData.m_kSkillList[i].iRamainExp == (int)m_kRewardPetData.m_kSkillList[i].iRamainExp)
				{
					// 경험치 안오름.
					continue;
				}
				
				float fSkillFromExp = 0.0f;			
				AfDialogRewardSkillInfo kSkillExpInfo = new AfDialogRewardSkillInfo();
				kSkillExpInfo.m_eType = kSkillInfo.eSkillType;
				kSkillExpInfo.m_kName = kSkillInfo.kName;
				kSkillExpInfo.m_iSkillLv = (int)kPetData.m_kSkillList[i].iLv;
				kSkillExpInfo.m_iSkillMaxLv = (int)kSkillInfo.iMaxLv;
				
				// 스킬레벨이 최대스킬레벨이 아니면				
				if( kPetData.m_kSkillList[i].iRamainExp > 0)
				{
					// 남은경험치가 있으면 넣어라.	
					fSkillFromExp = (float)kPetData.m_kSkillList[i].iExp / (float)(kPetData.m_kSkillList[i].iExp+kPetData.m_kSkillList[i].iRamainExp);
				}
				
				kSkillExpInfo.m_fFromSkillExpRatio = fSkillFromExp;				
				float fSkillExpRatio = (float)m_kRewardPetData.m_kSkillList[i].iExp / (float)(m_kRewardPetData.m_kSkillList[i].iExp+m_kRewardPetData.m_kSkillList[i].iRamainExp);
				kSkillExpInfo.m_fToSkillExpRatio = fSkillExpRatio;
				kDialog.AddRewardSkillInfo(i, kSkillExpInfo);						
				
			}
			else
			{
				// 이전에 놓았던 스킬보다 레벨이 커졌다.
				int iAddSkillCount = m_kRewardPetData.m_kSkillList[i].iLv - kPetData.m_kSkillList[i].iLv;
				// When the skill level rose, one full-bar entry is added per level gained,
				// labelled from the old level upward, with only the first starting from the old
				// ratio. A last entry then animates from 0 to the ratio at the new level.
				for(int j=0; j<iAddSkillCount; ++j)
				{
					float fSkillFromExp = 0.0f;
				
					AfDialogRewardSkillInfo kSkillExpInfo = new AfDialogRewardSkillInfo();
					if(j == 0)
					{
						// 남은경험치가 있으면 넣어라.	
						if(kPetData.m_kSkillList[i].iRamainExp > 0)
						{
							fSkillFromExp = (float)kPetData.m_kSkillList[i].iExp / (float)(kPetData.m_kSkillList[i].iExp+kPetData.m_kSkillList[i].iRamainExp);
						}
					}
					kSkillExpInfo.m_fFromSkillExpRatio = fSkillFromExp;
					kSkillExpInfo.m_fToSkillExpRatio = 1.0f;
					kSkillExpInfo.m_eType = kSkillInfo.eSkillType;
					kSkillExpInfo.m_kName = kSkillInfo.kName;
					kSkillExpInfo.m_iSkillLv = ((int)kPetData.m_kSkillList[i].iLv + j);
					kSkillExpInfo.m_iSkillMaxLv = (int)kSkillInfo.iMaxLv;
					kDialog.AddRewardSkillInfo(i, kSkillExpInfo);							
				}

				AfDialogRewardSkillInfo kSkillExpInfo2 = new AfDialogRewardSkillInfo();
				kSkillExpInfo2.m_fFromSkillExpRatio = 0.0f;
				kSkillExpInfo2.m_fToSkillExpRatio = (float)m_kRewardPetData.m_kSkillList[i].iExp / (float)(m_kRewardPetData.m_kSkillList[i].iExp+m_kRewardPetData.m_kSkillList[i].iRamainExp);
				kSkillExpInfo2.m_eType = kSkillInfo.eSkillType;
				kSkillExpInfo2.m_kName = kSkillInfo.kName;
				kSkillExpInfo2.m_iSkillLv = (int)m_kRewardPetData.m_kSkillList[i].iLv;
				kSkillExpInfo2.m_iSkillMaxLv = (int)kSkillInfo.iMaxLv;
				kDialog.AddRewardSkillInfo(i, kSkillExpInfo2);		
			}
		}
		
		// A plus step is added only when the reward pet's total plus is higher than before. It
		// shows the new total and the table bonuses, with HP and attack truncated like elsewhere.
		int iPlusExp = m_kRewardPetData.m_iPlusAttack + m_kRewardPetData.m_iPlusCritcal + m_kRewardPetData.m_iPlusHp;
		if(iPlusCount < iPlusExp)
		{
			AfDialogRewardPlusCountInfo kPlusInfo = new AfDialogRewardPlusCountInfo();
			kPlusInfo.m_iPlusCount = iPlusExp;
			kPlusInfo.m_fPlusValus_1 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, m_kRewardPetData.m_iGradeType, ePlusType.eHP, m_kRewardPetData.m_iPlusHp);
			kPlusInfo.m_fPlusValus_2 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, m_kRewardPetData.m_iGradeType, ePlusType.eAttack, m_kRewardPetData.m_iPlusAttack);
			kPlusInfo.m_fPlusValus_3 = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, m_kRewardPetData.m_iGradeType, ePlusType.eCritical, m_kRewardPetData.m_iPlusCritcal);
			kDialog.AddRewardPlusCountInfo(kPlusInfo);				
		}
		
		kDialog.StartAni();
		
		// Copies the server's level, exp, plus stats, friendly count and skill progress into the
		// local pet and records the new level with the inventory manager. It runs after StartAni
		// because the animation entries were built from the old values.
		kPetData.m_iLv = m_kRewardPetData.m_iLv;
		kPetData.m_iExp = m_kRewardPetData.m_iExp;
		kPetData.m_iRemainExp = m_kRewardPetData.m_iRemainExp;
		kPetData.m_iPlusAttack = m_kRewardPetData.m_iPlusAttack;
		kPetData.m_iPlusCritcal = m_kRewardPetData.m_iPlusCritcal;
		kPetData.m_iPlusHp = m_kRewardPetData.m_iPlusHp;
		kPetData.m_iFriendlyCount = m_kRewardPetData.m_iFriendlyCount;
		for(int i=0; i<kPetData.m_kSkillList.Count; ++i)
		{
			kPetData.m_kSkillList[i].iLv = m_kRewardPetData.m_kSkillList[i].iLv;
			kPetData.m_kSkillList[i].iExp = m_kRewardPetData.m_kSkillList[i].iExp;
			kPetData.m_kSkillList[i].iRamainExp = m_kRewardPetData.m_kSkillList[i].iRamainExp;
		}
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetPetLv(kPetData.m_lGuid, m_kRewardPetData.m_iLv);
		
        // 체크후 지운다.
		m_kMateriaSeleteList.Clear();
		for(int i=0; i<m_kRemoveItemList.Count; ++i)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(m_kRemoveItemList[i]);
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemovePet(m_kRemoveItemList[i]);
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveEnhanceMaterials(m_kRemoveItemList[i]);
		}
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		
		// Type 1 and type 2 have their own sounds. Every other success type, including 3, plays
		// the gold sound.
		if(m_iSuccessType == 1)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EvolutionReward_Normal, false);
		}
		else if(m_iSuccessType == 2)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EvolutionReward_Rare, false);
		}
		else
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Gold, false);
		}
	}

	/// <summary>
	/// Only deactivates the reward dialog.
	/// </summary>
	private void HideSynthesisReward()
	{
		if(m_kLogic == null)
		{
			return;
		}
		
		if(m_kLogic.m_kDialogSynthesisReward == null)
		{
			return;
		}

		m_kLogic.m_kDialogSynthesisReward.gameObject.SetActive(false);
	}

////////////////////////////////////////////////////////////////////////
// Show Base PetInfo
////////////////////////////////////////////////////////////////////////
	private IEnumerator CheckNewPet(long a_lGuid)
	{
		yield return new WaitForSeconds(0.0f);	
		ShowPetInfo();
	}
	
	/// <summary>
	/// Hides every other dialog, turns on the pet camera, fills the info dialog, registers its
	/// handlers and plays its slide-in animation.
	/// </summary>
	private void ShowPetInfo()
	{
		AfDialogPetInfo kInfo = GetDialogPetInfo();
		if(kInfo == null)
		{
			return;
		}
		
		m_kLogic.AllHideDialog();
		m_kLogic.SetActivePetCamera(true);
		
		kInfo.SetActive(true);
		SetPetInfo();
		SetPetInfoDeletes();

		kInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);		
		kInfo.ShowPositionAni();
	}			
	
	/// <summary>
	/// Looks up the pet's table data by index. If it exists, the mannequin is placed under the
	/// scene object "3D_PetObject", which must exist because the Find result is used directly.
	/// </summary>
	private void ShowPetMannequin(int a_iPetIndex)
	{
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kPetData == null)
		{
			return;
		}

		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}
	
	/// <summary>
	/// Fills the info dialog for the pressed pet: mannequin, attribute, name with plus, grade,
	/// cost, level, friendly progress, master mark, exp bar, the three stats with their bonuses,
	/// description and skills.
	/// </summary>
	private void SetPetInfo()
	{
		AfDialogPetInfo kInfo = GetDialogPetInfo();
		if(kInfo == null)
		{
			return;
		}
		
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lPressItemGuid);

		if(kPetData == null)
		{
			return;
		}
		ShowPetMannequin(kPetData.m_iIndex);
		
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		kInfo.SetTitle(kTitle);
		kInfo.SetElement(kPetData.m_iAttributeTypeList[0]);
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lPressItemGuid);
		kInfo.SetName(kPetData.m_kName, iPlusCount);
		kInfo.SetGrade(kPetData.m_iGradeType);			
		kInfo.SetCost(kPetData.m_iCost);
		kInfo.SetLv(kPetData.m_iLv, kPetData.m_iMaxLv);
		
		string kFriendStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		float fLvUpPercent = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		string kLvUpStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(kPetData.m_iFriendlyID, kPetData.m_iFriendlyCount);
		kInfo.SetFriendly(kFriendStr, fLvUpPercent, kLvUpStr, false);
		
		bool bMaster = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kPetData.m_iIndex);		
		kInfo.ShowMatser( bMaster );
		
		bool bMaxLv = ((int)kPetData.m_iLv == kPetData.m_iMaxLv) ? true : false;
		kInfo.ShowMaxLv(bMaxLv);
		
		if(bMaxLv == false)
		{
			kInfo.SetNextLvUpExp(kPetData.m_iRemainExp);
			
			float fExp = (float)kPetData.m_iExp / (float)(kPetData.m_iExp+kPetData.m_iRemainExp);
			kInfo.SetProgressBarExp(fExp);
		}		

		string kName1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		
		string kSign1 = string.Empty;
		if(kPetData.m_iPlusHp > 0)
		{
			float fPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eHP, kPetData.m_iPlusHp);
			kSign1 = ((int)fPlus).ToString();
			kSign1 = "+" + kSign1;
		}
		kInfo.SetValue(0, kName1, kPetData.m_iAddCharHp, kSign1);
		
		string kName2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		
		string kSign2 = string.Empty;		
		if(kPetData.m_iPlusAttack > 0)
		{
			float fPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eAttack, kPetData.m_iPlusAttack);
			kSign2 = ((int)fPlus).ToString();			
			kSign2 = "+" + kSign2;
		}
		kInfo.SetValue(1, kName2, kPetData.m_iAttack, kSign2);
		
		string kName3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);

		string kSign3 = string.Empty;
		if(kPetData.m_iPlusCritcal > 0)
		{
			float fPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kPetData.m_iGradeType, ePlusType.eCritical, kPetData.m_iPlusCritcal);
			kSign3 = fPlus.ToString();			
			kSign3 = "+" + kSign3;
		}
		
		kInfo.SetValue(2, kName3, kPetData.m_iCritcal, kSign3);
		
		kInfo.SetPetDesc(kPetData.m_kDesc);
		
		// Both skill slots start as "no skill". A slot is switched on only for skills found in the
		// skill table.
		kInfo.ShowNotSkill(0, true);
		kInfo.ShowNotSkill(1, true);

		for(int i=0; i<kPetData.m_kSkillList.Count; ++i)
		{
			int iSkiiIndex = (int)kPetData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkiiIndex);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			kInfo.ShowNotSkill(i, false);
			kInfo.SetSkillInfo(i, kSkillInfo.kName, (int)kPetData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv, kSkillInfo.kDesc);
			kInfo.ShowSkillProgressBar(i, true);
			
			bool bSkillMaxLv = ((int)kPetData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
			if(bSkillMaxLv == true)
			{
				kInfo.SetSkillProgressBar(i, 1.0f);
				kInfo.ShowSkillMaxLv(i, true);
			}
			else
			{
				kInfo.ShowSkillMaxLv(i, false);
				float fSkillExp = 0.0f;
				if(kPetData.m_kSkillList[i].iRamainExp > 0)
				{
					fSkillExp = (float)kPetData.m_kSkillList[i].iExp / (float)(kPetData.m_kSkillList[i].iExp+kPetData.m_kSkillList[i].iRamainExp);
				}
				kInfo.SetSkillProgressBar(i, fSkillExp);
			}
		}
	}
	
	/// <summary>
	/// Back and OK both lead to OnPetInfoBack. The equip and like buttons get null handlers, so
	/// they do nothing inside this flow.
	/// </summary>
	private void SetPetInfoDeletes()
	{
		AfDialogPetInfo kInfo = GetDialogPetInfo();
		if(kInfo == null)
		{
			return;
		}
		
		kInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		kInfo.BackBtnDeletes(OnPetInfoBack);
		kInfo.OkBtnDeletes(OnPetInfoBack);	
		
		kInfo.EquipBtnDeletes(null);
		kInfo.LikeBtnDeletes(null);
		kInfo.UnLikeBtnDeletes(null);
	}
	
	/// <summary>
	/// Hides the pet model shown by ShowPetMannequin.
	/// </summary>
	private void HidePetMannequin()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}

	private void HidePetInfo()
	{
		AfDialogPetInfo kInfo = GetDialogPetInfo();
		if(kInfo == null)
		{
			return;
		}
		
		kInfo.gameObject.SetActive(false);
	}

////////////////////////////////////////////////////////////////////////
// Show ItemInfo
////////////////////////////////////////////////////////////////////////
	private void ShowItemInfo(long a_kGuid)
	{
		AfDialogItemInfo kInfo = GetDialogItemInfo();
		if(kInfo == null)
		{
			return;
		}

		AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kGuid);
		if(kData == null)
		{
			return;
		}
		
		kInfo.gameObject.SetActive(true);
		kInfo.ResetDialog();

		kInfo.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
		kInfo.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
		kInfo.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");
		
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kGuid);
		kInfo.SetItemName(kData.m_kName, iPlusCount);
		kInfo.SetItemLv(kData.m_iLv, kData.m_iMaxLv);
		kInfo.SetGrade(kData.m_iGradeType);
		kInfo.SetItemDesc(kData.m_kDesc);
		kInfo.SetCost(kData.m_iCost);

		int iAllPlusCount = 0; 
		if(kData.m_iEquipType == 0)
		{
			iAllPlusCount = kData.m_iAttributeTypeList[0]; 
		}
		
		kInfo.SetItemIcon(kData.m_iEquipType, kData.m_iGradeType, kData.m_kIconName, kData.m_kIconBgName, iAllPlusCount);
		kInfo.SetNextLvUpExp( kData.m_iRemainExp );
		
		if(kData.m_iLv == kData.m_iMaxLv)
		{
			kInfo.ShowMaxLv(true);
		}
		else
		{
			float fExp = (float)kData.m_iExp / (float)(kData.m_iExp+kData.m_iRemainExp);
			kInfo.SetProgressBarExp(fExp);
			kInfo.ShowMaxLv(false);
		}
		
		if(kData.m_iEquipType == 0)
		{
			SetItemInfoWeaponValus(kData);
		}
		else
		{
			SetItemInfoDefenseValus(kData);
		}
		
		kInfo.ShowNotSkill(0, true);
		kInfo.ShowNotSkill(1, true);

		for(int i=0; i<kData.m_kSkillList.Count; ++i)
		{
			int iSkiiIndex = (int)kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkiiIndex);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			kInfo.ShowNotSkill(i, false);
			kInfo.SetSkill(i, kSkillInfo.kName, kSkillInfo.kDesc, (int)kData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv);
			
			bool bSkillMaxLv = ( (int)kData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv ) ? true : false;
			kInfo.ShowSkillMaxLv(i, bSkillMaxLv);
			kInfo.ShowSkillProgressBar(i, true);
			
			if(bSkillMaxLv == false)
			{
				float fSkillExp = 0.0f;				
				if(kData.m_kSkillList[i].iRamainExp > 0)
				{
					fSkillExp = (float)kData.m_kSkillList[i].iExp / (float)(kData.m_kSkillList[i].iExp+kData.m_kSkillList[i].iRamainExp);
				}
				kInfo.SetSkillProgressBar(i, fSkillExp);
			}
			else
			{
				kInfo.SetSkillProgressBar(i, 1.0f);
			}
		}
		kInfo.ShowAni();
	}
		
	/// <summary>
	/// Shows attack and critical, each with its plus-table bonus when the item has plus points. The
	/// attack bonus is truncated and the critical bonus is printed from the float.
	/// </summary>
	private void SetItemInfoWeaponValus(AfItemData a_kItemData)
	{
		if(a_kItemData == null)
		{
			return;
		}
		
		AfDialogItemInfo kInfo = GetDialogItemInfo();
		if(kInfo == null)
		{
			return;
		}

		string kName1 =	MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
			
		string kSign1 = string.Empty;
		if(a_kItemData.m_iPlusAttack > 0)
		{
			kSign1 = ( (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack) ).ToString();
			kSign1 = "+" + kSign1;
		}
		kInfo.SetItemValue(0, kName1, (int)a_kItemData.m_iAttack, kSign1);
			
		string kName2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
			
		string kSign2 = string.Empty;
		if(a_kItemData.m_iPlusCritcal > 0)
		{
			kSign2 = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal).ToString();
			kSign2 = "+" + kSign2;
		}
			
		kInfo.SetItemValue(1, kName2, (int)a_kItemData.m_iCritcal, kSign2);
	}

	/// <summary>
	/// Shows HP with its truncated plus-table bonus.
	/// </summary>
	private void SetItemInfoDefenseValus(AfItemData a_kItemData)
	{
		if(a_kItemData == null)
		{
			return;
		}
		
		AfDialogItemInfo kInfo = GetDialogItemInfo();
		if(kInfo == null)
		{
			return;
		}

		string kName1 =	MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
			
		string kSign1 = string.Empty;
		if(a_kItemData.m_iPlusHp > 0)
		{
			kSign1 = ( (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp) ).ToString();
			kSign1 = "+" + kSign1;
		}
		kInfo.SetItemValue(0, kName1, (int)a_kItemData.m_iHp, kSign1);
	}
	
	private void HideItemInfo()
	{
		AfDialogItemInfo kInfo = GetDialogItemInfo();
		if(kInfo == null)
		{
			return;
		}
		
		kInfo.gameObject.SetActive(false);
	}

////////////////////////////////////////////////////////////////////////
// Delegate - DialogBaseItemList
////////////////////////////////////////////////////////////////////////		
	private void OnFinishedBaseItemListHideAni()
	{
		HideBaseItemList();
		
		if(m_bIconClick == true)
		{
			ShowPetSynthesis();
			m_bIconClick = false;
		}
		else if(m_bIconPress == true)
		{
			StartCoroutine(CheckNewPet(m_lPressItemGuid));
			m_bIconPress = false;
		}
		else
		{
			m_kLogic.ShowInventoryMenu();
		}
	}
	
	/// <summary>
	/// Maps the tapped index back to a guid through the same sort call used to build the list, then
	/// hides the list. OnFinishedBaseItemListHideAni does the rest.
	/// </summary>
	private void OnBaseItemListIconBtn(int a_iIndex)
	{
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iBasePetSort);
		m_lSeleteItemGuid = kList[a_iIndex];
		m_bIconClick = true;
		m_kLogic.m_kDialogItemList.HideAni();
	}

	/// <summary>
	/// Also sets m_bBaseItemList so that closing pet info returns to this list.
	/// </summary>
	private void OnBaseItemListIconPressBtn(int a_iIndex)
	{
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(4, m_iBasePetSort);
		m_lPressItemGuid = kList[a_iIndex];
		m_bIconPress = true;
		m_bBaseItemList = true;
		m_kLogic.m_kDialogItemList.HideAni();
	}

	/// <summary>
	/// Moves to the next key in m_iBasePetSortList and wraps to the first after the last, for
	/// example from 7 back to 0. A key that is not in the list stays the same. The list is rebuilt
	/// either way.
	/// </summary>
	private void OnBaseItemListSortBtn()
	{
		for(int i=0; i<m_iBasePetSortList.Count; ++i)
		{
			if(m_iBasePetSort == m_iBasePetSortList[i])
			{
				if(m_iBasePetSortList.Count <= i+1)
				{
					m_iBasePetSort = m_iBasePetSortList[0];
				}
				else
				{
					m_iBasePetSort = m_iBasePetSortList[i+1];
				}
				break;
			}
		}
		ReflashBaseItemList();
	}

////////////////////////////////////////////////////////////////////////
// Delegate - DialogSynthesis
////////////////////////////////////////////////////////////////////////		
	private void OnFinishedSynthesisHideAni()
	{
		HidePetSynthesis();
		
		if(m_bMateriaIconClick == true)
		{
			if(m_bShowMateriaItemList == true)
			{
				StartCoroutine(ShowMateriaItemList());
			}
			else
			{
				if(m_bMateriaReward == true)
				{
					m_bMateriaReward = false;
					StartCoroutine(ShowMateriaItemList());
				}
				else
				{				
					ShowOnlyAniMateriaItemList();
				}
			}
			m_bMateriaIconClick = false;
		}
		else if(m_bSynthesisClick == true)
		{
			ShowProduction();
			m_bSynthesisClick = false;
		}
		else
		{
			if(m_bBaseReward == true)
			{
				m_bBaseReward = false;
				StartCoroutine(ShowBaseItemList());
			}
			else			
			{
				ShowOnlyAniBaseItemList();
			}
		}
	}
	
	/// <summary>
	/// Marks a material slot tap and starts the hide. The materia list opens from the hide
	/// callback.
	/// </summary>
	private void OnSynthesisIconBtn()
	{
		m_bMateriaIconClick = true;	
		m_kLogic.m_kDialogSynthesis.EndAni();
	}
	
	/// <summary>
	/// Blocks the send while m_bSend is true. The checks and the request itself are in
	/// SendPetSynthesis.
	/// </summary>
	private void OnSynthesisBtn()
	{
		if(m_bSend == true)
		{
			return;	
		}
		
		SendPetSynthesis();
	}
	
////////////////////////////////////////////////////////////////////////
// Delegate - DialogMateriaList
////////////////////////////////////////////////////////////////////////		
	private void OnFinishedMateriaItemListHideAni()
	{
		m_kLogic.m_kDialogMateriaList.SetActive(false);
	
		if(m_bIconPress == true)
		{
			StartCoroutine(CheckNewPet(m_lPressItemGuid));
			m_bIconPress = false;
		}
		else if(m_bItemIconPress == true)
		{
			m_bItemIconPress = false;
			StartCoroutine(CheckNewItem(m_lPressItemGuid));
		}
		else
		{
			ShowPetSynthesis();
		}
	}

	/// <summary>
	/// Toggles the tapped material in or out of the selection and refreshes the header summary.
	/// Removing one renumbers the remaining icons: with [A, B, C] selected, tapping B leaves [A, C]
	/// and C's icon changes from 3 to 2. Adding happens only below five entries, so a sixth tap
	/// changes nothing.
	/// </summary>
	private void OnMateriaItemListIconBtn(GameObject a_kGameObject)
	{
		List<long> kList = GetSortList(m_iMateriaTabType);
		
		AfUIItemIconBtnControl kBtn = a_kGameObject.GetComponent<AfUIItemIconBtnControl>();
		if(kBtn == null)
		{
			return;
		}

		int iGameObjectIndex = kBtn.m_iIndex;
		AfItemInfo kInfo = m_kLogic.m_kDialogMateriaList.GetItemInfo(iGameObjectIndex);
		if(kInfo == null)
		{
			return;
		}
		
		// 내가 클릭한 Item의 Uid
		long lUid = kList[iGameObjectIndex];
		
		// DataList중 내가 눌렀던 Index를 찾는다.
		bool bFind = false;
		for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
		{
			if(lUid == m_kMateriaSeleteList[i])
			{
				bFind = true;
				m_kMateriaSeleteList.RemoveAt(i);
				kInfo.m_iSeleteNumber = 0;
				m_kLogic.m_kDialogMateriaList.RefreshItemIcon(iGameObjectIndex);
				break;
			}
		}
		
		if(bFind == true)
		{
			for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
			{
				for(int j=0; j<kList.Count; ++j)
				{
					if(m_kMateriaSeleteList[i] == kList[j])
					{
						AfItemInfo kItemInfo = m_kLogic.m_kDialogMateriaList.GetItemInfo(j);
						kItemInfo.m_iSeleteNumber = i+1;
						m_kLogic.m_kDialogMateriaList.RefreshItemIcon(j);
					}
				}
			}
		}

		// No Find
		if(bFind == false)
		{
			if(m_kMateriaSeleteList.Count < 5)
			{
				m_kMateriaSeleteList.Add(lUid);
				kInfo.m_iSeleteNumber = m_kMateriaSeleteList.Count;
				m_kLogic.m_kDialogMateriaList.RefreshItemIcon(iGameObjectIndex);
			}
		}
		
		AfPetData kBasePetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lSeleteItemGuid);
		if(kBasePetData == null)
		{
			return;
		}
		
		// Recomputes the header exp and coin with the same formula as SetMateriaItemList, except
		// that attribute matches use m_fTypeBoundsExp.
		int iGetExp = 0;
		int iTotalPlusCount = 0;
		int iGetCoin = 0;
		for(int i=0; i<m_kMateriaSeleteList.Count; ++i)
		{
			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_kMateriaSeleteList[i]);
			AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_kMateriaSeleteList[i]);
			AfEnhanceMaterialsData kMateria = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kMateriaSeleteList[i]);

			if(kItem != null)
			{
				iGetExp += (int)(float)kItem.m_fFoodExp;	
			}
			else if(kPet != null)
			{
				if(kBasePetData.m_iAttributeTypeList[0] == kPet.m_iAttributeTypeList[0])
				{
					iGetExp += (int)((float)kPet.m_fPercentFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp );
				}
				else
				{
					iGetExp += (int)(float)kPet.m_fPercentFoodExp;	
				}
				
				if(kBasePetData.m_iIndex == kPet.m_iIndex)
				{
					iTotalPlusCount += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_kMateriaSeleteList[i]);
					iTotalPlusCount++;
				}
			}
			else if(kMateria != null)
			{
				if(70100 <= kMateria.m_iIndex &&
				   kMateria.m_iIndex < 70200)
				{
					for(int j=0; j<kMateria.m_StarList.Count; ++j)
					{
						if(kBasePetData.m_iGradeType == kMateria.m_StarList[j])
						{
							iTotalPlusCount++;
							break;
						}
					}
				}
				
				iGetCoin += kMateria.m_iCoin;
			}
		}
		
		int iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin(kBasePetData.m_iLv, kBasePetData.m_iGradeType, true, m_kMateriaSeleteList.Count);
		iNeedCoin += iGetCoin;

		int iCurPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(m_lSeleteItemGuid);
		if(iTotalPlusCount > 0)
		{
			iNeedCoin += (iCurPlusCount + iTotalPlusCount) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
		}
		
		m_kLogic.m_kDialogMateriaList.SetGetExp(iGetExp);
		m_kLogic.m_kDialogMateriaList.SetNeedCoin(iNeedCoin);
	}

	/// <summary>
	/// On the pet tab a long press hides the list and opens pet info through the hide callback. On
	/// other tabs it opens the material description on top of the list without hiding it.
	/// </summary>
	private void OnMateriaItemListIconPressBtn(int a_iIndex)
	{
		List<long> kList = GetSortList(m_iMateriaTabType);		
		m_lPressItemGuid = kList[a_iIndex];
		
		if(m_iMateriaTabType == 0)
		{
			m_bIconPress = true;
			m_bMateriaItemList = true;
			m_kLogic.m_kDialogMateriaList.HideAni();
		}
		else
		{
			ShowMaterials(m_lPressItemGuid);
		}
	}
	   
	/// <summary>
	/// Shows name, description and icon for an enhance material. It does nothing if either the data
	/// or the dialog is missing.
	/// </summary>
	private void ShowMaterials(long a_lUid)
	{
		AfDialogMaterialsDesc kInfo = m_kLogic.m_kDialogMaterialsDesc;
		AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData(a_lUid);
		if(kData == null || kInfo == null)
		{			
			return;
		}

		kInfo.SetActive(true);
		kInfo.HideAniDeldgate(OnFinishedMaterialsDescHideAni);
		kInfo.SetName(kData.m_kName);
		kInfo.SetDesc(kData.m_kDesc);
		kInfo.SetIcon(kData.m_kIconName, kData.m_kIconNameBG);	
		kInfo.ShowAni();
	}
	
	/// <summary>
	/// Once the description closes, the device back button goes back to the materia list.
	/// </summary>
	private void OnFinishedMaterialsDescHideAni()
	{
		m_kLogic.m_kDialogMateriaList.SetAndroidBackBrnDelegate();
	}
	
	/// <summary>
	/// Defers ShowItemInfo to a later frame, like CheckNewPet does for pets.
	/// </summary>
	private IEnumerator CheckNewItem(long a_lGuid)
	{
		yield return new WaitForSeconds(0.0f);
		ShowItemInfo(a_lGuid);
	}

	/// <summary>
	/// Switching tabs always rebuilds the whole list, including any identify request for that tab.
	/// </summary>
	private void OnMateriaItemListTabBtn(int a_iIndex)
	{
		m_iMateriaTabType = a_iIndex;
		StartCoroutine(ShowMateriaItemList());
	}
	
	/// <summary>
	/// Moves the current tab's sort key to the next value in its cycle, wrapping at the end. On the
	/// materials tab the order is 1 → 0 → 9 → 1. It writes the value back to that tab's field and
	/// rebuilds the list in place.
	/// </summary>
	private void OnMateriaItemListSortBtn()
	{
		List<int> kSortList = null;
		int iValue = 0;
		switch(m_iMateriaTabType)
		{
			case 0:
				kSortList = m_iPetSortList;
				iValue = m_iPetSort;
				break;
				
			case 1:
				kSortList = m_iMaterialsSortList;
				iValue = m_iMaterialsSort;
				break;
		}
				
		for(int i=0; i<kSortList.Count; ++i)
		{
			if(iValue == kSortList[i])
			{
				if(kSortList.Count <= i+1)
				{
					iValue = kSortList[0];
				}
				else
				{
					iValue = kSortList[i+1];
				}
				break;
			}
		}

		switch(m_iMateriaTabType)
		{
			case 0:
				m_iPetSort = iValue; 
				break;
				
			case 1:
				m_iMaterialsSort = iValue; 
				break;
		}

		ReflashMateriaItemList();
	}
	
////////////////////////////////////////////////////////////////////////
// Delegate - SynthesisReward
////////////////////////////////////////////////////////////////////////		
	private void OnFinishedSynthesisRewardHideAni()
	{
		m_bBaseReward = true;		
		m_bMateriaReward = true;
		ShowPetSynthesis();
	}
	
////////////////////////////////////////////////////////////////////////
// Delegate - PetInfo
////////////////////////////////////////////////////////////////////////		
	private void OnPetInfoBack()
	{
		AfDialogPetInfo kInfo = GetDialogPetInfo();
		if(kInfo == null)
		{
			return;
		}
		
		kInfo.HidePositionAni();
		
		HidePetMannequin();
	}
	
	/// <summary>
	/// Turns off the pet camera, hides the dialog and replays whichever list the press came from.
	/// If neither flag is set, no list is shown.
	/// </summary>
	private void OnFinishedPetInfoHideAni()
	{
		m_kLogic.SetActivePetCamera(false);
		HidePetInfo();
		
		if(m_bBaseItemList == true)
		{
			m_bBaseItemList = false;
			ShowOnlyAniBaseItemList();
		}
		else if(m_bMateriaItemList == true)
		{
			m_bMateriaItemList = false;
			ShowOnlyAniMateriaItemList();
		}
	}
	
////////////////////////////////////////////////////////////////////////
// Delegate - ItemInfo
////////////////////////////////////////////////////////////////////////		
	private void OnFinishedItemInfoHideAni()
	{
		AfDialogItemInfo kInfo = GetDialogItemInfo();
		if(kInfo != null)
		{
			kInfo.gameObject.SetActive(false);		
		}
		
		ShowOnlyAniMateriaItemList();
	}

	/// <summary>
	/// Starts the item info hide animation. OnFinishedItemInfoHideAni runs when it ends.
	/// </summary>
	private void OnItemInfoOkBtn()
	{
		AfDialogItemInfo kInfo = GetDialogItemInfo();
		if(kInfo == null)
		{
			return;			
		}
		
		kInfo.HideAni();
	}
}
