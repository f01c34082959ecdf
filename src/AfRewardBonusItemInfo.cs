/// <summary>
/// Plain data record of an index, level, coin and reward-coin value.
/// </summary>
public class AfRewardBonusItemInfo
{
	public int m_iIndex;

	public int m_iLv;

	public int m_iCoin;

	public int m_iRewardCoin;
}
