/*
 * Wraps a list of AfItemInfo entries with bounds-checked access. Null entries are refused on add,
 * and an out-of-range index in a removal does nothing. RemoveAt shifts later entries down by one,
 * so any index a caller keeps for a later entry then points one place further on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfItemInfoList
{
  private List<AfItemInfo> m_kItemInfoList;

  public AfItemInfoList()
  {
    this.m_kItemInfoList = new List<AfItemInfo>();
  }

  public void AddItemInfo(AfItemInfo a_kInfo)
  {
    if (a_kInfo == null)
      return;
    this.m_kItemInfoList.Add(a_kInfo);
  }

  public void RemoveItemInfo(int a_iIndex)
  {
    if (a_iIndex < 0 || this.m_kItemInfoList.Count <= a_iIndex)
      return;
    this.m_kItemInfoList.RemoveAt(a_iIndex);
  }

  public void RemoveAllItemInfo()
  {
    this.m_kItemInfoList.Clear();
  }

  public AfItemInfo GetItemInfo(int a_iIndex)
  {
    AfItemInfo afItemInfo = (AfItemInfo) null;
    // Out-of-range indices return null, including negative ones.
    if (a_iIndex >= 0 && this.m_kItemInfoList.Count > a_iIndex)
      afItemInfo = this.m_kItemInfoList[a_iIndex];
    return afItemInfo;
  }

  public int GetItemInfoCount()
  {
    return this.m_kItemInfoList.Count;
  }
}
