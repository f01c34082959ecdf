/*
 * Relays the ShowEnforce and OnFinishedEvolutionProduction animation events to the assigned
 * AfEvolutionProductionControl, and ignores them when none is set.
 */
using UnityEngine;

public class AfEvolutionProductionEventReceiver : MonoBehaviour
{
	public AfEvolutionProductionControl m_kLogic;

	public void ShowEnforce()
	{
		if(m_kLogic != null)
		{
			m_kLogic.ShowGread();
		}
	}

	public void OnFinishedEvolutionProduction()
	{
		if(m_kLogic != null)
		{
			m_kLogic.OnFinishedEvolutionProduction();
		}
	}
}
