using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MultiplayBattle;
using UnityEngine;
using Xunit;

public class JobBattleTests : IDisposable
{
	public void Dispose() { Player.Reset(); }

	static string Root()
	{
		string r = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(r, "Game.slnx"))) r = Path.GetDirectoryName(r.TrimEnd('/'));
		return r;
	}

	// the served data, as the download step leaves it on the device
	static void Device(AfGlobalData kData)
	{
		string kRoot = Path.Combine(Root(), "data");
		foreach (string kFolder in new[] { "Tables", "AssetBundles" })
			foreach (string kFile in Directory.GetFiles(Path.Combine(kRoot, kFolder), "*.tsv", SearchOption.AllDirectories))
			{
				string kRel = Path.GetRelativePath(kRoot, kFile).Replace('\\', '/');
				string kText = string.Join("\n", File.ReadAllLines(kFile).Where(l => l.Length > 0 && !l.StartsWith("#")));
				Directory.CreateDirectory(Path.GetDirectoryName(kData.g_kDataPath + kRel));
				File.WriteAllText(kData.g_kDataPath + kRel, Convert.ToBase64String(Encoding.UTF8.GetBytes(kText).Select(b => (byte)(b + 99)).ToArray()));
			}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Probe(bool attack)
	{
		Player.Reset();
		Player.DataPath = Path.Combine(Path.GetTempPath(), "battle-probe");
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Device(kData);
		kData.LoadTable();
		kData.m_kCharInfo.m_UID = 7;
		kData.m_kCharInfo.m_iName = "Hero";
		kData.m_kCharInfo.m_iLv = 1;
		kData.m_kGlobalVar.m_iStageIndex = 100101;
		kData.m_kGlobalVar.m_kBattleInfoList.Add(new AfBattleMonsterInfo { m_iMonsterIndex = 90001, m_iMonsterLv = 1, m_iTime = 60 });
		kData.m_kGlobalVar.m_kBattleInfoList.Add(new AfBattleMonsterInfo { m_iMonsterIndex = 90002, m_iMonsterLv = 1, m_iTime = 60 });
		AfBattleInventoryData inventory = MonoSingletonPersistent<AfBattleInventoryData>.Instance;
		inventory.SetOwnerInfo(7, 0, "Hero", 1);
		foreach (var e in new[] { (eEquipType.eEquipType_Weapon, 1001), (eEquipType.eEquipType_Head, 10001), (eEquipType.eEquipType_Body, 20001), (eEquipType.eEquipType_Pant, 30001) })
		{
			AfItemData item = (AfItemData)kData.m_kItemManager.GetItemData(e.Item2).Clone();
			kData.m_kItemManager.SetItemLv(item, 1);
			inventory.AddItem(7, e.Item1, item);
		}
		Player.Build("Global_UI", typeof(AfGlobalUI));
		Player.RegisterScene("Battle", () =>
		{
			Player.Build("_Battle_Manager_", typeof(AfBattleManager));
			AfBattleUIManager ui = Player.Build("Battle_UI", typeof(AfBattleUIManager)).GetComponent<AfBattleUIManager>();
			foreach (Component dialog in new Component[] { ui.monsterInfoIntro, ui.bossMonsterIntro, ui.battleClear })
			{
				Animation animation = dialog.gameObject.AddComponent<Animation>();
				animation.clip = new AnimationClip();
				animation.clip.AddEvent(new AnimationEvent { functionName = "DoFunction" });
			}
			Player.Build("AfHudManager", typeof(AfHudManager));
			Player.Build("AfCameraManager", typeof(AfCameraManager));
		});
		Application.LoadLevel("Battle");
		for (int i = 0; i < 6000; ++i)
		{
			Player.Step();
			if (attack && i % 20 == 0 && AfSceneStateManager.SceneState == eSceneState.eSS_Battle) MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player.GetComponent<AfBattleCharacterAttackController>().AttackCommand();
			if (i % 60 == 0) Console.WriteLine("frame " + i + " state " + AfSceneStateManager.SceneState + " " + Application.loadedLevelName + " " + (MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster() == null ? "" : MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster().GetComponent<AfBattleCharacterData>().status.hp + " hero " + MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player.GetComponent<AfBattleCharacterData>().status.hp + " fever " + MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleFeverData>().current + " msg " + AfGlobalUI.Instance.m_kDialogJewelMsgBox.gameObject.activeSelf));
		}
	}
}
