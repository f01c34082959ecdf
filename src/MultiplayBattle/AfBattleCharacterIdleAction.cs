/*
 * Forces a character into neutral idle. Do stops movement, normal and rolling attacks and any
 * reserved invincibility. For a character whose AI is in a skill state, it also sets the AI to
 * idle and stops the monster skill action before the idle animation plays. The move and attack
 * controllers are required; the invincible and AI controllers may be absent.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterIdleAction : MonoBehaviour
    {
        AfBattleCharacterAniController _aniController = null;
        AfBattleCharacterMoveController _moveController = null;
        AfBattleCharacterAttackController _attackController = null;
        AfBattleCharacterInvincibleController _invincibleController = null;
        AfBattleCharacterAIController _aiController = null;

        //
        private void Awake()
        {
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
            _moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
            _attackController = gameObject.GetComponent<AfBattleCharacterAttackController>();
            _invincibleController = gameObject.GetComponent<AfBattleCharacterInvincibleController>();
            _aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
        }

        //
        public void Do()
        {
            // PlayerAction prepare.
            _moveController.StopMove();
            _attackController.StopAttack();
            _attackController.StopRollingAttack();
            if (_invincibleController != null)
            {
                _invincibleController.CancelReservedInvincible();
            }

            // Monster AI
            if (_aiController != null)
            {
                if (_aiController.currentBehaviour != null)
                {
                    AIState aiState = _aiController.currentBehaviour.state;
                    // Only the two skill states are cancelled; any other AI behaviour is left as
                    // it was, and only the animation is reset.
                    if ((aiState == AIState.AfAISkill1) || (aiState == AIState.AfAISkill2))
                    {
                        _aiController.Idle();

                        AfBattleMonsterSkillAction monsterSkillAction = gameObject.GetComponent<AfBattleMonsterSkillAction>();
                        if (monsterSkillAction != null)
                        {
                            monsterSkillAction.Stop();
                        }
                    }
                }
            }

            // animation
            _aniController.IdleAni();
        }
    }
}
