/*
 * Holds one multiplayer user's stats, name and level, and the icon name, icon background, level
 * and plus count for the pet, weapon, head, body and pants slots.
 */
using UnityEngine;

public class AfMultiUserInfoInfo
{	
	/// <summary>
	/// Index, levels and plus counts start at -1 and names start empty until assigned, so a real
	/// zero can be told apart from an unset value.
	/// </summary>
	public	int			m_iIndex			= -1;
	public	int			m_iHp				= 0;
	public	int			m_iAttack			= 0;
	public	int			m_iPetAttribute		= 0;
	public	int			m_iWeponAttribute	= 0;
	
	public	string		m_kUserName			= string.Empty;
	public	int			m_iUserLv			= -1;
	
	public	string		m_kPetIconName		= string.Empty;
	public	string		m_kPetIconBGName	= string.Empty;
	public	int			m_iPetLv			= -1;
	public	int			m_iPetPlusCount		= -1;
	
	public	string		m_kWeponIconName	= string.Empty;
	public	string		m_kWeponIconBGName	= string.Empty;
	public	int			m_iWeponLv			= -1;
	public	int			m_iWeponPlusCount	= -1;

	public	string		m_kHeadIconName		= string.Empty;
	public	string		m_kHeadIconBGName	= string.Empty;
	public	int			m_iHeadLv			= -1;
	public	int			m_iHeadPlusCount	= -1;
	
	public	string		m_kBodyIconName		= string.Empty;
	public	string		m_kBodyIconBGName	= string.Empty;
	public	int			m_iBodyLv			= -1;
	public	int			m_iBodyPlusCount	= -1;
	
	public	string		m_kPantsIconName	= string.Empty;
	public	string		m_kPantsIconBGName	= string.Empty;
	public	int			m_iPantsLv			= -1;
	public	int			m_iPantsPlusCount	= -1;
}
