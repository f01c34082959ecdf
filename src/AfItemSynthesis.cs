using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour, so it can run the coroutines used for frame delays, server round trips and
/// timed animations. Dialog callbacks reach its private handlers only through name strings paired
/// with this game object. The compiler does not tie those strings to the methods, so renaming a
/// handler means updating its string as well.
/// </summary>
public class AfItemSynthesis : MonoBehaviour
{
    /// <summary>
    /// Tab indices as the dialogs report them: both tab handlers map index 0 to weapon and 1 to
    /// defense, and the material list also maps 2 to materials. These int values are what the
    /// handlers receive and what SetTabBtnType is given back.
    /// </summary>
    private enum eTabType
    {
        eWeapon = 0,
        eDefense = 1,
        eMaterials = 2,
    }

    /// <summary>
    /// Set only by SetLogic. The logic object owns every shared dialog, and each dialog getter
    /// returns null while this field is unset.
    /// </summary>
    private AfInventoryLogic m_kLogic;
    /// <summary>
    /// Sends the identify-all requests and the enhance request. It is used without a null check, so
    /// SetLogic must have run before any list is shown.
    /// </summary>
    private AfInventoryProtocol m_kProtocol;

    /// <summary>
    /// Sort cycle lists, one per list and tab, filled once by SetUp. Each sort button moves the
    /// matching sort field to the next value in its list, wrapping from the last value to the
    /// first.
    /// </summary>
    private List<int> m_iBaseWeapon_STL = new List<int>();
    private List<int> m_iBaseDefense_STL = new List<int>();
    private List<int> m_iMateriaWeapon_STL = new List<int>();
    private List<int> m_iMateriaDefense_STL = new List<int>();
    /// <summary>
    /// Cycle for the enhancement-material tab: All, Favorite, then Material.
    /// </summary>
    private List<int> m_iMaterialsSortList = new List<int>();

    //每個介面紀載的Type，之後會一直使用到，核心用的本機Type
    private eTabType m_eTabType;
    /// <summary>
    /// Tab of the material list, kept apart from the base list's tab so each dialog remembers its
    /// own choice. It starts at the enum default, weapon.
    /// </summary>
    private eTabType m_eMateriaTabType;
    /// <summary>
    /// Current sort per list and tab. Each is read when a list is built and again when a tapped
    /// index is mapped back to a GUID. Both reads must see the same value, or the index would point
    /// into a differently ordered list.
    /// </summary>
    private int m_iBaseWeaponSort = (int)AfUtility.eSortType.Level;
    private int m_iBaseDefenseSort = (int)AfUtility.eSortType.DefenseValue;
    private int m_iWeaponSort = (int)AfUtility.eSortType.PetPower;
    private int m_iDefenseSort = (int)AfUtility.eSortType.PetPower;
    /// <summary>
    /// Material-tab sort. The Material value makes GetSortList pick a grade-specific material list
    /// instead of passing the sort straight through.
    /// </summary>
    private int m_iMaterialsSort = (int)AfUtility.eMateriaSortType.Material;

    //主體的目標GUId
    private long m_lSeleteItemGuid;
    //強育素材收集list
    private List<long> m_kMateriaSeleteList = new List<long>();
    //吃了會消失的素材list
    private List<long> m_kRemoveItemList = new List<long>();
    //花多少元煉紀
    private int m_iNeedCoin;
    //每一個介面一開始點選的互動控制，紀載是否S過，才會有下個介面動作
    private bool m_bIconClick;
    /// <summary>
    /// Set when a material slot in the synthesis dialog is tapped. It takes priority in
    /// OnFinishedSynthesisHideAni and routes to the material list.
    /// </summary>
    private bool m_bSynthesisMatIconClick;
    /// <summary>
    /// Set by a long press in either list. The matching hide callback then opens the item info
    /// dialog for m_lItemGuid.
    /// </summary>
    private bool m_bShowItemInfo;
    /// <summary>
    /// These two flags remember which list opened the item info dialog, so
    /// OnFinishedItemInfoHideAni returns to the base list or the material list.
    /// </summary>
    private bool m_bBaseBackItemList;
    private bool m_bMateriaBackItemList;
    /// <summary>
    /// GUID shown in the item info dialog. It is kept apart from the base selection so a long press
    /// does not change the base.
    /// </summary>
    private long m_lItemGuid;
    /// <summary>
    /// Set by RetItemSynthesis before it ends the synthesis dialog, so the hide callback starts the
    /// production animation instead of returning to a list.
    /// </summary>
    private bool m_bSynthesisClick;
    //本機合成成功類型
    private int m_iSuccessType;
    //接收server合成結果的一些參數
    private AfItemData m_kRewardItemData;
    /// <summary>
    /// Exp reported by the server. The reward dialog shows it as gained exp when the item is not at
    /// max level.
    /// </summary>
    private int m_iRewardExp;
    //是否要讓手機的返回停留在此介面(send，receive中)
    public bool m_bSend;
    /// <summary>
    /// True after the base list has been shown, so the next material-slot tap builds the material
    /// list from scratch. ShowMateriaItemList clears it, after which later taps only replay the
    /// list animation.
    /// </summary>
    private bool m_bShowMateriaItemList;
    /// <summary>
    /// Both are set when the reward dialog closes, and each makes the next return to its list do a
    /// full rebuild, because UpdataInventory changed the inventory. ShowUI clears both.
    /// </summary>
    private bool m_bBaseReward;
    private bool m_bMateriaReward;
    //是否成功升級或有得到技能經驗質
    private bool m_bSetUp;
    /// <summary>
    /// Set by SetSynthesisMateria: whether the selection raises the plus count, and whether any
    /// base skill preview bar was computed. The confirmation checks before sending read both.
    /// </summary>
    private bool m_bPlusUp;
    private bool m_bSkillUp;

    /// <summary>
    /// Stores both collaborators only when neither is null. A call with a null argument keeps
    /// whatever was stored before.
    /// </summary>
    public void SetLogic( AfInventoryLogic a_kLogic, AfInventoryProtocol a_kProtocol )
    {
        if ( (a_kLogic == null) || (a_kProtocol == null) )
        {
            return;
        }

        m_kLogic = a_kLogic;
        m_kProtocol = a_kProtocol;
    }

    //初始化
    private void SetUp( )
    {
        // Fills the sort cycle lists on first use only. Resulting cycles: base weapon 0 to 5; base
        // defense 1 to 4 then DefenseValue; material weapon 0 to 5 then PetPower; material defense
        // 1 to 4, DefenseValue, then PetPower.
        if ( m_bSetUp )
        {
            return;
        }

        for ( int i = 0; i < 6; ++i )
        {
            m_iBaseWeapon_STL.Add( i );
        }

        for ( int i = 1; i < 5; ++i )
        {
            m_iBaseDefense_STL.Add( i );
        }

        m_iBaseDefense_STL.Add( (int)AfUtility.eSortType.DefenseValue );

        for ( int i = 0; i < 6; ++i )
        {
            m_iMateriaWeapon_STL.Add( i );
        }

        m_iMateriaWeapon_STL.Add( (int)AfUtility.eSortType.PetPower );

        for ( int i = 1; i < 5; ++i )
        {
            m_iMateriaDefense_STL.Add( i );
        }

        m_iMateriaDefense_STL.Add( (int)AfUtility.eSortType.DefenseValue );
        m_iMateriaDefense_STL.Add( (int)AfUtility.eSortType.PetPower );

        m_iMaterialsSortList.Add( (int)AfUtility.eMateriaSortType.All );
        m_iMaterialsSortList.Add( (int)AfUtility.eMateriaSortType.Favorite );
        m_iMaterialsSortList.Add( (int)AfUtility.eMateriaSortType.Material );

        m_bSetUp = true;
    }


    //得到裝備式共用dialog物件，並且設置該物件
    private AfDialogItemList GetDialogItemList()
    {
        // Returns the shared base-list dialog, reactivating it and calling its SetUp on every
        // call. The base-list helpers each call this getter, so those calls repeat. Callers return
        // early on null, which happens when SetLogic has not run or the logic has no such dialog.
        AfDialogItemList kDialog = null;
        if ( m_kLogic == null )
        {
            return kDialog;
        }


        if ( m_kLogic.m_kDialogItemList != null )
        {
            kDialog = m_kLogic.m_kDialogItemList;
            kDialog.SetActive( true );
            kDialog.SetUp( );
        }

        return kDialog;
    }

    //得到強化吃的素材共用dialog物件
    private AfDialogMateriaList GetDialogMateriaList()
    {
        // Unlike the base-list getter, this neither activates the dialog nor calls SetUp. Callers
        // that show the dialog activate its game object themselves.
        AfDialogMateriaList kDialog = null;
        if ( m_kLogic == null )
        {
            return kDialog;
        }

        if ( m_kLogic.m_kDialogMateriaList != null )
        {
            kDialog = m_kLogic.m_kDialogMateriaList;
        }

        return kDialog;
    }

    //得到裝備物件的詳情共用dialog物件
    private AfDialogItemInfo GetDialogItemInfo()
    {
        // Activates the item info dialog and runs its SetUp on each call, including the call from
        // HideItemInfo just before the dialog is deactivated.
        AfDialogItemInfo kDialog = null;
        if ( m_kLogic == null )
        {
            return kDialog;
        }

        if ( m_kLogic.m_kDialogItemInfo != null )
        {
            kDialog = m_kLogic.m_kDialogItemInfo;
            kDialog.SetActive( true );
            kDialog.SetUp( );
        }

        return kDialog;
    }

    //得到熔合專屬的共用dialog物件
    private AfDialogSynthesis GetDialogSynthesis()
    {
        // Activates the synthesis dialog and runs its SetUp on every call. Each helper that
        // ShowItemSynthesis calls fetches the dialog again, so SetUp runs several times per
        // rebuild.
        AfDialogSynthesis kDialog = null;
        if ( m_kLogic == null )
        {
            return kDialog;
        }

        if ( m_kLogic.m_kDialogSynthesis != null )
        {
            kDialog = m_kLogic.m_kDialogSynthesis;
            kDialog.SetActive( true );
            kDialog.SetUp( );
        }

        return kDialog;
    }

    //得到合成獎勵專屬的共用dialog物件
    private AfDialogSynthesisReward GetDialogSynthesisReward()
    {
        // Returns the reward dialog without activating it; ShowSynthesisReward activates its game
        // object itself.
        AfDialogSynthesisReward kDialog = null;
        if ( m_kLogic == null )
        {
            return kDialog;
        }

        if ( m_kLogic.m_kDialogSynthesisReward != null )
        {
            kDialog = m_kLogic.m_kDialogSynthesisReward;
        }

        return kDialog;
    }

    //裝備合成成功後的動畫dialog物件
    private AfDialogEnforceProduction GetDialogEnforceProduction()
    {
        // Returns the production banner dialog without activating it; ShowGradeProduction does
        // that.
        AfDialogEnforceProduction kDialog = null;
        if ( m_kLogic == null )
        {
            return kDialog;
        }

        if ( m_kLogic.m_kDialogEnforceProduction != null )
        {
            kDialog = m_kLogic.m_kDialogEnforceProduction;
        }

        return kDialog;
    }

    #region ItemSynthesisButtom

    //熔合點選後顯示的主體部分
    public void ShowUI()
    {
        // Entry point of the flow. Clearing both reward flags means a later exit from the
        // synthesis dialog only replays the list animation, unless a new reward has been shown
        // since.
        SetUp();
        m_bBaseReward = false;
        m_bMateriaReward = false;
        // Runs as a coroutine because the list may wait for an identify-all request before its
        // items are added.
        StartCoroutine( ShowBaseItemList() );
    }

    //顯示base目標物中的物件list
    private IEnumerator ShowBaseItemList()
    {
        // A zero wait still yields, so the rest runs on a later frame.
        yield return new WaitForSeconds( 0f );

        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            yield break;
        }

        // Marks the material list as not yet built for this base, so the next material-slot tap
        // does a full build.
        m_bShowMateriaItemList = true;
        // Choosing a new base starts with no materials and no base GUID.
        m_kMateriaSeleteList.Clear();
        m_lSeleteItemGuid = 0;

        kDialog.gameObject.SetActive( true );

