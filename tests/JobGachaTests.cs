using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The gacha: the Gacha scene as the lobby's menu loads it, against the server stand-in, for a
// player who holds a few jewels and friend points. Buttons are pressed as their UIButtonMessage
// would send them; JobServer.Shown ends a dialog's tween.
public class JobGachaTests : IDisposable
{
	const long UID = 100001;
	const int JEWELS = 7, POINTS = 250;
	readonly JobServer m_kServer = new JobServer("{\"Uid\":" + UID + ",\"Did\":\"gambler\",\"Ticket\":\"gambler\",\"Nickname\":\"Gambler\","
		+ "\"Jewel\":" + JEWELS + ",\"FriendPoint\":" + POINTS + ",\"MaxInventory\":50,\"MaxFriend\":10,\"Stamina\":20,\"MaxStamina\":20,"
		+ "\"Equip\":[[0,0,0,0,0,0],[0,0,0,0,0,0],[0,0,0,0,0,0],[0,0,0,0,0,0],[0,0,0,0,0,0]]}");
	readonly AfGlobalData m_kData;
	readonly AfGachaLogic m_kGacha;

	public JobGachaTests()
	{
		m_kData = m_kServer.Start(UID);
		m_kGacha = JobServer.LoadScene<AfGachaLogic>("Gacha", "3D_PetObject");
		TestSupport.Settle(60);
		JobServer.Shown(m_kGacha.m_kDialogGachaMenu, "OnFinishedHideAni");
	}

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	// A menu button; when it leads on, the menu hides and the draw screen comes.
	void Menu(int a_iIndex)
	{
		m_kGacha.m_kDialogGachaMenu.SendMessage("OnMenuBtn", a_iIndex);
		if (m_kGacha.m_iSceneType != (int)AfGachaLogic.eGachaType.eMenu)
			JobServer.Shown(m_kGacha.m_kDialogGachaMenu, "OnFinishedHideAni");
	}

	// The premium screen from the menu, its board come from the server.
	AfDialogPremiumGacha Premium()
	{
		Menu((int)AfGachaLogic.eGachaType.ePremium);
		AfDialogPremiumGacha kDialog = m_kGacha.m_kDialogPremiumGacha;
		Assert.True(m_kServer.RunUntil(() => kDialog.gameObject.activeSelf));
		JobServer.Shown(kDialog, "OnFinishedHideAni");
		return kDialog;
	}

	// A box of the board picked and its price confirmed.
	void Pick(AfDialogPremiumGacha a_kDialog, int a_iBox)
	{
		a_kDialog.SendMessage("OnIconGroupBtn", a_iBox);
		AfDialogJewelMsgBox kBox = AfGlobalUI.Instance.m_kDialogJewelMsgBox;
		Assert.True(kBox.gameObject.activeSelf);
		JobServer.Shown(kBox, "OnFinishedhideAni");
		kBox.SendMessage("OnOkBtn");
		JobServer.Shown(kBox, "OnFinishedhideAni");
	}

	// The menu counts the draws the jewels and points pay for; a premium draw takes the table's
	// price, puts the prize of the picked place (a box an item, an egg a pet) in the inventory, asks
	// for the next board and plays the reveal, which ends on the prize's information.
	[Fact]
	public void APremiumDrawTakesThePriceAndGivesTheServersPrize()
	{
		AfShopJewelInfoTable kPrices = m_kData.m_kShopJewelInfoTable;
		Assert.Equal((JEWELS / kPrices.m_iPremiumJewel).ToString(), m_kGacha.m_kDialogGachaMenu.AImgLabel_PremiumCount.GetComponentInChildren<UILabel>().text);
		Assert.Equal((POINTS / kPrices.m_iFriendPoint).ToString(), m_kGacha.m_kDialogGachaMenu.AImgLabel_FriendCount.GetComponentInChildren<UILabel>().text);

		AfDialogPremiumGacha kDialog = Premium();
		JsonArray kBoard = m_kServer.LastReply("1600")["list"].AsArray();
		int iBox = Enumerable.Range(0, kBoard.Count - 1).First(i => (int)kBoard[i] != (int)kBoard[i + 1]);
		Pick(kDialog, iBox);
		Assert.True(m_kServer.RunUntil(() => m_kServer.LastForm("1602") != null));
		Assert.Equal(JEWELS - kPrices.m_iPremiumJewel, m_kData.m_kCharInfo.m_iJewel);
		Assert.Equal(m_kData.m_kCharInfo.m_iJewel, m_kServer.User(UID)["jewel"].GetValue<int>());
		long lGuid = long.Parse(m_kServer.LastGuid(UID));
		if ((int)kBoard[iBox] == 1)
			Assert.NotNull(m_kData.m_kInventoryManager.GetItemData(lGuid));
		else
			Assert.NotNull(m_kData.m_kInventoryManager.GetPetData(lGuid));

		AfGachaProductionControl kReveal = null;
		Assert.True(m_kServer.RunUntil(() => (kReveal = (AfGachaProductionControl)UnityEngine.Object.FindObjectOfType(typeof(AfGachaProductionControl))) != null));
		kReveal.SendMessage("OnFinishedSynthesisProduction");
		Assert.True(m_kServer.RunUntil(() => m_kGacha.m_kDialogItemInfo.gameObject.activeSelf || m_kGacha.m_kDialogPetInfo.gameObject.activeSelf));
	}

