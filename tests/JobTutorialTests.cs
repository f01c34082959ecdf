using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The tutorial's way (TutorialIntro, TutorialBattle, TutorialReward, TutorialEnhance), as the host builds its
// scenes, against the server stand-in, for an account made as a new device's (DownProgress) and
// the game's data as the download leaves it. Tween ends are sent as the prefabs' tweens report
// them; a tap is the finger going down (Input) for a frame.
public class JobTutorialTests : IDisposable
{
	const string TALK = "AfDialoguerGui/Tutorail_Camera/Anchor_Center/AfDialogTalk";
	readonly JobServer m_kServer = new JobServer();
	readonly string m_kDevice = Directory.CreateTempSubdirectory("tutorial-device").FullName;
	long m_lUid;

	public void Dispose()
	{
		m_kServer.Dispose();
		Directory.Delete(m_kDevice, true);
	}

	// A new account moved through the steps given, and this device holding the served data and
	// tables, at the last of those steps.
	AfGlobalData Device(params string[] a_kSteps)
	{
		JsonObject kAccount = m_kServer.Post(0, "cmd", "1006", "did", Guid.NewGuid().ToString("N"), "platform", "Android");
		m_lUid = long.Parse((string)kAccount["uid"]);
		foreach (string kStep in a_kSteps)
			m_kServer.Post(m_lUid, "cmd", "6001", "step", kStep);

		Player.Reset();
		Player.DataPath = m_kDevice;
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		m_kServer.Download(kData);
		kData.LoadTable();
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Usa;
		kData.m_kCharInfo.m_UID = m_lUid;
		kData.m_kCharInfo.ticket = (string)kAccount["ticket"];
		kData.m_kGlobalVar.m_eTutorialType = kData.m_kUtility.GetTutorialStep(a_kSteps.Last());
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		return kData;
	}

	string Step()
	{
		return (string)m_kServer.Post(m_lUid, "cmd", "6002")["step"];
	}

	static void Tap()
	{
		Player.Press();
		Player.Step();
	}

	static bool Talking()
	{
		return GameObject.Find(TALK) != null;
	}

	// The intro's page: its fade-in and its text box's end, then its two lines (the intro table's
	// rows) typed and gone on by themselves; then the fade-out ends.
	void PlayIntro()
	{
		Player.RegisterScene("TutorialBattle", () => { });
		AfDialogIntro kDialog = JobServer.LoadScene<AfTutorialIntro>("TutorialIntro")._intro;
		UILabel kText = kDialog.Label_Desc.GetComponentInChildren<UILabel>();
		Player.Run(10);
		kDialog.SendMessage("OnFinishedHideAni");
		kDialog.SendMessage("OnFinishedDescAni");
		foreach (string kRow in File.ReadLines(Path.Combine(TestSupport.Root, "data", "Tables", "IntroTable.tsv")).Where(l => !l.StartsWith("#")))
			Assert.True(m_kServer.RunUntil(() => kText.text == kRow.Split('\t')[5].Replace("\\n", "\n")));
		Assert.True(m_kServer.RunUntil(() => kDialog.GetComponent<TweenAlpha>().direction == AnimationOrTween.Direction.Reverse));
		kDialog.SendMessage("OnFinishedHideAni");
	}

	// The intro plays, then reports the battle step; only once the server has it does the battle
	// load, the account now holding what the battle rewards (UserBaseTable's bonus pet among it).
	[Fact]
	public void IntroReportsTheBattleStepThenLoadsTheBattle()
	{
		Device("INTRO");
		PlayIntro();
		Assert.True(m_kServer.RunUntil(() => Application.loadedLevelName == "TutorialBattle"));
		Assert.Equal("BATTLE", Step());
		string kBonus = File.ReadLines(Path.Combine(TestSupport.Root, "data", "Tables", "UserBaseTable.tsv")).Last().Split('\t')[8];
		Assert.Contains(m_kServer.Post(m_lUid, "cmd", "1200")["pet_data"].AsArray(), p => p["pet_id"].ToString() == kBonus);
	}

