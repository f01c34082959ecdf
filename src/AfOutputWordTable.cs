/*
 * Follows the same load and lookup pattern as the output string table, but reads
 * OutPutWordTable.tsv and localizes through the localizing-word table. Ids map to words built with
 * the country type current at load time.
 */
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;

public class AfOutputWordTable
{
	private Dictionary<int, string> m_kOutputWordMap = new Dictionary<int, string>();
	
	/// <summary>
	/// Clearing is required for a reload to take effect, because LoadTable skips ids it already
	/// holds.
	/// </summary>
	public void ReLoadTable()
	{
		m_kOutputWordMap.Clear();
		LoadTable();
	}
	
	public void LoadTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "OutPutWordTable" + ".tsv";
		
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
			
			if (m_kOutputWordMap.ContainsKey(iIndex))
				continue;
			
			string kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType, kCell[1]);
			
			// Literal backslash-n sequences in the table become line breaks.
			kWord = kWord.Replace("\\n", "\n");
			
			m_kOutputWordMap.Add(iIndex, kWord);
		}
		
		kSr.Close();
	}
	
	/// <summary>
	/// Returns null for an unknown id or when the table file was absent.
	/// </summary>
	public string GetOutputWords(int a_iIndex)
	{
		string kRet;
		
		if(m_kOutputWordMap.TryGetValue(a_iIndex, out kRet))
			return kRet;
		
		return null;
	}
}
