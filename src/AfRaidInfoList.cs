/*
 * Stores raid infos in insertion order for the raid list dialog; null infos are ignored on add,
 * and GetRaidInfo returns null for any index at or past the count.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfRaidInfoList
{
	private List<AfRaidInfo> m_kRaidInfoList = new List<AfRaidInfo>();
	
	public AfRaidInfoList()
	{    }
	
	public void AddRaidInfo(AfRaidInfo a_kInfo)
	{
		if(a_kInfo == null)
		{    return;    }
		
		m_kRaidInfoList.Add(a_kInfo);
	}
	
	public void RemoveAll()
	{
		m_kRaidInfoList.Clear();
	}
	
	public int GetCount()
	{    return m_kRaidInfoList.Count;    }
	
	public AfRaidInfo GetRaidInfo(int a_iIndex)
	{
		if(m_kRaidInfoList.Count <= a_iIndex)
		{    return null;    }
		return m_kRaidInfoList[a_iIndex];
	}
}
