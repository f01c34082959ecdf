using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	// The messenger's logic and protocol, with the global UI and the lobby's logic beside them.
	static AfMessengerLogic NewMessenger()
	{
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		new GameObject("LobbyLogic");
		GameObject go = new GameObject("Messenger");
		AfMessengerLogic kLogic = go.AddComponent<AfMessengerLogic>();
		go.AddComponent<AfMessengerProtocol>().SetLogic(kLogic);
		return kLogic;
	}

	[Fact]
	public void MessengerRepliesFillTheMailboxAndReadAndDeleteChangeIt()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		AfMessengerLogic kLogic = NewMessenger();
		GameObject go = kLogic.gameObject;

		// Only mail 11 is new, so the new count is 1. sender_uid arrives as the string "501" and
		// is kept as the number 501.
		go.SendMessage("RetInBoxList", "{\"ret\":1,\"count\":2,\"mail_data\":["
			+ "{\"id\":11,\"sender_uid\":\"501\",\"type\":\"USER\",\"subject\":\"s\",\"contents\":\"hi\",\"send_date\":100,\"is_new\":true},"
			+ "{\"id\":12,\"sender_uid\":\"0\",\"type\":\"GM\",\"subject\":\"Gift\",\"contents\":\"c\",\"send_date\":90,\"is_new\":false}]}");

		Assert.Equal(1, kData.m_kMessengerData.GetNewInBoxCount());
		Assert.True(kLogic.m_bNewInBoxMail);
		Assert.Equal(501, kData.m_kMessengerData.GetInBoxData(11).m_lFriendUID);
		// The USER mail's subject "s" is not kept, while the GM mail's "Gift" is.
		Assert.Equal(string.Empty, kData.m_kMessengerData.GetInBoxData(11).m_kSubject);
		Assert.Equal("Gift", kData.m_kMessengerData.GetInBoxData(12).m_kSubject);

		// Reading mail 11 clears the only new mail, so the count drops to 0.
		go.SendMessage("RetReadNote", "{\"ret\":1,\"mail_id\":11}");
		Assert.Equal(0, kData.m_kMessengerData.GetNewInBoxCount());

		// Deleting mail 12 leaves only mail 11 in the inbox map.
		go.SendMessage("RetDeleteNote", "{\"ret\":1,\"mail_id\":12}");
		Assert.Null(kData.m_kMessengerData.GetInBoxData(12));
		Assert.Single(kData.m_kMessengerData.m_kInBoxMap);
	}

	// Friends of a reply are listed by pet level (sort 0) and by last play, newest first (sort 3);
	// an accepted request moves into the friends and out of the requests.
	[Fact]
	public void FriendRepliesAreSortedAndAnAcceptedRequestBecomesAFriend()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		// This is a 58-column pet row with id 7, matching the pet_id in each friend below. Columns
		// 17, 49 and 56 hold lists, 43 to 47 are empty, and every other column is 1.
		string[] kPet = new string[58];
		for (int i = 0; i < kPet.Length; ++i) kPet[i] = "1";
		kPet[0] = "7";
		kPet[17] = kPet[49] = kPet[56] = "1,1,1";
		kPet[43] = kPet[44] = kPet[45] = kPet[46] = kPet[47] = string.Empty;
		TestSupport.WriteTable(kData, "PetTable.tsv", string.Join("\t", kPet));
		kData.m_kPetDataTable.Init();
		Assert.NotNull(kData.m_kPetDataTable.GetPetData(7));

		AfMessengerLogic kLogic = NewMessenger();
		GameObject go = kLogic.gameObject;

		Func<string, int, int, bool, string> kFriend = (uid, lv, play, bNew) =>
			"{\"uid\":\"" + uid + "\",\"nickname\":\"n" + uid + "\",\"rank\":3,\"last_login_date\":" + play + ",\"help_date\":0,\"is_new\":" + (bNew ? "true" : "false")
			+ ",\"pet_data\":{\"pet_id\":7,\"level\":" + lv + ",\"max_level\":99,\"attack_plus\":0,\"critical_plus\":0,\"hp_boost_plus\":0,\"friendly\":0,\"skill\":[1,1,1,1,1]}}";
		go.SendMessage("RetFriendData", "{\"ret\":1,\"count\":3,\"friend_data\":["
			+ kFriend("1", 30, 500, false) + "," + kFriend("2", 10, 900, true) + "," + kFriend("3", 20, 100, false) + "]}");

		AfMessengerData kMessenger = kData.m_kMessengerData;
		// Pet levels are uid 1:30, 2:10 and 3:20, so sort 0 gives 2, 3, 1, lowest level first.
		// Last plays are 1:500, 2:900 and 3:100, so sort 3 gives 2, 1, 3, newest first.
		Assert.Equal(new List<long> { 2, 3, 1 }, kMessenger.GetFriendSortList(0));
		Assert.Equal(new List<long> { 2, 1, 3 }, kMessenger.GetFriendSortList(3));
		// MAX_TYPE names no sort, so null comes back.
		Assert.Null(kMessenger.GetFriendSortList((int)FRIEND_LIST_SORT.MAX_TYPE));
		// Only uid 2 came with is_new true.
		Assert.Equal(1, kMessenger.GetNewFriendCount());

		// The friend JSON becomes a request by renaming help_date to receive_date.
		go.SendMessage("RetRecvFriendData", "{\"ret\":1,\"count\":1,\"invite_data\":[" + kFriend("4", 40, 50, true).Replace("\"help_date\"", "\"receive_date\"") + "]}");
		AfFriendRequestData kRequest = kMessenger.GetFriendRequestData(4);
		Assert.Same(kRequest, kMessenger.GetFriendRequestDataCountIndex(0));
		Assert.Equal(1, kMessenger.GetNewFriendRequestCount());

		kLogic.m_kFriendrequest = go.AddComponent<AfFriendrequest>();
		go.SendMessage("RetInviteFriendAccept", "{\"ret\":1,\"friend_uid\":\"4\"}");

		Assert.Null(kMessenger.GetFriendRequestData(4));
		Assert.Equal("n4", kMessenger.GetFriendData(4).m_kCharName);
		// The accepted friend has pet level 40, the highest, so it comes last in sort 0.
		Assert.Equal(new List<long> { 2, 3, 1, 4 }, kMessenger.GetFriendSortList(0));
	}

	// The stage entrance keeps the battle in PlayerPrefs, a new start still finds it, and the home
	// takes it up once: the stage and equip page come back and the save is gone.
	[Fact]
	public void EnteredStageIsKeptAcrossARestartAndTakenUpByTheHome()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		// The path is kept and set back after Player.Reset, so the restarted game reads the same
		// files that hold the saved battle.
		string kDataPath = Player.DataPath;
		// Each row names its parent in its second column: stage 10102 lies in zone 101, and zone
		// 101 lies in world 100000.
		TestSupport.WriteTable(kData, "WorldTable.tsv", "100000\tworld\tdesc\t0,0");
		TestSupport.WriteTable(kData, "ZoneTable.tsv", "101\t100000\t0\t0\tzone\t1\ticon\tbg");
		TestSupport.WriteTable(kData, "StageTable.tsv", "10102\t101\t0\t0\tstage\t5\t1\t3\t1");
		kData.m_kDungeonDataTable.Init();

		new GameObject("LobbyLogic");
		GameObject kDungeon = Player.Build("DungeonListLogic", typeof(AfDungeonListLogic));
		kData.m_kGlobalVar.m_iStageIndex = 10102;
		// Page 2 is set before the entrance. It reads 0 after the restart and 2 again once the
		// home takes up the battle, so it travels with the save.
		kData.m_kInventoryManager.SetEquipPage(2);
		kDungeon.GetComponent<AfDungeonListLogic>().m_kProtocol.RetEntranceStage("{\"ret\":1,\"stamina_data\":{\"curr_stamina\":5},"
			+ "\"battle_data\":{\"count\":0,\"monster\":[],\"has_awake\":false},\"clear_data\":{\"stage_id\":10102,\"is_clear\":false,\"is_new\":false}}");

		// the game is closed and started again
		Player.Reset();
		Player.DataPath = kDataPath;
		kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		kData.m_kDungeonDataTable.Init();
		Assert.True(AfSaveBattleState.HasSavedBattle());
		Assert.Equal(0, kData.m_kInventoryManager.GetEquipPage());

		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		new GameObject("LobbyLogic");
		AfHome kHome = Player.Build("HomeLogic", typeof(AfHome)).GetComponent<AfHome>();
		// Disabled, the home gets no Start or Update from Player.Step, so only the explicit
		// CheckContinueSavedBattle drives it.
		kHome.enabled = false;
		kHome.CheckContinueSavedBattle();
		Player.Step();

		Assert.Equal(10102, kData.m_kGlobalVar.m_iStageIndex);
		Assert.Equal(2, kData.m_kInventoryManager.GetEquipPage());
		Assert.False(AfSaveBattleState.HasSavedBattle());
		// After one frame the continue component has removed itself.
		Assert.Empty(kHome.GetComponents<AfContinueSavedBattle>());
	}

	// A cleared stage leaves nothing to take up, so the home goes straight on to its own screen.
	[Fact]
	public void ClearedStageLeavesNothingAndTheHomeGoesOn()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		// A saved battle for stage 10102 exists before the clear.
		AfSaveBattleState.Save(10102, 1, null);

		GameObject kReward = Player.Build("BattleRewardLogic", typeof(AfBattleRewardLogic));
		// The save is gone right after the clear is sent, with no server reply in this test.
		kReward.GetComponent<AfBattleRewardLogic>().m_kProtocol.SendClearStage(10102);
		Assert.False(AfSaveBattleState.HasSavedBattle());

		GameObject go = new GameObject("Home");
		AfContinueSavedBattle kContinue = go.AddComponent<AfContinueSavedBattle>();
		int iShown = 0;
		// One frame must show the home's normal state exactly once and leave the stage index at 0.
		kContinue.showNormalState = () => ++iShown;
		Player.Step();

		Assert.Equal(1, iShown);
		Assert.Equal(0, kData.m_kGlobalVar.m_iStageIndex);
	}

	// The lobby's stamina countdown: full at the start, then a stage's entrance spends some; back
	// from the background the lobby asks the server again and counts down to the next point, the
	// shown time moving on second after second.
	[Fact]
	public void StaminaCountdownGoesOnOnceFullStaminaIsSpent()
	{
		using JobDungeon kDungeon = new JobDungeon();
		kDungeon.Open(() => { });
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		UILabel kTime = kLobby.m_kDialogCharInfo.Label_StaminaTime.GetComponentInChildren<UILabel>();
		// At full stamina the label shows output word 96 rather than a time.
		Assert.Equal(kDungeon.Data.m_kOutputWordTable.GetOutputWords(96), kTime.text);
		kDungeon.Enter(100101);
		Assert.True(kDungeon.Server.RunUntil(() => kDungeon.Data.m_kCharInfo.m_iStamina < kDungeon.Data.m_kCharInfo.m_iMaxStamina));

		// Pausing and resuming is what makes the lobby ask the server again.
		kLobby.SendMessage("OnApplicationPause", true);
		kLobby.SendMessage("OnApplicationPause", false);
		// A ':' in the label means a countdown time has replaced the full-stamina word.
		Assert.True(kDungeon.Server.RunUntil(() => kTime.text.Contains(":")));
		for (int i = 0; i < 3; ++i)
		{
			string kShown = kTime.text;
			// Each pass waits for a new value, so three changes in a row show the countdown keeps
			// running.
			Assert.True(kDungeon.Server.RunUntil(() => kTime.text != kShown), "the countdown stopped at " + kShown);
		}
	}

	// Rewards get one copy each from the pool of their grade band, made from that pool's prefab.
	[Fact]
	public void RewardBoxesComeFromThePoolOfTheirGrade()
	{
		TestSupport.NewGlobalData();
		AfBattleRewardLogic kLogic = new GameObject("BattleRewardLogic").AddComponent<AfBattleRewardLogic>();
		kLogic.m_kGetItemCamera = new GameObject("GetItemCamera");
		Func<string, AfObjectPool> kPool = name =>
		{
			AfObjectPool kNew = new GameObject(name + "Pool").AddComponent<AfObjectPool>();
			kNew.m_kPrefab = new GameObject(name);
			return kNew;
		};
		kLogic.m_kBoxObjPool_Normal = kPool("BoxNormal");
		kLogic.m_kBoxObjPool_Rare = kPool("BoxRare");
		kLogic.m_kBoxObjPool_Gold = kPool("BoxGold");
		kLogic.m_kEggObjPool_Normal = kPool("EggNormal");
		kLogic.m_kEggObjPool_Rare = kPool("EggRare");
		kLogic.m_kEggObjPool_Gold = kPool("EggGold");

		// Item grades 1, 5 and 5 give BoxNormal, BoxGold and BoxGold, and the grade-3 pet gives
		// EggRare.
		foreach (int iGrade in new[] { 1, 5, 5 })
		{
			AfRewardItemInfo kInfo = new AfRewardItemInfo();
			kInfo.m_kItemData = new AfItemData();
			kInfo.m_kItemData.m_iGradeType = iGrade;
			kLogic.AddRewardGetItemInfo(kInfo);
		}
		AfRewardItemInfo kPet = new AfRewardItemInfo();
		kPet.m_kPetData = new AfPetData();
		kPet.m_kPetData.m_iGradeType = 3;
		kLogic.AddRewardGetItemInfo(kPet);

		kLogic.MakeGetItemObj();

		Transform kCamera = kLogic.m_kGetItemCamera.transform;
		Assert.Equal(4, kCamera.childCount);
		Assert.Equal(new[] { "BoxNormal", "BoxGold", "BoxGold", "EggRare" },
			new[] { kCamera.GetChild(0).name, kCamera.GetChild(1).name, kCamera.GetChild(2).name, kCamera.GetChild(3).name });
		// Two rewards of the same grade each get their own copy from the pool.
		Assert.NotSame(kCamera.GetChild(1).gameObject, kCamera.GetChild(2).gameObject);
		// The second copy sits at x = 200 under the camera.
		Assert.Equal(new Vector3(200f, 0f, 0f), kCamera.GetChild(1).localPosition);
		Assert.True(kCamera.GetChild(3).gameObject.activeSelf);
	}

	// The tutorial's nickname dialog: an empty name is refused with a message and nothing is sent;
	// a name is sent to the server, and the tutorial end follows its acceptance.
	[Fact]
	public void NicknameDialogRefusesAnEmptyNameAndSendsAName()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Korea;
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		AfGlobalUI kUI = Player.Build("AfGlobalUI", typeof(AfGlobalUI)).GetComponent<AfGlobalUI>();

		// The server answers every form with ret 1, so both the nickname and the tutorial update
		// are accepted.
		using (FormServer kServer = new FormServer(r => "{\"ret\":1}"))
		{
			AfTutorialMain kMain = new GameObject("TutorialMain").AddComponent<AfTutorialMain>();
			// Disabled, the tutorial gets no Start or Update from the frames run below.
			kMain.enabled = false;
			AfDialogNickName kDialog = Player.Build("DialogNickName", typeof(AfDialogNickName)).GetComponent<AfDialogNickName>();
			UIInput kInput = kDialog.EditBox_NickName.GetComponent<UIInput>();
			kMain.m_kDialogNickName = kDialog;
			kMain.SendMessage("OnFinishedTutorialEnd");
			TestSupport.Settle(60);

			kInput.text = string.Empty;
			kDialog.SendMessage("OnOkBtn");
			Assert.True(kUI.m_kDialogMsgBox.gameObject.activeSelf);

			kInput.text = "Hero";
			kDialog.SendMessage("OnOkBtn");
			Assert.True(TestSupport.RunUntil(() => kServer.Forms.Count >= 2));

			// Form 0 is the nickname request, which shows the empty name before it sent nothing.
			Assert.Equal(((int)Protocall.SEND_NET_CMD.SEND_CHANGE_NICKNAME).ToString(), kServer.Forms[0]["cmd"]);
			Assert.Equal("Hero", kServer.Forms[0]["nickname"]);
			Assert.Equal(((int)Protocall.SEND_NET_CMD.SEND_UPDATE_TUTORIAL).ToString(), kServer.Forms[1]["cmd"]);
		}
	}
}
