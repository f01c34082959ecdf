/*
 * Loads enhancement material definitions from a tab-separated table into a map keyed by index and
 * answers lookups by index or by localized name. Init must run first; a missing file leaves the
 * map empty, so lookups return null or 0. Each row's grade comes from its star list for type 0 and
 * from its index for every other type.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class AfEnhanceMaterialsData : System.ICloneable {
	public string			m_kName = string.Empty;
	public string			m_kDesc = string.Empty;
	public long				m_lUid;
	public int				m_iIndex;
	public int				m_iType;
	public int				m_iKind;
	public int				m_iValue;
	public int				m_iCoin;
	public int				m_iSale;
	public int				m_iGrade;
	public int				m_iAcquireTime; // 획득시간
	public bool 			m_bNew;
	public List<int>		m_StarList = new List<int>();
	public string			m_kIconName = string.Empty;
	public string			m_kIconNameBG = string.Empty;	// 강화재료 등급별 배경이미지

	/// <summary>
	/// Shallow copy: the clone shares the same m_StarList instance, so adding stars through one
	/// changes both.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
};

public class AfEnhanceMaterialsTable {
		Dictionary<int, AfEnhanceMaterialsData> m_kEnhanceMaterialsDataMap = new Dictionary<int, AfEnhanceMaterialsData>();


		public void Init()
		{
				LoadEnhanceMaterialsTable();
		}

		void LoadEnhanceMaterialsTable()
		{
			string filePath 			= MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "EnhanceMaterialsTable.tsv";
			
			//File string read
			FileInfo fileInfo			= new FileInfo(filePath); 
			if (!fileInfo.Exists) 
			{
				return;
			}
			StreamReader reader 		= new StreamReader(filePath, Encoding.UTF8); string text = (reader.ReadToEnd()); 
			text =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);
			
			// Split into rows.
			string[] rows = Regex.Split(text, "\n"); 
			
			// Read each row.
			for (int i = 0; i < rows.Length; ++i) 
			{ 
				if (rows[i].Trim().Length == 0)
					continue;
				// Split row into cells.
				string[] cells = Regex.Split(rows[i], "\t"); 
				int iIndex	= int.Parse(cells[0]);

				// Repeated indexes keep the first row; later duplicates are skipped before any
				// other column is parsed.
				if( m_kEnhanceMaterialsDataMap.ContainsKey(iIndex) == true )
					continue;

				int iiType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;


				AfEnhanceMaterialsData enhanceMaterialsData = new AfEnhanceMaterialsData();

				enhanceMaterialsData.m_iIndex = iIndex;
				enhanceMaterialsData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iiType,cells[1]);
				enhanceMaterialsData.m_kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iiType,cells[2]);
				enhanceMaterialsData.m_iType = int.Parse(cells[3]);
				enhanceMaterialsData.m_iKind = int.Parse(cells[4]);

				// For type 0, column 5 is a comma-separated star list; every value is stored and
				// the grade ends as the last one, so 3,4,5 gives stars [3,4,5] and grade 5.
				if( enhanceMaterialsData.m_iType == 0 )// Rune 
				{
						string[] starCells = cells[5].Split(',');
						for( int j = 0 ; j < starCells.Length ; ++j )
						{
								enhanceMaterialsData.m_StarList.Add(int.Parse(starCells[j]));
								enhanceMaterialsData.m_iGrade = int.Parse(starCells[j]);
						}
				}
				else
				{
					// Other types take the grade from the last two digits of the index offset from
					// 70000: index 70203 gives 203 % 100 = 3, then (3 + 1) * 2 = 8.
					int iGrade = (enhanceMaterialsData.m_iIndex-70000) % 100;
					enhanceMaterialsData.m_iGrade = (iGrade + 1) *2;
				}
				enhanceMaterialsData.m_iValue = int.Parse(cells[6]);
				enhanceMaterialsData.m_iCoin = int.Parse(cells[7]);
				enhanceMaterialsData.m_iSale = int.Parse(cells[8]);
				enhanceMaterialsData.m_kIconName = cells[9];
				// Columns 9 and 10 are used as raw icon and grade background image names, with no
				// localization.
				enhanceMaterialsData.m_kIconNameBG = cells[10];

				m_kEnhanceMaterialsDataMap.Add(iIndex,enhanceMaterialsData);
			}
			
			reader.Close();
			/* Local file version */
		}


		public AfEnhanceMaterialsData GetEnhanceMaterialsData( int a_iIndex )
		{
			AfEnhanceMaterialsData kData = null;

			if( m_kEnhanceMaterialsDataMap.ContainsKey(a_iIndex) == true )
			{
					kData = m_kEnhanceMaterialsDataMap[a_iIndex];
			}

			return kData;
		}

		/// <summary>
		/// Stops at the first entry whose localized name equals the argument and returns its stored
		/// index, or 0 when none matches.
		/// </summary>
		public int GetEnhanceMaterialsIndex( string a_kName )
		{
				int iIndex = 0;
				foreach( KeyValuePair<int, AfEnhanceMaterialsData> pair in m_kEnhanceMaterialsDataMap )
				{
						if( pair.Value.m_kName == a_kName )
						{
								iIndex = pair.Value.m_iIndex;
								break;
						}
				}

				return iIndex;
		}
}
