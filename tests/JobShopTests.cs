using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

// The shop: the Shop scene as the lobby's menu loads it, against the server stand-in. Buttons are
// pressed as their UIButtonMessage would send them; JobServer.Shown ends a dialog's tween.
public class JobShopTests : IDisposable
{
	readonly JobServer m_kServer = new JobServer();
	AfGlobalData m_kData;
	AfShop m_kShop;

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	// The Shop scene open on its menu, logged in as a_lUid.
	void Open(long a_lUid)
	{
		m_kData = m_kServer.Start(a_lUid);
		m_kShop = JobServer.LoadScene<AfShop>("Shop");
		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
	}

	// A menu button: the menu hides and, if it leads on, the purchase screen opens.
	void Menu(int a_iIndex)
	{
		m_kShop._dialogShopMenu.SendMessage("OnMenuBtn", a_iIndex);
		if (m_kShop._eSceneType != AfShop.eSceneType.eMenu)
			JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
	}

	// The stamina screen from the menu: its OK buys at the table's price and the stamina comes back
	// full; a jewel pack from the jewel screen is refused by the store (unpaid) and the jewels stay.
	[Fact]
	public void StaminaIsBoughtAndAJewelPackIsRefused()
	{
		long lUid = m_kServer.NewUser("Shopper");
		m_kServer.Post(lUid, "cmd", "1404", "stage_id", m_kServer.FirstStage(), "equip_page", "0");
		Open(lUid);
		int iJewel = m_kData.m_kCharInfo.m_iJewel;
		Assert.True(m_kData.m_kCharInfo.m_iStamina < m_kData.m_kCharInfo.m_iMaxStamina);

		Menu(1);
		AfDialogBuyStamina kStamina = AfBuyStamina.Instance.m_kDialogBuyStamina;
		Assert.True(kStamina.gameObject.activeSelf);
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		kStamina.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kCharInfo.m_iStamina == m_kData.m_kCharInfo.m_iMaxStamina));
		iJewel -= m_kData.m_kShopJewelInfoTable.m_iStaminaJewel;
		Assert.Equal(iJewel, m_kData.m_kCharInfo.m_iJewel);
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);

		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
		Menu(0);
		AfDialogShopJewel kList = AfBuyJewel.Instance.m_kDialogShopJewel;
		Assert.True(kList.gameObject.activeSelf);
		JobServer.Shown(kList, "OnFinishedAniGroup");
		AfJewelData kPack = m_kData.m_kShopDataTable.GetJewelData(2);
		GameObject kOrder = GameObject.Find("Jewel 2").GetComponent<AfJewel>()._btnOrder;
		kOrder.SendMessage("OnClick");
		AfDialogBuyJewel kConfirm = kList.transform.parent.GetComponentInChildren<AfDialogBuyJewel>();
		Assert.True(kConfirm.gameObject.activeSelf);
		JobServer.Shown(kConfirm, "OnFinishedAniGroup");
		kConfirm.SendMessage("OnOkBtn");

		AfGlobalUI kUI = AfGlobalUI.Instance;
		Assert.True(m_kServer.RunUntil(() => kUI.m_kDialogMsgBox.gameObject.activeSelf && !kConfirm.gameObject.activeSelf));
		Assert.Equal(iJewel, m_kData.m_kCharInfo.m_iJewel);
		Assert.Equal(iJewel, m_kServer.User(lUid)["jewel"].GetValue<int>());
		Assert.Equal(kPack.productID, m_kServer.LastForm("1705")["product_id"]);
	}

	// Too few jewels for stamina: the menu offers the jewel screen instead and sends nothing; its
	// OK opens the jewel screen.
	[Fact]
	public void TooFewJewelsForStaminaOfferTheJewelScreen()
	{
		long lUid = m_kServer.NewUser("Poor");
		while (m_kServer.User(lUid)["jewel"].GetValue<int>() > 0)
			m_kServer.Post(lUid, "cmd", "1703");
		Open(lUid);

		Menu(1);
		Assert.Equal(AfShop.eSceneType.eMenu, m_kShop._eSceneType);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10059), JobServer.Message());
		JobServer.Press("OnDoubleOkBtn");
		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
		Assert.True(AfBuyJewel.Instance.m_kDialogShopJewel.gameObject.activeSelf);
		Assert.False(AfBuyStamina.Instance.m_kDialogBuyStamina.gameObject.activeSelf);
		Assert.Null(m_kServer.LastForm("1701"));
	}

	// Inventory and friend slots: each screen shows the table's price and count, and its OK adds
	// the table's count to the limit for the table's price, then the menu comes back.
	[Fact]
	public void SlotsAreBoughtForTheTablePriceAndCount()
	{
		Open(m_kServer.NewUser("Collector"));
		AfShopJewelInfoTable kPrices = m_kData.m_kShopJewelInfoTable;
		AfCharInfo kInfo = m_kData.m_kCharInfo;
		int iJewel = kInfo.m_iJewel;
		int iInventory = kInfo.m_iMaxInventoryCount;
		int iFriend = kInfo.m_iMaxFriendCount;

		Menu(2);
		AfDialogBuyInventory kInventory = AfBuyInventory.Instance.m_kDialogBuyInventory;
		Assert.Equal("Add " + kPrices.m_iInventorycount + " inventory slots for " + kPrices.m_iInventoryJewel + " jewels?", kInventory._text.GetComponent<UILabel>().text);
		JobServer.Shown(kInventory, "OnFinishedAniGroup");
		kInventory.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => kInfo.m_iMaxInventoryCount == iInventory + kPrices.m_iInventorycount));
		Assert.Equal(iJewel -= kPrices.m_iInventoryJewel, kInfo.m_iJewel);
		JobServer.Shown(kInventory, "OnFinishedAniGroup");
		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");

		Menu(3);
		AfDialogBuyFriend kFriend = AfBuyFriend.Instance.m_kDialogBuyFriend;
		Assert.Equal("Add " + kPrices.m_iFriendCount + " friend slots for " + kPrices.m_iFriendJewel + " jewels?", kFriend._text.GetComponent<UILabel>().text);
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		kFriend.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => kInfo.m_iMaxFriendCount == iFriend + kPrices.m_iFriendCount));
		Assert.Equal(iJewel - kPrices.m_iFriendJewel, kInfo.m_iJewel);
		Assert.Equal(iFriend + kPrices.m_iFriendCount, m_kServer.User(kInfo.m_UID)["max_friend"].GetValue<int>());
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);
	}

	// Stamina at its full is not bought; purchases the server refuses (the jewels were spent
	// elsewhere: stamina's jewel error, the slots' product error) show the purchase failure, and its
	// OK brings the menu back instead of restarting the game.
	[Fact]
	public void FullStaminaIsNotBoughtAndRefusalsReturnToTheMenu()
	{
		long lUid = m_kServer.NewUser("Spender");
		Open(lUid);
		AfCharInfo kInfo = m_kData.m_kCharInfo;
		int iJewel = kInfo.m_iJewel;

		Menu(1);
		AfDialogBuyStamina kStamina = AfBuyStamina.Instance.m_kDialogBuyStamina;
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		kStamina.SendMessage("OnOkBtn");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10256), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.Null(m_kServer.LastForm("1701"));

		m_kServer.Post(lUid, "cmd", "1404", "stage_id", m_kServer.FirstStage(), "equip_page", "0");
		while (m_kServer.User(lUid)["jewel"].GetValue<int>() > 0)
			m_kServer.Post(lUid, "cmd", "1703");
		GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().SendChargeStamina();
		Assert.True(m_kServer.RunUntil(() => kInfo.m_iStamina < kInfo.m_iMaxStamina));
		kStamina.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kServer.LastForm("1701") != null && kStamina._aniGroup.GetComponent<UITweener>().direction == AnimationOrTween.Direction.Reverse));
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10200), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);

		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
		Menu(3);
		AfDialogBuyFriend kFriend = AfBuyFriend.Instance.m_kDialogBuyFriend;
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		kFriend.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kServer.LastForm("1702") != null && kFriend._aniGroup.GetComponent<UITweener>().direction == AnimationOrTween.Direction.Reverse));
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10200), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);
		Assert.Equal(iJewel, kInfo.m_iJewel);
		Assert.Equal("Shop", Application.loadedLevelName);
	}
}

