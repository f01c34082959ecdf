using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class JobDungeonTests : IDisposable
{
	readonly JobServer m_kServer = new JobServer();
	readonly ITestOutputHelper m_kOut;
	public JobDungeonTests(ITestOutputHelper o) { m_kOut = o; }
	public void Dispose() { m_kServer.Dispose(); }

	static void Dump(Transform t, string p, List<string> o)
	{
		string n = p + "/" + t.name + (t.gameObject.activeInHierarchy ? "" : " (off)") + " [" + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name)) + "]";
		o.Add(n);
		foreach (Transform c in t) Dump(c, p + "/" + t.name, o);
	}

	static string Active()
	{
		return string.Join(",", UnityEngine.Object.FindObjectsOfType(typeof(AfDialog)).Cast<AfDialog>().Where(d => d.gameObject.activeInHierarchy).Select(d => d.name));
	}

	void Step(string what, Func<bool> until)
	{
		bool ok = m_kServer.RunUntil(until);
		Console.WriteLine("== " + what + " " + ok + " scene " + Application.loadedLevelName + " active: " + Active());
	}

	[Fact]
	public void Probe()
	{
		long lUid = m_kServer.NewUser("Hero");
		AfGlobalData kData = m_kServer.Start(lUid);
		kData.m_kGlobalVar.m_isDoneStartTutorial = kData.m_kGlobalVar.m_isDoneMultiPlayTutorial = kData.m_kGlobalVar.m_isDoneRaidTutorial = true;
		AfDungeonListLogic kLogic = JobServer.LoadScene<AfDungeonListLogic>("DungeonList");
		Player.RegisterScene("Battle", () => Player.Build("_Battle_Manager_", typeof(MultiplayBattle.AfBattleManager)));
		Step("world", () => kLogic.m_kDialogDungeon.gameObject.activeSelf && !AfGlobalUI.Instance.IsBlockInput());
		Player.Run(60);
		kLogic.m_kDialogDungeon.SendMessage("OnNormalWorld");
		Step("zones", () => kLogic.m_kDialogNormalZoneList.gameObject.activeSelf);
		Player.Run(120);
		kLogic.m_kDialogNormalZoneList.SendMessage("OnZoneBtn", 100100);
		Step("stages", () => kLogic.m_kDialogStageList.gameObject.activeSelf);
		Player.Run(120);
		kLogic.m_kDialogStageList.SendMessage("OnStageBtn", 100101);
		Step("helpers", () => kLogic.m_kDialogHelpPetList.gameObject.activeSelf);
		Player.Run(120);
		Console.WriteLine("helpers " + kLogic.m_kHelperPetManager.GetHelperPetSortList(0).Count);
		kLogic.m_kDialogHelpPetList.SendMessage("OnHelpPetBtn", 0);
		Step("equip", () => kLogic.m_kDialogBattleEquip.gameObject.activeSelf);
		Player.Run(120);
		kLogic.SendMessage("OnBattleStartBtn");
		Step("battle", () => Application.loadedLevelName == "Battle");
		var o = new List<string>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null)) Dump(go.transform, "", o);
		File.WriteAllLines("/tmp/b2/dump.txt", o);
	}
}
