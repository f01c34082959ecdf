/*
 * Plain holder for account values with no logic: nothing here keeps a count within its maximum,
 * such as m_iStamina within m_iMaxStamina or m_iFriendPoint within m_iMaxFriendPoint. Level starts
 * at 1 and the friend point cap at 20000, while every other number starts at zero and m_UID stays
 * 0 until assigned.
 */
using UnityEngine;

public class AfCharInfo {	
	public				string							ticket;				// 차지데이터 획득을 하기 위한 토큰
    public                  long                            m_UID               = 0;

    public                  string                          m_iName;
	public                  int                             m_iLv               = 1;
	public                  int                             m_iExp              = 0;
	public 					int 							m_iRemainExp 		= 0;
	public                  int                             m_iCoin             = 0;
	public                  int                             m_iJewel            = 0;
	public                  int                             m_iCost             = 0;
    public                  int                             m_iMaxFriendCount   = 0;
    public                  int                             m_iFriendCount      = 0;
	public                  int                             m_iMaxFriendPoint   = 20000;
	public                  int                             m_iFriendPoint      = 0;
	public                  int                             m_iStamina          = 0;
    public                  int                             m_iMaxStamina       = 0;
    public 					int 							m_iRemainTime 		= 0;
    public                  int                             m_iMaxInventoryCount = 0;
    public                  int                             m_iRecommendedCount = 0;
    public 					bool							m_bPetCommunityReward = false;

}
