/*
 * Berserk state: turns berserk on in Enter and off in Exit, and meanwhile attacks in range or
 * chases at speed 2. It never clears keepState itself, so only its duration timer or a controller
 * switch ends it.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAIBerserk : AIBehaviour
    {
        protected override void SetState()
        {
            state = AIState.AfAIBerserk;
        }
        
        protected override void Enter()
        {
            _attackController.BerserkOn();
        }
        
        protected override void Excute()
        {
            if (TargetInAttackRange() == true)
            {
                _attackController.DoAttack();
            }
            else if (_moveController.following == false)
            {
                _moveController.FollowTarget(2f);
            }
        }
        
        protected override void Exit()
        {
            _attackController.BerserkOff();
        }
    }
}
