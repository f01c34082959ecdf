using System.IO;
using UnityEngine;
using Xunit;

// What the home, mission and option tests share: the tables of strings and words, the global UI,
// the dialogs' tweens and the home (TestSupport: the global data, the tables, JobServer.Message:
// the message box's text).
static class JobHomeSetup
{
	public static void Strings(AfGlobalData a_kData, params string[] a_kRows)
	{
		TestSupport.WriteTable(a_kData, "OutPutStringTable.tsv", a_kRows);
		a_kData.m_kOutputStringTable.LoadTable();
	}

	public static void Words(AfGlobalData a_kData, params string[] a_kRows)
	{
		TestSupport.WriteTable(a_kData, "OutPutWordTable.tsv", a_kRows);
		a_kData.m_kOutputWordTable.LoadTable();
	}

	public static AfGlobalUI NewGlobalUI()
	{
		return Player.Build("AfGlobalUI", typeof(AfGlobalUI)).GetComponent<AfGlobalUI>();
	}

	// the tween a dialog's prefab carries, telling the receiver its end
	public static void Tween<T>(GameObject a_kObject, Component a_kReceiver, string a_kFunction) where T : UITweener
	{
		T kTween = a_kObject.AddComponent<T>();
		kTween.enabled = false;
		kTween.duration = 0.1f;
		kTween.eventReceiver = a_kReceiver.gameObject;
		kTween.callWhenFinished = a_kFunction;
	}

	// the home scene's root as the host builds it, without its start (no server here)
	public static AfHome NewHome()
	{
		new GameObject("LobbyLogic");
		AfHome kHome = Player.Build("AfHome", typeof(AfHome)).GetComponent<AfHome>();
		kHome.enabled = false;
		return kHome;
	}
}

public class JobHomeTests
{
	// The login rewards of the day: the streak day's reward, then the total day's, each from the
	// reward table through the bonus tables; a total day without a reward skips its dialog; then
	// the home goes on to its main screen.
	[Fact]
	public void LoginRewardsShowTheStreakDayThenTheTotalDayAndHandBackToTheHome()
	{
		foreach (int iAccumDays in new[] { 7, 3 })
		{
			AfGlobalData kData = TestSupport.NewGlobalData();
			TestSupport.WriteTable(kData, "RewardTable.tsv", "3\t0\t0\t3\t-\t1", "4\t100\t0\t0\t-\t1");
			TestSupport.WriteTable(kData, "LoginBonusContTable.tsv", "1\t3", "2\t4");
			TestSupport.WriteTable(kData, "LoginBonusAccumTable.tsv", "1\t3", "7\t3");
			kData.m_kBounusCont.LoadTable();
			kData.m_kBounusAccum.LoadTable();
			JobHomeSetup.Strings(kData, "10083\tDay 1%", "10084\t1% points", "10085\t1% coins", "10086\t1% jewels", "10087\tThanks", "10088\tDay 1% in all");
			JobHomeSetup.NewGlobalUI();
			AfHome kHome = JobHomeSetup.NewHome();
			AfDialogContinuationLogin kStreak = kHome.m_kLoginRequital.m_kDialogContinuationLogin;
			AfDialogAccrueLogin kTotal = kHome.m_kLoginRequital.m_kDialogAccrueLogin;
			JobHomeSetup.Tween<TweenScale>(kStreak.gameObject, kStreak, "OnFinishedAni");
			JobHomeSetup.Tween<TweenScale>(kTotal.gameObject, kTotal, "OnFinishedAni");
			kData.m_kLoginData.m_iContinueDays = 2;
			kData.m_kLoginData.m_iAccumDays = iAccumDays;

			kHome.m_kLoginRequital.StartCoroutine(kHome.m_kLoginRequital.ShowUI());
			Player.Run(60);
			Assert.True(kStreak.gameObject.activeSelf);
			Assert.Equal("Day 2", kStreak.Label_DayDesc.GetComponentInChildren<UILabel>().text);
			Assert.Equal("100 coins", kStreak.Label_GetDesc.GetComponentInChildren<UILabel>().text);

			kStreak.SendMessage("OnOkBtn");
			Player.Run(30);
			Assert.False(kStreak.gameObject.activeSelf);
			Assert.Equal(iAccumDays == 7, kTotal.gameObject.activeSelf);
			if (iAccumDays == 7)
			{
				Assert.Equal("3 jewels", kTotal.Label_GetDesc.GetComponentInChildren<UILabel>().text);
				kTotal.SendMessage("OnOkBtn");
				Player.Run(30);
			}
			Assert.True(kHome.m_kDialogHomeMain.gameObject.activeSelf);
		}
	}