	// The battle the intro loads fights the tutorial stage with the own character alone, in the
	// starting equipment, against the waves of the server's reply to the battle step.
	[Fact]
	public void IntrosBattleSetsUpTheOwnCharacterInTheBaseEquipmentAgainstTheRepliedWaves()
	{
		AfGlobalData kData = Device("INTRO");
		Player.RegisterScene("TutorialBattle", () =>
		{
			Player.Build("_Battle_Manager_", typeof(MultiplayBattle.AfBattleManager)).GetComponent<MultiplayBattle.AfBattleManager>().isTutorialMode = true;
			Player.Build("Battle_UI", typeof(MultiplayBattle.AfBattleUIManager));
			Player.Build("AfHudManager", typeof(AfHudManager));
			Player.Build("AfCameraManager", typeof(MultiplayBattle.AfCameraManager));
		});
		JobServer.LoadScene<AfTutorialIntro>("TutorialIntro").SendMessage("NextScene");
		Assert.True(m_kServer.RunUntil(() => MultiplayBattle.AfSceneStateManager.SceneState == eSceneState.eSS_CutScene));

		MultiplayBattle.AfBattleMainData kMain = MultiplayBattle.AfBattleManager.Instance.GetData<MultiplayBattle.AfBattleMainData>();
		Assert.Equal(kData.m_iBattleTutorialStageID, kMain.stageIndex);
		Assert.Equal(m_kServer.LastReply("6001")["battle_data"]["monster"].AsArray().Select(m => (int)m["id"]), kMain.monsterInfos.Select(m => m.m_iMonsterIndex));
		MultiplayBattle.AfBattleCharacterManager kCharacters = MonoSingleton<MultiplayBattle.AfBattleCharacterManager>.Instance;
		Assert.Equal(1, kCharacters.GetPlayerUnitCount());
		Assert.NotNull(kCharacters.GetMyPlayerUnit());
		Assert.Equal(kData.m_kUserBaseTable.GetBaseItemIndex(0), MultiplayBattle.AfBattleInventoryData.Instance.GetItem(m_lUid, eEquipType.eEquipType_Weapon).m_iIndex);
	}

	// A battle step the server refuses (the account is not this device's) keeps the player on the
	// intro.
	[Fact]
	public void IntroStaysWhenTheServerRefusesTheBattleStep()
	{
		AfGlobalData kData = Device("INTRO");
		kData.m_kCharInfo.m_UID = m_lUid + 1;
		PlayIntro();
		Assert.True(m_kServer.RunUntil(() => m_kServer.Posts("6001") == 2));
		Player.Run(120);
		Assert.Equal("TutorialIntro", Application.loadedLevelName);
		Assert.Equal("INTRO", Step());
	}

	// After the battle the reward scene reloads the account and reports the gacha step, which the
	// device keeps once the server has it.
	AfGlobalData Rewarded()
	{
		AfGlobalData kData = Device("INTRO", "BATTLE");
		AfTutorialReward kReward = JobServer.LoadScene<AfTutorialReward>("TutorialReward", "3D_PetObject");
		Assert.True(m_kServer.RunUntil(() => kData.m_kGlobalVar.m_eTutorialType == eTutorialType.eGacha && kReward._dialogGetItemList.gameObject.activeSelf));
		return kData;
	}

	// The reward info's end (its next-up text's, as the scene reports it to the reward logic) shows the
	// rank-up; once that hides, the zone clear shows, and the end of its text loads TutorialEnhance.
	[Fact]
	public void RewardInfosEndShowsTheRankUpAndZoneClearThenLoadsTheEnhance()
	{
		Rewarded();
		AfTutorialReward kReward = GameObject.Find("AfTutorialReward").GetComponent<AfTutorialReward>();
		Player.RegisterScene("TutorialEnhance", () => { });
		kReward.FinishRewardInfo();
		kReward._dialogRankUp.SendMessage("FinishedDesc1Ani");
		Player.Run(100);
		kReward._dialogRankUp.SendMessage("FinishedDesc1Ani");
		Assert.True(kReward._dialogZoneClear.gameObject.activeSelf);
		kReward.FinishedBgAni();
		Assert.True(m_kServer.RunUntil(() => Application.loadedLevelName == "TutorialEnhance"));
	}

