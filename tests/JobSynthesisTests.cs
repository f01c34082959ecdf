using System.Linq;
using UnityEngine;
using Xunit;

// Enhance and evolution of items and pets, and the evolution stones, in the Inventory scene against
// the server stand-in (InventoryStage in JobInventoryTests.cs).
public class JobSynthesisTests
{
	static AfGlobalData Data { get { return MonoSingletonPersistent<AfGlobalData>.Instance; } }

	// The menu's a_iType view with its base picked: a_iBase of the a_iBases its list shows.
	static void PickBase(InventoryStage a_kStage, AfInventoryLogic a_kLogic, int a_iType, int a_iBases, int a_iBase)
	{
		InventoryStage.Select(a_kLogic, a_iType);
		AfDialogItemList kList = a_kLogic.m_kDialogItemList;
		Assert.True(InventoryStage.Pump(() => InventoryStage.Shown(kList)?.Count == a_iBases), a_kStage.Log);
		InventoryStage.Finish(kList, "FinishedAniGroup2");
		InventoryStage.TapIcon(kList, a_iBase);
		InventoryStage.Finish(kList, "FinishedAniGroup2");
	}

	// The enhance view of a_iType with its base picked, and its materials' list open once a_kShown
	// holds for what it shows.
	static AfDialogMateriaList Materials(InventoryStage a_kStage, AfInventoryLogic a_kLogic, int a_iType, int a_iBases, int a_iBase, System.Func<System.Collections.Generic.List<string>, bool> a_kShown)
	{
		PickBase(a_kStage, a_kLogic, a_iType, a_iBases, a_iBase);
		AfDialogSynthesis kSynthesis = a_kLogic.m_kDialogSynthesis;
		InventoryStage.Finish(kSynthesis, "FinishedAni");
		kSynthesis.SendMessage("OnMateriaIconClick");
		InventoryStage.Finish(kSynthesis, "FinishedAni");
		AfDialogMateriaList kMateria = a_kLogic.m_kDialogMateriaList;
		Assert.True(InventoryStage.Pump(() => a_kShown(InventoryStage.Shown(kMateria))), a_kStage.Log);
		InventoryStage.Finish(kMateria, "FinishedAniGroup2");
		return kMateria;
	}

	// The item enhance view with its base (at a_iBase of the level order) and materials (at
	// a_kMaterials of the food order) picked; the materials' cost as the list shows it.
	static string ItemEnhance(InventoryStage a_kStage, AfInventoryLogic a_kLogic, int a_iBase, params int[] a_kMaterials)
	{
		AfDialogMateriaList kMateria = Materials(a_kStage, a_kLogic, (int)AfInventoryLogic.eInventoryType.IT_ItemSynthesis, 3, a_iBase, m => m?.Count == 3);
		AfDialogSynthesis kSynthesis = a_kLogic.m_kDialogSynthesis;
		foreach (int i in a_kMaterials)
			InventoryStage.TapIcon(kMateria, i);
		string kCost = InventoryStage.Label(kMateria.Label_NeedCoin);
		kMateria.SendMessage("OnOkBtnClick");
		InventoryStage.Finish(kMateria, "FinishedAniGroup2");
		InventoryStage.Finish(kSynthesis, "FinishedAni");
		return kCost;
	}

	// The steel sword (level order: iron 3, steel 2, iron 1) eats the level-3 and the level-1 iron
	// swords (food order: iron 3, steel, iron 1): the dialog shows their 120 exp (food 20 times the
	// level, half again for the base's attribute), the server takes the materials and the coins the
	// list shows and raises the base through ItemPetExpTable (50 a level: level 2 + 120 is level 4
	// with 20, 30 to go), and after the production the client holds the same.
	[Fact]
	public void ItemEnhanceSpendsTheMaterialsAndRaisesTheBaseThroughTheExpTable()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfInventoryLogic kLogic = s.Open();
			Assert.Equal("Coin : 1000", ItemEnhance(s, kLogic, 1, 0, 2));
			Assert.EndsWith(" 120 Exp", InventoryStage.Label(kLogic.m_kDialogSynthesis.Label_GetExp));
			kLogic.m_kDialogSynthesis.SendMessage("OnSynthesisBtnClick");
			Assert.True(InventoryStage.Pump(() => !InventoryStage.Has(s.Server(), "Items", InventoryStage.IRON)), s.Log);
			InventoryStage.Finish(kLogic.m_kDialogSynthesis, "FinishedAni");
			Player.Run(600);

