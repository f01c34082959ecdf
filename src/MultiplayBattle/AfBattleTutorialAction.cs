using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	/// <summary>
	/// 添付クラス
	/// チュートリアルの会話を待つアクション
	/// Runs the tutorial talks of the tutorial battle (the scene's AfTutorialBattle) and waits until
	/// the talk is done: AfTutorialBattle sets isDoneTutorialTalk when the player has read it. Outside
	/// the tutorial there is no talk, so it counts as done.
	/// </summary>
	public class AfBattleTutorialAction : MonoBehaviour
	{
		public bool isDoneTutorialTalk;

		private void Awake()
		{
			isDoneTutorialTalk = !MonoSingleton<AfBattleManager>.Instance.isTutorialMode;
		}

		/// <summary>
		/// 戦闘前の会話とガイド
		/// </summary>
		public IEnumerator StartTutorial()
		{
			AfTutorialBattle tutorial = FindTutorial();
			if (tutorial == null)
				yield break;

			isDoneTutorialTalk = false;
			tutorial.StartTutorial();
			yield return StartCoroutine(WaitForTalk());
		}

		/// <summary>
		/// フィーバーの説明
		/// </summary>
		public IEnumerator FeverTutorial()
		{
			AfTutorialBattle tutorial = FindTutorial();
			if (tutorial == null)
				yield break;

			isDoneTutorialTalk = false;
			tutorial.FeverTalk();
			yield return StartCoroutine(WaitForTalk());
		}

		private IEnumerator WaitForTalk()
		{
			while (!isDoneTutorialTalk)
			{
				yield return null;
			}
		}

		private AfTutorialBattle FindTutorial()
		{
			if (!MonoSingleton<AfBattleManager>.Instance.isTutorialMode)
				return null;
			return FindObjectOfType(typeof(AfTutorialBattle)) as AfTutorialBattle;
		}
	}
}
