/*
 * Runs a monster skill as a coroutine. It first checks that no skill or fever event is running and
 * that the character is alive. It then stops attacking, moving and pushing, turns toward the
 * target model, plays the skill animation and waits for the skill motion to finish. _doing ties
 * Do, Stop and WaitForSkill together, since the wait loop runs only while it is true.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	public class AfBattleMonsterSkillAction : MonoBehaviour
    {
		private AfBattleMainData _battleData;

        private AfBattleCharacterData _data;
        private AfBattleCharacterAniController _aniController;
        private AfBattleCharacterMoveController _moveController;
        private bool _doing = true;
        private void Awake()
        {
            AfBattleManager manager = MonoSingleton<AfBattleManager>.Instance;
            _battleData = manager.GetData<AfBattleMainData>();

            _data = gameObject.GetComponent<AfBattleCharacterData>();
			_aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
			_moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
        }


        public IEnumerator Do(int id)
        {
			if (_battleData.doingSkillEvent || _battleData.doingFeverEvent)
				yield break;

			if (_data.isAlive == false)
				yield break;
            _data.isAttackOn = false;
			_moveController.StopMove();
			_moveController.StopPushing();
            _moveController.LookAt(_data.targetModel.transform);
            _doing = true;
			yield return StartCoroutine(_aniController.SkillAni(id));
            yield return StartCoroutine(WaitForSkill());
            _doing = false;
        }

        public void Stop()
        {
            _doing = false;
        }

		/// <summary>
		/// 스킬 모션의 시작과 끝을 기다린다.
		/// </summary>
        private IEnumerator WaitForSkill()
        {
            // start holds the entry time only until the skill state is first seen; then -1 turns
            // the timeout off, so the 8 s limit applies only to waiting for the motion to begin.
            // The loop also ends when the scene leaves battle or when Stop clears _doing.
            bool started = false;
			float start = Time.time;
            while (AfSceneStateManager.SceneState == eSceneState.eSS_Battle && _doing)
            {
				// 스킬 모션 시작
				if(_aniController.IsCurrentSkillState()) {
					started = true;
					start = -1f;
				}
				// 스킬 모션 종료, 즉 Attack 모션
				// 다음 프레임에 Idle모션이 되므로 기다리지 않음
				else if (started)
                {
                    break;
                }

				// 타입아웃
				if (start > 0f && (Time.time - start) > 8)
					break;

                yield return new WaitForEndOfFrame();
            }
        }

    }
}
