/*
 * Holds event popup entries keyed by id and returns them by id. Entries arrive through AddData,
 * which keeps the first entry for an id and ignores later ones. The table loader follows the same
 * rule and localizes the title and description keys for the current country type before storing.
 * Lookups for an unknown id return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class AfEventPopupData
{
	public int		iType;
	public int		iGroup;
	public int		iLv;
	public string	kTitle = string.Empty;
	public string	kDesc = string.Empty;
	public bool		bLucky;
	public string	kImgName = string.Empty;
}

/// <summary>
///============================================
/// 이벤트 팝업 테이블
///============================================
/// </summary>
public class AfEventPopupDataTable : MonoSingletonPersistent<AfEventPopupDataTable>
{
	Dictionary<int, AfEventPopupData> m_kEventPopupDataMap = new Dictionary<int, AfEventPopupData>();

	public override void Init()
	{
	}

    /// <summary>
    /// The two characters backslash and n in title and subject become a real line break, so text
    /// stored as Line1 backslash-n Line2 displays on two lines.
    /// </summary>
    public void AddData(int id, int type, int groupID, string title, string subject, int level, bool lucky, string image)
    {
        if (m_kEventPopupDataMap.ContainsKey(id) == false)
        {
            AfEventPopupData kData = new AfEventPopupData();
            kData.iType = type;
            kData.iGroup = groupID;
            kData.kTitle = title.Replace("\\n", "\n");
            kData.kDesc = subject.Replace("\\n", "\n");
            kData.iLv = level;
            kData.bLucky = lucky;
            kData.kImgName = image;

            m_kEventPopupDataMap.Add(id, kData);
        }
    }

	void LoadEventPopupTable()
	{
		string filePath 			= MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "EventPopupTable.tsv";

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
			// A row whose id is already present is skipped, so whichever came first for an id, an
			// earlier row or an AddData call, is kept.
			if( m_kEventPopupDataMap.ContainsKey(iIndex) == true )
				continue;

			AfEventPopupData kData = new AfEventPopupData();
			// The country type selects which localized text GetLocalizingString returns for the
			// keys in cells 3 and 4.
			int iiType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;


			kData.iType = int.Parse(cells[1]);
			kData.iGroup = int.Parse(cells[2]);

			string kText			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iiType,cells[3]);
			kData.kTitle			= kText.Replace("\\n", "\n");

			kText					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iiType,cells[4]);
			kData.kDesc				= kText.Replace("\\n", "\n");
			kData.iLv		        = int.Parse(cells[5]);

			// Only the exact value 1 marks the popup as lucky; 0 or any other number gives false.
			kData.bLucky			= int.Parse(cells[6]) == 1;
			kData.kImgName			= cells[7];

            m_kEventPopupDataMap.Add(iIndex, kData);

		}
		
		reader.Close();
		/* Local file version */
	}

	/// <summary>
	/// Returns null rather than throwing when the id is absent.
	/// </summary>
	public AfEventPopupData GetEventPopupData(int a_iIndex)
	{
		AfEventPopupData kData = null;
		if( m_kEventPopupDataMap.ContainsKey(a_iIndex) == true )
			kData = m_kEventPopupDataMap[a_iIndex];

		return kData;
	}
}
