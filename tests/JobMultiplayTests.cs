using System;
using PocketNet;
using UnityEngine;
using Xunit;

// Multiplay: the rooms of AfMultiLogic in the DungeonList scene over the server stand-in (its game
// script and its socket side), up to the battle's start, and the multi reward after it. The other
// player is another device: its account's posts as AfMultiLogic sends them, and a PocketNet socket
// of its own. Dialog buttons are pressed as their UIButtonMessage sends them; JobServer.Shown ends
// a dialog's tween.
public class JobMultiplayTests : IDisposable
{
	const int ZONE = 300100;
	const int STAGE = 300101;

	readonly JobServer m_kServer = new JobServer();
	// the socket side, at the HTTP port + 1
	readonly string m_kSocket = "127.0.0.1:" + (new Uri(Environment.GetEnvironmentVariable("UNITY_WWW_HOST")).Port + 1);
	AfGlobalData m_kData;
	AfDungeonListLogic m_kList;
	AfMultiLogic m_kMulti;

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	ClientSocketProcess.eSessionState State
	{
		get { return ClientSocketProcess.Instance.getState(); }
	}

	// The DungeonList scene as a_lUid, through the world screen's multiplay button to the menu.
	void Open(long a_lUid)
	{
		m_kData = m_kServer.Start(a_lUid);
		// as DownProgress sets them from the server (tutorial state, Maintenance.php's "multi")
		m_kData.m_kGlobalVar.m_isDoneStartTutorial = true;
		m_kData.m_kGlobalVar.m_isDoneMultiPlayTutorial = true;
		m_kData.g_socketServerIP1 = m_kSocket;
		m_kList = JobServer.LoadScene<AfDungeonListLogic>("DungeonList", "3D_PetObject", "3D_Object");
		m_kMulti = m_kList.m_kMultiLogic;
		JobServer.Shown(m_kList.m_kDialogDungeon, "FinishedAni");
		m_kList.m_kDialogDungeon.SendMessage("OnMultiWorld");
		JobServer.Shown(m_kList.m_kDialogDungeon, "FinishedAni");
		JobServer.Shown(m_kMulti.m_kDialogMultiMenu, "OnFinishedAniGroup");
	}

	// The menu's Create, the arena zone and its stage, Create on the equipment screen: the room
	// opens once the server gave its code and the socket seated us.
	int CreateRoom()
	{
		m_kMulti.m_kDialogMultiMenu.SendMessage("OnMultiMakeBtn");
		JobServer.Shown(m_kMulti.m_kDialogMultiMenu, "OnFinishedAniGroup");
		JobServer.Shown(m_kList.m_kDialogEventZoneList, "FinishedHideAni");
		m_kList.m_kDialogEventZoneList.SendMessage("OnZoneBtn", ZONE);
		JobServer.Shown(m_kList.m_kDialogEventZoneList, "FinishedHideAni");
		JobServer.Shown(m_kList.m_kDialogStageList, "FinishedHideAni");
		m_kList.m_kDialogStageList.SendMessage("OnStageBtn", STAGE);
		JobServer.Shown(m_kList.m_kDialogStageList, "FinishedHideAni");
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		m_kMulti.m_kDialogMultiEquip.SendMessage("OnCreateBtn");
		Assert.True(m_kServer.RunUntil(() => State == ClientSocketProcess.eSessionState.eEnteredRoom));
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		Assert.True(m_kMulti.m_kDialogMultiRoom.gameObject.activeSelf);
		JobServer.Shown(m_kMulti.m_kDialogMultiRoom, "FinishedHideAni");
		return m_kMulti.m_kMultiRoomData.m_iRoomID;
	}

	// The menu's Join, the code typed in the search dialog, Join on the equipment screen.
	void JoinRoom(int a_iCode)
	{
		m_kMulti.m_kDialogMultiMenu.SendMessage("OnMultiJoinBtn");
		JobServer.Shown(m_kMulti.m_kDialogMultiMenu, "OnFinishedAniGroup");
		AfDialogMultiRoomSearch kSearch = m_kMulti.m_kDialogMultiRoomSearch;
		JobServer.Shown(kSearch, "FinishedHideAni");
		kSearch.SetEditBoxText(a_iCode.ToString());
		kSearch.SendMessage("OnOkBtn");
		JobServer.Shown(kSearch, "FinishedHideAni");
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		m_kMulti.m_kDialogMultiEquip.SendMessage("OnJoinBtn");
	}

