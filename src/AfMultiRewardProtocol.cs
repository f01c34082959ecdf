/*
 * Handles the client side of the multiplayer result screen. It sends room-clear,
 * tutorial-complete, friend-invite, bonus-select and bonus-reselect requests through the global
 * network object, then parses each JSON reply with Jboy. RetClearMulti is the main path. It writes
 * new items, pets, evolution stones and enhance materials into the global inventory. It builds one
 * AfMultiRewardInfo plus one entry per accepted reward, and pushes them all to the
 * AfMultiRewardLogic stored by SetLogic. Every reply checks "ret" against RES_OK first; failures
 * of the clear, bonus-select and bonus-reselect requests show a message box whose OnError handler
 * tears down the global objects and reloads the download scene.
 */
using Jboy;
using System.Collections;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour so the coroutine senders can call StartCoroutine on this component;
/// its only state is the logic reference.
/// </summary>
public class AfMultiRewardProtocol : MonoBehaviour
{
    /// <summary>
    /// Receives every parsed reward entry, the selected bonus and the friend-request results; it is
    /// null until SetLogic is called.
    /// </summary>
    private AfMultiRewardLogic m_kLogic;

    /// <summary>
    /// Must run before any clear, invite or bonus-select reply arrives, because those handlers call
    /// into m_kLogic without checking it.
    /// </summary>
    public void SetLogic(AfMultiRewardLogic a_kLogic)
    {
        m_kLogic = a_kLogic;
    }