	// The reward box: a claim that would pass the friend point limit is refused before it is sent;
	// a coin claim takes the server's new total and marks the mail received.
	[Fact]
	public void RewardBoxRefusesAClaimOverTheFriendPointLimitAndTakesTheNewTotal()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		JobHomeSetup.Strings(kData, "10011\tToo many points", "10104\tYou got 1% coins");
		JobHomeSetup.Words(kData, "163\t1% coins", "165\t1% points");
		JobHomeSetup.NewGlobalUI();
		AfHome kHome = JobHomeSetup.NewHome();
		kHome.m_kHomeProtocol.SendMessage("RetGMMailList", "{\"ret\":1,\"count\":2,\"mail_data\":["
			+ "{\"id\":5,\"is_new\":true,\"is_recv\":false,\"subject\":\"s\",\"contents\":\"c\",\"friend_point\":10},"
			+ "{\"id\":6,\"is_new\":false,\"is_recv\":false,\"subject\":\"s\",\"contents\":\"c\",\"coin\":300}]}");
		Assert.Equal(1, kData.m_kHomeData.GetNewMailCount());
		Assert.True(kHome.GetNewGMMail());
		// the box opens (the server already knows the mails are seen)
		kHome.SetNewGmMail(false);
		kHome.m_kMail.ShowUI();
		Assert.Equal(0, kData.m_kHomeData.GetNewMailCount());

		kData.m_kCharInfo.m_iFriendPoint = 90;
		kData.m_kCharInfo.m_iMaxFriendPoint = 100;
		kData.m_kCharInfo.m_iCoin = 1200;
		kHome.m_kMail.SendMessage("OnGetBtn", 0);
		Assert.Equal("Too many points", JobServer.Message());
		Assert.False(kHome.m_kMail.m_bSend);

		kHome.m_kMail.SendMessage("OnGetBtn", 1);
		Assert.True(kHome.m_kMail.m_bSend);
		kHome.m_kHomeProtocol.SendMessage("RetGetGMMail", "{\"ret\":1,\"attach_result\":{\"coin\":1500}}");

