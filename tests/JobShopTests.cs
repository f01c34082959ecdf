using System;
using UnityEngine;
using Xunit;

// The shop: the Shop scene as the lobby's menu loads it, against the server stand-in. Buttons are
// pressed as their UIButtonMessage would send them; JobServer.Shown ends a dialog's tween.
public class JobShopTests : IDisposable
{
	readonly JobServer m_kServer = new JobServer();
	AfGlobalData m_kData;
	AfShop m_kShop;

	public void Dispose()
	{
		m_kServer.Dispose();
	}

	// The Shop scene open on its menu, logged in as a_lUid.
	void Open(long a_lUid)
	{
		m_kData = m_kServer.Start(a_lUid);
		m_kShop = JobServer.LoadScene<AfShop>("Shop");
		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
	}

	// A menu button: the menu hides and, if it leads on, the purchase screen opens.
	void Menu(int a_iIndex)
	{
		m_kShop._dialogShopMenu.SendMessage("OnMenuBtn", a_iIndex);
		if (m_kShop._eSceneType != AfShop.eSceneType.eMenu)
			JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
	}

	// The stamina screen from the menu: its OK buys at the table's price and the stamina comes back
	// full; a jewel pack from the jewel screen is refused by the store (unpaid) and the jewels stay.
	[Fact]
	public void StaminaIsBoughtAndAJewelPackIsRefused()
	{
		long lUid = m_kServer.NewUser("Shopper");
		m_kServer.Post(lUid, "cmd", "1404", "stage_id", m_kServer.FirstStage(), "equip_page", "0");
		Open(lUid);
		int iJewel = m_kData.m_kCharInfo.m_iJewel;
		Assert.True(m_kData.m_kCharInfo.m_iStamina < m_kData.m_kCharInfo.m_iMaxStamina);

		Menu(1);
		AfDialogBuyStamina kStamina = AfBuyStamina.Instance.m_kDialogBuyStamina;
		Assert.True(kStamina.gameObject.activeSelf);
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		kStamina.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kData.m_kCharInfo.m_iStamina == m_kData.m_kCharInfo.m_iMaxStamina));
		iJewel -= m_kData.m_kShopJewelInfoTable.m_iStaminaJewel;
		Assert.Equal(iJewel, m_kData.m_kCharInfo.m_iJewel);
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);

		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
		Menu(0);
		AfDialogShopJewel kList = AfBuyJewel.Instance.m_kDialogShopJewel;
		Assert.True(kList.gameObject.activeSelf);
		JobServer.Shown(kList, "OnFinishedAniGroup");
		AfJewelData kPack = m_kData.m_kShopDataTable.GetJewelData(2);
		GameObject kOrder = GameObject.Find("Jewel 2").GetComponent<AfJewel>()._btnOrder;
		kOrder.SendMessage("OnClick");
		AfDialogBuyJewel kConfirm = kList.transform.parent.GetComponentInChildren<AfDialogBuyJewel>();
		Assert.True(kConfirm.gameObject.activeSelf);
		JobServer.Shown(kConfirm, "OnFinishedAniGroup");
		kConfirm.SendMessage("OnOkBtn");

		AfGlobalUI kUI = AfGlobalUI.Instance;
		Assert.True(m_kServer.RunUntil(() => kUI.m_kDialogMsgBox.gameObject.activeSelf && !kConfirm.gameObject.activeSelf));
		Assert.Equal(iJewel, m_kData.m_kCharInfo.m_iJewel);
		Assert.Equal(iJewel, m_kServer.User(lUid)["jewel"].GetValue<int>());
		Assert.Equal(kPack.productID, m_kServer.LastForm("1705")["product_id"]);
	}

	// Too few jewels for stamina: the menu offers the jewel screen instead and sends nothing; its
	// OK opens the jewel screen.
	[Fact]
	public void TooFewJewelsForStaminaOfferTheJewelScreen()
	{
		long lUid = m_kServer.NewUser("Poor");
		while (m_kServer.User(lUid)["jewel"].GetValue<int>() > 0)
			m_kServer.Post(lUid, "cmd", "1703");
		Open(lUid);

		Menu(1);
		Assert.Equal(AfShop.eSceneType.eMenu, m_kShop._eSceneType);
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10059), JobServer.Message());
		JobServer.Press("OnDoubleOkBtn");
		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
		Assert.True(AfBuyJewel.Instance.m_kDialogShopJewel.gameObject.activeSelf);
		Assert.False(AfBuyStamina.Instance.m_kDialogBuyStamina.gameObject.activeSelf);
		Assert.Null(m_kServer.LastForm("1701"));
	}

	// Inventory and friend slots: each screen shows the table's price and count, and its OK adds
	// the table's count to the limit for the table's price, then the menu comes back.
	[Fact]
	public void SlotsAreBoughtForTheTablePriceAndCount()
	{
		Open(m_kServer.NewUser("Collector"));
		AfShopJewelInfoTable kPrices = m_kData.m_kShopJewelInfoTable;
		AfCharInfo kInfo = m_kData.m_kCharInfo;
		int iJewel = kInfo.m_iJewel;
		int iInventory = kInfo.m_iMaxInventoryCount;
		int iFriend = kInfo.m_iMaxFriendCount;

		Menu(2);
		AfDialogBuyInventory kInventory = AfBuyInventory.Instance.m_kDialogBuyInventory;
		Assert.Equal("Add " + kPrices.m_iInventorycount + " inventory slots for " + kPrices.m_iInventoryJewel + " jewels?", kInventory._text.GetComponent<UILabel>().text);
		JobServer.Shown(kInventory, "OnFinishedAniGroup");
		kInventory.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => kInfo.m_iMaxInventoryCount == iInventory + kPrices.m_iInventorycount));
		Assert.Equal(iJewel -= kPrices.m_iInventoryJewel, kInfo.m_iJewel);
		JobServer.Shown(kInventory, "OnFinishedAniGroup");
		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");

		Menu(3);
		AfDialogBuyFriend kFriend = AfBuyFriend.Instance.m_kDialogBuyFriend;
		Assert.Equal("Add " + kPrices.m_iFriendCount + " friend slots for " + kPrices.m_iFriendJewel + " jewels?", kFriend._text.GetComponent<UILabel>().text);
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		kFriend.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => kInfo.m_iMaxFriendCount == iFriend + kPrices.m_iFriendCount));
		Assert.Equal(iJewel - kPrices.m_iFriendJewel, kInfo.m_iJewel);
		Assert.Equal(iFriend + kPrices.m_iFriendCount, m_kServer.User(kInfo.m_UID)["max_friend"].GetValue<int>());
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);
	}

	// Stamina at its full is not bought; purchases the server refuses (the jewels were spent
	// elsewhere: stamina's jewel error, the slots' product error) show the purchase failure, and its
	// OK brings the menu back instead of restarting the game.
	[Fact]
	public void FullStaminaIsNotBoughtAndRefusalsReturnToTheMenu()
	{
		long lUid = m_kServer.NewUser("Spender");
		Open(lUid);
		AfCharInfo kInfo = m_kData.m_kCharInfo;
		int iJewel = kInfo.m_iJewel;

		Menu(1);
		AfDialogBuyStamina kStamina = AfBuyStamina.Instance.m_kDialogBuyStamina;
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		kStamina.SendMessage("OnOkBtn");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10256), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.Null(m_kServer.LastForm("1701"));

		m_kServer.Post(lUid, "cmd", "1404", "stage_id", m_kServer.FirstStage(), "equip_page", "0");
		while (m_kServer.User(lUid)["jewel"].GetValue<int>() > 0)
			m_kServer.Post(lUid, "cmd", "1703");
		GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>().SendChargeStamina();
		Assert.True(m_kServer.RunUntil(() => kInfo.m_iStamina < kInfo.m_iMaxStamina));
		kStamina.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kServer.LastForm("1701") != null && kStamina._aniGroup.GetComponent<UITweener>().direction == AnimationOrTween.Direction.Reverse));
		JobServer.Shown(kStamina, "OnFinishedAniGroup");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10200), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);

		JobServer.Shown(m_kShop._dialogShopMenu, "OnFinishedAniGroup");
		Menu(3);
		AfDialogBuyFriend kFriend = AfBuyFriend.Instance.m_kDialogBuyFriend;
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		kFriend.SendMessage("OnOkBtn");
		Assert.True(m_kServer.RunUntil(() => m_kServer.LastForm("1702") != null && kFriend._aniGroup.GetComponent<UITweener>().direction == AnimationOrTween.Direction.Reverse));
		JobServer.Shown(kFriend, "OnFinishedAniGroup");
		Assert.Equal(m_kData.m_kOutputStringTable.GetOutputString(10200), JobServer.Message());
		JobServer.Press("OnSingleOkBtn");
		Assert.True(m_kShop._dialogShopMenu.gameObject.activeSelf);
		Assert.Equal(iJewel, kInfo.m_iJewel);
		Assert.Equal("Shop", Application.loadedLevelName);
	}
}