    // 룸 해제
    public void SendClearMulti(int a_iRoomId)
    {
        // The request is keyed by the current character's UID from global data, and the reply is
        // delivered to RetClearMulti.
        long _iCharUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendClearMulti(_iCharUID, a_iRoomId, RetClearMulti);
    }
    /// <summary>
    /// Handles the room-clear reply. The loading indicator is hidden before parsing, so it is
    /// dismissed on both success and failure.
    /// </summary>
    private void RetClearMulti(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        JsonTree _jt = JsonTree.ReadTree(JBoyData);
        JsonObject _jso = _jt.AsObject;

        // The fields below are read only after "ret" matches RES_OK; the failure branch reads
        // "reason" instead.
        int _iRet = (int)_jso["ret"].AsNumber;
        if (_iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            AfMultiRewardInfo _rewardInfo = new AfMultiRewardInfo();

            // 기본 정보
            _rewardInfo.m_iCharLv = (int)_jso["rank"].AsNumber;
            // Coin is reported as a gain, not a total: the server's coin value minus the coin
            // stored on the client, so 1500 from the server against 1200 held locally gives 300.
            // This method does not write the stored coin.
            _rewardInfo.m_iCharCoin = (int)_jso["coin"].AsNumber - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
            // Jewel, exp, remaining exp, max cost and max friends are copied as the server's
            // totals, unlike coin.
            _rewardInfo.m_iCharJewel = (int)_jso["jewel"].AsNumber;
            _rewardInfo.m_iCharExp = (int)_jso["exp"].AsNumber;
            _rewardInfo.m_iCharRemainExp = (int)_jso["remain_exp"].AsNumber;
            _rewardInfo.m_iMaxCost = (int)_jso["max_cost"].AsNumber;
            _rewardInfo.m_iMaxFriendCount = (int)_jso["max_friend"].AsNumber;
            _rewardInfo.m_bStageClear = _jso["first_stage_clear"].AsBoolean;

            // 경험치 보상
            _rewardInfo.m_iRewardExp = (int)_jso["reward_exp"].AsNumber;

            // 친구 포인트
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)_jso["friend_point"].AsNumber;

            // 아이템 데이터
            int _iItemCount = (int)_jso["item_count"].AsNumber;
            // The loop bound comes from "item_count", not from the length of "item_data", so the
            // two must agree; each pass reads item_data[i].
            for (int i = 0; i < _iItemCount; i++)
            {
                JsonObject _jsItem = _jso["item_data"].AsArray[i].AsObject;
                int _iItemID = (int)_jsItem["item_id"].AsNumber;
                // The id is looked up in the item template table. An id with no template is
                // skipped entirely, so it is neither added to the inventory nor reported to the
                // logic.
                AfItemData _lobalItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(_iItemID);
                if (_lobalItem == null)
                    continue;
                AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();

                // AfGlobalData 에 추가
                AfItemData _item = (AfItemData)_lobalItem.Clone();

                // uid
                string _sLong = _jsItem["guid"].AsString;
                // The guid arrives as a string and is parsed to a 64-bit value; long.Parse throws
                // on text that is not an integer, which ends this handler before the remaining
                // steps run.
                _item.m_lGuid = long.Parse(_sLong);

                // The per-instance values from the reply are written onto the object returned by
                // Clone, not onto the template object itself.
                _item.m_iLv = (int)_jsItem["level"].AsNumber;
                _item.m_iMaxLv = (int)_jsItem["max_level"].AsNumber;
                _item.m_iExp = (int)_jsItem["exp"].AsNumber;
                _item.m_iRemainExp = (int)_jsItem["remain_exp"].AsNumber;
                _item.m_iPlusAttack = (int)_jsItem["attack_plus"].AsNumber;
                _item.m_iPlusHp = (int)_jsItem["hp_plus"].AsNumber;
                _item.m_iPlusCritcal = (int)_jsItem["critical_plus"].AsNumber;
                // At most five skill levels are read, and only as many as the clone's skill list
                // holds: a list of three reads skill[0] to skill[2] and skips j = 3 and 4.
                for (int j = 0; j < 5; j++)
                {
                    if (_item.m_kSkillList.Count <= j)
                        continue;

                    _item.m_kSkillList[j].iLv = (int)_jsItem["skill"].AsArray[j].AsNumber;
                }
                _item.m_bNew = _jsItem["is_new"].AsBoolean;
                _item.m_bFavor = _jsItem["is_favor"].AsBoolean;

                // The item is added to the global inventory before it is reported, and the reward
                // entry refers to that same object.
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(_item);

                _rewardItemInfo.m_kItemData = _item;

                // Each accepted item yields exactly one reward entry, added in reply order.
                m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
            }

            // 펫 데이터
            int _iPetCount = (int)_jso["pet_count"].AsNumber;
            for (int i = 0; i < _iPetCount; i++)
            {
                JsonObject _jsPet = _jso["pet_data"].AsArray[i].AsObject;
                int iPetID = (int)_jsPet["pet_id"].AsNumber;
                // Pets follow the same template-clone path as items, using the pet data table;
                // unknown pet ids are skipped the same way.
                AfPetData _petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);
                if (_petData == null)
                    continue;
                AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();

                // AfGlobalData 에 추가
                AfPetData _pet = (AfPetData)_petData.Clone();

                // uid
                string _sLong = _jsPet["guid"].AsString;
                _pet.m_lGuid = long.Parse(_sLong);

                _pet.m_iLv = (int)_jsPet["level"].AsNumber;
                _pet.m_iMaxLv = (int)_jsPet["max_level"].AsNumber;
                _pet.m_iExp = (int)_jsPet["exp"].AsNumber;
                _pet.m_iRemainExp = (int)_jsPet["remain_exp"].AsNumber;
                _pet.m_iPlusAttack = (int)_jsPet["attack_plus"].AsNumber;
                // The pet hp bonus is read from "hp_boost_plus", not from the "hp_plus" key used
                // for items.
                _pet.m_iPlusHp = (int)_jsPet["hp_boost_plus"].AsNumber;
                _pet.m_iPlusCritcal = (int)_jsPet["critical_plus"].AsNumber;
                // Pets also carry their friendly count from the reply.
                _pet.m_iFriendlyCount = (int)_jsPet["friendly"].AsNumber;
                for (int j = 0; j < 5; j++)
                {
                    if (_pet.m_kSkillList.Count <= j)
                        continue;

                    _pet.m_kSkillList[j].iLv = (int)_jsPet["skill"].AsArray[j].AsNumber;
                }
                _pet.m_bNew = _jsPet["is_new"].AsBoolean;
                _pet.m_bFavor = _jsPet["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(_pet);

                _rewardItemInfo.m_kPetData = _pet;

                m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
            }

            // 진화 재료
            int _iStoneCount = (int)_jso["stone_count"].AsNumber;
            for (int i = 0; i < _iStoneCount; i++)
            {
                // Evolution stones have no template or guid; the reply gives only a stone id and
                // its current count.
                JsonObject _jsStone = _jso["stone_data"].AsArray[i].AsObject;
                AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();

                _rewardItemInfo.m_kEvolutionStoneIndex = (int)_jsStone["stone_id"].AsNumber;
                _rewardItemInfo.m_kEvolutionStoneCount = (int)_jsStone["curr_count"].AsNumber;

                AfEvolutionStoneData _stoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(_rewardItemInfo.m_kEvolutionStoneIndex);
                // "curr_count" is treated as the new total and replaces the stored count rather
                // than adding to it, while iNewCount grows by one per entry. Two entries for the
                // same stone leave the last count and raise iNewCount by two.
                _stoneData.iCount = _rewardItemInfo.m_kEvolutionStoneCount;
                _stoneData.iNewCount++;

                m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
            }

            // 강화 재료
            int _iMaterialsCount = (int)_jso["material_count"].AsNumber;
            for (int i = 0; i < _iMaterialsCount; i++)
            {
                JsonObject _jsMaterial = _jso["material_data"].AsArray[i].AsObject;
                int _iMaterialsID = (int)_jsMaterial["material_id"].AsNumber;
                // Materials are looked up in the enhance-materials table, and ids without an entry
                // are skipped before anything is added.
                AfEnhanceMaterialsData _enhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(_iMaterialsID);
                if (_enhanceMaterialsData == null)
                    continue;
                // AfGlobalData 에 추가
                AfEnhanceMaterialsData _enhanceMaterials = (AfEnhanceMaterialsData)_enhanceMaterialsData.Clone();

                // uid
                string _sLong = _jsMaterial["guid"].AsString;
                // Materials store the parsed guid in m_lUid rather than m_lGuid.
                _enhanceMaterials.m_lUid = long.Parse(_sLong);
                _enhanceMaterials.m_bNew = _jsMaterial["is_new"].AsBoolean;
                // The acquire time is an order number, not a clock value: the inventory's material
                // count read just before this add, plus one. With 10 materials already held, the
                // first new one gets 11.
                _enhanceMaterials.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;


                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(_enhanceMaterials);

                // The reward entry is created only after the material is added, so a skipped id
                // leaves no entry.
                AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();
                _rewardItemInfo.m_kMaterialsData = _enhanceMaterials;

                m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
            }

            #region InviteRoomReward
            // The master bonus block is optional and is read only when the reply holds it as an
            // object. Its four lists repeat the parsing above, and every entry they produce is
            // flagged m_bBounds.
            if (_jso["master_bonus_data"].IsObject == true)
            {
                JsonObject _jsBounds = _jso["master_bonus_data"].AsObject;
                int _iItemCount2 = (int)_jsBounds["item_count"].AsNumber;
                for (int i = 0; i < _iItemCount2; i++)
                {
                    JsonObject _jsItem = _jsBounds["item_data"].AsArray[i].AsObject;
                    int _iItemID = (int)_jsItem["item_id"].AsNumber;
                    AfItemData _lobalItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(_iItemID);

                    if (_lobalItem == null)
                        continue;
                    AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();

                    // AfGlobalData 에 추가
                    AfItemData _item = (AfItemData)_lobalItem.Clone();

                    // uid
                    string _sLong = _jsItem["guid"].AsString;
                    _item.m_lGuid = long.Parse(_sLong);

                    _item.m_iLv = (int)_jsItem["level"].AsNumber;
                    _item.m_iMaxLv = (int)_jsItem["max_level"].AsNumber;
                    _item.m_iExp = (int)_jsItem["exp"].AsNumber;
                    _item.m_iRemainExp = (int)_jsItem["remain_exp"].AsNumber;
                    _item.m_iPlusAttack = (int)_jsItem["attack_plus"].AsNumber;
                    _item.m_iPlusHp = (int)_jsItem["hp_plus"].AsNumber;
                    _item.m_iPlusCritcal = (int)_jsItem["critical_plus"].AsNumber;
                    for (int j = 0; j < 5; j++)
                    {
                        if (_item.m_kSkillList.Count <= j)
                            continue;

                        _item.m_kSkillList[j].iLv = (int)_jsItem["skill"].AsArray[j].AsNumber;
                    }
                    _item.m_bNew = _jsItem["is_new"].AsBoolean;
                    _item.m_bFavor = _jsItem["is_favor"].AsBoolean;

                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(_item);

                    _rewardItemInfo.m_kItemData = _item;
                    // m_bBounds marks the entry as coming from the master bonus block rather than
                    // from the regular reward lists.
                    _rewardItemInfo.m_bBounds = true;

                    m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
                }

                // 펫 데이터
                int _iPetCount2 = (int)_jsBounds["pet_count"].AsNumber;
                for (int i = 0; i < _iPetCount2; i++)
                {
                    JsonObject _jsPet = _jsBounds["pet_data"].AsArray[i].AsObject;
                    int iPetID = (int)_jsPet["pet_id"].AsNumber;
                    AfPetData _petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);

                    if (_petData == null)
                        continue;
                    AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();

                    // AfGlobalData 에 추가
                    AfPetData _pet = (AfPetData)_petData.Clone();

                    // uid
                    string _sLong = _jsPet["guid"].AsString;
                    _pet.m_lGuid = long.Parse(_sLong);

                    _pet.m_iLv = (int)_jsPet["level"].AsNumber;
                    _pet.m_iMaxLv = (int)_jsPet["max_level"].AsNumber;
                    _pet.m_iExp = (int)_jsPet["exp"].AsNumber;
                    _pet.m_iRemainExp = (int)_jsPet["remain_exp"].AsNumber;
                    _pet.m_iPlusAttack = (int)_jsPet["attack_plus"].AsNumber;
                    _pet.m_iPlusHp = (int)_jsPet["hp_boost_plus"].AsNumber;
                    _pet.m_iPlusCritcal = (int)_jsPet["critical_plus"].AsNumber;
                    _pet.m_iFriendlyCount = (int)_jsPet["friendly"].AsNumber;
                    for (int j = 0; j < 5; j++)
                    {
                        if (_pet.m_kSkillList.Count <= j)
                            continue;

                        _pet.m_kSkillList[j].iLv = (int)_jsPet["skill"].AsArray[j].AsNumber;
                    }
                    _pet.m_bNew = _jsPet["is_new"].AsBoolean;
                    _pet.m_bFavor = _jsPet["is_favor"].AsBoolean;

                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(_pet);

                    _rewardItemInfo.m_kPetData = _pet;
                    _rewardItemInfo.m_bBounds = true;

                    m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
                }

                // 진화 재료
                int _iStoneCount2 = (int)_jsBounds["stone_count"].AsNumber;
                for (int i = 0; i < _iStoneCount2; i++)
                {
                    JsonObject _jsStone = _jsBounds["stone_data"].AsArray[i].AsObject;
                    AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();

                    _rewardItemInfo.m_kEvolutionStoneIndex = (int)_jsStone["stone_id"].AsNumber;
                    _rewardItemInfo.m_kEvolutionStoneCount = (int)_jsStone["curr_count"].AsNumber;

                    AfEvolutionStoneData _stoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(_rewardItemInfo.m_kEvolutionStoneIndex);
                    _stoneData.iCount = _rewardItemInfo.m_kEvolutionStoneCount;
                    _stoneData.iNewCount++;

                    _rewardItemInfo.m_bBounds = true;

                    m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
                }

                // 강화 재료
                int _iMaterialsCount2 = (int)_jsBounds["material_count"].AsNumber;
                for (int i = 0; i < _iMaterialsCount2; i++)
                {
                    JsonObject _jsMaterial = _jsBounds["material_data"].AsArray[i].AsObject;
                    int _iMaterialsID = (int)_jsMaterial["material_id"].AsNumber;
                    AfEnhanceMaterialsData _enhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(_iMaterialsID);
                    if (_enhanceMaterialsData == null)
                        continue;
                    // AfGlobalData 에 추가
                    AfEnhanceMaterialsData _enhanceMaterials = (AfEnhanceMaterialsData)_enhanceMaterialsData.Clone();

                    // uid
                    string _sLong = _jsMaterial["guid"].AsString;
                    _enhanceMaterials.m_lUid = long.Parse(_sLong);
                    _enhanceMaterials.m_bNew = _jsMaterial["is_new"].AsBoolean;
                    _enhanceMaterials.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;

                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(_enhanceMaterials);

                    AfMultiRewardItemInfo _rewardItemInfo = new AfMultiRewardItemInfo();
                    _rewardItemInfo.m_kMaterialsData = _enhanceMaterials;
                    _rewardItemInfo.m_bBounds = true;

                    m_kLogic.AddRewardGetItemInfo(_rewardItemInfo);
                }

            }
            #endregion

