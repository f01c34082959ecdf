/*
 * Resolves incoming hits on a battle character: it decides whether an attack in range becomes a
 * dodge, a weapon clash or a real hit, then applies defense and element reduction, lowers HP,
 * syncs over the network in multiplay, and drives HUD, stress, fever and defeat. Awake caches
 * sibling components and manager controllers, and every other method relies on those references. A
 * local hit flows TakeDamage → CanTakeDamage → CalculateRealDamage → ShowDamage → Defeat. A remote
 * hit enters through OnMultiplayDamageSync and goes straight to ShowDamage without touching HP.
 * Stun runs as a coroutine named "DoStun" that EndStun stops.
 */
using UnityEngine;
using System.Collections;
using MultiplayBattle;
using System.Collections.Generic;
namespace MultiplayBattle
{
public class AfBattleCharacterDamageController : MonoBehaviour
{
	/// <summary>
	/// Shared battle state whose doingSkillEvent, doingFeverEvent and canTakeSkillDamage flags gate
	/// dodges, clashes and damage.
	/// </summary>
	AfBattleMainData								_battleData;
	AfBattleCharacterData							_data;
	AfBattleCharacterAniController					_aniController;
	AfBattleCharacterMoveController					_moveController;
	AfBattleCharacterAttackController				_attackController;
	AfBattleCharacterStressController				_stressController;
	AfBattleCharacterSoundController				_soundController;
	AfBattleCharacterEffectController				_effectController;
	AfBattleCharacterHudController					_hudController;
	AfBattleComboController							_comboController;
	AfBattleFeverController							_feverController;

	/// <summary>
	/// Two-step toggle used by DoUnderAttack: the first ordinary qualifying hit sets it, and the
	/// second clears it and reports the hit.
	/// </summary>
	bool											_keepStateUnderAttack;

	void Awake() {
		_battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
		_data = gameObject.GetComponent<AfBattleCharacterData>();
		_aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
		_moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
		_attackController = gameObject.GetComponent<AfBattleCharacterAttackController>();
		_stressController = gameObject.GetComponent<AfBattleCharacterStressController>();
		_soundController = gameObject.GetComponent<AfBattleCharacterSoundController>();
		_effectController = gameObject.GetComponent<AfBattleCharacterEffectController>();
		_hudController = gameObject.GetComponent<AfBattleCharacterHudController>();
		_comboController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleComboController>();
		_feverController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleFeverController >();
	}

	public void ResetKeepStateUnderAttack() { 
		_keepStateUnderAttack = false; 
	}

	public bool IsKeepStateUnderAttack() { 
		return _keepStateUnderAttack; 
	}

