/*
 * Holds per-zone display data, plus a list of it that ignores null entries and returns null for
 * any index past the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfZoneInfo
{
	public bool m_bClear = false;
	public bool m_bNew = false;
	
	/// <summary>
	/// Defaults to -1, which is outside any valid list position.
	/// </summary>
	public int m_iIndex = -1;
	
	public string m_kBGName = string.Empty;
	public string m_kName = string.Empty;
	public string m_kTopDesc = string.Empty;
	public string m_kBottomDesc = string.Empty;
}

public class AfZoneInfoList
{
	List<AfZoneInfo> m_kZoneInfoList = new List<AfZoneInfo>();
	
	public void AddZoneInfo( AfZoneInfo a_kInfo )
	{
		if( a_kInfo == null ) { return; }
		
		m_kZoneInfoList.Add( a_kInfo );
	}
	
	public void RemoveAll()
	{
		m_kZoneInfoList.Clear();
	}
	
	public int GetCount()
	{
		return m_kZoneInfoList.Count;
	}
	
	public AfZoneInfo GetZoneInfo( int a_iIndex )
	{
		if( m_kZoneInfoList.Count <= a_iIndex ) { return null; }
		return m_kZoneInfoList[a_iIndex];
	}
}
