using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MultiplayBattle.BuffSkillTimer;

namespace MultiplayBattle
{
	/// <summary>
	/// 스킬 적중 처리
	/// Applies a skill of this character (pet or monster) to what it reaches: a melee skill hit from
	/// the attack controller, or the hit events of the skill's effects (missiles, timed events). The
	/// skill's function decides the result: damage scaled by the skill value, heals, timed status
	/// changes (buff timers), stun or slow. Values and durations are taken at the skill's level.
	/// </summary>
	public class AfBattleCharacterSkillHitController : MonoBehaviour
	{
		// 지속 효과의 간격 (초)
		private const float TICK_TIME = 1.0f;

		private AfBattleCharacterData _data;
		private AfBattleCharacterAttackController _attackController;
		private AfBattleCharacterEffectController _effectController;
		private AfBattleCharacterDpsController _dpsController;
		private AfBattleCharacterSoundController _soundController;

		private void Awake()
		{
			_data = gameObject.GetComponent<AfBattleCharacterData>();
			_effectController = gameObject.GetComponent<AfBattleCharacterEffectController>();
			_dpsController = gameObject.GetComponent<AfBattleCharacterDpsController>();
			_soundController = gameObject.GetComponent<AfBattleCharacterSoundController>();
			_effectController.SkillHitSuccess = OnSkillHitEvent;
		}

		// AfBattleCharacterManager adds the attack controller after this one: it is there by Start.
		private void Start()
		{
			_attackController = gameObject.GetComponent<AfBattleCharacterAttackController>();
		}

		/// <summary>
		/// Effect hit event: eventData is the skill id. The skill's targets are taken from its target
		/// kind; a monster's skill on the other side reaches every player within the skill range of the
		/// effect.
		/// </summary>
		private void OnSkillHitEvent(int skillID, int motionIndex, int effectID, Transform effectTransform)
		{
			ActiveSkill skill = GetSkill(skillID);
			if (skill == null)
				return;

			List<GameObject> targets = new List<GameObject>();
			switch (skill.info.target)
			{
			case SkillTarget.Monster:
				if (_data.status.type == CharacterType.Player || _data.status.type == CharacterType.Pet)
				{
					targets.Add(_data.target);
				}
				else
				{
					Vector3 origin = effectTransform != null ? effectTransform.position : gameObject.GetComponent<AfBattleCharacterMoveController>().moveTransform.position;
					MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPlayer((player) =>
					{
						if (InSkillRange(player, skill.info, origin))
							targets.Add(player);
					});
				}
				break;
			case SkillTarget.Player:
				targets.Add(_data.status.type == CharacterType.Pet ? _data.owner : gameObject);
				break;
			case SkillTarget.Pet:
				targets.Add(gameObject);
				break;
			}

			for (int i = 0; i < targets.Count; ++i)
			{
				SkillHitSuccess(targets[i], skillID, motionIndex, effectID, effectTransform);
			}
		}

