using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The inventory as a user meets it: the tables as the download step leaves them, the server
/// stand-in (stubs/GameServer, its own program) holding one account, the login's inventory
/// requests (AFLogin) filling the client, and the Inventory scene built as the host builds it.
/// </summary>
public sealed class InventoryStage : IDisposable
{
	public const long UID = 100001;
	// the account's things, by guid
	public const long SWORD = 1, IRON = 2, IRON_2 = 3, CAP = 4, ARMOR = 5, BOOTS = 6, FOX = 7, FOX_2 = 8, TREAT = 9, STEEL = 10;

	readonly ServerProcess m_kServer;
	readonly string m_kDir;
	readonly StringWriter m_kLog = new StringWriter();
	readonly TextWriter m_kOldOut = Console.Out;
	public readonly string AccountsFile;
	public readonly AfLobbyLogic Lobby;

	public InventoryStage(Func<string, string> a_kChange = null)
	{
		Player.Reset();
		Console.SetOut(m_kLog);
		m_kDir = Directory.CreateTempSubdirectory("inventory").FullName;
		Player.DataPath = Path.Combine(m_kDir, "device");
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;

		// the tables as DownProgress stores them: '#' lines dropped, each UTF-8 byte raised by 99, Base64
		foreach (string kFile in Directory.GetFiles(Path.Combine(TestSupport.Root, "data", "Tables"), "*.tsv"))
			TestSupport.WriteTable(kData, Path.GetFileName(kFile), File.ReadAllLines(kFile).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray());
		kData.LoadTable();

		AccountsFile = Path.Combine(m_kDir, "accounts.json");
		File.WriteAllText(AccountsFile, "{\"List\":[" + Account(a_kChange) + "]}");
		m_kServer = new ServerProcess(m_kDir);
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;

		kData.m_kCharInfo.m_UID = UID;
		// a player past the tutorials, as DownProgress notes it (SEND_REQ_TUTORIAL_IS_DONE)
		kData.m_kGlobalVar.m_isDoneStartTutorial = kData.m_kGlobalVar.m_isDoneSkillTutorial = true;
		kData.m_kGlobalVar.m_isDoneMultiPlayTutorial = kData.m_kGlobalVar.m_isDoneRaidTutorial = true;
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));

		// the login (AFLogin) up to its inventory requests' end, the evolution stones
		GameObject kLogin = new GameObject("AFLogin");
		kLogin.AddComponent<AFLogin>();
		Assert.True(Pump(() => kData.m_kInventoryManager.GetEvolutionStoneData(60001) != null), Log);
		UnityEngine.Object.Destroy(kLogin);
		// and, as the login goes on, the players' news table
		MonoSingletonPersistent<AfSNSMsg>.Instance.LoadGlobalPushMsgBaseTable();

		// the art's data that the code indexes into (the art is not here): the material slots of
		// the enhance and the evolution productions
		Slots("ENFORCE", g => g.GetComponent<AfSynthesisProductionControl>().m_kMatList);
		Slots("FX_EVOLUTION_SKY", g => g.GetComponent<AfEvolutionProductionControl>().m_kMatList);

		// the lobby around the scenes, its objects as the host builds them; the menu's inventory
		// button loads the Inventory scene (host/Program.cs: its root objects)
		TestSupport.LobbyAnchor();
		Lobby = Player.Build("LobbyLogic", typeof(AfLobbyLogic)).GetComponent<AfLobbyLogic>();
		Player.RegisterScene("Inventory", () =>
		{
			AfInventoryLogic kLogic = Player.Build("AfInventoryLogic", typeof(AfInventoryLogic)).GetComponent<AfInventoryLogic>();
			Player.Build("3D_Object");
			Player.Build("3D_PetObject");
			// and the scene's data that the code indexes and walks: the five equip pages' cameras
			// and quads, and each stone icon's parts
			for (int i = 0; i < 5; ++i)
			{
				foreach (List<GameObject> kList in new[] { kLogic.m_kEquip.m_kPlayerCameraList, kLogic.m_kEquip.m_kPlayerCameraQuadList, kLogic.m_kEquip.m_kPlayerCameraZoomList, kLogic.m_kEquip.m_kPlayerCameraZoomQuadList })
					kList.Add(Player.Build("Page" + i));
				kLogic.m_kEquip.m_kDialogCharacterZoom.m_kCameraZoomList.Add(Player.Build("ZoomCamera" + i, typeof(Camera)).GetComponent<Camera>());
			}
			foreach (System.Reflection.FieldInfo f in typeof(AfDialogEvolutionStone).GetFields().Where(f => f.Name.StartsWith("AImg_NormalIcon_") || f.Name.StartsWith("AImg_ElementIcon_")))
			{
				foreach (string kPart in new[] { "Icon", "Name", "Count", "AddCount" })
					Player.Build(kPart).transform.parent = ((GameObject)f.GetValue(kLogic.m_kDialogEvolutionStone)).transform;
			}
		});
	}

	/// <summary>
	/// The base set (worn on every page, with the first fox), two iron swords (the second at level 3),
	/// a steel sword at level 2, a second fox at level 2, a friendship treat, two fire stones and
	/// 1000 coins; a_kChange edits the account's JSON before it is written.
	/// </summary>
	static string Account(Func<string, string> a_kChange)
	{
		string Thing(long g, int id, int lv = 1) => "{\"Guid\":" + g + ",\"Id\":" + id + ",\"Level\":" + lv + ",\"MaxLevel\":10}";
		string kPage = "[" + SWORD + "," + CAP + "," + ARMOR + "," + BOOTS + "," + FOX + ",0]";
		string kThings = "\"Items\":[" + string.Join(",", Thing(SWORD, 1001), Thing(IRON, 1002), Thing(IRON_2, 1002, 3), Thing(CAP, 10001), Thing(ARMOR, 20001), Thing(BOOTS, 30001), Thing(STEEL, 1003, 2)) + "],"
			+ "\"Pets\":[" + string.Join(",", Thing(FOX, 50001), Thing(FOX_2, 50001, 2)) + "],"
			+ "\"Materials\":[" + Thing(TREAT, 70001) + "],"
			+ "\"Stones\":{\"60001\":[2,2]},"
			+ "\"Equip\":[" + string.Join(",", Enumerable.Repeat(kPage, 5)) + "]";
		string kAccount = "{\"Uid\":" + UID + ",\"Nickname\":\"Tester\",\"Step\":\"END\",\"BattleDone\":true,\"MultiplayDone\":true,\"RaidDone\":true,"
			+ "\"Coin\":1000,\"MaxCost\":500,\"MaxInventory\":50,\"NextGuid\":100," + kThings + "}";
		return a_kChange == null ? kAccount : a_kChange(kAccount);
	}

	/// <summary>
	/// The account as the server stand-in keeps it (it writes its file after every request).
	/// </summary>
	public JsonObject Server()
	{
		for (int i = 0; ; ++i)
		{
			try
			{
				return JsonNode.Parse(File.ReadAllText(AccountsFile))["List"][0].AsObject();
			}
			catch (System.Text.Json.JsonException) when (i < 50)
			{
				// caught while the server writes it
				Thread.Sleep(20);
			}
		}
	}

	public static bool Has(JsonObject a_kAccount, string a_kList, long a_lGuid)
	{
		return a_kAccount[a_kList].AsArray().Any(t => (long)t["Guid"] == a_lGuid);
	}

	public string Log { get { return m_kLog.ToString(); } }

	// five material slots in a production prefab's list
	static void Slots(string a_kPrefab, Func<GameObject, List<GameObject>> a_kList)
	{
		GameObject kPrefab = (GameObject)Resources.Load("Prefabs/UI/AfUIControls/" + a_kPrefab, typeof(GameObject));
		for (int i = 0; i < (int)AfUtility.eItemEnhance.CountMax; ++i)
		{
			GameObject kSlot = Player.Build("Mat" + i);
			kSlot.transform.parent = kPrefab.transform;
			a_kList(kPrefab).Add(kSlot);
		}
	}

	/// <summary>
	/// Runs the player loop (on the clock, as the network needs) until the condition holds.
	/// </summary>
	public static bool Pump(Func<bool> a_kDone, int a_iFrames = 1800)
	{
		Player.Realtime = true;
		for (int i = 0; i < a_iFrames && !a_kDone(); ++i)
			Player.Step();
		Player.Realtime = false;
		return a_kDone();
	}

	/// <summary>
	/// The Inventory scene, loaded from the lobby, once its set-up has run.
	/// </summary>
	public AfInventoryLogic Open()
	{
		// as the lobby's ChangeScene leaves it once the home has handed over
		Application.LoadLevel("Inventory");
		Lobby.m_iCurrScenes = 4;
		AfInventoryLogic kLogic = null;
		Assert.True(Pump(() => (kLogic = GameObject.Find("AfInventoryLogic")?.GetComponent<AfInventoryLogic>()) != null && kLogic.m_kDialogMenu.gameObject.activeSelf
			&& !kLogic.m_kDialogInventory.gameObject.activeSelf), Log);
		return kLogic;
	}

	/// <summary>
	/// The end of a dialog's show or hide tween, as its prefab's tween reports it.
	/// </summary>
	public static void Finish(Component a_kDialog, string a_kHandler = "OnFinishedAniGroup")
	{
		JobServer.Shown(a_kDialog, a_kHandler);
	}

	/// <summary>
	/// From the inventory menu to one of its views (AfInventoryLogic.eInventoryType), as its
	/// button sends it.
	/// </summary>
	public static void Select(AfInventoryLogic a_kLogic, int a_iView)
	{
		Finish(a_kLogic.m_kDialogMenu);
		a_kLogic.m_kDialogMenu.SendMessage("OnMenuBtn", a_iView);
		Finish(a_kLogic.m_kDialogMenu);
	}

	/// <summary>
	/// The inventory view on one tab (0 pets, 1 weapons, 2 armour, 3 materials), its list shown.
	/// </summary>
	public AfDialogInventory Inventory(int a_iTab)
	{
		AfInventoryLogic kLogic = Open();
		Select(kLogic, (int)AfInventoryLogic.eInventoryType.IT_Inventory);
		AfDialogInventory kDialog = kLogic.m_kDialogInventory;
		Finish(kDialog, "FinishedAniGroup2");
		Assert.True(Pump(() => Shown(kDialog) != null), Log);
		if (a_iTab != 0)
			Refreshed(kDialog, () => kDialog.SendMessage("OnTabBtn", a_iTab));
		return kDialog;
	}

	/// <summary>
	/// Does what makes a list dialog build its list again, and waits until it shows it.
	/// </summary>
	public void Refreshed(Component a_kDialog, Action a_kDo)
	{
		a_kDo();
		Player.Step();
		Player.Step();
		Assert.True(Pump(() => Shown(a_kDialog) != null), Log);
	}

	public static string Label(GameObject a_kLabel)
	{
		return a_kLabel.GetComponentInChildren<UILabel>().text;
	}

	/// <summary>
	/// A tap on the icon a list shows at a_iIndex: its cell's button sends the icon control the
	/// handler that the control's SetTarget names (OnBtnClickIndex for OnIconClickIndex, ...).
	/// </summary>
	public static void TapIcon(Component a_kDialog, int a_iIndex)
	{
		AfUIItemIconBtnControl kCell = a_kDialog.GetComponentsInChildren<AfUIItemIconBtnControl>().First(c => c.name.StartsWith(a_iIndex + "_"));
		kCell.SendMessage(kCell.FunctionName.Replace("OnIconClick", "OnBtnClick"));
	}

	/// <summary>
	/// The icons a list dialog (AfDialogInventory, AfDialogItemList, AfDialogMateriaList) shows in
	/// its cells, in order; null while its cells are not all shown.
	/// </summary>
	public static List<string> Shown(Component a_kDialog)
	{
		System.Reflection.MethodInfo kGet = a_kDialog.GetType().GetMethod("GetItemInfo");
		List<string> kNames = new List<string>();
		for (AfItemInfo kInfo; (kInfo = (AfItemInfo)kGet.Invoke(a_kDialog, new object[] { kNames.Count })) != null; )
			kNames.Add(kInfo.m_kIconName);
		return a_kDialog.GetComponentsInChildren<AfUIItemIconBtnControl>().Length == kNames.Count ? kNames : null;
	}

	public void Dispose()
	{
		Console.SetOut(m_kOldOut);
		m_kServer.Dispose();
		Player.Reset();
		Directory.Delete(m_kDir, true);
	}
}

