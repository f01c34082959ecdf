/*
 * Plain data that a caller fills in before passing it to AfAccumlateMissionControl.SetInfo;
 * m_iIndex starts at -1 and every string starts empty rather than null.
 */
using UnityEngine;

/// <summary>
/// AfAccumlateMissionControl 화면 셋팅에 사용하는 데이터
/// </summary>
public class AfAccumulateMissionControlInfo
{
	public eGMRewardType m_eIconType;
	public bool m_bGetItem;
	public bool m_bAllHideBtn;
	public int m_iMaxCount;
	public int m_iCount;
	public float m_fRatio;
	public int m_iIconAttribute;
	public int m_iEquipType;
	public int m_iGradeType;
	public int m_iIndex = -1;
	public string m_kDesc = string.Empty;
	public string m_kGetItemLabel = string.Empty;
	public string m_kGetBtnLabel = string.Empty;
	public string m_kIconName = string.Empty;
}
