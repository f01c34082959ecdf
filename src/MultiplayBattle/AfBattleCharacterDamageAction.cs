/*
 * Turns an incoming hit into this character's visible reaction: camera shake, sound, the damage
 * animation, turning toward the attacker and a knockback push. Awake caches the sibling character
 * components and the shared battle data, so the public methods assume those components sit on the
 * same object. Players take the short path in ShowPlayerDamage. Monsters go through
 * ShowMonsterDamage, which filters pet hits, decides whether a held skill survives the hit, and
 * handles the fever event and the critical-hit soul; both paths then meet in ShowDamageAnimation.
 * FeverLastHitDamage turns pushing back on and knocks the character away from its target.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterDamageAction : MonoBehaviour
    {
        /// <summary>
        /// Shared battle state, read here for the fever-event flag and fetched from the battle
        /// manager singleton in Awake.
        /// </summary>
        AfBattleMainData _battleData = null;
        AfBattleCharacterData _data = null;
        AfBattleCharacterAniController _aniController = null;
        AfBattleCharacterMoveController _moveController = null;
        AfBattleCharacterAIController _aiController = null;
        AfBattleCharacterSoundController _soundController = null;
        AfBattleCharacterEffectController _effectController = null;
        AfBattleCharacterHudController _hudController = null;
        //
        private void Awake()
        {
            _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
            _data = gameObject.GetComponent<AfBattleCharacterData>();
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
            _moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
            _aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
            _soundController = gameObject.GetComponent<AfBattleCharacterSoundController>();
            _effectController = gameObject.GetComponent<AfBattleCharacterEffectController>();
            _hudController = gameObject.GetComponent<AfBattleCharacterHudController>();
        }
        //
        public void ShowPlayerDamage(DamageInfo damageInfo)
        {
            _soundController.StopLastEffectSound();
            _effectController.HideLastEffect();
            MonoSingleton<AfCameraManager>.Instance.ShakingCamera();
            _soundController.PlayPlayerDamageSound();
            ShowDamageAnimation(damageInfo);
        }
        //
        public void ShowMonsterDamage(DamageInfo damageInfo)
        {
            // Pet hits produce a reaction only when they come from a skill; plain pet attacks are
            // ignored entirely.
            if ((damageInfo.attackerType == CharacterType.Pet) && (damageInfo.damageType != DamageType.Skill))
            {
                return;
            }
            //
            bool isSkilling = false;
            // isKeepSkill marks a monster whose AI is in a held skill state. isSkilling also
            // requires the animator to still be playing that skill, and in that case the hit does
            // not interrupt it.
            bool isKeepSkill = false;
            if ((null != _aiController) && (null != _aiController.currentBehaviour))
            {
                AIBehaviour behaviour = _aiController.currentBehaviour;
                if ((behaviour.state == AIState.AfAISkill1) || (behaviour.state == AIState.AfAISkill2))
                {
                    if (behaviour.keepState == true)
                    {
                        isKeepSkill = true;
                        isSkilling = _aniController.IsCurrentSkillState();
                    }
                }
            }
            //
            if (isSkilling == false)
            {
                // When the skill is not protected, the pending skill id is cleared to -1 and its
                // lingering sound and effect are removed before the hit reaction plays.
                _data.skillID = -1;
                _soundController.StopLastEffectSound();
                _effectController.HideLastEffect();
            }
            //
            if (_battleData.doingFeverEvent == true)
            {
                _aniController.DamageAni();
                _moveController.LookAt(damageInfo.attackerTransform);
                MonoSingleton<AfCameraManager>.Instance.ShakingCamera();
                return;
            }
            else
            {
                if ((damageInfo.attackerType == CharacterType.Player) && (damageInfo.damageType == DamageType.Critical))
                {
                    // A player's critical hit spawns a soul on the HUD. The callback then has the
                    // attacker's attack controller absorb it, so the attacker must carry an
                    // AfBattleCharacterAttackController.
                    _hudController.CreateSoul(() =>
                    {
                        AfBattleCharacterAttackController attackController = damageInfo.attacker.GetComponent<AfBattleCharacterAttackController>();
                        attackController.AbsorbSoulByCritical();
                    });
                }
                //
                if (_data.isBerserk == true)
                {
                    // A berserk monster still yields the soul above but shows no flinch or push.
                    return;
                }
                //
                if (isSkilling == true)
                {
                    // A held skill whose animation is still running is not interrupted, so the hit
                    // plays no animation.
                    return;
                }
                //
                if (isKeepSkill == true)
                {
                    // The held-skill state remains but its animation has ended, so the character
                    // is forced to idle with no blend, the AI is set to idle and any running
                    // monster skill is stopped before the damage animation.
                    _aniController.ForceIdleAni(0.0f);
                    _aiController.Idle();
                    //
                    AfBattleMonsterSkillAction monsterSkillAction = gameObject.GetComponent<AfBattleMonsterSkillAction>();
                    if (monsterSkillAction != null)
                    {
                        monsterSkillAction.Stop();
                    }
                }
                //
                ShowDamageAnimation(damageInfo);
            }
        }
        //
        private void ShowDamageAnimation(DamageInfo damageInfo)
        {
            // Damage over time shows no reaction, so ticking damage does not keep interrupting the
            // character.
            if (damageInfo.damageType != DamageType.DamageOverTime)
            {
                _aniController.DamageAni();
                // Turning and knockback run only in single play; in multiplay only the animation
                // plays here.
                if (MonoSingleton<AfBattleManager>.Instance.isMultiplay == false)
                {
                    _moveController.LookAt(damageInfo.attackerTransform);
                    AfBattleCharacterData attackerData = damageInfo.attacker.GetComponent<AfBattleCharacterData>();
                    // pushingFrame is converted at 60 per second, so 30 frames gives a 0.5 s push.
                    // A berserk attacker pushes with 34 instead of 26, and the attacker must carry
                    // AfBattleCharacterData.
                    _moveController.Push(damageInfo.pushingFrame / 60.0f,
                                         attackerData.isBerserk == true ? 34.0f : 26.0f,
                                         damageInfo.attackerTransform);
                }
            }
        }
        //
        public void FeverLastHitDamage()
        {
            // Pushing is enabled again before the final 0.6 s push away from the target model;
            // with no target model only the flag is reset.
            _moveController.SetIgnorePush(false);
            if (_data.targetModel != null)
            {
                _moveController.Push(0.6f, 26.0f, _data.targetModel.transform);
            }
        }
    }
}
