/*
 * Plain data holder for character stats, clear flags and pet level-up flags after a reward.
 */
using Jboy;
using UnityEngine;

public class AfRewardInfo
{
	public int m_iCharLv;

	public int m_iCharCoin;

	public int m_iCharJewel;

	public int m_iCharExp;

	public int m_iCharRemainExp;

	public int m_iMaxCost;

	public int m_iMaxFriendCount;

	public int m_iRewardExp;

	public bool m_bZoneClear;

	public bool m_bStageClear;

	public bool m_bPet1_LvUp;

	public bool m_bPet1_Master;

	public bool m_bPet2_LvUp;

	public bool m_bPet2_Master;

	/// <summary>
	/// Empty constructor, so every field starts at zero or false.
	/// </summary>
	public AfRewardInfo()
		: base()
	{
	}
}
