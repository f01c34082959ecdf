using System;
using System.Linq;
using System.Text.Json.Nodes;
using MultiplayBattle;
using UnityEngine;
using Xunit;

// The dungeon list: the DungeonList scene over the lobby, as the lobby's menu loads it, against
// the server stand-in, where another player's pet helps. Dialog tweens end as their prefabs report
// it (JobServer.Shown); buttons send what their UIButtonMessage sends.
public class JobDungeonTests : IDisposable
{
	readonly JobDungeon m_kDungeon = new JobDungeon();

	public void Dispose()
	{
		m_kDungeon.Dispose();
	}

	// World, zone, the zone's first stage, a helper and the battle start: the entrance reply's waves,
	// the player's gear and the stamina left go on to the battle scene.
	[Fact]
	public void EnteringAStageHandsTheServersWavesAndThePartyToTheBattle()
	{
		m_kDungeon.Open(() => { });
		m_kDungeon.Enter(100101);
		m_kDungeon.Entered();

		Assert.True(m_kDungeon.Server.RunUntil(() => Application.loadedLevelName == "Battle"));
		AfGlobalData kData = m_kDungeon.Data;
		Assert.Equal(m_kDungeon.Helper.ToString(), m_kDungeon.Server.LastForm("1404")["helper_uid"]);
		// the stage's battles, each a monster of the monster table
		Assert.Equal(kData.m_kDungeonDataTable.GetStageData(100101).m_iBattleCount, kData.m_kGlobalVar.m_kBattleInfoList.Count);
		Assert.All(kData.m_kGlobalVar.m_kBattleInfoList, m => Assert.NotNull(kData.m_kMonsterDataTable.GetMonsterData(m.m_iMonsterIndex)));
		Assert.Equal((int)m_kDungeon.Server.Post(m_kDungeon.User, "cmd", "1020")["stamina_data"]["curr_stamina"], kData.m_kCharInfo.m_iStamina);
		Assert.Equal(kData.m_kCharInfo.m_iMaxStamina - kData.m_kDungeonDataTable.GetStageData(100101).m_iUseStamina, kData.m_kCharInfo.m_iStamina);
		Assert.Equal(m_kDungeon.Helper, kData.m_kGlobalVar.m_kHelperPetData.m_lCharGuid);
		AfBattleInventoryData kParty = MonoSingletonPersistent<AfBattleInventoryData>.Instance;
		Assert.Equal(kData.m_kCharInfo.m_UID, kParty.GetOwners().Single().uid);
		Assert.Equal(kData.m_kInventoryManager.GetEquipItem(0).m_lGuid, kParty.GetItem(kData.m_kCharInfo.m_UID, eEquipType.eEquipType_Weapon).m_lGuid);
	}

	// With less stamina than the stage costs the start opens the stamina purchase and enters
	// nothing; once bought, the purchase's end enters the stage, once: the start tapped again
	// while the entry is on its way sends nothing more.
	[Fact]
	public void TooLittleStaminaOffersStaminaFirstAndEntersOnceBought()
	{
		m_kDungeon.Open(() => { }, true);
		Assert.True(m_kDungeon.Data.m_kCharInfo.m_iStamina < m_kDungeon.Data.m_kDungeonDataTable.GetStageData(100101).m_iUseStamina);
		int iEntered = m_kDungeon.Server.Posts("1404");
		m_kDungeon.Enter(100101);

		AfDialogBuyStamina kBuy = AfBuyStamina.Instance.m_kDialogBuyStamina;
		Assert.True(kBuy.gameObject.activeSelf);
		Assert.Equal(iEntered, m_kDungeon.Server.Posts("1404"));
		JobServer.Shown(kBuy, "OnFinishedAniGroup");
		kBuy.SendMessage("OnOkBtn");
		Assert.True(m_kDungeon.Server.RunUntil(() => m_kDungeon.Data.m_kCharInfo.m_iStamina == m_kDungeon.Data.m_kCharInfo.m_iMaxStamina));
		JobServer.Shown(kBuy, "OnFinishedAniGroup");
		m_kDungeon.Logic.m_kDialogBattleEquip.SendMessage("OnBattleStartBtn");
		m_kDungeon.Entered();
		Assert.True(m_kDungeon.Server.RunUntil(() => Application.loadedLevelName == "Battle"));
		Assert.Equal(iEntered + 1, m_kDungeon.Server.Posts("1404"));
	}

	// The zone's second stage follows the first: it is not listed before the first is cleared, and
	// when the client thinks it open but the server has no clear, entering it is refused as a
	// closed stage: the message shows, nothing is spent and the equipment screen stays.
	[Fact]
	public void AStageBehindAnUnclearedOneIsNotListedAndItsEntranceIsRefused()
	{
		m_kDungeon.Open(() => { });
		m_kDungeon.ToStages();
		AfStageBtnControl[] kCells = m_kDungeon.Logic.m_kDialogStageList.GetComponentsInChildren<AfStageBtnControl>();
		Assert.Equal(new[] { "Meadow 1" }, kCells.Select(c => c.Label_Name.GetComponent<UILabel>().text));

		m_kDungeon.Data.m_kDungeonDataTable.UpdataClearStage(100101, true, false);
		m_kDungeon.Logic.ShowStageUI();
		Player.Run(60);
		int iStamina = m_kDungeon.Data.m_kCharInfo.m_iStamina;
		m_kDungeon.Enter(100102, false);

		Assert.True(m_kDungeon.Server.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kDungeon.Data.m_kOutputStringTable.GetOutputString(10187), JobServer.Message());
		Assert.False(m_kDungeon.Logic.m_bSendEntranceStage);
		Assert.Equal(iStamina, m_kDungeon.Data.m_kCharInfo.m_iStamina);
		Assert.Equal(iStamina, (int)m_kDungeon.Server.Post(m_kDungeon.User, "cmd", "1020")["stamina_data"]["curr_stamina"]);
		Assert.True(m_kDungeon.Logic.m_kDialogBattleEquip.gameObject.activeSelf);
		Assert.Equal("DungeonList", Application.loadedLevelName);
	}
}

