/*
 * Gates a multiplayer battle start in two phases, each showing the wait-user dialog while polling
 * every half second. WaitForLoading ends once the local player unit exists and carries a socket
 * net controller. WaitForBattleReady ends once the socket process's start-battle callback has set
 * allReady. That callback is registered in Awake and detached in OnDestroy.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	/// <summary>
	/// バトル準備完了アクション処理
	/// </summary>
	public class AfBattleMultiplayWaitForLoadAction : MonoBehaviour
	{
		/// <summary>
		/// Set only by the server callback. WaitForBattleReady consumes it and resets it to false,
		/// so each later wait needs a new start signal.
		/// </summary>
		private bool allReady = false;

		private void Awake()
		{
			ClientSocketProcess.Instance.onStartBattle = OnStartBattle;
		}

		public void OnDestroy()
		{
			// The callback is detached only while the socket process is still alive.
			if ( ClientSocketProcess.isAlive )
			{
				ClientSocketProcess.Instance.onStartBattle = null;
			}
		}

		/// <summary>
		/// プレイヤーユニットのロード完了確認
		/// </summary>
		/// <returns></returns>
		public bool IsFinishLoading()
		{
			GameObject myPlayer = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player;

			if ( myPlayer == null )
			{
				return false;
			}

			AfBattleCharacterSocketNetController netPlayer = myPlayer.GetComponent<AfBattleCharacterSocketNetController>();
			if ( netPlayer == null )
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// バトル開始用ロード待機処理
		/// </summary>
		/// <returns></returns>
		public IEnumerator WaitForLoading()
		{
			ShowWaitForLoadingMessage();
			// The condition is checked before the first wait, so if loading is already done the
			// dialog is shown and hidden within the same frame.
			while ( !IsFinishLoading() )
			{
				yield return new WaitForSeconds(0.5f);
			}

			HideWaitForLoadingMessage();
		}

		public bool IsFinishBattleReady()
		{
			return allReady;			
		}
		
		/// <summary>
		/// バトル開始待機処理
		/// </summary>
		/// <returns></returns>
		public IEnumerator WaitForBattleReady()
		{
			ShowWaitForLoadingMessage();
			while ( !IsFinishBattleReady() )
			{
				yield return new WaitForSeconds(0.5f);
			}

			// Cleared before hiding the dialog so the next WaitForBattleReady blocks until the
			// server signals again.
			allReady = false;

			HideWaitForLoadingMessage();
		}

		private void ShowWaitForLoadingMessage()
		{
            AfDialogWaitMultiUser dialog = MonoSingleton<AfBattleUIManager>.Instance.waitUser;
            dialog.Show();
		}

		private void HideWaitForLoadingMessage()
		{
            AfDialogWaitMultiUser dialog = MonoSingleton<AfBattleUIManager>.Instance.waitUser;
			dialog.Hide();			
		}

		// Server Callback
		private void OnStartBattle()
		{
			allReady = true;
		}
	}
}