	// Another device (after Open): a new account, and its socket once the server accepted it.
	NetSocket Other(string a_kName, out long a_lUid, out NetConnection a_kConnection)
	{
		long lUid = m_kServer.NewUser(a_kName);
		NetSocket kSocket = new GameObject(a_kName).AddComponent<NetSocket>();
		UnityEngine.Object.DontDestroyOnLoad(kSocket.gameObject);
		NetConnection kConnection = null;
		kSocket.Events.OnConnectedToServer = c => kConnection = c;
		kSocket.StartSocket();
		kSocket.UserId = lUid;
		kSocket.Connect(m_kSocket);
		Assert.True(m_kServer.RunUntil(() => kConnection != null));
		a_lUid = lUid;
		a_kConnection = kConnection;
		return kSocket;
	}

	// The other device enters the room a_iCode as a joiner does.
	void Enter(NetSocket a_kSocket, long a_lUid, NetConnection a_kConnection, int a_iCode)
	{
		Assert.Equal(1, (int)m_kServer.Post(a_lUid, "cmd", "7313", "room_id", a_iCode.ToString(), "equip_page", "0")["ret"]);
		a_kSocket.SendRequestEnterRoom(a_kConnection, a_iCode);
	}

	// The other device makes a room as a master does; its code.
	int Make(NetSocket a_kSocket, long a_lUid, NetConnection a_kConnection)
	{
		int iCode = (int)m_kServer.Post(a_lUid, "cmd", "7300", "stage_id", STAGE.ToString(), "equip_page", "0", "hide", "False")["room_id"];
		a_kSocket.SendRequestCreateRoom(a_kConnection, iCode);
		return iCode;
	}

