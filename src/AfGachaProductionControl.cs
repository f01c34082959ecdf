/*
 * Forwards two animation events to delegates the caller assigns: ShowEnforce to
 * m_kShowGradeDelegate and OnFinishedSynthesisProduction to m_kFinishedDelegate, skipping either
 * one when it is unset.
 */
using UnityEngine;

public class AfGachaProductionControl : MonoBehaviour
{
	public delegate void BtnFunc ();

	public BtnFunc m_kShowGradeDelegate;
	public BtnFunc m_kFinishedDelegate;

	public void ShowEnforce()
	{
		if(m_kShowGradeDelegate != null)
		{
			m_kShowGradeDelegate();
		}
	}

    //演出が終わったら呼ばれます
	public void OnFinishedSynthesisProduction()
	{
		if(m_kFinishedDelegate != null)
		{
			m_kFinishedDelegate();
		}
	}
}
