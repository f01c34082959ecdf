/*
 * Handles two separate data jobs for multiplayer play. AfHelperPetManager keeps a flat list of
 * helper pets, and its Sort method rebuilds lists of character guids for each category: ordered by
 * attack, HP and level, grouped by first attribute, and friends followed by travelers.
 * AfMultiUserDataCombiner collects a player's user, pet, item and skill records, which may arrive
 * in any order, into four containers keyed by slot or guid. SetupContainers wires completion
 * events upward through these containers. Two skill entries complete a pet or item, and all
 * expected pets and items complete a user. That completion triggers DoCombine, which clones table
 * templates, applies the received values, fills default equipment and hands the result to
 * onCombineComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfHelperPetData
{
    /// <summary>
    /// This is the key used in every sort list and by GetHelperPetDataToCharGuid. Lookups return
    /// the first entry with a matching guid, so each pet in the list needs a distinct value.
    /// </summary>
    public long m_lCharGuid;
    public string m_kCharName;
    public int m_iCharLv;

    public int m_iPetIndex;
    public int m_iPetLv;
    public int m_iLastPalyTime;
    public bool m_bInvited;

    /// <summary>
    /// Friend entries come before Traveler entries in the eFriend sort list. Pets of any other type
    /// are not put in that list.
    /// </summary>
    public HelperPetType m_type = HelperPetType.Traveler;
    /// <summary>
    /// Sort reads attack, HP, level and the first attribute from this field, so it must be non-null
    /// and have at least one attribute entry before Sort runs.
    /// </summary>
    public AfPetData m_kPetData;
}

public class AfHelperPetManager
{
    private List<AfHelperPetData> m_kHelperPetList = new List<AfHelperPetData>();
    /// <summary>
    /// Holds one guid list per eHelperPetSortType value, indexed by the enum cast to int. It stays
    /// empty until Init creates the lists, and each Sort refills them.
    /// </summary>
    private List<List<long>> m_kSortList = new List<List<long>>();

    public AfHelperPetManager()
    {
    }

    /// <summary>
    /// Must run before Sort or GetHelperPetSortList, because both index into m_kSortList. Calling
    /// it again appends another eMax lists instead of replacing the existing ones.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < (int)eHelperPetSortType.eMax; ++i)
        {
            List<long> list = new List<long>();
            m_kSortList.Add(list);
        }
    }

    public void AddHelperPet(AfHelperPetData a_kData)
    {
        m_kHelperPetList.Add(a_kData);
    }

    public int GetHelperPetCount()
    {
        return m_kHelperPetList.Count;
    }

    /// <summary>
    /// Clears only the pet list. The sort lists keep their old guids until the next Sort.
    /// </summary>
    public void RemoveAll()
    {
        m_kHelperPetList.Clear();
    }

    /// <summary>
    /// Clears and refills every sort list. Each pet is insertion-sorted into the attack, HP and
    /// level lists, bucketed by its first attribute, and added to the eFriend list if it is a
    /// friend. The attribute buckets are then joined in key order 1 to 6, and travelers are
    /// appended after all friends. Sort types not handled here end up as empty lists.
    /// </summary>
    public void Sort()
    {
        for (int i = 0; i < m_kSortList.Count; ++i)
        {
            m_kSortList[i].Clear();
        }

        // Buckets keep input order, so the eAttribute list is grouped by attribute key and keeps
        // the original order inside each group.
        Dictionary<int, List<long>> kAttributeSortList = new Dictionary<int, List<long>>();

        // Only attribute keys 1 to 6 exist. A pet whose first attribute is outside that range
        // makes the dictionary indexer in the loop throw KeyNotFoundException.
        for (int i = 1; i < 7; ++i)
        {
            List<long> list = new List<long>();
            kAttributeSortList.Add(i, list);
        }

        for (int i = 0; i < m_kHelperPetList.Count; ++i)
        {
            AfHelperPetData kSortData = m_kHelperPetList[i];

            // 공격력 정렬
            SortType(eHelperPetSortType.eAttack, kSortData);

            // 체력 정렬
            SortType(eHelperPetSortType.eHp, kSortData);

            // 레벨 정렬
            SortType(eHelperPetSortType.eLv, kSortData);

            // 속성별 정렬
            kAttributeSortList[kSortData.m_kPetData.m_iAttributeTypeList[0]].Add(kSortData.m_lCharGuid);

            // Friends are added here in list order. Travelers join this list only in the later
            // loop, so friends always come first.
            if (kSortData.m_type == HelperPetType.Friend)
                m_kSortList[(int)eHelperPetSortType.eFriend].Add(kSortData.m_lCharGuid);
        }

        // Example: pets whose first attributes are 3, 1 and 3 give the eAttribute list [pet2,
        // pet1, pet3].
        for (int i = 1; i < 7; ++i)
        {
            var a_kSortList = kAttributeSortList[i];

            for (int j = 0; j < a_kSortList.Count; ++j)
            {
                m_kSortList[(int)eHelperPetSortType.eAttribute].Add(a_kSortList[j]);
            }
        }

        // 여행자 정렬
        for (int i = 0; i < m_kHelperPetList.Count; ++i)
        {
            AfHelperPetData kData = m_kHelperPetList[i];
            if (kData.m_type == HelperPetType.Traveler)
                m_kSortList[(int)eHelperPetSortType.eFriend].Add(kData.m_lCharGuid);
        }
    }

    /// <summary>
    /// Inserts one guid into a list kept in descending order of the chosen stat. It scans for the
    /// first existing entry whose value the new pet strictly exceeds. Ties do not trigger an
    /// insert, so equal values keep arrival order. Example: attack list [A 50, B 30] plus C 40
    /// stops at B and gives [A, C, B]. A new D 30 is appended after B.
    /// </summary>
    private void SortType(eHelperPetSortType a_eSortType, AfHelperPetData a_kSortData)
    {
        // 이미 추가된 리스트
        List<long> list = m_kSortList[(int)a_eSortType];
        // After Init, no list in m_kSortList is null. Without Init, the index above throws before
        // this check is reached.
        if (list == null)
            return;

        int idx = -1;
        for (int i = 0; i < list.Count; ++i)
        {
            // 이미 추가되어 있는 펫
            AfHelperPetData kData = GetHelperPetDataToCharGuid(list[i]);
            // Each guid lookup is a linear search of the pet list. A guid that cannot be resolved
            // is skipped, so the new pet is never placed at that position.
            if (kData == null)
                continue;

            int iData1 = 0;
            int iData2 = 0;

            // 정렬
            switch (a_eSortType)
            {
                // Only these three sort types compare a stat. For any other type both values stay
                // 0, nothing is inserted early, and every guid is appended.
                case eHelperPetSortType.eAttack:
                    iData1 = kData.m_kPetData.m_iAttack;
                    iData2 = a_kSortData.m_kPetData.m_iAttack;
                    break;

                case eHelperPetSortType.eHp:
                    iData1 = kData.m_kPetData.m_iAddCharHp;
                    iData2 = a_kSortData.m_kPetData.m_iAddCharHp;
                    break;

                case eHelperPetSortType.eLv:
                    iData1 = kData.m_kPetData.m_iLv;
                    iData2 = a_kSortData.m_kPetData.m_iLv;
                    break;
            }

            // Insert
            if (iData2 > iData1)
            {
                idx = i;
                break;
            }
        }

        // 추가
        if (idx == -1)
        {
            // An idx of -1 means no smaller value was found, which includes an empty list, so the
            // guid goes at the end.
            list.Add(a_kSortData.m_lCharGuid);
        }
        else
        {
            list.Insert(idx, a_kSortData.m_lCharGuid);
        }
    }

    /// <summary>
    /// a_iSortType is an eHelperPetSortType cast to int. The returned list is the same object that
    /// Sort clears and refills, so its contents change on the next Sort.
    /// </summary>
    public List<long> GetHelperPetSortList(int a_iSortType)
    {
        return m_kSortList[a_iSortType];
    }

    public AfHelperPetData GetHelperPetData(int a_iIndex)
    {
        AfHelperPetData kData = null;

        // An index at or past the end gives null. A negative index is not checked here and throws.
        if (m_kHelperPetList.Count <= a_iIndex)
            return kData;

        kData = m_kHelperPetList[a_iIndex];
        return kData;
    }

    /// <summary>
    /// Returns the first pet with the given guid, or null when none matches.
    /// </summary>
    public AfHelperPetData GetHelperPetDataToCharGuid(long a_lGuid)
    {
        AfHelperPetData kData = null;
        for (int i = 0; i < m_kHelperPetList.Count; ++i)
        {
            if (m_kHelperPetList[i].m_lCharGuid == a_lGuid)
            {
                kData = m_kHelperPetList[i];
                break;
            }
        }

        return kData;
    }
}

/// <summary>
/// SetupContainers must be called before data arrives. Without it, none of the completion events is
/// subscribed and DoCombine never runs.
/// </summary>
public class AfMultiUserDataCombiner
{
    public class UserData
    {
        public bool master;
        public long uid;
        public string name = string.Empty;
        public int rank;
        public int maxCost;
        /// <summary>
        /// These are the numbers of pet and item records expected for this user. A value of 0 makes
        /// the matching IsComplete report done at once.
        /// </summary>
        public int petCount;
        public int itemCount;
        /// <summary>
        /// Once set, these flags stay true until the slot is removed.
        /// </summary>
        public bool petDataComplete;
        public bool itemDataComplete;
        public short slot = -1;
    }

    public class UserDataContainer
    {
        public delegate bool IsPetDataComplete(short slot, int count);
        public delegate bool IsItemDataComplete(short slot, int count);
        public delegate void UserDataComplete(short slot);

        /// <summary>
        /// SetupContainers points these at the pet and item containers' IsComplete. When a
        /// predicate is null, AddData leaves its flag unset, but the On...Complete handlers treat
        /// it as complete.
        /// </summary>
        public IsPetDataComplete isPetDataComplete;
        public IsItemDataComplete isItemDataComplete;

        /// <summary>
        /// Raised with the slot whenever both flags are true after an update. Because the flags
        /// never reset, every later add or completion for that slot raises it again.
        /// </summary>
        public event UserDataComplete onComplete;
        private Dictionary<short, UserData> _datas = new Dictionary<short, UserData>();

        /// <summary>
        /// Creates or overwrites the record for a slot, then checks completion immediately. Pet,
        /// item and skill records may already have arrived, and the handlers below ignore slots
        /// that have no user record yet.
        /// </summary>
        public void AddData(short slot, long uid, string name, int rank, int maxCost, int petCount, int itemCount)
        {
            UserData data;

            if (!_datas.TryGetValue(slot, out data))
            {
                data = new UserData();
                _datas.Add(slot, data);
            }

            data.uid = uid;
            data.slot = slot;
            data.name = name;
            data.rank = rank;
            data.maxCost = maxCost;
            data.petCount = petCount;
            data.itemCount = itemCount;

            if (!data.petDataComplete && isPetDataComplete != null && isPetDataComplete(data.slot, data.petCount))
            {
                data.petDataComplete = true;
            }

            if (!data.itemDataComplete && isItemDataComplete != null && isItemDataComplete(data.slot, data.itemCount))
            {
                data.itemDataComplete = true;
            }

            if (data.petDataComplete && data.itemDataComplete && onComplete != null)
            {
                onComplete(data.slot);
            }
        }

        /// <summary>
        /// The pet container calls this whenever a pet in the slot becomes ready. It re-asks
        /// isPetDataComplete because one ready pet does not mean the full count has arrived.
        /// Example: with petCount 2 and only one pet done, the flag stays false.
        /// </summary>
        public void OnPetDataComplete(short slot)
        {
            UserData data;

            if (!_datas.TryGetValue(slot, out data))
            {
                return;
            }

            data.petDataComplete = data.petDataComplete || isPetDataComplete == null || isPetDataComplete(data.slot, data.petCount);

            if (data.petDataComplete && data.itemDataComplete && onComplete != null)
            {
                onComplete(data.slot);
            }
        }

        /// <summary>
        /// Mirrors OnPetDataComplete for items, rechecking the full item count for the slot.
        /// </summary>
        public void OnItemDataComplete(short slot)
        {
            UserData data;

            if (!_datas.TryGetValue(slot, out data))
            {
                return;
            }

            data.itemDataComplete = data.itemDataComplete || isItemDataComplete == null || isItemDataComplete(data.slot, data.itemCount);

            if (data.petDataComplete && data.itemDataComplete && onComplete != null)
            {
                onComplete(data.slot);
            }
        }

        /// <summary>
        /// Returns null for an unknown slot.
        /// </summary>
        public UserData GetData(short slot)
        {
            UserData data;

            if (_datas.TryGetValue(slot, out data))
            {
                return data;
            }

            return null;
        }

        public void RemoveAll()
        {
            _datas.Clear();
        }

        public void Remove(short slot)
        {
            _datas.Remove(slot);
        }
    }

    public class PetData
    {
        public short slot = -1;
        public long petGUID;
        public int petID;
        public int friendly;
        public int level;
        public int attackPlus;
        public int criticalPlus;
        public int hpBoostPlus;
        /// <summary>
        /// Set from the raw petType passed to AddData. DoCombine puts eEquipType_Pet1 in the first
        /// pet field and any other value in the second.
        /// </summary>
        public eEquipType type = eEquipType.eEquipType_Pet1;
    }

    public class PetDataContainer
    {
        public delegate bool IsSkillDataComplete(long guid);
        public delegate void PetDataComplete(short slot);

        public IsSkillDataComplete isSkillDataComplete;

        public event PetDataComplete onComplete;
        /// <summary>
        /// Stores pets by user slot, then by pet guid. A repeated guid in the same slot overwrites
        /// its entry instead of adding one, which matters because IsComplete compares the entry
        /// count with the user's petCount.
        /// </summary>
        private Dictionary<short, Dictionary<long, PetData>> _datas = new Dictionary<short, Dictionary<long, PetData>>();

        /// <summary>
        /// Creates or updates one pet, then raises onComplete for its slot at once if that guid's
        /// skills are already complete. The skill event may have fired before this record existed,
        /// in which case it found nothing.
        /// </summary>
        public void AddData(short slot, long petGUID, int petID, int petType, int friendly, int level, int attackPlus, int criticalPlus, int hpBoostPlus)
        {
            Dictionary<long, PetData> dic = null;

            if (!_datas.TryGetValue(slot, out dic))
            {
                dic = new Dictionary<long, PetData>();
                _datas.Add(slot, dic);
            }

            PetData data;

            if (!dic.TryGetValue(petGUID, out data))
            {
                data = new PetData();
                dic.Add(petGUID, data);
            }

            data.slot = slot;
            data.petGUID = petGUID;
            data.petID = petID;
            data.type = (eEquipType)petType;
            data.friendly = friendly;
            data.level = level;
            data.attackPlus = attackPlus;
            data.criticalPlus = criticalPlus;
            data.hpBoostPlus = hpBoostPlus;

            if (isSkillDataComplete != null && isSkillDataComplete(data.petGUID))
            {
                if (onComplete != null)
                {
                    onComplete(data.slot);
                }
            }
        }

        /// <summary>
        /// Finds the slot holding the guid and raises onComplete for it. TryGetValue resets data to
        /// null on a miss, so data is non-null only when a slot held the guid. A guid not yet added
        /// is ignored here, and AddData handles it later.
        /// </summary>
        public void OnSkillDataComplete(long guid)
        {
            PetData data = null;
            foreach (KeyValuePair<short, Dictionary<long, PetData>> pair in _datas)
            {
                if (pair.Value.TryGetValue(guid, out data))
                {
                    break;
                }
            }

            if (data != null && onComplete != null)
            {
                onComplete(data.slot);
            }
        }

        /// <summary>
        /// Returns true when exactly count pets are stored for the slot and every one has complete
        /// skill data. Example: count 2 with two pets, one of which has a single skill entry,
        /// returns false. Count 0 returns true without a lookup, and a missing slot or null skill
        /// predicate returns false.
        /// </summary>
        public bool IsComplete(short slot, int count)
        {
            if (count == 0)
            {
                return true;
            }

            Dictionary<long, PetData> dic = null;

            if (!_datas.TryGetValue(slot, out dic))
            {
                return false;
            }

            if (dic.Count != count)
            {
                return false;
            }

            foreach (KeyValuePair<long, PetData> pair in dic)
            {
                if (isSkillDataComplete == null)
                {
                    return false;
                }

                if (!isSkillDataComplete(pair.Value.petGUID))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the container's own dictionary, or null for an unknown slot.
        /// </summary>
        public Dictionary<long, PetData> GetData(short slot)
        {
            Dictionary<long, PetData> dic = null;

            if (_datas.TryGetValue(slot, out dic))
            {
                return dic;
            }

            return null;
        }

        public void RemoveAll()
        {
            _datas.Clear();
        }

        public void Remove(short slot)
        {
            _datas.Remove(slot);
        }
    }

    public class ItemData
    {
        public short slot = -1;
        public long itemGUID;
        public int itemID;
        public int level;
        public int attackPlus;
        public int criticalPlus;
        public int hpPlus;
    }

    /// <summary>
    /// Works the same way as PetDataContainer, keyed by item guid, and feeds
    /// UserDataContainer.OnItemDataComplete.
    /// </summary>
    public class ItemDataContainer
    {
        public delegate bool IsSkillDataComplete(long guid);
        public delegate void ItemDataComplete(short slot);

        public IsSkillDataComplete isSkillDataComplete;

        public event ItemDataComplete onComplete;
        private Dictionary<short, Dictionary<long, ItemData>> _datas = new Dictionary<short, Dictionary<long, ItemData>>();

        /// <summary>
        /// Creates or updates one item, then runs the same immediate skill check as the pet
        /// container's AddData.
        /// </summary>
        public void AddData(short slot, long itemGUID, int itemID, int level, int attackPlus, int criticalPlus, int hpPlus)
        {
            Dictionary<long, ItemData> dic = null;

            if (!_datas.TryGetValue(slot, out dic))
            {
                dic = new Dictionary<long, ItemData>();
                _datas.Add(slot, dic);
            }

            ItemData data;

            if (!dic.TryGetValue(itemGUID, out data))
            {
                data = new ItemData();
                dic.Add(itemGUID, data);
            }

            data.slot = slot;
            data.itemGUID = itemGUID;
            data.itemID = itemID;
            data.level = level;
            data.attackPlus = attackPlus;
            data.criticalPlus = criticalPlus;
            data.hpPlus = hpPlus;

            if (isSkillDataComplete != null && isSkillDataComplete(data.itemGUID))
            {
                if (onComplete != null)
                {
                    onComplete(data.slot);
                }
            }
        }

        /// <summary>
        /// Searches the slots for the guid and notifies only the first slot that holds it.
        /// </summary>
        public void OnSkillDataComplete(long guid)
        {
            ItemData data = null;
            foreach (KeyValuePair<short, Dictionary<long, ItemData>> pair in _datas)
            {
                if (pair.Value.TryGetValue(guid, out data))
                {
                    break;
                }
            }

            if (data != null && onComplete != null)
            {
                onComplete(data.slot);
            }
        }

        /// <summary>
        /// Follows the same rule as the pet version: the exact item count must be stored and every
        /// item's skills must be complete. Count 0 returns true at once.
        /// </summary>
        public bool IsComplete(short slot, int count)
        {
            if (count == 0)
            {
                return true;
            }

            Dictionary<long, ItemData> dic = null;

            if (!_datas.TryGetValue(slot, out dic))
            {
                return false;
            }

            if (dic.Count != count)
            {
                return false;
            }

            foreach (KeyValuePair<long, ItemData> pair in dic)
            {
                if (isSkillDataComplete == null)
                {
                    return false;
                }

                if (!isSkillDataComplete(pair.Value.itemGUID))
                {
                    return false;
                }
            }

            return true;
        }

        public Dictionary<long, ItemData> GetData(short slot)
        {
            Dictionary<long, ItemData> dic = null;

            if (_datas.TryGetValue(slot, out dic))
            {
                return dic;
            }

            return null;
        }

        public void RemoveAll()
        {
            _datas.Clear();
        }

        public void Remove(short slot)
        {
            _datas.Remove(slot);
        }
    }

    public class SkillData
    {
        public int skillID;
        public int level;
    }

    public class SkillDataContainer
    {
        public delegate void SkillDataComplete(long guid);

        public event SkillDataComplete onComplete;
        /// <summary>
        /// Holds skill entries per guid in arrival order. Pets and items share this single map, so
        /// a guid used by both would mix their skills.
        /// </summary>
        private Dictionary<long, List<SkillData>> _datas = new Dictionary<long, List<SkillData>>();

        /// <summary>
        /// Appends without removing duplicates. It raises onComplete only when the list reaches
        /// exactly two entries; a third add does not raise it again and makes IsComplete false.
        /// </summary>
        public void AddData(long guid, int skillID, int level)
        {
            List<SkillData> list;

            if (!_datas.TryGetValue(guid, out list))
            {
                list = new List<SkillData>();
                _datas.Add(guid, list);
            }

            SkillData data = new SkillData();
            data.skillID = skillID;
            data.level = level;
            list.Add(data);

            if (list.Count == 2)
            {
                if (onComplete != null)
                {
                    onComplete(guid);
                }
            }
        }

        /// <summary>
        /// Returns true only when the guid has exactly two skill entries; fewer or more gives
        /// false.
        /// </summary>
        public bool IsComplete(long guid)
        {
            List<SkillData> list;

            if (!_datas.TryGetValue(guid, out list))
            {
                return false;
            }

            if (list.Count != 2)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the container's own list, or null for an unknown guid.
        /// </summary>
        public List<SkillData> GetData(long guid)
        {
            List<SkillData> list = null;

            if (_datas.TryGetValue(guid, out list))
            {
                return list;
            }

            return null;
        }

        public void RemoveAll()
        {
            _datas.Clear();
        }

        public void Remove(long guid)
        {
            _datas.Remove(guid);
        }
    }

    /// <summary>
    /// SetupContainers links these four containers into one completion chain.
    /// </summary>
    public UserDataContainer userDataContainer = new UserDataContainer();
    public PetDataContainer petDataContainer = new PetDataContainer();
    public ItemDataContainer itemDataContainer = new ItemDataContainer();
    public SkillDataContainer skillDataContainer = new SkillDataContainer();

    /// <summary>
    /// Receives the slot and the combined user data from DoCombine.
    /// </summary>
    public System.Action<short, AfMultiRoomUserData> onCombineComplete;

    public AfMultiUserDataCombiner()
    {
    }

    /// <summary>
    /// Wires the chain: two skills for a guid notify the pet and item containers, which notify the
    /// user container, which calls DoCombine. The predicates let each level recheck the level below
    /// when its own record arrives late. Call this only once, because each call subscribes the
    /// handlers again and DoCombine would then run once per subscription.
    /// </summary>
    public void SetupContainers()
    {
        skillDataContainer.onComplete += petDataContainer.OnSkillDataComplete;
        skillDataContainer.onComplete += itemDataContainer.OnSkillDataComplete;

        petDataContainer.onComplete += userDataContainer.OnPetDataComplete;
        itemDataContainer.onComplete += userDataContainer.OnItemDataComplete;
        userDataContainer.onComplete += DoCombine;

        userDataContainer.isPetDataComplete = petDataContainer.IsComplete;
        userDataContainer.isItemDataComplete = itemDataContainer.IsComplete;

        petDataContainer.isSkillDataComplete = skillDataContainer.IsComplete;
        itemDataContainer.isSkillDataComplete = skillDataContainer.IsComplete;
    }

    /// <summary>
    /// Builds an AfMultiRoomUserData for one slot from the stored records. It reads the user record
    /// and each pet's and item's skill list without null checks, so it relies on the completion
    /// chain having confirmed them.
    /// </summary>
    public void DoCombine(short slot)
    {
        AfMultiRoomUserData userData = new AfMultiRoomUserData();

        //////////////////////////////////////////////
        // Setup UserData
        //
        UserData tempUserData = userDataContainer.GetData(slot);
        // UserDataContainer.AddData never sets master, so this copies whatever a caller stored on
        // the record.
        userData.m_bMaster = tempUserData.master;
        userData.m_uid = tempUserData.uid;
        userData.m_kName = tempUserData.name;
        userData.m_iRank = tempUserData.rank;
        userData.m_iMaxCost = tempUserData.maxCost;


        //////////////////////////////////////////////
        // Setup PetData
        //
        Dictionary<long, PetData> petDic = petDataContainer.GetData(slot);

        // If the slot has no pet records, both pet fields stay null.
        if (petDic != null)
        {
            foreach (KeyValuePair<long, PetData> pair in petDic)
            {
                PetData tempPetData = pair.Value;

                AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(tempPetData.petID);
                AfPetData clonePetData = petData.Clone() as AfPetData;
                clonePetData.m_iLv = tempPetData.level;
                clonePetData.m_lGuid = tempPetData.petGUID;
                clonePetData.m_iFriendlyCount = tempPetData.friendly;
                clonePetData.m_iPlusAttack = tempPetData.attackPlus;
                clonePetData.m_iPlusHp = tempPetData.hpBoostPlus;
                clonePetData.m_iPlusCritcal = tempPetData.criticalPlus;

                List<SkillData> skillDataList = skillDataContainer.GetData(tempPetData.petGUID);

                // Each template skill takes the level of the received entry whose skillID equals
                // its iIndex. If several entries match, the last one wins; a skill with no match
                // keeps its template level.
                for (int j = 0; j < clonePetData.m_kSkillList.Count; ++j)
                {
                    SkillData sd = null;

                    for (int k = 0; k < skillDataList.Count; ++k)
                    {
                        if (skillDataList[k].skillID == (int)clonePetData.m_kSkillList[j].iIndex)
                        {
                            sd = skillDataList[k];
                        }
                    }

                    if (sd != null)
                    {
                        clonePetData.m_kSkillList[j].iLv = sd.level;
                    }
                }

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv(clonePetData, tempPetData.level);

                // A Pet1 pet goes to the first field and any other type to the second. If two pets
                // share a type, only the one enumerated last is kept.
                if (tempPetData.type == eEquipType.eEquipType_Pet1)
                {
                    userData.m_kPetData_1 = clonePetData;
                }
                else
                {
                    userData.m_kPetData_2 = clonePetData;
                }
            }
        }


        //////////////////////////////////////////////
        // Setup ItemData
        //
        Dictionary<long, ItemData> itemDic = itemDataContainer.GetData(slot);

        if (itemDic != null)
        {
            foreach (KeyValuePair<long, ItemData> pair in itemDic)
            {
                ItemData tempItemData = pair.Value;

                AfItemData itemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(tempItemData.itemID);
                AfItemData cloneItemData = itemData.Clone() as AfItemData;
                cloneItemData.m_iLv = tempItemData.level;
                cloneItemData.m_lGuid = tempItemData.itemGUID;
                cloneItemData.m_iPlusAttack = tempItemData.attackPlus;
                cloneItemData.m_iPlusHp = tempItemData.hpPlus;
                cloneItemData.m_iPlusCritcal = tempItemData.criticalPlus;

                List<SkillData> skillDataList = skillDataContainer.GetData(tempItemData.itemGUID);

                for (int j = 0; j < cloneItemData.m_kSkillList.Count; ++j)
                {
                    SkillData sd = null;

                    for (int k = 0; k < skillDataList.Count; ++k)
                    {
                        if (skillDataList[k].skillID == (int)cloneItemData.m_kSkillList[j].iIndex)
                        {
                            sd = skillDataList[k];
                        }
                    }

                    if (sd != null)
                    {
                        cloneItemData.m_kSkillList[j].iLv = sd.level;
                    }
                }

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.SetItemLv(cloneItemData, tempItemData.level);

                // Equip types 0 to 3 map to weapon, head, body and pants. Items with any other
                // equip type are not placed on the user.
                switch (cloneItemData.m_iEquipType)
                {
                    case 0: userData.m_kWeaponData = cloneItemData; break;
                    case 1: userData.m_kHeadData = cloneItemData; break;
                    case 2: userData.m_kBodyData = cloneItemData; break;
                    case 3: userData.m_kPantsData = cloneItemData; break;
                }
            }
        }

        //////////////////////////////////////////////
        // Setup Empty
        //
        if (userData.m_kWeaponData == null)
        {
            // Any slot still empty after the received items gets a base item from m_kUserBaseTable
            // at the same position, 0 to 3.
            userData.m_kWeaponData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(0);
        }

        if (userData.m_kHeadData == null)
        {
            userData.m_kHeadData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(1);
        }

        if (userData.m_kBodyData == null)
        {
            userData.m_kBodyData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(2);
        }

        // Body is filled first, so this check also sees a default body. Pants are defaulted only
        // when the body item's index is below 40000; otherwise m_kPantsData stays null.
        if (userData.m_kPantsData == null && userData.m_kBodyData.m_iIndex < 40000)
        {
            userData.m_kPantsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(3);
        }


        if (onCombineComplete != null)
        {
            onCombineComplete(slot, userData);
        }
    }

    /// <summary>
    /// Clears all four containers. The event and predicate wiring from SetupContainers stays in
    /// place.
    /// </summary>
    public void RemoveAll()
    {
        skillDataContainer.RemoveAll();
        itemDataContainer.RemoveAll();
        petDataContainer.RemoveAll();
        userDataContainer.RemoveAll();
    }

    /// <summary>
    /// Removes a slot's skill entries by walking its pet and item guids before deleting those
    /// dictionaries, because the guids are reachable only through them. Skill entries for guids
    /// that never received a pet or item record are left behind.
    /// </summary>
    public void Remove(short slot)
    {
        userDataContainer.Remove(slot);

        Dictionary<long, PetData> petDic = petDataContainer.GetData(slot);

        if (petDic != null)
        {
            foreach (KeyValuePair<long, PetData> pair in petDic)
            {
                PetData pd = pair.Value;
                skillDataContainer.Remove(pd.petGUID);
            }

            petDataContainer.Remove(slot);
        }

        Dictionary<long, ItemData> itemDic = itemDataContainer.GetData(slot);

        if (itemDic != null)
        {
            foreach (KeyValuePair<long, ItemData> pair in itemDic)
            {
                ItemData id = pair.Value;
                skillDataContainer.Remove(id.itemGUID);
            }

            itemDataContainer.Remove(slot);
        }
    }
}
