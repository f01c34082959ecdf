/*
 * Sends dungeon, helper, stage-entry, raid, pet-identify, multiplayer-room and equip-page requests
 * through the global network object, and handles each JSON reply in a matching Ret callback. Each
 * callback reads "ret" from the reply and compares it with RES_OK. On success it writes the parsed
 * values into global data tables or passes them to one of three logic objects, which the Set
 * methods must supply before a reply arrives. Some failures set m_bSendError, which holds any
 * sending coroutine that waits in CheckSendError. Those failures show a message box whose OnError
 * callback clears the flag, tears down the global singletons and reloads the DataDownLoad scene.
 */
using UnityEngine;
using System.Collections;
using AntiCheat = CodeStage.AntiCheat.ObscuredTypes;




/// <summary>
/// A MonoBehaviour, so the Send coroutines run through this object's StartCoroutine and are tied to
/// its lifetime as Unity coroutines.
/// </summary>
public class AfDungeonProtocol : MonoBehaviour {
	// 로직.	
	private AfDungeonListLogic  m_kLogic    = null;
	/// <summary>
	/// Raid logic that receives raid ids, joined-room entries and room details, and closes raid
	/// panels from message-box callbacks.
	/// </summary>
	private AfRaidLogic			m_kRaidLogic= null;
	/// <summary>
	/// Multiplayer logic that receives the room id, stage id and game server address from the room
	/// create and join replies.
	/// </summary>
	private AfMultiLogic		m_kMultiLogic = null;
	
	// 프로토콜 처리 중 에러발생여부.			
	private bool                m_bSendError= false;
	
	/// <summary>
	/// Id handed to each mail created from a raid reward; it starts at -1 and drops by one per mail
	/// for the whole life of the component. Two rewards of two mails each get -1, -2, -3 and -4.
	/// </summary>
	private long                m_lTempMailId = -1L;
	

	/// <summary>
	/// Dungeon list logic used by the zone event, zone open, helper list and stage entry handlers,
	/// which call it without a null check.
	/// </summary>
	public void SetLogic( AfDungeonListLogic a_kLogic ) {

		m_kLogic  = a_kLogic;
	}	


	/// <summary>
	/// Must be set before any raid reply arrives, because the raid handlers call m_kRaidLogic
	/// directly.
	/// </summary>
	public void SetRaidLogic( AfRaidLogic a_kLogic ) {
		
		m_kRaidLogic  = a_kLogic;
	}	
	
	
	/// <summary>
	/// Must be set before a multiplayer room reply arrives, because the room handlers call
	/// m_kMultiLogic directly.
	/// </summary>
	public void SetMultiLogic( AfMultiLogic a_kLogic ) {
		
		m_kMultiLogic = a_kLogic;
	}	
		

	
	
