/*
 * Holds the values for one raid entry: the monster, difficulty and level limit, the host reward's
 * icon and item details, the allowed user count, timing texts, a reward list and a user list. The
 * class has no behaviour of its own. Its strings start empty and its lists start empty, never
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogRaidInfoData
{
	public eRaidType m_eRaidType;
	public string kMonster_Name	= string.Empty;
	public int iMonster_Element;
	public int iMonster_Lv;
	public int iMonster_Hp;
	public int iRaidDifficulty;
	public int iRaidLvLimits;

	public eRewardIconType m_eHostRewardIconType;
	public int m_iHostRewardEquipType;
	public int m_iHostRewardGrade;
	public int m_iHostRewardElement;
	public int m_iHostRewardItemLv;
	public int m_iHostRewardCount;
	public string m_kHostRewardIconName = string.Empty;
	public string m_kHostRewardIconBgName = string.Empty;
	public string m_kHostRewardItemName = string.Empty;
	/// <summary>
	/// Lower and upper bounds on the number of raid participants.
	/// </summary>
	public int m_iMinUser;
	public int m_iMaxUser;
	public List<AfRaidRewardControlInfo> m_kRewardList = new List<AfRaidRewardControlInfo>();
	public int m_iRemainTime;
	public string m_kPlayingTime = string.Empty;
	public string m_kJoinTime = string.Empty;
	public string m_kNPCDesc = string.Empty;
	public List<AfRaidUserControllInfo> m_kUserList = new List<AfRaidUserControllInfo>();
}
