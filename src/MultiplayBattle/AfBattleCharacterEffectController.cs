/*
 * Spawns and tracks a battle character's visual effects through the persistent effect manager.
 * ShowEffect plays a motion's effects and its element effect, and for attack types not listed in
 * its switch it also plays hit effects. Normal attacks (skillID < 0) route hits to HitSuccess and
 * skills route them to SkillHitSuccess. Spawned objects are kept as weak references so
 * HideLastEffect can stop whichever still exist. Skill hit and buff effects go to a separate list
 * that is returned to the caller and stopped with HideSkillEffect. The stun effect is held so
 * HideStun can stop it.
 */
using UnityEngine;
using System.Collections.Generic;
namespace MultiplayBattle
{
public class AfBattleCharacterEffectController : MonoBehaviour
{
    AfBattleCharacterData                           _data;
    AfBattleCharacterMotionData                     _motionData;
    AfBattleCharacterModelController                _modelController;
    /// <summary>
    /// Fetched lazily in CanAttachEffect rather than in Awake.
    /// </summary>
    AfBattleCharacterAIController                   _aiController;

    /// <summary>
    /// Weak references let destroyed effects drop out without being kept alive; the list is emptied
    /// only by HideLastEffect.
    /// </summary>
    List<System.WeakReference>                      _lastEffectObjects = new List<System.WeakReference>();
    /// <summary>
    /// Hit callbacks handed to the effect manager: HitSuccess for normal attacks and
    /// SkillHitSuccess for skills.
    /// </summary>
    public AfMissileObject.HitEventHandler          HitSuccess;
    public AfMissileObject.HitEventHandler          SkillHitSuccess;
    GameObject                                      _stunEffect;

    void Awake()
    {
        _data               = gameObject.GetComponent<AfBattleCharacterData>();
        _motionData         = gameObject.GetComponent<AfBattleCharacterMotionData>();
        _modelController    = gameObject.GetComponent<AfBattleCharacterModelController>();
    }

