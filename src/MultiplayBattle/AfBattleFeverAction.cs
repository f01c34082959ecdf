/*
 * Switches the battle into and out of a fever presentation by toggling stage objects and pausing
 * or resuming shared battle systems through the singleton managers. StartFever hides the stage and
 * shows the fever effect, pauses time, combo and skill cool timers, hides the local player's skill
 * buttons, plays the fever UI and portrait, blocks global input, and pauses every character before
 * starting its fever. EndFever reverses these steps and also clears each character's DPS pause
 * flag before ending its fever. Both methods rely on the controllers cached in Awake, so Awake
 * must have run first.
 */
using UnityEngine;

namespace MultiplayBattle
{
    /// <summary>
    /// 添付クラス
    /// バトルフィーバーアクション処理
    /// </summary>
    public class AfBattleFeverAction : MonoBehaviour
    {
		/// <summary>
		/// Taken from the battle manager in Awake and shared by both methods to pause and resume
		/// every skill cool timer.
		/// </summary>
		private AfBattleMainController _mainController;
        private AfBattleCutInController _cutIn;

        private void Awake()
        {
			_mainController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleMainController>();
            _cutIn = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleCutInController>();
        }

		public void StartFever()
		{
            // ステージの地面オブジェクトを非表示にしてフィーバーオブジェクトを表示
			AfBattleResourceData res = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>();
			res.stageObject.SetActive(false);
			res.feverEffect.SetActive(true);
            // The fever effect is re-placed at the world origin on every start, turned 180 degrees
            // about Y; EndFever only deactivates it and leaves the transform as is.
            res.feverEffect.transform.position = Vector3.zero;
            res.feverEffect.transform.rotation = Quaternion.Euler(0, 180, 0);

            // 時間とコンボストップ
            AfBattleTimeController time = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleTimeController>();
            // Time and combo stay paused until EndFever clears these same flags, so the two
            // methods must be called as a pair.
            time.pause = true;
            AfBattleComboController combo = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleComboController>();
			combo.pause = true;

            // スキルのクールタイマー停止
			_mainController.PauseAllSkillCoolTimer();

            // プレイヤースキルを無効にする
            GameObject playerUnit = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player;
            AfBattlePlayerUnitSkillController playerSkillController = playerUnit.GetComponent<AfBattlePlayerUnitSkillController>();
            playerSkillController.HideAllSkillButtons();

            // フィーバーUIとポートレート
			AfDialogPlayInfo dialog = MonoSingleton<AfBattleUIManager>.Instance.playerStatus;
            dialog.PlayFeverAni(true);

            // ポートレート演出の有効化+入力のブロックを開始
			_cutIn.SetActivePortrait(true);
			// Global input stays blocked until EndFever calls BlockInput(false); a fever that is
			// never ended leaves all input blocked.
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

			// For each character, the battle-pause action runs before the character's own fever
			// start, so the fever animation begins on a stopped unit.
			MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllCharacter( (go) =>
			                                                             {
				                                                            // 動作を止める
				                                                            go.GetComponent<AfBattleCharacterBattlePauseAction>().Do();

				                                                            // キャラクターにフィーバー演出
				                                                            go.GetComponent<AfBattleCharacterFeverAction>().StartFever();
			                                                             }
			                                                           );
		}
		
		/// <summary>
		/// Undoes StartFever in the same order of systems, restoring the stage, timers, skill
		/// buttons, UI, portrait and input.
		/// </summary>
		public void EndFever()
		{
            // ステージの地面オブジェクトを表示してフィーバーオブジェクトを非表示   
			AfBattleResourceData res = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>();
			res.stageObject.SetActive(true);
			res.feverEffect.SetActive(false);

            // 時間とコンボの再開    
            AfBattleTimeController time = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleTimeController>();
			time.pause = false;

            AfBattleComboController combo = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleComboController>();
			combo.pause = false;

            // スキルのクールタイマー再開
			_mainController.ResumeAllSkillCoolTimer();

            // プレイヤースキルを有効にする
			GameObject playerUnit = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player;
            AfBattlePlayerUnitSkillController playerSkillController = playerUnit.GetComponent<AfBattlePlayerUnitSkillController>();
            playerSkillController.ShowAllSkillButtons();

            // フィーバーUIとポートレート
			AfDialogPlayInfo dialog = MonoSingleton<AfBattleUIManager>.Instance.playerStatus;
			dialog.PlayFeverAni(false);

            // ポートレート演出を無効にして入力ブロック解除
			_cutIn.SetActivePortrait(false);
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

			MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllCharacter( (go) =>
			                                                             {
				                                                            // StartFever sets no DPS flag itself; here each
				                                                            // character's DPS pause is cleared before its fever
				                                                            // presentation is ended.
				                                                            go.GetComponent<AfBattleCharacterDpsController>().pause = false;
				                                                            go.GetComponent<AfBattleCharacterFeverAction>().EndFever();
			                                                             }
			                                                           );
		}
    }
}