            // 보너스
            if (_jso.Contains("bonus_reward") == true)
            {
                // When "bonus_reward" exists, exactly three entries are read from it. An entry
                // with "id" becomes an index and level; any other entry is read as a coin amount.
                for (int i = 0; i < 3; i++)
                {
                    AfMultiRewardBonusItemInfo _bonusInfo = new AfMultiRewardBonusItemInfo();

                    JsonObject _jsBonus = _jso["bonus_reward"].AsArray[i].AsObject;
                    if (_jsBonus.Contains("id") == true)
                    {
                        _bonusInfo.m_iIndex = (int)_jsBonus["id"].AsNumber;
                        _bonusInfo.m_iLv = (int)_jsBonus["level"].AsNumber;
                    }
                    else
                    {
                        _bonusInfo.m_iCoin = (int)_jsBonus["coin"].AsNumber;
                    }

                    // Bonus entries reach the logic through AddRewardBonusItemInfo, separate from
                    // the regular reward entries.
                    m_kLogic.AddRewardBonusItemInfo(_bonusInfo);
                }
            }

            // 친밀도
            JsonObject _jsFriendly = _jso["friendly_data"].AsObject;

            // Pet1
            string _sStrPet = _jsFriendly["pet_guid1"].AsString;
            // Friendly results name two pets by guid string. Each is looked up among owned pets
            // and is ignored if it is not found.
            long _lPetGuid = long.Parse(_sStrPet);