    public void ShowEffect(MotionInfo motionInfo)
    {
        for (int i = 0; i < motionInfo.effectIndex.Count; ++i)
        {
            int effectIndex = motionInfo.effectIndex[i];

            GameObject effectObject = null ;

            if (_data.skillID < 0)
            {
                effectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(effectIndex, _modelController.modelObject, _data.targetModel, HitSuccess, -1, motionInfo.id);
            }
            else if (CanAttachEffect())
            {
                effectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(effectIndex, _modelController.modelObject, _data.targetModel, SkillHitSuccess, _data.skillID, motionInfo.id);
            }
            if (effectObject != null)
            {
                _lastEffectObjects.Add(new System.WeakReference(effectObject));
            }
        }

        // The element effect list is indexed by the character's element type. Only positive values
        // spawn, and for skills this path does not consult CanAttachEffect.
        int elementIndex = motionInfo.elementEffectIndex[(int)_data.status.elementType];
        if (elementIndex > 0)
        {
            GameObject effectObject = null;

            if (_data.skillID < 0)
            {
                effectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(elementIndex, _modelController.modelObject, _data.targetModel, HitSuccess, -1, motionInfo.id);
            }
            else
            {
                effectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(elementIndex, _modelController.modelObject, _data.targetModel, SkillHitSuccess, _data.skillID, motionInfo.id);
            }

            if (effectObject != null)
            {
                _lastEffectObjects.Add(new System.WeakReference(effectObject));
            }
        }

        switch (motionInfo.attackType)
        {
            case AttackType.Melee:
            case AttackType.MeleeSkill:
            case AttackType.RangeSkill:
            case AttackType.Missile:
                // 히트 효과는 날아가는 미사일 타입은 실제 맞았을 때 보여준다
                break;
            default:
                // Hit effects for these other attack types are shown on the target immediately.
                for (int i = 0; i < motionInfo.hitEffectIndex.Count; ++i)
                {
                    int hitEffectIndex = motionInfo.hitEffectIndex[i];

                    GameObject hitEffectObject = null;
                    if (_data.skillID < 0)
                    {
                        hitEffectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(hitEffectIndex, _data.targetModel);
                    }
                    else
                    {
                        ActiveSkill skillInfo       = _data.activeSkill;
                        GameObject skillTargetModel = GetSkillTargetModel(skillInfo.info.target);
                        // A skill hit effect is shown only when the skill's resolved target model
                        // is the current target model.
                        if (skillTargetModel == _data.targetModel)
                        {
                            hitEffectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(hitEffectIndex, _data.targetModel, null, SkillHitSuccess, _data.skillID, motionInfo.id);
                        }
                    }
                    
                    if (hitEffectObject != null)
                    {
                        _lastEffectObjects.Add(new System.WeakReference(hitEffectObject));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Non-monsters can always attach. Monsters can attach only when their AI is in skill state 1
    /// or 2 with keepState set.
    /// </summary>
    bool CanAttachEffect()
    {
        bool result = false;
        if (_data.status.type == CharacterType.Monster)
        {
            if (_aiController == null)
            {
                _aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
            }

            if (_aiController != null && _aiController.currentBehaviour != null)
            {
                if (_aiController.currentBehaviour.state == AIState.AfAISkill1 || _aiController.currentBehaviour.state == AIState.AfAISkill2)
                {
                    if (_aiController.currentBehaviour.keepState)
                    {
                        result = true;
                    }
                }
            }
        }
        else
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Monster targets resolve to the current target model. Player targets resolve to this
    /// monster's own model or to a pet's owner model. Every other case returns null.
    /// </summary>
    GameObject GetSkillTargetModel(SkillTarget target)
    {
        switch (target)
        {
            case SkillTarget.Monster:
                return _data.targetModel;
            case SkillTarget.Player:
                if (_data.status.type == CharacterType.Monster)
                {
                    return _modelController.modelObject;
                }
                else if(_data.status.type == CharacterType.Pet)
                {
                    return _data.ownerModel;
                }
                break;
        }

        return null;
    }

    /// <summary>
    /// Stops every effect still alive and then clears the whole list, including references already
    /// collected.
    /// </summary>
    public void HideLastEffect()
    {
        for (int i = 0; i < _lastEffectObjects.Count; ++i)
        {
            System.WeakReference reference = _lastEffectObjects[i];
            if (reference.Target != null)
            {
                GameObject effectObject = reference.Target as GameObject;
                if (effectObject != null)
                {
                    AfEffectObject effect = effectObject.GetComponent<AfEffectObject>();
                    if (effect != null)
                    {
                        effect.StopEffect();
                    }
                }
            }
        }

        _lastEffectObjects.Clear();
    }

    public void ShowAttackDraw()
    {
        MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(90, _modelController.modelObject);
    }

    public void ShowNormalHitEffect(int motionIndex)
    {
        // A motion index of -1 means there is no motion to look up.
        if (motionIndex == -1)
        {
            return;
        }
         
        // A player target gets one fixed effect, and a missile motion gets another on the target.
        // Otherwise the effect is placed on this character's own model, at capsule-center height
        // and capsule radius + 0.5 ahead. A radius of 0.5, for example, puts it 1.0 ahead.
        AfBattleCharacterData targetData = _data.target.GetComponent<AfBattleCharacterData>();
        if (targetData.status.type == CharacterType.Player)
        {
            MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(107, _data.targetModel, Vector3.zero);
        }
        else if( _motionData.infos[motionIndex].attackType == AttackType.Missile )
        {
            MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(106, _data.targetModel, Vector3.zero);
        }
        else
        {
            Vector3 position = new Vector3();
            position.x = 0.0f;
            position.y = _modelController.capsuleCenterHeight;
            position.z = _modelController.capsuleRadius + 0.5f;

            MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(193, _modelController.modelObject, position);
        }
    }

    /// <summary>
    /// Skips any ID equal to invokedEffectID. When a MeleeSkill motion has no hit effects it falls
    /// back to ShowNormalHitEffect, and that effect is not added to the returned list.
    /// </summary>
    public List<System.WeakReference> ShowSkillHitEffects(int motionIndex, int invokedEffectID, GameObject targetModel)
    {
        List<System.WeakReference> skillHitEffects = new List<System.WeakReference>();

        if(_motionData.infos[motionIndex].hitEffectIndex.Count > 0)
        {
            _motionData.infos[motionIndex].hitEffectIndex.ForEach(hitEffectID =>
            {
                if(invokedEffectID != hitEffectID)
                {
                    GameObject effectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(hitEffectID, targetModel);
                    if(effectObject != null)
                    {
                        skillHitEffects.Add(new System.WeakReference(effectObject));
                    }
                }
            });
        }
        else if(_motionData.infos[motionIndex].attackType == AttackType.MeleeSkill)
        {
            ShowNormalHitEffect(motionIndex);
        }


        if(_motionData.infos[motionIndex].buffEffectIndex.Count > 0)
        {
            _motionData.infos[motionIndex].buffEffectIndex.ForEach(buffEffectID =>
            {
                if(invokedEffectID != buffEffectID)
                {
                    GameObject effectObject = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(buffEffectID, targetModel);
                    if(effectObject != null)
                    {
                        skillHitEffects.Add(new System.WeakReference(effectObject));
                    }
                }
            });
        }

        return skillHitEffects;
        
    }

    /// <summary>
    /// Stops the live effects in the caller's list and then empties that list in place.
    /// </summary>
    public void HideSkillEffect(List<System.WeakReference> skillHitEffects)
    {
        skillHitEffects.ForEach(reference =>
        {
            if (reference.Target != null)
            {
                GameObject effectObject = reference.Target as GameObject;
                if (effectObject != null)
                {
                    AfEffectObject effect = effectObject.GetComponent<AfEffectObject>();
                    if (effect != null)
                    {
                        effect.StopEffect();
                    }
                }
            }
        });
        skillHitEffects.Clear();
    }

    public GameObject ShowTargetEffect(int id, GameObject targetModel)
    {
        return MonoSingletonPersistent<AfEffectManager>.Instance.ShowTargetEffect(id, targetModel);
    }

    public void ShowStun()
    {
        // Overwrites any stored stun effect. The damage controller calls HideStun through EndStun
        // before each new stun.
        _stunEffect = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(428, _modelController.modelObject);
    }

    public void HideStun()
    {
        if(_stunEffect != null)
        {
            _stunEffect.GetComponent<AfEffectObject>().StopEffect();
        }
        _stunEffect = null;
    }

    public void ShowNextBattleHpRecorvery()
    {
        MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(200, _modelController.modelObject, Vector3.zero);
    }

    public void ShowRevival()
    {
        MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(237, _modelController.modelObject);
    }
}
}
