/*
 * Holds an integer plus count and three float fields, with no behavior of its own.
 */
using UnityEngine;

public class AfDialogRewardPlusCountInfo
{
	public int					m_iPlusCount;
	public float  				m_fPlusValus_1;
	public float				m_fPlusValus_2;
	public float				m_fPlusValus_3;
}