	/// <summary>
	/// A caller that yields on this coroutine resumes only after the network coroutine finishes and
	/// any error flag raised by the reply has been cleared.
	/// </summary>
	public IEnumerator SendZoneEventData( int a_iWorldIndex ) {

		// The network object receives RetZoneEventData as the callback that gets the reply text as
		// a string.
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendZoneEventData( a_iWorldIndex, RetZoneEventData ) );
		// If RetZoneEventData failed and set m_bSendError, this wait holds the coroutine until
		// OnError clears the flag.
		yield return StartCoroutine( CheckSendError() );
	}	
		
	/// <summary>
	/// Parses per-zone event data onto the zone table entries and adds a description line to the
	/// dungeon list for zones in world 100000.
	/// </summary>
	public void RetZoneEventData( string JBoyData ) {

		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
		
			// The loop runs for the server's "count" value, not the length of the event_data
			// array, so the two must match.
			int iZoneCount = (int)kRootObject["count"].AsNumber;

			for ( int i=0; i<iZoneCount; ++i ) {
			
				Jboy.JsonObject kZoneObject = kRootObject["event_data"].AsArray[ i ].AsObject;
			
				int iZoneId = (int)kZoneObject["zone_id"].AsNumber;
				// Zone ids the local dungeon table does not know are skipped without error.
				AfZoneData kZoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData( iZoneId );
		
				if ( kZoneData == null ) {
					
					continue;
				}
				
				// DateTime.Parse reads end_time with the current culture's format rules and throws
				// if the text cannot be parsed.
				kZoneData.m_Event_DateTime = System.DateTime.Parse( kZoneObject["end_time"].AsString );
				kZoneData.m_Event_Type = (int)kZoneObject["event_type"].AsNumber;	
				kZoneData.m_Event_Rate = (float)kZoneObject["rate"].AsNumber;
				
				// 이벤트 던전.
				if ( kZoneData.m_iWorlIndex == 100000 ) {
					
					// The description is added only when the utility returns a non-empty end-time
					// text for the event time just stored.
					if ( string.IsNullOrEmpty( MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZoneData.m_Event_DateTime ) ) == false ) {
						
						AfWorldData kWorldData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetWorldData( kZoneData.m_iWorlIndex );

						string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10153 );
						string kEventName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventName( kZoneData.m_Event_Type) ;
						
						// For event type 6 the rate is shown as a fraction built from its
						// reciprocal: a rate of 0.5 becomes "1/2", and 0.25 becomes "1/4".
						if ( kZoneData.m_Event_Type == 6 ) {

							string kPercentage = "1/" + (1.0f/kZoneData.m_Event_Rate).ToString();
							kEventName = kEventName.Replace( "1%", kPercentage );
						}	
						else {
							
							// Other event types put the rate into the text as it stands, so 1.5
							// becomes "1.5".
							kEventName = kEventName.Replace( "1%", kZoneData.m_Event_Rate.ToString() );
						}

						// In template 10153, "1%" takes the world name and "2%" takes the event
						// name built above.
						kStr = kStr.Replace( "1%", kWorldData.m_kName );									
						kStr = kStr.Replace( "2%", kEventName );
						m_kLogic.AddDungeonDesc( kStr );
					}					
				}
			}
		}
		else {
			
			// Any failure reason leads to the same generic message.
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// Raising the flag keeps the SendZoneEventData coroutine suspended in CheckSendError
			// until OnError resets it.
			m_bSendError = true;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			// The generic error box passes OnError, so confirming it leaves the current scene for
			// DataDownLoad.
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
		}
		
	}	
	
	/// <summary>
	/// The same flow as SendZoneEventData, but the player's UID is sent along with the world index.
	/// </summary>
	public IEnumerator SendZoneOpenList(int a_iWorldIndex ) {

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendZoneOpenList( UID, a_iWorldIndex, RetZoneOpenList ) );
		yield return StartCoroutine( CheckSendError() );
	}	
		
	/// <summary>
	/// Stores open end times on the listed zones, adds one description per zone, and then tells the
	/// dungeon logic that the list is complete.
	/// </summary>
	public void RetZoneOpenList( string JBoyData ) {

		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
		
			int iZoneCount = (int)kRootObject["count"].AsNumber;

			for ( int i=0; i<iZoneCount; ++i ) {
				
				Jboy.JsonObject kZoneObject = kRootObject["zone_list"].AsArray[ i ].AsObject;
			
				int iZoneId = (int)kZoneObject["zone_id"].AsNumber;
				AfZoneData kZoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData( iZoneId );
		
				if ( kZoneData == null ) {
					
					continue;
				}
				
				// The open time is parsed the same culture-dependent way as the event end time.
				kZoneData.m_Open_DateTime = System.DateTime.Parse( kZoneObject["end_time"].AsString );

				
				// Runs once per listed zone, after that zone's open time has been stored.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataEventZoneDungeonType( iZoneId );
				
				
				
				
				
				// Template 10154 gets the world name in "1%" and the zone name in "2%".
				AfWorldData kWorldData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetWorldData( kZoneData.m_iWorlIndex );

				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10154 );
				kStr = kStr.Replace( "1%", kWorldData.m_kName );									
				kStr = kStr.Replace( "2%", kZoneData.m_kName );
				m_kLogic.AddDungeonDesc( kStr );
			}
			// Called only on success and after every zone is processed, including when the count
			// is zero.
			m_kLogic.RetZoneOpenList();
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			m_bSendError = true;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
		}
		
	}	

	
	
	/// <summary>
	/// Not a coroutine, so no CheckSendError wait follows; the loading overlay shown here is hidden
	/// by RetHelperList.
	/// </summary>
	public void SendHelperList() {

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
            
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendHelperList( UID, RetHelperList );
	}	
		
	/// <summary>
	/// Rebuilds the helper pet list from two server arrays, best friends and travelers, then sorts
	/// the list and notifies the dungeon logic.
	/// </summary>
	public void RetHelperList( string JBoyData ) {
		
		// Hidden before parsing so the overlay goes away on both the success and failure paths.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			// Clearing first keeps helpers from a previous request from being listed twice.
			m_kLogic.m_kHelperPetManager.RemoveAll();
			

			// 베스트 프렌드.
			int iFriendCount = (int)kRootObject["friend_count"].AsNumber;
		
			for ( int i=0; i<iFriendCount; ++i ) {
				
				Jboy.JsonObject kFriendObject = kRootObject["friend_data"].AsArray[ i ].AsObject;
				
				AfHelperPetData kData = new AfHelperPetData();
				
				string kUid = kFriendObject["uid"].AsString;
				// The uid arrives as a string and must be a decimal integer, because Int64.Parse
				// throws on anything else.
				kData.m_lCharGuid = System.Int64.Parse( kUid );
				kData.m_kCharName = kFriendObject["nickname"].AsString;
				kData.m_iCharLv = (int)kFriendObject["rank"].AsNumber;
				
				Jboy.JsonObject kPetDataObject = kFriendObject["pet_data"].AsObject;			
				
				int iPetId = (int)kPetDataObject["pet_id"].AsNumber;
				
				// A pet id missing from the local table drops the whole friend entry, not just its
				// pet.
				AfPetData kPetOringin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetId );
				
				if ( kPetOringin == null ) {
					continue;
				}
				
				// The server's stats below are written to the object returned by Clone, not to the
				// table entry itself.
				AfPetData kPetData = ( AfPetData )kPetOringin.Clone();
		
		
				kPetData.m_iLv = ( int )kPetDataObject["level"].AsNumber;
				kPetData.m_iMaxLv = ( int )kPetDataObject["max_level"].AsNumber;
				kPetData.m_iPlusAttack = ( int )kPetDataObject["attack_plus"].AsNumber;
				kPetData.m_iPlusCritcal = ( int )kPetDataObject["critical_plus"].AsNumber;
				kPetData.m_iPlusHp = ( int )kPetDataObject["hp_boost_plus"].AsNumber;
				kPetData.m_iFriendlyCount = ( int )kPetDataObject["friendly"].AsNumber;
				
				// Up to five skill levels are read, one per skill the pet has: a pet with three
				// skills reads skill[0] to skill[2] and skips j = 3 and 4.
				for ( int j=0; j<5; ++j ) {
					
					if ( kPetData.m_kSkillList.Count <= j ) {
						continue;
					}
					
					kPetData.m_kSkillList[ j ].iLv = ( int )kPetDataObject["skill"].AsArray[ j ].AsNumber;
				}		

		
				// The level-dependent stats are applied after the server's level and bonuses are
				// in place.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( kPetData, kPetData.m_iLv );
				
				// Best friends are always marked as invited; travelers take the flag from the
				// reply instead.
				kData.m_type = HelperPetType.Friend;
				kData.m_bInvited = true;
				kData.m_kPetData = kPetData;
				kData.m_iPetLv = kPetData.m_iLv;
				kData.m_iPetIndex = kPetData.m_iIndex;
				// The last login date is read as an int.
				kData.m_iLastPalyTime = (int)kFriendObject["last_login_date"].AsNumber;
				
				m_kLogic.m_kHelperPetManager.AddHelperPet( kData );

			}		
			
			
			// 여행자 리스트.
			int iCandidateCount = (int)kRootObject["candidate_count"].AsNumber;
		
			// Parsed exactly like the friend entries above; only the helper type and the source of
			// the invited flag differ.
			for ( int i=0; i<iCandidateCount; ++i ) {
				
				Jboy.JsonObject kCandidateObject = kRootObject["candidate_data"].AsArray[ i ].AsObject;
				
				AfHelperPetData kData = new AfHelperPetData();
				
				string kUid = kCandidateObject["uid"].AsString;
				kData.m_lCharGuid = System.Int64.Parse( kUid );
				kData.m_kCharName = kCandidateObject["nickname"].AsString;
				kData.m_iCharLv = (int)kCandidateObject["rank"].AsNumber;
						
				
				Jboy.JsonObject kPetDataObject = kCandidateObject["pet_data"].AsObject;			
				
				int iPetId = (int)kPetDataObject["pet_id"].AsNumber;
				
				AfPetData kPetOringin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetId );
				
				if ( kPetOringin == null ) {
					continue;
				}
				
				AfPetData kPetData = ( AfPetData )kPetOringin.Clone();

				kPetData.m_iLv = ( int )kPetDataObject["level"].AsNumber;
				kPetData.m_iMaxLv = ( int )kPetDataObject["max_level"].AsNumber;
				kPetData.m_iPlusAttack = ( int )kPetDataObject["attack_plus"].AsNumber;
				kPetData.m_iPlusCritcal = ( int )kPetDataObject["critical_plus"].AsNumber;
				kPetData.m_iPlusHp = ( int )kPetDataObject["hp_boost_plus"].AsNumber;
				kPetData.m_iFriendlyCount = ( int )kPetDataObject["friendly"].AsNumber;
				
				for ( int j=0; j<5; ++j ) {
					
					if ( kPetData.m_kSkillList.Count <= j ) {
						continue;
					}
					
					kPetData.m_kSkillList[ j ].iLv = ( int )kPetDataObject["skill"].AsArray[ j ].AsNumber;
				}		

		
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( kPetData, kPetData.m_iLv );
				
				kData.m_type = HelperPetType.Traveler;
				// A traveler's invited state comes from the server's "invited" boolean.
				kData.m_bInvited = kCandidateObject["invited"].AsBoolean;
				kData.m_kPetData = kPetData;
				kData.m_iPetLv = kPetData.m_iLv;
				kData.m_iPetIndex = kPetData.m_iIndex;
				kData.m_iLastPalyTime = (int)kCandidateObject["last_login_date"].AsNumber;
				
				m_kLogic.m_kHelperPetManager.AddHelperPet( kData );
			}	
			
			
			// 정렬.
			m_kLogic.m_kHelperPetManager.Sort();
			
			
			// 리스트 수신완료.
			m_kLogic.RetHelperList();				
		}
		else {
				
			// No coroutine waits on this request, so the error flag is left unset and only the
			// error box with OnError is shown.
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
		}		
	}	
	
	
	
	/// <summary>
	/// Sends the stage, the chosen helper's UID and the equip page; RetEntranceStage hides the
	/// loading overlay.
	/// </summary>
	public void SendEntranceStage( int a_iStageIndex, long a_lHelperUid, int a_iEquipPage ) {
	
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
			
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEntranceStage( UID, a_iStageIndex, a_lHelperUid, a_iEquipPage, RetEntranceStage );
	}
	
	/// <summary>
	/// On success, fills the global battle monster list, records the clear state, plays the stamina
	/// animation and saves the battle setup locally. On failure it shows a message chosen by the
	/// reason code.
	/// </summary>
	public void RetEntranceStage( string JBoyData ) {
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			// 스태미나.
			Jboy.JsonObject kStaminaDataObject = kRootObject["stamina_data"].AsObject;
			
			// The remaining stamina is kept until the clear data has been applied and is then
			// passed to PlayStaminaAni.
			int iCurrentStamina = (int)kStaminaDataObject["curr_stamina"].AsNumber;

			
			// 배틀 데이터.
			Jboy.JsonObject kBattleDataObject = kRootObject["battle_data"].AsObject;
			
			int iMonsterCount = (int)kBattleDataObject["count"].AsNumber;
			
			// The global battle list is cleared so that it holds only this stage's monsters.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Clear();
			
			for ( int i=0; i<iMonsterCount; ++i ) {
				
				Jboy.JsonObject kMonsterObject = kBattleDataObject["monster"].AsArray[ i ].AsObject;
				
				AfBattleMonsterInfo kBattleMonster = new AfBattleMonsterInfo();
				
				// The numeric "type" is cast straight to BattleMonsterType, so its values must
				// match the enum.
				kBattleMonster.type = (BattleMonsterType)(int)kMonsterObject["type"].AsNumber;
				kBattleMonster.m_iMonsterIndex = (int)kMonsterObject["id"].AsNumber;
				kBattleMonster.m_iMonsterLv = (int)kMonsterObject["level"].AsNumber;
				
				int iSkill1 = (int)kMonsterObject["skill1"].AsNumber;
				// Only positive skill values are added, so the skill list holds 0 to 2 entries:
				// skill1 = 3 with skill2 = 0 gives [3].
				if ( iSkill1 > 0 ) {
					
					kBattleMonster.m_kSkillLevel.Add( iSkill1 );
				}
				
				int iSkill2 = (int)kMonsterObject["skill2"].AsNumber;
				if ( iSkill2 > 0 ) {
					
					kBattleMonster.m_kSkillLevel.Add( iSkill2 );
				}
					
				
				// Time and drop type are copied as sent; the drop type is cast to eDropType.
				kBattleMonster.m_iTime = (int)kMonsterObject["time"].AsNumber;
				kBattleMonster.m_dropType = (eDropType)(int)kMonsterObject["drop_type"].AsNumber;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Add( kBattleMonster );
			}
			
			
			// 각성 몹 로직.
			bool bHasAwake = kBattleDataObject["has_awake"].AsBoolean;
			// When has_awake is true, one extra monster is read from index "count", one past the
			// counted ones. With count 5, monster[5] is added as the sixth and last entry.
			if ( bHasAwake == true ) {
			
				Jboy.JsonObject kMonsterObject = kBattleDataObject["monster"].AsArray[ iMonsterCount ].AsObject;
				
				AfBattleMonsterInfo kBattleMonster = new AfBattleMonsterInfo();
				
				kBattleMonster.type = (BattleMonsterType)(int)kMonsterObject["type"].AsNumber;
				kBattleMonster.m_iMonsterIndex = (int)kMonsterObject["id"].AsNumber;
				kBattleMonster.m_iMonsterLv = (int)kMonsterObject["level"].AsNumber;
				
				int iSkill1 = (int)kMonsterObject["skill1"].AsNumber;
				if ( iSkill1 > 0 ) {
					
					kBattleMonster.m_kSkillLevel.Add( iSkill1 );
				}
				
				int iSkill2 = (int)kMonsterObject["skill2"].AsNumber;
				if ( iSkill2 > 0 ) {
					
					kBattleMonster.m_kSkillLevel.Add( iSkill2 );
				}
					
				
				kBattleMonster.m_iTime = (int)kMonsterObject["time"].AsNumber;
				kBattleMonster.m_dropType = (eDropType)(int)kMonsterObject["drop_type"].AsNumber;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Add( kBattleMonster );
			}
			
			
			
			// 클리어.
			Jboy.JsonObject kClearDataObject = kRootObject["clear_data"].AsObject;
			
			// The clear data names a stage and says whether it is cleared and whether that is new,
			// and the dungeon table is updated with those values.
			int iClearStageId = (int)kClearDataObject["stage_id"].AsNumber;
			
			bool bIsClear = kClearDataObject["is_clear"].AsBoolean;
			
			bool bIsNew = kClearDataObject["is_new"].AsBoolean;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataClearStage( iClearStageId, bIsClear, bIsNew );
			
			
			// Runs after the battle list and clear state are stored, and before the local battle
			// save.
			m_kLogic.PlayStaminaAni( iCurrentStamina );
			
			
			// 로컬저장( 도우미 굳이 표시).
			AfSaveBattleState.Save( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage(), MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData );
		}
		else {
			
			// 스테이지 진입 중이었음.
			m_kLogic.m_bSendEntranceStage = false;
			
			
			// The logic's entry flag has already been reset, so the player can try again whatever
			// the reason.
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			string kStr = string.Empty;

			// Reasons 140400, 140401 and 100036 show their own strings (10187, 10188, 10251) with
			// no callback, so the player stays in the scene; any other reason uses OnError.
			if ( iReason == 140400 ) {
					
				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10187 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );
			}
			else if ( iReason == 140401 ) {
					
				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10188 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );
			}
			else if ( iReason == 100036 ) {

				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10251 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );
			}			
			else {
				
				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
			}
		}
	}		
	
	
		
	// 프로토콜 - RAID.
	public IEnumerator SendMakeRaidList( bool a_bLoading ) {

		// The UID is sent to ask for the list of raids that can be made; a failure holds this
		// coroutine in CheckSendError.
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendMakeRaidList( UID, RetMakeRaidList ) );
		yield return StartCoroutine( CheckSendError() );
	}	

	/// <summary>
	/// Adds each raid id from raid_list to the raid logic; the loop follows "count", and nothing is
	/// cleared here first.
	/// </summary>
	private void RetMakeRaidList( string JBoyData ) {
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
		
			int iRaidCount = (int)kRootObject["count"].AsNumber;

			for ( int i=0; i<iRaidCount; ++i ) {
				
				int iRaidId = (int)kRootObject["raid_list"].AsArray[ i ].AsNumber;
				
				m_kRaidLogic.AddMakeRaid( iRaidId );
			}	
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			m_bSendError = true;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			// The flag was raised just above, so the waiting coroutine resumes only after OnError.
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
		}
	}		
	
	
	// 던전 생성.	
	public IEnumerator SendCreateRaid( int a_iRaidIndex, long a_lPetGuid ) {
	
		// Unlike the list requests, this does not wait on CheckSendError; the reply hides the
		// overlay instead.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendCreatRaid( UID, a_iRaidIndex, a_lPetGuid, RetCreateRaid ) );
	}	
		
	/// <summary>
	/// Registers the newly created room as a joined raid, shows a confirmation and schedules local
	/// notifications from the raid table's times.
	/// </summary>
	private void RetCreateRaid( string JBoyData ) {
	
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			AfJoinRaidInfo kInfo = new AfJoinRaidInfo();
			
			// Only "READY", "PLAY" and "FINISH" are mapped; any other status leaves eType at its
			// default.
			string kType = kRootObject["status"].AsString;
			
			if ( kType == "READY" ) {
				kInfo.eType = eRaidListType.eReady;	
			}
			else if ( kType == "PLAY" ) {
				kInfo.eType = eRaidListType.ePlay;	
			}
			else if ( kType == "FINISH" ) {
				kInfo.eType = eRaidListType.eFinished;	
			}

			kInfo.iRaidRoomId = (int)kRootObject["room_id"].AsNumber;
			kInfo.iRaidIndex = (int)kRootObject["raid_id"].AsNumber;
			// The master name is this player's own name, because the room was just created from
			// this client.
			kInfo.iMasterName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName;
			kInfo.bIsJoin = kRootObject["is_join"].AsBoolean;
			kInfo.bIsMaster = kRootObject["is_master"].AsBoolean;
			
			
			m_kRaidLogic.AddJoinRaid( kInfo );
			
					
			// 던전 생성후 메시지 박스.
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10115 );
			// The hour value put into template 10115 is fixed at 12 and does not come from the
			// reply.
			int iHour = 12;
			kStr = kStr.Replace( "1%", iHour.ToString() );
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnCreateRaidMsgBoxOkBtn );		
			
			// 레이드 스타트 알림 날리기
			GameObject kAfGlobalData = GameObject.Find("AfGlobalData");
			// Notifications are scheduled only if a GameObject named AfGlobalData is in the scene.
			if(kAfGlobalData != null){
				
				AfRaidData kRaidData = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData( kInfo.iRaidIndex );
				if(kRaidData != null){

					// TimeSpan.Parse reads the table's time texts: with a join time of "01:00:00"
					// and a play time of "02:00:00", the notification gets 3600 and 3600 + 7200 =
					// 10800 seconds.
					System.TimeSpan JoinTime = System.TimeSpan.Parse(kRaidData.kJoinTime);
					System.TimeSpan PlayTime = System.TimeSpan.Parse(kRaidData.kPlayTime);

					MonoSingletonPersistent<AfGlobalData>.Instance.m_kNotification.SetRaidLocalNotification(kInfo.iRaidRoomId,(long)JoinTime.TotalSeconds
					                                                                                        ,(long)(JoinTime.TotalSeconds+PlayTime.TotalSeconds));
				}
			}
			
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// Reasons 200300, 200014 and 200201 show strings 10135, 10120 and 10140 without
			// leaving the scene; only unknown reasons go through OnError.
			if ( iReason == 200300 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10135 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );		
			}
			else if ( iReason == 200014 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10120 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );		
			}
			else if ( iReason == 200201 ) {

				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10140);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );		
			}
			else {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
			}
		}
	}	
	
	/// <summary>
	/// Once the creation message is confirmed, the raid logic hides its pet info panel.
	/// </summary>
	private void OnCreateRaidMsgBoxOkBtn() {

		m_kRaidLogic.PlayPetInfoHideAni();
	}		
	
	
	// 참여 던전 리스트.
	public IEnumerator SendJoinRaidList( bool a_bLoading ) {

		// This does not wait for a loading overlay, but a failure that raises the error flag holds
		// the coroutine in CheckSendError.
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendJoinRaidList( UID, RetJoinRaidList ) );
		yield return StartCoroutine( CheckSendError() );
	}	

	/// <summary>
	/// Adds one joined-raid entry per room in raidroom_list, using the server's master nickname,
	/// reward flag and creation time.
	/// </summary>
	private void RetJoinRaidList( string JBoyData ) {
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
		
			int iRaidCount = (int)kRootObject["count"].AsNumber;

			for ( int i=0; i<iRaidCount; ++i ) {
				
				Jboy.JsonObject kRaidObject = kRootObject["raidroom_list"].AsArray[ i ].AsObject;
				
				AfJoinRaidInfo kInfo = new AfJoinRaidInfo();
				
				string kType = kRaidObject["status"].AsString;
				
				if ( kType == "READY" ) {
					kInfo.eType = eRaidListType.eReady;	
				}
				else if ( kType == "PLAY" ) {
					kInfo.eType = eRaidListType.ePlay;	
				}
				else if ( kType == "FINISH" ) {
					kInfo.eType = eRaidListType.eFinished;	
				}
				
				kInfo.iRaidRoomId = (int)kRaidObject["room_id"].AsNumber;
				kInfo.iRaidIndex = (int)kRaidObject["raid_id"].AsNumber;
				kInfo.iMasterName = kRaidObject["nickname"].AsString;
				kInfo.bIsJoin = kRaidObject["is_join"].AsBoolean;
				kInfo.bIsMaster = kRaidObject["is_master"].AsBoolean;
				kInfo.bIsReward = kRaidObject["is_reward"].AsBoolean;
				// The creation time arrives as a JSON number and is cast to long.
				kInfo.lCreateTime = (long)kRaidObject["in_date"].AsNumber;
				
				m_kRaidLogic.AddJoinRaid( kInfo );
			}	
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// Reasons 200200 and 200016 return quietly, with no flag and no message, so the
			// waiting coroutine ends as on success with nothing added.
			if ( iReason == 200200 || iReason == 200016 ) {
				return;
			}
			
			m_bSendError = true;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
		}
	}	
	
	
	/// <summary>
	/// Sends the room index and chosen pet guid; the reply hides the overlay.
	/// </summary>
	public IEnumerator SendJoinRaid( int a_iRaidRoomIndex, long a_lPetGuid ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendJoinRaid( UID, a_iRaidRoomIndex, a_lPetGuid, RetJoinRaid ) );
	}	

	/// <summary>
	/// On success, shows a confirmation naming the room master and schedules notifications from the
	/// server's remaining times.
	/// </summary>
	private void RetJoinRaid( string JBoyData ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10118 );
			// The master name comes from the raid logic, not from the reply.
			kStr = kStr.Replace( "1%", m_kRaidLogic.GetJoinMasterName() );

			// As in RetCreateRaid, the hour placed in "2%" is the fixed value 12.
			int iHour = 12;			
			kStr = kStr.Replace( "2%", iHour.ToString() );
			
			// The OK button label is output word 262.
			string kOKStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 262 );
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, kOKStr, OnJoinRaidMsgBoxOkBtn );			
			
			GameObject kAfGlobalData = GameObject.Find("AfGlobalData");
			if(kAfGlobalData != null){
				// Unlike RetCreateRaid, the notification times are the remaining ready and play
				// times sent by the server, passed on without conversion.
				int iroomId = (int)kRootObject["room_id"].AsNumber;
				int iLeadTime = (int)kRootObject["remain_readytime"].AsNumber;
				int iScoreTime = (int)kRootObject["remain_playtime"].AsNumber;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kNotification.SetRaidLocalNotification(iroomId,iLeadTime,iScoreTime);
			}
			
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// Reasons 200100, 200014, 200007 and 200006 each show their own string; only other
			// reasons reach OnError.
			if ( iReason == 200100 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10141 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );	
			}
			else if ( iReason == 200014 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10120 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );	
			}
			else if ( iReason == 200007 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10142 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );					
			}
			else if ( iReason == 200006 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10119 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );					
			}
			else {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
			}
		}
	}	
	
	/// <summary>
	/// Closes the pet info panel after the join message is confirmed.
	/// </summary>
	private void OnJoinRaidMsgBoxOkBtn() {

		m_kRaidLogic.PlayPetInfoHideAni();
	}		
	
	
	/// <summary>
	/// Only the room index is sent, with no player UID.
	/// </summary>
	public IEnumerator SendJoinRaidRoomInfo( int a_iRaidRoomIndex ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
		
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendJoinRaidRoomInfo( a_iRaidRoomIndex, RetJoinRaidRoomInfo ) );
	}	

	/// <summary>
	/// Builds an AfRaidRoomInfo from the reply, including every participant's pet, and then gives
	/// it to the raid logic.
	/// </summary>
	private void RetJoinRaidRoomInfo( string JBoyData ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			AfRaidRoomInfo kRaidRoomInfo = new AfRaidRoomInfo();
			
			kRaidRoomInfo.iRaidRoomId = (int)kRootObject["room_id"].AsNumber;
			kRaidRoomInfo.iRaidIndex = (int)kRootObject["raid_id"].AsNumber;
			kRaidRoomInfo.bIsUseJewel = kRootObject["is_jewel"].AsBoolean;
			// The step always starts at 1 here.
			kRaidRoomInfo.iStep = 1;
			kRaidRoomInfo.iRemainTime = (int)kRootObject["remain_time"].AsNumber;
			
			string kResultType = kRootObject["result"].AsString;
			
			// Only "NONE", "SUCCESS" and "FAILED" are mapped; any other result leaves eType at its
			// default.
			if ( kResultType == "NONE" ) {
				kRaidRoomInfo.eType = eRaidResultType.eNone;
			}
			else if ( kResultType == "SUCCESS" ) {
				kRaidRoomInfo.eType = eRaidResultType.eSuccess;
			}
			else if ( kResultType == "FAILED" ) {
				kRaidRoomInfo.eType = eRaidResultType.eFail;
			}
			
			int iUserCount = (int)kRootObject["user_count"].AsNumber;
			
			for ( int i=0; i<iUserCount; ++i ) {
				
				AfRaidUserData kUserData = new AfRaidUserData();
				
				Jboy.JsonObject kUserObject = kRootObject["user_data"].AsArray[ i ].AsObject;
				
				string kUid = kUserObject["uid"].AsString;
				kUserData.lUid = System.Int64.Parse( kUid );
				kUserData.kUserName = kUserObject["nickname"].AsString;
				bool bIsMaster = kUserObject["is_master"].AsBoolean;
				bool bIsUseJewel = kUserObject["is_jewel"].AsBoolean;
				
				// The jewel flag wins over the master flag: a master who used jewels gets
				// eUseJewel, and a user with neither flag gets eJoin.
				if ( bIsUseJewel == true ) {
				
					kUserData.eUserType = eRaidUserType.eUseJewel;	
				}
				else if ( bIsMaster == true ) {
					
					kUserData.eUserType = eRaidUserType.eMaster;	
				}
				else {
					
					kUserData.eUserType = eRaidUserType.eJoin;	
				}
				
				Jboy.JsonObject kPetDataObject = kUserObject["pet_data"].AsObject;			
				
				int iPetId = (int)kPetDataObject["pet_id"].AsNumber;
				
				AfPetData kPetOringin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetId );
				
				// A user whose pet id is not in the local table is left out, so kUserList can hold
				// fewer entries than user_count.
				if ( kPetOringin == null ) {
					continue;
				}
				
				AfPetData kPetData = ( AfPetData )kPetOringin.Clone();
		
		
				// Unlike the helper list, max_level is not read for these pets.
				kPetData.m_iLv = ( int )kPetDataObject["level"].AsNumber;
				kPetData.m_iPlusAttack = ( int )kPetDataObject["attack_plus"].AsNumber;
				kPetData.m_iPlusCritcal = ( int )kPetDataObject["critical_plus"].AsNumber;
				kPetData.m_iPlusHp = ( int )kPetDataObject["hp_boost_plus"].AsNumber;
				kPetData.m_iFriendlyCount = ( int )kPetDataObject["friendly"].AsNumber;
				
				for ( int j=0; j<5; ++j ) {
					
					if ( kPetData.m_kSkillList.Count <= j ) {
						continue;
					}
					
					kPetData.m_kSkillList[ j ].iLv = ( int )kPetDataObject["skill"].AsArray[ j ].AsNumber;
				}		

		
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( kPetData, kPetData.m_iLv );
				
				kUserData.kPetData = kPetData;  
				
				
				kRaidRoomInfo.kUserList.Add( kUserData );
			}		
			

			// The room info is stored before RetJoinRaidRoomInfo is called, so that notification
			// can read it.
			m_kRaidLogic.SetJoinRaidRoomInfo( kRaidRoomInfo );
			
			m_kRaidLogic.RetJoinRaidRoomInfo();
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// This failure shows string 10202 without OnError and without raising the flag, so the
			// scene stays loaded.
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10202 );		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );					
		}
	}	
	
	
	/// <summary>
	/// Sends the UID and room index to claim a raid reward; the reply hides the overlay.
	/// </summary>
	public IEnumerator SendRaidReward( int a_iRaidRoomIndex ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendRaidReward( UID, a_iRaidRoomIndex, RetRaidReward ) );
	}	

	/// <summary>
	/// On success, adds one mail per reward mail reported by the server, refreshes the lobby, and
	/// closes the raid info once the message box is confirmed.
	/// </summary>
	private void RetRaidReward( string JBoyData ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
		
			// 보상으로 받은 아이템과 펫으로 우편이 옴.
			int iRecvMailCount = (int)kRootObject["mail_count"].AsNumber;

			// Each created mail carries only a countdown id and the new flag; no other mail
			// content is read from the reply.
			for ( int i=0; i<iRecvMailCount; ++i ) {

				AfMailData kAfMailData = new AfMailData();

				kAfMailData.m_lID = m_lTempMailId;
				kAfMailData.m_bNew = true;

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData( kAfMailData );

				m_lTempMailId -= 1;
			}			
			// The lobby menu is refreshed once, after all mails have been added.
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10123 );		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, m_kRaidLogic.HideRaidInfo );					
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// Reasons 200702 and 200701 show strings 10203 and 10204; other reasons use the
			// generic box with OnError.
			if ( iReason == 200702 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10203 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );	
			}
			else if ( iReason == 200701 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10204 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );	
			}
			else {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
			}
		}
	}	
	

	/// <summary>
	/// Sends the UID and room index to spend jewels on a raid room; the reply hides the overlay.
	/// </summary>
	public IEnumerator SendRaidUseJewel( int a_iRaidRoomIndex ) {

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendRaidUseJewel( UID, a_iRaidRoomIndex, RetRaidUseJewel ) );
	}	

	/// <summary>
	/// Replaces the local jewel balance with the server's value, refreshes the lobby, cancels the
	/// room's finish notification and reports the amount spent to analytics.
	/// </summary>
	private void RetRaidUseJewel( string JBoyData ) {
			
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();	
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;

		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
		
			// The "jewel" field is the new balance, not the amount spent.
			int iChangeJewel = (int)kRootObject["jewel"].AsNumber;
			
			// The amount spent is the old balance minus the new one, so it must be computed before
			// the overwrite: 100 before and 70 after gives 30.
			int iRestoreJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel - iChangeJewel;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = iChangeJewel;
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
		
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10122 );		
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, m_kRaidLogic.HideRaidInfo );
			
			// 레이드에 노티 쏜것 취소하기.
			GameObject kAfGlobalData = GameObject.Find("AfGlobalData");
			if(kAfGlobalData != null){

				int iroomId = (int)kRootObject["room_id"].AsNumber;			
				// Cancels the finish notification for the room id in the reply, only if the
				// AfGlobalData object exists.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kNotification.cancelFinishNotification(iroomId);
			}			
			
			// Reports the spent amount worked out above under the "RaidFinish" and "Jewel" labels.
			MetapsAnalyticsScript.TrackSpend("RaidFinish", "Jewel", iRestoreJewel );
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			// Reasons 200501 and 200017 show strings 10143 and 10205; other reasons go through
			// OnError.
			if ( iReason == 200501 ) {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10143 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );	
			}
			else if ( iReason == 200017 ) {
					
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10205 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );	
			}
			else {
				
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
			}
		}
	}	
	
	
	// 펫 감별 .
	public IEnumerator SendIdentifyPet( long a_lPetGuid ) {
		
		// Shows the overlay before sending the pet guid; RetIdentifyPet hides it on every path.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
			
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyPet( UID, a_lPetGuid, RetIdentifyPet ) );
	}	
		
	/// <summary>
	/// On success, marks the pet named by the reply's pet_guid as read in the inventory and
	/// refreshes the lobby; a failure shows nothing.
	/// </summary>
	private void RetIdentifyPet( string JBoyData ) {
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;
		
		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			string kPetGuid = kRootObject["pet_guid"].AsString;
			// The guid arrives as a string and must parse as a decimal Int64.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadPet( System.Int64.Parse( kPetGuid ) );
			
			// 로비 갱신알림.
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		}
		else
		{
			int iReason = (int)kRootObject["reason"].AsNumber;
		}
	}	
	
	
	
	/// <summary>
	/// Identifies all pets for the UID; the coroutine then waits in CheckSendError if the reply
	/// raised the flag.
	/// </summary>
	public IEnumerator SendIdentifyPetAll() {
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyPetAll( UID, RetIdentifyPetAll ) );
		yield return StartCoroutine( CheckSendError() );
	}	
		
	/// <summary>
	/// Success needs no further handling here; only a failure acts, by raising the error flag and
	/// showing the generic box.
	/// </summary>
	private void RetIdentifyPetAll( string JBoyData ) {
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;
		
		if ( iRet != (int)Protocall.RES_MSG.RES_OK ) {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			m_bSendError = true;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );
		}
	}	
	
	
	/// <summary>
	/// Sends the stage, equip page and hide option to create a multiplayer room, then waits in
	/// CheckSendError; failures here do not raise the flag.
	/// </summary>
	public IEnumerator SendCreateMultiRoomID( int a_iStageIndex, int a_iEquipPage, bool a_bHide ) {

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendCreateMultiRoomID( UID, a_iStageIndex, a_iEquipPage, a_bHide, RetCreateMultiRoomID ) );
		yield return StartCoroutine( CheckSendError() );
	}	
	
	/// <summary>
	/// Passes the new room id, stage id and game server address string on to the multiplayer logic.
	/// </summary>
	private void RetCreateMultiRoomID( string JBoyData ) {

		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			int iRoomId = (int)kRootObject["room_id"].AsNumber;
			int iStageId = (int)kRootObject["stage_id"].AsNumber;
			string kGameServerAddr = kRootObject["server"].AsString;			
			
			m_kMultiLogic.RetCreateMultiRoomID( iRoomId, iStageId, kGameServerAddr );
		}
		else {
			
			// On failure the second loading overlay is hidden before the error box appears.
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();	
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );		
		}
	}				
	
	
	/// <summary>
	/// Sends the room id and equip page; nothing waits on an error flag for this request.
	/// </summary>
	public IEnumerator SendJoinMultiRoom( int a_iRoomID, int a_iEquipPage ) {

		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendJoinMultiRoom( UID, a_iRoomID, a_iEquipPage, RetJoinMultiRoom ) );
	}	
	
	/// <summary>
	/// On success, hands the stage id and game server address to the multiplayer logic; on failure,
	/// shows a message without leaving the scene.
	/// </summary>
	private void RetJoinMultiRoom( string JBoyData ) {

		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;

		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {
			
			int iStageId = (int)kRootObject["stage_id"].AsNumber;
			string kGameServerAddr = kRootObject["server"].AsString;			
			
			m_kMultiLogic.RetGameServerJoinMultiRoom( iStageId, kGameServerAddr );
		}
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			string kStr = string.Empty;
			
			
			// 시간 또는 인원 초과.
			if ( iReason == 730011 ) {
					
				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10280 );		
			}	
			// 로직서버 에러.
			else {
				
				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10282 );		
			}

			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr );					
		}
	}			
	
	
	
	/// <summary>
	/// WaitForSeconds(0) makes the coroutine yield before sending, and the network call is made
	/// directly rather than through StartCoroutine.
	/// </summary>
	public IEnumerator SendChangeEquipPage( int a_iPage ) {
		
		yield return new WaitForSeconds( 0.0f );
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChangeEquipPage( UID, a_iPage, RetChangeEquipPage );
	}
	
	/// <summary>
	/// A successful reply needs no action; a failure shows the generic box with OnError and does
	/// not raise the error flag.
	/// </summary>
	private void RetChangeEquipPage( string JBoyData ) {
		
		Jboy.JsonTree jRootTree = Jboy.JsonTree.ReadTree( JBoyData );
		Jboy.JsonObject kRootObject = jRootTree.AsObject;
		
		int iRet = (int)kRootObject["ret"].AsNumber;
		
		if ( iRet == (int)Protocall.RES_MSG.RES_OK ) {

        }
		else {
			
			int iReason = (int)kRootObject["reason"].AsNumber;
			
			string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kStr, OnError );	
		}		
	}
	
	
	/// <summary>
	/// Returns at once when the flag is clear; otherwise it checks again after each 100-second
	/// wait, so resuming can lag the flag being cleared by up to 100 seconds.
	/// </summary>
	private IEnumerator CheckSendError() {
		
		while ( m_bSendError == true ) {

			yield return new WaitForSeconds(100);		
		}
	}	
		
	/// <summary>
	/// Message-box callback for the generic server error: it resets the flag, releases the lobby
	/// logic if present, destroys both global singletons' objects, stops all sound and loads the
	/// DataDownLoad scene.
	/// </summary>
	private void OnError() {

		// The flag is cleared first, so any coroutine still in CheckSendError stops looping at its
		// next check.
		m_bSendError = false;

		// The lobby logic is looked up by the GameObject name "LobbyLogic" and released only if
		// both the object and the component exist.
		GameObject kLobbyLogicObj = GameObject.Find("LobbyLogic");
		if ( kLobbyLogicObj != null ) {
			
			AfLobbyLogic kLobbyLogic = kLobbyLogicObj.GetComponent<AfLobbyLogic>();
			if ( kLobbyLogic != null ) {
				
				kLobbyLogic.Release();
			}
		}
		
		// Unity delays Destroy until the end of the current frame, so the later calls in this
		// method still run in the same frame.
		Destroy( MonoSingletonPersistent<AfGlobalData>.Instance.gameObject );
		Destroy( MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject );

		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll( 0.0f );
		// Loading DataDownLoad asynchronously is the last step, after the global objects are
		// queued for destruction and all sound is stopped immediately.
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
