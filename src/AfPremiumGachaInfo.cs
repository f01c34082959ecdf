using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Values that set how the premium draw effect is played.
/// </summary>
public class AfPremiumGachaInfo        //Premium 가챠 연출용 정보
{
    public bool m_bHyPer = false;       //확정 성공인가?
    public bool m_bLucky = false;      //획득수량 증가 확률
    /// <summary>
    /// Starts at 1, so at least one is always shown.
    /// </summary>
    public int m_iStarLv = 1;      //연출개수

    public List<int> m_iIndexList = new List<int>();
}
