/*
 * Keeps the per-user panels, hides all of them on Setup, and returns one panel by its list
 * position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AfDialogMultiUserInfoController : AfDialog 
{
	//
	// Instance Variables
	//
	public List<AfDialogMultiUserInfo> m_kUserList;
	
	//
	// Member Functions
	//
	public void Setup()
	{
		for(int i=0; i<m_kUserList.Count; ++i)
		{
			m_kUserList[i].Hide();
		}
	}
	
	public void Show()
	{
		SetActive(true);
	}
	
	public void Hide()
	{
		SetActive(false);
	}
	
	public AfDialogMultiUserInfo GetUserInfo(int index)
	{
		// An index at or past Count gives null instead of throwing.
		if(index<m_kUserList.Count)
		{
			return m_kUserList[index];
		}
		return null;
	}
}
