using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

// What the tests share: the checkout, the game's global data under a fresh data path, tables as
// the download step leaves them, the loop run until a condition holds; the server stand-in run as
// its own program (ServerProcess; JobServer: a device logged in through it up to the lobby), and
// a local server of the test's own (FormServer).
static class TestSupport
{
	/// <summary>
	/// The checkout: the first folder above the tests' build that holds Game.slnx.
	/// </summary>
	public static readonly string Root = FindRoot();

	static string FindRoot()
	{
		string kRoot = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(kRoot, "Game.slnx")))
			kRoot = Path.GetDirectoryName(kRoot.TrimEnd(Path.DirectorySeparatorChar));
		return kRoot;
	}

	/// <summary>
	/// The program started again: the engine's world (Player.Reset) and what the game keeps for a
	/// run outside it: its plain singletons (AfSingleton: the battle's AI table, read once a run)
	/// and the battle's scene state.
	/// </summary>
	public static void Restart()
	{
		Player.Reset();
		typeof(AfSingleton<MultiplayBattle.AfAITable>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		MultiplayBattle.AfSceneStateManager.SetSceneState(default(eSceneState));
	}

	/// <summary>
	/// The global data object as the game makes it, its table folder under a fresh data path.
	/// </summary>
	public static AfGlobalData NewGlobalData()
	{
		Restart();
		Player.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Directory.CreateDirectory(kData.g_kTablePath);
		return kData;
	}

	/// <summary>
	/// A table as the download step leaves it: its rows (tab-separated cells), each UTF-8 byte
	/// raised by 99, then Base64.
	/// </summary>
	public static void WriteTable(AfGlobalData a_kData, string a_kName, params string[] a_kRows)
	{
		WriteFile(a_kData.g_kTablePath + a_kName, string.Join("\n", a_kRows));
	}

	/// <summary>
	/// A data file as the download step leaves it (the tables' encoding).
	/// </summary>
	public static void WriteFile(string a_kPath, string a_kText)
	{
		byte[] kBytes = Encoding.UTF8.GetBytes(a_kText);
		for (int i = 0; i < kBytes.Length; ++i)
			kBytes[i] = (byte)(kBytes[i] + 99);
		Directory.CreateDirectory(Path.GetDirectoryName(a_kPath));
		File.WriteAllText(a_kPath, Convert.ToBase64String(kBytes));
	}

	/// <summary>
	/// Frames until a_kDone holds, giving the network and the sockets' threads time between them
	/// (false after half a minute).
	/// </summary>
	public static bool RunUntil(Func<bool> a_kDone)
	{
		for (Stopwatch kClock = Stopwatch.StartNew(); kClock.Elapsed < TimeSpan.FromSeconds(30); Thread.Sleep(2))
		{
			if (a_kDone())
				return true;
			Player.Step();
		}
		return a_kDone();
	}

	/// <summary>
	/// a_iFrames frames while no request is on its way: the frames a tween or a wait takes, and
	/// the answers the screens wait for (half a minute at most).
	/// </summary>
	/// <summary>
	/// The lobby's UI root as the host builds it: the dialogs the code opens by prefab go under its
	/// anchor.
	/// </summary>
	public static Transform LobbyAnchor()
	{
		GameObject kCamera = new GameObject("Camera");
		kCamera.transform.parent = Player.Build("UI_Lobby").transform;
		Transform kAnchor = new GameObject("Anchor_Center").transform;
		kAnchor.parent = kCamera.transform;
		return kAnchor;
	}

	public static void Settle(int a_iFrames = 30)
	{
		Stopwatch kClock = Stopwatch.StartNew();
		for (int i = 0; i < a_iFrames && kClock.Elapsed < TimeSpan.FromSeconds(30); Player.Step())
		{
			if (Player.Waiting)
				Thread.Sleep(1);
			else
				++i;
		}
	}

	/// <summary>
	/// A free loopback port, with the next a_iCount - 1 ones free too.
	/// </summary>
	public static int FreePort(int a_iCount = 1)
	{
		while (true)
		{
			TcpListener kFirst = new TcpListener(IPAddress.Loopback, 0);
			kFirst.Start();
			int iPort = ((IPEndPoint)kFirst.LocalEndpoint).Port;
			try
			{
				for (int i = 1; i < a_iCount; ++i)
				{
					TcpListener kNext = new TcpListener(IPAddress.Loopback, iPort + i);
					kNext.Start();
					kNext.Stop();
				}
				return iPort;
			}
			catch (SocketException) { }
			finally
			{
				kFirst.Stop();
			}
		}
	}
}

/// <summary>
/// The server stand-in (stubs/GameServer, built beside the tests) run as its own program on
/// loopback with its accounts in a folder of the test's: its HTTP side at Url, its multiplay socket
/// at Socket (the next port). UNITY_WWW_HOST points at it until it is disposed. It is ready once it
/// says "GameServer on" (a connection that comes while its HttpListener starts stops the program,
/// so nothing probes its ports).
/// </summary>
sealed class ServerProcess : IDisposable
{
	readonly string m_kOldHost = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
	readonly Process m_kProcess;
	public readonly string Url;
	public readonly string Socket;

