/*
 * Idle state: unless the character is in its damage animation, runs the idle action on Enter. In
 * multiplayer it first sends an idle sync when a socket net controller is present. It releases
 * once a damage state is seen.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAIIdle : AIBehaviour
    {
        protected override void SetState()
        {
            state = AIState.AfAIIdle;
        }
        
        protected override void Enter()
        {
            if (_aniController.IsDamageState() == false)
            {
                // 멀티
                if(MonoSingleton<AfBattleManager>.Instance.isMultiplay)
                {
                    AfBattleCharacterSocketNetController scn = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                    if(scn != null)
                    {
                        scn.SendCharacterIdleSync();
                    }
                }
                _idleAction.Do();
            }
        }
        
        protected override void Excute()
        {
            if (_aniController.IsDamageState())
            {
                keepState = false;
            }
        }
    }
}
