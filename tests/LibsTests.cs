using System.Collections.Generic;
using P31RestKit;
using Prime31;
using UnityEngine;
using Xunit;

public class LibsTests
{
	static AfGlobalData NewGlobalData()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		kData.g_svGameServer = kData.g_svServerUrl + kData.g_svGamePhp;
		Player.Build("AfGlobalUI", typeof(AfGlobalUI));
		return kData;
	}

	static string Cmd(Protocall.SEND_NET_CMD a_eCmd)
	{
		return ((int)a_eCmd).ToString();
	}

	// Push registration: the server's JSON reply passes Protocall's ticket check, AfNotification's
	// handler reads the project number from it, and the registration id that comes back is sent on.
	[Fact]
	public void PushRegistrationReadsTheProjectNumberFromTheReplyAndSendsTheNewId()
	{
		AfGlobalData kData = NewGlobalData();
		using (FormServer kServer = new FormServer(r => r.Form["cmd"] == Cmd(Protocall.SEND_NET_CMD.SEND_REQ_GCM_PROJECT_NUMBER)
			? "{\"ret\":1,\"project_number\":\"4711\"}" : "{\"ret\":1}"))
		{
			kData.m_kNotification.RequestGCMProjectNumber();

			Assert.True(TestSupport.RunUntil(() => kServer.Find(Cmd(Protocall.SEND_NET_CMD.GCM_REGISTER_DEVICE)) != null));
			Assert.Equal("4711", GoogleCloudMessaging.projectNumber);
			Assert.Equal(GoogleCloudMessaging.registrationId, kServer.Find(Cmd(Protocall.SEND_NET_CMD.GCM_REGISTER_DEVICE))["registrationid"]);
		}
	}

	// The gem shop's billing path with a listed product but no payment: the store refuses, the
	// purchase flow exits at once, the refusal is reported to the server as an order error, no
	// purchase is sent for verification and the gems stay as they were.
	[Fact]
	public void AnUnpaidPurchaseIsRefusedAndReportedAsAnOrderError()
	{
		AfGlobalData kData = NewGlobalData();
		kData.m_kShopDataTable.GetJewelDataMap().Add(3, new AfJewelData { index = 3, jewel = 120, gold = 1200, productID = "jewel_120" });
		GoogleIAB.TestAddSku(new GoogleSkuInfo { productId = "jewel_120", price = "1200", priceCurrencyCode = "JPY", description = "120 jewels" });
		int iJewel = kData.m_kCharInfo.m_iJewel;

		using (FormServer kServer = new FormServer(r => r.Form["cmd"] == Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR)
			? "{\"ret\":0}" : "{\"ret\":1}"))
		{
			AfGoogleIABEventListener kShop = kData.m_kGoogleIABEventListener;
			int iExits = 0;
			kShop.StartCoroutine(kShop.WaitForBillingSupported("license", () => ++iExits));
			kShop.SendBuyJewelPrime31("SHOP", 3, "payload");
			Assert.Equal(1, iExits);

			Assert.True(TestSupport.RunUntil(() => kServer.Find(Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR)) != null));
			Dictionary<string, string> kError = kServer.Find(Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR));
			Assert.Equal("jewel_120", kError["product_id"]);
			Assert.NotEqual(string.Empty, kError["error"]);
			Assert.Null(kServer.Find(Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_PURCHASE_ANDROID)));
			Assert.Equal(iJewel, kData.m_kCharInfo.m_iJewel);
		}
	}
}
