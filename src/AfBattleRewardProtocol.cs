/*
 * Drives the client side of the post-battle reward exchange with the game server and applies each
 * reply to shared global state. A day-event-popup request goes first, and its reply records any
 * event popup and then sends the stage-clear request. The stage-clear reply fills the inventory,
 * pet friendliness, dungeon progress and a reward summary, then hands them to the battle reward
 * logic object for display. Separate requests cover picking a bonus reward, paying jewels for a
 * re-pick, inviting a friend and marking the battle tutorial done. Every reply is parsed as JSON
 * and checked against the OK result code, and many failures end in an error box whose close
 * handler reloads the download scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Must be a MonoBehaviour on a live GameObject, because several requests run as coroutines through
/// this component's StartCoroutine.
/// </summary>
public class AfBattleRewardProtocol : MonoBehaviour
{
    #region Member Variable

    /// <summary>
    /// Receives reward entries, the reward summary and the friend-request result. SetLogic must be
    /// called before any reply that reports to it arrives, because the handlers call it without a
    /// null check.
    /// </summary>
    AfBattleRewardLogic m_kLogic = null;

    #endregion
    #region Public Function

    /// <summary>
    /// Called by the owner of the battle reward screen to attach the logic that later builds and
    /// shows the reward UI.
    /// </summary>
    public void SetLogic(AfBattleRewardLogic a_kLogic)
    {
        // Replaces any earlier logic. Replies still in flight report to whichever logic is stored
        // when they arrive.
        m_kLogic = a_kLogic;
    }

    /// <summary>
    /// First step of the reward chain: its reply handler always moves on to SendClearStage, except
    /// for an unmatched failure reason.
    /// </summary>
    public void SendToDayEventPopup()
    {
        // The loading indicator shown here stays up across both round trips. It is hidden only in
        // RetClearStage, so a failed event-popup reply leaves it showing under the error box.
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

        // The network call returns an enumerator, so it is run as a coroutine on this component,
        // and RetToDayEventPopup is invoked with the raw JSON reply.
        StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendToDayEventPopup(RetToDayEventPopup));
    }

    /// <summary>
    /// Handles the event-popup reply. On success it may store one event popup, and then it always
    /// continues to the stage-clear request for the stage index held in the global variables.
    /// </summary>
    public void RetToDayEventPopup(string JBoyData)
    {
        Jboy.JsonTree tree = Jboy.JsonTree.ReadTree(JBoyData);

        Jboy.JsonObject jObject = tree.AsObject;

        // The server sends numbers as JSON numbers, so the result code is read as a number and
        // truncated to int before it is compared with the OK code.
        int iRet = (int)(jObject["ret"].AsNumber);
        
			// On success the popup handling below is optional, but the stage-clear request after
			// it runs whatever the popup data contains.
			if (iRet == (int)Protocall.RES_MSG.RES_OK)
			{
				// A saved flag of 0 means no popup has been accepted yet on this device. Once it
				// is 1, later replies skip reading popup fields entirely.
				if (PlayerPrefsManager.GetInt("EventPopup") == 0)
				{
					// 이벤트팝업 정보
					int iPopupKeyID = (int)(jObject["event_popup_id"].AsNumber);
					int iPopupType = (int)(jObject["type"].AsNumber);
					int iPopupShopGroupID = (int)(jObject["shop_group_id"].AsNumber);
					string sPopupTitle = jObject["title"].AsString;
					string sPopupSubject = jObject["subject"].AsString;
					int iPopupGachaLevel = (int)(jObject["gacha_level"].AsNumber);
					bool bPopupGachaLucky = jObject["gacha_lucky"].AsBoolean;
					string sPopupImage = jObject["image"].AsString;


					// A popup id of 0 or less means the server has no popup to show, so nothing is
					// added to the popup table.
					if (iPopupKeyID > 0)
					{
						MonoSingletonPersistent<AfEventPopupDataTable>.Instance.AddData(iPopupKeyID
																							, iPopupType
																							, iPopupShopGroupID
																							, sPopupTitle
																							, sPopupSubject
																							, iPopupGachaLevel
																							, bPopupGachaLucky
																							, sPopupImage);
					}

					// The global flag and index are set on every pass through this branch, so a
					// reply with no popup clears any earlier popup flag and stores the
					// non-positive id.
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup = iPopupKeyID > 0 ? true : false;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iEventPopupIndex = iPopupKeyID;
					// The preference is saved only when a real popup arrived. With id 0 the flag
					// stays 0, and the next reply is checked again.
					if(iPopupKeyID > 0)
                    {
						PlayerPrefsManager.SetInt("EventPopup",1);
						PlayerPrefsManager.Save();
					}

				}

				// stage 클리어
				SendClearStage(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex);
			}
			else
			{
				int iReason = (int)(jObject["reason"].AsNumber);
				// This one failure reason skips the error box and proceeds to the stage-clear
				// request as if the reply had succeeded, returning early so no message is shown.
				if(iReason == 180700)  // 어뷰자 리턴처리
                {
					SendClearStage(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex);
					return;
				}
				// Any other failure shows the generic message, and OnError restarts from the
				// download scene once the box is closed.
				string sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);  // 알수없는 에러 발생
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, OnError);
			}
    }

    /// <summary>
    /// Clears the locally saved battle state before asking the server to record the clear, so the
    /// stored state is already reset whatever reply comes back.
    /// </summary>
    public void SendClearStage(int a_iStageIndex)
    {
        // 스테이지 클리어 서버 상태 초기화
        AfSaveBattleState.Reset();

        // The request is keyed by the character's UID, and RetClearStage handles the reply.
        long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendClearStage(lUID, a_iStageIndex, RetClearStage);
    }

    /// <summary>
    /// Applies the stage-clear reply in a fixed order. It reads the summary values, then the normal
    /// rewards, then the optional rank bonus rewards, the three bonus choices, the two pets'
    /// friendliness and the stage progress, and only then lets the logic build and show the reward
    /// display.
    /// </summary>
    private void RetClearStage(string JBoyData)
    {
        // Hidden before parsing, so the indicator from SendToDayEventPopup goes away on both
        // success and failure.
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        Jboy.JsonTree tree = Jboy.JsonTree.ReadTree(JBoyData);

        Jboy.JsonObject jObject = tree.AsObject;

        int iRet = (int)(jObject["ret"].AsNumber);

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // Collects the summary values and the pet flags set further down. It reaches the logic
            // only through SetRewardInfo near the end.
            AfRewardInfo kInfo = new AfRewardInfo();

            //경험치, 캐릭터 레벨 보상
            kInfo.m_iCharLv = (int)(jObject["rank"].AsNumber);
            // The server sends the new coin total, and the reward is the difference from the
            // locally held total. For example, server 1500 minus local 1200 gives 300. The local
            // total is not updated here, so the result depends on m_iCoin still holding the value
            // from before the battle.
            kInfo.m_iCharCoin = (int)(jObject["coin"].AsNumber) - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
            kInfo.m_iCharJewel = (int)(jObject["jewel"].AsNumber);
            kInfo.m_iCharExp = (int)(jObject["exp"].AsNumber);
            kInfo.m_iCharRemainExp = (int)(jObject["remain_exp"].AsNumber);
            kInfo.m_iMaxCost = (int)(jObject["max_cost"].AsNumber);
            kInfo.m_iMaxFriendCount = (int)(jObject["max_friend"].AsNumber);
            kInfo.m_iRewardExp = (int)(jObject["reward_exp"].AsNumber);        // 서버에서 받아온 보상 경험치
		// Read straight into the summary. The stage table gets its own clear flags later from
		// clear_data.
		kInfo.m_bStageClear = jObject["first_stage_clear"].AsBoolean;

            //친밀도
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)(jObject["friend_point"].AsNumber);

            //획득 아이템
            int iItem_count = (int)(jObject["item_count"].AsNumber);
            // The loop bound comes from item_count, and each index reads item_data at that
            // position. The count and the array length are expected to match.
            for (int i = 0; i < iItem_count; i++)
            {
                Jboy.JsonObject jItemObject = jObject["item_data"].AsArray[i].AsObject;

                int iItemID = (int)(jItemObject["item_id"].AsNumber);
                AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemID);

				// An item id that the local item table does not know is skipped entirely. It is
				// neither added to the inventory nor shown as a reward.
				if(kItem == null)
				{
					continue;
				}
                AfRewardItemInfo kRewardItem = new AfRewardItemInfo();
                // The table entry is cloned so that per-instance values below are written to a new
                // copy and not to the shared definition.
                AfItemData kAddItem = (AfItemData) kItem.Clone();
                string sGuid = jItemObject["guid"].AsString;
                // The GUID arrives as a string and goes through long.Parse, which throws on text
                // that is not a valid 64-bit integer.
                kAddItem.m_lGuid = long.Parse(sGuid);
                kAddItem.m_iLv = (int)(jItemObject["level"].AsNumber);
                kAddItem.m_iMaxLv = (int)(jItemObject["max_level"].AsNumber);
                kAddItem.m_iExp = (int)(jItemObject["exp"].AsNumber);
                kAddItem.m_iRemainExp = (int)(jItemObject["remain_exp"].AsNumber);
                kAddItem.m_iPlusAttack = (int)(jItemObject["attack_plus"].AsNumber);
                kAddItem.m_iPlusHp = (int)(jItemObject["hp_plus"].AsNumber);
                kAddItem.m_iPlusCritcal = (int)(jItemObject["critical_plus"].AsNumber);

                //각성면 스킬 레벨
                for (int j = 0; j < 5; j++)
                {
                    // Up to five skill levels are copied, but only for slots the cloned item
                    // already has. With three skills in its list, only skill array entries 0 to 2
                    // are read.
                    if (kAddItem.m_kSkillList.Count > j)
                    {
                        kAddItem.m_kSkillList[j].iLv = (int)(jItemObject["skill"].AsArray[j].AsNumber);
                    }
                }
                
                kAddItem.m_bNew = jItemObject["is_new"].AsBoolean;
                kAddItem.m_bFavor = jItemObject["is_favor"].AsBoolean;

                // Added to the global inventory before being listed as a reward, so the inventory
                // already holds the item when the display is built.
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kAddItem);

                //보상
                kRewardItem.m_kItemData = kAddItem;
                // Each reward entry holds exactly one kind of payload. This one sets only the item
                // data.
                m_kLogic.AddRewardGetItemInfo(kRewardItem);
            }
            

            //획득 Pet
            int iPet_count = (int)(jObject["pet_count"].AsNumber);
            // Pets follow the same pattern as items, skipping ids the pet table does not know.
            for (int i = 0; i < iPet_count; i++)
            {
                Jboy.JsonObject jPetObject = jObject["pet_data"].AsArray[i].AsObject;

                int iPetID = (int)(jPetObject["pet_id"].AsNumber);
                AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);

				if(kPet == null)
				{
					continue;
				}
                AfRewardItemInfo kRewardItem = new AfRewardItemInfo();
                AfPetData kAddPet = (AfPetData) kPet.Clone();
                string sGuid = jPetObject["guid"].AsString;
                kAddPet.m_lGuid = long.Parse(sGuid);
                kAddPet.m_iLv = (int)(jPetObject["level"].AsNumber);
                kAddPet.m_iMaxLv = (int)(jPetObject["max_level"].AsNumber);
                kAddPet.m_iExp = (int)(jPetObject["exp"].AsNumber);
                kAddPet.m_iRemainExp = (int)(jPetObject["remain_exp"].AsNumber);
                kAddPet.m_iPlusAttack = (int)(jPetObject["attack_plus"].AsNumber);
                // Pets read their HP bonus from a different key than items do.
                kAddPet.m_iPlusHp = (int)(jPetObject["hp_boost_plus"].AsNumber);
                kAddPet.m_iPlusCritcal = (int)(jPetObject["critical_plus"].AsNumber);
                // The friendliness count of a newly obtained pet comes from the reply, not from
                // the table entry.
                kAddPet.m_iFriendlyCount = (int)(jPetObject["friendly"].AsNumber);

                //각성면 스킬 레벨
                for (int j = 0; j < 5; j++)
                {
                    if (kAddPet.m_kSkillList.Count > j)
                    {
                        kAddPet.m_kSkillList[j].iLv = (int)(jPetObject["skill"].AsArray[j].AsNumber);
                    }
                }

                kAddPet.m_bNew = jPetObject["is_new"].AsBoolean;
                kAddPet.m_bFavor = jPetObject["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kAddPet);

                //보상
                kRewardItem.m_kPetData = kAddPet;
                m_kLogic.AddRewardGetItemInfo(kRewardItem);
            }


            //획득 진화석
            int iStone_count = (int)(jObject["stone_count"].AsNumber);
            // Evolution stones are not cloned. The existing inventory entry for the stone id is
            // updated in place.
            for (int i = 0; i < iStone_count; i++)
            {
                Jboy.JsonObject jStoneObject = jObject["stone_data"].AsArray[i].AsObject;

                AfRewardItemInfo kRewardItem = new AfRewardItemInfo();

                kRewardItem.m_kEvolutionStoneIndex = (int)(jStoneObject["stone_id"].AsNumber);
                kRewardItem.m_kEvolutionStoneCount = (int)(jStoneObject["curr_count"].AsNumber);
                
                // The server sends the current total (curr_count), so the count is overwritten and
                // not added to. The new-marker counter goes up by one per reply entry, not by the
                // number of stones gained.
                AfEvolutionStoneData kAddStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(kRewardItem.m_kEvolutionStoneIndex);
                kAddStone.iCount = kRewardItem.m_kEvolutionStoneCount;
                kAddStone.iNewCount++;

                m_kLogic.AddRewardGetItemInfo(kRewardItem);
            }

            //획득 강화 재류
            int iMaterial_count = (int)(jObject["material_count"].AsNumber);
            // Materials skip unknown ids and are cloned like items, but they get a UID and an
            // acquire order in place of levels.
            for (int i = 0; i < iMaterial_count; i++)
            {
                Jboy.JsonObject jMaterialObject = jObject["material_data"].AsArray[i].AsObject;


                int iMaterialID = (int)(jMaterialObject["material_id"].AsNumber);
                AfEnhanceMaterialsData kMaterial = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMaterialID);

				if(kMaterial == null)
				{
					continue;
				}
                AfEnhanceMaterialsData kAddMaterial = (AfEnhanceMaterialsData)kMaterial.Clone();

                string sGuid = jMaterialObject["guid"].AsString;
                kAddMaterial.m_lUid = long.Parse(sGuid);
                kAddMaterial.m_bNew = jMaterialObject["is_new"].AsBoolean;
                //획득 순서
                kAddMaterial.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;

                // The acquire order was taken from the inventory's material count before this add.
                // With 10 materials held, the new one gets 11.
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(kAddMaterial);

                //보상
                AfRewardItemInfo kRewardItem = new AfRewardItemInfo();
                kRewardItem.m_kMaterialsData = kAddMaterial;
                m_kLogic.AddRewardGetItemInfo(kRewardItem);
            }

            // The rank bonus block is optional. When the key is not an object, the four bonus
            // loops are skipped.
            if (jObject["rank_bonus_data"].IsObject)
            {
                Jboy.JsonObject jBonusObject = jObject["rank_bonus_data"].AsObject;

                //획득 아이템
                int iItemBonus_count = (int)(jBonusObject["item_count"].AsNumber);
                for (int i = 0; i < iItemBonus_count; i++)
                {
                    Jboy.JsonObject jItemObject = jBonusObject["item_data"].AsArray[i].AsObject;

                    int iItemID = (int)(jItemObject["item_id"].AsNumber);
                    AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemID);

                    if (kItem == null)
                    {
                        continue;
                    }
                    AfRewardItemInfo kRewardItem = new AfRewardItemInfo();
                    AfItemData kAddItem = (AfItemData)kItem.Clone();
                    string sGuid = jItemObject["guid"].AsString;
                    kAddItem.m_lGuid = long.Parse(sGuid);
                    kAddItem.m_iLv = (int)(jItemObject["level"].AsNumber);
                    kAddItem.m_iMaxLv = (int)(jItemObject["max_level"].AsNumber);
                    kAddItem.m_iExp = (int)(jItemObject["exp"].AsNumber);
                    kAddItem.m_iRemainExp = (int)(jItemObject["remain_exp"].AsNumber);
                    kAddItem.m_iPlusAttack = (int)(jItemObject["attack_plus"].AsNumber);
                    kAddItem.m_iPlusHp = (int)(jItemObject["hp_plus"].AsNumber);
                    kAddItem.m_iPlusCritcal = (int)(jItemObject["critical_plus"].AsNumber);

                    //각성면 스킬 레벨
                    for (int j = 0; j < 5; j++)
                    {
                        if (kAddItem.m_kSkillList.Count > j)
                        {
                            kAddItem.m_kSkillList[j].iLv = (int)(jItemObject["skill"].AsArray[j].AsNumber);
                        }
                    }

                    kAddItem.m_bNew = jItemObject["is_new"].AsBoolean;
                    kAddItem.m_bFavor = jItemObject["is_favor"].AsBoolean;

                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kAddItem);

                    //보상
                    kRewardItem.m_kItemData = kAddItem;
                    // Marks the entry as a rank bonus reward, so the display can tell it apart
                    // from the normal rewards above.
                    kRewardItem.m_bBounds = true;
                    m_kLogic.AddRewardGetItemInfo(kRewardItem);
                }


                //획득 Pet
                int iPeBonustem_count = (int)(jBonusObject["pet_count"].AsNumber);
                for (int i = 0; i < iPeBonustem_count; i++)
                {
                    Jboy.JsonObject jPetObject = jBonusObject["pet_data"].AsArray[i].AsObject;

                    int iPetID = (int)(jPetObject["pet_id"].AsNumber);
                    AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);

                    if (kPet == null)
                    {
                        continue;
                    }
                    AfRewardItemInfo kRewardItem = new AfRewardItemInfo();
                    AfPetData kAddPet = (AfPetData)kPet.Clone();
                    string sGuid = jPetObject["guid"].AsString;
                    kAddPet.m_lGuid = long.Parse(sGuid);
                    kAddPet.m_iLv = (int)(jPetObject["level"].AsNumber);
                    kAddPet.m_iMaxLv = (int)(jPetObject["max_level"].AsNumber);
                    kAddPet.m_iExp = (int)(jPetObject["exp"].AsNumber);
                    kAddPet.m_iRemainExp = (int)(jPetObject["remain_exp"].AsNumber);
                    kAddPet.m_iPlusAttack = (int)(jPetObject["attack_plus"].AsNumber);
                    kAddPet.m_iPlusHp = (int)(jPetObject["hp_boost_plus"].AsNumber);
                    kAddPet.m_iPlusCritcal = (int)(jPetObject["critical_plus"].AsNumber);
                    kAddPet.m_iFriendlyCount = (int)(jPetObject["friendly"].AsNumber);

                    //각성면 스킬 레벨
                    for (int j = 0; j < 5; j++)
                    {
                        if (kAddPet.m_kSkillList.Count > j)
                        {
                            kAddPet.m_kSkillList[j].iLv = (int)(jPetObject["skill"].AsArray[j].AsNumber);
                        }
                    }

                    kAddPet.m_bNew = jPetObject["is_new"].AsBoolean;
                    kAddPet.m_bFavor = jPetObject["is_favor"].AsBoolean;

                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kAddPet);

                    //보상
                    kRewardItem.m_kPetData = kAddPet;
                    // Rank bonus pets are marked the same way as rank bonus items.
                    kRewardItem.m_bBounds = true;
                    m_kLogic.AddRewardGetItemInfo(kRewardItem);
                }

                //획득 진화석
                int iStoneBonus_count = (int)(jBonusObject["stone_count"].AsNumber);
                for (int i = 0; i < iStoneBonus_count; i++)
                {
                    Jboy.JsonObject jStoneObject = jBonusObject["stone_data"].AsArray[i].AsObject;

                    AfRewardItemInfo kRewardItem = new AfRewardItemInfo();

                    kRewardItem.m_kEvolutionStoneIndex = (int)(jStoneObject["stone_id"].AsNumber);
                    kRewardItem.m_kEvolutionStoneCount = (int)(jStoneObject["curr_count"].AsNumber);

                    AfEvolutionStoneData kAddStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(kRewardItem.m_kEvolutionStoneIndex);
                    kAddStone.iCount = kRewardItem.m_kEvolutionStoneCount;
                    // As in the normal stone loop, the count is overwritten with the server total
                    // and the new-marker counter rises by one per entry.
                    kAddStone.iNewCount++;

                    kRewardItem.m_bBounds = true;
                    m_kLogic.AddRewardGetItemInfo(kRewardItem);
                }

                //획득 강화 재류
                int iMaterialBonus_count = (int)(jBonusObject["material_count"].AsNumber);
                for (int i = 0; i < iMaterialBonus_count; i++)
                {
                    Jboy.JsonObject jMaterialObject = jBonusObject["material_data"].AsArray[i].AsObject;


                    int iMaterialID = (int)(jMaterialObject["material_id"].AsNumber);
                    AfEnhanceMaterialsData kMaterial = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMaterialID);

                    if (kMaterial == null)
                    {
                        continue;
                    }
                    AfEnhanceMaterialsData kAddMaterial = (AfEnhanceMaterialsData)kMaterial.Clone();

                    string sGuid = jMaterialObject["guid"].AsString;
                    kAddMaterial.m_lUid = long.Parse(sGuid);
                    kAddMaterial.m_bNew = jMaterialObject["is_new"].AsBoolean;
                    //획득 순서
                    kAddMaterial.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;

                    // Rank bonus materials are stored and listed just like normal materials, using
                    // the same count-plus-one acquire order.
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(kAddMaterial);

                    //보상
                    AfRewardItemInfo kRewardItem = new AfRewardItemInfo();
                    kRewardItem.m_kMaterialsData = kAddMaterial;
                    m_kLogic.AddRewardGetItemInfo(kRewardItem);
                }
            }

            // Stage id and both clear flags are kept until after the pet handling and are used in
            // the stage table update below.
            Jboy.JsonObject jClearObject = jObject["clear_data"].AsObject;

            int iStageIndex = (int)(jClearObject["stage_id"].AsNumber);
            bool bClear = jClearObject["is_clear"].AsBoolean;
            bool bNewClear = jClearObject["is_new"].AsBoolean;

            // Exactly three bonus choice entries are read from bonus_reward, one per iteration,
            // and each is passed to the logic in array order.
            for (int i = 0; i < 3; i++)
            {
                AfRewardBonusItemInfo kRewardBonusInfo = new AfRewardBonusItemInfo();

                Jboy.JsonObject jBonusObject = jObject["bonus_reward"].AsArray[i].AsObject;
                // An entry that has an id describes an item or pet with a level. An entry without
                // one is a coin amount, so only the matching fields are filled.
                if (jBonusObject.Contains("id"))
                {
                    kRewardBonusInfo.m_iIndex = (int)(jBonusObject["id"].AsNumber);
                    kRewardBonusInfo.m_iLv = (int)(jBonusObject["level"].AsNumber);
                }
                else
                {
                    kRewardBonusInfo.m_iCoin = (int)(jBonusObject["coin"].AsNumber);
                }

                m_kLogic.AddRewardBonusItemInfo(kRewardBonusInfo);
            }

            //친밀도
            Jboy.JsonObject jFriendlyObject = jObject["friendly_data"].AsObject;

            // The first friendliness pet is looked up by GUID in the inventory. A GUID that is not
            // there leaves the pet flags unset.
            string sGuid1 = jFriendlyObject["pet_guid1"].AsString;
            long lGuid1 = long.Parse(sGuid1);
            AfPetData kPet1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(lGuid1);
            if (kPet1 != null)
            {
                // The old level must be computed before the count is overwritten two lines below.
                // Reordering these lines would make the old and new levels always equal.
                int iFriendlyOld1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(kPet1.m_iFriendlyID, kPet1.m_iFriendlyCount);
                int iFriendlyNew1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(kPet1.m_iFriendlyID, (int)(jFriendlyObject["pet_friendly1"].AsNumber));

                kPet1.m_iFriendlyCount = (int)(jFriendlyObject["pet_friendly1"].AsNumber); ;
                // Flags are set only when the level actually rose. A gain in count that stays
                // within the same level changes the count but shows nothing.
                if (iFriendlyOld1 < iFriendlyNew1)
                {
                    // Reaching level 4 for a pet whose index is not yet in the master book adds it
                    // there and sets the master flag. If the index is already recorded, or the new
                    // level is not 4, only the level-up flag is set. For example, old 3 and new 4
                    // on an unrecorded pet gives the master flag.
                    if (iFriendlyNew1 == 4)
                    {
                        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kPet1.m_iIndex))
                        {
                            kInfo.m_bPet1_LvUp = true;
                        }
                        else
                        {
                            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPetMasterBook(kPet1.m_iIndex);
                            kInfo.m_bPet1_Master = true;
                        }
                    }
                    else
                    {
                        kInfo.m_bPet1_LvUp = true;
                    }
                }
            }

            // The second pet repeats the first pet's logic with its own keys and flags.
            string sGuid2 = jFriendlyObject["pet_guid2"].AsString;
            long lGuid2 = long.Parse(sGuid2);
            AfPetData kPet2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(lGuid2);
            if (kPet2 != null)
            {
                int iFriendlyOld2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(kPet2.m_iFriendlyID, kPet2.m_iFriendlyCount);
                int iFriendlyNew2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToInt(kPet2.m_iFriendlyID, (int)(jFriendlyObject["pet_friendly2"].AsNumber));

                kPet2.m_iFriendlyCount = (int)(jFriendlyObject["pet_friendly2"].AsNumber); ;
                if (iFriendlyOld2 < iFriendlyNew2)
                {
                    if (iFriendlyNew2 == 4)
                    {
                        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(kPet2.m_iIndex))
                        {
                            kInfo.m_bPet2_LvUp = true;
                        }
                        else
                        {
                            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPetMasterBook(kPet2.m_iIndex);
                            kInfo.m_bPet2_Master = true;
                        }
                    }
                    else
                    {
                        kInfo.m_bPet2_LvUp = true;
                    }
                }
            }

            //스테이지 갱신
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataClearStage(iStageIndex, bClear,  bNewClear);
            // Runs right after the current stage's clear state is updated, so it works from the
            // updated table.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataPrevClearStage();

            //인벤토리 정렬
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

            // By now every AddRewardGetItemInfo and AddRewardBonusItemInfo call has run. The
            // summary is set before the display objects are made and shown.
            m_kLogic.SetRewardInfo(kInfo);
            m_kLogic.MakeGetItemObj();
            m_kLogic.ShowGetItem();

            // The tutorial update is sent only while the flag is false. Its reply sets the flag,
            // so later clears skip it.
            if (!MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial)
            {
                SendUpdateBattleTutorial();
            }
        }
        else
        {
            int iReason = (int)(jObject["reason"].AsNumber);

            // A stage-clear failure always shows the generic message and restarts through OnError.
            // The failure reason does not change the outcome.
            string sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);  // 알수없는 에러 발생
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, OnError);
        }
    }

    /// <summary>
    /// Unlike the coroutine-based requests, this network call is invoked directly. Its reply goes
    /// to RetUpdateBattleTutorial.
    /// </summary>
    private void SendUpdateBattleTutorial()
    {
        long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendUpdateBattleTutorial(lUID, RetUpdateBattleTutorial);
    }

    /// <summary>
    /// On failure nothing changes, so the flag stays false and the next stage clear sends the
    /// update again.
    /// </summary>
    private void RetUpdateBattleTutorial(string JBoyData)
    {
        Jboy.JsonTree tree = Jboy.JsonTree.ReadTree(JBoyData);
        Jboy.JsonObject jObject = tree.AsObject;
        int iRet = (int)(jObject["ret"].AsNumber);

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // Set only after the server confirms, so the local flag never runs ahead of the
            // server.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial = true;
        }
        else
        {
            int iReason = (int)(jObject["reason"].AsNumber);
        }
    }


    /// <summary>
    /// Sends a friend request from the current character to the given UID as a coroutine. The reply
    /// plays a sound and notifies the logic on success.
    /// </summary>
    public void SendInviteFriend(long a_lFriendUID)
    {
        long lOwner = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

        StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInviteFriend(lOwner, a_lFriendUID, RetInviteFriend));
    }

    /// <summary>
    /// Success triggers the logic's request-complete animation. Four known failure reasons each get
    /// a specific message, and anything else is treated as a fatal error.
    /// </summary>
    private void RetInviteFriend(string JBoyData)
    {
        Jboy.JsonTree tree = Jboy.JsonTree.ReadTree(JBoyData);
        Jboy.JsonObject jObject = tree.AsObject;
        int iRet = (int)(jObject["ret"].AsNumber);

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // The sound plays before the logic is notified, and both run only on the OK result.
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_AddFriend);
            m_kLogic.RetFriendRequest();    //요청완료 애니매이션
        }
        else
        {
            int iReason = (int)(jObject["reason"].AsNumber);

            //보유중인 친구
            //자신과의 무효화 요청시간 전재시
            //자신이 보낸 요청이 보관함의 요청횟수를 초과하였을시 
            //요청시간 5분이전 재시도시
            string sMsg = string.Empty;

            // Each of these reason codes maps to its own output string id. The inline comments
            // give each message's meaning.
            if (iReason == 100024)
            {
                sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199); //보유중인 친구입니다
                // A null callback means closing the box does nothing further, so the player stays
                // on the current screen for every known reason.
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, (AfDialogMsgBox.BtnFunc)null);
            }
            else if (iReason == 150200)
            {
                sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10002); //요청중인 친구입니다
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, (AfDialogMsgBox.BtnFunc)null);
            }
            else if (iReason == 150201)
            {
                sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10198); //5분이내 초대할수 없습니다
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, (AfDialogMsgBox.BtnFunc)null);
            }
            else if (iReason == 150203)
            {
                sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10000); //친구관리 여유공간이 부족합니다.
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, (AfDialogMsgBox.BtnFunc)null);
            }
            else
            {
                sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);  // 알수없는 에러 발생
                // Only reasons outside the four known ones route to OnError and the restart.
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, OnError);
            }


        }
    }

    /// <summary>
    /// Must be run as a coroutine by the caller. It yields until the network coroutine, and so
    /// RetSelectBonusReward, has finished.
    /// </summary>
    public IEnumerator SendSelectBonusReward(int a_iIndex)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

        long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

        // The index picks one of the bonus choices; RetSelectBonusReward applies the result.
        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSelectBonusReward(UID, a_iIndex, RetSelectBonusReward));
    }

    /// <summary>
    /// The reply carries one reward. Its kind is chosen by which key is present, checked in the
    /// order coin, item_data, pet_data, material_data, and otherwise stone data is assumed.
    /// </summary>
    private void RetSelectBonusReward(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        Jboy.JsonTree tree = Jboy.JsonTree.ReadTree(JBoyData);

        Jboy.JsonObject jObject = tree.AsObject;

        int iRet = (int)(jObject["ret"].AsNumber);

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            AfRewardBonusItemInfo kRewardInfo = new AfRewardBonusItemInfo();
            // A coin reward fills both values from the reply and sets no index, which is how the
            // logic can tell it from the other kinds.
            if (jObject.Contains("coin"))
            {
                kRewardInfo.m_iCoin = (int)(jObject["coin"].AsNumber);
                kRewardInfo.m_iRewardCoin = (int)(jObject["reward_coin"].AsNumber);
            }
            else if (jObject.Contains("item_data"))
            {
                Jboy.JsonObject jItemObject = jObject["item_data"].AsObject;

                int iItemID = (int)(jItemObject["item_id"].AsNumber);
                AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemID);

                // Unlike the stage-clear loops, there is no check here for an item id missing from
                // the table before cloning.
                AfItemData kAddItem = (AfItemData)kItem.Clone();
                string sGuid = jItemObject["guid"].AsString;
                kAddItem.m_lGuid = long.Parse(sGuid);
                kAddItem.m_iLv = (int)(jItemObject["level"].AsNumber);
                kAddItem.m_iMaxLv = (int)(jItemObject["max_level"].AsNumber);
                kAddItem.m_iExp = (int)(jItemObject["exp"].AsNumber);
                kAddItem.m_iRemainExp = (int)(jItemObject["remain_exp"].AsNumber);
                kAddItem.m_iPlusAttack = (int)(jItemObject["attack_plus"].AsNumber);
                kAddItem.m_iPlusHp = (int)(jItemObject["hp_plus"].AsNumber);
                kAddItem.m_iPlusCritcal = (int)(jItemObject["critical_plus"].AsNumber);

                //각성면 스킬 레벨
                for (int j = 0; j < 5; j++)
                {
                    if (kAddItem.m_kSkillList.Count > j)
                    {
                        kAddItem.m_kSkillList[j].iLv = (int)(jItemObject["skill"].AsArray[j].AsNumber);
                    }
                }

                kAddItem.m_bNew = jItemObject["is_new"].AsBoolean;
                kAddItem.m_bFavor = jItemObject["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kAddItem);

                //인벤토리 정렬
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

                // Each non-coin branch sorts the inventory right after adding, and the reward
                // index is taken from the cloned definition's index, not from a GUID.
                kRewardInfo.m_iIndex = kAddItem.m_iIndex;
            }
            else if (jObject.Contains("pet_data"))
            {
                Jboy.JsonObject jPetObject = jObject["pet_data"].AsObject;

                int iPetID = (int)(jPetObject["pet_id"].AsNumber);
                AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);

                AfPetData kAddPet = (AfPetData)kPet.Clone();
                string sGuid = jPetObject["guid"].AsString;
                kAddPet.m_lGuid = long.Parse(sGuid);
                kAddPet.m_iLv = (int)(jPetObject["level"].AsNumber);
                kAddPet.m_iMaxLv = (int)(jPetObject["max_level"].AsNumber);
                kAddPet.m_iExp = (int)(jPetObject["exp"].AsNumber);
                kAddPet.m_iRemainExp = (int)(jPetObject["remain_exp"].AsNumber);
                kAddPet.m_iPlusAttack = (int)(jPetObject["attack_plus"].AsNumber);
                kAddPet.m_iPlusHp = (int)(jPetObject["hp_boost_plus"].AsNumber);
                kAddPet.m_iPlusCritcal = (int)(jPetObject["critical_plus"].AsNumber);
                kAddPet.m_iFriendlyCount = (int)(jPetObject["friendly"].AsNumber);

                //각성면 스킬 레벨
                for (int j = 0; j < 5; j++)
                {
                    if (kAddPet.m_kSkillList.Count > j)
                    {
                        kAddPet.m_kSkillList[j].iLv = (int)(jPetObject["skill"].AsArray[j].AsNumber);
                    }
                }

                kAddPet.m_bNew = jPetObject["is_new"].AsBoolean;
                kAddPet.m_bFavor = jPetObject["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kAddPet);

                //인벤토리 정렬
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

                kRewardInfo.m_iIndex = kAddPet.m_iIndex;
            }
            else if (jObject.Contains("material_data"))
            {
                Jboy.JsonObject jMaterialObject = jObject["material_data"].AsObject;


                int iMaterialID = (int)(jMaterialObject["material_id"].AsNumber);
                AfEnhanceMaterialsData kMaterial = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iMaterialID);
                AfEnhanceMaterialsData kAddMaterial = (AfEnhanceMaterialsData)kMaterial.Clone();

                string sGuid = jMaterialObject["guid"].AsString;
                kAddMaterial.m_lUid = long.Parse(sGuid);
                kAddMaterial.m_bNew = jMaterialObject["is_new"].AsBoolean;
                //획득 순서
                kAddMaterial.m_iAcquireTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials(kAddMaterial);

                //인벤토리 정렬
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

                kRewardInfo.m_iIndex = kAddMaterial.m_iIndex;
            }
            else
            {
                // The fallback branch reads stone_data whether or not it is present. The stone
                // index comes straight from the reply's stone id.
                Jboy.JsonObject jStoneObject = jObject["stone_data"].AsObject;

                kRewardInfo.m_iIndex = (int)(jStoneObject["stone_id"].AsNumber);
                int iCurrCount = (int)(jStoneObject["curr_count"].AsNumber);

                AfEvolutionStoneData kStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(kRewardInfo.m_iIndex);
                // Same update as the stage-clear stones: the total is overwritten and the
                // new-marker counter rises by one.
                kStone.iCount = iCurrCount;
                kStone.iNewCount++;

                
            }

            // Hands the finished bonus result to the logic. The inventory has already been updated
            // at this point.
            m_kLogic.SetSeletcedBonusInfo(kRewardInfo);
        }
        else
        {
            int iReason = (int)(jObject["reason"].AsNumber);

            string sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);  // 알수없는 에러 발생
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, OnError);
        }
    }

    /// <summary>
    /// Must be run as a coroutine by the caller. It asks the server for another bonus pick paid for
    /// with jewels, and the reply only updates the jewel balance.
    /// </summary>
    public IEnumerator SendSelectBonusRewardAgain()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

        long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

        yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSelectBonusRewardAgain(UID, RetSelectBonusRewardAgain));
    }

    /// <summary>
    /// On success it records the spend and takes the new jewel total from the server. Any failure
    /// shows the generic error and restarts.
    /// </summary>
    private void RetSelectBonusRewardAgain(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        Jboy.JsonTree tree = Jboy.JsonTree.ReadTree(JBoyData);

        Jboy.JsonObject jObject = tree.AsObject;

        int iRet = (int)(jObject["ret"].AsNumber);

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // The analytics spend amount comes from the local shop table's bonus re-pick price,
            // not from the reply.
            MetapsAnalyticsScript.TrackSpend("BonusReward", "Jewel", MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iBonusRewardJewel);

            //캐릭터 정보
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)(jObject["jewel"].AsNumber);
            // The jewel count is overwritten with the server's value first, and the lobby UI is
            // refreshed after, so it shows the new balance.
            MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
        }
        else
        {
            int iReason = (int)(jObject["reason"].AsNumber);

            string sMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);  // 알수없는 에러 발생
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(sMsg, OnError);
        }
    }

    #endregion
    #region Private Function

    /// <summary>
    /// Close handler for the fatal error box. It releases the lobby logic, destroys the persistent
    /// data and UI singletons, stops all sounds and reloads the download scene to rebuild state
    /// from scratch.
    /// </summary>
    void OnError()
    {
        // The lobby logic is found by object name and released only if both the object and its
        // component exist, so the handler also works outside the lobby.
        GameObject kLogicObject = GameObject.Find("LobbyLogic");
        if (kLogicObject != null)
        {
            AfLobbyLogic kLogic = kLogicObject.GetComponent<AfLobbyLogic>();
            if (kLogic != null)
	        {
                kLogic.Release();
	        }
        }

        // Destroy takes effect at the end of the frame, so the singleton instances are still
        // reachable through the next lines.
        Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
        Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);

        MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0f);

        // Loading the download scene asynchronously is the last step, after sounds are stopped
        // with zero fade time.
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
    }

    #endregion
}
