/*
 * Runs the evolution flow of the inventory: a sortable, tabbed list of weapons or defense items, a
 * preview dialog for the chosen item, a request sent through the protocol object, and a timed
 * reward presentation. All dialogs are reached through the logic object handed to SetLogic, so
 * that call must come before ShowUI or every dialog getter returns null and nothing appears. UI
 * callbacks are bound by method-name strings to this GameObject, and control moves on inside
 * hide-animation callbacks that read flags (m_bIconClick, m_bShowItemInfo, m_bEvolutionBtn) set
 * just before the animation was started. After the server reply reaches RetEvolutionItem, a chain
 * of fades and waits adds the new item, removes consumed items, re-sorts the inventory and shows
 * the reward in the item info dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfItemEvolution : MonoBehaviour
{
    /// <summary>
    /// Source of the shared dialog instances read by every Get* helper; also used to return to the
    /// inventory menu when the list closes with no pending action.
    /// </summary>
    AfInventoryLogic m_kLogic;
    /// <summary>
    /// Used only by SendEvolutionItem; the matching reply is delivered to RetEvolutionItem.
    /// </summary>
    AfInventoryProtocol m_kProtocol;


    /// <summary>
    /// The int value of the current tab is passed to SetTabBtnType, and OnItemListTabBtn maps
    /// button index 0 and 1 onto these two values.
    /// </summary>
    enum eTabType
    {
        eWeapon,
        eDefense,
    }

    /// <summary>
    /// Chooses both the sort cycle used by OnItemListSortBtn and the inventory query used to fill
    /// the list.
    /// </summary>
    AfItemEvolution.eTabType m_eTabType = AfItemEvolution.eTabType.eWeapon;
    /// <summary>
    /// Filled once by SetUp: weapons cycle through 10,0,1,2,3,4,5 and defense through
    /// 10,7,1,2,3,4,5.
    /// </summary>
    List<int> m_iWeaponSortList = new List<int>();
    List<int> m_iDefenseSortList = new List<int>();
    /// <summary>
    /// Starts at 10, the first entry of both cycles. It is shared by both tabs, so a value present
    /// in only one cycle (0 on the weapon tab) stays unchanged when the sort button is pressed on
    /// the other tab, because no match is found.
    /// </summary>
    int m_iSort = 10;

    /// <summary>
    /// Set by OnItemListIconBtn and read by SetEvolutionBaseInfo, SetEvolutionInfo and
    /// SendEvolutionItem.
    /// </summary>
    long m_lSeleteItemGuid = 0L;
    /// <summary>
    /// Sent with the request; cleared when the preview opens and again after the reward items are
    /// applied.
    /// </summary>
    List<long> m_lEvolutionMatGuidList = new List<long>();




    /// <summary>
    /// Read and reset by OnFinishedItemListHideAni to decide what follows the list's hide
    /// animation; an icon click wins over a pending item-info request.
    /// </summary>
    bool m_bIconClick = false;
    bool m_bShowItemInfo = false;
    /// <summary>
    /// Guid stored by CheckNew for the item info dialog opened after a long press.
    /// </summary>
    long m_lItemGuid = 0L;
    /// <summary>
    /// Gates checked in order by SendEvolutionItem. The level gate is written by
    /// SetEvolutionBaseInfo and the coin gate by SetEvolutionInfo each time the preview opens.
    /// </summary>
    bool m_bEvolutionMateriaLv = false;
    bool m_bEvolutionMateriaOk = false;
    bool m_bEvolutionCoinOk = false;


    /// <summary>
    /// Set by RetEvolutionItem so that OnHideEvolutionAni runs the production instead of returning
    /// to the list.
    /// </summary>
    bool m_bEvolutionBtn = false;
    /// <summary>
    /// Reward item from the server reply. ShowProduction adds it to the inventory, and
    /// OnBGFinishedTitleShowAni picks a sound from its grade and shows its info.
    /// </summary>
    AfItemData m_lEvoutionItemData = null;
    /// <summary>
    /// Guids the reply says to remove; applied and cleared in HideProduction.
    /// </summary>
    List<long> m_lRemoveGuidList = null;


    /// <summary>
    /// Keeps SetUp from appending the sort values again on every ShowUI, which would put duplicates
    /// in the cycles.
    /// </summary>
    bool m_bSetUp = false;

    /// <summary>
    /// If either argument is null the call is ignored and any earlier references are kept.
    /// </summary>
    public void SetLogic(AfInventoryLogic a_kLogic, AfInventoryProtocol a_kProtocol)
    {
        if ((null == a_kLogic) || (null == a_kProtocol))
        {
            return;
        }

        this.m_kLogic = a_kLogic;
        this.m_kProtocol = a_kProtocol;
    }

    /// <summary>
    /// Runs on every ShowUI but fills the lists only on the first call. The defense cycle replaces
    /// 0 with 7 and otherwise matches the weapon cycle.
    /// </summary>
    void SetUp()
    {
        if (true == m_bSetUp)
        {
            return;
        }

        m_iWeaponSortList.Add(10);
        m_iDefenseSortList.Add(10);

        for (int i = 0; i < 6; ++i)
        {
            m_iWeaponSortList.Add(i);
        }

        m_iDefenseSortList.Add(7);
        for (int i = 1; i < 6; ++i)
        {
            m_iDefenseSortList.Add(i);
        }

        m_bSetUp = true;
    }

    /// <summary>
    /// Returns null when the logic object or its background dialog is missing. Unlike the other
    /// getters, it does not activate or set up the dialog.
    /// </summary>
    AfDialogInventoryBG GetDialogBG()
    {
        AfDialogInventoryBG kDialog = null;

        if (null == m_kLogic)
        {
            return kDialog;
        }

        if (null == m_kLogic.m_kDialogBG)
        {
            return kDialog;
        }

        kDialog = this.m_kLogic.m_kDialogBG;

        return kDialog;
    }

    /// <summary>
    /// Every fetch calls the dialog's SetActive(true) and SetUp(), so each helper below re-runs
    /// them, including HideItemList just before it deactivates the GameObject.
    /// </summary>
    AfDialogItemList GetDialogItemList()
    {
        AfDialogItemList kDialog = null;

        if (null == m_kLogic)
        {
            return kDialog;
        }

        if (null == m_kLogic.m_kDialogItemList)
        {
            return kDialog;
        }

        kDialog = this.m_kLogic.m_kDialogItemList;

        kDialog.SetActive(true);
        kDialog.SetUp();

        return kDialog;
    }

    /// <summary>
    /// Same pattern as the list getter: null when missing, otherwise the dialog is activated and
    /// set up on every call.
    /// </summary>
    AfDialogItemInfo GetDialogItemInfo()
    {
        AfDialogItemInfo kDialog = null;

        if (null == m_kLogic)
        {
            return kDialog;
        }

        if (null == m_kLogic.m_kDialogItemInfo)
        {
            return kDialog;
        }

        kDialog = this.m_kLogic.m_kDialogItemInfo;

        kDialog.SetActive(true);
        kDialog.SetUp();

        return kDialog;
    }

    /// <summary>
    /// Same pattern again for the evolution preview dialog.
    /// </summary>
    AfDialogEvolution GetDialogEvolution()
    {
        AfDialogEvolution kDialog = null;

        if (null == m_kLogic)
        {
            return kDialog;
        }

        if (null == m_kLogic.m_kDialogEvolution)
        {
            return kDialog;
        }

        kDialog = this.m_kLogic.m_kDialogEvolution;

        kDialog.SetActive(true);
        kDialog.SetUp();

        return kDialog;
    }


    /// <summary>
    /// Public entry point: prepares the sort cycles, then rebuilds and animates the list for the
    /// current tab and sort.
    /// </summary>
    public void ShowUI()
    {
        SetUp();

        ShowItemList();
    }

    /// <summary>
    /// Rebuilds the list from scratch: existing entries are removed, the title text is taken from
    /// the output word table, callbacks are rebound, entries are filled and added, and then the
    /// show animation plays.
    /// </summary>
    void ShowItemList()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if (null == kDialog)
        {
            return;
        }

        kDialog.gameObject.SetActive(true);


        kDialog.RemoveAllItemInfo(true);

        string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(73);
        kDialog.SetTitle(kTitle);

        // 이벤트 설정은 리스트 삭제 후에
        SetItemListDelegates();

        // Must run before AllItemAdd, which builds the entries that SetItemList queued through
        // AddItemInfo.
        SetItemList();

        kDialog.AllItemAdd();

        kDialog.ShowAni();
    }

    /// <summary>
    /// Only deactivates the GameObject; entries stay until the next RemoveAllItemInfo.
    /// </summary>
    void HideItemList()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if (null == kDialog)
        {
            return;
        }

        kDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// The weapon tab asks GetSortList with type 0 and the current sort; the defense tab asks
    /// GetAllDefenseSortList. A null list leaves the dialog with its labels set but no entries.
    /// </summary>
    void SetItemList()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if (null == kDialog)
        {
            return;
        }

        string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iSort);
        kDialog.SetSortBtnName(kSortName);

        kDialog.SetTabBtnType(AfDialogItemList.eTabType.eEquipment, (int)m_eTabType);
        
        List<long> lSortList = null;
        if (AfItemEvolution.eTabType.eWeapon == m_eTabType)
        {
            lSortList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, m_iSort);
        }
        else
        {
            lSortList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList(m_iSort);
        }

        if (null == lSortList)
        {
            return;
        }

        DialogAddItem(lSortList, m_iSort);
    }

    /// <summary>
    /// Each string must name a method of this component. Renaming a handler without changing its
    /// string breaks the binding. Icon callbacks receive the entry index, which the handlers
    /// resolve against a fresh sort list.
    /// </summary>
    void SetItemListDelegates()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if (null == kDialog)
        {
            return;
        }

        kDialog.TabBtnDelegates(gameObject, "OnItemListTabBtn");
        kDialog.SortBtnDelegates(gameObject, "OnItemListSortBtn");
        kDialog.IconBtnDelegates(gameObject, "OnItemListIconBtn", AfDialogItemList.eDelegatesType.eIndex);
        kDialog.IconBtnPressDelegates(gameObject, "OnItemListIconBtnPress", AfDialogItemList.eDelegatesType.eIndex);

        kDialog.FinishedHideAniDelegates(gameObject, "OnFinishedItemListHideAni");
    }

    /// <summary>
    /// Used after a sort change. Unlike ShowItemList it passes false to RemoveAllItemInfo, leaves
    /// the title, tab and callbacks alone, skips the show animation and ends with AllItemReflash.
    /// </summary>
    void ReflashItemList()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if (null == kDialog)
        {
            return;
        }

        kDialog.RemoveAllItemInfo(false);

        string kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName(m_iSort);
        kDialog.SetSortBtnName(kSortName);

        List<long> lSortList = null;
        if (AfItemEvolution.eTabType.eWeapon == m_eTabType)
        {
            lSortList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, m_iSort);
        }
        else
        {
            lSortList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList(m_iSort);
        }

        if (null != lSortList)
        {
            DialogAddItem(lSortList, m_iSort);
        }

        kDialog.AllItemReflash();
    }

    /// <summary>
    /// Builds one AfItemInfo per guid and queues it on the list dialog. Guids with no item data are
    /// skipped.
    /// </summary>
    void DialogAddItem(List<long> a_kItemList, int a_iSortType)
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if (null == kDialog)
        {
            return;
        }

        for (int i = 0; i < a_kItemList.Count; ++i)
        {
            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kItemList[i]);
            if (null == kItemData)
            {
                continue;
            }

            AfItemInfo kItemInfo = new AfItemInfo();

            // Chooses the label layout from the sort type; see GetLabelType.
            kItemInfo.m_eLabelType = GetLabelType(a_iSortType);

            kItemInfo.m_kIconName = kItemData.m_kIconName;
            kItemInfo.m_kIconBgName = kItemData.m_kIconBgName;
            kItemInfo.m_iEquipType = kItemData.m_iEquipType;
            kItemInfo.m_iGrade = kItemData.m_iGradeType;
            kItemInfo.m_bLike = kItemData.m_bFavor;
            kItemInfo.m_bNew = kItemData.m_bNew;
            // Only equip type 0 carries an attribute here, read from the first entry of its
            // attribute list.
            if (kItemData.m_iEquipType == 0)
            {
                kItemInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
            }
            kItemInfo.m_bEvolution = true;
            // An evolution type of 2 shows the entry as inactive. Every other type keeps it
            // active.
            kItemInfo.m_iEvolutionType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(kItemData.m_iEquipType, a_kItemList[i]);

            if (kItemInfo.m_iEvolutionType == 2)
            {
                kItemInfo.m_bEquipActive = false;
            }
            else
            {
                kItemInfo.m_bEquipActive = true;
            }

            // The level label is the localized level word followed by "Max" at the cap, otherwise
            // the number; level 7 of 20 gives the word plus "7".
            string kLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eLevel);
            if (kItemData.m_iLv == kItemData.m_iMaxLv)
            {
                kLv += "Max";
            }
            else
            {
                kLv += kItemData.m_iLv.ToString();
            }

            // The plus text stays empty unless the count is positive; a count of 3 gives "+3".
            int iPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);

            string kPlusText = string.Empty;

            if (iPlus > 0)
            {
                kPlusText = "+" + iPlus.ToString();
            }

            // Value sorts show that value as the only text. The food exp float is truncated by the
            // int cast, so 12.9 shows "12". All other sorts show the level and plus texts.
            switch (a_iSortType)
            {
                case (int)AfItemTable.eSortLabelType.ePercentSellCoin:
                    kItemInfo.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
                    break;

                case (int)AfItemTable.eSortLabelType.eFoodExp:
                    int iFoodExp = (int)kItemData.m_fFoodExp;
                    kItemInfo.m_kText0 = iFoodExp.ToString();
                    break;

                case (int)AfItemTable.eSortLabelType.eHp:
                    kItemInfo.m_kText0 = kItemData.m_iHp.ToString();
                    break;

                case (int)AfItemTable.eSortLabelType.eAttack:
                    kItemInfo.m_kText0 = kItemData.m_iAttack.ToString();
                    break;

                default:
                    kItemInfo.m_kText0 = kLv;
                    kItemInfo.m_kText1 = kPlusText;
                    break;
            }

            kDialog.AddItemInfo(kItemInfo);
        }
    }

    /// <summary>
    /// Clears the previously chosen materials, resets the dialog, binds callbacks and then fills
    /// the base item, materials and result. SetEvolutionBaseInfo sets the level gate and
    /// SetEvolutionInfo sets the coin gate that SendEvolutionItem reads later. The open animation
    /// starts only after the dialog is filled.
    /// </summary>
    void ShowEvolution()
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        m_lEvolutionMatGuidList.Clear();

        kDialog.gameObject.SetActive(true);

        kDialog.ResetDialog();

        SetEvolutionDeletes();
        SetEvolutionBaseInfo();
        SetEvolutionMateriaInfo();
        SetEvolutionInfo();


        kDialog.StartAni();


    }

    /// <summary>
    /// Binds the hide, back and evolve callbacks. The hide callback decides between production and
    /// the list.
    /// </summary>
    void SetEvolutionDeletes()
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        kDialog.HideAniDelegates(gameObject, "OnHideEvolutionAni");

        kDialog.BackBtnDelegates(gameObject, "OnEvolutionBackBtn");

        kDialog.EvolutionBtnDelegates(gameObject, "OnEvolutionBtn");
    }

    /// <summary>
    /// Shows the selected item's name, grade, icon and stats. If the guid no longer resolves it
    /// returns early, and the level gate keeps its value from the previous preview.
    /// </summary>
    void SetEvolutionBaseInfo()
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);
        if (null == kItemData)
        {
            return;
        }

        kDialog.SetBaseItemName(kItemData.m_kName, kItemData.m_iLv, kItemData.m_iMaxLv);
        kDialog.SetGrade(kItemData.m_iGradeType);

        int iAttributeType = 0;
        if (kItemData.m_iEquipType == 0)
        {
            iAttributeType = kItemData.m_iAttributeTypeList[0];
        }
        int iPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kItemData.m_lGuid);
        kDialog.SetBaseIcon(kItemData.m_iEquipType, kItemData.m_iGradeType, iAttributeType, iPlus, kItemData.m_kIconName, kItemData.m_kIconBgName);


        // The level gate opens only when the level equals the maximum exactly.
        if (kItemData.m_iLv == kItemData.m_iMaxLv)
        {
            m_bEvolutionMateriaLv = true;
        }
        else
        {
            m_bEvolutionMateriaLv = false;
        }

        if (kItemData.m_iEquipType == 0)
        {
            SetEvolutionBaseWeaponValus(kItemData);
        }
        else
        {
            SetEvolutionBaseDefenseValus(kItemData);
        }
    }

    /// <summary>
    /// Weapon stats go to slot 0 (attack) and slot 2 (critical). The plus text here is the raw plus
    /// count, not converted through AfPlusTable as in the item info dialog.
    /// </summary>
    void SetEvolutionBaseWeaponValus(AfItemData a_kItemData)
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        if (null == a_kItemData)
        {
            return;
        }

        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eAttack);
        string kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusAttack > 0)
        {
            kPlusValus = a_kItemData.m_iPlusAttack.ToString();
        }
        kDialog.SetBaseValus(0, kName, a_kItemData.m_iAttack.ToString(), kPlusValus);

        kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eCritical);
        kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusCritcal > 0)
        {
            kPlusValus = a_kItemData.m_iPlusCritcal.ToString();
        }
        // The critical slot is index 2.
        kDialog.SetBaseValus(2, kName, a_kItemData.m_iCritcal.ToString(), kPlusValus);
    }

    /// <summary>
    /// Defense items fill only slot 0, with HP and its raw plus count.
    /// </summary>
    void SetEvolutionBaseDefenseValus(AfItemData a_kItemData)
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        if (null == a_kItemData)
        {
            return;
        }

        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eHP);
        string kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusHp > 0)
        {
            kPlusValus = a_kItemData.m_iPlusHp.ToString();
        }
        kDialog.SetBaseValus(0, kName, a_kItemData.m_iHp.ToString(), kPlusValus);
    }

    void SetEvolutionMateriaInfo()
    {
    }

    /// <summary>
    /// Looks up the evolution entry by the selected item's table index, then the target item by
    /// that entry's item index through the item manager. It shows the target's title, icon and
    /// stats, and computes the coin cost. Each lookup returns early on null, and then the coin gate
    /// keeps its previous value.
    /// </summary>
    void SetEvolutionInfo()
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lSeleteItemGuid);
        if (null == kItemData)
        {
            return;
        }

        AfEvolutionData kEvolutionData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEvolutionData.GetEvolutionData(kItemData.m_iIndex);
        if (null == kEvolutionData)
        {
            return;
        }

        int iEvolutionIndex = kEvolutionData.m_iEvolutionItemIndex;

        AfItemData kEvolutionItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iEvolutionIndex);
        if (null == kEvolutionItemData)
        {
            return;
        }

        kDialog.SetRewardTitle(kEvolutionItemData.m_kName, kEvolutionItemData.m_iLv, kEvolutionItemData.m_iMaxLv);

        // The IsTakeItem result is passed on unchanged as the flag given to the icon and to both
        // value setters.
        bool bNew = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItem(iEvolutionIndex);

        // The plus count comes from the selected base item, not the target, and is shown on the
        // target's icon.
        int iPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(m_lSeleteItemGuid);

        int iAttributeType = 0;
        if (kEvolutionItemData.m_iEquipType == 0)
        {
            iAttributeType = kEvolutionItemData.m_iAttributeTypeList[0];
        }
        kDialog.SetEvolutionIcon(bNew, kEvolutionItemData.m_iEquipType, kEvolutionItemData.m_iGradeType, iAttributeType, iPlus, kEvolutionItemData.m_kIconName, kEvolutionItemData.m_kIconBgName);

        if (kEvolutionItemData.m_iEquipType == 0)
        {
            SetEvolutionWeaponValus(kEvolutionItemData, bNew);
        }
        else
        {
            SetEvolutionDefenseValus(kEvolutionItemData, bNew);
        }

        // Cost is the base item's max level × 100 × the number of materials the evolution entry
        // lists; max level 30 with 3 materials gives 9000.
        int iNeedCoin = kItemData.m_iMaxLv * 100 * kEvolutionData.m_kEvolutionMateriaList.Count;
        kDialog.SetNeedCoin(iNeedCoin);

        // The comparison is strict, so with a cost of 9000 the gate opens only at 9001 coins or
        // more.
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin > iNeedCoin)
        {
            m_bEvolutionCoinOk = true;
        }
        else
        {
            m_bEvolutionCoinOk = false;
        }
    }

    /// <summary>
    /// Mirrors the base weapon display for the target item, using slots 0 and 2 and passing the
    /// flag through to each value.
    /// </summary>
    void SetEvolutionWeaponValus(AfItemData a_kItemData, bool a_bDoNotKnow)
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        if (null == a_kItemData)
        {
            return;
        }

        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eAttack);
        string kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusAttack > 0)
        {
            kPlusValus = a_kItemData.m_iPlusAttack.ToString();
        }
        kDialog.SetEvolutionValus(0, a_bDoNotKnow, kName, a_kItemData.m_iAttack.ToString(), kPlusValus);

        kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eCritical);
        kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusCritcal > 0)
        {
            kPlusValus = a_kItemData.m_iPlusCritcal.ToString();
        }
        kDialog.SetEvolutionValus(2, a_bDoNotKnow, kName, a_kItemData.m_iCritcal.ToString(), kPlusValus);
    }

    /// <summary>
    /// Mirrors the base defense display for the target item, filling only slot 0.
    /// </summary>
    void SetEvolutionDefenseValus(AfItemData a_kItemData, bool a_bDoNotKnow)
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        if (null == a_kItemData)
        {
            return;
        }

        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eHP);
        string kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusHp > 0)
        {
            kPlusValus = a_kItemData.m_iPlusHp.ToString();
        }
        kDialog.SetEvolutionValus(0, a_bDoNotKnow, kName, a_kItemData.m_iHp.ToString(), kPlusValus);
    }

    /// <summary>
    /// Only deactivates the GameObject. The next ShowEvolution resets the dialog before reuse.
    /// </summary>
    void HideEvolution()
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        kDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs m_lEvoutionItemData from RetEvolutionItem. It records the reward's table index with
    /// AddTakeItem and adds the item, moves the object named "3D_Camera" if found, starts a 0.5 s
    /// white fade-in and begins the timed chain.
    /// </summary>
    public void ShowProduction()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(m_lEvoutionItemData.m_iIndex);
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(m_lEvoutionItemData);

        GameObject kObj3D = GameObject.Find("3D_Camera");

        if (null != kObj3D)
        {
            kObj3D.transform.localPosition = new Vector3(0.0f, 0f, -3.0f);
        }

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);

        StartCoroutine(StartProduction());
    }

    /// <summary>
    /// Timeline of the chain: 0.5 s here, then 4 s in ShowGradeProduction, 1 s in EndProduction and
    /// 0.5 s in HideProduction, about 6 s in all. Each step waits first and then starts the next
    /// coroutine.
    /// </summary>
    IEnumerator StartProduction()
    {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Evolution, false, 0f, 0f);

        // The lobby object is found by name each time, and its three dialogs are hidden while the
        // production plays and restored in HideProduction.
        AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();

        kLobby.m_kDialogCharInfo.SetActive(false);
        kLobby.m_kDialogLobbyMenu.SetActive(false);
        kLobby.m_kDialogBG.SetActive(false);
        StartCoroutine(ShowGradeProduction(m_lEvoutionItemData.m_iGradeType));
    }

    /// <summary>
    /// Fills an icon prefab from an inventory item. It needs children named BG, BG2, Element and
    /// Icon and returns if any is missing. The atlas is chosen by equip type (pet types, weapon,
    /// otherwise armor). The element sprite is shown only for weapons and pets. Tweens restart and
    /// the given alpha is applied to the background, icon and element.
    /// </summary>
    void SetProductionIcon(GameObject a_Obj, long a_lGuid, float a_fAlpha)
    {
        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_lGuid);
        if (null == kItemData)
        {
            return;
        }

        GameObject obj1 = null;
        GameObject obj2 = null;
        GameObject objIcon = null;
        GameObject objEle = null;

        for (int i = 0; i < a_Obj.transform.childCount; ++i)
        {
            if (a_Obj.transform.GetChild(i).name == "BG")
            {
                obj1 = a_Obj.transform.GetChild(i).gameObject;
            }
            else if (a_Obj.transform.GetChild(i).name == "BG2")
            {
                obj2 = a_Obj.transform.GetChild(i).gameObject;
            }
            else if (a_Obj.transform.GetChild(i).name == "Element")
            {
                objEle = a_Obj.transform.GetChild(i).gameObject;
            }
            else if (a_Obj.transform.GetChild(i).name == "Icon")
            {
                objIcon = a_Obj.transform.GetChild(i).gameObject;
            }
        }

        if (null == obj1 || null == objIcon || null == objEle || null == obj2)
        {
            return;
        }

        if (kItemData.m_iEquipType == (int)AfItemTable.eTableType.ePet ||
            kItemData.m_iEquipType == (int)AfItemTable.eTableType.eBackPet)
        {
            objIcon.GetComponentInChildren<UISprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
        }
        else if (kItemData.m_iEquipType == (int)AfItemTable.eTableType.eWeapon)
        {
            objIcon.GetComponentInChildren<UISprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
        }
        else
        {
            objIcon.GetComponentInChildren<UISprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
        }

        obj2.GetComponentInChildren<UISprite>().spriteName = kItemData.m_kIconBgName;
        objIcon.GetComponentInChildren<UISprite>().spriteName = kItemData.m_kIconName;

        // Reads the first attribute entry for every equip type, not only type 0.
        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(kItemData.m_iEquipType, kItemData.m_iAttributeTypeList[0]);
        obj1.GetComponentInChildren<UISprite>().spriteName = kName;

        if (kItemData.m_iEquipType == (int)AfItemTable.eTableType.eWeapon
            || kItemData.m_iEquipType == (int)AfItemTable.eTableType.ePet)
        {
            string kElement = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(kItemData.m_iAttributeTypeList[0]);
            objEle.SetActive(true);
            objEle.GetComponentInChildren<UISprite>().spriteName = kElement;
            objEle.GetComponentInChildren<UITweener>().Reset();
            objEle.GetComponentInChildren<UITweener>().Play(true);
            objEle.GetComponentInChildren<UISprite>().color = new Color(1f, 1f, 1f, a_fAlpha);
        }
        else
        {
            objEle.SetActive(false);
        }

        objIcon.GetComponentInChildren<UITweener>().Reset();
        objIcon.GetComponentInChildren<UITweener>().Play(true);

        obj1.GetComponentInChildren<UITweener>().Reset();
        obj1.GetComponentInChildren<UITweener>().Play(true);

        obj1.GetComponentInChildren<UISprite>().color = new Color(1f, 1f, 1f, a_fAlpha);
        objIcon.GetComponentInChildren<UISprite>().color = new Color(1f, 1f, 1f, a_fAlpha);
    }


    /// <summary>
    /// Holds for 4 s before the closing steps begin.
    /// </summary>
    IEnumerator ShowGradeProduction(int a_iGrade)
    {
        yield return new WaitForSeconds(4.0f);

        StartCoroutine(EndProduction());
    }

    /// <summary>
    /// After 1 s it starts a 0.5 s white fade-in that covers the switch back to the lobby dialogs.
    /// </summary>
    IEnumerator EndProduction()
    {
        yield return new WaitForSeconds(1.0f);

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);

        StartCoroutine(HideProduction());
    }

    /// <summary>
    /// Restores the lobby dialogs and applies the server's removal list. The items are removed
    /// before Sort so that the re-sorted lists no longer contain the consumed items. The reward
    /// title follows.
    /// </summary>
    IEnumerator HideProduction()
    {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));

        AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();

        kLobby.m_kDialogCharInfo.SetActive(true);
        kLobby.m_kDialogLobbyMenu.SetActive(true);
        kLobby.m_kDialogBG.SetActive(true);

        for (int i = 0; i < m_lRemoveGuidList.Count; ++i)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(m_lRemoveGuidList[i]);
        }

        m_lRemoveGuidList.Clear();
        m_lEvolutionMatGuidList.Clear();

        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

        ShowEvolutionReward();
    }

    /// <summary>
    /// Shows the background title with output word 87 and binds the title show, title hide and back
    /// callbacks that drive the reward view.
    /// </summary>
    public void ShowEvolutionReward()
    {
        AfDialogInventoryBG kDialog = GetDialogBG();
        if (null != kDialog)
        {
            kDialog.ShowTitle();
            string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(87);
            kDialog.SetTitleName(kTitle);
            kDialog.SetActive(true);
            kDialog.PlayTitleAni(true);

            kDialog.ShowAniDelegates(gameObject, "OnBGFinishedTitleShowAni");
            kDialog.HideAniDelegates(gameObject, "OnBGFinishedTitleHideAni");
            kDialog.BackBtnDelegates(gameObject, "OnBGBackBtn");
        }
    }


    /// <summary>
    /// Fills and opens the item info dialog for an inventory guid, with only the OK button. It
    /// binds the normal hide and OK callbacks itself; the reward flow overrides them afterwards, so
    /// that binding must come after this call.
    /// </summary>
    void ShowItemInfo(long a_kGuid)
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (null == kDialog)
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(a_kGuid);
        if (null == kItemData)
        {
            return;
        }

        kDialog.gameObject.SetActive(true);

        kDialog.ResetDialog();

        kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);

        kDialog.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
        kDialog.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");

        int iPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kGuid);
        kDialog.SetItemName(kItemData.m_kName, iPlus);
        kDialog.SetItemLv(kItemData.m_iLv, kItemData.m_iMaxLv);
        kDialog.SetGrade(kItemData.m_iGradeType);
        kDialog.SetItemDesc(kItemData.m_kDesc);

        kDialog.SetCost(kItemData.m_iCost);

        int iAttributeType = 0;
        if (kItemData.m_iEquipType == 0)
        {
            iAttributeType = kItemData.m_iAttributeTypeList[0];
        }
        kDialog.SetItemIcon(kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_kIconName, kItemData.m_kIconBgName, iAttributeType);

        kDialog.SetNextLvUpExp(kItemData.m_iRemainExp);

        if (kItemData.m_iLv == kItemData.m_iMaxLv)
        {
            kDialog.ShowMaxLv(true);
        }
        else
        {
            kDialog.ShowMaxLv(false);

            // Progress is exp / (exp + remaining); 30 exp with 70 remaining gives 0.3.
            float fExp = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
            kDialog.SetProgressBarExp(fExp);
        }

        if (kItemData.m_iEquipType == 0)
        {
            SetItemInfoWeaponValus(kItemData);
        }
        else
        {
            SetItemInfoDefenseValus(kItemData);
        }

        // Both skill slots start hidden, and only slots that have a known skill are shown again.
        kDialog.ShowNotSkill(0, true);
        kDialog.ShowNotSkill(1, true);

        for (int i = 0; i < kItemData.m_kSkillList.Count; ++i)
        {
            int iIndex = kItemData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
            if (null == kSkillInfo)
            {
                continue;
            }

            kDialog.ShowNotSkill(i, false);
            kDialog.SetSkill(i, kSkillInfo.kName, kSkillInfo.kDesc, kItemData.m_kSkillList[i].iLv, kSkillInfo.iMaxLv);

            // At the skill's max level the bar is set full. Otherwise progress is 0 unless exp
            // remains; 40 exp with 60 remaining gives 0.4.
            bool bMaxLv = (kItemData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv) ? true : false;

            kDialog.ShowSkillMaxLv(i, bMaxLv);
            kDialog.ShowSkillProgressBar(i, true);

            if (false == bMaxLv)
            {
                float fExp = 0.0f;

                if (kItemData.m_kSkillList[i].iRamainExp > 0)
                {
                    fExp = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                }

                kDialog.SetSkillProgressBar(i, fExp);
            }
            else
            {
                kDialog.SetSkillProgressBar(i, 1.0f);
            }
        }

        kDialog.ShowAni();
    }

    /// <summary>
    /// Unlike the evolution dialog, plus counts are converted through AfPlusTable into bonus values
    /// prefixed with "+". Attack is cast to int, and critical uses slot 1 here.
    /// </summary>
    void SetItemInfoWeaponValus(AfItemData a_kItemData)
    {
        if (null == a_kItemData)
        {
            return;
        }

        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (null == kDialog)
        {
            return;
        }

        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eAttack);
        string kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusAttack > 0)
        {
            kPlusValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack)).ToString();
            kPlusValus = "+" + kPlusValus;
        }
        kDialog.SetItemValue(0, kName, a_kItemData.m_iAttack, kPlusValus);

        kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eCritical);
        kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusCritcal > 0)
        {
            kPlusValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal).ToString();
            kPlusValus = "+" + kPlusValus;
        }
        kDialog.SetItemValue(1, kName, a_kItemData.m_iCritcal, kPlusValus);
    }

    /// <summary>
    /// HP bonus is converted through AfPlusTable and cast to int before the "+" prefix is added.
    /// </summary>
    void SetItemInfoDefenseValus(AfItemData a_kItemData)
    {
        if (null == a_kItemData)
        {
            return;
        }

        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (null == kDialog)
        {
            return;
        }

        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords((int)AfItemTable.stOutputIndex.eHP);
        string kPlusValus = string.Empty;
        if (a_kItemData.m_iPlusHp > 0)
        {
            kPlusValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp)).ToString();
            kPlusValus = "+" + kPlusValus;
        }
        kDialog.SetItemValue(0, kName, a_kItemData.m_iHp, kPlusValus);
    }

    void HideItemInfo()
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (null == kDialog)
        {
            return;
        }

        kDialog.gameObject.SetActive(false);
    }


    /// <summary>
    /// Level-style sorts and unlisted values give eLvType, grade sort gives eGrade, and stat sorts
    /// give eValus, which matches the texts DialogAddItem writes.
    /// </summary>
    AfItemInfo.eLabelType GetLabelType(int a_iSortType)
    {
        AfItemInfo.eLabelType ekType = AfItemInfo.eLabelType.eLvType;

        switch (a_iSortType)
        {
            case (int)AfItemTable.eSortLabelType.eRemainExp:
            case (int)AfItemTable.eSortLabelType.eAcqDay:
            case (int)AfItemTable.eSortLabelType.eAcqTime:
            case (int)AfItemTable.eSortLabelType.eEvolution:
            case (int)AfItemTable.eSortLabelType.eBlock:
            case (int)AfItemTable.eSortLabelType.eDefault:
                ekType = AfItemInfo.eLabelType.eLvType;
                break;

            case (int)AfItemTable.eSortLabelType.eGrade:
                ekType = AfItemInfo.eLabelType.eGrade;
                break;

            case (int)AfItemTable.eSortLabelType.eAttack:
            case (int)AfItemTable.eSortLabelType.eHp:
            case (int)AfItemTable.eSortLabelType.ePercentSellCoin:
            case (int)AfItemTable.eSortLabelType.eFoodExp:
                ekType = AfItemInfo.eLabelType.eValus;
                break;
        }

        return ekType;
    }

    /// <summary>
    /// Repeats the query used to fill the list, so the icon handlers resolve an entry index against
    /// the current inventory order.
    /// </summary>
    List<long> GetSortList()
    {
        List<long> lSortList = null;
        if (AfItemEvolution.eTabType.eWeapon == m_eTabType)
        {
            lSortList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(0, m_iSort);
        }
        else
        {
            lSortList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList(m_iSort);
        }

        return lSortList;
    }

    /// <summary>
    /// Any index other than 0 or 1 keeps the current tab, but the list is still fully rebuilt.
    /// </summary>
    void OnItemListTabBtn(int a_iIndex)
    {
        switch (a_iIndex)
        {
            case 0:
                m_eTabType = AfItemEvolution.eTabType.eWeapon;
                break;

            case 1:
                m_eTabType = AfItemEvolution.eTabType.eDefense;
                break;
        }

        ShowItemList();
    }

    /// <summary>
    /// Moves to the next value in the current tab's cycle and wraps to the first; on weapons 5 goes
    /// to 10 and 10 goes to 0. A value not in the cycle is left unchanged. Only the entries
    /// refresh.
    /// </summary>
    void OnItemListSortBtn()
    {
        List<int> lSortList = null;

        if (AfItemEvolution.eTabType.eWeapon == m_eTabType)
        {
            lSortList = m_iWeaponSortList;
        }
        else
        {
            lSortList = m_iDefenseSortList;
        }

        for (int i = 0; i < lSortList.Count; ++i)
        {
            if (m_iSort != lSortList[i])
            {
                continue;
            }

            if (lSortList.Count == i + 1)
            {
                m_iSort = lSortList[0];
                break;
            }

            m_iSort = lSortList[i + 1];
            break;
        }

        ReflashItemList();
    }

    /// <summary>
    /// Stores the chosen guid and starts the list's hide animation. The preview opens from
    /// OnFinishedItemListHideAni once that animation ends.
    /// </summary>
    void OnItemListIconBtn(int a_iIndex)
    {
        List<long> lSortList = this.GetSortList();

        if (null == lSortList)
        {
            return;
        }

        m_lSeleteItemGuid = lSortList[a_iIndex];

        m_bIconClick = true;

        AfDialogItemList kDialog = this.GetDialogItemList();

        if (null != kDialog)
        {
            kDialog.HideAni();
        }
    }

    /// <summary>
    /// A long press opens the item info dialog through CheckNew instead of selecting the item.
    /// </summary>
    void OnItemListIconBtnPress(int a_iIndex)
    {
        List<long> lSortList = this.GetSortList();

        if (null == lSortList)
        {
            return;
        }

        StartCoroutine(CheckNew(lSortList[a_iIndex]));
    }

    /// <summary>
    /// Runs after every list hide. A click opens the preview, a long press opens item info, and
    /// otherwise control returns to the inventory menu.
    /// </summary>
    void OnFinishedItemListHideAni()
    {
        this.HideItemList();

        if (true == m_bIconClick)
        {
            m_bIconClick = false;
            ShowEvolution();
        }
        else if (true == m_bShowItemInfo)
        {
            m_bShowItemInfo = false;

            ShowItemInfo(m_lItemGuid);
        }
        else
        {
            m_kLogic.ShowInventoryMenu();
        }
    }

    /// <summary>
    /// Without a pending reply the preview closes back to the list. With one, the flag is cleared
    /// and the production starts.
    /// </summary>
    void OnHideEvolutionAni()
    {
        HideEvolution();

        if (m_bEvolutionBtn)
        {
            m_bEvolutionBtn = false;

            ShowProduction();
        }
        else
        {
            ShowItemList();
        }
    }

    /// <summary>
    /// Back only ends the animation. With m_bEvolutionBtn false, the hide callback returns to the
    /// list.
    /// </summary>
    void OnEvolutionBackBtn()
    {
        AfDialogEvolution kDialog = GetDialogEvolution();
        if (null == kDialog)
        {
            return;
        }

        kDialog.EndAni();
    }

    void OnEvolutionBtn()
    {
        this.SendEvolutionItem();
    }

    /// <summary>
    /// The gates are checked in order: level, then materials, then coins. Each failure shows its
    /// own message box, and only the first two also play the pop-up sound. The request is sent only
    /// when all three pass.
    /// </summary>
    void SendEvolutionItem()
    {
        if (!m_bEvolutionMateriaLv)
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false, 0f, 0f);
            string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10033);

            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
            return;
        }

        if (!m_bEvolutionMateriaOk)
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false, 0f, 0f);
            string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10040);

            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
            return;
        }

        if (!m_bEvolutionCoinOk)
        {
            string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028);

            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
            return;
        }

        m_kProtocol.SendEvolutionItem(m_lSeleteItemGuid, m_lEvolutionMatGuidList);
    }

    /// <summary>
    /// Server reply handler. If the preview dialog is missing the reply is dropped and nothing is
    /// stored. Otherwise the preview closes and the reward data and removal list are kept for the
    /// production chain.
    /// </summary>
    public void RetEvolutionItem(AfItemData a_RewardItemData, List<long> a_lRemoveList)
    {
        AfDialogEvolution kDialog = this.GetDialogEvolution();

        if (null == kDialog)
        {
            return;
        }

        kDialog.EndAni();
        m_bEvolutionBtn = true;

        m_lEvoutionItemData = a_RewardItemData;
        m_lRemoveGuidList = a_lRemoveList;
    }

    void OnFinishedItemInfoHideAni()
    {
        this.HideItemInfo();
    }

    void OnItemInfoOkBtn()
    {
        AfDialogItemInfo kDialog = this.GetDialogItemInfo();

        if (null == kDialog)
        {
            return;
        }

        kDialog.HideAni();
    }

    /// <summary>
    /// Reward flow: once the info dialog has hidden, the title animation runs with false, the
    /// counterpart of the call in ShowEvolutionReward.
    /// </summary>
    void OnRewardFinishedItemInfoHideAni()
    {
        AfDialogInventoryBG kDialog = GetDialogBG();
        if (null != kDialog)
        {
            kDialog.PlayTitleAni(false);
        }
    }

    /// <summary>
    /// The OK button in the reward view only hides the info dialog; the follow-up happens in its
    /// hide callback.
    /// </summary>
    void OnRewardItemInfoOkBtn()
    {
        AfDialogItemInfo kDialog = this.GetDialogItemInfo();

        if (null == kDialog)
        {
            return;
        }

        kDialog.HideAni();
    }

    /// <summary>
    /// Grade below 3 plays the normal sound, 3 or 4 the rare sound, and 5 or above the gold sound.
    /// The reward is then shown, and its callbacks are rebound to the reward handlers after
    /// ShowItemInfo has bound the normal ones.
    /// </summary>
    void OnBGFinishedTitleShowAni()
    {
        if (m_lEvoutionItemData.m_iGradeType < 3)
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Normal, false, 0f, 0f);
        }
        else if (m_lEvoutionItemData.m_iGradeType < 5)
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Rare, false, 0f, 0f);
        }
        else
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Gold, false, 0f, 0f);
        }
        ShowItemInfo(m_lEvoutionItemData.m_lGuid);

        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (null != kDialog)
        {
            kDialog.HideAniDelegates(gameObject, "OnRewardFinishedItemInfoHideAni");
            kDialog.OkBtnDelegates(gameObject, "OnRewardItemInfoOkBtn");
        }
    }

    /// <summary>
    /// Ends the reward view by hiding the title and rebuilding the list, which now reflects the
    /// removed and added items.
    /// </summary>
    void OnBGFinishedTitleHideAni()
    {
        AfDialogInventoryBG kDialog = GetDialogBG();
        if (null != kDialog)
        {
            kDialog.HideTitle();
        }

        ShowItemList();
    }

    /// <summary>
    /// The background's back button closes the item info dialog, which leads into whichever hide
    /// callback is currently bound.
    /// </summary>
    void OnBGBackBtn()
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (null == kDialog)
        {
            return;
        }

        kDialog.HideAni();
    }

    /// <summary>
    /// Defers the long-press handling to a later frame, then stores the guid and flag and hides the
    /// list. If the list dialog is missing, nothing is stored.
    /// </summary>
    IEnumerator CheckNew(long a_lGuid)
    {
        yield return new WaitForSeconds(0.0f);

        AfDialogItemList kDialog = GetDialogItemList();

        if (null != kDialog)
        {
            m_lItemGuid = a_lGuid;
            m_bShowItemInfo = true;
            kDialog.HideAni();
        }
    }


}