// The server stand-in (stubs/GameServer) run as its own program on loopback with an empty
// accounts folder; the game's data as the download step leaves it and the lobby around the scene
// under test, as the host builds them.
sealed class JobServer : IDisposable
{
	readonly string m_kDataDir;
	readonly string m_kRoot;
	Process m_kProcess;
	string m_kUrl;
	readonly string m_kOldHost = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
	readonly HttpClient m_kHttp = new HttpClient();
	readonly List<string> m_kPosts = new List<string>();

	/// <summary>
	/// a_kAccount: one account the server starts with (its JSON, as Accounts.cs keeps it).
	/// </summary>
	public JobServer(string a_kAccount = null)
	{
		m_kRoot = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(m_kRoot, "Game.slnx")))
			m_kRoot = Path.GetDirectoryName(m_kRoot.TrimEnd(Path.DirectorySeparatorChar));
		string kServer = Directory.GetFiles(Path.Combine(m_kRoot, "stubs", "GameServer", "bin"), "GameServer.dll", SearchOption.AllDirectories)
			.OrderByDescending(File.GetLastWriteTimeUtc).First();
		m_kDataDir = Directory.CreateTempSubdirectory("job-server").FullName;
		if (a_kAccount != null)
			File.WriteAllText(Path.Combine(m_kDataDir, "accounts.json"), "{\"List\":[" + a_kAccount + "]}");

		// a port whose next one (the multiplay socket's) is free too; another try if the server stops
		for (int iTry = 0; iTry < 3; ++iTry)
		{
			int iPort = FreePortPair();
			ProcessStartInfo kStart = new ProcessStartInfo("dotnet") { WorkingDirectory = m_kRoot, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string kArg in new[] { kServer, "--port", iPort.ToString(), "--data", m_kDataDir })
				kStart.ArgumentList.Add(kArg);
			m_kProcess = Process.Start(kStart);
			// the server logs each post and, on the next line, its reply
			m_kProcess.OutputDataReceived += (s, e) => { if (e.Data != null && (e.Data.StartsWith("POST ") || e.Data.StartsWith("  -> "))) lock (m_kPosts) m_kPosts.Add(e.Data); };
			m_kProcess.ErrorDataReceived += (s, e) => { };
			m_kProcess.BeginOutputReadLine();
			m_kProcess.BeginErrorReadLine();
			m_kUrl = "http://127.0.0.1:" + iPort;
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", m_kUrl);

			for (Stopwatch kClock = Stopwatch.StartNew(); kClock.Elapsed < TimeSpan.FromSeconds(20) && !m_kProcess.HasExited; Thread.Sleep(100))
			{
				try
				{
					m_kHttp.GetAsync(m_kUrl + "/data/VerInfo.xml").Result.EnsureSuccessStatusCode();
					return;
				}
				catch (AggregateException) { }
				catch (HttpRequestException) { }
			}
			if (!m_kProcess.HasExited)
				m_kProcess.Kill(true);
		}
		Dispose();
		throw new InvalidOperationException("the server stand-in did not start");
	}

	static int FreePortPair()
	{
		while (true)
		{
			TcpListener kFirst = new TcpListener(IPAddress.Loopback, 0);
			kFirst.Start();
			int iPort = ((IPEndPoint)kFirst.LocalEndpoint).Port;
			try
			{
				TcpListener kSecond = new TcpListener(IPAddress.Loopback, iPort + 1);
				kSecond.Start();
				kSecond.Stop();
				return iPort;
			}
			catch (SocketException) { }
			finally
			{
				kFirst.Stop();
			}
		}
	}

	public void Dispose()
	{
		if (!m_kProcess.HasExited)
			m_kProcess.Kill(true);
		m_kProcess.WaitForExit();
		Player.Reset();
		Environment.SetEnvironmentVariable("UNITY_WWW_HOST", m_kOldHost);
		Directory.Delete(m_kDataDir, true);
	}

	/// <summary>
	/// A fresh device logging in as a_lUid: the served tables and asset bundles where the download
	/// step puts them, the tables loaded, the global UI, and the login (AFLogin) up to the lobby it
	/// loads (its UI root, anchor and logic) and the lobby's first scene, Home (a_kHome builds it;
	/// empty by default).
	/// </summary>
	public AfGlobalData Start(long a_lUid, Action a_kHome = null)
	{
		Player.Reset();
		Player.DataPath = Path.Combine(m_kDataDir, "device");
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		foreach (string kFolder in new[] { "Tables", "AssetBundles" })
		{
			foreach (string kFile in Directory.GetFiles(Path.Combine(m_kRoot, "data", kFolder), "*.tsv", SearchOption.AllDirectories))
			{
				string kRel = Path.GetRelativePath(Path.Combine(m_kRoot, "data"), kFile).Replace('\\', '/');
				Directory.CreateDirectory(Path.GetDirectoryName(kData.g_kDataPath + kRel));
				File.WriteAllBytes(kData.g_kDataPath + kRel, m_kHttp.GetByteArrayAsync(m_kUrl + "/data/" + kRel).Result);
			}
		}
		kData.LoadTable();
		kData.m_kCharInfo.m_UID = a_lUid;

		// the login's requests, then the lobby it loads
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		Player.RegisterScene("Lobby", () =>
		{
			GameObject kCamera = new GameObject("Camera");
			kCamera.transform.parent = Player.Build("UI_Lobby").transform;
			new GameObject("Anchor_Center").transform.parent = kCamera.transform;
			Player.Build("LobbyLogic", typeof(AfLobbyLogic));
		});
		Player.RegisterScene("Home", a_kHome ?? (() => { }));
		Player.Build("AFLogin", typeof(AFLogin));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Lobby"), "the login did not reach the lobby");
		Player.Run(30);
		return kData;
	}

	/// <summary>
	/// The end of a dialog's show or hide tween, as its prefab's tween reports it (a_kHandler).
	/// </summary>
	public static void Shown(Component a_kDialog, string a_kHandler)
	{
		Player.Run(30);
		a_kDialog.SendMessage(a_kHandler);
	}

	/// <summary>
	/// The text of the global message box, when it is shown.
	/// </summary>
	public static string Message()
	{
		AfDialogMsgBox kBox = AfGlobalUI.Instance.m_kDialogMsgBox;
		return kBox.gameObject.activeSelf ? kBox.Label_Desc.GetComponentInChildren<UILabel>().text : null;
	}

	/// <summary>
	/// A button of the global message box (its handler), and the box's closing tween's end.
	/// </summary>
	public static void Press(string a_kButton)
	{
		AfDialogMsgBox kBox = AfGlobalUI.Instance.m_kDialogMsgBox;
		Shown(kBox, "OnFinishedhideAni");
		kBox.SendMessage(a_kButton);
		Shown(kBox, "OnFinishedhideAni");
	}

	/// <summary>
	/// Loads a scene with the root objects the host gives it: one named after its component and the
	/// scene's plain objects (a_kObjects).
	/// </summary>
	public static T LoadScene<T>(string a_kName, params string[] a_kObjects) where T : Component
	{
		Player.RegisterScene(a_kName, () =>
		{
			Player.Build(typeof(T).Name, typeof(T));
			foreach (string kObject in a_kObjects)
				Player.Build(kObject);
		});
		Application.LoadLevel(a_kName);
		Player.Step();
		return GameObject.Find(typeof(T).Name).GetComponent<T>();
	}

	/// <summary>
	/// A new account with its nickname, through the tutorial's battle step (which gives it a pet).
	/// </summary>
	public long NewUser(string a_kNickname)
	{
		JsonObject kReply = Post(0, "cmd", "1006", "did", Guid.NewGuid().ToString("N"), "platform", "Android");
		long lUid = long.Parse((string)kReply["uid"]);
		Post(lUid, "cmd", "1007", "nickname", a_kNickname);
		Post(lUid, "cmd", "6001", "step", "BATTLE");
		return lUid;
	}

	/// <summary>
	/// A post of the game script as the account a_lUid (0: none).
	/// </summary>
	public JsonObject Post(long a_lUid, params string[] a_kFields)
	{
		Dictionary<string, string> kForm = new Dictionary<string, string>();
		if (a_lUid != 0)
			kForm["uid"] = a_lUid.ToString();
		for (int i = 0; i + 1 < a_kFields.Length; i += 2)
			kForm[a_kFields[i]] = a_kFields[i + 1];
		string kText = m_kHttp.PostAsync(m_kUrl + "/index.php", new FormUrlEncodedContent(kForm)).Result.Content.ReadAsStringAsync().Result;
		return JsonNode.Parse(kText).AsObject();
	}

	/// <summary>
	/// The account's user data as the server holds it.
	/// </summary>
	public JsonObject User(long a_lUid)
	{
		return Post(a_lUid, "cmd", "1010")["user_data"].AsObject();
	}

	/// <summary>
	/// The guid of the account's newest item or pet, as the server holds them.
	/// </summary>
	public string LastGuid(long a_lUid)
	{
		return Post(a_lUid, "cmd", "1100")["item_data"].AsArray().Concat(Post(a_lUid, "cmd", "1200")["pet_data"].AsArray())
			.Select(t => (string)t["guid"]).OrderBy(g => long.Parse(g)).Last();
	}

	/// <summary>
	/// The fields of the last post with that cmd (as the server logs them), null when none came.
	/// </summary>
	public Dictionary<string, string> LastForm(string a_kCmd)
	{
		int i = Last(a_kCmd);
		return i < 0 ? null : Form(i);
	}

	/// <summary>
	/// The server's reply to the last post with that cmd.
	/// </summary>
	public JsonObject LastReply(string a_kCmd)
	{
		int i = Last(a_kCmd);
		lock (m_kPosts)
			return JsonNode.Parse(m_kPosts[i + 1].Substring(5)).AsObject();
	}

	/// <summary>
	/// How many posts with that cmd came.
	/// </summary>
	public int Posts(string a_kCmd)
	{
		lock (m_kPosts)
			return Enumerable.Range(0, m_kPosts.Count).Count(i => Form(i).TryGetValue("cmd", out string kCmd) && kCmd == a_kCmd);
	}

	int Last(string a_kCmd)
	{
		lock (m_kPosts)
		{
			for (int i = m_kPosts.Count - 1; i >= 0; --i)
			{
				if (Form(i).TryGetValue("cmd", out string kCmd) && kCmd == a_kCmd)
					return i;
			}
		}
		return -1;
	}

	Dictionary<string, string> Form(int a_iPost)
	{
		lock (m_kPosts)
			return m_kPosts[a_iPost].Split(' ').Skip(2).Select(f => f.Split('=', 2)).Where(f => f.Length == 2).GroupBy(f => f[0]).ToDictionary(f => f.Key, f => f.Last()[1]);
	}

	/// <summary>
	/// The first stage of the served stage table.
	/// </summary>
	public string FirstStage()
	{
		return File.ReadLines(Path.Combine(m_kRoot, "data", "Tables", "StageTable.tsv")).First(l => !l.StartsWith("#")).Split('\t')[0];
	}

	/// <summary>
	/// Frames until a_kDone holds, giving the network time (false after half a minute).
	/// </summary>
	public bool RunUntil(Func<bool> a_kDone)
	{
		for (Stopwatch kClock = Stopwatch.StartNew(); kClock.Elapsed < TimeSpan.FromSeconds(30); Thread.Sleep(2))
		{
			if (a_kDone())
				return true;
			Player.Step();
		}
		return a_kDone();
	}
}
