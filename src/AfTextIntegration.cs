/*
 * Collects every distinct character used in two localization tables and writes one set per
 * language. On Start it picks the data folder for the platform, reads the word and string tables
 * from its Tables folder, and undoes their Base64 and byte shift. It then feeds the first tab
 * field of each line to the KR set and the second to the JP set. Both tables share the same two
 * sets, so a character is kept once however often it appears. Both sets are written to their own
 * files even when a table is missing and a set is empty.
 */
using UnityEngine;

using System;
using System.Text.RegularExpressions;
using System.Text;
using System.IO;

public class AfTextIntegration : MonoBehaviour {
	
	private string m_kDataPath = string.Empty;
	private string m_kTablePath = string.Empty;
	
	private string m_kText_KR = string.Empty;
	private string m_kText_JP = string.Empty;
	
	void Start () 
	{
		if(	Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// Desktop uses a Data folder one level above Application.dataPath, and mobile uses the
			// persistent data folder. Any other platform leaves the path empty, so the tables are
			// looked up under a relative Tables/ folder.
			m_kDataPath = Application.dataPath + "/../Data/";
		}
		else if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			m_kDataPath = Application.persistentDataPath + "/Data/";
		}
		
		m_kTablePath = m_kDataPath + "Tables/";
		
		LoadWordTable();
		LoadStringTable();
		
		Save_KRText();
		Save_JPText();
	}
	
	private void LoadWordTable() 
	{
		string  kFilePath;
		
		kFilePath = m_kTablePath + "LocalizionWordTable.tsv";
		
		// A missing file is skipped without a message, leaving that table's characters out of both
		// sets.
		FileInfo kFileInfo = new FileInfo(kFilePath);
		if(!kFileInfo.Exists)
			return;
		
		StreamReader kStreamReader;
		kStreamReader = new StreamReader(kFilePath, System.Text.Encoding.UTF8);
		
		string kWebData = kStreamReader.ReadToEnd();
		// Undoes the same +99 byte shift and Base64 step that AfTableLoader.ConvertStringToBase64
		// applies.
		kWebData = ConvertBase64ToString(kWebData, System.Text.Encoding.UTF8, true);

		string[] kLines = Regex.Split(kWebData, "\n");
		for (int i = 0; i < kLines.Length; i++) 
		{
			if (kLines[i].Trim().Length == 0)
				continue;
			string[] kFields = Regex.Split(kLines[i], "\t");
			AddKRText(kFields[0]);
			// Every line must have at least two fields, or this index throws; a trailing empty line
			// is skipped above.
			AddJPText(kFields[1]);
		}
		
		kStreamReader.Close();
	}
	
	private void LoadStringTable() 
	{
		string  kFilePath;
		
		kFilePath = m_kTablePath + "LocalizionStringTable.tsv";
		
		FileInfo kFileInfo = new FileInfo(kFilePath);
		if(!kFileInfo.Exists)
			return;
		
		StreamReader kStreamReader;
		kStreamReader = new StreamReader(kFilePath, System.Text.Encoding.UTF8);
		
		string kWebData = kStreamReader.ReadToEnd();
		kWebData = ConvertBase64ToString(kWebData, System.Text.Encoding.UTF8, true);
		
		string[] kLines = Regex.Split(kWebData, "\n");
		for (int i = 0; i < kLines.Length; i++) 
		{
			if (kLines[i].Trim().Length == 0)
				continue;
			string[] kFields = Regex.Split(kLines[i], "\t");
			// Column 0 goes to the KR set and column 1 to the JP set; any later columns are
			// ignored.
			AddKRText(kFields[0]);
			AddJPText(kFields[1]);
		}
		
		kStreamReader.Close();
	}
	
	private void AddKRText(string a_kText)
	{
		// Appends each character not yet in m_kText_KR, keeping first-seen order; for example,
		// adding "aba" to "b" gives "ba". The scan compares UTF-16 units, so a character outside
		// the Basic Multilingual Plane is stored as two separate halves. The cost grows with the
		// input length times the set size.
		for(int i = 0; i < a_kText.Length; i++)
		{
			bool bFind = false;
			for(int j = 0; j < m_kText_KR.Length; j++)
			{
				if(a_kText[i] == m_kText_KR[j])
				{
					bFind = true;
					break;
				}
			}
			
			if(bFind == false)
			{
				m_kText_KR += a_kText[i];
			}
		}
	}
	
	private void AddJPText(string a_kText)
	{
		// Same first-seen deduplication as AddKRText, against the JP set.
		for(int i = 0; i < a_kText.Length; i++)
		{
			bool bFind = false;
			for(int j = 0; j < m_kText_JP.Length; j++)
			{
				if(a_kText[i] == m_kText_JP[j])
				{
					bFind = true;
					break;
				}
			}
			
			if(bFind == false)
			{
				m_kText_JP += a_kText[i];
			}
		}
	}
	
	private void Save_KRText()
	{
		// CreateText overwrites any earlier output; the set is written as one run of characters
		// with no separators.
		using (StreamWriter outfile = System.IO.File.CreateText(m_kTablePath + "/TextIntegration_KR.tsv"))
		{
			outfile.Write(m_kText_KR);
			outfile.Close();
		}
	}
	
	private void Save_JPText()
	{
		using (StreamWriter outfile = System.IO.File.CreateText(m_kTablePath + "/TextIntegration_JP.tsv"))
		{
			outfile.Write(m_kText_JP);
			outfile.Close();
		}
	}
	
	public string ConvertBase64ToString(string input, System.Text.Encoding encoding, bool crypto)
	{
		byte[] buffer = System.Convert.FromBase64String(input);
		if(crypto)
		{
			// Subtracting 99 wraps modulo 256 and undoes the +99 shift, so 43 returns to 200.
			// Input that is not valid Base64 makes FromBase64String throw FormatException.
			for(int i = 0;i < buffer.Length;i++) { buffer[i] -= 99; }
		}
		return encoding.GetString(buffer);
	}
}
