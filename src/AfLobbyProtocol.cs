using UnityEngine;
using Jboy;

/// <summary>
/// Network side of the lobby; it writes the stamina reply into the global character info, then
/// notifies the logic.
/// </summary>
public class AfLobbyProtocol : MonoBehaviour 
{
	// PRIVATE ---------------------------------
	AfLobbyLogic m_kLogic;
	// PRIVATE ---------------------------------

	public void SetLogic(AfLobbyLogic a_kLogic)
	{
		m_kLogic = a_kLogic;
	}
	
	public void SendChargeStamina()
	{
		long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChargeStamina(lUID, RetChargeStamina);
	}
	
	private void RetChargeStamina(string JBoyData)
	{
		JsonTree kJson = JsonTree.ReadTree(JBoyData);
		JsonObject kJsonObject = kJson.AsObject;
		int iRECODE = (int)kJsonObject["ret"].AsNumber;
		
		// Only ret 1 updates stamina. On any other code the stamina stays as it was, and the logic
		// still hides the loading overlay and restarts the countdown.
		if(iRECODE == (int)Protocall.RES_MSG.RES_OK)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina = (int)kJsonObject["stamina_data"].AsObject["max_stamina"].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = (int)kJsonObject["stamina_data"].AsObject["curr_stamina"].AsNumber;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime = (int)kJsonObject["stamina_data"].AsObject["remain_time"].AsNumber;
			
			m_kLogic.RetChargeStamina();
		}
		else
		{
			int iReason = (int)kJsonObject["reason"].AsNumber;
			m_kLogic.RetChargeStamina();
		}
	}
}
