/*
 * Holds level and experience data plus an integer list that the constructor seeds with four zeros,
 * so indices 0 to 3 exist from construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogSynthesisRewardInfo
{
	public int					m_iLv;
	public int					m_iMaxLv;	
	public bool					m_bMaxLv;	
	public int			  	 	m_iNextLvUpExp;
	public float 				m_fFromExpRatio;
	public float 				m_fToExpRatio;

	public List<int>			m_iValusList = new List<int>();

	public AfDialogSynthesisRewardInfo()
	{
		for (int i = 0; i < 4; i++)
		{
			m_iValusList.Add(0);
		}
	}
}
