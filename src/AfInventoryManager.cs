/*
 * Keeps the player's inventory in memory: gear and pets in guid-keyed maps, enhancement materials,
 * evolution stones, collected-index (Take) flags, five equipment pages of six slots, and
 * precomputed display orders. AddItem files each gear guid into one of four per-slot lists by
 * index range and recomputes its level stats. Sort or EquipPageSort clears and refills every sort
 * list in place, and the Get...SortList methods return those live lists, so the lists show
 * inventory or equipment changes only after a rebuild. The stat getters read the page in
 * m_iEquipPage and add AfPlusTable bonuses and AfSkillTable passive effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// A plain object rather than a MonoBehaviour. The constructor pre-creates every sort list and
/// equipment page, so the sort passes and getters can index their keys directly without ContainsKey
/// checks.
/// </summary>
public class AfInventoryManager
{
    #region Struct

    /// <summary>
    /// Because this is a struct, a copy taken from a dictionary or a field still points at the same
    /// kSortTypeMap dictionary. Clearing or filling a list through a copy therefore changes the
    /// shared lists; only reassigning kSortTypeMap itself on a copy would be lost.
    /// </summary>
    public struct AfSortType
    {
        /// <summary>
        /// Null until the constructor assigns it. Item and pet sort types get keys 0 to 11 and the
        /// material sort type gets keys 0 to 7. Each list stays the same object across rebuilds,
        /// except key 9 of an item sort type, which ExpSort replaces with a new list.
        /// </summary>
        public Dictionary<int, List<long>> kSortTypeMap; //<소트 타입, 아이템 리스트>
    }

    #endregion

    #region Global
    /// <summary>
    /// Page index 0 to 4, read by every current-page getter and by the two-argument equip and
    /// unequip overloads. It starts at 0, and SetEquipPage ignores values of 5 or more.
    /// </summary>
    public int                      m_iEquipPage;            // 장비 페이지

    /// <summary>
    /// Materials are kept in insertion order and found by a linear scan on m_lUid. No duplicate
    /// check is made on add, so lookup and removal both act on the first entry with a given uid.
    /// </summary>
    List<AfEnhanceMaterialsData> m_kEnhanceMaterialsList = new List<AfEnhanceMaterialsData>();

    /// <summary>
    /// Keyed by stone index. AddEvolutionStoneData keeps the first entry for an index and ignores
    /// later ones.
    /// </summary>
    Dictionary<int, AfEvolutionStoneData> m_kEvolutionStoneMap = new Dictionary<int, AfEvolutionStoneData>();

    /// <summary>
    /// Owns every gear item by guid. The per-slot lists, the equipment pages and the sort lists
    /// hold only guids, and the sort passes read this map through its indexer, which throws
    /// KeyNotFoundException for a guid that is listed somewhere but no longer stored here.
    /// </summary>
    Dictionary<long, AfItemData>    m_kInventoryItemMap      = new Dictionary<long, AfItemData>();       // 아이템 보관 컨테이너.
    /// <summary>
    /// Public, so callers can add or remove pets without going through AddPet or RemovePet. The pet
    /// sort passes enumerate this map directly, so its enumeration order decides ties and the order
    /// of the unsorted key 6.
    /// </summary>
    public Dictionary<long, AfPetData>     m_kInventoryPetMap       = new Dictionary<long, AfPetData>();        // 펫 보관 컨테이너.
    
    /// <summary>
    /// Five pages with keys 0 to 4, each a list of six guids: slot 0 is the weapon, slots 1 to 3
    /// are head, body and pants, and slots 4 and 5 are pets. A value of 0 marks an empty slot, and
    /// this class only overwrites slots in place.
    /// </summary>
    Dictionary<int, List<long>>     m_kEquipPageMap             = new Dictionary<int, List<long>>();      // 장비 페이지.
    /// <summary>
    /// Holds one entry per item index, which AddTakeItem enforces. m_bNew is the unread flag that
    /// the Take queries and counters read.
    /// </summary>
    List<AfTakeInfo>                m_kTakeItemList             = new List<AfTakeInfo>();               // Take 컨테이너.
    /// <summary>
    /// Indices are added by AddPetMasterBook with no duplicate check, and IsPetMaster scans the
    /// list linearly.
    /// </summary>
    List<int>                       m_kPetMasterList            = new List<int>();                      // Pet 도감 컨테이너.

    /// <summary>
    /// Holds the guids of items with index below 10000, filled by AddItem in arrival order. The
    /// sort passes walk this list, so every guid in it must still be a key of m_kInventoryItemMap.
    /// </summary>
    List<long>                      m_lWeaponItemList           = new List<long>();                     // 무기 Uid 리스트
    /// <summary>
    /// Holds the guids of items with index 10000 to 19999.
    /// </summary>
    List<long>                      m_lHeadItemList             = new List<long>();                     // 헤드 Uid 리스트
    /// <summary>
    /// Holds the guids of items with index 20000 to 29999, plus every index of 40000 or more,
    /// because AddItem's fallback branch also lands here.
    /// </summary>
    List<long>                      m_lBodyItemList             = new List<long>();                     // 갑옷 Uid 리스트
    /// <summary>
    /// Holds the guids of items with index 30000 to 39999.
    /// </summary>
    List<long>                      m_lPantsItemList            = new List<long>();                     // 치마 Uid 리스트

    // 소트 리스드
    Dictionary<int, AfSortType>     m_kItemSortMap              = new Dictionary<int, AfSortType>();
    /// <summary>
    /// Pet orderings built by NotEquipPetSort over every pet in the map. Unlike sort type 4 of
    /// m_kItemSortMap, equipped pets are not moved to the front here.
    /// </summary>
    AfSortType                      m_kNotEquipPetSort          = new AfSortType();
    /// <summary>
    /// Orderings over all four gear lists, filled by ItemAllSort through AllSortType with type 1.
    /// Equipped gear from any page is pushed to the front of its keys.
    /// </summary>
    AfSortType                      m_kAllItemSortType = new AfSortType();
    /// <summary>
    /// Orderings over head, body and pants together, filled by DefenseSort through AllSortType with
    /// type 0.
    /// </summary>
    AfSortType                      m_kDefenseItemSortType = new AfSortType();
    /// <summary>
    /// Material orderings with keys 0 to 7, filled by EnhanceMaterialsSort and
    /// EnhanceMaterialsSort2.
    /// </summary>
    AfSortType                      m_kEnhanceMaterialsSortType = new AfSortType();
    #endregion

    #region Main
    /// <summary>
    /// Builds m_kItemSortMap with sort types 0 to 4 (0 weapon, 1 head, 2 body, 3 pants, 4 pets) and
    /// no key 5. GetSortList with equip type 5 therefore throws KeyNotFoundException. The lists
    /// created here are later cleared and refilled rather than recreated, with ExpSort's key 9 as
    /// the one exception.
    /// </summary>
    public AfInventoryManager()
    {
        for (int i = 0; i < 6; ++i)
        {
            // Skipping 5 leaves m_kItemSortMap with keys 0 to 4. RemoveSort skips the same index,
            // so the two loops must change together.
            if (i == 5)
            {
                continue;
            }
            AfSortType kSortType = new AfSortType();
            kSortType.kSortTypeMap = new Dictionary<int, List<long>>();

            // Twelve keys, 0 to 11, one per sort criterion. SortType and the sort passes index
            // these directly without checking that the key exists.
            for (int k = 0; k < 12; ++k)
            {
                List<long> sortList = new List<long>();
                kSortType.kSortTypeMap.Add(k, sortList);
            }
            m_kItemSortMap.Add(i, kSortType);
        }

        m_kNotEquipPetSort.kSortTypeMap = new Dictionary<int, List<long>>();
        for (int i = 0; i < 12; ++i)
        {
            List<long> sortList = new List<long>();
            m_kNotEquipPetSort.kSortTypeMap.Add(i, sortList);
        }

        // Five pages of six slots, every slot starting at 0 (empty). This lets GetEquipItem and
        // the stat getters index slots 0 to 5 on any page from the start.
        for (int i = 0; i < 5; ++i)
        {
            List<long> list = new List<long>();
            for (int j = 0; j < 6; ++j)
            {
                list.Add(0);
            }
            m_kEquipPageMap.Add(i, list);
        }

        m_kDefenseItemSortType.kSortTypeMap = new Dictionary<int, List<long>>();
        m_kAllItemSortType.kSortTypeMap = new Dictionary<int, List<long>>();
        for (int i = 0; i < 12; ++i)
        {
            List<long> sortList = new List<long>();
            m_kAllItemSortType.kSortTypeMap.Add(i, sortList);

            sortList = new List<long>();
            m_kDefenseItemSortType.kSortTypeMap.Add(i, sortList);
        }

        m_kEnhanceMaterialsSortType.kSortTypeMap = new Dictionary<int, List<long>>();
        // Materials use only keys 0 to 7: 0 is acquire time, 1 is the grouped order, and 2 to 4
        // and 5 to 7 are the two sets of three star tiers built by EnhanceMaterialsSort2.
        for (int i = 0; i < 8; ++i)
        {
            List<long> sortList = new List<long>();
            m_kEnhanceMaterialsSortType.kSortTypeMap.Add(i, sortList);
        }
    }

    /// <summary>
    /// Empties items, pets, the per-slot lists, the Take and collection lists, and the materials.
    /// Equipment pages, evolution stones and all sort lists are left as they are. Pages may
    /// therefore still hold guids of removed items, which the getters look up and treat as missing.
    /// Sort lists keep the old guids until the next Sort or EquipPageSort clears them.
    /// </summary>
    public void RemoveAll()
    {
        m_lWeaponItemList.Clear();
        m_lHeadItemList.Clear();
        m_lBodyItemList.Clear();
        m_kTakeItemList.Clear();
        m_kPetMasterList.Clear();
        m_lPantsItemList.Clear();
        m_kInventoryItemMap.Clear();                                                                
        m_kInventoryPetMap.Clear();
        m_kEnhanceMaterialsList.Clear();
    }

    // 아이템 리스트 세팅 { // 2015.09.12
    public void AddItem(AfItemData a_kItem)
    {
        // Null items and already-known guids are ignored. Adding the same guid twice keeps the
        // first object and never repeats the guid in a per-slot list.
        if (a_kItem == null)
        {
            return;
        }

        if (m_kInventoryItemMap.ContainsKey(a_kItem.m_lGuid))
        {
            return;
        }

        m_kInventoryItemMap.Add(a_kItem.m_lGuid, a_kItem);

        // Routes the guid by index range: below 10000 to weapon, below 20000 to head, below 30000
        // to body, below 40000 to pants, and anything else to body. For example, index 25012 goes
        // to m_lBodyItemList, and index 41000 also goes there through the else branch.
        if (10000 > a_kItem.m_iIndex)
        {
            m_lWeaponItemList.Add(a_kItem.m_lGuid);
        }
        else if (20000 > a_kItem.m_iIndex)
        {
            m_lHeadItemList.Add(a_kItem.m_lGuid);
        }
        else if (30000 > a_kItem.m_iIndex)
        {
            m_lBodyItemList.Add(a_kItem.m_lGuid);
        }
        else if (40000 > a_kItem.m_iIndex)
        {
            m_lPantsItemList.Add(a_kItem.m_lGuid);
        }
        else
        {
            m_lBodyItemList.Add(a_kItem.m_lGuid);
        }

        // Runs the item's stored level through SetItemLv so its derived stats are filled in on
        // arrival. This must come after the map insert, because SetItemLv looks the guid up and
        // does nothing if it is absent.
        SetItemLv(a_kItem.m_lGuid, (int)a_kItem.m_iLv);
    }

    public void SetItemLv(long a_lItemGuid, int a_iLv)
    {
        // Unknown guids are ignored, and nothing else changes.
        if (!m_kInventoryItemMap.ContainsKey(a_lItemGuid))
        {
            return;
        }

        AfItemData kItemData = m_kInventoryItemMap[a_lItemGuid];
        // Caps the level at m_iMaxLv before storing it: a level of 35 with a maximum of 30 is
        // stored and used as 30. No lower bound is applied.
        if (a_iLv > kItemData.m_iMaxLv)
        {
            a_iLv = kItemData.m_iMaxLv;
        }

        kItemData.m_iLv = a_iLv;
        // Attack, HP and run speed are recomputed from the item's stored per-level values through
        // AfMathmatics.GetValueByLevel with the capped level, so after this call they match m_iLv.
        kItemData.m_iAttack = AfMathmatics.GetValueByLevel(kItemData.m_svAttack, kItemData.m_iMaxLv, kItemData.m_iLv);
        kItemData.m_iHp = AfMathmatics.GetValueByLevel(kItemData.m_svHp, kItemData.m_iMaxLv, kItemData.m_iLv);
        kItemData.m_iRunSpeed = AfMathmatics.GetValueByLevel(kItemData.m_svRunSpeed, kItemData.m_iMaxLv, kItemData.m_iLv);
        // Food exp grows linearly with the capped level: a base of 12 at level 5 gives 60.
        kItemData.m_fFoodExp = kItemData.m_fBaseFoodExp * a_iLv;
    }

    public void RemoveItem(long a_lItemGuid)
    {
        // 이런아이템이 있으면 찾아서 지운다.
        if (m_kInventoryItemMap.ContainsKey(a_lItemGuid))
        {
            // Removes the item from the map first, then searches each per-slot list, because which
            // list holds the guid is not recorded. Equipment pages and sort lists keep the guid
            // until they are changed or rebuilt.
            m_kInventoryItemMap.Remove(a_lItemGuid);

            // 다 체크해서 지운다.
            for (int i = 0; i < m_lWeaponItemList.Count; ++i)
            {
                if (a_lItemGuid == m_lWeaponItemList[i])
                {
                    // List.Remove deletes only the first occurrence, which is enough because
                    // AddItem never inserts a guid twice. The break ends the scan right after the
                    // list is modified.
                    m_lWeaponItemList.Remove(a_lItemGuid);
                    break;
                }
            }

            for (int i = 0; i < m_lHeadItemList.Count; ++i)
            {
                if (a_lItemGuid == m_lHeadItemList[i])
                {
                    m_lHeadItemList.Remove(a_lItemGuid);
                    break;
                }
            }

            for (int i = 0; i < m_lBodyItemList.Count; ++i)
            {
                if (a_lItemGuid == m_lBodyItemList[i])
                {
                    m_lBodyItemList.Remove(a_lItemGuid);
                    break;
                }
            }

            for (int i = 0; i < m_lPantsItemList.Count; ++i)
            {
                if (a_lItemGuid == m_lPantsItemList[i])
                {
                    m_lPantsItemList.Remove(a_lItemGuid);
                    break;
                }
            }
        }
    }

    // 펫아이템 리스트 세팅 { // 2015.09.12
    public void AddPet(AfPetData a_kPetData)
    {
        // Null pets and guids already in the map are ignored, so the first object stored for a
        // guid stays.
        if (a_kPetData == null)
        {
            return;
        }

        if (m_kInventoryPetMap.ContainsKey(a_kPetData.m_lGuid))
        {
            return;
        }

        m_kInventoryPetMap.Add(a_kPetData.m_lGuid, a_kPetData);

        // Applies the pet's stored level through SetPetLv, which needs the pet to be in the map
        // already.
        SetPetLv(a_kPetData.m_lGuid, (int)a_kPetData.m_iLv);
    }

    public void SetPetLv(long a_lPetGuid, int a_iLv)
    {
        // Unknown guids are ignored.
        if (!m_kInventoryPetMap.ContainsKey(a_lPetGuid))
        {
            return;
        }

        AfPetData kPetData = m_kInventoryPetMap[a_lPetGuid];

        // This class only resolves the guid. It hands the pet object and the requested level to
        // the global pet data table, which does the level work.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv(kPetData, a_iLv);
    }

    public void RemovePet(long a_lPetGuid)
    {
        // Removes the pet only from the pet map. Equipment page slots 4 and 5 and the sort lists
        // keep the guid until they are changed or rebuilt.
        if (m_kInventoryPetMap.ContainsKey(a_lPetGuid))
        {
            m_kInventoryPetMap.Remove(a_lPetGuid);
        }
    }

    // TakeBook 아이템 리스트 세팅 { // 2015.09.12
    public void AddTakeItem(int a_iItemIndex)
    {
        // Defaults the new entry to unread (m_bNew true).
        AddTakeItem(a_iItemIndex, true);
    }
    public void AddTakeItem(int a_iItemIndex, bool a_bNew)
    {
        // Duplicate indices are ignored along with their flag: re-adding an index keeps its
        // current m_bNew instead of resetting it.
        for (int i = 0; i < m_kTakeItemList.Count; ++i)
        {
            if (m_kTakeItemList[i].m_iIndex == a_iItemIndex)
            {
                return;
            }
        }

        AfTakeInfo kInfo = new AfTakeInfo();
        kInfo.m_bNew = a_bNew;
        kInfo.m_iIndex = a_iItemIndex;
        m_kTakeItemList.Add(kInfo);
    }
    /// <summary>
    /// Changes only the first entry with the index. An unknown index does nothing and does not
    /// create an entry.
    /// </summary>
    public void SetTakeItem(int a_iItemIndex, bool a_bNew)
    {
        for (int i = 0; i < m_kTakeItemList.Count; ++i)
        {
            if (m_kTakeItemList[i].m_iIndex == a_iItemIndex)
            {
                m_kTakeItemList[i].m_bNew = a_bNew;
                break;
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one unread entry falls in the requested group. True means something
    /// in that group is still marked new.
    /// </summary>
    public bool IsReadTakeItem(int a_iEquipType)
    {
        bool bIsRead = false;

        for (int k = 0; k < m_kTakeItemList.Count; ++k)
        {
            int i = 0;
            // Maps the item index to a group: below 10000 is 0, below 20000 is 1, below 30000 is
            // 2, below 40000 is 3, 40000 to 49999 is 2, and 50000 or more is 4. For example, index
            // 45000 counts toward group 2 in this method.
            if (m_kTakeItemList[k].m_iIndex < 10000)
            {
                i = 0;
            }
            else if (m_kTakeItemList[k].m_iIndex < 20000)
            {
                i = 1;
            }
            else if (m_kTakeItemList[k].m_iIndex < 30000)
            {
                i = 2;
            }
            else if (m_kTakeItemList[k].m_iIndex < 40000)
            {
                i = 3;
            }
            else if (m_kTakeItemList[k].m_iIndex < 50000)
            {
                i = 2;
            }
            else
            {
                i = 4;
            }
            if (i == a_iEquipType && m_kTakeItemList[k].m_bNew)
            {
                bIsRead = true;
                break;
            }
        }

        return bIsRead;
    }


    /// <summary>
    /// Clears m_bNew on every entry in the requested group, not just the first. The ranges below
    /// 40000 match IsReadTakeItem; in this method 40000 to 49999 falls in group 3, and 50000 or
    /// more in group 4.
    /// </summary>
    public void ReadTakeItem(int a_iEquipType)
    {
        for (int k = 0; k < m_kTakeItemList.Count; ++k )
        {
            int i = 0;
            if (m_kTakeItemList[k].m_iIndex < 10000)
            {
                i = 0;
            }
            else if (m_kTakeItemList[k].m_iIndex < 20000)
            {
                i = 1;
            }
            else if (m_kTakeItemList[k].m_iIndex < 30000)
            {
                i = 2;
            }
            else if (m_kTakeItemList[k].m_iIndex < 40000)
            {
                i = 3;
            }
            else if (m_kTakeItemList[k].m_iIndex < 50000)
            {
                i = 3;
            }
            else
            {
                i = 4;
            }
            if (i == a_iEquipType)
            {
                m_kTakeItemList[k].m_bNew = false;
            }

        }
    }

    /// <summary>
    /// Marks every Take entry as read, items and pets alike.
    /// </summary>
    public void AllNewClearTakeItem()
    {
        for (int i = 0; i < m_kTakeItemList.Count; ++i )
        {
            m_kTakeItemList[i].m_bNew = false;
        }
    }

    /// <summary>
    /// Linear scan over the Take list that stops at the first entry with the index.
    /// </summary>
    public bool IsTakeItem(int a_iItemIndex)
    {
        bool bIsTake = false;

        for (int i = 0; i < m_kTakeItemList.Count; ++i)
        {
            if (a_iItemIndex == m_kTakeItemList[i].m_iIndex)
            {
                bIsTake = true;
                break;
            }
        }

        return bIsTake;
    }

    /// <summary>
    /// Returns false both for an unknown index and for a known index that has been read. Pair it
    /// with IsTakeItem to tell those two cases apart.
    /// </summary>
    public bool IsTakeItemNew(int a_iItemIndex)
    {
        bool bIsTakeNew = false;

        for (int i = 0; i < m_kTakeItemList.Count; ++i)
        {
            if (a_iItemIndex == m_kTakeItemList[i].m_iIndex)
            {
                bIsTakeNew = m_kTakeItemList[i].m_bNew;
                break;
            }
        }

        return bIsTakeNew;
    }

    // NEW 아이템 숫자 체크 2015- 09-17  
    public int GetTakeItemNewCount()
    {
        // Counts unread entries whose index is below 50000.
        int iCount = 0;

        for (int i = 0; i < m_kTakeItemList.Count; ++i )
        {
            if (m_kTakeItemList[i].m_iIndex < 50000 && m_kTakeItemList[i].m_bNew == true)
            {
                iCount++;
            }
        }

        return iCount;
    }

    /// <summary>
    /// Counts unread entries whose index is strictly above 50000. An entry with index exactly 50000
    /// is counted neither here nor by GetTakeItemNewCount.
    /// </summary>
    public int GetTakePetNewCount()
    {
        int iCount = 0;

        for (int i = 0; i < m_kTakeItemList.Count; ++i)
        {
            if (m_kTakeItemList[i].m_iIndex > 50000 && m_kTakeItemList[i].m_bNew == true)
            {
                iCount++;
            }
        }

        return iCount;
    }

    // 도감 넣기 { // 2015.09.12
    public void AddPetMasterBook(int a_iIndex)
    {
        // Appends without a duplicate check, so repeated calls store the index again. IsPetMaster
        // still answers true either way.
        m_kPetMasterList.Add(a_iIndex);
    }

    /// <summary>
    /// Linear scan that stops at the first match.
    /// </summary>
    public bool IsPetMaster(int a_iMaster)
    {
        bool bIsPet = false;
        for (int i = 0; i < m_kPetMasterList.Count; ++i)
        {
            if (m_kPetMasterList[i] == a_iMaster)
            {
                bIsPet = true;
                break;
            }
        }

        return bIsPet;
    }
    #endregion

    #region material

    /// <summary>
    /// No null or duplicate-uid check is made. Lookup and removal act on the first entry with a
    /// given uid.
    /// </summary>
    public void AddEnhanceMaterials(AfEnhanceMaterialsData a_kData)
    {
        m_kEnhanceMaterialsList.Add(a_kData);
    }

    /// <summary>
    /// Finds the first entry with the uid and removes it by position. An unknown uid leaves the
    /// list unchanged.
    /// </summary>
    public void RemoveEnhanceMaterials(long a_luid)
    {
        int iIndex = -1;
        for (int i = 0; i < m_kEnhanceMaterialsList.Count; ++i)
        {
            if (m_kEnhanceMaterialsList[i].m_lUid == a_luid)
            {
                iIndex = i;
                break;
            }
        }
        if (0 <= iIndex)
        { 
            m_kEnhanceMaterialsList.RemoveAt(iIndex);
        }
    }

    /// <summary>
    /// Returns the first entry with the uid, or null when none matches. The material sort helpers
    /// call this for every uid and read fields from the result without a null check.
    /// </summary>
    public AfEnhanceMaterialsData GetEnhanceMaterialsData(long a_luid)
    {
        AfEnhanceMaterialsData kData = null;

        for (int i = 0; i < m_kEnhanceMaterialsList.Count; ++i)
        {
            if (m_kEnhanceMaterialsList[i].m_lUid == a_luid)
            {
                kData = m_kEnhanceMaterialsList[i];
                break;
            }
        }

        return kData;
    }

    public int GetEnhanceMaterialsCount()
    {
        return m_kEnhanceMaterialsList.Count;
    }

    /// <summary>
    /// Counts the materials whose m_bNew is still set.
    /// </summary>
    public int GetEnhanceMaterialsNewCount()
    {
        int iNewCount = 0;
        for (int i = 0; i < m_kEnhanceMaterialsList.Count; ++i)
        {
            if (m_kEnhanceMaterialsList[i].m_bNew == true)
            {
                iNewCount++;
            }
        }

        return iNewCount;
    }

    /// <summary>
    /// Clears m_bNew on every material.
    /// </summary>
    public void ReadAllEnhanceMaterials()
    {
        for (int i = 0; i < m_kEnhanceMaterialsList.Count; ++i)
        {
            m_kEnhanceMaterialsList[i].m_bNew = false;
        }
    }
    #endregion

    #region Sort

    // Sort { // 2015.09.12
    public void Sort()
    {
        // RemoveSort must run first, because every pass below only inserts or appends. The passes
        // then rebuild every sort list, treating gear and pets equipped on any of the five pages
        // as equipped.
        RemoveSort();

        WeaponSort(true);
        DefenseTypeSort(true);
        PetSort(true);
        NotEquipPetSort();
        DefenseSort();
        ItemAllSort();
        EnhanceMaterialsSort();
    }

    //현재장착된 펫만 소트를 한다. - 2015.09.19 
    public void EquipPageSort()
    {
        // Same rebuild as Sort, except that WeaponSort, DefenseTypeSort and PetSort treat only the
        // current page (m_iEquipPage) as equipped. Gear or pets equipped on other pages are then
        // sorted with the rest. DefenseSort and ItemAllSort still gather equipped items from all
        // five pages.
        RemoveSort();
        
        WeaponSort(false);
        DefenseTypeSort(false);
        PetSort(false);

        NotEquipPetSort();
        
        DefenseSort();
        ItemAllSort();

        EnhanceMaterialsSort();
    }

    /// <summary>
    /// Clears the lists in place instead of replacing them, so lists handed out earlier by the
    /// Get...SortList methods see the rebuilt contents. If ExpSort has installed its own key 9
    /// list, that list is the one cleared.
    /// </summary>
    void RemoveSort()
    {
        for (int i = 0; i < 6; ++i)
        {
            // Sort type 5 does not exist in m_kItemSortMap; skipping it matches the constructor.
            if (i == 5)
            {
                continue;
            }
            AfSortType sortType = m_kItemSortMap[i];

            for (int j = 0; j < 12; ++j )
            {
                sortType.kSortTypeMap[j].Clear();
            }
        }

        for (int i = 0; i < 12; ++i)
        {
            var sortList = m_kAllItemSortType.kSortTypeMap[i];
            sortList.Clear();

            sortList = m_kDefenseItemSortType.kSortTypeMap[i];
            sortList.Clear();

            sortList = m_kNotEquipPetSort.kSortTypeMap[i];
            sortList.Clear();
        }

        for (int i = 0; i < 8; ++i)
        {
            var sortList = m_kEnhanceMaterialsSortType.kSortTypeMap[i];
            sortList.Clear();
        }
    }

    /// <summary>
    /// Orders the weapon list into the 12 keys of sort type 0. Weapons that are neither base nor
    /// equipped are inserted by value into keys 0, 2, 3, 4, 8, 9 and 11 and grouped into keys 1, 5
    /// and 10. Afterwards every equipped weapon is pushed to the front of all 12 keys, so keys 6
    /// and 7 receive only the equipped weapons.
    /// </summary>
    void WeaponSort(bool a_bAllEquip)
    {
        // Temporary buckets keyed by element 1 to 6. An item whose first attribute is outside 1 to
        // 6 makes the kSort lookup throw KeyNotFoundException.
        Dictionary<int, List<long>> kSort = new Dictionary<int, List<long>>();

        for (int i = 1; i < 7; ++i)
        {
            List<long> kList = new List<long>();
            kSort.Add(i, kList);
        }

        List<long> lPetEvolutionList = new List<long>();

        List<AfItemData> kEquipItemList = new List<AfItemData>();

        // With a_bAllEquip, the slot-0 weapon of every page counts as equipped, each guid once.
        // Otherwise only the current page's weapon counts.
        if (a_bAllEquip)
        {
            // 현재 장착된 페이지의 아이템.
            for (int i = 0; i < 5; ++i)
            {
                AfItemData kItem = GetEquipItem(i, 0);

                if (kItem == null)
                {
                    continue;
                }

                // Two pages may hold the same weapon. Dropping the duplicate keeps it from being
                // pushed to the front of the keys twice.
                bool bUpdate = false;
                for (int j = 0; j < kEquipItemList.Count; ++j)
                {
                    if (kEquipItemList[j].m_lGuid == kItem.m_lGuid)
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (!bUpdate)
                {
                    kEquipItemList.Add(kItem);
                }
            }
        }
        else
        {
            // 현재 장착 아이템.
            AfItemData item = GetEquipItem(0);
            if (item != null)
            {
                kEquipItemList.Add(item);
            }

        }
        
        // Always sort type 0, the weapon sort type. It is a variable only because the sort calls
        // take it as an argument.
        int iItemType = 0;
        for (int i = 0; i < m_lWeaponItemList.Count; ++i)
        {
            long lGuid = m_lWeaponItemList[i];

            // Negative guids are skipped.
            if (0 > lGuid)
            {
                continue;
            }

            // The indexer throws KeyNotFoundException if the guid is no longer in the map, so
            // RemoveItem must already have taken it out of the weapon list. The null test below
            // catches only a null value stored under the key.
            AfItemData kItem = m_kInventoryItemMap[lGuid];

            if (kItem == null)
            {
                continue;
            }

            // Base items are left out of every weapon ordering, including the equipped block added
            // at the front at the end.
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItem.m_iIndex))
            {
                continue;
            }

            bool bUpdate = false;
            for (int j = 0; j < kEquipItemList.Count; ++j )
            {
                if (kEquipItemList[j].m_lGuid == lGuid)
                {
                    bUpdate = true;
                    break;
                }
            }

            // Equipped weapons are skipped here and added to the front of all keys after the loop,
            // so they are not placed twice.
            if (bUpdate)
            {
                continue;
            }

            //sortType 0
            SortType(iItemType, 0, lGuid, (int)kItem.m_iAttack);
            
            //sortType 1.장착된 아이템 처리.
            if (kItem.m_bFavor == true)
            {
                // Favored weapons go to the front of key 1 and others to the back. Because each
                // favored weapon is inserted at index 0, favored weapons end up in reverse list
                // order: favored A then favored B gives [B, A, unfavored...].
                m_kItemSortMap[iItemType].kSortTypeMap[1].Insert(0, lGuid);
            }
            else
            {
                m_kItemSortMap[iItemType].kSortTypeMap[1].Add(lGuid);
            }

            //sortType 2.
            SortType(iItemType, 3, lGuid, (int)kItem.m_iLv);
            //sortType 3.
            SortType(iItemType, 4, lGuid, kItem.m_iGradeType);

            //sortType 4.
            SortType(iItemType, 8, lGuid, kItem.m_iPercentSellCoin);
            //sortType 5.
            SortType(iItemType, 9, lGuid, (int)kItem.m_fFoodExp);
            //sortType 6.
            SortType(iItemType, 2, lGuid, kItem.m_iAcquireTime);

            //sortType 7.
            // 아이템 진화 타입 검사후 정렬
            kItem.m_iEvolveType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(0, kItem.m_lGuid);
            // The evolve type decides key 10: type 1 goes to the front, type 2 goes to the back,
            // and type 0 is held back and pushed in front of both after the loop. Any other value
            // is left out of key 10. The fetched type is also stored on the item as m_iEvolveType.
            switch (kItem.m_iEvolveType)
            {
                case 0:  lPetEvolutionList.Add(kItem.m_lGuid);                            break;
                case 1:  m_kItemSortMap[iItemType].kSortTypeMap[10].Insert(0, lGuid);   break;
                case 2:  m_kItemSortMap[iItemType].kSortTypeMap[10].Add(lGuid);         break;
            }

            //sortType 8.
            if (kItem.m_iAttributeTypeList.Count > 0)
            {
                // Buckets by the first attribute only. Items with an empty attribute list stay out
                // of key 5.
                kSort[kItem.m_iAttributeTypeList[0]].Add(lGuid);
            }
            //sortType 9.
            SortType(iItemType, 11, lGuid, kItem.m_iCost);
        }

        // Fills key 5 bucket by bucket, elements 1 to 6 in order, with each bucket ordered by
        // grade descending. Key 5 therefore groups weapons by element first.
        for (int i = 1; i < 7; ++i )
        {

            ItemElementSortGrade(kSort[i], m_kItemSortMap[iItemType].kSortTypeMap[5]);
        }

        // Each type-0 guid is inserted at index 0 in turn. They end up in front of the type-1
        // block, in reverse of the order they were found.
        for (int i = 0; i < lPetEvolutionList.Count; ++i)
        {
            m_kItemSortMap[iItemType].kSortTypeMap[10].Insert(0, lPetEvolutionList[i]);
        }

        // Pushes each equipped weapon onto the front of every key, so the weapon collected last
        // ends up first. With pages holding weapons A then B, every key starts [B, A, ...]. The
        // hard-coded sort type 0 is the same one iItemType holds.
        for (int i = 0; i < kEquipItemList.Count; ++i )
        {
            for (int j = 0; j < 12; ++j )
            {
                if (!MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kEquipItemList[i].m_iIndex))
                {
                    m_kItemSortMap[0].kSortTypeMap[j].Insert(0, kEquipItemList[i].m_lGuid);
                }
            }
        }
    }

    /// <summary>
    /// Insertion-sorts one element bucket by grade descending into a scratch list, then appends
    /// that list to a_kList, so repeated calls leave the buckets one after another. An item goes
    /// before the first entry with a strictly lower grade, so equal grades keep their input order.
    /// Grades 60, 130, 60 in that order come out as 130, 60, 60.
    /// </summary>
    void ItemElementSortGrade(List<long> a_kElementList, List<long> a_kList)
    {
        List<long> kList = new List<long>();

        for (int i = 0; i < a_kElementList.Count; ++i)
        {
            // The indexer throws for a guid missing from the item map. Every guid here was read
            // from the item map earlier in the same pass.
            AfItemData kItemData = m_kInventoryItemMap[a_kElementList[i]];

            //인벤에서 들어온거는 null처리
            int iIndex = -1;
            for (int j = 0; j < kList.Count; ++j)
            {
                AfItemData kData = m_kInventoryItemMap[kList[j]];

                if (null == kData)
                {
                    continue;
                }

                if ( kItemData.m_iGradeType > kData.m_iGradeType )
                {
                    /// 60 > .. 130
                    iIndex = j;
                    break;
                }
            }

            if (iIndex == -1)
            {
                kList.Add(kItemData.m_lGuid);
            }
            else
            {
                kList.Insert(iIndex, kItemData.m_lGuid);
            }
        }

        for (int i = 0; i < kList.Count; ++i)
        {
            a_kList.Add(kList[i]);
        }
    }

    /// <summary>
    /// Same grade insertion as ItemElementSortGrade, but grades are read from the pet map. Grades
    /// 2, 5, 5 come out as 5, 5, 2, with the two 5s in input order.
    /// </summary>
    void PetElementSortGrade(List<long> a_kElementList, List<long> a_kList)
    {
        List<long> kList = new List<long>();

        for (int i = 0; i < a_kElementList.Count; ++i)
        {
            AfPetData kItemData = m_kInventoryPetMap[a_kElementList[i]];

            //인벤에서 들어온거는 null처리
            int iIndex = -1;
            for (int j = 0; j < kList.Count; ++j)
            {
                AfPetData kData = m_kInventoryPetMap[kList[j]];

                if (null == kData)
                {
                    continue;
                }

                if ( kItemData.m_iGradeType > kData.m_iGradeType )
                {
                    /// 60 > .. 130
                    iIndex = j;
                    break;
                }
            }

            if (iIndex == -1)
            {
                kList.Add(kItemData.m_lGuid);
            }
            else
            {
                kList.Insert(iIndex, kItemData.m_lGuid);
            }
        }

        for (int i = 0; i < kList.Count; ++i)
        {
            a_kList.Add(kList[i]);
        }
    }

    /// <summary>
    /// Runs once per defense slot, j from 1 to 3, filling sort types 1 (head), 2 (body) and 3
    /// (pants) from the matching per-slot list. Unlike WeaponSort it uses key 7 for HP instead of
    /// key 0 for attack. It fills key 6 with items grouped by m_iEquipType in place of the element
    /// and evolve keys, so keys 0, 5 and 10 receive only equipped items.
    /// </summary>
    void DefenseTypeSort(bool a_bAllEquip)
    {

        // Buckets keyed by m_iEquipType 1 to 3. An item whose m_iEquipType is outside that range
        // makes the lookup below throw KeyNotFoundException. The buckets are shared across the
        // three slot passes and emptied after each one.
        Dictionary<int, List<long>> kSort = new Dictionary<int, List<long>>();

        for (int i = 1; i < 4; ++i)
        {
            List<long> kList = new List<long>();
            kSort.Add(i, kList);
        }

        for (int j = 1; j < 4; ++j)
        {
            int iItemType = 0;
            List<long> lItemList = null;

            List<AfItemData> kEquipItemList = new List<AfItemData>();
            // Collects the equipped item in slot j on every page, or only on the current page when
            // a_bAllEquip is false, each guid once.
            if (a_bAllEquip)
            {
                // 현재 장착된 페이지의 아이템.
                for (int i = 0; i < 5; ++i)
                {
                    AfItemData kItem = GetEquipItem(i, j);

                    if (kItem == null)
                    {
                        continue;
                    }

                    bool bUpdate = false;
                    for (int k = 0; k < kEquipItemList.Count; ++k)
                    {
                        if (kEquipItemList[k].m_lGuid == kItem.m_lGuid)
                        {
                            bUpdate = true;
                            break;
                        }
                    }

                    if (!bUpdate)
                    {
                        kEquipItemList.Add(kItem);
                    }
                }
            }
            else
            {
                // GetEquipItem(j) reads the current page's slot j. It is called twice: once to
                // test for null and once to add.
                if (GetEquipItem(j) != null)
                {
                    kEquipItemList.Add(GetEquipItem(j));
                }
            }

            // Slot j and sort type share the same number, so slot 1 feeds sort type 1 from
            // m_lHeadItemList, and likewise for body and pants.
            switch (j)
            { 
                case 1: iItemType = 1; lItemList = m_lHeadItemList; break;
                case 2: iItemType = 2; lItemList = m_lBodyItemList; break;
                case 3: iItemType = 3; lItemList = m_lPantsItemList; break;
            }
            
            for (int i = 0; i < lItemList.Count; ++i)
            {
                long lGuid = lItemList[i];

                if (0 > lGuid)
                {
                    continue;
                }

                // Throws KeyNotFoundException for a listed guid that is missing from the map, as
                // in WeaponSort.
                AfItemData kItem = m_kInventoryItemMap[lGuid];

                if (kItem == null)
                {
                    continue;
                }

                if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItem.m_iIndex))
                {
                    continue;
                }

                bool bUpdate = false;
                for (int k = 0; k < kEquipItemList.Count; ++k)
                {
                    if (kEquipItemList[k].m_lGuid == lGuid)
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (bUpdate)
                {
                    continue;
                }
                //sortType 0
                SortType(iItemType, 7, lGuid, (int)kItem.m_iHp);
    
                //sortType 1.장착된 아이템 처리.
                if (kItem.m_bFavor == true)
                {
                    m_kItemSortMap[iItemType].kSortTypeMap[1].Insert(0, lGuid);
                }
                else
                {
                    m_kItemSortMap[iItemType].kSortTypeMap[1].Add(lGuid);
                }

                //sortType 2.
                SortType(iItemType, 3, lGuid, (int)kItem.m_iLv);
                //sortType 3.
                SortType(iItemType, 4, lGuid, kItem.m_iGradeType);

                //sortType 4.
                SortType(iItemType, 8, lGuid, kItem.m_iPercentSellCoin);
                //sortType 5.
                SortType(iItemType, 9, lGuid, (int)kItem.m_fFoodExp);
                //sortType 6.
                SortType(iItemType, 2, lGuid, kItem.m_iAcquireTime);
                //sortType 9.
                SortType(iItemType, 11, lGuid, kItem.m_iCost);

                // Buckets by equip type so that key 6 can list the items grouped as type 1, then
                // 2, then 3.
                kSort[kItem.m_iEquipType].Add(lGuid);
            }
            // Moves each bucket onto the back of key 6 and then clears it, because kSort is reused
            // by the next slot's pass.
            for (int i = 1; i < 4; ++i)
            {
                List<long> list = kSort[i];
                for (int k = 0; k < list.Count; ++k)
                {
                    m_kItemSortMap[iItemType].kSortTypeMap[6].Add(list[k]);
                }
                list.Clear();
            }
            // Equipped items of this slot go to the front of all 12 keys of this sort type, and
            // the one collected last ends up first.
            for (int i = 0; i < kEquipItemList.Count; ++i)
            {
                for (int h = 0; h < 12; ++h)
                {
                    if (!MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kEquipItemList[i].m_iIndex))
                    {
                        m_kItemSortMap[iItemType].kSortTypeMap[h].Insert(0, kEquipItemList[i].m_lGuid);
                    }
                }
            }
        }


    }

    /// <summary>
    /// Builds sort type 4 from the pet map. Pets in slots 4 and 5 of the pages considered are left
    /// out of the value passes and then placed at the front of all 12 keys, so equipped pets lead
    /// every pet ordering this method builds.
    /// </summary>
    void PetSort(bool a_bAllEquip)
    {
        Dictionary<int, List<long>> kSort = new Dictionary<int, List<long>>();

        for (int i = 1; i < 7; ++i)
        {
            List<long> kList = new List<long>();
            kSort.Add(i, kList);
        }
        // 장착된펫은 리스트에 나오면 안되서 거른다. { // 2015.09.12
        List<long> kRemovePetList = new List<long>();

        for (int j = 0; j < 5; ++j)
        {
            // When a_bAllEquip is false, only the page m_iEquipPage is read.
            if (a_bAllEquip == false)
            {
                if (j != m_iEquipPage)
                {
                    continue;
                }
            }

            // Slots 4 and 5 of each page hold the pet guids.
            List<long> list = m_kEquipPageMap[j];

            // Only positive guids count as equipped, since 0 marks an empty slot. A pet equipped
            // on two pages is collected once.
            if (list[4] > 0)
            {
                long removeGuid = list[4];

                bool bUpdate = false;
                for (int i = 0; i < kRemovePetList.Count; ++i)
                {
                    if (kRemovePetList[i] == removeGuid)
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (!bUpdate)
                {
                    kRemovePetList.Add(removeGuid);
                }
            }

            if (list[5] > 0)
            {
                long removeGuid2 = list[5];

                bool bUpdate = false;
                for (int i = 0; i < kRemovePetList.Count; ++i)
                {
                    if (kRemovePetList[i] == removeGuid2)
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (!bUpdate)
                {
                    kRemovePetList.Add(removeGuid2);
                }
            }
        }

		List<long> lPetEvolutionList = new List<long> ();

        // 펫 소트 타입 0 ~ 10  { // 2015.09.12
        foreach( KeyValuePair<long, AfPetData> kPair in m_kInventoryPetMap )
        {
            // Walks the pet map itself rather than a per-slot list. Pets added directly through
            // the public map are included, and the order follows the dictionary's enumeration.
            AfPetData kPetData = kPair.Value;

            if (kPetData == null)
            {
                continue;
            }

            bool bUpdate = false;
            for (int i = 0; i < kRemovePetList.Count; ++i)
            {
                if (kPetData.m_lGuid == kRemovePetList[i])
                {
                    bUpdate = true;
                    break;
                }
            }

            if (bUpdate)
            {
                continue;
            }

            long lGuid = kPetData.m_lGuid;
            // Pets always use sort type 4.
            int iItemType = 4;
            //sortType 0
            PetSortType(iItemType, 0, lGuid, (int)kPetData.m_iAttack);
            //sortType 1.장착된 아이템 처리.
            if (kPetData.m_bFavor == true)
            {
                // Favored pets are pushed to the front of key 1 one at a time, so they appear in
                // reverse enumeration order ahead of the rest.
                m_kItemSortMap[iItemType].kSortTypeMap[1].Insert(0, lGuid);
            }
            else
            {
                m_kItemSortMap[iItemType].kSortTypeMap[1].Add(lGuid);
            }            
            //sortType 2.
            PetSortType(iItemType, 2, lGuid, (int)kPetData.m_iAcquireTime);
            //sortType 3.
            PetSortType(iItemType, 3, lGuid, (int)kPetData.m_iLv);
            //sortType 4.
            PetSortType(iItemType, 4, lGuid, kPetData.m_iGradeType);
            //sortType 5. 굳이 필요 없어보임. ElementSortType
            //sortType 6. 굳이 필요 없어보임. TotalSortType
            //sortType 7.
            PetSortType(iItemType, 7, lGuid, (int)kPetData.m_iAddCharHp);
            //sortType 8.
            PetSortType(iItemType, 8, lGuid, (int)kPetData.m_iPercentSellCoin);
            //sortType 9.
            PetSortType(iItemType, 9, lGuid, (int)kPetData.m_fPercentFoodExp);
            // sortType 10. 굳이 필요 없어보임. 
            //sortType 11.
            PetSortType(iItemType, 11, lGuid, kPetData.m_iCost);
		
			// 펫 진화 타입 검사후 정렬
			int iEvolveType = MonoSingletonPersistent<AfGlobalData> .Instance .m_kUtility .GetEvolutionType( 4 , kPetData .m_lGuid );
			// Same evolve grouping as WeaponSort: type 1 goes to the front, type 2 to the back,
			// and type 0 to the front after the loop; other values skip key 10. Unlike WeaponSort,
			// the result is not stored on the pet.
			switch( iEvolveType )
			{
				case 0 : lPetEvolutionList .Add( kPetData .m_lGuid ); break;
				case 1 : m_kItemSortMap[iItemType].kSortTypeMap[10].Insert(0, lGuid); break;
				case 2 : m_kItemSortMap[iItemType].kSortTypeMap[10].Add(lGuid); break;
			}
        
            //attribute
            if (kPetData.m_iAttributeTypeList.Count > 0)
            {
                // The first attribute must be 1 to 6, the keys of kSort, or the lookup throws
                // KeyNotFoundException.
                kSort[kPetData.m_iAttributeTypeList[0]].Add(lGuid);
            }

            // Key 6 is the unsorted list: every non-equipped pet in map enumeration order.
            m_kItemSortMap[iItemType].kSortTypeMap[6].Add(lGuid);
        }

        // Key 5 receives element buckets 1 to 6 in turn, each ordered by grade descending.
        for (int i = 1; i < 7; ++i )
        {
            PetElementSortGrade(kSort[i], m_kItemSortMap[4].kSortTypeMap[5]);
        }

        for (int i = 0; i < lPetEvolutionList.Count; ++i)
        {
            m_kItemSortMap[4].kSortTypeMap[10].Insert(0, lPetEvolutionList[i]);
        }

        // Every equipped pet is pushed to the front of all 12 keys, so the pet collected last ends
        // up first. If page 0 holds pets P1 and P2 in slots 4 and 5, every key starts [P2, P1,
        // ...].
        for (int j = 0; j < 12; ++j)
        {
            for (int i = 0; i < kRemovePetList.Count; ++i)
            {
                m_kItemSortMap[4].kSortTypeMap[j].Insert(0, kRemovePetList[i]);
            }
        }
    }

    /// <summary>
    /// Builds m_kNotEquipPetSort from every pet in the map, using the same keys as PetSort. No pet
    /// is treated as equipped, so pets in slots 4 and 5 are sorted among the rest instead of
    /// leading.
    /// </summary>
    void NotEquipPetSort()
    {
        Dictionary<int, List<long>> kSort = new Dictionary<int, List<long>>();

        for (int i = 1; i < 7; ++i)
        {
            List<long> kList = new List<long>();
            kSort.Add(i, kList);
        }

        List<long> lPetEvolutionList = new List<long>();

        // 펫 소트 타입 0 ~ 10  { // 2015.09.12
        foreach (KeyValuePair<long, AfPetData> kPair in m_kInventoryPetMap)
        {
            AfPetData kPetData = kPair.Value;

            if (kPetData == null)
            {
                continue;
            }

            long lGuid = kPetData.m_lGuid;
            // iItemType is passed along, but NotEquipPetSortType always writes to
            // m_kNotEquipPetSort and never reads it.
            int iItemType = 4;
            //sortType 0
            NotEquipPetSortType(iItemType, 0, lGuid, (int)kPetData.m_iAttack);
            //sortType 1.장착된 아이템 처리.
            if (kPetData.m_bFavor == true)
            {
                m_kNotEquipPetSort.kSortTypeMap[1].Insert(0, lGuid);
            }
            else
            {
                m_kNotEquipPetSort.kSortTypeMap[1].Add(lGuid);
            }
            //sortType 2.
            NotEquipPetSortType(iItemType, 2, lGuid, (int)kPetData.m_iAcquireTime);
            //sortType 3.
            NotEquipPetSortType(iItemType, 3, lGuid, (int)kPetData.m_iLv);
            //sortType 4.
            NotEquipPetSortType(iItemType, 4, lGuid, kPetData.m_iGradeType);
            //sortType 5. 굳이 필요 없어보임. ElementSortType
            //sortType 6. 굳이 필요 없어보임. TotalSortType
            //sortType 7.
            NotEquipPetSortType(iItemType, 7, lGuid, (int)kPetData.m_iAddCharHp);
            //sortType 8.
            NotEquipPetSortType(iItemType, 8, lGuid, (int)kPetData.m_iPercentSellCoin);
            //sortType 9.
            NotEquipPetSortType(iItemType, 9, lGuid, (int)kPetData.m_fPercentFoodExp);
            // sortType 10. 굳이 필요 없어보임. 
            //sortType 11.
            NotEquipPetSortType(iItemType, 11, lGuid, kPetData.m_iCost);
		
			// 펫 진화 타입 검사후 정렬
			int iEvolveType = MonoSingletonPersistent<AfGlobalData> .Instance .m_kUtility .GetEvolutionType( 4 , kPetData .m_lGuid );
			switch( iEvolveType )
			{
				case 0 : lPetEvolutionList .Add( kPetData .m_lGuid ); break;
				case 1 : m_kNotEquipPetSort.kSortTypeMap[10].Insert(0, lGuid); break;
				case 2 : m_kNotEquipPetSort.kSortTypeMap[10].Add(lGuid); break;
			}
        
            //attribute
            if (kPetData.m_iAttributeTypeList.Count > 0)
            {
                kSort[kPetData.m_iAttributeTypeList[0]].Add(lGuid);
            }

            // Key 6 lists every pet in map enumeration order.
            m_kNotEquipPetSort.kSortTypeMap[6].Add(lGuid);
        }

        for (int i = 1; i < 7; ++i )
        {
            PetElementSortGrade(kSort[i], m_kNotEquipPetSort.kSortTypeMap[5]);
        }

        for (int i = 0; i < lPetEvolutionList.Count; ++i)
        {
            m_kNotEquipPetSort.kSortTypeMap[10].Insert(0, lPetEvolutionList[i]);
        }
    }

    /// <summary>
    /// Builds m_kDefenseItemSortType, one ordering over head, body and pants together, in three
    /// passes. The first inserts unequipped non-base items by value, the second puts favored items
    /// and evolve type 0 items in front, and the last puts equipped items in front of those. Keys
    /// 0, 5 and 6 are not filled.
    /// </summary>
    void DefenseSort()
    {
        List<long> kDefenseItemList = new List<long>();

        // 현재 장착된 페이지의 아이템.
        for (int i = 0; i < 5; ++i)
        {
            // Gathers slots 1 to 5 of all five pages, so the pet guids in slots 4 and 5 are
            // gathered too. The last pass counts them only if the item map holds them.
            List<long> kPageItemList = m_kEquipPageMap[i];

            //1번부터 하는 이유는 무기는 제외시키기 위함.
            for (int j = 1; j < kPageItemList.Count; ++j)
            {
                bool bCheck = true;

                for (int k = 0; k < kDefenseItemList.Count; ++k)
                {
                    if (kPageItemList[j] == kDefenseItemList[k])
                    {
                        bCheck = false;
                        break;
                    }
                }

                // Keeps only positive guids, each once.
                if (bCheck && kPageItemList[j] > 0)
                {
                    kDefenseItemList.Add(kPageItemList[j]);
                }
            }
        }

        // First pass, over head, then body, then pants. Items from all three lists are merged into
        // the same keys by value.
        for (int i = 1; i < 4; i++)
        {
            List<long> lList = null;

            switch (i)
            {
                case 1:      lList = m_lHeadItemList;       break;
                case 2:      lList = m_lBodyItemList;       break;
                case 3:      lList = m_lPantsItemList;       break;
            }

            if (null == lList)
            {
                continue;
            }
            // 처음 경장비 리스트 저장.
            for (int j = 0; j < lList.Count; ++j)
            {
                long lGuid = lList[j];
                if (0 > lGuid)
                {
                    continue;
                }

                AfItemData kItem = m_kInventoryItemMap[lGuid];
                if (kItem == null)
                {
                    continue;
                }

                if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItem.m_iIndex))
                {
                    continue;
                }

                bool bUpdate = false;
                for (int k = 0; k < kDefenseItemList.Count; ++k)
                {
                    if (kItem.m_lGuid == kDefenseItemList[k])
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (bUpdate)
                {
                    continue;
                }

                //sortType 0
                AllSortType(0, 7, kItem.m_lGuid, (int)kItem.m_iHp);

                //sortType 1.장착된 아이템 리프레쉬 해줘야해서 0~3까지는 위에서 처리.
                if (kItem.m_bFavor == false)
                {
                    // Non-favored items are appended to key 1 in list order here. The second pass
                    // adds the favored ones at the front.
                    m_kDefenseItemSortType.kSortTypeMap[1].Add(kItem.m_lGuid);
                }

                //sortType 5.
                AllSortType(0, 2, kItem.m_lGuid, kItem.m_iAcquireTime);
                //sortType 2.
                AllSortType(0, 3, kItem.m_lGuid, (int)kItem.m_iLv);
                //sortType 3.
                AllSortType(0, 4, kItem.m_lGuid, kItem.m_iGradeType);
                //sortType 4.
                AllSortType(0, 8, kItem.m_lGuid, kItem.m_iPercentSellCoin);
                //sortType 5.
                AllSortType(0, 9, kItem.m_lGuid, (int)kItem.m_fFoodExp);
                //sortType 9.
                AllSortType(0, 11, kItem.m_lGuid, kItem.m_iCost);

                // sortType 7.
                // 아이템 진화 타입 검사후 정렬
                kItem.m_iEvolveType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(0, kItem.m_lGuid);
                // Type 1 goes to the front of key 10 and type 2 to the back. Type 0 is handled in
                // the second pass.
                switch (kItem.m_iEvolveType)
                {
                    case 1: m_kDefenseItemSortType.kSortTypeMap[10].Insert(0, lGuid); break;
                    case 2: m_kDefenseItemSortType.kSortTypeMap[10].Add(kItem.m_lGuid); break;
                }
            }
        }

        // Second pass, over pants, then body, then head. It inserts favored items at the front of
        // key 1 and evolve type 0 items at the front of key 10. Because each insert goes to index
        // 0, head items end up first, and each list's items end up in reverse order.
        for (int i = 3; 0 < i; --i)
        {
            List<long> lList = null;

            switch (i)
            {
                case 1: lList = m_lHeadItemList; break;
                case 2: lList = m_lBodyItemList; break;
                case 3: lList = m_lPantsItemList; break;
            }

            if (null == lList)
            {
                continue;
            }

            for (int j = 0; j < lList.Count; ++j)
            {
                long lGuid = lList[j];
                if (0 > lGuid)
                {
                    continue;
                }

                AfItemData kItem = m_kInventoryItemMap[lGuid];
                if (kItem == null)
                {
                    continue;
                }

                bool bUpdate = false;
                for (int k = 0; k < kDefenseItemList.Count; ++k)
                {
                    if (kItem.m_lGuid == kDefenseItemList[k])
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (bUpdate)
                {
                    continue;
                }

                //sortType 1.장착된 아이템 처리.
                if (kItem.m_bFavor == true)
                {
                    m_kDefenseItemSortType.kSortTypeMap[1].Insert(0, kItem.m_lGuid);
                }

                //sortType 7.
                // 아이템 진화 타입 검사후 정렬
                kItem.m_iEvolveType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEvolutionType(0, kItem.m_lGuid);
                switch (kItem.m_iEvolveType)
                {
                    case 0: m_kDefenseItemSortType.kSortTypeMap[10].Insert(0, lGuid); break;
                }
            }
        }

        // The last pass pushes equipped defense items to the front of every filled key, handling
        // equip type 3 first. Type 1 items therefore end up in front, then type 2, then type 3.
        // Guids gathered from slots 4 and 5 reach this pass too, and count only if the item map
        // holds them.
        for(int i = 3; i >= 1; --i)
        {
            for (int j = 0; j < kDefenseItemList.Count; ++j)
            {
                if (m_kInventoryItemMap.ContainsKey(kDefenseItemList[j]))
                {
                    AfItemData kItem = m_kInventoryItemMap[kDefenseItemList[j]];
                    if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItem.m_iIndex))
                    {
                        continue;
                    }

                    if (kItem.m_iEquipType == i)
                    {
                        m_kDefenseItemSortType.kSortTypeMap[7 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[1 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[2 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[8 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[3 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[4 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[9 ].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[10].Insert(0, kItem.m_lGuid);
                        m_kDefenseItemSortType.kSortTypeMap[11].Insert(0, kItem.m_lGuid);
                    }
                }
            }
        }
    }
    

    /// <summary>
    /// Builds m_kAllItemSortType over all four gear lists with the same three-pass pattern as
    /// DefenseSort. The first pass inserts by value into keys 3, 4, 9 and 11 and appends
    /// non-favored items to key 1. The second puts favored items at the front of key 1. The last
    /// puts equipped items at the front of keys 1, 3, 4, 9, 10 and 11.
    /// </summary>
    void ItemAllSort()
    {
        List<long> kAllEqupItemList = new List<long>();

        // 현재 장착된 페이지의 아이템.
        for (int i = 0; i < 5; ++i)
        {
            List<long> kPageItemList = m_kEquipPageMap[i];

            // Every slot 0 to 5 of every page is gathered, zeros included, each value once.
            for (int j = 0; j < kPageItemList.Count; ++j)
            {
                bool bCheck = true;

                for (int k = 0; k < kAllEqupItemList.Count; ++k)
                {
                    if (kPageItemList[j] == kAllEqupItemList[k])
                    {
                        bCheck = false;
                        break;
                    }
                }

                if (bCheck)
                {
                    kAllEqupItemList.Add(kPageItemList[j]);
                }
            }
        }
        for (int i = 0; i < 4; ++i)
        {
            List<long> lList = null;

            switch (i)
            {
                case 0: lList = m_lWeaponItemList;      break;
                case 1: lList = m_lHeadItemList;        break;
                case 2: lList = m_lBodyItemList;        break;
                case 3: lList = m_lPantsItemList;       break;
            }

            if (null == lList)
            {
                continue;
            }

            for (int j = 0; j < lList.Count; ++j)
            {
                long lGuid = lList[j];
                if (0 > lGuid)
                {
                    continue;
                }

                AfItemData kItem = m_kInventoryItemMap[lGuid];
                if (kItem == null)
                {
                    continue;
                }

                if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItem.m_iIndex))
                {
                    continue;
                }

                bool bUpdate = false;
                for (int k = 0; k < kAllEqupItemList.Count; ++k)
                {
                    if (kItem.m_lGuid == kAllEqupItemList[k])
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (bUpdate)
                {
                    continue;
                }
                                
                //sortType 1.장착된 아이템 리프레쉬 해줘야해서 0~3까지는 위에서 처리.
                if (kItem.m_bFavor == false)
                {
                    m_kAllItemSortType.kSortTypeMap[1].Add(kItem.m_lGuid);
                }
                //sortType 2.
                AllSortType(1, 3, kItem.m_lGuid, (int)kItem.m_iLv);
                //sortType 3.
                AllSortType(1, 4, kItem.m_lGuid, kItem.m_iGradeType);
                //sortType 9.
                AllSortType(1, 9, kItem.m_lGuid, (int)kItem.m_fFoodExp);
                //sortType 9.
                AllSortType(1, 11, kItem.m_lGuid, kItem.m_iCost);
            }
        }


        // Walks pants, body, head, then weapon, inserting favored items at the front of key 1.
        // Weapon favorites therefore end up first, and each list's items end up in reverse order.
        for (int i = 3; i >= 0; --i)
        {
            List<long> lList = null;

            switch (i)
            {
                case 0: lList = m_lWeaponItemList;      break;
                case 1: lList = m_lHeadItemList;        break;
                case 2: lList = m_lBodyItemList;        break;
                case 3: lList = m_lPantsItemList;       break;
            }

            if (null == lList)
            {
                continue;
            }

            for (int j = 0; j < lList.Count; ++j)
            {
                long lGuid = lList[j];
                if (0 > lGuid)
                {
                    continue;
                }

                AfItemData kItem = m_kInventoryItemMap[lGuid];
                if (kItem == null)
                {
                    continue;
                }

                bool bUpdate = false;
                for (int k = 0; k < kAllEqupItemList.Count; ++k)
                {
                    if (kItem.m_lGuid == kAllEqupItemList[k])
                    {
                        bUpdate = true;
                        break;
                    }
                }

                if (bUpdate)
                {
                    continue;
                }

                //sortType 1.장착된 아이템 처리.
                if (kItem.m_bFavor == true)
                {
                    m_kAllItemSortType.kSortTypeMap[1].Insert(0, kItem.m_lGuid);
                }
            }
        }

        // Equipped non-base gear goes to the front, equip type 3 first, so after this pass type 0
        // leads, then types 1, 2 and 3. Key 10 holds only these equipped items.
        for( int i = 3; i >= 0; --i)
        {
            for (int j = 0; j < kAllEqupItemList.Count; ++j)
            {
                if (m_kInventoryItemMap.ContainsKey(kAllEqupItemList[j]))
                {
                    AfItemData kItem = m_kInventoryItemMap[kAllEqupItemList[j]];
                    if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItem.m_iIndex))
                    {
                        continue;
                    }
                    if (kItem.m_iEquipType == i)
                    {
                        m_kAllItemSortType.kSortTypeMap[1 ].Insert(0, kItem.m_lGuid);
                        m_kAllItemSortType.kSortTypeMap[3 ].Insert(0, kItem.m_lGuid);
                        m_kAllItemSortType.kSortTypeMap[4 ].Insert(0, kItem.m_lGuid);
                        m_kAllItemSortType.kSortTypeMap[9 ].Insert(0, kItem.m_lGuid);
                        m_kAllItemSortType.kSortTypeMap[10].Insert(0, kItem.m_lGuid);
                        m_kAllItemSortType.kSortTypeMap[11].Insert(0, kItem.m_lGuid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Descending insertion by one criterion, into the defense sort type when a_iType is 0 and into
    /// the all-items sort type for any other value. The new guid goes before the first entry whose
    /// value is strictly lower, so equal values keep arrival order. With HP values [500, 300, 300],
    /// a new 300 lands at index 3, after both existing 300s.
    /// </summary>
    void AllSortType(int a_iType, int a_iSortType, long a_lGuid, int a_iSortValue)
    {
        List<long> kList;
        if ( a_iType == 0 )
        {
            kList = m_kDefenseItemSortType.kSortTypeMap[a_iSortType];
        }
        else
        {
            kList = m_kAllItemSortType.kSortTypeMap[a_iSortType];
        }

        if (kList == null)
        {
            return;
        }

        int iIndex = -1;
        for (int j = 0; j < kList.Count; ++j)
        {
            // Each compared entry is read back from the item map by guid, which throws for a guid
            // no longer in the map.
            AfItemData kItem = m_kInventoryItemMap[kList[j]];
            if (null == kItem)
            {
                continue;
            }

            int iValue = 0;
            // A sort key without a case leaves iValue at 0, so any positive new value is inserted
            // at the front.
            switch(a_iSortType)
            {
                case 7:          iValue = (int)kItem.m_iHp                   ; break;
                case 3:          iValue = (int)kItem.m_iLv                   ; break;
                case 4:          iValue = (int)kItem.m_iGradeType            ; break;
                case 9:          iValue = (int)kItem.m_fFoodExp              ; break;
                case 2:          iValue = (int)kItem.m_iAcquireTime          ; break;
                case 8:          iValue = (int)kItem.m_iPercentSellCoin      ; break;
                case 11:         iValue = (int)kItem.m_iCost                 ; break;
            }

            if ( a_iSortValue > iValue )
            {
                /// 60 > .. 130
                iIndex = j;
                break;
            }
        }

        if (iIndex == -1)
        {
            kList.Add(a_lGuid);
        }
        else
        {
            kList.Insert(iIndex, a_lGuid);
        }
    }

    /// <summary>
    /// Same descending insertion as AllSortType, but into m_kItemSortMap[a_iItemType], comparing
    /// against values read back from the item map. For attack values [80, 50], a new 60 gives [80,
    /// 60, 50]. A sort type without a case, such as 1 or 10, compares against 0.
    /// </summary>
    void SortType(int a_iItemType, int a_iSortType, long a_lGuid, int a_iSortValue)
    {
        AfSortType sortType = m_kItemSortMap[a_iItemType];
        List<long> list = sortType.kSortTypeMap[a_iSortType];
        if (list == null)
        {
            return;
        }

        int iIndex = -1;
        for (int j = 0; j < list.Count; ++j)
        {
            AfItemData kItem = m_kInventoryItemMap[list[j]];
            if (null == kItem)
            {
                continue;
            }

            int iValue = 0;
            switch(a_iSortType)
            {
                case 0:          iValue = (int)kItem.m_iAttack               ; break;
                case 7:          iValue = (int)kItem.m_iHp                   ; break;
                case 3:          iValue = (int)kItem.m_iLv                   ; break;
                case 4:          iValue = (int)kItem.m_iGradeType            ; break;
                case 8:          iValue = (int)kItem.m_iPercentSellCoin      ; break;
                case 9:          iValue = (int)kItem.m_fFoodExp              ; break;
                case 2:          iValue = (int)kItem.m_iAcquireTime          ; break;
                case 11:         iValue = (int)kItem.m_iCost                 ; break;
                default:
                    break;
            }

            if (a_iSortValue > iValue)
            {
                /// 60 > .. 130
                iIndex = j;
                break;
            }
        }

        if (iIndex == -1)
        {
            list.Add(a_lGuid);
        }
        else
        {
            list.Insert(iIndex, a_lGuid);
        }
    }

    /// <summary>
    /// Pet version of SortType: compared values are read from the pet map. Key 7 means
    /// m_iAddCharHp, and key 9 means m_fPercentFoodExp truncated to int, so 12.9 compares as 12.
    /// </summary>
    void PetSortType(int a_iItemType, int a_iSortType, long a_lGuid, int a_iSortValue)
    {
        AfSortType sortType = m_kItemSortMap[a_iItemType];
        List<long> list = sortType.kSortTypeMap[a_iSortType];
        if (list == null)
        {
            return;
        }

        int iIndex = -1;
        for (int j = 0; j < list.Count; ++j)
        {
            AfPetData kItem = m_kInventoryPetMap[list[j]];
            if (null == kItem)
            {
                continue;
            }

            int iValue = 0;
            switch(a_iSortType)
            {
                case 0:          iValue = (int)kItem.m_iAttack               ; break;
                case 2:          iValue = (int)kItem.m_iAcquireTime          ; break;
                case 3:          iValue = (int)kItem.m_iLv                   ; break;
                case 4:          iValue = (int)kItem.m_iGradeType            ; break;
                case 7:          iValue = (int)kItem.m_iAddCharHp            ; break;
                case 9:          iValue = (int)kItem.m_fPercentFoodExp       ; break;
                case 8:          iValue = (int)kItem.m_iPercentSellCoin      ; break;
                case 11:         iValue = (int)kItem.m_iCost                 ; break;
                default: break;
            }

            if (a_iSortValue > iValue)
            {
                /// 60 > .. 130
                iIndex = j;
                break;
            }
        }

        if (iIndex == -1)
        {
            list.Add(a_lGuid);
        }
        else
        {
            list.Insert(iIndex, a_lGuid);
        }
    }

    /// <summary>
    /// Same insertion as PetSortType, but always into m_kNotEquipPetSort. a_iItemType is not read.
    /// </summary>
    void NotEquipPetSortType(int a_iItemType, int a_iSortType, long a_lGuid, int a_iSortValue)
    {
        List<long> list = m_kNotEquipPetSort.kSortTypeMap[a_iSortType];
        if (list == null)
        {
            return;
        }

        int iIndex = -1;
        for (int j = 0; j < list.Count; ++j)
        {
            AfPetData kItem = m_kInventoryPetMap[list[j]];
            if (null == kItem)
            {
                continue;
            }

            int iValue = 0;
            switch(a_iSortType)
            {
                case 0:          iValue = (int)kItem.m_iAttack               ; break;
                case 2:          iValue = (int)kItem.m_iAcquireTime          ; break;
                case 3:          iValue = (int)kItem.m_iLv                   ; break;
                case 4:          iValue = (int)kItem.m_iGradeType            ; break;
                case 7:          iValue = (int)kItem.m_iAddCharHp            ; break;
                case 9:          iValue = (int)kItem.m_fPercentFoodExp       ; break;
                case 8:          iValue = (int)kItem.m_iPercentSellCoin      ; break;
                case 11:         iValue = (int)kItem.m_iCost                 ; break;
                default: break;
            }

            if (a_iSortValue > iValue)
            {
                /// 60 > .. 130
                iIndex = j;
                break;
            }
        }

        if (iIndex == -1)
        {
            list.Add(a_lGuid);
        }
        else
        {
            list.Insert(iIndex, a_lGuid);
        }
    }

    /// <summary>
    /// Fills material key 0 by acquire time, newest first, and key 1 as grouped blocks, then runs
    /// EnhanceMaterialsSort2 for keys 2 to 7. The three groups come from
    /// GetEnhanceMaterialsTypeList: types 0, 1 and 2, split by index range.
    /// </summary>
    void EnhanceMaterialsSort()
    {
        // Holds material uids. The variable is reused for key 1 further down.
        List<long> lPetList = m_kEnhanceMaterialsSortType.kSortTypeMap[0];
        for (int i = 0; i < m_kEnhanceMaterialsList.Count; ++i)
        {
            // Passes m_lUid and m_iAcquireTime with sort mode 0, so key 0 ends with the largest
            // acquire time first.
            EnhanceMaterialsSortType(0, lPetList, m_kEnhanceMaterialsList[i].m_lUid, m_kEnhanceMaterialsList[i].m_iAcquireTime);
        }

        lPetList = m_kEnhanceMaterialsSortType.kSortTypeMap[1];

        // Star buckets 0 to 2. kFavorList collects type 1 materials in list order, and kExpList
        // holds type 0 materials ordered by m_iValue descending.
        Dictionary<int, List<long>> kFavorList = new Dictionary<int, List<long>>();
        Dictionary<int, List<long>> kExpList   = new Dictionary<int, List<long>>();
        for (int i = 0; i < 3; ++i)
        {
            kFavorList.Add(i, new List<long>());
            kExpList.Add(i, new List<long>());
        }

        for (int i = 0; i < 3; ++i)
        {
            Dictionary<int, List<long>> kStarList = new Dictionary<int, List<long>>();
            for (int j = 0; j < 3; ++j)
            {
                List<long> list = new List<long>();
                kStarList.Add(j, list);
            }

            List<long> lList = GetEnhanceMaterialsTypeList(i);

            // Type 2 materials are inserted straight into key 1 by value. Everything inserted
            // later goes in front of them.
            if (i == 2)
            {
                for (int j = 0; j < lList.Count; ++j)
                {
                    AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(lList[j]);

                    EnhanceMaterialsSortType(1, lPetList, kData.m_lUid, kData.m_iValue);
                }
                continue;
            }
            else
            {
                for (int j = 0; j < lList.Count; ++j)
                {
                    AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(lList[j]);
                    
                    // Reads m_StarList[0] and [1], so each material needs at least two star
                    // entries. Bucket 2 takes 1 in the first entry or 2 in the second; bucket 1
                    // takes 3 first or 4 second; bucket 0 takes the rest. For [3, 2] the first
                    // test matches through the second entry, so the material goes to bucket 2.
                    if (kData.m_StarList[0] == 1 || kData.m_StarList[1] == 2)
                    {
                        kStarList[2].Add(lList[j]);
                    }
                    else if (kData.m_StarList[0] == 3 || kData.m_StarList[1] == 4)
                    {
                        kStarList[1].Add(lList[j]);
                    }
                    else
                    {
                        kStarList[0].Add(lList[j]);
                    }
                }

                for (int j = 0; j < 3; ++j)
                {
                    for (int k = 0; k < kStarList[j].Count; ++k)
                    {
                        AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(kStarList[j][k]);
                        if (i == 1)
                        {
                            kFavorList[j].Add(kData.m_lUid);
                        }
                        else
                        {
                            EnhanceMaterialsSortType(1, kExpList[j], kData.m_lUid, kData.m_iValue);
                        }
                    }
                }
            }
        }

        // Each bucket is copied backwards with Insert(0), which keeps the bucket's own order. A
        // bucket enumerated later lands in front of one enumerated earlier.
        foreach( KeyValuePair<int, List<long>> kPair in kFavorList)
        {
            List<long> lList = kPair.Value;

            for (int i = lList.Count - 1; 0 <= i; --i)
            {
                lPetList.Insert(0, lList[i]);
            }
        }


        // Type 0 blocks are inserted after the type 1 blocks, so they end up in front of them. Key
        // 1 reads: type 0 blocks, then type 1 blocks, then type 2 materials by value.
        foreach (KeyValuePair<int, List<long>> kPair in kExpList)
        {
            List<long> lList = kPair.Value;

            for (int i = lList.Count - 1; 0 <= i; --i)
            {
                lPetList.Insert(0, lList[i]);
            }
        }

        EnhanceMaterialsSort2();
    }

    /// <summary>
    /// Returns a new list of uids for one index group: type 0 below 70100, type 1 from 70100 to
    /// 70299, and type 2 from 70300 up. Any other a_iType returns an empty list. Index 70250 is
    /// included for a_iType 1 but not for 0 or 2.
    /// </summary>
    List<long> GetEnhanceMaterialsTypeList(int a_iType)
    {
        List<long> list = new List<long>();
        for (int i = 0; i < m_kEnhanceMaterialsList.Count; ++i)
        {
            if (m_kEnhanceMaterialsList[i].m_iIndex < 70100 && a_iType == 0)
            {
                list.Add(m_kEnhanceMaterialsList[i].m_lUid);
            }
            else if (70100 <= m_kEnhanceMaterialsList[i].m_iIndex && m_kEnhanceMaterialsList[i].m_iIndex < 70300 && a_iType == 1)
            {
                list.Add(m_kEnhanceMaterialsList[i].m_lUid);
            }
            else if (70300 <= m_kEnhanceMaterialsList[i].m_iIndex && a_iType == 2)
            {
                list.Add(m_kEnhanceMaterialsList[i].m_lUid);
            }
        }

        return list;
    }

    /// <summary>
    /// Builds three star tiers twice. lGList takes every type 0 material plus the type 1 and 2
    /// materials with m_iKind 1; lSList takes the remaining type 1 and 2 materials. Keys 5, 6 and 7
    /// put lSList first and lGList after; keys 2, 3 and 4 put lGList first and lSList after. Each
    /// material appears once in every key.
    /// </summary>
    void EnhanceMaterialsSort2()
    {
        List<long> lSList = new List<long>();
        List<long> lGList = new List<long>();
        // lRemoveList holds lSList entries that miss the current tier, and lSortList holds lGList
        // entries that miss it. Both are cleared for each tier.
        List<long> lRemoveList    = new List<long>();
        List<long> lSortList = new List<long>();
        
        //g타입과 S1을 미리 리스트에 저장

        List<long> list = GetEnhanceMaterialsTypeList(0);
        for (int i = 0; i < list.Count; ++ i)
        {
            lGList.Add(list[i]);
        }

        list = GetEnhanceMaterialsTypeList(1);
        for (int i = 0; i < list.Count; ++i)
        {
            AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(list[i]);

            if (kData.m_iKind == 1)
            {
                lGList.Add(list[i]);
            }
            else
            {
                lSList.Add(list[i]);
            }
        }

        list = GetEnhanceMaterialsTypeList(2);
        for (int i = 0; i < list.Count; ++i)
        {
            AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(list[i]);

            if (kData.m_iKind == 1)
            {
                lGList.Add(list[i]);
            }
            else
            {
                lSList.Add(list[i]);
            }
        }

        // i is the tier: 0 matches 1 in the first star entry or 2 in the second, 1 matches 3 or 4,
        // and 2 matches 5 or 6.
        for (int i = 0; i < 3; ++i)
        {
            List<long> lSortList2 = null;
            lRemoveList.Clear();
            switch (i)
            {
                case 0: lSortList2 = m_kEnhanceMaterialsSortType.kSortTypeMap[5]; break;
                case 1: lSortList2 = m_kEnhanceMaterialsSortType.kSortTypeMap[6]; break;
                case 2: lSortList2 = m_kEnhanceMaterialsSortType.kSortTypeMap[7]; break;
            }

            //S1,S2,S3 리스트에서 알맞은거 처리한후 ExpType은 나머지 리스트에 일단 저장
            for (int j = 0; j < lSList.Count; ++j)
            {
                AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(lSList[j]);
                // A material with index 70500 or above is sorted by value into every tier,
                // whatever its stars.
                if (kData.m_iIndex >= 70500)
                {
                    EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                    continue;                    
                }
                
                switch (i)
                {
                    case 0:
                        {
                            if (kData.m_StarList[0] == 1 || kData.m_StarList[1] == 2)
                            {
                                EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                            }
                            else
                            {
                                lRemoveList.Add(lSList[j]);
                            }
                            break;
                        }
                    case 1:
                        {
                            if (kData.m_StarList[0] == 3 || kData.m_StarList[1] == 4)
                            {
                                EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                            }
                            else
                            {
                                lRemoveList.Add(lSList[j]);
                            }
                            break;
                        }
                    case 2:
                        {

                            if (kData.m_StarList[0] == 5 || kData.m_StarList[1] == 6)
                            {
                                EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                            }
                            else
                            {
                                lRemoveList.Add(lSList[j]);
                            }
                            break;
                        }
                }
            }

            //나머지 리스트에 있는것을 추가시킨다.
            for (int j = 0; j < lRemoveList.Count; ++j)
            {
                // Non-matching lSList entries follow the value-sorted block in list order, and
                // then all of lGList is appended unsorted.
                lSortList2.Add(lRemoveList[j]);
            }

            //g타입 추가
            for (int j = 0; j < lGList.Count; ++j)
            {
                lSortList2.Add(lGList[j]);
            }


            // The second half switches the target to keys 2, 3 and 4 for the same tier.
            lSortList.Clear();
            switch(i)
            {
                case 0: lSortList2 = m_kEnhanceMaterialsSortType.kSortTypeMap[2]; break;
                case 1: lSortList2 = m_kEnhanceMaterialsSortType.kSortTypeMap[3]; break;
                case 2: lSortList2 = m_kEnhanceMaterialsSortType.kSortTypeMap[4]; break;
            }
            //g타입 S3이전에 ExpType 추가
            for (int j = 0; j < lGList.Count; ++j)
            {
                AfEnhanceMaterialsData kData = GetEnhanceMaterialsData(lGList[j]);

                // lGList entries with m_iType above 0 are sorted by value into every tier. The
                // rest are sorted only when their stars match the tier.
                if (0 < kData.m_iType)
                {
                    EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                }
                else 
                {
                    switch(i)
                    {
                        case 0:
                            {
                                if (kData.m_StarList[0] == 1 || kData.m_StarList[1] == 2)
                                {
                                    EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                                }
                                else
                                {
                                    lSortList.Add(lGList[j]);
                                }
                                break;
                            }
                        case 1:
                            {
                                if (kData.m_StarList[0] == 3 || kData.m_StarList[1] == 4)
                                {
                                    EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                                }
                                else
                                {
                                    lSortList.Add(lGList[j]);
                                }
                                break;
                            }
                        case 2:
                            {

                                if (kData.m_StarList[0] == 5 || kData.m_StarList[1] == 6)
                                {
                                    EnhanceMaterialsSortType(1, lSortList2, kData.m_lUid, kData.m_iValue);
                                }
                                else
                                {
                                    lSortList.Add(lGList[j]);
                                }
                                break;
                            }
                    }
                }
            }
            
            //유니크 앞에 추가
            for (int j = 0; j < lSortList.Count; ++j)
            {
                // Non-matching lGList entries follow the sorted block, and then every lSList entry
                // is appended in list order.
                lSortList2.Add(lSortList[j]);
            }

            //유니크 앞에 추가
            for(int j = 0; j < lSList.Count; ++j)
            {
                lSortList2.Add(lSList[j]);
            }
        }
    }


    /// <summary>
    /// Descending insertion into the given list by m_iAcquireTime (mode 0) or m_iValue (mode 1);
    /// equal values keep arrival order. Every uid already in a_kList must resolve through
    /// GetEnhanceMaterialsData, because the result is read without a null check. Values 5, 9, 5
    /// inserted in turn give 9, 5, 5.
    /// </summary>
    void EnhanceMaterialsSortType(int a_iSortType, List<long> a_kList, long a_lGuid, int a_iValue)
    {
        int index = -1;
        for (int i = 0; i < a_kList.Count; ++i)
        {
            AfEnhanceMaterialsData kMaterials = GetEnhanceMaterialsData(a_kList[i]);

            // Any mode other than 0 or 1 compares against 0.
            int iValue = 0;
            switch (a_iSortType)
            {
                case 0: iValue = kMaterials.m_iAcquireTime; break;
                case 1: iValue = kMaterials.m_iValue; break;
            }

            if (a_iValue > iValue)
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            a_kList.Add(a_lGuid);
        }
        else
        {
            a_kList.Insert(index, a_lGuid);
        }
    }

    /// <summary>
    /// Rebuilds key 9 of sort type a_iEquipType as a food-exp ordering against a target element.
    /// Type 0 ranks weapons by m_fFoodExp, and any other accepted type ranks every pet by
    /// m_fPercentFoodExp. The new list replaces the old one, so a key 9 list handed out earlier
    /// stops updating. The next Sort clears this list and refills it in plain food-exp order.
    /// </summary>
    public void ExpSort(int a_iEquipType, int a_iElement)
    {
        // Head, body and pants are not ranked; the call returns without touching their lists.
        if (a_iEquipType == 1 || a_iEquipType == 2 || a_iEquipType == 3)
        {
            return;
        }

        List<long> lIndexList = null;
        // The weapon list is read directly. For pets, a snapshot of the map's keys is taken
        // instead.
        if (a_iEquipType == 0)
        {
            lIndexList = m_lWeaponItemList;
        }
        else
        { 
            // A fresh list of the pet map's keys, so the ranking loop can index pets by position.
            lIndexList = new List<long>();
            foreach (KeyValuePair<long, AfPetData> kPair in m_kInventoryPetMap)
            {
                lIndexList.Add(kPair.Key);
            }
        }
        List<long> lList = new List<long>();

        for (int i = 0; i < lIndexList.Count; ++i)
        {
            int iValue = 0;
            if (a_iEquipType == 0)
            {
                AfItemData kData = GetItemData(lIndexList[i]);
                if (kData == null)
                {
                    continue;
                }

                // Skips the base weapon by comparing its index with the base item index for slot
                // 0.
                if (kData.m_iIndex == MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItemIndex(0))
                {
                    continue;
                }

                // Reads m_iAttributeTypeList[0] without a count check, so every ranked entry needs
                // at least one attribute. A matching element scales the candidate's score by
                // m_fTypeBoundsExp.
                if (kData.m_iAttributeTypeList[0] == a_iElement)
                {
                    iValue = (int)(kData.m_fFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
                }
                else
                {
                    iValue = (int)kData.m_fFoodExp;
                }
            }
            else
            {
                AfPetData kData = GetPetData(lIndexList[i]);
                if (kData == null)
                {
                    continue;
                }

                if (kData.m_iAttributeTypeList[0] == a_iElement)
                {
                    iValue = (int)(kData.m_fPercentFoodExp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_fTypeBoundsExp);
                }
                else
                {
                    iValue = (int)kData.m_fPercentFoodExp;
                }
            }

            int iIndex = -1;
            for (int j = 0; j < lList.Count; ++j)
            {
                int iSortValue = 0;
                // Entries already placed are re-scored at each comparison, with a fixed 1.5 factor
                // for a matching element. A placed weapon with food exp 100 and the matching
                // element scores 150, and a new candidate must score more than that to go ahead of
                // it.
                if (a_iEquipType == 0)
                {
                    // Cannot be null here, because only guids that passed the null check above
                    // were added to lList.
                    AfItemData kData = GetItemData(lList[j]);

                    if (kData.m_iAttributeTypeList[0] == a_iElement)
                    {
                        iSortValue = (int)(kData.m_fFoodExp * 1.5f);
                    }
                    else
                    {
                        iSortValue = (int)kData.m_fFoodExp;
                    }
                }
                else
                {
                    AfPetData kData = GetPetData(lList[j]);

                    if (kData.m_iAttributeTypeList[0] == a_iElement)
                    {
                        iSortValue = (int)(kData.m_fPercentFoodExp * 1.5f);
                    }
                    else
                    {
                        iSortValue = (int)kData.m_fPercentFoodExp;
                    }
                }

                
                // A strictly greater score puts the candidate ahead, so equal scores keep arrival
                // order.
                if (iValue > iSortValue)
                {
                    /// 60 > .. 130
                    iIndex = j;
                    break;
                }
            }
            
            if (iIndex == -1)
            {
                lList.Add(lIndexList[i]);
            }
            else
            {
                lList.Insert(iIndex, lIndexList[i]);
            }
        } 

        // Any a_iEquipType outside 0 to 4 that reaches this line throws KeyNotFoundException,
        // because m_kItemSortMap has only keys 0 to 4.
        m_kItemSortMap[a_iEquipType].kSortTypeMap[9] = lList;
    }


    #endregion

    #region getter
    /// <summary>
    /// Looks up by guid in constant time. Overloads are chosen by argument type, so an int argument
    /// goes to the index overload below even when it holds a guid value.
    /// </summary>
    public bool IsHaveItem(long a_lGuid)
    {
        bool bHaveItem = false;
        if (m_kInventoryItemMap.ContainsKey(a_lGuid))
        {
            bHaveItem = true;
        }

        return bHaveItem;
    }

    /// <summary>
    /// Scans every item for a matching m_iIndex and stops at the first.
    /// </summary>
    public bool IsHaveItem(int a_iIndex)
    {
        bool bHaveItem = false;
        foreach (KeyValuePair<long, AfItemData> kItem in m_kInventoryItemMap)
        {
            AfItemData kItemData = kItem.Value as AfItemData;

            if (kItemData.m_iIndex == a_iIndex)
            {
                bHaveItem = true;
                break;
            }
        }

        return bHaveItem;
    }

    public bool IsHavePet(long a_lGuid)
    {
        bool bHaveItem = false;
        if (m_kInventoryPetMap.ContainsKey(a_lGuid))
        {
            bHaveItem = true;
        }

        return bHaveItem;
    }

    /// <summary>
    /// Scans every pet for a matching m_iIndex and stops at the first.
    /// </summary>
    public bool IsHavePet(int a_iIndex)
    {
        bool bHaveItem = false;
        foreach (KeyValuePair<long, AfPetData> kItem in m_kInventoryPetMap)
        {
            AfPetData kItemData = kItem.Value as AfPetData;

            if (kItemData.m_iIndex == a_iIndex)
            {
                bHaveItem = true;
                break;
            }
        }

        return bHaveItem;
    }

    // 아이템 다 가져오기.
    public List<long> GetItemList(int a_iEquipType)
    {
        // Returns the live per-slot list, not a copy, so a caller that modifies it changes the
        // inventory's own list. Any type other than 0 to 3 returns null.
        List<long> lList = null;
        switch (a_iEquipType) {
            case 0:
                {
                    lList = m_lWeaponItemList;
                    break;
                }

            case 1:
                {
                    lList = m_lHeadItemList;
                    break;
                }

            case 2:
                {
                    lList = m_lBodyItemList;
                    break;
                }

            case 3:
                {
                    lList = m_lPantsItemList;
                    break;
                }
        }

        return lList;
    }

    public int GetItemAllCount()
    {
        return m_kInventoryItemMap.Count;
    }

    /// <summary>
    /// Combined count of items, pets and materials minus a fixed 4. With 10 items, 3 pets and 2
    /// materials it returns 11, and an empty inventory gives -4.
    /// </summary>
    public int GetAllInventoryCount()
    {
        int iInvenCount = m_kInventoryItemMap.Count + m_kInventoryPetMap.Count + m_kEnhanceMaterialsList.Count - 4;

        return iInvenCount;
    }
    #endregion

    #region Setter
    /// <summary>
    /// Pages 5 and up are ignored, and m_iEquipPage keeps its old value.
    /// </summary>
    public void SetEquipPage(int a_iPage)
    {
        if (a_iPage >= 5)
        {
            return;
        }

        m_iEquipPage = a_iPage;
    }
    public int GetEquipPage()
    {
        return m_iEquipPage;
    }

    // 장비 장착 요청.
    public void SetEquipItem(int a_iEquipPage, int a_iEquipType, long a_lGuid)
    {
        // Slots 6 and higher are ignored. A guid of 0 or less means unequip, which puts the slot's
        // base item or base pet back rather than leaving the slot empty.
        if (6 <= a_iEquipType)
        {
            return;
        }

        long lGuid = 0;

        // The base index for this slot from the user base table, used only on the unequip path.
        int iBaseIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItemIndex(a_iEquipType);

        // 펫 장착 요청이면
        if (a_iEquipType == 4 ||
            a_iEquipType == 5)
        {

            // 해제당한 펫 장착 요청
            if (0 >= a_lGuid)
            {
                // iBaseIndex is an int, so GetPetData(int) finds a pet by index, returning the
                // last match in map order. If the base index is 0 or less, lGuid stays 0 and the
                // slot is cleared.
                if (0 < iBaseIndex)
                {
                    AfPetData kPetData = GetPetData(iBaseIndex);

                    // 베이스 펫.
                    if (kPetData == null)
                    {
                        return;
                    }

                    lGuid = kPetData.m_lGuid;
                }
            }
            else
            {
                // 펫 장착 요청.
                lGuid = a_lGuid;

                // A pet guid that is not in the pet map is refused, and the slot keeps its old
                // value.
                if (!m_kInventoryPetMap.ContainsKey(lGuid))
                {
                    return;
                }
            }
        }
        // 그외.
        else
        {
            // 해제당한 요청.
            if (0 >= a_lGuid)
            {
                // 베이스 장비 장착.
                AfItemData kItemData = GetItemData(iBaseIndex);

                // GetItemData(int) finds the base item by index. If no such item is owned, the
                // request is dropped and the old guid stays in the slot.
                if (kItemData == null)
                {
                    return;
                }

                lGuid = kItemData.m_lGuid;
            }
            else
            {
               lGuid =  a_lGuid;
            }

            // Both paths must end on a guid that the item map knows; otherwise the slot is left
            // unchanged.
            if (!m_kInventoryItemMap.ContainsKey(lGuid))
            {
                return;
            }
        }

        // a_iEquipPage must be 0 to 4, or the lookup throws KeyNotFoundException. Only the guid is
        // written; no sort is rebuilt.
        List<long> lList = m_kEquipPageMap[a_iEquipPage];
        lList[a_iEquipType] = lGuid;
    }

    /// <summary>
    /// Equips on the current page.
    /// </summary>
    public void SetEquipItem(int a_iEquipType, long a_lGuid)
    {
        SetEquipItem(m_iEquipPage, a_iEquipType, a_lGuid);
    }

    // 장비 해제 요청.
    public void UnEquipItem(int a_iEquipPage, int a_iEquipType)
    {
        // Sets the slot to 0 directly, with no base-item fallback. SetEquipItem with a guid of 0
        // is the path that restores the base item.
        List<long> lList = m_kEquipPageMap[a_iEquipPage];
        lList[a_iEquipType] = 0;
    }

    public void UnEquipItem(int a_iEquipType)
    {
        UnEquipItem(m_iEquipPage, a_iEquipType);
    }

    /// <summary>
    /// Returns null for an unknown guid instead of throwing.
    /// </summary>
    public AfItemData GetItemData(long a_lItemGuid)
    {
        AfItemData kItemData = null;
        if (m_kInventoryItemMap.TryGetValue(a_lItemGuid, out kItemData))
        {
            return kItemData;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Looks up by item index, not guid. Without a break, it returns the last matching item in the
    /// map's enumeration order, or null if none matches.
    /// </summary>
    public AfItemData GetItemData(int a_iItemIndex)
    {
        AfItemData kItemData = null;

        foreach (KeyValuePair<long, AfItemData> kItem in m_kInventoryItemMap)
        {
            AfItemData kNewItemData = kItem.Value as AfItemData;

            if (kNewItemData.m_iIndex == a_iItemIndex)
            {
                kItemData = kNewItemData;
            }
        }

        return kItemData;
    }

    /// <summary>
    /// Returns every item with the index, in map enumeration order, or an empty list if there is
    /// none.
    /// </summary>
    public List<AfItemData> GetIndexItemDataList(int a_iItemIndex)
    {
        List<AfItemData> kList = new List<AfItemData>();

        foreach (KeyValuePair<long, AfItemData> kItem in m_kInventoryItemMap)
        {
            AfItemData kItemData = kItem.Value as AfItemData;

            if (kItemData.m_iIndex == a_iItemIndex)
            {
                kList.Add(kItemData);
            }
        }

        return kList;
    }

    /// <summary>
    /// Counts the items that share the index, one per guid.
    /// </summary>
    public int GetItemCount(int a_iItemIndex)
    {
        int Count = 0;

        foreach (KeyValuePair<long, AfItemData> kItem in m_kInventoryItemMap)
        {
            AfItemData kItemData = kItem.Value as AfItemData;

            if (kItemData.m_iIndex == a_iItemIndex)
            {
                Count += 1;
            }
        }

        return Count;
    }

    // 펫 데이타.
    public AfPetData GetPetData(long a_lPetGuid)
    {
        // Returns null for an unknown guid.
        AfPetData kPetData = null;
        if (m_kInventoryPetMap.ContainsKey(a_lPetGuid))
        {
            kPetData = m_kInventoryPetMap[a_lPetGuid];
        }

        return kPetData;
    }

    /// <summary>
    /// Looks up by pet index and returns the last match in map enumeration order, or null.
    /// </summary>
    public AfPetData GetPetData(int a_iIndex)
    {
        AfPetData kPetData = null;

        foreach (KeyValuePair<long, AfPetData> kItem in m_kInventoryPetMap)
        {
            AfPetData kNewPetData = kItem.Value as AfPetData;

            if (kNewPetData.m_iIndex == a_iIndex)
            {
                kPetData = kNewPetData;
            }
        }

        return kPetData;
    }
    
    public List<AfPetData> GetIndexPetDataList(int a_iIndex)
    {
        List<AfPetData> kList = new List<AfPetData>();

        foreach (KeyValuePair<long, AfPetData> kItem in m_kInventoryPetMap)
        {
            AfPetData kPetData = kItem.Value as AfPetData;

            if (kPetData.m_iIndex == a_iIndex)
            {
                kList.Add(kPetData);
            }
        }

        return kList;
    }

        
    /// <summary>
    /// Returns the number of owned pets with the index.
    /// </summary>
    public int GetPetHaveCount(int a_iIndex)
    {
        int Count = 0;

        foreach (KeyValuePair<long, AfPetData> kItem in m_kInventoryPetMap)
        {
            AfPetData kPetData = kItem.Value as AfPetData;

            if (kPetData.m_iIndex == a_iIndex)
            {
                Count += 1;
            }
        }

        return Count;
    }

    /// <summary>
    /// Reads slot a_iEquipType of the current page. Slots 4 and 5 hold pet guids, and GetItemData
    /// looks those up in the item map only.
    /// </summary>
    public AfItemData GetEquipItem(int a_iEquipType)
    {
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        AfItemData kItemData = GetItemData(lList[a_iEquipType]);
        return kItemData;
    }

    public AfItemData GetEquipItem(int a_iEquipPage, int a_iEquipType)
    {
        List<long> lList = m_kEquipPageMap[a_iEquipPage];
        AfItemData kItemData = GetItemData(lList[a_iEquipType]);
        return kItemData;
    }

    /// <summary>
    /// Returns the pet in slot 4 of the current page, or null when the slot is 0 or the pet is no
    /// longer in the map.
    /// </summary>
    public AfPetData GetEquipPet_1()
    {
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        AfPetData kPetData = GetPetData(lList[4]);
        return kPetData;
    }

    /// <summary>
    /// Returns the pet in slot 5 of the current page, with the same null cases as slot 4.
    /// </summary>
    public AfPetData GetEquipPet_2()
    {
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        AfPetData kPetData = GetPetData(lList[5]);
        return kPetData;
    }

    /// <summary>
    /// Returns the pet in slot 4 of the given page, which must be 0 to 4.
    /// </summary>
    public AfPetData GetPageEquipPet_1(int a_iEquipPage)
    {
        List<long> lList = m_kEquipPageMap[a_iEquipPage];
        AfPetData kPetData = GetPetData(lList[4]);
        return kPetData;
    }

    public AfPetData GetPageEquipPet_2(int a_iEquipPage)
    {
        List<long> lList = m_kEquipPageMap[a_iEquipPage];
        AfPetData kPetData = GetPetData(lList[5]);
        return kPetData;
    }

    /// <summary>
    /// Returns the page's live six-slot list. Writing to it bypasses the checks in SetEquipItem.
    /// </summary>
    public List<long> GetEquipItemList(int a_iEquipPage)
    {
        return m_kEquipPageMap[a_iEquipPage];
    }

    /// <summary>
    /// Returns the live list owned by the sort type. Each Sort or EquipPageSort clears and refills
    /// it in place, so a held reference follows the rebuild, except a key 9 list that ExpSort has
    /// since replaced.
    /// </summary>
    public List<long> GetSortList(int a_iEquipType, int a_iSortType)
    {
        List<long> list = m_kItemSortMap[a_iEquipType].kSortTypeMap[a_iSortType];
        return list;
    }

    /// <summary>
    /// Returns the live list from m_kNotEquipPetSort; valid keys are 0 to 11.
    /// </summary>
    public List<long> GetNotEquipPetSortList(int a_iSortType)
    {
        List<long> list = m_kNotEquipPetSort.kSortTypeMap[a_iSortType];
        return list;
    }

    /// <summary>
    /// Returns the live list from m_kAllItemSortType; valid keys are 0 to 11.
    /// </summary>
    public List<long> GetAllSortList(int a_iSortType)
    {
        List<long> list = m_kAllItemSortType.kSortTypeMap[a_iSortType];
        return list;
    }

    /// <summary>
    /// Returns the live list from m_kDefenseItemSortType; valid keys are 0 to 11.
    /// </summary>
    public List<long> GetAllDefenseSortList(int a_iSortType)
    {
        List<long> list = m_kDefenseItemSortType.kSortTypeMap[a_iSortType];
        return list;
    }

    /// <summary>
    /// Returns the live material list; valid keys are 0 to 7, and any other key throws
    /// KeyNotFoundException.
    /// </summary>
    public List<long> GetMaterialsSortList(int a_iSortType)
    {
        List<long> list = this.m_kEnhanceMaterialsSortType.kSortTypeMap[a_iSortType];
        
        return list;
    }

    // NEW 아이템 숫자 체크 2015- 09-17  
    public int GetNewItemCount()
    {
        // Counts the items still flagged as new.
        int iCount = 0;

        foreach (KeyValuePair<long, AfItemData> kItem in m_kInventoryItemMap)
        {
            AfItemData kItemData = kItem.Value as AfItemData;

            if (kItemData.m_bNew == true)
            {
                iCount++;
            }
        }

        return iCount;
    }

    /// <summary>
    /// Counts the pets still flagged as new.
    /// </summary>
    public int GetNewPetCount()
    {
        int iCount = 0;

        foreach (KeyValuePair<long, AfPetData> kItem in m_kInventoryPetMap)
        {
            AfPetData kPetData = kItem.Value as AfPetData;

            if (kPetData.m_bNew == true)
            {
                iCount++;
            }
        }

        return iCount;
    }


    /// <summary>
    /// Checks every slot of every page, pet slots included, so an equipped pet guid also returns
    /// true. Returns on the first hit.
    /// </summary>
    public bool IsEquipItem(long a_lItemGuid)
    {
        bool bEquip = false;

        // 해당 아이템 장착중인지 체크.
        foreach (KeyValuePair<int, List<long>> kPair in m_kEquipPageMap)
        {
            List<long> list = kPair.Value;

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] == a_lItemGuid)
                {
                    bEquip = true;
                    return bEquip;
                }
            }
        }
        
        return bEquip;
    }

    /// <summary>
    /// The same check, limited to the current page.
    /// </summary>
    public bool IsCurrEquipItem(long a_lItemGuid)
    {
        bool bEquip = false;

        List<long> list = m_kEquipPageMap[m_iEquipPage];

        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] == a_lItemGuid)
            {
                bEquip = true;
                return bEquip;
            }
        }
        return bEquip;
    }

    //외형검사 아이템 읽음 처리 - 2015.09.17 
    public void ReadItem(long a_lGuid)
    {
        // Unknown guids are ignored.
        if (m_kInventoryItemMap.ContainsKey(a_lGuid))
        {
            AfItemData kitem = m_kInventoryItemMap[a_lGuid];
            kitem.m_bNew = false;
        }
    }

    // 아이템타입별 new 처리
    public void ReadAllItemType(int a_iEquipType)
    {
        // Clears m_bNew only for items whose own m_iEquipType equals the argument; the per-slot
        // list the item sits in is not consulted.
        foreach (KeyValuePair<long, AfItemData> kPair in m_kInventoryItemMap)
        {
            AfItemData kData = kPair.Value as AfItemData;

            if (kData.m_iEquipType == a_iEquipType)
            {
                kData.m_bNew = false;
            }
        }
    }

    // 아이템 new 모두 제거
    public void ReadAllItem()
    {
        foreach (KeyValuePair<long, AfItemData> kPair in m_kInventoryItemMap)
        {
            AfItemData kData = kPair.Value as AfItemData;
            kData.m_bNew = false;
        }
    }

    // 아이템 new 였는지 검사한다.
    public bool IsReadItem()
    {
        // Returns true if any item is still flagged new.
        bool bIsRead = false;
        foreach (KeyValuePair<long, AfItemData> kPair in m_kInventoryItemMap)
        {
            AfItemData kData = kPair.Value as AfItemData;

            if (kData.m_bNew == true)
            {
                bIsRead = true;
                break;
            }
        }

        return bIsRead;
    }

    /// <summary>
    /// The same check, limited to one equip type.
    /// </summary>
    public bool IsReadItem(int a_iEquipType)
    {
        bool bIsRead = false;
        foreach (KeyValuePair<long, AfItemData> kPair in m_kInventoryItemMap)
        {
            AfItemData kData = kPair.Value as AfItemData;

            if (kData.m_iEquipType == a_iEquipType && kData.m_bNew == true)
            {
                bIsRead = true;
                break;
            }
        }

        return bIsRead;
    }

    //외형검사 아이템 읽음 처리 - 2015.09.17 
    public void ReadPet(long a_lGuid)
    {
        if (m_kInventoryPetMap.ContainsKey(a_lGuid))
        {
            AfPetData kPet = m_kInventoryPetMap[a_lGuid];
            kPet.m_bNew = false;
        }
    }

    // 펫 new 모두 제거
    public void ReadAllPet()
    {
        foreach (KeyValuePair<long, AfPetData> kPair in m_kInventoryPetMap)
        {
            AfPetData kData = kPair.Value as AfPetData;
            kData.m_bNew = false;
        }
    }

    // 펫 new 였는지 검사한다.
    public bool IsReadPet()
    {
        bool bIsRead = false;
        foreach (KeyValuePair<long, AfPetData> kPair in m_kInventoryPetMap)
        {
            AfPetData kData = kPair.Value as AfPetData;
            if (kData.m_bNew == true)
            {
                bIsRead = true;
                break;
            }
        }

        return bIsRead;
    }

    // 모든 아이탬 코스트 총합을 가져온다. 2015.09.15 
    // 변경작업 2016.01.14
    public int GetAllEquipCost( int iEquipPage )
    {
        // Adds the costs of the gear in slots 0 to 3, leaving out base items, and of both pets,
        // which are counted without a base check. A weapon costing 5, a base head, and pets
        // costing 3 and 4 give 12.
        int a_iCost = 0;

        List<long> lList = m_kEquipPageMap[iEquipPage];

        // 기본 무기는 제외 코스트 측정
        AfItemData kItemDataWeapon = GetItemData(lList[0]);
        if (kItemDataWeapon != null && false == MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItemDataWeapon.m_iIndex))
        {
            a_iCost += kItemDataWeapon.m_iCost;
        }

        // 기본 머리 갑옷 치마는 제외 코스트 측정
        AfItemData kItemDataHead = GetItemData(lList[1]);
        if (kItemDataHead != null && false == MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItemDataHead.m_iIndex))
        {
            a_iCost += kItemDataHead.m_iCost;
        }
        AfItemData kItemDataBody = GetItemData(lList[2]);
        if (kItemDataBody != null && false == MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItemDataBody.m_iIndex))
        {
            a_iCost += kItemDataBody.m_iCost;
        }
        AfItemData kItemDataPants = GetItemData(lList[3]);
        if (kItemDataPants != null && false == MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItemDataPants.m_iIndex))
        {
            a_iCost += kItemDataPants.m_iCost;
        }

        AfPetData kItemDataPet1 = GetPetData(lList[4]);
        if (kItemDataPet1 != null)
        {
            a_iCost += kItemDataPet1.m_iCost;
        }

        AfPetData kItemDataPet2 = GetPetData(lList[5]);
        if (kItemDataPet2 != null)
        {
            a_iCost += kItemDataPet2.m_iCost;
        }
        return a_iCost;
    }

    /// <summary>
    /// Slots 4 and 5 are read as pets and 0..3 as gear, all from the given page. Base gear costs 0.
    /// </summary>
    public int GetEquipCost(int iEquipPage, int iEquipType)
    {
        // An iEquipType of 6 or more takes the pet branch and throws ArgumentOutOfRangeException
        // on the six-slot list.
        int iCost = 0;
        List<long> lList = m_kEquipPageMap[iEquipPage];
        if (iEquipType > 3)
        {
            AfPetData kItemDataPet = GetPetData(lList[iEquipType]);
            if (kItemDataPet != null)
            {
                iCost = kItemDataPet.m_iCost;
            }
        }
        else
        {
            AfItemData kItemData = GetItemData(lList[iEquipType]);
            if (kItemData != null && false == MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItemData.m_iIndex))
            {
                iCost = kItemData.m_iCost;
            }
        }

        return iCost;
    }

    /// <summary>
    /// Returns the current weapon's attack plus the enhancement bonus AfPlusTable gives for its
    /// equip type, grade and plus-attack count. Returns 0 when slot 0 is empty or the weapon is no
    /// longer in the map.
    /// </summary>
    public int GetAttack()
    {
        int iAttack = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        long lItemGuid = lList[0];
        if (m_kInventoryItemMap.ContainsKey(lItemGuid))
        {
            AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
            int iPlusValus       = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kItemData.m_iEquipType, kItemData.m_iGradeType, ePlusType.eAttack, kItemData.m_iPlusAttack);
            iAttack              = kItemData.m_iAttack + iPlusValus;
        }

        return iAttack;
    }

    /// 패시브 공격력 추가치
    public int GetAttackPassive()
    {
        // Applies each passive, player-target skill on the current weapon as a fraction of the
        // base attack, rounding each skill separately. With a base of 200, a 0.1 increase adds 20
        // and a 0.05 decrease subtracts 10, for a result of 10. Only the change is returned, not
        // the total.
        int iAttackPassive = 0;

        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        long lItemGuid   = lList[0];
        if (m_kInventoryItemMap.ContainsKey(lItemGuid))
        {
            AfItemData kItemData   = m_kInventoryItemMap[lItemGuid];
            int iPlusValus         = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kItemData.m_iEquipType, kItemData.m_iGradeType, ePlusType.eAttack, kItemData.m_iPlusAttack);
            int iAttackBase        = kItemData.m_iAttack + iPlusValus;

            kItemData.m_kSkillList.ForEach((skill) =>
            {
                AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( skill.iIndex );

                if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePassive && afSkillInfo.target == SkillTarget.Player)
                {
                    if (afSkillInfo.increaseParam == SkillParam.Attack && afSkillInfo.function == SkillFunction.IncreaseStatus)
                    {
                        iAttackPassive += Mathf.RoundToInt(iAttackBase * afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv));
                    }
                    if (afSkillInfo.decreaseParam == SkillParam.Attack && afSkillInfo.function == SkillFunction.DecreaseStatus)
                    {
                        iAttackPassive -= Mathf.RoundToInt(iAttackBase * afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv));
                    }
                }

            });
        }

        return iAttackPassive;
    }

    /// <summary>
    /// Collects pet-type, pet-target skills from all four gear slots into per-element fractions,
    /// then multiplies attackBase by the fraction of each listed element. With fPassive[2] at 0.1,
    /// attackBase 300 and elements {2}, the result is 30; listing element 2 twice doubles it. Each
    /// elementType and each listed element must be 0 to 6.
    /// </summary>
    public int GetPetAttackPassive(int attackBase, List<int> elements)
    {
        float iPassive = 0;


        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        float[] fPassive = new float[7];
        for(int i=0; i<=3; i++)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                kItemData.m_kSkillList.ForEach((skill) =>
                {
                    AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                    if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePet && afSkillInfo.target == SkillTarget.Pet)
                    {
                        if (afSkillInfo.increaseParam == SkillParam.Attack && afSkillInfo.function == SkillFunction.IncreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType] += afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                        if (afSkillInfo.decreaseParam == SkillParam.Attack && afSkillInfo.function == SkillFunction.DecreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType] -= afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                    }

                });
            }
        }

        for (int i = 0; i < elements.Count; ++i)
        {
            iPassive += fPassive[elements[i]] * attackBase;
        }

        return Mathf.RoundToInt(iPassive);
    }

    /// <summary>
    /// Returns the weapon's attack variate plus passive changes scaled by it: a variate of 0.2 with
    /// a 0.5 increase becomes 0.3. Returns 0 when no weapon is equipped.
    /// </summary>
    public float GetAttackVariate()
    {
        float fErrorRangeAttack = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        long lItemGuid = lList[0];
        if (m_kInventoryItemMap.ContainsKey(lItemGuid))
        {
            AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
            fErrorRangeAttack = kItemData.m_fAttackVariate;
            // Accumulated separately, so every skill scales the weapon's own variate rather than a
            // running total.
            float passiveStat = 0.0f;
            kItemData.m_kSkillList.ForEach((skill) =>
            {
                AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePassive && afSkillInfo.target == SkillTarget.Player)
                {
                    if (afSkillInfo.increaseParam == SkillParam.AttackVariate && afSkillInfo.function == SkillFunction.IncreaseStatus)
                    {
                        passiveStat += fErrorRangeAttack * afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                    }
                    if (afSkillInfo.decreaseParam == SkillParam.AttackVariate && afSkillInfo.function == SkillFunction.DecreaseStatus)
                    {
                        passiveStat -= fErrorRangeAttack * afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                    }
                }

            });
            fErrorRangeAttack += passiveStat;
        }

        return fErrorRangeAttack;
    }

    /// <summary>
    /// Sums HP over all four gear slots of the current page, each with its plus-HP bonus. Empty
    /// slots add nothing.
    /// </summary>
    public int GetHp()
    {
        int iHp = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        for (int i = 0; i < 4; ++i)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                int iPlusValus       = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kItemData.m_iEquipType, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp);
                iHp                  += kItemData.m_iHp + iPlusValus;
            }
        }

        return iHp;
    }

    // 펫 + 장비 + 기본 체력 추가치.
    public int GetPetHpBoost()
    {
        // Returns the result of GetMyPetHpBoost unchanged.
        int iHpBoost = GetMyPetHpBoost();

        return iHpBoost;
    }

    /// <summary>
    /// Sums m_iAddCharHp and the plus-HP bonus of the pets in slots 4 and 5. The bonus lookup uses
    /// equip type 4 for both pets.
    /// </summary>
    public int GetMyPetHpBoost()
    {
        int iHpBoost = 0;

        List<long> lList = m_kEquipPageMap[m_iEquipPage];

        // 1번펫.
        long lItemGuid = lList[4];
        if (m_kInventoryPetMap.ContainsKey(lItemGuid))
        {
            AfPetData kItemData = m_kInventoryPetMap[lItemGuid];

            if (kItemData != null)
            {
                int iPlusValus     = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp);
                iHpBoost          += kItemData.m_iAddCharHp + iPlusValus;
            }
        }

        // 2번펫
        long lItemGuid2 = lList[5];
        if (m_kInventoryPetMap.ContainsKey(lItemGuid2))
        {
            AfPetData kItemData = m_kInventoryPetMap[lItemGuid2];

            if (kItemData != null)
            {
                int iPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp);
                iHpBoost += kItemData.m_iAddCharHp + iPlusValus;
            }
        }

        return iHpBoost;
    }

    /// <summary>
    /// Per-element HP fractions from pet skills on gear slots 0 to 3 are applied to each pet's
    /// character HP bonus: once for its first attribute, and again for a second attribute if
    /// present. Pets in slots 4 and 5 and the helper pet from global data are counted. A pet with a
    /// bonus of 500 and attributes [1, 3], where fPassive[1] is 0.1 and fPassive[3] is 0.05, adds
    /// 75.
    /// </summary>
    public int GetPetHpBoostPassive()
    {
        float iHpBoostPassive = 0;
        
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        
        float[] fPassive = new float[7];
        for (int i = 0; i <= 3; i++)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                kItemData.m_kSkillList.ForEach((skill) =>
                {
                    AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                    if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePet && afSkillInfo.target == SkillTarget.Pet)
                    {
                        if (afSkillInfo.increaseParam == SkillParam.HP && afSkillInfo.function == SkillFunction.IncreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType] += afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                        if (afSkillInfo.decreaseParam == SkillParam.HP && afSkillInfo.function == SkillFunction.DecreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType] -= afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                    }

                });
            }
        }
        // 1번펫.
        long lItemGuid1 = lList[4];
        if (m_kInventoryPetMap.ContainsKey(lItemGuid1))
        {
            AfPetData kItemData = m_kInventoryPetMap[lItemGuid1];
            if (kItemData != null)
            {
                int iPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp);
                int iAddCharHp = kItemData.m_iAddCharHp + iPlusValus;

                // Every counted pet needs at least one attribute, and each attribute must be 0 to
                // 6 to index fPassive.
                int iType = kItemData.m_iAttributeTypeList[0];
                iHpBoostPassive += fPassive[iType] * iAddCharHp;

                if (1 < kItemData.m_iAttributeTypeList.Count)
                {
                    iType = kItemData.m_iAttributeTypeList[1];
                    iHpBoostPassive += fPassive[iType] * iAddCharHp;
                }
            }
        }

        // 2번펫
        long lItemGuid2 = lList[5];
        if (m_kInventoryPetMap.ContainsKey(lItemGuid2))
        {
            AfPetData kItemData = m_kInventoryPetMap[lItemGuid2];
            if (kItemData != null)
            {
                int iPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp);
                int iAddCharHp = kItemData.m_iAddCharHp + iPlusValus;

                int iType = kItemData.m_iAttributeTypeList[0];
                iHpBoostPassive += fPassive[iType] * iAddCharHp;

                if (1 < kItemData.m_iAttributeTypeList.Count)
                {
                    iType = kItemData.m_iAttributeTypeList[1];
                    iHpBoostPassive += fPassive[iType] * iAddCharHp;
                }
            }
        }

        // 구조요청 펫.
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData != null)
        {
            // The helper pet is counted whenever global data holds one, whether or not it is in
            // this inventory.
            AfPetData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData.m_kPetData;
            if (kItemData != null)
            {
                int iPlusValus = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp);
                int iAddCharHp = kItemData.m_iAddCharHp + iPlusValus;

                int iType = kItemData.m_iAttributeTypeList[0];
                iHpBoostPassive += fPassive[iType] * iAddCharHp;

                if (1 < kItemData.m_iAttributeTypeList.Count)
                {
                    iType = kItemData.m_iAttributeTypeList[1];
                    iHpBoostPassive += fPassive[iType] * iAddCharHp;
                }
            }
        }

        // Rounds once at the end, so fractional contributions from several pets add up before
        // rounding.
        return Mathf.RoundToInt(iHpBoostPassive);
    }

    /// <summary>
    /// Returns per-element damage-reduction totals from player-target skills on the four gear
    /// slots. Unlike the other passives, skills are not filtered by type. The index is elementType
    /// minus 1, so elements 1 to 6 fill entries 0 to 5, and element 0 would throw
    /// IndexOutOfRangeException.
    /// </summary>
    public float[] GetReduceDamagePassive()
    {
        List<long> lList = m_kEquipPageMap[m_iEquipPage];

        float[] fPassive = new float[6];
        for (int i = 0; i <= 3; i++)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                kItemData.m_kSkillList.ForEach((skill) =>
                {
                    AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                    if (afSkillInfo != null && afSkillInfo.target == SkillTarget.Player)
                    {
                        if (afSkillInfo.increaseParam == SkillParam.ReduceDamage && afSkillInfo.function == SkillFunction.IncreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType - 1] += afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                        if (afSkillInfo.decreaseParam == SkillParam.ReduceDamage && afSkillInfo.function == SkillFunction.DecreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType - 1] -= afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                    }

                });
            }
        }

        return fPassive;
    }

    /// <summary>
    /// Sums m_iRunSpeed over the four gear slots, with no plus bonus.
    /// </summary>
    public int GetRunSpeed()
    {
        int iRunSpeed = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        for (int i = 0; i < 4; ++i)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                iRunSpeed           += kItemData.m_iRunSpeed;
            }
        }

        return iRunSpeed;
    }

    /// <summary>
    /// Sums m_iStepRange over the four gear slots of the current page.
    /// </summary>
    public int GetStepRange()
    {
        int iStepRange = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        for (int i = 0; i < 4; ++i)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                iStepRange += kItemData.m_iStepRange;
            }
        }

        return iStepRange;
    }

    /// <summary>
    /// Sums m_fMass over the four gear slots of the current page.
    /// </summary>
    public float GetMass()
    {
        float fMass = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        for (int i = 0; i < 4; ++i)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                fMass += kItemData.m_fMass;
            }
        }

        return fMass;
    }

    /// <summary>
    /// Returns the weapon's critical rate plus its plus-critical bonus, or 0 with no weapon.
    /// </summary>
    public float GetCritical()
    {
        float fCritical = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        long lItemGuid = lList[0];
        if (m_kInventoryItemMap.ContainsKey(lItemGuid))
        {
            AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
            float fPlusValus     = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kItemData.m_iEquipType, kItemData.m_iGradeType, ePlusType.eCritical, kItemData.m_iPlusCritcal);
            fCritical            = kItemData.m_iCritcal + fPlusValus;
        }

        return fCritical;
    }

    /// <summary>
    /// Returns the critical change from the weapon's passive player skills, each a fraction of the
    /// weapon's base critical rate, summed without rounding: a base of 10 with a 0.2 increase gives
    /// 2.
    /// </summary>
    public float GetCriticalPassive()
    {
        float fCriticalPassive = 0;
        
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        long lItemGuid   = lList[0];
        if (m_kInventoryItemMap.ContainsKey(lItemGuid))
        {
            AfItemData kItemData   = m_kInventoryItemMap[lItemGuid];
            float fPlusValus       = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(kItemData.m_iEquipType, kItemData.m_iGradeType, ePlusType.eCritical, kItemData.m_iPlusCritcal);
            float fCriticalBase    = kItemData.m_iCritcal + fPlusValus;

            kItemData.m_kSkillList.ForEach((skill) =>
            {
                AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePassive && afSkillInfo.target == SkillTarget.Player)
                {
                    if (afSkillInfo.increaseParam == SkillParam.CriticalRate && afSkillInfo.function == SkillFunction.IncreaseStatus)
                    {
                        fCriticalPassive += fCriticalBase * afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                    }
                    if (afSkillInfo.decreaseParam == SkillParam.CriticalRate && afSkillInfo.function == SkillFunction.DecreaseStatus)
                    {
                        fCriticalPassive -= fCriticalBase * afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                    }
                }
            });
        }

        return fCriticalPassive;
    }

    /// <summary>
    /// Adds the raw level-scaled values of the weapon's critical-damage passives; unlike the rate
    /// passives, they are not multiplied by any base. It starts from 0, so the result is only the
    /// skills' contribution.
    /// </summary>
    public float GetCriticalDamage()
    {
        float fCriticalDamage = 0;

        // 주인공 골벳.
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        long lItemGuid = lList[0];
        if (m_kInventoryItemMap.ContainsKey(lItemGuid))
        {
            AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
            kItemData.m_kSkillList.ForEach((skill) =>
            {
                AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePassive && afSkillInfo.target == SkillTarget.Player)
                {
                    if (afSkillInfo.increaseParam == SkillParam.CriticalAttack && afSkillInfo.function == SkillFunction.IncreaseStatus)
                    {
                        fCriticalDamage += afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                    }
                    if (afSkillInfo.decreaseParam == SkillParam.CriticalAttack && afSkillInfo.function == SkillFunction.DecreaseStatus)
                    {
                        fCriticalDamage -= afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                    }
                }

            });            
        }

        return fCriticalDamage;
    }

    /// <summary>
    /// Float counterpart of GetPetAttackPassive for critical rate, returned without rounding:
    /// fPassive[4] at 0.05, a base of 20 and elements {4} give 1.
    /// </summary>
    public float GetPetCriticalPassive(float criticalBase, List<int> elements)
    {
        float fPassiveCritical = 0;


        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        float[] fPassive = new float[7];
        for (int i = 0; i <= 3; i++)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                kItemData.m_kSkillList.ForEach((skill) =>
                {
                    AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                    if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePet && afSkillInfo.target == SkillTarget.Pet)
                    {
                        if (afSkillInfo.increaseParam == SkillParam.CriticalRate && afSkillInfo.function == SkillFunction.IncreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType] += afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                        if (afSkillInfo.decreaseParam == SkillParam.CriticalRate && afSkillInfo.function == SkillFunction.DecreaseStatus)
                        {
                            fPassive[(int)afSkillInfo.elementType] -= afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                    }

                });
            }
        }

        for (int i = 0; i < elements.Count; ++i )
        {
            fPassiveCritical += fPassive[elements[i]] * criticalBase;
        }

        return fPassiveCritical;
    }

    /// <summary>
    /// Starts from a factor of 1 and adds or subtracts each passive cooldown skill on the four gear
    /// slots; a single 0.2 decrease gives 0.8. Only the passive type is checked, not the target.
    /// </summary>
    public float GetReduceCoolTimePassive()
    {
        float cooltime = 1f;
        List<long> lList = m_kEquipPageMap[m_iEquipPage];
        for (int i = 0; i <= 3; i++)
        {
            long lItemGuid = lList[i];
            if (m_kInventoryItemMap.ContainsKey(lItemGuid))
            {
                AfItemData kItemData = m_kInventoryItemMap[lItemGuid];
                kItemData.m_kSkillList.ForEach((skill) =>
                {
                    AfSkillInfo afSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(skill.iIndex);

                    if (afSkillInfo != null && afSkillInfo.eSkillType == eSkillType.ePassive )
                    {
                        if (afSkillInfo.increaseParam == SkillParam.Cooltime && afSkillInfo.function == SkillFunction.IncreaseStatus)
                        {
                            cooltime += afSkillInfo.increaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                        if (afSkillInfo.decreaseParam == SkillParam.Cooltime && afSkillInfo.function == SkillFunction.DecreaseStatus)
                        {
                            cooltime -= afSkillInfo.decreaseValue.GetValueByLevel(skill.iLv, afSkillInfo.iMaxLv);
                        }
                    }

                });
            }
        }

        return cooltime;
    }

    /// <summary>
    /// Returns an item's total enhancement steps, plus attack + plus critical + plus HP, so 3, 1
    /// and 2 give 6. Returns 0 for an unknown guid.
    /// </summary>
    public int GetItemPlusCount(long a_iGuid)
    {
        int iPlusCount = 0;

        if (m_kInventoryItemMap.ContainsKey(a_iGuid))
        {
            AfItemData kItemData = m_kInventoryItemMap[a_iGuid];
            iPlusCount = kItemData.m_iPlusAttack + kItemData.m_iPlusCritcal + kItemData.m_iPlusHp;
        }

        return iPlusCount;
    }

    /// <summary>
    /// Returns the same total for a pet, or 0 for an unknown guid.
    /// </summary>
    public int GetPetPlusCount(long a_iGuid)
    {
        int iPlusCount = 0;

        if (m_kInventoryPetMap.ContainsKey(a_iGuid))
        {
            AfPetData kPetData = m_kInventoryPetMap[a_iGuid];
            iPlusCount = kPetData.m_iPlusAttack + kPetData.m_iPlusHp + kPetData.m_iPlusCritcal;
        }

        return iPlusCount;
    }

    #endregion

    #region Evolution

    /// <summary>
    /// The first data stored for an index wins; later calls with the same index are ignored.
    /// </summary>
    public void AddEvolutionStoneData(int a_iIndex, AfEvolutionStoneData a_kData)
    {
        if (m_kEvolutionStoneMap.ContainsKey(a_iIndex))
        {
            return;
        }

        m_kEvolutionStoneMap.Add(a_iIndex, a_kData);
    }

    public AfEvolutionStoneData GetEvolutionStoneData(int a_iIndex)
    {
        AfEvolutionStoneData kData = null;

        if (m_kEvolutionStoneMap.ContainsKey(a_iIndex))
        {
            kData = m_kEvolutionStoneMap[a_iIndex];
        }

        return kData;
    }


    /// <summary>
    /// Returns the stones with iType 1, in map enumeration order.
    /// </summary>
    public List<AfEvolutionStoneData> GetEvolutionNormalStoneList()
    {
        List<AfEvolutionStoneData> kList = new List<AfEvolutionStoneData>();

        foreach (KeyValuePair<int, AfEvolutionStoneData> data in m_kEvolutionStoneMap)
        {
            if (data.Value.iType == 1 )
            {
                kList.Add(data.Value);
            }
        }

        return kList;
    }

    /// <summary>
    /// Returns the stones with iType 2, in map enumeration order.
    /// </summary>
    public List<AfEvolutionStoneData> GetEvolutionElementStoneList()
    {
        List<AfEvolutionStoneData> kList = new List<AfEvolutionStoneData>();

        foreach (KeyValuePair<int, AfEvolutionStoneData> data in m_kEvolutionStoneMap)
        {
            if (data.Value.iType == 2)
            {
                kList.Add(data.Value);
            }
        }

        return kList;
    }
    /// <summary>
    /// Sums iNewCount over all stones rather than counting stones with new entries: two stones with
    /// 2 and 3 give 5.
    /// </summary>
    public int GetEvolutionStoneCount()
    {
        int iNewCount = 0;

        foreach (KeyValuePair<int, AfEvolutionStoneData> data in m_kEvolutionStoneMap)
        {
            iNewCount += data.Value.iNewCount;
        }

        return iNewCount;
    }
    /// <summary>
    /// Resets every stone's iNewCount to 0, which brings GetEvolutionStoneCount back to 0.
    /// </summary>
    public void AllRemoveEvolutionStoneNew()
    {
        foreach (KeyValuePair<int, AfEvolutionStoneData> data in m_kEvolutionStoneMap)
        {
            data.Value.iNewCount = 0;
        }
    }
    #endregion

}
