using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Jboy;
using P31RestKit;

/// <summary>
/// Login scene controller. After login it runs a strict chain of server requests, each started only
/// from the success branch of the previous reply, then downloads images and loads the lobby. Any
/// failed reply stops the chain and goes to ShowErrorMsg.
/// </summary>
public class AFLogin : MonoBehaviour
{
	/// <summary>
	/// May be left unassigned; Awake and WaitAndLoad both check for null.
	/// </summary>
	public AfDialogLogin m_kDialogLogin;

	/// <summary>
	/// Filled by RetDownLoadImgList in banner, event, gacha order and walked by DownLoadImg in that
	/// order.
	/// </summary>
	List<AfDownLoadImgInfo>	m_kDownLoadImgList = new List<AfDownLoadImgInfo>();

	public AFLogin()
	{
	}

	private void Awake()
	{
		if( null != m_kDialogLogin )
		{
			m_kDialogLogin.Show();
			string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10044 );
			m_kDialogLogin.SetDesc( kDesc );
			m_kDialogLogin.ShowLoading();
		}
	}

	/// <summary>
	/// The title music and its five-second window start before the login request, so the network
	/// chain and the minimum display time run in parallel.
	/// </summary>
	private void Start()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.LoadResources();
		MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager( 0 );
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.BGM_Login, false, 0.0f, 2.0f );
		StartCoroutine( WaitForTitleSound() );

		// 분석툴 메인 스타트
		SmartAirPlugin.ProgressOnAwake( true, SmartAirPlugin.uiid );
		// 분석툴 런처 레지스터
		SmartAirPlugin.ProgressOnRegister( true, SmartAirPlugin.uiid );

		SendLogin();
	}

	private void SendLogin()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendLogin( lUID, RetLogin );
	}
	
	/// <summary>
	/// Every Ret handler treats "ret" equal to 1 as success; any other value reads "reason" and
	/// shows the generic error.
	/// </summary>
	private void RetLogin( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			// 통계 툴에 UID 넣기..
			MetapsAnalyticsScript.SetUserId( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID.ToString() );

			// 분석툴 디버그 모드 가동
			SmartAirPlugin.setDebug( true );
			// 분석툴 Appkey 설정
			SmartAirPlugin.setAppKey( "YOUR_SMARTAIR_APP_KEY" );
			// 분석 어플리케이션 버전 설정 
			SmartAirPlugin.setAppVersion( SmartAirPlugin.APP_VERSION );
			// 분석 단말 아이디 설정 
			SmartAirPlugin.setUiid( SmartAirPlugin.uiid );

			// The three login_date values are stored before the profile request so later screens
			// can read them once the lobby loads.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_bNewDay = vObject[ "login_date" ].AsObject[ "new_day" ].AsBoolean;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_iContinueDays = (int)vObject[ "login_date" ].AsObject[ "continue_days" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_iAccumDays = (int)vObject[ "login_date" ].AsObject[ "accum_days" ].AsNumber;

			SendUserData();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendUserData()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendUserData( lUID, RetUserData );
	}

	private void RetUserData( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			// During the nickname tutorial the name is cleared even if the server sends one, which
			// also suppresses the welcome text in WaitAndLoad.
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eNickName )
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName = string.Empty;
			}
			else
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName = vObject[ "user_data" ].AsObject[ "nickname" ].AsString;
			}
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv = (int)vObject[ "user_data" ].AsObject[ "rank" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = (int)vObject[ "user_data" ].AsObject[ "exp" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = (int)vObject[ "user_data" ].AsObject[ "remain_exp" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)vObject[ "user_data" ].AsObject[ "coin" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)vObject[ "user_data" ].AsObject[ "jewel" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost = (int)vObject[ "user_data" ].AsObject[ "max_cost" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount = (int)vObject[ "user_data" ].AsObject[ "max_friend" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount = (int)vObject[ "user_data" ].AsObject[ "max_inventory" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)vObject[ "user_data" ].AsObject[ "friend_point" ].AsNumber;

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_iEquipPage = (int)vObject[ "user_data" ].AsObject[ "equip_page" ].AsNumber;

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHelperData.m_iHelpCount = (int)vObject[ "helper_data" ].AsObject[ "help_count" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHelperData.m_iFriendPoint = (int)vObject[ "helper_data" ].AsObject[ "recv_friend_point" ].AsNumber;

			SendChargeStamina();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendChargeStamina()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChargeStamina( lUID, RetChargeStamina );
	}

	/// <summary>
	/// Inventory is emptied here, before the item, pet, material, equip and stone replies refill
	/// it, so a repeat login does not duplicate entries.
	/// </summary>
	private void RetChargeStamina( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina = (int)vObject[ "stamina_data" ].AsObject[ "max_stamina" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = (int)vObject[ "stamina_data" ].AsObject[ "curr_stamina" ].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime = (int)vObject[ "stamina_data" ].AsObject[ "remain_time" ].AsNumber;

			// Must run before SendItemInventory; moving it later would wipe the items already
			// loaded.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveAll();

			SendItemInventory();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendItemInventory()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendItemInventory( lUID, RetItemInventory );
	}

	private void RetItemInventory( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalInventoryListCount = (int)vObject[ "count" ].AsNumber;
			// The loop trusts "count"; if it exceeds the array length the indexer fails and the
			// rest of the chain never runs.
			for( int i = 0; i < iTotalInventoryListCount; ++i )
			{
				JsonObject vItemObject = vObject[ "item_data" ].AsArray[ i ].AsObject;
				int iItemID = (int)vItemObject[ "item_id" ].AsNumber;
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( iItemID );
				// Items whose id is not in the local item table are dropped silently and the loop
				// continues.
				if( null == kItemData )
				{
					continue;
				}

				// The table entry is cloned so per-player values do not overwrite the shared
				// template.
				AfItemData kAddItemData = (AfItemData)kItemData.Clone();
				string strUID = vItemObject[ "guid" ].AsString;
				kAddItemData.m_lGuid = long.Parse( strUID );
				kAddItemData.m_iLv = (int)vItemObject[ "level" ].AsNumber;
				kAddItemData.m_iMaxLv = (int)vItemObject[ "max_level" ].AsNumber;
				kAddItemData.m_iExp =  (int)vItemObject[ "exp" ].AsNumber;
				kAddItemData.m_iRemainExp = (int)vItemObject[ "remain_exp" ].AsNumber;
				kAddItemData.m_iPlusAttack = (int)vItemObject[ "attack_plus" ].AsNumber;
				kAddItemData.m_iPlusHp = (int)vItemObject[ "hp_plus" ].AsNumber;
				kAddItemData.m_iPlusCritcal = (int)vItemObject[ "critical_plus" ].AsNumber;
				// The skill loop length comes from the template's skill list, so the server's
				// "skill" array must have at least that many entries.
				for( int j = 0; j < kAddItemData.m_kSkillList.Count; ++j )
				{
					JsonObject vSkillObject = vItemObject[ "skill" ].AsArray[ j ].AsObject;

					kAddItemData.m_kSkillList[j].iLv = (int)vSkillObject[ "level" ].AsNumber;
					kAddItemData.m_kSkillList[j].iExp = (int)vSkillObject[ "exp" ].AsNumber;
					kAddItemData.m_kSkillList[j].iRamainExp = (int)vSkillObject[ "remain_exp" ].AsNumber;
				}
					
				kAddItemData.m_bNew = vItemObject[ "is_new" ].AsBoolean;
				kAddItemData.m_bFavor = vItemObject[ "is_favor" ].AsBoolean;

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem( kAddItemData );
			}

			SendItemBook();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendItemBook()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendItemBook( lUID, RetItemBook );
	}

	private void RetItemBook( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iTotalListCount; ++i )
			{
				JsonObject vItemObject = vObject[ "item_book" ].AsArray[ i ].AsObject;
				int iItemID = (int)vItemObject[ "item_id" ].AsNumber;
				bool bNew = vItemObject[ "is_new" ].AsBoolean;

				// Item and pet collection entries share AddTakeItem; both are keyed only by id.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem( iItemID, bNew );
			}

			SendPetInventory();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendPetInventory()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendPetInventory( lUID, RetPetInventory );
	}

	private void RetPetInventory( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalInventoryListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iTotalInventoryListCount; ++i )
			{
				JsonObject vItemObject = vObject[ "pet_data" ].AsArray[ i ].AsObject;
				int iPetID = (int)vItemObject[ "pet_id" ].AsNumber;
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetID );
				if( null == kPetData )
				{
					continue;
				}

				AfPetData kAddItemData = (AfPetData)kPetData.Clone();
				string strUID = vItemObject[ "guid" ].AsString;
				kAddItemData.m_lGuid = long.Parse( strUID );
				kAddItemData.m_iLv = (int)vItemObject[ "level" ].AsNumber;
				kAddItemData.m_iMaxLv = (int)vItemObject[ "max_level" ].AsNumber;
				kAddItemData.m_iExp = (int)vItemObject[ "exp" ].AsNumber;
				kAddItemData.m_iRemainExp = (int)vItemObject[ "remain_exp" ].AsNumber;
				kAddItemData.m_iFriendlyCount = (int)vItemObject[ "friendly" ].AsNumber;
				kAddItemData.m_iPlusAttack =  (int)vItemObject[ "attack_plus" ].AsNumber;
				// Pets read "hp_boost_plus" where items read "hp_plus".
				kAddItemData.m_iPlusHp = (int)vItemObject[ "hp_boost_plus" ].AsNumber;
				kAddItemData.m_iPlusCritcal = (int)vItemObject[ "critical_plus" ].AsNumber;
				for( int j = 0; j < kAddItemData.m_kSkillList.Count; ++j )
				{
					JsonObject vSkillObject = vItemObject[ "skill" ].AsArray[ j ].AsObject;

					kAddItemData.m_kSkillList[j].iLv = (int)vSkillObject[ "level" ].AsNumber;
					kAddItemData.m_kSkillList[j].iExp = (int)vSkillObject[ "exp" ].AsNumber;
					kAddItemData.m_kSkillList[j].iRamainExp = (int)vSkillObject[ "remain_exp" ].AsNumber;
				}

				kAddItemData.m_bNew = vItemObject[ "is_new" ].AsBoolean;
				kAddItemData.m_bFavor = vItemObject[ "is_favor" ].AsBoolean;

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet( kAddItemData );

			}

			SendPetBook();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendPetBook()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendPetBook( lUID, RetPetBook );
	}

	private void RetPetBook( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iTotalListCount; ++i )
			{
				JsonObject vItemObject = vObject[ "pet_book" ].AsArray[ i ].AsObject;
				int iItemID = (int)vItemObject[ "pet_id" ].AsNumber;
				bool bNew = vItemObject[ "is_new" ].AsBoolean;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem( iItemID, bNew );
			}

			SendEnhanceMaterialsList();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendEnhanceMaterialsList()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEnhanceMaterialsList( lUID, RetEnhanceMaterialsList ));
	}

	private void RetEnhanceMaterialsList( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalInventoryListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iTotalInventoryListCount; ++i )
			{
				JsonObject vItemObject = vObject[ "material_data" ].AsArray[ i ].AsObject;
				int iEnhanceMaterialsID = (int)vItemObject[ "material_id" ].AsNumber;
				AfEnhanceMaterialsData kEnhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData( iEnhanceMaterialsID );
				if( null == kEnhanceMaterialsData )
				{
					continue;
				}

				AfEnhanceMaterialsData kAddEnhanceMaterialsData = (AfEnhanceMaterialsData)kEnhanceMaterialsData.Clone();
				string strUID = vItemObject[ "guid" ].AsString;
				kAddEnhanceMaterialsData.m_lUid = long.Parse( strUID );
				kAddEnhanceMaterialsData.m_bNew = vItemObject[ "is_new" ].AsBoolean;
				// Gives the first entry the largest value, e.g. with count 3 the entries get 3, 2,
				// 1, so list order is kept as an acquisition ranking.
				kAddEnhanceMaterialsData.m_iAcquireTime = ( iTotalInventoryListCount - i );

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEnhanceMaterials( kAddEnhanceMaterialsData );
			}

			SendEquipData();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendEquipData()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEquipData( lUID, RetEquipData );
	}

	private void RetEquipData( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			// Exactly five equip pages are read; a shorter "equip_data" array fails on the index.
			for( int i = 0; i < 5; ++i )
			{
				JsonObject vItemObject = vObject[ "equip_data" ].AsArray[ i ].AsObject;

				string strEquipPetGuid1 = vItemObject[ "pet_guid1" ].AsString;
				string strEquipPetGuid2 = vItemObject[ "pet_guid2" ].AsString;
				string strEquipWeaponGuid = vItemObject[ "weapon_guid" ].AsString;
				string strEquipArmor1Guid = vItemObject[ "head_guid" ].AsString;
				string strEquipArmor2Guid = vItemObject[ "body_guid" ].AsString;
				string strEquipArmor3Guid = vItemObject[ "pant_guid" ].AsString;

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem( i, (int)eEquipType.eWeapon, long.Parse( strEquipWeaponGuid ) );
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem( i, (int)eEquipType.eHead, long.Parse( strEquipArmor1Guid ) );
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem( i, (int)eEquipType.eBody, long.Parse( strEquipArmor2Guid ) );
				// A rear-armour guid of 0 clears the slot instead of equipping; the other five
				// slots are set even when their guid is 0.
				if(0==long.Parse(strEquipArmor3Guid))
				{
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem( i, (int)eEquipType.ePants);
				}
				else
				{
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem( i, (int)eEquipType.ePants, long.Parse(strEquipArmor3Guid));
				}
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem( i, (int)eEquipType.ePet, long.Parse( strEquipPetGuid1 ) );
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem( i, (int)eEquipType.ePet_2, long.Parse( strEquipPetGuid2 ) );
			}

			SendEvolutionStoneData();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendEvolutionStoneData()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEvolutionStone( lUID, RetEvolutionStoneData ));
	}
	
	private void RetEvolutionStoneData( string JBoyData )
	{
		JsonTree kRoot = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = kRoot.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			// 진화석 소유 리스트
			int iStoneListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iStoneListCount; ++i )
			{
				JsonObject vMailObject = vObject[ "stone_data" ].AsArray[ i ].AsObject;
				int iStoneId = (int)vMailObject[ "stone_id" ].AsNumber;
				AfEvolutionStoneData kData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData( iStoneId );
				if( null == kData )
				{
					continue;
				}

				AfEvolutionStoneData newData = (AfEvolutionStoneData)kData.Clone();
				newData.iCount = (int)vMailObject[ "curr_count" ].AsNumber;
				newData.iNewCount = (int)vMailObject[ "new_count" ].AsNumber;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEvolutionStoneData( iStoneId, newData );
			}

			// Sorted once after all inventory categories are loaded, so the order reflects items,
			// pets, materials and stones together.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			SendFriendlyMasterList();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendFriendlyMasterList()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFriendlyMasterList( lUID, RetFriendlyMasterList ));
	}

	private void RetFriendlyMasterList( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iMasterCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iMasterCount; ++i )
			{
				// Entries here are bare pet ids, not objects.
				int iPetID = (int)vObject[ "friendly_master_data" ].AsArray[ i ].AsNumber;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPetMasterBook( iPetID );
			}

			SendRecvFriendData();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}

	}

	private void SendRecvFriendData()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendRecvFriendData( lUID, RetRecvFriendData ));
	}

	private void RetRecvFriendData( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalFriendListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iTotalFriendListCount; ++i )
			{
				JsonObject vMailObject = vObject[ "invite_data" ].AsArray[ i ].AsObject;
				AfFriendRequestData kData = new AfFriendRequestData();
				string strUID = vMailObject[ "uid" ].AsString;
				kData.m_lCharGuid = long.Parse( strUID );
				kData.m_kCharName = vMailObject[ "nickname" ].AsString;
				kData.m_iCharLv = (int)vMailObject[ "rank" ].AsNumber;

				JsonObject vPetObject = vMailObject[ "pet_data" ].AsObject;
				int iPetID = (int)vPetObject[ "pet_id" ].AsNumber;
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetID );
				// Requests whose pet is missing from the local table are skipped entirely,
				// including the sender's name and level.
				if( null == kPetData )
				{
					continue;
				}

				AfPetData _kPetData = (AfPetData)kPetData.Clone();
				_kPetData.m_iLv = (int)vPetObject[ "level" ].AsNumber;
				_kPetData.m_iMaxLv = (int)vPetObject[ "max_level" ].AsNumber;
				_kPetData.m_iPlusAttack =  (int)vPetObject[ "attack_plus" ].AsNumber;
				_kPetData.m_iPlusCritcal = (int)vPetObject[ "critical_plus" ].AsNumber;
				_kPetData.m_iPlusHp = (int)vPetObject[ "hp_boost_plus" ].AsNumber;
				_kPetData.m_iFriendlyCount = (int)vPetObject[ "friendly" ].AsNumber;
				// Up to five skill levels are read, limited by the template's skill count; here
				// each skill entry is a bare number.
				for( int j = 0; j < 5; ++j )
				{
					if( false == (_kPetData.m_kSkillList.Count > j) )
						continue;

					_kPetData.m_kSkillList[j].iLv = (int)vPetObject[ "skill" ].AsArray[j].AsNumber;
				}
				// Called after the raw level is set so values derived from level are recalculated
				// for the cloned pet.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( _kPetData, (int)_kPetData.m_iLv );

				kData.m_kPetData = _kPetData;
				kData.m_iPetLv = (int)_kPetData.m_iLv;
				kData.m_iLastPalyTime = (uint)vMailObject[ "last_login_date" ].AsNumber;
				kData.m_iReceiveTime = (uint)vMailObject[ "receive_date" ].AsNumber;
				kData.m_bNew = vMailObject[ "is_new" ].AsBoolean;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddFriendRequest( kData );
			}

			SendFriendData();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendFriendData()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFriendData( lUID, RetFriendData ));
	}

	private void RetFriendData( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iTotalFriendListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iTotalFriendListCount; ++i )
			{
				JsonObject vMailObject = vObject[ "friend_data" ].AsArray[ i ].AsObject;
				AfFriendData kData = new AfFriendData();
				string strUID = vMailObject[ "uid" ].AsString;
				kData.m_lCharGuid = long.Parse( strUID );
				kData.m_kCharName = vMailObject[ "nickname" ].AsString;
				kData.m_iCharLv = (int)vMailObject[ "rank" ].AsNumber;

				JsonObject vPetObject = vMailObject[ "pet_data" ].AsObject;
				int iPetID = (int)vPetObject[ "pet_id" ].AsNumber;
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetID );
				if( null == kPetData )
				{
					continue;
				}

				AfPetData _kPetData = (AfPetData)kPetData.Clone();
				_kPetData.m_iLv = (int)vPetObject[ "level" ].AsNumber;
				_kPetData.m_iMaxLv = (int)vPetObject[ "max_level" ].AsNumber;
				_kPetData.m_iPlusAttack =  (int)vPetObject[ "attack_plus" ].AsNumber;
				_kPetData.m_iPlusCritcal = (int)vPetObject[ "critical_plus" ].AsNumber;
				_kPetData.m_iPlusHp = (int)vPetObject[ "hp_boost_plus" ].AsNumber;
				_kPetData.m_iFriendlyCount = (int)vPetObject[ "friendly" ].AsNumber;
				for( int j = 0; j < 5; ++j )
				{
					if( false == (_kPetData.m_kSkillList.Count > j) )
						continue;
					_kPetData.m_kSkillList[j].iLv = (int)vPetObject[ "skill" ].AsArray[j].AsNumber;
				}
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( _kPetData, (int)_kPetData.m_iLv );

				kData.m_kPetData = _kPetData;
				kData.m_iPetLv = (int)_kPetData.m_iLv;
				kData.m_iLastPalyTime = (uint)vMailObject[ "last_login_date" ].AsNumber;
				kData.m_iHelpUserTime = (uint)vMailObject[ "help_date" ].AsNumber;
				kData.m_bNew = vMailObject[ "is_new" ].AsBoolean;
					
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddFriend( kData );
			}
			SendInBoxList();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	public void SendInBoxList()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendInBoxList( lUID, RetInBoxList ));
	}

	private void RetInBoxList( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			// Inbox is cleared before refilling, so this handler can be called again without
			// duplicates.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AllRemoveInBoxData();

			int iMsgCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iMsgCount; ++i )
			{
				JsonObject vMailObject = vObject[ "mail_data" ].AsArray[ i ].AsObject;
				AfInBoxData kData = new AfInBoxData();
				long lInboxGuid = (long)vMailObject[ "id" ].AsNumber;
				string strUID = vMailObject[ "sender_uid" ].AsString;
				kData.m_kType = vMailObject[ "type" ].AsString;
				kData.m_lFriendUID = long.Parse( strUID );
				// Player-to-player mail keeps an empty subject; other types take it from the
				// reply.
				if( "USER" == kData.m_kType )
				{
					kData.m_kSubject = string.Empty;
				}
				else
				{
					kData.m_kSubject = vMailObject[ "subject" ].AsString;
				}
				kData.m_kDesc = vMailObject[ "contents" ].AsString;
				kData.m_iSendTime = (uint)vMailObject[ "send_date" ].AsNumber;
				kData.m_bNew = vMailObject[ "is_new" ].AsBoolean;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.AddInBoxData( lInboxGuid, kData );
			}

			StartCoroutine(SendGMMailList());
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	public IEnumerator SendGMMailList()
	{
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGMMailList( UID, RetGMMailList ));
	}

	private void RetGMMailList( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AllRemoveMail();
			int iMsgCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iMsgCount; ++i )
			{
				JsonObject vMailObject = vObject[ "mail_data" ].AsArray[ i ].AsObject;
				AfMailData kData = new AfMailData();

				kData.m_lID = (long)vMailObject[ "id" ].AsNumber;
				kData.m_kTitle = vMailObject[ "subject" ].AsString;
				kData.m_kDesc = vMailObject[ "contents" ].AsString;

				kData.m_bNew = vMailObject[ "is_new" ].AsBoolean;
				kData.m_bGetReward = vMailObject[ "is_recv" ].AsBoolean;

				// Only the first matching reward key is used, checked in order coin, jewel,
				// friend_point, item_pet, stone_id. Mail with none of these keys is never added.
				if( vMailObject.Contains( "coin" ) )
				{
					kData.m_iRewardType = 1;
					kData.m_iRewardCount = (int)vMailObject[ "coin" ].AsNumber;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData( kData );
				}
				else if( vMailObject.Contains( "jewel" ) )
				{
					kData.m_iRewardType = 0;
					kData.m_iRewardCount = (int)vMailObject[ "jewel" ].AsNumber;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData( kData );
				}
				else if( vMailObject.Contains( "friend_point" ) )
				{
					kData.m_iRewardType = 2;
					kData.m_iRewardCount = (int)vMailObject[ "friend_point" ].AsNumber;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData( kData );
				}
				else if( vMailObject.Contains( "item_pet" ) )
				{
					kData.m_iItemIndex = (int)vMailObject[ "item_pet" ].AsNumber;

					// An item_pet id that the item table does not recognise is treated as a pet,
					// type 4.
					if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.IsItem( kData.m_iItemIndex ) )		// 아이템이란 말이지..
					{
						kData.m_iRewardType = 3;
					}
					else
					{
						kData.m_iRewardType = 4;
					}
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData( kData );
				}
				else if( vMailObject.Contains( "stone_id" ) )
				{
					kData.m_iItemIndex = (int)vMailObject[ "stone_id" ].AsNumber;
					kData.m_iRewardType = 5;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData( kData );
				}
			}

			SendStageClearData();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	public void SendStageClearData()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendStageClearData( lUID, RetStageClearData );
	}

	public void RetStageClearData( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			int iCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iCount; ++i )
			{
				JsonObject vMissionObject = vObject[ "clear_data" ].AsArray[ i ].AsObject;

				int iStageID = (int)vMissionObject[ "stage_id" ].AsNumber;
				bool bClear = vMissionObject[ "is_clear" ].AsBoolean;
				bool bNew = vMissionObject[ "is_new" ].AsBoolean;

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataClearStage( iStageID, bClear, bNew );
			}

			// Runs once after all clear records are applied, so it sees the complete set.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataPrevClearStage();

			SendPetCommunityIsReward();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	public void SendPetCommunityIsReward()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendPetCommunityIsReward( lUID, RetPetCommunityIsReward ));
	}

	public void RetPetCommunityIsReward( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_bPetCommunityReward = vObject[ "is_reward" ].AsBoolean;
			SendOneDayMission();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}


	}

	public void SendOneDayMission()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendOneDayMissionList( lUID, RetOneDayMission ));
	}

	private void RetOneDayMission( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveAllOneDayMission();
			int iListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iListCount; ++i )
			{
				JsonObject vMissionObject = vObject[ "mission_data" ].AsArray[ i ].AsObject;
				AfOneDayMissionInfo kData = new AfOneDayMissionInfo();
				kData.iGuid = (int)vMissionObject[ "mission_guid" ].AsNumber;
				kData.iIndex = (int)vMissionObject[ "mission_id" ].AsNumber;
				kData.bSuccess = vMissionObject[ "is_success" ].AsBoolean;
				kData.bReward = vMissionObject[ "is_reward" ].AsBoolean;
				kData.iRewardDay = (int)vMissionObject[ "expire_day" ].AsNumber;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddOneDayMission( kData );
			}

			SendAccumMission();
		}
		else
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	public void SendAccumMission()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendAccumMissionList( lUID, RetAccumMission ));
	}

	private void RetAccumMission( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveAllAccumMission();
			int iListCount = (int)vObject[ "count" ].AsNumber;
			for( int i = 0; i < iListCount; ++i )
			{
				JsonObject vMissionObject = vObject[ "mission_data" ].AsArray[ i ].AsObject;
				AfAccumulateMissionInfo kData = new AfAccumulateMissionInfo();
				kData.iGuid = (int)vMissionObject[ "mission_guid" ].AsNumber;
				kData.iIndex = (int)vMissionObject[ "achieve_id" ].AsNumber;
				kData.iAccumulateCount = (int)vMissionObject[ "curr_count" ].AsNumber;
				kData.bSuccess = vMissionObject[ "is_success" ].AsBoolean;
				kData.bReward = vMissionObject[ "is_reward" ].AsBoolean;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddAccumMission( kData );
			}
			SendToDayEventPopup();
		}
		else		// 실패
		{
			int iReason = (int)vObject[ "reason" ].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private void SendToDayEventPopup()
	{
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendToDayEventPopup( RetToDayEventPopup ));
	}

	public void RetToDayEventPopup( string JBoyData )
	{
		JsonTree kRoot = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = kRoot.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			// The popup is fetched only while the stored flag is 0; once a popup with id above 0
			// is stored the flag becomes 1 and later logins skip it until OnStartBtn resets it.
			int iTime = PlayerPrefsManager.GetInt( "EventPopup" );
			if( 0 == iTime )
			{
				int iEventPopupID			= (int)vObject[ "event_popup_id" ].AsNumber;
				int iType					= (int)vObject[ "type" ].AsNumber;
				int iShopGroupID			= (int)vObject[ "shop_group_id" ].AsNumber;
				string strTitle				= vObject[ "title" ].AsString;
				string strSubject			= vObject[ "subject" ].AsString;
				int iGachaLevel				= (int)vObject[ "gacha_level" ].AsNumber;
				bool bGachaLucky			= vObject[ "gacha_lucky" ].AsBoolean;
				string strImage				= vObject[ "image" ].AsString;

				// An id of 0 or less means no popup today; nothing is added and the flag is left
				// at 0.
				if( iEventPopupID > 0 )
				{
					MonoSingletonPersistent<AfEventPopupDataTable>.Instance.AddData( iEventPopupID, iType, iShopGroupID, strTitle, strSubject, iGachaLevel, bGachaLucky, strImage );
				}

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup = ( iEventPopupID > 0 ) ? true : false;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iEventPopupIndex = iEventPopupID;

				if( iEventPopupID > 0 )
				{
					PlayerPrefsManager.SetInt( "EventPopup", 1 );
					PlayerPrefsManager.Save();
				}
			}

			SendDownLoadImgList();
		}
		else
		{
			int iReason				= (int)vObject[ "reason" ].AsNumber;
			// This reason code is not treated as failure; the chain continues to the image list.
			if( 180700 == iReason )
			{
				SendDownLoadImgList();
				return;
			}

			string strMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( strMsg, OnError );
		}
	}

	private void SendDownLoadImgList()
	{
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SenddownImageList( RetDownLoadImgList ));
	}

	public void RetDownLoadImgList(string JBoyData)
	{
		JsonTree kRoot = JsonTree.ReadTree(JBoyData);
		JsonObject vObject = kRoot.AsObject;
		int iRet = (int)vObject["ret"].AsNumber;
		if ((int)Protocall.RES_MSG.RES_OK == iRet)
		{
			JsonObject kDownLoadData = vObject["down_data"].AsObject;

			int iBannerCount = (int)kDownLoadData["banner_count"].AsNumber;
			for (int i = 0; i < iBannerCount; ++i)
			{
				AfDownLoadImgInfo kInfo = new AfDownLoadImgInfo();
				kInfo.iType = 0;
				kInfo.kImgName = kDownLoadData["banner_image"].AsArray[i].AsString;
				m_kDownLoadImgList.Add(kInfo);
			}

			int iEventCount = (int)kDownLoadData["event_count"].AsNumber;
			for (int i = 0; i < iEventCount; ++i)
			{
				AfDownLoadImgInfo kInfo = new AfDownLoadImgInfo();
				kInfo.iType = 1;
				kInfo.kImgName = kDownLoadData["event_image"].AsArray[i].AsString;
				m_kDownLoadImgList.Add(kInfo);
			}

			int iGachaCount = (int)kDownLoadData["gacha_count"].AsNumber;
			for (int i = 0; i < iGachaCount; ++i)
			{
				AfDownLoadImgInfo kInfo = new AfDownLoadImgInfo();
				kInfo.iType = 2;
				kInfo.kImgName = kDownLoadData["gacha_image"].AsArray[i].AsString;
				m_kDownLoadImgList.Add(kInfo);
				// Gacha images are also kept in a global list, which keeps growing if this reply
				// is handled more than once.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGachaDownLoadImgList.Add(kInfo);
			}

			// Loaded after the image list reply, before downloading, on the success path only.
			MonoSingletonPersistent<AfSNSMsg>.Instance.LoadGlobalPushMsgBaseTable();
			StartCoroutine(DownLoadImg());
		}
		else
		{
			int iReason = (int)vObject["reason"].AsNumber;
			ShowErrorMsg( iReason );
		}
	}

	private IEnumerator DownLoadImg()
	{
		for( int i = 0; i < m_kDownLoadImgList.Count; ++i )
		{
			AfDownLoadImgInfo kInfo = m_kDownLoadImgList[ i ];

			string kFolderName = string.Empty;
			if( 0 == kInfo.iType )
			{
				kFolderName = "Banner";
			}
			else if( 1 == kInfo.iType )
			{
				kFolderName = "Event";
			}
			else if( 2 == kInfo.iType )
			{
				kFolderName = "Gacha";
			}

			string serverDataUrl = string.Format( "{0}{1}/{2}",
			                                     MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot,
			                                     kFolderName,
			                                     kInfo.kImgName );
			// Both paths are built from server-supplied image names; the containment check below
			// skips any name that would resolve outside the local folder for its type.
			string localPath = string.Format( "{0}{1}/{2}",
			                                 MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath,
			                                 kFolderName,
			                                 kInfo.kImgName );
			string localFolder = string.Format( "{0}{1}",
			                                   MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath,
			                                   kFolderName );

			if( false == IsInsideFolder( localFolder, localPath ) )
			{
				continue;
			}

			// Existing files are never re-downloaded, so a changed image on the server with the
			// same name keeps the cached copy.
			if( false == LocalFileExistCheck( localPath ) )
			{
				using(WWW www = new WWW(serverDataUrl))
				{
					yield return www;
					// Only a finished request with no error is written to disk; failures are
					// logged and the loop moves on, so one bad image does not stop the login.
					if( true == www.isDone && (true == string.IsNullOrEmpty( www.error ) ) )
					{
						FileInfo fi = new FileInfo( localPath );
						if( false == fi.Directory.Exists )
						{
							Directory.CreateDirectory( fi.Directory.FullName );
						}
						
						Texture2D vText = www.texture;
						// The texture is re-encoded to PNG, so the stored bytes are PNG whatever
						// format the server sent.
						File.WriteAllBytes( localPath, vText.EncodeToPNG() );
					}
					else
					{
						// Reached only when error is non-empty or the request did not finish; if
						// it did not finish with a null error, Trim would throw here.
						MonoSingletonPersistent<AFServerLog>.Instance.EventLog( serverDataUrl, www.error.Trim() );
					}
				}
			}
		}

		// Holds the lobby load until the title music window from Start has elapsed, so the login
		// screen shows for at least five seconds overall.
		yield return StartCoroutine(WaitForAllDone());

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kNotification.RequestGCMProjectNumber();

		StartCoroutine( WaitAndLoad() );
	}

	/// <summary>
	/// Same download-and-cache pattern as DownLoadImg but always downloads, with a fixed ".png"
	/// suffix and no existence check.
	/// </summary>
	private IEnumerator EventZoneImgDownLoad()
	{
		List<AfEventZoneImgData> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetEventZoneDownloadImgList();
		for( int i = 0; i < kList.Count; ++i )
		{
			string serverDataUrl = string.Format( "{0}{1}/{2}.png",
			                                     MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot,
			                                     kList[i].m_kFolderName,
			                                     kList[i].m_kImgName );
			string localPath = string.Format( "{0}{1}/{2}.png",
			                                 MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath,
			                                 kList[i].m_kFolderName,
			                                 kList[i].m_kImgName );

			// Event zone images are only required to stay under the data root, not under their own
			// folder, because the folder name comes from the event zone list.
			if( false == IsInsideFolder( MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath, localPath ) )
			{
				continue;
			}
			
			using(WWW www = new WWW(serverDataUrl))
			{
				yield return www;
				if( true == www.isDone && (true == string.IsNullOrEmpty( www.error ) ) )
				{
					FileInfo fi = new FileInfo( localPath );
					if( false == fi.Directory.Exists )
					{
						Directory.CreateDirectory( fi.Directory.FullName );
					}
					
					Texture2D vText = www.texture;
					File.WriteAllBytes( localPath, vText.EncodeToPNG() );
				}
				else
				{
					MonoSingletonPersistent<AFServerLog>.Instance.EventLog( serverDataUrl, www.error.Trim() );
				}
			}
		}

		yield return StartCoroutine(WaitForAllDone());
		
		StartCoroutine( WaitAndLoad() );
	}

	private void RetAPNsDeviceUID( string JBoyData )
	{
		JsonTree root = JsonTree.ReadTree( JBoyData );
		JsonObject vObject = root.AsObject;
		int iRet = (int)vObject[ "ret" ].AsNumber;
		if( (int)Protocall.RES_MSG.RES_OK == iRet )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kNotification.GetEnabledRemoteNotificationTypes();
		}
		else
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kNotification.RegisterRemoteNotification();
		}
	}

	/// <summary>
	/// The welcome text is shown only when a name is set; the one-second wait keeps it readable
	/// before the black loading screen.
	/// </summary>
	private IEnumerator WaitAndLoad()
	{
		if( null != m_kDialogLogin && false == string.IsNullOrEmpty(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName) )
		{
			m_kDialogLogin.ShowDescBox();
			m_kDialogLogin.HideLoading();
			string strMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10023 );
			strMsg = strMsg.Replace( "%1", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName);
			m_kDialogLogin.SetDesc( strMsg );
		}

		yield return new WaitForSeconds( 1.0f );

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();

		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "Lobby" );
	}

	/// <summary>
	/// True only when a_kPath resolves to a location inside a_kFolder. An empty or null folder is
	/// treated as the current directory.
	/// </summary>
	private bool IsInsideFolder( string a_kFolder, string a_kPath )
	{
		string kFolder = Path.GetFullPath( string.IsNullOrEmpty( a_kFolder ) ? "." : a_kFolder );
		// The trailing separator stops a sibling folder that shares a prefix from passing, e.g.
		// "Data/Banner2/x.png" must not count as inside "Data/Banner".
		if( false == kFolder.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
		{
			kFolder += Path.DirectorySeparatorChar;
		}
		// Ordinal comparison after full-path resolution, so ".." segments in the name are
		// collapsed before the prefix test.
		return Path.GetFullPath( a_kPath ).StartsWith( kFolder, StringComparison.Ordinal );
	}

	/// <summary>
	/// Returns false when the file is missing, and creates its parent directory as a side effect so
	/// the later write has somewhere to go.
	/// </summary>
	private bool LocalFileExistCheck( string localpath )
	{
		FileInfo fi = new FileInfo( localpath );
		if( false == fi.Exists )
		{
			if( false == fi.Directory.Exists )
			{
				Directory.CreateDirectory( fi.Directory.FullName );
			}

			return false;
		}

		return true;
	}

	private void OnStartBtn()
	{
		// Clearing the flag here lets the next login fetch today's popup again.
		PlayerPrefsManager.SetInt( "EventPopup", 0 );
		PlayerPrefsManager.Save();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_LoginClick, false, 0.0f, 0.0f );
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "Lobby" );
	}

	/// <summary>
	/// The error code is not shown; every failure uses the same message string.
	/// </summary>
	private void ShowErrorMsg( int a_iErrorCode )
	{
		string strMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( strMsg, OnError );
	}

	/// <summary>
	/// Destroys the persistent data and UI singletons before reloading the download scene, so the
	/// next run starts from fresh instances.
	/// </summary>
	private void OnError()
	{
		Destroy( MonoSingletonPersistent<AfGlobalData>.Instance.gameObject );
		Destroy( MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll( 0.0f );
		// 한번더 받는다..
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "DataDownLoad" );
	}

	/// <summary>
	/// Starts the five-second minimum display window; m_bAllDone turns true only when it ends.
	/// </summary>
	private IEnumerator WaitForTitleSound()
	{
		m_bAllDone = false;
		yield return new WaitForSeconds( 5.0f );
		m_bAllDone = true;
	}

	/// <summary>
	/// Polls once per frame until the title window has passed; returns at once if it already has.
	/// </summary>
	private IEnumerator WaitForAllDone()
	{
		while (!m_bAllDone)
		{
			yield return null;
		}
	}

	private bool m_bAllDone = false;
}
