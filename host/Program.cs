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
			"DownProgress/m_kDialogDataDownLoad:m_kTabel_JP=LoadingTalk_JP",
			"AfGlobalUI/m_kDialogMsgBox=TweenScale>AfGlobalUI/m_kDialogMsgBox.OnFinishedhideAni",
			"AfGlobalUI/m_kDialogMsgBox/ABtnLabel_SingleOk=UIButtonMessage>AfGlobalUI/m_kDialogMsgBox.OnSingleOkBtn" } },
		{ "Login", new[] { "AFLogin=AFLogin" } },
		{ "Lobby", new[] { "UI_Lobby=", "LobbyLogic=AfLobbyLogic" } },
		{ "Home", new[] { "AfHome=AfHome", "3D_PetObject=", "P1=", "P2=", "P3=",
			"AfHome/m_kDialogHomeMain=TweenScale>AfHome/m_kDialogHomeMain.OnFinishedDialogAni#0.3",
			"AfHome/m_kDialogHomeMain/ABtn_Notice=UIButtonMessage>AfHome/m_kDialogHomeMain.OnNoticeBtn",
			"AfHome/m_kDialogHomeMain/ABtn_RewardBox=UIButtonMessage>AfHome/m_kDialogHomeMain.OnRewardBoxBtn",
			"AfHome/m_kDialogHomeMain/ABtnLabel_Mission=UIButtonMessage>AfHome/m_kDialogHomeMain.OnMissionBtn",
			"AfHome/m_kDialogHomeMain/ABtnLabel_NormalWorld=UIButtonMessage>AfHome/m_kDialogHomeMain.OnNormalWorldBtn",
			"AfHome/m_kLoginRequital/m_kDialogContinuationLogin=TweenScale>AfHome/m_kLoginRequital/m_kDialogContinuationLogin.OnFinishedAni#0.3",
			"AfHome/m_kLoginRequital/m_kDialogContinuationLogin/ABtnLabel_Ok=UIButtonMessage>AfHome/m_kLoginRequital/m_kDialogContinuationLogin.OnOkBtn",
			"AfHome/m_kLoginRequital/m_kDialogAccrueLogin=TweenScale>AfHome/m_kLoginRequital/m_kDialogAccrueLogin.OnFinishedAni#0.3",
			"AfHome/m_kLoginRequital/m_kDialogAccrueLogin/ABtnLabel_Ok=UIButtonMessage>AfHome/m_kLoginRequital/m_kDialogAccrueLogin.OnOkBtn",
			"AfHome/m_kDialogMissionList/AniGroup1=TweenPosition>AfHome/m_kDialogMissionList.OnFinishedHideAni",
			"AfHome/m_kDialogMissionList/ABtn_Back=UIButtonMessage>AfHome/m_kDialogMissionList.OnBack",
			"AfHome/m_kDialogMissionList/ABtnLabel_OneDay=UIButtonMessage>AfHome/m_kDialogMissionList.OnOneDayBtn",
			"AfHome/m_kDialogMissionList/ABtnLabel_Accumlate=UIButtonMessage>AfHome/m_kDialogMissionList.OnAccumulateBtn",
			"AfHome/m_kDialogMissionList/ABtnLabel_AllGet=UIButtonMessage>AfHome/m_kDialogMissionList.OnAllGetBtn",
			"AfHome/m_kDialogMailList/ABtn_Back=UIButtonMessage>AfHome/m_kDialogMailList.OnBackBtn",
			"AfHome/m_kDialogMailList/ABtnLabel_AllGet=UIButtonMessage>AfHome/m_kDialogMailList.OnGetAllBtn",
			"AfHome/m_kDialogNoticeList/AniGroupNoticeList=TweenPosition>AfHome/m_kDialogNoticeList.OnFinishedAni",
			"AfHome/m_kDialogNoticeList/_btnBack=UIButtonMessage>AfHome/m_kDialogNoticeList.OnBackBtn",
			"AfHome/m_kDialogNoticeList/_next=UIButtonMessage>AfHome/m_kNotice.OnClickNext",
			"AfHome/m_kDialogNoticeList/_befor=UIButtonMessage>AfHome/m_kNotice.OnClickPrev",
			"AfHome/m_kDialogNoticeList:_afhome=AfHome/m_kNotice",
			"AfHome/m_kDialogNotice/AniGroupText=TweenPosition>AfHome/m_kDialogNotice.OnFinishedAni",
			"AfHome/m_kDialogNotice/_btnBack=UIButtonMessage>AfHome/m_kDialogNotice.OnBackBtn" } },
		{ "Option", new[] { "OptionLogic=AfOptionLogic",
			"OptionLogic/m_kDialogOptionMenu/AniGroup1=TweenPosition>OptionLogic/m_kDialogOptionMenu.OnFinishedAniGroup",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_GameOption=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#0",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_Book=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#1",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_Help=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#2",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_UserInfo=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#3",
			"OptionLogic/m_kDialogOption/AniGroup1=TweenPosition>OptionLogic/m_kDialogOption.OnFinishedHideAni",
			"OptionLogic/m_kDialogOption/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogOption.OnBackBtn",
			"OptionLogic/m_kDialogOption/ABtn_BGMOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnBGMClick",
			"OptionLogic/m_kDialogOption/ABtn_FXOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnFxClick",
			"OptionLogic/m_kDialogOption/ABtn_PushOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnPushClick" } },
		{ "Inventory", new[] { "AfInventoryLogic=AfInventoryLogic" } },
		{ "DungeonList", new[] { "AfDungeonListLogic=AfDungeonListLogic" } },
		{ "Gacha", new[] { "AfGachaLogic=AfGachaLogic", "3D_PetObject=",
			"AfGachaLogic/m_kDialogGachaMenu/AniGroup1=TweenPosition>AfGachaLogic/m_kDialogGachaMenu.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogGachaMenu/ABtn_Premium_BG=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogGachaMenu.OnMenuBtn#1",
			"AfGachaLogic/m_kDialogGachaMenu/ABtn_Friend=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogGachaMenu.OnMenuBtn#2",
			"AfGachaLogic/m_kDialogPremiumGacha=TweenScale>AfGachaLogic/m_kDialogPremiumGacha.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogPremiumGacha/ABtnLabel_Back=UIButtonMessage>AfGachaLogic/m_kDialogPremiumGacha.OnBackBtn",
			"AfGachaLogic/m_kDialogPremiumGacha/Icon_0=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogPremiumGacha.OnIconGroupBtn#0",
			"AfGachaLogic/m_kDialogPremiumGacha/Icon_1=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogPremiumGacha.OnIconGroupBtn#1",
			"AfGachaLogic/m_kDialogPremiumGacha/Icon_2=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogPremiumGacha.OnIconGroupBtn#2",
			"AfGachaLogic/m_kDialogFriendGachaMsg=TweenScale>AfGachaLogic/m_kDialogFriendGachaMsg.FinishedHideAni",
			"AfGachaLogic/m_kDialogFriendGachaMsg/ABtnLabel_Ok=UIButtonMessage>AfGachaLogic/m_kDialogFriendGachaMsg.OnOkBtn",
			"AfGachaLogic/m_kDialogFriendGachaMsg/ABtnLabel_Cancel=UIButtonMessage>AfGachaLogic/m_kDialogFriendGachaMsg.OnCancelBtn",
			"AfGachaLogic/m_kDialogFriendGacha=TweenScale>AfGachaLogic/m_kDialogFriendGacha.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogFriendGacha/Group_Icon0=UIButtonMessage>AfGachaLogic/m_kDialogFriendGacha.OnIconGroupBtn",
			"AfGachaLogic/m_kDialogFriendGacha/ABtnLabel_Back=UIButtonMessage>AfGachaLogic/m_kDialogFriendGacha.OnBackBtn",
			"AfGachaLogic/m_kDialogFriendGachaReward/AniGroup1=TweenPosition>AfGachaLogic/m_kDialogFriendGachaReward.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogFriendGachaReward/ABtnLabel_Ok=UIButtonMessage>AfGachaLogic/m_kDialogFriendGachaReward.OnOkBtn",
			"AfGlobalUI/m_kDialogJewelMsgBox=TweenScale>AfGlobalUI/m_kDialogJewelMsgBox.OnFinishedhideAni",
			"AfGlobalUI/m_kDialogJewelMsgBox/ABtnLabel_Ok=UIButtonMessage>AfGlobalUI/m_kDialogJewelMsgBox.OnOkBtn",
			"AfGlobalUI/m_kDialogJewelMsgBox/ABtnLabel_Cancel=UIButtonMessage>AfGlobalUI/m_kDialogJewelMsgBox.OnCancelBtn" } },
		{ "Shop", new[] { "AfShop=AfShop",
			"AfShop/_dialogShopMenu/_aniTitleGroup=TweenPosition>AfShop/_dialogShopMenu.OnFinishedAniGroup",
			"AfShop/_dialogShopMenu/_buyJewel=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#0",
			"AfShop/_dialogShopMenu/_buyStamina=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#1",
			"AfShop/_dialogShopMenu/_buyInventory=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#2",
			"AfShop/_dialogShopMenu/_buyFriend=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#3",
			"AfGlobalUI/m_kDialogMsgBox/ABtnLabel_Ok=UIButtonMessage>AfGlobalUI/m_kDialogMsgBox.OnDoubleOkBtn",
			"AfGlobalUI/m_kDialogMsgBox/ABtnLabel_Cancel=UIButtonMessage>AfGlobalUI/m_kDialogMsgBox.OnDoubleCancelBtn" } },
		{ "Messenger", new[] { "AfMessengerLogic=AfMessengerLogic", "3D_PetObject=",
			"AfMessengerLogic/m_kDialogMenu/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogMenu.OnFinishedAniGroup",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_FriendList=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#0",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_FriendRequest=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#1",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_FindFriend=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#2",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_NoteList=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#3",
			"AfMessengerLogic/m_kDialogFindFriend/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogFindFriend.OnFinishedHideAni",
			"AfMessengerLogic/m_kDialogFindFriend/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend.OnBackBtn",
			"AfMessengerLogic/m_kDialogFindFriend/ABtnLabel_SurchBtn=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend.OnSurchBtn",
			"AfMessengerLogic/m_kDialogFindFriend/ABtnLabel_CopyBtn=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend.OnCopyBtn" } },
		{ "BattleReward", new[] { "AfBattleRewardLogic=AfBattleRewardLogic" } },
		{ "MultiReward", new[] { "AfMultiRewardLogic=AfMultiRewardLogic" } },
		{ "MultiplayBattle", new[] { "_Battle_Manager_=MultiplayBattle.AfBattleManager" } },
		{ "Battle", new[] { "_Battle_Manager_=MultiplayBattle.AfBattleManager", "Battle_UI=MultiplayBattle.AfBattleUIManager", "AfHudManager=AfHudManager", "AfCameraManager=MultiplayBattle.AfCameraManager",
			"Battle_UI/monsterInfoIntro=UnityEngine.Animation>Battle_UI/monsterInfoIntro.DoFunction",
			"Battle_UI/bossMonsterIntro=UnityEngine.Animation>Battle_UI/bossMonsterIntro.DoFunction",
			"Battle_UI/battleClear=UnityEngine.Animation>Battle_UI/battleClear.DoFunction" } },
		{ "TutorialIntro", new[] { "AfTutorialIntro=AfTutorialIntro", "AfTutorialIntro/_intro=TweenAlpha>AfTutorialIntro/_intro.OnFinishedHideAni",
			"AfTutorialIntro/_intro/Desc=TweenAlpha>AfTutorialIntro/_intro.OnFinishedDescAni" } },
		{ "TutorialBattle", new[] { "_Battle_Manager_=MultiplayBattle.AfBattleManager", "AfTutorialBattle=AfTutorialBattle" } },
		{ "TutorialReward", new[] { "AfTutorialReward=AfTutorialReward" } },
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
			// the finger comes down on a shown object, a second after it appears (a dialog's animation has ended by then)
			int shown = 0;
			if (!Player.RunUntil(() => Shown(path) && ++shown > 60, frames - Time.frameCount)) break;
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

	// An object the scene holds, shown or hidden (its Awake may have hidden it): the root by name,
	// then the path below it, as the scene file names it
	static GameObject Held(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
		return slash < 0 || root == null ? root : root.transform.Find(path.Substring(slash + 1))?.gameObject;
	}

	// What the scene sets on an object it holds: "path=Tween>receiver.Function[#seconds]" an idle
	// tween (of that duration) that tells the receiver its end, "path=UIButtonMessage>target.Function" a button,
	// "path=AfUIButtonMessage_Index>target.Function#N" a button sending its index N,
	// "path=UnityEngine.Animation>path.Function" an animation whose clip calls the function at its end,
	// "path:field=asset" a field holding an asset (Resources path) or an object the scene holds
	static void Wire(string path, string value)
	{
		string[] field = path.Split(':');
		GameObject go = Held(field[0]);
		if (field.Length == 2)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				b.GetType().GetField(field[1])?.SetValue(b, (object)Held(value) ?? Resources.Load(value, b.GetType().GetField(field[1]).FieldType));
			return;
		}
		string[] message = value.Split('>', '#');
		Component c = go.GetComponent(typeof(UITweener).Assembly.GetType(message[0]) ?? typeof(MonoSingleton<>).Assembly.GetType(message[0]));
		GameObject receiver = message.Length >= 2 ? Held(message[1].Substring(0, message[1].LastIndexOf('.'))) : null;
		string function = message.Length >= 2 ? message[1].Substring(message[1].LastIndexOf('.') + 1) : null;
		if (c is UIButtonMessage button) { button.target = receiver; button.functionName = function; }
		else if (c is AfUIButtonMessage_Index indexed) { indexed.target = receiver; indexed.functionName = function; indexed.m_iIndex = int.Parse(message[2]); }
		else if (c is Animation animation) { animation.clip = new AnimationClip(); animation.clip.AddEvent(new AnimationEvent { functionName = function }); }
		else if (c is UITweener tween) { tween.enabled = false; tween.eventReceiver = receiver; tween.callWhenFinished = function; if (message.Length > 2) tween.duration = float.Parse(message[2], System.Globalization.CultureInfo.InvariantCulture); }
	}
}
