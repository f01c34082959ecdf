using UnityEngine;

/// <summary>
/// Icon of one bonus box in the reward dialog: an item, pet or stone icon as AfUIItemIconControl
/// draws it, or the coin icon with the coin count in its "PlusCount" label.
/// </summary>
public class AfBonusIconControl : AfUIItemIconControl
{
	/// <summary>
	/// Stones carry no element, so the IconBG frame is looked up with none.
	/// </summary>
	public void SetStoneIcon(string a_kIconName, int iEquipType, int a_iGradeType)
	{
		SetStoneIcon(a_kIconName, iEquipType, a_iGradeType, 0);
	}

	/// <summary>
	/// Coin reward: the coin sprite of the base atlas (equip type 7) and the amount as its count.
	/// </summary>
	public void SetIcon(int a_iCoin)
	{
		SetIcon("mail_coin_icon", MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0), 7, 0, 0);
		SetPlusCount(a_iCoin.ToString());
	}
}
