using System;
using System.IO;
using System.Linq;
using MultiplayBattle;
using UnityEngine;
using Xunit;

// A stage battle as AfBattleManager sets it up (data, controllers, the party of the battle inventory,
// the stage's monster), driven one step on by the events the animations would send.
public class BattleTests : IDisposable
{
	const long MY_UID = 7;
	const int ATTACK = 100;

	readonly AfBattleUIManager _ui;

	public BattleTests()
	{
		TestSupport.Restart();
		Player.DataPath = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));

		AfGlobalData global = MonoSingletonPersistent<AfGlobalData>.Instance;
		global.m_kCharInfo.m_UID = MY_UID;
		WriteTables(global);
		foreach (string bundle in new[] { "Models/AfPlayer_Model", "Models/BattleTestMonster", "EventData/HeroEvent", "EventData/MonsterEvent", "Stages/BattleTestStage", "EffectData/FeverScene", "EffectData/MoveDust" })
			TestSupport.WriteFile(global.g_kAssetBundlePath + bundle + ".tsv", Convert.ToBase64String(new byte[] { 1 }));
		global.m_kMonsterDataTable.Init();
		global.m_kDungeonDataTable.Init();

		// what the dungeon list hands over: the stage, its monster and the party's gear
		global.m_kGlobalVar.m_iStageIndex = 1;
		global.m_kGlobalVar.m_kBattleInfoList.Add(new AfBattleMonsterInfo { m_iMonsterIndex = 101, m_iMonsterLv = 1, m_iTime = 60 });
		AfBattleInventoryData inventory = MonoSingletonPersistent<AfBattleInventoryData>.Instance;
		inventory.SetOwnerInfo(MY_UID, 0, "Hero", 1);
		var weapon = new AfItemData { m_iEquipType = 0, m_iGradeType = 1, m_fAttackRange = 2f, m_iBaseAniType = 1, m_kEventName = "HeroEvent", m_kControllerName = "HeroCtrl" };
		weapon.m_iAttack = ATTACK;
		weapon.m_iAttributeTypeList.Add((int)eElementType.Fire);
		inventory.AddItem(MY_UID, eEquipType.eEquipType_Weapon, weapon);

		// the scene: the shared UI, the battle UI, the HUD (its prefabs carry their label) and cameras
		UnityEngine.Object.Instantiate(Prefab("Prefabs/Global_UI", typeof(AfGlobalUI))).name = "Global_UI";
		foreach (AfHudManager.HudType type in Enum.GetValues(typeof(AfHudManager.HudType)))
			Resources.Load("Prefabs/UI/UIControls/HUDText/Hud_" + type, type == AfHudManager.HudType.FeverFly ? typeof(AfHudOneLabelFlyToUI) : typeof(AfHudOneLabel));
		_ui = ((GameObject)UnityEngine.Object.Instantiate(Prefab("Prefabs/UI/BattleUI", typeof(AfBattleUIManager)))).GetComponent<AfBattleUIManager>();
		Player.Build("Hud", typeof(AfHudManager));
		Player.Build("Cameras", typeof(AfCameraManager));

		Player.Build("_Battle_Manager_", typeof(AfBattleManager));
		// The intro's animations are not here: their ends come as their events would.
		Assert.True(Player.RunUntil(() => Monster != null && _ui.monsterInfoIntro.gameObject.activeSelf, 3000));
		_ui.monsterInfoIntro.DoFunction();
		Monster.GetComponent<AfBattleCharacterMoveController>().SetHeight(0.05f);
		Assert.True(Player.RunUntil(() => Battle.GetData<AfBattleMainData>().isStartBattle, 600));
	}

	public void Dispose()
	{
		TestSupport.Restart();
		Directory.Delete(Player.DataPath, true);
	}

	static AfBattleManager Battle { get { return MonoSingleton<AfBattleManager>.Instance; } }
	static GameObject Monster { get { return MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster(); } }
	static GameObject Hero { get { return MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player; } }

	// the hero's attack animation opens and closes its hit window
	static void Swing()
	{
		GameObject model = Hero.GetComponent<AfBattleCharacterModelController>().modelObject;
		model.SendMessage("AttackOn");
		Player.Run(3);
		model.SendMessage("AttackOff");
		Player.Step();
	}

	[Fact]
	public void HeroHitsMonsterThroughDamageHudComboAndFever()
	{
		AfBattleCharacterStatus monster = Monster.GetComponent<AfBattleCharacterData>().status;
		AfBattleFeverData fever = Battle.GetData<AfBattleFeverData>();

		Swing();

		Assert.Equal(1000 - ATTACK, monster.hp);
		AfHudOneLabel hud = MonoSingleton<AfHudManager>.Instance.GetComponentsInChildren<AfHudOneLabel>().Single(h => h.type == AfHudManager.HudType.NormalDamage);
		Assert.Equal("+" + ATTACK, hud.mainValueLabel.text);
		Assert.Equal(1, Battle.GetData<AfBattleComboData>().comboCount);
		// a fifth of the damage fills the gauge of the rank (50 without a fever table)
		Assert.Equal(0.4f, fever.ratio, 3);

		Swing();
		Swing();
		Assert.Equal(1.0f, fever.ratio, 3);
		Assert.True(Battle.GetData<AfBattleMainData>().doingFeverEvent);
		// the fever event has frozen the battle for its show
		Assert.True(Battle.GetController<AfBattleComboController>().pause);
		Assert.True(MonoSingletonPersistent<AfGlobalUI>.Instance.IsBlockInput());
	}

	[Fact]
	public void InvincibleMonsterTakesNoHitAndCountsNothing()
	{
		Monster.GetComponent<AfBattleCharacterData>().isInvincible = true;

		Swing();

		Assert.Equal(1000, Monster.GetComponent<AfBattleCharacterData>().status.hp);
		Assert.Equal(0, Battle.GetData<AfBattleComboData>().comboCount);
		Assert.Equal(0f, Battle.GetData<AfBattleFeverData>().current);
	}

	[Fact]
	public void MonsterAIChoosesAttackWhileTheHeroIsInItsRange()
	{
		// after the opening idle the AI table's rules pick by range: inside attack, outside chase
		AfBattleCharacterAIController ai = Monster.GetComponent<AfBattleCharacterAIController>();
		Assert.Equal(AIState.AfAIIdle, ai.currentBehaviour.state);
		Assert.True(Player.RunUntil(() => ai.currentBehaviour != null && ai.currentBehaviour.state != AIState.AfAIIdle, 120));
		Assert.Equal(AIState.AfAIAttack, ai.currentBehaviour.state);
	}

	// A UI prefab; its portraits get the material their renderers show.
	static GameObject Prefab(string path, Type root)
	{
		GameObject prefab = ((Component)Resources.Load(path, root)).gameObject;
		foreach (AfFeverCutIn cutIn in prefab.GetComponentsInChildren<AfFeverCutIn>())
			foreach (GameObject portrait in new[] { cutIn.playerPortrait, cutIn.pet1Portrait, cutIn.pet2Portrait, cutIn.pet3Portrait })
				portrait.GetComponent<MeshRenderer>().material = new Material();
		return prefab;
	}

	static void WriteTables(AfGlobalData data)
	{
		// AniTable: table, motion, state, attack type (Melee), camera, sounds, effects, add distance, angle, push, invincible
		TestSupport.WriteTable(data, "AniTable.tsv",
			"1\t0\tBase Layer.Attack\t1\t0\t0\t0\t0\t0\t\t\t\t\t10\t180\t0\t0\t0\t",
			"2\t0\tBase Layer.Attack\t1\t0\t0\t0\t0\t0\t\t\t\t\t2\t90\t0\t0\t0\t");
		// AITable 3: from idle, attack when the target is in attack range, else chase it
		TestSupport.WriteTable(data, "AITable.tsv",
			"3\t1\t0\t0\t1\t-1\t0\t-1\t0\t-1\t-1\t0\t-1\t0\t-1\t0\t0\t0\t0\t0\t0\t0\t0\t100\t2\t0\t0\t0",
			"3\t1\t0\t0\t2\t-1\t0\t-1\t0\t-1\t-1\t0\t-1\t0\t-1\t0\t0\t0\t0\t0\t100\t2\t100\t0\t0\t0\t0\t0");
		// MonsterTable 101: Wind, 1000 HP, attack range 10, animations of table 2, AI 3
		string[] monster = new string[41];
		for (int i = 0; i < monster.Length; ++i) monster[i] = "0";
		monster[0] = "101"; monster[1] = "Slime"; monster[4] = "BattleTestMonster"; monster[5] = "MonsterEvent"; monster[6] = "MonsterCtrl";
		monster[9] = "1"; monster[10] = "2"; monster[11] = "3"; monster[12] = ""; monster[13] = ""; monster[14] = "10";
		monster[15] = ((int)eElementType.Wind).ToString(); monster[16] = "";
		monster[25] = "1000"; monster[26] = "1000"; monster[29] = "10"; monster[30] = "10"; monster[31] = "100"; monster[32] = "10";
		monster[33] = "60"; monster[34] = "60"; monster[35] = "1";
		for (int i = 36; i < 41; ++i) monster[i] = "";
		TestSupport.WriteTable(data, "MonsterTable.tsv", string.Join("\t", monster));
		TestSupport.WriteTable(data, "WorldTable.tsv", "100000\tFields\tFields\t0,0");
		TestSupport.WriteTable(data, "ZoneTable.tsv", "10\t100000\t0\t0\tMeadow\t1\ticon\tbg");
		TestSupport.WriteTable(data, "StageTable.tsv", "1\t10\t0\t0\tStage1\t5\t1\t1\t1");
		TestSupport.WriteTable(data, "StageResourceTable.tsv", "1\tBattleTestStage\tFeverScene\tMoveDust\t0\t0");
	}
}

// The art the battle loads is not in this checkout; the stand-in gives a loaded prefab the component
// named like it, so these give the models their collider, animator, shadow and hit point, and the
// stage its bounds.
public class AfPlayer_Model : MonoBehaviour
{
	void Awake() { BattleTestArt.Model(gameObject); }
}

public class BattleTestMonster : MonoBehaviour
{
	void Awake() { BattleTestArt.Model(gameObject); }
}

public class BattleTestStage : MonoBehaviour
{
	void Awake() { gameObject.AddComponent<SphereCollider>().radius = 20f; }
}

static class BattleTestArt
{
	public static void Model(GameObject go)
	{
		if (go.GetComponent<CapsuleCollider>() == null)
			go.AddComponent<CapsuleCollider>().radius = 0.5f;
		if (go.GetComponent<Animator>() == null)
			go.AddComponent<Animator>();
		if (go.transform.Find("AfShadow") == null)
		{
			var shadow = new GameObject("AfShadow");
			shadow.transform.parent = go.transform;
			shadow.AddComponent<MeshRenderer>().material = new Material();
		}
		if (go.transform.Find("Dummy_Hit") == null)
			new GameObject("Dummy_Hit").transform.parent = go.transform;
	}
}
