using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Friends and the messenger: the Messenger scene as the lobby's menu loads it, against the server
// stand-in, for a player with one friend slot and other players (each with the pet the tutorial
// gives). Buttons are pressed as their UIButtonMessage would send them; JobServer.Shown ends a
// dialog's tween.
public class JobFriendTests : IDisposable
{
	const long ME = 100001;
	readonly JobServer m_kServer = new JobServer("{\"Uid\":" + ME + ",\"Did\":\"me\",\"Ticket\":\"me\",\"Nickname\":\"Me\",\"MaxFriend\":1,"
		+ "\"MaxInventory\":50,\"Stamina\":20,\"MaxStamina\":20,\"Equip\":[[0,0,0,0,0,0],[0,0,0,0,0,0],[0,0,0,0,0,0],[0,0,0,0,0,0],[0,0,0,0,0,0]]}");
	readonly long m_lBob, m_lCid;
	AfGlobalData m_kData;
	AfMessengerLogic m_kMessenger;

	public JobFriendTests()
	{
		m_lBob = m_kServer.NewUser("Bob");
		m_lCid = m_kServer.NewUser("Cid");
	}

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	// The Messenger scene, once its friend, request and mail lists came.
	void Open()
	{
		m_kData = m_kServer.Start(ME);
		int iLists = m_kServer.Posts("1507");
		m_kMessenger = JobServer.LoadScene<AfMessengerLogic>("Messenger", "3D_PetObject");
		Assert.True(m_kServer.RunUntil(() => m_kServer.Posts("1507") > iLists));
		JobServer.Shown(m_kMessenger.m_kDialogMenu, "OnFinishedAniGroup");
	}

	// A menu button (AfMessengerLogic.eMessngerType): the menu hides and its screen opens.
	void Menu(AfMessengerLogic.eMessngerType a_eType)
	{
		m_kMessenger.m_kDialogMenu.SendMessage("OnMenuBtn", (int)a_eType);
		JobServer.Shown(m_kMessenger.m_kDialogMenu, "OnFinishedAniGroup");
	}

	// The find screen's search for the code typed in.
	void Search(string a_kCode)
	{
		AfDialogFindFriend kFind = m_kMessenger.m_kDialogFindFriend;
		kFind.SetEditBoxLabel(a_kCode);
		kFind.SendMessage("OnSurchBtn");
		m_kServer.RunUntil(() => !m_kMessenger.m_kFindFriend.m_bSend);
	}

