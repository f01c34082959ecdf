using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Job 16, the table tools: AfMainLogic loads the pet skill sheet (AfPetSkillTableLoader) and writes
// the client table beside the project; AfTableLoader's upload to the table DB; AfAssetBundleExporter's
// export table.
public class JobToolsTests : IDisposable
{
	// rows of the sheet as the planners fill it: the comment marker ("//" skips the row), a note, then the columns
	const string GUARD = "\t\t1002\tFox Guard\tRaises armor.\t1\t2\t10\t1\t80\t스테이터스 상승\t플레이어\tTRUE\t20\t40\t\t방어력\t10%\t25%\t\t\t\t10\t15\t20\t30\t0";
	const string LUCK = "\t\t1003\tLucky Pack\tMore coins.\t1\t3\t5\t2\t120\t배틀 보상\t\t\t\t\t\t코인\t5%\t20\t\t\t\t\t\t\t\t";

	readonly string m_kDataDir = Directory.CreateTempSubdirectory("jobtools").FullName;

	public JobToolsTests()
	{
		Player.Reset();
		Player.DataPath = m_kDataDir;
		Directory.CreateDirectory(TablePath);
	}

	public void Dispose()
	{
		Player.Reset();
		Directory.Delete(m_kDataDir, true);
	}

	// the project's table folder, beside Assets (Application.dataPath), where the tool writes
	string TablePath { get { return Path.Combine(m_kDataDir, "Data", "Tables"); } }
	string ClientTable { get { return Path.Combine(TablePath, "PetSkillTable.tsv"); } }

	[Fact]
	public void MainLogicLoadsTheSheetFromTheServerAndTheGameReadsTheClientTable()
	{
		using (new ServerProcess(m_kDataDir))
			Assert.Equal("Load Completed.", RunMainLogic());

		// the game's own reader takes every skill row of the sheet from the table folder
		AfSkillTable kSkills = MonoSingletonPersistent<AfSkillTable>.Instance;
		kSkills.LoadPetSkillTable();
		string[] kRows = File.ReadAllLines(Path.Combine(TestSupport.Root, "data", "Sheets", "SPREADSHEET_ID", "0.tsv"))
			.Where(l => l.Length > 0 && !l.StartsWith("//")).ToArray();
		Assert.NotEmpty(kRows);
		Assert.All(kRows, r => Assert.NotNull(kSkills.GetSkillInfo(int.Parse(r.Split('\t')[2]))));
	}

	[Fact]
	public void ClientTableSkipsCommentsTurnsPercentsIntoFractionsAndFillsEmptyCells()
	{
		using (Sheets("//\tNOTE\tID\tNAME\n" + GUARD + "\n" + LUCK, true))
			Assert.Equal("Load Completed.", RunMainLogic());

		string[] kLines = Decode(File.ReadAllText(ClientTable)).Split('\n');
		Assert.Equal(new[]
		{
			"1002\tFox Guard\tRaises armor.\t1\t10\t80\t11\t2\tTRUE\t20\t40\t0\t2\t0.1\t0.25\t-1\t-1\t-1\t10\t15\t20\t30\t0",
			"1003\tLucky Pack\tMore coins.\t1\t5\t120\t16\t-1\tFALSE\t100\t100\t0\t12\t0.05\t20\t-1\t-1\t-1\t0\t0\t0\t0\t0",
		}, kLines);
	}

	// one bad cell in an otherwise good row (column as the sheet counts them, the marker being 0),
	// or no sheet at all: nothing is written
	[Theory]
	[InlineData(-1, null)]
	[InlineData(2, "0")]
	[InlineData(5, "2")]
	[InlineData(10, "Unknown Function")]
	[InlineData(11, "")]
	[InlineData(14, "")]
	[InlineData(18, "5%")]
	[InlineData(24, "0")]
	public void SheetWithABadCellOrNoSheetFailsAndWritesNoTable(int a_iColumn, string a_kValue)
	{
		string kSheet = null;
		if (a_iColumn >= 0)
		{
			string[] kCells = GUARD.Split('\t');
			kCells[a_iColumn] = a_kValue;
			kSheet = string.Join("\t", kCells);
		}
		using (Sheets(kSheet, true))
			Assert.Equal("Load Failed.", RunMainLogic());
		Assert.False(File.Exists(ClientTable));
	}

