/*
 * Reads the Korean and Japanese text integration files whole into two public strings, as raw UTF-8
 * text with no conversion or parsing. LoadTable loads both, and a missing file leaves its string
 * empty.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class AfTextIntegrationTable
{
	public string m_kText_KR = string.Empty;
	public string m_kText_JP = string.Empty;

	public void LoadTable()
	{
		LoadTextIntegration_KR();
		LoadTextIntegration_JP();
	}

	private void LoadTextIntegration_KR()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "TextIntegration_KR.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if((fileInfo == null) || (fileInfo.Exists == false))
			return;
		
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string str = sr.ReadToEnd();
		m_kText_KR = str;
		sr.Close();
	}

	private void LoadTextIntegration_JP()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "TextIntegration_JP.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if((fileInfo == null) || (fileInfo.Exists == false))
			return;
		
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string str = sr.ReadToEnd();
		m_kText_JP = str;
		sr.Close();
	}

}