	// The master's room from the menu: a guest comes in and shows, Start sends the stage's waves to
	// the room, the master pays the stage's stamina (on the server too), and once its stamina bar
	// has run down the battle scene loads.
	[Fact]
	public void MasterOpensARoomAndStartsTheBattleWithAGuest()
	{
		long lMaster = m_kServer.NewUser("Master");
		Open(lMaster);
		int iCode = CreateRoom();
		Assert.Equal(iCode.ToString(), m_kMulti.m_kDialogMultiRoom.Label_Code.GetComponentInChildren<UILabel>().text);
		Assert.True(ClientSocketProcess.Instance.amIRoomMaster());

		long lGuest;
		NetConnection kGuest;
		NetSocket kSocket = Other("Guest", out lGuest, out kGuest);
		Enter(kSocket, lGuest, kGuest, iCode);
		Assert.True(m_kServer.RunUntil(() => m_kMulti.m_kMultiRoomData.m_kUserMap.Count == 2));
		Assert.Equal("Guest", m_kMulti.m_kMultiRoomData.m_kUserMap[1].m_kName);
		Assert.Equal(lGuest, m_kMulti.m_kMultiRoomData.m_kUserMap[1].m_uid);

		int iStamina = m_kData.m_kCharInfo.m_iStamina;
		int iUse = m_kData.m_kDungeonDataTable.GetStageData(STAGE).m_iUseStamina;
		m_kMulti.m_kDialogMultiRoom.SendMessage("OnStartBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kGlobalVar.m_kBattleInfoList.Count > 0));
		Assert.Equal(STAGE, m_kData.m_kGlobalVar.m_iStageIndex);
		Assert.Equal(iStamina - iUse, m_kData.m_kCharInfo.m_iStamina);
		Assert.Equal(iStamina - iUse, (int)m_kServer.Post(lMaster, "cmd", "1020")["stamina_data"]["curr_stamina"]);

		bool bBattle = false;
		Player.RegisterScene("MultiplayBattle", () => bBattle = true);
		GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().m_kDialogCharInfo.SendMessage("FinishedStaminaProgressAni");
		Assert.True(m_kServer.RunUntil(() => bBattle));
		Assert.Same(m_kMulti.m_kMultiRoomData, m_kData.m_kGlobalVar.m_kMultiRoomData);
	}

	// A guest joins by code, the master starts, and after the battle the multi reward scene shows
	// what the server paid: the master is offered as a friend, the guest's own stages stay as they
	// were, and the room pays each player once.
	[Fact]
	public void GuestJoinsByCodeAndTakesTheMultiRewardOnce()
	{
		long lGuest = m_kServer.NewUser("Guest");
		Open(lGuest);
		long lMaster;
		NetConnection kMaster;
		NetSocket kSocket = Other("Master", out lMaster, out kMaster);
		int iCode = Make(kSocket, lMaster, kMaster);
		JoinRoom(iCode);
		Assert.True(m_kServer.RunUntil(() => State == ClientSocketProcess.eSessionState.eEnteredRoom && m_kMulti.m_kMultiRoomData.m_kUserMap.Count == 2));
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		Assert.True(m_kMulti.m_kDialogMultiRoom.gameObject.activeSelf);
		Assert.False(ClientSocketProcess.Instance.amIRoomMaster());
		Assert.Equal("Master", m_kMulti.m_kMultiRoomData.m_kUserMap[0].m_kName);

		bool bBattle = false;
		Player.RegisterScene("MultiplayBattle", () => bBattle = true);
		kSocket.Send("ReqStartGame", kMaster);
		Assert.True(m_kServer.RunUntil(() => bBattle));

		// the battle won, the lobby loads the reward scene
		m_kData.m_kGlobalVar.m_bMultiBattleClear = true;
		int iCoin = m_kData.m_kCharInfo.m_iCoin;
		AfMultiRewardLogic kReward = JobServer.LoadScene<AfMultiRewardLogic>("MultiReward");
		Assert.True(m_kServer.RunUntil(() => kReward.m_kRewardInfo != null));
		Assert.Equal(new[] { lMaster }, kReward.m_kRewardInfo.m_kFriendRequestList);
		Assert.Equal(m_kServer.User(lGuest)["coin"].GetValue<int>() - iCoin, kReward.m_kRewardInfo.m_iCharCoin);
		Assert.True(kReward.m_kRewardInfo.m_bStageClear);
		Assert.NotEqual(3, m_kData.m_kDungeonDataTable.GetStageData(STAGE).m_iType);
		Assert.Equal(0, (int)m_kServer.Post(lGuest, "cmd", "7310", "room_id", iCode.ToString())["ret"]);
	}

	// The master's multi reward after the won battle: the first pick (counted from 1) is paid and
	// the coins end as the server holds them; OK opens the other
	// boxes, and past the reward info, the stage clear and the guest's friend request the dungeon
	// list comes back with the battle's state reset.
	[Fact]
	public void MasterPicksABonusBoxAndLeavesTheMultiRewardForTheDungeonList()
	{
		long lMaster = m_kServer.NewUser("Master");
		Open(lMaster);
		int iCode = CreateRoom();
		NetSocket kSocket = Other("Guest", out long lGuest, out NetConnection kGuest);
		Enter(kSocket, lGuest, kGuest, iCode);
		Assert.True(m_kServer.RunUntil(() => m_kMulti.m_kMultiRoomData.m_kUserMap.Count == 2));
		m_kMulti.m_kDialogMultiRoom.SendMessage("OnStartBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kGlobalVar.m_kBattleInfoList.Count > 0));
		Player.RegisterScene("MultiplayBattle", () => { });
		GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().m_kDialogCharInfo.SendMessage("FinishedStaminaProgressAni");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kGlobalVar.m_kMultiRoomData != null));

		m_kData.m_kGlobalVar.m_bMultiBattleClear = true;
		AfMultiRewardLogic kReward = JobServer.LoadScene<AfMultiRewardLogic>("MultiReward");
		AfDialogGetItemList kList = kReward.m_kDialogGetItemList;
		Assert.True(m_kServer.RunUntil(() => kList.gameObject.activeSelf));
		foreach (string kEnd in new[] { "OnFinishedAni", "OnFinishNotItem", "OnFinishedMoveAni", "OnFinishedShowBonusAni", "OnFinishedMoveBonusItemAni", "OnFinishedMoveBonusBoxAni" })
			JobServer.Shown(kList, kEnd);
		kList.SendMessage("OnBonusBoxBtn", 2);
		Assert.True(m_kServer.RunUntil(() => kList.ABtnLabel_Ok.activeSelf));
		Assert.Equal("1", m_kServer.LastForm("1409")["selected_count"]);
		Assert.Equal(1, (int)m_kServer.LastReply("1409")["ret"]);

		Player.RegisterScene("DungeonList", () => { });
		JobServer.PastRewardScreens(kList, kReward.m_kDialogBase, kReward.m_kDialogRewardInfo, kReward.m_kDialogStageClear);
		Assert.True(kReward.m_kDialogMultiFriendRequest.gameObject.activeSelf);
		JobServer.Shown(kReward.m_kDialogMultiFriendRequest, "FinshedDialogAni");
		kReward.m_kDialogMultiFriendRequest.SendMessage("OnCancel");
		JobServer.Shown(kReward.m_kDialogMultiFriendRequest, "FinshedDialogAni");
		Assert.True(m_kServer.RunUntil(() => Application.loadedLevelName == "DungeonList"));
		Assert.Equal(m_kServer.User(lMaster)["coin"].GetValue<int>(), m_kData.m_kCharInfo.m_iCoin);
		Assert.False(m_kData.m_kGlobalVar.m_bMultiBattleClear);
	}

