/*
 * Ordered store of mail entries that silently skips null additions.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfMailInfoList
{
	private List<AfMailInfo> m_kMailInfoList = new List<AfMailInfo>();


	public void AddMailInfo(AfMailInfo a_kInfo)
	{
		if (a_kInfo == null)
		{
			return;
		}

		m_kMailInfoList.Add(a_kInfo);
	}

	public void AddMailInfoToIndex(int a_iIndex, AfMailInfo a_kInfo)
	{
		if (a_kInfo == null)
		{
			return;
		}

		// Replaces an existing slot and never grows the list; an index at or past GetCount throws.
		m_kMailInfoList[a_iIndex] = a_kInfo;
	}

	public void RemoveAll()
	{
		m_kMailInfoList.Clear();
	}
	
	public int GetCount()
	{
		return m_kMailInfoList.Count;
	}

	public AfMailInfo GetMailInfo(int a_iIndex)
	{
		// An index at or past the count returns null instead of throwing.
		if ( m_kMailInfoList.Count <= a_iIndex )
		{
			return null;
		}

		return m_kMailInfoList[ a_iIndex ];
	}
}
