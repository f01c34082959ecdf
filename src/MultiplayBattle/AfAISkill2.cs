/*
 * Skill-slot-1 state. It follows the same flow as the slot-0 state, but reads layer 0's
 * AnimatorStateInfo directly and matches its tag hash against the skill tag.
 */
using System.Collections;
using UnityEngine;

namespace MultiplayBattle
{
    public class AfAISkill2 : AIBehaviour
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
            state = AIState.AfAISkill2;
        }
        
        protected override void Enter()
        {
            keepState = true;
			_skillController.DoSkill(1);
        }
        
        protected override void Excute()
        {
            // 푸쉬가 걸려있으면 스킬쓰지 않음
            if (_moveController.IsPushing())
                return;
            
            AnimatorStateInfo stateInfo = _aniController.animator.GetCurrentAnimatorStateInfo(0);
            
            if (_didAnimation == true)
            {
                if (stateInfo.tagHash != AfBattleCharacterAniController.skillState)
                    keepState = false;
            }
            else if (stateInfo.tagHash == AfBattleCharacterAniController.skillState)
            {
                _didAnimation = true;
                // The coroutine runs on this component, so destroying the component on a state
                // change also stops the pending release.
                StartCoroutine(WaitForSkillMotion(stateInfo.length));
            }
        }
        
        private IEnumerator WaitForSkillMotion(float duration)
        {
            yield return new WaitForSeconds(duration);
            keepState = false;
        }
    }
}
