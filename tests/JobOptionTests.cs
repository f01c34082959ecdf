using System;
using UnityEngine;
using Xunit;

public class JobOptionTests
{
	static AfOptionLogic NewOption()
	{
		JobHomeSetup.NewGlobalUI();
		new GameObject("LobbyLogic");
		AfOptionLogic kLogic = Player.Build("OptionLogic", typeof(AfOptionLogic)).GetComponent<AfOptionLogic>();
		AfDialogOptionMenu kMenu = kLogic.m_kDialogOptionMenu;
		JobHomeSetup.Tween<TweenPosition>(kMenu.AniGroup1, kMenu, "OnFinishedAniGroup");
		JobHomeSetup.Tween<TweenPosition>(kLogic.m_kDialogOption.AniGroup1, kLogic.m_kDialogOption, "OnFinishedHideAni");
		return kLogic;
	}

	// The options scene: its menu's first button opens the game options with the saved switches;
	// a switch tapped is saved, and a new start of the game reads it back.
	[Fact]
	public void GameOptionsShowTheSavedSwitchesAndKeepTheTappedOnes()
	{
		TestSupport.NewGlobalData();
		string kDataPath = Player.DataPath;
		PlayerPrefsManager.SetInt("Option_BGM", 0);
		PlayerPrefsManager.SetInt("Option_Push", 1);
		AfOptionLogic kLogic = NewOption();
		Player.Run(30);

		kLogic.m_kDialogOptionMenu.SendMessage("OnMenuBtn", 0);
		Player.Run(20);
		AfDialogOption kOption = kLogic.m_kDialogOption;
		Assert.False(kLogic.m_kDialogOptionMenu.gameObject.activeSelf);
		Assert.True(kOption.gameObject.activeSelf);
		Assert.True(kOption.ABtn_BGMOff.activeSelf);
		Assert.False(kOption.ABtn_BGMOn.activeSelf);
		Assert.True(kOption.ABtn_PushOn.activeSelf);

		kOption.SendMessage("OnBGMClick");
		kOption.SendMessage("OnPushClick");
		Assert.True(kOption.ABtn_BGMOn.activeSelf);
		Assert.True(kOption.ABtn_PushOff.activeSelf);

		// the game is closed and started again
		Player.Reset();
		Player.DataPath = kDataPath;
		Assert.Equal(1, PlayerPrefsManager.GetInt("Option_BGM"));
		Assert.Equal(0, PlayerPrefsManager.GetInt("Option_Push"));
	}

	// The account's nickname: empty, longer than eight letters or unchanged it is refused with its
	// message; a new one asks first, and only the server's acceptance renames the player. Cancel in
	// the confirm box sends nothing, and a later try asks again; its OK sends the name.
	[Fact]
	public void NicknameChangeIsCheckedAndTakesEffectOnTheServersAcceptance()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Usa;
		kData.m_kCharInfo.m_iName = "Hero";
		JobHomeSetup.Strings(kData, "10231\tChange?", "10234\tEmpty", "10235\tRefused", "10237\tToo long", "10239\tSame", "10232\tChanged");
		AfOptionLogic kLogic = NewOption();

		foreach (string[] kCase in new[] { new[] { "", "Empty" }, new[] { "NineChars", "Too long" }, new[] { "Hero", "Same" } })
		{
			kLogic.SendMessage("onUserInfoChangeNickNameBtn", kCase[0]);
			Assert.Equal(kCase[1], JobServer.Message());
			Assert.False(kLogic.m_bSend);
		}

		kLogic.SendMessage("onUserInfoChangeNickNameBtn", "Mira");
		Assert.Equal("Change?", JobServer.Message());
		Assert.True(kLogic.m_bSend);
		kLogic.m_kProtocol.SendMessage("RetChangeNickName", "{\"ret\":0,\"reason\":100201}");
		Assert.Equal("Refused", JobServer.Message());
		Assert.False(kLogic.m_bSend);
		Assert.Equal("Hero", kData.m_kCharInfo.m_iName);

