/*
 * Runs a monster's active skills on cooldowns. Awake adds one AfSkillCoolTimer per entry in the
 * monster's active skill list, keyed by list index, and the public methods start, pause or resume
 * those timers by that index. DoSkill fires a skill only when its timer allows it, while
 * OnMultiplaySkillSync fires it on a synced request. Both go through ActionSkill, which freezes
 * every cooldown while AfBattleMonsterSkillAction plays the skill.
 */
namespace MultiplayBattle
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class AfBattleMonsterSkillController : MonoBehaviour
    {
        private AfBattleCharacterData _data = null;

        private List<AfSkillCoolTimer> _timers = new List<AfSkillCoolTimer>();

        private void Awake()
        {
            _data = gameObject.GetComponent<AfBattleCharacterData>();

            // 스킬 쿨타임
            List<ActiveSkill> activeSkillList = _data.status.monsterOnly.activeSkillList;
            for ( int i = 0; i < activeSkillList.Count; i++ )
            {
                AfSkillCoolTimer skillCoolTimer = gameObject.AddComponent<AfSkillCoolTimer>();
                skillCoolTimer.pause = true;

                ActiveSkill skill = activeSkillList[i];
                // The cooldown comes from the skill's level table and is then scaled by the
                // passive multiplier; e.g. a 10 s base with coolTimePassive 0.8 gives 8 s.
                float coolTime = skill.info.cooltime.GetValueByLevel( (int)skill.level, (int)skill.info.iMaxLv );
                coolTime *= (float)_data.status.coolTimePassive;

                // Timer id i equals the index into activeSkillList and _timers, so ids passed to
                // the other methods must stay in 0..Count-1.
                skillCoolTimer.Setup( i, coolTime );
                skillCoolTimer.StartCoolTime();
                _timers.Add( skillCoolTimer );
            }
        }

        public void StartCoolTimer( int id )
        {
            _timers[id].StartCoolTime();
        }

        public void StartAllCoolTimer()
        {
            for ( int i = 0; i < _timers.Count; i++ )
            {
                _timers[i].StartCoolTime();
            }
        }

        public void PauseCoolTimer( int id )
        {
            _timers[id].pause = true;
        }

        public void PauseAllCoolTimer()
        {
            for ( int i = 0; i < _timers.Count; i++ )
            {
                _timers[i].pause = true;
            }
        }

        public void ResumeCoolTimer( int id )
        {
            _timers[id].pause = false;
        }

        public void ResumeAllCoolTimer()
        {
            for ( int i = 0; i < _timers.Count; i++ )
            {
                _timers[i].pause = false;
            }
        }

        public void DoSkill( int id )
        {
            if ( AfSceneStateManager.SceneState != eSceneState.eSS_Battle )
            {
                return;
            }

            // The upper bound is checked before indexing, so an id past the last timer is ignored
            // rather than thrown on.
            if ( _timers.Count > id && _timers[id].CanSkill( id ) )
            {
                StartCoroutine( ActionSkill( id ) );
            }
        }

        public void OnMultiplaySkillSync( int id )
        {
            if ( AfSceneStateManager.SceneState != eSceneState.eSS_Battle )
            {
                return;
            }

            // Unlike DoSkill, this path checks neither the id range nor CanSkill, only the scene
            // state.
            StartCoroutine( ActionSkill( id ) );
        }

        private IEnumerator ActionSkill( int id )
        {
            // skillID holds the running skill's id for the whole action and goes back to -1 when
            // it ends.
            _data.skillID = id;

            // 스킬 실행동안 쿨타임 정지
            PauseAllCoolTimer();

            AfBattleMonsterSkillAction action = gameObject.GetComponent<AfBattleMonsterSkillAction>();
            yield return StartCoroutine( action.Do( id ) );

            // 스킬 실행 완료 후 쿨타임 진행
            ResumeAllCoolTimer();
            // Only the skill just used restarts its cooldown; the others resume from where they
            // were paused.
            StartCoolTimer( id );

            _data.skillID = -1;
        }
    }
}
