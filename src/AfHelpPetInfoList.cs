/*
 * Keeps helper pet entries in insertion order, ignores null adds, and returns null for reads past
 * the end.
 */
using System;
using System.Collections.Generic;

public class AfHelpPetInfoList
{
    private List<AfHelpPetInfo> m_kHelpPetInfoList = new List<AfHelpPetInfo>();

    public void AddHelpPetInfo(AfHelpPetInfo a_kInfo)
    {
        if (a_kInfo == null)
        {
            return;
        }
        this.m_kHelpPetInfoList.Add(a_kInfo);
    }

    public void RemoveAll()
    {
        this.m_kHelpPetInfoList.Clear();
    }

    public int GetCount()
    {
        return this.m_kHelpPetInfoList.Count;
    }

    /// <summary>
    /// Returns null when a_iIndex is at or past the count; for example, index 3 with three entries
    /// gives null.
    /// </summary>
    public AfHelpPetInfo GetHelpPetInfo(int a_iIndex)
    {
        if (this.m_kHelpPetInfoList.Count <= a_iIndex)
        {
            return null;
        }
        return this.m_kHelpPetInfoList[a_iIndex];
    }
}
