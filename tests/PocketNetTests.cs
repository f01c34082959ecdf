using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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

	readonly Process m_kServer;
	readonly string m_kDataDir;
	readonly string m_kAddress;

	public PocketNetTests()
	{
		Player.Reset();

		string kRoot = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(kRoot, "Game.slnx")))
			kRoot = Path.GetDirectoryName(kRoot.TrimEnd(Path.DirectorySeparatorChar));
		string kServer = Directory.GetFiles(Path.Combine(kRoot, "stubs", "GameServer", "bin"), "GameServer.dll", SearchOption.AllDirectories)
			.OrderByDescending(File.GetLastWriteTimeUtc).First();

		// the accounts the server knows: the two users of the room
		m_kDataDir = Directory.CreateTempSubdirectory("pocketnet").FullName;
		File.WriteAllText(Path.Combine(m_kDataDir, "accounts.json"),
			"{\"List\":[{\"Uid\":" + MASTER + ",\"Nickname\":\"Master\",\"Rank\":3},{\"Uid\":" + GUEST + ",\"Nickname\":\"Guest\",\"Rank\":5}]}");

		int iPort = FreePortPair();
		ProcessStartInfo kStart = new ProcessStartInfo("dotnet") { WorkingDirectory = kRoot, RedirectStandardOutput = true, RedirectStandardError = true };
		foreach (string kArg in new[] { kServer, "--port", iPort.ToString(), "--data", m_kDataDir })
			kStart.ArgumentList.Add(kArg);
		m_kServer = Process.Start(kStart);
		m_kServer.OutputDataReceived += (s, e) => { };
		m_kServer.ErrorDataReceived += (s, e) => { };
		m_kServer.BeginOutputReadLine();
		m_kServer.BeginErrorReadLine();

		// the address Maintenance.php's "multi" gives the client
		m_kAddress = "127.0.0.1:" + (iPort + 1);
		if (!WaitForListener(iPort + 1))
		{
			m_kServer.Kill(true);
			throw new InvalidOperationException("the server stand-in's socket side did not start");
		}
		MonoSingletonPersistent<AfGlobalData>.Instance.g_socketServerIP1 = m_kAddress;
	}

	public void Dispose()
	{
		m_kServer.Kill(true);
		m_kServer.WaitForExit();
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
		Assert.True(Pump(() => kProcess.getState() == ClientSocketProcess.eSessionState.eConnected));
		kProcess.SendCreateRoom();
		Assert.True(Pump(() => kProcess.getState() == ClientSocketProcess.eSessionState.eEnteredRoom));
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
		Assert.True(Pump(() => kGuestConnection != null));
		kGuest.SendRequestEnterRoom(kGuestConnection, ROOM);
		Assert.True(Pump(() => kGuestInfo != null));
		Assert.Equal(1, iGuestSlot);
		Assert.Equal("1 " + GUEST + " Guest 5", kGuestInfo);

		kGuest.Send("StartSkillSync", kGuestConnection, 12, 3);
		Assert.True(Pump(() => kSkill != null));
		Assert.Equal("12 3", kSkill);

		// leaving asks the server; its LeftUser for our own slot drops us back to connected
		kProcess.Disconnect();
		Assert.True(Pump(() => iLeft == 0));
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
		Assert.True(Pump(() => bDisconnected));

		Assert.Equal(ClientSocketProcess.eSessionState.eInit, kProcess.getState());
		Assert.False(kProcess.Connected);
		Assert.Null(kProcess.m_ServerConnection);
	}

	// frames run while the sockets' threads work, up to ten seconds
	static bool Pump(Func<bool> a_kDone)
	{
		Stopwatch kClock = Stopwatch.StartNew();
		while (kClock.Elapsed < TimeSpan.FromSeconds(10))
		{
			if (a_kDone())
				return true;
			Player.Step();
			Thread.Sleep(5);
		}
		return a_kDone();
	}

	static int FreePortPair()
	{
		while (true)
		{
			TcpListener kFirst = new TcpListener(IPAddress.Loopback, 0);
			kFirst.Start();
			int iPort = ((IPEndPoint)kFirst.LocalEndpoint).Port;
			TcpListener kSecond = new TcpListener(IPAddress.Loopback, iPort + 1);
			try
			{
				kSecond.Start();
				kSecond.Stop();
				return iPort;
			}
			catch (SocketException)
			{
			}
			finally
			{
				kFirst.Stop();
			}
		}
	}

	static bool WaitForListener(int a_iPort)
	{
		Stopwatch kClock = Stopwatch.StartNew();
		while (kClock.Elapsed < TimeSpan.FromSeconds(20))
		{
			try
			{
				using (TcpClient kProbe = new TcpClient())
				{
					kProbe.Connect(IPAddress.Loopback, a_iPort);
					return true;
				}
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		}
		return false;
	}
}