			Assert.Null(Data.m_kInventoryManager.GetItemData(InventoryStage.IRON_2));
			AfItemData kSteel = Data.m_kInventoryManager.GetItemData(InventoryStage.STEEL);
			Assert.Equal(new[] { 4, 20, 30 }, new[] { (int)kSteel.m_iLv, (int)kSteel.m_iExp, (int)kSteel.m_iRemainExp });
			System.Text.Json.Nodes.JsonNode kServed = s.Server()["Items"].AsArray().First(t => (long)t["Guid"] == InventoryStage.STEEL);
			Assert.Equal(new[] { 4, 20 }, new[] { (int)kServed["Level"], (int)kServed["Exp"] });
			Assert.Equal(0, (int)s.Server()["Coin"]);
			Assert.Equal("120", InventoryStage.Label(kLogic.m_kDialogSynthesisReward.Label_GetExp));
		}
	}

	// Two materials on the level-3 iron sword (600 each, and 100 for the plus step of the other
	// iron sword) cost more than the 1000 coins held: the enhance is refused with its message and
	// nothing reaches the server. A device still showing 1000 coins of an account holding 400 sends
	// the 500-coin enhance: the server refuses it for its coins, with the same message.
	[Fact]
	public void ItemEnhanceCostingMoreThanTheCoinsIsRefused()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfInventoryLogic kLogic = s.Open();
			Assert.Equal("Coin : 1300", ItemEnhance(s, kLogic, 0, 1, 2));
			kLogic.m_kDialogSynthesis.SendMessage("OnSynthesisBtnClick");
			AfDialogMsgBox kBox = MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox;
			Assert.Equal(Data.m_kOutputStringTable.GetOutputString(10028), InventoryStage.Label(kBox.Label_Desc));
			TestSupport.Settle();
			Assert.True(InventoryStage.Has(s.Server(), "Items", InventoryStage.STEEL));
			Assert.True(InventoryStage.Has(s.Server(), "Items", InventoryStage.IRON));
		}
		using (InventoryStage s = new InventoryStage(a => a.Replace("\"Coin\":1000,", "\"Coin\":400,")))
		{
			AfInventoryLogic kLogic = s.Open();
			Data.m_kCharInfo.m_iCoin = 1000;
			ItemEnhance(s, kLogic, 1, 2);
			kLogic.m_kDialogSynthesis.SendMessage("OnSynthesisBtnClick");
			AfDialogMsgBox kBox = MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox;
			Assert.True(InventoryStage.Pump(() => kBox.gameObject.activeSelf), s.Log);
			Assert.Equal(Data.m_kOutputStringTable.GetOutputString(10028), InventoryStage.Label(kBox.Label_Desc));
			Assert.Equal(400, (int)s.Server()["Coin"]);
			Assert.True(InventoryStage.Has(s.Server(), "Items", InventoryStage.IRON));
		}
	}

	// The second fox eats the friendship treat (the materials tab): the server takes the treat, which
	// gives no exp, and the fox stays at its level on both sides.
	[Fact]
	public void PetEnhanceSpendsATreat()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfInventoryLogic kLogic = s.Open();
			AfDialogMateriaList kMateria = Materials(s, kLogic, (int)AfInventoryLogic.eInventoryType.IT_PetSynthesis, 2, 1, m => m != null);
			AfDialogSynthesis kSynthesis = kLogic.m_kDialogSynthesis;
			s.Refreshed(kMateria, () => kMateria.SendMessage("OnTabBtnClick", 1));
			Assert.Equal(new[] { "icon_mat_01" }, InventoryStage.Shown(kMateria));
			InventoryStage.Finish(kMateria, "FinishedAniGroup2");
			InventoryStage.TapIcon(kMateria, 0);
			kMateria.SendMessage("OnOkBtnClick");
			InventoryStage.Finish(kMateria, "FinishedAniGroup2");
			InventoryStage.Finish(kSynthesis, "FinishedAni");
			kSynthesis.SendMessage("OnSynthesisBtnClick");
			Assert.True(InventoryStage.Pump(() => !InventoryStage.Has(s.Server(), "Materials", InventoryStage.TREAT)), s.Log);
			InventoryStage.Finish(kSynthesis, "FinishedAni");
			Player.Run(600);

			Assert.Null(Data.m_kInventoryManager.GetEnhanceMaterialsData(InventoryStage.TREAT));
			Assert.Equal(2, (int)Data.m_kInventoryManager.GetPetData(InventoryStage.FOX_2).m_iLv);
			Assert.Equal(2, (int)s.Server()["Pets"].AsArray().First(t => (long)t["Guid"] == InventoryStage.FOX_2)["Level"]);
			Assert.True(kLogic.m_kDialogSynthesisReward.gameObject.activeSelf);
		}
	}

	// The second fox, at its top level, with 5000 coins.
	static string TopFox(string a_kAccount)
	{
		return a_kAccount.Replace("{\"Guid\":8,\"Id\":50001,\"Level\":2,", "{\"Guid\":8,\"Id\":50001,\"Level\":10,").Replace("\"Coin\":1000,", "\"Coin\":5000,");
	}

	// The pet evolution view, its base picked: the second fox.
	static AfDialogEvolution PetEvolution(InventoryStage a_kStage, AfInventoryLogic a_kLogic)
	{
		PickBase(a_kStage, a_kLogic, (int)AfInventoryLogic.eInventoryType.IT_PetEvolution, 2, 1);
		InventoryStage.Finish(a_kLogic.m_kDialogEvolution, "FinishedAniGroup2");
		return a_kLogic.m_kDialogEvolution;
	}

	// The top-level fox evolves into the fire fox: the server spends its fire stone and the coins
	// shown (its top level 10 times 100 for the one stone) and hands back a new pet for the old one,
	// the client then holds the fire fox and one stone.
	[Fact]
	public void PetEvolutionSpendsTheStoneForTheNextPet()
	{
		using (InventoryStage s = new InventoryStage(TopFox))
		{
			AfInventoryLogic kLogic = s.Open();
			AfDialogEvolution kEvolution = PetEvolution(s, kLogic);
			kEvolution.SendMessage("OnEvolutionBtnClick");
			Assert.True(InventoryStage.Pump(() => !InventoryStage.Has(s.Server(), "Pets", InventoryStage.FOX_2)), s.Log);
			Assert.True(InventoryStage.Pump(() => Data.m_kInventoryManager.GetEvolutionStoneData(60001).iCount == 1), s.Log);
			InventoryStage.Finish(kEvolution, "FinishedAniGroup2");
			Player.Run(400);

			Assert.Null(Data.m_kInventoryManager.GetPetData(InventoryStage.FOX_2));
			AfPetData kFireFox = Data.m_kInventoryManager.m_kInventoryPetMap.Values.Single(p => p.m_iIndex == 50002);
			Assert.True(InventoryStage.Has(s.Server(), "Pets", kFireFox.m_lGuid));
			Assert.Equal(1, (int)s.Server()["Stones"]["60001"][0]);
			Assert.Equal(4000, (int)s.Server()["Coin"]);
			Assert.True(kLogic.m_kDialogPetInfo.gameObject.activeSelf);
		}
	}

	// Without its stones, or below its top level, the evolution is refused on the device with its
	// message and nothing is sent.
	[Fact]
	public void PetEvolutionNeedsItsStonesAndTheTopLevel()
	{
		using (InventoryStage s = new InventoryStage(a => TopFox(a).Replace("\"Stones\":{\"60001\":[2,2]}", "\"Stones\":{\"60001\":[0,0]}")))
		{
			AfInventoryLogic kLogic = s.Open();
			AfDialogEvolution kEvolution = PetEvolution(s, kLogic);
			kEvolution.SendMessage("OnEvolutionBtnClick");
			AfDialogMsgBox kBox = MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox;
			Assert.Equal(Data.m_kOutputStringTable.GetOutputString(10040), InventoryStage.Label(kBox.Label_Desc));
			TestSupport.Settle();
			Assert.True(InventoryStage.Has(s.Server(), "Pets", InventoryStage.FOX_2));
		}
		using (InventoryStage s = new InventoryStage(a => a.Replace("\"Coin\":1000,", "\"Coin\":5000,")))
		{
			AfInventoryLogic kLogic = s.Open();
			AfDialogEvolution kEvolution = PetEvolution(s, kLogic);
			kEvolution.SendMessage("OnEvolutionBtnClick");
			AfDialogMsgBox kBox = MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox;
			Assert.Equal(Data.m_kOutputStringTable.GetOutputString(10033), InventoryStage.Label(kBox.Label_Desc));
		}
	}

	// The menu counts the two new fire stones; the stones view shows them, tells the server they
	// were seen, and back on the menu the count is gone.
	[Fact]
	public void StonesViewShowsTheStonesAndClearsTheirNewCount()
	{
		using (InventoryStage s = new InventoryStage())
		{
			AfInventoryLogic kLogic = s.Open();
			Assert.Equal("2", InventoryStage.Label(kLogic.m_kDialogMenu.AImgLabel_EvolutionStoneCount));
			InventoryStage.Select(kLogic, (int)AfInventoryLogic.eInventoryType.IT_EvolutionStone);
			AfDialogEvolutionStone kStones = kLogic.m_kDialogEvolutionStone;
			Assert.Equal("2", InventoryStage.Label(kStones.AImg_NormalIcon_0.transform.Find("Count").gameObject));
			Assert.True(InventoryStage.Pump(() => (int)s.Server()["Stones"]["60001"][1] == 0), s.Log);
			Assert.True(InventoryStage.Pump(() => Data.m_kInventoryManager.GetEvolutionStoneCount() == 0), s.Log);

			InventoryStage.Finish(kStones, "FinishedHideAni");
			kStones.SendMessage("OnBackBtn");
			InventoryStage.Finish(kStones, "FinishedHideAni");
			Assert.True(kLogic.m_kDialogMenu.gameObject.activeSelf);
			Assert.False(kLogic.m_kDialogMenu.AImgLabel_EvolutionStoneCount.activeSelf);
		}
	}
}
