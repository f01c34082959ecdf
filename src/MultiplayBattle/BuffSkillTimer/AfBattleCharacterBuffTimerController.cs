/*
 * Timed buff components. StartSkillTimer stores the target's character data and effect references
 * and schedules the component's own destruction after the duration; StopSkillTimer destroys it at
 * once. On destruction, EndTimer lets each subclass zero one instant status value, then the
 * effects still alive behind the weak references are stopped and the list is dropped. The
 * reduce-damage subclasses index reduceDamageInstant by element value minus one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CharacterElement = eElementType;

namespace MultiplayBattle.BuffSkillTimer
{
  /// <summary>
  /// The base class has an empty EndTimer, so on expiry it only hides its effects.
  /// </summary>
  public class AfBattleCharacterBuffTimerController : MonoBehaviour
  {
    protected AfBattleCharacterData _targetData;
    /// <summary>
    /// Weak references do not keep effect objects alive; effects already destroyed are skipped when
    /// the timer ends.
    /// </summary>
    List<WeakReference> _skillEffects; //skill effect object list
    public void StartSkillTimer(GameObject target, float duration, List<WeakReference> skillHitEffects)
    {
      _targetData = target.GetComponent<AfBattleCharacterData>();
      _skillEffects = skillHitEffects;
      // Destroy with a delay removes only this component after duration seconds, which then
      // triggers OnDestroy.
      Destroy(this, duration);
    }

    protected void StopSkillTimer()
    {
      Destroy(this);
    }

    /// <summary>
    /// The status is reset first, then the effects are stopped; both also run on an early
    /// StopSkillTimer or when the GameObject is destroyed.
    /// </summary>
    void OnDestroy()
    {
      EndTimer();
      HideEffects(ref _skillEffects);
    }

    protected virtual void EndTimer()
    { }

    /// <summary>
    /// Entries whose target is gone, or is not a GameObject with an AfEffectObject, are skipped;
    /// the list is then emptied and, through ref, the field is set to null.
    /// </summary>
    void HideEffects(ref List<WeakReference> effects)
    {
      effects.ForEach((wr) =>
      {
        if (wr.Target != null)
        {
          GameObject effect = wr.Target as GameObject;
          if (effect != null)
          {
            AfEffectObject obj = effect.GetComponent<AfEffectObject>();
            if (obj != null)
              obj.StopEffect();
          }
        }
      });

      effects.Clear();
      effects = null;
    }
  }

  public class Attack : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      // Sets the value to 0 rather than subtracting the buff, so any other attack instant bonus is
      // cleared as well.
      _targetData.status.attackInstant = 0.0f;
    }
  }

  public class Critical : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.criticalInstant = 0.0f;
    }
  }

  public class Defense : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.defenseInstant = 0.0f;
    }
  }

  public class ReduceDamageTypeNone : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      // Clears every slot from Fire to Holy; slot i - 1 holds element i.
      for (int i = (int)CharacterElement.Fire; i <= (int)CharacterElement.Holy; i++)
      {
        _targetData.status.reduceDamageInstant[i - 1] = 0.0f;
      }
    }
  }

  public class ReduceDamageTypeFire : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.reduceDamageInstant[(int)CharacterElement.Fire - 1] = 0.0f;
    }
  }

  public class ReduceDamageTypeWater : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.reduceDamageInstant[(int)CharacterElement.Water - 1] = 0.0f;
    }
  }

  public class ReduceDamageTypeWind : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.reduceDamageInstant[(int)CharacterElement.Wind - 1] = 0.0f;
    }
  }

  public class ReduceDamageTypeEarth : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.reduceDamageInstant[(int)CharacterElement.Earth - 1] = 0.0f;
    }
  }

  public class ReduceDamageTypeDark : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.reduceDamageInstant[(int)CharacterElement.Dark - 1] = 0.0f;
    }
  }

  public class ReduceDamageTypeHoly : AfBattleCharacterBuffTimerController
  {
    protected override void EndTimer()
    {
      _targetData.status.reduceDamageInstant[(int)CharacterElement.Holy - 1] = 0.0f;
    }
  }
}