	/// <summary>
	/// a_kLine: each line the program prints (each post it answers and, on the next line, its
	/// reply); a_kArgs: its flags (--tutorial-done, ...).
	/// </summary>
	public ServerProcess(string a_kDataDir, Action<string> a_kLine = null, params string[] a_kArgs)
	{
		string kDll = Directory.GetFiles(Path.Combine(TestSupport.Root, "stubs", "GameServer", "bin"), "GameServer.dll", SearchOption.AllDirectories)
			.OrderByDescending(File.GetLastWriteTimeUtc).First();
		// another port pair if the program could not take the first (taken meanwhile)
		for (int iTry = 0; iTry < 3; ++iTry)
		{
			int iPort = TestSupport.FreePort(2);
			ProcessStartInfo kStart = new ProcessStartInfo("dotnet") { WorkingDirectory = TestSupport.Root, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string kArg in new[] { kDll, "--port", iPort.ToString(), "--data", a_kDataDir }.Concat(a_kArgs))
				kStart.ArgumentList.Add(kArg);
			m_kProcess = Process.Start(kStart);
			bool bOn = false;
			ManualResetEventSlim kAnswer = new ManualResetEventSlim();
			m_kProcess.OutputDataReceived += (s, e) =>
			{
				if (e.Data != null && e.Data.StartsWith("GameServer on ", StringComparison.Ordinal))
					bOn = true;
				if (bOn || e.Data == null)
					kAnswer.Set();
				if (e.Data != null && a_kLine != null)
					a_kLine(e.Data);
			};
			m_kProcess.ErrorDataReceived += (s, e) => { if (e.Data != null && a_kLine != null) a_kLine(e.Data); };
			m_kProcess.BeginOutputReadLine();
			m_kProcess.BeginErrorReadLine();
			kAnswer.Wait(TimeSpan.FromSeconds(30));
			if (bOn)
			{
				Url = "http://127.0.0.1:" + iPort;
				Socket = "127.0.0.1:" + (iPort + 1);
				Environment.SetEnvironmentVariable("UNITY_WWW_HOST", Url);
				return;
			}
			Stop();
		}
		throw new InvalidOperationException("the server stand-in did not start");
	}

	void Stop()
	{
		if (!m_kProcess.HasExited)
			m_kProcess.Kill(true);
		m_kProcess.WaitForExit();
	}

	public void Dispose()
	{
		Stop();
		Environment.SetEnvironmentVariable("UNITY_WWW_HOST", m_kOldHost);
	}
}

/// <summary>
/// A local server of the test's own for the WWW stand-in (UNITY_WWW_HOST points at it until it is
/// disposed): keeps each request (its method, path and form: the query and the urlencoded body)
/// and answers what a_kReply gives for it, 404 where that is null.
/// </summary>
sealed class FormServer : IDisposable
{
	public sealed class Request
	{
		public string Method;
		public string Path;
		public Dictionary<string, string> Form;
	}

	readonly HttpListener m_kListener = new HttpListener();
	readonly string m_kOldHost = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
	readonly Func<Request, string> m_kReply;
	readonly List<Request> m_kRequests = new List<Request>();

	public FormServer(Func<Request, string> a_kReply)
	{
		m_kReply = a_kReply;
		int iPort = TestSupport.FreePort();
		m_kListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
		m_kListener.Start();
		Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "http://127.0.0.1:" + iPort);
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>
	/// The requests so far, in order.
	/// </summary>
	public List<Request> Requests
	{
		get { lock (m_kRequests) return m_kRequests.ToList(); }
	}

	/// <summary>
	/// The forms posted so far, in order.
	/// </summary>
	public List<Dictionary<string, string>> Forms
	{
		get { return Requests.Select(r => r.Form).ToList(); }
	}

	/// <summary>
	/// The first form with that cmd, null when none came.
	/// </summary>
	public Dictionary<string, string> Find(string a_kCmd)
	{
		return Forms.Find(f => f.TryGetValue("cmd", out string kCmd) && kCmd == a_kCmd);
	}

	void Serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext kContext = m_kListener.GetContext();
				Request kRequest = new Request { Method = kContext.Request.HttpMethod, Path = kContext.Request.Url.AbsolutePath, Form = new Dictionary<string, string>() };
				string kBody = new StreamReader(kContext.Request.InputStream).ReadToEnd();
				foreach (string kPair in (kContext.Request.Url.Query.TrimStart('?') + "&" + kBody).Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] kKV = kPair.Split('=', 2);
					kRequest.Form[WebUtility.UrlDecode(kKV[0])] = kKV.Length > 1 ? WebUtility.UrlDecode(kKV[1]) : string.Empty;
				}
				lock (m_kRequests) m_kRequests.Add(kRequest);
				string kReply = null;
				try
				{
					kReply = m_kReply(kRequest);
					kContext.Response.StatusCode = kReply == null ? 404 : 200;
				}
				catch (Exception)
				{
					kContext.Response.StatusCode = 500;
				}
				if (kReply != null)
					kContext.Response.OutputStream.Write(Encoding.UTF8.GetBytes(kReply));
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

