/*
 * Plain data holders for multiplayer rooms: per-user data filled by DoCombine, a room with its
 * users keyed by int, and entries of a room list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfMultiRoomUserData
{
    public bool m_bMaster;
    public long m_uid;
    public string m_kName = string.Empty;
    public int m_iRank;
    public int m_iMaxCost;
    /// <summary>
    /// DoCombine sets neither m_iFever nor m_bFriendRequest, so combined users keep 0 and false.
    /// </summary>
    public int m_iFever = 0;
	public AfPetData m_kPetData_1;
	public AfPetData m_kPetData_2;
	public AfItemData m_kWeaponData = null;
	public AfItemData m_kHeadData = null;
	public AfItemData m_kBodyData = null;
	public AfItemData m_kPantsData = null;

    public bool m_bFriendRequest;
    
	public AfMultiRoomUserData()
	{
	}
}

public class AfMultiRoomData
{
    public int m_iRoomID;
    public bool m_bMaster;
    public int m_iStageIndex;
    public string m_kServerType = string.Empty;
    public Dictionary<int, AfMultiRoomUserData> m_kUserMap = new Dictionary<int, AfMultiRoomUserData>();
    
    public AfMultiRoomData()
    {
    }
}

public class AfMultiRoomListData
{
    public int iStageIndex;
    public int iRoomCode;
}
