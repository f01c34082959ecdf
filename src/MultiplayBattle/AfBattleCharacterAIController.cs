/*
 * Drives a character's AI as a state machine of AIBehaviour components. SetAI loads a rule list
 * from the AI table. Play starts a coroutine that every 0.2 seconds checks whether the current
 * behaviour has cleared keepState and, if so, runs SelectBehaviour. Selection filters the rules
 * for the current state by their conditions and scores each rule by the conditions it carries,
 * keeps one of the best, then makes a weighted random choice among that rule's options, scaled by
 * DPS balance. Each switch destroys the old behaviour component and adds a new one, and the public
 * methods force particular states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterAIController : MonoBehaviour
    {
        protected AIBehaviour _behaviour;
        /// <summary>
        /// Rules for this character. The poller runs only while this is non-null, so SetAI must
        /// come before Play.
        /// </summary>
        protected List<AI> _ai;
        /// <summary>
        /// Keeps Play from starting a second poller; Stop clears it.
        /// </summary>
        protected bool _isPlaying;

        public AIBehaviour currentBehaviour { get { return _behaviour; } }

        public void SetAI(int index)
        {
			_ai = AfSingleton<AfAITable>.Instance.GetAI(index);
        }
		
        public virtual void Play()
        {
            if (_isPlaying)
                return;
            _isPlaying = true;
            // The coroutines are started by name so that these string-based StopCoroutine calls
            // can find them. A pending delayed Play is cancelled because play has now begun.
            StopCoroutine("DelayPlay");
            StartCoroutine("Excute");
            // Each run starts in idle for 0.5 s before the first rule-based selection.
            if (ChangingState(AIState.AfAIIdle))
            {
                _behaviour.duration = 0.5f;
            }
        }

        public void Play(float delay)
        {
            StartCoroutine("DelayPlay", delay);
        }

        private IEnumerator DelayPlay(float delay)
        {
            yield return new WaitForSeconds(delay);
            Play();
        }

        public void Stop()
        {
            _isPlaying = false;
            // Destroying the behaviour runs its Exit. If the poller still ran, it would find
            // _behaviour null and select nothing.
            ExitState();
            StopCoroutine("Excute");
            StopCoroutine("DelayPlay");
        }

        public void Idle()
        {
            if (ChangingState(AIState.AfAIIdle))
            {
                _behaviour.duration = 0.2f;
            }
        }

        public void Fever()
        {
            // Sets _isPlaying without starting the poller. If the AI was not already playing,
            // later Play calls return early, and nothing selects a new state after the 20 s
            // berserk releases.
            _isPlaying = true;
            if (ChangingState(AIState.AfAIBerserk))
            {
                _behaviour.duration = 20f;
            }
        }

        public void PushingPet(float duration)
        {
            // Holds the character idle for the given seconds before the poller may choose again.
            if (ChangingState(AIState.AfAIIdle))
            {
                _behaviour.duration = duration;
            }
        }

        public void BerserkAI(float duration)
        {
            if (ChangingState(AIState.AfAIBerserk))
            {
                _behaviour.duration = duration;
            }
        }
        
        /// <summary>
        /// Destroys the current behaviour (Unity runs its OnDestroy, and so its Exit, at the end of
        /// the frame) and adds the component for state. AddComponent runs the new component's Awake
        /// at once, so callers can set duration and data before its Start reads them. It returns
        /// true in every case, so the callers' if-blocks always run.
        /// </summary>
        protected bool ChangingState(AIState state)
        {
            ExitState();
            
            switch (state)
            {
            case AIState.AfAIIdle:
                _behaviour = gameObject.AddComponent<AfAIIdle>();
                break;
            case AIState.AfAIChaseEnemy:
                _behaviour = gameObject.AddComponent<AfAIChaseEnemy>();
                break;
            case AIState.AfAIChaseOwner:
                _behaviour = gameObject.AddComponent<AfAIChaseOwner>();
                break;
            case AIState.AfAIAttack:
                _behaviour = gameObject.AddComponent<AfAIAttack>();
                break;
            case AIState.AfAISkill1:
                _behaviour = gameObject.AddComponent<AfAISkill1>();
                break;
            case AIState.AfAISkill2:
                _behaviour = gameObject.AddComponent<AfAISkill2>();
                break;
            case AIState.AfAIBerserk:
                _behaviour = gameObject.AddComponent<AfAIBerserk>();
                break;
            }
            return true;
        }
        
        protected void ExitState()
        {
            if (_behaviour != null)
            {
                UnityEngine.Object.Destroy(_behaviour);
				_behaviour = null;
            }
        }
        
        private IEnumerator Excute()
        {
            while (_ai != null)
            {
                yield return new WaitForSeconds(0.2f);
                // A null _behaviour, as after ExitState, makes the loop keep waiting without
                // selecting.
                if (_behaviour != null &&
                               _behaviour.keepState == false)
                {
                    SelectBehaviour();
                }
            }
        }
        
        private void SelectBehaviour()
        {
            // Maps a rule's index to its score. Only rules whose currentState equals the running
            // state and whose every specified condition holds are added.
            Dictionary<int, int> selectStateNums = new Dictionary<int, int>();
            
            for (int i = 0; i < _ai.Count; i++)
            {
                if (_ai[i].condition.currentState == _behaviour.state)
                {
                    // Each condition a rule specifies must hold or the rule is skipped, and each
                    // one that holds adds a fixed weight, from 8 for the skill ranges down to 1
                    // for battle time. A rule with attack range Inner and a myHP band scores 7 + 2
                    // = 9 and beats one with only skill1Range Inner, which scores 8.
                    int totalConditionPoint = 0;
                    bool isInRange = true;
                    
                    if (_ai[i].condition.skill1Range != AIRange.Any)
                    {
                        if (_ai[i].condition.skill1Range == AIRange.Inner)
                        {
                            // Inner needs the skill both usable and in range; Outer passes
                            // whenever that is false, including when the skill is only on
                            // cooldown.
                            isInRange = _behaviour.TargetInSkillRange(0);
                        }
                        else
                        {
                            isInRange = !_behaviour.TargetInSkillRange(0);
                        }
                        
                        if (isInRange)
                        {
                            totalConditionPoint += 8;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.skill2Range != AIRange.Any)
                    {
                        if (_ai[i].condition.skill2Range == AIRange.Inner)
                        {
                            isInRange = _behaviour.TargetInSkillRange(1);
                        }
                        else
                        {
                            isInRange = !_behaviour.TargetInSkillRange(1);
                        }
                        
                        if (isInRange)
                        {
                            totalConditionPoint += 8;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.attackRange != AIRange.Any)
                    {
                        if (_ai[i].condition.attackRange == AIRange.Inner)
                        {
                            isInRange = _behaviour.TargetInAttackRange();
                        }
                        else
                        {
                            isInRange = !(_behaviour.TargetInAttackRange());
                        }
                        
                        if (isInRange)
                        {
                            totalConditionPoint += 7;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (_ai[i].condition.monsterDistance != null)
                    {
                        // Only pets can pass: they compare the target-to-owner distance, and any
                        // other character type fails a rule that sets this condition.
                        if(_behaviour.characterType == CharacterType.Pet)
                            isInRange = _ai[i].condition.monsterDistance.IsInside(_behaviour.GetDistanceTargetToOwner());
                        else
                            isInRange = false;

                        if (isInRange == true)
                        {
                            totalConditionPoint += 6;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.playerDistance != null)
                    {
                        // Pets measure their distance to the owner and monsters their distance to
                        // the target; other types fail.
                        if (_behaviour.characterType == CharacterType.Pet)
                            isInRange = _ai[i].condition.playerDistance.IsInside(_behaviour.GetDistanceOwner());
                        else if(_behaviour.characterType == CharacterType.Monster)
                            isInRange = _ai[i].condition.playerDistance.IsInside(_behaviour.GetDistanceTarget());
                        else
                            isInRange = false;

                        if (isInRange == true)
                        {
                            totalConditionPoint += 5;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.notAttackTime > 0f)
                    {
                        // A threshold above zero turns this check on; it passes once the time
                        // since the last attack reaches the threshold.
                        isInRange = _ai[i].condition.notAttackTime <= _behaviour.GetNotAttackTime();
                        if (isInRange == true)
                        {
                            totalConditionPoint += 4;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.playerHP != null)
                    {
                        // Pets check their owner's HP ratio and monsters their target's; other
                        // types fail.
                        if (_behaviour.characterType == CharacterType.Pet)
                            isInRange = _ai[i].condition.playerHP.IsInside(_behaviour.GetOwnerHpRatio());
                        else if (_behaviour.characterType == CharacterType.Monster)
                            isInRange = _ai[i].condition.playerHP.IsInside(_behaviour.GetTargetHpRatio());
                        else
                            isInRange = false;

                        if (isInRange == true)
                        {
                            totalConditionPoint += 3;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.myHP != null)
                    {
                        isInRange = _ai[i].condition.myHP.IsInside(_behaviour.GetMyHpRatio());
                        if (isInRange == true)
                        {
                            totalConditionPoint += 2;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    if (_ai[i].condition.battleTime != null)
                    {
                        isInRange = _ai[i].condition.battleTime.IsInside(_behaviour.GetBattleTimeRatio());
                        if (isInRange == true)
                        {
                            totalConditionPoint += 1;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    // Keys are rule indices and each index is visited once, so Add cannot collide.
                    selectStateNums.Add(i, totalConditionPoint);
                }
            }

            if (selectStateNums.Count > 0)
            {
                List<KeyValuePair<int, int>> selectConditions = SortStateScore(selectStateNums);

                int selectedStateIndex = selectConditions[0].Key;

                // Counts how many entries after the first share the top score and picks among them
                // at random. Random.Range with int arguments excludes its upper bound, so scores
                // 9, 9, 7 give tempCount 1 and a pick of index 0 or 1.
                if (selectConditions.Count > 1)
                {
                    int tempCount = 0;
                    for (int i = 0; i < selectConditions.Count - 1; i++)
                    {
                        if (selectConditions[0].Value == selectConditions[i + 1].Value)
                        {
                            tempCount++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    int randomIndex = UnityEngine.Random.Range(0, tempCount + 1);
                    selectedStateIndex = selectConditions[randomIndex].Key;
                }
                
                var ai = _ai[selectedStateIndex];
                
                // select is rolled in [0, total), and the first option whose cumulative select
                // plus the adjustments added so far exceeds it wins. For example, with idle 20,
                // attack 60 as the last total, totalRate 60 and balance 1.5, the attack adjustment
                // is 60 × 0.5 = 30 and the total becomes 90. Rolls under 20 pick idle and the rest
                // pick attack at threshold 90.
                var totalRate = CalculateTotalRateByDPS(ai);
                float select = UnityEngine.Random.Range(0f, totalRate);
                float sum = 0;
                
                // Options are tested in order: idle, chaseOwner, chaseEnemy, attack, skill,
                // berserk. Their selects are already running totals (AfAITable), so sum is only
                // raised by the attack and skill adjustments.
                if (ai.idle != null && ai.idle.select + sum > select)
                {
                    if (ChangingState(AIState.AfAIIdle))
                    {
                        _behaviour.duration = ai.idle.duration;
                    }
                    return;
                }
                if (ai.chaseOwner != null && ai.chaseOwner.select + sum > select)
                {
                    if (ChangingState(AIState.AfAIChaseOwner))
                    {
                        _behaviour.duration = ai.chaseOwner.duration;
                    }
                    return;
                }
                if (ai.chaseEnemy != null && ai.chaseEnemy.select + sum > select)
                {
                    if (ChangingState(AIState.AfAIChaseEnemy))
                    {
                        _behaviour.duration = ai.chaseEnemy.duration;
                        _behaviour.data = ai.chaseEnemy.speed;
                    }
                    return;
                }
                if (ai.attack != null)
                {
                    sum += CalculateAttackRateByDPS(ai);

                    if (ai.attack.select + sum > select)
                    {
                        if (ChangingState(AIState.AfAIAttack))
                        {
                            // Attack time is scaled by DPS balance: a base duration of 2 at
                            // balance 1.5 gives 2 + 1 = 3. data keeps the base 2 for AfAIAttack's
                            // own time check.
                            _behaviour.duration = ai.attack.duration + CalculateAttackDurationByDPS(ai);
                            _behaviour.data = ai.attack.duration;
                        }
                        return;
                    }
                }
                if (ai.skill != null)
                {
                    sum += CalculateSkillRateByDPS(ai);

                    if (ai.skill.select + sum > select)
                    {
                        // The skill slot follows the rule's conditions: slot 0 if it requires
                        // skill1Range Inner, otherwise slot 1 if it requires skill2Range Inner. If
                        // it requires neither, nothing changes: the released behaviour stays, and
                        // the next poll selects again.
                        if (ai.condition.skill1Range == AIRange.Inner)
                        {
                            if (ChangingState(AIState.AfAISkill1))
                            {
                                // With a zero duration, only the skill state's own animation
                                // tracking holds it, not a timer.
                                _behaviour.duration = 0f;
                            }
                        }
                        else if (ai.condition.skill2Range == AIRange.Inner)
                        {
                            if (ChangingState(AIState.AfAISkill2))
                            {
                                _behaviour.duration = 0f;
                            }
                        }
                        return;
                    }
                }
                if (ai.berserk != null && ai.berserk.select + sum > select)
                {
                    if (ChangingState(AIState.AfAIBerserk))
                    {
                        _behaviour.duration = ai.berserk.duration;
                    }
                    return;
                }
            }

            // Reached when no rule matched or the roll passed every option. The new idle keeps the
            // default duration of 0, so it releases at Start and selection runs again at the next
            // poll.
            ChangingState(AIState.AfAIIdle);
        }
        
        /// <summary>
        /// Orders entries by score, highest first. List.Sort is not stable, so equal scores may
        /// come in any order; the tie-break picks among them at random anyway.
        /// </summary>
        private List<KeyValuePair<int, int>> SortStateScore(Dictionary<int, int> selectStateNums)
		{
			List<KeyValuePair<int, int>> sortList = selectStateNums.ToList();
			
			sortList.Sort((first, next) =>
			              {
				return next.Value.CompareTo(first.Value);
			});
			
			return sortList;
		}

        /// <summary>
        /// Widens or narrows the roll range by the same attack and skill adjustments that
        /// SelectBehaviour adds to the thresholds, so the range and the thresholds shift together.
        /// </summary>
        private float CalculateTotalRateByDPS(AI ai)
        {
            float baseRate = ai.totalRate;
            float attackBalanceRate = CalculateAttackRateByDPS(ai);
            float skillBalanceRate = CalculateSkillRateByDPS(ai);

            float result = baseRate + skillBalanceRate + attackBalanceRate;

            return result;
        }

        private float CalculateAttackRateByDPS(AI ai)
        {
            if (ai.attack == null)
                return 0f;

            float balance = _behaviour.GetDPSBalance();
            float attackRate = (float)ai.attack.select;
            // The adjustment is select × (balance − 1). Balance 1 gives 0; for an attack total of
            // 40, balance 0.5 gives −20 and balance 2 gives +40.
            float attackBalanceRate = (attackRate * balance) - attackRate;

            return attackBalanceRate;
        }

        private float CalculateAttackDurationByDPS(AI ai)
        {
            if (ai.attack == null)
                return 0f;

            float balance = _behaviour.GetDPSBalance();
            float duration = (float)ai.attack.duration;
            // Applies the same formula to the attack duration.
            float result = (duration * balance) - duration;

            return result;
        }

        private float CalculateSkillRateByDPS(AI ai)
        {
            if (ai.skill == null)
                return 0f;

            float balance = _behaviour.GetDPSBalance();
            float skillRate = (float)ai.skill.select;
            // Applies the same formula to the skill option's cumulative select.
            float skillBalanceRate = (skillRate * balance) - skillRate;

            return skillBalanceRate;
        }
    }
}
