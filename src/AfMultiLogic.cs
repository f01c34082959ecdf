/*
 * Runs the multiplayer part of the dungeon list screen as a chain of dialogs: menu, room code
 * search, zone and stage lists, equipment, option, room, room list, and read-only views of another
 * member's pet, gear and skills. Each button handler sets a one-shot flag and starts the dialog's
 * hide animation, and the hide-finished callback clears that flag and opens the next dialog.
 * Creating or joining a room first asks the protocol object for a room, then uses the
 * ClientSocketProcess singleton: WaitingConnection connects with retries, and WaitForCreateRoom or
 * WaitForEnterRoom polls until the session is in the room or ten seconds pass. Socket callbacks
 * fill m_kMultiRoomData's user map, partly through the user-data combiner, and StartLoading copies
 * that map and the monster list into global battle data before the battle scene loads. SetLogic
 * must run before any dialog is shown, because it links the protocol to this object and sends
 * combined user records to SetupRoomUserData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so that it can run coroutines, poll in Update and be told of OnDestroy; the
/// public dialog fields are serialized by Unity and must all be assigned, because AllHideDialog
/// uses every one of them without a null check.
/// </summary>
public class AfMultiLogic : MonoBehaviour
{
	/// <summary>
	/// Owning dungeon list logic, set in SetLogic; it supplies the shared zone list, stage list,
	/// skill info, pet info and friend equipment dialogs, the friend cameras, the scene type and
	/// the tutorial logic.
	/// </summary>
	AfDungeonListLogic m_kMainLogic;
	/// <summary>
	/// Sends the room-id, join and equipment-page requests; SetLogic passes this object to it
	/// through SetMultiLogic.
	/// </summary>
	AfDungeonProtocol m_kProtocol;

	#region define variable

	/// <summary>
	/// Dialogs owned by this class; the zone list, stage list, skill info, pet info and friend
	/// equipment dialogs are borrowed from m_kMainLogic instead.
	/// </summary>
	public AfDialogMultiMenu m_kDialogMultiMenu = null;
	public AfDialogMultiEquip m_kDialogMultiEquip = null;
	public AfDialogMultiOption m_kDialogMultiOption = null;
	public AfDialogMultiRoom m_kDialogMultiRoom = null;
	public AfDialogMultiRoomList m_kDialogMultiRoomList = null;
	public AfDialogMultiRoomSearch m_kDialogMultiRoomSearch = null;

	/// <summary>
	/// Null until the first create or join, when SendCreateMultiRoom or SendJoinMultiRoom takes it
	/// from the ClientSocketProcess singleton; SendRequestStartGame and the wait coroutines rely on
	/// it being set by then.
	/// </summary>
	ClientSocketProcess m_SocketProcessor = null;

	/// <summary>
	/// Collects the user, pet, item and skill pieces that arrive through separate socket callbacks;
	/// AddSocketEvents sends those pieces to its containers, and its onCombineComplete callback
	/// hands each finished record to SetupRoomUserData.
	/// </summary>
	AfMultiUserDataCombiner m_kUserDataCombiner = new AfMultiUserDataCombiner();

	/// <summary>
	/// Set by the menu's create and join buttons and read once in OnFinishedMultiMenuHideAni; when
	/// neither is set, the menu closes back to the dungeon list.
	/// </summary>
	bool m_bMultiCreate = false;
	bool m_bMultiJoin = false;

	/// <summary>
	/// Set together with m_iMultiZoneIndex by OnMultiZoneBtn; ShowMultiStageList reads the index to
	/// choose the zone's stages.
	/// </summary>
	public bool m_bMultiZoneBtn = false;
	public int m_iMultiZoneIndex = 0;

	/// <summary>
	/// Tells OnFinishedMultiStageListHideAni to go on to equipment as master instead of back to the
	/// zone list.
	/// </summary>
	bool m_bMultiStageBtn = false;

	/// <summary>
	/// The pet shown after the equipment dialog hides; the GUID stays -1 until a pet icon is
	/// pressed.
	/// </summary>
	bool m_bEquipPetBtn = false;
	long m_lEquipPetGuid = -1;

	/// <summary>
	/// Index of the equipment slot whose item info opens after the equipment dialog hides; it is
	/// passed to GetEquipItem.
	/// </summary>
	bool m_bEquipIconBtn = false;
	int m_iEquipIconIndex = 0;

	/// <summary>
	/// Read by OnFinishedMultiRoomSearchHideAni: OK opens equipment as a joiner, create opens the
	/// zone list, and with neither set the menu returns.
	/// </summary>
	bool m_bSearchCreateBtn = false;
	bool m_bSearchOkBtn = false;

	/// <summary>
	/// m_bEquipBackBtn is set by the back button and also by the ten-second timeouts in
	/// WaitForCreateRoom and WaitForEnterRoom; OnMultiEquipFinishedAni clears it, and
	/// RetMultiRoomList checks it too.
	/// </summary>
	bool m_bEquipSkillBtn = false;
	bool m_bEquipBackBtn = false;

	/// <summary>
	/// Either flag makes OnMultiEquipFinishedAni open the room dialog; that hide is triggered by
	/// SetupMyRoomUserData once the socket reports the room as created or entered.
	/// </summary>
	bool m_bEquipCreateBtn = false;
	bool m_bEquipJoinBtn = false;

	/// <summary>
	/// Whether a new room is created open, as chosen in the option dialog; it goes to
	/// SendCreateMultiRoomID and keeps its value between rooms.
	/// </summary>
	bool m_bCreateRoomOption = false;

	/// <summary>
	/// Room list entries in arrival order; a list button's index is a position in this list, which
	/// OnMultiRoomBtn uses to find the room code.
	/// </summary>
	List<AfMultiRoomListData> m_kMultiRoomDataList = new List<AfMultiRoomListData>();
	/// <summary>
	/// The current room: id, stage, server type, master flag and the members keyed by slot.
	/// StartMultiPlay publishes it to the global variables for the battle scene.
	/// </summary>
	public AfMultiRoomData m_kMultiRoomData = new AfMultiRoomData();
	/// <summary>
	/// m_iMultiRoomIconIndex is the slot key of the member being inspected; the pet, gear and skill
	/// views all look that slot up in the user map, and it is -1 until a member icon is pressed.
	/// </summary>
	bool m_bMultiRoomIcon = false;
	int m_iMultiRoomIconIndex = -1;
	/// <summary>
	/// When true, RetMultiRoomList hides the room dialog instead of building the room list.
	/// </summary>
	bool m_bMultiRoomBack = false;

	bool m_bUserInfoBtn = false;

	/// <summary>
	/// True from the start of a friend mannequin load until Update sees the load finish.
	/// </summary>
	bool m_bLoadFriendMannequin = false;

	/// <summary>
	/// One-shot routing flags for OnFinishedFriendEquipHideAni: back to the room, to pet info, or
	/// to skill info.
	/// </summary>
	bool m_bFriendEquipBackBtn = false;
	bool m_bFriendEquipPetInfoBtn = false;
	bool m_bFriendEquipSkillInfo = false;

	/// <summary>
	/// Whether the equipment dialog was last opened as room master; it picks where the back button
	/// goes and is reused when skill info returns to equipment.
	/// </summary>
	public bool m_bMaster = false;
	public bool m_bMultiRoomBtn = false;

	bool m_bRoomListRefreshBtn = false;

	/// <summary>
	/// User count at the last SetMultiRoomUserInfo call; a different count clears the slot display
	/// first so that members who left disappear, and the initial -1 differs from any count, so the
	/// first call always clears.
	/// </summary>
	int m_iBeforUserCount = -1;

	/// <summary>
	/// Set when the game start fails, so that closing the room dialog returns to the menu and keeps
	/// the member map.
	/// </summary>
	bool m_bBattleStartFail = false;

	/// <summary>
	/// True during WaitingConnection's retry loop, so that OnDisconnectedServer keeps the loading
	/// indicator up between attempts.
	/// </summary>
	bool m_bConnectTrying = false;

	#endregion

	public void OnDestroy()
	{
		// Handlers are removed before the reference is dropped, so the persistent socket singleton
		// does not call back into a destroyed component; RemoveSocketEvents does nothing if the
		// processor was never fetched.
		RemoveSocketEvents();

		m_SocketProcessor = null;
	}

	public void SetLogic( AfDungeonListLogic a_kLogic, AfDungeonProtocol a_kProtocol )
	{
		m_kMainLogic = a_kLogic;
		m_kProtocol = a_kProtocol;
		// Links the protocol to this object, so its replies can reach RetCreateMultiRoomID and
		// RetGameServerJoinMultiRoom.
		m_kProtocol.SetMultiLogic( this );

		// Every record the combiner completes goes into the room through SetupRoomUserData with
		// the slot it belongs to.
		m_kUserDataCombiner.onCombineComplete = new System.Action<short, AfMultiRoomUserData>(SetupRoomUserData);
		m_kUserDataCombiner.SetupContainers();

		// All six owned dialogs start hidden; ShowUI opens the menu later.
		AllHideDialog();
	}

	public void AllHideDialog()
	{
		m_kDialogMultiMenu.SetActive( false );
		m_kDialogMultiEquip.SetActive( false );
		m_kDialogMultiOption.SetActive( false );
		m_kDialogMultiRoom.SetActive( false );
		m_kDialogMultiRoomList.SetActive( false );
		m_kDialogMultiRoomSearch.SetActive( false );
	}

	public void AddMultiRoomList( AfMultiRoomListData a_Data )
	{
		// No duplicate check is made; the caller is expected to clear the list with
		// RemoveAllMultiRoomList before refilling it.
		m_kMultiRoomDataList.Add( a_Data );
	}

	public void RemoveAllMultiRoomList()
	{
		m_kMultiRoomDataList.Clear();
	}

	/// <summary>
	/// Hooked to both the create-room and the enter-room socket responses, so it runs once the
	/// local player has a slot. The map itself is not cleared here; RetCreateMultiRoomID,
	/// OnMultiRoomSearchOkBtn and OnMultiRoomBtn clear it before the request.
	/// </summary>
	public void SetupMyRoomUserData( short slot, bool isMaster )
	{
		// Drops any half-combined pieces for other members left over from earlier traffic.
		m_kUserDataCombiner.RemoveAll();

		// The local player's entry is built from global character data and the currently equipped
		// items, not from server data; equipment slots 0 to 3 fill weapon, head, body and pants.
		AfMultiRoomUserData kUser = new AfMultiRoomUserData();
		kUser.m_bMaster		= isMaster;
		kUser.m_uid			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		kUser.m_kName		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName;
		kUser.m_iRank		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv;
		kUser.m_iMaxCost	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost;
		kUser.m_kPetData_1	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
		kUser.m_kPetData_2	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
		kUser.m_kWeaponData	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( 0 );
		kUser.m_kHeadData	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( 1 );
		kUser.m_kBodyData	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( 2 );
		kUser.m_kPantsData	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( 3 );

		AddMultiRoomUserData( slot, kUser );

		// Hiding the equipment dialog makes OnMultiEquipFinishedAni open the room dialog, because
		// m_bEquipCreateBtn or m_bEquipJoinBtn was set before the request.
		m_kDialogMultiEquip.HideAni();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();


		// While the multiplayer tutorial is unfinished and guide 8 is showing, the tutorial logic
		// is told that the create step is done.
		if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial )
		{			
			if(m_kMainLogic.m_kTutorialMultiLogic.m_bShowGuide_8 == true)
				m_kMainLogic.m_kTutorialMultiLogic.OnEquipCreateBtn();  
		}
		
	}

	/// <summary>
	/// Called with each combined member record. When the room dialog is hidden the data is only
	/// stored, and ShowMultiRoom draws it when the dialog opens.
	/// </summary>
	public void SetupRoomUserData( short slot, AfMultiRoomUserData roomUser )
	{
		AddMultiRoomUserData( slot, roomUser );

		if( m_kDialogMultiRoom.gameObject.activeSelf )
		{
			SetMultiRoomUserInfo();
		}
	}

	/// <summary>
	/// Insert or replace by slot: a second record for the same slot overwrites the first. The short
	/// slot widens to the map's int key.
	/// </summary>
	void AddMultiRoomUserData( short slot, AfMultiRoomUserData roomUser )
	{
		if( m_kMultiRoomData.m_kUserMap.ContainsKey( slot ) )
		{
			m_kMultiRoomData.m_kUserMap[slot] = roomUser;
		}
		else
		{
			m_kMultiRoomData.m_kUserMap.Add( slot, roomUser );
		}
	}

	void RemoveAllMultiRoomUser()
	{
		m_kMultiRoomData.m_kUserMap.Clear();
	}

	void RemoveMultiRoomUser( short slot )
	{
		m_kMultiRoomData.m_kUserMap.Remove( slot );
	}

	//--------------------- Show -----------------------

	public void ShowUI()
	{
		ShowMenu();
	}

	public void ShowMenu()
	{
		// Input is unblocked here because earlier steps may have blocked it; the handlers are
		// registered again on every show.
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput( false );

		m_kMainLogic.m_eSceneType = AfDungeonListLogic.eDungeonType.eMultiMenu;

		m_kDialogMultiMenu.SetActive( true );
		m_kDialogMultiMenu.ShowAniDelegates( null );
		m_kDialogMultiMenu.HideAniDelegates( OnFinishedMultiMenuHideAni );
		m_kDialogMultiMenu.BackBtnDelegates( OnMultiMenuBackBtn );
		m_kDialogMultiMenu.MenuBtnDelegates( OnMultiMenuCreateBtn, OnMultiMenuJoinBtn );
		m_kDialogMultiMenu.ShowAni();
	}

	void OnFinishedMultiMenuShowAni()
	{

	}

	/// <summary>
	/// Routes on the flag set by the pressed button: create goes to the zone list, join goes to the
	/// room code search, and back returns to the dungeon list, resets the dungeon index and
	/// requests fresh dungeon info.
	/// </summary>
	void OnFinishedMultiMenuHideAni()
	{
		m_kDialogMultiMenu.SetActive( false );

		if( m_bMultiCreate )
		{
			m_bMultiCreate = false;
			ShowMultiZoneList();
		}
		else if( m_bMultiJoin )
		{
			m_bMultiJoin = false;
			ShowMultiRoomSearch();
		}
		else
		{
			m_kMainLogic.ResetDungeonIndex();
			m_kMainLogic.ShowUI();

			StartCoroutine(m_kMainLogic.SendDungeonInfo(true));
		}
	}

	void OnMultiMenuBackBtn()
	{
		m_kDialogMultiMenu.HideAni();
	}

	void OnMultiMenuCreateBtn()
	{
		m_bMultiCreate = true;
		m_kDialogMultiMenu.HideAni();
	}

	void OnMultiMenuJoinBtn()
	{
		m_bMultiJoin = true;
		m_kDialogMultiMenu.HideAni();
	}

	void ShowMultiRoomSearch()
	{
		m_kDialogMultiRoomSearch.SetActive( true );
		// Clears any code typed the last time, since the same dialog instance is reused; the
		// search is also opened from the room list's code button without hiding the list.
		m_kDialogMultiRoomSearch.SetEditBoxText( string.Empty );
		m_kDialogMultiRoomSearch.HideAniDelegates( OnFinishedMultiRoomSearchHideAni );
		m_kDialogMultiRoomSearch.CreateBtnDelegates( OnMultiRoomSearchCreateBtn );
		m_kDialogMultiRoomSearch.BackBtnDelegates( OnMultiRoomSearchBackBtn );
		m_kDialogMultiRoomSearch.OkBtnDelegates( OnMultiRoomSearchOkBtn );
		m_kDialogMultiRoomSearch.ShowAni();
	}

	/// <summary>
	/// Search OK opens equipment as a joiner (master false), create goes to the zone list, and back
	/// returns to the menu.
	/// </summary>
	void OnFinishedMultiRoomSearchHideAni()
	{
		m_kDialogMultiRoomSearch.SetActive( false );

		if( m_bSearchOkBtn )
		{
			m_bSearchOkBtn = false;
			ShowMultiEquip( false );
		}
		else if( m_bSearchCreateBtn )
		{
			m_bSearchCreateBtn = false;
			ShowMultiZoneList();
		}
		else
		{
			ShowMenu();
		}
	}

	/// <summary>
	/// An empty code gets a message box and the dialog stays open. Input that is not a valid number
	/// is handled the same way.
	/// </summary>
	void OnMultiRoomSearchOkBtn( string a_kText )
	{
		int iRoomID;
		if( string.IsNullOrEmpty( a_kText ) || !int.TryParse( a_kText, out iRoomID ) )
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10273 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			
			return;
		}

		// The flag must be set before the hide finishes, because OnFinishedMultiRoomSearchHideAni
		// reads it to open equipment.
		m_bSearchOkBtn = true;
		
		m_kDialogMultiRoomSearch.HideAni();
		
		// Only the room id is stored now; the join request is sent later by the equipment dialog's
		// join button through SendGameServerJoinMultiRoom.
		m_kMultiRoomData.m_iRoomID = iRoomID;
		m_kMultiRoomData.m_bMaster = false;

		// Members and pending pieces from a previous room are dropped, so that only the new room's
		// members are shown.
		m_kMultiRoomData.m_kUserMap.Clear();
		m_kUserDataCombiner.RemoveAll();
	}

	void OnMultiRoomSearchBackBtn()
	{
		m_kDialogMultiRoomSearch.HideAni();
	}

	void OnMultiRoomSearchCreateBtn()
	{
		m_bSearchCreateBtn = true;
		m_kDialogMultiRoomSearch.HideAni();
	}

	/// <summary>
	/// Borrows the event zone list dialog from the main logic and fills it with the zones of world
	/// 300000. Handlers are bound by GameObject and method name, so the named methods must keep
	/// exactly those names.
	/// </summary>
	public void ShowMultiZoneList()
	{
		AfDialogEventZoneList kDialog = m_kMainLogic.m_kDialogEventZoneList;
		m_kMainLogic.m_eSceneType = AfDungeonListLogic.eDungeonType.eMultiZone;
		// The loading indicator from an earlier request is hidden here because this dialog can be
		// reached after one.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

		kDialog.SetActive( true );
		kDialog.RemoveAllZoneInfo();
		
		AfWorldData kWorld = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetWorldData( 300000 );		
		if( kWorld != null )
		{
			kDialog.SetTitleName( kWorld.m_kName );
		}

		kDialog.ShowAniDelegates( null, string.Empty );
		kDialog.HideAniDelegates( gameObject, "OnFinishedMultiZoneListHideAni" );
		kDialog.BackBtnDelegates( gameObject, "OnMultiZoneBackBtn" );
		kDialog.ZoneBtnDelegates( gameObject, "OnMultiZoneBtn" );

		// Entries are queued by SetZoneInfo first, AllZoneAdd builds them, and only then does the
		// dialog animate in.
		SetZoneInfo();
		kDialog.AllZoneAdd();
		kDialog.ShowAni();
	}

	/// <summary>
	/// Adds one entry per zone of world 300000, skipping zones marked Locked and zones whose rank
	/// limit is above the character's level.
	/// </summary>
	void SetZoneInfo()
	{
		AfDialogEventZoneList kDialog = m_kMainLogic.m_kDialogEventZoneList;

		List<AfZoneData> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneList( 300000 );
		for( int i = 0 ; i < kList.Count ; ++i )
		{
			AfZoneData kZone = kList[i];

			if( kZone.m_iType == (int)eDungeonStatus.Locked )
				continue;

			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv < kZone.m_iLimitRank )
				continue;

			AfZoneInfo kInfo = new AfZoneInfo();

			kInfo.m_iIndex = kZone.m_iIndex;
			kInfo.m_kBGName = kZone.m_kBG;

			// The event description appears only if GetEventEndTime returns non-empty text;
			// otherwise the zone shows no event lines at all.
			if( 0 < kZone.m_Event_Type )
			{				
				kInfo.m_kBottomDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZone.m_Event_DateTime );

				string kDesc = string.Empty;
				if( 0 < kInfo.m_kBottomDesc.Length )
				{
					kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventName( kZone.m_Event_Type );
					// Event type 6 shows its rate as a fraction: a rate of 0.25 gives 1 / 0.25 = 4
					// and the text "1/4". Other types insert the rate as it is, so 2 becomes "2",
					// in place of the "1%" placeholder.
					if( kZone.m_Event_Type == 6 )
					{
						string kRateTxt = "1/" + ( 1.0f / kZone.m_Event_Rate ).ToString();
						kDesc = kDesc.Replace( "1%", kRateTxt );
					}
					else
					{
						kDesc = kDesc.Replace( "1%", kZone.m_Event_Rate.ToString() );
					}
					kInfo.m_kTopDesc = kDesc;
				}
			}

			// New and Finish are separate checks, so at most one of the two badges is set for a
			// zone.
			if( kZone.m_iType == (int)eDungeonStatus.New )
			{
				kInfo.m_bNew = true;
			}
			if( kZone.m_iType == (int)eDungeonStatus.Finish )
			{
				kInfo.m_bClear = true;
			}

			kDialog.AddZoneInfo( kInfo );
		}
	}

	void OnMultiZoneBackBtn()
	{
		m_kMainLogic.m_kDialogEventZoneList.HideAni();
	}

	/// <summary>
	/// Records the chosen zone and hides the list; the stage list opens from the hide callback.
	/// </summary>
	void OnMultiZoneBtn( int a_iIndex )
	{
		m_iMultiZoneIndex = a_iIndex;

		m_bMultiZoneBtn = true;

		m_kMainLogic.m_kDialogEventZoneList.HideAni();
	}

	/// <summary>
	/// A chosen zone opens its stages; back returns to the menu through ShowUI.
	/// </summary>
	void OnFinishedMultiZoneListHideAni()
	{
		m_kMainLogic.m_kDialogEventZoneList.SetActive( false );

		if( m_bMultiZoneBtn )
		{
			m_bMultiZoneBtn = false;
			ShowMultiStageList();
		}
		else
		{
			ShowUI();
		}
	}

	/// <summary>
	/// Fills the borrowed stage list with the chosen zone's stages. If the zone, its stage list or
	/// the dialog is null, it returns without showing anything and leaves the scene type as it was.
	/// </summary>
	public void ShowMultiStageList()
	{
		AfDialogStageList kDialog = m_kMainLogic.m_kDialogStageList;
		AfZoneData kZone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData( m_iMultiZoneIndex );
		List<AfStageData> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageList( m_iMultiZoneIndex );
		if( kZone == null || kList == null || kDialog == null )
			return;

		m_kMainLogic.m_eSceneType = AfDungeonListLogic.eDungeonType.eMultiStage;

		kDialog.SetActive( true );
		kDialog.RemoveAllStageInfo();

		kDialog.ShowAniDelegates( null, string.Empty );
		kDialog.HideAniDelegates( gameObject, "OnFinishedMultiStageListHideAni" );
		kDialog.BackBtnDelegates( gameObject, "OnMultiStageBackBtn" );
		kDialog.StageBtnDelegates( gameObject, "OnMultiStageBtn" );

		kDialog.SetTitleName( kZone.m_kName );
		kDialog.SetZoneElement( kZone.m_kElementIcon );
		kDialog.SetEvent( false, string.Empty );
		kDialog.ShowElementTip( true );

		// Walks the list from last to first, so stages are added in reverse table order: with
		// three stages the order is 2, 1, 0. Locked stages are skipped.
		for( int i = kList.Count ; i > 0 ; --i )
		{
			AfStageData kStage = kList[i-1];

			if( kStage.m_iType == (int)eDungeonStatus.Locked )
				continue;

			AfStageInfo kInfo = new AfStageInfo();

			kInfo.m_iIndex = kStage.m_iIndex;
			kInfo.m_kName = kStage.m_kName;

			kInfo.m_bNew = ( kStage.m_iType == (int)eDungeonStatus.New ) ? true : false;
			kInfo.m_bClear = ( kStage.m_iType == (int)eDungeonStatus.Finish ) ? true : false;

			int iStamina = kStage.m_iUseStamina;
			// Word 102 carries a "1%" placeholder for the stamina cost (5 gives its text with
			// "5"), and word 116 gets the stage's battle count the same way.
			string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 102 );
			kDesc = kDesc.Replace( "1%", iStamina.ToString() );
			kInfo.m_kTopDesc = kDesc;

			kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 116 );
			kDesc = kDesc.Replace( "1%", kStage.m_iBattleCount.ToString() );
			kInfo.m_kBottomDesc = kDesc;

			kDialog.AddStageInfo( kInfo );
		}
		
		kDialog.AllStageAdd();
		kDialog.ShowAni();
	}

	void OnMultiStageBackBtn()
	{
		m_kMainLogic.m_kDialogStageList.HideAni();
	}

	void OnMultiStageBtn( int a_iIndex )
	{
		// The chosen stage index is kept in the room data, where the stamina check and the create
		// request read it.
		m_kMultiRoomData.m_iStageIndex = a_iIndex;

		m_bMultiStageBtn = true;

		m_kMainLogic.m_kDialogStageList.HideAni();
	}

	/// <summary>
	/// A chosen stage opens equipment as master; back returns to the zone list.
	/// </summary>
	void OnFinishedMultiStageListHideAni()
	{		
		m_kMainLogic.m_kDialogStageList.SetActive( false );

		if( m_bMultiStageBtn )
		{
			m_bMultiStageBtn = false;
			ShowMultiEquip( true );
		}
		else
		{
			ShowMultiZoneList();
		}
	}

	/// <summary>
	/// Opens the equipment dialog for the creating master (true) or a joiner (false). The master
	/// flag is given to the dialog and also kept in m_bMaster for the back button and the return
	/// from skill info.
	/// </summary>
	public void ShowMultiEquip( bool a_bMaster )
	{
		if( m_kDialogMultiEquip == null )
		{
			return;
		}

		m_kMainLogic.m_eSceneType = AfDungeonListLogic.eDungeonType.eMultiEquip;

		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 296 );

		m_kDialogMultiEquip.SetActive( true );
		m_kDialogMultiEquip.SetUp();
		m_kDialogMultiEquip.SetTitle( kTitle );
		m_kDialogMultiEquip.SetMaster( a_bMaster );
		
		m_bMaster = a_bMaster;

		// Fills all five equipment pages, 0 to 4, before selecting the current page, so the player
		// can drag between them.
		for( int i = 0 ; i < 5 ; ++i )
		{
			SetEquipInfo( i );
		}
		SetEquipCharInfo();

		SetEquipDelegates();

		// Shows the page the inventory currently has selected; dragging to another page goes
		// through OnMultiFinishedPageDrag.
		int iIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		m_kDialogMultiEquip.SetEquipPage( iIndex );
		m_kDialogMultiEquip.SetDraggablePanelEquipPage();
		m_kDialogMultiEquip.m_bSetEquipPage = true;

		m_kDialogMultiEquip.ShowAni();
	}

	/// <summary>
	/// Builds the summary of one equipment page from the inventory's stored GUID list for that
	/// page. Pets are looked up by GUID and items by GUID; an item is shown only if it is not the
	/// character's base item, and head, body and pants carry no element.
	/// </summary>
	void SetEquipInfo( int a_iEquipPage )
	{
		if( m_kDialogMultiEquip == null )
		{
			return;
		}

		AfBattleEquipPageInfo kInfo = new AfBattleEquipPageInfo();
		// The list is indexed by AfEquipPosition_Type values, so it must hold an entry for every
		// position used below.
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList( a_iEquipPage );

		AfPetData kPet_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1] );
		if( kPet_1 is AfPetData )
		{
			kInfo.kPetIconName_1 = kPet_1.m_kIconName;
			kInfo.kPetIconBgName_1 = kPet_1.m_kIconBgName;
			kInfo.iPetGrade_1 = kPet_1.m_iGradeType;
			kInfo.iPetElement_1 = kPet_1.m_iAttributeTypeList[0];
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount( kPet_1.m_lGuid );
			// A plus count of zero or less leaves the "+N" text unset, so 3 shows "+3" and 0 shows
			// nothing.
			if( 0 < iPlusCount )
			{
				kInfo.kPetPlusCount_1 = "+" + iPlusCount.ToString();
			}
			kInfo.kPetLv_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPet_1.m_iLv, kPet_1.m_iMaxLv );
		}
		AfPetData kPet_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Pet_2] );
		if( kPet_2 is AfPetData )
		{
			kInfo.kPetIconName_2 = kPet_2.m_kIconName;
			kInfo.kPetIconBgName_2 = kPet_2.m_kIconBgName;
			kInfo.iPetGrade_2 = kPet_2.m_iGradeType;
			kInfo.iPetElement_2 = kPet_2.m_iAttributeTypeList[0];
			int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount( kPet_2.m_lGuid );
			if( 0 < iPlusCount )
			{
				kInfo.kPetPlusCount_2 = "+" + iPlusCount.ToString();
			}
			kInfo.kPetLv_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPet_2.m_iLv, kPet_2.m_iMaxLv );
		}

		AfItemData kWeapon = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Weapon] );
		if( kWeapon is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeapon.m_iIndex );
			if( !bBase )
			{
				kInfo.kWeaponIconName = kWeapon.m_kIconName;
				kInfo.kWeaponIconBgName = kWeapon.m_kIconBgName;
				kInfo.iWeaponGrade = kWeapon.m_iGradeType;
				kInfo.iWeaponElement = kWeapon.m_iAttributeTypeList[0];
				int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kWeapon.m_lGuid );
				if( 0 < iPlusCount )
				{
					kInfo.kWeaponPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kWeaponLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kWeapon.m_iLv, kWeapon.m_iMaxLv );
			}
		}

		AfItemData kHead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Head] );
		if( kHead is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHead.m_iIndex );
			if( !bBase )
			{
				kInfo.kHeadIconName = kHead.m_kIconName;
				kInfo.kHeadIconBgName = kHead.m_kIconBgName;
				kInfo.iHeadGrade = kHead.m_iGradeType;
				int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kHead.m_lGuid );
				if( 0 < iPlusCount )
				{
					kInfo.kHeadPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kHeadLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kHead.m_iLv, kHead.m_iMaxLv );
			}
		}

		AfItemData kBody = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Body] );
		if( kBody is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBody.m_iIndex );
			if( !bBase )
			{
				kInfo.kBodyIconName = kBody.m_kIconName;
				kInfo.kBodyIconBgName = kBody.m_kIconBgName;
				kInfo.iBodyGrade = kBody.m_iGradeType;
				int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kBody.m_lGuid );
				if( 0 < iPlusCount )
				{
					kInfo.kBodyPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kBodyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kBody.m_iLv, kBody.m_iMaxLv );
			}
		}

		// For body items with index 40000 or above, the pants slot shows the body item's icon,
		// grade and level with no plus count; otherwise the pants item is shown with the same
		// base-item rule as the others.
		if( 40000 <= kBody.m_iIndex )
		{
			kInfo.kPantsIconName = kBody.m_kIconName;
			kInfo.kPantsIconBgName = kBody.m_kIconBgName;			
			kInfo.iPantsGrade = kBody.m_iGradeType;
			kInfo.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kBody.m_iLv, kBody.m_iMaxLv );
		}
		else
		{
			AfItemData kPants = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Pants] );
			if( kPants is AfItemData )
			{
				bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPants.m_iIndex );
				if( !bBase )
				{
					kInfo.kPantsIconName = kPants.m_kIconName;
					kInfo.kPantsIconBgName = kPants.m_kIconBgName;
					kInfo.iPantsGrade = kPants.m_iGradeType;
					int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount( kPants.m_lGuid );
					if( 0 < iPlusCount )
					{
						kInfo.kPantsPlusCount = "+" + iPlusCount.ToString();
					}
					kInfo.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPants.m_iLv, kPants.m_iMaxLv );
				}
			}
		}		

		// Every page pass sets the cost line to the total for the currently selected page,
		// measured against the character's cost limit.
		int iCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() );
		m_kDialogMultiEquip.SetCost( iCost, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost );

		m_kDialogMultiEquip.SetEquipPageInfo( a_iEquipPage, kInfo );
	}

	/// <summary>
	/// Fills three stat rows after clearing them: row 0 is HP, the inventory HP plus the pet HP
	/// boost; row 1 is attack; row 2 is critical. All come from the currently selected equipment.
	/// </summary>
	void SetEquipCharInfo()
	{
		if( m_kDialogMultiEquip == null )
		{
			return;
		}

		m_kDialogMultiEquip.ResetValus();

		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 12 );
		string kValue = string.Format( "{0}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetHp() + MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetHpBoost() );
		m_kDialogMultiEquip.SetValus( 0, kName, kValue );

		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 13 );
		kValue = string.Format( "{0}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAttack() );
		m_kDialogMultiEquip.SetValus( 1, kName, kValue );

		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 15 );
		kValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetCritical().ToString();
		m_kDialogMultiEquip.SetValus( 2, kName, kValue );
	}

	void SetEquipDelegates()
	{
		if( m_kDialogMultiEquip == null )
		{
			return;
		}

		// The show handler is cleared and each button is wired to a handler of this class; page
		// drags and icon presses call back with an index.
		m_kDialogMultiEquip.ShowAniDelegates( null );
		m_kDialogMultiEquip.HideAniDelegates( OnMultiEquipFinishedAni );
		m_kDialogMultiEquip.BackBtnDelegates( OnMultiEquipBackBtn );
		m_kDialogMultiEquip.CreateBtnDelegates( OnMultiCreateBtn );
		m_kDialogMultiEquip.JoinBtnDelegates( OnMultiJoinBtn );
		m_kDialogMultiEquip.OptionBtnDelegates( OnMultiOptionBtn );
		m_kDialogMultiEquip.SkillInfoDelegates( OnMultiSkillInfo );
		m_kDialogMultiEquip.PageDragFinishedDelegates( OnMultiFinishedPageDrag );
		m_kDialogMultiEquip.EquipIconBtnDelegates( OnMultiEquipIconBtn );
	}

	/// <summary>
	/// Only the first set flag is handled, in this order: pet info, item info, back, skill info,
	/// create, join. Back returns a master to the stage list and a joiner to the menu; create and
	/// join both open the room.
	/// </summary>
	void OnMultiEquipFinishedAni()
	{
		m_kDialogMultiEquip.SetActive( false );

		if( m_bEquipPetBtn )
		{
			m_bEquipPetBtn = false;

			AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( m_lEquipPetGuid );
			m_kMainLogic.ShowPetInfo( kPet, string.Empty, 0, false );
		}
		else if( m_bEquipIconBtn )
		{
			m_bEquipIconBtn = false;

			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( m_iEquipIconIndex );
			m_kMainLogic.ShowItemInfo( kItem );
		}
		else if( m_bEquipBackBtn )
		{
			m_bEquipBackBtn = false;
			if( m_bMaster )
			{
				ShowMultiStageList();
			}
			else
			{
				ShowMenu();
			}
		}
		else if( m_bEquipSkillBtn )
		{
			m_bEquipSkillBtn = false;
			ShowSkillInfo();
		}
		else if( m_bEquipCreateBtn )
		{
			m_bEquipCreateBtn = false;
			ShowMultiRoom();
		}
		else if( m_bEquipJoinBtn )
		{
			m_bEquipJoinBtn = false;
			ShowMultiRoom();
		}
	}

	void OnMultiEquipBackBtn()
	{
		m_bEquipBackBtn = true;

		m_kDialogMultiEquip.HideAni();
	}

	/// <summary>
	/// Room creation after checks. The stamina check runs only once the multiplayer tutorial is
	/// done; a shortfall opens the buy-stamina dialog, which comes back through
	/// OnFinishedBuyStaminaHideAni.
	/// </summary>
	public void OnMultiCreateBtn()
	{
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial )
		{
			AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData( m_kMultiRoomData.m_iStageIndex );
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina < kStage.m_iUseStamina )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
				MonoSingletonPersistent<AfBuyStamina>.Instance.SetHideAniDelegate( OnFinishedBuyStaminaHideAni );
				MonoSingletonPersistent<AfBuyStamina>.Instance.ShowDungeonBuyStamina();
				
				return;
			}
		}

		int iPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		int iCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost( iPage );
		// The total cost of the equipped page may not exceed the character's cost limit: cost 55
		// against a limit of 50 shows message 10251 and stops.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost < iCost )
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10251 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			
			return;
		}

		// The flag is set before the request so that the equipment hide triggered by
		// SetupMyRoomUserData opens the room.
		m_bEquipCreateBtn = true;
		SendCreateMultiRoomID();
	}

	/// <summary>
	/// Joining has no stamina or cost check here. The page change and the join request are started
	/// as two separate coroutines, and neither waits for the other.
	/// </summary>
	void OnMultiJoinBtn()
	{
		m_bEquipJoinBtn = true;

		StartCoroutine( m_kProtocol.SendChangeEquipPage( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() ) );
		StartCoroutine( SendGameServerJoinMultiRoom() );
	}

	void OnFinishedBuyStaminaHideAni()
	{
		// Removes the overlay that OnMultiCreateBtn showed before opening the stamina dialog; if
		// stamina is still short, the player stays on the equipment dialog.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

		AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData( m_kMultiRoomData.m_iStageIndex );
		// Uses the same stamina figure as OnMultiCreateBtn, which then checks the cost and creates
		// the room.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina >= kStage.m_iUseStamina )
		{
			OnMultiCreateBtn();
		}
	}

	void OnMultiOptionBtn()
	{
		// The option dialog always opens with the open setting true, whatever was chosen before;
		// the choice arrives through OnMultiOptionOkBtn.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		ShowMultiOption( true );
	}

	void OnMultiSkillInfo()
	{
		m_bEquipSkillBtn = true;
		m_kDialogMultiEquip.HideAni();
	}

	/// <summary>
	/// Fills the shared skill info dialog with six entries in a fixed order (pet 1, pet 2, weapon,
	/// head, body, pants) taken from the current equipment page, then animates it in. The hide
	/// callback returns to equipment.
	/// </summary>
	void ShowSkillInfo()
	{		
		AfDialogSkillInfo kDialog = m_kMainLogic.m_kDialogSkillInfo;
		if( kDialog == null )
		{
			return;
		}

		kDialog.SetActive( true );
		kDialog.SetUp();

		kDialog.HideAniDelegates( OnFinishedSkillInfoHideAni );

		//---------------------------------
		List<long> kList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() );

		AfPetData kPet_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1] );

		// Each entry takes up to two skills, from positions 0 and 1 of the skill list. A skill
		// missing from the skill table leaves that skill line as the entry's default.
		AfDialogSkillInfo.AfInfo kInfo_1 = new AfDialogSkillInfo.AfInfo();
		kInfo_1.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1;
		if( kPet_1 is AfPetData )
		{
			kInfo_1.kIconName = kPet_1.m_kIconName;
			kInfo_1.kIconBgName = kPet_1.m_kIconBgName;
			kInfo_1.iGrade = kPet_1.m_iGradeType;
			kInfo_1.iElement = kPet_1.m_iAttributeTypeList[0];
			if( 0 < kPet_1.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_1.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_1.bNoSkill_1 = false;
					kInfo_1.kSkillName_1 = kSkill.kName;
					kInfo_1.iLv_1 = kPet_1.m_kSkillList[0].iLv;
					kInfo_1.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_1.kSkillDesc_1 = kSkill.kDesc;
				}
			}

			if( 1 < kPet_1.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_1.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_1.bNoSkill_2 = false;
					kInfo_1.kSkillName_2 = kSkill.kName;
					kInfo_1.iLv_2 = kPet_1.m_kSkillList[1].iLv;
					kInfo_1.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_1.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			// An empty pet slot is marked as not equipped; for items, a base item is marked the
			// same way.
			kInfo_1.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_1 );

		AfPetData kPet_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Pet_2] );

		AfDialogSkillInfo.AfInfo kInfo_2 = new AfDialogSkillInfo.AfInfo();
		kInfo_2.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_2;
		if( kPet_2 is AfPetData )
		{
			kInfo_2.kIconName = kPet_2.m_kIconName;
			kInfo_2.kIconBgName = kPet_2.m_kIconBgName;
			kInfo_2.iGrade = kPet_2.m_iGradeType;
			kInfo_2.iElement = kPet_2.m_iAttributeTypeList[0];
			if( 0 < kPet_2.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_2.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_2.bNoSkill_1 = false;
					kInfo_2.kSkillName_1 = kSkill.kName;
					kInfo_2.iLv_1 = kPet_2.m_kSkillList[0].iLv;
					kInfo_2.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_2.kSkillDesc_1 = kSkill.kDesc;
				}
			}

			if( 1 < kPet_2.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_2.m_kSkillList[1].iIndex;


				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_2.bNoSkill_2 = false;
					kInfo_2.kSkillName_2 = kSkill.kName;
					kInfo_2.iLv_2 = kPet_2.m_kSkillList[1].iLv;
					kInfo_2.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_2.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_2.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_2 );

		AfItemData kWeapon = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Weapon] );
		bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeapon.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_3 = new AfDialogSkillInfo.AfInfo();
		kInfo_3.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Weapon;
		if( kWeapon is AfItemData && !bBase )
		{
			kInfo_3.kIconName = kWeapon.m_kIconName;
			kInfo_3.kIconBgName = kWeapon.m_kIconBgName;
			kInfo_3.iGrade = kWeapon.m_iGradeType;
			kInfo_3.iElement = kWeapon.m_iAttributeTypeList[0];
			if( 0 < kWeapon.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kWeapon.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_3.bNoSkill_1 = false;
					kInfo_3.kSkillName_1 = kSkill.kName;
					kInfo_3.iLv_1 = kWeapon.m_kSkillList[0].iLv;
					kInfo_3.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_3.kSkillDesc_1 = kSkill.kDesc;
				}
			}

			if( 1 < kWeapon.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kWeapon.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_3.bNoSkill_2 = false;
					kInfo_3.kSkillName_2 = kSkill.kName;
					kInfo_3.iLv_2 = kWeapon.m_kSkillList[1].iLv;
					kInfo_3.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_3.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_3.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_3 );

		AfItemData kHead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Head] );
		bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHead.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_4 = new AfDialogSkillInfo.AfInfo();
		kInfo_4.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Head;
		if( kHead is AfItemData && !bBase )
		{
			kInfo_4.kIconName = kHead.m_kIconName;
			kInfo_4.kIconBgName = kHead.m_kIconBgName;
			kInfo_4.iGrade = kHead.m_iGradeType;
			if( 0 < kHead.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kHead.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_4.bNoSkill_1 = false;
					kInfo_4.kSkillName_1 = kSkill.kName;
					kInfo_4.iLv_1 = kHead.m_kSkillList[0].iLv;
					kInfo_4.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_4.kSkillDesc_1 = kSkill.kDesc;
				}
			}
			if( 1 < kHead.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kHead.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_4.bNoSkill_2 = false;
					kInfo_4.kSkillName_2 = kSkill.kName;
					kInfo_4.iLv_2 = kHead.m_kSkillList[1].iLv;
					kInfo_4.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_4.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_4.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_4 );

		AfItemData kBody = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Body] );
		bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBody.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_5 = new AfDialogSkillInfo.AfInfo();
		kInfo_5.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Body;
		if( kBody is AfItemData && !bBase )
		{
			kInfo_5.kIconName = kBody.m_kIconName;
			kInfo_5.kIconBgName = kBody.m_kIconBgName;
			kInfo_5.iGrade = kBody.m_iGradeType;

			if( 0 < kBody.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kBody.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_5.bNoSkill_1 = false;
					kInfo_5.kSkillName_1 = kSkill.kName;
					kInfo_5.iLv_1 = kBody.m_kSkillList[0].iLv;
					kInfo_5.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_5.kSkillDesc_1 = kSkill.kDesc;
				}
			}
			if( 1 < kBody.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kBody.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_5.bNoSkill_2 = false;
					kInfo_5.kSkillName_2 = kSkill.kName;
					kInfo_5.iLv_2 = kBody.m_kSkillList[1].iLv;
					kInfo_5.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_5.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_5.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_5 );

		AfItemData kPants = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kList[(int)AfEquipPosition_Type.E_Weapon_Equip_Pants] );
		bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPants.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_6 = new AfDialogSkillInfo.AfInfo();
		kInfo_6.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Pants;
		if( kPants is AfItemData && !bBase )
		{
			kInfo_6.kIconName = kPants.m_kIconName;
			kInfo_6.kIconBgName = kPants.m_kIconBgName;
			kInfo_6.iGrade = kPants.m_iGradeType;

			if( 0 < kPants.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPants.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_6.bNoSkill_1 = false;
					kInfo_6.kSkillName_1 = kSkill.kName;
					kInfo_6.iLv_1 = kPants.m_kSkillList[0].iLv;
					kInfo_6.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_6.kSkillDesc_1 = kSkill.kDesc;
				}
			}
			if( 1 < kPants.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPants.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_6.bNoSkill_2 = false;
					kInfo_6.kSkillName_2 = kSkill.kName;
					kInfo_6.iLv_2 = kPants.m_kSkillList[1].iLv;
					kInfo_6.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_6.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_6.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_6 );

		kDialog.ShowAni();
	}

	/// <summary>
	/// Rebuilds the equipment dialog with the same master flag, so pages, stats and handlers are
	/// all set again.
	/// </summary>
	void OnFinishedSkillInfoHideAni()
	{
		m_kMainLogic.m_kDialogSkillInfo.SetActive( false );
		ShowMultiEquip( m_bMaster );
	}

	/// <summary>
	/// The inventory page is changed locally first, so the GetEquipPage calls below and in
	/// SetEquipCharInfo already see the new page; the server is then told in a coroutine that is
	/// not awaited.
	/// </summary>
	void OnMultiFinishedPageDrag( int a_iEquipPage )
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipPage( a_iEquipPage );

		if( m_kDialogMultiEquip != null )
		{
			int iCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() );
			m_kDialogMultiEquip.SetCost( iCost, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost );

			m_kDialogMultiEquip.SetEquipPage( a_iEquipPage );
		}

		StartCoroutine( m_kProtocol.SendChangeEquipPage(a_iEquipPage) );

		SetEquipCharInfo();
	}

	/// <summary>
	/// Pet icons remember the pet's GUID, and other slots remember the slot index for GetEquipItem.
	/// Only the second pet slot is null-checked before use, and base items open nothing.
	/// </summary>
	void OnMultiEquipIconBtn( int a_iIndex )
	{
		if( a_iIndex == (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1 )
		{
			if( m_kDialogMultiEquip != null )
			{
				m_bEquipPetBtn = true;
				m_lEquipPetGuid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1().m_lGuid;
				m_kDialogMultiEquip.HideAni();
			}
		}
		else if( a_iIndex == (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_2 )
		{
			AfPetData kPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
			if( m_kDialogMultiEquip != null && kPet != null )
			{
				m_bEquipPetBtn = true;
				m_lEquipPetGuid = kPet.m_lGuid;
				m_kDialogMultiEquip.HideAni();
			}
		}
		else
		{
			AfItemData kItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( a_iIndex );
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kItem.m_iIndex );
			if( !bBase )
			{
				m_bEquipIconBtn = true;
				m_iEquipIconIndex = a_iIndex;
				m_kDialogMultiEquip.HideAni();
			}
		}
	}

	void ShowMultiOption( bool a_bOpen )
	{
		m_kDialogMultiOption.SetActive( true );
		m_kDialogMultiOption.SetOpen( a_bOpen );
		m_kDialogMultiOption.OkBtnDelegates( OnMultiOptionOkBtn );
		m_kDialogMultiOption.ShowAni();
	}

	/// <summary>
	/// Stores the option choice for the next create request.
	/// </summary>
	void OnMultiOptionOkBtn( bool a_bOpen )
	{
		m_bCreateRoomOption = a_bOpen;
	}

	/// <summary>
	/// Shows loading while the protocol asks for a room id for the chosen stage, the equipment page
	/// and the open option; the reply arrives in RetCreateMultiRoomID.
	/// </summary>
	void SendCreateMultiRoomID()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading2();

		int iPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		StartCoroutine( m_kProtocol.SendCreateMultiRoomID( m_kMultiRoomData.m_iStageIndex, iPage, m_bCreateRoomOption ) );
	}

	/// <summary>
	/// Reply to the room-id request. It resets the members, stores the room as this player's room
	/// with master true, and starts the socket side of creation.
	/// </summary>
	public void RetCreateMultiRoomID( int a_iRoomId, int a_iStageIndex, string a_kServerType )
	{
		m_kUserDataCombiner.RemoveAll();
		m_kMultiRoomData.m_kUserMap.Clear();

		m_kMultiRoomData.m_iRoomID = a_iRoomId;
		m_kMultiRoomData.m_iStageIndex = a_iStageIndex;
		m_kMultiRoomData.m_kServerType = a_kServerType;
		m_kMultiRoomData.m_bMaster = true;


		StartCoroutine ( SendCreateMultiRoom() );
	}

	/// <summary>
	/// SendCreateRoom takes no arguments, so the room and stage ids are set on the processor before
	/// the connection is made.
	/// </summary>
	IEnumerator SendCreateMultiRoom()
	{
		if( m_SocketProcessor == null )
		{
			m_SocketProcessor = MonoSingletonPersistent<ClientSocketProcess>.Instance;
		}
		m_SocketProcessor.m_room_id = m_kMultiRoomData.m_iRoomID;
		m_SocketProcessor.m_stage_id = m_kMultiRoomData.m_iStageIndex;

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading2();

		yield return StartCoroutine( WaitingConnection() );

		// If WaitingConnection failed it has already hidden the loading indicator and shown a
		// message, so nothing more is done here.
		if( m_SocketProcessor.getState() == ClientSocketProcess.eSessionState.eConnected )
		{
			m_SocketProcessor.SendCreateRoom();

			yield return StartCoroutine(WaitForCreateRoom());
		}
	}


    /// <summary>
    /// Opens the room dialog for the current room. The stage gives the zone whose element icon is
    /// shown, and the room id is shown as the code to share.
    /// </summary>
    public void ShowMultiRoom()
	{        
		m_kMainLogic.m_eSceneType = AfDungeonListLogic.eDungeonType.eMultiRoom;

		AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData( m_kMultiRoomData.m_iStageIndex );
		AfZoneData kZone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData( kStage.m_iZoneIndex );

		m_kDialogMultiRoom.SetActive( true );
		m_kDialogMultiRoom.SetUp();
		m_kDialogMultiRoom.ResetUserInfo();

		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 285 );
		m_kDialogMultiRoom.SetTitleName( kTitle );

		m_kDialogMultiRoom.SetElement( kZone.m_kElementIcon );

		m_kDialogMultiRoom.SetCode( m_kMultiRoomData.m_iRoomID );

		m_kDialogMultiRoom.SetMaster( m_kMultiRoomData.m_bMaster );

		m_kDialogMultiRoom.ShowAniDelegates( OnFinishedMultiRoomShowAni );
		m_kDialogMultiRoom.BackBtnDelegates( OnMultiRoomBackBtn );
		m_kDialogMultiRoom.HideAniDelegates( OnFinishedMultiRoomHideAni );
		m_kDialogMultiRoom.IconBtnDelegates( OnMultiRoomIconBtn );
		// The out button and the back button share one handler, which disconnects the socket
		// before closing.
		m_kDialogMultiRoom.OutBtnDelegates( OnMultiRoomBackBtn );
		m_kDialogMultiRoom.StartBtnDelegates( OnMultiRoomStartBtn );
        
		// Members already in the map are drawn before the dialog animates in; members who arrive
		// later are drawn by SetupRoomUserData.
		SetMultiRoomUserInfo();

		m_kDialogMultiRoom.ShowAni();
	}

	/// <summary>
	/// Draws each member's slot: pet and equipment icons, levels and plus counts, with total HP and
	/// attack. A base item adds its stats but shows no icon, which is decided by comparing it with
	/// the base item index for slots 0 to 3.
	/// </summary>
	public void SetMultiRoomUserInfo()
	{
		// When the member count has changed, every slot is cleared first, so that a slot whose
		// member left is not left drawn.
		if( m_iBeforUserCount != m_kMultiRoomData.m_kUserMap.Count )
		{
			m_kDialogMultiRoom.ResetUserInfo();
		}

		foreach( KeyValuePair<int,AfMultiRoomUserData> pair in m_kMultiRoomData.m_kUserMap )
		{
			AfMultiRoomUserData kUserData = pair.Value;

			AfMultiUserInfoInfo kInfo = new AfMultiUserInfoInfo();
			kInfo.m_iIndex = pair.Key;

			if( kUserData.m_kPetData_1 != null )
			{
				kInfo.m_kPetIconName		= kUserData.m_kPetData_1.m_kIconName;
				kInfo.m_kPetIconBGName		= kUserData.m_kPetData_1.m_kIconBgName;
				kInfo.m_iPetAttribute		= kUserData.m_kPetData_1.m_iAttributeTypeList[0];
				kInfo.m_iPetLv				= kUserData.m_kPetData_1.m_iLv;
				// A pet's plus count is the sum of its attack, critical and HP plus levels: 2 + 1
				// + 3 shows 6.
				kInfo.m_iPetPlusCount		= kUserData.m_kPetData_1.m_iPlusAttack + kUserData.m_kPetData_1.m_iPlusCritcal + kUserData.m_kPetData_1.m_iPlusHp;
				int iBasePetHp				= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1, kUserData.m_kPetData_1.m_iGradeType, ePlusType.eHP, kUserData.m_kPetData_1.m_iPlusHp );
				// HP is built up across pets, head, body and pants as each piece's own HP plus the
				// plus-table HP for its grade and plus level. A head with 100 HP and 20 from the
				// table and a body with 150 and 0 add 270.
				kInfo.m_iHp					+= kUserData.m_kPetData_1.m_iAddCharHp + iBasePetHp;
			}

			if( kUserData.m_kPetData_2 != null )
			{
				int iPetHp					= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1, kUserData.m_kPetData_2.m_iGradeType, ePlusType.eHP, kUserData.m_kPetData_2.m_iPlusHp );
				kInfo.m_iHp					+= kUserData.m_kPetData_2.m_iAddCharHp + iPetHp;
			}

			if( kUserData.m_kWeaponData != null )
			{
				if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItemIndex( 0 ) != kUserData.m_kWeaponData.m_iIndex )
				{
					kInfo.m_kWeponIconName		= kUserData.m_kWeaponData.m_kIconName;
					kInfo.m_kWeponIconBGName	= kUserData.m_kWeaponData.m_kIconBgName;
					kInfo.m_iWeponLv			= kUserData.m_kWeaponData.m_iLv;
					kInfo.m_iWeponPlusCount		= kUserData.m_kWeaponData.m_iPlusAttack + kUserData.m_kWeaponData.m_iPlusCritcal;
					kInfo.m_iWeponAttribute		= kUserData.m_kWeaponData.m_iAttributeTypeList[0];
				}
				// Attack is set, not added: the weapon's attack plus the plus-table attack for its
				// equipment type, grade and attack plus level.
				int iWeaponAttack				= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kUserData.m_kWeaponData.m_iEquipType, kUserData.m_kWeaponData.m_iGradeType, ePlusType.eAttack, kUserData.m_kWeaponData.m_iPlusAttack );
				kInfo.m_iAttack					= kUserData.m_kWeaponData.m_iAttack + iWeaponAttack;
			} 

			if( kUserData.m_kHeadData != null )
			{
				if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItemIndex( 1 ) != kUserData.m_kHeadData.m_iIndex )
				{
					kInfo.m_kHeadIconName		= kUserData.m_kHeadData.m_kIconName;
					kInfo.m_kHeadIconBGName		= kUserData.m_kHeadData.m_kIconBgName;
					kInfo.m_iHeadLv				= kUserData.m_kHeadData.m_iLv;
					kInfo.m_iHeadPlusCount		= kUserData.m_kHeadData.m_iPlusHp;
				}
				int iHeadHp					= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)AfEquipPosition_Type.E_Weapon_Equip_Head, kUserData.m_kHeadData.m_iGradeType, ePlusType.eHP, kUserData.m_kHeadData.m_iPlusHp );
				kInfo.m_iHp					+= kUserData.m_kHeadData.m_iHp + iHeadHp;
			}

			if( kUserData.m_kBodyData != null )
			{
				if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItemIndex( 2 ) != kUserData.m_kBodyData.m_iIndex )
				{
					kInfo.m_kBodyIconName		= kUserData.m_kBodyData.m_kIconName;
					kInfo.m_kBodyIconBGName		= kUserData.m_kBodyData.m_kIconBgName;
					kInfo.m_iBodyLv				= kUserData.m_kBodyData.m_iLv;
					kInfo.m_iBodyPlusCount		= kUserData.m_kBodyData.m_iPlusHp;
				}

				int iBodyHp					= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)AfEquipPosition_Type.E_Weapon_Equip_Body, kUserData.m_kBodyData.m_iGradeType, ePlusType.eHP, kUserData.m_kBodyData.m_iPlusHp );
				kInfo.m_iHp					+= kUserData.m_kBodyData.m_iHp + iBodyHp;
			}
			

			if( kUserData.m_kPantsData != null )
			{
				if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItemIndex( 3 ) != kUserData.m_kPantsData.m_iIndex )
				{
					kInfo.m_kPantsIconName		= kUserData.m_kPantsData.m_kIconName;
					kInfo.m_kPantsIconBGName	= kUserData.m_kPantsData.m_kIconBgName;
					kInfo.m_iPantsLv			= kUserData.m_kPantsData.m_iLv;
					kInfo.m_iPantsPlusCount		= kUserData.m_kPantsData.m_iPlusHp;
				}
				int iPantsHp				= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)AfEquipPosition_Type.E_Weapon_Equip_Pants, kUserData.m_kPantsData.m_iGradeType, ePlusType.eHP, kUserData.m_kPantsData.m_iPlusHp );
				kInfo.m_iHp					+= kUserData.m_kPantsData.m_iHp + iPantsHp;
			}
			//width아이템으로 착용시
			else if( 40000 <= kUserData.m_kBodyData.m_iIndex )
			{
				kInfo.m_kPantsIconName		= kUserData.m_kBodyData.m_kIconName;
				kInfo.m_kPantsIconBGName	= kUserData.m_kBodyData.m_kIconBgName;
				kInfo.m_iPantsLv			= 0;
				kInfo.m_iPantsPlusCount		= 0;
			}

			kInfo.m_kUserName			= kUserData.m_kName;
			kInfo.m_iUserLv				= kUserData.m_iRank;

			m_kDialogMultiRoom.SetMultiUserInfo( pair.Key, kInfo );
		}

		// Remembered so that the next call can tell whether members joined or left.
		m_iBeforUserCount = m_kMultiRoomData.m_kUserMap.Count;
	}

	/// <summary>
	/// Disconnects first, which makes the socket call OnDisconnectedServer and remove the handlers,
	/// and then closes the dialog; with no flag set, the hide callback clears the members.
	/// </summary>
	public void OnMultiRoomBackBtn()
	{
		if( m_SocketProcessor != null )
		{
			m_SocketProcessor.Disconnect();
		}

		m_kDialogMultiRoom.HideAni();
	}
	/// <summary>
	/// The loading indicator is kept while WaitingConnection is still retrying. Every handler is
	/// removed, so WaitingConnection adds them again before each new connect.
	/// </summary>
	void OnDisconnectedServer()
	{
		if( m_bConnectTrying == false )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();
		}

		RemoveSocketEvents();
	}

	/// <summary>
	/// Called when a member leaves. Slot 0 leaving closes the room for this client exactly as the
	/// back button does; any other slot is removed from the map and the combiner and redrawn if the
	/// room is visible. An unknown slot is only logged.
	/// </summary>
	public void RetRequestExitRoom( short slot )
	{
		MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "RetRequestExitRoom", new object[] { slot });

		AfMultiRoomUserData kUser;
		if( m_kMultiRoomData.m_kUserMap.TryGetValue( slot, out kUser ) )
		{
			if( slot == 0 )
			{
				OnMultiRoomBackBtn();
			}
			else
			{
				RemoveMultiRoomUser( slot );
				m_kUserDataCombiner.Remove( slot );

				if( m_kDialogMultiRoom.gameObject.activeSelf )
				{
					SetMultiRoomUserInfo();
				}
			}
		}
		else
		{
			MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "RetRequestExitRoom - NOT FOUND USER!!", new object[] { slot });
		}
	}

	/// <summary>
	/// Lets the tutorial continue once the room has animated in, but only while guide 9 is showing.
	/// </summary>
	void OnFinishedMultiRoomShowAni()
	{
		if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial && m_kMainLogic.m_kTutorialMultiLogic.m_bShowGuide_9 == true )
		{
			m_kMainLogic.m_kTutorialMultiLogic.OnFinishedMultiRoomShowAni();
		}
	}

	/// <summary>
	/// Routes on what closed the room: a member icon opens that member's gear view, a failed start
	/// returns to the menu with the members kept, and any other close clears the members and
	/// returns a master to the stage list or a joiner to the menu.
	/// </summary>
	void OnFinishedMultiRoomHideAni()
	{
		m_kDialogMultiRoom.SetActive( false );

		if( m_bMultiRoomIcon )
		{
			m_bMultiRoomIcon = false;
			ShowUserInfo();
		}
		else if( m_bBattleStartFail )
		{
			m_bBattleStartFail = false;
			ShowMenu();
		}
		else
		{
			m_kMultiRoomData.m_kUserMap.Clear();

			if( m_kMultiRoomData.m_bMaster )
			{
				ShowMultiStageList();
			}
			else
			{
				ShowUI();
			}
		}
	}

	/// <summary>
	/// The dialog passes the member's slot key as the index, and the gear and pet views look it up
	/// in the map.
	/// </summary>
	void OnMultiRoomIconBtn( int a_iIndex )
	{
		m_kDialogMultiRoom.HideAni();

		m_bMultiRoomIcon = true;
		m_iMultiRoomIconIndex = a_iIndex;
	}

	/// <summary>
	/// Shows the selected member's first pet. The slot must still be in the map, because the
	/// indexer is used directly. The equip and like handlers are cleared so those buttons do
	/// nothing for another player's pet.
	/// </summary>
	void ShowPetInfo()
	{
		AfMultiRoomUserData kUser = m_kMultiRoomData.m_kUserMap[ m_iMultiRoomIconIndex ];
		
		m_kMainLogic.ShowPetInfo( kUser.m_kPetData_1, kUser.m_kName, 0, true );

		AfDialogPetInfo kDialog = m_kMainLogic.m_kDialogPetInfo;

		kDialog.FinishedShowAniDeletes( null );
		kDialog.EquipBtnDeletes( null );
		kDialog.LikeBtnDeletes( null );
		kDialog.UnLikeBtnDeletes( null ); 
		kDialog.FinishedHideAniDeletes( OnFinishedPetInfoHideAni );

		kDialog.BackBtnDeletes( OnPetInfoBack );
		kDialog.OkBtnDeletes( OnPetInfoBack );
		kDialog.PlayerInfoBtnDeletes( OnFrindPlayerInfo );

	}

	/// <summary>
	/// Leaves m_bUserInfoBtn false, so the hide callback returns to the room.
	/// </summary>
	void OnPetInfoBack()
	{
		AfDialogPetInfo kDialog = m_kMainLogic.m_kDialogPetInfo;
		kDialog.HidePositionAni();
		m_kMainLogic.HidePetMannequin();
	}

	/// <summary>
	/// The player info button goes to the gear view only if the member is still in the room;
	/// otherwise message 10300 is shown and the pet view stays open.
	/// </summary>
	void OnFrindPlayerInfo()
	{
		if( m_kMultiRoomData.m_kUserMap.ContainsKey( m_iMultiRoomIconIndex ) )
		{
			m_bUserInfoBtn = true;

			AfDialogPetInfo kDialog = m_kMainLogic.m_kDialogPetInfo;
			kDialog.HidePositionAni();
			m_kMainLogic.HidePetMannequin();
		}
		else
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10300 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
		}
	}

	void OnFinishedPetInfoHideAni()
	{
		AfDialogPetInfo kDialog = m_kMainLogic.m_kDialogPetInfo;
		kDialog.SetActive( false );

		if( m_bUserInfoBtn )
		{
			m_bUserInfoBtn = false;
			ShowUserInfo();
		}
		else
		{
			ShowMultiRoom();
		}
	}

	/// <summary>
	/// Opens the friend equipment dialog for the selected member and starts loading the member's
	/// mannequin. The loading overlay stays up, and the friend cameras stay off, until Update sees
	/// the load finish.
	/// </summary>
	public void ShowUserInfo()
	{
		AfDialogFriendEquip kDialog = m_kMainLogic.m_kDialogFriendEquip;

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();

		kDialog.SetActive( true );
		kDialog.SetUp();
		// These three handlers are bound by method name and must keep those names; the skill info
		// handler is a direct delegate.
		kDialog.HideAniDelegates( gameObject, "OnFinishedFriendEquipHideAni" );
		kDialog.BackBtnDelegates( gameObject, "OnFriendEquipBackBtn" );
		kDialog.BackPetInfoBtnDelegates( gameObject, "OnFriendEquipPetInfoBtn" );
		kDialog.SkillInfoDelegates( OnFriendEquipSkillInfo );
        
		SetFriendEquipInfo();
		SetFriendEquipCharInfo();
		ShowFriendMannequin();

		m_kMainLogic.m_kFriendCamera.SetActive( false );
		m_kMainLogic.m_kFriendZoomCamera.SetActive( false );

		kDialog.ShowAni();
	}

	/// <summary>
	/// Same layout as SetEquipInfo, but it reads the member's record instead of the inventory. Plus
	/// counts are the sum of the record's attack, critical and HP plus levels.
	/// </summary>
	void SetFriendEquipInfo()
	{
		AfDialogFriendEquip kDialog = m_kMainLogic.m_kDialogFriendEquip;
		AfMultiRoomUserData kUser = m_kMultiRoomData.m_kUserMap[m_iMultiRoomIconIndex];

		AfEquipPageInfo kInfo = new AfEquipPageInfo();

		AfPetData kPet_1 = kUser.m_kPetData_1;
		if( kPet_1 is AfPetData )
		{
			kInfo.kPetIconName_1 = kPet_1.m_kIconName;
			kInfo.kPetIconBgName_1 = kPet_1.m_kIconBgName;
			kInfo.iPetGrade_1 = kPet_1.m_iGradeType;
			kInfo.iPetElement_1 = kPet_1.m_iAttributeTypeList[0];
			int iPlusCount = kPet_1.m_iPlusAttack + kPet_1.m_iPlusHp + kPet_1.m_iPlusCritcal;
			if( 0 < iPlusCount )
			{
				kInfo.kPetPlusCount_1 = "+" + iPlusCount.ToString();
			}
			kInfo.kPetLv_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPet_1.m_iLv, kPet_1.m_iMaxLv );
		}

		AfPetData kPet_2 = kUser.m_kPetData_2;
		if( kPet_2 is AfPetData )
		{
			kInfo.kPetIconName_2 = kPet_2.m_kIconName;
			kInfo.kPetIconBgName_2 = kPet_2.m_kIconBgName;
			kInfo.iPetGrade_2 = kPet_2.m_iGradeType;
			kInfo.iPetElement_2 = kPet_2.m_iAttributeTypeList[0];
			int iPlusCount = kPet_2.m_iPlusAttack + kPet_2.m_iPlusHp + kPet_2.m_iPlusCritcal;
			if( 0 < iPlusCount )
			{
				kInfo.kPetPlusCount_2 = "+" + iPlusCount.ToString();
			}
			kInfo.kPetLv_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPet_2.m_iLv, kPet_2.m_iMaxLv );
		}

		AfItemData kWeapon = kUser.m_kWeaponData;
		if( kWeapon is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeapon.m_iIndex );
			if( !bBase )
			{
				kInfo.kWeaponIconName = kWeapon.m_kIconName;
				kInfo.kWeaponIconBgName = kWeapon.m_kIconBgName;
				kInfo.iWeaponGrade = kWeapon.m_iGradeType;
				kInfo.iWeaponElement = kWeapon.m_iAttributeTypeList[0];
				int iPlusCount = kWeapon.m_iPlusAttack + kWeapon.m_iPlusCritcal + kWeapon.m_iPlusHp;
				if( 0 < iPlusCount )
				{
					kInfo.kWeaponPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kWeaponLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kWeapon.m_iLv, kWeapon.m_iMaxLv );
			}
		}

		AfItemData kHead = kUser.m_kHeadData;
		if( kHead is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHead.m_iIndex );
			if( !bBase )
			{
				kInfo.kHeadIconName = kHead.m_kIconName;
				kInfo.kHeadIconBgName = kHead.m_kIconBgName;
				kInfo.iHeadGrade = kHead.m_iGradeType;
				int iPlusCount = kHead.m_iPlusAttack + kHead.m_iPlusCritcal + kHead.m_iPlusHp;
				if( 0 < iPlusCount )
				{
					kInfo.kHeadPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kHeadLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kHead.m_iLv, kHead.m_iMaxLv );
			}
		}

		AfItemData kBody = kUser.m_kBodyData;
		if( kBody is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBody.m_iIndex );
			if( !bBase )
			{
				kInfo.kBodyIconName = kBody.m_kIconName;
				kInfo.kBodyIconBgName = kBody.m_kIconBgName;
				kInfo.iBodyGrade = kBody.m_iGradeType;
				int iPlusCount = kBody.m_iPlusAttack + kBody.m_iPlusCritcal + kBody.m_iPlusHp;
				if( 0 < iPlusCount )
				{
					kInfo.kBodyPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kBodyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kBody.m_iLv, kBody.m_iMaxLv );
			}
		}

		AfItemData kPants = kUser.m_kPantsData;
		if( kPants is AfItemData )
		{
			bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPants.m_iIndex );
			if( !bBase )
			{
				kInfo.kPantsIconName = kPants.m_kIconName;
				kInfo.kPantsIconBgName = kPants.m_kIconBgName;
				kInfo.iPantsGrade = kPants.m_iGradeType;
				int iPlusCount = kPants.m_iPlusAttack + kPants.m_iPlusCritcal + kPants.m_iPlusHp;
				if( 0 < iPlusCount )
				{
					kInfo.kPantsPlusCount = "+" + iPlusCount.ToString();
				}
				kInfo.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPants.m_iLv, kPants.m_iMaxLv );
			}
		}
		else if( 40000 <= kBody.m_iIndex )
		{
			kInfo.kPantsIconName = kBody.m_kIconName;
			kInfo.kPantsIconBgName = kBody.m_kIconBgName;			
			kInfo.iPantsGrade = kBody.m_iGradeType;			
		}

		kDialog.SetEquipInfo( kInfo );
	}

	/// <summary>
	/// Works out the member's stats from the record: HP from head, body, pants and both pets;
	/// attack and critical from the weapon; and the summed equipment cost against the member's cost
	/// limit.
	/// </summary>
	void SetFriendEquipCharInfo()
	{
		AfDialogFriendEquip kDialog = m_kMainLogic.m_kDialogFriendEquip;
		AfMultiRoomUserData kUser = m_kMultiRoomData.m_kUserMap[m_iMultiRoomIconIndex];

		kDialog.ResetValus();

		int iHp = 0;

		List< AfItemData > kItemList = new List< AfItemData >();
		kItemList.Add( kUser.m_kHeadData );
		kItemList.Add( kUser.m_kBodyData );
		kItemList.Add( kUser.m_kPantsData );
		for( int i = 0 ; i < kItemList.Count ; ++i )
		{
			AfItemData kItem = kItemList[i];
			if( kItem == null )
			{
				continue;
			}
			// Each worn item's HP is added to its plus-table HP for that item's own equipment
			// type; null slots are skipped.
			int iBaseHp = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kItem.m_iEquipType, kItem.m_iGradeType, ePlusType.eHP, kItem.m_iPlusHp );
			iHp += kItem.m_iHp + iBaseHp;
		}

		List< AfPetData > kPetList = new List< AfPetData >();
		kPetList.Add( kUser.m_kPetData_1 );
		kPetList.Add( kUser.m_kPetData_2 );
		for( int i = 0 ; i < kPetList.Count ; ++i )
		{
			AfPetData kPet = kPetList[i];
			if( kPet == null )
			{
				continue;
			}
			// Both pets are looked up in the plus table under the first pet position.
			int iBaseHp = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1, kPet.m_iGradeType, ePlusType.eHP, kPet.m_iPlusHp );
			iHp += kPet.m_iAddCharHp + iBaseHp;
		}

		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 12 );			//HP
		kDialog.SetValus( 0, kName, iHp.ToString() );

		AfItemData kWeapon = kUser.m_kWeaponData;
		int iBaseAttack = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kWeapon.m_iEquipType, kWeapon.m_iGradeType, ePlusType.eAttack, kWeapon.m_iPlusAttack );
		int iAttack = kWeapon.m_iAttack + iBaseAttack;

		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 13 );
		kDialog.SetValus( 1, kName, iAttack.ToString() );

		// Critical is kept as a float, so the plus-table value is added without rounding before it
		// is shown.
		float iBaseCritical = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kWeapon.m_iEquipType, kWeapon.m_iGradeType, ePlusType.eCritical, kWeapon.m_iPlusCritcal );
		float fCritical = kWeapon.m_iCritcal + iBaseCritical;

		kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 15 );
		kDialog.SetValus( 2, kName, fCritical.ToString() );

		// Missing pieces count as 0: weapon 10, head 5, body 5, no pants and pets 8 and 0 give 28
		// against m_iMaxCost.
		int iWeaponCost = ( kUser.m_kWeaponData == null ) ? 0 : kUser.m_kWeaponData.m_iCost;
		int iHeadCost = ( kUser.m_kHeadData == null ) ? 0 : kUser.m_kHeadData.m_iCost;
		int iBodyCost = ( kUser.m_kBodyData == null ) ? 0 : kUser.m_kBodyData.m_iCost;
		int iLegsCost = ( kUser.m_kPantsData == null ) ? 0 : kUser.m_kPantsData.m_iCost;
		int iPetCost1 = ( kUser.m_kPetData_1 == null ) ? 0 : kUser.m_kPetData_1.m_iCost;
		int iPetCost2 = ( kUser.m_kPetData_2 == null ) ? 0 : kUser.m_kPetData_2.m_iCost;
		int iCurCost = iWeaponCost + iHeadCost + iBodyCost + iLegsCost + iPetCost1 + iPetCost2 ;
		kDialog.SetCost( iCurCost, kUser.m_iMaxCost );
	}

	/// <summary>
	/// The flag is set before the load starts, so that Update watches for completion. The mannequin
	/// is placed under the scene object named "3D_Object", which must exist.
	/// </summary>
	void ShowFriendMannequin()
	{
		m_bLoadFriendMannequin = true;

		AfMultiRoomUserData kUser = m_kMultiRoomData.m_kUserMap[m_iMultiRoomIconIndex];
		MonoSingleton<AfMannequinManager>.Instance.InitFriendMannequin( GameObject.Find( "3D_Object" ).transform, kUser.m_kHeadData, kUser.m_kBodyData, kUser.m_kPantsData, kUser.m_kWeaponData );
	}

	/// <summary>
	/// Turns both friend cameras off before the mannequin is released.
	/// </summary>
	void HideFriendMannequin()
	{
		m_kMainLogic.m_kFriendCamera.SetActive( false );
		m_kMainLogic.m_kFriendZoomCamera.SetActive( false );

		MonoSingleton<AfMannequinManager>.Instance.ReleaseFriendMannequin();
	}

	/// <summary>
	/// Polls every frame while a friend mannequin is loading; once the manager reports it finished,
	/// it hides the loading overlay and enables the normal friend camera, keeping the zoom camera
	/// off.
	/// </summary>
	void Update()
	{
		if( m_bLoadFriendMannequin && MonoSingleton<AfMannequinManager>.Instance.GetFinishFriendLoad() )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
			m_bLoadFriendMannequin = false;

			m_kMainLogic.m_kFriendCamera.SetActive( true );
			m_kMainLogic.m_kFriendZoomCamera.SetActive( false );
		}
	}

	void OnFriendEquipBackBtn()
	{
		m_bFriendEquipBackBtn = true;
		m_kMainLogic.m_kDialogFriendEquip.HideAni();
	}

	/// <summary>
	/// Moves on only if the member is still in the room; otherwise it shows message 10300 and
	/// stays.
	/// </summary>
	void OnFriendEquipPetInfoBtn()
	{
		if( m_kMultiRoomData.m_kUserMap.ContainsKey( m_iMultiRoomIconIndex ) )
		{
			m_bFriendEquipPetInfoBtn = true;
			m_kMainLogic.m_kDialogFriendEquip.HideAni();
		}
		else
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10300 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
		}
	}

	void OnFriendEquipSkillInfo()
	{
		if( m_kMultiRoomData.m_kUserMap.ContainsKey( m_iMultiRoomIconIndex ) )
		{
			m_bFriendEquipSkillInfo = true;
			m_kMainLogic.m_kDialogFriendEquip.HideAni();
		}
		else
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10300 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
		}
	}

	/// <summary>
	/// The mannequin is released on every close, so opening the gear view again loads it anew. With
	/// no flag set, nothing opens after the hide.
	/// </summary>
	void OnFinishedFriendEquipHideAni()
	{
		HideFriendMannequin();
		m_kMainLogic.m_kDialogFriendEquip.SetActive( false );

		if( m_bFriendEquipBackBtn )
		{
			m_bFriendEquipBackBtn = false;
			ShowMultiRoom();
		}
		else if( m_bFriendEquipPetInfoBtn )
		{
			m_bFriendEquipPetInfoBtn = false;
			ShowPetInfo();
		}
		else if( m_bFriendEquipSkillInfo )
		{
			m_bFriendEquipSkillInfo = false;
			ShowFriendSkillInfo();
		}
	}

	/// <summary>
	/// Same six-entry layout as ShowSkillInfo, but filled from the selected member's record;
	/// closing it returns to the member's gear view, which reloads the mannequin.
	/// </summary>
	void ShowFriendSkillInfo()
	{
		AfDialogSkillInfo kDialog = m_kMainLogic.m_kDialogSkillInfo;
		AfMultiRoomUserData kUser = m_kMultiRoomData.m_kUserMap[m_iMultiRoomIconIndex];

		kDialog.SetActive( true );
		kDialog.SetUp();

		kDialog.HideAniDelegates( OnFinishedFriendSkillInfo );

		//---------------------------------
		AfPetData kPet_1 = kUser.m_kPetData_1;

		AfDialogSkillInfo.AfInfo kInfo_1 = new AfDialogSkillInfo.AfInfo();
		kInfo_1.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_1;
		if( kPet_1 is AfPetData )
		{
			kInfo_1.kIconName = kPet_1.m_kIconName;
			kInfo_1.kIconBgName = kPet_1.m_kIconBgName;
			kInfo_1.iGrade = kPet_1.m_iGradeType;
			kInfo_1.iElement = kPet_1.m_iAttributeTypeList[0];
			if( 0 < kPet_1.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_1.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_1.bNoSkill_1 = false;
					kInfo_1.kSkillName_1 = kSkill.kName;
					kInfo_1.iLv_1 = kPet_1.m_kSkillList[0].iLv;
					kInfo_1.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_1.kSkillDesc_1 = kSkill.kDesc;
				}
			}

			if( 1 < kPet_1.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_1.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_1.bNoSkill_2 = false;
					kInfo_1.kSkillName_2 = kSkill.kName;
					kInfo_1.iLv_2 = kPet_1.m_kSkillList[1].iLv;
					kInfo_1.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_1.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_1.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_1 );

		AfPetData kPet_2 = kUser.m_kPetData_2;

		AfDialogSkillInfo.AfInfo kInfo_2 = new AfDialogSkillInfo.AfInfo();
		kInfo_2.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Pet_2;
		if( kPet_2 is AfPetData )
		{
			kInfo_2.kIconName = kPet_2.m_kIconName;
			kInfo_2.kIconBgName = kPet_2.m_kIconBgName;
			kInfo_2.iGrade = kPet_2.m_iGradeType;
			kInfo_2.iElement = kPet_2.m_iAttributeTypeList[0];
			if( 0 < kPet_2.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_2.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_2.bNoSkill_1 = false;
					kInfo_2.kSkillName_1 = kSkill.kName;
					kInfo_2.iLv_1 = kPet_2.m_kSkillList[0].iLv;
					kInfo_2.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_2.kSkillDesc_1 = kSkill.kDesc;
				}
			}

			if( 1 < kPet_2.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPet_2.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_2.bNoSkill_2 = false;
					kInfo_2.kSkillName_2 = kSkill.kName;
					kInfo_2.iLv_2 = kPet_2.m_kSkillList[1].iLv;
					kInfo_2.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_2.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_2.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_2 );

		AfItemData kWeapon = kUser.m_kWeaponData;
		bool bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeapon.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_3 = new AfDialogSkillInfo.AfInfo();
		kInfo_3.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Weapon;
		if( kWeapon is AfItemData && !bBase )
		{
			kInfo_3.kIconName = kWeapon.m_kIconName;
			kInfo_3.kIconBgName = kWeapon.m_kIconBgName;
			kInfo_3.iGrade = kWeapon.m_iGradeType;
			kInfo_3.iElement = kWeapon.m_iAttributeTypeList[0];
			if( 0 < kWeapon.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kWeapon.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_3.bNoSkill_1 = false;
					kInfo_3.kSkillName_1 = kSkill.kName;
					kInfo_3.iLv_1 = kWeapon.m_kSkillList[0].iLv;
					kInfo_3.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_3.kSkillDesc_1 = kSkill.kDesc;
				}
			}

			if( 1 < kWeapon.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kWeapon.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_3.bNoSkill_2 = false;
					kInfo_3.kSkillName_2 = kSkill.kName;
					kInfo_3.iLv_2 = kWeapon.m_kSkillList[1].iLv;
					kInfo_3.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_3.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_3.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_3 );

		AfItemData kHead = kUser.m_kHeadData;
		bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHead.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_4 = new AfDialogSkillInfo.AfInfo();
		kInfo_4.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Head;
		if( kHead is AfItemData && !bBase )
		{
			kInfo_4.kIconName = kHead.m_kIconName;
			kInfo_4.kIconBgName = kHead.m_kIconBgName;
			kInfo_4.iGrade = kHead.m_iGradeType;
			if( 0 < kHead.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kHead.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_4.bNoSkill_1 = false;
					kInfo_4.kSkillName_1 = kSkill.kName;
					kInfo_4.iLv_1 = kHead.m_kSkillList[0].iLv;
					kInfo_4.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_4.kSkillDesc_1 = kSkill.kDesc;
				}
			}
			if( 1 < kHead.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kHead.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_4.bNoSkill_2 = false;
					kInfo_4.kSkillName_2 = kSkill.kName;
					kInfo_4.iLv_2 = kHead.m_kSkillList[1].iLv;
					kInfo_4.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_4.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_4.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_4 );

		AfItemData kBody = kUser.m_kBodyData;
		bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBody.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_5 = new AfDialogSkillInfo.AfInfo();
		kInfo_5.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Body;
		if( kBody is AfItemData && !bBase )
		{
			kInfo_5.kIconName = kBody.m_kIconName;
			kInfo_5.kIconBgName = kBody.m_kIconBgName;
			kInfo_5.iGrade = kBody.m_iGradeType;

			if( 0 < kBody.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kBody.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_5.bNoSkill_1 = false;
					kInfo_5.kSkillName_1 = kSkill.kName;
					kInfo_5.iLv_1 = kBody.m_kSkillList[0].iLv;
					kInfo_5.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_5.kSkillDesc_1 = kSkill.kDesc;
				}
			}
			if( 1 < kBody.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kBody.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_5.bNoSkill_2 = false;
					kInfo_5.kSkillName_2 = kSkill.kName;
					kInfo_5.iLv_2 = kBody.m_kSkillList[1].iLv;
					kInfo_5.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_5.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_5.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_5 );

		AfItemData kPants = kUser.m_kPantsData;
		bBase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPants.m_iIndex );
		AfDialogSkillInfo.AfInfo kInfo_6 = new AfDialogSkillInfo.AfInfo();
		kInfo_6.iEquipType = (int)AfEquipPosition_Type.E_Weapon_Equip_Pants;
		if( kPants is AfItemData && !bBase )
		{
			kInfo_6.kIconName = kPants.m_kIconName;
			kInfo_6.kIconBgName = kPants.m_kIconBgName;
			kInfo_6.iGrade = kPants.m_iGradeType;

			if( 0 < kPants.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPants.m_kSkillList[0].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_6.bNoSkill_1 = false;
					kInfo_6.kSkillName_1 = kSkill.kName;
					kInfo_6.iLv_1 = kPants.m_kSkillList[0].iLv;
					kInfo_6.iMaxLv_1 = kSkill.iMaxLv;
					kInfo_6.kSkillDesc_1 = kSkill.kDesc;
				}
			}
			if( 1 < kPants.m_kSkillList.Count )
			{
				int iSkillIndex = (int)kPants.m_kSkillList[1].iIndex;

				AfSkillInfo kSkill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillIndex );
				if( kSkill is AfSkillInfo )
				{
					kInfo_6.bNoSkill_2 = false;
					kInfo_6.kSkillName_2 = kSkill.kName;
					kInfo_6.iLv_2 = kPants.m_kSkillList[1].iLv;
					kInfo_6.iMaxLv_2 = kSkill.iMaxLv;
					kInfo_6.kSkillDesc_2 = kSkill.kDesc;
				}
			}
		}
		else
		{
			kInfo_6.bNoEquip = true;
		}
		kDialog.SetSkillInfo( kInfo_6 );

		kDialog.ShowAni();
	}

	void OnFinishedFriendSkillInfo()
	{
		m_kMainLogic.m_kDialogSkillInfo.SetActive( false );
		ShowUserInfo();
	}

	/// <summary>
	/// The game can start only with at least two members in the map; otherwise message 10289 is
	/// shown.
	/// </summary>
	void OnMultiRoomStartBtn()
	{
		if( m_kMultiRoomData.m_kUserMap.Count < 2 )
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10289 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
        
			return;
		}
	
		// The loading indicator stays up until StartMultiPlay, FailToStartGame or
		// UsersFailedToPlay hides it.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading2();

        SendRequestStartGame();
	}

	/// <summary>
	/// Uses the processor fetched during create or join.
	/// </summary>
	public void SendRequestStartGame()
	{
		m_SocketProcessor.SendRequestStartGame();
	}

	/// <summary>
	/// No request is sent here; RetMultiRoomList runs directly with whatever AddMultiRoomList has
	/// stored.
	/// </summary>
	void SendMultiRoomList()
	{
        RetMultiRoomList();
	}
    
	/// <summary>
	/// The checks run in priority order: a pending room back closes the room, and a pending
	/// equipment back closes the equipment dialog; both return early and leave
	/// m_bRoomListRefreshBtn unchanged. Otherwise a refresh rebuilds the entries and any other call
	/// opens the list dialog.
	/// </summary>
	public void RetMultiRoomList()
	{
		if( m_bMultiRoomBack )
		{
			m_bMultiRoomBack = false;
			m_kDialogMultiRoom.HideAni();
			return;
		}
		else if ( m_bEquipBackBtn )
		{
			m_kDialogMultiEquip.HideAni();
			return;
		}
		else
		{
			if( m_bRoomListRefreshBtn )
			{
				SetMultiRoomList( true );
			}
			else
			{
				ShowMultiRoomList();
			}
		}

		m_bRoomListRefreshBtn = false;
	}

	/// <summary>
	/// Opens the room list dialog and wires its buttons; entries are added only by
	/// SetMultiRoomList, which runs when the list is refreshed.
	/// </summary>
	void ShowMultiRoomList()
	{
		m_kMainLogic.m_eSceneType = AfDungeonListLogic.eDungeonType.eMultiRoomList;

		m_kDialogMultiRoomList.SetActive( true );
		m_kDialogMultiRoomList.SetUp();

		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 286 );
		m_kDialogMultiRoomList.SetTitleName( kTitle );

		m_kDialogMultiRoomList.BackBtnDelegates( OnMultiRoomListBackBtn );
		m_kDialogMultiRoomList.CodeBtnDelegates( OnMultiRoomListCodeBtn );
		m_kDialogMultiRoomList.HideAniDelegates( OnFinishedMultiRoomListHideAni );
		m_kDialogMultiRoomList.MultiRoomBtnDelegates( OnMultiRoomBtn );
		m_kDialogMultiRoomList.RefreshBtnDelegates( OnMultiRoomListRefreshBtn );

		m_kDialogMultiRoomList.ShowAni();
	}

	/// <summary>
	/// Rebuilds one entry per stored room. Each entry's index is its list position, so
	/// OnMultiRoomBtn can find the room code, and each shows the stage name, the zone element icon
	/// and the battle count in word 116.
	/// </summary>
	void SetMultiRoomList( bool a_bRefresh )
	{
		m_kDialogMultiRoomList.RemoveAllMultiRoomInfo();

		for( int i = 0 ; i < m_kMultiRoomDataList.Count ; ++i )
		{
			AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData( m_kMultiRoomDataList[i].iStageIndex );
			AfZoneData kZone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData( kStage.m_iZoneIndex );

			AfMultiRoomInfo kInfo = new AfMultiRoomInfo();

			kInfo.m_iIndex = i;
			kInfo.m_kElementIcon = kZone.m_kElementIcon;
			kInfo.m_kName = kStage.m_kName;
			kInfo.m_kTopDesc = string.Empty;

			string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 116 );
			kDesc = kDesc.Replace( "1%", kStage.m_iBattleCount.ToString() );

			kInfo.m_kBottomDesc = kDesc;

			m_kDialogMultiRoomList.AddMultiRoomInfo( kInfo );
		}

		// A refresh updates entries already in the dialog; otherwise all entries are added as new.
		if( a_bRefresh )
		{
			m_kDialogMultiRoomList.RefreshMultiRoomInfo();
		}
		else
		{
			m_kDialogMultiRoomList.AllMultiRoomAdd();
		}
	}

	void OnMultiRoomListBackBtn()
	{
		m_kDialogMultiRoomList.HideAni();
	}

	void OnMultiRoomListCodeBtn()
	{
		ShowMultiRoomSearch();
	}

	/// <summary>
	/// A chosen room opens equipment as a joiner; back returns to the menu through ShowUI.
	/// </summary>
	void OnFinishedMultiRoomListHideAni()
	{
		m_kDialogMultiRoomList.SetActive( false );

		if( m_bMultiRoomBtn )
		{
			m_bMultiRoomBtn = false;
			ShowMultiEquip( false );
		}
		else
		{
			ShowUI();
		}
	}

	/// <summary>
	/// The room is looked up by position in m_kMultiRoomDataList, so the list must not change
	/// between drawing and pressing. Old members and pieces are dropped the same way as in a code
	/// search.
	/// </summary>
	void OnMultiRoomBtn( int a_iIndex )
	{
		m_bMultiRoomBtn = true;
		m_kDialogMultiRoomList.HideAni();

		m_kMultiRoomData.m_iRoomID = m_kMultiRoomDataList[a_iIndex].iRoomCode;
		m_kMultiRoomData.m_bMaster = false;

		m_kMultiRoomData.m_kUserMap.Clear();
		m_kUserDataCombiner.RemoveAll();
	}

	/// <summary>
	/// Asks the protocol to join the stored room with the current equipment page; the reply comes
	/// back through RetGameServerJoinMultiRoom.
	/// </summary>
	public IEnumerator SendGameServerJoinMultiRoom()
	{
		yield return StartCoroutine( m_kProtocol.SendJoinMultiRoom( m_kMultiRoomData.m_iRoomID, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() ) );
	}

	/// <summary>
	/// Reply to the join request. It stores the room's stage and server type, then enters the room
	/// over the socket.
	/// </summary>
	public void RetGameServerJoinMultiRoom( int a_iStageIndex, string a_kServerType )
	{
		m_kMultiRoomData.m_iStageIndex = a_iStageIndex;
		m_kMultiRoomData.m_kServerType = a_kServerType;

		StartCoroutine( SendJoinMultiRoom() );
	}

	IEnumerator SendJoinMultiRoom()
	{
		if( m_SocketProcessor == null )
		{
			m_SocketProcessor = MonoSingletonPersistent<ClientSocketProcess>.Instance;
		}
		// Unlike the create path, the processor's room and stage ids are set to -1 and the room id
		// is passed to SendRequestEnterRoom instead.
		m_SocketProcessor.m_room_id = -1;
		m_SocketProcessor.m_stage_id = -1;

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading2();

		yield return StartCoroutine( WaitingConnection() );

		if( m_SocketProcessor.getState() == ClientSocketProcess.eSessionState.eConnected )
		{
			m_SocketProcessor.SendRequestEnterRoom( m_kMultiRoomData.m_iRoomID );

			yield return StartCoroutine( WaitForEnterRoom() );
		}
	}

	public void HideMultiRoomList()
	{
		m_kDialogMultiRoomList.HideAni();
	}

	void OnMultiRoomListRefreshBtn()
	{
		m_bRoomListRefreshBtn = true;
		SendMultiRoomList();
	}
	//--------------------------------------------------

	public IEnumerator WaitingConnection()
	{
		if( m_SocketProcessor == null )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			yield break;
		}

		if( m_SocketProcessor.getState() != ClientSocketProcess.eSessionState.eConnected )
		{
			if( m_SocketProcessor == null )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
				yield break;
			}

			AddSocketEvents();
			m_SocketProcessor.ConnecteToServer( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID );

			// The first connect is followed by up to three retries, each made when the state falls
			// back to eNone (limit 3, 2, 1), so at most four connects are tried. When the limit
			// reaches 0, message 10295 is shown.
			int connectCountLimit = 3;

			m_bConnectTrying = true;
			// The ten-second limit is measured from the first attempt and is not reset on retries;
			// when it passes, the socket is disconnected and message 10285 is shown.
			float start = Time.time;
			while( m_SocketProcessor != null && m_SocketProcessor.getState() != ClientSocketProcess.eSessionState.eConnected )
			{
				if(  m_SocketProcessor.getState() == ClientSocketProcess.eSessionState.eNone )
				{
					if( connectCountLimit <= 0 )
					{
						MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

						m_bConnectTrying = false;

						string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
						MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
						yield break;
					}

					// The handlers are added again because a disconnect removes them through
					// OnDisconnectedServer.
					AddSocketEvents();
					m_SocketProcessor.ConnecteToServer( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID );
					connectCountLimit--;
				}
				else if( start + 10.0f <= Time.time )
				{
					m_SocketProcessor.Disconnect();

					MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

					m_bConnectTrying = false;

					string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10285 );
                    MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
					yield break;
				}

				yield return null;
			}

			// Cleared on every exit, so that a later disconnect hides the loading indicator again.
			m_bConnectTrying = false;
			if( m_SocketProcessor == null )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
				yield break;
			}
		}
	}

	/// <summary>
	/// Polls every 0.2 seconds until the socket is in the room. If the state drops to eNone, the
	/// equipment dialog closes as if back had been pressed. On success nothing more happens here,
	/// because SetupMyRoomUserData, called by the create response, opens the room.
	/// </summary>
	public IEnumerator WaitForCreateRoom()
	{
		if( m_SocketProcessor == null )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			yield break;
		}

		float start = Time.time;
		while( m_SocketProcessor != null && m_SocketProcessor.getState() != ClientSocketProcess.eSessionState.eEnteredRoom )
		{
			if( m_SocketProcessor.getState() == ClientSocketProcess.eSessionState.eNone )
			{
				OnMultiEquipBackBtn();

				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
				yield break;
			}
			// After ten seconds the back flag is set, so the next equipment hide goes back. The
			// lobby's black overlay is hidden, and during the tutorial the equipment hide is
			// redirected to ErrorCreateRoom, which returns to the dungeon list.
			if( start + 10.0f <= Time.time )
			{
				m_bEquipBackBtn = true;
				m_SocketProcessor.Disconnect();

				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10285 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );

                AfLobbyLogic kLobbyLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
                if( kLobbyLogic != null )
                {
                    kLobbyLogic.m_kDialogBlack.SetActive( false );
                }
                
				if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial == false )
				{
					m_kDialogMultiEquip.HideAniDelegates( ErrorCreateRoom );
					m_kDialogMultiEquip.HideAni();
				}
				yield break;
			}

			yield return new WaitForSeconds( 0.2f );
		}
		if( m_SocketProcessor == null )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			yield break;
		}
	}

	/// <summary>
	/// Leaves multiplayer the same way the menu's back path does: it resets the dungeon index,
	/// reopens the dungeon list and requests dungeon info.
	/// </summary>
	void ErrorCreateRoom()
	{
		m_kMainLogic.ResetDungeonIndex();
		m_kMainLogic.ShowUI();
		
		StartCoroutine(m_kMainLogic.SendDungeonInfo(true));
	}

	/// <summary>
	/// Same polling as WaitForCreateRoom, but for a join; a timeout only sets the back flag,
	/// disconnects and shows message 10285.
	/// </summary>
	public IEnumerator WaitForEnterRoom()
	{
		if( m_SocketProcessor == null )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			yield break;
		}

		float start = Time.time;
		while( m_SocketProcessor != null && m_SocketProcessor.getState() != ClientSocketProcess.eSessionState.eEnteredRoom )
		{
			if( m_SocketProcessor.getState() == ClientSocketProcess.eSessionState.eNone )
			{
				OnMultiEquipBackBtn();

				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
				yield break;
			}
			if( start + 10.0f <= Time.time )
			{
				m_bEquipBackBtn = true;
				m_SocketProcessor.Disconnect();

				MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10285 );
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
				yield break;
			}

			yield return new WaitForSeconds( 0.2f );
		}

		if( m_SocketProcessor == null )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10295 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			yield break;
		}
	}

	/// <summary>
	/// Called by the socket when the battle loads. It refills the global battle inventory from the
	/// member map, builds the monster list from the parallel arrays, stores the stage, and then
	/// runs the stamina step that leads to the scene load.
	/// </summary>
	public void StartLoading( short monster_count,
								bool has_awake,
								int[] type,
								int[] monster_id,
								short[] level,
								short[] skill1,
								short[] skill2,
								short[] time,
								short[] drop_type )
	{
		MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "StartLoading", new object[] { monster_count, has_awake, type, monster_id,
						level,
						skill1,
						skill2,
						time,
						drop_type });
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading2();

		{
			MultiplayBattle.AfBattleInventoryData battleInventoryData = MonoSingletonPersistent<MultiplayBattle.AfBattleInventoryData>.Instance;
			battleInventoryData.RemoveAll();

			foreach( KeyValuePair<int, AfMultiRoomUserData> pair in m_kMultiRoomData.m_kUserMap )
			{
				long uid = pair.Value.m_uid;

				// During the first tutorial start, other members are registered with their fever
				// value and an extra true argument, while the local player uses the plain form.
				if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial == false && m_kMainLogic.m_kTutorialMultiLogic.m_bTutorialMultiStart == true )
				{
					if( uid == MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID )
					{
						battleInventoryData.SetOwnerInfo( uid, (short)pair.Key, pair.Value.m_kName, pair.Value.m_iRank );
					}
					else
					{
						battleInventoryData.SetOwnerInfo( uid, (short)pair.Key, pair.Value.m_kName, pair.Value.m_iRank, pair.Value.m_iFever, true );
					}
				}
				else
				{
					battleInventoryData.SetOwnerInfo( uid, (short)pair.Key, pair.Value.m_kName, pair.Value.m_iRank );
				}

				battleInventoryData.AddItem( uid, eEquipType.eEquipType_Weapon, pair.Value.m_kWeaponData );
				battleInventoryData.AddItem( uid, eEquipType.eEquipType_Head, pair.Value.m_kHeadData );
				battleInventoryData.AddItem( uid, eEquipType.eEquipType_Body, pair.Value.m_kBodyData );
				battleInventoryData.AddItem( uid, eEquipType.eEquipType_Pant, pair.Value.m_kPantsData );

				battleInventoryData.AddPet( uid, eEquipType.eEquipType_Pet1, pair.Value.m_kPetData_1 );
				battleInventoryData.AddPet( uid, eEquipType.eEquipType_Pet2, pair.Value.m_kPetData_2 );
			}

			// The tutorial start flag is used once and cleared, so later starts use the plain
			// registration for everyone.
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial == false && m_kMainLogic.m_kTutorialMultiLogic.m_bTutorialMultiStart == true )
			{
				m_kMainLogic.m_kTutorialMultiLogic.m_bTutorialMultiStart = false;
			}
		}

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Clear();

		// Entry i takes index i of every array; a skill value of 0 or less is left out, so skills
		// 3 and 0 add only 3.
		for( short i = 0 ; i < monster_count ; ++i )
		{
			AfBattleMonsterInfo info = new AfBattleMonsterInfo();
			info.type				= (BattleMonsterType)type[(int)i];
			info.m_iMonsterIndex	= monster_id[(int)i];
			info.m_iMonsterLv		= level[(int)i];
			int iSkill_1			= skill1[(int)i];
			int iSkill_2			= skill2[(int)i];
			if( 0 < iSkill_1 )
			{
				info.m_kSkillLevel.Add( iSkill_1 );
			}
			if( 0 < iSkill_2 )
			{
				info.m_kSkillLevel.Add( iSkill_2 );
			}
			info.m_iTime			= time[(int)i];
			info.m_dropType			= (eDropType)drop_type[(int)i];

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Add( info );
		}

		// The awakened monster is one extra entry read at index monster_count, so the arrays then
		// need monster_count + 1 elements: with 5 monsters it is read from index 5, as the sixth
		// entry.
		if( has_awake )
		{
			int i = monster_count;
			AfBattleMonsterInfo info = new AfBattleMonsterInfo();
			info.type				= (BattleMonsterType)type[(int)i];
			info.m_iMonsterIndex	= monster_id[(int)i];
			info.m_iMonsterLv		= level[(int)i];
			int iSkill_1			= skill1[(int)i];
			int iSkill_2			= skill2[(int)i];
			if( 0 < iSkill_1 )
			{
				info.m_kSkillLevel.Add( iSkill_1 );
			}
			if( 0 < iSkill_2 )
			{
				info.m_kSkillLevel.Add( iSkill_2 );
			}
			info.m_iTime			= time[(int)i];
			info.m_dropType			= (eDropType)drop_type[(int)i];

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Add( info );
		}
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex = m_kMultiRoomData.m_iStageIndex;
		PlayStaminaAni();
	}

	/// <summary>
	/// The message box's button runs OnFailMsgBoxBtn, which closes the room to the menu and keeps
	/// the members.
	/// </summary>
	public void FailToStartGame( int reason )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();
		MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "FailToStartGame", new object[] { reason });
		
		string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10284 );
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg, OnFailMsgBoxBtn );
	}

	void OnFailMsgBoxBtn()
	{
		m_bBattleStartFail = true;
		m_kDialogMultiRoom.HideAni();
	}

	/// <summary>
	/// The three arrays are parallel and must be at least as long as FailedUsersArr. If the local
	/// player failed, the failure message is shown; any other failed player is removed from the
	/// battle inventory.
	/// </summary>
	public void UsersFailedToPlay( long[] FailedUsersArr, 
								  int[] FailedReasonArr,
								  int[] FailedResultArr)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();
		
		for( int i = 0; i < FailedUsersArr.Length; ++i )
		{
			MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "UsersFailedToPlay", new object[] { FailedUsersArr[i], FailedReasonArr[i], FailedResultArr[i] });

			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID ==FailedUsersArr[i] )
			{
				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10284 );
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg, OnFailMsgBoxBtn );
			}
			else
			{
				MultiplayBattle.AfBattleInventoryData battleInventoryData = MonoSingletonPersistent<MultiplayBattle.AfBattleInventoryData>.Instance;
				battleInventoryData.RemoveByOwnerUID( FailedUsersArr[i] );
			}
		}
	}

	/// <summary>
	/// Only the master pays stamina: the lobby animates from the current value to the current value
	/// minus the stage cost (30 with a cost of 8 animates to 22), and the stored value drops at
	/// once. A joiner goes straight to StartMultiPlay.
	/// </summary>
	public void PlayStaminaAni()
    {
        if( m_kMultiRoomData.m_bMaster )
        {
            AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
            if( kLogic == null )
            {
                return;
            }
            
            AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData( m_kMultiRoomData.m_iStageIndex );

            int iBeforStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina;
            kLogic.PlayStaminaAni( iBeforStamina, ( iBeforStamina - kStage.m_iUseStamina ) );
            // The animation's end calls FinishedStaminaAni by name, so that method must keep its
            // name.
            kLogic.m_kDialogCharInfo.StaminaAniDelegates( gameObject, "FinishedStaminaAni" );

            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina -= kStage.m_iUseStamina;
        }
        else
        {
            // The coroutine is started by its name string, so StartMultiPlay must keep that name.
            StartCoroutine( "StartMultiPlay" );
        }

    }

    void FinishedStaminaAni()
    {
        StartCoroutine( "StartMultiPlay" );
    }

    /// <summary>
    /// Publishes the room to the global variables for the battle scene, disables the lobby buttons,
    /// waits one second, hides loading and loads the battle scene asynchronously.
    /// </summary>
    IEnumerator StartMultiPlay()
    {
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData = m_kMultiRoomData;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );

		yield return new WaitForSeconds( 1.0f);
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading2();

        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "MultiplayBattle" );
	}

	/// <summary>
	/// Assignment replaces any handler already there, so calling this before every connect attempt
	/// never adds a handler twice. Create and enter responses share SetupMyRoomUserData, and both
	/// skill callbacks feed the same skill container.
	/// </summary>
	void AddSocketEvents()
	{
		MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "AddSocketEvents", new object[] { } );
		
		m_SocketProcessor.onResponseEventCreateRoom	= SetupMyRoomUserData;
		m_SocketProcessor.onResponseEventEnterRoom	= SetupMyRoomUserData;
		m_SocketProcessor.onResponseEventLeftUser	= RetRequestExitRoom;
		m_SocketProcessor.onDisconnectedFromServer	= OnDisconnectedServer;

		m_SocketProcessor.onRoomUserInfo			= m_kUserDataCombiner.userDataContainer.AddData;
		m_SocketProcessor.onAddRoomUserPetInfo		= m_kUserDataCombiner.petDataContainer.AddData;
		m_SocketProcessor.onAddRoomUesrPetSKillInfo	= m_kUserDataCombiner.skillDataContainer.AddData;
		m_SocketProcessor.onAddRoomUserItemInfo		= m_kUserDataCombiner.itemDataContainer.AddData;
		m_SocketProcessor.onAddRoomUesrItemSKillInfo = m_kUserDataCombiner.skillDataContainer.AddData;

		m_SocketProcessor.onStartLoading			= StartLoading;
		m_SocketProcessor.onFailToStartGame			= FailToStartGame;
		m_SocketProcessor.onUsersFailedToPlay		= UsersFailedToPlay;
	}

	/// <summary>
	/// Nothing is done when the processor was never fetched or the singleton is already gone;
	/// otherwise every handler is cleared, so that no socket event reaches this object.
	/// </summary>
	void RemoveSocketEvents()
	{
		if( m_SocketProcessor == null || MonoSingletonPersistent<ClientSocketProcess>.isAlive == false )
			return;

		MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "RemoveSocketEvents", new object[] { } );
		
		m_SocketProcessor.onResponseEventCreateRoom	= null;
		m_SocketProcessor.onResponseEventEnterRoom	= null;
		m_SocketProcessor.onResponseEventLeftUser	= null;
		m_SocketProcessor.onDisconnectedFromServer	= null;

		//battle
		m_SocketProcessor.onRoomUserInfo			= null;
		m_SocketProcessor.onAddRoomUserPetInfo		= null;
		m_SocketProcessor.onAddRoomUesrPetSKillInfo	= null;
		m_SocketProcessor.onAddRoomUserItemInfo		= null;
		m_SocketProcessor.onAddRoomUesrItemSKillInfo= null;

		m_SocketProcessor.onStartLoading			= null;
		m_SocketProcessor.onFailToStartGame			= null;
		m_SocketProcessor.onUsersFailedToPlay		= null;
	}
}