		public void SkillHitSuccess(GameObject target, int skillID, int motionIndex, int effectID, Transform effectTransform)
		{
			if (target == null)
				return;

			if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
				return;

			// In multiplay only the owning client resolves its characters' skills.
			if (MonoSingleton<AfBattleManager>.Instance.isMultiplay && _data.isAiPlayer == false)
			{
				AfBattleCharacterSocketNetController networkController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
				if (networkController == null || networkController.isProxy == true)
					return;
			}

			ActiveSkill skill = GetSkill(skillID);
			if (skill == null)
				return;

			AfSkillInfo info = skill.info;
			int level = skill.level;
			float value = info.increaseValue == null ? 0.0f : info.increaseValue.GetValueByLevel(level, info.iMaxLv);
			float duration = info.duration == null ? 0.0f : info.duration.GetValueByLevel(level, info.iMaxLv);

			GameObject targetModel = target.GetComponent<AfBattleCharacterModelController>().modelObject;
			List<System.WeakReference> effects = _effectController.ShowSkillHitEffects(motionIndex, effectID, targetModel);

			switch (info.function)
			{
			case SkillFunction.MeleeAttack:
			case SkillFunction.RangeAttack:
				Damage(target, motionIndex, value, DamageType.Skill);
				break;
			case SkillFunction.RandomDamage:
				Damage(target, motionIndex, info.increaseValue.GetValueByRandom(), DamageType.Skill);
				break;
			case SkillFunction.DrainLife:
				{
					int damage = Damage(target, motionIndex, value, DamageType.Skill);
					if (damage > 0)
					{
						GameObject self = _data.status.type == CharacterType.Pet ? _data.owner : gameObject;
						self.GetComponent<AfBattleCharacterHealAction>().TakeHeal(damage);
					}
				}
				break;
			case SkillFunction.DamageOverTime:
				StartCoroutine(DamageOverTime(target, motionIndex, value, duration));
				break;
			case SkillFunction.Heal:
				target.GetComponent<AfBattleCharacterHealAction>().TakeHeal(Mathf.RoundToInt(value));
				break;
			case SkillFunction.PercentageHeal:
				target.GetComponent<AfBattleCharacterHealAction>().TakePercentageHeal(value);
				break;
			case SkillFunction.HealOverTime:
				StartCoroutine(HealOverTime(target, value, duration, false));
				break;
			case SkillFunction.RecoveryHeal:
				StartCoroutine(HealOverTime(target, value, duration, true));
				break;
			case SkillFunction.IncreaseStatus:
				ChangeStatus(target, info, info.increaseParam, value, duration, effects);
				return;
			case SkillFunction.DecreaseStatus:
				ChangeStatus(target, info, info.decreaseParam, -info.decreaseValue.GetValueByLevel(level, info.iMaxLv), duration, effects);
				return;
			case SkillFunction.CrowdControl_Stun:
				target.GetComponent<AfBattleCharacterDamageController>().Stun(duration);
				break;
			case SkillFunction.CrowdControl_Slow:
				StartCoroutine(Slow(target, value, duration));
				break;
			}
		}

		private ActiveSkill GetSkill(int skillID)
		{
			List<ActiveSkill> skills = _data.activeSkillList;
			if (skills == null || skillID < 0 || skillID >= skills.Count)
				return null;
			return skills[skillID];
		}

		private bool InSkillRange(GameObject target, AfSkillInfo info, Vector3 origin)
		{
			if (info.range <= 0.0f)
				return true;
			Transform targetTransform = target.GetComponent<AfBattleCharacterMoveController>().moveTransform;
			float radius = target.GetComponent<AfBattleCharacterModelController>().capsuleRadius;
			return AfMathmatics.GetDistance(origin, targetTransform.position) - radius <= info.range;
		}

		/// <summary>
		/// The attack of this character at this motion, times the skill value. A hit that lands counts
		/// like a normal hit (combo, fever, DPS). Returns the damage dealt, 0 when refused.
		/// </summary>
		private int Damage(GameObject target, int motionIndex, float rate, DamageType damageType)
		{
			DamageInfo damageInfo = _attackController.GetAttackDamage(motionIndex, target);
			if (damageInfo.damageType == DamageType.Normal)
				damageInfo.damageType = damageType;
			damageInfo.totalDamage = Mathf.RoundToInt(damageInfo.totalDamage * rate);
			damageInfo.subDamage = Mathf.RoundToInt(damageInfo.subDamage * rate);

			if (target.GetComponent<AfBattleCharacterDamageController>().TakeDamage(damageInfo) == false)
				return 0;

			AfBattleManager manager = MonoSingleton<AfBattleManager>.Instance;
			if (_data.status.type == CharacterType.Player || _data.status.type == CharacterType.Pet)
			{
				manager.GetController<AfBattleComboController>().AddCount();
			}
			if (_data.status.type == CharacterType.Player)
			{
				manager.GetController<AfBattleFeverController>().AddFever(AfFeverTable.GetFever(damageInfo.totalDamage, 0, false), FeverHudPos.Player, true, gameObject);
			}
			_dpsController.AddDamage(damageInfo.totalDamage);
			_soundController.PlayHitEffectSound(motionIndex);
			return damageInfo.totalDamage;
		}

		private IEnumerator DamageOverTime(GameObject target, int motionIndex, float rate, float duration)
		{
			for (float time = 0.0f; time < duration && target != null; time += TICK_TIME)
			{
				yield return new WaitForSeconds(TICK_TIME);
				if (target == null || target.GetComponent<AfBattleCharacterData>().isAlive == false)
					yield break;
				Damage(target, motionIndex, rate, DamageType.DamageOverTime);
			}
		}

