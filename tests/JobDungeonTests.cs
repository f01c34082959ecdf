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

	[Fact]
	public void Probe()
	{
		long lUid = m_kServer.NewUser("Hero");
		AfGlobalData kData = m_kServer.Start(lUid);
		kData.m_kGlobalVar.m_isDoneStartTutorial = kData.m_kGlobalVar.m_isDoneMultiPlayTutorial = kData.m_kGlobalVar.m_isDoneRaidTutorial = true;
		AfDungeonListLogic kLogic = JobServer.LoadScene<AfDungeonListLogic>("DungeonList");
		m_kServer.RunUntil(() => false);
		var o = new List<string>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null)) Dump(go.transform, "", o);
		File.WriteAllLines("/tmp/b2/dump.txt", o);
	}
}
