/*
 * Holds the queued friend request entries. A null entry is refused on add, and a lookup at or past
 * the count returns null, which callers check before using the entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AfFriendRequestInfoList{

	private List<AfFriendRequestInfo> m_kFriendRequestInfoList = new List<AfFriendRequestInfo>();
	
	public AfFriendRequestInfoList()
	{
	}
	
	public void AddFriendRequestInfo(AfFriendRequestInfo a_kInfo)
	{
		if(a_kInfo == null)
			return;
		
		m_kFriendRequestInfoList.Add(a_kInfo);
	}
	
	public void RemoveAll()
	{
		m_kFriendRequestInfoList.Clear();		
	}
	
	public int GetCount()
	{
		return m_kFriendRequestInfoList.Count;		
	}
	
	public AfFriendRequestInfo GetFriendRequestInfo(int a_iIndex)
	{
		if(m_kFriendRequestInfoList.Count <= a_iIndex)
			return null;
		
		return m_kFriendRequestInfoList[a_iIndex];		
	}
}
