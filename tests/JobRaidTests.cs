using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Raids: AfRaidLogic's menu, lists, raid info, pet choice and rewards in the DungeonList scene,
// over the server stand-in, whose raid rooms take members for the table's join time, then play
// for its play time (jewels end it), fought with the table's least members or cancelled. Raid 1
// takes members for an hour, four at most; raid 3 is the table's practice raid, which takes its two
// players for three seconds.
// Dialog buttons are pressed as their UIButtonMessage sends them; JobServer.Shown ends a dialog's
// tween.
public class JobRaidTests : IDisposable
{
	readonly JobServer m_kServer = new JobServer();
	AfGlobalData m_kData;
	AfRaidLogic m_kRaid;

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	// A new account that is a_lUid's friend.
	long Friend(long a_lUid, string a_kName)
	{
		long lFriend = m_kServer.NewUser(a_kName);
		m_kServer.Post(lFriend, "cmd", "1502", "friend_uid", a_lUid.ToString());
		m_kServer.Post(a_lUid, "cmd", "1503", "friend_uid", lFriend.ToString());
		return lFriend;
	}

	// a_lUid's raid a_iRaid with its pet, as AfRaidLogic sends it; the room's id.
	string Make(long a_lUid, int a_iRaid)
	{
		return m_kServer.Post(a_lUid, "cmd", "2002", "raid_id", a_iRaid.ToString(), "pet_guid", m_kServer.LastGuid(a_lUid))["room_id"].ToString();
	}

