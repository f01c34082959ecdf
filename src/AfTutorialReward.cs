/*
 * Runs the tutorial's post-battle reward scene: it reloads the player's state from the server,
 * plays a staged reveal of the reward items and pet, then moves on to the next tutorial scene.
 * Each Ret handler parses the JSON reply and writes into the persistent global data singleton, and
 * only on success does it send the next request in a fixed chain. A failed reply shows an error
 * box, and confirming it tears down the global objects and reloads the download scene. The reveal
 * is a callback state machine on _showItemProductionIndex and _newItem, re-entered through
 * OnFinishedGetItemBoxAni until every reward is shown. Then the bonus-icon guide, dialogue,
 * experience, rank-up and stage-clear dialogs follow in turn before FinishedBgAni loads the
 * enhance scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jboy;

/// <summary>
/// 전투 승리 보상
/// </summary>
public class AfTutorialReward : MonoBehaviour
{
    /// <summary>
    /// Scene-assigned dialog references. HideAllDialog and the reveal steps call SetActive on most
    /// of them without null checks, so each must be set in the scene or Start throws.
    /// </summary>
    public AfDialogCharInfo _dialogCharInfo = null;             //기본 캐릭 정보,
    public AfDialogPetInfo _dialogPetInfo = null;               //펫 정보
    public AfDialogItemInfo _dialogItemInfo = null;             //장비 정보
    public AfUIDialogRewardInfo _dialogRewardInfo = null;       //경험치
    public AfDialogRankUp _dialogRankUp = null;                 //레벨 업
    public AfDialogZoneClear _dialogZoneClear = null;
    public AfDialogGetItemList _dialogGetItemList = null;
    public AfDialogBase _dialogTitle = null;                    //타이틀
    public AfDialogBG _dialogBG = null;
    public AfDialogGrade _dialogGrade = null; 
    public AfDialog _dialogShadow = null;

    /// <summary>
    /// Shows the reward-step guide over the bonus icon once every reward has been revealed.
    /// ShowRewardTutorailGuide switches it on and off.
    /// </summary>
    public AfDialogTutorialGuide m_kDialogTutorialGuide = null; // 튜토리얼 버튼

    /// <summary>
    /// Snapshot of the character's level, coin, jewel and experience, built by SetRewardInfos after
    /// the server data is loaded. ShowRewardInfoUI returns early after showing the title if this is
    /// still null.
    /// </summary>
    public AfRewardInfo _rewardInfo = null;
    /// <summary>
    /// Clickable bonus icon. ShowRewardTutorailGuide moves it and toggles its BoxCollider so it can
    /// only be clicked while the guide is up.
    /// </summary>
    public GameObject _BonusIcon = null;

    public GameObject _3dCamera = null;
    /// <summary>
    /// Parent transform for the pooled box and egg objects made in MakeGetItemObj.
    /// </summary>
    public GameObject _getItemCamera = null;

    /// <summary>
    /// Enabled only while a pet's info dialog is open. OnFinishedRewardTalk starts it disabled and
    /// OnFinishedPetInfoHideAni disables it again.
    /// </summary>
    public GameObject m_kPetCamera = null;
    public GameObject m_kPetZoomCamera = null;

    /// <summary>
    /// Source of one pooled object per reward entry: entries holding item data draw from the box
    /// pool, pet-only entries from the egg pool.
    /// </summary>
    public AfObjectPool boxObjPool_Normal = null;
    public AfObjectPool eggObjPool_Normal = null;

    public GameObject m_kProduction = null;
    public GameObject m_kProduction3DBox_Nornal = null;
    public GameObject m_kProduction3DEgg_Nornal = null;
    List<GameObject> m_kProduction3DObjList = new List<GameObject>();

    /// <summary>
    /// True while a 3D production for the current reward is running. OnFinishedGetItemBoxAni
    /// returns immediately while it is set, so the stray animation callbacks fired during a
    /// production cannot advance the reveal. ShowGetItemInfo clears it.
    /// </summary>
    private bool _newItem = false;                              //new아이템
    /// <summary>
    /// Index into _rewardItemDataList of the reward being revealed. When it equals the list count,
    /// the reveal is finished.
    /// </summary>
    private int _showItemProductionIndex = 0;                   //연춭되는 횟수
    /// <summary>
    /// Rewards in reveal order. SetRewardInfos appends three item entries and then an optional pet
    /// entry. The list is never cleared, so SetRewardInfos must run only once per scene.
    /// </summary>
    private List<AfRewardItemInfo> _rewardItemDataList = new List<AfRewardItemInfo>(); //추가될 장비 리스트

    /// <summary>
    /// Sets the base background and removes four fixed item IDs from the shared inventory before
    /// the server chain re-adds the real inventory. It hides the dialogs, shows the protocol
    /// loading overlay (hidden again in Init), clears the battle-clear flag, and starts the chain
    /// with the user-data request.
    /// </summary>
    void Start()
    {
        //초기화
        _dialogBG.ShowBG(eBGType.eBase);

        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(1L);       //원상태로 복구
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(10000L);   //원상태로 복구
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(20000L);   //원상태로 복구
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveItem(30000L);   //원상태로 복구

        // Must run before any reward dialog is shown, because every dialog except the background
        // starts hidden here.
        HideAllDialog();

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

        MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleClear = false;

        SendUserData();

    }

    /// <summary>
    /// Deactivates every reward dialog but keeps the background active. The shadow dialog is not
    /// touched; it is only switched by the tutorial guide and the scene-exit code.
    /// </summary>
    void HideAllDialog()
    {
        _dialogCharInfo.SetActive(false);
        _dialogPetInfo.SetActive(false);
        _dialogItemInfo.SetActive(false);
        _dialogRewardInfo.SetActive(false);
        _dialogRankUp.SetActive(false);
        _dialogZoneClear.SetActive(false);
        _dialogGetItemList.SetActive(false);
        _dialogTitle.SetActive(false);
        _dialogGrade.SetActive(false);
        _dialogBG.SetActive(true);        
    }

    void SendUserData()
    {
        // Every request in the chain is keyed by the UID already stored in the global character
        // info.
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendUserData(lUid, RetUserData);
    }

    /// <summary>
    /// First response in the load chain. On success it overwrites the global character,
    /// inventory-page and helper values from the user_data and helper_data objects, then requests a
    /// stamina recharge.
    /// </summary>
    void RetUserData(string JBoyData)
    {
        //data 초기화
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
        JsonObject obj = jsonTree.AsObject;
        // The ret field decides success. Only RES_OK continues the chain; any other value stops it
        // at this step.
        int iRet = (int)obj["ret"].AsNumber;

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // The stored name is blanked. SetBaseCharInfo later shows a default name from the word
            // table instead.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName = string.Empty;
            // Each number is read as a JSON number and truncated to int by the cast.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv = (int)obj["user_data"].AsObject["rank"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = (int)obj["user_data"].AsObject["exp"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = (int)obj["user_data"].AsObject["remain_exp"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)obj["user_data"].AsObject["coin"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)obj["user_data"].AsObject["jewel"].AsNumber;
	        MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost = (int)obj["user_data"].AsObject["max_cost"].AsNumber;
	        MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount = (int)obj["user_data"].AsObject["max_friend"].AsNumber;
	        MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount = (int)obj["user_data"].AsObject["max_inventory"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)obj["user_data"].AsObject["friend_point"].AsNumber;

            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_iEquipPage = (int)obj["user_data"].AsObject["equip_page"].AsNumber;

            MonoSingletonPersistent<AfGlobalData>.Instance.m_kHelperData.m_iHelpCount = (int)obj["helper_data"].AsObject["help_count"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kHelperData.m_iFriendPoint = (int)obj["helper_data"].AsObject["recv_friend_point"].AsNumber;

  
            SendChargeStamina();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            // OnError runs when the message box is confirmed. It destroys the global data and UI
            // objects and restarts from the download scene, so nothing loaded so far survives.
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }
    }

    //스테미나 갱신
    void SendChargeStamina()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChargeStamina(lUid, RetChargeStamina);
    }

    /// <summary>
    /// Stores the maximum stamina, current stamina and remaining recharge time, then continues with
    /// the item inventory. SetBaseCharInfo later displays the stamina pair.
    /// </summary>
    void RetChargeStamina(string JBoyData)
    {
        //data 초기화
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);

        JsonObject obj = jsonTree.AsObject;

        int iRet = (int)obj["ret"].AsNumber;
        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina = (int)obj["stamina_data"].AsObject["max_stamina"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = (int)obj["stamina_data"].AsObject["curr_stamina"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime = (int)obj["stamina_data"].AsObject["remain_time"].AsNumber;

            // Each step triggers the next only from its success branch, so the order is fixed:
            // user data, stamina, items, pets, equipment, evolution stones, tutorial update.
            SendItemInventory();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }
    }


    void SendItemInventory()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendItemInventory(lUid, RetItemInventory);
    }

    /// <summary>
    /// Rebuilds the player's item instances. It clones each server item's template from the item
    /// table, overwrites the per-instance fields and adds the clone to the inventory.
    /// </summary>
    void RetItemInventory(string JBoyData)
    {
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);

        JsonObject obj = jsonTree.AsObject;
        int iRet = (int)obj["ret"].AsNumber;
        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // The loop bound comes from the count field, not from the length of the item_data
            // array, so the two must agree in the server reply.
            int iCount = (int)obj["count"].AsNumber;


            for (int i = 0; i < iCount; i++)
            {
                JsonObject item_data = obj["item_data"].AsArray[i].AsObject;
                int iItemID = (int)item_data["item_id"].AsNumber;

                AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemID);
                // Items whose ID is missing from the local item table are skipped silently and
                // never reach the inventory.
                if (kItem == null)
                    continue;
   
                // The table entry is cloned so per-player values are written to a separate object,
                // not to the shared template.
                AfItemData kMyItem = (AfItemData)kItem.Clone();
                string strGuid = item_data["guid"].AsString;
                // The server sends GUIDs as strings. They are parsed to long because the equipment
                // step and the plus-count lookups match items by this long value.
                kMyItem.m_lGuid = long.Parse(strGuid);
                kMyItem.m_iLv = (int)item_data["level"].AsNumber;
                kMyItem.m_iMaxLv = (int)item_data["max_level"].AsNumber;
                kMyItem.m_iExp = (int)item_data["exp"].AsNumber;
                kMyItem.m_iRemainExp = (int)item_data["remain_exp"].AsNumber;
                kMyItem.m_iPlusAttack = (int)item_data["attack_plus"].AsNumber;
                kMyItem.m_iPlusHp = (int)item_data["hp_plus"].AsNumber;
                kMyItem.m_iPlusCritcal = (int)item_data["critical_plus"].AsNumber;
                // At most five skill slots are read, and only as many as the template's skill list
                // holds. For example, with a template of two skills only skill[0] and skill[1] are
                // read and slots 2 to 4 are skipped.
                for (int j = 0; j < 5; ++j)
                {
                    if (kMyItem.m_kSkillList.Count <= j)
                        continue;
                    JsonObject skill_data = item_data["skill"].AsArray[j].AsObject;
                    kMyItem.m_kSkillList[j].iLv = (int)skill_data["level"].AsNumber;
                    kMyItem.m_kSkillList[j].iExp = (int)skill_data["exp"].AsNumber;
                    kMyItem.m_kSkillList[j].iRamainExp = (int)skill_data["remain_exp"].AsNumber;
                }
                kMyItem.m_bNew = item_data["is_new"].AsBoolean;
                kMyItem.m_bFavor = item_data["is_favor"].AsBoolean;
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kMyItem);
            }
            SendPetInventory();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }
    }

    void SendPetInventory()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendPetInventory(lUid, RetPetInventory);
    }

    /// <summary>
    /// Same pattern as the item step but for pets. It clones the pet-table template, fills level,
    /// stats, friendliness and skills, and adds the clone with AddPet.
    /// </summary>
    void RetPetInventory(string JBoyData)
    {
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);

        JsonObject obj = jsonTree.AsObject;
        int iRet = (int)obj["ret"].AsNumber;
        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            int iCount = (int)obj["count"].AsNumber;

            for (int i = 0; i < iCount; i++)
            {
                JsonObject pet_data = obj["pet_data"].AsArray[i].AsObject;
                int iPetID = (int)pet_data["pet_id"].AsNumber;

                AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);
                if (kPet == null)
                    continue;

                AfPetData kPetData = (AfPetData)kPet.Clone(); //얕은 복사
                string strGuid = pet_data["guid"].AsString;
                kPetData.m_lGuid = long.Parse(strGuid);
                kPetData.m_iLv = (int)pet_data["level"].AsNumber;
                kPetData.m_iMaxLv = (int)pet_data["max_level"].AsNumber;
                kPetData.m_iExp = (int)pet_data["exp"].AsNumber;
                kPetData.m_iRemainExp = (int)pet_data["remain_exp"].AsNumber;
                kPetData.m_iPlusAttack = (int)pet_data["attack_plus"].AsNumber;
                // The pet's HP bonus comes from the hp_boost_plus key, unlike the hp_plus key used
                // for items.
                kPetData.m_iPlusHp = (int)pet_data["hp_boost_plus"].AsNumber;
                kPetData.m_iPlusCritcal = (int)pet_data["critical_plus"].AsNumber;
                // Friendliness count, later turned into the friendliness level, ratio and text in
                // SetPetInfo.
                kPetData.m_iFriendlyCount = (int)pet_data["friendly"].AsNumber;
                for (int j = 0; j < 5; ++j)
                {
                    if (kPetData.m_kSkillList.Count <= j)
                        continue;

                    JsonObject skill_data = pet_data["skill"].AsArray[j].AsObject;
                    kPetData.m_kSkillList[j].iLv = (int)skill_data["level"].AsNumber;
                    kPetData.m_kSkillList[j].iExp = (int)skill_data["exp"].AsNumber;
                    kPetData.m_kSkillList[j].iRamainExp = (int)skill_data["remain_exp"].AsNumber;
                }
                kPetData.m_bNew = pet_data["is_new"].AsBoolean;
                kPetData.m_bFavor = pet_data["is_favor"].AsBoolean;
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kPetData);
            }

            SendEquipData();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }
    }

    void SendEquipData()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEquipData(lUid, RetEquipData);
    }

    /// <summary>
    /// Applies five equipment pages, each holding six slots: 0 weapon, 1 head, 2 body, 3 pants, 4
    /// and 5 the two pets. Slots hold the GUIDs parsed here, which must match the instances added
    /// by the item and pet steps.
    /// </summary>
    void RetEquipData(string JBoyData)
    {
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
        JsonObject obj = jsonTree.AsObject;
        int iRet = (int)obj["ret"].AsNumber;

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            // The page count is fixed at five, so the reply's equip_data array must hold at least
            // five entries.
            for (int i = 0; i < 5; i++)
            {
                JsonObject kObjecct = obj["equip_data"].AsArray[i].AsObject;
                string strPetGuid1 = kObjecct["pet_guid1"].AsString;
                string strPetGuid2 = kObjecct["pet_guid2"].AsString;
                string strWeaponGuid = kObjecct["weapon_guid"].AsString;
                string strHeadGuid = kObjecct["head_guid"].AsString;
                string strBodyGuid = kObjecct["body_guid"].AsString;
                string strPantGuid = kObjecct["pant_guid"].AsString;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, 0, long.Parse(strWeaponGuid));
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, 1, long.Parse(strHeadGuid));
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, 2, long.Parse(strBodyGuid));

                // Only the pants slot treats a GUID of 0 as empty and unequips it. The other slots
                // pass the parsed value straight to SetEquipItem, even when it is 0.
                if (long.Parse(strPantGuid) == 0)
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem(i, 3);
                }
                else
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, 3, long.Parse(strPantGuid));
                }

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, 4, long.Parse(strPetGuid1));
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, 5, long.Parse(strPetGuid2));
            }

            SendEvolutionStoneData();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }

    }
 
    void SendEvolutionStoneData()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        // Unlike the other requests, this network call returns an IEnumerator that runs as a
        // coroutine on this component. If this GameObject is deactivated or destroyed before the
        // reply arrives, the request stops and the chain never continues.
        StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEvolutionStone(lUid, RetEvolutionStoneData));

    }

    /// <summary>
    /// Loads evolution stone counts through the separate stone table singleton, then sorts the
    /// inventory once all items, pets and stones are in it, before the tutorial step is recorded.
    /// </summary>
    void RetEvolutionStoneData(string JBoyData)
    {
        //data 초기화
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
        JsonObject obj = jsonTree.AsObject;
        int iRet = (int)obj["ret"].AsNumber;

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
            int iCount = (int)obj["count"].AsNumber;

            for (int i = 0; i < iCount; i++)
            {
                JsonObject stone_data = obj["stone_data"].AsArray[i].AsObject;
                int iStoneID = (int)stone_data["stone_id"].AsNumber;

                AfEvolutionStoneData kStone = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(iStoneID);
                // Stone IDs unknown to the stone table are skipped.
                if (kStone == null)
    		        continue;
 
                AfEvolutionStoneData kMyStone = (AfEvolutionStoneData)kStone.Clone();
                kMyStone.iCount = (int)stone_data["curr_count"].AsNumber;
                // Keeps both the current count and the new count for each stone.
                kMyStone.iNewCount = (int)stone_data["new_count"].AsNumber;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEvolutionStoneData(iStoneID, kMyStone);
            }
            // Sort runs once here, after the last inventory step, not after each add.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();

            SendTutorialUpdateGacha();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }
    }  

    /// <summary>
    /// Reports the gacha tutorial step to the server, using the string the utility makes for
    /// eGacha.
    /// </summary>
    void SendTutorialUpdateGacha()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        string strType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetTutorialStepString(eTutorialType.eGacha);
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendTutorialUpdate(lUid, strType, RetTutorialUpdateGacha);
    }

    /// <summary>
    /// Last link in the chain. On success it reports a tutorial-clear analytics event, records
    /// eGacha as the current tutorial type, resets two stored preference flags, and enters Init to
    /// start the reward presentation.
    /// </summary>
    void RetTutorialUpdateGacha(string JBoyData)
    {
        //data 초기화
        JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
        JsonObject obj = jsonTree.AsObject;
        int iRet = (int)obj["ret"].AsNumber;

        if (iRet == (int)Protocall.RES_MSG.RES_OK)
        {
			//튜토리얼 종료시 분석
			MetapsAnalyticsScript.TrackEvent("Tutorial-Gacha", "Clear");
			
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType = eTutorialType.eGacha;

            #region EventPopup
            // Both keys are reset to 0 and written out at once with Save.
            PlayerPrefsManager.SetInt("EventPopup", 0);
            PlayerPrefsManager.SetInt("Recommended", 0);
            PlayerPrefsManager.Save();
#endregion
            Init();
        }
        else
        {
            int iReason = (int)obj["reason"].AsNumber;

            //서버 에러
            string kErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorString, OnError);
        }
    }

    //====================================================================

    //초기화
    void Init()
    {
        // The coroutine does not run its body until a later frame, so SetBaseCharInfo below fills
        // the character bar before the reward reveal begins.
        StartCoroutine(StartRewardTalk());
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        SetBaseCharInfo();
    }

    /// <summary>
    /// Waits zero seconds, which still yields the coroutine before OnFinishedRewardTalk runs.
    /// </summary>
    IEnumerator StartRewardTalk()
    {
        yield return new WaitForSeconds(0f);
        OnFinishedRewardTalk();
    }

    /// <summary>
    /// Turns off both pet cameras, then builds the reward list, makes the pooled preview objects
    /// and shows the item list, in that order. MakeGetItemObj and ShowGetItem both read the list
    /// that SetRewardInfos fills.
    /// </summary>
    void OnFinishedRewardTalk()
    {
        m_kPetCamera.SetActive(false);
        m_kPetZoomCamera.SetActive(false);
        m_kProduction3DObjList.Add(m_kProduction3DBox_Nornal);
        m_kProduction3DObjList.Add(m_kProduction3DBox_Nornal);
        m_kProduction3DObjList.Add(m_kProduction3DBox_Nornal);

        //GetItem
        SetRewardInfos();
        // Depends on _rewardItemDataList being filled first; with an empty list it creates
        // nothing.
        MakeGetItemObj();
        ShowGetItem();
    }

  
    // 기본 캐릭정보 셋팅
    void SetBaseCharInfo()
    {
        // Shows fixed starting values: a default name, level 1, zero coin, zero cash and an empty
        // experience bar. Only the stamina pair comes from the freshly loaded data.
        _dialogCharInfo.SetActive(true);

        string strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(244);   //캐릭명칭 변경으로 인해서 기본값 삽입
        _dialogCharInfo.SetName(strName);
        _dialogCharInfo.SetLv(1);
        _dialogCharInfo.SetCoin(0);
        _dialogCharInfo.SetCash(0);
        _dialogCharInfo.SetExpProgress(0);

        string strTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(96);
        _dialogCharInfo.SetMovementTime(strTime);
        _dialogCharInfo.SetMovement(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina);

        // Fixed arguments of 1 and 1 are passed to the stamina animation.
        _dialogCharInfo.PlayStaminaAni(1, 1);
    }

    void SetRewardInfos()
    {
        // Copies the character values as loaded from the server into a new reward-info object. The
        // zone-clear flag is always false here.
        _rewardInfo = new AfRewardInfo();
        _rewardInfo.m_iCharLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv;
        _rewardInfo.m_iCharCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin;
        _rewardInfo.m_iCharJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
        _rewardInfo.m_iCharExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp;
        _rewardInfo.m_iCharRemainExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp;
        _rewardInfo.m_iMaxFriendCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount;
        _rewardInfo.m_bZoneClear = false;

        //추가 될 퀘스트 정보를 가져온다.
        TutorialBattleRewardInfo kTutorialBattleRewardInfo = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetTutorialBattleReward();

        // Looks up the three fixed tutorial reward items by the IDs from the user base table. They
        // are taken from the already loaded inventory, so the item load step must come first.
        List<AfItemData> kItemDataList = new List<AfItemData>();
        
        //캐릭터 기본 무기, 머리, 발받침대
        kItemDataList.Add(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kTutorialBattleRewardInfo.baseItem));

        //몬스터별 재료 장비
        kItemDataList.Add(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kTutorialBattleRewardInfo.source1));
        kItemDataList.Add(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(kTutorialBattleRewardInfo.source2));
        
        //아이템 리스트에 등록하기
        int iDataCount = kItemDataList.Count;

        // Each item is cloned before it is wrapped, so reward entries do not share objects with
        // the inventory. The pet entry added below is stored as is, with no clone.
        for (int i = 0; i < iDataCount; i++)
        {
            AfItemData kItemData = (AfItemData)kItemDataList[i].Clone();

            AfRewardItemInfo kInfo = new AfRewardItemInfo();
            kInfo.m_kItemData = kItemData;

            _rewardItemDataList.Add(kInfo);
        }

        //페릿
        AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(kTutorialBattleRewardInfo.bonus);
        // The pet is optional. Without it the list holds only the three item entries, and the
        // reveal ends after index 2.
        if (kPetData != null)
        {
            AfRewardItemInfo kInfo = new AfRewardItemInfo();
            kInfo.m_kPetData = kPetData;

            _rewardItemDataList.Add(kInfo);
        }
    }


    /// <summary>
    /// Makes one preview object per reward entry. Each goes under the get-item camera and is offset
    /// along x so the previews do not overlap: entry i sits at 100 * (i + 1), so index 0 is at 100
    /// and index 3 at 400.
    /// </summary>
    public void MakeGetItemObj()
    {
        for (int i = 0; i < _rewardItemDataList.Count; i++)
        {
            AfObjectPool kPool = null;
            if (_rewardItemDataList[i].m_kItemData != null)
            {
                kPool = boxObjPool_Normal;
            }
            else
            {
                kPool = eggObjPool_Normal;
            }

            GameObject kObj = kPool.GetObject();
            kObj.transform.parent = _getItemCamera.transform;
            kObj.transform.localPosition = new Vector3(100f * (i + 1), 0, 0);
            // Only objects that carry a Camera get a render target. The entry index picks the
            // texture, so index 2 loads "Gacha_2" and a missing texture leaves the camera's
            // current target in place.
            Camera kCamera = kObj.GetComponent<Camera>();
            if (kCamera != null)
            {
                string strPath = "Prefabs/UI/GachaRenderTexture/Gacha_";
                strPath += i.ToString();
                RenderTexture kTexture = Resources.Load(strPath) as RenderTexture;
                if (kTexture != null)
                {
                    kCamera.targetTexture = kTexture;
                }
                // The camera is switched off and back on right after its target texture is set.
                kCamera.enabled = false;
                kCamera.enabled = true;
            }
        }
    }


    //얻은 아이템 정보
    public void ShowGetItem()
    {
        // Fills one icon slot per reward entry, then registers the show/hide, box and icon
        // animation callbacks that drive the reveal, and starts the list's show animation.
        _dialogGetItemList.SetActive(true);

        for (int i = 0; i < _rewardItemDataList.Count; ++i)
        {
            AfGetItemInfo kGetItemInfo = new AfGetItemInfo();
            // Entries without pet data are treated as items. Only weapons (equip type 0) get an
            // attribute, taken from the first attribute entry, and pets always use equip type 4.
            if (_rewardItemDataList[i].m_kPetData == null)
            {
                kGetItemInfo.m_kIconName = _rewardItemDataList[i].m_kItemData.m_kIconName;
                kGetItemInfo.m_kIconBgName = _rewardItemDataList[i].m_kItemData.m_kIconBgName;
                kGetItemInfo.m_iEquipType = _rewardItemDataList[i].m_kItemData.m_iEquipType;
                kGetItemInfo.m_iGradeType = _rewardItemDataList[i].m_kItemData.m_iGradeType;
                if (kGetItemInfo.m_iEquipType == 0)
                    kGetItemInfo.m_iAttributeType = _rewardItemDataList[i].m_kItemData.m_iAttributeTypeList[0];
            }
            else
            {
                kGetItemInfo.m_kIconName = _rewardItemDataList[i].m_kPetData.m_kIconName;
                kGetItemInfo.m_kIconBgName = _rewardItemDataList[i].m_kPetData.m_kIconBgName;
                kGetItemInfo.m_iEquipType = 4;
                kGetItemInfo.m_iGradeType = _rewardItemDataList[i].m_kPetData.m_iGradeType;
                kGetItemInfo.m_iAttributeType = _rewardItemDataList[i].m_kPetData.m_iAttributeTypeList[0];
            }

            _dialogGetItemList.SetItemIconListInfo(i, kGetItemInfo, false);
        }

        // These callbacks form the state machine: show finished leads to OnFinishedGetItemShowAni,
        // hide finished to OnFinishedGetItemHideAni, and both box and icon completion lead to
        // OnFinishedGetItemBoxAni.
        _dialogGetItemList.AniDelegates(OnFinishedGetItemShowAni, OnFinishedGetItemHideAni);
        _dialogGetItemList.ShowBoxAniDelegates(OnFinishedGetBoxAni);
        _dialogGetItemList.ShowIconAniDelegates(OnFinishedGetItemBoxAni);
        _dialogGetItemList.ShowAni();
    }

    /// <summary>
    /// With no rewards the list shows its empty state, and the box/icon callbacks that would
    /// advance the reveal are not started. Otherwise the box reveal coroutine gets the reward
    /// count.
    /// </summary>
    void OnFinishedGetItemShowAni()
    {
        if (_rewardItemDataList.Count == 0)
        {
            _dialogGetItemList.ShowNotItem();
        }
        else
        {
            StartCoroutine(_dialogGetItemList.ShowGetItemBox(_rewardItemDataList.Count));
        }
    }

    /// <summary>
    /// Runs when the list's hide animation finishes, which is triggered from dialogerCallBack. It
    /// moves on to the experience/reward summary.
    /// </summary>
    void OnFinishedGetItemHideAni()
    {
        _dialogGetItemList.SetActive(false);
        ShowRewardInfoUI();
    }

    void OnFinishedGetBoxAni()
    {
        OnFinishedGetItemBoxAni();
    }

    /// <summary>
    /// Central step of the reveal, re-entered from the box and icon animations, from
    /// OnFinishedIconAni and from the item and pet info hide callbacks. Index 1 is revealed by icon
    /// only and advances at once. Every other index sets _newItem, starts the 3D production and
    /// waits for ShowGetItemInfo to advance it. With four entries the order is: 0 production, 1
    /// icon, 2 production, 3 production, then index 4 equals the count and the tutorial guide
    /// appears.
    /// </summary>
    void OnFinishedGetItemBoxAni()
    {
        // Blocks re-entry while a production is in progress, because the icon animation started
        // below fires its own completion callback.
        if (_newItem == true)
            return;

        if (_rewardItemDataList.Count == _showItemProductionIndex)
        {
            ShowRewardTutorailGuide(true);
        }
        else
        {
            _newItem = (_showItemProductionIndex == 1) ? false : true;
            // The last entry (count - 1) also plays the bounds image animation. With four rewards
            // this is index 3.
            if (_rewardItemDataList.Count - 1 == _showItemProductionIndex)
            {
                StartCoroutine(_dialogGetItemList.ShowPlayBoundsImgAni(_showItemProductionIndex, false));
            }

            if (_showItemProductionIndex == 1)
            {
                StartCoroutine(OnFinishedIconAni());
            }
            else
            {
                // 오브젝트 생성
                StartCoroutine(PlayNewItemProduction());
            }


            // Productions delay the icon animation by 1 s. The plain icon reveal at index 1 starts
            // at once.
            float fTime = (_newItem == true) ? 1f : 0f;
            PlayIconAni(fTime);
        }
    }

    /// <summary>
    /// Re-enters the state machine 1 s after the index-1 icon reveal, which by then has already
    /// advanced the index in PlayIconAni.
    /// </summary>
    IEnumerator OnFinishedIconAni()
    {
        yield return new WaitForSeconds(1f);

        OnFinishedGetItemBoxAni();
    }

    //아이콘 연출 처리
    void PlayIconAni(float a_fWaitTime)
    {
        // Plays the effect, icon and box animations for the current index. The index advances here
        // only when no production is pending; otherwise ShowGetItemInfo advances it after the info
        // dialog opens.
        _dialogGetItemList.ShowEffect(_showItemProductionIndex);
        //아이콘 연출
        StartCoroutine(_dialogGetItemList.PlayIconAni(a_fWaitTime, _showItemProductionIndex));
        StartCoroutine(_dialogGetItemList.PlayBoxAni(a_fWaitTime, _showItemProductionIndex, false));

        if (_newItem == false)
        {
            _showItemProductionIndex++;
        }
    }

    /// <summary>
    /// Starts a 0.5 s white fade-in. ShowGetItemProduction waits the same 0.5 s before loading, so
    /// the scene swap happens behind a fully white screen.
    /// </summary>
    IEnumerator PlayNewItemProduction()
    {
        yield return new WaitForSeconds(0f);

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);

        StartCoroutine(ShowGetItemProduction());
    }


    //아이템 등급정보
    IEnumerator ShowGetItemProduction()
    {
        // Loads and builds the 3D production for the current reward while the screen is white,
        // then fades out. The prefab's parts are picked at random using the production table row
        // for the reward's grade. Rolls come from Random.Range(1, 100), which yields 1 to 99
        // because the upper bound is exclusive.
        yield return new WaitForSeconds(0.5f);

        ResourceRequest resourcesRequest = Resources.LoadAsync("Prefabs/UI/AfUIControls/Gacha_BG_3D", typeof(GameObject));
        yield return resourcesRequest;

        StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GachaStart, false, 0f);

        _dialogGetItemList.ChangeIcon(_showItemProductionIndex);
        _dialogGetItemList.SetActive(false);
        // Hides the item list, the character bar and the background so only the 3D production is
        // visible. OnFinishedItemInfoHideAni and OnFinishedPetInfoHideAni turn them back on.
        SetActiveBGDialog(false);

        GameObject Obj = (resourcesRequest.asset) as GameObject;
        Obj = Instantiate(Obj) as GameObject;
        AfGachaProductionControl kControl = Obj.GetComponent<AfGachaProductionControl>();

        // The production object calls back ShowDialogGrade mid-production and
        // OnFinishedGachaProduction when it finishes; those callbacks continue the reveal.
        kControl.m_kShowGradeDelegate = ShowDialogGrade;
        kControl.m_kFinishedDelegate = OnFinishedGachaProduction;

        Obj.transform.localPosition = new Vector3(0, 10, 0);

        // The grade comes from the item if present, otherwise from the pet. An entry with neither
        // keeps grade 0.
        int iGrade = 0;
        AfItemData kItemData = _rewardItemDataList[_showItemProductionIndex].m_kItemData;
        AfPetData kPetData = _rewardItemDataList[_showItemProductionIndex].m_kPetData;

        if (kItemData != null)
        {
            iGrade = kItemData.m_iGradeType;
        }
        else if (kPetData != null)
        {
            iGrade = kPetData.m_iGradeType;
        }

        AfGachaProductionData kData = MonoSingletonPersistent<AfGachaProductionTable>.Instance.GetGachaProductionData(iGrade);

        GameObject objCarpet_1 = Obj.transform.Find("Carpet_1A").gameObject;
        GameObject objCarpet_2 = Obj.transform.Find("Carpet_1B").gameObject;

        // If the first value is 0 or less, carpet B always shows. Otherwise a roll at or below the
        // value picks carpet A: with 30, rolls 1 to 30 show A and 31 to 99 show B, and a value of
        // 99 or more always shows A.
        if (0 < kData.Gacha_Production_1[0])
        {
            int iRandom = Random.Range(1, 100);
            if (iRandom <= kData.Gacha_Production_1[0])
            {
                objCarpet_1.SetActive(true);
            }
            else
            {
                objCarpet_2.SetActive(true);
            }
        }
        else
        {
            objCarpet_2.SetActive(true);
        }

        GameObject objLihgt_1 = Obj.transform.Find("FX_Enforce_VerticalLihgt_2A").gameObject;
        GameObject objLihgt_2 = Obj.transform.Find("FX_Enforce_VerticalLihgt_2B").gameObject;

        // The vertical light is chosen the same way as the carpet, from the second production
        // value.
        if (0 < kData.Gacha_Production_2[0])
        {
            int iRandom = Random.Range(1, 100);
            if (iRandom <= kData.Gacha_Production_2[0])
            {
                objLihgt_1.SetActive(true);
            }
            else
            {
                objLihgt_2.SetActive(true);
            }
        }
        else
        {
            objLihgt_2.SetActive(true);
        }

        List<GameObject> kEffectList = new List<GameObject>();
        kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3A").gameObject);
        kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3B").gameObject);
        kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3C").gameObject);

        List<GameObject> kList = new List<GameObject>();
        // Items use the box prefabs and pets the egg prefabs. The grade then picks one of the
        // three prefabs in the order built here.
        if (kItemData != null)
        {
            kList.Add(Obj.transform.Find("GP_Item_Box_Open_Normal").gameObject);
            kList.Add(Obj.transform.Find("GP_Item_Box_Open_Rare").gameObject);
            kList.Add(Obj.transform.Find("GP_Item_Box_Open_Gold").gameObject);
        }
        else
        {
            kList.Add(Obj.transform.Find("GP_Item_Egg_Open_Normal").gameObject);
            kList.Add(Obj.transform.Find("GP_Item_Egg_Open_Rare").gameObject);
            kList.Add(Obj.transform.Find("GP_Item_Egg_Open_Gold").gameObject);
        }

        // Grade bands: below 3 picks the first entry, 3 and 4 the second, 5 and up the third. For
        // example, grade 4 shows the rare variant.
        if (iGrade < 3)
        {
            kList[0].SetActive(true);
        }
        else if (iGrade < 5)
        {
            kList[1].SetActive(true);
        }
        else
        {
            kList[2].SetActive(true);
        }

        // One roll is compared against the list in order, skipping zeros, and the first value at
        // or above the roll picks the effect with the same index. With values [0, 40, 100], a roll
        // of 25 picks index 1 and a roll of 70 picks index 2. If no value reaches the roll, no
        // effect is activated.
        int iRandom3 = Random.Range(1, 100);
        for (int i = 0; i < kData.Gacha_Production_3.Count; i++)
        {
            if (kData.Gacha_Production_3[i] == 0)
                continue;

            if (iRandom3 <= kData.Gacha_Production_3[i])
            {
                kEffectList[i].SetActive(true);
                break;
            }
        }

        List<GameObject> kLastList = new List<GameObject>();
        kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4A").gameObject);
        kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4B").gameObject);
        kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4C").gameObject);
        kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4D").gameObject);

        // The final effect uses the same first-match rule with its own roll, over four candidate
        // effects.
        int iRandom4 = Random.Range(1, 100);
        for (int i = 0; i < kData.Gacha_Production_4.Count; i++)
        {
            if (kData.Gacha_Production_4[i] == 0)
                continue;

            if (iRandom4 <= kData.Gacha_Production_4[i])
            {
                kLastList[i].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Called by the production object. It shows the grade dialog for the reward at the current
    /// index, which has not advanced yet at this point. Weapons pass their first attribute, other
    /// items pass 0, and pets pass equip type 4 with their first attribute.
    /// </summary>
    void ShowDialogGrade()
    {
        AfItemData kItemData = _rewardItemDataList[_showItemProductionIndex].m_kItemData;
        AfPetData kPetData = _rewardItemDataList[_showItemProductionIndex].m_kPetData;

        if (kItemData != null)
        {
            if (kItemData.m_iEquipType == 0)
            {
                _dialogGrade.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_iAttributeTypeList[0]);
            }
            else
            {
                _dialogGrade.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, kItemData.m_iGradeType, 0);
            }
        }
        else if (kPetData != null)
        {
            _dialogGrade.ShowAni(kPetData.m_kIconName, kPetData.m_kIconBgName, 4, kPetData.m_iGradeType, kPetData.m_iAttributeTypeList[0]);
        }
    }

    /// <summary>
    /// A 1 s white fade-in that ShowGetItemInfo waits out before swapping the production for the
    /// info dialog.
    /// </summary>
    void OnFinishedGachaProduction()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(1f);

        StartCoroutine(ShowGetItemInfo());
    }

    /// <summary>
    /// After the fade it opens the item or pet info dialog for the current reward, then clears
    /// _newItem and advances the index. Closing that dialog re-enters OnFinishedGetItemBoxAni for
    /// the next reward.
    /// </summary>
    IEnumerator ShowGetItemInfo()
    {
        yield return new WaitForSeconds(1f);

        StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(1f));

        _dialogGrade.SetActive(false);

        // 아이템 정보 Show
        if (_rewardItemDataList[_showItemProductionIndex].m_kItemData != null)
        {
            ShowItemInfo(_rewardItemDataList[_showItemProductionIndex].m_kItemData);
        }
        else if (_rewardItemDataList[_showItemProductionIndex].m_kPetData != null)
        {
            ShowPetInfo(_rewardItemDataList[_showItemProductionIndex].m_kPetData);
        }

        // Both updates must happen here, not in PlayIconAni, because productions skip the
        // increment there. Without them the state machine would stay blocked on this reward.
        _newItem = false;
        _showItemProductionIndex++;
    }

    //아이템 정보
    void ShowItemInfo(AfItemData a_kData)
    {
        // Fills the item detail dialog and opens it with only an OK button. Its hide animation and
        // OK press are wired by GameObject plus method-name string, so renaming
        // OnFinishedItemInfoHideAni or OnItemInfoOkBtn breaks the link without a compile error.
        if (_dialogItemInfo == null)
            return;

        if (a_kData == null)
            return;

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GetItem, false, 0f, 1f);

        _dialogItemInfo.SetActive(true);
        _dialogItemInfo.SetUp();
        _dialogItemInfo.ResetDialog();
        _dialogItemInfo.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
        _dialogItemInfo.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
        _dialogItemInfo.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");

        // The plus count is looked up by the reward's GUID in the inventory.
        int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kData.m_lGuid);

        _dialogItemInfo.SetItemName(a_kData.m_kName, iPlusCount);
        _dialogItemInfo.SetItemLv(a_kData.m_iLv, a_kData.m_iMaxLv);
        _dialogItemInfo.SetGrade(a_kData.m_iGradeType);
        _dialogItemInfo.SetItemDesc(a_kData.m_kDesc);
        _dialogItemInfo.SetCost(a_kData.m_iCost);

        int iAttributeType = 0;
        if (a_kData.m_iEquipType == 0)
        {
            iAttributeType = a_kData.m_iAttributeTypeList[0];
        }
        _dialogItemInfo.SetItemIcon(a_kData.m_iEquipType, a_kData.m_iGradeType, a_kData.m_kIconName, a_kData.m_kIconBgName, iAttributeType);
        _dialogItemInfo.SetNextLvUpExp(a_kData.m_iRemainExp);

        // At max level the max-level mark replaces the bar. Otherwise the bar is exp / (exp +
        // remain): for example, 30 exp with 70 remaining gives 0.3.
        if (a_kData.m_iLv == a_kData.m_iMaxLv)
        {
            _dialogItemInfo.ShowMaxLv(true);
        }
        else
        {
            float fTempRatio = (float)a_kData.m_iExp / ((float)a_kData.m_iExp + (float)a_kData.m_iRemainExp);
            _dialogItemInfo.SetProgressBarExp(fTempRatio);

            _dialogItemInfo.ShowMaxLv(false);
        }

        // Weapons (equip type 0) show attack and critical rows; every other item type shows HP.
        if (a_kData.m_iEquipType == 0)
        {
            SetItemInfoWeaponValus(a_kData);
        }
        else
        {
            SetItemInfoDefenseValus(a_kData);
        }

        // The first two skill slots start as "no skill", and each skill found in the skill table
        // then fills its own slot. Skills whose index is missing from the table leave their slot
        // empty.
        _dialogItemInfo.ShowNotSkill(0, true);
        _dialogItemInfo.ShowNotSkill(1, true);
        for (int i = 0; i < a_kData.m_kSkillList.Count; ++i)
        {
            int iSkillIndex = (int)a_kData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
            if (kSkill == null)
                continue;

            _dialogItemInfo.ShowNotSkill(i, false);
            _dialogItemInfo.SetSkill(i, kSkill.kName, kSkill.kDesc, a_kData.m_kSkillList[i].iLv, kSkill.iMaxLv);

            bool bMaxSkill = (a_kData.m_kSkillList[i].iLv == kSkill.iMaxLv) ? true : false;
            _dialogItemInfo.ShowSkillMaxLv(i, bMaxSkill);
            _dialogItemInfo.ShowSkillProgressBar(i, true);
            if (bMaxSkill == false)
            {
                float fTempRatio = 0f;
                // With no remaining skill experience the ratio stays 0 instead of dividing.
                if (a_kData.m_kSkillList[i].iRamainExp > 0)
                {
                    fTempRatio = (float)a_kData.m_kSkillList[i].iExp / ((float)a_kData.m_kSkillList[i].iExp + (float)a_kData.m_kSkillList[i].iRamainExp);
                }
                _dialogItemInfo.SetSkillProgressBar(i, fTempRatio);
            }
            else
            {
                _dialogItemInfo.SetSkillProgressBar(i, 1f);
            }
        }

        _dialogItemInfo.ShowAni();
    }

    //무기 스텟
    void SetItemInfoWeaponValus(AfItemData a_kItemData)
    {
        // Fills value row 0 with attack and row 2 with critical. Row 1 is not set for weapons.
        if (a_kItemData == null || _dialogItemInfo == null)
            return;

        //공격력
        string m_strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
        string strPlusValus = string.Empty;
        // The plus text is shown only when a plus level exists. The attack bonus is truncated to
        // an int before formatting, so a table value of 12.7 shows as "+12".
        if (a_kItemData.m_iPlusAttack > 0)
        {
            strPlusValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack)).ToString();
            strPlusValus = "+" + strPlusValus;
        }

        _dialogItemInfo.SetItemValue(0, m_strName, a_kItemData.m_iAttack, strPlusValus);
        

        //치명타
        m_strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
        strPlusValus = string.Empty;
        if (a_kItemData.m_iPlusCritcal > 0)
        {
            // The critical bonus is not truncated and is printed with the float's own formatting.
            strPlusValus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal).ToString();
            strPlusValus = "+" + strPlusValus;
        }

        _dialogItemInfo.SetItemValue(2, m_strName, a_kItemData.m_iCritcal, strPlusValus);
    }

    //방어구 스텟
    void SetItemInfoDefenseValus(AfItemData a_kItemData)
    {
        // Armour fills only value row 0, with HP and the truncated HP bonus.
        if (a_kItemData == null || _dialogItemInfo == null)
            return;

        string m_strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
        string strPlusValus = string.Empty;
        if (a_kItemData.m_iPlusHp > 0)
        {
            strPlusValus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp)).ToString();
            strPlusValus = "+" + strPlusValus;
        }

        _dialogItemInfo.SetItemValue(0, m_strName, a_kItemData.m_iHp, strPlusValus);
    }

    // 아이템 정보 종료
    public void HideItemInfo()
    {
        _dialogItemInfo.SetActive(false);
    }

    //아이템은 무조건 쇼
    void OnFinishedItemInfoHideAni()
    {
        // Runs after the item info dialog's hide animation. It brings back the item list, its
        // effects cleared, and the background and character bar, then re-enters the reveal for the
        // next index.
        HideItemInfo();
        _dialogGetItemList.SetActive(true);
        _dialogGetItemList.HideAllEffect();

        SetActiveBGDialog(true);

        OnFinishedGetItemBoxAni();
    }

    void OnItemInfoOkBtn()
    {
        _dialogItemInfo.HideAni();
    }

    /// <summary>
    /// Opens the pet detail dialog with the pet camera and a 3D model, plays the get sound, and
    /// turns the background back on. Unlike items, the pet dialog uses an alpha animation and typed
    /// callbacks.
    /// </summary>
    void ShowPetInfo(AfPetData a_kData)
    {
        if (_dialogPetInfo == null)
            return;

        m_kPetCamera.SetActive(true);

        _dialogPetInfo.SetActive(true);
        _dialogPetInfo.SetUp();

        SetPetInfo(a_kData);

        SetPetInfoDeletes();

        _dialogPetInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);

        _dialogPetInfo.ShowAlphaAni();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GetItem);

        SetActiveBGDialog(true);
    }

    /// <summary>
    /// Only checks that the pet index exists in the pet table before showing the model. The model
    /// is attached to a scene object found by the name "3D_PetObject", which must exist while a pet
    /// is shown.
    /// </summary>
    void ShowPetMannequin(int a_iPetIndex)
    {
        AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
        if (petData == null)
            return;

        MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
        MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
    }

    /// <summary>
    /// Fills the pet dialog: title, element from the first attribute, name with plus count, grade,
    /// cost, level, friendliness, whether the pet is a master, the experience bar, three stat rows
    /// and skills.
    /// </summary>
    void SetPetInfo(AfPetData a_kData)
    {
        if (_dialogPetInfo == null)
            return;

        if (a_kData == null)
            return;

        ShowPetMannequin(a_kData.m_iIndex);

        //팻 정보
        string strTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
        _dialogPetInfo.SetTitle(strTitle);
        _dialogPetInfo.SetElement(a_kData.m_iAttributeTypeList[0]);

        int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(a_kData.m_lGuid);
        _dialogPetInfo.SetName(a_kData.m_kName, iPlusCount);
        _dialogPetInfo.SetGrade(a_kData.m_iGradeType);
        _dialogPetInfo.SetCost(a_kData.m_iCost);
        _dialogPetInfo.SetLv(a_kData.m_iLv, a_kData.m_iMaxLv);



        // Friendliness level text, bar ratio and count text are all derived from the pet's
        // friendliness ID and count through the friendliness table.
        string strFriendly = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
        float fFriendly = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
        string strFriendlyCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
        _dialogPetInfo.SetFriendly(strFriendly, fFriendly, strFriendlyCount);

        //장착 팻 표시
        _dialogPetInfo.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(a_kData.m_iIndex));


        if (a_kData.m_iLv == a_kData.m_iMaxLv)
        {
            _dialogPetInfo.ShowMaxLv(true);
        }
        else
        {
            _dialogPetInfo.ShowMaxLv(false);

            _dialogPetInfo.SetNextLvUpExp(a_kData.m_iRemainExp);

            // Same experience ratio as items: exp / (exp + remain).
            float fTempRatio = (float)a_kData.m_iExp / ((float)a_kData.m_iExp + (float)a_kData.m_iRemainExp);
            _dialogPetInfo.SetProgressBarExp(fTempRatio);
        }

        //펫 HP
        string strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
        string strPlusValus = string.Empty;
        if (a_kData.m_iPlusHp > 0)
        {
            // Pet bonuses are looked up with equip type 4, the value also used for pets in the
            // icon and grade dialogs. HP and attack bonuses are truncated to int; critical keeps
            // its float value.
            int iParcent = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, a_kData.m_iGradeType, ePlusType.eHP, a_kData.m_iPlusHp);
            strPlusValus = iParcent.ToString();
            strPlusValus = "+" + strPlusValus;
        }
        // Rows are 0 for the added character HP, 1 for attack and 2 for critical.
        _dialogPetInfo.SetValue(0, strName, a_kData.m_iAddCharHp, strPlusValus);


        //공격력
        strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
        strPlusValus = string.Empty;
        if (a_kData.m_iPlusAttack > 0)
        {
            int iParcent = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, a_kData.m_iGradeType, ePlusType.eAttack, a_kData.m_iPlusAttack);
            strPlusValus = iParcent.ToString();
            strPlusValus = "+" + strPlusValus;
        }
        _dialogPetInfo.SetValue(1, strName, a_kData.m_iAttack, strPlusValus);

        //치명타
        strName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
        strPlusValus = string.Empty;
        if (a_kData.m_iPlusCritcal > 0)
        {
            float fParcent = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, a_kData.m_iGradeType, ePlusType.eCritical, a_kData.m_iPlusCritcal);
            strPlusValus = fParcent.ToString();
            strPlusValus = "+" + strPlusValus;
        }
        _dialogPetInfo.SetValue(2, strName, a_kData.m_iCritcal, strPlusValus);

        _dialogPetInfo.SetPetDesc(a_kData.m_kDesc);

        // Same skill filling as the item dialog: two slots start empty, and found skills fill
        // their slot with a progress bar or the max mark.
        _dialogPetInfo.ShowNotSkill(0, true);
        _dialogPetInfo.ShowNotSkill(1, true);
        for (int i = 0; i < a_kData.m_kSkillList.Count; ++i)
        {
            int iSkillIndex = (int)a_kData.m_kSkillList[i].iIndex;
            AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
            if (kSkill == null)
                continue;

            _dialogPetInfo.ShowNotSkill(i, false);
            _dialogPetInfo.SetSkillInfo(i, kSkill.kName, a_kData.m_kSkillList[i].iLv, kSkill.iMaxLv, kSkill.kDesc);
            _dialogPetInfo.ShowSkillProgressBar(i, true);

            bool bMaxSkill = (a_kData.m_kSkillList[i].iLv == kSkill.iMaxLv) ? true : false;
            if (bMaxSkill == true)
            {
                _dialogPetInfo.SetSkillProgressBar(i, 1f);
                _dialogPetInfo.ShowSkillMaxLv(i, true);
            }
            else
            {
                _dialogPetInfo.ShowSkillMaxLv(i, false);
                float fTempRatio = 0f;
                if (a_kData.m_kSkillList[i].iRamainExp > 0)
                {
                    fTempRatio = (float)a_kData.m_kSkillList[i].iExp / ((float)a_kData.m_kSkillList[i].iExp + (float)a_kData.m_kSkillList[i].iRamainExp);
                }
                _dialogPetInfo.SetSkillProgressBar(i, fTempRatio);
            }
        }
    }


    /// <summary>
    /// Both the back and OK buttons go to OnPetInfoBack. The equip and like buttons get null
    /// callbacks, so those actions are not handled in this scene.
    /// </summary>
    void SetPetInfoDeletes()
    {
        if (_dialogPetInfo == null)
            return;

        _dialogPetInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
        _dialogPetInfo.BackBtnDeletes(OnPetInfoBack);
		_dialogPetInfo.OkBtnDeletes(OnPetInfoBack);
        _dialogPetInfo.EquipBtnDeletes(null);
        _dialogPetInfo.LikeBtnDeletes(null);
        _dialogPetInfo.UnLikeBtnDeletes(null);
    }
    void HidePetMannequin()
    {
        MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
    }

    /// <summary>
    /// Starts the pet dialog's fade-out and removes the 3D model. The reveal continues only when
    /// the hide animation calls OnFinishedPetInfoHideAni.
    /// </summary>
    void OnPetInfoBack()
    {
        if (_dialogPetInfo == null)
            return;

        _dialogPetInfo.HideAlphaAni();

        HidePetMannequin();
    }

    /// <summary>
    /// Mirrors OnFinishedItemInfoHideAni for pets and also turns off the pet camera. When the pet
    /// is the last reward, the re-entry below finds index equal to count and shows the tutorial
    /// guide.
    /// </summary>
    void OnFinishedPetInfoHideAni()
    {
        m_kPetCamera.SetActive(false);
        _dialogPetInfo.SetActive(false);
        _dialogGetItemList.SetActive(true);
        _dialogGetItemList.HideAllEffect();

        SetActiveBGDialog(true);
        OnFinishedGetItemBoxAni();
    }

    #region 튜토리얼
    //보상 아이콘 지정
    void ShowRewardTutorailGuide(bool a_bShow)
    {
        // Showing the guide also shows the shadow dialog. Hiding it leaves the shadow on until
        // dialogerCallBack or WaitAndLoad turns it off.
        if (a_bShow == true)
        {
            _dialogShadow.SetActive(true);
        }

        m_kDialogTutorialGuide.RewardGuid(AfDialogTutorialGuide.eRewardStep.e01, a_bShow);

        if (a_bShow == true)
        {
            // While shown, the bonus icon sits at z -150 with its collider on so it can be
            // clicked. Hiding moves it back to z 0 and disables the collider.
            _BonusIcon.transform.localPosition = new Vector3(110f, 170f, -150f);
            _BonusIcon.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            _BonusIcon.transform.localPosition = new Vector3(110f, 170f, 0);
            _BonusIcon.GetComponent<BoxCollider>().enabled = false;
        }

    }

    /// <summary>
    /// Not called within this class. When it runs, it removes the guide and starts the reward
    /// dialogue.
    /// </summary>
    void OnIconClick()
    {
        ShowRewardTutorailGuide(false);
        StartCoroutine(Talk());
    }

    /// <summary>
    /// After a zero-second yield it starts the reward dialogue and disables this component.
    /// FinishedBgAni re-enables it.
    /// </summary>
    public IEnumerator Talk()
    {
        yield return new WaitForSeconds(0f);

        Dialoguer.StartDialogue(DialoguerDialogues.Reward, new DialoguerCallback(dialogerCallBack));
        enabled = false;
    }

    /// <summary>
    /// Runs when the dialogue ends. It removes the shadow and hides the item list, whose hide
    /// callback opens the reward summary.
    /// </summary>
    void dialogerCallBack()
    {
        _dialogShadow.SetActive(false);
        _dialogGetItemList.HideAni();
    }

    #endregion

    //경험치
    public void ShowRewardInfoUI()
    {
        // The title is shown before the null check, so it appears even when the summary cannot be
        // filled.
        _dialogTitle.SetActive(true);
        _dialogTitle.ShowAni();

        if ((_dialogRewardInfo == null) || (_rewardInfo == null))
            return;

        _dialogRewardInfo.SetActive(true);
            // FinishRewardInfo runs when the summary dialog reports it has finished, and continues
            // to rank-up.
            _dialogRewardInfo.SetFinishedDelegate(FinishRewardInfo);

        string strZoneName;
        string strStageName;


        strZoneName = "Tutorial";
        strStageName = string.Empty;
        _dialogRewardInfo.SetZoneName(strZoneName);
        _dialogRewardInfo.SetStageName(strStageName);

        string strCoin;
        string strExp;
        strCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(63);
        strExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(64);
        // The "coin gained" value is the character's total coin as loaded. The experience gain is
        // a fixed 13.
        _dialogRewardInfo.SetGetCoin(strCoin, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin);
        _dialogRewardInfo.SetGetExp(strExp, 13);

        _dialogRewardInfo.SetNextLvUp(string.Empty);

        // The second bar value is the level minus one, so a level-2 character passes 1.0 and a
        // level-1 character 0.
        float fRate = (float)(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv - 1);
        _dialogRewardInfo.SetExpProgressBar(0f, fRate);

        _dialogRewardInfo.ShowAni();
    }

    /// <summary>
    /// Resets the bar and appends the fixed text "23" after word 77 with a leading space. It
    /// disables skip, opens rank-up, and animates the coin and experience in the character bar over
    /// 0.5 s.
    /// </summary>
    public void FinishRewardInfo()
    {
        _dialogRewardInfo.SetExpProgressBar(0f, 0f);

        string strNext = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(77);
        strNext = " " + strNext;
        strNext += "23";
        _dialogRewardInfo.SetNextLvUp(strNext);

        _dialogRewardInfo.SetSkipActive(false);
        ShowRankUpUI();
        StartCoroutine(_dialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
        StartCoroutine(_dialogCharInfo.ShowEffectChangeExp(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv, 0));
    }

    /// <summary>
    /// Plays the level-up sound and shows the rank-up dialog with an empty description. Its hide
    /// callback leads to the stage-clear dialog.
    /// </summary>
    public void ShowRankUpUI()
    {
        if (_dialogRankUp == null)
            return;

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_LvUp, false, 0f);

        _dialogRankUp.SetActive(true);
        _dialogRankUp.SetDesc1(string.Empty);

        _dialogRankUp.SetHideAniDelegate(OnFnishedRankUpHideAni);
        _dialogRankUp.ShowAni();
    }

    void OnFnishedRankUpHideAni()
    {
        ShowStageClear();
    }

    /// <summary>
    /// Last dialog in the summary chain. It shows string 10174 in the zone-clear dialog.
    /// </summary>
    void ShowStageClear()
    {
        _dialogZoneClear.SetActive(true);

        string strString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10174);
        _dialogZoneClear.SetDesc(strString);

        _dialogZoneClear.ShowAni();
    }

    /// <summary>
    /// Animates the jewel count to the stored value over 0.5 s. It is public and not called within
    /// this class.
    /// </summary>
    public void UpdateCharInfoJewel()
    {
        StartCoroutine(_dialogCharInfo.ShowEffectChangeJewel(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel));
    }

    //보상정보가 사라지면?
    public void FinishedBgAni()
    {
        // Re-enables the component that Talk disabled, so the load coroutine can start.
        enabled = true;
        StartCoroutine(WaitAndLoad());
    }


    /// <summary>
    /// Covers the screen with the black loading overlay and waits 0.5 s, then clears the shadow,
    /// stops the battle reward music and loads the enhance tutorial scene.
    /// </summary>
    IEnumerator WaitAndLoad()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
        yield return new WaitForSeconds(0.5f);

        _dialogShadow.SetActive(false);
        MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, -0.0001f);

        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("TutorialEnhance");
    }

    /// <summary>
    /// Toggles the character bar and background together. The reveal hides them during 3D
    /// productions and restores them for the info dialogs.
    /// </summary>
    void SetActiveBGDialog(bool active)
    {
        _dialogCharInfo.SetActive(active);
        _dialogBG.SetActive(active);
    }

    //=========================================================================
    void OnError()
    {
        // Destroys both global singleton objects, so the download scene starts over with fresh
        // global data and UI.
        Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
        Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
        MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll();
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
    }
}
