using System;
using PocketNet;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class JobMultiplayTests : IDisposable
{
	readonly JobServer m_kServer = new JobServer();
	readonly ITestOutputHelper m_kOut;

	public JobMultiplayTests(ITestOutputHelper a_kOut) { m_kOut = a_kOut; }

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	[Fact]
	public void Probe()
	{
		long lMaster = m_kServer.NewUser("Master");
		long lGuest = m_kServer.NewUser("Guest");
		AfGlobalData kData = m_kServer.Start(lMaster);
		kData.m_kGlobalVar.m_isDoneMultiPlayTutorial = true;
		kData.m_kGlobalVar.m_isDoneStartTutorial = true;
		string kSocket = "127.0.0.1:" + (new Uri(Environment.GetEnvironmentVariable("UNITY_WWW_HOST")).Port + 1);
		kData.g_socketServerIP1 = kSocket;
		AfDungeonListLogic kList = JobServer.LoadScene<AfDungeonListLogic>("DungeonList");
		Player.Run(60);
		AfMultiLogic kMulti = kList.m_kMultiLogic;
		kList.OnWorldBtn(2);
		JobServer.Shown(kList.m_kDialogDungeon, "FinishedAni");
		JobServer.Shown(kMulti.m_kDialogMultiMenu, "OnFinishedAniGroup");
		kMulti.m_kDialogMultiMenu.SendMessage("OnMultiMakeBtn");
		JobServer.Shown(kMulti.m_kDialogMultiMenu, "OnFinishedAniGroup");
		JobServer.Shown(kList.m_kDialogEventZoneList, "FinishedHideAni");
		kList.m_kDialogEventZoneList.SendMessage("OnZoneBtn", 300100);
		JobServer.Shown(kList.m_kDialogEventZoneList, "FinishedHideAni");
		JobServer.Shown(kList.m_kDialogStageList, "FinishedHideAni");
		kList.m_kDialogStageList.SendMessage("OnStageBtn", 300101);
		JobServer.Shown(kList.m_kDialogStageList, "FinishedHideAni");
		JobServer.Shown(kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		kMulti.m_kDialogMultiEquip.SendMessage("OnCreateBtn");
		m_kServer.RunUntil(() => ClientSocketProcess.Instance.getState() == ClientSocketProcess.eSessionState.eEnteredRoom);
		JobServer.Shown(kMulti.m_kDialogMultiEquip, "OnFinishedHideAni");
		m_kOut.WriteLine("room active " + kMulti.m_kDialogMultiRoom.gameObject.activeSelf + " code " + kMulti.m_kMultiRoomData.m_iRoomID);
		JobServer.Shown(kMulti.m_kDialogMultiRoom, "FinishedHideAni");
		int iRoom = kMulti.m_kMultiRoomData.m_iRoomID;

		m_kOut.WriteLine("join " + m_kServer.Post(lGuest, "cmd", "7313", "room_id", iRoom.ToString(), "equip_page", "0").ToJsonString());
		NetSocket kGuest = new GameObject("Guest").AddComponent<NetSocket>();
		NetConnection kGuestConnection = null;
		kGuest.Events.OnConnectedToServer = c => kGuestConnection = c;
		kGuest.StartSocket();
		kGuest.UserId = lGuest;
		kGuest.Connect(kSocket);
		m_kServer.RunUntil(() => kGuestConnection != null);
		kGuest.SendRequestEnterRoom(kGuestConnection, iRoom);
		m_kServer.RunUntil(() => kMulti.m_kMultiRoomData.m_kUserMap.Count == 2);
		m_kOut.WriteLine("users " + kMulti.m_kMultiRoomData.m_kUserMap.Count);
		kMulti.m_kDialogMultiRoom.SendMessage("OnStartBtn");
		m_kServer.RunUntil(() => kData.m_kGlobalVar.m_kBattleInfoList.Count > 0);
		m_kOut.WriteLine("battle info " + kData.m_kGlobalVar.m_kBattleInfoList.Count + " stage " + kData.m_kGlobalVar.m_iStageIndex + " stamina " + kData.m_kCharInfo.m_iStamina);
		GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().m_kDialogCharInfo.SendMessage("FinishedStaminaProgressAni");
		bool bLoaded = false;
		Player.RegisterScene("MultiplayBattle", () => bLoaded = true);
		m_kServer.RunUntil(() => bLoaded);
		m_kOut.WriteLine("battle loaded " + bLoaded + " " + Application.loadedLevelName);
		m_kOut.WriteLine("server stamina " + m_kServer.Post(lMaster, "cmd", "1020").ToJsonString());
		kData.m_kGlobalVar.m_bMultiBattleClear = true;
		AfMultiRewardLogic kReward = JobServer.LoadScene<AfMultiRewardLogic>("MultiReward");
		m_kServer.RunUntil(() => kReward.m_kRewardInfo != null);
		Player.Run(120);
		m_kOut.WriteLine("reward " + (kReward.m_kRewardInfo != null) + " friends " + (kReward.m_kRewardInfo == null ? -1 : kReward.m_kRewardInfo.m_kFriendRequestList.Count));
		m_kOut.WriteLine("clear again " + m_kServer.Post(lMaster, "cmd", "7310", "room_id", iRoom.ToString()).ToJsonString());
		m_kOut.WriteLine("join started " + m_kServer.Post(lGuest, "cmd", "7313", "room_id", iRoom.ToString(), "equip_page", "0").ToJsonString());
	}
}
