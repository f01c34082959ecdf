/*
 * Sends a continue-stage request and a fail-stage notice to the server through the global network
 * object, and handles the continue reply. SendContinueStage keeps the success callback in a field
 * and shows a loading indicator. OnRetContinueStage then parses the JSON reply: on OK it sets the
 * player's jewel count and runs that callback, otherwise it shows a message box, and in both cases
 * it hides the indicator. Only one callback is held, so a second request before the reply replaces
 * the first.
 */
using UnityEngine;

namespace MultiplayBattle
{
	// 네트워크 통신용 컨트롤러. 네트워크데이터와 연계됨.
	public class AfBattleNetworkController : MonoBehaviour 
	{
		/// <summary>
		/// Set by each SendContinueStage call and invoked by OnRetContinueStage only when the reply
		/// is OK.
		/// </summary>
		private System.Action onSuccessRevival;

		public void SendContinueStage(int stageIndex, System.Action onSuccess)
		{
			onSuccessRevival = onSuccess;
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

			long userUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

			// OnRetContinueStage is the reply handler, so the loading indicator shown above stays
			// up until it runs.
			MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendContinueStage(userUID, stageIndex, this.OnRetContinueStage);
		}

		public void OnRetContinueStage(string json)
		{
			Jboy.JsonTree json_root = Jboy.JsonTree.ReadTree(json);
			Jboy.JsonObject json_object = json_root.AsObject;

			int ret = (int)json_object["ret"].AsNumber;

			if (ret == (int)Protocall.RES_MSG.RES_OK)
			{
				MetapsAnalyticsScript.TrackSpend("BattleJewelContinue", "Jewel", MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iBattleContinueJewel);

				// The jewel balance is taken from the reply's "jewel" field, not subtracted
				// locally.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)json_object["jewel"].AsNumber;
				if(onSuccessRevival != null)
					onSuccessRevival();
			}	
			else
			{
				int reson = (int)json_object["reason"].AsNumber;
				// Reason 100018 only shows the message; every other reason also passes OnError to
				// the message box.
				if (reson == 100018)
				{
					string strMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
					MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strMsg);
				}
				else
				{
					string str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
					MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(str, OnError);
				}
			}
	
			// Reached on both the OK and the failure path.
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		}

		public void SendFailStage(int stageIndex)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);

			long userUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;

			// A null handler is passed, so no reply is processed here.
			MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendFailStage(userUID, stageIndex, null);
		}

		private void OnError()
		{
			// Destroys the persistent data and UI objects, stops all sound and loads the
			// "DataDownLoad" scene.
			Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
			Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);

			MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
		}
	}
}
