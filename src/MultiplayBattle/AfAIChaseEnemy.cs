/*
 * Chase-target state: starts following the target at the speed held in data and releases as soon
 * as something else should take over.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAIChaseEnemy : AIBehaviour
    {
        protected override void SetState()
        {
            state = AIState.AfAIChaseEnemy;
        }
        
        protected override void Enter()
        {
            if (_moveController.IsPushing())
            {
                keepState = false;
                return;
            }

            _moveController.FollowTarget(data);
        }

        protected override void Excute()
        {
            // Releases on being pushed, on reaching attack range, on taking damage, or when either
            // skill is off cooldown with the target in its range. Otherwise only the duration
            // timer ends it.
            if (_moveController.IsPushing())
            {
                keepState = false;
                return;
            }

            if (TargetInAttackRange() == true)
            {
                keepState = false;
                return;
            }

            if (_aniController.IsDamageState())
            {
                keepState = false;
            }
            else if (TargetInSkillRange(0) == true)
            {
                keepState = false;
            }
            else if (TargetInSkillRange(1) == true)
            {
                keepState = false;
            }
        }
    }
}