/// <summary>
/// The server stand-in (ServerProcess) with an empty accounts folder, or one account; the game's
/// data as the download step leaves it and the lobby around the scene under test, as the host
/// builds them.
/// </summary>
sealed class JobServer : IDisposable
{
	readonly string m_kDataDir;
	readonly ServerProcess m_kProcess;
	readonly HttpClient m_kHttp = new HttpClient();
	readonly List<string> m_kPosts = new List<string>();

	/// <summary>
	/// a_kAccount: one account the server starts with (its JSON, as Accounts.cs keeps it).
	/// </summary>
	public JobServer(string a_kAccount = null)
	{
		m_kDataDir = Directory.CreateTempSubdirectory("job-server").FullName;
		if (a_kAccount != null)
			File.WriteAllText(Path.Combine(m_kDataDir, "accounts.json"), "{\"List\":[" + a_kAccount + "]}");
		// the server logs each post and, on the next line, its reply
		m_kProcess = new ServerProcess(m_kDataDir, l => { if (l.StartsWith("POST ") || l.StartsWith("  -> ")) lock (m_kPosts) m_kPosts.Add(l); });
	}

	public void Dispose()
	{
		m_kProcess.Dispose();
		TestSupport.Restart();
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
		TestSupport.Restart();
		Player.DataPath = Path.Combine(m_kDataDir, "device");
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		Download(kData);
		kData.LoadTable();
		kData.m_kCharInfo.m_UID = a_lUid;

		// the login's requests, then the lobby it loads
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		Player.RegisterScene("Lobby", () =>
		{
			TestSupport.LobbyAnchor();
			Player.Build("LobbyLogic", typeof(AfLobbyLogic));
		});
		Player.RegisterScene("Home", a_kHome ?? (() => { }));
		Player.Build("AFLogin", typeof(AFLogin));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Lobby"), "the login did not reach the lobby");
		TestSupport.Settle();
		return kData;
	}

	/// <summary>
	/// The served tables and asset bundles, fetched where the download step puts them.
	/// </summary>
	public void Download(AfGlobalData a_kData)
	{
		foreach (string kFolder in new[] { "Tables", "AssetBundles" })
		{
			foreach (string kFile in Directory.GetFiles(Path.Combine(TestSupport.Root, "data", kFolder), "*.tsv", SearchOption.AllDirectories))
			{
				string kRel = Path.GetRelativePath(Path.Combine(TestSupport.Root, "data"), kFile).Replace('\\', '/');
				Directory.CreateDirectory(Path.GetDirectoryName(a_kData.g_kDataPath + kRel));
				File.WriteAllBytes(a_kData.g_kDataPath + kRel, m_kHttp.GetByteArrayAsync(m_kProcess.Url + "/data/" + kRel).Result);
			}
		}
	}

	/// <summary>
	/// The end of a dialog's show or hide tween, as its prefab's tween reports it (a_kHandler),
	/// once the answers its screen waits for are in.
	/// </summary>
	public static void Shown(Component a_kDialog, string a_kHandler)
	{
		TestSupport.Settle();
		a_kDialog.SendMessage(a_kHandler);
	}

	/// <summary>
	/// A reward scene past its item list's OK: the list closes, the base and the reward info play,
	/// and the stage clear's screens end up to its closing background.
	/// </summary>
	public static void PastRewardScreens(AfDialogGetItemList a_kList, Component a_kBase, Component a_kRewardInfo, Component a_kStageClear)
	{
		a_kList.SendMessage("OnEndBtn");
		Player.Run(120);
		Shown(a_kList, "OnFinishedAni");
		Shown(a_kBase, "Finished");
		Shown(a_kRewardInfo, "PlayGetCoinAni");
		Player.Run(90);
		Shown(a_kRewardInfo, "FinishRewardInfo");
		foreach (string kEnd in new[] { "FinishedBgAni", "FinishedIconAni", "FinishedDescAni" })
			Shown(a_kStageClear, kEnd);
		Player.Run(90);
		Shown(a_kStageClear, "FinishedBgAni");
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
		string kText = m_kHttp.PostAsync(m_kProcess.Url + "/index.php", new FormUrlEncodedContent(kForm)).Result.Content.ReadAsStringAsync().Result;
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
		return File.ReadLines(Path.Combine(TestSupport.Root, "data", "Tables", "StageTable.tsv")).First(l => !l.StartsWith("#")).Split('\t')[0];
	}

	/// <summary>
	/// Frames until a_kDone holds, giving the network time (false after half a minute).
	/// </summary>
	public bool RunUntil(Func<bool> a_kDone)
	{
		return TestSupport.RunUntil(a_kDone);
	}
}
