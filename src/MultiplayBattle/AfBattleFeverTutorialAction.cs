/*
 * Puts a tutorial sequence in front of the normal fever start: every character is paused at once,
 * the tutorial action's fever coroutine runs to the end, and only then does the base StartFever
 * run.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    /// <summary>
    /// 添付クラス
    /// フィーバー発動時のチュートリアルアクション処理
    /// </summary>
	public class AfBattleFeverTutorialAction : AfBattleFeverAction
	{		 
		/// <summary>
		/// Declared with "new", so it hides rather than overrides the base method; a call made
		/// through an AfBattleFeverAction reference runs the base StartFever and skips the
		/// tutorial.
		/// </summary>
		new public void StartFever()
		{
            // ユニットの動作を止める
            MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllCharacter( (go) => {                                                                  
				                                                                         go.GetComponent<AfBattleCharacterBattlePauseAction>().Do();
                                                                                       }
			                                                                      );
			StartCoroutine(FeverTutorial());
		}
		
		private IEnumerator FeverTutorial()
		{
			AfBattleTutorialAction tutorialAction = MonoSingleton<AfBattleManager>.Instance.GetAction<AfBattleTutorialAction>();
			yield return StartCoroutine(tutorialAction.FeverTutorial());
		
			// Runs only after the tutorial coroutine has finished; the base method pauses each
			// character again before starting its fever.
			base.StartFever();
		}
	}
}
