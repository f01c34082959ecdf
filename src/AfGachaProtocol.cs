/*
 * Sends the premium and friend gacha requests and applies the server's JSON replies to global
 * character, inventory and gacha-logic state. Each public Send coroutine shows the loading
 * indicator, passes the player's UID and a reply callback to the network object, and then runs
 * CheckSendError. Each Ret callback hides the indicator and reads "ret". On success it fills gacha
 * info, or it clones master-table entries, fills them from the reply and stores them. On failure
 * it either sets a shortage flag on the logic or sets m_bSendError and shows an error box whose
 * handler is OnError. SetLogic must run before any reply, because the callbacks dereference
 * m_kLogic.
 */
using UnityEngine;
using System.Collections;
using Jboy;
using System.Collections.Generic;
using SettingFrame;
using CodeStage.AntiCheat.ObscuredTypes;

public class AfGachaProtocol : MonoBehaviour {

	/// <summary>
	/// Set by SetLogic. The Ret callbacks write their results into its m_kGachaPremium and
	/// m_kGachaFriend.
	/// </summary>
	private AfGachaLogic m_kLogic = null;
	/// <summary>
	/// This reason code makes RetSelectGacha report a jewel shortage to the premium logic instead
	/// of treating the reply as a fatal error.
	/// </summary>
	private const int c_iErrJewel = 100018;
	/// <summary>
	/// This reason code makes RetFriendGacha report a friend-point shortage to the friend logic
	/// instead of treating the reply as a fatal error.
	/// </summary>
	private const int c_iErrFriend = 100032;
	/// <summary>
	/// A Ret callback sets this true on an unrecoverable failure, and only OnError clears it. While
	/// it is true, CheckSendError keeps the calling Send coroutine suspended.
	/// </summary>
	private bool m_bSendError = false;

	public void SetLogic(AfGachaLogic a_kLogic){
		m_kLogic = a_kLogic;
	}

	/// <summary>
	/// After the network coroutine, CheckSendError runs, so a caller yielding on this coroutine
	/// stays suspended once m_bSendError has been set.
	/// </summary>
	public IEnumerator SendEntranceGacha()
	{
		AfGlobalUI.Instance.ShowProtocolLoading(1f);

		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendEntranceGacha(UID, new Protocall.RecvFuncXML(RetEntranceGacha)));