            AfPetData _petData1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(_lPetGuid);
            if (_petData1 != null)
            {
                // The previous level must be computed from the stored count before that count is
                // overwritten two lines below; reversing the order would make both levels equal
                // and no level-up would ever be seen.
                int _iPrevFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(_petData1.m_iFriendlyID, _petData1.m_iFriendlyCount);
                int _iCurrFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(_petData1.m_iFriendlyID, (int)_jsFriendly["pet_friendly1"].AsNumber);
                _petData1.m_iFriendlyCount = (int)_jsFriendly["pet_friendly1"].AsNumber;
                if (_iPrevFriendlyLv < _iCurrFriendlyLv)
                {
                    // Reaching level 4 is handled apart. If IsPetMaster is already true for the
                    // pet's index, it counts as a plain level-up; otherwise the index is added to
                    // the master book and m_bPet1_Master is set instead. A rise from level 3 to 4
                    // on a pet not yet in the book sets only m_bPet1_Master.
                    if (_iCurrFriendlyLv == 4)
                    {
                        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(_petData1.m_iIndex) == true)
                        {
                            _rewardInfo.m_bPet1_LvUp = true;
                        }
                        else
                        {
                            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPetMasterBook(_petData1.m_iIndex);
                            _rewardInfo.m_bPet1_Master = true;
                        }
                    }
                    else
                    {
                        // Any other increase, such as level 1 to 2, sets m_bPet1_LvUp; an
                        // unchanged or lower level sets neither flag.
                        _rewardInfo.m_bPet1_LvUp = true;
                    }
                }
            }

            // Pet2
            string _sStrPet2 = _jsFriendly["pet_guid2"].AsString;
            long _lPetGuid2 = long.Parse(_sStrPet2);

            // The second pet goes through the same steps and sets the Pet2 flags.
            AfPetData _petData2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(_lPetGuid2);
            if (_petData2 != null)
            {
                int _iPrevFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(_petData2.m_iFriendlyID, _petData2.m_iFriendlyCount);
                int _iCurrFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(_petData2.m_iFriendlyID, (int)_jsFriendly["pet_friendly2"].AsNumber);
                _petData2.m_iFriendlyCount = (int)_jsFriendly["pet_friendly2"].AsNumber;
                if (_iPrevFriendlyLv < _iCurrFriendlyLv)
                {
                    if (_iCurrFriendlyLv == 4)
                    {
                        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(_petData2.m_iIndex) == true)
                            _rewardInfo.m_bPet2_LvUp = true;
                        else
                        {
                            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPetMasterBook(_petData2.m_iIndex);
                            _rewardInfo.m_bPet2_Master = true;
                        }
                    }
                    else
                    {
                        _rewardInfo.m_bPet2_LvUp = true;
                    }
                }
            }

            // 클리어 여부 저장
            JsonObject _jsClear = _jso["clear_data"].AsObject;
            // Clear data is always read from the reply, but only the room master applies it below.
            int _iStageID = (int)_jsClear["stage_id"].AsNumber;
            bool _bClear = _jsClear["is_clear"].AsBoolean;
            bool _bIsNew = _jsClear["is_new"].AsBoolean;
            // Only the room master writes the clear result into the dungeon table and then calls
            // UpdataPrevClearStage; for other players this reply leaves the table unchanged.
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_bMaster == true)
            {
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataClearStage(_iStageID, _bClear, _bIsNew);
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataPrevClearStage();
            }

            // 친구 요청 목록
            JsonObject _jsRequestFriend = _jso["invite"].AsObject;
            // Friend-request uids arrive as strings and are parsed to long; "count", not the array
            // length, bounds the loop.
            int _iCount = (int)_jsRequestFriend["count"].AsNumber;
            for (int i = 0; i < _iCount; i++)
            {
                string _sUid = _jsRequestFriend["uid"].AsArray[i].AsString;
                _rewardInfo.m_kFriendRequestList.Add(long.Parse(_sUid));
            }

            // The inventory is sorted once, after every item, pet and material from this reply has
            // been added, rather than after each add.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

            // By this point all AddRewardGetItemInfo and AddRewardBonusItemInfo calls have run,
            // and SetRewardInfo comes next. The logic therefore holds every entry from this reply
            // before MakeGetItemObj and ShowGetItem run.
            m_kLogic.SetRewardInfo(_rewardInfo);
            m_kLogic.MakeGetItemObj();
            m_kLogic.ShowGetItem();

            // 멀티 튜토리얼 여부
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial == false)
            {
                // m_bTutorial is set at once, without waiting for the reply; the global done flag
                // becomes true only in RetUpdateMultiPlayTutorial on success.
                SendUpdateMultiPlayTutorial();
                m_kLogic.m_bTutorial = true;
            }
        }
        else
        {
            // 실패
            int _iReason = (int)_jso["reason"].AsNumber;

            // Every non-OK result shows the same output string 10201 whatever the reason, and
            // closing the box runs OnError.
            string _strMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(_strMessage, OnError);
        }
    }

    // 멀티 튜토리얼 완료
    private void SendUpdateMultiPlayTutorial()
    {
        long _iCharUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        // Reached only from RetClearMulti when the multiplayer tutorial flag is still false.
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendUpdateMultiPlayTutorial(_iCharUID, RetUpdateMultiPlayTutorial);
    }
    /// <summary>
    /// On RES_OK it marks the tutorial done globally. On failure the flag stays false, so the next
    /// successful clear sends the request again.
    /// </summary>
    private void RetUpdateMultiPlayTutorial(string JBoyData)
    {
        JsonTree _jt = JsonTree.ReadTree(JBoyData);
        JsonObject _jso = _jt.AsObject;

        int _iRet = (int)_jso["ret"].AsNumber;
        if (_iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial = true;
        }
        else
        {
            int _iReason = (int)_jso["reason"].AsNumber;
        }
    }

    // 친구 요청
    public IEnumerator SendInviteFriend(long a_lFriendUID)
    {
        long _iCharUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        // The calling coroutine resumes after the network coroutine started on this component
        // finishes.
        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInviteFriend(_iCharUID, a_lFriendUID, RetInviteFriend));
    }
    /// <summary>
    /// Plays the add-friend effect only on success. It reports to the logic either way, (true, 0)
    /// on success and (false, reason) on failure, and shows no message box.
    /// </summary>
    private void RetInviteFriend(string JBoyData)
    {
        JsonTree _jt = JsonTree.ReadTree(JBoyData);
        JsonObject _jso = _jt.AsObject;

        int _iRet = (int)_jso["ret"].AsNumber;
        if (_iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_AddFriend, false, 0f, 0f);

            m_kLogic.RetFriendRequest(true, 0);
        }
        else
        {
            int _iReason = (int)_jso["reason"].AsNumber;

            m_kLogic.RetFriendRequest(false, _iReason);
        }
    }

    // 보너스 선택
    public IEnumerator SendSelectBonusReward(int a_iIndex)
    {
        // The loading indicator is shown for the request and hidden by RetSelectBonusReward when
        // the reply arrives.
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

        long _iCharUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSelectBonusReward(_iCharUID, a_iIndex, RetSelectBonusReward));
    }
    /// <summary>
    /// Handles the reply for one chosen bonus; it again hides the loading indicator before parsing.
    /// </summary>
    private void RetSelectBonusReward(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        JsonTree _jt = JsonTree.ReadTree(JBoyData);
        JsonObject _jso = _jt.AsObject;

        int _iRet = (int)_jso["ret"].AsNumber;
        if (_iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            AfMultiRewardBonusItemInfo _rewardInfo = new AfMultiRewardBonusItemInfo();

            // The reply carries one reward kind, checked in the order coin, item_data, pet_data,
            // material_data. If none of those keys is present, the reply is read as stone_data.
            if (_jso.Contains("coin") == true)
            {
                // A coin result is only recorded in the bonus info; this method does not write
                // character coin.
                _rewardInfo.m_iCoin = (int)_jso["coin"].AsNumber;
            }
            else if (_jso.Contains("item_data") == true)
            {
                JsonObject _jsItem = _jso["item_data"].AsObject;
                int _iItemID = (int)_jsItem["item_id"].AsNumber;
                AfItemData _lobalItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(_iItemID);

                // The item is cloned from its template and filled with the same fields as the
                // items in RetClearMulti.
                AfItemData _item = (AfItemData)_lobalItem.Clone();

                // uid
                string _sLong = _jsItem["guid"].AsString;
                _item.m_lGuid = long.Parse(_sLong);

                _item.m_iLv = (int)_jsItem["level"].AsNumber;
                _item.m_iMaxLv = (int)_jsItem["max_level"].AsNumber;
                _item.m_iExp = (int)_jsItem["exp"].AsNumber;
                _item.m_iRemainExp = (int)_jsItem["remain_exp"].AsNumber;
                _item.m_iPlusAttack = (int)_jsItem["attack_plus"].AsNumber;
                _item.m_iPlusHp = (int)_jsItem["hp_plus"].AsNumber;
                _item.m_iPlusCritcal = (int)_jsItem["critical_plus"].AsNumber;
                for (int j = 0; j < 5; j++)
                {
                    if (_item.m_kSkillList.Count <= j)
                        continue;

                    _item.m_kSkillList[j].iLv = (int)_jsItem["skill"].AsArray[j].AsNumber;
                }
                _item.m_bNew = _jsItem["is_new"].AsBoolean;
                _item.m_bFavor = _jsItem["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(_item);
                // Each branch here sorts the inventory right after its single add, since no later
                // step in this handler sorts.
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

                // m_iIndex takes the cloned object's index for items, pets and materials, and the
                // stone id for stones.
                _rewardInfo.m_iIndex = _item.m_iIndex;
            }
            else if (_jso.Contains("pet_data") == true)
            {
                JsonObject _jsPet = _jso["pet_data"].AsObject;
                int _iPetID = (int)_jsPet["pet_id"].AsNumber;
                AfPetData _petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(_iPetID);

                // AfGlobalData 에 추가
                AfPetData _pet = (AfPetData)_petData.Clone();

                // uid
                string _sLong = _jsPet["guid"].AsString;
                _pet.m_lGuid = long.Parse(_sLong);

                _pet.m_iLv = (int)_jsPet["level"].AsNumber;
                _pet.m_iMaxLv = (int)_jsPet["max_level"].AsNumber;
                _pet.m_iExp = (int)_jsPet["exp"].AsNumber;
                _pet.m_iRemainExp = (int)_jsPet["remain_exp"].AsNumber;
                _pet.m_iPlusAttack = (int)_jsPet["attack_plus"].AsNumber;
                // As in RetClearMulti, the pet hp bonus comes from "hp_boost_plus".
                _pet.m_iPlusHp = (int)_jsPet["hp_boost_plus"].AsNumber;
                _pet.m_iPlusCritcal = (int)_jsPet["critical_plus"].AsNumber;
                _pet.m_iFriendlyCount = (int)_jsPet["friendly"].AsNumber;
                for (int j = 0; j < 5; j++)
                {
                    if (_pet.m_kSkillList.Count <= j)
                        continue;

                    _pet.m_kSkillList[j].iLv = (int)_jsPet["skill"].AsArray[j].AsNumber;
                }
                _pet.m_bNew = _jsPet["is_new"].AsBoolean;
                _pet.m_bFavor = _jsPet["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(_pet);
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

                _rewardInfo.m_iIndex = _pet.m_iIndex;
            }
            else if (_jso.Contains("material_data") == true)
            {
                JsonObject _jsMaterial = _jso["material_data"].AsObject;
                int _iMaterialsID = (int)_jsMaterial["material_id"].AsNumber;
                AfEnhanceMaterialsData _enhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(_iMaterialsID);

                // AfGlobalData 에 추가
                AfEnhanceMaterialsData _enhanceMaterials = (AfEnhanceMaterialsData)_enhanceMaterialsData.Clone();

                // uid
                string _sLong = _jsMaterial["guid"].AsString;
                _enhanceMaterials.m_lUid = long.Parse(_sLong);
                _enhanceMaterials.m_bNew = _jsMaterial["is_new"].AsBoolean;
                // The acquire time again is the current material count plus one, so the new
                // material orders after all held ones.
                _enhanceMaterials.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(_enhanceMaterials);
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

                _rewardInfo.m_iIndex = _enhanceMaterials.m_iIndex;
            }
            else
            {
                JsonObject _jsStone = _jso["stone_data"].AsObject;
                int _iStoneIndex = (int)_jsStone["stone_id"].AsNumber;
                int _iStoneCount = (int)_jsStone["curr_count"].AsNumber;

                AfEvolutionStoneData _stoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(_iStoneIndex);
                // As in RetClearMulti, "curr_count" replaces the stored stone count and iNewCount
                // rises by one.
                _stoneData.iCount = _iStoneCount;
                _stoneData.iNewCount++;

                _rewardInfo.m_iIndex = _iStoneIndex;
            }

            // Only this single selected bonus is passed to the logic, in place of the three
            // offered ones.
            m_kLogic.SetSeletcedBonusInfo(_rewardInfo);
        }
        else
        {
            // 실패
            int _iReason = (int)_jso["reason"].AsNumber;

            string _strMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(_strMessage, OnError);
        }
    }

    // 보너스 선택 취소
    public IEnumerator SendSelectBonusRewardAgain()
    {
        // Asks the server to allow choosing the bonus again; as with the first selection, the
        // reply handler hides the loading indicator.
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

        long _iCharUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSelectBonusRewardAgain(_iCharUID, RetSelectBonusRewardAgain));
    }
    private void RetSelectBonusRewardAgain(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        JsonTree _jt = JsonTree.ReadTree(JBoyData);
        JsonObject _jso = _jt.AsObject;

        int _iRet = (int)_jso["ret"].AsNumber;
        if (_iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // The analytics spend uses the jewel cost from the shop table, not a value from the
            // reply. The character's jewel total is then set from the reply's "jewel" and the
            // lobby UI is refreshed.
            MetapsAnalyticsScript.TrackSpend("BonusReward", "Jewel", MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iBonusRewardJewel);
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)_jso["jewel"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
        }
        else
        {
            // 실패
            int _iReason = (int)_jso["reason"].AsNumber;

            string _strMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(_strMessage, OnError);
        }
    }

    // 에러
    private void OnError()
    {
        // Recovery is a full restart. The lobby logic, if a LobbyLogic object with that component
        // exists, is released first, while the global data and UI objects still exist. Then both
        // of those objects are destroyed, all sound stops and the DataDownLoad scene loads
        // asynchronously.
        GameObject _logicObj = GameObject.Find("LobbyLogic");
        if (_logicObj != null)
        {
            AfLobbyLogic _lobbyLogic = _logicObj.GetComponent<AfLobbyLogic>();
            if (_lobbyLogic != null)
                _lobbyLogic.Release();
        }

        // Only the AfGlobalData and AfGlobalUI objects are destroyed here; the sound and scene
        // managers are kept and used for the restart.
        Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
        Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);

        MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0f);

        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
    }
}
