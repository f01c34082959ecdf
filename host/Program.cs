// The start: does the Unity player's part for the game's code and no more. It sets
// persistentDataPath, registers for each scene name the code loads the scene's root objects
// (each a GameObject carrying the project's MonoBehaviours of that scene), loads DataDownLoad
// first and runs the player loop until the game quits or the frames given pass. A user's taps are
// given as --tap PATH (in order): once the object at that path is shown, it gets OnClick, as NGUI's
// UICamera sends it to the object under the finger.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Program
{
	// scene -> its root objects: "object name=Component,Component", then what it sets on them (Wire)
	static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "DataDownLoad", new[] { "DownProgress=DownProgress", "AfGlobalUI=AfGlobalUI",
			"DownProgress/m_kStartImg=UIButtonMessage>DownProgress.OnStartImgBtn", "DownProgress/m_kDialogMain=TweenAlpha",
			"DownProgress/m_kDialogMsgBox=TweenScale>DownProgress/m_kDialogMsgBox.OnFinishedHideAni",
			"DownProgress/m_kDialogMsgBox/ABtnLabel_Ok=UIButtonMessage>DownProgress/m_kDialogMsgBox.OnOkBtn",
			"DownProgress/m_kDialogDataDownLoad=TweenScale>DownProgress/m_kDialogDataDownLoad.OnFinishedShowAni",
			"DownProgress/m_kDialogDataDownLoad:m_kTabel_JP=LoadingTalk_JP" } },
		{ "Login", new[] { "AFLogin=AFLogin" } },
		{ "Lobby", new[] { "UI_Lobby=", "LobbyLogic=AfLobbyLogic" } },
		{ "Home", new[] { "AfHome=AfHome" } },
		{ "Inventory", new[] { "AfInventoryLogic=AfInventoryLogic" } },
		{ "DungeonList", new[] { "AfDungeonListLogic=AfDungeonListLogic" } },
		{ "Gacha", new[] { "AfGachaLogic=AfGachaLogic" } },
		{ "BattleReward", new[] { "AfBattleRewardLogic=AfBattleRewardLogic" } },
		{ "MultiReward", new[] { "AfMultiRewardLogic=AfMultiRewardLogic" } },
		{ "MultiplayBattle", new[] { "_Battle_Manager_=MultiplayBattle.AfBattleManager" } },
		{ "Battle", new[] { "_Battle_Manager_=MultiplayBattle.AfBattleManager" } },
		{ "TutorialIntro", new[] { "AfTutorialIntro=AfTutorialIntro" } },
		{ "TutorialBattle", new[] { "_Battle_Manager_=MultiplayBattle.AfBattleManager", "AfTutorialBattle=AfTutorialBattle" } },
		{ "TutorialEnhance", new[] { "AfTutorialEnhance=AfTutorialEnhance" } },
		{ "AfMainLogic", new[] { "AfMainLogic=AfMainLogic" } },
	};

	static int Main(string[] args)
	{
		int frames = int.MaxValue;
		string data = Path.Combine(Path.GetTempPath(), "game-data");
		string first = "DataDownLoad";
		var taps = new List<string>();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--frames": frames = int.Parse(args[i + 1]); break;
				case "--data": data = args[i + 1]; break;
				case "--scene": first = args[i + 1]; break;
				case "--tap": taps.Add(args[i + 1]); break;
				default: Console.Error.WriteLine("usage: host [--frames N] [--data DIR] [--scene NAME] [--tap PATH]..."); return 2;
			}
		}
		Directory.CreateDirectory(data);
		Player.DataPath = Path.GetFullPath(data);

		foreach (var scene in Scenes)
		{
			string[] roots = scene.Value;
			string name = scene.Key;
			Player.RegisterScene(name, () => { Console.WriteLine("host: scene " + name); Build(roots); });
		}

		Application.LoadLevel(first);
		Player.Realtime = true;
		foreach (string path in taps)
		{
			// the finger comes down on a shown object, a moment after it appears
			int shown = 0;
			if (!Player.RunUntil(() => Shown(path) && ++shown > 30, frames - Time.frameCount)) break;
			Console.WriteLine("host: tap " + path);
			GameObject.Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		Player.Run(frames - Time.frameCount);
		Console.WriteLine("host: " + Time.frameCount + " frames, scene " + Application.loadedLevelName);
		// what the screen shows at the end: the texts of the shown labels
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			if (label.text.Length > 0) Console.WriteLine("host: shown " + label.name + ": " + label.text.Replace("\n", " "));
		return 0;
	}

	static bool Shown(string path)
	{
		GameObject go = GameObject.Find(path);
		return go != null && go.activeInHierarchy;
	}

	static void Build(string[] roots)
	{
		var game = typeof(MonoSingleton<>).Assembly;
		foreach (string root in roots)
		{
			string[] parts = root.Split('=');
			if (parts[0].Contains('/') || parts[0].Contains(':')) { Wire(parts[0], parts[1]); continue; }
			var types = new List<Type>();
			foreach (string name in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				Type t = game.GetType(name);
				if (t == null) Debug.LogError("host: " + name + " is not in the build");
				else types.Add(t);
			}
			Player.Build(parts[0], types.ToArray());
		}
	}

	// What the scene sets on an object it holds: "path=Tween>receiver.Function" an idle tween that
	// tells the receiver its end, "path=UIButtonMessage>target.Function" a button,
	// "path:field=asset" a field holding an asset (Resources path)
	static void Wire(string path, string value)
	{
		string[] field = path.Split(':');
		GameObject go = GameObject.Find(field[0]);
		if (field.Length == 2)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				b.GetType().GetField(field[1])?.SetValue(b, Resources.Load(value, b.GetType().GetField(field[1]).FieldType));
			return;
		}
		string[] message = value.Split('>');
		Component c = go.GetComponent(typeof(UITweener).Assembly.GetType(message[0]));
		GameObject receiver = message.Length == 2 ? GameObject.Find(message[1].Substring(0, message[1].LastIndexOf('.'))) : null;
		string function = message.Length == 2 ? message[1].Substring(message[1].LastIndexOf('.') + 1) : null;
		if (c is UIButtonMessage button) { button.target = receiver; button.functionName = function; }
		else if (c is UITweener tween) { tween.enabled = false; tween.eventReceiver = receiver; tween.callWhenFinished = function; }
	}
}
