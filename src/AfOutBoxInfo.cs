using UnityEngine;

/**
 *	상자정보
 */
public class AfOutBoxInfo
{
	public int		m_iIndex = 0;						//인덱스.
	public string	m_kIconName = string.Empty;			//아이콘이름
	public string	m_kIconBgName = string.Empty;		//아이콘BG이름
	public int		m_iIconAttribute = 0;				//아이콘속성
	public string	m_kCharName = string.Empty;			//성우이름.
	public string	m_kValus = string.Empty;			//내용.
	public int		m_iRank = 0;						//랭킹.
	/// <summary>
	/// Unsigned, so it cannot hold a negative time; zero is the default.
	/// </summary>
	public uint		m_iLastPlayTime = 0;				//마지막으로 뽑은시간.
	public int		m_iPetPlusCount = 0;				//펫 +n
}