	// TutorialEnhance as the host builds it: the gacha and enhance logic that the main logic holds,
	// the guide's steps (hidden), the gacha dialogs (hidden) and the premium board's icon groups, the talk
	// window (hidden) and the home's model stands.
	static AfTutorialMain TutorialEnhance()
	{
		Player.RegisterScene("TutorialEnhance", () =>
		{
			AfTutorialGacha kGacha = Player.Build("AfTutorialGacha", typeof(AfTutorialGacha)).GetComponent<AfTutorialGacha>();
			AfTutorialEnhance kEnhance = Player.Build("AfTutorialEnhance", typeof(AfTutorialEnhance)).GetComponent<AfTutorialEnhance>();
			AfTutorialMain kMain = Player.Build("AfTutorialMain", typeof(AfTutorialMain)).GetComponent<AfTutorialMain>();
			kMain.m_kGachaLogic = kGacha;
			kMain.m_kEnhanceLogic = kEnhance;
			Transform kGuide = kMain.m_kDialogTutorialGuide.transform;
			kMain.m_kDialogTutorialGuide._gachaStep = Enumerable.Range(0, 3).Select(i => kGuide.Find("_gachaStep/" + i).gameObject).ToArray();
			kMain.m_kDialogTutorialGuide._enhanceStep = Enumerable.Range(0, 10).Select(i => kGuide.Find("_enhanceStep/" + i).gameObject).ToArray();
			foreach (GameObject kStep in kMain.m_kDialogTutorialGuide._gachaStep.Concat(kMain.m_kDialogTutorialGuide._enhanceStep))
				kStep.SetActive(false);
			kGacha.m_kDialogGachaMenu.gameObject.SetActive(false);
			kGacha.m_kDialogPremiumGacha.gameObject.SetActive(false);
			Transform kBoard = kGacha.m_kDialogPremiumGacha.transform;
			kGacha.m_kDialogPremiumGacha.m_kIconGroupList = Enumerable.Range(0, 9).Select(i => kBoard.Find("Group" + i).gameObject).ToList();
			kGacha.m_kDialogPremiumGacha.m_kIconGroupList_1.Add(kBoard.Find("Group0/Icon0").gameObject);
			kGacha.m_kDialogPremiumGacha.m_kIconGroupList_2.AddRange(Enumerable.Range(0, 2).Select(i => kBoard.Find("Group1/Icon" + i).gameObject));
			kGacha.m_kDialogPremiumGacha.m_kIconGroupList_3.AddRange(Enumerable.Range(0, 3).Select(i => kBoard.Find("Group2/Icon" + i).gameObject));
			Player.Build("AfDialoguerGui", typeof(AfDialoguerGui)).transform.Find("Tutorail_Camera/Anchor_Center/AfDialogTalk").gameObject.SetActive(false);
			foreach (string kObject in new[] { "3D_PetObject", "P1", "P2", "P3" })
				Player.Build(kObject);
		});
		Application.LoadLevel("TutorialEnhance");
		Player.Step();
		return GameObject.Find("AfTutorialMain").GetComponent<AfTutorialMain>();
	}

	// A tutorial talk: once its line is typed (and two seconds into play: AfDialoguerGui takes no
	// tap before) a tap ends it.
	void Talk()
	{
		Assert.True(m_kServer.RunUntil(Talking));
		Player.Run(150);
		Tap();
		Assert.False(Talking());
	}

