/*
 * Data for one mail row. AfDialogMailList hands it to a cell's AfMailInfoBtnControl and sets
 * m_bGetItem once the reward is claimed. m_iIndex starts at -1.
 */
using UnityEngine;

public class AfMailInfo
{
	public int				m_iIndex			= -1;
	public eGMRewardType	m_eIconType 		= eGMRewardType.GM_REWARD_UNKNOWN;
	public string			m_kTitle			= string.Empty;
	public string 			m_kDesc				= string.Empty;
	public string 			m_kGetItemLabel		= string.Empty;
	public string 			m_kIconName			= string.Empty;
	public string 			m_kIconBgName		= string.Empty;
	public bool				m_bNew				= false;
	public bool				m_bGetItem			= false;

	public int				m_iIconAttribute	= 0;
	public int				m_iEquipType		= 0;
	public int				m_iGradeType		= 0;
}
