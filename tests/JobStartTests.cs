using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The start (DataDownLoad: DownProgress's maintenance and version check, download, unzip and table
// load) and the account (device id, account, nickname, login and user data: DownProgress, AFLogin),
// against the server stand-in run as its own program (stubs/GameServer, built beside the tests), or
// against replies of the test's own where the stand-in never gives them.
public class JobStartTests : IDisposable
{
	readonly string m_kDir = Directory.CreateTempSubdirectory("jobstart").FullName;
	ServerProcess m_kServer;
	FormServer m_kForms;

	public JobStartTests()
	{
		Player.Reset();
		Player.DataPath = Path.Combine(m_kDir, "device");
	}

	public void Dispose()
	{
		m_kServer?.Dispose();
		m_kForms?.Dispose();
		Player.Reset();
		Directory.Delete(m_kDir, true);
	}

	// A new device: its id and account are made, the start image leads to the download, which the
	// user agrees to; the files are fetched and unzipped, the tables load, and the tutorial's intro
	// step is sent before its scene loads.
	[Fact]
	public void NewDeviceGetsAnAccountDownloadsAndLoadsTheTablesThenGoesToTheTutorial()
	{
		StartServer();
		Player.RegisterScene("TutorialIntro", () => { });
		DownProgress kDown = BuildDataDownLoad();
		AgreeToTheDownload(kDown);
		Assert.True(TestSupport.RunUntil(() => Application.loadedLevelName == "TutorialIntro"));

		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Assert.Equal((int)eCountryType.USA, kData.m_kGlobalVar.m_iCountryType);
		Assert.Equal(100001, kData.m_kCharInfo.m_UID);
		Assert.Contains("\"Did\": \"" + PlayerPrefsManager.GetString("did") + "\"", ServerAccounts());
		Assert.Contains("\"Step\": \"INTRO\"", ServerAccounts());
		Assert.True(File.Exists(kData.g_kTablePath + "WeaponItemTable.tsv"));
		Assert.Equal("Wooden Sword", kData.m_kItemManager.GetItemData(1001).m_kName);
		Assert.Equal("Leather Cap", kData.m_kItemManager.GetItemData(10001).m_kName);
		Assert.Equal("Please enter a nickname.", kData.m_kOutputStringTable.GetOutputString(10007));
	}

	// The device is known again on the next start by the id kept in PlayerPrefs; for an account past
	// the tutorial the login and user data replies fill the player, his items and equipment before
	// the lobby loads.
	[Fact]
	public void KnownDevicePastTheTutorialLogsInWithItsUserDataAndGoesToTheLobby()
	{
		StartServer("--tutorial-done");
		DownProgress kDown = BuildDataDownLoad();
		Assert.True(TestSupport.RunUntil(() => kDown.m_kStartImg.activeSelf));
		string kDid = PlayerPrefsManager.GetString("did");

		// the game is closed and started again
		Player.Reset();
		Player.RegisterScene("Login", () => Player.Build("AFLogin", typeof(AFLogin)));
		Player.RegisterScene("Lobby", () => { });
		AgreeToTheDownload(BuildDataDownLoad());
		Assert.True(TestSupport.RunUntil(() => Application.loadedLevelName == "Lobby"));

		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Assert.Equal(kDid, PlayerPrefsManager.GetString("did"));
		Assert.Equal(eTutorialType.eEnd, kData.m_kGlobalVar.m_eTutorialType);
		Assert.Equal("User100001", kData.m_kCharInfo.m_iName);
		Assert.Equal(10, kData.m_kCharInfo.m_iJewel);
		Assert.Equal(20, kData.m_kCharInfo.m_iMaxStamina);
		Assert.True(kData.m_kLoginData.m_bNewDay);
		Assert.Equal(1, kData.m_kLoginData.m_iContinueDays);
		// the four worn items and what the tutorial battle gave: a base item and two materials
		Assert.Equal(7, kData.m_kInventoryManager.GetItemAllCount());
		Assert.Equal(1001, kData.m_kInventoryManager.GetEquipItem((int)eEquipType.eWeapon).m_iIndex);
	}

	// Maintenance shows the server's reason; a client older than the server shows the version
	// dialog; a newer one asks once more at the address the first answer gave, then shows it. None
	// goes on to the country check.
	[Fact]
	public void MaintenanceOrAnotherVersionStopsTheStartWithItsDialog()
	{
		m_kForms = new FormServer(r => "{\"ret\":0,\"reason\":\"Back at noon.\"}");
		DownProgress kDown = BuildDataDownLoad();
		Assert.True(TestSupport.RunUntil(() => kDown.m_kDialogMaintenance.gameObject.activeSelf));
		Assert.Equal("Back at noon.", kDown.m_kDialogMaintenance.transform.FindChild("Label_Desc").GetComponentInChildren<UILabel>().text);

		foreach (string kVersion in new[] { "1.0.1", "0.9.9" })
		{
			m_kForms.Dispose();
			Player.Reset();
			m_kForms = new FormServer(r => "{\"ret\":1,\"version\":\"" + kVersion + "\",\"path\":{\"url\":\"http://game.example/next/\",\"multi\":\"\",\"data\":\"\"}}");
			kDown = BuildDataDownLoad();
			Assert.True(TestSupport.RunUntil(() => kDown.m_kDialogVerInfo.gameObject.activeSelf));
			TestSupport.Settle();
			Assert.Equal(kVersion == "1.0.1" ? new[] { "/Prism/Maintenance.php" } : new[] { "/Prism/Maintenance.php", "/next/Maintenance.php" }, m_kForms.Requests.Select(r => r.Path));
			Assert.False(kDown.m_kDialogMaintenance.gameObject.activeSelf);
		}
	}

	// The server's version is its own: started with another than the client's, it stops the start
	// on the version box.
	[Fact]
	public void ServerWithAnotherVersionShowsTheVersionBox()
	{
		StartServer("--version", "1.0.1");
		DownProgress kDown = BuildDataDownLoad();
		Assert.True(TestSupport.RunUntil(() => kDown.m_kDialogVerInfo.gameObject.activeSelf));
		TestSupport.Settle();
		Assert.Equal(0, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID);
	}

	// A device whose id the server no longer knows gets an account again under the same id.
	[Fact]
	public void DeviceUnknownToTheServerGetsANewAccountUnderItsId()
	{
		StartServer();
		PlayerPrefsManager.SetString("did", "lost-device");
		DownProgress kDown = BuildDataDownLoad();
		Assert.True(TestSupport.RunUntil(() => kDown.m_kStartImg.activeSelf));

		Assert.Equal("lost-device", PlayerPrefsManager.GetString("did"));
		Assert.Equal(100001, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID);
		Assert.Contains("\"Did\": \"lost-device\"", ServerAccounts());
	}

	// An account that must still pick its nickname is asked for it at the start, once the tables the
	// device keeps are loaded (a table ending with a newline, as text files do, loads whole): a name
	// holding a whole NG entry or an NG piece of the country's columns, a sign or more than 8
	// characters is refused with its message and not sent; a plain one is sent, and its acceptance
	// ends the tutorial on the server.
	[Fact]
	public void NicknameWithAnNGWordASignOrTooLongIsRefusedAndAPlainOneIsSent()
	{
		Directory.CreateDirectory(Path.Combine(m_kDir, "server"));
		File.WriteAllText(Path.Combine(m_kDir, "server", "accounts.json"), "{\"List\":[{\"Uid\":100001,\"Did\":\"d\",\"Step\":\"NICKNAME\"}]}");
		StartServer();
		PlayerPrefsManager.SetString("did", "d");
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Directory.CreateDirectory(kData.g_kTablePath);
		TestSupport.WriteTable(kData, "NGWordTable.tsv", "\t\t\t\tGM\tadmin");
		TestSupport.WriteTable(kData, "OutPutStringTable.tsv", "10042\tYour name?", "10043\t", "10186\tNot allowed.", "10237\tToo long.");
		// the served pet table, its file ending with a newline
		TestSupport.WriteTable(kData, "PetTable.tsv", File.ReadLines(Path.Combine(TestSupport.Root, "data", "Tables", "PetTable.tsv")).Where(l => !l.StartsWith("#")).Append("").ToArray());
		DownProgress kDown = BuildDataDownLoad();
		AfDialogMsgBox kMsgBox = MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox;
		Assert.True(TestSupport.RunUntil(() => kMsgBox.gameObject.activeSelf));
		kMsgBox.SendMessage("OnSingleOkBtn");
		Assert.True(TestSupport.RunUntil(() => kDown.EditBox.activeSelf));
		Assert.Equal("Sea Turtle", kData.m_kPetDataTable.GetPetData(50195).m_kName);

		UILabel kName = kDown.EditBox.GetComponentInChildren<UILabel>();
		foreach (string[] kCase in new[] { new[] { "GMx", "Not allowed." }, new[] { "myadmin", "Not allowed." }, new[] { "Hero★", "Not allowed." }, new[] { "Hero12345", "Too long." } })
		{
			kName.text = kCase[0];
			kDown.SendMessage("OnEditBoxOkBtn");
			Assert.Equal(kCase[1], kMsgBox.Label_Desc.GetComponentInChildren<UILabel>().text);
			kMsgBox.SetActive(false);
		}
		kName.text = "Hero1";
		kDown.SendMessage("OnEditBoxOkBtn");
		Assert.True(TestSupport.RunUntil(() => ServerAccounts().Contains("\"Step\": \"END\"")));
		Assert.Contains("\"Nickname\": \"Hero1\"", ServerAccounts());
		Assert.Equal("Hero1", kData.m_kCharInfo.m_iName);
	}

	// A refused login shows the server error; its OK drops the global data and starts again from
	// the download scene.
	[Fact]
	public void RefusedLoginShowsTheErrorAndItsOkStartsAgainFromTheDownload()
	{
		Player.RegisterScene("DataDownLoad", () => { });
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Directory.CreateDirectory(kData.g_kTablePath);
		TestSupport.WriteTable(kData, "OutPutStringTable.tsv", "10201\tA server error occurred.");
		kData.m_kOutputStringTable.LoadTable();
		AfGlobalUI kUI = Player.Build("AfGlobalUI", typeof(AfGlobalUI)).GetComponent<AfGlobalUI>();
		Tween(kUI.m_kDialogMsgBox.gameObject, "OnFinishedhideAni");
		AFLogin kLogin = Player.Build("AFLogin", typeof(AFLogin)).GetComponent<AFLogin>();
		kLogin.enabled = false;

		kLogin.SendMessage("RetLogin", "{\"ret\":0,\"reason\":100002}");
		Assert.True(TestSupport.RunUntil(() => kUI.m_kDialogMsgBox.gameObject.activeSelf));
		Assert.Equal("A server error occurred.", kUI.m_kDialogMsgBox.Label_Desc.GetComponentInChildren<UILabel>().text);
		kUI.m_kDialogMsgBox.SendMessage("OnSingleOkBtn");
		Assert.True(TestSupport.RunUntil(() => Application.loadedLevelName == "DataDownLoad"));
		Assert.True(kData == null);
	}

	// The DataDownLoad scene as the host builds it: DownProgress and the shared UI, the dialogs'
	// tweens telling their ends, the loading talk table; then its first frame.
	static DownProgress BuildDataDownLoad()
	{
		DownProgress kDown = Player.Build("DownProgress", typeof(DownProgress)).GetComponent<DownProgress>();
		AfGlobalUI kUI = Player.Build("AfGlobalUI", typeof(AfGlobalUI)).GetComponent<AfGlobalUI>();
		Tween(kDown.m_kDialogMain.gameObject, null);
		Tween(kDown.m_kDialogMsgBox.gameObject, "OnFinishedHideAni");
		Tween(kDown.m_kDialogDataDownLoad.gameObject, "OnFinishedShowAni");
		Tween(kUI.m_kDialogMsgBox.gameObject, "OnFinishedhideAni");
		kDown.m_kDialogDataDownLoad.m_kTabel_JP = (TextAsset)Resources.Load("LoadingTalk_JP", typeof(TextAsset));
		// the first frame: DownProgress hides its dialogs and asks the server
		Player.Step();
		return kDown;
	}

	static void Tween(GameObject a_kDialog, string a_kFinished)
	{
		TweenScale kTween = a_kDialog.GetComponent<TweenScale>();
		kTween.enabled = false;
		kTween.eventReceiver = a_kDialog;
		kTween.callWhenFinished = a_kFinished;
	}

	// The user taps the start image, then OK on the download's message box (their buttons' messages).
	static void AgreeToTheDownload(DownProgress a_kDown)
	{
		Assert.True(TestSupport.RunUntil(() => a_kDown.m_kStartImg.activeSelf));
		a_kDown.SendMessage("OnStartImgBtn");
		Assert.True(TestSupport.RunUntil(() => a_kDown.m_kDialogMsgBox.gameObject.activeSelf));
		a_kDown.m_kDialogMsgBox.SendMessage("OnOkBtn");
	}

	void StartServer(params string[] a_kArgs)
	{
		m_kServer = new ServerProcess(Path.Combine(m_kDir, "server"), null, a_kArgs);
	}

	string ServerAccounts()
	{
		return File.ReadAllText(Path.Combine(m_kDir, "server", "accounts.json"));
	}
}
