/*
 * Maps integer ids to display strings from OutPutStringTable.tsv, localized through the shared
 * localizing-string table with the country type current at load time. Rows with an empty first
 * cell are skipped, and a repeated id keeps its first text.
 */
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;

public class AfOutputStringTable
{
	private Dictionary<int, string> m_kOutputStringMap = new Dictionary<int, string>();
	
	/// <summary>
	/// LoadTable skips ids already present, so clearing first is what lets a reload replace the old
	/// text.
	/// </summary>
	public void ReLoadTable()
	{
		m_kOutputStringMap.Clear();
		LoadTable();
	}
	
	public void LoadTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "OutPutStringTable" + ".tsv";
		
		FileInfo kEventTable = new FileInfo(kTablePath);
		if (!kEventTable.Exists)
		{
			return;
		}
		
		StreamReader kSr = new StreamReader(kTablePath, Encoding.UTF8);
		string data = kSr.ReadToEnd();
		
		data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(data, Encoding.UTF8, true);
		
		string[] dataSplit = Regex.Split(data, "\n");
		
		for (int i = 0; i < dataSplit.Length; i++)
		{
			string[] kCell = Regex.Split(dataSplit[i], "\t");

			if (kCell[0].Length <= 0)
				continue;
			
			int iIndex = int.Parse(kCell[0]);
			
			if (m_kOutputStringMap.ContainsKey(iIndex))
				continue;
			
			string kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, kCell[1]);
			
			// Turns the two-character sequence backslash-n in table text into a real line break.
			kWord = kWord.Replace("\\n", "\n");
			
			m_kOutputStringMap.Add(iIndex, kWord);
		}
		
		kSr.Close();
	}
	
	public string GetOutputString(int a_iIndex)
	{
		string kRet = null;
		
		if (!m_kOutputStringMap.ContainsKey(a_iIndex))
			return kRet;
		
		kRet = m_kOutputStringMap[a_iIndex];
		
		return kRet;
	}
}