	// A code of no room, and the code of a room whose game has begun: the server refuses both and
	// the player reads why.
	[Fact]
	public void JoiningAnUnknownOrStartedRoomIsRefused()
	{
		Open(m_kServer.NewUser("Late"));
		long lMaster;
		NetConnection kMaster;
		NetSocket kSocket = Other("Master", out lMaster, out kMaster);
		NetSocket kOther = Other("Other", out long lOther, out NetConnection kOtherConnection);
		int iCode = Make(kSocket, lMaster, kMaster);
		Enter(kOther, lOther, kOtherConnection, iCode);

		JoinRoom(iCode + 100);
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10282), JobServer.Message());
		Assert.Equal(ClientSocketProcess.eSessionState.eInit, State);
		JobServer.Press("OnSingleOkBtn");

		kSocket.Send("ReqStartGame", kMaster);
		Assert.True(m_kServer.RunUntil(() => m_kServer.Post(lOther, "cmd", "7313", "room_id", iCode.ToString(), "equip_page", "0")["reason"] != null));
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		m_kMulti.m_kDialogMultiEquip.SendMessage("OnBackBtn");
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		JobServer.Shown(m_kMulti.m_kDialogMultiMenu, "OnFinishedAniGroup");
		JoinRoom(iCode);
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10280), JobServer.Message());
	}

	// When the master leaves, the guest's room closes and the menu comes back; the room takes no
	// one any more.
	[Fact]
	public void MasterLeavingSendsTheGuestBackAndClosesTheRoom()
	{
		Open(m_kServer.NewUser("Guest"));
		long lMaster;
		NetConnection kMaster;
		NetSocket kSocket = Other("Master", out lMaster, out kMaster);
		int iCode = Make(kSocket, lMaster, kMaster);
		JoinRoom(iCode);
		Assert.True(m_kServer.RunUntil(() => m_kMulti.m_kMultiRoomData.m_kUserMap.Count == 2));
		JobServer.Shown(m_kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		JobServer.Shown(m_kMulti.m_kDialogMultiRoom, "FinishedHideAni");

		kSocket.Send("ReqExitRoom", kMaster);
		Assert.True(m_kServer.RunUntil(() => State == ClientSocketProcess.eSessionState.eConnected));
		JobServer.Shown(m_kMulti.m_kDialogMultiRoom, "FinishedHideAni");
		Assert.False(m_kMulti.m_kDialogMultiRoom.gameObject.activeSelf);
		Assert.True(m_kMulti.m_kDialogMultiMenu.gameObject.activeSelf);
		Assert.Empty(m_kMulti.m_kMultiRoomData.m_kUserMap);
		Assert.Equal(730201, (int)m_kServer.Post(m_kServer.NewUser("Late"), "cmd", "7313", "room_id", iCode.ToString(), "equip_page", "0")["reason"]);
	}

	// Start alone is refused on the spot; with a guest but without the stamina the server holds,
	// the game fails to start and the menu comes back.
	[Fact]
	public void StartIsRefusedAloneAndWithoutStamina()
	{
		long lMaster = m_kServer.NewUser("Master");
		Open(lMaster);
		int iCode = CreateRoom();
		m_kMulti.m_kDialogMultiRoom.SendMessage("OnStartBtn");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10289), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");

		NetSocket kSocket = Other("Guest", out long lGuest, out NetConnection kGuest);
		Enter(kSocket, lGuest, kGuest, iCode);
		Assert.True(m_kServer.RunUntil(() => m_kMulti.m_kMultiRoomData.m_kUserMap.Count == 2));
		// the stamina spent on another device meanwhile
		while ((int)m_kServer.Post(lMaster, "cmd", "1404", "stage_id", STAGE.ToString(), "equip_page", "0")["ret"] == 1) { }
		m_kMulti.m_kDialogMultiRoom.SendMessage("OnStartBtn");
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10284), JobServer.Message());
		Assert.Empty(m_kData.m_kGlobalVar.m_kBattleInfoList);
		JobServer.Press("OnSingleOkBtn");
		JobServer.Shown(m_kMulti.m_kDialogMultiRoom, "FinishedHideAni");
		Assert.True(m_kMulti.m_kDialogMultiMenu.gameObject.activeSelf);
	}
}
