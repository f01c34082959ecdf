/*
 * Attack state: attacks the target every frame while it is in range and chases at speed 1.2 when
 * it is not. It ends on taking damage or after a time scaled by DPS balance.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAIAttack : AIBehaviour
    {
        private float startTime;

        protected override void SetState()
        {
            state = AIState.AfAIAttack;
        }
        
        protected override void Enter()
        {
            startTime = Time.time;
            _attackController.DoAttack();
        }
        
        protected override void Excute()
        {
            // While the character is being pushed, nothing runs this frame, including the time
            // check below.
            if (_moveController.IsPushing())
            {
                return;
            }
            
            if (_aniController.IsDamageState())
            {
                keepState = false;
            }
            else if (TargetInAttackRange() == true)
            {
                _attackController.DoAttack();
            }
            else if (_moveController.following == false)
            {
                _attackController.StopAttack();
                _moveController.FollowTarget(1.2f);
            }

            // data holds the rule's base duration d, and duration already includes d·(b−1). With d
            // 2 and balance b 1.5, len is 3 + 1 = 4, but the base Start timer releases at 3, so
            // for b above 1 that timer ends the state first; for b below 1 this check does.
            float len = duration + CalculateAttackDurationByDPS();
			if (Time.time - startTime >= len)
            {
                keepState = false;
            }
        }

        private float CalculateAttackDurationByDPS()
        {
            float balance = GetDPSBalance();
            float duration = data;
            float result = (duration * balance) - duration;

            return result;
        }
    }
}