// A player logged in past the tutorials on the dungeon list, and the way from its world screen to a
// stage's battle start, the user's taps as the scene's buttons send them.
sealed class JobDungeon : IDisposable
{
	public readonly JobServer Server = new JobServer();
	public AfGlobalData Data;
	public AfDungeonListLogic Logic;
	public long User;
	public long Helper;

	public void Dispose()
	{
		Server.Dispose();
	}

	// a_kBattle builds the battle scene; a_bTired spends the player's stamina first.
	public void Open(Action a_kBattle, bool a_bTired = false)
	{
		Helper = Server.NewUser("Helper");
		User = Server.NewUser("Hero");
		Server.Post(User, "cmd", "6006");
		Server.Post(User, "cmd", "6007");
		while (a_bTired && (int)Server.Post(User, "cmd", "1404", "stage_id", "100101", "equip_page", "0")["ret"] == 1) { }
		Data = Server.Start(User);
		// what the download step takes from the server's tutorial state
		JsonObject kDone = Server.Post(User, "cmd", "6008");
		Data.m_kGlobalVar.m_isDoneStartTutorial = (bool)kDone["battle_done"];
		Data.m_kGlobalVar.m_isDoneMultiPlayTutorial = (bool)kDone["multiplay_done"];
		Player.RegisterScene("Battle", a_kBattle);
		Logic = JobServer.LoadScene<AfDungeonListLogic>("DungeonList");
		// the scene holds the item info hidden and the zone list's pages and zone slots
		Logic.m_kDialogItemInfo.gameObject.SetActive(false);
		for (int i = 0; i < 8; ++i)
		{
			if (i < 3)
				Logic.m_kDialogNormalZoneList.m_kZonePageList.Add(Player.Build("Page" + i));
			Logic.m_kDialogNormalZoneList.m_kZoneList.Add(Player.Build("Zone" + i));
		}
		// the lobby's stamina bar tells its end as the lobby's prefab wires it
		AfDialogCharInfo kCharInfo = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().m_kDialogCharInfo;
		AfUIProgressBarAniContorl kBar = kCharInfo.ProgressBar_Stamina.GetComponent<AfUIProgressBarAniContorl>();
		kBar.eventReceiver = kCharInfo.gameObject;
		kBar.callWhenFinished = "FinishedStaminaProgressAni";
		Assert.True(Server.RunUntil(() => Logic.m_kDialogDungeon.gameObject.activeSelf && !AfGlobalUI.Instance.IsBlockInput()));
	}

	// the normal world's zone and its stage list
	public void ToStages()
	{
		JobServer.Shown(Logic.m_kDialogDungeon, "FinishedAni");
		Logic.m_kDialogDungeon.SendMessage("OnNormalWorld");
		Player.Run(40);
		JobServer.Shown(Logic.m_kDialogDungeon, "FinishedAni");
		Assert.True(Logic.m_kDialogNormalZoneList.gameObject.activeSelf);
		JobServer.Shown(Logic.m_kDialogNormalZoneList, "OnFinishedAni");
		// the newly reached zone's opening show
		Player.Run(90);
		Logic.m_kDialogNormalZoneList.SendMessage("OnZoneBtn", 100100);
		JobServer.Shown(Logic.m_kDialogNormalZoneList, "OnFinishedAni");
		Assert.True(Server.RunUntil(() => Logic.m_kDialogStageList.gameObject.activeSelf));
		Player.Run(60);
	}

	// a stage (from the world screen when a_bFromWorld), the helper and the battle start
	public void Enter(int a_iStage, bool a_bFromWorld = true)
	{
		if (a_bFromWorld)
			ToStages();
		Logic.m_kDialogStageList.SendMessage("OnStageBtn", a_iStage);
		Assert.True(Server.RunUntil(() => Logic.m_kDialogHelpPetList.gameObject.activeSelf));
		Player.Run(60);
		Logic.m_kDialogHelpPetList.SendMessage("OnHelpPetBtn", Logic.m_kHelperPetManager.GetHelperPetSortList(0).IndexOf(Helper));
		Assert.True(Server.RunUntil(() => Logic.m_kDialogBattleEquip.gameObject.activeSelf));
		JobServer.Shown(Logic.m_kDialogBattleEquip, "OnFinishedHideAni");
		Logic.m_kDialogBattleEquip.SendMessage("OnBattleStartBtn");
	}

	// the entrance's reply, the stamina's bar and the fade, then the equipment's hide that loads
	// the battle
	public void Entered()
	{
		Assert.True(Server.RunUntil(() => Data.m_kGlobalVar.m_kBattleInfoList.Count > 0));
		Player.Run(120);
		JobServer.Shown(Logic.m_kDialogBattleEquip, "OnFinishedHideAni");
	}
}
