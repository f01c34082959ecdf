/*
 * Puts a character into battle. Do re-enables stage bounds, configures and starts the AI if the
 * object has one, and resets and unpauses the DPS counter that the pause action paused. Components
 * are looked up on each call.
 */
using UnityEngine;

namespace MultiplayBattle
{
	public class AfBattleCharacterBattleStartAction:MonoBehaviour
	{

		/// <summary>
		/// Play
		/// </summary>
		public void Do()
		{
			// StageBoundController Reset
			AfBattleCharacterStageBoundController stageBound = base.gameObject.GetComponent<AfBattleCharacterStageBoundController>();
			stageBound.SetActive(true);
			
			// AI Reset
			AfBattleCharacterAIController ai = base.gameObject.GetComponent<AfBattleCharacterAIController>();
			if ( ai != null )
			{
				AfBattleCharacterData data = base.gameObject.GetComponent<AfBattleCharacterData>();
				// AI players use the fixed table ID -5 instead of the status's aiTableID, and
				// start after a random 0.5 to 2.0 second delay. All other characters start their
				// AI immediately.
				if(data.isAiPlayer)
				{
					ai.SetAI( -5 );
				}
				else
				{
					ai.SetAI((int)data.status.aiTableID);
				}

				if (data.isAiPlayer)
				{
					ai.Play(UnityEngine.Random.Range (0.5f, 2.0f));
				}
				else
				{
					ai.Play();
				}
			}

			// Dps Reset
			AfBattleCharacterDpsController dps = base.gameObject.GetComponent<AfBattleCharacterDpsController>();
			dps.Reset();
			dps.pause = false;
		}
	}
}
