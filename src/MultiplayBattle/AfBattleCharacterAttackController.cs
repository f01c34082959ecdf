/*
 * Drives one battle character's basic attacks. An attack command either starts an attack animation
 * when the target is in range or moves the character toward the target. Animation events then open
 * and close a hit window. While the window is open, a per-frame coroutine tests targets against
 * the motion's distance and angle, damages each target once per window, and feeds the combo,
 * fever, DPS, sound and effect controllers. In multiplayer, attack starts are sent through the
 * socket controller, and hits are resolved only on the non-proxy side or for AI players. It also
 * handles the timed rolling-attack critical bonus, berserk shading and attack clashes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MultiplayBattle
{
  /// <summary>
  /// Every sibling controller is fetched from this GameObject in Awake, so this component must
  /// share its object with all of them.
  /// </summary>
  public class AfBattleCharacterAttackController : MonoBehaviour
  {
    AfBattleMainData _battleData;
    AfBattleCharacterData _data;
    AfBattleCharacterMotionData _motionData;
    AfBattleCharacterModelController _modelController;
    AfBattleCharacterAniController _aniController;
    AfBattleCharacterMoveController _moveController;
    AfBattleCharacterTargetController _targetController;
    AfBattleCharacterInvincibleController _invincibleController;
    AfBattleCharacterSkillHitController _skillHitController;
    AfBattleCharacterStressController _stressController;
    AfBattleCharacterDpsController _dpsController;
    AfBattleCharacterSoundController _soundController;
    AfBattleCharacterEffectController _effectController;
    AfBattleComboController _comboController;
    AfBattleFeverController _feverController;

    /// <summary>
    /// True only while DoAttackProcess runs; DoAttack uses it to ignore repeated requests.
    /// </summary>
    bool _attackProcess = false;
    /// <summary>
    /// Cached once in Awake from attackRange plus capsule radius, so later changes to attackRange
    /// do not move the AttackCommand threshold.
    /// </summary>
    float _baseAttackRangeWithCapsuleRadius;
    /// <summary>
    /// Set to Time.time on each attack animation event; -1 means no attack has played yet, which
    /// GetNotAttackTime reports as 0.
    /// </summary>
    float _lastAttackTime = -1.0f;
    /// <summary>
    /// Targets found hittable in the current frame; filled and emptied by CheckAttackProcess and
    /// KeptAttackProcess.
    /// </summary>
    List<GameObject> _successList = new List<GameObject>();
    /// <summary>
    /// Targets already resolved in the current hit window, so each is damaged at most once per
    /// window; cleared when a new window starts.
    /// </summary>
    List<GameObject> _lastHitList = new List<GameObject>();

    //roller attack
    bool _rollingAttack = false;
    /// <summary>
    /// The criticalInstant value from before the rolling bonus, written back when the roll ends.
    /// </summary>
    float _savedCriticalInstant = 0.0f;

    void Awake()
    {
      _battleData = AfBattleManager.Instance.GetData<AfBattleMainData>();
      _data = gameObject.GetComponent<AfBattleCharacterData>();
      _motionData = gameObject.GetComponent<AfBattleCharacterMotionData>();
      _modelController = gameObject.GetComponent<AfBattleCharacterModelController>();
      _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
      // Subscribing here makes every attack animation event update _lastAttackTime.
      _aniController.onAttackEvents += OnAttackAnimation;
      _moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
      _targetController = gameObject.GetComponent<AfBattleCharacterTargetController>();
      _invincibleController = gameObject.GetComponent<AfBattleCharacterInvincibleController>();
      _skillHitController = gameObject.GetComponent<AfBattleCharacterSkillHitController>();
      _stressController = gameObject.GetComponent<AfBattleCharacterStressController>();
      _dpsController = gameObject.GetComponent<AfBattleCharacterDpsController>();
      _soundController = gameObject.GetComponent<AfBattleCharacterSoundController>();
      _effectController = gameObject.GetComponent<AfBattleCharacterEffectController>();
      // The effect controller calls back into the four-argument HitSuccess overload, which damages
      // _data.target.
      _effectController.HitSuccess = HitSuccess;

      _comboController = AfBattleManager.Instance.GetController<AfBattleComboController>();
      _feverController = AfBattleManager.Instance.GetController<AfBattleFeverController>();
      _baseAttackRangeWithCapsuleRadius = (float)_data.status.attackRange + _modelController.capsuleRadius;
    }

    void OnAttackAnimation()
    {
      _lastAttackTime = Time.time;
    }

    public void AttackCommand()
    {
      if (_battleData.doingFeverEvent)
        return;

      if (_data.isAlive == false)
        return;

      // The 1.2 factor adds slack over the cached range: with attackRange 2 and capsule radius
      // 0.5, the attack starts at a distance of 3.0 or less; farther away, the character chases
      // the target only if its animation allows moving.
      if (_targetController.GetDistanceTarget() <= _baseAttackRangeWithCapsuleRadius * 1.2f)
      {
        DoAttackImmediately();
      }
      else if (_aniController.CanMoveAnimation())
      {
        _moveController.FollowTarget(1.0f);
      }
    }

    public void DoAttack()
    {
      // Calls made while the attack loop is running are ignored and send nothing.
      if (_attackProcess)
        return;

      if (AfBattleManager.Instance.isMultiplay)
      {
        AfBattleCharacterSocketNetController networkController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
        if (networkController != null)
        {
          networkController.SendCharacterAttackSync();
        }
      }

      // Stopping by name first keeps a single DoAttackProcess running; the string must match the
      // one used in StartCoroutine and StopAttack.
      StopCoroutine("DoAttackProcess");
      StartCoroutine("DoAttackProcess");
    }

    /// <summary>
    /// Unlike DoAttack, this sends the sync and tries one attack action right away, with no
    /// repeating coroutine and no _attackProcess guard.
    /// </summary>
    private void DoAttackImmediately()
    {
      if (AfBattleManager.Instance.isMultiplay)
      {
        AfBattleCharacterSocketNetController networkController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
        if (networkController != null)
        {
          networkController.SendCharacterAttackSync();
        }
      }

      DoAttackAction();
    }

    /// <summary>
    /// Retries DoAttackAction once per frame until it returns false: the next attack state is
    /// already set, the character is dead, the scene has left battle, or StopAttack has cleared the
    /// flag.
    /// </summary>
    IEnumerator DoAttackProcess()
    {
      _attackProcess = true;

      while (_attackProcess)
      {
        if (!DoAttackAction())
          break;
        yield return null;
      }

      _attackProcess = false;
    }

    /// <summary>
    /// Runs on a remote copy when an attack sync arrives; it plays the action locally without
    /// sending a sync back.
    /// </summary>
    public void OnMultiplayAttackSync()
    {
      DoAttackAction();
    }

    /// <summary>
    /// Returns true only when it queued a new attack animation; when the animator already holds the
    /// next attack state, nothing changes.
    /// </summary>
    bool DoAttackAction()
    {
      if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
        return false;

      if (_data.isAlive == false)
        return false;

      if (_aniController.IsNextAttackState() == false)
      {
        // Berserk keeps its own animation speed, so the speed is reset only outside berserk.
        if (_data.isBerserk == false)
          _aniController.ResetAniSpeed();

        // Movement stops and the character turns to the target before the attack animation starts,
        // so the swing faces the target.
        _moveController.StopMove();
        _targetController.LookAtTarget();
        _aniController.AttackAni();

        return true;
      }

      return false;
    }

    /// <summary>
    /// Ends the attack loop and closes the hit window; clearing isAttackOn is what ends the loops
    /// in CheckAttackProcess and AttackPushProcessForPet at their next check.
    /// </summary>
    public void StopAttack()
    {
      _attackProcess = false;
      StopCoroutine("DoAttackProcess");

      _data.isAttackOn = false;
      StopCoroutine(CheckAttackProcess());
      StopCoroutine(AttackPushProcessForPet());
    }

    /// <summary>
    /// Animation event that opens the hit window; only melee and melee-skill motions open one, and
    /// other attack types do nothing here.
    /// </summary>
    public void AttackOnEvent()
    {
      if (!_aniController.CanAttackAnimation())
        return;

      switch (_motionData.infos[_data.currentMotionID].attackType)
      {
        case AttackType.Melee:
        case AttackType.MeleeSkill:
          _data.isAttackOn = true;
          // Reset here and set by HitSuccess, so AttackOffEvent can tell whether this window
          // landed a hit.
          _data.isLastAttackSuccess = false;

          // A monster attack also pushes pets that are inside its range and angle for as long as
          // the window is open.
          if (_data.status.type == CharacterType.Monster)
            StartCoroutine(AttackPushProcessForPet());
          StartCoroutine(CheckAttackProcess());
          break;
      }
    }

    /// <summary>
    /// Animation event that closes the hit window, then resolves targets still held in the kept
    /// under-attack state, and adds 5 stress when the window hit nothing.
    /// </summary>
    public void AttackOffEvent()
    {
      StopAttack();

      // A negative motion ID means no motion is current, and it would be an invalid index into
      // infos.
      if (_data.currentMotionID < 0)
        return;

      // In multiplayer, only the owning side of a human player resolves hits; a proxy or a missing
      // socket controller skips both the follow-up hits and the stress.
      if (AfBattleManager.Instance.isMultiplay && _data.isAiPlayer == false)
      {
        AfBattleCharacterSocketNetController networkController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
        if (networkController == null || networkController.isProxy == true)
          return;
      }

      KeptAttackProcess();

      if (_data.isLastAttackSuccess == false && _stressController != null)
      {
        _stressController.AddStress(5f);
      }
    }

    /// <summary>
    /// Final pass at the end of a window: each target whose damage controller reports a kept
    /// under-attack state, and that was not already hit in this window, takes one hit now. Players
    /// and pets check only the current monster; monsters check every player.
    /// </summary>
    void KeptAttackProcess()
    {
      int motionID = _data.currentMotionID;
      AttackType attackType = _motionData.infos[_data.currentMotionID].attackType;
      _successList.Clear();

      if (_data.status.type == CharacterType.Player || _data.status.type == CharacterType.Pet)
      {
        GameObject target = AfBattleCharacterManager.Instance.GetCurrentMonster();
        AfBattleCharacterDamageController damageController = target.GetComponent<AfBattleCharacterDamageController>();
        if (damageController.IsKeepStateUnderAttack() == true)
        {
          if (_lastHitList.Contains(target) == false)
          {
            _successList.Add(target);
          }
        }
      }
      else if (_data.status.type == CharacterType.Monster)
      {
        AfBattleCharacterManager.Instance.DoAction_AllPlayer((target) =>
        {
          AfBattleCharacterDamageController damageController = target.GetComponent<AfBattleCharacterDamageController>();
          if (damageController.IsKeepStateUnderAttack() == true)
          {
            if (_lastHitList.Contains(target) == false)
            {
              _successList.Add(target);
            }
          }
        });
      }

      for (int i = 0; i < _successList.Count; i++)
      {
        switch (attackType)
        {
          case AttackType.Melee:
            {
              HitSuccess(_successList[i], motionID);
            }
            break;
          case AttackType.MeleeSkill:
            {
              _skillHitController.SkillHitSuccess(_successList[i], _data.skillID, motionID, -1, null);
            }
            break;
        }
      }
    }

    /// <summary>
    /// Hit window loop started by AttackOnEvent. Distance and angle limits come from the motion
    /// that is current at the start; for example, attackRange 2 plus addAttackDistance 1 gives 3.
    /// Each frame it tests targets not yet in _lastHitList, damages those that DoUnderAttack
    /// accepts, and moves them into _lastHitList.
    /// </summary>
    IEnumerator CheckAttackProcess()
    {
      // A proxy does not resolve hits; the owning side does.
      if (AfBattleManager.Instance.isMultiplay && _data.isAiPlayer == false)
      {
        AfBattleCharacterSocketNetController networkController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
        if (networkController == null || networkController.isProxy == true)
          yield break;
      }

      int motionID = _data.currentMotionID;
      AttackType attackType = _motionData.infos[_data.currentMotionID].attackType;
      float successDist = (float)_data.status.attackRange + (float)_motionData.infos[motionID].addAttackDistance;
      float successAngle = (float)_motionData.infos[motionID].attackAngle;

      // Both lists are cleared so that hits from the previous window do not block this one.
      _successList.Clear();
      _lastHitList.Clear();

      if (_data.status.type == CharacterType.Player || _data.status.type == CharacterType.Pet)
      {
        GameObject target = AfBattleCharacterManager.Instance.GetCurrentMonster();
        AfBattleCharacterDamageController damageController = target.GetComponent<AfBattleCharacterDamageController>();
        // The kept state is reset at the start, so KeptAttackProcess only sees states set during
        // this window.
        damageController.ResetKeepStateUnderAttack();
      }
      else if (_data.status.type == CharacterType.Monster)
      {
        AfBattleCharacterManager.Instance.DoAction_AllPlayer((target) =>
        {
          AfBattleCharacterDamageController damageController = target.GetComponent<AfBattleCharacterDamageController>();
          damageController.ResetKeepStateUnderAttack();
        });
      }

      while (_data.isAttackOn)
      {
        if (_data.status.type == CharacterType.Player || _data.status.type == CharacterType.Pet)
        {
          GameObject target = AfBattleCharacterManager.Instance.GetCurrentMonster();

          if (_lastHitList.Contains(target) == false)
          {
            AfBattleCharacterDamageController damageController = target.GetComponent<AfBattleCharacterDamageController>();
            bool cancelAttack = false;
            bool success = damageController.DoUnderAttack(gameObject, attackType, successDist, successAngle, out cancelAttack);
            // For a player or pet, a cancel result ends the whole window loop at once.
            if (cancelAttack == true)
              break;
            if (success == true)
            {
              _successList.Add(target);
            }
          }
        }
        else if (_data.status.type == CharacterType.Monster)
        {
          AfBattleCharacterManager.Instance.DoAction_AllPlayer((target) =>
          {
            if (_lastHitList.Contains(target) == false)
            {
              AfBattleCharacterDamageController damageController = target.GetComponent<AfBattleCharacterDamageController>();
              bool cancelAttack = false;
              bool success = damageController.DoUnderAttack(gameObject, attackType, successDist, successAngle, out cancelAttack);
              // For a monster, a cancel only marks that player as done for this window, and the
              // loop goes on with the other players.
              if (cancelAttack == true)
              {
                _lastHitList.Add(target);
              }
              else if (success == true)
              {
                _successList.Add(target);
              }
            }
          });
        }

        // With no new hits, the loop just waits a frame.
        if (_successList.Count == 0)
        {
          yield return null;
          continue;
        }

        for (int i = 0; i < _successList.Count; i++)
        {
          switch (attackType)
          {
            case AttackType.Melee:
              {
                HitSuccess(_successList[i], motionID);
              }
              break;
            case AttackType.MeleeSkill:
              {
                _skillHitController.SkillHitSuccess(_successList[i], _data.skillID, motionID, -1, null);
              }
              break;
          }
        }

        // Hit targets move into _lastHitList so that later frames of the same window skip them.
        _lastHitList.AddRange(_successList);
        _successList.Clear();

        yield return null;
      }
    }

    /// <summary>
    /// While the monster's window is open, each pet inside range and angle is pushed away from the
    /// monster every frame. The duration is pushFrame at 60 frames per second, so 30 frames gives
    /// 0.5 seconds; berserk raises the force from 24 to 32.
    /// </summary>
    IEnumerator AttackPushProcessForPet()
    {
      int motionID = _data.currentMotionID;

      while (_data.isAttackOn)
      {
        AfBattleCharacterManager.Instance.DoAction_AllPet((pet) =>
        {
          if (IsSuccessAttack(pet, motionID))
          {
            float duration = (int)_motionData.infos[motionID].pushFrame / 60.0f;
            float force = (_data.isBerserk) ? 32.0f : 24.0f;
            AfBattlePetMoveController petMoveController = pet.GetComponent<AfBattlePetMoveController>();
            petMoveController.Push(duration, force, _moveController.moveTransform);
          }
        });

        yield return null;
      }

      yield return null;
    }

    /// <summary>
    /// Range check used for pet pushing: the target must be within attackRange plus the motion's
    /// addAttackDistance, and within the motion's attackAngle; a null target fails.
    /// </summary>
    bool IsSuccessAttack(GameObject target, int motionID)
    {
      if (target == null)
        return false;

      float successDist = (float)_data.status.attackRange + (float)_motionData.infos[motionID].addAttackDistance;
      float dist = _targetController.GetDistanceCharacter(target);
      if (dist <= successDist)
      {
        float angle = _targetController.GetAngleCharacter(target);
        float successAngle = (float)_motionData.infos[motionID].attackAngle;
        if (angle <= successAngle)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Starts a 3.4-second roll only if none is running; the coroutine is started by name so that
    /// StopRollingAttack can stop it.
    /// </summary>
    public void RollingAttack()
    {
      if (_rollingAttack == false)
      {
        float rollerAttackDuration = 3.4f;
        StartCoroutine("DoRollingAttack", rollerAttackDuration);
      }
    }

    /// <summary>
    /// Ends a running roll early, as HitSuccess does on a player's landed hit, and undoes the same
    /// changes as the end of DoRollingAttack.
    /// </summary>
    public void StopRollingAttack()
    {
      if (_rollingAttack == true)
      {
        StopCoroutine("DoRollingAttack");

        _aniController.animator.SetBool("isRolloverAttack", false);
        _data.status.criticalInstant -= 40.0f;
        // If criticalInstant changed during the roll, the subtraction does not land on the saved
        // value, so the saved value is written back instead.
        if (_savedCriticalInstant != _data.status.criticalInstant)
        {
          _data.status.criticalInstant = _savedCriticalInstant;
        }
        AfCameraManager.Instance.StopFocusLineEffect();
        _invincibleController.StopDodgeEffect();

        _rollingAttack = false;
      }
    }

    /// <summary>
    /// For the duration, the roll sets the animator flag, adds 40 to criticalInstant and shows the
    /// dodge effect; the camera focus lines are shown for the local player only. All of these are
    /// undone after the wait.
    /// </summary>
    IEnumerator DoRollingAttack(float duration)
    {
      _rollingAttack = true;

      if (AfBattleCharacterManager.Instance.IsMyUID(_data.status.id))
      {
        AfCameraManager.Instance.FocusLineEffect(duration);
      }
      _invincibleController.DodgeEffect(duration);

      _aniController.animator.SetBool("isRolloverAttack", true);
      _savedCriticalInstant = _data.status.criticalInstant;
      _data.status.criticalInstant += 40.0f;

      yield return new WaitForSeconds(duration);

      _aniController.animator.SetBool("isRolloverAttack", false);
      _data.status.criticalInstant -= 40.0f;
      if (_savedCriticalInstant != _data.status.criticalInstant)
      {
        _data.status.criticalInstant = _savedCriticalInstant;
      }
      AfCameraManager.Instance.StopFocusLineEffect();
      _invincibleController.StopDodgeEffect();

      _rollingAttack = false;
    }

    /// <summary>
    /// Attack clash: skipped while dying or berserk. Otherwise it closes the hit window, plays the
    /// draw animation and pushes the character away from its target model for 0.24 seconds at force
    /// 20.
    /// </summary>
    public void AttackDraw()
    {
      if (_aniController.IsCurrentDieState() == true)
        return;

      if (_data.isBerserk == true)
        return;

      _data.isLastAttackSuccess = false;
      _data.isAttackOn = false;
      _aniController.AttackDrawAni();
      _moveController.Push(0.24f, 20.0f, _data.targetModel.transform);
    }

    /// <summary>
    /// Callback used by the effect controller; the reserved data, effect ID and transform arguments
    /// are not used, and the damage always goes to _data.target.
    /// </summary>
    void HitSuccess(int reservedData, int motionIndex, int effectID, Transform effectTranform)
    {
      if (AfBattleManager.Instance.isMultiplay && _data.isAiPlayer == false)
      {
        AfBattleCharacterSocketNetController networkController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
        if (networkController == null || networkController.isProxy == true)
          return;
      }

      HitSuccess(_data.target, motionIndex);
    }

    /// <summary>
    /// Applies one hit by building the damage. Only if TakeDamage accepts it does this update combo
    /// (players and pets), fever and rolling cancel (players only), DPS, sound, effect, hit freeze
    /// and the success flag.
    /// </summary>
    void HitSuccess(GameObject hitTarget, int motionIndex)
    {
      if (hitTarget == null)
        return;

      if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
        return;

      CharacterType attackerType = _data.status.type;

      DamageInfo damageInfo = GetAttackDamage(motionIndex, hitTarget);
      bool isAttackSuccess = hitTarget.GetComponent<AfBattleCharacterDamageController>().TakeDamage(damageInfo);
      if (isAttackSuccess == false)
        return;

      if (attackerType == CharacterType.Player || attackerType == CharacterType.Pet)
      {
        _comboController.AddCount();
      }
      if (attackerType == CharacterType.Player)
      {
        // Fever gained scales with the damage dealt, and a landed hit ends any rolling attack.
        float addFever = AfFeverTable.GetFever(damageInfo.totalDamage, 0, false);
        _feverController.AddFever(addFever, FeverHudPos.Player, true, gameObject);

        StopRollingAttack();
      }

      _dpsController.AddDamage(damageInfo.totalDamage);
      _soundController.PlayHitEffectSound(motionIndex);
      _effectController.ShowNormalHitEffect(motionIndex);
      _aniController.HitFreeze();
      _data.isLastAttackSuccess = true;
    }

    /// <summary>
    /// Damage is base attack times variate, plus that amount times attackInstant. Example: attack
    /// 100 and passive 20 give 120; with attackInstant 0.5 and variate 1.0, normal is 120, instant
    /// is 60 and total is 180. A non-monster attacker then scales the total by element correlation,
    /// so 1.5 gives 270 and the instant part becomes 150. A critical multiplies only the total by
    /// criticalDamage.
    /// </summary>
    public DamageInfo GetAttackDamage(int motionIndex, GameObject target)
    {
      int basicAttack = (int)_data.status.attack + (int)_data.status.attackPassive;
      float basicNormalDamage = (float)basicAttack * (float)_data.status.attackInstant;
      float variate = GetAttackVariate();
      float normalDamage = (float)basicAttack * variate;
      float instantDamage = basicNormalDamage * variate;
      float totalDamage = normalDamage + instantDamage;

      //元素相关系数
      if (_data.status.type != CharacterType.Monster)
      {
        AfBattleCharacterData targetData = target.GetComponent<AfBattleCharacterData>();
        float elementCorrelation = AfGlobalData.Instance.m_kUtility.GetElementCorrelation(_data.status.elementType, targetData.status.elementType);
        totalDamage *= elementCorrelation;

        instantDamage = totalDamage - normalDamage;
      }

      DamageType damageType;
      float randWeight = UnityEngine.Random.Range(0, 100.0f);
      // Critical chance is a percentage compared to a roll from 0 to 100. Example: critical 10
      // plus passive 5 is 15; with DPS balance 1.0 and criticalInstant 0.4 it becomes 15 + 6 = 21,
      // so rolls up to 21 are critical. The tutorial fever event adds 40 before scaling.
      float criticalWeight = (float)_data.status.critical + (float)_data.status.criticalPassive;
      if (AfBattleManager.Instance.isTutorialMode && _battleData.doingFeverEvent)
        criticalWeight += 40.0f;
      float criticalDPSBalance = _dpsController.GetDPSBalanceHalfLimit();
      criticalWeight *= criticalDPSBalance;
      criticalWeight += (criticalWeight * (float)_data.status.criticalInstant);
      if (criticalWeight >= randWeight)
      {
        damageType = DamageType.Critical;
        totalDamage *= (float)_data.status.criticalDamage;
      }
      else
      {
        damageType = DamageType.Normal;
      }

      DamageInfo damageInfo = new DamageInfo()
      {
        attacker = gameObject,
        attackerType = _data.status.type,
        attackerTransform = _moveController.moveTransform,
        totalDamage = Mathf.RoundToInt(totalDamage),
        subDamage = Mathf.RoundToInt(instantDamage),
        damageType = damageType,
        element = _data.status.elementType,
        motionIndex = motionIndex,
        pushingFrame = (int)_motionData.infos[motionIndex].pushFrame
      };

      return damageInfo;
    }

    /// <summary>
    /// Returns a damage multiplier around 1.0. The range is 100 plus or minus attackVariate
    /// percent, shifted by attackVariate times (DPS balance - 1) and clamped to the unshifted
    /// range. Example: attackVariate 10 and balance 1.2 give a shift of 2 and a range of 92 to 110,
    /// so a multiplier of 0.92 to 1.10; balance 0.8 gives 90 to 108.
    /// </summary>
    public float GetAttackVariate()
    {
      //DPS Balance Weight
      float dpsBalance = _dpsController.GetDPSBalanceHalfLimit();
      float variateBalanceCalc = (float)_data.status.attackVariate;
      float weight = variateBalanceCalc * dpsBalance - variateBalanceCalc;
      float weightRangeMin = 100.0f - variateBalanceCalc;
      float weightRangeMax = 100.0f + variateBalanceCalc;
      float randWeightMin = weightRangeMin + weight;
      randWeightMin = (randWeightMin < weightRangeMin) ? weightRangeMin : randWeightMin; //min limit
      float randWeightMax = weightRangeMax + weight;
      randWeightMax = (randWeightMax > weightRangeMax) ? weightRangeMax : randWeightMax; //max limit
      return UnityEngine.Random.Range(randWeightMin, randWeightMax) * 0.01f;
    }

    /// <summary>
    /// Seconds since the last attack animation event, or 0 if none has happened.
    /// </summary>
    public float GetNotAttackTime()
    {
      if (_lastAttackTime < 0)
        return 0;
      return Time.time - _lastAttackTime;
    }

    /// <summary>
    /// Berserk cannot start during a fever or skill event; the flag changes animation speed
    /// handling, push force and AttackDraw.
    /// </summary>
    public void BerserkOn()
    {
      if (_battleData.doingFeverEvent || _battleData.doingSkillEvent)
        return;

      _data.isBerserk = true;
      _modelController.SetBerserkShader();
    }

    public void BerserkOff()
    {
      _data.isBerserk = false;
      _modelController.SetNormalShader();
    }

    /// <summary>
    /// Shows an effect on the fever progress bar and adds 1% of max fever, read from the playerOnly
    /// status block.
    /// </summary>
    public void AbsorbSoulByCritical()
    {
      GameObject target = AfBattleUIManager.Instance.playerStatus.ProgressBar_Fever;
      AfEffectManager.Instance.ShowEffect(324, target);
      float addFever = _data.status.playerOnly.maxFever * 0.01f;
      _feverController.AddFever(addFever, FeverHudPos.FeverHUD, true, gameObject);
    }
  }
}