	// Too few jewels for a box offer the jewel shop and send nothing; a box the server refuses
	// (the jewels spent elsewhere) shows the jewel shortage and asks for no next board.
	[Fact]
	public void PremiumBoxesNeedTheJewels()
	{
		AfDialogPremiumGacha kDialog = Premium();
		m_kServer.Post(UID, "cmd", "1601", "box_index", "1");
		Pick(kDialog, 1);
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10210), JobServer.Message());
		Assert.Null(m_kServer.LastForm("1602"));
		Assert.Equal(JEWELS, m_kData.m_kCharInfo.m_iJewel);
		JobServer.Press("OnSingleOkBtn");

		m_kData.m_kCharInfo.m_iJewel = m_kServer.User(UID)["jewel"].GetValue<int>();
		kDialog.SendMessage("OnIconGroupBtn", 2);
		Assert.False(AfGlobalUI.Instance.m_kDialogJewelMsgBox.gameObject.activeSelf);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10059), JobServer.Message());
		Assert.True(m_kServer.RunUntil(() => m_kServer.LastForm("1601")["box_index"] == "2"));
	}

	// A friend draw takes the table's points and shows the prize in the reward list, whose OK leads
	// back to the menu; a draw the server refuses (the points spent elsewhere) says so and keeps the
	// draw screen.
	[Fact]
	public void AFriendDrawTakesThePointsAndShowsTheReward()
	{
		int iPoints = POINTS - m_kData.m_kShopJewelInfoTable.m_iFriendPoint;
		AfDialogFriendGacha kDraw = FriendDraw();
		kDraw.SendMessage("OnIconGroupBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kCharInfo.m_iFriendPoint == iPoints));
		Assert.Equal(iPoints, m_kServer.User(UID)["friend_point"].GetValue<int>());
		string kGuid = m_kServer.LastGuid(UID);
		Assert.True(m_kData.m_kInventoryManager.GetItemData(long.Parse(kGuid)) != null || m_kData.m_kInventoryManager.GetPetData(long.Parse(kGuid)) != null);
		AfDialogFriendGachaReward kReward = m_kGacha.m_kDialogFriendGachaReward;
		Assert.True(m_kServer.RunUntil(() => kReward.gameObject.activeSelf));
		JobServer.Shown(kReward, "OnFinishedHideAni");
		kReward.SendMessage("OnOkBtn");
		JobServer.Shown(kReward, "OnFinishedHideAni");
		Assert.True(m_kServer.RunUntil(() => m_kGacha.m_kDialogGachaMenu.gameObject.activeSelf));
		JobServer.Shown(m_kGacha.m_kDialogGachaMenu, "OnFinishedHideAni");

		m_kServer.Post(UID, "cmd", "1604");
		kDraw = FriendDraw();
		kDraw.SendMessage("OnIconGroupBtn");
		Assert.True(m_kServer.RunUntil(() => JobServer.Message() != null));
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10063), JobServer.Message());
		Assert.True(kDraw.gameObject.activeSelf);
		Assert.Equal(iPoints, m_kData.m_kCharInfo.m_iFriendPoint);
	}

	// The friend draw screen from the menu, through its question.
	AfDialogFriendGacha FriendDraw()
	{
		Menu((int)AfGachaLogic.eGachaType.eFriend);
		AfDialogFriendGachaMsg kAsk = m_kGacha.m_kDialogFriendGachaMsg;
		Assert.True(kAsk.gameObject.activeSelf);
		JobServer.Shown(kAsk, "FinishedHideAni");
		kAsk.SendMessage("OnOkBtn");
		JobServer.Shown(kAsk, "FinishedHideAni");
		JobServer.Shown(m_kGacha.m_kDialogGachaMenu, "OnFinishedHideAni");
		AfDialogFriendGacha kDraw = m_kGacha.m_kDialogFriendGacha;
		Assert.True(kDraw.gameObject.activeSelf);
		JobServer.Shown(kDraw, "OnFinishedHideAni");
		return kDraw;
	}
}
