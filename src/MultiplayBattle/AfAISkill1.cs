/*
 * Skill-slot-0 state: asks the monster skill controller for skill 0 and holds until the animator's
 * skill state has run.
 */
using System.Collections;
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAISkill1 : AIBehaviour
    {
        private AfBattleMonsterSkillController _skillController;
        private bool _didAnimation;

        protected override void Setup()
        {
            base.Setup();
            _skillController = gameObject.GetComponent<AfBattleMonsterSkillController>();
        }

        protected override void SetState()
        {
            state = AIState.AfAISkill1;
        }
        
        protected override void Enter()
        {
            // The controller gives skill states a duration of 0, which makes Start clear keepState
            // just before Enter, so this sets it back to true.
            keepState = true;
			_skillController.DoSkill(0);
        }
        
        protected override void Excute()
        {
            // 푸쉬가 걸려있으면 스킬쓰지 않음
            if (_moveController.IsPushing())
                return;
            
            // Once the skill state has been seen, the state ends when the animator leaves it or
            // when that state's length has passed, whichever comes first. If the skill state never
            // starts, this behaviour does not release itself.
            if (_didAnimation == true)
            {
                if (_aniController.IsCurrentSkillState() == false)
                    keepState = false;
            }
            else if (_aniController.IsCurrentSkillState() == true)
            {
                _didAnimation = true;
                StartCoroutine(WaitForSkillMotion(_aniController.GetCurrentStateLength()));
            }
        }
        
        private IEnumerator WaitForSkillMotion(float duration)
        {
            yield return new WaitForSeconds(duration);
            keepState = false;
        }
    }
}
