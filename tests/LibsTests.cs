using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using P31RestKit;
using Prime31;
using UnityEngine;
using Xunit;

public class LibsTests
{
	static AfGlobalData NewGlobalData()
	{
		Player.Reset();
		Player.DataPath = Path.Combine(Path.GetTempPath(), "libs-tests-" + Guid.NewGuid().ToString("N"));
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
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
		using (ReplyServer kServer = new ReplyServer(f => f["cmd"] == Cmd(Protocall.SEND_NET_CMD.SEND_REQ_GCM_PROJECT_NUMBER)
			? "{\"ret\":1,\"project_number\":\"4711\"}" : "{\"ret\":1}"))
		{
			kData.m_kNotification.RequestGCMProjectNumber();

			Assert.True(RunUntil(() => kServer.Find(Cmd(Protocall.SEND_NET_CMD.GCM_REGISTER_DEVICE)) != null));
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

		using (ReplyServer kServer = new ReplyServer(f => f["cmd"] == Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR)
			? "{\"ret\":0}" : "{\"ret\":1}"))
		{
			AfGoogleIABEventListener kShop = kData.m_kGoogleIABEventListener;
			int iExits = 0;
			kShop.StartCoroutine(kShop.WaitForBillingSupported("license", () => ++iExits));
			kShop.SendBuyJewelPrime31("SHOP", 3, "payload");
			Assert.Equal(1, iExits);

			Assert.True(RunUntil(() => kServer.Find(Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR)) != null));
			Dictionary<string, string> kError = kServer.Find(Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR));
			Assert.Equal("jewel_120", kError["product_id"]);
			Assert.NotEqual(string.Empty, kError["error"]);
			Assert.Null(kServer.Find(Cmd(Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_PURCHASE_ANDROID)));
			Assert.Equal(iJewel, kData.m_kCharInfo.m_iJewel);
		}
	}

	static bool RunUntil(Func<bool> a_kDone)
	{
		for (int i = 0; i < 1000 && !a_kDone(); ++i)
		{
			Player.Step();
			Thread.Sleep(2);
		}
		return a_kDone();
	}

	// A local server for the WWW stand-in: keeps each posted form and answers what a_kReply gives.
	sealed class ReplyServer : IDisposable
	{
		readonly HttpListener m_kListener = new HttpListener();
		readonly string m_kOldHost = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
		readonly Func<Dictionary<string, string>, string> m_kReply;
		public readonly List<Dictionary<string, string>> Forms = new List<Dictionary<string, string>>();

		public ReplyServer(Func<Dictionary<string, string>, string> a_kReply)
		{
			m_kReply = a_kReply;
			TcpListener kPort = new TcpListener(IPAddress.Loopback, 0);
			kPort.Start();
			int iPort = ((IPEndPoint)kPort.LocalEndpoint).Port;
			kPort.Stop();

			m_kListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
			m_kListener.Start();
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "http://127.0.0.1:" + iPort);
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public Dictionary<string, string> Find(string a_kCmd)
		{
			lock (Forms) return Forms.Find(f => f["cmd"] == a_kCmd);
		}

		void Serve()
		{
			try
			{
				while (true)
				{
					HttpListenerContext kContext = m_kListener.GetContext();
					string kBody = new StreamReader(kContext.Request.InputStream).ReadToEnd();
					Dictionary<string, string> kForm = new Dictionary<string, string>();
					foreach (string kPair in kBody.Split('&', StringSplitOptions.RemoveEmptyEntries))
					{
						string[] kKV = kPair.Split('=', 2);
						kForm[WebUtility.UrlDecode(kKV[0])] = kKV.Length > 1 ? WebUtility.UrlDecode(kKV[1]) : string.Empty;
					}
					lock (Forms) Forms.Add(kForm);
					byte[] kReply = Encoding.UTF8.GetBytes(m_kReply(kForm));
					kContext.Response.OutputStream.Write(kReply, 0, kReply.Length);
					kContext.Response.Close();
				}
			}
			catch (HttpListenerException) { }
			catch (ObjectDisposedException) { }
		}

		public void Dispose()
		{
			m_kListener.Close();
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", m_kOldHost);
		}
	}
}