	/// <summary>
	/// Returns true only on every second ordinary qualifying hit since the last reset. An
	/// out-of-range or off-angle attack returns false with cancelAttack false and leaves the toggle
	/// untouched. A dodge or clash returns false with cancelAttack true.
	/// </summary>
	public bool DoUnderAttack(GameObject attacker, AttackType attackType, float successDist, float successAngle, out bool cancelAttack) {
		cancelAttack = false;

		if(DoUnderAttack(attacker, successDist, successAngle)) {
			if(IsDodge()) {
				// In multiplay the dodge is announced to peers before it is played locally.
				if(MonoSingleton<AfBattleManager>.Instance.isMultiplay) {
					AfBattleCharacterSocketNetController socketNet = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
					if(socketNet != null) {
						socketNet.SendCharacterDodge();
					}
				}
				Dodge();
				// A dodged attacker gains 5 stress; attackers without a stress controller are
				// skipped.
				AfBattleCharacterStressController attackerStress = attacker.GetComponent<AfBattleCharacterStressController>();
				if(attackerStress != null)
					attackerStress.AddStress(5.0f);
				cancelAttack = true;
				return false;
			} else if(IsAttackDraw(attackType)) {
				_soundController.PlayEffectSound(SoundIndex.FX_WeaponDraw, 0.0f);
				_effectController.ShowAttackDraw();
				// The clash is played on both sides, so the defender and the attacker each run
				// AttackDraw.
				_attackController.AttackDraw();
				attacker.GetComponent<AfBattleCharacterAttackController>().AttackDraw();

				AfBattleCharacterStressController attackerStress = attacker.GetComponent<AfBattleCharacterStressController>();
				if(attackerStress != null)
					attackerStress.AddStress(5.0f);
				cancelAttack = true;
				return false;
			} else {
				if(_keepStateUnderAttack == false) {
					_keepStateUnderAttack = true;
					return false;
				} else {
					ResetKeepStateUnderAttack();
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The range test is measured from the attacker's target controller. For example, with
	/// successDist 3 and a distance of 2.5, the angle is checked next, and an angle at or below
	/// successAngle passes. A null attacker fails.
	/// </summary>
	bool DoUnderAttack(GameObject attacker, float successDist, float successAngle) {
		if(attacker == null) 
			return false;

		AfBattleCharacterTargetController targetController = attacker.GetComponent<AfBattleCharacterTargetController>();
		float distance = targetController.GetDistanceCharacter(gameObject);
		if(distance <= successDist) {
			float angle = targetController.GetAngleCharacter(gameObject);
			if(angle <= successAngle) {
				return true;
			}
		}

		return false;
	}

	bool IsDodge() {
		// Only players can dodge, and only while their animation is in the step state.
		return _data.status.type == CharacterType.Player && _aniController.IsStepState();
	}

	bool IsAttackDraw(AttackType attackType) {
		// A clash needs a player target, a melee attack and the target's own attack flag set, with
		// no skill or fever event running.
		return _data.status.type == CharacterType.Player && 
			attackType == AttackType.Melee && ( _data.isAttackOn && _battleData.doingSkillEvent == false && _battleData.doingFeverEvent == false );
	}

	public void Dodge() {	
		// The slow-motion effect is applied only outside multiplay, and the main controller
		// restores the time scale afterwards.
		if (!MonoSingleton<AfBattleManager>.Instance.isMultiplay)
        {
            Time.timeScale = 0.16f;
            AfBattleMainController main = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleMainController>();
            main.RestoreTimeScale(0.0f, 1.2f);
        }

        _soundController.PlayDodgeSound();
		_hudController.ShowDodge();
		_aniController.DodgeAni();
		_comboController.DelayTime();
		// Fever gain grows with level; a level-5 character adds 15.
		_feverController.AddFever(10 + (int)_data.status.level, FeverHudPos.Player, false, gameObject);
        
        _attackController.RollingAttack();
    }

	/// <summary>
	/// The checks run in order and stop at the first failure. Damage is refused outside the battle
	/// scene, for pets, while dying, when invincible or dead, and for players during skill or fever
	/// events.
	/// </summary>
	public bool CanTakeDamage() {
        if(AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
            return false;

        if(_data.status.type == CharacterType.Pet)
			return false;

		if(_aniController.IsCurrentDieState())
			return false;

        if( _data.isInvincible || _data.isAlive == false) 
			return false;

		if(_data.status.type == CharacterType.Player) {
			if(_battleData.doingSkillEvent || _battleData.doingFeverEvent) {
				return false;
			}
		}

        // 스킬 재생 중이나 대미지를 입을수 없는 스킬이 발동중일 경우 대미지를 입지 않는 상태
		if( _battleData.doingSkillEvent && !_battleData.canTakeSkillDamage) 
			return false;

		return true;
	}

	public bool TakeDamage(DamageInfo damageInfo) {
		if(CanTakeDamage() == false)
			return false;

		if(damageInfo.attacker == null) 
			return false;

		// This is cleared before the multiplay gate below, so a hit that the gate rejects still
		// turns off the target's attack flag.
		_data.isAttackOn = false;

		// socket_net
		if(MonoSingleton<AfBattleManager>.Instance.isMultiplay) {
			AfBattleCharacterSocketNetController socketNet = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
			AfBattleCharacterSocketNetController attackerNetData = damageInfo.attacker.GetComponent<AfBattleCharacterSocketNetController>();

			// In multiplay, damage is applied locally only when both sides have net controllers
			// and this character is not a proxy. Otherwise it is applied only when the attacker is
			// an AI player.
			if(socketNet == null || attackerNetData == null || socketNet.isProxy) {
				AfBattleCharacterData attackerData = damageInfo.attacker.GetComponent<AfBattleCharacterData>();
				if(attackerData.isAiPlayer == false) {
					return false;
				}
			}
		}

		// Rewrites totalDamage and subDamage in place, so the HP change, the sync and the HUD all
		// use the reduced value.
		CalculateRealDamage(ref damageInfo);

		// now do take damage
		int hp = _data.status.hp - damageInfo.totalDamage;
		// HP is clamped at 0; ShowDamage treats 0 as the defeat path.
		_data.status.hp = hp < 0 ? 0 : hp;

		// socket_net
		if(MonoSingleton<AfBattleManager>.Instance.isMultiplay) {
			AfBattleCharacterSocketNetController socketNet = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
			AfBattleCharacterSocketNetController attackerNetData = damageInfo.attacker.GetComponent<AfBattleCharacterSocketNetController>();
			if(socketNet != null) {
				// HP is synced whenever this character has a net controller, but the damage sync
				// also needs the attacker's viewID.
				socketNet.SendCharacterHPSync();
				if(attackerNetData != null) {
					socketNet.SendCharacterAttackDamageSync(attackerNetData.viewID, (int)damageInfo.totalDamage,
						(short)damageInfo.damageType, (short)damageInfo.motionIndex);
				}
			}
		}

		ShowDamage(damageInfo);

		return true;
	}

	/// <summary>
	/// Rebuilds a DamageInfo from network fields and shows it without changing HP. It ignores
	/// unknown attackers, attackers without a net controller, and attackers whose net controller
	/// reports isOwner.
	/// </summary>
	public void OnMultiplayDamageSync(int attackerID, int damage, short damageType, short motionIndex) {
		GameObject attacker = MonoSingleton<AfBattleCharacterManager>.Instance.GetCharacterFromViewID(attackerID);
		if(attacker == null) 
			return;
		AfBattleCharacterSocketNetController attackerNetData = attacker.GetComponent<AfBattleCharacterSocketNetController>();
		if(attackerNetData == null || attackerNetData.isOwner == true) 
			return;

		DamageInfo damageInfo = new DamageInfo();
		damageInfo.attacker = attacker;
		damageInfo.attackerType = attacker.GetComponent<AfBattleCharacterData>().status.type;
		damageInfo.attackerTransform = attacker.GetComponent<AfBattleCharacterMoveController>().moveTransform;
		damageInfo.damageType = (DamageType)damageType;
		damageInfo.totalDamage = damage;
		damageInfo.subDamage = 0;
		damageInfo.motionIndex = motionIndex;
		damageInfo.pushingFrame = 0;

		// Hits from players and pets raise the combo count; monster hits do not.
		if(damageInfo.attackerType == CharacterType.Player || 
            damageInfo.attackerType == CharacterType.Pet) {
            _comboController.AddCount();
		} 

		if(damageInfo.attackerType == CharacterType.Player) {
			float fever = AfFeverTable.GetFever(damageInfo.totalDamage, 0, false);
			_feverController.AddFever(fever, FeverHudPos.Player, true, damageInfo.attacker);
		}

		// The hit sound and effect are played through the attacker's own controllers, and only for
		// Normal and Critical hits.
		if(damageInfo.damageType == DamageType.Normal || damageInfo.damageType == DamageType.Critical) {
			AfBattleCharacterSoundController attackerSoundController = attacker.GetComponent<AfBattleCharacterSoundController>();
			attackerSoundController.PlayHitEffectSound(damageInfo.motionIndex);

			AfBattleCharacterEffectController attackerEffect = attacker.GetComponent<AfBattleCharacterEffectController>();
			attackerEffect.ShowNormalHitEffect(damageInfo.motionIndex);
		}

		ShowDamage(damageInfo);
	}

	/// <summary>
	/// Always shows the HUD number first. With HP above 0 it plays the hit reaction; at 0 it runs
	/// the death handling and then Defeat.
	/// </summary>
	void ShowDamage(DamageInfo damageInfo) {
		_hudController.ShowDamage(damageInfo);

		AfBattleCharacterDamageAction damageAction = gameObject.GetComponent<AfBattleCharacterDamageAction>();
		if(_data.status.hp > 0) {
			if(_data.status.type == CharacterType.Player) {
				damageAction.ShowPlayerDamage(damageInfo);
			} else if(_data.status.type == CharacterType.Monster || _data.status.type == CharacterType.NextMonster || _data.status.type == CharacterType.AwakenMonster) {
				// Stress is the share of max HP lost. For example, 50 damage against 1000 max HP
				// gives 0.05, doubled to 0.1 while the monster is attacking or using a skill.
				float stress = (float)damageInfo.totalDamage / (float)(int)_data.status.maxHp;
				if(_aniController.IsAttackState() || _aniController.IsSkillState()) {
					stress *= 2.0f;
				}
				_stressController.AddStress(stress);

				damageAction.ShowMonsterDamage(damageInfo);
			}
		} else {
			// A player at 0 HP in multiplay tells peers it is out of the battle. Either way,
			// Defeat follows for every character type.
			if(_data.status.type == CharacterType.Player && MonoSingleton<AfBattleManager>.Instance.isMultiplay) {
				AfBattleCharacterSocketNetController socketNet = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
				if(socketNet != null) {
					socketNet.SendCharacterDisabledBattle();
				}
			} else if (_data.status.type == CharacterType.Monster || _data.status.type == CharacterType.NextMonster || _data.status.type == CharacterType.AwakenMonster) {
				// 피버 때 몬스터 쓰러질 때
				if(_battleData.doingFeverEvent) {
					damageAction.FeverLastHitDamage();

					AfBattleFeverController feverController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleFeverController>();
					feverController.FinishFeverEvent();
				}
			}

			Defeat(damageInfo);
		}
	}

	/// <summary>
	/// Worked example: totalDamage 100 with defense 10, passive 5 and instant 0.2 gives a defense
	/// of 18, leaving 82. Element reductions of 0.1 + 0.05 cut 12.3, leaving 69.7, which rounds to
	/// 70. The element value minus one is the index into the reduction arrays.
	/// </summary>
	void CalculateRealDamage(ref DamageInfo damageInfo) {
		// now calculate real damage
		float calcDamage = damageInfo.totalDamage;
		
		float defense = (int)_data.status.defense + (int)_data.status.defensePassive;
		defense = defense + (defense * (float)_data.status.defenseInstant);

		calcDamage = calcDamage - defense;
		calcDamage = calcDamage - (calcDamage * ((float)_data.status.reduceDamage[ (int)damageInfo.element - 1] + (float)_data.status.reduceDamageInstant[ (int)damageInfo.element - 1] )); 
		
		int total = Mathf.RoundToInt(calcDamage);
		// A hit always deals at least 1, even when defense exceeds the raw damage.
		if(total <= 0) {
			total = 1;
		}
		// subDamage accumulates the change made here. Going from 100 to 70 with subDamage 0 gives
		// -30, which makes the HUD show reduced damage.
		damageInfo.subDamage = total - damageInfo.totalDamage + damageInfo.subDamage;
		damageInfo.totalDamage = total;
	}

	/// <summary>
	/// Dead characters are not stunned. EndStun runs first, so a new stun restarts the timer
	/// instead of overlapping the old one.
	/// </summary>
	public void Stun(float duration) {
		if(_data.isAlive == false) 
			return;

		EndStun();
		// Started by name so that StopCoroutine("DoStun") in EndStun can cancel it.
		StartCoroutine("DoStun", duration);
	}

	IEnumerator DoStun(float duration) {
		_data.isStun = true;

		_moveController.StopMove();
		_aniController.StunAni();

		_effectController.ShowStun();
		yield return new WaitForSeconds(duration);

		EndStun();
	}

	/// <summary>
	/// Runs its full reset even when the character is not stunned, because Stun and Defeat call it
	/// unconditionally. It forces idle and hides the stun effect.
	/// </summary>
	public void EndStun() {
		_data.isStun = false;

		StopCoroutine("DoStun");
		_aniController.ForceIdleAni(0.25f);
		gameObject.GetComponent<AfBattleCharacterIdleAction>().Do();

		_effectController.HideStun();
	}

	/// <summary>
	/// isAlive makes this run once. The defeat sequence is a main-controller coroutine hosted on
	/// this component.
	/// </summary>
	public void Defeat(DamageInfo damageInfo) {
		if(_data.isAlive == false) 
			return;

		_data.isAlive = false;
		EndStun();

		AfBattleMainController main = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleMainController>();
		StartCoroutine(main.Defeat(gameObject));
	}
}
}
