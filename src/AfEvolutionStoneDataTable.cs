/*
 * Loads evolution stone definitions into a map keyed by index and answers lookups by index or by
 * localized name. Init triggers the load; rows whose index is already present are skipped. Names
 * come from the localized word table and descriptions from the localized string table, both chosen
 * by the current country type, so a name lookup must use the localized text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
///============================================
/// 진화석 테이블
///============================================
/// </summary>
public class AfEvolutionStoneData : System.ICloneable {
	public string			kName = string.Empty;
	public string			kIconName = string.Empty;
	public string			kDesc = string.Empty;
	public int				iType;
	public int				iCount;
	public int				iNewCount;

	/// <summary>
	/// MemberwiseClone gives a shallow copy; since every field is a string or int, changing the
	/// copy's counts leaves the original untouched.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
};

public class AfEvolutionStoneDataTable : MonoSingletonPersistent<AfEvolutionStoneDataTable>
{
	Dictionary<int, AfEvolutionStoneData> m_kEvolutionStoneDataMap = new Dictionary<int, AfEvolutionStoneData>();

	public override void Init()
	{
		LoadEvolutionStoneTable();
	}

	void LoadEvolutionStoneTable()
	{
		string filePath 			= MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "EvolutionStoneTable.tsv";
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
			if( m_kEvolutionStoneDataMap.ContainsKey(iIndex) == true )
				continue;

			int iiType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
			
			
			AfEvolutionStoneData kData = new AfEvolutionStoneData();
			kData.kName				= MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iiType,cells[1]);
			kData.kIconName			= cells[2];
			kData.iType				= int.Parse(cells[3]);

			string kText			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iiType,cells[4]);
			// The two characters backslash and n in the localized description are turned into a
			// real line break.
			kData.kDesc				= kText.Replace("\\n", "\n");
			
			m_kEvolutionStoneDataMap.Add(int.Parse(cells[0]),kData);
		}
		
		reader.Close();
		/* Local file version */
	}

	/// <summary>
	/// Returns null for an unknown index.
	/// </summary>
	public AfEvolutionStoneData GetEvolutionStoneData( int a_iIndex )
	{
		AfEvolutionStoneData kData = null ;
		if( m_kEvolutionStoneDataMap.ContainsKey(a_iIndex) == true )
		{
			kData = m_kEvolutionStoneDataMap[a_iIndex];
		}

		return kData;
	}

	/// <summary>
	/// Scans every entry and keeps the last match the enumeration reaches, so with duplicate names
	/// the result follows dictionary order; returns 0 when nothing matches.
	/// </summary>
	public int GetEvolutionStoneDataIndex( string a_kName )
	{
		int iIndex = 0;
		foreach( KeyValuePair<int, AfEvolutionStoneData> pair in m_kEvolutionStoneDataMap )
		{
			if( pair.Value.kName == a_kName )
			{
				iIndex = pair.Key;
			}
		}
		return iIndex;
	}
}
