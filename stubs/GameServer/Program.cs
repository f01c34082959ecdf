// Stands in for the game's server: a plain console program on 127.0.0.1 that answers what the
// client posts (Maintenance.php, the game script with its "cmd" numbers), serves the data
// files the download step asks for and the table tool's sheets (data/Sheets), and runs the
// multiplay socket at the HTTP port + 1 (MultiplaySocket.cs). The client's URLs keep their
// paths; the Unity stand-in's WWW sends them here (UNITY_WWW_HOST), so any prefix is accepted
// and the last path part decides. The maintenance check answers the server's version: by default
// the client's own (src/CurrentBundleVersion.cs), else --version V (another one: the client's
// version box).
//
//   dotnet run --project stubs/GameServer -- --port 8080 [--maintenance] [--tutorial-done] [--event-popup] [--version V] [--data DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int iPort = 8080;
			bool bMaintenance = false;
			bool bTutorialDone = false;
			bool bEventPopup = false;
			string kVersion = CurrentBundleVersion.version;
			string kAccountDir = null;
			for (int i = 0; i < args.Length; ++i)
			{
				if (args[i] == "--port" && i + 1 < args.Length) iPort = int.Parse(args[++i]);
				else if (args[i] == "--maintenance") bMaintenance = true;
				else if (args[i] == "--tutorial-done") bTutorialDone = true;
				else if (args[i] == "--event-popup") bEventPopup = true;
				else if (args[i] == "--version" && i + 1 < args.Length) kVersion = args[++i];
				else if (args[i] == "--data" && i + 1 < args.Length) kAccountDir = args[++i];
				else { Console.Error.WriteLine("usage: GameServer [--port N] [--maintenance] [--tutorial-done] [--event-popup] [--version V] [--data DIR]"); return 2; }
			}

			string kRoot = FindRoot();
			if (kRoot == null) { Console.Error.WriteLine("data/Tables not found above " + AppContext.BaseDirectory); return 1; }
			if (kAccountDir == null) kAccountDir = Path.Combine(kRoot, "stubs", "GameServer");

			string kBase = "http://127.0.0.1:" + iPort + "/";
			GameData kData = new GameData(Path.Combine(kRoot, "data"));
			Accounts kAccounts = new Accounts(Path.Combine(kAccountDir, "accounts.json")) { TutorialDone = bTutorialDone };
			GameScript kScript = new GameScript(kData, kAccounts, "127.0.0.1:" + (iPort + 1)) { EventPopupOn = bEventPopup };

			new MultiplaySocket(kData, kAccounts, kScript).Start(iPort + 1);

			HttpListener kListener = new HttpListener();
			kListener.Prefixes.Add(kBase);
			kListener.Start();
			Console.WriteLine("GameServer on " + kBase + (bMaintenance ? " (maintenance)" : "") + ", data " + kData.Root + ", accounts " + kAccounts.Path);

			while (true)
			{
				HttpListenerContext kCtx = kListener.GetContext();
				try
				{
					// one request at a time, beside the multiplay socket's packets
					lock (kScript) Handle(kCtx, kBase, bMaintenance, kVersion, kData, kScript);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					kCtx.Response.StatusCode = 500;
				}
				kCtx.Response.Close();
			}
		}

		static void Handle(HttpListenerContext a_kCtx, string a_kBase, bool a_bMaintenance, string a_kVersion, GameData a_kData, GameScript a_kScript)
		{
			string kPath = a_kCtx.Request.Url.AbsolutePath;
			string kLast = kPath.Substring(kPath.LastIndexOf('/') + 1);
			int iData = kPath.IndexOf("/data/", StringComparison.Ordinal);

			if (kLast == "Maintenance.php")
			{
				Dictionary<string, string> kForm = ReadForm(a_kCtx.Request);
				Log(kPath, kForm);
				JsonObject kReply;
				if (a_bMaintenance)
				{
					// DownProgress shows "reason" when ret is not 1.
					kReply = new JsonObject { ["ret"] = 0, ["reason"] = "The server is under maintenance. Please try again later." };
				}
				else
				{
					kReply = new JsonObject
					{
						["ret"] = 1,
						["version"] = a_kVersion,
						["path"] = new JsonObject
						{
							["url"] = a_kBase,
							["multi"] = a_kScript.SocketAddress,
							["data"] = a_kBase + "data/",
						},
					};
				}
				Reply(a_kCtx, kReply);
			}
			else if (iData >= 0)
			{
				string kRel = Uri.UnescapeDataString(kPath.Substring(iData + "/data/".Length));
				byte[] kBytes = a_kData.GetFile(kRel);
				Console.WriteLine("GET data/" + kRel + (kBytes == null ? " (not found)" : " " + kBytes.Length + " bytes"));
				if (kBytes == null)
				{
					a_kCtx.Response.StatusCode = 404;
					return;
				}
				a_kCtx.Response.ContentType = "application/octet-stream";
				a_kCtx.Response.ContentLength64 = kBytes.Length;
				a_kCtx.Response.OutputStream.Write(kBytes, 0, kBytes.Length);
			}
			else if (kLast == "export")
			{
				// The table tool's sheet (AfPetSkillTableLoader): the spreadsheet's TSV export of the tab "gid".
				Dictionary<string, string> kForm = ReadForm(a_kCtx.Request);
				string kId, kGid;
				string kSheet = kForm.TryGetValue("id", out kId) && kForm.TryGetValue("gid", out kGid) ? a_kData.Sheet(kId, kGid) : null;
				Console.WriteLine("GET " + kPath + a_kCtx.Request.Url.Query + (kSheet == null ? " (not found)" : " " + kSheet.Length + " chars"));
				if (kSheet == null)
				{
					a_kCtx.Response.StatusCode = 404;
					return;
				}
				byte[] kBytes = Encoding.UTF8.GetBytes(kSheet);
				a_kCtx.Response.ContentType = "text/tab-separated-values; charset=utf-8";
				a_kCtx.Response.ContentLength64 = kBytes.Length;
				a_kCtx.Response.OutputStream.Write(kBytes, 0, kBytes.Length);
			}
			else if (kLast == "AfTableUploader.php")
			{
				// The table tool's upload (AfTableLoader): registered when "cmd" names one of its upload commands.
				Dictionary<string, string> kForm = ReadForm(a_kCtx.Request);
				Log(kPath, kForm);
				string kCmd;
				int iCmd;
				bool bKnown = kForm.TryGetValue("cmd", out kCmd) && int.TryParse(kCmd, out iCmd) && iCmd >= 1 && iCmd <= 50;
				Reply(a_kCtx, new JsonObject { ["result"] = bKnown });
			}
			else if (kLast.EndsWith(".php", StringComparison.Ordinal))
			{
				// The game script (index.php) and the push script post the same form with "cmd".
				Dictionary<string, string> kForm = ReadForm(a_kCtx.Request);
				Log(kPath, kForm);
				Reply(a_kCtx, a_kScript.Run(kForm));
			}
			else
			{
				a_kCtx.Response.StatusCode = 404;
			}
		}

		static void Reply(HttpListenerContext a_kCtx, JsonObject a_kReply)
		{
			byte[] kBytes = Encoding.UTF8.GetBytes(a_kReply.ToJsonString());
			Console.WriteLine("  -> " + (kBytes.Length > 300 ? Encoding.UTF8.GetString(kBytes, 0, 300) + "..." : Encoding.UTF8.GetString(kBytes)));
			a_kCtx.Response.ContentType = "application/json; charset=utf-8";
			a_kCtx.Response.ContentLength64 = kBytes.Length;
			a_kCtx.Response.OutputStream.Write(kBytes, 0, kBytes.Length);
		}

		static void Log(string a_kPath, Dictionary<string, string> a_kForm)
		{
			StringBuilder kSb = new StringBuilder("POST " + a_kPath);
			foreach (KeyValuePair<string, string> kPair in a_kForm)
				kSb.Append(' ').Append(kPair.Key).Append('=').Append(kPair.Key == "ticket" ? "..." : kPair.Value);
			Console.WriteLine(kSb.ToString());
		}

		/// <summary>
		/// The form fields of a post (urlencoded or multipart, as a WWWForm may send them) and of the
		/// query string.
		/// </summary>
		static Dictionary<string, string> ReadForm(HttpListenerRequest a_kRequest)
		{
			Dictionary<string, string> kForm = new Dictionary<string, string>();
			AddUrlEncoded(kForm, a_kRequest.Url.Query.TrimStart('?'));
			if (!a_kRequest.HasEntityBody)
				return kForm;

			byte[] kBody;
			using (MemoryStream kMs = new MemoryStream())
			{
				a_kRequest.InputStream.CopyTo(kMs);
				kBody = kMs.ToArray();
			}
			string kType = a_kRequest.ContentType ?? string.Empty;
			int iBoundary = kType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (kType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && iBoundary >= 0)
			{
				string kBoundary = "--" + kType.Substring(iBoundary + "boundary=".Length).Trim('"');
				string kText = Encoding.UTF8.GetString(kBody);
				foreach (string kPart in kText.Split(kBoundary))
				{
					int iHead = kPart.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					int iName = kPart.IndexOf("name=\"", StringComparison.Ordinal);
					if (iHead < 0 || iName < 0 || iName > iHead)
						continue;
					string kName = kPart.Substring(iName + 6, kPart.IndexOf('"', iName + 6) - iName - 6);
					string kValue = kPart.Substring(iHead + 4);
					if (kValue.EndsWith("\r\n", StringComparison.Ordinal))
						kValue = kValue.Substring(0, kValue.Length - 2);
					kForm[kName] = kValue;
				}
			}
			else
			{
				AddUrlEncoded(kForm, Encoding.UTF8.GetString(kBody));
			}
			return kForm;
		}

		static void AddUrlEncoded(Dictionary<string, string> a_kForm, string a_kText)
		{
			foreach (string kPair in a_kText.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int iEq = kPair.IndexOf('=');
				string kKey = iEq < 0 ? kPair : kPair.Substring(0, iEq);
				string kValue = iEq < 0 ? string.Empty : kPair.Substring(iEq + 1);
				a_kForm[WebUtility.UrlDecode(kKey)] = WebUtility.UrlDecode(kValue);
			}
		}

		/// <summary>
		/// The checkout root: the first folder above the program that holds data/Tables.
		/// </summary>
		static string FindRoot()
		{
			foreach (string kStart in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo kDir = new DirectoryInfo(kStart); kDir != null; kDir = kDir.Parent)
				{
					if (Directory.Exists(Path.Combine(kDir.FullName, "data", "Tables")))
						return kDir.FullName;
				}
			}
			return null;
		}
	}
}
