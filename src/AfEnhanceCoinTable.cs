using System.IO;
using System.Globalization;

using System.Text;
using System.Text.RegularExpressions;

/******************************************************************
 * table data class
 ******************************************************************/
/***********************
	강화코인 획득량 테이블
 ***********************/
public class AfEnhanceCoinTable : MonoSingletonPersistent<AfEnhanceCoinTable> {
	public int 					m_iBaseCoin;
	public float 				m_fGrade;
	public float 				m_fPet;
	public float 				m_fItem;
	public int 					m_iPlusCoin;

	public override void Init()
	{
		LoadEnhanceCoinTable();
	}
	
	void LoadEnhanceCoinTable()
	{
		string filePath 			= MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "EnhanceCoinTable.tsv";
		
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

			m_iBaseCoin	= int.Parse(cells[0]);
			// float.Parse uses the invariant culture, so the decimal separator in the file is
			// read as a dot regardless of the device locale.
			m_fGrade	= float.Parse(cells[1], CultureInfo.InvariantCulture);
			m_fPet		= float.Parse(cells[2], CultureInfo.InvariantCulture);
			m_fItem		= float.Parse(cells[3], CultureInfo.InvariantCulture);
			m_iPlusCoin	= int.Parse(cells[4]);
		}
		
		reader.Close(); 
	}

}
