/*
 * Plain data holders for raid state: a joined raid's summary, one member of a raid room, and a
 * room with its member list; they contain no logic beyond default values.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfJoinRaidInfo
{
    public int iRaidIndex;
    public int iRaidRoomId;
    public string iMasterName = string.Empty;
    public bool bIsJoin;
    public bool bIsMaster;
    public bool bIsReward;
    public eRaidListType eType;
    public long lCreateTime;
}

public class AfRaidUserData
{
    public eRaidUserType eUserType = eRaidUserType.eJoin;
    public long lUid;
    public AfPetData kPetData;
    public string kUserName = string.Empty;
}

public class AfRaidRoomInfo
{
    public int iRaidIndex;
    public int iRaidRoomId;
    /// <summary>
    /// The list is created empty, so members can be added without a null check.
    /// </summary>
    public List<AfRaidUserData> kUserList = new List<AfRaidUserData>();
    public bool bIsUseJewel;
    /// <summary>
    /// The step count starts at 1, not 0.
    /// </summary>
    public int iStep = 1;
    public int iRemainTime;
    public eRaidResultType eType;
}
