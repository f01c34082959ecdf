/*
 * Sends inventory requests for items, pets, materials, equip pages and evolution stones to the
 * server through the global network object, and applies each JSON reply to the shared caches and
 * screens. Every Send method reads the character UID from AfGlobalData and gives the network layer
 * a matching Ret callback; some run the network call as a nested coroutine and others call it
 * directly. Each Ret callback parses the reply with Jboy, compares "ret" with RES_OK, and on
 * success writes server values into the inventory manager, the character info, or the screen
 * objects reached through m_kInventoryLogic, which Init must set first. On failure a callback
 * raises an error flag, shows a message box, or both, and the generic message box closes through
 * OnError, which tears down the global singletons and reloads the download scene.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so it can start the network coroutines on itself; those coroutines stop if this
/// component is destroyed or its GameObject is deactivated.
/// </summary>
public class AfInventoryProtocol : MonoBehaviour
{
	/// <summary>
	/// Screen-side logic that the replies write into (equip pages, item inventory, item and pet
	/// synthesis, evolution). Only Init assigns it, so it stays null until Init runs with a
	/// non-null argument.
	/// </summary>
	AfInventoryLogic	m_kInventoryLogic;

	/// <summary>
	/// Raised only by the failure paths of the identify and favor replies, and only ever set to
	/// true. CheckSendError keeps its caller suspended while it is true, and the message box shown
	/// beside it closes through OnError.
	/// </summary>
	private bool		m_bSendError = false;

	// Use this for initialization
	void Awake()
	{
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// A null argument is ignored and the earlier reference is kept. The enhance senders and most
	/// Ret handlers dereference m_kInventoryLogic, so Init must run with a real logic before those
	/// are used.
	/// </summary>
	public void Init(AfInventoryLogic a_kLogic)
	{
		if(a_kLogic == null)
		{
			return;
		}

		m_kInventoryLogic = a_kLogic;
	}

	public IEnumerator SendChangeEquipPage(int a_iPage)
  {
		// A zero-second wait still suspends until a later frame, so the request leaves after the
		// caller's current frame.
		yield return new WaitForSeconds(0.0f);

    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    // The network send is called directly rather than as a coroutine, so this coroutine ends right
    // after issuing it; the reply arrives later in RetChangeEquipPage.
    MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChangeEquipPage(UID, a_iPage, RetChangeEquipPage);
  }

	void RetChangeEquipPage(string JBoyData)
	{
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

		// 성공
		if(iRet == (int)Protocall.RES_MSG.RES_OK)
		{
			// The page comes from the reply rather than the requested a_iPage, so the logic
			// follows the page the server confirmed.
			int iSelectPage = (int)kObj["page"].AsNumber;
			
			m_kInventoryLogic.ChangeBeginningEquipPage(iSelectPage);
		}
		// 실패
		else
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			// A failure raises the inventory logic's own m_bSendError, not this class's flag, so
			// no CheckSendError wait and no message box is involved.
			m_kInventoryLogic.m_bSendError = true;
		}
	}



	public IEnumerator SendChangeEquipData(int a_iPage, List<long> a_kEquipGuidList)
	{
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// Here the network send is itself a coroutine, and yielding on it keeps this coroutine
		// alive until that send finishes.
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChangeEquipData(UID, a_iPage, a_kEquipGuidList, RetChangeEquipData));
	}
	
	/// <summary>
	/// Same shape as RetChangeEquipPage: the echoed page goes to ChangeBeginningEquipData, and a
	/// failure only raises the logic's flag.
	/// </summary>
	void RetChangeEquipData(string JBoyData)
	{
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;
    
    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      int iSelectPage = (int)kObj["page"].AsNumber;
			
      m_kInventoryLogic.ChangeBeginningEquipData(iSelectPage);
    }
    // 실패
    else
    {
      int iReason = (int)kObj["reason"].AsNumber;

			m_kInventoryLogic.m_bSendError = true;
		}
	}



	public IEnumerator SendIdentifyItem(long a_lItemGuid)
	{
		// The loading overlay goes up before the send; RetIdentifyItem hides it first, whatever
		// the outcome.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyItem(UID, a_lItemGuid, RetIdentifyItem));

		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}

	/// <summary>
	/// Success passes the returned guid to the inventory manager's ReadItem and refreshes the lobby
	/// menu UI. Failure raises m_bSendError and shows string 10201 with OnError as the close
	/// action.
	/// </summary>
	void RetIdentifyItem(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;
    
    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      string szItemGuid = kObj["item_guid"].AsString;
			
			// Guids arrive as strings and long.Parse turns them into 64-bit values, which a double
			// from AsNumber could not hold exactly above 2^53. A non-numeric string throws
			// FormatException.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadItem(long.Parse(szItemGuid));
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
    }
    // 실패
    else
    {
			int iReason = (int)kObj["reason"].AsNumber;

			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}



	public IEnumerator SendFavorItem(long a_lItemGuid, bool a_bFavor)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    // a_bFavor is sent to the server, but RetFavorItem does not read it back; it works only from
    // the cached state.
    yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFavorItem(UID, a_lItemGuid, a_bFavor, RetFavorItem));

		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}

	void RetFavorItem(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;
    
    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      string szItemGuid = kObj["item_guid"].AsString;
			
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(long.Parse(szItemGuid));
			if(kItemData != null)
			{
				// The reply carries no favor value, so the cached flag is inverted. Two success
				// replies for the same item would flip it back. If the guid is not in the
				// inventory, nothing changes and RetItemFavor is skipped.
				kItemData.m_bFavor = !kItemData.m_bFavor;
				m_kInventoryLogic.m_kItemInventory.RetItemFavor();
			}
    }
    // 실패
    else
    {
			int iReason = (int)kObj["reason"].AsNumber;

			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}

  /// <summary>
  /// 삭제
  /// </summary>
  /// <param name="a_lItemGuid">삭제할 아이템의 가이드</param>
	public void SendDeleteItem(long a_lItemGuid)
	{
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    // Sent without a loading overlay, busy flag or error wait.
    MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendDeleteItem(UID, a_lItemGuid, RetDeleteItem);
  }

  /// <summary>
  /// Parses the reply, but neither branch changes local data or UI, so the outcome of a delete has
  /// no visible effect through this handler.
  /// </summary>
  void RetDeleteItem(string JBoyData)
  {
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
    }
    // 실패
    else
    {
      int iReason = (int)kObj["reason"].AsNumber;
    }
  }



	public IEnumerator SendSellItem(long a_lItemGuid)
	{
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    // No loading overlay is used for selling; the inventory screen learns the outcome through
    // RetSellList and its flags.
    yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSellItem(UID, a_lItemGuid, RetSellItem));
  }

	void RetSellItem(string JBoyData)
	{
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      string szItemGuid = kObj["item_guid"].AsString;
      
      // The server's coin total replaces m_iCoin rather than being added to it, so after a sale
      // the client holds the server's balance.
      MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int) kObj["coin"].AsNumber;
			
			// The sold guid goes to RetSellList(true, guid) first, and the inventory is re-sorted
			// after.
			m_kInventoryLogic.m_kItemInventory.RetSellList(true, long.Parse(szItemGuid));

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
    }
    // 실패
    else
    {
      int iReason = (int)kObj["reason"].AsNumber;

			// Reason 100020 is the only failure that sets m_bCoinFull and still calls
			// RetSellList(false, 0) so the screen can react. Any other reason only raises the
			// inventory screen's m_bSendError, and no message box is shown from here.
			if(iReason == 100020)
			{
				m_kInventoryLogic.m_kItemInventory.m_bCoinFull = true;
				m_kInventoryLogic.m_kItemInventory.RetSellList(false, 0);
			}
			else
			{
				m_kInventoryLogic.m_kItemInventory.m_bSendError = true;
			}
		}
	}



	public void SendEnhanceItem(long a_lBaseItemGuid, List<long> a_kMatList)
	{
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEnhanceItem(UID, a_lBaseItemGuid, a_kMatList, RetEnhanceItem);
		// m_bSend is set after the request is handed off; RetEnhanceItem clears it at its end on
		// both success and failure.
		m_kInventoryLogic.m_kItemSynthesis.m_bSend = true;
	}

	/// <summary>
	/// Builds the enhanced item by cloning the table template for the local item's index and
	/// overwriting its growth fields from base_data, then passes it to RetItemSynthesis with the
	/// reward type, the reward exp and the guids of the consumed materials.
	/// </summary>
	void RetEnhanceItem(string JBoyData)
	{
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int) kObj["coin"].AsNumber;

      int iRewardType = (int) kObj["reward_type"].AsNumber;

      Jboy.JsonObject kBaseData = kObj["base_data"].AsObject;
      string szGuid = kBaseData["guid"].AsString;
      AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(long.Parse(szGuid));
			// If the base guid is not in the local inventory, the method returns here, before the
			// m_bSend reset at the end, so the synthesis screen's flag stays set.
			if(kItemData == null)
			{
				return;
			}

      AfItemData kItemDataTable = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(kItemData.m_iIndex);
      // The clone is edited below, so the shared table entry from m_kItemManager keeps its base
      // values.
      AfItemData kNewData = (AfItemData)kItemDataTable.Clone();

      kNewData.m_iLv = (int) kBaseData["level"].AsNumber;
      kNewData.m_iExp = (int) kBaseData["exp"].AsNumber;
      kNewData.m_iRemainExp = (int) kBaseData["remain_exp"].AsNumber;
      // reward_exp is not stored on the item; it is passed on to RetItemSynthesis as its own
      // argument.
      int iRewardExp = (int) kBaseData["reward_exp"].AsNumber;
      kNewData.m_iPlusAttack = (int) kBaseData["attack_plus"].AsNumber;
      kNewData.m_iPlusHp = (int) kBaseData["hp_plus"].AsNumber;
			kNewData.m_iPlusCritcal = (int) kBaseData["critical_plus"].AsNumber;

			// Walks at most 5 skill slots and skips slots past the template's skill count. For
			// example, with 3 template skills, i = 0..2 read skill entries and i = 3 and 4 are
			// skipped. The reply's skill array is indexed by slot, so it must have an entry for
			// each template skill read.
			for(int i=0; i<5; ++i)
			{
				if(kNewData.m_kSkillList.Count <= i)
				{
					continue;
				}

				// In the enhance reply, each skill entry is an object with level, exp and
				// remain_exp.
				Jboy.JsonObject kSkill = kBaseData["skill"].AsArray[i].AsObject;

				kNewData.m_kSkillList[i].iLv = (int) kSkill["level"].AsNumber;
				kNewData.m_kSkillList[i].iExp = (int) kSkill["exp"].AsNumber;
				kNewData.m_kSkillList[i].iRamainExp = (int) kSkill["remain_exp"].AsNumber;
			}

			List<long> kDeleteList = new List<long>();
			// delete_guid is an array of guid strings, each parsed to a long; an empty array gives
			// an empty list.
			for(int i=0; i<kObj["delete_guid"].AsArray.Count; ++i)
			{
				string szDeleteGuid = kObj["delete_guid"].AsArray[i].AsString;
				kDeleteList.Add(long.Parse(szDeleteGuid));
			}
			
			// The inventory is re-sorted before the synthesis screen gets the result, and the
			// lobby character UI is refreshed last, after the coin update above.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
            m_kInventoryLogic.m_kItemSynthesis.RetItemSynthesis(iRewardType, kNewData, iRewardExp, kDeleteList);
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
		}
    // 실패
    else
    {
      int iReason = (int)kObj["reason"].AsNumber;

			string szErrorString = string.Empty;
			// 합성 비용 부족
			if(iReason == 100017)
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028); // 코인이 부족합니다.
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				// This box takes the OK word 262 instead of a callback, so closing it keeps the
				// session. Every other reason shows string 10201 with OnError, which reloads the
				// download scene.
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, OnError);
			}
    }
		// Reached after both branches, unless the early return above was taken.
		m_kInventoryLogic.m_kItemSynthesis.m_bSend = false;
	}



	/// <summary>
	/// Unlike the enhance request, no busy flag is set here. A failed reply shows the not-enough-coin
	/// text for 100017, and otherwise the generic error, which resets through OnError.
	/// </summary>
	public void SendEvolutionItem(long a_lBaseItemGuid, List<long> a_kMatList)
	{
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEvolutionItem(UID, a_lBaseItemGuid, a_kMatList, RetEvolutionItem);
	}

	/// <summary>
	/// Unlike enhancement, the result is built from the template for the reply's item_id, not the
	/// local item's index. It also takes guid, max_level, is_new and is_favor from item_data.
	/// </summary>
	void RetEvolutionItem(string JBoyData)
	{
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {	
      Jboy.JsonObject kNewData = kObj["item_data"].AsObject;

      int iIndex = (int) kNewData["item_id"].AsNumber;

      AfItemData kItemDataTable = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iIndex);
			// An unknown item_id returns without updating the evolution screen or showing any
			// message.
			if(kItemDataTable == null)
			{
				return;
			}

      AfItemData kNewEvolutionItemData = (AfItemData)kItemDataTable.Clone();

      string szItemGuid = kNewData["guid"].AsString;
      kNewEvolutionItemData.m_lGuid = long.Parse(szItemGuid);
      kNewEvolutionItemData.m_iLv = (int) kNewData["level"].AsNumber;
			kNewEvolutionItemData.m_iMaxLv = (int) kNewData["max_level"].AsNumber;
      kNewEvolutionItemData.m_iExp = (int) kNewData["exp"].AsNumber;
      kNewEvolutionItemData.m_iRemainExp = (int) kNewData["remain_exp"].AsNumber;
      kNewEvolutionItemData.m_iPlusAttack = (int) kNewData["attack_plus"].AsNumber;
      kNewEvolutionItemData.m_iPlusHp = (int) kNewData["hp_plus"].AsNumber;
			kNewEvolutionItemData.m_iPlusCritcal = (int) kNewData["critical_plus"].AsNumber;
			bool bNew = kNewData["is_new"].AsBoolean;
			bool bFavor = kNewData["is_favor"].AsBoolean;

			for(int i=0; i<5; ++i)
			{
				if(kNewEvolutionItemData.m_kSkillList.Count <= i)
				{
					continue;
				}

				// Here skill is an array of plain level numbers, not the objects used in the
				// enhance reply, so only iLv is set. The same 5-slot cap and template-count skip
				// apply.
				kNewEvolutionItemData.m_kSkillList[i].iLv = (int) kNewData["skill"].AsArray[i].AsNumber;
			}

			kNewEvolutionItemData.m_bNew = bNew;
			kNewEvolutionItemData.m_bFavor = bFavor;

			List<long> kDeleteList = new List<long>();
			for(int i=0; i<kObj["delete_guid"].AsArray.Count; ++i)
			{
				string szDeleteGuid = kObj["delete_guid"].AsArray[i].AsString;
				kDeleteList.Add(long.Parse(szDeleteGuid));
			}
			
			// The inventory is sorted first; then the evolution screen gets the new item and the
			// consumed guids. No busy flag is cleared here, because none was set on send.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			m_kInventoryLogic.m_kItemEvolution.RetEvolutionItem(kNewEvolutionItemData, kDeleteList);
		}
    // 실패
    else
    {
      int iReason = (int)kObj["reason"].AsNumber;

			string szErrorString = string.Empty;
			if(iReason == 100017)
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028);
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, OnError);
			}
    }
	}



	public IEnumerator SendIdentifyPet(long a_lPetGuid)
	{
		// Same flow as SendIdentifyItem, for a pet: overlay on, nested send, then the
		// CheckSendError wait.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyPet(UID, a_lPetGuid, RetIdentifyPet));

		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}

	void RetIdentifyPet(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;
    
    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
			string szPetGuid = kObj["pet_guid"].AsString;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			// The inventory is sorted before ReadPet gets the guid; the item identify path calls
			// ReadItem without sorting.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadPet(long.Parse(szPetGuid));
      MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
    }
    // 실패
    else
    {
			int iReason = (int)kObj["reason"].AsNumber;
			
			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}



	public IEnumerator SendFavorPet(long a_lPetGuid, bool a_bFavor)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// As with items, a_bFavor is sent but not used by RetFavorPet, which inverts the cached
		// flag.
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFavorPet(UID, a_lPetGuid, a_bFavor, RetFavorPet));

		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}

	void RetFavorPet(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      string szPetGuid = kObj["pet_guid"].AsString;

			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(long.Parse(szPetGuid));
			if(kPetData != null)
			{
				// Inverted for the same reason as in RetFavorItem. Here the inventory is also
				// re-sorted before the inventory screen's RetFavorPet refresh. An unknown guid
				// changes nothing.
				kPetData.m_bFavor = !kPetData.m_bFavor;

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
				m_kInventoryLogic.m_kItemInventory.RetFavorPet();
			}
		}
		// 실패
		else
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}

	/// <summary>
	/// 삭제
	/// </summary>
	/// <param name="a_lPetGuid">삭제할 펫의 가이드</param>
	public void SendDeletePet(long a_lPetGuid)
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// Same fire-and-forget pattern as SendDeleteItem; RetDeletePet changes no local data on
		// either outcome.
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendDeletePet(UID, a_lPetGuid, RetDeletePet);
	}
	
	void RetDeletePet(string JBoyData)
	{
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 성공
		if(iRet == (int)Protocall.RES_MSG.RES_OK)
		{
		}
		// 실패
		else
		{
			int iReason = (int)kObj["reason"].AsNumber;
		}
	}



	public IEnumerator SendSellPet(long a_lPetGuid)
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSellPet(UID, a_lPetGuid, RetSellPet));
	}
	
	/// <summary>
	/// Same as RetSellItem, keyed on pet_guid, except that the inventory is sorted before
	/// RetSellList rather than after.
	/// </summary>
	void RetSellPet(string JBoyData)
	{
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 성공
		if(iRet == (int)Protocall.RES_MSG.RES_OK)
		{
			string szPetGuid = kObj["pet_guid"].AsString;

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int) kObj["coin"].AsNumber;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			m_kInventoryLogic.m_kItemInventory.RetSellList(true, long.Parse(szPetGuid));
		}
		// 실패
		else
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			if(iReason == 100020)
			{
				m_kInventoryLogic.m_kItemInventory.m_bCoinFull = true;
				m_kInventoryLogic.m_kItemInventory.RetSellList(false, 0);
			}
			else
			{
				m_kInventoryLogic.m_kItemInventory.m_bSendError = true;
			}
		}
	}



	public void SendEnhancePet(long a_lBasePetGuid, List<long> a_kMatList)
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEnhancePet(UID, a_lBasePetGuid, a_kMatList, RetEnhancePet);
		// Same busy-flag pattern as SendEnhanceItem, on the pet synthesis screen's m_bSend.
		m_kInventoryLogic.m_kPetSynthesis.m_bSend = true;
	}
	
	/// <summary>
	/// Same as RetEnhanceItem but for pets, using m_kPetDataTable. It also reads friendly into
	/// m_iFriendlyCount and takes the HP bonus from hp_boost_plus rather than hp_plus.
	/// </summary>
	void RetEnhancePet(string JBoyData)
	{
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 성공
		if(iRet == (int)Protocall.RES_MSG.RES_OK)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int) kObj["coin"].AsNumber;
			
			int iRewardType = (int) kObj["reward_type"].AsNumber;
			
			Jboy.JsonObject kBaseData = kObj["base_data"].AsObject;
			string szGuid = kBaseData["guid"].AsString;
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(long.Parse(szGuid));
			// As in the item path, returning here skips the m_bSend reset at the end.
			if(kPetData == null)
			{
				return;
			}
			
			AfPetData kPetDataTable = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(kPetData.m_iIndex);
			AfPetData kNewData = (AfPetData)kPetDataTable.Clone();
			
			kNewData.m_iLv = (int) kBaseData["level"].AsNumber;
			kNewData.m_iExp = (int) kBaseData["exp"].AsNumber;
			kNewData.m_iRemainExp = (int) kBaseData["remain_exp"].AsNumber;
			kNewData.m_iFriendlyCount = (int) kBaseData["friendly"].AsNumber;
			int iRewardExp = (int) kBaseData["reward_exp"].AsNumber;
			kNewData.m_iPlusAttack = (int) kBaseData["attack_plus"].AsNumber;
			kNewData.m_iPlusHp = (int) kBaseData["hp_boost_plus"].AsNumber;
			kNewData.m_iPlusCritcal = (int) kBaseData["critical_plus"].AsNumber;
			
			for(int i=0; i<5; ++i)
			{
				if(kNewData.m_kSkillList.Count <= i)
				{
					continue;
				}
				
				Jboy.JsonObject kSkill = kBaseData["skill"].AsArray[i].AsObject;
				
				kNewData.m_kSkillList[i].iLv = (int) kSkill["level"].AsNumber;
				kNewData.m_kSkillList[i].iExp = (int) kSkill["exp"].AsNumber;
				kNewData.m_kSkillList[i].iRamainExp = (int) kSkill["remain_exp"].AsNumber;
			}
			
			List<long> kDeleteList = new List<long>();
			for(int i=0; i<kObj["delete_guid"].AsArray.Count; ++i)
			{
				string szDeleteGuid = kObj["delete_guid"].AsArray[i].AsString;
				kDeleteList.Add(long.Parse(szDeleteGuid));
			}
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			m_kInventoryLogic.m_kPetSynthesis.RetPetSynthesis(iRewardType, kNewData, iRewardExp, kDeleteList);
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
		}
		// 실패
		else
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			string szErrorString = string.Empty;
			// 합성 비용 부족
			if(iReason == 100017)
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028); // 코인이 부족합니다.
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, OnError);
			}
		}
		m_kInventoryLogic.m_kPetSynthesis.m_bSend = false;
	}



	public void SendEvolutionPet(long a_lBasePetGuid)
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// Only the base pet guid is sent; no material list is passed for pet evolution.
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEvolutionPet(UID, a_lBasePetGuid, RetEvolutionPet);
	}

	/// <summary>
	/// Builds the evolved pet from the template for pet_id, overwrites the listed evolution stone
	/// counts, then starts the pet evolution screen's RetEvolutionPet with the new pet and the
	/// consumed guid.
	/// </summary>
	void RetEvolutionPet(string JBoyData)
	{
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 성공
		if(iRet == (int)Protocall.RES_MSG.RES_OK)
		{	
			Jboy.JsonObject kNewData = kObj["pet_data"].AsObject;
			
			int iIndex = (int) kNewData["pet_id"].AsNumber;
			
			AfPetData kPetDataTable = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iIndex);
			if(kPetDataTable == null)
			{
				return;
			}
			
			AfPetData kNewEvolutionPetData = (AfPetData)kPetDataTable.Clone();
			
			string szPetGuid = kNewData["guid"].AsString;
			kNewEvolutionPetData.m_lGuid = long.Parse(szPetGuid);
			kNewEvolutionPetData.m_iLv = (int) kNewData["level"].AsNumber;
			kNewEvolutionPetData.m_iMaxLv = (int) kNewData["max_level"].AsNumber;
			kNewEvolutionPetData.m_iExp = (int) kNewData["exp"].AsNumber;
			kNewEvolutionPetData.m_iRemainExp = (int) kNewData["remain_exp"].AsNumber;
			kNewEvolutionPetData.m_iPlusAttack = (int) kNewData["attack_plus"].AsNumber;
			kNewEvolutionPetData.m_iPlusHp = (int) kNewData["hp_boost_plus"].AsNumber;
			kNewEvolutionPetData.m_iPlusCritcal = (int) kNewData["critical_plus"].AsNumber;
			kNewEvolutionPetData.m_iFriendlyCount = (int) kNewData["friendly"].AsNumber;

      for(int i = 0; i < 5; ++i)
      {
        if(kNewEvolutionPetData.m_kSkillList.Count <= i)
        {
          continue;
        }

        // As in the item evolution reply, skill holds plain level numbers, one per template slot,
        // capped at 5.
        kNewEvolutionPetData.m_kSkillList[i].iLv = (int) kNewData["skill"].AsArray[i].AsNumber;
      }

			bool bNew = kNewData["is_new"].AsBoolean;
			bool bFavor = kNewData["is_favor"].AsBoolean;

			kNewEvolutionPetData.m_bNew = bNew;
			kNewEvolutionPetData.m_bFavor = bFavor;

			// stone_count, not the array length, bounds the loop. For example, stone_count 2 reads
			// stone_data[0] and stone_data[1]. Each listed stone's count and new count are
			// overwritten with the server's values, not adjusted.
			int iStoneCount = (int) kObj["stone_count"].AsNumber;

			for(int i=0; i<iStoneCount; ++i)
			{
				Jboy.JsonObject kStoneData = kObj["stone_data"].AsArray[i].AsObject;

				int iStoneIndex = (int) kStoneData["stone_id"].AsNumber;
				int iCurrentCount = (int) kStoneData["curr_count"].AsNumber;
				int iCurrentNewCount = (int) kStoneData["new_count"].AsNumber;

				AfEvolutionStoneData kEvolutionStoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneData(iStoneIndex);
				kEvolutionStoneData.iCount = iCurrentCount;
				kEvolutionStoneData.iNewCount = iCurrentNewCount;
			}

      List<long> kDeleteList = new List<long>();

      // Unlike the item paths, delete_guid here is a single guid string, wrapped in a one-element
      // list so the screen gets the same list shape.
      string szDeleteGuid = kObj["delete_guid"].AsString;
      kDeleteList.Add(long.Parse(szDeleteGuid));

      MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
      // Started on this component, so it is tied to this object's lifetime; the handler returns
      // without waiting for it.
      StartCoroutine(m_kInventoryLogic.m_kPetEvolution.RetEvolutionPet(kNewEvolutionPetData, kDeleteList));
    }
		// 실패
		else
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			string szErrorString = string.Empty;
			// 합성 비용 부족
			if(iReason == 100017)
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10028); // 코인이 부족합니다.
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else if(iReason == 120800) // 보유 불가 재료
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10208);
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else if(iReason == 120801) // 진화 재료 없음
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10209);
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else if(iReason == 120807) // 진화 가능 등급이 아닙니다.
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10040);
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK);
			}
			else
			{
				szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				string szOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
				// Only this fallback uses the three-argument ShowMsgBox with both the OK word and
				// OnError. The listed reasons close without a callback and keep the session.
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, szOK, OnError);
			}
		}
	}



	public void SendUpdateEvolutionStoneNew()
	{
		long lCharGuid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// This starts the send coroutine itself and returns at once, so callers do not yield on
		// it; no overlay or error wait is used.
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendUpdateEvolutionStoneNew(lCharGuid, RetUpdateEvolutionStoneNew));
	}

	void RetUpdateEvolutionStoneNew(string JBoyData)
	{
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 성공
		if(iRet == (int)Protocall.RES_MSG.RES_OK)
		{
			// Success runs AllRemoveEvolutionStoneNew on the local inventory and then refreshes
			// the lobby menu. Failure shows string 10201 with OnError and does not set
			// m_bSendError.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AllRemoveEvolutionStoneNew();
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		}
		// 실패
		else
		{
      int iReason = (int)kObj["reason"].AsNumber;

      string szErrorString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szErrorString, OnError);
		}
	}



	public IEnumerator SendIdentifyItemAll(int a_iKind)
  {
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    // a_iKind is passed through unchanged. No overlay is shown here, while RetIdentifyItemAll
    // calls HideProtocolLoading on arrival.
    yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyItemAll(UID, a_iKind, RetIdentifyItemAll));

		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}

	/// <summary>
	/// Only a non-OK ret is acted on: the overlay is hidden, m_bSendError is raised for the
	/// CheckSendError wait in the sender, and string 10201 is shown with OnError.
	/// </summary>
	void RetIdentifyItemAll(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 실패
		if(iRet != (int)Protocall.RES_MSG.RES_OK)
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}


	public IEnumerator SendIdentifyPetAll()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// Same sequence as SendIdentifyItemAll with no kind argument: nested send, then the
		// CheckSendError wait.
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyPetAll(UID, RetIdentifyPetAll));
		
		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}
	
	void RetIdentifyPetAll(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 실패
		if(iRet != (int)Protocall.RES_MSG.RES_OK)
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}

	public IEnumerator SendSellMaterial(long a_lGuid)
	{
    long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
    yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSellMaterials(UID, a_lGuid, RetSellMaterial));
  }

	/// <summary>
	/// Same handling as RetSellItem, keyed on material_guid: the server coin total replaces
	/// m_iCoin, RetSellList runs before the sort, and 100020 alone sets m_bCoinFull.
	/// </summary>
	void RetSellMaterial(string JBoyData)
	{
    Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
    Jboy.JsonObject kObj = kTree.AsObject;

    int iRet = (int)kObj["ret"].AsNumber;

    // 성공
    if(iRet == (int)Protocall.RES_MSG.RES_OK)
    {
      string szGuid = kObj["material_guid"].AsString;
      
      MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int) kObj["coin"].AsNumber;
			
			m_kInventoryLogic.m_kItemInventory.RetSellList(true, long.Parse(szGuid));

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
    }
    // 실패
    else
    {
      int iReason = (int)kObj["reason"].AsNumber;

			if(iReason == 100020)
			{
				m_kInventoryLogic.m_kItemInventory.m_bCoinFull = true;
				m_kInventoryLogic.m_kItemInventory.RetSellList(false, 0);
			}
			else
			{
				m_kInventoryLogic.m_kItemInventory.m_bSendError = true;
			}
		}
	}

	public IEnumerator SendIdentifyMaterialAll()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// The network call gets RetIdentifyPetAll as its callback, so a failed reply raises
		// m_bSendError through that handler before CheckSendError looks at it.
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyMaterials(UID, RetIdentifyPetAll));
		
		// 에러 메세지 대기
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Same failure handling as RetIdentifyPetAll: hide the overlay, and on a non-OK ret raise
	/// m_bSendError and show string 10201 with OnError.
	/// </summary>
	void RetIdentifyMaterialAll(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObj = kTree.AsObject;
		
		int iRet = (int)kObj["ret"].AsNumber;
		
		// 실패
		if(iRet != (int)Protocall.RES_MSG.RES_OK)
		{
			int iReason = (int)kObj["reason"].AsNumber;
			
			m_bSendError = true;
			string szMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(szMessage, OnError);
		}
	}

	/// <summary>
	/// Checks m_bSendError at once, before any yield, so after a successful reply it ends in the
	/// same frame. While the flag is true it rechecks every 100 seconds, which keeps any coroutine
	/// yielding on it suspended.
	/// </summary>
	IEnumerator CheckSendError()
	{
		while(true)
		{
			if(m_bSendError == false)
			{
				yield break;
			}
			yield return new WaitForSeconds( 100.0f );
		}
	}

	/// <summary>
	/// Close action for the generic error boxes. It releases the lobby logic if a "LobbyLogic"
	/// object with AfLobbyLogic exists, destroys the AfGlobalData and AfGlobalUI singleton objects,
	/// calls StopSoundAll(0.0f), and loads the "DataDownLoad" scene asynchronously.
	/// </summary>
	void OnError()
	{
		GameObject kObj = GameObject.Find("LobbyLogic");
		if(kObj != null)
		{
			AfLobbyLogic kLogic = kObj.GetComponent<AfLobbyLogic>();
			if(kLogic != null)
			{
				// Released first, while AfGlobalData and AfGlobalUI still exist.
				kLogic.Release();
			}
		}

		// Unity's Destroy takes effect at the end of the frame, so the sound and scene calls below
		// still run in this frame.
		Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");    
	}
}