	// The DungeonList scene as a_lUid, through the world screen's raid button to the raid menu.
	void Open(long a_lUid)
	{
		m_kData = m_kServer.Start(a_lUid);
		// as DownProgress sets them from the server (SEND_REQ_TUTORIAL_IS_DONE)
		m_kData.m_kGlobalVar.m_isDoneStartTutorial = true;
		m_kData.m_kGlobalVar.m_isDoneRaidTutorial = true;
		AfDungeonListLogic kList = JobServer.LoadScene<AfDungeonListLogic>("DungeonList", "3D_PetObject", "3D_Object");
		m_kRaid = kList.m_kRaidLogic;
		JobServer.Shown(kList.m_kDialogDungeon, "FinishedAni");
		kList.m_kDialogDungeon.SendMessage("OnRaidWorld");
		JobServer.Shown(kList.m_kDialogDungeon, "FinishedAni");
		JobServer.Shown(m_kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");
		Assert.True(m_kServer.RunUntil(() => !AfGlobalUI.Instance.m_kDialogProtocolLoading.gameObject.activeSelf));
	}

	// A dialog is on its way out (the lobby's buttons are off while one tweens): after a server's
	// reply, the next screen follows.
	bool Hiding()
	{
		return !GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().m_kDialogLobbyMenu.m_bBtnActive;
	}

	// A menu button (OnRaidMakeBtn, OnRaidJoinBtn): its list, once the server's list came.
	void Menu(string a_kButton)
	{
		m_kRaid.m_kDialogRaidMenu.SendMessage(a_kButton);
		Assert.True(m_kServer.RunUntil(Hiding));
		JobServer.Shown(m_kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");
		Assert.True(m_kRaid.m_kDialogRaidList.gameObject.activeSelf);
		JobServer.Shown(m_kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
	}

	// The shown rows of the raid list.
	AfRaidControl[] Rows()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(AfRaidControl)).Cast<AfRaidControl>().Where(c => c.gameObject.activeInHierarchy).ToArray();
	}

	static string Text(GameObject a_kLabel)
	{
		return a_kLabel.GetComponentInChildren<UILabel>().text;
	}

	// A row's button (OnJoinBtn, OnPlayIngBtn, ...): the raid info, once the server's room came.
	void Row(AfRaidControl a_kRow, string a_kButton)
	{
		a_kRow.SendMessage(a_kButton);
		Assert.True(m_kServer.RunUntil(Hiding));
		JobServer.Shown(m_kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
		Assert.True(m_kRaid.m_kDialogRaidInfo.gameObject.activeSelf);
		JobServer.Shown(m_kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
	}

	// The info's blue button, the first pet of the list, and the pet info's a_kButton
	// (OnRaidJoinBtnClick, OnRaidCreatBtnClick): the message box that follows.
	string ChoosePet(string a_kButton)
	{
		m_kRaid.m_kDialogRaidInfo.SendMessage("OnBase");
		JobServer.Shown(m_kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
		Assert.True(m_kServer.RunUntil(() => m_kRaid.m_kDialogItemList.gameObject.activeSelf));
		JobServer.Shown(m_kRaid.m_kDialogItemList, "FinishedAniGroup2");
		m_kRaid.m_kDialogItemList.SendMessage("OnIconClickIndex", 0);
		Player.Run(2);
		JobServer.Shown(m_kRaid.m_kDialogItemList, "FinishedAniGroup2");
		JobServer.Shown(m_kRaid.m_kDialogPetInfo, "FinishedShowAni");
		m_kRaid.m_kDialogPetInfo.SendMessage(a_kButton);
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		return JobServer.Message();
	}

	// A friend's raid in the join list, its info with the master's pet, and joining it with a
	// pet: the server seats us, and the menu comes back.
	[Fact]
	public void FriendsRaidIsListedShownAndJoinedWithAPet()
	{
		long lMe = m_kServer.NewUser("Me");
		long lFriend = Friend(lMe, "Friend");
		string kRoom = Make(lFriend, 1);
		Open(lMe);

		Menu("OnRaidJoinBtn");
		AfRaidControl kRow = Assert.Single(Rows());
		Assert.Equal("Giant Slime", Text(kRow.Label_Name));
		Assert.Equal("Friend", Text(kRow.Label_Desc));
		Assert.True(kRow.ABtnLabel_Join.activeSelf);

		Row(kRow, "OnJoinBtn");
		AfDialogRaidInfo kInfo = m_kRaid.m_kDialogRaidInfo;
		Assert.Equal("Giant Slime", Text(kInfo.Label_Name));
		Assert.Equal("Players 1/4", Text(kInfo.AImgLabel_UserListBG));
		Assert.Equal("Friend", Text(kInfo.GetComponentInChildren<AfRaidUserControl>().Label_Name));

		Assert.Equal("You joined the raid of Friend. It is fought within 12 hours.", ChoosePet("OnRaidJoinBtnClick"));
		Assert.Equal(m_kServer.LastGuid(lMe), m_kServer.LastForm("2003")["pet_guid"]);
		Assert.Equal(2, (int)m_kServer.Post(lMe, "cmd", "2004", "room_id", kRoom)["user_count"]);
		JobServer.Press("OnSingleOkBtn");
		JobServer.Shown(m_kRaid.m_kDialogPetInfo, "FinishedShowAni");
		Assert.True(m_kRaid.m_kDialogRaidMenu.gameObject.activeSelf);
	}

	// The make list holds the table's raids; one started with a pet shows as recruiting, and a
	// master with an open raid can't start another.
	[Fact]
	public void RaidIsStartedFromTheMakeListOnceAtATime()
	{
		long lMe = m_kServer.NewUser("Me");
		Open(lMe);
		Menu("OnRaidMakeBtn");
		Assert.Equal(new[] { "Giant Slime", "Goblin King", "Practice Slime" }, Rows().Select(r => Text(r.Label_Name)).OrderBy(n => n));

		Rows().First(r => Text(r.Label_Name) == "Giant Slime").SendMessage("OnCreatBtn");
		JobServer.Shown(m_kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
		JobServer.Shown(m_kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
		Assert.Equal("Giant Slime", Text(m_kRaid.m_kDialogRaidInfo.Label_Name));
		Assert.Equal("The raid has started. It takes members for 12 hours.", ChoosePet("OnRaidCreatBtnClick"));
		Assert.Equal("1", m_kServer.LastForm("2002")["raid_id"]);
		JobServer.Press("OnSingleOkBtn");
		JobServer.Shown(m_kRaid.m_kDialogPetInfo, "FinishedShowAni");
		JobServer.Shown(m_kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");

		Menu("OnRaidJoinBtn");
		Assert.True(Assert.Single(Rows()).ABtnLabel_Recruitment.activeSelf);
		m_kRaid.m_kDialogRaidList.SendMessage("OnBackBtn");
		JobServer.Shown(m_kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
		JobServer.Shown(m_kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");
		m_kRaid.m_kDialogRaidMenu.SendMessage("OnRaidMakeBtn");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10135), JobServer.Message());
		Player.Run(30);
		Assert.True(m_kRaid.m_kDialogRaidMenu.gameObject.activeSelf && !Hiding());
	}

	// A practice raid both joined: once playing, jewels end it at once; it is won, its rewards come
	// as mails (base and clear for a member) and the raid leaves the list.
	[Fact]
	public void PlayingRaidEndsWithJewelsAndPaysItsRewardsOnce()
	{
		long lMe = m_kServer.NewUser("Me");
		long lFriend = Friend(lMe, "Friend");
		string kRoom = Make(lFriend, 3);
		m_kServer.Post(lMe, "cmd", "2003", "room_id", kRoom, "pet_guid", m_kServer.LastGuid(lMe));
		Thread.Sleep(3500);
		Open(lMe);
		int iJewel = m_kData.m_kCharInfo.m_iJewel;
		int iMails = m_kServer.Post(lMe, "cmd", "1512")["count"].GetValue<int>();

		Menu("OnRaidJoinBtn");
		AfRaidControl kRow = Assert.Single(Rows());
		Assert.True(kRow.ABtnLabel_PlayIng.activeSelf);
		Row(kRow, "OnPlayIngBtn");
		m_kRaid.m_kDialogRaidInfo.SendMessage("OnUseJewel");
		AfDialogJewelMsgBox kJewels = AfGlobalUI.Instance.m_kDialogJewelMsgBox;
		Assert.True(kJewels.gameObject.activeSelf);
		JobServer.Shown(kJewels, "OnFinishedhideAni");
		kJewels.SendMessage("OnOkBtn");
		JobServer.Shown(kJewels, "OnFinishedhideAni");
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10122), JobServer.Message());
		Assert.Equal(iJewel - 1, m_kData.m_kCharInfo.m_iJewel);
		JobServer.Press("OnSingleOkBtn");
		Assert.True(m_kServer.RunUntil(Hiding));
		JobServer.Shown(m_kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
		JobServer.Shown(m_kRaid.m_kDialogRaidList, "OnFinishedAniGroup");
		kRow = Assert.Single(Rows());
		Assert.True(kRow.ABtnLabel_Reward.activeSelf);
		Row(kRow, "OnRewardBtn");
		Assert.Equal("Receive the clear reward", Text(m_kRaid.m_kDialogRaidInfo.ABtnLabel_Yellow));
		m_kRaid.m_kDialogRaidInfo.SendMessage("OnBase");
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10123), JobServer.Message());
		Assert.Equal(iMails + 2, m_kServer.Post(lMe, "cmd", "1512")["count"].GetValue<int>());
		JobServer.Press("OnSingleOkBtn");
		Assert.True(m_kServer.RunUntil(Hiding));
		JobServer.Shown(m_kRaid.m_kDialogRaidInfo, "OnFinishedAniGroup");
		Assert.True(m_kRaid.m_kDialogRaidMenu.gameObject.activeSelf);
		Assert.Empty(m_kRaid.m_kJoinRaidList);
	}

	// A raid full with its four players can't be joined; a practice raid that did not gather its
	// players in time ends lost and offers no joining.
	[Fact]
	public void FullOrCancelledRaidIsNotJoined()
	{
		long lMe = m_kServer.NewUser("Me");
		long lFull = Friend(lMe, "Full");
		string kFull = Make(lFull, 1);
		foreach (string kName in new[] { "Other1", "Other2", "Other3" })
		{
			long lOther = m_kServer.NewUser(kName);
			m_kServer.Post(lOther, "cmd", "2003", "room_id", kFull, "pet_guid", m_kServer.LastGuid(lOther));
		}
		Make(Friend(lMe, "Alone"), 3);
		Open(lMe);

		Menu("OnRaidJoinBtn");
		Row(Rows().Single(r => Text(r.Label_Desc) == "Full"), "OnJoinBtn");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10141), ChoosePet("OnRaidJoinBtnClick"));
		Assert.Equal(4, (int)m_kServer.Post(lMe, "cmd", "2004", "room_id", kFull)["user_count"]);
		JobServer.Press("OnSingleOkBtn");
		m_kRaid.m_kDialogPetInfo.SendMessage("OnBackBtnClick");
		JobServer.Shown(m_kRaid.m_kDialogPetInfo, "FinishedShowAni");
		JobServer.Shown(m_kRaid.m_kDialogRaidMenu, "OnFinishedAniGroup");

		Thread.Sleep(3000);
		Menu("OnRaidJoinBtn");
		AfRaidControl kAlone = Rows().Single(r => Text(r.Label_Desc) == "Alone");
		Assert.True(kAlone.ABtnLabel_Finished.activeSelf);
		Row(kAlone, "OnFinishedBtn");
		Assert.Equal("Lost", Text(m_kRaid.m_kDialogRaidInfo.ABtnLabel_Yellow));
		m_kRaid.m_kDialogRaidInfo.SendMessage("OnBase");
		Player.Run(30);
		Assert.False(m_kRaid.m_kDialogItemList.gameObject.activeSelf);
	}
}