        kDialog.RemoveAllItemInfo( true );

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 73 );
        kDialog.SetTitle( kText );
        // Delegates are bound first, then items are added from the current tab and its sort field.
        SetBaseItemListDelegates( );
        SetBaseItemList( );

        // If IsReadItem reports true for the shown kind, an identify-all request is sent and
        // awaited. Everything of that kind is then marked read locally and the lobby menu is
        // refreshed. For defense, head is checked, then body, then hand, stopping at the first
        // true.
        bool IsRead = false;
        //New和識別檢查，須不須送識別封包
        if ( m_eTabType == eTabType.eWeapon ) //武器
        {
            IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Weapon );
            if ( IsRead )
            {
                // Awaits the server request, so local read flags change only after it completes.
                yield return StartCoroutine( m_kProtocol.SendIdentifyItemAll( (int)AfUtility.eIdentifyAllType.Equip ) );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Weapon );
                MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
            }
        }
        else //防具
        {
            IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Head );
            if ( !IsRead )
            {
                IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Body );
            }

            if ( !IsRead )
            {
                IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Hand );
            }

            if ( IsRead )
            {
                yield return StartCoroutine( m_kProtocol.SendIdentifyItemAll( (int)AfUtility.eIdentifyAllType.Defense ) );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Head );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Body );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Hand );
                MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
            }
        }

        // Items are added and animated only after the optional identify round trip, so on that
        // path the list appears a moment later.
        kDialog.AllItemAdd();
        kDialog.ShowAni();
    }

    //只顯示dialog，不需要再跑一次new資料檢查的程序
    private void ShowOnlyAniBaseItemList()
    {
        // Reopens the base list as it was, without rebuilding entries or repeating the new-item
        // check, but it still drops any material selection.
        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }

        m_bShowMateriaItemList = true;

        kDialog.gameObject.SetActive( true );
        m_kMateriaSeleteList.Clear();
        kDialog.ShowAni();
    }

    //delegate各種介面type、排序、點選、長按事件
    private void SetBaseItemListDelegates( )
    {
        // Icon taps and presses report a list index, and the handlers rebuild the same sorted list
        // to turn that index into a GUID. The hide-animation callback is where the next dialog is
        // chosen.
        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.TabBtnDelegates( this.gameObject, "OnBaseItemListTab" );
        kDialog.SortBtnDelegates( this.gameObject, "OnBaseItemListSortBtn" );
        kDialog.IconBtnDelegates( this.gameObject, "OnBaseItemListIconBtn", AfDialogItemList.eDelegatesType.eIndex );
        kDialog.IconBtnPressDelegates( this.gameObject, "OnBaseItemListIconPressBtn", AfDialogItemList.eDelegatesType.eIndex );
        kDialog.FinishedHideAniDelegates( this.gameObject, "OnFinishedBaseItemListHideAni" );
    }

    //設置裝備物件的所有list
    private void SetBaseItemList()
    {
        //防止初始化裡面會抓取失度的dialog物件
        AfDialogItemList kDialog = GetDialogItemList();
        // Picks the source list by base tab: weapons sorted by the weapon sort, or all defense
        // slots merged under the defense sort. The same sort value labels the sort button and
        // decides which number each entry shows.
        if ( kDialog == null )
        {
            return;
        }

        List<long> kItemList = null;
        int iSortIndex = 0;
        switch ( m_eTabType )
        {
            case eTabType.eWeapon:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(
                           (int)AfUtility.eItemEquipType.Weapon, m_iBaseWeaponSort );
                iSortIndex = m_iBaseWeaponSort;
                break;
            case eTabType.eDefense:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList( m_iBaseDefenseSort );
                iSortIndex = m_iBaseDefenseSort;
                break;
        }


        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName( iSortIndex );
        kDialog.SetSortBtnName( kName );
        // Highlights the tab button matching m_eTabType.
        kDialog.SetTabBtnType( AfDialogItemList.eTabType.eEquipment, (int)m_eTabType );

        DialogAddItem( kItemList, iSortIndex );
    }

    /// <summary>
    /// Rebuilds entries after a sort change without touching the tab buttons, and calls
    /// AllItemReflash instead of AllItemAdd.
    /// </summary>
    private void ReflashBaseItemList()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.RemoveAllItemInfo( false );

        List<long> kItemList = null;
        int iSortIndex = 0;
        switch ( m_eTabType )
        {
            case eTabType.eWeapon:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(
                           (int)AfUtility.eItemEquipType.Weapon, m_iBaseWeaponSort );
                iSortIndex = m_iBaseWeaponSort;
                break;
            case eTabType.eDefense:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList( m_iBaseDefenseSort );
                iSortIndex = m_iBaseDefenseSort;
                break;
        }


        string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName( iSortIndex );
        kDialog.SetSortBtnName( kName );

        DialogAddItem( kItemList, iSortIndex );

        kDialog.AllItemReflash();
    }


    /// <summary>
    /// The getter reactivates the dialog first, so this always ends with the game object inactive.
    /// </summary>
    private void HideBaseItemList()
    {
        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }
        kDialog.gameObject.SetActive( false );
    }

    //將目標物中的list物件轉成dialog物件
    private void DialogAddItem( List<long> a_kItemList, int a_iSortType )
    {
        // Turns GUIDs into list entries in list order, skipping GUIDs the inventory no longer
        // knows. Each entry gets icon, grade, favorite, equipped and new flags plus two texts: a
        // value chosen by the sort type, and the plus count.
        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }

        for ( int i = 0; i < a_kItemList.Count; ++i )
        {
            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( a_kItemList[i] );
            if ( kItemData == null )
            {
                continue;
            }

            AfItemInfo kInfo = new AfItemInfo();
            // Label style follows the sort: a value sort shows a number, and other sorts show
            // level or grade.
            kInfo.m_eLabelType = GetLabelType( a_iSortType );
            kInfo.m_kIconName = kItemData.m_kIconName;
            kInfo.m_kIconBgName = kItemData.m_kIconBgName;
            kInfo.m_iEquipType = kItemData.m_iEquipType;
            kInfo.m_iGrade = kItemData.m_iGradeType;
            kInfo.m_bLike = kItemData.m_bFavor;
            kInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem( kItemData.m_lGuid );
            kInfo.m_bNew = kItemData.m_bNew;
            kInfo.m_bEquipActive = true;

            // Anything but a normal item is shown greyed in the equip grid.
            if ( kItemData.m_iType != ( int )eItemType.eIY_Nomal )
            {
                kInfo.m_bEquipActive = false;
                kInfo.m_bEquipGrid = true;
            }

            // Only weapons carry an attribute; the first entry of the attribute list is used.
            if ( kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
            {
                kInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
            }

            // Level text is a table word with the level appended, or the literal MaxLv when level
            // equals max level. Example: level 7 of 20 gives that word followed by 7.
            string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 19 );
            if ( kItemData.m_iLv == kItemData.m_iMaxLv )
            {
                kText = "MaxLv";
            }
            else
            {
                kText += kItemData.m_iLv.ToString();
            }

            // Second text is empty at zero plus, and otherwise a plus sign and the count, for
            // example +3.
            int lPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kItemData.m_lGuid );
            string kPlusText = string.Empty;
            if ( lPlusCount > 0 )
            {
                kPlusText = "+" + lPlusCount.ToString();
            }

            // First text depends on the sort: sell price, food exp truncated to int (37.8 shows
            // 37), hp, attack, or the level text for any other sort.
            switch ( a_iSortType )
            {
                case ( int )AfUtility.eSortType.Price:
                    kInfo.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
                    break;
                case ( int )AfUtility.eSortType.PetPower:
                    {
                        int iPetPower = (int)kItemData.m_fFoodExp;
                        kInfo.m_kText0 = iPetPower.ToString();
                    }
                    break;
                case ( int )AfUtility.eSortType.DefenseValue:
                    kInfo.m_kText0 = kItemData.m_iHp.ToString();
                    break;
                case ( int )AfUtility.eSortType.AttackValue:
                    kInfo.m_kText0 = kItemData.m_iAttack.ToString();
                    break;
                default:
                    kInfo.m_kText0 = kText;
                    break;
            }

            kInfo.m_kText1 = kPlusText;
            kDialog.AddItemInfo( kInfo );
        }
    }
    #endregion

    #region ItemSynthesis

    //顯示item的熔合主要內容
    private void ShowItemSynthesis()
    {
        // Rebuilds the synthesis dialog from current state in this order: reset, bind callbacks,
        // base item panel, material slots with cost and previews, then the opening animation.
        // Material costs and m_iNeedCoin are recalculated on every rebuild, so returning from the
        // material list updates them.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }
        kDialog.gameObject.SetActive( true );

        kDialog.ResetDialog( );
        SetSynthesisDelegates();
        SetSynthesisBase();
        SetSynthesisMateria();
        kDialog.StartAni();
    }

    //隱藏item熔合的內容
    private void HidePetSynthesis()
    {
        // Ends with the synthesis dialog inactive, although the getter activates it first.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }
        kDialog.gameObject.SetActive( false );
    }

    //熔合的delegates設置處
    private void SetSynthesisDelegates()
    {
        // The hide callback decides the next screen from flags. A slot tap sets a flag and starts
        // the hide, while the synthesis button starts the send checks.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.HideAniDelegates( this.gameObject, "OnFinishedSynthesisHideAni" );
        kDialog.IconBtnDelegates( this.gameObject, "OnSynthesisIconBtn" );
        kDialog.SynthesisBtnDelegates( this.gameObject, "OnSynthesisBtn" );
    }

    //設置熔合的主體物對象
    private void SetSynthesisBase()
    {
        // Shows the base item's name, level, grade, exp bar, exp to next level, icon with plus
        // count, stats and skills. If the base GUID no longer names an item, it returns early,
        // after the dialog has been activated.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.gameObject.SetActive( true );
        

        //Weapon武器裝備物件
        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        kDialog.SetItemName( kItemData.m_kName );
        kDialog.SetItemLv( (int)kItemData.m_iLv, kItemData.m_iMaxLv );
        kDialog.SetItemGrade( kItemData.m_iGradeType );

        //目前lv是否已到max
        bool bMaxLv = ( kItemData.m_iLv == kItemData.m_iMaxLv ) ? true : false;
        kDialog.SetMaxLv( bMaxLv );

        if( !bMaxLv )
        {
            // Fraction of the current level done: exp 30 with 70 remaining gives 0.3.
            float fProgress = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
            kDialog.SetCurProgressBar( fProgress );
        }

        // Exp to next level is shown even at max level.
        kDialog.SetNextLvUpExp( (int)kItemData.m_iRemainExp );
        int iAttribute = 0;
        if ( kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
        {
            iAttribute = kItemData.m_iAttributeTypeList[0];
        }
        int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kItemData.m_lGuid );
        kDialog.SetBaseIcon( kItemData.m_iEquipType, kItemData.m_iGradeType, iAttribute, kItemData.m_kIconName, kItemData.m_kIconBgName, iPlusCount );


        // Weapons show attack and critical; everything else shows hp.
        if ( kItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
        {
            SetSynthesisWeaponValus( kItemData );
        }
        else
        {
            SetSynthesisDefenseValus( kItemData );
        }

        //Weapon技能
        for ( int i = 0; i < 2; ++i )
        {
            kDialog.ShowSkill( i, false );
            kDialog.ShowSkillProgress( i, false );
            kDialog.ShowSkillMaxLv( i, false );
            kDialog.ShowNotSkill( i, true );
        }

        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            int iSkillIndex = (int)kItemData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
            if ( kSkillInfo == null )
            {
                continue;
            }

            kDialog.ShowNotSkill( i, false );
            kDialog.ShowSkill( i, true );

            kDialog.SetSkillLv( i, kSkillInfo.kName, (int)kItemData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv );
            // A maxed skill shows a full bar. Otherwise the bar is exp over exp plus remaining, or
            // 0 when nothing remains; for example, 20 done and 60 remaining gives 0.25.
            bool bSkillMaxLv = ( kItemData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv ) ? true : false;
            kDialog.ShowSkillProgress( i, true );
            if ( !bSkillMaxLv )
            {
                float fSkillProgress = 0f;
                if ( kItemData.m_kSkillList[i].iRamainExp > 0 )
                {
                    fSkillProgress = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                }

                kDialog.SetSkillProgressBar( i, fSkillProgress );
            }
            else
            {
                kDialog.SetSkillProgressBar( i, 1f );
            }
        }
    }

    //判斷推哪種值到Synthesis _ Weapon
    private void SetSynthesisWeaponValus( AfItemData a_kItemData )
    {
        // Writes attack to value slot 0 and critical to slot 2, each with a bonus text from the
        // plus table when its plus count is above 0. The attack bonus is truncated to int before
        // formatting; the critical bonus is formatted as returned.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }

        if ( a_kItemData == null )
        {
            return;
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 13 );
        string kPlusText = string.Empty;
       
        if ( a_kItemData.m_iPlusAttack > 0 )
        {
            kPlusText = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                       a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, (int)a_kItemData.m_iPlusAttack )).ToString();
            kPlusText = "+" + kPlusText;
        }

        kDialog.SetValus( 0, kText, (int)a_kItemData.m_iAttack, kPlusText );

         kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 15 );
         kPlusText = string.Empty;
         if ( a_kItemData.m_iPlusCritcal > 0 )
         {
             kPlusText = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                                a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, (int)a_kItemData.m_iPlusCritcal ).ToString();
             kPlusText = "+" + kPlusText;
         }
        kDialog.SetValus( 2, kText, (int)a_kItemData.m_iCritcal, kPlusText );
    }

    //判斷推哪種值到Synthesis _ Defense
    private void SetSynthesisDefenseValus( AfItemData a_kItemData )
    {
        // Writes hp to value slot 0, with a truncated plus-table bonus when the hp plus count is
        // above 0.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }

        if ( a_kItemData == null )
        {
            return;
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 12 );
        string kPlusText = string.Empty;

        if ( a_kItemData.m_iPlusHp > 0 )
        {
            kPlusText = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                       a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, (int)a_kItemData.m_iPlusHp )).ToString();
            kPlusText = "+" + kPlusText;
        }
        kDialog.SetValus( 0, kText, (int)a_kItemData.m_iHp, kPlusText );
    }

    //設置熔合強化素材物件
    private void SetSynthesisMateria()
    {
        // Walks the selection in order to preview the outcome: each slot's icon and highlight,
        // total exp gained, plus count added, per-skill exp added, and total coin cost, which is
        // also stored in m_iNeedCoin. It also sets m_bPlusUp and m_bSkillUp for the send checks.
        // Ids found as items count as item materials; others count as enhancement materials when
        // that lookup succeeds, and ids found by neither lookup are skipped.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        kDialog.gameObject.SetActive( true );

        // One exp accumulator per base skill slot, indexed like the base skill list.
        List<int> kSkillIndexList = new List<int>();
        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            kSkillIndexList.Add( 0 );
        }

        //進化次數
        int iMatPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kItemData.m_lGuid );
        int iAddMatPlus = 0;

        m_bPlusUp = false;
        m_bSkillUp = false;
        float fExp = 0f;
        int iNeedCoin = 0;
        int iMaterialCoin = 0;

        // Slot index i follows selection order, so material icons appear in the order they were
        // picked.
        int ilist = m_kMateriaSeleteList.Count;
        for ( int i = 0; i < ilist; ++i )
        {
            bool bBase = false;
            bool bSkillUpFavor = false;
            int iStarMat = 0;

            AfItemData kMatItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_kMateriaSeleteList[i] );
            AfEnhanceMaterialsData kEnhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData( m_kMateriaSeleteList[i] );

            if ( kMatItemData != null )
            {
                int iAttribute = 0;
                if ( kMatItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
                {
                    iAttribute = kMatItemData.m_iAttributeTypeList[0];
                }

                // For each base skill that is real and not maxed, the first material skill with
                // the same index adds its reward exp times the material skill's level. Example:
                // reward exp 10 and a level 3 material skill add 30 to that slot. A match also
                // flags the icon as a skill match.
                for ( int j = 0; j < kItemData.m_kSkillList.Count; ++j )
                {
                    AfSkillInfo kBaseSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( (int)kItemData.m_kSkillList[j].iIndex );
                    if ( kBaseSkillInfo.eSkillType == eSkillType.eNone )
                    {
                        continue;
                    }

                    //如果主體物原本的技能沒有滿就加入
                    if ( kBaseSkillInfo.iMaxLv > kItemData.m_kSkillList[j].iLv )
                    {
                        int iSkillIndex = (int)kItemData.m_kSkillList[j].iIndex;
                        for ( int k = 0; k < kMatItemData.m_kSkillList.Count; ++k )
                        {
                            if ( iSkillIndex == (int)kMatItemData.m_kSkillList[k].iIndex )
                            {
                                bSkillUpFavor = true;
                                AfSkillInfo kMatSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( (int)kMatItemData.m_kSkillList[k].iIndex );
                                //吃進的材料加上去
                                kSkillIndexList[j] += (int)kMatSkillInfo.iRewardExp * (int)kMatItemData.m_kSkillList[k].iLv;
                                break;
                            }
                        }
                    }
                }

                // A material with the same item index as the base adds its own plus count plus one
                // to the plus gain. Example: a +2 copy adds 3.
                if ( kItemData.m_iIndex == kMatItemData.m_iIndex )
                {
                    bBase = true;
                    iStarMat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kMatItemData.m_lGuid );
                    iStarMat += 1;
                }

                iAddMatPlus += iStarMat;

                int iMatItemPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kMatItemData.m_lGuid );
                kDialog.SetMaterialIcon( i, kMatItemData.m_iEquipType, kMatItemData.m_iGradeType, iAttribute, kMatItemData.m_kIconName, kMatItemData.m_kIconBgName, bBase, bSkillUpFavor, iMatItemPlus );
                
                //紀載物件的經驗，有傷害值屬性差異的種族才有加乘
                if ( (kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon) &&
                    (kMatItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon) )
                {
                    // Weapon fed to weapon gets the bonus multiplier only when their first
                    // attributes match. Other pairs of the same equip type always get it, and
                    // mismatched types give plain food exp. Each term is truncated before it is
                    // added: food exp 45 with a multiplier of 1.5 adds 67.
                    if ( kMatItemData.m_iAttributeTypeList[0] == kItemData.m_iAttributeTypeList[0] )
                    {
                        fExp += (int)(kMatItemData.m_fFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
                    }
                    else
                    {
                        fExp += (int)kMatItemData.m_fFoodExp;
                    }
                }
                else if ( kMatItemData.m_iEquipType == kItemData.m_iEquipType )
                {
                    fExp += (int)(kMatItemData.m_fFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
                }
                else
                {
                    fExp += (int)kMatItemData.m_fFoodExp;
                }
                 
            }
            else if ( kEnhanceMaterialsData != null )
            {
                ++iMaterialCoin;
                bool bPlusUp  = false;
                bool bSkillUp = false;
                // Gift-range materials add one plus only if the base grade appears in their star
                // list.
                if ( ((int)AfUtility.eMaterialsType.Gift <= kEnhanceMaterialsData.m_iIndex) &&
                    (kEnhanceMaterialsData.m_iIndex < (int)AfUtility.eMaterialsType.Star) )
                {
                    for ( int j = 0; j < kEnhanceMaterialsData.m_StarList.Count; ++j )
                    {
                        if ( kItemData.m_iGradeType == kEnhanceMaterialsData.m_StarList[j] )
                        {
                            ++iAddMatPlus;
                            bPlusUp = true;
                            break;
                        }
                    }
                }
                else if ( (int)AfUtility.eMaterialsType.Skill <= kEnhanceMaterialsData.m_iIndex )
                {
                    for ( int j = 0; j < kItemData.m_kSkillList.Count; ++j )
                    {
                        kSkillIndexList[j] += kEnhanceMaterialsData.m_iValue;
                        bSkillUp = true;
                    }
                }

                // Each enhancement material adds its own coin.
                iNeedCoin += kEnhanceMaterialsData.m_iCoin;

                // Enhancement materials use the Othre equip type, with grade, attribute and plus
                // all 0.
                kDialog.SetMaterialIcon( i, (int)AfUtility.eEquipType.Othre, 0, 0, kEnhanceMaterialsData.m_kIconName, kEnhanceMaterialsData.m_kIconNameBG, bPlusUp, bSkillUp, 0 );
            }
        }

        //算升級的價錢
        int iCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin(
            (int)kItemData.m_iLv, kItemData.m_iGradeType, false, m_kMateriaSeleteList.Count );

        // Cost is the utility's base cost for level, grade and selection size, plus each
        // enhancement material's coin, plus a plus charge when any plus is added.
        iCoin += iNeedCoin;

        // The plus charge also counts the base's current plus: base +1 gaining 3 at 100 coin per
        // plus adds (1 + 3) x 100 = 400.
        if ( iAddMatPlus > 0 )
        {
            m_bPlusUp = true;
            iCoin += (iMatPlus + iAddMatPlus) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
        }

        // Stored for the coin check in SendItemSynthesis.
        m_iNeedCoin = iCoin;

        kDialog.SetGetExp( (int)fExp );
        kDialog.SetNeedCoin( iCoin );

        //算出和升級的進度
        float fProgress = 0f;
        // The preview bar is the current fraction plus the gained exp over the same level span,
        // clamped to 1. It stays 0 when nothing remains or nothing is gained. Example: exp 30,
        // remaining 70 and gain 50 give 0.5 + 0.3 = 0.8; a gain of 90 would give 1.2, shown as 1.
        if ( ( kItemData.m_iRemainExp != 0 ) && ( fExp != 0 ) )
        {
            fProgress = fExp / (kItemData.m_iExp + kItemData.m_iRemainExp);
            fProgress += (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
        }

        if ( fProgress > 1f )
        {
            fProgress = 1f;
        }
        kDialog.SetAddProgressBar( fProgress );

        // Skill preview bars are the current fraction plus the accumulated exp over the same span,
        // with no clamp. Example: 20 done, 80 remaining and 30 added give 0.2 + 0.3 = 0.5. A real
        // skill with remaining exp sets m_bSkillUp; eNone skills, and skills with nothing
        // remaining, show 0.
        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            float fAddProgress = 0f;
            float fProgress2 = 0f;
            AfSkillInfo kBaseSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( (int)kItemData.m_kSkillList[i].iIndex );
            if ( kBaseSkillInfo.eSkillType != eSkillType.eNone )
            {
                if ( kItemData.m_kSkillList[i].iRamainExp > 0 )
                {
                    m_bSkillUp = true;
                    //不可超過該lv最大，之後如果超過的話要累計在next
                    fAddProgress = kSkillIndexList[i] / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                    fProgress2 = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                }

                fAddProgress += fProgress2;
            }

            kDialog.SetAddSkillProgressBar( i, fAddProgress );
        }
    }
    #endregion

    #region Enforce 強化吃的材料

    //顯示item的強化用素材列表
    private IEnumerator ShowMateriaItemList()
    {
        // Builds the material list for the current base. It pre-sorts the inventory by exp for the
        // base's type and weapon attribute, binds handlers, adds entries for the current material
        // tab and plays the animation. It then starts the new-item check without waiting for it.
        // Clearing m_bShowMateriaItemList makes later slot taps reuse this list.
        yield return new WaitForSeconds( 0f );

        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            yield break;
        }

        m_bShowMateriaItemList = false;

        kDialog.gameObject.SetActive( true );

        kDialog.RemoveAllItemInfo( true );

        // Requires a base selection, because the base item is used without a null check.
        AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kBaseItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ExpSort( kBaseItemData.m_iEquipType,
                kBaseItemData.m_iAttributeTypeList[0] );
        }
        else
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ExpSort( 0, 0 );
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 74 );
        kDialog.SetTitle( kText );
        SetMateriaItemListDelegates( );
        SetMateriaItemList( );

        kDialog.AllItemAdd();
        kDialog.ShowAni();

        // Not awaited, so the list appears before any identify request finishes.
        StartCoroutine( UpdateItemRaed() );
    }

    //更新new的狀態
    private IEnumerator UpdateItemRaed()
    {
        // Same new-item check as the base list, chosen by the material tab. The materials tab
        // instead sends the material identify-all when any enhancement material is new, then marks
        // all of them read.
        bool IsRead = false;
        //New和識別檢查，須不須送識別封包
        if ( m_eMateriaTabType == eTabType.eWeapon ) //武器
        {
            IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Weapon );
            if ( IsRead )
            {
                yield return StartCoroutine( m_kProtocol.SendIdentifyItemAll( (int)AfUtility.eIdentifyAllType.Equip ) );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Weapon );
                MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
            }
        }
        else if ( m_eMateriaTabType == eTabType.eDefense ) //防具
        {
            IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Head );
            if ( !IsRead )
            {
                IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Body );
            }

            if ( !IsRead )
            {
                IsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadItem( (int)AfUtility.eEquipType.Hand );
            }

            if ( IsRead )
            {
                yield return StartCoroutine( m_kProtocol.SendIdentifyItemAll( (int)AfUtility.eIdentifyAllType.Defense ) );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Head );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Body );
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllItemType( (int)AfUtility.eEquipType.Hand );
                MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
            }
        }
        else if ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsNewCount() > 0 ) //素材
        {
            yield return StartCoroutine( m_kProtocol.SendIdentifyMaterialAll() );
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadAllEnhanceMaterials();
        }
    }

    //只顯示強化素材列表，不須new 的更新檢查
    private void ShowOnlyMateriaItemList()
    {
        // Reopens the material list as it was, keeping its entries and selection numbers.
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.gameObject.SetActive( true );

        kDialog.ShowAni();
    }

    //設置強化素材列表的所有delegates
    private void SetMateriaItemListDelegates()
    {
        // Icon taps report the tapped GameObject, whose AfUIItemIconBtnControl carries the index;
        // presses report the index directly.
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.TabBtnDelegates( this.gameObject, "OnMateriaItemListTabBtn" );
        kDialog.SortBtnDelegates( this.gameObject, "OnMateriaItemListSortBtn" );
        kDialog.IconBtnDelegates( this.gameObject, "OnMateriaItemListIconBtn", AfDialogMateriaList.eDelegatesType.eGameObject );
        kDialog.IconBtnPressDelegates( this.gameObject, "OnMateriaItemListIconPressBtn", AfDialogMateriaList.eDelegatesType.eIndex );
        kDialog.FinishedHideAniDelegates( this.gameObject, "OnFinishedMateriaItemListHideAni" );
    }

    //建置強化素材dialog物件
    private void SetMateriaItemList()
    {
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        // Entries come from GetSortList and GetSortIndex, and the tap handlers call GetSortList
        // again, so both see the same order. The sort button label uses the materials sort names
        // on the materials tab and the item sort names otherwise.
        List<long> kItemList = GetSortList();
        int iSortIndex = GetSortIndex();
        string kNameText = string.Empty;

        if ( m_eMateriaTabType == eTabType.eMaterials )
        {
            kNameText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhaceMaterialsSortName( iSortIndex );
        }
        else
        {
            kNameText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName( iSortIndex );
        }
        kDialog.SetSortBtnName( kNameText );
        kDialog.SetTabBtnType( AfDialogMateriaList.eTabType.eEquipment, (int)m_eMateriaTabType );

        // Materials tab entries are enhancement materials; the other tabs list items.
        if ( m_eMateriaTabType == eTabType.eMaterials )
        {
            MateriaDialogAdd( kItemList, iSortIndex, false );
        }
        else
        {
            MateriaDialogAddItem( kItemList, iSortIndex, false );
        }
    }

    //根據當期點選的tab，展示排序後的該類別的list
    private List<long> GetSortList()
    {
        // Source list for the material tab. With the Material sort on the materials tab, the list
        // depends on the base grade: below Gradetype4 uses GiftGrade3, below Gradetype6 uses
        // GiftGrade4, and any higher grade uses GiftGrade5. That path needs a base item to exist,
        // and other material sorts pass straight through. A tab value outside the switch returns
        // null.
        List<long> kItemList = null;
        switch ( m_eMateriaTabType )
        {
            case eTabType.eWeapon:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(
                            (int)AfUtility.eItemEquipType.Weapon, m_iWeaponSort );
                break;
            case eTabType.eDefense:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList( m_iDefenseSort );
                break;
            case eTabType.eMaterials:
                if ( m_iMaterialsSort == (int)AfUtility.eMateriaSortType.Material )
                {
                    AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
                    if ( kItem.m_iGradeType < (int)AfUtility.eItemGradeType.Gradetype4 )
                    {
                        kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList( 
                            (int)AfUtility.eMateriaSortType.GiftGrade3 );
                    }
                    else if ( kItem.m_iGradeType < (int)AfUtility.eItemGradeType.Gradetype6 )
                    {
                        kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(
                            (int)AfUtility.eMateriaSortType.GiftGrade4 );
                    }
                    else
                    {
                        kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList(
                            (int)AfUtility.eMateriaSortType.GiftGrade5 );
                    }
                }
                else
                {
                    kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMaterialsSortList( m_iMaterialsSort );
                }
                
                break;
        }

        return kItemList;
    }

    //取得當期的tan的sort類型
    private int GetSortIndex()
    {
        // Sort value for the material tab, or 0 if the tab matched no case.
        int iSortIndex = 0;
        switch ( m_eMateriaTabType )
        {
            case eTabType.eWeapon:
                iSortIndex = m_iWeaponSort;
                break;
            case eTabType.eDefense:
                iSortIndex = m_iDefenseSort;
                break;
            case eTabType.eMaterials:
                iSortIndex = m_iMaterialsSort;
                break;
        }

        return iSortIndex;
    }

    //素材類別屬素材，並且list放入dialog
    private void MateriaDialogAdd( List<long> a_kList, int a_iSortType, bool a_bEquipActive )
    {
        // Adds enhancement materials in list order, skipping unknown UIDs. An entry is active when
        // CheckEnhanceMaterials allows it for the base, and greyed otherwise. Gift-range materials
        // whose star list contains the base grade get the plus highlight, and skill-range
        // materials get the skill highlight. Entries already in the selection show their position
        // plus one.
        AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );


        for ( int i = 0; i < a_kList.Count; ++i )
        {
            AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData( a_kList[i] );
            if ( kData == null )
            {
                continue;
            }

            AfItemInfo kInfo = new AfItemInfo();
            kInfo.m_eLabelType = AfItemInfo.eLabelType.eValus;
            kInfo.m_kIconName = kData.m_kIconName;
            kInfo.m_kIconBgName = kData.m_kIconNameBG;
            kInfo.m_iEquipType = (int)AfUtility.eEquipType.Othre;
            kInfo.m_iGrade = 0;
            kInfo.m_bLike = false;
            // Greyed and active are opposites, both derived from the same check.
            kInfo.m_bEquipGrid = !CheckEnhanceMaterials( kData );
            kInfo.m_bNew = kData.m_bNew;
            kInfo.m_kText0 = string.Empty;
            kInfo.m_kText1 = string.Empty;
            kInfo.m_bEquipActive = CheckEnhanceMaterials( kData );

            //獎率強化，相同的責任類別且星數相同加發光特效
            if ( kInfo.m_bEquipActive )
            {
                if ( ( (int)AfUtility.eMaterialsType.Gift <= kData.m_iIndex ) &&
                     ( kData.m_iIndex < (int)AfUtility.eMaterialsType.Star ) )
                {
                    for ( int j = 0; j < kData.m_StarList.Count; ++j )
                    {
                        if ( kBaseItemData.m_iGradeType == kData.m_StarList[j] )
                        {
                            kInfo.m_bPlusUp = true;
                            break;
                        }
                    }
                }
                else if ( ( (int)AfUtility.eMaterialsType.Skill <= kData.m_iIndex ) )
                {
                    kInfo.m_bSkillUp = true;
                }
            }

            // A highlight replaces the new badge.
            if ( kInfo.m_bPlusUp || kInfo.m_bSkillUp )
            {
                kInfo.m_bNew = false;
            }

            // Selection numbers come from position in the selection: the third pick shows 3.
            for ( int j = 0; j < m_kMateriaSeleteList.Count; ++j )
            {
                if ( kData.m_lUid == m_kMateriaSeleteList[j] )
                {
                    kInfo.m_iSeleteNumber = j + 1;
                    break;
                }
            }

            // Adds entries through the logic's dialog field directly, not through the getter.
            m_kLogic.m_kDialogMateriaList.AddItemInfo( kInfo );
        }
    }

    //是否成功解開強化素材
    private bool CheckEnhanceMaterials( AfEnhanceMaterialsData a_kData )
    {
        // Decides by material index range whether the material applies to the base. Below Gift it
        // never does, from Star up to Skill it never does, and at Skill or above it always does.
        // In the Gift range it applies only when the base grade is in the material's star list:
        // star list {3, 4} with a grade 4 base returns true, and with grade 5 returns false.
        if ( a_kData.m_iIndex < (int)AfUtility.eMaterialsType.Gift )
        {
            return false;
        }

        if ( ( (int)AfUtility.eMaterialsType.Star <= a_kData.m_iIndex ) &&
            (a_kData.m_iIndex < (int)AfUtility.eMaterialsType.Skill) )
        {
            return false;
        }

        if ( ((int)AfUtility.eMaterialsType.Skill <= a_kData.m_iIndex ) )
        {
            return true;
        }

        bool bOpen = false;

        AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        for ( int i = 0; i < a_kData.m_StarList.Count; ++i )
        {
            if ( kItem.m_iGradeType == a_kData.m_StarList[i] )
            {
                bOpen = true;
                break;
            }
        }

        if ( !bOpen )
        {
            return false;
        }

        return true;
    }

    //目前tan類別的list轉換到dialog的item
    private void MateriaDialogAddItem( List<long> a_kItemList, int a_iSortType, bool a_bEquipActive )
    {
        // Adds item entries for the weapon or defense material tab and updates the exp and coin
        // labels for the current selection. The base item and equipped items are greyed and
        // inactive; all others are active. Among the others, a copy with the same item index gets
        // the plus highlight; otherwise, sharing any skill index with the base gets the skill
        // highlight. Either highlight hides the new badge.
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItem == null )
        {
            return;
        }
        int iExp = 0;
        int iCoin = 0;
        for ( int i = 0; i < a_kItemList.Count; ++i )
        {
            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( a_kItemList[i] );
            if ( kItemData == null )
            {
                continue;
            }

            AfItemInfo kInfo = new AfItemInfo();
            kInfo.m_eLabelType = GetLabelType( a_iSortType );
            kInfo.m_kIconName = kItemData.m_kIconName;
            kInfo.m_kIconBgName = kItemData.m_kIconBgName;
            kInfo.m_iEquipType = kItemData.m_iEquipType;
            kInfo.m_iGrade = kItemData.m_iGradeType;
            kInfo.m_bLike = kItemData.m_bFavor;
            kInfo.m_bEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsEquipItem( kItemData.m_lGuid );

            // The base item can appear in its own material list, so it is marked as the base and
            // greyed.
            if ( m_lSeleteItemGuid == kItemData.m_lGuid )
            {
                kInfo.m_bBase = true;
            }

            if ( !kInfo.m_bEquip && !kInfo.m_bBase )
            {
                kInfo.m_bPlusUp = ( kItem.m_iIndex == kItemData.m_iIndex ) ? true : false;
                if ( kInfo.m_bPlusUp )
                {
                    kInfo.m_bNew = false;
                    kInfo.m_bSkillUp = false;
                }
                else
                {
                    // Stops at the first shared skill index.
                    for ( int j = 0; j < kItem.m_kSkillList.Count; ++j )
                    {
                        for ( int k = 0; k < kItemData.m_kSkillList.Count; ++k )
                        {
                            if ( (int)kItem.m_kSkillList[j].iIndex == (int)kItemData.m_kSkillList[k].iIndex )
                            {
                                kInfo.m_bSkillUp = true;
                                break;
                            }
                        }

                        if ( kInfo.m_bSkillUp )
                        {
                            break;
                        }
                    }

                    if ( kInfo.m_bSkillUp )
                    {
                        kInfo.m_bNew = false;
                    }
                    else
                    {
                        kInfo.m_bNew = kItemData.m_bNew;
                    }
                }
            }

            if ( kInfo.m_bEquip || kInfo.m_bBase )
            {
                kInfo.m_bEquipGrid = true;
                kInfo.m_bEquipActive = false;
            }
            else
            {
                kInfo.m_bEquipGrid = false;
                kInfo.m_bEquipActive = true;
            }
        
            // Selected entries get their selection number, and a copy of the base adds its plus
            // count plus one to the plus total used for the cost.
            for ( int j = 0; j < m_kMateriaSeleteList.Count; ++j )
            {
                if ( kItemData.m_lGuid == m_kMateriaSeleteList[j] )
                {
                    iExp = (int)kItemData.m_fFoodExp;
                    kInfo.m_iSeleteNumber = j + 1;

                    if ( kItemData.m_iIndex == kItem.m_iIndex )
                    {
                        iCoin += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kItemData.m_lGuid );
                        iCoin += 1;
                    }
                    break;
                }
            }

            if ( kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
            {
                kInfo.m_iAttribute = kItemData.m_iAttributeTypeList[0];
            }

            string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 19 );
            if ( kItemData.m_iLv == kItemData.m_iMaxLv )
            {
                kText = "MaxLv";
            }
            else
            {
                kText += kItemData.m_iLv.ToString();
            }

            int lPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kItemData.m_lGuid );
            string kPlusText = string.Empty;
            if ( lPlusCount > 0 )
            {
                kPlusText = "+" + lPlusCount.ToString();
            }

            kInfo.m_kText1 = kPlusText;

            switch( a_iSortType )
            {
                case (int)AfUtility.eSortType.Price:
                    kInfo.m_kText0 = kItemData.m_iPercentSellCoin.ToString();
                    break;
                // Under the PetPower sort, entries of the base's equip type show food exp times
                // 1.5, truncated: 101 shows 151.
                case (int)AfUtility.eSortType.PetPower:
                {
                    int iPetPower = (int)kItemData.m_fFoodExp;
                    if ( kInfo.m_iEquipType == kItem.m_iEquipType )
                    {
                        iPetPower = (int)(iPetPower * 1.5f);
                    }
                    kInfo.m_kText0 = iPetPower.ToString();
                    break;
                }
                case (int)AfUtility.eSortType.DefenseValue:
                    kInfo.m_kText0 = kItemData.m_iHp.ToString();
                    break;
                case (int)AfUtility.eSortType.AttackValue:
                    kInfo.m_kText0 = kItemData.m_iAttack.ToString();
                    break;
                default:
                    kInfo.m_kText0 = kText;
                    break;
            }

            kDialog.AddItemInfo( kInfo );
        }

        // Same cost shape as SetSynthesisMateria but without enhancement-material coin. It is the
        // base cost for level, grade and selection size, plus (base plus + added plus) times the
        // per-plus coin when any base copy is selected.
        int iNeedCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin(
            (int)kItem.m_iLv, kItem.m_iGradeType, false, m_kMateriaSeleteList.Count );

        //吃素材到自己的加成
        int iMat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( m_lSeleteItemGuid );

        if ( iCoin > 0 )
        {
            iNeedCoin += ( iMat + iCoin ) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
        }
        
        kDialog.SetGetExp( iExp );
        kDialog.SetNeedCoin( iNeedCoin );
    }

    //重新整理dialog物件
    private void ReflashMateriaItemList()
    {
        // Refills entries after a sort change, keeping the tab buttons, then refreshes the dialog.
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.RemoveAllItemInfo( false );

        List<long> kItemList = GetSortList();
        int iSortIndex = GetSortIndex();
        string kNameText = string.Empty;

        if ( m_eMateriaTabType == eTabType.eMaterials )
        {
            kNameText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhaceMaterialsSortName( iSortIndex );
        }
        else
        {
            kNameText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetSortName( iSortIndex );
        }
        kDialog.SetSortBtnName( kNameText );

        if ( m_eMateriaTabType == eTabType.eMaterials )
        {
            MateriaDialogAdd( kItemList, iSortIndex, true );
        }
        else
        {
            MateriaDialogAddItem( kItemList, iSortIndex, true );
        }

        kDialog.AllItemReflash();
    }

    //隱藏強化素材的dialog物件
    private void HideMateriaItemList()
    {
        // The material getter does not activate the dialog, so this only switches its game object
        // off.
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.gameObject.SetActive( false );
    }
    #endregion

    #region Send and Ret

    //送出合成熔合封包至server端
    private void SendItemSynthesis()
    {
        // An empty selection, or a cost above the character's coins, shows a message and stops.
        // Four confirmations then run in a fixed order: material limits, level cap, plus cap, and
        // favorite or high grade. The first that yields text opens an OK/cancel box whose OK
        // continues with the next check; when none yields text, the request goes out directly.
        if ( m_kMateriaSeleteList.Count == 0 )
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_PopUp );
            string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10038 );
            string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 262 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kText, kTitle );

            return;
        }
        else if ( m_iNeedCoin > MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin )
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_PopUp );
            string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10028 );
            string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 262 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kText, kTitle );
            return;
        }
        
        string kMsgOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 50 );
        string kMsgCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );


        // Only the first warning is shown here; the OK handlers chain through the remaining checks
        // in the same order.
        string kText2 = CheckEnhanceMaterialsMaxLv();
        if ( 0 < kText2.Length )
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText2, kMsgOk, kMsgCancel, OnMsgBoxEnhanceMaterialsOk, OnMsgBoxCancelBtn );
            return;
        }
        kText2 = CheckBaseItemMaxLv();
        if ( 0 < kText2.Length )
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText2, kMsgOk, kMsgCancel, OnMsgBoxMaxLvOk, OnMsgBoxCancelBtn );
            return;
        }

        kText2 = CheckBaseMaxPlusLv();
        if ( 0 < kText2.Length )
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText2, kMsgOk, kMsgCancel, OnMsgBoxMaxPlusLvOk, OnMsgBoxCancelBtn );
            return;
        }
        kText2 = CheckFavor();
        if ( 0 < kText2.Length )
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText2, kMsgOk, kMsgCancel, OnMsgBoxFavorOk, OnMsgBoxCancelBtn );
            return;
        }

        List<int> kSynthesisList = new List<int>();
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            if ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_kMateriaSeleteList[i] ) != null )
            {
                kSynthesisList.Add( (int)AfUtility.eMaterialType.Item );
            }
            else
            {
                kSynthesisList.Add( (int)AfUtility.eMaterialType.Material );
            }
        }

        // Sends the base GUID and the ordered selection; the answer arrives through
        // RetItemSynthesis.
        m_kProtocol.SendEnhanceItem( m_lSeleteItemGuid, m_kMateriaSeleteList );
    }

    //檢查傷害和屬性是否已經達到極限，送出合成時候的提示
    private string CheckBaseMaxPlusLv()
    {
        // Warns when the base is already at its plus cap and the previewed selection adds plus;
        // the weapon or defense cap is chosen by equip type. It relies on m_bPlusUp from the
        // latest SetSynthesisMateria.
        string kText = string.Empty;
        AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );

        int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( m_lSeleteItemGuid );
        int iMaxPlus = (kBaseItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon) ?
                 (int)AfUtility.eItemPlus.WeaponMax : (int)AfUtility.eItemPlus.DefenseMax;

        if ( (iPlusCount == iMaxPlus) && m_bPlusUp )
        {
            kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10264 );
        }

        return kText;
    }

    //檢查基礎物件的強化是否已達到極限，送出合成時候的提示
    private string CheckBaseItemMaxLv()
    {
        // Warns when the base is at max level, the selection adds no plus, and m_bSkillUp is set.
        string kText = string.Empty;
        AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );

        if ( ( kBaseItemData.m_iLv == kBaseItemData.m_iMaxLv ) && 
            ( !m_bPlusUp ) && m_bSkillUp ) 
        {
            kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10299 );
        }

        return kText;
    }

    //檢查素材開到極限，送出合成時候的提示
    private string CheckEnhanceMaterialsMaxLv()
    {
        // Scans selected enhancement materials in order and returns the first warning that
        // applies. One case is a material whose index lies in the fixed range just below Gift
        // while the base is at its plus cap. The other is a skill-range material while any base
        // skill is at its max level. Item materials are skipped.
        AfItemData kBaseItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        string kText = string.Empty;
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData( m_kMateriaSeleteList[i] );
            if ( kData == null )
            {
                continue;
            }

            if ( ( 70100 <= kData.m_iIndex ) &&
                ( kData.m_iIndex < (int)AfUtility.eMaterialsType.Gift ) )
            {
                int iPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( m_lSeleteItemGuid );
                int iMaxPlus = ( kBaseItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon ) ?
                                (int)AfUtility.eItemPlus.WeaponMax : (int)AfUtility.eItemPlus.DefenseMax;

                if ( iPlus == iMaxPlus )
                {
                    kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10264 );
                    break;
                }
            }

            if ( ( (int)AfUtility.eMaterialsType.Skill <= kData.m_iIndex ) )
            {
                for ( int j = 0; j < kBaseItemData.m_kSkillList.Count; ++j )
                {
                    int iIndex = (int)kBaseItemData.m_kSkillList[j].iIndex;
                    AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iIndex );
                    if ( kSkillInfo.iMaxLv == kBaseItemData.m_kSkillList[j].iLv )
                    {
                        kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10265 );
                        break;
                    }
                }

                if ( 0 < kText.Length )
                {
                    break;
                }
            }
        }

        return kText;
    }

    //最愛訊息和限定紅星
    private string CheckFavor()
    {
        // Warns if any selected item is a favorite or has grade Gradetype4 or higher; enhancement
        // materials are ignored.
        string kText = string.Empty;
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_kMateriaSeleteList[i] );
            if ( kItemData == null )
            {
                continue;
            }

            if ( kItemData.m_bFavor || (kItemData.m_iGradeType >= (int)AfUtility.eItemGradeType.Gradetype4) )
            {
                kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10032 );
                break;
            }
        }

        return kText;
    }

    //取消訊息的返回事件
    private void OnMsgBoxCancelBtn()
    {
        // Cancel sends nothing and gives device back-button handling back to the synthesis dialog.
        AfDialogSynthesis kDialog = GetDialogSynthesis();

        if ( kDialog != null )
        {
            kDialog.SetAndroidBackBtnDelegate();
        }
    }

    //檢查基礎段的強化是否已達到極限的訊息，ok的結果
    private void OnMsgBoxEnhanceMaterialsOk()
    {
        // OK on the material-limit warning continues with the level check, then onward.
        string kText = CheckBaseItemMaxLv();
        if(0 < kText.Length)
        {
            string kMsgOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 50 );
            string kMsgCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText, kMsgOk, kMsgCancel, OnMsgBoxMaxLvOk, OnMsgBoxCancelBtn );
            return;
        }

        OnMsgBoxMaxLvOk();
    }

    //檢查素材開到極限，ok的結果
    private void OnMsgBoxMaxLvOk()
    {
        // OK on the level warning continues with the plus-cap check.
        string kText = CheckBaseMaxPlusLv();
        if ( 0 < kText.Length )
        {
            string kMsgOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 50 );
            string kMsgCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText, kMsgOk, kMsgCancel, OnMsgBoxMaxPlusLvOk, OnMsgBoxCancelBtn );
            return;
        }

        OnMsgBoxMaxPlusLvOk();
    }

    //今天訊息和限定紅星，ok的結果
    private void OnMsgBoxMaxPlusLvOk()
    {
        // OK on the plus-cap warning continues with the favorite check.
        string kText = CheckFavor();
        if ( 0 < kText.Length )
        {
            string kMsgOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 50 );
            string kMsgCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kText, kMsgOk, kMsgCancel, OnMsgBoxFavorOk, OnMsgBoxCancelBtn );
            return;
        }

        OnMsgBoxFavorOk();
    }

    //最愛訊息和限定紅星，ok的結果
    private void OnMsgBoxFavorOk()
    {
        // End of the confirmation chain; it sends the same request as SendItemSynthesis.
        List<int> kSynthesisList = new List<int>();
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            if ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_kMateriaSeleteList[i] ) != null )
            {
                kSynthesisList.Add( (int)AfUtility.eMaterialType.Item );
            }
            else
            {
                kSynthesisList.Add( (int)AfUtility.eMaterialType.Material );
            }
        }

        m_kProtocol.SendEnhanceItem( m_lSeleteItemGuid, m_kMateriaSeleteList );
    }

    //拿到server端的強化回傳
    public void RetItemSynthesis( int a_iSuccessType, AfItemData a_kRewardItemData, int a_iRewardExp, List<long> a_kRemoveItemList )
    {
        // Stores the server outcome for the animation and reward steps, then ends the synthesis
        // dialog. Setting m_bSynthesisClick first makes the dialog's hide callback start
        // ShowProduction.
        m_iSuccessType = a_iSuccessType;
        m_kRewardItemData = a_kRewardItemData;
        m_iRewardExp = a_iRewardExp;
        m_kRemoveItemList = a_kRemoveItemList;
        //目前的強化成功類型，有一般、大成功、超級一般成功三種，表現不一樣，故需要判斷
        m_bSynthesisClick = true;
        m_kLogic.m_kDialogSynthesis.EndAni();
    }

    //合成動畫擺在大廳的3d場景，熔合成功後顯示的動畫內容
    public void ShowProduction()
    {
        // Moves the camera named 3D_Camera to z -3 if it exists, starts a half-second white
        // fade-in, then runs the animation coroutine.
        GameObject kCameraObj = GameObject.Find( "3D_Camera" );
        if ( kCameraObj != null )
        {
            kCameraObj.transform.localPosition = new Vector3( 0f, 0f, -3f );
        }

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn( 0.5f );
        StartCoroutine( StartProduction() );
    }

    //開始熔合動畫
    private IEnumerator StartProduction()
    {
        // Waits out the fade, loads the production prefab asynchronously, fades back out, hides
        // the lobby panels and instantiates the prefab at y 10000. Its control gets the base and
        // material icons, and ShowGradeProduction as the callback for the success banner.
        // EndProduction then runs on a fixed timer.
        yield return new WaitForSeconds( 0.5f );

        //讀取原態動畫
        ResourceRequest resourcesRequest = null;
        resourcesRequest = Resources.LoadAsync( "Prefabs/UI/AfUIControls/" + "ENFORCE", typeof( GameObject ) );
        yield return resourcesRequest;

        StartCoroutine( MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide( 0.5f ) );

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_Synthesis );

        AfLobbyLogic kLobby = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
        kLobby.m_kDialogCharInfo.SetActive( false );
        kLobby.m_kDialogLobbyMenu.SetActive( false );
        kLobby.m_kDialogBG.SetActive( false );
        GameObject Obj = resourcesRequest.asset as GameObject;
        Obj = Instantiate( Obj ) as GameObject;
        Obj.transform.localPosition = new Vector3( 0, 10000, 0 );
        AfSynthesisProductionControl kControl = Obj.GetComponent<AfSynthesisProductionControl>();
        kControl.Reset();
        kControl.m_kShowEnforceDelegate = ShowGradeProduction;

        AfItemData kBaseData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kBaseData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
        {
            kControl.SetBaseIcon( kBaseData.m_kIconName, kBaseData.m_kIconBgName, kBaseData.m_iEquipType, kBaseData.m_iGradeType, kBaseData.m_iAttributeTypeList[0] );
        }
        else
        {
            kControl.SetBaseIcon( kBaseData.m_kIconName, kBaseData.m_kIconBgName, kBaseData.m_iEquipType, kBaseData.m_iGradeType, 0 );
        }

        // Material icons follow selection order. Ids that are not items are looked up as
        // enhancement materials without a null check, so every selected id must still exist here;
        // this runs before UpdataInventory removes consumed entries.
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            AfItemData kMatData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_kMateriaSeleteList[i] );
            if ( kMatData != null )
            {
                if ( kMatData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
                {
                    kControl.SetMatIcon( i, kMatData.m_kIconName, kMatData.m_kIconBgName, kMatData.m_iEquipType, kMatData.m_iGradeType, kMatData.m_iAttributeTypeList[0] );
                }
                else
                {
                    kControl.SetMatIcon( i, kMatData.m_kIconName, kMatData.m_kIconBgName, kMatData.m_iEquipType, kMatData.m_iGradeType, 0 );
                }
            }
            else
            {
                AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData( m_kMateriaSeleteList[i] );
                kControl.SetMatIcon( i, kData.m_kIconName, kData.m_kIconNameBG, (int)AfUtility.eEquipType.Othre, 0,0 );
            }
        }

        StartCoroutine( EndProduction() );
    }

    //展示強化字串大小成功的動畫
    private void ShowGradeProduction()
    {
        // Hides all banners, then shows the one for m_iSuccessType; any other value leaves no
        // banner shown.
        AfDialogEnforceProduction kDialog = GetDialogEnforceProduction();

        if ( kDialog != null )
        {
            kDialog.SetActive( true );
            kDialog.HideAll();

            switch ( m_iSuccessType )
            {
                case (int)AfUtility.eSynthesisSuccessType.Success:
                    kDialog.ShowSuccess();
                    break;
                case (int)AfUtility.eSynthesisSuccessType.Great:
                    kDialog.ShowGreatSuccess();
                    break;
                case (int)AfUtility.eSynthesisSuccessType.SuperGreat:
                    kDialog.ShowSuperUtraGreatSuccess();
                    break;
            }
        }
        
    }

    //結束熔合動畫，並把白色遮罩的動畫播完
    private IEnumerator EndProduction()
    {
        // Timed ending: 6 seconds of animation, then a half-second fade-in. It then fades out
        // while the lobby panels return and the banners are hidden, and finally opens the reward
        // dialog.
        yield return new WaitForSeconds( 6f );

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn( 0.5f );

        yield return new WaitForSeconds( 0.5f );

        StartCoroutine( MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide( 0.5f ) );

        AfLobbyLogic kLobby = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
        kLobby.m_kDialogCharInfo.SetActive( true );
        kLobby.m_kDialogLobbyMenu.SetActive( true );
        kLobby.m_kDialogBG.SetActive( true );

        AfDialogEnforceProduction kDialog = GetDialogEnforceProduction();
        if ( kDialog != null )
        {
            kDialog.HideAll();
        }

        ShowSynthesisReward();
    }

    //展示強化獎勵的數據
    public void ShowSynthesisReward()
    {
        // Fills the reward dialog from the cached base item, which still holds the values from
        // before the result, then builds the animation steps by comparing it with
        // m_kRewardItemData. UpdataInventory runs only after that comparison, because it copies
        // the result into the same cached item. If the dialog, the result or the base item is
        // missing, this returns early and the inventory stays unchanged.
        AfDialogSynthesisReward kDialog = GetDialogSynthesisReward();
        if ( kDialog == null )
        {
            return;
        }

        if ( m_kRewardItemData == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        kDialog.gameObject.SetActive( true );

        kDialog.ResetDialog();

        kDialog.HideAniDelegates( this.gameObject, "OnFinishedSynthesisRewardHideAni" );

        kDialog.SetItemName( kItemData.m_kName );
        kDialog.SetItemLv( (int)kItemData.m_iLv, kItemData.m_iMaxLv );
        kDialog.SetItemGrade( kItemData.m_iGradeType );
        int iAttribute = 0;
        if ( kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
        {
            iAttribute = kItemData.m_iAttributeTypeList[0];
        }

        // The plus count here is the sum of the attack, critical and hp plus fields.
        int iPlusCount = (int)kItemData.m_iPlusAttack + (int)kItemData.m_iPlusCritcal + (int)kItemData.m_iPlusHp;
        kDialog.SetIcon( kItemData.m_iEquipType, kItemData.m_iGradeType, iAttribute, kItemData.m_kIconName, kItemData.m_kIconBgName, iPlusCount );


        bool bMaxLv = ( kItemData.m_iLv == kItemData.m_iMaxLv ) ? true : false;
        kDialog.ShowMaxLv( bMaxLv );

        // At max level no bar, next-level exp or gained exp is set.
        if ( !bMaxLv )
        {
            float fProgress = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
            kDialog.SetProgressBar( fProgress );
            kDialog.SetNextLvUpExp( (int)kItemData.m_iRemainExp );
            kDialog.SetGetExp( m_iRewardExp );
        }

        for ( int i = 0; i < 2; ++i )
        {
            kDialog.ShowSkillLabel( i, false );
            kDialog.ShowSkillProgressBar( i, false );
            kDialog.ShowSkillMaxLv( i, false );
            kDialog.ShowNotSkill( i, true );
        }

        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            int iSkillIndex = (int)kItemData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
            if ( kSkillInfo == null )
            {
                continue;
            }

            kDialog.ShowNotSkill( i, false );
            kDialog.ShowSkillLabel( i, true );

            kDialog.SetSkillLv( i, kSkillInfo.kName, (int)kItemData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv );
            bool bSkillMaxLv = ( kItemData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv ) ? true : false;
            kDialog.ShowSkillProgressBar( i, true );
            if ( !bSkillMaxLv )
            {
                float fSkillProgress = 0f;
                if ( kItemData.m_kSkillList[i].iRamainExp > 0 )
                {
                    fSkillProgress = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                }
                kDialog.SetSkillProgressBar( i, fSkillProgress );
            }
            else
            {
                kDialog.SetSkillProgressBar( i, 1f );
            }
        }

        //Weapon武器裝備物件
        if ( kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
        {
            SetWeaponSynthesisReward();
        }
        else
        {
            SetDefenseSynthesisReward();
        }

        SetSynthesisRewardProductionInfo();

        kDialog.StartAni();

        // Must follow SetSynthesisRewardProductionInfo; afterwards the cached and result values
        // are equal, and the level difference would be lost.
        UpdataInventory();

        // Success and Great have their own sounds; any other type, SuperGreat included, plays the
        // last one.
        if ( m_iSuccessType == (int)AfUtility.eSynthesisSuccessType.Success )
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_EvolutionReward_Normal );
        }
        else if ( m_iSuccessType == (int)AfUtility.eSynthesisSuccessType.Great )
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_EvolutionReward_Rare );
        }
        else
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_Gacha_Success_Gold );
        }
    }

    //展示合成獎勵對象的武器
    private void SetWeaponSynthesisReward()
    {
        // Attack goes in slot 0 and critical in slot 2, both read from the cached item.
        AfDialogSynthesisReward kDialog = GetDialogSynthesisReward();
        if ( kDialog == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 13 );
        kDialog.SetValus( 0, (int)kItemData.m_iAttack );
        kDialog.SetValusName( 0, kText );

        kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 15 );
        kDialog.SetValus( 2, (int)kItemData.m_iCritcal );
        kDialog.SetValusName( 2, kText );
    }

    //展示合成獎勵對象的防具
    private void SetDefenseSynthesisReward()
    {
        // Hp goes in slot 0, read from the cached item.
        AfDialogSynthesisReward kDialog = GetDialogSynthesisReward();
        if ( kDialog == null )
        {
            return;
        }

        if ( m_kRewardItemData == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 12 );
        kDialog.SetValus( 0, (int)kItemData.m_iHp );
        kDialog.SetValusName( 0, kText );
    }

    //更新編庫資訊
    private void UpdataInventory()
    {
        // Copies level, exp, remaining exp, the three plus counts and each skill's level and exp
        // from the result into the cached item, matching skills by position. It then records the
        // level with the inventory and clears the selection. Each consumed id is removed as both
        // an item and a material, since it may be either. Finally it re-sorts and refreshes the
        // lobby menu.
        if ( m_kRewardItemData == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        kItemData.m_iLv = m_kRewardItemData.m_iLv;
        kItemData.m_iExp = m_kRewardItemData.m_iExp;
        kItemData.m_iRemainExp = m_kRewardItemData.m_iRemainExp;

        kItemData.m_iPlusAttack = m_kRewardItemData.m_iPlusAttack;
        kItemData.m_iPlusCritcal = m_kRewardItemData.m_iPlusCritcal;
        kItemData.m_iPlusHp = m_kRewardItemData.m_iPlusHp; 

        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            // Indexed by the cached skill list, so the result must carry at least as many skills.
            kItemData.m_kSkillList[i].iLv = m_kRewardItemData.m_kSkillList[i].iLv;
            kItemData.m_kSkillList[i].iExp = m_kRewardItemData.m_kSkillList[i].iExp;
            kItemData.m_kSkillList[i].iRamainExp = m_kRewardItemData.m_kSkillList[i].iRamainExp;
        }

        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetItemLv( kItemData.m_lGuid, (int)m_kRewardItemData.m_iLv );

        // Clearing here means the synthesis dialog reopened after the reward starts with empty
        // slots.
        m_kMateriaSeleteList.Clear();
        for ( int i = 0; i < m_kRemoveItemList.Count; ++i )
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem( m_kRemoveItemList[i] );
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveEnhanceMaterials( m_kRemoveItemList[i] );
        }

        //重新對裝備同步排序的內容
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
        MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
    }

    //設置該裝備的熔合動畫特效資訊，包含等級的變化，技能的相關資訊和裝備傷害數值等
    private void SetSynthesisRewardProductionInfo()
    {
        // Builds level and skill animation steps from the cached (old) values to the result (new)
        // values, plus one step for a plus gain.
        AfDialogSynthesisReward kDialog = GetDialogSynthesisReward();
        if ( kDialog == null )
        {
            return;
        }

        if ( m_kRewardItemData == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItemData == null )
        {
            return;
        }

        // Starting fraction of the current level, computed once and used by the first step.
        float fBaseExpRatio = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);

        //等級是否有連續上升
        if ( kItemData.m_iLv == m_kRewardItemData.m_iLv )
        {
            // Same level: one step from the old fraction to the new one. At max level neither
            // fraction is set.
            AfDialogSynthesisRewardInfo kInfo = new AfDialogSynthesisRewardInfo();

            kInfo.m_bMaxLv = ( kItemData.m_iLv == kItemData.m_iMaxLv ) ? true : false;
            kInfo.m_iLv = (int)kItemData.m_iLv;
            kInfo.m_iMaxLv = (int)kItemData.m_iMaxLv;

            if ( !kInfo.m_bMaxLv )
            {
                kInfo.m_fFromExpRatio = fBaseExpRatio;
                float fExp = (float)m_kRewardItemData.m_iExp / (float)(m_kRewardItemData.m_iExp + m_kRewardItemData.m_iRemainExp);
                kInfo.m_fToExpRatio = fExp;
            }

            kDialog.AddRewardInfo( kInfo );
        }
        else
        {
            // Level gained: one full-bar step per level, the first starting from the old fraction
            // and the rest from 0, then a last step from 0 to the new fraction. Example: level 3
            // to 5 gives steps labeled 4 and 5 filling to 1, then level 5 from 0 to the new
            // fraction. Exp per level is the table max exp at that level minus the max exp at the
            // level before.
            int iLvCount = (int)m_kRewardItemData.m_iLv - (int)kItemData.m_iLv;
            for ( int i = 0; i < iLvCount; ++i )
            {
                AfDialogSynthesisRewardInfo kInfo = new AfDialogSynthesisRewardInfo();

                if ( i == 0 )
                {
                    kInfo.m_fFromExpRatio = fBaseExpRatio;
                }
                else
                {
                    kInfo.m_fFromExpRatio = 0f;
                }
                kInfo.m_fToExpRatio = 1f;
                int iCurLv = (int)kItemData.m_iLv + (i + 1);
                int iLvLast = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp( kItemData.m_iExpType, iCurLv - 1 );
                int iLvMax = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp( kItemData.m_iExpType, iCurLv );
                kInfo.m_iNextLvUpExp = iLvMax - iLvLast;
                kInfo.m_iLv = iCurLv;
                kInfo.m_iMaxLv = (int)kItemData.m_iMaxLv;

                if ( kItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
                {
                    // Weapons preview attack for that level from the base stat values; critical
                    // stays at its current value.
                    kInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel( kItemData.m_svAttack, kItemData.m_iMaxLv, iCurLv );
                    kInfo.m_iValusList[2] = (int)kItemData.m_iCritcal;
                }
                else
                {
                    kInfo.m_iValusList[0] = AfMathmatics.GetValueByLevel( kItemData.m_svHp, kItemData.m_iMaxLv, iCurLv );
                }

                kDialog.AddRewardInfo( kInfo );
            }

            AfDialogSynthesisRewardInfo kInfo2 = new AfDialogSynthesisRewardInfo();
            // The last step is flagged max level when the result reaches the cap, and then gets no
            // exp or values.
            kInfo2.m_bMaxLv = ( (int)m_kRewardItemData.m_iLv == kItemData.m_iMaxLv ) ? true : false;
            kInfo2.m_iLv = (int)m_kRewardItemData.m_iLv;
            kInfo2.m_iMaxLv = (int)kItemData.m_iMaxLv;

            if ( !kInfo2.m_bMaxLv )
            {
                kInfo2.m_fFromExpRatio = 0f;
                int iLvLast = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp( kItemData.m_iExpType, kInfo2.m_iLv - 1 );
                int iLvMax = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemExpData.GetLvMaxExp( kItemData.m_iExpType, kInfo2.m_iLv );
                kInfo2.m_iNextLvUpExp = iLvMax - iLvLast;

                if ( kItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
                {
                    kInfo2.m_iValusList[0] = AfMathmatics.GetValueByLevel( kItemData.m_svAttack, kItemData.m_iMaxLv, kInfo2.m_iLv );
                    kInfo2.m_iValusList[2] = (int)kItemData.m_iCritcal;
                }
                else
                {
                    kInfo2.m_iValusList[0] = AfMathmatics.GetValueByLevel( kItemData.m_svHp, kItemData.m_iMaxLv, kInfo2.m_iLv );
                }

                float fExp = (float)m_kRewardItemData.m_iExp / (float)(m_kRewardItemData.m_iExp + m_kRewardItemData.m_iRemainExp);
                kInfo2.m_fToExpRatio = fExp;
            }

            kDialog.AddRewardInfo( kInfo2 );
        }
 
        // Skill steps per slot, skipping eNone skills. An unchanged level adds a step only if
        // remaining exp changed. A level change adds one full step per level gained, labeled from
        // the old level upward, then a last step from 0 to the new fraction.
        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( (int)kItemData.m_kSkillList[i].iIndex );
            if ( kSkillInfo.eSkillType == eSkillType.eNone )
            {
                continue;
            }

            if ( kItemData.m_kSkillList[i].iLv == m_kRewardItemData.m_kSkillList[i].iLv )
            {
                if ( kItemData.m_kSkillList[i].iRamainExp != m_kRewardItemData.m_kSkillList[i].iRamainExp )
                {
                    AfDialogRewardSkillInfo kInfo = new AfDialogRewardSkillInfo();
                    kInfo.m_eType = kSkillInfo.eSkillType;
                    kInfo.m_kName = kSkillInfo.kName;
                    kInfo.m_iSkillLv = (int)kItemData.m_kSkillList[i].iLv;
                    kInfo.m_iSkillMaxLv = (int)kSkillInfo.iMaxLv;

                    float fSkillExp = 0f;
                    if ( kItemData.m_kSkillList[i].iRamainExp > 0 )
                    {
                        fSkillExp = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                    }

                    kInfo.m_fFromSkillExpRatio = fSkillExp;
                    float fSkillExp2 = (float)m_kRewardItemData.m_kSkillList[i].iExp / (float)(m_kRewardItemData.m_kSkillList[i].iExp + m_kRewardItemData.m_kSkillList[i].iRamainExp);
                    kInfo.m_fToSkillExpRatio = fSkillExp2;
                    kDialog.AddRewardSkillInfo( i, kInfo );
                }
            }
            else
            {
                int iLvCount = (int)m_kRewardItemData.m_kSkillList[i].iLv - (int)kItemData.m_kSkillList[i].iLv;
                for ( int j = 0; j < iLvCount; ++j )
                {
                    float fSkillExp = 0f;
                    AfDialogRewardSkillInfo kInfo = new AfDialogRewardSkillInfo();

                    if ( (j == 0 ) && ( kItemData.m_kSkillList[i].iRamainExp > 0 ) )
                    {
                        fSkillExp = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                    }
                    kInfo.m_fFromSkillExpRatio = fSkillExp;
                    kInfo.m_fToSkillExpRatio = 1f;
                    kInfo.m_eType = kSkillInfo.eSkillType;
                    kInfo.m_kName = kSkillInfo.kName;
                    kInfo.m_iSkillLv = (int)kItemData.m_kSkillList[i].iLv + j;
                    kInfo.m_iSkillMaxLv = (int)kSkillInfo.iMaxLv;

                    kDialog.AddRewardSkillInfo( i, kInfo );
                }

                AfDialogRewardSkillInfo kInfo2 = new AfDialogRewardSkillInfo();
                kInfo2.m_fFromSkillExpRatio = 0f;
                kInfo2.m_fToSkillExpRatio = (float)m_kRewardItemData.m_kSkillList[i].iExp / (float)(m_kRewardItemData.m_kSkillList[i].iExp + m_kRewardItemData.m_kSkillList[i].iRamainExp);
                kInfo2.m_eType = kSkillInfo.eSkillType;
                kInfo2.m_kName = kSkillInfo.kName;
                kInfo2.m_iSkillLv = (int)m_kRewardItemData.m_kSkillList[i].iLv;
                kInfo2.m_iSkillMaxLv = (int)kSkillInfo.iMaxLv;

                kDialog.AddRewardSkillInfo( i, kInfo2 );
            }
        }

        // A plus step is added only when the summed plus count rose. Its values come from the plus
        // table for the result's counts: attack and critical for weapons, hp otherwise.
        int iBasePlusCount = (int)kItemData.m_iPlusAttack + (int)kItemData.m_iPlusCritcal + (int)kItemData.m_iPlusHp;
        int iRewardPlusCount = (int)m_kRewardItemData.m_iPlusAttack + (int)m_kRewardItemData.m_iPlusCritcal + (int)m_kRewardItemData.m_iPlusHp;
        if ( iBasePlusCount < iRewardPlusCount )
        {
            AfDialogRewardPlusCountInfo kInfo = new AfDialogRewardPlusCountInfo();
            kInfo.m_iPlusCount = iRewardPlusCount;
            if ( kItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
            {
                kInfo.m_fPlusValus_1 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                    m_kRewardItemData.m_iEquipType, m_kRewardItemData.m_iGradeType, ePlusType.eAttack, (int)m_kRewardItemData.m_iPlusAttack );
                kInfo.m_fPlusValus_3 = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                    m_kRewardItemData.m_iEquipType, m_kRewardItemData.m_iGradeType, ePlusType.eCritical, (int)m_kRewardItemData.m_iPlusCritcal );
            }
            else
            {
                kInfo.m_fPlusValus_1 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                    m_kRewardItemData.m_iEquipType, m_kRewardItemData.m_iGradeType, ePlusType.eHP, (int)m_kRewardItemData.m_iPlusHp );
            }

            kDialog.AddRewardPlusCountInfo( kInfo );
        }
    }
    #endregion

    //refrence
    #region Inv_Item

    //得到裝備物件的type
    private AfItemInfo.eLabelType GetLabelType( int a_iSortType )
    {
        // Maps a sort type to a label style: value sorts show numbers, Grade shows grade, and the
        // listed and any unlisted sorts show level.
        AfItemInfo.eLabelType kLabelType =  AfItemInfo.eLabelType.eLvType;
        switch ( a_iSortType )
        {
            case (int)AfUtility.eSortType.Initial:
            case (int)AfUtility.eSortType.Favor:
            case (int)AfUtility.eSortType.Level:
            case (int)AfUtility.eSortType.Limited:
            case (int)AfUtility.eSortType.ItemType:
            case (int)AfUtility.eSortType.New:
                kLabelType = AfItemInfo.eLabelType.eLvType;
                break;
            case (int)AfUtility.eSortType.Grade:
                kLabelType = AfItemInfo.eLabelType.eGrade;
                break;
            case (int)AfUtility.eSortType.AttackValue: 
            case (int)AfUtility.eSortType.DefenseValue:
            case (int)AfUtility.eSortType.PetPower:
            case (int)AfUtility.eSortType.Price:
                kLabelType = AfItemInfo.eLabelType.eValus;
                break;
        }
        return kLabelType;
    }

    //檢查裝備是不是有新的物件
    private IEnumerator CheckNewItem( long a_lGuid )
    {
        // Waits a frame, then opens the item info dialog.
        yield return new WaitForSeconds( 0f );

        ShowItemInfo( a_lGuid );
    }

    //展現裝備物件的詳細資料
    private void ShowItemInfo( long a_kGuid )
    {
        // Fills the item info dialog for any GUID, with only an OK button. Its hide callback
        // returns to whichever list set the back flag.
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if ( kDialog == null )
        {
            return;
        }

        AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( a_kGuid );
        if ( kItemData == null )
        {
            return;
        }

        kDialog.gameObject.SetActive( true );

        kDialog.ResetDialog();

        kDialog.SetShowBtnType( AfDialogItemInfo.eBtnType.eOk );

        kDialog.HideAniDelegates( this.gameObject, "OnFinishedItemInfoHideAni" );

        kDialog.OkBtnDelegates( this.gameObject, "OnItemInfoOkBtn" );

        int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( a_kGuid );
        kDialog.SetItemName( kItemData.m_kName, iPlusCount );

        kDialog.SetItemLv( (int)kItemData.m_iLv, kItemData.m_iMaxLv );
        kDialog.SetGrade( kItemData.m_iGradeType );
        kDialog.SetItemDesc( kItemData.m_kDesc );
        kDialog.SetCost( kItemData.m_iCost );
        int iAttribute = 0;
        if ( kItemData.m_iEquipType == (int)AfUtility.eItemEquipType.Weapon )
        {
            iAttribute = kItemData.m_iAttributeTypeList[0];
        }
        kDialog.SetItemIcon( kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_kIconName, kItemData.m_kIconBgName, iAttribute );
        kDialog.SetNextLvUpExp( (int)kItemData.m_iRemainExp );
        // At max level the bar is replaced by the max marker; otherwise the bar is exp over exp
        // plus remaining.
        if ( kItemData.m_iLv == kItemData.m_iMaxLv )
        {
            kDialog.ShowMaxLv( true );
        }
        else
        {
            kDialog.ShowMaxLv( false );
            float fProgress = (float)kItemData.m_iExp / (float)(kItemData.m_iExp + kItemData.m_iRemainExp);
            kDialog.SetProgressBarExp( fProgress );
        }

        if ( kItemData.m_iEquipType == (int)AfUtility.eEquipType.Weapon )
        {
            SetItemInfoWeaponValus(kItemData);
        }
        else
        {
            SetItemInfoDefenseValus(kItemData);
        }

        // Both skill slots start empty, and each skill found replaces its slot's empty marker.
        kDialog.ShowNotSkill( 0, true );
        kDialog.ShowNotSkill( 1, true );

        for ( int i = 0; i < kItemData.m_kSkillList.Count; ++i )
        {
            int iSkillIndex = (int)kItemData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
            if ( kSkillInfo == null )
            {
                continue;
            }

            kDialog.ShowNotSkill( i, false );

            kDialog.SetSkill( i, kSkillInfo.kName, kSkillInfo.kDesc, (int)kItemData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv );
            bool bSkillMaxLv = ( kItemData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv ) ? true : false;
            // Maxed skills show the max marker instead of a bar.
            kDialog.ShowSkillMaxLv( i, bSkillMaxLv );
            kDialog.ShowSkillProgressBar( i, !bSkillMaxLv );

            if ( !bSkillMaxLv )
            {
                float fSkillProgress = 0f;
                if ( kItemData.m_kSkillList[i].iRamainExp > 0 )
                {
                    fSkillProgress = (float)kItemData.m_kSkillList[i].iExp / (float)(kItemData.m_kSkillList[i].iExp + kItemData.m_kSkillList[i].iRamainExp);
                }

                kDialog.SetSkillProgressBar( i, fSkillProgress );
            }
        }

        kDialog.ShowAni();
    }

    //設置武器的傷害，裝備強化提昇的傷害
    private void SetItemInfoWeaponValus( AfItemData a_kItemData )
    {
        // The info dialog uses slot 0 for attack and slot 1 for critical, unlike the synthesis
        // dialog, which uses slot 2.
        if ( a_kItemData == null )
        {
            return;
        }

        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if ( kDialog == null )
        {
            return;
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 13 );
        string kPlusText = string.Empty;

        if ( a_kItemData.m_iPlusAttack > 0 )
        {
            kPlusText = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                       a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, (int)a_kItemData.m_iPlusAttack)).ToString();
            kPlusText = "+" + kPlusText;
        }

        kDialog.SetItemValue( 0, kText, (int)a_kItemData.m_iAttack, kPlusText );

        kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 15 );
        kPlusText = string.Empty;
        if ( a_kItemData.m_iPlusCritcal > 0 )
        {
            kPlusText = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                               a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, (int)a_kItemData.m_iPlusCritcal).ToString();
            kPlusText = "+" + kPlusText;
        }

        kDialog.SetItemValue( 1, kText, (int)a_kItemData.m_iCritcal, kPlusText );
    }

    //設置防禦的傷害，裝備強化提昇的傷害
    private void SetItemInfoDefenseValus( AfItemData a_kItemData )
    {
        // Hp goes in slot 0, with a truncated plus-table bonus.
        if ( a_kItemData == null )
        {
            return;
        }

        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if ( kDialog == null )
        {
            return;
        }

        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 12 );
        string kPlusText = string.Empty;

        if ( a_kItemData.m_iPlusHp > 0 )
        {
            kPlusText = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(
                       a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, (int)a_kItemData.m_iPlusHp )).ToString();
            kPlusText = "+" + kPlusText;
        }

        kDialog.SetItemValue( 0, kText, (int)a_kItemData.m_iHp , kPlusText );
    }

    //隱藏裝備物件的dialog
    private void HideItemInfo()
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if ( kDialog == null )
        {
            return;
        }
        kDialog.gameObject.SetActive( false );
    }
    #endregion

    #region BaseItemListSend

    /// <summary>
    /// Switches the base tab (0 weapon, 1 defense; other indices keep the current tab) and rebuilds
    /// the list with the new-item check. The rebuild also clears the base GUID and the material
    /// selection.
    /// </summary>
    private void OnBaseItemListTab( int a_iIndex )
    {
        switch ( a_iIndex )
        {
            case 0:
                m_eTabType = eTabType.eWeapon;
                break;
            case 1:
                m_eTabType = eTabType.eDefense;
                break;
        }

        StartCoroutine( ShowBaseItemList( ) );
    }

    /// <summary>
    /// Advances the base sort to the next value in the tab's cycle list, wrapping from the last
    /// value to the first, then refreshes. Example: in the defense cycle 1, 2, 3, 4, DefenseValue,
    /// the value after 4 is DefenseValue and the value after DefenseValue is 1. A current value not
    /// in the list is kept.
    /// </summary>
    private void OnBaseItemListSortBtn()
    {
        List<int> kSortList = null;
        int iSortIndex = 0;

        switch ( m_eTabType )
        {
            case eTabType.eWeapon:
                kSortList = m_iBaseWeapon_STL;
                iSortIndex = m_iBaseWeaponSort;
                break;
            case eTabType.eDefense:
                kSortList = m_iBaseDefense_STL;
                iSortIndex = m_iBaseDefenseSort;
                break;
        }

        if ( kSortList == null )
        {
            return;
        }

        for ( int i = 0; i < kSortList.Count; ++i )
        {
            if ( iSortIndex == kSortList[i] )
            {
                if ( kSortList.Count <= (i + 1) )
                {
                    iSortIndex = kSortList[0];
                }
                else
                {
                    iSortIndex = kSortList[i + 1];
                }
                break;
            }
        }

        switch ( m_eTabType )
        {
            case eTabType.eWeapon:
                m_iBaseWeaponSort = iSortIndex;
                break;
            case eTabType.eDefense:
                m_iBaseDefenseSort = iSortIndex;
                break;
        }

        ReflashBaseItemList();
    }

    /// <summary>
    /// Turns the tapped index into a base GUID through the same sorted list the dialog was built
    /// from, then hides the list. Because m_bIconClick is set, the hide callback then opens the
    /// synthesis dialog.
    /// </summary>
    private void OnBaseItemListIconBtn( int a_iIndex )
    {
        m_bIconClick = true;

        List<long> kItemList = null;
        switch ( m_eTabType )
        {
            case eTabType.eWeapon:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(
                           (int)AfUtility.eItemEquipType.Weapon, m_iBaseWeaponSort );
                break;
            case eTabType.eDefense:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList(
                           m_iBaseDefenseSort );
                break;
        }

        if ( ( kItemList == null ) || ( kItemList.Count <= a_iIndex ) )
        {
            return;
        }

        m_lSeleteItemGuid = kItemList[a_iIndex];

        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.HideAni();
    }

    /// <summary>
    /// Long press: remembers the GUID and hides the list, so the hide callback opens item info
    /// instead of synthesis.
    /// </summary>
    private void OnBaseItemListIconPressBtn( int a_iIndex )
    {
        List<long> kItemList = null;
        switch ( m_eTabType )
        {
            case eTabType.eWeapon:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetSortList(
                           (int)AfUtility.eItemEquipType.Weapon, m_iBaseWeaponSort );
                break;
            case eTabType.eDefense:
                kItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllDefenseSortList(
                           m_iBaseDefenseSort );
                break;
        }

        if ( ( kItemList == null ) || ( kItemList.Count <= a_iIndex ) )
        {
            return;
        }

        AfDialogItemList kDialog = GetDialogItemList();
        if ( kDialog == null )
        {
            return;
        }

        m_bShowItemInfo = true;
        m_lItemGuid = kItemList[a_iIndex];
        kDialog.HideAni();
    }

    //裝備列表消失，展現將部分的unity回報
    //根據之前設置的各類bool來決定要多做的事情，展現內容
    private void OnFinishedBaseItemListHideAni()
    {
        // Routes after the base list hides. A tap opens synthesis; a long press opens item info
        // and sets a flag to come back here; anything else returns to the inventory menu.
        HideBaseItemList();

        if ( m_bIconClick )
        {
            ShowItemSynthesis();
            m_bIconClick = false;
        }
        else if( m_bShowItemInfo )
        {
            m_bBaseBackItemList = true;
            m_bShowItemInfo = false;
            ShowItemInfo( m_lItemGuid );
        }
        else
        {
            m_kLogic.ShowInventoryMenu();
        }
    }
    #endregion

    #region ItemSynthesisSend

    //合成詳情消失，展現將部分的unity回報
    //根據之前設置的各類bool來決定要多做的事情，展現內容
    private void OnFinishedSynthesisHideAni()
    {
        // Routes after the synthesis dialog hides, checking in order: material slot tap, server
        // result, reward closed, default. A slot tap builds the material list fully if the base
        // list was shown since the last build or a reward changed the inventory; otherwise it only
        // replays the list. The default returns to the base list without rebuilding it.
        HidePetSynthesis();

        if ( m_bSynthesisMatIconClick )
        {
            m_bSynthesisMatIconClick = false;
            if ( m_bShowMateriaItemList )
            {
                StartCoroutine( ShowMateriaItemList() );
            }
            else if (m_bMateriaReward)
            {
                m_bMateriaReward = false;
                StartCoroutine( ShowMateriaItemList() );
            }
            else
            {
                ShowOnlyMateriaItemList();
            }
        }
        else if ( m_bSynthesisClick )
        {
            ShowProduction();
            m_bSynthesisClick = false;
        }
        else if ( m_bBaseReward )
        {
            m_bBaseReward = false;
            StartCoroutine( ShowBaseItemList() );
        }
        else
        {
            ShowOnlyAniBaseItemList();
        }
    }

    //合成詳情的點選素材事件，消失展現將部分的unity回報
    private void OnSynthesisIconBtn()
    {
        // Ends the dialog and flags a material-slot tap, so the hide callback opens the material
        // list.
        AfDialogSynthesis kDialog = GetDialogSynthesis();
        if ( kDialog == null )
        {
            return;
        }
        kDialog.EndAni();
        m_bSynthesisMatIconClick = true;
    }

    //合成詳情送出熔合請求事件
    private void OnSynthesisBtn()
    {
        // Ignored while m_bSend is set.
        if ( m_bSend )
        {
            return;
        }

        SendItemSynthesis();
    }
    #endregion

    #region MateriaListSend

    //強化素材列表消失，展現將部分的unity回報
    //根據之前設置的各類bool來決定要多做的事情，展現內容
    private void OnFinishedMateriaItemListHideAni()
    {
        // After the material list hides, either shows item info for a long-pressed item,
        // remembering to return to this list, or goes back to synthesis, which recomputes the
        // previews from the selection.
        GetDialogMateriaList().SetActive( false );

        if ( m_bShowItemInfo )
        {
            m_bMateriaBackItemList = true;
            m_bShowItemInfo = false;
            ShowItemInfo( m_lItemGuid );
        }
        else
        {
            ShowItemSynthesis();
        }
    }

    //強化素材列表的點選素材事件，消失展現將部分的unity回報
    private void OnMateriaItemListIconBtn( GameObject a_kGameObject )
    {
        // Toggles the tapped entry in the selection. Removing an entry renumbers the rest; adding
        // appends only while the selection is below eItemEnhance.CountMax. Example: selection A,
        // B, C with B tapped gives A, C, and C is renumbered to 2. The exp and coin labels are
        // then recomputed for the whole selection.
        List<long> kItemList = GetSortList();

        AfUIItemIconBtnControl kControl = a_kGameObject.GetComponent<AfUIItemIconBtnControl>();
        if ( kControl == null )
        {
            return;
        }
        // The index comes from the icon control and is used on the list from GetSortList, so it
        // must match the dialog's order.
        int iIndex = kControl.m_iIndex;

        AfItemInfo kInfo = m_kLogic.m_kDialogMateriaList.GetItemInfo( iIndex );
        if ( kInfo == null )
        {
            return;
        }

        long lItemUid = kItemList[iIndex];

        bool bExist = false;
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            if ( lItemUid == m_kMateriaSeleteList[i] )
            {
                bExist = true;

                m_kMateriaSeleteList.RemoveAt( i );
                kInfo.m_iSeleteNumber = 0;
                m_kLogic.m_kDialogMateriaList.RefreshItemIcon( iIndex );
                break;
            }
        }

        // Renumbering checks every selected id against every list entry; ids from other tabs are
        // simply not found.
        if ( bExist )
        {
            for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
            {
                for ( int j = 0; j < kItemList.Count; ++j )
                {
                    if ( m_kMateriaSeleteList[i] == kItemList[j] )
                    {
                        AfItemInfo kInfo2 = m_kLogic.m_kDialogMateriaList.GetItemInfo( j );
                        kInfo2.m_iSeleteNumber = i + 1;
                        m_kLogic.m_kDialogMateriaList.RefreshItemIcon( j );
                    }
                }
            }
        }

        if ( !bExist && (m_kMateriaSeleteList.Count < (int)AfUtility.eItemEnhance.CountMax) )
        {
            m_kMateriaSeleteList.Add( lItemUid );
            kInfo.m_iSeleteNumber = m_kMateriaSeleteList.Count;
            m_kLogic.m_kDialogMateriaList.RefreshItemIcon( iIndex );
        }

        AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lSeleteItemGuid );
        if ( kItem == null )
        {
            return;
        }

        int iExp = 0;
        int iBaseCoin = 0;
        int iStarCoin = 0;
        int iMaterialCoin = 0;

        // Exp here applies the multiplier for any matching equip type, with no attribute check.
        for ( int i = 0; i < m_kMateriaSeleteList.Count; ++i )
        {
            AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_kMateriaSeleteList[i] );
            if ( kItemData != null )
            {
                if ( kItemData.m_iEquipType == kItem.m_iEquipType )
                {
                    iExp += (int)(kItemData.m_fFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
                }
                else
                {
                    iExp += (int)kItemData.m_fFoodExp;
                }

                // Base copies add their plus count plus one; gift-range materials matching the
                // base grade add one.
                if ( kItem.m_iIndex == kItemData.m_iIndex )
                {
                    iStarCoin += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( m_kMateriaSeleteList[i] );
                    iStarCoin += 1;
                }
            }
            else
            {
                AfEnhanceMaterialsData kEnhanceMaterialsData =
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData( m_kMateriaSeleteList[i] );
                if ( ((int)AfUtility.eMaterialsType.Gift <= kEnhanceMaterialsData.m_iIndex) &&
                    (kEnhanceMaterialsData.m_iIndex < (int)AfUtility.eMaterialsType.Star) )
                {
                    for ( int j = 0; j < kEnhanceMaterialsData.m_StarList.Count; ++j )
                    {
                        if ( kItem.m_iGradeType == kEnhanceMaterialsData.m_StarList[j] )
                        {
                            ++iStarCoin;
                            break;
                        }
                    }
                }

                ++iMaterialCoin;
                iBaseCoin += kEnhanceMaterialsData.m_iCoin;
            }
        }

        // Cost is the base cost for level, grade and selection size, plus each material's coin,
        // plus (base plus + added plus) times the per-plus coin when anything adds plus. Example:
        // base cost 500, one material of 50, and base +1 gaining 2 at 100 per plus give 500 + 50 +
        // 300 = 850.
        int iCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEnhanceNeedCoin(
           (int)kItem.m_iLv, kItem.m_iGradeType, false, m_kMateriaSeleteList.Count );

        iCoin += iBaseCoin;

        int iBaseMat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( m_lSeleteItemGuid );

        if ( iStarCoin > 0 )
        {
            iCoin += (iBaseMat + iStarCoin) * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iPlusCoin;
        }
        
        m_kLogic.m_kDialogMateriaList.SetGetExp( iExp );
        m_kLogic.m_kDialogMateriaList.SetNeedCoin( iCoin );
    }

    //強化素材列表的放開素材事件，消失展現將部分的unity回報
    private void OnMateriaItemListIconPressBtn( int a_iIndex )
    {
        // Long press: on the materials tab it shows a description popup over the list; on item
        // tabs it hides the list so the hide callback opens item info.
        List<long> kItemList = GetSortList();
        if ( (kItemList == null) || (kItemList.Count <= a_iIndex))
        {
            return;
        }

        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        if ( m_eMateriaTabType == eTabType.eMaterials )
        {
            ShowMaterials( kItemList[a_iIndex] );
        }
        else
        {
            m_bShowItemInfo = true;
            m_lItemGuid = kItemList[a_iIndex];
            kDialog.HideAni();
        }
    }

    //展現強化素材的詳細資訊
    private void ShowMaterials( long a_lUid )
    {
        // Fills and shows the material description popup. When the popup hides, back-button
        // handling returns to the material list.
        AfDialogMaterialsDesc kDialogMaterials = m_kLogic.m_kDialogMaterialsDesc;
        AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsData( a_lUid );

        if ( ( kData == null) || ( kDialogMaterials == null ) )
        {
            return;
        }
        kDialogMaterials.SetActive( true );
        kDialogMaterials.HideAniDeldgate( OnFinishedMaterialsDescHideAni );
        kDialogMaterials.SetName( kData.m_kName );
        kDialogMaterials.SetDesc( kData.m_kDesc );
        kDialogMaterials.SetIcon( kData.m_kIconName, kData.m_kIconNameBG );
        kDialogMaterials.ShowAni();
    }

    //展現強化素材的詳細資訊，展現內容消失的事件
    private void OnFinishedMaterialsDescHideAni()
    {
        AfDialogMateriaList kDialog = GetDialogMateriaList();
        if ( kDialog == null )
        {
            return;
        }

        kDialog.SetAndroidBackBrnDelegate();
    }

    //根據強化素材的類別去排列出需要的list
    private void OnMateriaItemListTabBtn( int a_iIndex )
    {
        // Switches the material tab (0 weapon, 1 defense, 2 materials), rebuilds entries with the
        // selection numbers kept, and starts the new-item check for the new tab.
        switch ( a_iIndex )
        {
            case 0:
                m_eMateriaTabType = eTabType.eWeapon;
                break;
            case 1:
                m_eMateriaTabType = eTabType.eDefense;
                break;
            case 2:
                m_eMateriaTabType = eTabType.eMaterials;
                break;
        }

        AfDialogMateriaList kDialog = GetDialogMateriaList();
        kDialog.RemoveAllItemInfo( true );
        SetMateriaItemList( );
        kDialog.AllItemAdd();

        //物件資訊的相關new更新部分
        StartCoroutine( UpdateItemRaed() );
    }

    //根據tab展現出適合的排序類別
    private void OnMateriaItemListSortBtn()
    {
        // Advances the material sort for the current tab along its cycle list, wrapping to the
        // start, then refreshes the entries.
        List<int> kSortList = null;
        int iSortIndex = 0;

        switch ( m_eMateriaTabType )
        {
            case eTabType.eWeapon:
                kSortList = m_iMateriaWeapon_STL;
                iSortIndex = m_iWeaponSort;
                break;
            case eTabType.eDefense:
                kSortList = m_iMateriaDefense_STL;
                iSortIndex = m_iDefenseSort;
                break;
            case eTabType.eMaterials:
                kSortList = m_iMaterialsSortList;
                iSortIndex = m_iMaterialsSort;
                break;
        }

        if (kSortList == null )
        {
            return;
        }

        for ( int i = 0; i < kSortList.Count; ++i )
        {
            if ( iSortIndex == kSortList[i] )
            {
                if ( kSortList.Count <= (i + 1) )
                {
                    iSortIndex = kSortList[0];
                }
                else
                {
                    iSortIndex = kSortList[i + 1];
                }
                break;
            }
        }

        switch ( m_eMateriaTabType )
        {
            case eTabType.eWeapon:
                m_iWeaponSort = iSortIndex;
                break;
            case eTabType.eDefense:
                m_iDefenseSort = iSortIndex;
                break;
            case eTabType.eMaterials:
                m_iMaterialsSort = iSortIndex;
                break;
        }

        ReflashMateriaItemList();
    }
    #endregion

    #region ItemSynthesisReturn

    //合成獎勵消失，展現將部分的unity回報
    //根據之前設置的各類bool來決定要多做的事情，展現內容
    private void OnFinishedSynthesisRewardHideAni()
    {
        // After the reward closes, both lists are marked for a full rebuild, and the synthesis
        // dialog reopens on the updated base with an empty selection.
        m_bBaseReward = true;
        m_bMateriaReward = true;
        ShowItemSynthesis();
    }

    /// <summary>
    /// Hides the info dialog; its hide callback chooses where to return.
    /// </summary>
    private void OnItemInfoOkBtn()
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if ( kDialog == null )
        {
            return;
        }
        kDialog.HideAni();
    }

    /// <summary>
    /// Returns to the list that opened the info dialog and clears that flag. With neither flag set,
    /// nothing else opens.
    /// </summary>
    private void OnFinishedItemInfoHideAni()
    {
        HideItemInfo();

        if ( m_bBaseBackItemList )
        {
            m_bBaseBackItemList = false;
            ShowOnlyAniBaseItemList();
        }
        else if( m_bMateriaBackItemList )
        {
            m_bMateriaBackItemList = false;
            ShowOnlyMateriaItemList();
        }
    }
    #endregion
}