		// the game script's address, as the start sets it
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		using FormServer kServer = new FormServer(r => "{\"ret\":1}");
		kLogic.SendMessage("onUserInfoChangeNickNameBtn", "Mira");
		JobServer.Press("OnDoubleCancelBtn");
		kLogic.SendMessage("onUserInfoChangeNickNameBtn", "Mira");
		Assert.Equal("Change?", JobServer.Message());
		JobServer.Press("OnDoubleOkBtn");
		Assert.True(TestSupport.RunUntil(() => kData.m_kCharInfo.m_iName == "Mira"));
		Assert.Equal("Mira", Assert.Single(kServer.Forms)["nickname"]);
		Assert.Equal("Changed", JobServer.Message());
	}

	// The account registration, against the server stand-in: the mail and password typed in its
	// boxes (the password box showing it masked, as NGUI's password input does) are sent, and the
	// server keeps them for the account, so another device links to it with them.
	[Fact]
	public void AccountRegistrationSendsTheTypedMailAndPassword()
	{
		using JobServer kServer = new JobServer();
		kServer.Start(kServer.NewUser("Mira"));
		AfOptionLogic kLogic = JobServer.LoadScene<AfOptionLogic>("Option");
		kLogic.SendMessage("ShowOptionAccount");
		AfDialogOptionAccount kAccount = kLogic.m_kDialogOptionAccount;
		kAccount.SendMessage("OnFinishedDialogAni");

		// typed into the boxes; the password's label shows it masked
		kAccount.EditBox_Mail.GetComponentInChildren<UIInput>().text = "mira@example.com";
		kAccount.EditBox_Pass.GetComponentInChildren<UIInput>().text = "secret";
		kAccount.EditBox_Pass.GetComponentInChildren<UILabel>().text = "******";
		kAccount.SendMessage("OnAccountBtn");
		Assert.True(kServer.RunUntil(() => kServer.Posts("7000") == 1 && !Player.Waiting));
		// another device links to the account with them
		Assert.Equal(1, (int)kServer.Post(0, "cmd", "7001", "ag_id", "mira@example.com", "password", FileHashUtil.ComputeMD5ByString("secret"), "did", "second-device")["ret"]);
	}

	// The recommendation code, typed in the user info: the player's own code is refused; an
	// accepted one shows the reward mails it brings in the reward box and is kept, so no second
	// code is sent.
	[Fact]
	public void RecommendCodeRefusesTheOwnCodeAndIsTakenOnlyOnce()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Usa;
		kData.m_kCharInfo.m_UID = 100001;
		JobHomeSetup.Strings(kData, "10236\tOwn code", "10178\tRegistered");
		AfOptionLogic kLogic = NewOption();
		kLogic.SendMessage("ShowUserInfo");
		AfDialogUserInfo kInfo = kLogic.m_kDialogUserInfo;
		kInfo.SendMessage("OnFinishedHideAni");
		Action<string> Send = kCode => { kInfo.EditBox_Code.GetComponentInChildren<UILabel>().text = kCode; kInfo.SendMessage("OnSendCodeBtn"); };

		Send("100001");
		Assert.Equal("Own code", JobServer.Message());
		Assert.False(kLogic.m_bSend);

		Send("100002");
		Assert.True(kLogic.m_bSend);
		kLogic.m_kProtocol.SendMessage("RetAddRecommend", "{\"ret\":1,\"count\":2}");
		Assert.False(kLogic.m_bSend);
		Assert.Equal("Registered", JobServer.Message());
		Assert.Equal(2, kData.m_kHomeData.GetNewMailCount());
		Assert.Equal(1, PlayerPrefsManager.GetInt("Recommended"));

		Send("100003");
		Assert.False(kLogic.m_bSend);
	}
}