		/// <summary>
		/// Heals value each tick for the duration; a recovery heals that fraction of max HP instead.
		/// </summary>
		private IEnumerator HealOverTime(GameObject target, float value, float duration, bool percentage)
		{
			AfBattleCharacterHealAction healAction = target.GetComponent<AfBattleCharacterHealAction>();
			for (float time = 0.0f; time < duration; time += TICK_TIME)
			{
				yield return new WaitForSeconds(TICK_TIME);
				if (healAction == null)
					yield break;
				if (percentage)
					healAction.TakePercentageHeal(value);
				else
					healAction.TakeHeal(Mathf.RoundToInt(value));
			}
		}

		private IEnumerator Slow(GameObject target, float rate, float duration)
		{
			AfBattleCharacterMoveController move = target.GetComponent<AfBattleCharacterMoveController>();
			float speed = move.multiplySpeed;
			move.multiplySpeed = speed * (1.0f - rate);
			yield return new WaitForSeconds(duration);
			if (move != null)
				move.multiplySpeed = speed;
		}

		/// <summary>
		/// A timed change of an instant stat (attack, critical, defense, damage reduction); the buff
		/// timer puts it back and hides the skill's effects when the time is up. A skill that does not
		/// stack replaces the running change of the same stat.
		/// </summary>
		private void ChangeStatus(GameObject target, AfSkillInfo info, SkillParam param, float value, float duration, List<System.WeakReference> effects)
		{
			AfBattleCharacterStatus status = target.GetComponent<AfBattleCharacterData>().status;
			AfBattleCharacterBuffTimerController timer = null;

			switch (param)
			{
			case SkillParam.Attack:
				timer = StartTimer<Attack>(target, info.canStack);
				status.attackInstant = (info.canStack ? (float)status.attackInstant : 0.0f) + value;
				break;
			case SkillParam.CriticalRate:
				timer = StartTimer<Critical>(target, info.canStack);
				status.criticalInstant = (info.canStack ? (float)status.criticalInstant : 0.0f) + value;
				break;
			case SkillParam.Armor:
				timer = StartTimer<Defense>(target, info.canStack);
				status.defenseInstant = (info.canStack ? (float)status.defenseInstant : 0.0f) + value;
				break;
			case SkillParam.ReduceDamage:
				timer = StartReduceDamageTimer(target, info.elementType, info.canStack);
				for (int i = (int)eElementType.Fire; i <= (int)eElementType.Holy; ++i)
				{
					if (info.elementType == eElementType.None || (int)info.elementType == i)
						status.reduceDamageInstant[i - 1] = (info.canStack ? (float)status.reduceDamageInstant[i - 1] : 0.0f) + value;
				}
				break;
			}

			if (timer != null)
				timer.StartSkillTimer(target, duration, effects);
			else
				_effectController.HideSkillEffect(effects);
		}

		private AfBattleCharacterBuffTimerController StartTimer<T>(GameObject target, bool canStack) where T : AfBattleCharacterBuffTimerController
		{
			if (!canStack)
			{
				T running = target.GetComponent<T>();
				if (running != null)
					DestroyImmediate(running);
			}
			return target.AddComponent<T>();
		}

		private AfBattleCharacterBuffTimerController StartReduceDamageTimer(GameObject target, eElementType element, bool canStack)
		{
			switch (element)
			{
			case eElementType.Fire: return StartTimer<ReduceDamageTypeFire>(target, canStack);
			case eElementType.Water: return StartTimer<ReduceDamageTypeWater>(target, canStack);
			case eElementType.Wind: return StartTimer<ReduceDamageTypeWind>(target, canStack);
			case eElementType.Earth: return StartTimer<ReduceDamageTypeEarth>(target, canStack);
			case eElementType.Dark: return StartTimer<ReduceDamageTypeDark>(target, canStack);
			case eElementType.Holy: return StartTimer<ReduceDamageTypeHoly>(target, canStack);
			}
			return StartTimer<ReduceDamageTypeNone>(target, canStack);
		}
	}
}
