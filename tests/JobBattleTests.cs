using System;
using MultiplayBattle;
using UnityEngine;
using Xunit;

// The battle: the Battle scene as the host builds it, entered from the dungeon list (JobDungeon),
// the player's taps on the field as Player.Press. A won battle goes through the lobby to the
// BattleReward scene; a lost or given-up one reports the fail and goes back to the dungeon list.
public class JobBattleTests : IDisposable
{
	readonly JobDungeon m_kDungeon = new JobDungeon();

	// a battle reads its AI table once a run: each test is a fresh run
	public JobBattleTests()
	{
		TestSupport.Restart();
	}

	public void Dispose()
	{
		m_kDungeon.Dispose();
	}

	static AfBattleUIManager UI { get { return MonoSingleton<AfBattleUIManager>.Instance; } }
	static AfBattleCharacterData Hero { get { return MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player.GetComponent<AfBattleCharacterData>(); } }

	// The battle scene's roots as the host builds them: the manager, its UI (the anchor that dialogs
	// opened in battle hang under; the intro and clear animations call their end), the HUD and the
	// cameras.
	static void BattleScene()
	{
		Player.Build("_Battle_Manager_", typeof(AfBattleManager));
		AfBattleUIManager kUI = Player.Build("Battle_UI", typeof(AfBattleUIManager)).GetComponent<AfBattleUIManager>();
		Transform kParent = kUI.transform;
		foreach (string kName in new[] { "UICamera", "MainUI", "Anchor_Center" })
		{
			GameObject kChild = new GameObject(kName);
			kChild.transform.parent = kParent;
			kParent = kChild.transform;
		}
		foreach (Component kDialog in new Component[] { kUI.monsterInfoIntro, kUI.bossMonsterIntro, kUI.battleClear })
		{
			Animation kAnimation = kDialog.gameObject.AddComponent<Animation>();
			kAnimation.clip = new AnimationClip();
			kAnimation.clip.AddEvent(new AnimationEvent { functionName = "DoFunction" });
		}
		Player.Build("AfHudManager", typeof(AfHudManager));
		Player.Build("AfCameraManager", typeof(AfCameraManager));
	}

	// The dungeon's first stage entered and its first fight begun.
	void Begin()
	{
		m_kDungeon.Open(BattleScene);
		Player.RegisterScene("BattleReward", () => Player.Build("AfBattleRewardLogic", typeof(AfBattleRewardLogic)));
		m_kDungeon.Enter(100101);
		m_kDungeon.Entered();
		Assert.True(Fight(() => AfSceneStateManager.SceneState == eSceneState.eSS_Battle, false));
	}

	// Frames until a_kDone holds (false after a minute of the battle's time), the finger tapping the
	// field four times a second when a_bTap.
	static bool Fight(Func<bool> a_kDone, bool a_bTap)
	{
		for (int i = 0; i < 3600 && !a_kDone(); ++i)
		{
			if (a_bTap && i % 15 == 0)
				Player.Press();
			Player.Step();
		}
		return a_kDone();
	}

	// The field's taps attack: both monsters fall, the clear is kept and the lobby goes on to the
	// reward, whose protocol reports the clear: the reply opens the zone's next stage.
	[Fact]
	public void AWonBattleGoesThroughTheLobbyToTheRewardOfTheClearedStage()
	{
		Begin();
		Assert.True(Fight(() => Application.loadedLevelName == "BattleReward", true));

		AfGlobalData kData = m_kDungeon.Data;
		Assert.True(kData.m_kGlobalVar.m_bBattleClear);
		AfBattleRewardLogic kReward = GameObject.Find("AfBattleRewardLogic").GetComponent<AfBattleRewardLogic>();
		Assert.True(m_kDungeon.Server.RunUntil(() => kReward.m_kDialogGetItemList.gameObject.activeSelf));
		Assert.Equal("100101", m_kDungeon.Server.LastForm("1405")["stage_id"]);
		Assert.Equal((int)eDungeonStatus.Finish, kData.m_kDungeonDataTable.GetStageData(100101).m_iType);
		Assert.Equal((int)eDungeonStatus.New, kData.m_kDungeonDataTable.GetStageData(100102).m_iType);
	}