public class JobInventoryTests
{
	static AfGlobalData Data { get { return MonoSingletonPersistent<AfGlobalData>.Instance; } }

	// The inventory view lists what the server holds (the base set left out, new pets identified
	// on the server); a picked sword is sold, the server pays its table price and both sides lose it.
	[Fact]
	public void PickedSwordIsSoldForItsTablePriceOnBothSides()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfDialogInventory kDialog = s.Inventory(0);
			Assert.Equal(new[] { "icon_pet_01", "icon_pet_01" }, InventoryStage.Shown(kDialog));
			Assert.True(InventoryStage.Pump(() => !s.Server()["Pets"].AsArray().Any(p => (bool)p["New"])), s.Log);

			s.Refreshed(kDialog, () => kDialog.SendMessage("OnTabBtn", 1));
			Assert.Equal(new[] { "icon_sword_03", "icon_sword_02", "icon_sword_02" }, InventoryStage.Shown(kDialog));
			InventoryStage.TapIcon(kDialog, 0);
			Assert.Equal("1 / 10", InventoryStage.Label(kDialog.Label_Count));
			Assert.Equal("80", InventoryStage.Label(kDialog.Label_Sell));
			kDialog.SendMessage("OnSellOkBtn");
			AfDialogSell kSell = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>().m_kDialogSell;
			InventoryStage.Finish(kSell, "OnFinishedhideAni");
			kSell.SendMessage("OnOkBtn");