		Assert.False(kHome.m_kMail.m_bSend);
		Assert.Equal(1500, kData.m_kCharInfo.m_iCoin);
		Assert.True(kData.m_kHomeData.GetMailData(6).m_bGetReward);
		Assert.False(kData.m_kHomeData.GetMailData(5).m_bGetReward);
		Assert.Equal("You got 300 coins", JobServer.Message());
	}

	// A notice page fills the list's rows in order with the date and subject, each row's button
	// carrying its notice id to the notice logic.
	[Fact]
	public void NoticePageFillsTheListRowsWithTheirNoticeIds()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		JobHomeSetup.NewGlobalUI();
		AfHome kHome = JobHomeSetup.NewHome();
		kHome.m_kDialogNoticeList._afhome = kHome.m_kNotice.gameObject;
		kHome.m_kHomeProtocol.SendMessage("RetAllNoticeList", "{\"ret\":1,\"count\":2,\"notice_list\":["
			+ "{\"notice_id\":9,\"subject\":\"Welcome\",\"date\":\"2015-03-07\"},{\"notice_id\":4,\"subject\":\"Update\",\"date\":\"2015-02-20\"}]}");
		kHome.m_kNotice.ShowUI();

		Transform kItems = kHome.m_kDialogNoticeList._items.transform;
		Assert.Equal("2015.3.7  Welcome", kItems.Find("0 Item Notice").GetComponentInChildren<UILabel>().text);
		AfUIButtonMessage_Index kSecond = kItems.Find("1 Item Notice").GetComponent<AfUIButtonMessage_Index>();
		Assert.Equal(4, kSecond.m_iIndex);
		Assert.Same(kHome.m_kNotice.gameObject, kSecond.target);
		Assert.Equal(AfHome.eHomoType.eNoticeList, kHome.m_eType);
	}

	// The event popup of the day as the login left it: a gacha event names its level in its text,
	// and its OK marks the gacha as entered from the event; an unknown popup shows nothing.
	[Fact]
	public void GachaEventPopupNamesItsLevelAndItsOkEntersTheEventGacha()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		JobHomeSetup.NewGlobalUI();
		Transform kAnchor = TestSupport.LobbyAnchor();
		MonoSingletonPersistent<AfEventPopupDataTable>.Instance.AddData(5, 2, 0, "Gacha\\nday", "Lv 1% gacha", 30, true, "e.png");
		AfEventPopup kPopup = MonoSingletonPersistent<AfEventPopup>.Instance;
		AfDialogEventPopup kDialog = kAnchor.GetChild(0).GetComponent<AfDialogEventPopup>();
		JobHomeSetup.Tween<TweenScale>(kDialog.gameObject, kDialog, "FinishedHideAni");

		kPopup.StartCoroutine(kPopup.ShowEventPopup(99, false));
		Player.Run(5);
		Assert.False(kDialog.gameObject.activeSelf);

		// the popup's picture is read (WWW) before it shows; OK is taken once its show tween has ended
		kPopup.StartCoroutine(kPopup.ShowEventPopup(5, false));
		Assert.True(TestSupport.RunUntil(() => kDialog.gameObject.activeSelf && !kDialog.GetComponent<TweenScale>().enabled));
		Assert.Equal("Gacha\nday", kDialog.Label_Title.GetComponentInChildren<UILabel>().text);
		Assert.Equal("Lv 30 gacha", kDialog.Label_Desc.GetComponentInChildren<UILabel>().text);

		kDialog.SendMessage("OnOkBtn");
		Player.Run(40);
		Assert.True(kData.m_kGlobalVar.m_bEventGacha);
		Assert.False(kDialog.gameObject.activeSelf);
	}

	// An event popup of another kind offers its jewel packs: its OK closes it and opens the pack
	// list, and the list's OK closes that and hands back to the screen that showed the popup.
	[Fact]
	public void JewelEventPopupOkOpensThePackListWhoseOkHandsBackToTheHome()
	{
		TestSupport.NewGlobalData();
		JobHomeSetup.NewGlobalUI();
		Transform kAnchor = TestSupport.LobbyAnchor();
		MonoSingletonPersistent<AfEventPopupDataTable>.Instance.AddData(6, 1, 1, "Sale", "Jewels on sale", 0, false, "e.png");
		AfEventPopup kPopup = MonoSingletonPersistent<AfEventPopup>.Instance;
		AfDialogEventPopup kDialog = kAnchor.GetChild(0).GetComponent<AfDialogEventPopup>();
		AfDialogEventBuyJewel kList = kAnchor.GetChild(1).GetComponent<AfDialogEventBuyJewel>();
		JobHomeSetup.Tween<TweenScale>(kDialog.gameObject, kDialog, "FinishedHideAni");
		JobHomeSetup.Tween<TweenScale>(kList.gameObject, kList, "FinishedHideAni");
		bool bHome = false;
		kPopup.HideAniEventPopupDelegate(() => bHome = true);

		kPopup.StartCoroutine(kPopup.ShowEventPopup(6, false));
		Assert.True(TestSupport.RunUntil(() => kDialog.gameObject.activeSelf && !kDialog.GetComponent<TweenScale>().enabled));
		kDialog.SendMessage("OnOkBtn");
		Assert.True(TestSupport.RunUntil(() => kList.gameObject.activeSelf && !kList.GetComponent<TweenScale>().enabled));
		Assert.False(kDialog.gameObject.activeSelf);
		Assert.False(bHome);

		kList.SendMessage("OnOkBtn");
		Assert.True(TestSupport.RunUntil(() => bHome));
		Assert.False(kList.gameObject.activeSelf);
	}

	// The gacha news between screens: the player's own draw first, then the server's draws (each
	// once, also when a later list repeats it), then the fixed messages in turn.
	[Fact]
	public void SnsMessagesShowOwnDrawsThenTheServersThenTheFixedOnesInTurn()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Usa;
		kData.m_kCharInfo.m_iName = "Me";
		JobHomeSetup.Strings(kData, "10175\t1% got 4%");
		TestSupport.WriteTable(kData, "SNSBaseTable.tsv", "k1\tj1\tFirst", "k2\tj2\tSecond");
		AfSNSMsg kSns = new GameObject("AfSNSMsg").AddComponent<AfSNSMsg>();
		kSns.LoadGlobalPushMsgBaseTable();
		string kList = "{\"ret\":1,\"count\":1,\"gacha_list\":[{\"gid\":7,\"nickname\":\"Ann\",\"gacha_name\":\"Fox Cub\",\"gacha_rare\":3,\"gacha_type\":\"PET\",\"gacha_pos\":\"FRIEND\"}]}";
		kSns.SendMessage("RetSNSList", kList);
		kSns.SetMySNS("Iron Sword", 2, (int)eEquipType.eWeapon, true);

		Assert.Equal("Me got Iron Sword", kSns.GetSNSMsg());
		Assert.Equal("Ann got Fox Cub", kSns.GetSNSMsg());
		kSns.SendMessage("RetSNSList", kList);
		Assert.Equal("First", kSns.GetSNSMsg());
		Assert.Equal("Second", kSns.GetSNSMsg());
		Assert.Equal("First", kSns.GetSNSMsg());
	}

	// A note to a friend is checked before it is sent: empty, too long or with a banned word it is
	// refused with its message; a good one starts the send.
	[Fact]
	public void NoteIsRefusedEmptyTooLongOrWithABannedWordAndSentOtherwise()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Usa;
		JobHomeSetup.Strings(kData, "10007\tEmpty", "10186\tBanned", "10247\tToo long");
		TestSupport.WriteTable(kData, "NGWordTable.tsv", "\t\t\t\tbad\tbad");
		AfGlobalUI kUI = JobHomeSetup.NewGlobalUI();
		GameObject go = new GameObject("Messenger");
		AfMessengerLogic kLogic = go.AddComponent<AfMessengerLogic>();
		AfNote kNote = go.AddComponent<AfNote>();
		kNote.SetLogic(kLogic);
		kNote.SetProtocol(go.AddComponent<AfMessengerProtocol>());

		foreach (string[] kCase in new[] { new[] { "", "Empty" }, new[] { new string('a', 251), "Too long" }, new[] { "so bad", "Banned" } })
		{
			kUI.m_kDialogMsgBox.SetActive(false);
			kNote.SendMessage("OnWriteNoteSendBtn", kCase[0]);
			Assert.Equal(kCase[1], JobServer.Message());
			Assert.False(kNote.m_bSend);
		}
		kUI.m_kDialogMsgBox.SetActive(false);
		kNote.SendMessage("OnWriteNoteSendBtn", new string('a', 250));
		Assert.Null(JobServer.Message());
		Assert.True(kNote.m_bSend);
	}

	// The home's banners are the server's (BannerTable.tsv): the home shows the table's two, also
	// on a return from the reward box; a tap on the second opens its web page with the player's
	// uid, a tap on the first leads to its world and zone.
	[Fact]
	public void BannersShowTheTablesAfterAReturnAndLeadToTheirWebPageOrWorldAndZone()
	{
		using JobServer kServer = new JobServer();
		long lUid = kServer.NewUser("Me");
		AfGlobalData kData = kServer.Start(lUid, () =>
		{
			// the banner images where the download step puts them
			string kDir = Directory.CreateDirectory(MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath + "Banner").FullName;
			foreach (string kFile in Directory.GetFiles(Path.Combine(TestSupport.Root, "data", "Banner")))
				File.Copy(kFile, Path.Combine(kDir, Path.GetFileName(kFile)));
			Player.Build("AfHome", typeof(AfHome));
			Player.Build("3D_PetObject");
		});
		Player.RegisterScene("DungeonList", () => { });
		AfHome kHome = GameObject.Find("AfHome").GetComponent<AfHome>();
		Assert.True(kServer.RunUntil(() => kServer.Posts("1512") > 1));

		// the day's login rewards taken, the home main; the reward box and back to it
		Assert.True(kServer.RunUntil(() => kHome.m_kLoginRequital.m_kDialogContinuationLogin.gameObject.activeSelf));
		foreach (Component kReward in new Component[] { kHome.m_kLoginRequital.m_kDialogContinuationLogin, kHome.m_kLoginRequital.m_kDialogAccrueLogin })
		{
			JobServer.Shown(kReward, "OnFinishedAni");
			kReward.SendMessage("OnOkBtn");
			JobServer.Shown(kReward, "OnFinishedAni");
		}
		Assert.True(kServer.RunUntil(() => kHome.m_kDialogHomeMain.gameObject.activeSelf));
		Transform kBanners = kHome.m_kDialogHomeMain.BannerList.transform;
		Assert.Equal(2, kBanners.childCount);
		kHome.m_kDialogHomeMain.SendMessage("OnRewardBoxBtn");
		JobServer.Shown(kHome.m_kDialogHomeMain, "OnFinishedDialogAni");
		Assert.True(kServer.RunUntil(() => kHome.m_kDialogMailList.gameObject.activeSelf));
		Player.Run(60);
		kHome.m_kDialogMailList.SendMessage("OnBackBtn");
		Assert.True(kServer.RunUntil(() => kHome.m_kDialogHomeMain.gameObject.activeSelf));
		Assert.Equal(2, kBanners.childCount);

		kHome.SendMessage("OnBannerBtn", 1);
		AfWebView kWeb = AfGlobalUI.Instance.m_webView;
		Assert.True(kServer.RunUntil(() => kWeb.GetComponents<UniWebView>().Length > 0));
		Assert.Equal("https://www.example.com/event?uid=" + lUid, kWeb.GetComponents<UniWebView>()[0].url);

		kHome.SendMessage("OnBannerBtn", 0);
		Assert.True(kServer.RunUntil(() => Application.loadedLevelName == "DungeonList"));
		Assert.Equal(100000, kData.m_kGlobalVar.m_iWorldIndex);
		Assert.Equal(100100, kData.m_kGlobalVar.m_iZoneIndex);
	}
}
