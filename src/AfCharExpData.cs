/*
 * Loads the user rank table into a map from level to per-level values and answers lookups by
 * level. Init must run before GetCharExpData; until then, or when the file is missing, every
 * lookup returns null. Each AfCharExpData is a plain record filled once per row.
 */
using System.Collections.Generic;
using System.IO;

using System.Text;
using System.Text.RegularExpressions;

/******************************************************************
 * table data class
 ******************************************************************/
public class AfCharExpData
{
	public int m_iAddStamina;
	public int m_iAddFriendCount;
	public int m_iAddJewelCount;
	public int m_iExp;
	public int m_iAddCostCount;
}

/*
    캐릭터 경험치 테이블
 */
public class AfCharExpTable
{
	Dictionary<int, AfCharExpData> m_kExpMap = new Dictionary<int, AfCharExpData>();
	
	public void Init()
	{
		LoadTable();
	}
	
	void LoadTable()
	{
		string filePath 			= MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "UserRankTable.tsv";

		//File string read
		FileInfo fileInfo			= new FileInfo(filePath); 
		if (!fileInfo.Exists) 
		{
			return;
		}
		
		// The whole file is read and passed through the utility's ConvertBase64ToString before
		// rows are split on newline and cells on tab.
		StreamReader reader 		= new StreamReader(filePath, Encoding.UTF8); string text = (reader.ReadToEnd()); 
		text =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);

		// Split into rows.
		string[] rows = Regex.Split(text, "\n"); 
		
		// Read each row.
		for (int i = 0; i < rows.Length; ++i) 
		{ 
			// Rows that are blank after trimming, such as the empty piece after a trailing
			// newline, are skipped.
			if (rows[i].Trim().Length == 0)
				continue;
			// Split row into cells.
			string[] cells = Regex.Split(rows[i], "\t"); 
			AfCharExpData expData = new AfCharExpData();
			
			expData.m_iAddStamina = int.Parse(cells[1]);
			expData.m_iAddFriendCount = int.Parse(cells[2]);
			expData.m_iAddJewelCount = int.Parse(cells[3]);

			string kExp = cells[4];
			// The experience column may carry thousands separators; commas are stripped first, so
			// 12,500 becomes 12500 before int.Parse.
			kExp = kExp.Replace(",", string.Empty);

			expData.m_iExp = int.Parse(kExp);
			expData.m_iAddCostCount = int.Parse(cells[5]);

			// Column 0 is the level key; a level repeated in the file makes Add throw and stops
			// the load.
			m_kExpMap.Add(int.Parse(cells[0]), expData);
		}
		
		reader.Close(); 
	}

	public AfCharExpData GetCharExpData(int a_iLv)
	{
		AfCharExpData kData = null;

		if( m_kExpMap.ContainsKey(a_iLv) == false )
		{
			return kData;
		}

		kData = m_kExpMap[a_iLv];

		return kData;
	}
}
