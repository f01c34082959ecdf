/*
 * Pet side of the fever event. StartFever sets the pet idle and starts a coroutine that resets
 * movement, faces the target, waits for idle, waits for the owner to start running, follows the
 * target until it stops moving, and then puts the AI into fever. EndFever stops that sequence and
 * resumes the AI with Play(0.5f) only while the target still has HP.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public class AfBattlePetFeverAction : AfBattleCharacterFeverAction
    {
        protected override void Setup()
        {
            base.Setup();
        }

        // 피버 시작!
        public override void StartFever()
        {
            _aniController.IdleAni();
            StartCoroutine(DoFeverModeForPet());
        }

        // 피버 끝!
        public override void EndFever()
        {
            StopAllCoroutines();
            //
            AfBattleCharacterData targetData = _data.target.GetComponent<AfBattleCharacterData>();
            if (targetData.status.hp > 0)
            {
                AfBattleCharacterAIController aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
                if (aiController != null)
                {
                    aiController.Play(0.5f);
                }
            }
        }

        //
        IEnumerator DoFeverModeForPet()
        {
            _moveController.Reset();
            _targetController.LookAtTarget();
            yield return StartCoroutine(WaitForIdleAnimation());
            yield return StartCoroutine(WaitForOwnerRunning());
            _moveController.FollowTarget(1.6f);
            // Started by name, so this depends on the method keeping the name WaitForMoving.
            yield return StartCoroutine("WaitForMoving");
            AfBattleCharacterAIController aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
            if (aiController != null)
            {
                aiController.Fever();
            }
        }

        // 주인이 달리기 시작하면, 움직이기 시작함
        IEnumerator WaitForOwnerRunning()
        {
            AfBattleCharacterAniController ownerAni = _data.owner.GetComponent<AfBattleCharacterAniController>();
            while (ownerAni.IsRunState() == false)
            {
                // Checks once per frame at frame end and keeps waiting if the owner never enters
                // the run state.
                yield return new WaitForEndOfFrame();
            }
        }

        IEnumerator WaitForMoving()
        {
            while (_moveController.IsMoving() == true)
            {
                yield return null;
            }
        }
    }
}
