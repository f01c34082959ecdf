/*
 * Owner-follow state: starts following the owner unless the character is being pushed. Afterwards
 * it releases only on a push, so otherwise its duration timer ends it.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAIChaseOwner : AIBehaviour
    {
        protected override void SetState()
        {
            state = AIState.AfAIChaseOwner;
        }
        
        protected override void Enter()
        {
            if (_moveController.IsPushing())
            {
                keepState = false;
                return;
            }
            _moveController.FollowOwner();
        }
        
        protected override void Excute()
        {
            if (_moveController.IsPushing())
            {
                keepState = false;
            }
        }
    }
}