	// The gacha step: the first talk points at the gacha menu; the tutorial board holds eggs only;
	// the pet drawn goes to every page's first pet slot and the account moves on to the enhance step.
	[Fact]
	public void GachaStepDrawsAnEggIntoThePetSlotAndMovesToEnhance()
	{
		AfGlobalData kData = Rewarded();
		AfTutorialMain kMain = TutorialEnhance();
		Talk();
		Assert.True(kMain.m_kDialogTutorialGuide._gachaStep[0].activeSelf);

		kMain.m_kDialogLobbyMenu.SendMessage("OnBtnClick", (int)AfDialogLobbyMenu.eUiType.eUI_Gacha);
		AfTutorialGacha kGacha = kMain.m_kGachaLogic;
		Assert.True(m_kServer.RunUntil(() => kGacha.m_kDialogGachaMenu.gameObject.activeSelf));
		JobServer.Shown(kGacha.m_kDialogGachaMenu, "OnFinishedHideAni");
		kGacha.m_kDialogGachaMenu.SendMessage("OnMenuBtn", 1);
		JobServer.Shown(kGacha.m_kDialogGachaMenu, "OnFinishedHideAni");
		AfDialogPremiumGacha kBoard = kGacha.m_kDialogPremiumGacha;
		Assert.True(m_kServer.RunUntil(() => kBoard.gameObject.activeSelf));
		Assert.All(m_kServer.LastReply("6003")["list"].AsArray(), p => Assert.Equal(2, (int)p));

		JobServer.Shown(kBoard, "OnFinishedHideAni");
		Player.Run(70);
		kBoard.SendMessage("OnFinishedStarPosAni");
		Assert.True(m_kServer.RunUntil(() => kMain.m_kDialogTutorialGuide._gachaStep[2].activeSelf));
		kBoard.SendMessage("OnStarClick");
		Talk();
		kBoard.SendMessage("OnIconGroupBtn", 0);
		JobServer.Press("OnDoubleOkBtn");
		Assert.True(m_kServer.RunUntil(() => kData.m_kGlobalVar.m_eTutorialType == eTutorialType.eEnhance));

		long lPet = long.Parse(m_kServer.LastGuid(m_lUid));
		Assert.NotNull(kData.m_kInventoryManager.GetPetData(lPet));
		Assert.All(Enumerable.Range(0, (int)eEquipPageType.eEquip_Max), i => Assert.Equal(lPet, kData.m_kInventoryManager.GetEquipItemList(i)[4]));
		Assert.Equal(AfTutorialMain.eStep.eEnhance, kMain.m_eStep);
		Assert.Equal("INHANCE", Step());
	}

	// A tutorial resumed at the enhance step (the account's, as the download reads it) opens with the
	// enhance talk; the weapon list's second as the base and the two picked materials are sent, and
	// the server's yes moves the account to the nickname step and the home on to the tutorial's end.
	[Fact]
	public void EnhanceStepResumedSendsTheBaseAndMaterialsAndMovesToTheNickname()
	{
		AfGlobalData kData = Rewarded();
		m_kServer.Post(m_lUid, "cmd", "6001", "step", "INHANCE");
		kData.m_kGlobalVar.m_eTutorialType = eTutorialType.eEnhance;
		List<long> kWeapons = new List<long>(kData.m_kInventoryManager.GetSortList(0, 0));
		AfTutorialMain kMain = TutorialEnhance();
		Talk();
		Assert.Equal(AfTutorialMain.eStep.eEnhance, kMain.m_eStep);
		Assert.True(kMain.m_kDialogTutorialGuide._enhanceStep[0].activeSelf);

		AfTutorialEnhance kEnhance = kMain.m_kEnhanceLogic;
		kMain.m_kDialogLobbyMenu.SendMessage("OnBtnClick", (int)AfDialogLobbyMenu.eUiType.eUI_Inventory);
		Player.Run(40);
		JobServer.Shown(kEnhance.m_kDialogInventoryMenu, "OnFinishedAniGroup");
		kEnhance.m_kDialogInventoryMenu.SendMessage("OnMenuBtn", 2);
		JobServer.Shown(kEnhance.m_kDialogInventoryMenu, "OnFinishedAniGroup");
		JobServer.Shown(kEnhance.m_kDialogItemList, "FinishedAniGroup2");
		kEnhance.SendMessage("OnBaseItemListIconBtn", 1);
		JobServer.Shown(kEnhance.m_kDialogItemList, "FinishedAniGroup2");
		JobServer.Shown(kEnhance.m_kDialogSynthesis, "FinishedAni");
		kEnhance.SendMessage("OnSynthesisIconBtn");
		JobServer.Shown(kEnhance.m_kDialogSynthesis, "FinishedAni");
		JobServer.Shown(kEnhance.m_kDialogMateriaList, "FinishedAniGroup2");
		kEnhance.SendMessage("OnMateriaItemListIconBtn", kEnhance.m_kMatListIcon_0);
		kEnhance.SendMessage("OnMateriaItemListIconBtn", kEnhance.m_kMatListIcon_2);
		kEnhance.SendMessage("OnMateriaItemListOkBtn");
		JobServer.Shown(kEnhance.m_kDialogMateriaList, "FinishedAniGroup2");
		JobServer.Shown(kEnhance.m_kDialogSynthesis, "FinishedAni");
		kEnhance.SendMessage("OnSynthesisIconBtn");
		kEnhance.SendMessage("OnSynthesisIconBtn");
		kEnhance.SendMessage("OnSynthesisBtn");
		Assert.True(m_kServer.RunUntil(() => kData.m_kGlobalVar.m_eTutorialType == eTutorialType.eNickName));

		Dictionary<string, string> kForm = m_kServer.LastForm("6010");
		Assert.Equal(kWeapons[1].ToString(), kForm["base_item_guid"]);
		Assert.Equal(new[] { kWeapons[0].ToString(), kWeapons[2].ToString() }, new[] { kForm["src_item_guid1"], kForm["src_item_guid2"] });
		Assert.Equal("NICKNAME", Step());
		Assert.Equal(AfTutorialMain.eStep.eEnd, kMain.m_eStep);
		Assert.All(Enumerable.Range(0, (int)eEquipPageType.eEquip_Max), i => Assert.Equal(kWeapons[1], kData.m_kInventoryManager.GetEquipItemList(i)[0]));
	}

