/*
 * Reads a UTF-8 tab-separated table into the shared static m_kExportData list, one entry per
 * usable row, until ReleaseExportTable empties it. Each call appends, so loading twice without
 * releasing duplicates every entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class AfAssetBundleExporter : MonoBehaviour
{
	public struct ExportData
	{
		public string targetName;
		public string filePath;
	}
	
	public static List<ExportData> m_kExportData = new List<ExportData>();
	
	public static void LoadExportTable( string a_kFileName )
	{
		FileInfo fi = new FileInfo(a_kFileName);
		// A missing file is a silent no-op.
		if(fi.Exists) {
			StreamReader sr = new StreamReader(a_kFileName, Encoding.UTF8);
					
			string ss = sr.ReadToEnd();
			string[] split = Regex.Split(ss, "\n");
			
			// Starts at 1 because the first row is treated as a header; rows with fewer than three
			// columns and "Shaders/" rows are skipped.
			for(int i=1; i<split.Length; i++)
			{
				string[] lineSplit = Regex.Split(split[i], "\t");
				if(lineSplit.Length < 3)
					continue;
				if(lineSplit[0] == "Shaders/")
					continue;
				
				ExportData data = new ExportData();
				// An empty column leaves its field null; otherwise targetName joins columns 0 and
				// 1, so "UI/" and "Menu" give "UI/Menu".
				if(lineSplit[1].Length > 0)
					data.targetName = lineSplit[0] +lineSplit[1];
				
				if(lineSplit[2].Length > 0)
					data.filePath = lineSplit[2];
				
				m_kExportData.Add(data);
			}
			
			sr.Close();
		}
	}
	
	public static void ReleaseExportTable()
	{
		m_kExportData.Clear();
	}
}