	// A request that came is counted on the menu; a player found by his code gets the request sent
	// from the find screen.
	[Fact]
	public void AFoundPlayerGetsTheRequest()
	{
		m_kServer.Post(m_lBob, "cmd", "1502", "friend_uid", ME.ToString());
		Open();
		Assert.Equal("1", m_kMessenger.m_kDialogMenu.AImgLabel_FriendRequestCount.GetComponentInChildren<UILabel>().text);

		Menu(AfMessengerLogic.eMessngerType.eMT_FindFriend);
		AfDialogFindFriend kFind = m_kMessenger.m_kDialogFindFriend;
		Assert.True(kFind.gameObject.activeSelf);
		JobServer.Shown(kFind, "OnFinishedHideAni");
		Search(m_lCid.ToString());
		Assert.True(kFind.FindFriendInfo.activeSelf);
		Assert.Equal(m_lCid.ToString(), m_kServer.LastForm("1516")["friend_uid"]);

		kFind.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => !m_kMessenger.m_kFindFriend.m_bSend && JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(OutputStringIndex.TIP_FIND_SUCCESS), JobServer.Message());
		Assert.Contains(m_kServer.Post(m_lCid, "cmd", "1501")["invite_data"].AsArray(), f => (string)f["uid"] == ME.ToString());
	}

	// Nothing typed, one's own code and a code nobody has are each told apart with a message and
	// leave the find screen usable (no restart); a request to someone already asked says so.
	[Fact]
	public void WrongCodesAndRepeatedRequestsAreRefusedWithAMessage()
	{
		Open();
		Menu(AfMessengerLogic.eMessngerType.eMT_FindFriend);
		JobServer.Shown(m_kMessenger.m_kDialogFindFriend, "OnFinishedHideAni");

		Search(string.Empty);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(OutputStringIndex.TIP_COPY_ID), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Search(ME.ToString());
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(OutputStringIndex.TIP_TOO_SELF), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.Null(m_kServer.LastForm("1516"));

		Search("999999");
		Assert.Equal("999999", m_kServer.LastForm("1516")["friend_uid"]);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10199), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.Equal("Messenger", Application.loadedLevelName);

		m_kServer.Post(ME, "cmd", "1502", "friend_uid", m_lBob.ToString());
		Search(m_lBob.ToString());
		m_kMessenger.m_kDialogFindFriend.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => !m_kMessenger.m_kFindFriend.m_bSend && JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10198), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.Equal("Messenger", Application.loadedLevelName);
	}

	// With its one slot taken an accepted request is refused before it is sent; a refused request
	// goes on both sides, and a friend removed frees the slot for the next request.
	[Fact]
	public void RequestsNeedAFreeSlotAndCanBeRefused()
	{
		long lDan = m_kServer.NewUser("Dan");
		foreach (long lUid in new[] { m_lBob, m_lCid, lDan })
			m_kServer.Post(lUid, "cmd", "1502", "friend_uid", ME.ToString());
		m_kServer.Post(ME, "cmd", "1503", "friend_uid", m_lBob.ToString());
		Open();
		Assert.Equal(1, m_kData.m_kCharInfo.m_iFriendCount);

		Menu(AfMessengerLogic.eMessngerType.eMT_FriendRequest);
		AfDialogFriendRequestList kRequests = m_kMessenger.m_kDialogFriendRequestList;
		JobServer.Shown(kRequests, "FinishedHideAni");
		int iCid = Index(m_lCid);
		kRequests.SendMessage("OnOkBtn", iCid);
		JobServer.Press("OnDoubleOkBtn");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10004), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.Equal(m_lBob.ToString(), m_kServer.LastForm("1503")["friend_uid"]);

		kRequests.SendMessage("OnCancelBtn", Index(lDan));
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kMessengerData.GetFriendRequestData(lDan) == null));
		Assert.DoesNotContain(m_kServer.Post(ME, "cmd", "1501")["invite_data"].AsArray(), f => (string)f["uid"] == lDan.ToString());
		Assert.Empty(m_kServer.Post(lDan, "cmd", "1500")["friend_data"].AsArray());
		JobServer.Press("OnSingleOkBtn");
		kRequests.SendMessage("OnBackBtn");
		JobServer.Shown(kRequests, "FinishedHideAni");

		JobServer.Shown(m_kMessenger.m_kDialogMenu, "OnFinishedAniGroup");
		Menu(AfMessengerLogic.eMessngerType.eMT_FriendList);
		AfDialogFriendList kFriends = m_kMessenger.m_kDialogFriendList;
		JobServer.Shown(kFriends, "FinishedHideAni");
		kFriends.SendMessage("OnDeleteBtn", 0);
		JobServer.Press("OnDoubleOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kMessengerData.GetFriendData(m_lBob) == null));
		Assert.Empty(m_kServer.Post(m_lBob, "cmd", "1500")["friend_data"].AsArray());
		Assert.Equal(0, m_kData.m_kCharInfo.m_iFriendCount);
		JobServer.Press("OnSingleOkBtn");
		kFriends.SendMessage("OnBackBtn");
		JobServer.Shown(kFriends, "FinishedHideAni");

		JobServer.Shown(m_kMessenger.m_kDialogMenu, "OnFinishedAniGroup");
		Menu(AfMessengerLogic.eMessngerType.eMT_FriendRequest);
		JobServer.Shown(kRequests, "FinishedHideAni");
		kRequests.SendMessage("OnOkBtn", Index(m_lCid));
		JobServer.Press("OnDoubleOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kMessengerData.GetFriendData(m_lCid) != null));
		Assert.Contains(m_kServer.Post(m_lCid, "cmd", "1500")["friend_data"].AsArray(), f => (string)f["uid"] == ME.ToString());
	}

	// A friend's note, opened from the inbox, is read on the server and deleted from its dialog:
	// the server's mail is gone and the game says so.
	[Fact]
	public void AFriendsNoteIsReadThenDeletedFromItsDialog()
	{
		m_kServer.Post(m_lBob, "cmd", "1502", "friend_uid", ME.ToString());
		m_kServer.Post(ME, "cmd", "1503", "friend_uid", m_lBob.ToString());
		m_kServer.Post(m_lBob, "cmd", "1508", "friend_uid", ME.ToString(), "contents", "Hi");
		Open();
		Menu(AfMessengerLogic.eMessngerType.eMT_Note);
		JobServer.Shown(m_kMessenger.m_kDialogNoteList, "OnFinishedHideAni");
		long lMail = m_kData.m_kMessengerData.m_kInBoxMap.Keys.Single();
		m_kMessenger.m_kDialogNoteList.SendMessage("OnOkBtn", lMail);
		AfDialogReadNote kRead = m_kMessenger.m_kDialogReadNote;
		Assert.True(m_kServer.RunUntil(() => kRead.gameObject.activeSelf));
		Assert.Equal("Hi", kRead.Label_Desc.GetComponentInChildren<UILabel>().text);
		JobServer.Shown(kRead, "OnFinishedAniGroup");

		kRead.SendMessage("OnDeleteBtn");
		Assert.True(m_kServer.RunUntil(() => !m_kMessenger.m_kNoteList.m_bSend));
		JobServer.Shown(kRead, "OnFinishedAniGroup");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10101), JobServer.Message());
		Assert.Empty(m_kData.m_kMessengerData.m_kInBoxMap);
		Assert.Equal(0, m_kServer.Post(ME, "cmd", "1507")["count"].GetValue<int>());
	}

	// A note from a player who removed the friend after writing it still opens, with its text.
	[Fact]
	public void AFormerFriendsNoteOpens()
	{
		m_kServer.Post(m_lBob, "cmd", "1502", "friend_uid", ME.ToString());
		m_kServer.Post(ME, "cmd", "1503", "friend_uid", m_lBob.ToString());
		m_kServer.Post(m_lBob, "cmd", "1508", "friend_uid", ME.ToString(), "contents", "Bye");
		m_kServer.Post(m_lBob, "cmd", "1505", "friend_uid", ME.ToString());
		Open();
		Menu(AfMessengerLogic.eMessngerType.eMT_Note);
		JobServer.Shown(m_kMessenger.m_kDialogNoteList, "OnFinishedHideAni");
		m_kMessenger.m_kDialogNoteList.SendMessage("OnOkBtn", m_kData.m_kMessengerData.m_kInBoxMap.Keys.Single());
		AfDialogReadNote kRead = m_kMessenger.m_kDialogReadNote;
		Assert.True(m_kServer.RunUntil(() => kRead.gameObject.activeSelf));
		Assert.Equal("Bye", kRead.Label_Desc.GetComponentInChildren<UILabel>().text);
	}

	// With a second friend slot (the first stage's clear raises the rank), two friends are on the
	// note list's friend tab: tapping the second one's icon shows his pet, whose player button asks
	// the server for his gear.
	[Fact]
	public void TheFriendTabShowsTheTappedFriendsPet()
	{
		m_kServer.Post(ME, "cmd", "1404", "stage_id", "100101", "equip_page", "0");
		m_kServer.Post(ME, "cmd", "1405", "stage_id", "100101");
		foreach (long lUid in new[] { m_lBob, m_lCid })
		{
			m_kServer.Post(lUid, "cmd", "1502", "friend_uid", ME.ToString());
			m_kServer.Post(ME, "cmd", "1503", "friend_uid", lUid.ToString());
		}
		Open();
		Menu(AfMessengerLogic.eMessngerType.eMT_Note);
		AfDialogNoteList kNotes = m_kMessenger.m_kDialogNoteList;
		JobServer.Shown(kNotes, "OnFinishedHideAni");
		kNotes.SendMessage("OnOutBoxBtn");
		kNotes.SendMessage("OnIconBtn", 1L);
		JobServer.Shown(kNotes, "OnFinishedHideAni");
		JobServer.Shown(m_kMessenger.m_kDialogPetInfo, "FinishedShowAni");
		m_kMessenger.m_kDialogPetInfo.SendMessage("OnPlayerInfoBtnClick");
		Assert.True(m_kServer.RunUntil(() => m_kServer.Posts("1303") > 0));
		Assert.Equal(m_kData.m_kMessengerData.GetFriendSortList(m_kData.m_kGlobalVar.m_iFriendListSortType)[1].ToString(), m_kServer.LastForm("1303")["friend_uid"]);
	}

	// The pet of the day at home, touched as often as it asks, pays the server's community reward
	// (friend points) once: then it asks for no more touches and the server refuses a second reward.
	[Fact]
	public void ThePetOfTheDayPaysItsRewardOnce()
	{
		m_kData = m_kServer.Start(ME, () => { Player.Build("AfHome", typeof(AfHome)); Player.Build("3D_PetObject"); });
		AfHome kHome = GameObject.Find("AfHome").GetComponent<AfHome>();
		// the home's set-up, up to its mail list (the login asked for it first)
		Assert.True(m_kServer.RunUntil(() => m_kServer.Posts("1512") > 1));
		TestSupport.Settle(60);

		kHome.SendMessage("OnPetBonusBtn");
		AfDialogPetCommunity kPet = kHome.m_kDialogPetCommunity;
		Assert.True(kPet.gameObject.activeSelf);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10155), kPet.ALabel_Desc.GetComponentInChildren<UILabel>().text);
		kPet.m_iTouchCount = 8;
		Assert.True(m_kServer.RunUntil(() => kHome.m_kDialogPetCommunityReward.gameObject.activeSelf));
		int iPoints = m_kServer.User(ME)["friend_point"].GetValue<int>();
		Assert.True(iPoints > 0);
		Assert.Equal(iPoints, m_kData.m_kCharInfo.m_iFriendPoint);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10156), kPet.ALabel_Desc.GetComponentInChildren<UILabel>().text);

		TestSupport.Settle(60);
		Assert.Equal(1, m_kServer.Posts("5000"));
		Assert.Equal(500003, m_kServer.Post(ME, "cmd", "5000")["reason"].GetValue<int>());
		Assert.Equal(iPoints, m_kServer.User(ME)["friend_point"].GetValue<int>());
	}

	// A request's row in the request list.
	int Index(long a_lUid)
	{
		return m_kData.m_kMessengerData.m_kFriendRequestMap.Values.Where(r => r != null).ToList().FindIndex(r => r.m_lCharGuid == a_lUid);
	}
}
