/*
 * Coroutines that stage a monster's entrance at the start of a battle. Each public entry point
 * resets every player unit's move controller, may show a prelude first (the battle count for
 * normal monsters, the boss intro dialog for bosses), then starts the monster's appearance or
 * awaken event without waiting for it. Each entry point waits only for the monster info dialog. A
 * caller waiting on an entry coroutine therefore resumes when that dialog ends, possibly while the
 * appearance animation or the awaken cameras are still running. The awaken event waits for its
 * camera through the _onFinishedCamera flag: the camera manager's callback sets it, and a
 * coroutine polls it every frame.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    /// <summary>
    /// 添付クラス
    /// バトルの開始イベントを制御する
    /// </summary>
    public class AfBattleIntroAction : MonoBehaviour
    {
		/// <summary>
		/// Set to true by the camera-finished callback. It is cleared before the callback is
		/// registered and again after the wait, so each awaken event starts from false.
		/// </summary>
		bool _onFinishedCamera;
		
        /// <summary>
        /// チュートリアル用モンスター表示
        /// </summary>
		public IEnumerator TutorialMonster()
        {            
			// Every player unit's move controller is reset before the monster is shown; the other
			// entry points repeat this step.
			MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPlayerUnit( (go) => {
				                                                          go.GetComponent<AfBattleCharacterMoveController>().Reset();
					                                                      });

			// The appearance event started below is not awaited, so the monster animates while the
			// info dialog is showing.
			GameObject monster = MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster();

            // 出現イベント（モンスターを表示する）開始
			StartCoroutine(DoAppearEvent(monster));

            // モンスターの情報を表示
			yield return StartCoroutine(ShowMonsterIntroInfo(monster));
        }
		
        /// <summary>
        /// 通常モンスター表示
        /// </summary>
		public IEnumerator NormalMonster()
        {
			MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPlayerUnit( (go) => {
				                                                          go.GetComponent<AfBattleCharacterMoveController>().Reset();
					                                                      });

            // 現在の戦闘回数を表示
            AfBattleMainData battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
            AfDialogBattleProduction bp = MonoSingleton<AfBattleUIManager>.Instance.production;
            // The battle count dialog runs to completion before the monster is fetched and made
            // visible.
            yield return StartCoroutine(bp.ShowBattleCount(battleData.currentBattleCount, battleData.totalBattleCount));

            // 現在のモンスターを取得
			GameObject monster = MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster();

			// 出現イベント（モンスターを表示する）開始
			StartCoroutine(DoAppearEvent(monster));

			// モンスターの情報を表示
			yield return StartCoroutine(ShowMonsterIntroInfo(monster));
		}
		
        /// <summary>
        /// ボスモンスター表示
        /// </summary>
		public IEnumerator BossMonster()
		{
			MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPlayerUnit( (go) => {
				                                                          go.GetComponent<AfBattleCharacterMoveController>().Reset();
                                                                          });

			AfDialogBattleInfo_Boss bossIntro = MonoSingleton<AfBattleUIManager>.Instance.bossMonsterIntro;
			// The boss intro dialog finishes before the monster appears.
			yield return StartCoroutine(bossIntro.Show());

			GameObject monster = MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster();

			// 出現イベント（モンスターを表示する）開始
			StartCoroutine(DoAppearEvent(monster));

			// モンスターの情報を表示
			yield return StartCoroutine(ShowMonsterIntroInfo(monster));
		}

        /// <summary>
        /// 覚醒モンスター表示
        /// </summary>
		public IEnumerator AwakenMonster()
		{
			MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPlayerUnit( (go) => {
				                                                          go.GetComponent<AfBattleCharacterMoveController>().Reset();
                                                                          });

			// Starts the awaken event instead of the plain appearance. As in the other entry
			// points, it is not awaited; only the info dialog holds up the caller.
			GameObject monster = MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster();

			// 出現イベント（モンスターを表示する）開始
			StartCoroutine(DoAwakenEvent(monster));

			// モンスターの情報を表示
			yield return StartCoroutine(ShowMonsterIntroInfo(monster));
		}

		private IEnumerator DoAppearEvent(GameObject monster)
		{
            // モンスターを表示
			monster.SetActive(true);

            // パスのスタートにいけていないかもなので情報をリセットしておく
			AfBattleCharacterMoveController move = monster.GetComponent<AfBattleCharacterMoveController>();
			move.Reset();
			yield return StartCoroutine( monster.GetComponent<AfBattleCharacterAniController>().AppearanceEventAni() );
            // The height is applied only after the appearance animation completes, so the
            // animation plays from the reset path position.
            move.SetHeight(0.05f);
		}

		private IEnumerator DoAwakenEvent(GameObject monster)
		{
            // モンスターを表示
			monster.SetActive(true);

            // パスのスタートにいけていないかもなので情報をリセットしておく
			AfBattleCharacterMoveController move = monster.GetComponent<AfBattleCharacterMoveController>();
			move.Reset();

            AfBattleCharacterAniController ani = monster.GetComponent<AfBattleCharacterAniController>();
			yield return StartCoroutine(ani.AwakenEventAni());
			move.SetHeight(0.05f);

			AfBattleCharacterData data = monster.GetComponent<AfBattleCharacterData>();
			// The monster's aniTableID picks the production row that supplies the start effect,
			// awaken effect and both camera ids used below.
			AfAwakenProductionTable.Info productionInfo = MonoSingleton<AfAwakenProductionTable>.Instance.GetInfo((int)data.status.aniTableID);
			AfBattleCharacterModelController model = monster.GetComponent<AfBattleCharacterModelController>();
			model.SetAwakenShader();
			// The start effect is attached to the model object so it follows the monster while the
			// awaken camera plays.
			GameObject startEffectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect((int)productionInfo.startEffectID, model.modelObject);
			MonoSingleton<AfCameraManager>.Instance.PlayPathCamera((int)productionInfo.awakenCameraID, model.modelObject);

            _onFinishedCamera = false;
            // Registered right after the flag is cleared. It is keyed to the same awaken camera
            // id, so only that camera's end releases the wait below.
            MonoSingleton<AfCameraManager>.Instance.AddFinishedCameraEvent((int)productionInfo.awakenCameraID, OnFinishedCamera);
			yield return StartCoroutine( WaitForFinishedAwakenCamera() );

			// The start effect is stopped only if its object carries an AfEffectObject; otherwise
			// it is left running.
			AfEffectObject startEffec = startEffectObject.GetComponent<AfEffectObject>();
			if ( startEffec != null )
			{
				startEffec.StopEffect();
			}

			MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect((int)productionInfo.awakenEffectID, model.modelObject);
			// The awaken effect and appear camera are started and the coroutine ends at once,
			// without waiting for either.
			MonoSingleton<AfCameraManager>.Instance.PlayPathCamera((int)productionInfo.appearCameraID, model.modelObject, null, true);
		}

		private void OnFinishedCamera(int id)
		{
			_onFinishedCamera = true;
		}

		/// <summary>
		/// Polls the flag once per frame with no time limit: it resumes only after OnFinishedCamera
		/// has run, and then clears the flag again.
		/// </summary>
		private IEnumerator WaitForFinishedAwakenCamera()
		{
			while ( !_onFinishedCamera )
			{
				yield return null;
			}

			_onFinishedCamera = false;
		}

		private IEnumerator ShowMonsterIntroInfo(GameObject monster)
		{
			AfBattleCharacterData monsterData = monster.GetComponent<AfBattleCharacterData>();
            AfDialogBattleMonsterInfo monsterIntroInfo = MonoSingleton<AfBattleUIManager>.Instance.monsterInfoIntro;
			// Level and battle time are cast to int for the dialog. The coroutine finishes when
			// the dialog's Show coroutine does.
			yield return StartCoroutine(
				monsterIntroInfo.Show(monsterData.status.name
                                                            , (int)monsterData.status.level
                                                            , (int)monsterData.status.monsterOnly.battleTime
                                                            , monsterData.status.elementType) );
		}
    }
}
