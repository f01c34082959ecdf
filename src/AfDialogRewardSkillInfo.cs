/*
 * Plain data holder for a skill's level, maximum level, type and name, plus two ratio fields that
 * start at -1.
 */
using UnityEngine;

public class AfDialogRewardSkillInfo
{
	public int						m_iSkillLv = 0;
	public int 						m_iSkillMaxLv = 0;
	public eSkillType				m_eType = eSkillType.eAtcive;
	public string					m_kName = string.Empty;
	public float					m_fFromSkillExpRatio = -1.0f;
	public float					m_fToSkillExpRatio = -1.0f;
}
