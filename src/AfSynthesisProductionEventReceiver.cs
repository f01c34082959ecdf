using UnityEngine;

public class AfSynthesisProductionEventReceiver : MonoBehaviour 
{
 	/// <summary>
 	/// Relays animation events to the logic. Both calls do nothing when this field is unset.
 	/// </summary>
 	public AfSynthesisProductionControl m_kLogic;
	
	#region Functions

	// 연출 도중 강화 이펙트 재생 시점.
	public void ShowEnforce()
	{
		if ( null != m_kLogic )
		{
			m_kLogic.ShowEnforce();
		}
	}
	
	// 제련 생산 종료 후 호출.
	public void OnFinishedSynthesisProduction()
	{
		if ( null != m_kLogic )
		{
			m_kLogic.OnFinishedSynthesisProduction();
		}
	}
	
	#endregion
}
