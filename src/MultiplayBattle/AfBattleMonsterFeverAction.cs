/*
 * Monster side of the fever event. StartFever stops the monster's skill action, sets it idle,
 * places it at a fixed spot turned 180 degrees and stops it being pushed. EndFever re-enables
 * pushing and, if HP remains, resumes the AI with Play(1.0f).
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleMonsterFeverAction : AfBattleCharacterFeverAction
    {
        protected override void Setup()
        {
            base.Setup();
        }

        // 피버 시작!
        public override void StartFever()
        {
            AfBattleMonsterSkillAction skillAction = gameObject.GetComponent<AfBattleMonsterSkillAction>();
            skillAction.Stop();
            //
            _aniController.IdleAni();
            _moveController.SetPosition(new Vector3(0.0f, 0.05f, 0.0f));
            _moveController.SetRotation(Quaternion.Euler(0.0f, 180.0f, 0.0f));
            // Ignoring push holds the monster in place while the fever attack lands;
            // FeverLastHitDamage in the damage action also re-enables it.
            _moveController.SetIgnorePush(true);
        }

        // 피버 끝!
        public override void EndFever()
        {
            _moveController.SetIgnorePush(false);
            //
            if (_data.status.hp > 0)
            {
                AfBattleCharacterAIController aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
                if (aiController != null)
                {
                    aiController.Play(1.0f);
                }
            }
        }
    }
}
