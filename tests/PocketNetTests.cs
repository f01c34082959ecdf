using System;
using System.IO;
using PocketNet;
using UnityEngine;
using Xunit;

// The multiplay session: ClientSocketProcess over PocketNet, against the server stand-in's socket
// side, run as its own program (stubs/GameServer, built beside the tests) on loopback.
public class PocketNetTests : IDisposable
{
	const int ROOM = 7;
	const long MASTER = 100001;
	const long GUEST = 100002;

	readonly ServerProcess m_kServer;
	readonly string m_kDataDir;
	readonly string m_kAddress;

	public PocketNetTests()
	{
		Player.Reset();

		// the accounts the server knows: the two users of the room
		m_kDataDir = Directory.CreateTempSubdirectory("pocketnet").FullName;
		File.WriteAllText(Path.Combine(m_kDataDir, "accounts.json"),
			"{\"List\":[{\"Uid\":" + MASTER + ",\"Nickname\":\"Master\",\"Rank\":3},{\"Uid\":" + GUEST + ",\"Nickname\":\"Guest\",\"Rank\":5}]}");

		m_kServer = new ServerProcess(m_kDataDir);

		// the address Maintenance.php's "multi" gives the client
		m_kAddress = m_kServer.Socket;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_socketServerIP1 = m_kAddress;
	}

	public void Dispose()
	{
		m_kServer.Dispose();
		Player.Reset();
		Directory.Delete(m_kDataDir, true);
	}

	[Fact]
	public void MasterCreatesRoomSeesGuestAndGetsRelayedSkillCall()
	{
		ClientSocketProcess kProcess = MonoSingletonPersistent<ClientSocketProcess>.Instance;
		string kGuestInfo = null;
		kProcess.onRoomUserInfo = (slot, uid, name, rank, maxCost, pets, items) => kGuestInfo = slot + " " + uid + " " + name + " " + rank;
		string kSkill = null;
		kProcess.onStartSkillSync += (viewID, button) => kSkill = viewID + " " + button;
		short iLeft = -1;
		kProcess.onResponseEventLeftUser = slot => iLeft = slot;

		kProcess.m_room_id = ROOM;
		kProcess.ConnecteToServer(MASTER);
		Assert.True(TestSupport.RunUntil(() => kProcess.getState() == ClientSocketProcess.eSessionState.eConnected));
		kProcess.SendCreateRoom();
		Assert.True(TestSupport.RunUntil(() => kProcess.getState() == ClientSocketProcess.eSessionState.eEnteredRoom));
		Assert.True(kProcess.amIRoomMaster());

		// a second client enters the room over its own socket
		NetSocket kGuest = new GameObject("Guest").AddComponent<NetSocket>();
		NetConnection kGuestConnection = null;
		short iGuestSlot = -1;
		kGuest.Events.OnConnectedToServer = c => kGuestConnection = c;
		kGuest.Events.OnRoomCmdReponse = (cmd, slot, c) => { if (cmd == (ushort)RoomCmd.ResponseEnterRoom) iGuestSlot = slot; };
		kGuest.StartSocket();
		kGuest.UserId = GUEST;
		kGuest.Connect(m_kAddress);
		Assert.True(TestSupport.RunUntil(() => kGuestConnection != null));
		kGuest.SendRequestEnterRoom(kGuestConnection, ROOM);
		Assert.True(TestSupport.RunUntil(() => kGuestInfo != null));
		Assert.Equal(1, iGuestSlot);
		Assert.Equal("1 " + GUEST + " Guest 5", kGuestInfo);

		kGuest.Send("StartSkillSync", kGuestConnection, 12, 3);
		Assert.True(TestSupport.RunUntil(() => kSkill != null));
		Assert.Equal("12 3", kSkill);

		// leaving asks the server; its LeftUser for our own slot drops us back to connected
		kProcess.Disconnect();
		Assert.True(TestSupport.RunUntil(() => iLeft == 0));
		Assert.Equal(ClientSocketProcess.eSessionState.eConnected, kProcess.getState());
		Assert.False(kProcess.amIRoomMaster());
	}

	[Fact]
	public void UserUnknownToServerIsRefusedAndSessionFallsBackToInit()
	{
		ClientSocketProcess kProcess = MonoSingletonPersistent<ClientSocketProcess>.Instance;
		bool bDisconnected = false;
		kProcess.onDisconnectedFromServer = () => bDisconnected = true;

		kProcess.ConnecteToServer(424242);
		Assert.True(kProcess.Connected);
		Assert.True(TestSupport.RunUntil(() => bDisconnected));

		Assert.Equal(ClientSocketProcess.eSessionState.eInit, kProcess.getState());
		Assert.False(kProcess.Connected);
		Assert.Null(kProcess.m_ServerConnection);
	}
}
