/*
 * Plain data holders for an obtained item's icon, background, equipment, grade and attribute; the
 * bonus variant adds a coin amount. Type fields default to -1.
 */
using UnityEngine;
using DG.Tweening;

public class AfGetItemInfo
{
	public string m_kIconName = string.Empty;
	public string m_kIconBgName = string.Empty;
	public int m_iEquipType = -1;
	public int m_iGradeType = -1;
	public int m_iAttributeType = -1;
}

public class AfGetBonusItemInfo
{
	public int m_iCoin = 0;
	public string m_kIconName = string.Empty;
	public string m_kIconBgName = string.Empty;
	public int m_iEquipType = -1;
	public int m_iGradeType = -1;
	public int m_iAttributeType = -1;
}
