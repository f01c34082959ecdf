using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	// The global data object as the game makes it, under a fresh data path.
	static AfGlobalData NewGlobalData()
	{
		Player.Reset();
		Player.DataPath = Path.Combine(Path.GetTempPath(), "lobby-tests-" + Guid.NewGuid().ToString("N"));
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Directory.CreateDirectory(kData.g_kTablePath);
		return kData;
	}

	// A table as the download step leaves it: tab-separated rows, each UTF-8 byte raised by 99,
	// then Base64.
	static void WriteTable(AfGlobalData a_kData, string a_kName, params string[][] a_kRows)
	{
		string[] kLines = Array.ConvertAll(a_kRows, r => string.Join("\t", r));
		byte[] kBytes = Encoding.UTF8.GetBytes(string.Join("\n", kLines));
		for (int i = 0; i < kBytes.Length; ++i)
			kBytes[i] = (byte)(kBytes[i] + 99);
		File.WriteAllText(a_kData.g_kTablePath + a_kName, Convert.ToBase64String(kBytes));
	}

	[Fact]
	public void MessengerRepliesFillTheMailboxAndReadAndDeleteChangeIt()
	{
		AfGlobalData kData = NewGlobalData();
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		new GameObject("LobbyLogic");
		GameObject go = new GameObject("Messenger");
		AfMessengerLogic kLogic = go.AddComponent<AfMessengerLogic>();
		AfMessengerProtocol kProtocol = go.AddComponent<AfMessengerProtocol>();
		kProtocol.SetLogic(kLogic);

		go.SendMessage("RetInBoxList", "{\"ret\":1,\"count\":2,\"mail_data\":["
			+ "{\"id\":11,\"sender_uid\":\"501\",\"type\":\"USER\",\"subject\":\"s\",\"contents\":\"hi\",\"send_date\":100,\"is_new\":true},"
			+ "{\"id\":12,\"sender_uid\":\"0\",\"type\":\"GM\",\"subject\":\"Gift\",\"contents\":\"c\",\"send_date\":90,\"is_new\":false}]}");

		Assert.Equal(1, kData.m_kMessengerData.GetNewInBoxCount());
		Assert.True(kLogic.m_bNewInBoxMail);
		Assert.Equal(501, kData.m_kMessengerData.GetInBoxData(11).m_lFriendUID);
		Assert.Equal(string.Empty, kData.m_kMessengerData.GetInBoxData(11).m_kSubject);
		Assert.Equal("Gift", kData.m_kMessengerData.GetInBoxData(12).m_kSubject);

		go.SendMessage("RetReadNote", "{\"ret\":1,\"mail_id\":11}");
		Assert.Equal(0, kData.m_kMessengerData.GetNewInBoxCount());

		go.SendMessage("RetDeleteNote", "{\"ret\":1,\"mail_id\":12}");
		Assert.Null(kData.m_kMessengerData.GetInBoxData(12));
		Assert.Single(kData.m_kMessengerData.m_kInBoxMap);
	}

	// Friends of a reply are listed by pet level (sort 0) and by last play, newest first (sort 3);
	// an accepted request moves into the friends and out of the requests.
	[Fact]
	public void FriendRepliesAreSortedAndAnAcceptedRequestBecomesAFriend()
	{
		AfGlobalData kData = NewGlobalData();
		string[] kPet = new string[58];
		for (int i = 0; i < kPet.Length; ++i) kPet[i] = "1";
		kPet[0] = "7";
		kPet[17] = kPet[49] = kPet[56] = "1,1,1";
		kPet[43] = kPet[44] = kPet[45] = kPet[46] = kPet[47] = string.Empty;
		WriteTable(kData, "PetTable.tsv", kPet);
		kData.m_kPetDataTable.Init();
		Assert.NotNull(kData.m_kPetDataTable.GetPetData(7));

		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		new GameObject("LobbyLogic");
		GameObject go = new GameObject("Messenger");
		AfMessengerLogic kLogic = go.AddComponent<AfMessengerLogic>();
		AfMessengerProtocol kProtocol = go.AddComponent<AfMessengerProtocol>();
		kProtocol.SetLogic(kLogic);

		Func<string, int, int, bool, string> kFriend = (uid, lv, play, bNew) =>
			"{\"uid\":\"" + uid + "\",\"nickname\":\"n" + uid + "\",\"rank\":3,\"last_login_date\":" + play + ",\"help_date\":0,\"is_new\":" + (bNew ? "true" : "false")
			+ ",\"pet_data\":{\"pet_id\":7,\"level\":" + lv + ",\"max_level\":99,\"attack_plus\":0,\"critical_plus\":0,\"hp_boost_plus\":0,\"friendly\":0,\"skill\":[1,1,1,1,1]}}";
		go.SendMessage("RetFriendData", "{\"ret\":1,\"count\":3,\"friend_data\":["
			+ kFriend("1", 30, 500, false) + "," + kFriend("2", 10, 900, true) + "," + kFriend("3", 20, 100, false) + "]}");

		AfMessengerData kMessenger = kData.m_kMessengerData;
		Assert.Equal(new List<long> { 2, 3, 1 }, kMessenger.GetFriendSortList(0));
		Assert.Equal(new List<long> { 2, 1, 3 }, kMessenger.GetFriendSortList(3));
		Assert.Null(kMessenger.GetFriendSortList((int)FRIEND_LIST_SORT.MAX_TYPE));
		Assert.Equal(1, kMessenger.GetNewFriendCount());

		go.SendMessage("RetRecvFriendData", "{\"ret\":1,\"count\":1,\"invite_data\":[" + kFriend("4", 40, 50, true).Replace("\"help_date\"", "\"receive_date\"") + "]}");
		AfFriendRequestData kRequest = kMessenger.GetFriendRequestData(4);
		Assert.Same(kRequest, kMessenger.GetFriendRequestDataCountIndex(0));
		Assert.Equal(1, kMessenger.GetNewFriendRequestCount());

		kLogic.m_kFriendrequest = go.AddComponent<AfFriendrequest>();
		go.SendMessage("RetInviteFriendAccept", "{\"ret\":1,\"friend_uid\":\"4\"}");

		Assert.Null(kMessenger.GetFriendRequestData(4));
		Assert.Equal("n4", kMessenger.GetFriendData(4).m_kCharName);
		Assert.Equal(new List<long> { 2, 3, 1, 4 }, kMessenger.GetFriendSortList(0));
	}

	// The stage entrance keeps the battle in PlayerPrefs, a new start still finds it, and the home
	// takes it up once: the stage and equip page come back and the save is gone.
	[Fact]
	public void EnteredStageIsKeptAcrossARestartAndTakenUpByTheHome()
	{
		AfGlobalData kData = NewGlobalData();
		string kDataPath = Player.DataPath;
		WriteTable(kData, "WorldTable.tsv", new[] { "100000", "world", "desc", "0,0" });
		WriteTable(kData, "ZoneTable.tsv", new[] { "101", "100000", "0", "0", "zone", "1", "icon", "bg" });
		WriteTable(kData, "StageTable.tsv", new[] { "10102", "101", "0", "0", "stage", "5", "1", "3", "1" });
		kData.m_kDungeonDataTable.Init();

		new GameObject("LobbyLogic");
		GameObject kDungeon = Player.Build("DungeonListLogic", typeof(AfDungeonListLogic));
		kData.m_kGlobalVar.m_iStageIndex = 10102;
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
		kHome.enabled = false;
		kHome.CheckContinueSavedBattle();
		Player.Step();

		Assert.Equal(10102, kData.m_kGlobalVar.m_iStageIndex);
		Assert.Equal(2, kData.m_kInventoryManager.GetEquipPage());
		Assert.False(AfSaveBattleState.HasSavedBattle());
		Assert.Empty(kHome.GetComponents<AfContinueSavedBattle>());
	}

	// A cleared stage leaves nothing to take up, so the home goes straight on to its own screen.
	[Fact]
	public void ClearedStageLeavesNothingAndTheHomeGoesOn()
	{
		AfGlobalData kData = NewGlobalData();
		AfSaveBattleState.Save(10102, 1, null);

		GameObject kReward = Player.Build("BattleRewardLogic", typeof(AfBattleRewardLogic));
		kReward.GetComponent<AfBattleRewardLogic>().m_kProtocol.SendClearStage(10102);
		Assert.False(AfSaveBattleState.HasSavedBattle());

		GameObject go = new GameObject("Home");
		AfContinueSavedBattle kContinue = go.AddComponent<AfContinueSavedBattle>();
		int iShown = 0;
		kContinue.showNormalState = () => ++iShown;
		Player.Step();

		Assert.Equal(1, iShown);
		Assert.Equal(0, kData.m_kGlobalVar.m_iStageIndex);
	}

	// Rewards get one copy each from the pool of their grade band, made from that pool's prefab.
	[Fact]
	public void RewardBoxesComeFromThePoolOfTheirGrade()
	{
		NewGlobalData();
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
		Assert.NotSame(kCamera.GetChild(1).gameObject, kCamera.GetChild(2).gameObject);
		Assert.Equal(new Vector3(200f, 0f, 0f), kCamera.GetChild(1).localPosition);
		Assert.True(kCamera.GetChild(3).gameObject.activeSelf);
	}

	// The tutorial's nickname dialog: an empty name is refused with a message and nothing is sent;
	// a name is sent to the server, and the tutorial end follows its acceptance.
	[Fact]
	public void NicknameDialogRefusesAnEmptyNameAndSendsAName()
	{
		AfGlobalData kData = NewGlobalData();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Korea;
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		AfGlobalUI kUI = Player.Build("AfGlobalUI", typeof(AfGlobalUI)).GetComponent<AfGlobalUI>();

		using (FormServer kServer = new FormServer())
		{
			AfTutorialMain kMain = new GameObject("TutorialMain").AddComponent<AfTutorialMain>();
			kMain.enabled = false;
			AfDialogNickName kDialog = Player.Build("DialogNickName", typeof(AfDialogNickName)).GetComponent<AfDialogNickName>();
			UIInput kInput = kDialog.EditBox_NickName.GetComponent<UIInput>();
			kMain.m_kDialogNickName = kDialog;
			kMain.SendMessage("OnFinishedTutorialEnd");
			Player.Run(60);

			kInput.text = string.Empty;
			kDialog.SendMessage("OnOkBtn");
			Assert.True(kUI.m_kDialogMsgBox.gameObject.activeSelf);

			kInput.text = "Hero";
			kDialog.SendMessage("OnOkBtn");
			Assert.True(RunUntil(() => kServer.Forms.Count >= 2));

			Assert.Equal(((int)Protocall.SEND_NET_CMD.SEND_CHANGE_NICKNAME).ToString(), kServer.Forms[0]["cmd"]);
			Assert.Equal("Hero", kServer.Forms[0]["nickname"]);
			Assert.Equal(((int)Protocall.SEND_NET_CMD.SEND_UPDATE_TUTORIAL).ToString(), kServer.Forms[1]["cmd"]);
		}
	}

	static bool RunUntil(Func<bool> a_kDone)
	{
		for (int i = 0; i < 1000 && !a_kDone(); ++i)
		{
			Player.Step();
			Thread.Sleep(2);
		}
		return a_kDone();
	}

	// A local server for the WWW stand-in: keeps each posted form and answers {"ret":1}.
	sealed class FormServer : IDisposable
	{
		readonly HttpListener m_kListener = new HttpListener();
		readonly string m_kOldHost = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
		public readonly List<Dictionary<string, string>> Forms = new List<Dictionary<string, string>>();

		public FormServer()
		{
			TcpListener kPort = new TcpListener(IPAddress.Loopback, 0);
			kPort.Start();
			int iPort = ((IPEndPoint)kPort.LocalEndpoint).Port;
			kPort.Stop();

			m_kListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
			m_kListener.Start();
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "http://127.0.0.1:" + iPort);
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				while (true)
				{
					HttpListenerContext kContext = m_kListener.GetContext();
					string kBody = new StreamReader(kContext.Request.InputStream).ReadToEnd();
					Dictionary<string, string> kForm = new Dictionary<string, string>();
					foreach (string kPair in kBody.Split('&', StringSplitOptions.RemoveEmptyEntries))
					{
						string[] kKV = kPair.Split('=', 2);
						kForm[WebUtility.UrlDecode(kKV[0])] = kKV.Length > 1 ? WebUtility.UrlDecode(kKV[1]) : string.Empty;
					}
					lock (Forms) Forms.Add(kForm);
					byte[] kReply = Encoding.UTF8.GetBytes("{\"ret\":1}");
					kContext.Response.OutputStream.Write(kReply, 0, kReply.Length);
					kContext.Response.Close();
				}
			}
			catch (HttpListenerException) { }
			catch (ObjectDisposedException) { }
		}

		public void Dispose()
		{
			m_kListener.Close();
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", m_kOldHost);
		}
	}
}
