using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class JobRaidTests : IDisposable
{
	readonly JobServer m_kServer = new JobServer();
	readonly ITestOutputHelper m_kOut;

	public JobRaidTests(ITestOutputHelper a_kOut) { m_kOut = a_kOut; }

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	[Fact]
	public void Probe()
	{
		long lMe = m_kServer.NewUser("Me");
		long lFriend = m_kServer.NewUser("Friend");
		m_kServer.Post(lFriend, "cmd", "1502", "friend_uid", lMe.ToString());
		m_kServer.Post(lMe, "cmd", "1503", "friend_uid", lFriend.ToString());
		m_kOut.WriteLine("create " + m_kServer.Post(lFriend, "cmd", "2002", "raid_id", "1", "pet_guid", m_kServer.LastGuid(lFriend)).ToJsonString());
		AfGlobalData kData = m_kServer.Start(lMe);
		kData.m_kGlobalVar.m_isDoneMultiPlayTutorial = true;
		kData.m_kGlobalVar.m_isDoneStartTutorial = true;
		AfDungeonListLogic kList = JobServer.LoadScene<AfDungeonListLogic>("DungeonList", "3D_PetObject", "3D_Object");
		Player.Run(60);
		AfRaidLogic kRaid = kList.m_kRaidLogic;
		kList.OnWorldBtn(3);
		JobServer.Shown(kList.m_kDialogDungeon, "FinishedAni");
		m_kServer.RunUntil(() => kRaid.m_kJoinRaidList.Count > 0);
		m_kOut.WriteLine("menu " + kRaid.m_kDialogRaidMenu.gameObject.activeSelf + " joins " + kRaid.m_kJoinRaidList.Count);
		JobServer.Shown(kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");
		kRaid.m_kDialogRaidMenu.SendMessage("OnRaidJoinBtn");
		m_kServer.RunUntil(() => false);
		JobServer.Shown(kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");
		m_kOut.WriteLine("list " + kRaid.m_kDialogRaidList.gameObject.activeSelf);
		foreach (AfRaidControl c in UnityEngine.Object.FindObjectsOfType(typeof(AfRaidControl)))
			m_kOut.WriteLine("row " + c.Label_Name.GetComponentInChildren<UILabel>().text + " / " + c.Label_Desc.GetComponentInChildren<UILabel>().text + " join " + c.ABtnLabel_Join.activeSelf);
		JobServer.Shown(kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
		kRaid.m_kDialogRaidList.SendMessage("OnJoinBtn", 0);
		m_kServer.RunUntil(() => false);
		JobServer.Shown(kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
		m_kOut.WriteLine("info " + kRaid.m_kDialogRaidInfo.gameObject.activeSelf);
		foreach (UILabel l in kRaid.m_kDialogRaidInfo.GetComponentsInChildren<UILabel>())
			if (l.text.Length > 0) m_kOut.WriteLine("  " + l.name + ": " + l.text);
		JobServer.Shown(kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
		kRaid.m_kDialogRaidInfo.SendMessage("OnBase");
		JobServer.Shown(kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
		m_kOut.WriteLine("pets " + kRaid.m_kDialogItemList.gameObject.activeSelf);
		JobServer.Shown(kRaid.m_kDialogItemList, "FinishedAniGroup2");
		kRaid.m_kDialogItemList.SendMessage("OnIconClickIndex", 0);
		Player.Run(5);
		JobServer.Shown(kRaid.m_kDialogItemList, "FinishedAniGroup2");
		m_kOut.WriteLine("pet info " + kRaid.m_kDialogPetInfo.gameObject.activeSelf);
		JobServer.Shown(kRaid.m_kDialogPetInfo, "FinishedShowAni");
		kRaid.m_kDialogPetInfo.SendMessage("OnRaidJoinBtnClick");
		m_kServer.RunUntil(() => JobServer.Message() != null);
		m_kOut.WriteLine("msg " + JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		JobServer.Shown(kRaid.m_kDialogPetInfo, "FinishedShowAni");
		m_kOut.WriteLine("menu " + kRaid.m_kDialogRaidMenu.gameObject.activeSelf);
		m_kOut.WriteLine("room " + m_kServer.Post(lMe, "cmd", "2004", "room_id", "1").ToJsonString());
	}
}
