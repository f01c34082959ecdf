using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace MultiplayBattle
{
	/// <summary>
	/// 전투 장비 인벤토리 데이터
	/// The party of the next battle: each member (owner uid) with its slot, name, rank and the gear and
	/// pets it brings, filled by the dungeon or multiplay logic before the battle scene loads. The stat
	/// getters add up that gear the way AfInventoryManager does for the local player's equip page.
	/// </summary>
	public class AfBattleInventoryData : MonoSingletonPersistent<AfBattleInventoryData>
	{
		public class OwnerInfo
		{
			public long uid;
			public short slot;
			public string name = string.Empty;
			public int rank;
			/// <summary>
			/// 0 keeps the fever of the rank table.
			/// </summary>
			public int fever;
			public bool isAiPlayer;
			// eEquipType_Weapon .. eEquipType_Pant
			public AfItemData[] items = new AfItemData[4];
			// eEquipType_Pet1, eEquipType_Pet2
			public AfPetData[] pets = new AfPetData[2];
		}

		private Dictionary<long, OwnerInfo> _owners = new Dictionary<long, OwnerInfo>();

		#region OWNERS
		public void SetOwnerInfo(long uid, short slot, string name, int rank)
		{
			SetOwnerInfo(uid, slot, name, rank, 0, false);
		}

		public void SetOwnerInfo(long uid, short slot, string name, int rank, int fever, bool isAiPlayer)
		{
			OwnerInfo owner = GetOrAddOwner(uid);
			owner.slot = slot;
			owner.name = name;
			owner.rank = rank;
			owner.fever = fever;
			owner.isAiPlayer = isAiPlayer;
		}

		public void AddItem(long uid, eEquipType type, AfItemData item)
		{
			GetOrAddOwner(uid).items[(int)type] = item;
		}

		public void AddPet(long uid, eEquipType type, AfPetData pet)
		{
			GetOrAddOwner(uid).pets[(int)type - (int)eEquipType.eEquipType_Pet1] = pet;
		}

		public void RemoveAll()
		{
			_owners.Clear();
		}

		public void RemoveByOwnerUID(long uid)
		{
			_owners.Remove(uid);
		}

		/// <summary>
		/// Ordered by slot.
		/// </summary>
		public List<OwnerInfo> GetOwners()
		{
			List<OwnerInfo> owners = new List<OwnerInfo>(_owners.Values);
			owners.Sort((a, b) => a.slot.CompareTo(b.slot));
			return owners;
		}

		private OwnerInfo GetOwner(long uid)
		{
			OwnerInfo owner;
			_owners.TryGetValue(uid, out owner);
			return owner;
		}

		public AfItemData GetItem(long uid, eEquipType type)
		{
			OwnerInfo owner = GetOwner(uid);
			return owner == null ? null : owner.items[(int)type];
		}

		private OwnerInfo GetOrAddOwner(long uid)
		{
			OwnerInfo owner = GetOwner(uid);
			if (owner == null)
			{
				owner = new OwnerInfo();
				owner.uid = uid;
				_owners.Add(uid, owner);
			}
			return owner;
		}
		#endregion

		#region STATUS
		/// 무기 공격력 (플러스 포함)
		public int GetAttack(long uid)
		{
			AfItemData weapon = GetItem(uid, eEquipType.eEquipType_Weapon);
			if (weapon == null)
				return 0;
			return weapon.m_iAttack + (int)GetPlus(weapon, ePlusType.eAttack, weapon.m_iPlusAttack);
		}

		/// 패시브 공격력 추가치 (스킬마다 반올림)
		public int GetAttackPassive(long uid)
		{
			int attackBase = GetAttack(uid);
			int passive = 0;
			ForGearSkills(uid, true, SkillParam.Attack, IsPlayerPassive, (skill, value) => passive += Mathf.RoundToInt(attackBase * value));
			return passive;
		}

		/// <summary>
		/// Pet skills on the gear, summed per element; each element in elements adds its sum times
		/// attackBase, rounded once at the end.
		/// </summary>
		public int GetPetAttackPassive(long uid, int attackBase, List<int> elements)
		{
			return Mathf.RoundToInt(GetPetPassive(uid, SkillParam.Attack, attackBase, elements));
		}

		public float GetAttackVariate(long uid)
		{
			AfItemData weapon = GetItem(uid, eEquipType.eEquipType_Weapon);
			if (weapon == null)
				return 0.0f;
			float variate = weapon.m_fAttackVariate;
			float passive = 0.0f;
			ForGearSkills(uid, true, SkillParam.AttackVariate, IsPlayerPassive, (skill, value) => passive += variate * value);
			return variate + passive;
		}

		public int GetHp(long uid)
		{
			int hp = 0;
			ForGear(uid, (item) => hp += item.m_iHp + (int)GetPlus(item, ePlusType.eHP, item.m_iPlusHp));
			return hp;
		}

		/// 펫 체력 추가치 (펫 HP는 플러스 테이블의 4번 장착 종류)
		public int GetPetHpBoost(long uid)
		{
			int hp = 0;
			ForPets(uid, (pet) => hp += GetPetAddCharHp(pet));
			return hp;
		}

		/// <summary>
		/// Each pet's HP bonus times the pet-HP skills of its first two elements.
		/// </summary>
		public int GetPetHpBoostPassive(long uid)
		{
			float[] perElement = GetPetSkillsPerElement(uid, SkillParam.HP);
			float passive = 0.0f;
			ForPets(uid, (pet) =>
			{
				int addCharHp = GetPetAddCharHp(pet);
				passive += perElement[pet.m_iAttributeTypeList[0]] * addCharHp;
				if (pet.m_iAttributeTypeList.Count > 1)
					passive += perElement[pet.m_iAttributeTypeList[1]] * addCharHp;
			});
			return Mathf.RoundToInt(passive);
		}

		/// <summary>
		/// One slot per element, at element - 1; every skill kind aimed at the player counts.
		/// </summary>
		public ObscuredFloat[] GetReduceDamagePassive(long uid)
		{
			float[] passive = new float[6];
			ForGearSkills(uid, false, SkillParam.ReduceDamage, (skill) => skill.target == SkillTarget.Player, (skill, value) => passive[(int)skill.elementType - 1] += value);

			ObscuredFloat[] result = new ObscuredFloat[6];
			for (int i = 0; i < result.Length; ++i)
				result[i] = passive[i];
			return result;
		}

		public int GetRunSpeed(long uid)
		{
			int runSpeed = 0;
			ForGear(uid, (item) => runSpeed += item.m_iRunSpeed);
			return runSpeed;
		}

		public int GetStepRange(long uid)
		{
			int stepRange = 0;
			ForGear(uid, (item) => stepRange += item.m_iStepRange);
			return stepRange;
		}

		public float GetMass(long uid)
		{
			float mass = 0.0f;
			ForGear(uid, (item) => mass += item.m_fMass);
			return mass;
		}

		public float GetCritical(long uid)
		{
			AfItemData weapon = GetItem(uid, eEquipType.eEquipType_Weapon);
			if (weapon == null)
				return 0.0f;
			return weapon.m_iCritcal + GetPlus(weapon, ePlusType.eCritical, weapon.m_iPlusCritcal);
		}

		public float GetCriticalPassive(long uid)
		{
			float criticalBase = GetCritical(uid);
			float passive = 0.0f;
			ForGearSkills(uid, true, SkillParam.CriticalRate, IsPlayerPassive, (skill, value) => passive += criticalBase * value);
			return passive;
		}

		/// 치명타 공격력 추가치 (기본 배율에 더해짐)
		public float GetCriticalDamage(long uid)
		{
			float criticalDamage = 0.0f;
			ForGearSkills(uid, true, SkillParam.CriticalAttack, IsPlayerPassive, (skill, value) => criticalDamage += value);
			return criticalDamage;
		}

		public float GetPetCriticalPassive(long uid, float criticalBase, List<int> elements)
		{
			return GetPetPassive(uid, SkillParam.CriticalRate, criticalBase, elements);
		}

		/// 쿨타임 배율 (1에서 가감)
		public float GetReduceCoolTimePassive(long uid)
		{
			float coolTime = 1.0f;
			ForGearSkills(uid, false, SkillParam.Cooltime, (skill) => skill.eSkillType == eSkillType.ePassive, (skill, value) => coolTime += value);
			return coolTime;
		}
		#endregion

		#region HELPERS
		private static bool IsPlayerPassive(AfSkillInfo skill)
		{
			return skill.eSkillType == eSkillType.ePassive && skill.target == SkillTarget.Player;
		}

		private float GetPlus(AfItemData item, ePlusType type, int plusCount)
		{
			return MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(item.m_iEquipType, item.m_iGradeType, type, plusCount);
		}

		private int GetPetAddCharHp(AfPetData pet)
		{
			return pet.m_iAddCharHp + (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, pet.m_iGradeType, ePlusType.eHP, pet.m_iPlusHp);
		}

		private float GetPetPassive(long uid, SkillParam param, float statBase, List<int> elements)
		{
			float[] perElement = GetPetSkillsPerElement(uid, param);
			float passive = 0.0f;
			for (int i = 0; i < elements.Count; ++i)
				passive += perElement[elements[i]] * statBase;
			return passive;
		}

		// 장비의 펫 스킬 (속성별 합)
		private float[] GetPetSkillsPerElement(long uid, SkillParam param)
		{
			float[] perElement = new float[(int)eElementType.Max];
			ForGearSkills(uid, false, param, (skill) => skill.eSkillType == eSkillType.ePet && skill.target == SkillTarget.Pet, (skill, value) => perElement[(int)skill.elementType] += value);
			return perElement;
		}

		private void ForGear(long uid, System.Action<AfItemData> action)
		{
			OwnerInfo owner = GetOwner(uid);
			if (owner == null)
				return;
			for (int i = 0; i < owner.items.Length; ++i)
			{
				if (owner.items[i] != null)
					action(owner.items[i]);
			}
		}

		private void ForPets(long uid, System.Action<AfPetData> action)
		{
			OwnerInfo owner = GetOwner(uid);
			if (owner == null)
				return;
			for (int i = 0; i < owner.pets.Length; ++i)
			{
				if (owner.pets[i] != null)
					action(owner.pets[i]);
			}
		}

		/// <summary>
		/// Calls add with each matching skill's value at its level: positive when the skill raises
		/// param, negative when it lowers it. weaponOnly looks at the weapon alone, else at all four
		/// gear slots.
		/// </summary>
		private void ForGearSkills(long uid, bool weaponOnly, SkillParam param, System.Func<AfSkillInfo, bool> filter, System.Action<AfSkillInfo, float> add)
		{
			OwnerInfo owner = GetOwner(uid);
			if (owner == null)
				return;
			int last = weaponOnly ? (int)eEquipType.eEquipType_Weapon : (int)eEquipType.eEquipType_Pant;
			for (int i = 0; i <= last; ++i)
			{
				AfItemData item = owner.items[i];
				if (item == null)
					continue;
				for (int j = 0; j < item.m_kSkillList.Count; ++j)
				{
					AfItemSkillInfo itemSkill = item.m_kSkillList[j];
					AfSkillInfo skill = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(itemSkill.iIndex);
					if (skill == null || !filter(skill))
						continue;
					if (skill.increaseParam == param && skill.function == SkillFunction.IncreaseStatus)
						add(skill, skill.increaseValue.GetValueByLevel(itemSkill.iLv, skill.iMaxLv));
					if (skill.decreaseParam == param && skill.function == SkillFunction.DecreaseStatus)
						add(skill, -skill.decreaseValue.GetValueByLevel(itemSkill.iLv, skill.iMaxLv));
				}
			}
		}
		#endregion
	}
}
