/*
 * Runs the lobby's dungeon screens: a world menu, two kinds of zone list, a stage list, a
 * helper-pet picker, a battle equipment review, and detail dialogs for pets, items, skills and a
 * friend's equipment. Most moves between screens work the same way: a button handler sets a click
 * flag and starts the current dialog's hide animation, and the hide-animation callback reads the
 * flags to decide which dialog opens next. The world, zone and stage indexes are kept both in this
 * component and in the persistent global variables, so ShowUI can reopen the same screen when the
 * scene loads again. Server data come in through coroutines on the protocol object, and
 * SendDungeonInfo rebuilds the world menu's text after each fetch. Battle entry checks stamina and
 * equipment cost, fills the battle inventory and sends the stage entry, while ChangeScene hides
 * whichever dialog is open before another scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Jboy;

/// <summary>
/// Dialog, camera and logic references are public fields set on the scene object. Awake calls into
/// m_kProtocol, m_kRaidLogic, m_kMultiLogic and the three tutorial logics without null checks, so
/// those must be assigned before the scene runs.
/// </summary>
public class AfDungeonListLogic : MonoBehaviour
{
	// dialog
	public GameObject UI_Dungeon;
	/// <summary>
	/// World menu dialog. SendDungeonInfo fills its raid, event, multi and general description
	/// rotations, and ShowWorldUI clears them first so text from an earlier visit does not show
	/// while the fetches run.
	/// </summary>
	public AfDialogDungeon m_kDialogDungeon;
    /// <summary>
    /// In this class the generic zone list is only deactivated in HideAllDialog and hidden in
    /// PlayHideAni. The zone screens actually shown are the normal and event lists below.
    /// </summary>
    public AfDialogZoneList m_kDialogZoneList;
    public AfDialogEventZoneList m_kDialogEventZoneList;
    public AfDialogNormalZoneList m_kDialogNormalZoneList;
	public AfDialogStageList m_kDialogStageList;
	public AfDialogHelpPetList m_kDialogHelpPetList;
	public AfDialogBattleEquip m_kDialogBattleEquip;
	public AfDialogBattleSkillInfo m_kDialogBattleSkillInfo;
    public AfDialogSNSMsg m_kDialogSNSMsg;

	public AfDialogPetInfo m_kDialogPetInfo;
	public AfDialogItemInfo m_kDialogItemInfo;
	public AfDialogSkillInfo m_kDialogSkillInfo;
	public AfDialogCharacterZoom m_kDialogCharacterZoom;
	public AfDialogFriendEquip m_kDialogFriendEquip;
	// camera
	public GameObject m_kMonsterCamera;
	public GameObject m_kNPCCamera;
	public GameObject m_kPetCamera;
	public GameObject m_kPetZoomCamera;
	// index
	public int m_iWorldIndex;
	public int m_iZoneIndex;
	public int m_iStageIndex;
	// dialog click
	bool m_bZoneBackBtnClick;
	bool m_bStageBackBtnClick;
	bool m_bHelpPetBackBtnClick;
	bool m_bHelpPetIconClick;
	bool m_bEquipSkillInfoBtnClick;
	bool m_bEquipBackBtnClick;
	bool m_bEquipPetClick_1;
	bool m_bEquipPetClick_2;
	bool m_bEquipHelperPetClick;
	bool m_bEquipIconClick;
	/// <summary>
	/// Equip slot (0 to 3) whose item icon was tapped. OnBattleEquipFinishedAni passes it to
	/// GetEquipItem to open the item dialog.
	/// </summary>
	int m_iEquipIconIndex;
	bool m_bEquipClick;
	/// <summary>
	/// OnBattleStartBtn returns at once while this is true and sets it just before
	/// SendEntranceStage, so a repeated tap cannot send a second stage entry. This class never
	/// clears it.
	/// </summary>
	public bool m_bSendEntranceStage;
	public bool m_bRaidUserIconClick;
	/// <summary>
	/// Character guid of the helper whose pet icon was tapped. It is stored before the list hides
	/// so the finished-hide callback can look up that helper's pet.
	/// </summary>
	long m_iIconClickGuid;
	// scene change name
	string m_kChangeScenesName = string.Empty;
	//
	bool m_bWaitHidePetInfo;
	// logic
	public AfTutorialStartLogic m_kTutorialStartLogic;
	public AfTutorialRaidLogic m_kTutorialRaidLogic;
	public AfTutorialMultiLogic m_kTutorialMultiLogic;
	public AfRaidLogic m_kRaidLogic;
	public AfMultiLogic m_kMultiLogic;
	public AfDungeonProtocol m_kProtocol;
	public AfHelperPetManager m_kHelperPetManager;
	/// <summary>
	/// Stored in m_eSceneType. The pet, item, skill and friend-equipment close callbacks check it
	/// for eMultiEquip and eMultiRoom so they can return to the multiplayer screens and not to the
	/// single-player equip or helper screens.
	/// </summary>
	public enum eDungeonType
	{
		eWorld,
		eZone,
		eStage,
		eHelpPet,
		eBattleEquip,
		eMultiMenu,
		eMultiZone,
		eMultiStage,
		eMultiEquip,
		eMultiRoom,
		eMultiRoomList,
        eRaid,
        eMission,
    }
	public eDungeonType m_eSceneType;
	public bool m_bSendError;
	// description
	List<string> m_kDungeonDescList = new List<string>();
	// friend equip
	public GameObject m_kFriendCamera;
	public GameObject m_kFriendZoomCamera;
	/// <summary>
	/// m_kFriendName, m_lPlayerUid and m_kPetData hold the pet last shown in ShowPetInfo and its
	/// owner. The friend-equipment path uses them to fetch the owner's gear and to reopen the same
	/// pet later.
	/// </summary>
	string m_kFriendName = string.Empty;
	long m_lPlayerUid;
	bool m_bFriendPlayerInfoBtn;
	bool m_bFriendEquipBackBtn;
	bool m_bFriendEquipPetInfoBtn;
	bool m_bFriendEquipSkillInfo;
	AfPetData m_kPetData;
	/// <summary>
	/// Cache of the last friend equipment fetched. Its lUid is compared with m_lPlayerUid so
	/// viewing the same player again skips the request.
	/// </summary>
	AfUserPlayerInfo m_kUserPlayerInfo = new AfUserPlayerInfo();
	/// <summary>
	/// Set when a friend mannequin starts loading. Update polls the mannequin manager while it is
	/// true, then hides the loading UI and turns the friend camera on.
	/// </summary>
	bool m_bLoadFriendMannequin = false;
	// helper pet
	public int m_iHelperSortType;

	/// <summary>
	/// Set by WaitPlayHideAni after its fade-in. FinishedHideAni then swaps to the base background
	/// and fades back out before it continues.
	/// </summary>
	bool m_bWaitHide;
	/// <summary>
	/// One-shot request to restart the pet info or equip dialog's entrance animation. ShowPetInfo
	/// and ShowEquipUI use it, and clear it, only in world 100000.
	/// </summary>
	bool m_bResetAni;

	/// <summary>
	/// Runs before Start. It hides every dialog so none flashes on the first frame, and hands this
	/// object to the protocol and sub-logics so their callbacks can reach it. The helper-pet
	/// manager is built here so it exists before any helper list is requested.
	/// </summary>
	void Awake()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

		HideAllDialog();
		m_kProtocol.SetLogic( this );
		m_kRaidLogic.SetLogic( this, m_kProtocol );
		m_kMultiLogic.SetLogic( this, m_kProtocol );
        m_kTutorialRaidLogic.SetLogic( this );
		m_kTutorialMultiLogic.SetLogic( this );
		m_kTutorialStartLogic.SetLogic( this );

		// Created in code rather than assigned in the scene, so any scene value in this public
		// field is replaced.
		m_kHelperPetManager = new AfHelperPetManager();
		m_kHelperPetManager.Init();
	}

	/// <summary>
	/// Turns off the preview cameras and blocks input until the data a screen needs have arrived.
	/// Both SendDungeonInfo and SendZoneData unblock input when they finish.
	/// </summary>
	void Start()
	{
		MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager(3);

		// camera
		if( m_kMonsterCamera != null ) m_kMonsterCamera.SetActive( false );
		if( m_kNPCCamera != null ) m_kNPCCamera.SetActive( false );
		if( m_kPetCamera != null ) m_kPetCamera.SetActive( false );
		if( m_kPetZoomCamera != null ) m_kPetZoomCamera.SetActive( false );

		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		// dungeon
		if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial )
		{
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial )
			{
				ResetDungeonIndex();
			}
		}

		// Index 0 shows the world menu at once and fills its text as the fetches complete. Any
		// other world first fetches that world's zone data, and SendZoneData then calls ShowUI to
		// pick the zone or stage screen.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex == 0 )
		{
			// dungeon
			ShowUI();

			// protocol
			StartCoroutine( SendDungeonInfo(false) );
		}
		else
		{
			// protocol
			StartCoroutine( SendZoneData() );
		}
	}

	/// <summary>
	/// Both copies are zeroed because ShowUI reads the global values, not these fields. Zeroing
	/// only the fields would let ShowUI reopen the previous zone.
	/// </summary>
	public void ResetDungeonIndex()
	{
		m_iWorldIndex = 0;
		m_iZoneIndex = 0;
		m_iStageIndex = 0;

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = 0;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = 0;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex = 0;
	}

	/// <summary>
	/// Fetches raid, zone-event and zone-open data one after another and writes the results into
	/// the world dialog. After that it unblocks input and starts whichever tutorial is due.
	/// a_bLoading picks the loading UI: true opens and later closes the protocol spinner, and false
	/// (the Start path) closes the black loading screen at the end.
	/// </summary>
	public IEnumerator SendDungeonInfo( bool a_bLoading )
	{
		// When the world dialog exists but is inactive, the coroutine ends before touching any UI,
		// so the input block and loading screens it would normally clear stay as they are.
		if( m_kDialogDungeon != null )
		{
			if( !m_kDialogDungeon.gameObject.activeSelf )
			{
				yield break;
			}
		}

		if( a_bLoading )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(0);
		}

		// Passes the start-tutorial state to the world dialog; the flag is true while the start
		// tutorial is unfinished.
		m_kDialogDungeon.m_bTutorial = !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial;

        // Both raid requests finish before the loop below reads m_kJoinRaidList, because each is
        // awaited with yield return.
        yield return StartCoroutine( m_kRaidLogic.SendMakeRaidList(false) );
        yield return StartCoroutine( m_kRaidLogic.SendJoinRaidList(false) );

		int iRaidDescCount = 0;
		// Keeps raids in the ready state where the player is neither master nor a member. Every
		// match is added to the rotation. The first one also becomes the visible text and starts
		// the raid button animation.
		for( int i = 0; i < m_kRaidLogic.m_kJoinRaidList.Count; ++i )
		{
			AfJoinRaidInfo kJoinRaidInfo = m_kRaidLogic.m_kJoinRaidList[i];
			if( !kJoinRaidInfo.bIsMaster && !kJoinRaidInfo.bIsJoin && kJoinRaidInfo.eType == eRaidListType.eReady )
			{
				string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10244);
				// The text template marks its insertion point with "1%", which is replaced by the
				// raid master's name. The same replacement is used for every template in this
				// class.
				kDesc = kDesc.Replace( "1%", kJoinRaidInfo.iMasterName );	
				m_kDialogDungeon.AddRaidDescList( kDesc );
				if( iRaidDescCount == 0 )
				{
					m_kDialogDungeon.SetRaidDesc( kDesc );
					m_kDialogDungeon.PlayRaidBtnAni( true );
				}
				iRaidDescCount++;
			}
		}

		// Rotation starts only when two or more raids qualify. With exactly one, this branch
		// replaces the text set in the loop with the fixed string 10241, while the button
		// animation started there keeps playing. With none, the fixed string is shown.
		if( iRaidDescCount > 1 )
		{
			StartCoroutine( m_kDialogDungeon.PlayRaidDescAni(1.0f) );
		}
		else
		{
			string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10241);
			m_kDialogDungeon.SetRaidDesc(kTemp);
		}

        // Emptied here, so the list pushed to the dialog at the end of this method holds only
        // entries added after this point.
        RemoveDungeonDescList();

		yield return StartCoroutine( m_kProtocol.SendZoneEventData(100000) );

		bool bNormalWorldEvent = false;
		string kLastOpenZoneName = string.Empty;
		int iClearCount = 0;
		// One pass over world 100000's zones that skips locked zones and those above the
		// character's level. It counts finished zones, keeps the name of the last open zone, and
		// notes whether any counted zone has a non-empty event end-time string.
		List< AfZoneData > kNormalZoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneList(100000);
		if( kNormalZoneList != null )
		{
			for( int i = 0; i < kNormalZoneList.Count; ++i )
			{
				AfZoneData kZoneData = kNormalZoneList[i];
				if( kZoneData.m_iType != (int)eDungeonStatus.Locked )
				{
					if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv >= kZoneData.m_iLimitRank )
					{
						if( kZoneData.m_iType == (int)eDungeonStatus.Finish )
						{
							iClearCount++;
						}
						kLastOpenZoneName = kZoneData.m_kName;

						string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZoneData.m_Event_DateTime );
						if( kTemp.Length > 0 )
						{
							bNormalWorldEvent = true;
						}
					}
				}
			}
		}
		string kNormalDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10242);
		kNormalDesc = kNormalDesc.Replace( "1%", kLastOpenZoneName );

		// The bar shows cleared zones over every zone in the table, locked ones included; for
		// example 3 finished of 12 gives 0.25. A null zone list leaves iClearCount at 0, so this
		// branch also keeps the division below from touching a null list.
		if( iClearCount == 0 )
		{
			m_kDialogDungeon.SetNormalWorldProgressBar(0);
		}
		else
		{
			m_kDialogDungeon.SetNormalWorldProgressBar( (float)iClearCount / kNormalZoneList.Count );
		}
		m_kDialogDungeon.SetNormalDesc( kNormalDesc );
		m_kDialogDungeon.ShowNormalEventAni( bNormalWorldEvent );

        // Event zones are all closed before the open list for world 200000 is fetched, so only
        // zones that response reopens count as open in the loop below.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.AllCloseEventZone();
        yield return StartCoroutine( m_kProtocol.SendZoneOpenList(200000) );
		yield return StartCoroutine( m_kProtocol.SendZoneEventData(200000) );

		// Same filtering as the first loop. Every eligible zone's text goes into the event
		// rotation, and zones whose m_iPrevIndex is above 300000 also build a second text from
		// string 10297.
		int iTempEventDescCount = 0;
		List<string> kTempEventDescList = new List<string>();
		bool bEventRelease = false;
        int iEventDescCount = 0;
		List< AfZoneData > kEventZoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneList(200000);
		if( kEventZoneList != null )
		{
			for( int i = 0; i < kEventZoneList.Count; ++i )
			{
				AfZoneData kEventZoneData = kEventZoneList[i];
				if( kEventZoneData.m_iType != (int)eDungeonStatus.Locked )
				{
					if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv >= kEventZoneData.m_iLimitRank )
					{
						string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10243);
						kDesc = kDesc.Replace( "1%", kEventZoneData.m_kName );	
						m_kDialogDungeon.AddEventDescList( kDesc );
						if( iEventDescCount == 0 )
						{
							m_kDialogDungeon.SetEventDesc( kDesc );
							m_kDialogDungeon.PlayEventBtnAni( true );
						}
                        iEventDescCount++;

						if( 300000 < kEventZoneData.m_iPrevIndex)
						{
							bEventRelease = true;
							iTempEventDescCount++;
							string kTempDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10297);
							kTempDesc = kTempDesc.Replace( "1%", kEventZoneData.m_kName );
							kTempEventDescList.Add( kTempDesc );
						}
					}
				}
			}
		}

		// If any zone met the prev-index test, the rotation is replaced by only those second texts
		// and the count becomes their number. For example, 4 eligible zones with 1 match leave one
		// entry and a count of 1. That count skips rotation below, so the fixed string 10240 is
		// shown.
		if( bEventRelease )
		{
			m_kDialogDungeon.RemoveEventDescList();
            iEventDescCount = iTempEventDescCount;
			for( int i = 0; i < kTempEventDescList.Count; ++i )
			{
				m_kDialogDungeon.AddEventDescList( kTempEventDescList[i] );
			}
		}

        // Multi zones are all closed, the open list for world 300000 is fetched, and
        // UpdataPrevClearZone runs before the list is read.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.AllCloseMultiZone();
        yield return StartCoroutine( m_kProtocol.SendZoneOpenList(300000) );
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.UpdataPrevClearZone();

		int iTempMultiDescCount = 0;
		List<string> kTempMultiDescList = new List<string>();
		bool bMultiRelease = false;
		int iMultiDescCount = 0;
		// Unlike the event loop, there is no level check here; only locked zones are skipped. The
		// second text is built for zones whose m_iPrevIndex is strictly between 200000 and 300000.
		List< AfZoneData > kMultiZoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneList(300000);
			for( int i = 0; i < kMultiZoneList.Count; ++i )
			{
				if( kMultiZoneList[i].m_iType != (int)eDungeonStatus.Locked )
				{
					string kMultiDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10243);
					kMultiDesc = kMultiDesc.Replace( "1%", kMultiZoneList[i].m_kName );	
					m_kDialogDungeon.AddMultiDescList( kMultiDesc );
					if( iMultiDescCount == 0 )
					{
						m_kDialogDungeon.SetMultiDesc( kMultiDesc );
						m_kDialogDungeon.PlayMultiBtnAni( true );
					}
					iMultiDescCount++;

					if( 200000 < kMultiZoneList[i].m_iPrevIndex && kMultiZoneList[i].m_iPrevIndex <  300000)
					{
						bMultiRelease = true;
						iTempMultiDescCount++;
						string kTempDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10297);
						kTempDesc = kTempDesc.Replace( "1%", kMultiZoneList[i].m_kName );
						kTempMultiDescList.Add( kTempDesc );
					}

				}
			}

		// Same replacement as for event zones: when any multi zone met the prev-index test, only
		// those texts are kept and the count follows them.
		if( bMultiRelease )
		{
			m_kDialogDungeon.RemoveMultiDescList();
			iMultiDescCount = iTempMultiDescCount;
			for( int i = 0; i < kTempMultiDescList.Count; ++i )
			{
				m_kDialogDungeon.AddMultiDescList( kTempMultiDescList[i] );
			}
		}

		// Counts matter only once both tutorials are done. More than one entry starts that
		// rotation, and one or none shows fixed string 10240. Until then both the event and multi
		// texts are forced to 10240.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial &&
		   MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial )
		{
            string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10240);
            if ( iEventDescCount > 1 )
			{
                StartCoroutine( m_kDialogDungeon.PlayEventDescAni(1.0f) );
            }
			else
			{
                m_kDialogDungeon.SetEventDesc(kTemp);
            }
            if (iMultiDescCount > 1)
			{
                StartCoroutine( m_kDialogDungeon.PlayMultiDescAni(1.0f) );
            }
			else
			{
                m_kDialogDungeon.SetMultiDesc(kTemp);
            }
		}
		else
		{
			string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10240);
			m_kDialogDungeon.SetEventDesc( kTemp );
			m_kDialogDungeon.SetMultiDesc( kTemp );
		}

		// The first description is shown at once and the whole list is handed to the dialog for
		// PlayDescAni to cycle. An empty list blanks the text.
		if( m_kDungeonDescList.Count > 0 )
		{
			for( int i = 0; i < m_kDungeonDescList.Count; ++i )
			{
				m_kDialogDungeon.AddDesc( m_kDungeonDescList[i] );
			}
			m_kDialogDungeon.SetDesc( m_kDungeonDescList[0] );

			StartCoroutine( m_kDialogDungeon.PlayDescAni(0) );
		}
		else
		{
			m_kDialogDungeon.SetDesc( string.Empty );
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		// Tutorial order: the raid tutorial wins when it is unfinished and the character is level
		// 10 or higher, even before the start tutorial. After that comes the start tutorial, then
		// the multiplayer tutorial. Only when none is due does the Android back button go to the
		// home scene.
		if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneRaidTutorial &&
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv >= 10 )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isStartRaidTutorial = true;
			MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

			m_kTutorialRaidLogic.StartTutorialRaid();
		}
		else if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial )
		{
			m_kTutorialStartLogic.TutorialStart();
		}
		else if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial &&
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial )
		{
			m_kTutorialMultiLogic.StartTutorial();
		}
		else
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene;
		}

		// Closes the loading UI that matches how the caller started: the protocol spinner for
		// refreshes, the black loading screen for the first entry from Start.
		if( a_bLoading )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		}
		else
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
	}

	/// <summary>
	/// Resume path for a saved world index. World 200000 closes its zones and fetches the open list
	/// before event data, as SendDungeonInfo does. Any other world fetches only event data. Input
	/// is unblocked and the screen chosen only after the fetches finish.
	/// </summary>
	IEnumerator SendZoneData()
	{
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex == 100000 )
		{
			yield return StartCoroutine( m_kProtocol.SendZoneEventData( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex ) );
		}
		else if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex == 200000 )
		{
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.AllCloseEventZone();
            yield return StartCoroutine( m_kProtocol.SendZoneOpenList( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex ) );
			yield return StartCoroutine( m_kProtocol.SendZoneEventData( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex ) );
		}
		else
		{
			yield return StartCoroutine( m_kProtocol.SendZoneEventData( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex ) );
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		ShowUI();
	}

	public void RemoveDungeonDescList()
	{
		m_kDungeonDescList.Clear();
	}

	/// <summary>
	/// Linear scan with string equality, so repeated text is added once and first-seen order is
	/// kept. Adding "A", "B", "A" leaves two entries.
	/// </summary>
	public void AddDungeonDesc( string a_kDesc )
	{
		bool bDescFlag = false;
		for( int i = 0; i < m_kDungeonDescList.Count; ++i )
		{
			if( m_kDungeonDescList[i] == a_kDesc )
			{
				bDescFlag = true;
				break;
			}
		}
		
		if( !bDescFlag )
		{
			m_kDungeonDescList.Add( a_kDesc );
		}
	}
	
	/// <summary>
	/// Chooses the screen from the global indexes: world menu when the world is 0, zone list when
	/// the zone is 0, otherwise by zone state. An unknown zone index returns with no dialog shown.
	/// A finished zone goes back to the zone list and not to its stages.
	/// </summary>
	public void ShowUI()
	{
		m_iWorldIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex;
		m_iZoneIndex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex;

		// world
		if( m_iWorldIndex == 0 )
		{
			ShowWorldUI();
		}
		else if( m_iZoneIndex == 0 )
		{
			ShowZoneUI();
		}
		else
		{
			AfZoneData kZoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(m_iZoneIndex);
			if( kZoneData == null )
			{
				return;
			}

			// The black loading screen is hidden before any zone or stage dialog opens.
			if( MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogBlackLoading.gameObject.activeSelf )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
			}

			if( kZoneData.m_iType == (int)eDungeonStatus.Finish )
			{
				ShowZoneUI();
			}
			else
			{
				// For world 200000 the stage list opens only while DateTime.Now is at or before
				// the zone's m_Open_DateTime. Later than that, the zone list is shown. Other
				// worlds change the background to the zone's page and then show stages.
				if( m_iWorldIndex == 200000 )
				{
					if ( System.DateTime.Now <= kZoneData.m_Open_DateTime )
					{
						ShowStageUI();
					}
					else
					{
						ShowZoneUI();
					}
				}
				else
				{
					ChangeZonePageBG();
					ShowStageUI();
				}
			}
		}
	}

	/// <summary>
	/// Deactivates every assigned dialog at once, with no animations and no callbacks. Hiding the
	/// pet dialog also removes the pet mannequin, so a model cannot stay on screen after its dialog
	/// is gone.
	/// </summary>
	void HideAllDialog()
	{
		// world
		if( m_kDialogDungeon != null )
		{
			m_kDialogDungeon.SetActive(false);
		}
        // sns
        if (m_kDialogSNSMsg != null)
		{
			m_kDialogSNSMsg.SetActive(false);
		}
		// zone
        if (m_kDialogZoneList != null)
		{
			m_kDialogZoneList.SetActive(false);
		}
		// event zone
		if( m_kDialogEventZoneList != null )
		{
			m_kDialogEventZoneList.SetActive(false);
		}
		// normal zone
		if( m_kDialogNormalZoneList != null )
		{
			m_kDialogNormalZoneList.SetActive(false);
		}

		// stage
		if( m_kDialogStageList != null )
		{
			m_kDialogStageList.SetActive(false);
		}
		// help pet
		if( m_kDialogHelpPetList != null )
		{
			m_kDialogHelpPetList.SetActive(false);
		}
		// equip
		if( m_kDialogBattleEquip != null )
		{
			m_kDialogBattleEquip.SetActive(false);
		}
		// pet
		if( m_kDialogPetInfo != null )
		{
			HidePetMannequin();
			m_kDialogPetInfo.SetActive(false);
		}

		if( m_kDialogBattleSkillInfo != null )
		{
			m_kDialogBattleSkillInfo.SetActive(false);
		}
		if( m_kDialogSkillInfo != null )
		{
			m_kDialogSkillInfo.SetActive(false);
		}

		if( m_kDialogCharacterZoom != null )
		{
			m_kDialogCharacterZoom.SetActive(false);
		}

		if( m_kDialogFriendEquip != null )
		{
			m_kDialogFriendEquip.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the world menu and registers its callbacks again. OnWorldBtn replaces the hide
	/// callback for the multi and raid buttons, so each return to this menu restores
	/// OnWorldHideAni. All descriptions and the progress bar are blanked until SendDungeonInfo
	/// refills them.
	/// </summary>
	public void ShowWorldUI()
	{
		if( m_kDialogDungeon == null )
		{
			return;
		}

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		m_eSceneType = eDungeonType.eWorld;
		HideAllDialog();
		m_kDialogDungeon.SetActive(true);

		// world
		
		m_kDialogDungeon.ShowAniDelegates(OnWorldShowAni);
		m_kDialogDungeon.HideAniDelegates(OnWorldHideAni);
		m_kDialogDungeon.WorldBtnDelegates(OnWorldBtn);

		m_kDialogDungeon.ShowNormalEventAni(false);

		m_kDialogDungeon.SetDesc( string.Empty );
		m_kDialogDungeon.SetNormalDesc( string.Empty );
		m_kDialogDungeon.SetEventDesc( string.Empty );
		m_kDialogDungeon.SetRaidDesc( string.Empty );
		
		m_kDialogDungeon.SetNormalWorldProgressBar(0);

		m_kDialogDungeon.ShowAni();

		// The raid button stays locked until the raid tutorial is done.
		m_kDialogDungeon.SetLockRaidBtn( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneRaidTutorial );

        // sns
        m_kDialogSNSMsg.SetActive(true);
		m_kDialogSNSMsg.ShowAni();
	}

	/// <summary>
	/// Only worlds 100000 and 200000 have a zone list. Any other world index makes this call do
	/// nothing.
	/// </summary>
	public void ShowZoneUI()
	{
		if( m_iWorldIndex == 100000 )
		{
			ShowNormalZoneList();
		}
		else if( m_iWorldIndex == 200000 )
		{
			ShowEventZoneList();
		}
	}

	/// <summary>
	/// Unlike the event list, this path neither calls HideAllDialog nor sets m_eSceneType. It hides
	/// the lobby menu and fills the dialog with zones that are unlocked and within the character's
	/// level.
	/// </summary>
	void ShowNormalZoneList()
	{
		if( m_kDialogNormalZoneList == null )
		{
			return;
		}

		List< AfZoneData > kZoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneList(m_iWorldIndex);
		if( kZoneList == null )
		{
			return;
		}

        HideLobbyMenu();

		m_kDialogNormalZoneList.SetActive(true);
		m_kDialogNormalZoneList.ShowAniDelegates(OnNormalZoneListShowAni);
		m_kDialogNormalZoneList.HideAniDelegates(OnNormalZoneListHideAni);
		m_kDialogNormalZoneList.BackBtnDelegates(OnNormalZoneListBackBtn);
		m_kDialogNormalZoneList.ZoneBtnDelegates(OnNormalZoneListZoneBtn);

		string kTitleName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(259);
		m_kDialogNormalZoneList.SetTitleName(kTitleName);
		m_kDialogNormalZoneList.ResetZoneInfo();

		int iZoneCount = 0;
        int iLastZoneIndex = 0;
		for( int i = 0; i < kZoneList.Count; ++i )
		{
			AfZoneData kZoneData = kZoneList[i];

			if( kZoneData.m_iType == (int)eDungeonStatus.Locked )
			{
				continue;
			}
			
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv < kZoneData.m_iLimitRank )
			{
				continue;
			}

            AfZoneInfo kZoneInfo = new AfZoneInfo();
			kZoneInfo.m_iIndex = kZoneData.m_iIndex;
			kZoneInfo.m_kName = kZoneData.m_kName;

			// Event text is built only while the end-time string is non-empty. Event type 6 shows
			// the rate as a reciprocal, so a rate of 0.5 gives "1/2". Other types insert the rate
			// unchanged.
			if( kZoneData.m_Event_Type > 0 )
			{
				kZoneInfo.m_kBottomDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZoneData.m_Event_DateTime );
				string kTemp = string.Empty;
				if( kZoneInfo.m_kBottomDesc.Length > 0 )
				{
					kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventName(kZoneData.m_Event_Type);
					
					if( kZoneData.m_Event_Type == 6 )
					{
						string kDrop = "1/" + ( 1.0f / kZoneData.m_Event_Rate ).ToString();
						kZoneInfo.m_kTopDesc = kTemp.Replace( "1%", kDrop );
					}
					else
					{
						kZoneInfo.m_kTopDesc = kTemp.Replace( "1%", kZoneData.m_Event_Rate.ToString() );
					}
				}
			}

			if( kZoneData.m_iType == (int)eDungeonStatus.New )
			{
				kZoneInfo.m_bNew = true;
			}
			if( kZoneData.m_iType == (int)eDungeonStatus.Finish )
			{
				kZoneInfo.m_bClear = true;
			}
			m_kDialogNormalZoneList.AddZoneInfo( kZoneInfo );

            iLastZoneIndex = kZoneData.m_iIndex;
			iZoneCount++;
		}

		// The starting page comes from the chosen zone index as (index − 100000) / 100. For
		// example, 100900 gives 9 and 101600 gives 16. With no zone chosen, the count of visible
		// zones is used.
		if( m_iZoneIndex != 0 )
		{
			iZoneCount = ( m_iZoneIndex - 100000 ) / 100;
		}
		// Pages hold 8 zones, and a partial page counts as one more: 9 gives page 2, 16 gives page
		// 2, 17 gives page 3. No visible zones and no chosen zone give page 0.
		int iPage = iZoneCount / 8;
		if( ( iZoneCount % 8 ) > 0 )
		{
			iPage++;
		}
		m_kDialogNormalZoneList.SetZonePage(iPage);

        // The last visible zone's index is used as a preferences key. The first time a zone index
        // becomes the last one, the key is saved and the open-zone animation plays once. Later
        // visits skip it.
        if (PlayerPrefsManager.HasKey(iLastZoneIndex.ToString()) == false)
        {
            PlayerPrefsManager.SetString(iLastZoneIndex.ToString(), "Zone");
            PlayerPrefsManager.Save();

            StartCoroutine(m_kDialogNormalZoneList.PlayOpenZoneAni());
        }

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();

        m_kDialogNormalZoneList.ShowAni();
	}
	
    /// <summary>
    /// Finds the lobby logic by object name on each call. The bool cast uses Unity's object test,
    /// which is false for a destroyed component.
    /// </summary>
    public void ShowLobbyMenu()
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        if ((bool)kLobbyLogic)
        {
            kLobbyLogic.ShowLobbyMenu();
            kLobbyLogic.UpdataMenuUI();
            kLobbyLogic.m_kDialogCharInfo.ShowOptionBtn(true);
        }
    }

    void HideLobbyMenu()
    {
        AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        if ((bool)kLobbyLogic)
        {
            kLobbyLogic.HideLobbyMenu();
            kLobbyLogic.m_kDialogCharInfo.ShowOptionBtn(false);
        }
    }

	void OnNormalZoneListShowAni()
	{
	}
	
	/// <summary>
	/// Registered as the normal zone list's hide callback, so after a zone is picked the hide
	/// animation opens that zone's stages.
	/// </summary>
	void OnNormalZoneListHideAni()
	{
		ShowStageUI();
	}

	/// <summary>
	/// The hide callback is cleared first so this hide does not open the stage list. The coroutine
	/// then handles the return to the world menu.
	/// </summary>
	public void OnNormalZoneListBackBtn()
	{
		m_kDialogNormalZoneList.HideAni();
		m_kDialogNormalZoneList.HideAniDelegates(null);

		StartCoroutine( WaitChangeNormalZoneHideAni() );
	}

	/// <summary>
	/// The zone index is saved globally before the list hides, so the stage list opened by the hide
	/// callback reads the new zone.
	/// </summary>
	void OnNormalZoneListZoneBtn( int a_iIndex )
	{
		m_iZoneIndex = a_iIndex;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = m_iZoneIndex;

		m_kDialogNormalZoneList.HideAni();
		ShowLobbyMenu();
	}

	/// <summary>
	/// List buttons are disabled while the fade runs. Halfway through the one-second fade, the
	/// background switches, the list closes, the indexes reset, and the world menu is rebuilt and
	/// refreshed with the protocol spinner.
	/// </summary>
	IEnumerator WaitChangeNormalZoneHideAni()
	{
		m_kDialogNormalZoneList.m_bBtnactive = false;

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeInOut(1.0f);
		yield return new WaitForSeconds( 0.5f );

		MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);
		ShowLobbyMenu();
        m_kDialogNormalZoneList.m_bBtnactive = true;

		m_kDialogNormalZoneList.SetActive(false);
		ResetDungeonIndex();

		// 던젼 정보 조정
		ShowUI();

		StartCoroutine( SendDungeonInfo(true) );
	}

	/// <summary>
	/// Callbacks are registered by target object and method name string, so
	/// FinishedZoneListHideAni, OnZoneBackBtn and OnZoneBtn must keep the names given here.
	/// </summary>
	void ShowEventZoneList()
	{
		if( m_kDialogEventZoneList == null )
		{
			return;
		}

		m_eSceneType = eDungeonType.eZone;
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

		HideAllDialog();
		m_kDialogEventZoneList.SetActive(true);
		m_kDialogEventZoneList.RemoveAllZoneInfo();

		AfWorldData kWorldData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetWorldData(m_iWorldIndex);
		if( kWorldData != null )
		{
			m_kDialogEventZoneList.SetTitleName( kWorldData.m_kName );
		}

		m_kDialogEventZoneList.ShowAniDelegates( null, string.Empty );
		m_kDialogEventZoneList.HideAniDelegates( gameObject, "FinishedZoneListHideAni" );
		m_kDialogEventZoneList.BackBtnDelegates( gameObject, "OnZoneBackBtn" );
		m_kDialogEventZoneList.ZoneBtnDelegates( gameObject, "OnZoneBtn" );

		SetZoneInfo();
		m_kDialogEventZoneList.AllZoneAdd();
		m_kDialogEventZoneList.ShowAni();
	}

	/// <summary>
	/// Walks the zone table from last to first, so the dialog receives zones in reverse order. It
	/// skips locked zones and those above the character's level, and builds the same event text as
	/// the normal list, with the background name in place of the zone name.
	/// </summary>
	void SetZoneInfo()
	{
		if( m_kDialogEventZoneList == null )
		{
			return;
		}

		List< AfZoneData > kZoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneList(m_iWorldIndex);
		if( kZoneList == null )
		{
			return;
		}

		for( int i = kZoneList.Count; i > 0; --i )
		{
			AfZoneData kZoneData = kZoneList[i-1];

			if( kZoneData.m_iType == (int)eDungeonStatus.Locked )
			{
				continue;
			}
			
			if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv < kZoneData.m_iLimitRank )
			{
				continue;
			}

			AfZoneInfo kZoneInfo = new AfZoneInfo();
			kZoneInfo.m_iIndex = kZoneData.m_iIndex;
			kZoneInfo.m_kBGName = kZoneData.m_kBG;

			if( kZoneData.m_Event_Type > 0 )
			{
				kZoneInfo.m_kBottomDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZoneData.m_Event_DateTime );
				string kTemp = string.Empty;
				if( kZoneInfo.m_kBottomDesc.Length > 0 )
				{
					kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventName(kZoneData.m_Event_Type);
					
					if( kZoneData.m_Event_Type == 6 )
					{
						string kDrop = "1/" + ( 1.0f / kZoneData.m_Event_Rate ).ToString();
						kZoneInfo.m_kTopDesc = kTemp.Replace( "1%", kDrop );
					}
					else
					{
						kZoneInfo.m_kTopDesc = kTemp.Replace( "1%", kZoneData.m_Event_Rate.ToString() );
					}
				}
			}

			if( kZoneData.m_iType == (int)eDungeonStatus.New )
			{
				kZoneInfo.m_bNew = true;
			}
			if( kZoneData.m_iType == (int)eDungeonStatus.Finish )
			{
				kZoneInfo.m_bClear = true;
			}
			m_kDialogEventZoneList.AddZoneInfo( kZoneInfo );
		}
	}

    /// <summary>
    /// Waits 60 seconds once, then clears the event zone entries, rebuilds them with SetZoneInfo
    /// and refreshes the dialog without reopening it.
    /// </summary>
    IEnumerator RefreshZoneUI()
    {
        yield return new WaitForSeconds(60.0f);

        if (m_kDialogEventZoneList != null)
        {
			m_kDialogEventZoneList.RemoveAllZoneInfoData();
			SetZoneInfo();
			m_kDialogEventZoneList.RefreshAllZoneInfo();
        }
    }
	
	/// <summary>
	/// Builds the stage list for m_iZoneIndex. When the zone exists, the title, element and event
	/// line are set. The event line is the event text and the end time on two lines, and the
	/// element tip appears only when there is no active event.
	/// </summary>
	public void ShowStageUI()
	{
		if( m_kDialogStageList == null )
		{
			return;
		}
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		m_eSceneType = eDungeonType.eStage;

		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		HideAllDialog();
		m_kDialogStageList.SetActive(true);
		m_kDialogStageList.RemoveAllStageInfo();

		m_kDialogStageList.ShowAniDelegates( null, string.Empty );
		m_kDialogStageList.HideAniDelegates( gameObject, "FinishedStageListHideAni" );
		m_kDialogStageList.BackBtnDelegates( gameObject, "OnStageBackBtn" );
		m_kDialogStageList.StageBtnDelegates( gameObject, "OnStageBtn" );

		AfZoneData kZoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(m_iZoneIndex);
		if( kZoneData != null )
		{
			m_kDialogStageList.SetTitleName( kZoneData.m_kName );
			m_kDialogStageList.SetZoneElement( kZoneData.m_kElementIcon );
			
			bool bEventFlag = false;
			string kEventDesc = string.Empty;
			// event
			if( kZoneData.m_Event_Type > 0 )
			{
				string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime(kZoneData.m_Event_DateTime);
				if( kTemp.Length > 0 )
				{
					string kTempEvent = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventName(kZoneData.m_Event_Type);
					if( kZoneData.m_Event_Type == 6 )
					{
						string kDrop = "1/" + ( 1.0f / kZoneData.m_Event_Rate ).ToString();
						kTempEvent = kTempEvent.Replace( "1%", kDrop );
					}
					else
					{
						kTempEvent = kTempEvent.Replace( "1%", kZoneData.m_Event_Rate.ToString() );
					}
					
					kEventDesc = string.Format( "{0}\n{1}", kTempEvent, kTemp );
					bEventFlag = true;
				}
			}
			
			m_kDialogStageList.SetEvent( bEventFlag, kEventDesc );
			m_kDialogStageList.ShowElementTip( !bEventFlag );
		}

		List< AfStageData > kStageList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageList(m_iZoneIndex);
		if( kStageList == null )
		{
			return;
		}

		// Stages are added from last to first and locked stages are skipped. Each entry shows the
		// stamina cost and the battle count.
		for( int i = kStageList.Count; i > 0; --i )
		{
			AfStageData kStageData = kStageList[i-1];
			
			if( kStageData.m_iType == (int)eDungeonStatus.Locked )
			{
				continue;
			}

			AfStageInfo kStageInfo = new AfStageInfo();
			kStageInfo.m_iIndex = kStageData.m_iIndex;
			kStageInfo.m_kName = kStageData.m_kName;
			if( kStageData.m_iType == (int)eDungeonStatus.New )
			{
				kStageInfo.m_bNew = true;
			}
			if( kStageData.m_iType == (int)eDungeonStatus.Finish )
			{
				kStageInfo.m_bClear = true;
			}

			// top desc
			int iUseStamina = kStageData.m_iUseStamina;
			// While an event of type 6 is active, the stamina shown is the base cost times the
			// event rate, truncated to int. A cost of 10 at rate 0.5 shows 5. OnBattleStartBtn
			// charges against the same figure.
			string kEventTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZoneData.m_Event_DateTime );
			if( kZoneData.m_Event_Type == 6 )
			{
				if( kEventTemp.Length > 0 )
				{
					iUseStamina = (int)( kZoneData.m_Event_Rate * iUseStamina );
				}
			}

			string kTopDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(102);
			kTopDesc = kTopDesc.Replace( "1%", iUseStamina.ToString() );
			kStageInfo.m_kTopDesc = kTopDesc;
			
			// bottom desc
			string kBottomDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(116);
			kBottomDesc = kBottomDesc.Replace( "1%", kStageData.m_iBattleCount.ToString() );
			kStageInfo.m_kBottomDesc = kBottomDesc;

			m_kDialogStageList.AddStageInfo( kStageInfo );
		}
		
		m_kDialogStageList.AllStageAdd();
		m_kDialogStageList.ShowAni();
	}

	/// <summary>
	/// Opens the helper-pet list, registers its callbacks by method name, and fills it from the
	/// helper manager using the current sort mode.
	/// </summary>
	public void ShowHelperPetUI()
	{
		if( m_kDialogHelpPetList == null )
		{
			return;
		}

		m_eSceneType = eDungeonType.eHelpPet;

		HideAllDialog();
		m_kDialogHelpPetList.SetActive(true);
		m_kDialogHelpPetList.RemoveAllHelpPetInfo();

		m_kDialogHelpPetList.BackBtnDelegates( gameObject, "OnHelperPetBackBtn" );
		m_kDialogHelpPetList.SortBtnDelegates( gameObject, "OnHelperPetSortBtn" );
		m_kDialogHelpPetList.BtnDelegates( gameObject, "OnHelperPetBtn" );
		m_kDialogHelpPetList.IconBtnDelegates( gameObject, "OnHelperPetIconBtn" );
		m_kDialogHelpPetList.ShowAniDelegates( null, string.Empty );
		m_kDialogHelpPetList.HideAniDelegates( gameObject, "FinishedHelpPetListHideAni" );
		
		// string
		string kTitleName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(2);
		m_kDialogHelpPetList.SetTitleName( kTitleName );

		m_kDialogHelpPetList.RemoveAllHelpPetInfo();

		SetHelperPetInfo();
		m_kDialogHelpPetList.AllHelpPetAdd();
		
		// ani
		m_kDialogHelpPetList.ShowAni();
	}

	/// <summary>
	/// Reopens the helper list without rebuilding its entries. It is used when returning from a pet
	/// info dialog, and only world 100000 restarts the entrance animation from the start.
	/// </summary>
	void ShowOnlyAniHelperPetUI()
	{
		m_kDialogHelpPetList.SetActive(true);
		if( m_iWorldIndex == 100000 )
		{
			m_kDialogHelpPetList.ResetShowAni();
		}
		m_kDialogHelpPetList.ShowOnlyAni();
	}

	/// <summary>
	/// Fills the helper list in the order GetHelperPetSortList gives for the current sort mode.
	/// Each entry's m_iIndex is its position in that sorted list, even when earlier entries were
	/// skipped, so OnHelperPetBtn and OnHelperPetIconBtn can map a tapped index back to the same
	/// list.
	/// </summary>
	void SetHelperPetInfo()
	{
		
		string kSortName = string.Empty;
		switch( m_iHelperSortType )
		{
		case 0:
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(33);
			break;
		case 1:
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(40);
			break;
		case 2:
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(36);
			break;
		case 3:
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(38);
			break;
		case 4:
			kSortName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(3);
			break;
		}
		m_kDialogHelpPetList.SetSortName( kSortName );
		
		List<long> kHelpPetList = m_kHelperPetManager.GetHelperPetSortList(m_iHelperSortType);
		for( int i = 0; i < kHelpPetList.Count; ++i )
		{
			AfHelperPetData kHelperPetData = m_kHelperPetManager.GetHelperPetDataToCharGuid( kHelpPetList[i] );

			if( kHelperPetData == null )
			{
				continue;
			}

			if( kHelperPetData.m_kPetData == null )
			{
				continue;
			}

			AfHelpPetInfo kHelpPetInfo = new AfHelpPetInfo();

			kHelpPetInfo.m_iIndex = i;
			kHelpPetInfo.m_kIconName = kHelperPetData.m_kPetData.m_kIconName;
			kHelpPetInfo.m_kIconBGName = kHelperPetData.m_kPetData.m_kIconBgName;
			kHelpPetInfo.m_iAttribute = kHelperPetData.m_kPetData.m_iAttributeTypeList[0];

			// Friend helpers are marked as friends and given 10 points, and travelers 5. Any other
			// helper type leaves the new entry's defaults.
			if( kHelperPetData.m_type == HelperPetType.Friend )
			{
				kHelpPetInfo.m_iPoint = 10;
				kHelpPetInfo.m_bFriend = true;
			}
			else if( kHelperPetData.m_type == HelperPetType.Traveler )
			{
				kHelpPetInfo.m_iPoint = 5;
				kHelpPetInfo.m_bFriend = false;
			}

			kHelpPetInfo.m_kFriendName = kHelperPetData.m_kCharName;
			kHelpPetInfo.m_iFriendLv = kHelperPetData.m_iCharLv;
			
			kHelpPetInfo.m_iPetLv = kHelperPetData.m_iPetLv;
			// The shown plus count is the sum of the pet's attack, HP and critical plus levels.
			// For example, 2 + 1 + 0 shows 3.
			int plusCount = kHelperPetData.m_kPetData.m_iPlusAttack + kHelperPetData.m_kPetData.m_iPlusHp + kHelperPetData.m_kPetData.m_iPlusCritcal;
			kHelpPetInfo.m_iPetPlusCount = plusCount;

			m_kDialogHelpPetList.AddHelpPetInfo( kHelpPetInfo );
		}
	}
	
	IEnumerator RefreshHelpPetUI()
	{
		yield return new WaitForSeconds(60.0f);

		if( m_kDialogHelpPetList != null )
		{
			m_kDialogHelpPetList.RefreshHelpPetInfo();
		}
	}

	void HideHelperPetUI()
	{
		if( m_kDialogHelpPetList == null )
		{
			return;
		}

		m_kDialogHelpPetList.SetActive(false);
	}

	/// <summary>
	/// Stores the pet and its owner so the friend-equipment and back paths can reuse them.
	/// a_bFriend shows the friend player button, and SetPetInfo then hides experience details that
	/// apply only to the player's own pets.
	/// </summary>
	public void ShowPetInfo( AfPetData a_kData, string a_kFriendName, long a_lPlayerUid, bool a_bFriend )
	{
		if( m_kDialogPetInfo == null )
		{
			return;
		}

		if( m_kPetCamera != null )
		{
			m_kPetCamera.SetActive(true);
		}

		m_kPetData = a_kData;
		m_kFriendName = a_kFriendName;
		m_lPlayerUid = a_lPlayerUid;

		HideAllDialog();
		m_kDialogPetInfo.SetActive(true);
		m_kDialogPetInfo.SetUp();
		m_kDialogPetInfo.SetActiveFriendPlayerInfoBtn( a_bFriend );

		SetPetInfo( a_kData, a_bFriend );
		SetPetInfoDeletes();

		m_kDialogPetInfo.ShowBtnType( AfDialogPetInfo.eBtnType.eNormal );

		// In world 100000 a pending m_bResetAni restarts the position animation from the start,
		// and the flag is cleared so only this opening uses it.
		if( m_iWorldIndex == 100000 && m_bResetAni )
		{
			m_bResetAni = false;
			m_kDialogPetInfo.ResetPositionAni();
		}

		m_kDialogPetInfo.ShowPositionAni();
	}

	/// <summary>
	/// Returns without touching the mannequin when the index is not in the pet table. The parent
	/// transform is found by the object name "3D_PetObject".
	/// </summary>
	void ShowPetMannequin( int a_iPetIndex, bool a_bAttackAni )
	{
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( a_iPetIndex );
		if( kPetData == null )
		{
			return;
		}

		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin( GameObject.Find("3D_PetObject").GetComponent<Transform>() );
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin( a_iPetIndex, a_bAttackAni );
	}

	/// <summary>
	/// Writes every field of the pet dialog from a_kData. Plus values come from AfPlusTable with
	/// equip type 4, the value this class also gives the first pet slot. HP and attack bonuses are
	/// truncated to int, and the critical bonus keeps its fraction.
	/// </summary>
	void SetPetInfo( AfPetData a_kData, bool a_bFriend )
	{
		if( m_kDialogPetInfo == null || a_kData == null )
		{
			return;
		}
		
		ShowPetMannequin( a_kData.m_iIndex, false );

		// title
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		int iPlusCount = a_kData.m_iPlusAttack + a_kData.m_iPlusHp + a_kData.m_iPlusCritcal;
		m_kDialogPetInfo.SetTitle( kTitle );
		m_kDialogPetInfo.SetElement( a_kData.m_iAttributeTypeList[0] );
		
		// data
		m_kDialogPetInfo.SetName( a_kData.m_kName, iPlusCount );
		m_kDialogPetInfo.SetLv( a_kData.m_iLv, a_kData.m_iMaxLv );
		m_kDialogPetInfo.SetCost( a_kData.m_iCost );
		m_kDialogPetInfo.SetGrade( a_kData.m_iGradeType );
		
		// friendly		
		string kFriendly = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString( a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount );
		float fValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio( a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount );
		string kValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString( a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount );
		m_kDialogPetInfo.SetFriendly( kFriendly, fValue, kValue, a_bFriend );
		
		// master flag
		if( a_bFriend )
		{
			m_kDialogPetInfo.ShowMatser( false );
		}
		else
		{
			m_kDialogPetInfo.ShowMatser( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(a_kData.m_iIndex) );
		}
		
		// value
		// hp
		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kPlus = string.Empty;
		if( a_kData.m_iPlusHp > 0 )
		{
			int iValue = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( 4, a_kData.m_iGradeType, ePlusType.eHP, a_kData.m_iPlusHp );
			kPlus = iValue.ToString();
			kPlus = "+" + kPlus;
		}
		m_kDialogPetInfo.SetValue( 0, kDesc, a_kData.m_iAddCharHp, kPlus );
		// attack
		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kPlus = string.Empty;
		if( a_kData.m_iPlusAttack > 0 )
		{
			int iValue = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( 4, a_kData.m_iGradeType, ePlusType.eAttack, a_kData.m_iPlusAttack );
			kPlus = iValue.ToString();
			kPlus = "+" + kPlus;
		}
		m_kDialogPetInfo.SetValue( 1, kDesc, a_kData.m_iAttack, kPlus );
		// critcal
		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kPlus = string.Empty;
		if( a_kData.m_iPlusCritcal > 0 )
		{
			float iValue = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( 4, a_kData.m_iGradeType, ePlusType.eCritical, a_kData.m_iPlusCritcal );
			kPlus = iValue.ToString();
			kPlus = "+" + kPlus;
		}
		m_kDialogPetInfo.SetValue( 2, kDesc, a_kData.m_iCritcal, kPlus );

		// desc
		m_kDialogPetInfo.SetPetDesc( a_kData.m_kDesc );

		// next exp
		bool bMaxLv = false;
		// Max level is exact equality of level and max level. A pet at max level skips the
		// experience bar, and a friend's pet also hides the next level-up experience.
		if( a_kData.m_iLv == a_kData.m_iMaxLv )
		{
			bMaxLv = true;
		}
		m_kDialogPetInfo.ShowMaxLv( bMaxLv );
		if( a_bFriend )
		{
			m_kDialogPetInfo.HideNextLvUpExp();
		}
		else
		{
			m_kDialogPetInfo.SetNextLvUpExp( a_kData.m_iRemainExp );
		}
		// progress bar
		if( !bMaxLv )
		{
			m_kDialogPetInfo.ShowProgressBarExp( !a_bFriend );
			if( !a_bFriend )
			{
				// Progress is experience earned over experience needed for the level: 30 earned
				// with 70 remaining gives 0.3.
				float fRatio = (float)a_kData.m_iExp / (float)( a_kData.m_iExp + a_kData.m_iRemainExp );
				m_kDialogPetInfo.SetProgressBarExp( fRatio );
			}
		}

		// skill
		m_kDialogPetInfo.ShowNotSkill( 0, true );
		m_kDialogPetInfo.ShowNotSkill( 1, true );
		for( int i = 0; i < a_kData.m_kSkillList.Count; ++i )
		{
			int iIndex = a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iIndex );
			if( kSkillInfo == null )
			{
				continue;
			}
			
			m_kDialogPetInfo.ShowNotSkill( i, false );
			m_kDialogPetInfo.SetSkillInfo( i, kSkillInfo.kName, a_kData.m_kSkillList[i].iLv, kSkillInfo.iMaxLv, kSkillInfo.kDesc );
			
			// A skill at max level shows a full bar. Otherwise the bar is hidden for friends' pets
			// and shows exp / (exp + remaining) for the player's own pets, with 0 when nothing
			// remains so the division is never 0 / 0.
			bool bMaxLv2 = false;
			if( a_kData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv )
			{
				bMaxLv2 = true;
			}
			if( bMaxLv2 )
			{
				m_kDialogPetInfo.ShowSkillProgressBar( i, true );
				m_kDialogPetInfo.SetSkillProgressBar( i, 1.0f );
				m_kDialogPetInfo.ShowSkillMaxLv( i, true );
			}
			else
			{
				m_kDialogPetInfo.ShowSkillMaxLv( i, false );
				m_kDialogPetInfo.ShowSkillProgressBar( i, false );
				
				if( !a_bFriend )
				{
					m_kDialogPetInfo.ShowSkillProgressBar( i, true );
					float fRatio = 0.0f;
					if( a_kData.m_kSkillList[i].iRamainExp > 0 )
					{
						fRatio = (float)a_kData.m_kSkillList[i].iExp / (float)( a_kData.m_kSkillList[i].iExp + a_kData.m_kSkillList[i].iRamainExp );
					}
					m_kDialogPetInfo.SetSkillProgressBar( i, fRatio );
				}
			}
		}
	}

	/// <summary>
	/// Back and OK both route to OnPetInfoBack. Equip, like and unlike are given null so those
	/// buttons do nothing on this screen.
	/// </summary>
	void SetPetInfoDeletes()
	{
		if( m_kDialogPetInfo == null )
		{
			return;
		}
		
		m_kDialogPetInfo.FinishedShowAniDeletes(null);
		m_kDialogPetInfo.FinishedHideAniDeletes( OnFinishedPetInfoHideAni );
		m_kDialogPetInfo.BackBtnDeletes( OnPetInfoBack );
		m_kDialogPetInfo.OkBtnDeletes( OnPetInfoBack );
        m_kDialogPetInfo.PlayerInfoBtnDeletes(OnFrindPlayerInfo);
		m_kDialogPetInfo.EquipBtnDeletes( null );
		m_kDialogPetInfo.LikeBtnDeletes( null );
        m_kDialogPetInfo.UnLikeBtnDeletes(null);
    }

	public void HidePetMannequin()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}

	/// <summary>
	/// Opens the equip dialog without calling HideAllDialog. It fills all five equipment pages and
	/// the combined stats, then restores the saved page. The description line shows when the chosen
	/// helper's owner is not in the friend data.
	/// </summary>
	public void ShowEquipUI()
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}

		m_eSceneType = eDungeonType.eBattleEquip;

		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(296);
	
		// dialog show
		m_kDialogBattleEquip.SetActive(true);
		m_kDialogBattleEquip.SetUp();
		
		// title
		m_kDialogBattleEquip.SetTitle( kTitle );

		// set equip
		for( int i = 0; i < 5; ++i )
		{
			SetEquipInfo( i );
		}
		SetEquipCharInfo();
		
		// delegates
		SetEquipDelegates();

		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		m_kDialogBattleEquip.SetEquipPage( iEquipPage );
		m_kDialogBattleEquip.SetDraggablePanelEquipPage();
		m_kDialogBattleEquip.m_bSetEquipPage = true;

		long lCharGuid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData.m_lCharGuid;
		AfFriendData kFriendData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetFriendData( lCharGuid );
		if( kFriendData == null )
		{
			m_kDialogBattleEquip.SetActiveDesc(true);
		}
		else
		{
			m_kDialogBattleEquip.SetActiveDesc(false);
		}

		if( m_iWorldIndex == 100000 && m_bResetAni )
		{
			m_bResetAni = false;
			m_kDialogBattleEquip.ResetAni();
		}
		m_kDialogBattleEquip.ShowAni();
	}

	void HideEquipUI()
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}

		m_kDialogBattleEquip.SetActive(false);
	}

	/// <summary>
	/// Slot layout of the equip list: 0 weapon, 1 head, 2 body, 3 pants, 4 first pet, 5 second pet.
	/// Items that IsBaseItem marks as base items are left out, so their slots show empty.
	/// </summary>
	void SetEquipInfo( int a_iEquipPage )
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}
		AfBattleEquipPageInfo kData = new AfBattleEquipPageInfo();

		List<long> kEquipItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList( a_iEquipPage );
		
		AfPetData kPetData_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kEquipItemList[4] );
		if( kPetData_1 != null )
		{
			kData.kPetIconName_1 = kPetData_1.m_kIconName;
			kData.kPetIconBgName_1 = kPetData_1.m_kIconBgName;
			kData.iPetGrade_1 = kPetData_1.m_iGradeType;
			kData.iPetElement_1 = kPetData_1.m_iAttributeTypeList[0];
			int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData_1.m_lGuid);
			if( plusCount > 0 )
			{
				kData.kPetPlusCount_1 = "+" + plusCount.ToString();
			}
			kData.kPetLv_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPetData_1.m_iLv, kPetData_1.m_iMaxLv );
		}

		AfPetData kPetData_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kEquipItemList[5] );
		if( kPetData_2 != null )
		{
			kData.kPetIconName_2 = kPetData_2.m_kIconName;
			kData.kPetIconBgName_2 = kPetData_2.m_kIconBgName;
			kData.iPetGrade_2 = kPetData_2.m_iGradeType;
			kData.iPetElement_2 = kPetData_2.m_iAttributeTypeList[0];
			int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(kPetData_2.m_lGuid);
			if( plusCount > 0 )
			{
				kData.kPetPlusCount_2 = "+" + plusCount.ToString();
			}
			kData.kPetLv_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPetData_2.m_iLv, kPetData_2.m_iMaxLv );
		}

		AfItemData kWeaponData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[0] );
		if( kWeaponData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeaponData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kWeaponIconName = kWeaponData.m_kIconName;
				kData.kWeaponIconBgName = kWeaponData.m_kIconBgName;
				kData.iWeaponGrade = kWeaponData.m_iGradeType;
				kData.iWeaponElement = kWeaponData.m_iAttributeTypeList[0];
				int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kWeaponData.m_lGuid);
				if( plusCount > 0 )
				{
					kData.kWeaponPlusCount = "+" + plusCount.ToString();
				}
				kData.kWeaponLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kWeaponData.m_iLv, kWeaponData.m_iMaxLv );
			}
		}

		AfItemData kHeadData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[1] );
		if( kHeadData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHeadData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kHeadIconName = kHeadData.m_kIconName;
				kData.kHeadIconBgName = kHeadData.m_kIconBgName;
				kData.iHeadGrade = kHeadData.m_iGradeType;
				int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kHeadData.m_lGuid);
				if( plusCount > 0 )
				{
					kData.kHeadPlusCount = "+" + plusCount.ToString();
				}
				kData.kHeadLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kHeadData.m_iLv, kHeadData.m_iMaxLv );
			}
		}

		AfItemData kBodyData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[2] );
		if( kBodyData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBodyData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kBodyIconName = kBodyData.m_kIconName;
				kData.kBodyIconBgName = kBodyData.m_kIconBgName;
				kData.iBodyGrade = kBodyData.m_iGradeType;
				int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kBodyData.m_lGuid);
				if( plusCount > 0 )
				{
					kData.kBodyPlusCount = "+" + plusCount.ToString();
				}
				kData.kBodyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kBodyData.m_iLv, kBodyData.m_iMaxLv );
			}
		}
		
		// A body item index of 40000 or more fills the pants slot with the body's own icon, and
		// the pants item in slot 3 is not read. Lower indexes read pants from slot 3 as usual.
		if( kBodyData.m_iIndex >= 40000 )
		{
			kData.kPantsIconName = kBodyData.m_kIconName;
			kData.kPantsIconBgName = kBodyData.m_kIconBgName;
			kData.iPantsGrade = kBodyData.m_iGradeType;
			kData.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kBodyData.m_iLv, kBodyData.m_iMaxLv );
		}
		else
		{
			AfItemData kPantsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[3] );
			if( kPantsData != null )
			{
				bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPantsData.m_iIndex );
				if( !bBaseItemFlag )
				{
					kData.kPantsIconName = kPantsData.m_kIconName;
					kData.kPantsIconBgName = kPantsData.m_kIconBgName;
					kData.iPantsGrade = kPantsData.m_iGradeType;
					int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(kPantsData.m_lGuid);
					if( plusCount > 0 )
					{
						kData.kPantsPlusCount = "+" + plusCount.ToString();
					}
					kData.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPantsData.m_iLv, kPantsData.m_iMaxLv );
				}
			}
		}

		// The helper slot comes from the globally chosen helper, not from the equip page, so it is
		// the same on all five pages. Its plus count sums the pet's three plus levels.
		AfPetData kHelperPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData.m_kPetData;
		if( kHelperPetData != null )
		{
			kData.kHelperPetIconName = kHelperPetData.m_kIconName;
			kData.kHelperPetIconBgName = kHelperPetData.m_kIconBgName;
			kData.iHelperPetGrade = kHelperPetData.m_iGradeType;
			kData.iHelperPetElement = kHelperPetData.m_iAttributeTypeList[0];
			int iPlus = kHelperPetData.m_iPlusAttack + kHelperPetData.m_iPlusCritcal + kHelperPetData.m_iPlusHp;
			if( iPlus > 0 )
			{
				kData.kHelperPetPlusCount = "+" + iPlus.ToString();
			}
			kData.kHelperPetLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kHelperPetData.m_iLv, kHelperPetData.m_iMaxLv );
		}

		// The cost is computed for the currently selected page, not for a_iEquipPage, so each of
		// the five calls writes the same cost.
		int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() );
		m_kDialogBattleEquip.SetCost( iEquipCost, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost );

		m_kDialogBattleEquip.SetEquipPageInfo( a_iEquipPage, kData );
	}

	/// <summary>
	/// HP is the inventory HP plus the pet HP boost. Attack and critical come straight from the
	/// inventory manager.
	/// </summary>
	void SetEquipCharInfo()
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}

		m_kDialogBattleEquip.ResetValus();

		// hp
		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kValue = string.Format( "{0}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetHp() + MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetHpBoost() );
		m_kDialogBattleEquip.SetValus( 0, kDesc, kValue );

		// attack
		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kValue = string.Format( "{0}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAttack() );
		m_kDialogBattleEquip.SetValus( 1, kDesc, kValue );

		// critcal
		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetCritical().ToString();
		m_kDialogBattleEquip.SetValus( 2, kDesc, kValue );
	}

	/// <summary>
	/// Callbacks are bound by method name, except the skill-info button, which takes a direct
	/// delegate. The names given here must match the methods below.
	/// </summary>
	void SetEquipDelegates()
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}

		m_kDialogBattleEquip.ShowAniDelegates( null, string.Empty );
		m_kDialogBattleEquip.BackBtnDelegates( gameObject, "OnBattleEquipBackBtn" );
		m_kDialogBattleEquip.HideAniDelegates( gameObject, "OnBattleEquipFinishedAni" );
		m_kDialogBattleEquip.PageDragFinishedDelegates( gameObject, "OnBattleFinishedPageDrag" );
		m_kDialogBattleEquip.BattleStartBtnDelegates( gameObject, "OnBattleStartBtn" );
		m_kDialogBattleEquip.EquipIconBtnDelegates( gameObject, "OnEquipIconBtn" );
		m_kDialogBattleEquip.SkillInfoDelegates(OnSkillInfo);
	}

	// item info
	public void ShowItemInfo( AfItemData a_kData )
	{
		if( m_kDialogItemInfo == null || a_kData == null )
		{
			return;
		}

		m_kDialogItemInfo.gameObject.SetActive(true);
		m_kDialogItemInfo.SetUp();

		// init
		m_kDialogItemInfo.ResetDialog();
		m_kDialogItemInfo.SetShowBtnType( AfDialogItemInfo.eBtnType.eOk );
		m_kDialogItemInfo.HideAniDelegates( gameObject, "OnFinishedItemInfoHideAni" );
		m_kDialogItemInfo.OkBtnDelegates( gameObject, "OnItemInfoOkBtn" );

		// data
		int plusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kData.m_lGuid);
		m_kDialogItemInfo.SetItemName( a_kData.m_kName, plusCount );
		m_kDialogItemInfo.SetItemLv( a_kData.m_iLv, a_kData.m_iMaxLv );
		m_kDialogItemInfo.SetGrade( a_kData.m_iGradeType );
		m_kDialogItemInfo.SetItemDesc( a_kData.m_kDesc );
		m_kDialogItemInfo.SetCost( a_kData.m_iCost );
		int iElement = 0;
		if( a_kData.m_iEquipType == 0 )
		{
			iElement = a_kData.m_iAttributeTypeList[0];
		}
		m_kDialogItemInfo.SetItemIcon( a_kData.m_iEquipType, a_kData.m_iGradeType, a_kData.m_kIconName, a_kData.m_kIconBgName, iElement );
		m_kDialogItemInfo.SetNextLvUpExp( a_kData.m_iRemainExp );
		if( a_kData.m_iLv == a_kData.m_iMaxLv )
		{
			m_kDialogItemInfo.ShowMaxLv(true);
		}
		else
		{
			m_kDialogItemInfo.ShowMaxLv(false);
			float fRatio = (float)a_kData.m_iExp / (float)( a_kData.m_iExp + a_kData.m_iRemainExp );
			m_kDialogItemInfo.SetProgressBarExp( fRatio );
		}

		// value
		if( a_kData.m_iEquipType == 0 )
		{
			SetItemInfoWeaponValus( a_kData );
		}
		else
		{
			SetItemInfoDefenseValus( a_kData );
		}

		// skill
		m_kDialogItemInfo.ShowNotSkill( 0, true );
		m_kDialogItemInfo.ShowNotSkill( 1, true );
		for( int i = 0; i < a_kData.m_kSkillList.Count; ++i )
		{
			int iIndex = a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iIndex );
			if( kSkillInfo == null )
			{
				continue;
			}

			m_kDialogItemInfo.ShowNotSkill( i, false );
			m_kDialogItemInfo.SetSkill( i, kSkillInfo.kName, kSkillInfo.kDesc, a_kData.m_kSkillList[i].iLv, kSkillInfo.iMaxLv );
		
			bool bMaxLv = false;
			if( a_kData.m_kSkillList[i].iLv == kSkillInfo.iMaxLv )
			{
				bMaxLv = true;
			}
			m_kDialogItemInfo.ShowSkillMaxLv( i, bMaxLv );
			// The skill bar is always shown here, unlike the pet dialog. It is full at max level,
			// otherwise exp over (exp + remaining), with 0 when nothing remains.
			m_kDialogItemInfo.ShowSkillProgressBar( i, true );
			if( !bMaxLv )
			{
				float fRatio = 0.0f;
				if( a_kData.m_kSkillList[i].iRamainExp > 0 )
				{
					fRatio = (float)a_kData.m_kSkillList[i].iExp / (float)( a_kData.m_kSkillList[i].iExp + a_kData.m_kSkillList[i].iRamainExp );
				}
				m_kDialogItemInfo.SetSkillProgressBar( i, fRatio );
			}
			else
			{
				m_kDialogItemInfo.SetSkillProgressBar( i, 1 );
			}
		}

		m_kDialogItemInfo.ShowAni();
	}

	void SetItemInfoWeaponValus( AfItemData a_kItemData )
	{
		if( m_kDialogItemInfo == null || a_kItemData == null )
		{
			return;
		}

		// attack
		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kPlus = string.Empty;
		if( a_kItemData.m_iPlusAttack > 0 )
		{
			kPlus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack )).ToString();
			kPlus = "+" + kPlus;
		}
		m_kDialogItemInfo.SetItemValue( 0, kDesc, a_kItemData.m_iAttack, kPlus );
		
		// critcal
		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		kPlus = string.Empty;
		if( a_kItemData.m_iPlusCritcal > 0 )
		{
			kPlus = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal ).ToString();
			kPlus = "+" + kPlus;
		}
		m_kDialogItemInfo.SetItemValue( 1, kDesc, a_kItemData.m_iCritcal, kPlus );
	}

	void SetItemInfoDefenseValus( AfItemData a_kItemData )
	{
		if( m_kDialogItemInfo == null || a_kItemData == null )
		{
			return;
		}
		
		// hp
		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kPlus = string.Empty;
		if( a_kItemData.m_iPlusHp > 0 )
		{
			kPlus = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp )).ToString();
			kPlus = "+" + kPlus;
		}
		m_kDialogItemInfo.SetItemValue( 0, kDesc, a_kItemData.m_iHp, kPlus );
	}

	/// <summary>
	/// The old stamina is read for the animation before the new value is stored, so the bar runs
	/// from old to new. FinishedStaminaAni, registered here by name, then starts the battle scene.
	/// </summary>
	public void PlayStaminaAni( int a_iCurrStamina )
	{
		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if( kLobbyLogic == null )
		{
			return;
		}

		kLobbyLogic.PlayStaminaAni( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina, a_iCurrStamina );
		kLobbyLogic.m_kDialogCharInfo.StaminaAniDelegates( gameObject, "FinishedStaminaAni" );
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = a_iCurrStamina;
	}

	/// <summary>
	/// Destroys any shop or event popups found by object name so none carries into the battle
	/// scene, then starts the scene change.
	/// </summary>
	public void FinishedStaminaAni()
	{
		GameObject kInventoryPopup = GameObject.Find("AfBuyInventory");
		if( kInventoryPopup != null )
		{
			Destroy( kInventoryPopup );
		}

		GameObject kFriendPopup = GameObject.Find("AfBuyFriend");
		if( kFriendPopup != null )
		{
			Destroy( kFriendPopup );
		}
		
		GameObject kJewelPopup = GameObject.Find("AfBuyJewel");
		if( kJewelPopup != null )
		{
			Destroy( kJewelPopup );
		}

		GameObject kStaminaPopup = GameObject.Find("AfBuyStamina");
		if( kStaminaPopup != null )
		{
			Destroy( kStaminaPopup );
		}
		
		GameObject kEventPopup = GameObject.Find("AfEventPopup");
		if( kEventPopup != null )
		{
			Destroy( kEventPopup );
		}

		ChangeScene( "Battle" );
	}

	/// <summary>
	/// The name is stored first because FinishedHideAni reads it after the hide animation. "Home"
	/// skips the dialog hide and loads after a black screen and a short wait. In world 100000, when
	/// a stage-flow dialog is open, the hide is wrapped in a fade.
	/// </summary>
	public void ChangeScene( string a_kChangeScenesName )
	{
		m_kChangeScenesName = a_kChangeScenesName;

		if( m_kChangeScenesName == "Home" )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			StartCoroutine( WaitAndLoad(m_kChangeScenesName) );
		}
		else
		{
			// 스테이지 일 때만 페이드인, 아웃
			if( m_iWorldIndex == 100000 )
			{
				// stage
				if( (m_kDialogStageList != null && m_kDialogStageList.gameObject.activeSelf) ||
				   (m_kDialogHelpPetList != null && m_kDialogHelpPetList.gameObject.activeSelf) ||
				   (m_kDialogBattleEquip != null && m_kDialogBattleEquip.gameObject.activeSelf) ||
					(m_kDialogBattleSkillInfo != null && m_kDialogBattleSkillInfo.gameObject.activeSelf) ||
					(m_kDialogItemInfo != null && m_kDialogItemInfo.gameObject.activeSelf) )
				{
					StartCoroutine( WaitPlayHideAni() );
				}
				else
				{
					PlayHideAni();
				}
			}
			else
			{
				PlayHideAni();
			}
		}
	}

	/// <summary>
	/// Starts a half-second fade-in, sets m_bWaitHide so FinishedHideAni will fade back out, then
	/// hides the open dialog.
	/// </summary>
	IEnumerator WaitPlayHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeIn(0.5f);
		yield return new WaitForSeconds( 0.5f );
		
		m_bWaitHide = true;

		PlayHideAni();
	}

	/// <summary>
	/// Used as the world menu's hide callback for the multi button. The SNS panel and the world
	/// dialog are deactivated before the multiplayer logic takes over.
	/// </summary>
	void ShowMulti()
	{
		// sns
		m_kDialogSNSMsg.SetActive(false);
		// dungeon
		m_kDialogDungeon.SetActive(false);

		m_kMultiLogic.ShowUI();
	}

	/// <summary>
	/// Hide callback for the raid button. It sets the scene type to eRaid before the raid logic's
	/// coroutine opens its screens.
	/// </summary>
	void ShowRaid()
	{
		// sns
		m_kDialogSNSMsg.SetActive(false);
		// dungeon
		m_kDialogDungeon.SetActive(false);

		m_eSceneType = eDungeonType.eRaid;
		StartCoroutine( m_kRaidLogic.ShowUI() );
	}

	/// <summary>
	/// Builds seven skill entries for the current equip page in this order: first pet (type 4),
	/// second pet (5), helper pet (6), weapon (0), head (1), body (2), pants (3). Each entry has up
	/// to two skills taken from the first two entries of the skill list. A missing or base item is
	/// marked as not equipped.
	/// </summary>
	public void ShowSkillInfo()
	{
		if( m_kDialogBattleSkillInfo == null )
		{
			return;
		}

		m_kDialogBattleSkillInfo.SetActive(true);
		m_kDialogBattleSkillInfo.SetUp();
		m_kDialogBattleSkillInfo.HideAniDelegates( OnFinishedSkillInfoHideAni );

		List<long> kEquipItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList( 
		                                                                                                               MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() );

		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kEquipItemList[4] );

		AfDialogBattleSkillInfo.AfInfo kData_1 = new AfDialogBattleSkillInfo.AfInfo();
		kData_1.iEquipType = 4;
		if( kPetData != null )
		{
			kData_1.kIconName = kPetData.m_kIconName;
			kData_1.kIconBgName = kPetData.m_kIconBgName;
			kData_1.iGrade = kPetData.m_iGradeType;
			kData_1.iElement = kPetData.m_iAttributeTypeList[0];
			if( kPetData.m_kSkillList.Count > 0 )
			{
				int iIndex = kPetData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_1.bNoSkill_1 = false;
					kData_1.kSkillName_1 = kSkillInfo.kName;
					kData_1.iLv_1 = kPetData.m_kSkillList[0].iLv;
					kData_1.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_1.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if( kPetData.m_kSkillList.Count > 1 )
			{
				int iIndex = kPetData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_1.bNoSkill_2 = false;
					kData_1.kSkillName_2 = kSkillInfo.kName;
					kData_1.iLv_2 = kPetData.m_kSkillList[1].iLv;
					kData_1.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_1.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_1.bNoEquip = true;
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_1 );

		AfPetData kPetData_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( kEquipItemList[5] );
		
		AfDialogBattleSkillInfo.AfInfo kData_2 = new AfDialogBattleSkillInfo.AfInfo();
		kData_2.iEquipType = 5;
		if( kPetData_2 != null )
		{
			kData_2.kIconName = kPetData_2.m_kIconName;
			kData_2.kIconBgName = kPetData_2.m_kIconBgName;
			kData_2.iGrade = kPetData_2.m_iGradeType;
			kData_2.iElement = kPetData_2.m_iAttributeTypeList[0];
			if( kPetData_2.m_kSkillList.Count > 0 )
			{
				int iIndex = kPetData_2.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_2.bNoSkill_1 = false;
					kData_2.kSkillName_1 = kSkillInfo.kName;
					kData_2.iLv_1 = kPetData_2.m_kSkillList[0].iLv;
					kData_2.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_2.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if( kPetData_2.m_kSkillList.Count > 1 )
			{
				int iIndex = kPetData_2.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_2.bNoSkill_2 = false;
					kData_2.kSkillName_2 = kSkillInfo.kName;
					kData_2.iLv_2 = kPetData_2.m_kSkillList[1].iLv;
					kData_2.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_2.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_2.bNoEquip = true;
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_2 );

		AfPetData kHelperPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData.m_kPetData;
		AfDialogBattleSkillInfo.AfInfo kData_3 = new AfDialogBattleSkillInfo.AfInfo();
		kData_3.iEquipType = 6;
		if( kHelperPetData != null )
		{
			kData_3.kIconName = kHelperPetData.m_kIconName;
			kData_3.kIconBgName = kHelperPetData.m_kIconBgName;
			kData_3.iGrade = kHelperPetData.m_iGradeType;
			kData_3.iElement = kHelperPetData.m_iAttributeTypeList[0];
			if( kHelperPetData.m_kSkillList.Count > 0 )
			{
				int iIndex = kHelperPetData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_3.bNoSkill_1 = false;
					kData_3.kSkillName_1 = kSkillInfo.kName;
					kData_3.iLv_1 = kHelperPetData.m_kSkillList[0].iLv;
					kData_3.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_3.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if( kHelperPetData.m_kSkillList.Count > 1 )
			{
				int iIndex = kHelperPetData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_3.bNoSkill_2 = false;
					kData_3.kSkillName_2 = kSkillInfo.kName;
					kData_3.iLv_2 = kHelperPetData.m_kSkillList[1].iLv;
					kData_3.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_3.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_3.bNoEquip = true;
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_3 );

		AfItemData kWeaponData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[0] );
		bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeaponData.m_iIndex );
		AfDialogBattleSkillInfo.AfInfo kData_4 = new AfDialogBattleSkillInfo.AfInfo();
		kData_4.iEquipType = 0;
		if( kWeaponData != null && !bBaseItemFlag )
		{
			kData_4.kIconName = kWeaponData.m_kIconName;
			kData_4.kIconBgName = kWeaponData.m_kIconBgName;
			kData_4.iGrade = kWeaponData.m_iGradeType;
			kData_4.iElement = kWeaponData.m_iAttributeTypeList[0];
			if( kWeaponData.m_kSkillList.Count > 0 )
			{
				int iIndex = kWeaponData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_4.bNoSkill_1 = false;
					kData_4.kSkillName_1 = kSkillInfo.kName;
					kData_4.iLv_1 = kWeaponData.m_kSkillList[0].iLv;
					kData_4.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_4.kSkillDesc_1 = kSkillInfo.kDesc;
				}

			}
			if( kWeaponData.m_kSkillList.Count > 1 )
			{
				int iIndex = kWeaponData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_4.bNoSkill_2 = false;
					kData_4.kSkillName_2 = kSkillInfo.kName;
					kData_4.iLv_2 = kWeaponData.m_kSkillList[1].iLv;
					kData_4.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_4.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_4.bNoEquip = true;
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_4 );
		
		AfItemData kHeadData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[1] );
		bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHeadData.m_iIndex );
		AfDialogBattleSkillInfo.AfInfo kData_5 = new AfDialogBattleSkillInfo.AfInfo();
		kData_5.iEquipType = 1;
		if( kHeadData != null && !bBaseItemFlag )
		{
			kData_5.kIconName = kHeadData.m_kIconName;
			kData_5.kIconBgName = kHeadData.m_kIconBgName;
			kData_5.iGrade = kHeadData.m_iGradeType;
			if( kHeadData.m_kSkillList.Count > 0 )
			{
				int iIndex = kHeadData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_5.bNoSkill_1 = false;
					kData_5.kSkillName_1 = kSkillInfo.kName;
					kData_5.iLv_1 = kHeadData.m_kSkillList[0].iLv;
					kData_5.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_5.kSkillDesc_1 = kSkillInfo.kDesc;
				}
				
			}
			if( kHeadData.m_kSkillList.Count > 1 )
			{
				int iIndex = kHeadData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_5.bNoSkill_2 = false;
					kData_5.kSkillName_2 = kSkillInfo.kName;
					kData_5.iLv_2 = kHeadData.m_kSkillList[1].iLv;
					kData_5.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_5.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_5.bNoEquip = true;
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_5 );
		
		AfItemData kBodyData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[2] );
		bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBodyData.m_iIndex );
		AfDialogBattleSkillInfo.AfInfo kData_6 = new AfDialogBattleSkillInfo.AfInfo();
		kData_6.iEquipType = 2;
		if( kBodyData != null && !bBaseItemFlag )
		{
			kData_6.kIconName = kBodyData.m_kIconName;
			kData_6.kIconBgName = kBodyData.m_kIconBgName;
			kData_6.iGrade = kBodyData.m_iGradeType;
			if( kBodyData.m_kSkillList.Count > 0 )
			{
				int iIndex = kBodyData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_6.bNoSkill_1 = false;
					kData_6.kSkillName_1 = kSkillInfo.kName;
					kData_6.iLv_1 = kBodyData.m_kSkillList[0].iLv;
					kData_6.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_6.kSkillDesc_1 = kSkillInfo.kDesc;
				}
				
			}
			if( kBodyData.m_kSkillList.Count > 1 )
			{
				int iIndex = kBodyData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_6.bNoSkill_2 = false;
					kData_6.kSkillName_2 = kSkillInfo.kName;
					kData_6.iLv_2 = kBodyData.m_kSkillList[1].iLv;
					kData_6.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_6.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_6.bNoEquip = true;
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_6 );
		
		// When the body index is from 40000 up to but not including 50000, the pants entry shows
		// the body's icon with no skills. Otherwise the slot 3 item is used, and a missing item or
		// base item marks it as not equipped.
		AfDialogBattleSkillInfo.AfInfo kData_7 = new AfDialogBattleSkillInfo.AfInfo();
		if( kBodyData.m_iIndex >= 40000 && kBodyData.m_iIndex < 50000)
		{
			kData_7.iEquipType = 3;
			kData_7.kIconName = kBodyData.m_kIconName;
			kData_7.kIconBgName = kBodyData.m_kIconBgName;
			kData_7.iGrade = kBodyData.m_iGradeType;
		}
		else
		{
			AfItemData kPantsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( kEquipItemList[3] );
			kData_7.iEquipType = 3;
			if( kPantsData != null )
			{
				bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPantsData.m_iIndex );
				if( !bBaseItemFlag )
				{
					kData_7.kIconName = kPantsData.m_kIconName;
					kData_7.kIconBgName = kPantsData.m_kIconBgName;
					kData_7.iGrade = kPantsData.m_iGradeType;
					if( kPantsData.m_kSkillList.Count > 0 )
					{
						int iIndex = kPantsData.m_kSkillList[0].iIndex;
						AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
						if( kSkillInfo != null )
						{
							kData_7.bNoSkill_1 = false;
							kData_7.kSkillName_1 = kSkillInfo.kName;
							kData_7.iLv_1 = kPantsData.m_kSkillList[0].iLv;
							kData_7.iMaxLv_1 = kSkillInfo.iMaxLv;
							kData_7.kSkillDesc_1 = kSkillInfo.kDesc;
						}
					}
					if( kPantsData.m_kSkillList.Count > 1 )
					{
						int iIndex = kPantsData.m_kSkillList[1].iIndex;
						AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
						if( kSkillInfo != null )
						{
							kData_7.bNoSkill_2 = false;
							kData_7.kSkillName_2 = kSkillInfo.kName;
							kData_7.iLv_2 = kPantsData.m_kSkillList[1].iLv;
							kData_7.iMaxLv_2 = kSkillInfo.iMaxLv;
							kData_7.kSkillDesc_2 = kSkillInfo.kDesc;
						}
					}
				}
				else
				{
					kData_7.bNoEquip = true;
				}
			}
			else
			{
				kData_7.bNoEquip = true;
			}
		}
		m_kDialogBattleSkillInfo.SetSkillInfo( kData_7 );
		
		m_kDialogBattleSkillInfo.ShowAni();
	}

	/// <summary>
	/// Returns to the multiplayer equip screen when this was opened from it, otherwise to the
	/// single-player equip dialog.
	/// </summary>
	void OnFinishedSkillInfoHideAni()
	{
		m_kDialogBattleSkillInfo.SetActive(false);
		if( m_eSceneType == eDungeonType.eMultiEquip )
		{
			m_kMultiLogic.ShowMultiEquip( m_kMultiLogic.m_bMaster );
		}
		else
		{
			ShowEquipUI();
		}
	}

	/// <summary>
	/// Starts the hide of the first active dialog in a fixed order, with FinishedHideAni as its
	/// callback. Only one dialog is hidden per call. If none is active, FinishedHideAni is not
	/// reached. The loading UI appears first for scene changes other than Battle outside world
	/// 100000.
	/// </summary>
	void PlayHideAni()
	{
		if( !string.IsNullOrEmpty(m_kChangeScenesName) &&
		   m_kChangeScenesName != "Battle" &&
		   m_iWorldIndex != 100000 )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		}

		if( m_kDialogDungeon != null && m_kDialogDungeon.gameObject.activeSelf )
		{
			m_kDialogDungeon.HideAniDelegates( FinishedHideAni );
			m_kDialogDungeon.HideAni();

			// sns
			m_kDialogSNSMsg.HideAni();
		}
		// zone
		else if( m_kDialogZoneList != null && m_kDialogZoneList.gameObject.activeSelf )
		{
			m_kDialogZoneList.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogZoneList.HideAni();
		}
		// event zone
		else if( m_kDialogEventZoneList != null && m_kDialogEventZoneList.gameObject.activeSelf )
		{
			m_kDialogEventZoneList.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogEventZoneList.HideAni();
		}
		else if( m_kDialogStageList != null && m_kDialogStageList.gameObject.activeSelf )
		{
			m_kDialogStageList.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogStageList.HideAni();
		}
		else if( m_kDialogHelpPetList != null && m_kDialogHelpPetList.gameObject.activeSelf )
		{
			m_kDialogHelpPetList.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogHelpPetList.HideAni();
		}
		else if( m_kDialogPetInfo != null && m_kDialogPetInfo.gameObject.activeSelf )
		{
			// These flags are cleared so a later close of the pet info or friend equipment dialog
			// is not sent back into the equip or raid screens by stale flags.
			m_bEquipClick = false;
			m_bRaidUserIconClick = false;

			m_kDialogPetInfo.FinishedHideAniDeletes( FinishedHideAni );
			m_kDialogPetInfo.HidePositionAni();
		}
		else if( m_kDialogItemInfo != null && m_kDialogItemInfo.gameObject.activeSelf )
		{
			m_kDialogItemInfo.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogItemInfo.HideAni();
		}
		else if( m_kDialogBattleEquip != null && m_kDialogBattleEquip.gameObject.activeSelf )
		{
			m_kDialogBattleEquip.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogBattleEquip.HideAni();
		}
		else if( m_kDialogBattleSkillInfo != null && m_kDialogBattleSkillInfo.gameObject.activeSelf )
		{
			m_kDialogBattleSkillInfo.HideAniDelegates( FinishedHideAni );
			m_kDialogBattleSkillInfo.HideAni();
		}
		else if( m_kRaidLogic.m_kDialogItemList != null && m_kRaidLogic.m_kDialogItemList.gameObject.activeSelf )
		{
			m_kRaidLogic.m_kDialogItemList.FinishedHideAniDelegates( gameObject, "FinishedHideAni");
			m_kRaidLogic.m_kDialogItemList.HideAni();
		}
		else if( m_kRaidLogic.m_kDialogRaidMenu != null && m_kRaidLogic.m_kDialogRaidMenu.gameObject.activeSelf )
		{
			m_kRaidLogic.m_kDialogRaidMenu.HideAniDelegates( FinishedHideAni );
			m_kRaidLogic.m_kDialogRaidMenu.HideAni();
		}
		else if( m_kRaidLogic.m_kDialogRaidList != null && m_kRaidLogic.m_kDialogRaidList.gameObject.activeSelf )
		{
			m_kRaidLogic.m_kDialogRaidList.HideAniDelegates( FinishedHideAni );
			m_kRaidLogic.m_kDialogRaidList.HideAni();
		}
		else if( m_kRaidLogic.m_kDialogRaidInfo != null && m_kRaidLogic.m_kDialogRaidInfo.gameObject.activeSelf )
		{
			m_kRaidLogic.m_kDialogRaidInfo.HideAniDelegates( FinishedHideAni );
			m_kRaidLogic.m_kDialogRaidInfo.HideAni();
		}
		else if( m_kDialogFriendEquip != null && m_kDialogFriendEquip.gameObject.activeSelf )
		{
			m_bEquipClick = false;
			m_bRaidUserIconClick = false;

			m_kDialogFriendEquip.HideAniDelegates( gameObject, "FinishedHideAni" );
			m_kDialogFriendEquip.HideAni();
		}
		else if( m_kDialogSkillInfo != null && m_kDialogSkillInfo.gameObject.activeSelf )
		{
			m_kDialogSkillInfo.HideAniDelegates( FinishedHideAni );
			m_kDialogSkillInfo.HideAni();
		}
		else if( m_kMultiLogic.m_kDialogMultiMenu != null && m_kMultiLogic.m_kDialogMultiMenu.gameObject.activeSelf )
		{
			m_kMultiLogic.m_kDialogMultiMenu.HideAniDelegates( FinishedHideAni );
			m_kMultiLogic.m_kDialogMultiMenu.HideAni();
		}
		else if( m_kMultiLogic.m_kDialogMultiEquip != null && m_kMultiLogic.m_kDialogMultiEquip.gameObject.activeSelf )
		{
			m_kMultiLogic.m_kDialogMultiEquip.HideAniDelegates( FinishedHideAni );
			m_kMultiLogic.m_kDialogMultiEquip.HideAni();
		}
		else if( m_kMultiLogic.m_kDialogMultiRoom != null && m_kMultiLogic.m_kDialogMultiRoom.gameObject.activeSelf )
		{
			m_kMultiLogic.m_kDialogMultiRoom.HideAniDelegates( FinishedHideAni );
			m_kMultiLogic.m_kDialogMultiRoom.HideAni();
		}
		else if( m_kMultiLogic.m_kDialogMultiRoomList != null && m_kMultiLogic.m_kDialogMultiRoomList.gameObject.activeSelf )
		{
			m_kMultiLogic.m_kDialogMultiRoomList.HideAniDelegates( FinishedHideAni );
			m_kMultiLogic.m_kDialogMultiRoomList.HideAni();
		}
		else if( m_kMultiLogic.m_kDialogMultiRoomSearch != null && m_kMultiLogic.m_kDialogMultiRoomSearch.gameObject.activeSelf )
		{
			m_kMultiLogic.m_kDialogMultiRoomSearch.HideAniDelegates( FinishedHideAni );
			m_kMultiLogic.m_kDialogMultiRoomSearch.HideAni();
		}
	}

	/// <summary>
	/// After the last open dialog has hidden: an empty scene name rebuilds the world menu and
	/// refreshes it with the spinner. Battle keeps the world, zone and stage indexes and prepares
	/// the run-loading UI. Every other scene zeroes the indexes before loading.
	/// </summary>
	void FinishedHideAni()
	{
		if( m_bWaitHide )
		{
			m_bWaitHide = false;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeOut(0.5f);
		}


		if( m_kChangeScenesName == string.Empty )
		{
			// dungeon
			m_kRaidLogic.AllHideDialog();
			ResetDungeonIndex();
			ShowUI();
			
			// protocol
			StartCoroutine( SendDungeonInfo(true) );
		}
		else
		{
			if( m_kChangeScenesName == "Battle" )
			{
                MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox.m_bAndroidBackBtnDelegate = false;
                MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowImgRunLoadingUI();
                MonoSingletonPersistent<AfGlobalUI>.Instance.SetImgRunLoadingProgressBar(0);

				// While the start tutorial is unfinished, SendGarrezaHeliumSystem is sent with the
				// character UID, the fixed values 11 and 1, and no callback.
				if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial )
				{
					long iUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
					int iGrade = 11;
					int iIsMale = 1;
					StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGarrezaHeliumSystem( iUID, iGrade, iIsMale, null ) );
				}
			}
			else
			{
				ResetDungeonIndex();
			}

			LoadLevelAsync( m_kChangeScenesName );
		}
	}

	void LoadLevelAsync(string scene)
	{
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( scene );
	}

	/// <summary>
	/// Input is blocked until the next screen takes over. Button 0 picks world 100000 behind a
	/// fade. Button 1 picks world 200000 and keeps OnWorldHideAni as the hide callback, which opens
	/// the event zones. Button 2 sets 300000 only in this field, not globally, and opens
	/// multiplayer. Button 3 leaves the world index as it is and opens raid.
	/// </summary>
	public void OnWorldBtn( int a_iIndex )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);
		switch( a_iIndex )
		{
		case 0:
			m_iWorldIndex = 100000;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = m_iWorldIndex;

			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeIn(0.5f);
			// Stops the world dialog's own coroutines, such as the description rotations, before
			// it hides.
			m_kDialogDungeon.StopAllCoroutines();
			StartCoroutine( WaitWorldHideAni() );
			break;
		case 1:
			m_iWorldIndex = 200000;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = m_iWorldIndex;

			m_kDialogDungeon.HideAni();			
			m_kDialogSNSMsg.HideAni();
            break;
		case 2:
			m_iWorldIndex = 300000;

			m_kDialogDungeon.HideAniDelegates( ShowMulti );
			m_kDialogDungeon.HideAni();
			m_kDialogSNSMsg.HideAni();
			break;
		case 3:
			m_kDialogDungeon.HideAniDelegates( ShowRaid );
			m_kDialogDungeon.HideAni();
			m_kDialogSNSMsg.HideAni();
			break;
		}
	}

	/// <summary>
	/// The world dialog hides half a second after the fade-in starts, under the dark screen. The
	/// fade-out starts one second later.
	/// </summary>
	IEnumerator WaitWorldHideAni()
	{
		yield return new WaitForSeconds( 0.5f );

		m_kDialogDungeon.HideAni();
        
		m_kDialogSNSMsg.HideAni();

		yield return new WaitForSeconds( 1.0f );

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeOut(0.5f);
	}

	void OnWorldShowAni()
	{
	}

	/// <summary>
	/// Called after the world menu hides with its default callback. It unblocks input, deactivates
	/// the world and SNS dialogs, and opens the zone list for the chosen world.
	/// </summary>
	void OnWorldHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
		m_kDialogDungeon.SetActive(false);
		
		m_kDialogSNSMsg.SetActive(false);

		ShowZoneUI();
	}

	/// <summary>
	/// Back returns to the world menu, resetting the indexes and refreshing with the spinner. Any
	/// other close means a zone was picked, so the stage list opens.
	/// </summary>
	void FinishedZoneListHideAni()
	{
		StopCoroutine("RefreshZoneUI");
		if( m_bZoneBackBtnClick )
		{
			m_bZoneBackBtnClick = false;
			ResetDungeonIndex();

			// ui
			ShowUI();
			// protocol
			StartCoroutine( SendDungeonInfo(true) );
		}
		else
		{
			ShowStageUI();
		}
	}

	/// <summary>
	/// The index is set right after HideAni. The hide callback that reads it runs after the
	/// animation, so the order still works.
	/// </summary>
	void OnZoneBtn( int a_iIndex )
	{
		if( m_kDialogEventZoneList == null )
		{
			return;
		}
		m_kDialogEventZoneList.HideAni();
		m_iZoneIndex = a_iIndex;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = m_iZoneIndex;
	}

	public void OnZoneBackBtn()
	{
		if( m_kDialogEventZoneList == null )
		{
			return;
		}
		m_bZoneBackBtnClick = true;
		m_kDialogEventZoneList.HideAni();
	}

	/// <summary>
	/// Stage buttons stay disabled from here until RetHelperList. The stage index is stored
	/// globally before the helper list request is sent.
	/// </summary>
	public void OnStageBtn( int a_iIndex )
	{
		m_iStageIndex = a_iIndex;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex = m_iStageIndex;

		m_kDialogStageList.m_bBtnAtive = false;
		
		// protocol
		m_kProtocol.SendHelperList();
	}

	/// <summary>
	/// During the start tutorial, the helper response goes to the tutorial logic and the stage
	/// list's buttons stay disabled. Otherwise the buttons are enabled again and the list hides,
	/// and FinishedStageListHideAni then opens the helper picker.
	/// </summary>
	public void RetHelperList()
	{
		if( m_kDialogStageList == null )
		{
			return;
		}

		if( !MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial )
		{
			m_kTutorialStartLogic.RetHelperPetList();
		}
		else
		{
			m_kDialogStageList.m_bBtnAtive = true;
			m_kDialogStageList.HideAni();
		}
	}

	public void OnStageBackBtn()
	{
		m_bStageBackBtnClick = true;
		m_kDialogStageList.HideAni();
	}

	/// <summary>
	/// Back returns to the zone list, and any other close goes on to the helper picker.
	/// </summary>
	void FinishedStageListHideAni()
	{
		m_kDialogStageList.SetActive(false);
		if( m_bStageBackBtnClick )
		{
			m_bStageBackBtnClick = false;
			ShowZoneUI();
		}
		else
		{
			ShowHelperPetUI();
		}
	}

	/// <summary>
	/// The back button wins over a pet icon tap, and a plain close (a helper was chosen) goes on to
	/// equipment. An icon tap opens that helper's pet as a friend's pet.
	/// </summary>
	void FinishedHelpPetListHideAni()
	{
		HideHelperPetUI();
		StopCoroutine("RefreshHelpPetInfo");
		if( m_bHelpPetBackBtnClick )
		{
			m_bHelpPetBackBtnClick = false;
			ShowStageUI();
		}
		else if( m_bHelpPetIconClick )
		{
			m_bHelpPetIconClick = false;

			AfHelperPetData kData = m_kHelperPetManager.GetHelperPetDataToCharGuid(m_iIconClickGuid);

			m_bResetAni = true;
			ShowPetInfo( kData.m_kPetData, kData.m_kCharName, kData.m_lCharGuid, true );
		}
		else
		{
			ShowEquipUI();
		}
	}

	/// <summary>
	/// Shows the tapped helper's pet halfway through a one-second fade, after swapping to the base
	/// background.
	/// </summary>
	IEnumerator WaitShowPetInfo()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeInOut(1.0f);
		yield return new WaitForSeconds( 0.5f );
		
		MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);
		
		AfHelperPetData kData = m_kHelperPetManager.GetHelperPetDataToCharGuid(m_iIconClickGuid);
		
		m_bResetAni = true;
		ShowPetInfo( kData.m_kPetData, kData.m_kCharName, kData.m_lCharGuid, true );
	}

	/// <summary>
	/// a_iIndex is a position in the sorted guid list, matching the m_iIndex given in
	/// SetHelperPetInfo. The list is rebuilt with the same sort mode so the tapped row resolves to
	/// the same helper, which is then stored as the global helper pet.
	/// </summary>
	void OnHelperPetBtn( int a_iIndex )
	{
		if( m_kDialogHelpPetList == null )
		{
			return;
		}

		m_kDialogHelpPetList.HideAni();
		List<long> kHelpPetList = m_kHelperPetManager.GetHelperPetSortList(m_iHelperSortType);
		AfHelperPetData kHelperPetData = m_kHelperPetManager.GetHelperPetDataToCharGuid( kHelpPetList[a_iIndex] );
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData = kHelperPetData;
	}

	/// <summary>
	/// The tapped helper's guid is saved before the list hides. World 100000 runs the close under a
	/// fade, and other worlds use the dialog's hide animation.
	/// </summary>
	void OnHelperPetIconBtn( int a_iIndex )
	{
		if( m_kDialogHelpPetList == null )
		{
			return;
		}

		List<long> kHelpPetList = m_kHelperPetManager.GetHelperPetSortList(m_iHelperSortType);
		m_iIconClickGuid = kHelpPetList[a_iIndex];
		m_bHelpPetIconClick = true;

		if( m_iWorldIndex == 100000 )
		{
			StartCoroutine( WaitHideHelperPetList() );
		}
		else
		{
			m_kDialogHelpPetList.HideAni();
		}
	}

	/// <summary>
	/// Calls the finished-hide handler directly under the fade instead of waiting for a hide
	/// animation. That handler deactivates the list itself through HideHelperPetUI.
	/// </summary>
	IEnumerator WaitHideHelperPetList()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeIn(0.5f);
		yield return new WaitForSeconds( 0.5f );

		MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);

		FinishedHelpPetListHideAni();

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeOut(0.5f);
	}	
	
	void OnHelperPetBackBtn()
	{
		if( m_kDialogHelpPetList == null )
		{
			return;
		}

		m_kDialogHelpPetList.HideAni();
		m_bHelpPetBackBtnClick = true;
	}

	/// <summary>
	/// Moves through the five sort modes, wrapping 4 to 0, and rebuilds the entries in place. The
	/// list's buttons are off during the rebuild.
	/// </summary>
	void OnHelperPetSortBtn()
	{
		m_iHelperSortType++;
		if( m_iHelperSortType >= 5 )
		{
			m_iHelperSortType = 0;
		}
		
		m_kDialogHelpPetList.m_bBtnAtive = false;
		m_kDialogHelpPetList.RemoveHelperPetInfo();
		SetHelperPetInfo();
		m_kDialogHelpPetList.RefreshHelpPetInfo();
		m_kDialogHelpPetList.m_bBtnAtive = true;
	}

	/// <summary>
	/// World 100000 closes behind a fade that also restores the zone background. Other worlds
	/// remove the mannequin and play the position hide, which ends in OnFinishedPetInfoHideAni.
	/// </summary>
	void OnPetInfoBack()
	{
		if( m_kDialogPetInfo == null )
		{
			return;
		}

		if( m_iWorldIndex == 100000 )
		{
			StartCoroutine( WaitHidePetInfo() );
		}
		else
		{
			HidePetMannequin();
			m_kDialogPetInfo.HidePositionAni();
		}
	}

	/// <summary>
	/// Half a second into the fade-in, the zone page background is restored and the close callback
	/// runs directly. Input is unblocked only after the fade-out, and the guard is cleared just
	/// before that.
	/// </summary>
	IEnumerator WaitHidePetInfo()
	{
		if( m_bWaitHidePetInfo )
		{
			yield break;
		}
		
		m_bWaitHidePetInfo = true;

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeIn(0.5f);
		yield return new WaitForSeconds( 0.5f );

		ChangeZonePageBG();

		HidePetMannequin();
		OnFinishedPetInfoHideAni();
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeOut(0.5f);
		yield return new WaitForSeconds( 0.5f );

		m_bWaitHidePetInfo = false;

		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
	}

	/// <summary>
	/// Routing after the pet dialog closes, in priority order: friend equipment if requested, then
	/// the equip dialog if opened from it, then the raid join info, then the multiplayer screens by
	/// scene type, and finally the helper list.
	/// </summary>
	void OnFinishedPetInfoHideAni()
	{
		m_kDialogPetInfo.SetActive(false);

		if( m_kPetCamera != null )
		{
			m_kPetCamera.SetActive(false);
		}
		if( m_bFriendPlayerInfoBtn )
		{
			m_bFriendPlayerInfoBtn = false;
			ShowFriendEquip();
		}
		else if( m_bEquipClick )
		{
			m_bEquipClick = false;
			m_bResetAni = true;
			ShowEquipUI();
		}
		else if( m_bRaidUserIconClick )
		{
			m_bRaidUserIconClick = false;
			m_kRaidLogic.ShowJoinRaidInfo();
		}
		else
		{
			if( m_eSceneType == eDungeonType.eMultiEquip )
			{
				m_kMultiLogic.ShowMultiEquip( m_kMultiLogic.m_bMaster );
			}
			else if( m_eSceneType == eDungeonType.eMultiRoom )
			{
				m_kMultiLogic.ShowMultiRoom();
			}
			else
			{
				ShowOnlyAniHelperPetUI();
			}
		}
	}

	void OnBattleEquipBackBtn()
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}

		m_kDialogBattleEquip.HideAni();
		m_bEquipBackBtnClick = true;
	}

	void OnSkillInfo()
	{
		if( m_kDialogBattleEquip == null )
		{
			return;
		}

		m_bEquipSkillInfoBtnClick = true;
		m_kDialogBattleEquip.HideAni();
	}

	/// <summary>
	/// Checks stamina and equipment cost before any entry request. Short stamina opens the stamina
	/// purchase popup, and its hide callback retries this method. The guard flag is set only when
	/// both checks pass.
	/// </summary>
	public void OnBattleStartBtn()
	{
		if( m_bSendEntranceStage )
		{
			return;
		}

		AfZoneData kZone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(m_iZoneIndex);
		AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData(m_iStageIndex);

		int iUseStamina = kStage.m_iUseStamina;
		string kEventTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZone.m_Event_DateTime );
		if( kZone.m_Event_Type == 6 )
		{
			if( kEventTemp.Length > 0 )
			{
				iUseStamina = (int)( kZone.m_Event_Rate * iUseStamina );
			}
		}

		// The needed stamina includes the type 6 event scaling, the same figure shown on the stage
		// list.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina < iUseStamina )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
			MonoSingletonPersistent<AfBuyStamina>.Instance.SetHideAniDelegate( OnFinishedBuyStaminaHideAni );
			MonoSingletonPersistent<AfBuyStamina>.Instance.ShowDungeonBuyStamina();
			return;
		}

		// 코스트 체크
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost( iEquipPage );
		// The total cost of the current equip page must not exceed the character's cost limit.
		// Equipment costing 45 against a limit of 40 shows message 10251 and sends nothing.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost < iEquipCost )
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10251);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
			return;
		}

		m_bSendEntranceStage = true;
		SendEntranceStage();
	}

	void OnFinishedBuyStaminaHideAni()
	{
		// Removes the dark backing that OnBattleStartBtn showed with the stamina popup.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();

		AfZoneData kZone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(m_iZoneIndex);
		AfStageData kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData(m_iStageIndex);
		int iUseStamina = kStage.m_iUseStamina;
		string kEventTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetEventEndTime( kZone.m_Event_DateTime );
		if( kZone.m_Event_Type == 6 && kEventTemp.Length > 0 )
		{
			iUseStamina = (int)( kZone.m_Event_Rate * iUseStamina );
		}
		// Uses the same stamina figure as OnBattleStartBtn, which then checks the cost and sends
		// the entry once.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina >= iUseStamina )
		{
			OnBattleStartBtn();
		}
	}

	/// <summary>
	/// Rebuilds the battle inventory from scratch: the list is cleared, the owner is set, then the
	/// four equipped items (slots 0 to 3) and the two equipped pets are added. The stage entry sent
	/// with it carries the selected helper's character guid and the current equip page.
	/// </summary>
	void SendEntranceStage()
	{
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
        
        // 장비정보 보내는 곳
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		AfHelperPetData kHelpPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData;
		
		// 전투 장비 인벤토리 데이터 삭제
		MultiplayBattle.AfBattleInventoryData kBattleInven = MonoSingletonPersistent<MultiplayBattle.AfBattleInventoryData>.Instance;
		kBattleInven.RemoveAll();
		
		// 플레이어 정보
		long lPlayerID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		string kPlayerName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName;
		int playerLevel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv;
		kBattleInven.SetOwnerInfo( lPlayerID, (short)0, kPlayerName, playerLevel );
		
		// 인벤토리 아이템 데이터 세팅
		kBattleInven.AddItem( lPlayerID, eEquipType.eEquipType_Weapon, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(0) );
		kBattleInven.AddItem( lPlayerID, eEquipType.eEquipType_Head, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(1) );
		kBattleInven.AddItem( lPlayerID, eEquipType.eEquipType_Body, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(2) );
		kBattleInven.AddItem( lPlayerID, eEquipType.eEquipType_Pant, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(3) );
		kBattleInven.AddPet( lPlayerID, eEquipType.eEquipType_Pet1, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1() );
		kBattleInven.AddPet( lPlayerID, eEquipType.eEquipType_Pet2, MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2() );

		m_kProtocol.SendEntranceStage( m_iStageIndex, kHelpPetData.m_lCharGuid, iEquipPage );
	}

	/// <summary>
	/// The dragged-to page is saved as the current page before cost and stats are recomputed,
	/// because both read the current page.
	/// </summary>
	void OnBattleFinishedPageDrag( int a_iEquipPage )
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipPage( a_iEquipPage );
		if( m_kDialogBattleEquip != null )
		{
			int iEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage() );
			m_kDialogBattleEquip.SetCost( iEquipCost, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost );
			m_kDialogBattleEquip.SetEquipPage( a_iEquipPage );
		}

		SetEquipCharInfo();
	}

	/// <summary>
	/// Routes after the equip dialog closes: back, skill info, first pet, second pet, helper pet,
	/// then item icon. Each pet path sets m_bEquipClick so closing the pet dialog returns here, and
	/// m_bResetAni so the pet dialog restarts its entrance.
	/// </summary>
	void OnBattleEquipFinishedAni()
	{
		m_kDialogBattleEquip.SetActive(false);
		if( m_bEquipBackBtnClick )
		{
			m_bEquipBackBtnClick = false;
			ShowHelperPetUI();
		}
		else if( m_bEquipSkillInfoBtnClick )
		{
			m_bEquipSkillInfoBtnClick = false;
			ShowSkillInfo();
		}
		else if( m_bEquipPetClick_1 )
		{
			m_bEquipPetClick_1 = false;
			m_bEquipClick = true;
			
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();

			m_bResetAni = true;
			ShowPetInfo( kPetData, string.Empty, 0, false );
		}
		else if( m_bEquipPetClick_2 )
		{
			m_bEquipPetClick_2 = false;
			m_bEquipClick = true;
			
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
			
			m_bResetAni = true;
			ShowPetInfo( kPetData, string.Empty, 0, false );
		}
		else if( m_bEquipHelperPetClick )
		{
			m_bEquipHelperPetClick = false;
			m_bEquipClick = true;

			AfHelperPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData;

			m_bResetAni = true;
			ShowPetInfo( kPetData.m_kPetData, kPetData.m_kCharName, kPetData.m_lCharGuid, true );
		}
		else if( m_bEquipIconClick )
		{
			m_bEquipIconClick = false;
			AfItemData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(m_iEquipIconIndex);
			ShowItemInfo( kData );
		}
	}

	/// <summary>
	/// Slots 4, 5 and 6 open pet info: first pet, second pet and helper. Slot 5 is ignored when no
	/// second pet is equipped. Slots 0 to 3 open item info unless the item is a base item, and
	/// always through HideAni with no fade.
	/// </summary>
	void OnEquipIconBtn( int a_iIndex )
	{
		if( a_iIndex == 4 )
		{
			if( m_kDialogBattleEquip != null )
			{
				m_bEquipPetClick_1 = true;
				if( m_iWorldIndex == 100000 )
				{
					StartCoroutine( WaitHideBattleEquip() );
				}
				else
				{
					m_kDialogBattleEquip.HideAni();
				}
			}
		}
		else if( a_iIndex == 5 )
		{
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();

			if( m_kDialogBattleEquip != null && kPetData != null )
			{
				m_bEquipPetClick_2 = true;
				if( m_iWorldIndex == 100000 )
				{
					StartCoroutine( WaitHideBattleEquip() );
				}
				else
				{
					m_kDialogBattleEquip.HideAni();
				}
			}
		}
		else if( a_iIndex == 6 )
		{
			if( m_kDialogBattleEquip != null )
			{
				m_bEquipHelperPetClick = true;
				if( m_iWorldIndex == 100000 )
				{
					StartCoroutine( WaitHideBattleEquip() );
				}
				else
				{
					m_kDialogBattleEquip.HideAni();
				}
			}
		}
		else
		{
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(a_iIndex);
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(kItemData.m_iIndex);
			if( !bBaseItemFlag )
			{
				m_bEquipIconClick = true;
				m_iEquipIconIndex = a_iIndex;
				
				m_kDialogBattleEquip.HideAni();
			}
		}
	}

	/// <summary>
	/// Runs the equip close callback directly under a half-second fade instead of waiting for a
	/// hide animation.
	/// </summary>
	IEnumerator WaitHideBattleEquip()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeIn(0.5f);
		yield return new WaitForSeconds( 0.5f );
		
		MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eBase);
		OnBattleEquipFinishedAni();
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeOut(0.5f);
	}

	/// <summary>
	/// Returns to the multiplayer equip screen when opened from it, otherwise to the single-player
	/// equip dialog.
	/// </summary>
	void OnFinishedItemInfoHideAni()
	{
		m_kDialogItemInfo.SetActive(false);

		if( m_eSceneType == eDungeonType.eMultiEquip )
		{
			m_kMultiLogic.ShowMultiEquip( m_kMultiLogic.m_bMaster );
		}
		else
		{
			ShowEquipUI();
		}
	}

	void OnItemInfoOkBtn()
	{
		if( m_kDialogItemInfo == null )
		{
			return;
		}

		m_kDialogItemInfo.HideAni();
	}

	public void RetZoneEventData()
	{
	}

	public void RetZoneOpenList()
	{
		m_kProtocol.SendZoneEventData( m_iWorldIndex );
	}

	/// <summary>
	/// Gives the black loading screen half a second to appear, then restores the lobby menu, zeroes
	/// the indexes and loads the scene.
	/// </summary>
	public IEnumerator WaitAndLoad( string a_kSceneName )
	{
		yield return new WaitForSeconds(0.5f);
		
		ShowLobbyMenu();
		ResetDungeonIndex();
		LoadLevelAsync(a_kSceneName);	
	}

	/// <summary>
	/// A different player clears the cached gear and requests it, and RetFriendPlayerInfo finishes
	/// the switch. The same player reuses the cache and hides the pet dialog right away, and its
	/// close callback opens the friend equipment.
	/// </summary>
	void OnFrindPlayerInfo()
	{
		if( m_kUserPlayerInfo.lUid != m_lPlayerUid )
		{
			m_kUserPlayerInfo.kPetData_1 = null;
			m_kUserPlayerInfo.kPetData_2 = null;

			m_kUserPlayerInfo.kWeaponData = null;
			m_kUserPlayerInfo.kHeadData = null;
			m_kUserPlayerInfo.kBodyData = null;
			m_kUserPlayerInfo.kPantsData = null;
			
			StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFriendEquipData( m_lPlayerUid, RetFriendPlayerInfo ) );
		}
		else
		{
			m_bFriendPlayerInfoBtn = true;
			m_kDialogPetInfo.HidePositionAni();
		}
	}
	
	/// <summary>
	/// Parses the friend equipment response. Each item and pet starts as a clone of its table
	/// template, so the shared table data are not changed, and the server's level, plus and skill
	/// values are then written onto the clone.
	/// </summary>
	public void RetFriendPlayerInfo( string JBoyData )
	{
		JsonTree jTree = JsonTree.ReadTree( JBoyData );
		JsonObject jObject = jTree.AsObject;
		
		int iRet = (int)jObject["ret"].AsNumber;
		
		if( iRet == (int)Protocall.RES_MSG.RES_OK )
		{
			int iCount = (int)jObject["item_count"].AsNumber;
			for( int i = 0; i < iCount; ++i )
			{
				JsonObject jItemObject = jObject["item_data"].AsArray[i].AsObject;
				
				int m_iIndex = (int)jItemObject["item_id"].AsNumber;
				
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(m_iIndex);
				if( kItemData == null )
				{
					continue;
				}

				AfItemData kTempItemData = (AfItemData)kItemData.Clone();

				kTempItemData.m_iLv = (int)jItemObject["level"].AsNumber;
				kTempItemData.m_iMaxLv = (int)jItemObject["max_level"].AsNumber;
				
				kTempItemData.m_iPlusAttack = (int)jItemObject["attack_plus"].AsNumber;
				kTempItemData.m_iPlusHp = (int)jItemObject["hp_plus"].AsNumber;
				kTempItemData.m_iPlusCritcal = (int)jItemObject["critical_plus"].AsNumber;

				// skill
				for( int k = 0; k < 5; ++k )
				{
					if( kTempItemData.m_kSkillList.Count <= k )
					{
						continue;
					}

					JsonObject jSkill = jItemObject["skill"].AsArray[k].AsObject;
					kTempItemData.m_kSkillList[k].iLv = (int)jSkill["level"].AsNumber;
					kTempItemData.m_kSkillList[k].iExp = (int)jSkill["exp"].AsNumber;
					kTempItemData.m_kSkillList[k].iRamainExp = (int)jSkill["remain_exp"].AsNumber;
				}
				
				// The item's slot comes from its index range: below 10000 weapon, below 20000
				// head, below 30000 body, below 40000 pants, below 50000 body again. Indexes of
				// 50000 and above are not stored.
				if( kTempItemData.m_iIndex < 10000)
				{
					m_kUserPlayerInfo.kWeaponData = kTempItemData;
				}
				else if( kTempItemData.m_iIndex < 20000)
				{				
					m_kUserPlayerInfo.kHeadData = kTempItemData;
				}
				else if( kTempItemData.m_iIndex < 30000)
				{
					m_kUserPlayerInfo.kBodyData = kTempItemData;
				}
				else if( kTempItemData.m_iIndex < 40000)
				{
					m_kUserPlayerInfo.kPantsData = kTempItemData;
				}
				else if( kTempItemData.m_iIndex < 50000)
				{
					m_kUserPlayerInfo.kBodyData = kTempItemData;
				}
			}

			int iPetCount = (int)jObject["pet_count"].AsNumber;
			for( int i = 0; i < iPetCount; ++i )
			{
				// The first pet entry is skipped; the first pet slot is filled from the pet being
				// viewed further down. Each later pet overwrites kPetData_2, so the last one found
				// in the table is kept.
				if( i == 0 )
				{
					continue;
				}
				
				JsonObject jItemObject = jObject["pet_data"].AsArray[i].AsObject;
				
				int m_iIndex = (int)jItemObject["pet_id"].AsNumber;
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_iIndex);
				if( kPetData == null )
				{
					continue;
				}

				AfPetData kTempPetData = (AfPetData)kPetData.Clone();

				kTempPetData.m_iLv = (int)jItemObject["level"].AsNumber;
				kTempPetData.m_iMaxLv = (int)jItemObject["max_level"].AsNumber;			
				kTempPetData.m_iFriendlyCount = (int)jItemObject["friendly"].AsNumber;

				kTempPetData.m_iPlusAttack = (int)jItemObject["attack_plus"].AsNumber;
				kTempPetData.m_iPlusHp = (int)jItemObject["hp_boost_plus"].AsNumber;
				kTempPetData.m_iPlusCritcal = (int)jItemObject["critical_plus"].AsNumber;

				// skill
				for( int k = 0; k < 5; ++k )
				{
					if( kTempPetData.m_kSkillList.Count <= k )
					{
						continue;
					}
					
					JsonObject jSkill = jItemObject["skill"].AsArray[k].AsObject;
					kTempPetData.m_kSkillList[k].iLv = (int)jSkill["level"].AsNumber;
					kTempPetData.m_kSkillList[k].iExp = (int)jSkill["exp"].AsNumber;
					kTempPetData.m_kSkillList[k].iRamainExp = (int)jSkill["remain_exp"].AsNumber;
				}
				
				m_kUserPlayerInfo.kPetData_2 = kTempPetData;
			}

			// Empty weapon, head and body slots fall back to base items 0, 1 and 2. Pants stay
			// empty when the body index is from 40000 to 50000, and otherwise fall back to base
			// item 3.
			if( m_kUserPlayerInfo.kWeaponData == null )
			{
				m_kUserPlayerInfo.kWeaponData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(0);
			}
			if( m_kUserPlayerInfo.kHeadData == null )
			{
				m_kUserPlayerInfo.kHeadData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(1);
			}
			if( m_kUserPlayerInfo.kBodyData == null )
			{
				m_kUserPlayerInfo.kBodyData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(2);
			}
			if( m_kUserPlayerInfo.kPantsData == null )
			{
				if( m_kUserPlayerInfo.kBodyData.m_iIndex >= 40000 && m_kUserPlayerInfo.kBodyData.m_iIndex <= 50000 )
				{
					m_kUserPlayerInfo.kPantsData = null;
				}
				else
				{
					m_kUserPlayerInfo.kPantsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetBaseItem(3);
				}
			}
		
			// lUid is stored last among the cache fields so the next view of this player can skip
			// the request. The pet being viewed becomes the first pet.
			m_kUserPlayerInfo.iMaxCost = (int)jObject["max_cost"].AsNumber;
			m_kUserPlayerInfo.lUid = m_lPlayerUid;
			m_kUserPlayerInfo.kPetData_1 = m_kPetData;
			
			m_bFriendPlayerInfoBtn = true;
			m_kDialogPetInfo.HidePositionAni();
		}
		else
		{
			// Any failure shows fixed message 10229, whatever the reason code.
			int iReason = (int)jObject["reason"].AsNumber;
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10229);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg );
		}
	}

	/// <summary>
	/// The loading UI stays up, and both friend cameras stay off, until Update sees the mannequin
	/// finish loading.
	/// </summary>
	public void ShowFriendEquip()
	{
		if( m_kDialogFriendEquip == null )
		{
			return;
		}

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		
		m_kDialogFriendEquip.SetActive(true);
		m_kDialogFriendEquip.SetUp();
		
		m_kDialogFriendEquip.HideAniDelegates( gameObject, "OnFinishedFriendEquipHideAni" );
		m_kDialogFriendEquip.BackBtnDelegates( gameObject, "OnFriendEquipBackBtn" );
		m_kDialogFriendEquip.BackPetInfoBtnDelegates( gameObject, "OnFriendEquipPetInfoBtn" );
		m_kDialogFriendEquip.SkillInfoDelegates( OnFriendEquipSkillInfo );

		SetFriendEquipInfo();
		SetFriendEquipCharInfo();
		
		ShowFriendMannequin();
		
		m_kFriendCamera.SetActive(false);
		m_kFriendZoomCamera.SetActive(false);
		
		m_kDialogFriendEquip.ShowAni();
	}

	/// <summary>
	/// Plus counts here are the item's own three plus levels added together, not an inventory
	/// lookup as in SetEquipInfo. Base items are left out.
	/// </summary>
	void SetFriendEquipInfo()
	{
		if( m_kDialogFriendEquip == null )
		{
			return;
		}

		AfEquipPageInfo kData = new AfEquipPageInfo();

		AfPetData kPetData_1 = m_kUserPlayerInfo.kPetData_1;
		if( kPetData_1 != null )
		{
			kData.kPetIconName_1 = kPetData_1.m_kIconName;
			kData.kPetIconBgName_1 = kPetData_1.m_kIconBgName;
			kData.iPetGrade_1 = kPetData_1.m_iGradeType;
			kData.iPetElement_1 = kPetData_1.m_iAttributeTypeList[0];
			int plusCount = kPetData_1.m_iPlusAttack + kPetData_1.m_iPlusHp + kPetData_1.m_iPlusCritcal;
			if( plusCount > 0 )
			{
				kData.kPetPlusCount_1 = "+" + plusCount.ToString();
			}
			kData.kPetLv_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPetData_1.m_iLv, kPetData_1.m_iMaxLv );
		}

		AfPetData kPetData_2 = m_kUserPlayerInfo.kPetData_2;
		if( kPetData_2 != null )
		{
			kData.kPetIconName_2 = kPetData_2.m_kIconName;
			kData.kPetIconBgName_2 = kPetData_2.m_kIconBgName;
			kData.iPetGrade_2 = kPetData_2.m_iGradeType;
			kData.iPetElement_2 = kPetData_2.m_iAttributeTypeList[0];
			int plusCount = kPetData_2.m_iPlusAttack + kPetData_2.m_iPlusHp + kPetData_2.m_iPlusCritcal;
			if( plusCount > 0 )
			{
				kData.kPetPlusCount_2 = "+" + plusCount.ToString();
			}
			kData.kPetLv_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPetData_2.m_iLv, kPetData_2.m_iMaxLv );
		}

		AfItemData kWeaponData = m_kUserPlayerInfo.kWeaponData;
		if( kWeaponData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeaponData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kWeaponIconName = kWeaponData.m_kIconName;
				kData.kWeaponIconBgName = kWeaponData.m_kIconBgName;
				kData.iWeaponGrade = kWeaponData.m_iGradeType;
				kData.iWeaponElement = kWeaponData.m_iAttributeTypeList[0];
				int plusCount = kWeaponData.m_iPlusAttack + kWeaponData.m_iPlusCritcal + kWeaponData.m_iPlusHp;
				if( plusCount > 0 )
				{
					kData.kWeaponPlusCount = "+" + plusCount.ToString();
				}
				kData.kWeaponLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kWeaponData.m_iLv, kWeaponData.m_iMaxLv );
			}
		}

		AfItemData kHeadData = m_kUserPlayerInfo.kHeadData;
		if( kHeadData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHeadData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kHeadIconName = kHeadData.m_kIconName;
				kData.kHeadIconBgName = kHeadData.m_kIconBgName;
				kData.iHeadGrade = kHeadData.m_iGradeType;
				int plusCount = kHeadData.m_iPlusAttack + kHeadData.m_iPlusCritcal + kHeadData.m_iPlusHp;
				if( plusCount > 0 )
				{
					kData.kHeadPlusCount = "+" + plusCount.ToString();
				}
				kData.kHeadLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kHeadData.m_iLv, kHeadData.m_iMaxLv );
			}
		}

		AfItemData kBodyData = m_kUserPlayerInfo.kBodyData;
		if( kBodyData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBodyData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kBodyIconName = kBodyData.m_kIconName;
				kData.kBodyIconBgName = kBodyData.m_kIconBgName;
				kData.iBodyGrade = kBodyData.m_iGradeType;
				int plusCount = kBodyData.m_iPlusAttack + kBodyData.m_iPlusCritcal + kBodyData.m_iPlusHp;
				if( plusCount > 0 )
				{
					kData.kBodyPlusCount = "+" + plusCount.ToString();
				}
				kData.kBodyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kBodyData.m_iLv, kBodyData.m_iMaxLv );
			}
		}

		AfItemData kPantsData = m_kUserPlayerInfo.kPantsData;
		if( kPantsData != null )
		{
			bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kPantsData.m_iIndex );
			if( !bBaseItemFlag )
			{
				kData.kPantsIconName = kPantsData.m_kIconName;
				kData.kPantsIconBgName = kPantsData.m_kIconBgName;
				kData.iPantsGrade = kPantsData.m_iGradeType;
				int plusCount = kPantsData.m_iPlusAttack + kPantsData.m_iPlusCritcal + kPantsData.m_iPlusHp;
				if( plusCount > 0 )
				{
					kData.kPantsPlusCount = "+" + plusCount.ToString();
				}
				kData.kPantsLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLvString( kPantsData.m_iLv, kPantsData.m_iMaxLv );
			}
		}
		else
		{
			if( kBodyData.m_iIndex >= 40000 )
			{
				kData.kPantsIconName = kBodyData.m_kIconName;
				kData.kPantsIconBgName = kBodyData.m_kIconBgName;
				kData.iPantsGrade = kBodyData.m_iGradeType;
			}
		}
		m_kDialogFriendEquip.SetEquipInfo(kData);
	}

	/// <summary>
	/// HP adds each armour piece's HP and plus HP, then each pet's added HP and plus HP at equip
	/// type 4. Empty slots add nothing. For example, head 100 + 20, body 200, no pants and one pet
	/// with 50 give 370.
	/// </summary>
	void SetFriendEquipCharInfo()
	{
		if( m_kDialogFriendEquip == null )
		{
			return;
		}

		m_kDialogFriendEquip.ResetValus();

		int iHp = 0;
		List<AfItemData> kItemDataList = new List<AfItemData>();
		kItemDataList.Add( m_kUserPlayerInfo.kHeadData );
		kItemDataList.Add( m_kUserPlayerInfo.kBodyData );
		kItemDataList.Add( m_kUserPlayerInfo.kPantsData );
		for( int i = 0; i < kItemDataList.Count; ++i )
		{
			AfItemData kItemData = kItemDataList[i];
			if( kItemData == null )
			{
				continue;
			}
			int PlusHp = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kItemData.m_iEquipType, kItemData.m_iGradeType, ePlusType.eHP, kItemData.m_iPlusHp );
			iHp += kItemData.m_iHp + PlusHp;
		}
		List<AfPetData> kPetDataList = new List<AfPetData>();
		kPetDataList.Add( m_kUserPlayerInfo.kPetData_1 );
		kPetDataList.Add( m_kUserPlayerInfo.kPetData_2 );
		for( int i = 0; i < kPetDataList.Count; ++i )
		{
			AfPetData kPetData = kPetDataList[i];
			if( kPetData == null )
			{
				continue;
			}
			int PlusHp = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( 4, kPetData.m_iGradeType, ePlusType.eHP, kPetData.m_iPlusHp );
			iHp += kPetData.m_iAddCharHp + PlusHp;
		}

		// hp
		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		m_kDialogFriendEquip.SetValus( 0, kDesc, iHp.ToString() );
		
		// attack
		AfItemData kWeaponData = m_kUserPlayerInfo.kWeaponData;
		// Attack and critical come only from the weapon, each being the base value plus its table
		// bonus. Critical keeps its fraction.
		int PlusAttack = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kWeaponData.m_iEquipType, kWeaponData.m_iGradeType, ePlusType.eAttack, kWeaponData.m_iPlusAttack );
		int iAttack = kWeaponData.m_iAttack + PlusAttack;

		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		m_kDialogFriendEquip.SetValus( 1, kDesc, iAttack.ToString() );
		
		// critcal
		float PlusCritcal = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( kWeaponData.m_iEquipType, kWeaponData.m_iGradeType, ePlusType.eCritical, kWeaponData.m_iPlusCritcal );
		float iCritcal = kWeaponData.m_iCritcal + PlusCritcal;

		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		m_kDialogFriendEquip.SetValus( 2, kDesc, iCritcal.ToString() );
		
		// cost
		int iWeaponCost = m_kUserPlayerInfo.kWeaponData == null ? 0 : m_kUserPlayerInfo.kWeaponData.m_iCost;
		int iHeadCost = m_kUserPlayerInfo.kHeadData == null ? 0 : m_kUserPlayerInfo.kHeadData.m_iCost;
		int iBodyCost = m_kUserPlayerInfo.kBodyData == null ? 0 : m_kUserPlayerInfo.kBodyData.m_iCost;
		int iPantsCost = m_kUserPlayerInfo.kPantsData == null ? 0 : m_kUserPlayerInfo.kPantsData.m_iCost;
		int iPetCost_1 = m_kUserPlayerInfo.kPetData_1 == null ? 0 : m_kUserPlayerInfo.kPetData_1.m_iCost;
		int iPetCost_2 = m_kUserPlayerInfo.kPetData_2 == null ? 0 : m_kUserPlayerInfo.kPetData_2.m_iCost;
		int iCost = iWeaponCost + iHeadCost + iBodyCost + iPantsCost + iPetCost_1 + iPetCost_2;
		m_kDialogFriendEquip.SetCost( iCost, m_kUserPlayerInfo.iMaxCost );
	}
	
	/// <summary>
	/// Sets the polling flag before starting the load so Update can pick up the finished load. The
	/// parent transform is found by the name "3D_Object".
	/// </summary>
	void ShowFriendMannequin()
	{
		m_bLoadFriendMannequin = true;
		MonoSingleton<AfMannequinManager>.Instance.InitFriendMannequin( GameObject.Find("3D_Object").GetComponent<Transform>(), m_kUserPlayerInfo.kHeadData, m_kUserPlayerInfo.kBodyData, m_kUserPlayerInfo.kPantsData, m_kUserPlayerInfo.kWeaponData );
	}

	/// <summary>
	/// Turns both friend cameras off before releasing the mannequin.
	/// </summary>
	void HideFriendMannequin()
	{
		m_kFriendCamera.SetActive(false);
		m_kFriendZoomCamera.SetActive(false);

		MonoSingleton<AfMannequinManager>.Instance.ReleaseFriendMannequin();
	}

	/// <summary>
	/// Each frame while a friend mannequin loads, this checks whether the load has finished. When
	/// it has, the loading UI closes and only the normal friend camera turns on.
	/// </summary>
	void Update()
	{
		if( m_bLoadFriendMannequin )
		{
			if( MonoSingleton<AfMannequinManager>.Instance.GetFinishFriendLoad() )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();	
				m_bLoadFriendMannequin = false;

				m_kFriendCamera.SetActive(true);
				m_kFriendZoomCamera.SetActive(false);
			}
		}
	}

	/// <summary>
	/// World 100000 hides under a fade that also restores the zone background. Other worlds use the
	/// plain hide animation.
	/// </summary>
	void OnFriendEquipBackBtn()
	{
		m_bFriendEquipBackBtn = true;
		if( m_iWorldIndex == 100000 )
		{
			StartCoroutine( WaitFriendEquipHide() );
		}
		else
		{
			m_kDialogFriendEquip.HideAni();
		}
	}

	/// <summary>
	/// The dialog starts hiding half a second into the fade-in, and the fade-out follows 0.2
	/// seconds later.
	/// </summary>
	IEnumerator WaitFriendEquipHide()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeIn(0.5f);
		yield return new WaitForSeconds( 0.5f );
		
		ChangeZonePageBG();

		m_kDialogFriendEquip.HideAni();

		yield return new WaitForSeconds( 0.2f );

		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowFadeOut(0.5f);
	}

	void OnFriendEquipPetInfoBtn()
	{
		m_bFriendEquipPetInfoBtn = true;
		m_kDialogFriendEquip.HideAni();
	}

	void OnFriendEquipSkillInfo()
	{
		m_bFriendEquipSkillInfo = true;
		m_kDialogFriendEquip.HideAni();
	}

	/// <summary>
	/// The mannequin is released before any routing. Back returns to equip, raid info, multiplayer
	/// or the helper list, and returns early in all but the helper case. The pet info and skill
	/// info buttons reopen the viewed pet or the friend's skill summary.
	/// </summary>
	void OnFinishedFriendEquipHideAni()
	{
		HideFriendMannequin();
		m_kDialogFriendEquip.SetActive(false);

		if( m_bFriendEquipBackBtn )
		{
			m_bFriendEquipBackBtn = false;
			if( m_bEquipClick )
			{
				m_bEquipClick = false;
				m_bResetAni = true;
				ShowEquipUI();
				return;
			}
			else if( m_bRaidUserIconClick )
			{
				m_bRaidUserIconClick = false;
				m_kRaidLogic.ShowJoinRaidInfo();
				return;
			}
			else
			{
				if( m_eSceneType == eDungeonType.eMultiEquip )
				{
					m_kMultiLogic.ShowMultiEquip( m_kMultiLogic.m_bMaster );
					return;
				}
				else if( m_eSceneType == eDungeonType.eMultiRoom )
				{
					m_kMultiLogic.ShowMultiRoom();
					return;
				}
				else
				{
					ShowHelperPetUI();
				}
			}
		}
		if( m_bFriendEquipPetInfoBtn )
		{
			m_bFriendEquipPetInfoBtn = false;
			
			m_bResetAni = true;
			ShowPetInfo( m_kPetData, m_kFriendName, m_lPlayerUid, true );
		}
		else if( m_bFriendEquipSkillInfo )
		{
			m_bFriendEquipSkillInfo = false;
			ShowFriendSkillInfo();
		}
	}

	/// <summary>
	/// Builds six skill entries from the cached friend gear: first pet, second pet, weapon, head,
	/// body and pants. There is no helper entry, unlike ShowSkillInfo.
	/// </summary>
	void ShowFriendSkillInfo()
	{
		if( m_kDialogSkillInfo == null )
		{
			return;
		}

		m_kDialogSkillInfo.SetActive(true);
		m_kDialogSkillInfo.SetUp();
		m_kDialogSkillInfo.HideAniDelegates( OnFinishedFriendSkillInfo );

		AfPetData kPetData = m_kUserPlayerInfo.kPetData_1;
		AfDialogSkillInfo.AfInfo kData_1 = new AfDialogSkillInfo.AfInfo();
		kData_1.iEquipType = 4;
		if( kPetData != null )
		{
			kData_1.kIconName = kPetData.m_kIconName;
			kData_1.kIconBgName = kPetData.m_kIconBgName;
			kData_1.iGrade = kPetData.m_iGradeType;
			kData_1.iElement = kPetData.m_iAttributeTypeList[0];
			if( kPetData.m_kSkillList.Count > 0 )
			{
				int iIndex = kPetData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_1.bNoSkill_1 = false;
					kData_1.kSkillName_1 = kSkillInfo.kName;
					kData_1.iLv_1 = kPetData.m_kSkillList[0].iLv;
					kData_1.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_1.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if( kPetData.m_kSkillList.Count > 1 )
			{
				int iIndex = kPetData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_1.bNoSkill_2 = false;
					kData_1.kSkillName_2 = kSkillInfo.kName;
					kData_1.iLv_2 = kPetData.m_kSkillList[1].iLv;
					kData_1.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_1.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_1.bNoEquip = true;
		}
		m_kDialogSkillInfo.SetSkillInfo( kData_1 );
		
		AfPetData kPetData_2 = m_kUserPlayerInfo.kPetData_2;
		AfDialogSkillInfo.AfInfo kData_2 = new AfDialogSkillInfo.AfInfo();
		kData_2.iEquipType = 5;
		if( kPetData_2 != null )
		{
			kData_2.kIconName = kPetData_2.m_kIconName;
			kData_2.kIconBgName = kPetData_2.m_kIconBgName;
			kData_2.iGrade = kPetData_2.m_iGradeType;
			kData_2.iElement = kPetData_2.m_iAttributeTypeList[0];
			if( kPetData_2.m_kSkillList.Count > 0 )
			{
				int iIndex = kPetData_2.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_2.bNoSkill_1 = false;
					kData_2.kSkillName_1 = kSkillInfo.kName;
					kData_2.iLv_1 = kPetData_2.m_kSkillList[0].iLv;
					kData_2.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_2.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if( kPetData_2.m_kSkillList.Count > 1 )
			{
				int iIndex = kPetData_2.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_2.bNoSkill_2 = false;
					kData_2.kSkillName_2 = kSkillInfo.kName;
					kData_2.iLv_2 = kPetData_2.m_kSkillList[1].iLv;
					kData_2.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_2.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_2.bNoEquip = true;
		}
		m_kDialogSkillInfo.SetSkillInfo( kData_2 );
		
		AfItemData kWeaponData = m_kUserPlayerInfo.kWeaponData;
		bool bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kWeaponData.m_iIndex );
		AfDialogSkillInfo.AfInfo kData_3 = new AfDialogSkillInfo.AfInfo();
		kData_3.iEquipType = 0;
		if( kWeaponData != null && !bBaseItemFlag )
		{
			kData_3.kIconName = kWeaponData.m_kIconName;
			kData_3.kIconBgName = kWeaponData.m_kIconBgName;
			kData_3.iGrade = kWeaponData.m_iGradeType;
			kData_3.iElement = kWeaponData.m_iAttributeTypeList[0];
			if( kWeaponData.m_kSkillList.Count > 0 )
			{
				int iIndex = kWeaponData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_3.bNoSkill_1 = false;
					kData_3.kSkillName_1 = kSkillInfo.kName;
					kData_3.iLv_1 = kWeaponData.m_kSkillList[0].iLv;
					kData_3.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_3.kSkillDesc_1 = kSkillInfo.kDesc;
				}
			}
			if( kWeaponData.m_kSkillList.Count > 1 )
			{
				int iIndex = kWeaponData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_3.bNoSkill_2 = false;
					kData_3.kSkillName_2 = kSkillInfo.kName;
					kData_3.iLv_2 = kWeaponData.m_kSkillList[1].iLv;
					kData_3.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_3.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_3.bNoEquip = true;
		}
		m_kDialogSkillInfo.SetSkillInfo( kData_3 );

		AfItemData kHeadData = m_kUserPlayerInfo.kHeadData;
		bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kHeadData.m_iIndex );
		AfDialogSkillInfo.AfInfo kData_4 = new AfDialogSkillInfo.AfInfo();
		kData_4.iEquipType = 1;
		if( kHeadData != null && !bBaseItemFlag )
		{
			kData_4.kIconName = kHeadData.m_kIconName;
			kData_4.kIconBgName = kHeadData.m_kIconBgName;
			kData_4.iGrade = kHeadData.m_iGradeType;
			if( kHeadData.m_kSkillList.Count > 0 )
			{
				int iIndex = kHeadData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_4.bNoSkill_1 = false;
					kData_4.kSkillName_1 = kSkillInfo.kName;
					kData_4.iLv_1 = kHeadData.m_kSkillList[0].iLv;
					kData_4.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_4.kSkillDesc_1 = kSkillInfo.kDesc;
				}
				
			}
			if( kHeadData.m_kSkillList.Count > 1 )
			{
				int iIndex = kHeadData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_4.bNoSkill_2 = false;
					kData_4.kSkillName_2 = kSkillInfo.kName;
					kData_4.iLv_2 = kHeadData.m_kSkillList[1].iLv;
					kData_4.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_4.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_4.bNoEquip = true;
		}
		m_kDialogSkillInfo.SetSkillInfo( kData_4 );
		
		AfItemData kBodyData = m_kUserPlayerInfo.kBodyData;
		bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kBodyData.m_iIndex );
		AfDialogSkillInfo.AfInfo kData_5 = new AfDialogSkillInfo.AfInfo();
		kData_5.iEquipType = 2;
		if( kBodyData != null && !bBaseItemFlag )
		{
			kData_5.kIconName = kBodyData.m_kIconName;
			kData_5.kIconBgName = kBodyData.m_kIconBgName;
			kData_5.iGrade = kBodyData.m_iGradeType;
			if( kBodyData.m_kSkillList.Count > 0 )
			{
				int iIndex = kBodyData.m_kSkillList[0].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_5.bNoSkill_1 = false;
					kData_5.kSkillName_1 = kSkillInfo.kName;
					kData_5.iLv_1 = kBodyData.m_kSkillList[0].iLv;
					kData_5.iMaxLv_1 = kSkillInfo.iMaxLv;
					kData_5.kSkillDesc_1 = kSkillInfo.kDesc;
				}
				
			}
			if( kBodyData.m_kSkillList.Count > 1 )
			{
				int iIndex = kBodyData.m_kSkillList[1].iIndex;
				AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
				if( kSkillInfo != null )
				{
					kData_5.bNoSkill_2 = false;
					kData_5.kSkillName_2 = kSkillInfo.kName;
					kData_5.iLv_2 = kBodyData.m_kSkillList[1].iLv;
					kData_5.iMaxLv_2 = kSkillInfo.iMaxLv;
					kData_5.kSkillDesc_2 = kSkillInfo.kDesc;
				}
			}
		}
		else
		{
			kData_5.bNoEquip = true;
		}
		m_kDialogSkillInfo.SetSkillInfo( kData_5 );
		
		AfDialogSkillInfo.AfInfo kData_6 = new AfDialogSkillInfo.AfInfo();
		// When the body index is from 40000 up to but not including 50000, the pants entry shows
		// the body's icon with no skills.
		if( kBodyData.m_iIndex >= 40000 && kBodyData.m_iIndex < 50000 )
		{
			kData_6.iEquipType = 3;
			kData_6.kIconName = kBodyData.m_kIconName;
			kData_6.kIconBgName = kBodyData.m_kIconBgName;
			kData_6.iGrade = kBodyData.m_iGradeType;
		}
		else
		{
			AfItemData kTempPantsData = m_kUserPlayerInfo.kPantsData;
			bBaseItemFlag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem( kTempPantsData.m_iIndex );
			kData_6.iEquipType = 3;
			if( kTempPantsData != null && !bBaseItemFlag )
			{
				kData_6.kIconName = kTempPantsData.m_kIconName;
				kData_6.kIconBgName = kTempPantsData.m_kIconBgName;
				kData_6.iGrade = kTempPantsData.m_iGradeType;
				if( kTempPantsData.m_kSkillList.Count > 0 )
				{
					int iIndex = kTempPantsData.m_kSkillList[0].iIndex;
					AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
					if( kSkillInfo != null )
					{
						kData_6.bNoSkill_1 = false;
						kData_6.kSkillName_1 = kSkillInfo.kName;
						kData_6.iLv_1 = kTempPantsData.m_kSkillList[0].iLv;
						kData_6.iMaxLv_1 = kSkillInfo.iMaxLv;
						kData_6.kSkillDesc_1 = kSkillInfo.kDesc;
					}
				}
				if( kTempPantsData.m_kSkillList.Count > 1 )
				{
					int iIndex = kTempPantsData.m_kSkillList[1].iIndex;
					AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
					if( kSkillInfo != null )
					{
						kData_6.bNoSkill_2 = false;
						kData_6.kSkillName_2 = kSkillInfo.kName;
						kData_6.iLv_2 = kTempPantsData.m_kSkillList[1].iLv;
						kData_6.iMaxLv_2 = kSkillInfo.iMaxLv;
						kData_6.kSkillDesc_2 = kSkillInfo.kDesc;
					}
				}
			}
			else
			{
				kData_6.bNoEquip = true;
			}
		}
		m_kDialogSkillInfo.SetSkillInfo( kData_6 );
		
		m_kDialogSkillInfo.ShowAni();
	}

	/// <summary>
	/// Closing the friend skill summary reopens the friend equipment, which reloads the mannequin.
	/// </summary>
	void OnFinishedFriendSkillInfo()
	{
		m_kDialogSkillInfo.SetActive(false);

		ShowFriendEquip();
	}

	/// <summary>
	/// Uses the same page formula as ShowNormalZoneList. Pages 1 to 3 each have a background, and
	/// page 0 or any page above 3 leaves the background unchanged. For example, zone 101700 gives
	/// 17, which is page 3 and eZone03.
	/// </summary>
	void ChangeZonePageBG()
	{
		int iZoneCount = 0;
		if( m_iZoneIndex != 0 )
		{
			iZoneCount = ( m_iZoneIndex - 100000 ) / 100;
		}
		int iPage = iZoneCount / 8;
		if( ( iZoneCount % 8 ) > 0 )
		{
			iPage++;
		}

		switch( iPage )
		{
		case 1: MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eZone01);
			break;
		case 2: MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eZone02);
			break;
		case 3: MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eZone03);
			break;
		}
	}
}