	// a loader that registers its table in the DB, as each table's loader names its upload command
	class SkillTableLoader : AfPetSkillTableLoader
	{
		protected override int GetUploadCommand() { return (int)UPLOAD_COMMAND.Skill; }
	}

	// the DB upload posts the command to the server type's uploader; a refusal fails the load, and
	// only the Both mode writes the client table after it
	[Theory]
	[InlineData(UploadType.Both, ServerType.DevServer, true, "/PrismDevTable/AfTableUploader.php")]
	[InlineData(UploadType.Server, ServerType.QAServer, true, "/PrismQATable/AfTableUploader.php")]
	[InlineData(UploadType.Both, ServerType.ReleaseServer, false, "/PrismTable/AfTableUploader.php")]
	public void UploadPostsTheCommandAndARefusalFailsTheLoad(UploadType a_eUpload, ServerType a_eServer, bool a_bAccept, string a_kPath)
	{
		AfMainLogic kWindow = new GameObject("AfMainLogic").AddComponent<AfMainLogic>();
		kWindow.enabled = false;
		kWindow._text = new GameObject("_text").AddComponent<UILabel>();
		using (FormServer kServer = Sheets(GUARD, a_bAccept))
		{
			SkillTableLoader kLoader = kWindow.gameObject.AddComponent<SkillTableLoader>();
			kLoader.StartCoroutine(kLoader.StartLoadTable(a_eUpload, a_eServer, TablePath));
			Assert.Equal(a_bAccept ? "Load Completed." : "Load Failed.", WaitForResult(kWindow));

			FormServer.Request kPost = kServer.Requests.Single(r => r.Method == "POST");
			Assert.Equal(a_kPath, kPost.Path);
			Assert.Equal("7", kPost.Form["cmd"]);
		}
		Assert.Equal(a_bAccept && a_eUpload == UploadType.Both, File.Exists(ClientTable));
	}

	[Fact]
	public void ExportTableSkipsHeaderShortAndShaderRowsAndKeepsRowsUntilReleased()
	{
		string kFile = Path.Combine(m_kDataDir, "ExportTable.tsv");
		File.WriteAllText(kFile, "FOLDER\tNAME\tPATH\nCharacters/\tPet_Fox\tAssets/Pet_Fox.prefab\nShaders/\tToon\tAssets/Toon.shader\n"
			+ "Effects/\t\tAssets/Hit.prefab\nshort\trow\n");
		AfAssetBundleExporter.ReleaseExportTable();

		AfAssetBundleExporter.LoadExportTable(kFile);
		AfAssetBundleExporter.LoadExportTable(Path.Combine(m_kDataDir, "Missing.tsv"));
		Assert.Equal(new[] { "Characters/Pet_Fox", null }, AfAssetBundleExporter.m_kExportData.Select(d => d.targetName));
		Assert.Equal(new[] { "Assets/Pet_Fox.prefab", "Assets/Hit.prefab" }, AfAssetBundleExporter.m_kExportData.Select(d => d.filePath));

		AfAssetBundleExporter.LoadExportTable(kFile);
		Assert.Equal(4, AfAssetBundleExporter.m_kExportData.Count);
		AfAssetBundleExporter.ReleaseExportTable();
		Assert.Empty(AfAssetBundleExporter.m_kExportData);
	}

	// the tool's scene as the host builds it; the last line its window shows
	static string RunMainLogic()
	{
		return WaitForResult(Player.Build("AfMainLogic", typeof(AfMainLogic)).GetComponent<AfMainLogic>());
	}

	static string WaitForResult(AfMainLogic a_kWindow)
	{
		Func<string> kLast = () => a_kWindow._text == null ? string.Empty : a_kWindow._text.text.Split('\n').Last();
		TestSupport.RunUntil(() => kLast().StartsWith("Load "));
		return kLast();
	}

	// A local server for the WWW stand-in: the sheet's export (404 when there is none) and the DB
	// uploader, which answers with a_bAccept.
	static FormServer Sheets(string a_kSheet, bool a_bAccept)
	{
		return new FormServer(r => r.Method != "POST" ? a_kSheet : "{\"result\":" + (a_bAccept ? "true" : "false,\"line\":1") + "}");
	}

	static string Decode(string a_kText)
	{
		byte[] kBytes = Convert.FromBase64String(a_kText);
		for (int i = 0; i < kBytes.Length; ++i)
			kBytes[i] -= 99;
		return Encoding.UTF8.GetString(kBytes);
	}
}