	// The tutorial's end: home again after the enhance, the last talk asks for a nickname; once the
	// server takes it and the end step, the game starts again from the download (past the tutorial).
	[Fact]
	public void NicknameFinishesTheTutorialAndStartsAgainFromTheDownload()
	{
		AfGlobalData kData = Rewarded();
		m_kServer.Post(m_lUid, "cmd", "6001", "step", "NICKNAME");
		kData.m_kGlobalVar.m_eTutorialType = eTutorialType.eNickName;
		AfTutorialMain kMain = TutorialEnhance();
		Player.RegisterScene("DataDownLoad", () => { });
		Player.Run(30);
		kMain.m_eStep = AfTutorialMain.eStep.eEnd;
		kMain.ShowHomeMain();
		JobServer.Shown(kMain.m_kDialogHomeMain, "OnFinishedDialogAni");
		Talk();
		AfDialogNickName kName = kMain.m_kDialogNickName;
		Assert.True(kName.gameObject.activeSelf);
		kName.EditBox_NickName.GetComponent<UIInput>().text = "Hero";
		Player.Run(70);
		kName.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => Application.loadedLevelName == "DataDownLoad"));
		Assert.Equal("END", Step());
		Assert.Equal("Hero", (string)m_kServer.User(m_lUid)["nickname"]);
		Assert.True(kData.m_kGlobalVar.m_bTutorialUpdate);
	}

	// The talk window: a tap while the line still types shows it whole, the next one ends the talk
	// and calls back; after the helper-pet talk's phase ("index:5") taps wait two seconds.
	[Fact]
	public void TalkEndsOnTheTapAfterTheWholeLineAndWaitsAfterPhaseFive()
	{
		Device("INTRO");
		AfDialoguerGui kGui = Player.Build("AfDialoguerGui", typeof(AfDialoguerGui)).GetComponent<AfDialoguerGui>();
		Player.Run(130);
		UILabel kLine = kGui.transform.Find("Tutorail_Camera/Anchor_Center/AfDialogTalk/3 Talk").GetComponent<UILabel>();
		bool bEnded = false;
		Dialoguer.StartDialogue(DialoguerDialogues.Gacha_1, () => bEnded = true);
		Player.Run(6);
		Tap();
		Assert.Equal("Let's find a partner.", kLine.text);
		Assert.False(bEnded);
		Tap();
		Assert.True(bEnded);
		Assert.False(Talking());

		bEnded = false;
		Dialoguer.StartDialogue(DialoguerDialogues.Dungeon_4, () => bEnded = true);
		Player.Run(60);
		Tap();
		Assert.False(bEnded);
		Player.Run(70);
		Tap();
		Assert.True(bEnded);
	}
}