		yield return StartCoroutine(CheckSendError());
	}

	/// <summary>
	/// Same flow as SendEntranceGacha, but the request also carries a level and a luck flag. The
	/// reply goes to the same RetEntranceGacha handler.
	/// </summary>
	public IEnumerator SendEntranceGachaEvent(int a_iLv,bool a_Luck)
	{
		AfGlobalUI.Instance.ShowProtocolLoading(1f);
		
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;
		
		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendEntranceGachaEvent(UID, a_iLv,a_Luck, new Protocall.RecvFuncXML(RetEntranceGacha)));
		
		yield return StartCoroutine(CheckSendError());
	}

	/// <summary>
	/// On success, builds an AfPremiumGachaInfo from the reply's hyper, lucky and level fields and
	/// its index list, then hands it to the premium logic as the current gacha.
	/// </summary>
	private void RetEntranceGacha(string JBoyData)
	{
		AfGlobalUI.Instance.HideProtocolLoading();

		JsonTree jTree = JsonTree.ReadTree(JBoyData);
		JsonObject dataObject = jTree.AsObject;

		int ret = (int)dataObject["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			AfPremiumGachaInfo kInfo = new AfPremiumGachaInfo();
			kInfo.m_bHyPer = dataObject["hyper"].AsBoolean;
			kInfo.m_bLucky = dataObject["lucky"].AsBoolean;
			kInfo.m_iStarLv = (int)dataObject["level"].AsNumber;

			// Only the first "count" entries of "list" are read. For example, count 3 with list
			// [12,7,30,5] stores 12, 7 and 30 and ignores 5.
			int iCount = (int)dataObject["count"].AsNumber;
			for(int i=0;i<iCount;++i)
			{
				int iIndex = (int)dataObject["list"].AsArray[i].AsNumber;
				kInfo.m_iIndexList.Add(iIndex);
			}

			m_kLogic.m_kGachaPremium.SetGachaInfo(kInfo);

		}
		else
		{
			int iErr = (int)dataObject["reason"].AsNumber;
			// The flag is raised before the message box opens, so the Send coroutine stays held
			// until the player dismisses the box and OnError runs.
			m_bSendError = true;
			string sErrMessage = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(LOContents.ERROR_10201);
			AfGlobalUI.Instance.ShowMsgBox(sErrMessage, OnError);	
		}
	}

	public IEnumerator SendSelectGacha(int a_SelectiIndex)
	{
		AfGlobalUI.Instance.ShowProtocolLoading(1f);
		
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendSelectGacha(UID, a_SelectiIndex, new Protocall.RecvFuncXML(RetSelectGacha)));
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Handles the result of a premium draw. The jewel total comes from the reply, and the prize is
	/// read from "item_data" when present and otherwise from "pet_data".
	/// </summary>
	private void RetSelectGacha(string JBoyData)
	{
		AfGlobalUI.Instance.HideProtocolLoading();
		
		JsonTree jTree = JsonTree.ReadTree(JBoyData);
		JsonObject dataObject = jTree.AsObject; 
	
		int ret = (int)dataObject["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// The amount tracked is the premium jewel price from the shop table, not a figure
			// taken from the reply.
			MetapsAnalyticsScript.TrackSpend("Gacha", "Jewel",AfGlobalData.Instance.m_kShopJewelInfoTable.m_iPremiumJewel);	 
			long lGuid = 0;

			AfGlobalData.Instance.m_kCharInfo.m_iJewel = (int)dataObject["jewel"].AsNumber;		
			if(dataObject.Contains("item_data") == true)
			{
				JsonObject itemObject = dataObject["item_data"].AsObject;

				int iIndex = (int)itemObject["item_id"].AsNumber;
				AfItemData kData = AfGlobalData.Instance.m_kItemManager.GetItemData(iIndex);
				// An item id missing from the master table returns here. The jewel total is
				// already updated, but the inventory sort and lobby UI refresh are skipped.
				if (kData == null)
					return;

				// The template is cloned so that the per-instance values set below change the copy
				// and not the shared master-table entry.
				AfItemData itemData = (AfItemData)kData.Clone();
				
				string sGuid = itemObject["guid"].AsString;
				// The guid arrives as a JSON string and is parsed to long. A non-numeric string
				// makes long.Parse throw.
				itemData.m_lGuid = long.Parse(sGuid);
				lGuid = itemData.m_lGuid;
				itemData.m_iLv = (int)itemObject["level"].AsNumber;
				itemData.m_iMaxLv = (int)itemObject["max_level"].AsNumber;
				itemData.m_iExp = (int)itemObject["exp"].AsNumber;
				itemData.m_iRemainExp = (int)itemObject["remain_exp"].AsNumber;
				itemData.m_iPlusAttack = (int)itemObject["attack_plus"].AsNumber;
				itemData.m_iPlusHp = (int)itemObject["hp_plus"].AsNumber;
				
				itemData.m_iPlusCritcal = (int)itemObject["critical_plus"].AsNumber;
				
				itemData.m_bNew = itemObject["is_new"].AsBoolean;	
				itemData.m_bFavor = itemObject["is_favor"].AsBoolean;

				// Copies up to five skill levels, but only into slots the cloned template already
				// has. For a template with 3 skills, entries 0 to 2 are read and slots 3 and 4 are
				// skipped.
				for (int i = 0; i < 5; ++i) {
					if (itemData.m_kSkillList.Count <= i)
						continue;
					
					itemData.m_kSkillList[i].iLv = (int)itemObject["skill"].AsArray[i].AsNumber;
				}
				// AddTakeItem receives the template index, while AddItem stores the filled
				// instance itself.
				AfGlobalData.Instance.m_kInventoryManager.AddTakeItem(itemData.m_iIndex);
				AfGlobalData.Instance.m_kInventoryManager.AddItem(itemData);
				// Passing the new guid lets the premium logic identify which inventory entry was
				// won.
				m_kLogic.m_kGachaPremium.SetGetItem(lGuid);
				AfSNSMsg.Instance.SetMySNS(itemData.m_kName,itemData.m_iGradeType,itemData.m_iEquipType,true);
			}
			else
			{	
				JsonObject itemObject = dataObject["pet_data"].AsObject;
				
				int iIndex = (int)itemObject["pet_id"].AsNumber;
				AfPetData  kData = AfGlobalData.Instance.m_kPetDataTable.GetPetData(iIndex);
				if (kData == null)
					return;

				AfPetData itemData = (AfPetData)kData.Clone();
				
				string sGuid = itemObject["guid"].AsString;
				itemData.m_lGuid = long.Parse(sGuid);
				lGuid = itemData.m_lGuid;
				itemData.m_iLv = (int)itemObject["level"].AsNumber;
				itemData.m_iMaxLv = (int)itemObject["max_level"].AsNumber;
				itemData.m_iExp = (int)itemObject["exp"].AsNumber;
				itemData.m_iRemainExp = (int)itemObject["remain_exp"].AsNumber;
				itemData.m_iPlusAttack = (int)itemObject["attack_plus"].AsNumber;
				// For pets, the HP bonus is read from "hp_boost_plus" rather than the "hp_plus"
				// key that items use.
				itemData.m_iPlusHp = (int)itemObject["hp_boost_plus"].AsNumber;
				
				itemData.m_iPlusCritcal = (int)itemObject["critical_plus"].AsNumber;
				itemData.m_iFriendlyCount = (int)itemObject["friendly"].AsNumber ;
				
				for (int i = 0; i < 5; ++i) {
					if (itemData.m_kSkillList.Count <= i)
						continue;
					
					itemData.m_kSkillList[i].iLv = (int)itemObject["skill"].AsArray[i].AsNumber;
				}
				itemData.m_bNew = itemObject["is_new"].AsBoolean;	
				itemData.m_bFavor = itemObject["is_favor"].AsBoolean;
				AfGlobalData.Instance.m_kInventoryManager.AddTakeItem(itemData.m_iIndex);
				AfGlobalData.Instance.m_kInventoryManager.AddPet(itemData);
				m_kLogic.m_kGachaPremium.SetGetItem(lGuid);
				// Pets pass a fixed 4 where the item branch passes its own m_iEquipType. The last
				// argument is true here and false in the friend gacha.
				AfSNSMsg.Instance.SetMySNS(itemData.m_kName,itemData.m_iGradeType,4,true);
			}
			// Sorting runs after the new entry is added, so the inventory order includes it.
			AfGlobalData.Instance.m_kInventoryManager.Sort();


			// Refreshes the lobby character display, which picks up the jewel total written above.
			AfGlobalData.Instance.UpdataLobbyCharInfoUI();
		}
		else
		{
			int iErr = (int)dataObject["reason"].AsNumber;
			// A jewel shortage only sets m_bJewelError. m_bSendError stays false, so the Send
			// coroutine ends normally and the premium logic handles the shortage.
			if (iErr == c_iErrJewel) {
				m_kLogic.m_kGachaPremium.m_bJewelError = true;	
			}
			else {
				m_bSendError = true;
				string sErrMessage = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(LOContents.ERROR_10201);
				AfGlobalUI.Instance.ShowMsgBox(sErrMessage, OnError);	
			}
		}
	}

	public IEnumerator SendContinueGacha()
	{
		AfGlobalUI.Instance.ShowProtocolLoading(1f);
		
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;

		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendContinueGacha(UID, new Protocall.RecvFuncXML(RetContinueGacha)));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	
	/// <summary>
	/// Parses the same fields as RetEntranceGacha, but passes the result to SetNextGachaInfo to
	/// prepare the following round.
	/// </summary>
	private void RetContinueGacha(string JBoyData)
	{
		AfGlobalUI.Instance.HideProtocolLoading();
		
		JsonTree jTree = JsonTree.ReadTree(JBoyData);
		JsonObject dataObject = jTree.AsObject; 
		
		int ret = (int)dataObject["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			AfPremiumGachaInfo kInfo = new AfPremiumGachaInfo();
			kInfo.m_bHyPer = dataObject["hyper"].AsBoolean;
			kInfo.m_bLucky = dataObject["lucky"].AsBoolean;
			kInfo.m_iStarLv = (int)dataObject["level"].AsNumber;
			
			int iCount = (int)dataObject["count"].AsNumber;
			for(int i=0;i<iCount;++i)
			{
				int iIndex = (int)dataObject["list"].AsArray[i].AsNumber;
				kInfo.m_iIndexList.Add(iIndex);
			}
			
			m_kLogic.m_kGachaPremium.SetNextGachaInfo(kInfo);
		}
		else
		{
			int iErr = (int)dataObject["reason"].AsNumber;
			m_bSendError = true;
			string sErrMessage = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(LOContents.ERROR_10201);
			AfGlobalUI.Instance.ShowMsgBox(sErrMessage, OnError);	
		}
	}

	public IEnumerator SendExitGacha()
	{
		AfGlobalUI.Instance.ShowProtocolLoading(1f);
		
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendExitGacha(UID, new Protocall.RecvFuncXML(RetExitGacha)));	
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// A successful exit reply carries nothing this handler reads; only failures are acted on.
	/// </summary>
	private void RetExitGacha(string JBoyData)
	{
		AfGlobalUI.Instance.HideProtocolLoading();
		
		JsonTree jTree = JsonTree.ReadTree(JBoyData);
		JsonObject dataObject = jTree.AsObject; 

		int ret = (int)dataObject["ret"].AsNumber;
		if(ret != (int)Protocall.RES_MSG.RES_OK) {
			int iErr = (int)dataObject["reason"].AsNumber;
			// Error! 
			m_bSendError = true;
			string sErrMessage = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(LOContents.ERROR_10201);
			AfGlobalUI.Instance.ShowMsgBox(sErrMessage, OnError);	
		}
	}

	public IEnumerator SendFriendGacha()
	{
		AfGlobalUI.Instance.ShowProtocolLoading(1f);
		
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;
		
		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendFriendGacha(UID, new Protocall.RecvFuncXML(RetFriendGacha)));
		
		yield return StartCoroutine(CheckSendError());
	}
	
	/// <summary>
	/// Updates friend points, then processes "count" entries of "data". Each entry holds a pet, an
	/// item or a material.
	/// </summary>
	private void RetFriendGacha(string JBoyData)
	{
		AfGlobalUI.Instance.HideProtocolLoading();
		
		JsonTree jTree = JsonTree.ReadTree(JBoyData);
		JsonObject dataObject = jTree.AsObject; 
		
		int ret = (int)dataObject["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK)
		{
			AfGlobalData.Instance.m_kCharInfo.m_iFriendPoint = (int)dataObject["friend_point"].AsNumber;
			
			int iCount =  (int)dataObject["count"].AsNumber;
			
			for(int i=0; i<iCount ; i++)
			{
				JsonObject itemObject = dataObject["data"].AsArray[i].AsObject;

				// An entry with none of the three keys, or whose id is missing from its master
				// table, is skipped through continue. The remaining entries are still processed.
				if(itemObject.Contains("pet_data") == true)
				{
					JsonObject petObject = itemObject["pet_data"].AsObject;

					int iIndex = (int)petObject["pet_id"].AsNumber;
					AfPetData petData = AfGlobalData.Instance.m_kPetDataTable.GetPetData(iIndex);
					if (petData == null)
					{
						continue;
					}	
					
					// Cloned for the same reason as in RetSelectGacha: the master-table entry must
					// stay unchanged.
					petData = (AfPetData)petData.Clone();
					
					string sGuid = petObject["guid"].AsString;
					petData.m_lGuid = long.Parse(sGuid);
					petData.m_iLv = (int)petObject["level"].AsNumber;
					petData.m_iMaxLv = (int)petObject["max_level"].AsNumber;
					petData.m_iExp = (int)petObject["exp"].AsNumber;
					petData.m_iRemainExp = (int)petObject["remain_exp"].AsNumber ;
					petData.m_iPlusAttack = (int)petObject["attack_plus"].AsNumber;
					petData.m_iPlusHp = (int)petObject["hp_boost_plus"].AsNumber;
					
					petData.m_iPlusCritcal = (int)petObject["critical_plus"].AsNumber;
					petData.m_iFriendlyCount = (int)petObject["friendly"].AsNumber;
					
					for(int j = 0; j < 5; ++j)
					{
						if (petData.m_kSkillList.Count <= j)
							continue;
						
						petData.m_kSkillList[j].iLv = (int)petObject["skill"].AsArray[j].AsNumber;
					}
					petData.m_bNew = petObject["is_new"].AsBoolean;	
					petData.m_bFavor = petObject["is_favor"].AsBoolean;
					
					AfGlobalData.Instance.m_kInventoryManager.AddPet(petData);
					AfGlobalData.Instance.m_kInventoryManager.AddTakeItem(petData.m_iIndex);
					
					m_kLogic.m_kGachaFriend.AddFriendGachaItem(petData.m_lGuid);
					AfSNSMsg.Instance.SetMySNS(petData.m_kName,petData.m_iGradeType,4,false);
				}
				else if(itemObject.Contains("item_data") == true)
				{
					JsonObject itemDataObject = itemObject["item_data"].AsObject;
					
					int iIndex = (int)itemDataObject["item_id"].AsNumber;
					AfItemData kData = AfGlobalData.Instance.m_kItemManager.GetItemData(iIndex);
					if (kData == null)
						continue;
					
					AfItemData itemData = (AfItemData)kData.Clone();
					
					string sGuid = itemDataObject["guid"].AsString;
					itemData.m_lGuid = long.Parse(sGuid);
					itemData.m_iLv = (int)itemDataObject["level"].AsNumber ;
					itemData.m_iMaxLv = (int)itemDataObject["max_level"].AsNumber;
					itemData.m_iExp = (int)itemDataObject["exp"].AsNumber;
					itemData.m_iRemainExp = (int)itemDataObject["remain_exp"].AsNumber ;
					itemData.m_iPlusAttack = (int)itemDataObject["attack_plus"].AsNumber;
					itemData.m_iPlusHp = (int)itemDataObject["hp_plus"].AsNumber ;
					
					itemData.m_iPlusCritcal = (int)itemDataObject["critical_plus"].AsNumber;
					
					for(int j = 0; j < 5; ++j)
					{
						if (itemData.m_kSkillList.Count <= j)
							continue;
						
						itemData.m_kSkillList[j].iLv = (int)itemDataObject["skill"].AsArray[j].AsNumber;
					}
					itemData.m_bNew = itemDataObject["is_new"].AsBoolean;	
					itemData.m_bFavor = itemDataObject["is_favor"].AsBoolean;
					AfGlobalData.Instance.m_kInventoryManager.AddTakeItem(itemData.m_iIndex);
					AfGlobalData.Instance.m_kInventoryManager.AddItem(itemData);
					m_kLogic.m_kGachaFriend.AddFriendGachaItem(itemData.m_lGuid);
					AfSNSMsg.Instance.SetMySNS(itemData.m_kName,itemData.m_iGradeType,itemData.m_iEquipType,false);
				}
				else if(itemObject.Contains("material_data") == true)
				{
					JsonObject materialObject = itemObject["material_data"].AsObject;
				
					int iIndex = (int)materialObject["material_id"].AsNumber;
					AfEnhanceMaterialsData kData = AfGlobalData.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(iIndex);
					if (kData == null)
						continue;
					
					AfEnhanceMaterialsData enhanceData = (AfEnhanceMaterialsData)kData.Clone();
					
					string sGuid = materialObject["guid"].AsString;
					// Materials store the parsed guid in m_lUid rather than m_lGuid, and it is
					// that value that is reported to the friend logic.
					enhanceData.m_lUid = long.Parse(sGuid);
					enhanceData.m_bNew = materialObject["is_new"].AsBoolean;	
					// Acquire time is the current material count plus one. With 9 materials held
					// it becomes 10, and a second material later in the same reply gets 11 once
					// this one is added.
					enhanceData.m_iAcquireTime = AfGlobalData.Instance.m_kInventoryManager.GetEnhanceMaterialsCount() + 1;
					
					AfGlobalData.Instance.m_kInventoryManager.AddEnhanceMaterials(enhanceData);
					m_kLogic.m_kGachaFriend.AddFriendGachaItem(enhanceData.m_lUid);

				}		
			}
			// Sorting runs once, after every entry in the reply has been added.
			AfGlobalData.Instance.m_kInventoryManager.Sort();
			

		}	
		else
		{
			int iErr = (int)dataObject["reason"].AsNumber;
			if (iErr == c_iErrFriend) {
				// A friend-point shortage only sets this flag. m_bSendError stays false, so the
				// Send coroutine finishes normally.
				m_kLogic.m_kGachaFriend.m_bFrindPointError = true;	
			}
			else {
				m_bSendError = true;
				string sErrMessage = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(LOContents.ERROR_10201);
				AfGlobalUI.Instance.ShowMsgBox(sErrMessage, OnError);	
			}
		}
	}
	
	/// <summary>
	/// Finishes at once if no error is pending. Otherwise it checks the flag again every 100
	/// seconds and ends at the first check that finds it cleared.
	/// </summary>
	private IEnumerator CheckSendError() {
		while (true) {
			if (m_bSendError)
				yield return new WaitForSeconds(100);
			else
				yield break;
		}
	}

	/// <summary>
	/// Runs when the player closes the error box. It clears the flag, releases the lobby logic if a
	/// "LobbyLogic" object with that component exists, destroys the global data and UI objects,
	/// stops all sound and loads the "DataDownLoad" scene.
	/// </summary>
	private void OnError() {
		m_bSendError = false;

		GameObject obj = GameObject.Find("LobbyLogic");
		if (obj != null) {
			AfLobbyLogic logic = obj.GetComponent<AfLobbyLogic>();
			if (logic != null) {
				logic.Release();
			}
		}

		// Release has already been called by this point, so it runs while the global data object
		// still exists.
		Destroy(AfGlobalData.Instance.gameObject);
		Destroy(AfGlobalUI.Instance.gameObject);
		
		AfSoundManager.Instance.StopSoundAll(0f);
		AfScenesManager.Instance.LoadLevelAsync("DataDownLoad");
	}
}