	// Lost (the hero falls and the continue is declined) or given up from the pause menu, which
	// stops the battle's time: the fail is reported, the lobby takes the give-up back to the
	// dungeon list and the server's stage is over (a clear now is refused).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ALostOrGivenUpBattleReportsTheFailAndGoesBackToTheDungeonList(bool a_bGiveUp)
	{
		Begin();
		if (a_bGiveUp)
		{
			UI.monsterStatus.SendMessage("OnPauseBtn");
			Assert.True(UI.pauseMenu.gameObject.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			UI.pauseMenu.SendMessage("OnGiveUpBtn");
		}
		else
		{
			Hero.status.hp = 1;
			AfDialogJewelMsgBox kContinue = AfGlobalUI.Instance.m_kDialogJewelMsgBox;
			Assert.True(Fight(() => kContinue.gameObject.activeSelf, false));
			Assert.False(Hero.isAlive);
			JobServer.Shown(kContinue, "OnFinishedhideAni");
			kContinue.SendMessage("OnCancelBtn");
			JobServer.Shown(kContinue, "OnFinishedhideAni");
		}

		Assert.True(m_kDungeon.Server.RunUntil(() => Application.loadedLevelName == "DungeonList"));
		Assert.Equal("100101", m_kDungeon.Server.LastForm("1406")["stage_id"]);
		Assert.False(m_kDungeon.Data.m_kGlobalVar.m_bBattleClear);
		Assert.Equal(140501, (int)m_kDungeon.Server.Post(m_kDungeon.User, "cmd", "1405", "stage_id", "100101")["reason"]);
	}

	// A fallen hero's continue is paid on the server, whose jewel count the game then shows: the
	// hero rises and the fight goes on. Cancel (or the back key) pressed while the box hides after
	// OK changes nothing: the battle is not given up as well.
	[Fact]
	public void AFallenHeroRisesForTheContinuePriceAndFightsOn()
	{
		Begin();
		AfGlobalData kData = m_kDungeon.Data;
		int iJewel = kData.m_kCharInfo.m_iJewel;
		Hero.status.hp = 1;
		AfDialogJewelMsgBox kContinue = AfGlobalUI.Instance.m_kDialogJewelMsgBox;
		Assert.True(Fight(() => kContinue.gameObject.activeSelf, false));
		JobServer.Shown(kContinue, "OnFinishedhideAni");
		kContinue.SendMessage("OnOkBtn");
		kContinue.SendMessage("OnCancelBtn");
		JobServer.Shown(kContinue, "OnFinishedhideAni");

		Assert.True(m_kDungeon.Server.RunUntil(() => Hero.isAlive && AfSceneStateManager.SceneState == eSceneState.eSS_Battle));
		Assert.Equal(iJewel - kData.m_kShopJewelInfoTable.m_iBattleContinueJewel, kData.m_kCharInfo.m_iJewel);
		Assert.Equal(kData.m_kCharInfo.m_iJewel, (int)m_kDungeon.Server.User(m_kDungeon.User)["jewel"]);
		TestSupport.Settle();
		Assert.Equal(0, m_kDungeon.Server.Posts("1406"));
		Assert.Equal("Battle", Application.loadedLevelName);
	}

	// A stage that names its own monster (StageTable's MONSTER, which only the server reads) meets it
	// in each of its waves: the Cave's troll, which the starting equipment cannot beat.
	[Fact]
	public void AStageWithItsOwnMonsterMeetsItInEachWave()
	{
		long lUid = m_kDungeon.Server.NewUser("Hero");
		var kWaves = m_kDungeon.Server.Post(lUid, "cmd", "1404", "stage_id", "200201", "equip_page", "0")["battle_data"]["monster"].AsArray();
		Assert.Single(kWaves);
		Assert.Equal(90003, (int)kWaves[0]["id"]);
	}

	// The reward of a cleared stage (entered on the server, left by the battle as a clear): the
	// first bonus box is free and shows the server's coins, a second pick needs the paid retry; the
	// stage's experience (120, StageTable) passes rank 1's 100 (UserRankTable): rank 2 with 20 and
	// the server's friend slots and cost, its rank-up screen shown; leaving past the helper's friend request goes back to the dungeon list
	// with the battle's state reset.
	[Fact]
	public void TheRewardsFirstBonusBoxIsFreeAndLeavingReturnsToTheDungeonList()
	{
		JobServer kServer = m_kDungeon.Server;
		long lUid = kServer.NewUser("Hero");
		kServer.Post(lUid, "cmd", "1404", "stage_id", "100101", "equip_page", "0");
		AfGlobalData kData = kServer.Start(lUid);
		AfGlobalVar kVar = kData.m_kGlobalVar;
		kVar.m_isDoneStartTutorial = true;
		kVar.m_iWorldIndex = 100000;
		kVar.m_iZoneIndex = 100100;
		kVar.m_iStageIndex = 100101;
		kVar.m_bBattleClear = true;
		kVar.m_kHelperPetData = new AfHelperPetData { m_lCharGuid = kServer.NewUser("Helper"), m_kCharName = "Helper", m_kPetData = (AfPetData)kData.m_kPetDataTable.GetPetData(50001).Clone() };
		Player.RegisterScene("DungeonList", () => { });
		AfBattleRewardLogic kReward = JobServer.LoadScene<AfBattleRewardLogic>("BattleReward");

		AfDialogGetItemList kList = kReward.m_kDialogGetItemList;
		Assert.True(kServer.RunUntil(() => kList.gameObject.activeSelf));
		JobServer.Shown(kList, "OnFinishedAni");
		JobServer.Shown(kList, "OnFinishNotItem");
		JobServer.Shown(kList, "OnFinishedMoveAni");
		JobServer.Shown(kList, "OnFinishedShowBonusAni");
		Player.Run(90);
		JobServer.Shown(kList, "OnFinishedMoveBonusItemAni");
		JobServer.Shown(kList, "OnFinishedMoveBonusBoxAni");
		kList.SendMessage("OnBonusBoxBtn", 0);
		Assert.True(kServer.RunUntil(() => kList.ABtnLabel_Ok.activeSelf));
		kList.SendMessage("OnBonusBoxBtn", 1);
		Player.Run(30);
		Assert.Equal(1, kServer.Posts("1409"));
		Assert.Equal((int)kServer.User(lUid)["coin"], kData.m_kCharInfo.m_iCoin);

		JobServer.PastRewardScreens(kList, kReward.m_kDialogBase, kReward.m_kDialogRewardInfo, kReward.m_kDialogStageClear);
		Assert.Equal(120, kReward.m_kRewardInfo.m_iRewardExp);
		Assert.Equal(2, (int)kServer.User(lUid)["rank"]);
		Assert.Equal(20, (int)kServer.User(lUid)["exp"]);
		Assert.Equal(2, kData.m_kCharInfo.m_iLv);
		Assert.Equal((int)kServer.User(lUid)["max_friend"], kData.m_kCharInfo.m_iMaxFriendCount);
		Assert.Equal((int)kServer.User(lUid)["max_cost"], kData.m_kCharInfo.m_iCost);
		Assert.True(kReward.m_kDialogRankUp.gameObject.activeSelf);
		Assert.True(kReward.m_kDialogFriendRequest.gameObject.activeSelf);
		JobServer.Shown(kReward.m_kDialogFriendRequest, "FinshedDialogAni");
		kReward.m_kDialogFriendRequest.SendMessage("OnCancelBtn");
		JobServer.Shown(kReward.m_kDialogFriendRequest, "FinshedDialogAni");

		Assert.True(kServer.RunUntil(() => Application.loadedLevelName == "DungeonList"));
		Assert.False(kVar.m_bBattleClear);
		Assert.Null(kVar.m_kHelperPetData);
		Assert.Equal((int)kServer.User(lUid)["jewel"], kData.m_kCharInfo.m_iJewel);
	}
}