			Assert.True(InventoryStage.Pump(() => Data.m_kInventoryManager.GetItemData(InventoryStage.STEEL) == null), s.Log);
			Assert.Equal(1080, Data.m_kCharInfo.m_iCoin);
			Assert.Equal(1080, (int)s.Server()["Coin"]);
			Assert.False(InventoryStage.Has(s.Server(), "Items", InventoryStage.STEEL));
			Assert.True(InventoryStage.Pump(() => InventoryStage.Shown(kDialog)?.Count == 2), s.Log);
			Assert.Equal("0 / 10", InventoryStage.Label(kDialog.Label_Count));
		}
	}

	// The weapon tab opens on the element order; the sort button steps to the price order (the
	// labels then show prices) and on to attack. The lists behind it: a favourite first, level and
	// grade highest first, equal ones in the order the server gave them.
	[Fact]
	public void SortButtonStepsTheOrdersAndAFavouriteComesFirst()
	{
		using (InventoryStage s = new InventoryStage(t => t.Replace("{\"Guid\":3,", "{\"Guid\":3,\"Favor\":true,")))
		{
			AfDialogInventory kDialog = s.Inventory(1);
			Assert.Equal("Element", InventoryStage.Label(kDialog.ABtnLabel_Sort));

			kDialog.SendMessage("OnSortBtn");
			Assert.Equal("Price", InventoryStage.Label(kDialog.ABtnLabel_Sort));
			Assert.Equal(new[] { "80", "50", "50" }, Enumerable.Range(0, 3).Select(i => kDialog.GetItemInfo(i).m_kText0));
			kDialog.SendMessage("OnSortBtn");
			Assert.Equal("Attack", InventoryStage.Label(kDialog.ABtnLabel_Sort));

			AfInventoryManager m = Data.m_kInventoryManager;
			Assert.Equal(new[] { InventoryStage.IRON_2, InventoryStage.IRON, InventoryStage.STEEL }, m.GetSortList(0, (int)eSortType.eSortType_Like));
			Assert.Equal(new[] { InventoryStage.IRON_2, InventoryStage.STEEL, InventoryStage.IRON }, m.GetSortList(0, (int)eSortType.eSortType_Lv));
			Assert.Equal(new[] { InventoryStage.STEEL, InventoryStage.IRON, InventoryStage.IRON_2 }, m.GetSortList(0, (int)eSortType.eSortType_Grade));
		}
	}

	// A favourite in the sale asks first: cancel sells nothing, yes sells it. The worn fox can't be
	// picked at all; the other fox sells for its level's price, the same on both sides.
	[Fact]
	public void FavouriteSaleAsksFirstAndAWornPetCannotBePicked()
	{
		using (InventoryStage s = new InventoryStage(t => t.Replace("{\"Guid\":3,", "{\"Guid\":3,\"Favor\":true,")))
		{
			AfDialogInventory kDialog = s.Inventory(1);
			AfInventoryLogic kLogic = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>();
			AfDialogMsgBox kBox = MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox;
			InventoryStage.TapIcon(kDialog, 2);
			kDialog.SendMessage("OnSellOkBtn");
			InventoryStage.Finish(kLogic.m_kDialogSell, "OnFinishedhideAni");

			kLogic.m_kDialogSell.SendMessage("OnOkBtn");
			Assert.True(kBox.gameObject.activeSelf);
			Assert.Equal(Data.m_kOutputStringTable.GetOutputString(10032), InventoryStage.Label(kBox.Label_Desc));
			kBox.SendMessage("OnDoubleCancelBtn");
			InventoryStage.Finish(kBox, "OnFinishedhideAni");
			TestSupport.Settle();
			Assert.True(InventoryStage.Has(s.Server(), "Items", InventoryStage.IRON_2));

			kLogic.m_kDialogSell.SendMessage("OnOkBtn");
			kBox.SendMessage("OnDoubleOkBtn");
			InventoryStage.Finish(kBox, "OnFinishedhideAni");
			Assert.True(InventoryStage.Pump(() => !InventoryStage.Has(s.Server(), "Items", InventoryStage.IRON_2)), s.Log);

			s.Refreshed(kDialog, () => kDialog.SendMessage("OnTabBtn", 0));
			InventoryStage.TapIcon(kDialog, 0);
			Assert.Equal("0 / 10", InventoryStage.Label(kDialog.Label_Count));
			InventoryStage.TapIcon(kDialog, 1);
			Assert.Equal("1 / 10", InventoryStage.Label(kDialog.Label_Count));
			int iCoin = Data.m_kCharInfo.m_iCoin + int.Parse(InventoryStage.Label(kDialog.Label_Sell));
			kDialog.SendMessage("OnSellOkBtn");
			kLogic.m_kDialogSell.SendMessage("OnFinishedhideAni");
			kLogic.m_kDialogSell.SendMessage("OnOkBtn");
			Assert.True(InventoryStage.Pump(() => Data.m_kInventoryManager.GetPetData(InventoryStage.FOX_2) == null), s.Log);
			Assert.Equal(iCoin, Data.m_kCharInfo.m_iCoin);
			Assert.Equal(iCoin, (int)s.Server()["Coin"]);
		}
	}

	// A long press shows the steel sword's info; its like button makes it a favourite on the
	// server and on the device, where the favourite order then starts with it; unlike undoes both.
	[Fact]
	public void LikeFromTheItemInfoMakesAFavouriteOnBothSides()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfDialogInventory kDialog = s.Inventory(1);
			AfDialogItemInfo kInfo = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>().m_kDialogItemInfo;
			kDialog.SendMessage("OnIconPressIndex", 0);
			InventoryStage.Finish(kDialog, "FinishedAniGroup2");
			Assert.True(InventoryStage.Pump(() => kInfo.gameObject.activeSelf), s.Log);
			InventoryStage.Finish(kInfo, "FinshedDialogAni");
			bool Favourite() => (bool)s.Server()["Items"].AsArray().First(t => (long)t["Guid"] == InventoryStage.STEEL)["Favor"];

			kInfo.SendMessage("OnLikeBtn");
			Assert.True(InventoryStage.Pump(Favourite), s.Log);
			Assert.True(InventoryStage.Pump(() => Data.m_kInventoryManager.GetItemData(InventoryStage.STEEL).m_bFavor), s.Log);
			Assert.Equal(InventoryStage.STEEL, Data.m_kInventoryManager.GetSortList(0, (int)eSortType.eSortType_Like)[0]);

			kInfo.SendMessage("OnUnLikeBtn");
			Assert.True(InventoryStage.Pump(() => !Favourite()), s.Log);
			Assert.True(InventoryStage.Pump(() => !Data.m_kInventoryManager.GetItemData(InventoryStage.STEEL).m_bFavor), s.Log);
		}
	}

	// The equip view (the enhance's production hidden, as in every view) pages right; leaving the
	// inventory for the home (the lobby's menu) saves the page on the server.
	[Fact]
	public void EquipPageChosenInTheViewIsSavedOnLeaving()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfInventoryLogic kLogic = s.Open();
			InventoryStage.Select(kLogic, (int)AfInventoryLogic.eInventoryType.IT_Equip);
			Assert.False(kLogic.m_kDialogEnforceProduction.gameObject.activeSelf);
			AfDialogEquip kEquip = kLogic.m_kDialogEquip;
			InventoryStage.Finish(kEquip, "OnFinishedHideAni");
			kEquip.SendMessage("OnRightBtn");
			Player.Run(150);
			Assert.Equal(1, Data.m_kInventoryManager.GetEquipPage());
			Assert.Equal("2 / 5", InventoryStage.Label(kEquip.Label_EquipPage));
			Assert.Equal(0, (int)s.Server()["EquipPage"]);

			s.Lobby.SendMessage("OnMenuBtn", 0);
			Assert.True(InventoryStage.Pump(() => (int)s.Server()["EquipPage"] == 1), s.Log);
		}
	}

	// The item book (in the options) lists the table's weapons but the base one: those the
	// server's book holds with their icons, the others as question marks; opening it tells the
	// server they were seen.
	[Fact]
	public void ItemBookShowsTheCollectedWeaponsAndMarksThemSeen()
	{
		using (InventoryStage s = new InventoryStage(a => a.Replace("\"Stones\":", "\"ItemBook\":{\"1002\":true},\"Stones\":")))
		{
			// the Option scene (its root object), loaded from the lobby
			Player.RegisterScene("Option", () => Player.Build("OptionLogic", typeof(AfOptionLogic)));
			Application.LoadLevel("Option");
			s.Lobby.m_iCurrScenes = 7;
			AfOptionLogic kOption = null;
			Assert.True(InventoryStage.Pump(() => (kOption = GameObject.Find("OptionLogic")?.GetComponent<AfOptionLogic>()) != null), s.Log);
			InventoryStage.Finish(kOption.m_kDialogOptionMenu);
			kOption.m_kDialogOptionMenu.SendMessage("OnMenuBtn", 1);
			InventoryStage.Finish(kOption.m_kDialogOptionMenu);
			InventoryStage.Finish(kOption.m_kDialogOptionBookMenu);
			kOption.m_kDialogOptionBookMenu.SendMessage("OnMenuBtn", 1);
			InventoryStage.Finish(kOption.m_kDialogOptionBookMenu);

			AfDialogBookList kBook = kOption.m_kDialogBookList;
			Assert.True(InventoryStage.Pump(() => kBook.GetBookInfo(1) != null), s.Log);
			Assert.Equal("icon_sword_02", kBook.GetBookInfo(0).m_kIconName);
			Assert.True(kBook.GetBookInfo(0).m_bNew);
			Assert.True(kBook.GetBookInfo(1).m_bQuestionMark);
			Assert.Null(kBook.GetBookInfo(2));
			Assert.Equal("Collected 1 / 2", InventoryStage.Label(kBook.AImgLabel_Count));
			Assert.True(InventoryStage.Pump(() => !(bool)s.Server()["ItemBook"]["1002"]), s.Log);
			Assert.True(InventoryStage.Pump(() => !Data.m_kInventoryManager.IsTakeItemNew(1002)), s.Log);
		}
	}

	// With more things than slots, the lobby's dungeon button brings up the full-inventory dialog
	// instead; its sell choice turns the inventory to its item view.
	[Fact]
	public void FullInventoryOffersToSellInsteadOfLeaving()
	{
		using (InventoryStage s = new InventoryStage(a => a.Replace("\"MaxInventory\":50,", "\"MaxInventory\":5,")))
		{
			AfInventoryLogic kLogic = s.Open();
			InventoryStage.Finish(kLogic.m_kDialogMenu);
			s.Lobby.SendMessage("OnMenuBtn", 1);
			AfDialogBuyInventory kFull = MonoSingletonPersistent<AfBuyInventory>.Instance.m_kDialogBuyInventory;
			Assert.True(kFull.gameObject.activeSelf, s.Log);
			InventoryStage.Finish(kFull);
			kFull.SendMessage("OnSellBtn");
			InventoryStage.Finish(kFull);
			InventoryStage.Finish(kLogic.m_kDialogMenu);

			Assert.Equal("Inventory", Application.loadedLevelName);
			Assert.Equal((int)AfInventoryLogic.eInventoryType.IT_Inventory, kLogic.m_iInventorySceneType);
			Assert.True(kLogic.m_kDialogInventory.gameObject.activeSelf);
		}
	}
}
