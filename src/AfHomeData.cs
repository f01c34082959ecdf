/*
 * Keeps the home screen's data in memory as maps: mail, one-day missions, accumulated missions and
 * three notice lists, each keyed by the record's own id. Other code builds the records and passes
 * them to the Add methods. These skip null and any id already stored, so the first record under an
 * id stays until a Remove or Clear. Count helpers scan a map to derive totals from the flags on
 * each record. The mail index helpers convert between an id and its position in the map's
 * enumeration order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// State of one mission that resets daily; GetOnDayMissionNotSuccessCount reads bSuccess, and
/// GetOnDayMissionRewardCount counts missions with bSuccess true and bReward false.
/// </summary>
public class AfOneDayMissionInfo
{
    public AfOneDayMissionInfo() { }

    /// <summary>
    /// Key under which AfHomeData stores this record; a second record with the same iGuid is
    /// ignored on add.
    /// </summary>
    public int iGuid = 0;
    public int iIndex = 0;
    public bool bSuccess = false;
    public bool bReward = false;
    public int iRewardDay = 0;
}

/// <summary>
/// Progress record for a mission tracked by accumulated count; GetAccumMissionRewardCount counts it
/// while bSuccess is true and bReward is false.
/// </summary>
public class AfAccumulateMissionInfo
{
    public AfAccumulateMissionInfo() { }

    public int iGuid = 0;
    public int iIndex = 0;
    public int iAccumulateCount = 0;
    public bool bSuccess = false;
    public bool bReward = false;
}
/// <summary>
/// One mail entry; m_lID is its map key, ReadMailList clears m_bNew, and RemoveGetRewardMail drops
/// entries whose m_bGetReward is set.
/// </summary>
public class AfMailData
{
    public AfMailData() { }

    public long m_lID = 0;
    public string m_kTitle;
    public string m_kDesc;
    public int m_iRewardType = 0;
    public int m_iRewardCount = 0;
    public int m_iItemIndex = 0;
    public bool m_bNew = false;
    public bool m_bGetReward = false;
}

public class AfNoticeInfo
{
    public int m_iNotice_ID = 0;
    public string m_kSubject = string.Empty;
    /// <summary>
    /// Stays at default(DateTime), DateTime.MinValue, unless the creator assigns it.
    /// </summary>
    public DateTime m_DateTime;
}

public class AfBannerInfo
{
    public int m_iBanner_ID = 0;
    public string m_kImage = string.Empty;
}

public class AfHomeData
{
    public Dictionary<long, AfMailData> m_kMailMap = new Dictionary<long, AfMailData>();
    /// <summary>
    /// The mission ids are int but the keys are long; the int widens implicitly on Add and on
    /// lookup, so GetOneDayMission(5) finds the record added with iGuid 5.
    /// </summary>
    public Dictionary<long, AfOneDayMissionInfo> m_kOneDayMissionMap = new Dictionary<long, AfOneDayMissionInfo>();
    public Dictionary<long, AfAccumulateMissionInfo> m_kAccumulateMissionMap = new Dictionary<long, AfAccumulateMissionInfo>();
    /// <summary>
    /// The three notice maps are independent, so one notice may sit in several of them; clearing
    /// one leaves the others untouched.
    /// </summary>
    public Dictionary<long, AfNoticeInfo> m_kMainNoticeMap = new Dictionary<long, AfNoticeInfo>();
    public Dictionary<long, AfNoticeInfo> m_kNormalNoticeMap = new Dictionary<long, AfNoticeInfo>();
    public Dictionary<long, AfNoticeInfo> m_kAllNoticeMap = new Dictionary<long, AfNoticeInfo>();

    public void Init()
    {
        return;
    }
    
    /// <summary>
    /// A mail whose m_lID is already present is dropped rather than replacing the stored one, so
    /// change the stored object to update a mail.
    /// </summary>
    public void AddMailData(AfMailData a_kData)
    {
        if (a_kData == null) return;
        if (m_kMailMap.ContainsKey(a_kData.m_lID)) return;
        m_kMailMap.Add(a_kData.m_lID, a_kData);
    }

    public void RemoveMail(long a_lMailGuid)
    {
        if (!m_kMailMap.ContainsKey(a_lMailGuid)) return;

        m_kMailMap.Remove(a_lMailGuid);        
    }

    public void AllRemoveMail()
    {
        m_kMailMap.Clear();
    }

    /// <summary>
    /// Returns null when the id is absent, so callers must null-check.
    /// </summary>
    public AfMailData GetMailData(long a_lMailID)
    {
        AfMailData kMailData = null;

        if (m_kMailMap.ContainsKey(a_lMailID))
        {
            kMailData = m_kMailMap[a_lMailID];
        }

        return kMailData;
    }

    /// <summary>
    /// Returns the id's position in enumeration order, or -1 if absent; with mails 10, 20 and 30
    /// enumerated in that order, id 30 gives 2.
    /// </summary>
    public int GetMailDataToIndex(long a_lMailID)
    {
        int iIndex = -1;

        int iCount = 0;
        foreach (KeyValuePair<long, AfMailData> item in m_kMailMap)
        {
            AfMailData kData = item.Value;
            // Null values are skipped without advancing the counter, so positions here match those
            // used by GetMailDataCountIndex.
            if (kData == null) continue;

            if (kData.m_lID == a_lMailID)
            {
                iIndex = iCount;
                break;
            }

            iCount++;
        }
                
        return iIndex;
    }

    /// <summary>
    /// Inverse of GetMailDataToIndex, walking the same order and skipping nulls the same way; a
    /// negative or too-large index returns null.
    /// </summary>
    public AfMailData GetMailDataCountIndex(int a_iIndex)
    {
        AfMailData kMailData = null;

        int iCount = 0;
        foreach (KeyValuePair<long, AfMailData> item in m_kMailMap)
        {
            AfMailData kData = item.Value;
            if (kData == null) continue;

            if (a_iIndex == iCount)
            {
                kMailData = kData;
                break;
            }

            iCount++;
        }

        return kMailData;
    }

    public int GetNewMailCount()
    {
        int iNewCount = 0;

        foreach (KeyValuePair<long,AfMailData> item in m_kMailMap)
        {
            AfMailData kData = item.Value;
            if (kData.m_bNew)
            {
                iNewCount += 1;
            }
        }

        return iNewCount;
    }

    /// <summary>
    /// Marks every stored mail as read, after which GetNewMailCount returns 0 until new mail with
    /// m_bNew set is added.
    /// </summary>
    public void ReadMailList()
    {
        foreach (KeyValuePair<long,AfMailData> item in m_kMailMap)
        {
            AfMailData kData = item.Value;
            kData.m_bNew = false;
        }
    }

    public void RemoveGetRewardMail()
    {
        // Ids are gathered first and removed in a second pass, because removing from a Dictionary
        // inside its own foreach throws InvalidOperationException.
        List<long> kRemoveMailGUID = new List<long>();
        foreach (KeyValuePair<long, AfMailData> item in m_kMailMap)
        {
            AfMailData kData = item.Value;
            if (kData.m_bGetReward)
            {
                // Uses m_lID rather than the key; both match because AddMailData keys each mail by
                // its m_lID.
                kRemoveMailGUID.Add(kData.m_lID);
            }
        }

        for (int i = 0; i < kRemoveMailGUID.Count; i++)
        {
            this.RemoveMail(kRemoveMailGUID[i]);
        }
    }

    public void AddOneDayMission(AfOneDayMissionInfo a_kInfo)
    {
        if (a_kInfo == null) return;
        if (m_kOneDayMissionMap.ContainsKey(a_kInfo.iGuid)) return;
        m_kOneDayMissionMap.Add(a_kInfo.iGuid, a_kInfo);
    }

    public void RemoveAllOneDayMission()
    {
        m_kOneDayMissionMap.Clear();
    }

    public AfOneDayMissionInfo GetOneDayMission(int a_iGuid)
    {
        AfOneDayMissionInfo kOneDayMissionInfo = null;

        if (m_kOneDayMissionMap.ContainsKey(a_iGuid))
        {
            kOneDayMissionInfo = m_kOneDayMissionMap[a_iGuid];
        }

        return kOneDayMissionInfo;
    }

    public void AddAccumMission(AfAccumulateMissionInfo a_kInfo)
    {
        if (a_kInfo == null) return;
        if (m_kAccumulateMissionMap.ContainsKey(a_kInfo.iGuid)) return;
        m_kAccumulateMissionMap.Add(a_kInfo.iGuid, a_kInfo);
    }

    public void RemoveAllAccumMission()
    {
        m_kAccumulateMissionMap.Clear();
    }

    public AfAccumulateMissionInfo GetAccumMission(int a_iGuid)
    {
        AfAccumulateMissionInfo kAccumMissionInfo = null;

        if (m_kAccumulateMissionMap.ContainsKey(a_iGuid))
        {
            kAccumMissionInfo = m_kAccumulateMissionMap[a_iGuid];
        }

        return kAccumMissionInfo;
    }

    /// <summary>
    /// Counts missions not yet completed; with three missions of which one has bSuccess true, the
    /// result is 2.
    /// </summary>
    public int GetOnDayMissionNotSuccessCount()
    {
        int iCount = 0;

        foreach (KeyValuePair<long, AfOneDayMissionInfo> item in m_kOneDayMissionMap)
        {
            AfOneDayMissionInfo kData = item.Value;

            if (kData.bSuccess == false)
            {
                iCount++;
            }
        }

        return iCount;
    }

    public int GetOnDayMissionRewardCount()
    {
        int iCount = 0;

        foreach (KeyValuePair<long, AfOneDayMissionInfo> item in m_kOneDayMissionMap)
        {
            AfOneDayMissionInfo kData = item.Value;

            // Counts completed missions whose reward flag is still false; a mission with both
            // flags true is excluded.
            if (kData.bSuccess && kData.bReward == false)
            {
                iCount++;
            }
        }

        return iCount;
    }

    public int GetAccumMissionRewardCount()
    {
        int iCount = 0;

        foreach (KeyValuePair<long, AfAccumulateMissionInfo> item in m_kAccumulateMissionMap)
        {
            AfAccumulateMissionInfo kData = item.Value;

            if (kData.bSuccess && kData.bReward == false)
            {
                iCount++;
            }
        }

        return iCount;
    }

    public void AddMainNoticeInfo(AfNoticeInfo a_kInfo)
    {
        if (a_kInfo == null) return;
        if (m_kMainNoticeMap.ContainsKey(a_kInfo.m_iNotice_ID)) return;
        m_kMainNoticeMap.Add(a_kInfo.m_iNotice_ID, a_kInfo);
    }

    public void RemoveAllMainNoticeInfo()
    {
        m_kMainNoticeMap.Clear();
    }

    public void AddNormalNoticeInfo(AfNoticeInfo a_kInfo)
    {
        if (a_kInfo == null) return;
        if (m_kNormalNoticeMap.ContainsKey(a_kInfo.m_iNotice_ID)) return;
        m_kNormalNoticeMap.Add(a_kInfo.m_iNotice_ID, a_kInfo);
    }

    public void RemoveAllNormalNoticeInfo()
    {
        m_kNormalNoticeMap.Clear();
    }

    public void AddAllNoticeInfo(AfNoticeInfo a_kInfo)
    {
        if (a_kInfo == null) return;
        if (m_kAllNoticeMap.ContainsKey(a_kInfo.m_iNotice_ID)) return;
        m_kAllNoticeMap.Add(a_kInfo.m_iNotice_ID, a_kInfo);
    }

    public void RemoveAllNoticeInfo()
    {
        m_kAllNoticeMap.Clear();
    }    
}                                                      
