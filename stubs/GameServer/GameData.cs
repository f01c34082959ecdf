// Stands in for the game's server: the data side. It serves the files under the checkout's data/
// folder as the download step (DownProgress) reads them: the tables under Tables/ and the asset
// bundles under AssetBundles/ (.tsv: a bundle's bytes in Base64) as Base64 text (each UTF-8 byte
// shifted by 99, as AfUtility.ConvertBase64ToString undoes it), other folders' files as they are
// (Banner/: the home's banner images, blank placeholders), one zip per
// folder, the FileHashTable*.xml lists (SHA-1 of each served file, upper-case hex) and VerInfo.xml.
// The table sources stay plain tab-separated text; lines starting with '#' are notes and are not
// served.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public class GameData
	{
		public readonly string Root;

		// Files the loaders read as they are (no Base64): MissileTable skips its first row itself.
		static readonly HashSet<string> s_kPlainFiles = new HashSet<string> { "MissileTable.tsv", "TextIntegration_KR.tsv", "TextIntegration_JP.tsv", "Ad.tsv" };

		const string TexturePath = "ClientTextures/";
		const string LoadingTexturePath = "ClientTextures/Loading/";
		// The table tool's spreadsheets (Sheets/ID/GID.tsv): read by the tool, not downloaded by the game.
		const string SheetPath = "Sheets";

		readonly Dictionary<string, byte[]> m_kFiles = new Dictionary<string, byte[]>();
		readonly Dictionary<string, List<string[]>> m_kTables = new Dictionary<string, List<string[]>>();

		public GameData(string a_kRoot)
		{
			Root = a_kRoot;
			List<string> kServed = new List<string>();
			foreach (string kFile in Directory.GetFiles(a_kRoot, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string kRel = Path.GetRelativePath(a_kRoot, kFile).Replace('\\', '/');
				if (!kRel.Contains('/') || kRel.StartsWith(SheetPath + "/", StringComparison.Ordinal))
					continue;
				string kName = Path.GetFileName(kRel);
				byte[] kBytes = File.ReadAllBytes(kFile);
				if ((kRel.StartsWith("Tables/", StringComparison.Ordinal) || kRel.StartsWith("AssetBundles/", StringComparison.Ordinal)) && kName.EndsWith(".tsv", StringComparison.Ordinal))
				{
					List<string> kLines = Encoding.UTF8.GetString(kBytes).Replace("\r", string.Empty).Split('\n')
						.Where(l => l.Length > 0 && !l.StartsWith("#", StringComparison.Ordinal)).ToList();
					m_kTables[kName] = kLines.Select(l => l.Split('\t')).ToList();
					if (!s_kPlainFiles.Contains(kName))
						kBytes = Encode(string.Join("\n", kLines));
				}
				m_kFiles[kRel] = kBytes;
				kServed.Add(kRel);
			}

			// One zip per folder, named after the folder, listed beside its files.
			List<string> kZips = new List<string>();
			foreach (IGrouping<string, string> kFolder in kServed.GroupBy(FolderOf))
			{
				string kZip = kFolder.Key + kFolder.Key.TrimEnd('/').Split('/').Last() + ".zip";
				m_kFiles[kZip] = Zip(kFolder);
				kZips.Add(kZip);
			}

			m_kFiles["FileHashTableA.xml"] = HashTable(kServed.Where(f => !f.StartsWith(TexturePath, StringComparison.Ordinal)));
			m_kFiles["FileHashTableAZ.xml"] = HashTable(kZips.Where(f => !f.StartsWith(TexturePath, StringComparison.Ordinal)));
			// The tutorial lists hold the same files: the tutorial runs on every table.
			m_kFiles["FileHashTableAT.xml"] = m_kFiles["FileHashTableA.xml"];
			m_kFiles["FileHashTableATZ.xml"] = m_kFiles["FileHashTableAZ.xml"];
			m_kFiles["TexturesFileHashTable.xml"] = HashTable(kServed.Where(f => f.StartsWith(TexturePath, StringComparison.Ordinal)));
			m_kFiles["TexturesFileHashTableZ.xml"] = HashTable(kZips.Where(f => f.StartsWith(TexturePath, StringComparison.Ordinal)));
			m_kFiles["DownLoadingTexturesFileHashTable.xml"] = HashTable(kServed.Where(f => FolderOf(f) == LoadingTexturePath));

			// The version number changes whenever a served file changes.
			StringBuilder kAll = new StringBuilder();
			foreach (string kRel in kServed.Concat(kZips))
				kAll.Append(kRel).Append(Sha1(m_kFiles[kRel]));
			long lVer = BitConverter.ToInt64(SHA1.HashData(Encoding.UTF8.GetBytes(kAll.ToString())), 0) & 0x7FFFFFFFFFFFL;
			m_kFiles["VerInfo.xml"] = Encoding.UTF8.GetBytes("<Data><VerInfo>" + lVer + "</VerInfo></Data>");
		}

		public byte[] GetFile(string a_kRel)
		{
			byte[] kBytes;
			return m_kFiles.TryGetValue(a_kRel, out kBytes) ? kBytes : null;
		}

		/// <summary>
		/// A tab of a spreadsheet as its TSV export gives it: the rows, no line break after the last;
		/// null when there is no such tab.
		/// </summary>
		public string Sheet(string a_kId, string a_kGid)
		{
			string kFile = Path.Combine(Root, SheetPath, a_kId, a_kGid + ".tsv");
			return File.Exists(kFile) ? File.ReadAllText(kFile).Replace("\r", string.Empty).TrimEnd('\n') : null;
		}

		/// <summary>
		/// The plain rows of a table under Tables/ (cells split on tabs), empty when it is not shipped.
		/// </summary>
		public List<string[]> Rows(string a_kTable)
		{
			List<string[]> kRows;
			return m_kTables.TryGetValue(a_kTable, out kRows) ? kRows : new List<string[]>();
		}

		/// <summary>
		/// The experience at which a level ends, as AfItemExpTable.GetLvMaxExp reads ItemPetExpTable:
		/// the level's row, the exp type's column (50, 100 … 500: columns 1 to 10); 0 below level 1,
		/// past the last row or for another exp type.
		/// </summary>
		public int LvExp(int a_iExpType, int a_iLv)
		{
			List<string[]> kRows = Rows("ItemPetExpTable.tsv");
			int iColumn = a_iExpType / 50;
			if (a_iLv < 1 || a_iLv > kRows.Count || a_iExpType % 50 != 0 || iColumn < 1 || iColumn > 10)
				return 0;
			return int.Parse(kRows[a_iLv - 1][iColumn]);
		}

		/// <summary>
		/// The integer in a column of every row that has one.
		/// </summary>
		public List<int> Column(string a_kTable, int a_iColumn)
		{
			List<int> kList = new List<int>();
			int iValue;
			foreach (string[] kRow in Rows(a_kTable))
			{
				if (kRow.Length > a_iColumn && int.TryParse(kRow[a_iColumn], out iValue))
					kList.Add(iValue);
			}
			return kList;
		}

		static string FolderOf(string a_kRel)
		{
			return a_kRel.Substring(0, a_kRel.LastIndexOf('/') + 1);
		}

		static byte[] Encode(string a_kText)
		{
			byte[] kBytes = Encoding.UTF8.GetBytes(a_kText);
			for (int i = 0; i < kBytes.Length; ++i)
				kBytes[i] = (byte)(kBytes[i] + 99);
			return Encoding.ASCII.GetBytes(Convert.ToBase64String(kBytes));
		}

		/// <summary>
		/// The folder's served files, flat: DownProgress unpacks a zip beside the path it was listed
		/// under.
		/// </summary>
		byte[] Zip(IEnumerable<string> a_kFiles)
		{
			using (MemoryStream kMs = new MemoryStream())
			{
				using (ZipArchive kZip = new ZipArchive(kMs, ZipArchiveMode.Create, true))
				{
					foreach (string kRel in a_kFiles)
					{
						ZipArchiveEntry kEntry = kZip.CreateEntry(Path.GetFileName(kRel));
						kEntry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
						using (Stream kStream = kEntry.Open())
							kStream.Write(m_kFiles[kRel], 0, m_kFiles[kRel].Length);
					}
				}
				return kMs.ToArray();
			}
		}

		byte[] HashTable(IEnumerable<string> a_kFiles)
		{
			StringBuilder kSb = new StringBuilder("<Data>\n");
			foreach (string kRel in a_kFiles)
			{
				kSb.Append("  <File><FileName>").Append(Path.GetFileName(kRel))
					.Append("</FileName><HashCode>").Append(Sha1(m_kFiles[kRel]))
					.Append("</HashCode><SavePath>").Append(FolderOf(kRel))
					.Append("</SavePath><Size>").Append(m_kFiles[kRel].Length)
					.Append("</Size></File>\n");
			}
			kSb.Append("</Data>\n");
			return Encoding.UTF8.GetBytes(kSb.ToString());
		}

		static string Sha1(byte[] a_kBytes)
		{
			return Convert.ToHexString(SHA1.HashData(a_kBytes));
		}
	}
}
