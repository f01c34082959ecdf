/*
 * Builds the stat block for each battle combatant (player, pet or monster) and holds it on a Unity
 * component together with per-fight state flags. Each static factory on AfBattleCharacterStatus
 * reads static tables (monster, pet, skill, plus, friendly, fever) or the per-player
 * AfBattleInventoryData, scales values by level, and fills only the nested section that matches
 * the character type. AfBattleCharacterData's Setup methods call the matching factory and replace
 * the whole status object. The int-argument Pet overload keeps a static counter that decides slot
 * and pet type, so its results depend on the order and number of calls.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using MultiplayBattle;

namespace MultiplayBattle
{
    /// <summary>
    /// Values are kept mostly as Obscured types, which convert implicitly to and from int and
    /// float, so the factories below assign plain numbers to them directly.
    /// </summary>
    [System.Serializable]
    public sealed class AfBattleCharacterStatus
    {
        #region public
        /// <summary>
        /// Set by every factory and used as the switch key in AfBattleCharacterData, so it has to
        /// agree with which of playerOnly, petOnly or monsterOnly is non-null.
        /// </summary>
        public CharacterType type;
        public long id;
        public string name;
        public eElementType elementType;
        /// <summary>
        /// Monster and pet factories pass this level, together with the table's max level, into
        /// AfMathmatics.GetValueByLevel for speed, hp, vision, dps and attack.
        /// </summary>
        public ObscuredInt level = 0;
        public ObscuredFloat scale = 1.0f;
        public ObscuredFloat mass = 0.0f;
        public ObscuredFloat runSpeed = 0.0f;
        public ObscuredFloat rotateSpeed = 0.0f;
        public ObscuredFloat movingAniSpeed = 1.0f;

        /// <summary>
        /// Receives (current hp, maxHp) after every write to hp, including the writes made inside
        /// the factories.
        /// </summary>
        public System.Action<int, int> onUpdateHp;
        public ObscuredInt maxHp = 0;
        public ObscuredInt hpPassive = 0;	//펫 패시브 추가치
        private ObscuredInt _hp = 0;
        /// <summary>
        /// Every assignment goes through the setter, so a subscribed onUpdateHp callback runs even
        /// when the value does not change.
        /// </summary>
        public int hp
        {
            get { return _hp; }
            set
            {
                _hp = value;
                if (onUpdateHp != null)
                {
                    onUpdateHp(_hp, maxHp);
                }
            }
        }

        public ObscuredInt defense = 0;
        public ObscuredInt defensePassive = 0;
        public ObscuredFloat defenseInstant = 0.0f;
        /// <summary>
        /// Six slots by default; Player replaces this array with the one returned by the inventory,
        /// while other types keep six zero entries.
        /// </summary>
        public ObscuredFloat[] reduceDamage = new ObscuredFloat[6];
        public ObscuredFloat[] reduceDamageInstant = new ObscuredFloat[6];

        public ObscuredFloat viewAngle = 0.0f;
        public ObscuredFloat attackRange = 0.0f;
        public ObscuredInt dps = 0;
        public ObscuredInt attack = 0;
        public ObscuredInt attackPassive = 0;
        public ObscuredFloat attackInstant = 0.0f;
        public ObscuredFloat attackVariate = 0.0f;
        public ObscuredFloat critical = 0.0f;
        public ObscuredFloat criticalPassive = 0.0f;
        public ObscuredFloat criticalInstant = 0.0f;
        /// <summary>
        /// Critical hit multiplier; the factories reset it to 2 and then add bonuses on top, such
        /// as pet passive skills or the player's inventory critical damage.
        /// </summary>
        public ObscuredFloat criticalDamage = 2.0f;

        public string modelFilemame;
        public string eventFilemame;
        public string controllerFilename;

        /// <summary>
        /// Stays 1.0 for monsters and pets; only Player overwrites it from the inventory.
        /// </summary>
        public ObscuredFloat coolTimePassive = 1.0f;

        public ObscuredInt aniTableID = 0;	//AniTable 에서 몬스터별 애니메이션을 바꾸기 위한 테이블 번호
        public ObscuredInt aiTableID = 0;

		public int mainHue = 0;		//본체 색상 (헤일로)
		public int maskHue = 0;		//가면 색상 (헤일로)

        public Color swordTrailColor = Color.white;
        public string swordTrailTexName;
        #endregion

        #region public struct
        /// <summary>
        /// Present only on statuses built by Player; it is null for pets and monsters.
        /// </summary>
        [System.Serializable]
        public class PlayerOnly
        {
            public ObscuredFloat stepRange = 0.0f;
            public ObscuredFloat maxFever = 0.0f;
        }
        public PlayerOnly playerOnly;

        [System.Serializable]
        public class PetOnly
        {
            public PetType petType;
            public List<ActiveSkill> activeSkillList = new List<ActiveSkill>();
            /// <summary>
            /// Starts at -1 and is not assigned by any factory here.
            /// </summary>
            public ObscuredInt skillButtonNumber = -1;
            public string iconName;
        }
        public PetOnly petOnly;

        [System.Serializable]
        public class MonsterOnly
        {
            public BattleMonsterType monsterType;
            public eDropType dropType;
            public ObscuredInt battleTime = 0;
            public List<ActiveSkill> activeSkillList = new List<ActiveSkill>();
        }
        public MonsterOnly monsterOnly;
        #endregion

        #region static function
        /// <summary>
        /// Builds a monster or awakened-monster status from a spawn record plus the monster table
        /// row picked by m_iMonsterIndex, scaling the level-dependent stats by
        /// monsterInfo.m_iMonsterLv.
        /// </summary>
        public static AfBattleCharacterStatus Monster(AfBattleMonsterInfo monsterInfo)
        {
            var status = new AfBattleCharacterStatus();
            status.monsterOnly = new MonsterOnly();


            // Type
            status.type = monsterInfo.type == BattleMonsterType.Awaken ? CharacterType.Awaken : CharacterType.Monster;


            // Monster Info
            status.monsterOnly.monsterType = monsterInfo.type;
            status.monsterOnly.dropType = monsterInfo.m_dropType;


            // Monster Data
            var monsterData = AfGlobalData.Instance.m_kMonsterDataTable.GetMonsterData(monsterInfo.m_iMonsterIndex);

            // Attribute
            status.id = monsterData.m_iIndex;
            status.name = monsterData.m_kName;
            status.level = monsterInfo.m_iMonsterLv;
            // Only the first attribute is used, so the table row's attribute list must have at
            // least one entry or this throws.
            status.elementType = (eElementType)monsterData.m_iAttributeTypeList[0];


            // Move
            status.scale = monsterData.m_fScale;
            status.mass = monsterData.m_fMass;
            // The level-scaled table speed is scaled down by ten, e.g. a scaled value of 50 gives
            // runSpeed 5; pets use 0.16 instead, giving 8.
            status.runSpeed = AfMathmatics.GetValueByLevel(monsterData.m_svRunSpeed, monsterData.m_iMaxLv, status.level) * 0.1f;
            status.rotateSpeed = monsterData.m_fRotateSpeed;
            status.movingAniSpeed = AfMathmatics.GetAnimationSpeedByLevel(monsterData.m_svRunSpeed, monsterData.m_iMaxLv, status.level);


            // Basic Status
            // HP
            status.hp = AfMathmatics.GetValueByLevel(monsterData.m_svHp, monsterData.m_iMaxLv, status.level);
            // Copying after the assignment makes the level-scaled hp both the starting and the
            // maximum value, e.g. 800 becomes hp 800 and maxHp 800.
            status.maxHp = status.hp;

            // Defense
            status.defense = 0;
            status.defensePassive = 0;
            status.defenseInstant = 0;

            // Move
            status.viewAngle = AfMathmatics.GetValueByLevel(monsterData.m_svFieldOfVision, monsterData.m_iMaxLv, status.level);
            status.attackRange = monsterData.m_fAttackRange;

            // Attack
            status.dps = AfMathmatics.GetValueByLevel(monsterData.m_svDPS, monsterData.m_iMaxLv, status.level);
            status.attack = AfMathmatics.GetValueByLevel(monsterData.m_svAttack, monsterData.m_iMaxLv, status.level);
            status.attackPassive = 0;
            status.attackInstant = 0;
            status.attackVariate = monsterData.m_fAttackVariate;

            // Critical
            status.critical = (float)monsterData.m_iCritcal;
            status.criticalPassive = 0;
            status.criticalInstant = 0;
            status.criticalDamage = 2;


            // Active Skill
            for (int i = 0; i < monsterData.m_kSkillList.Count; ++i)
            {
                ActiveSkill skill = new ActiveSkill();
                skill.level = monsterInfo.m_kSkillLevel[i];
                skill.info = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(monsterData.m_kSkillList[i]);
                // Only the Min generator is null-checked; when it exists, the level-scaled min and
                // max are written into the info's increaseValue, and the decrease branch below
                // does the same for decreaseValue.
                if (skill.info.increaseRandomValueMin != null)
                {
                    skill.info.increaseValue.min = skill.info.increaseRandomValueMin.GetValueByLevel(skill.level, skill.info.iMaxLv);
                    skill.info.increaseValue.max = skill.info.increaseRandomValueMax.GetValueByLevel(skill.level, skill.info.iMaxLv);
                }
                if (skill.info.decreaseRandomValueMin != null)
                {
                    skill.info.decreaseValue.min = skill.info.decreaseRandomValueMin.GetValueByLevel(skill.level, skill.info.iMaxLv);
                    skill.info.decreaseValue.max = skill.info.decreaseRandomValueMax.GetValueByLevel(skill.level, skill.info.iMaxLv);
                }
                status.monsterOnly.activeSkillList.Add(skill);
            }


            //Time(PVE), Play Time(PVP)
            status.monsterOnly.battleTime = monsterInfo.m_iTime;


			status.aniTableID = monsterData.m_iBaseAniType;
			status.aiTableID = monsterData.m_iAIType; 
            status.modelFilemame = monsterData.m_kObjectName;
            status.eventFilemame = monsterData.m_kEventName;
            status.controllerFilename = monsterData.m_kControllerName;
            status.mainHue = monsterData.m_iMainHue;
            status.maskHue = monsterData.m_iMaskHue;
            status.swordTrailColor = monsterData.m_kSwordTrailColor;
            status.swordTrailTexName = monsterData.m_kSwordTrailTexName;
            return status;
        }
        /// <summary>
        /// Convenience overload that builds a spawn record from plain values and delegates to the
        /// record-based overload.
        /// </summary>
        public static AfBattleCharacterStatus Monster(int id, int level, int time, BattleMonsterType type, eDropType dropType)
        {
            var monsterInfo = new AfBattleMonsterInfo();
            monsterInfo.type = type;
            monsterInfo.m_iMonsterIndex = id;
            monsterInfo.m_iMonsterLv = level;
            monsterInfo.m_iTime = time;
            monsterInfo.m_dropType = dropType;
            // Two skill levels of 1 are added, so this path only suits monsters whose table row
            // lists at most two skills.
            monsterInfo.m_kSkillLevel.Add(1);
            monsterInfo.m_kSkillLevel.Add(1);

            return Monster(monsterInfo);
        }

        /// <summary>
        /// Shared by every call of Pet(long, int, int) and incremented on each one; nothing in this
        /// class resets it.
        /// </summary>
        static int _petCount = 1;
        /// <summary>
        /// Builds a pet status from an already-resolved pet row; passives come from the inventory
        /// entry for uid, and petType is taken as given.
        /// </summary>
        public static AfBattleCharacterStatus Pet(long uid, AfPetData petData, PetType petType)
        {
            AfBattleInventoryData batItemData = AfBattleInventoryData.Instance;
            var status = new AfBattleCharacterStatus();
            status.petOnly = new PetOnly();

            // Type
            status.type = CharacterType.Pet;
            status.petOnly.petType = petType;


            // Attribute
            status.id = petData.m_iIndex;
            status.name = petData.m_kName;
            status.level = petData.m_iLv;
            status.elementType = (eElementType)petData.m_iAttributeTypeList[0];


            // Move
            status.scale = petData.m_fScale;
            status.mass = petData.m_fMass;
            // Pets scale run speed by 0.16 rather than the 0.1 used for monsters and players.
            status.runSpeed = AfMathmatics.GetValueByLevel(petData.m_svRunSpeed, petData.m_iMaxLv, status.level) * 0.16f;
            status.rotateSpeed = (float)petData.m_iRotateSpeed;
            status.movingAniSpeed = AfMathmatics.GetAnimationSpeedByLevel(petData.m_svRunSpeed, petData.m_iMaxLv, status.level);


            // Basic Status
            // HP
            status.hp = 9999999;
            // Pets get a fixed 9999999 as both current and maximum hp.
            status.maxHp = status.hp;

            // Defense
            status.defense = 0;
            status.defensePassive = 0;
            status.defenseInstant = 0;

            // Move
            status.viewAngle = AfMathmatics.GetValueByLevel(petData.m_svFieldOfVision, petData.m_iMaxLv, status.level);
            status.attackRange = (float)petData.m_fAttackRange;

            // Attack
            status.dps = AfMathmatics.GetValueByLevel(petData.m_svDPS, petData.m_iMaxLv, status.level);
            status.attack = AfMathmatics.GetValueByLevel(petData.m_svAttack, petData.m_iMaxLv, status.level);
            // Computed from the already-scaled attack and the pet's attribute list, so attack must
            // be set before this line.
            status.attackPassive = batItemData.GetPetAttackPassive(uid, status.attack, petData.m_iAttributeTypeList);
            status.attackInstant = 0;
            status.attackVariate = petData.m_fAttackVariate;

            // Critical
            ObscuredFloat plusCritical = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.eEquipType_Pet1, petData.m_iGradeType, ePlusType.eCritical, petData.m_iPlusCritcal);
            status.critical = (int)petData.m_iCritcal + (float)plusCritical;
            // Uses the combined base-plus-bonus critical from the line above as its input.
            status.criticalPassive = batItemData.GetPetCriticalPassive(uid, status.critical, petData.m_iAttributeTypeList);
            status.criticalInstant = 0;
            status.criticalDamage = 2;


            // Friendly
            AfFriendlyData.IncreaseStatus friend = AfGlobalData.Instance.m_kFriendlyDataTable.GetIncreaseStatus(petData.m_iFriendlyID, petData.m_iFriendlyCount);
            // Friendship bonuses are fractions applied on top of the already-scaled values, e.g.
            // runSpeed 8 with friend.runSpeed 0.1 becomes 8.8, and dps 150 with friend.dps 0.1
            // becomes 165 after rounding the 15 bonus.
            if (friend != null)
            {
                status.runSpeed = status.runSpeed + status.runSpeed * friend.runSpeed;
                status.rotateSpeed = status.rotateSpeed + status.rotateSpeed * friend.rotSpeed;
                status.dps = status.dps + Mathf.RoundToInt((float)status.dps * friend.dps);
            }

            // Active Skill
            for (int i = 0; i < petData.m_kSkillList.Count; ++i)
            {
                AfSkillInfo skillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(petData.m_kSkillList[i].iIndex);
                ObscuredInt skillLevel = petData.m_kSkillList[i].iLv;

                if (skillInfo.eSkillType == eSkillType.eAtcive)
                {
                    ActiveSkill skill = new ActiveSkill();
                    skill.level = skillLevel;
                    skill.info = skillInfo;
                    if (skill.info.increaseRandomValueMin != null)
                    {
                        skill.info.increaseValue.min = skill.info.increaseRandomValueMin.GetValueByLevel(skill.level, skill.info.iMaxLv);
                        skill.info.increaseValue.max = skill.info.increaseRandomValueMax.GetValueByLevel(skill.level, skill.info.iMaxLv);
                    }
                    if (skill.info.decreaseRandomValueMin != null)
                    {
                        skill.info.decreaseValue.min = skill.info.decreaseRandomValueMin.GetValueByLevel(skill.level, skill.info.iMaxLv);
                        skill.info.decreaseValue.max = skill.info.decreaseRandomValueMax.GetValueByLevel(skill.level, skill.info.iMaxLv);
                    }
                    status.petOnly.activeSkillList.Add(skill);
                }
                else
                {
                    if (skillInfo.target == SkillTarget.Pet)
                    {
                        if (skillInfo.function == SkillFunction.IncreaseStatus)
                        {
                            if (skillInfo.increaseParam == SkillParam.CriticalAttack)
                            {
                                // Multiplies the base 2 by one plus the level-scaled value, e.g.
                                // 0.25 turns criticalDamage 2 into 2.5.
                                status.criticalDamage = status.criticalDamage + (status.criticalDamage * skillInfo.increaseValue.GetValueByLevel(skillLevel, skillInfo.iMaxLv));
                            }
                        }
                        else if (skillInfo.function == SkillFunction.DecreaseStatus)
                        {
                            if (skillInfo.decreaseParam == SkillParam.AttackVariate)
                            {
                                // Shrinks variance proportionally, e.g. attackVariate 0.2 with a
                                // 0.5 decrease becomes 0.1.
                                status.attackVariate = status.attackVariate - (status.attackVariate * skillInfo.decreaseValue.GetValueByLevel(skillLevel, skillInfo.iMaxLv));
                            }
                        }
                    }
                }
            }


            status.aniTableID = petData.m_iBaseAniType;
            status.aiTableID = petData.m_iAIType;
            status.modelFilemame = petData.m_kObjectName;
            status.eventFilemame = petData.m_kEventName;
            status.controllerFilename = petData.m_kControllerName;
            status.petOnly.iconName = petData.m_kIconName;
            status.mainHue = petData.m_iMainHue;
            status.maskHue = petData.m_iMaskHue;
            status.swordTrailColor = petData.m_kSwordTrailColor;
            status.swordTrailTexName = petData.m_kSwordTrailTexName;


            return status;
        }
        /// <summary>
        /// Builds a pet from the table by id for a given level, with every skill forced to level 1,
        /// and picks its slot from the static call counter.
        /// </summary>
        public static AfBattleCharacterStatus Pet(long uid, int id, int level)
        {
            // The table entry is cloned before it is edited; the clone's m_lGuid is then set to
            // the table id.
            AfPetData petData = (AfPetData)AfGlobalData.Instance.m_kPetDataTable.GetPetData(id).Clone();
            petData.m_lGuid = id;
            petData.m_iLv = level;
            for (int i = 0; i < petData.m_kSkillList.Count; ++i)
            {
                petData.m_kSkillList[i].iLv = 1;
            }

            PetType petType = PetType.None;
            AfBattleInventoryData batItemData = AfBattleInventoryData.Instance;
            // First call registers the pet as inventory Pet1 (Player_1st), second as Pet2
            // (Player_2nd), third becomes Friend and is not registered, and any later call gets
            // PetType.None.
            if (_petCount == 1)
            {
                batItemData.AddPet(uid, eEquipType.eEquipType_Pet1, petData);
                petType = PetType.Player_1st;
            }
            else if (_petCount == 2)
            {
                batItemData.AddPet(uid, eEquipType.eEquipType_Pet2, petData);
                petType = PetType.Player_2nd;
            }
            else if (_petCount == 3)
            {
                petType = PetType.Friend;
            }
            ++_petCount;

            return Pet(uid, petData, petType);
        }
        /// <summary>
        /// Builds a player status mostly from inventory queries for uid; the equipped weapon
        /// supplies element, range, animation and trail data, so uid must have a weapon equipped.
        /// </summary>
        public static AfBattleCharacterStatus Player(long uid, string name, int rank)
        {
            AfBattleInventoryData batItemData = AfBattleInventoryData.Instance;
            AfItemData weaponData = batItemData.GetItem(uid, eEquipType.eEquipType_Weapon);
            var status = new AfBattleCharacterStatus();
            status.playerOnly = new PlayerOnly();


            // Type
            status.type = CharacterType.Player;
            status.id = uid;


            // Attribute
            status.name = name;
            status.level = rank;
            status.elementType = (eElementType)weaponData.m_iAttributeTypeList[0];


            // Move
            status.scale = 1f;
            status.mass = batItemData.GetMass(uid);
            status.runSpeed = batItemData.GetRunSpeed(uid) * 0.1f;
            // Rotation speed is set equal to the already-scaled run speed, not read from its own
            // source.
            status.rotateSpeed = status.runSpeed;
            status.movingAniSpeed = 1f;
            // The inventory step range is scaled by 0.01, e.g. 150 becomes 1.5.
            status.playerOnly.stepRange = batItemData.GetStepRange(uid) * 0.01f;


            // Basic Status
            // HP
            status.hp = batItemData.GetHp(uid) + batItemData.GetPetHpBoost(uid);
            status.hpPassive = batItemData.GetPetHpBoostPassive(uid);
            status.maxHp = status.hp + status.hpPassive;

            // Defense
            status.defense = 0;
            status.defensePassive = 0;
            status.defenseInstant = 0;
            // Replaces the default six-slot array with the inventory's passive array, while the
            // instant reductions get a fresh six-slot array.
            status.reduceDamage = batItemData.GetReduceDamagePassive(uid);
            status.reduceDamageInstant = new ObscuredFloat[6];

            // Move
            status.viewAngle = 60f;
            status.attackRange = weaponData.m_fAttackRange;

            // Attack
            status.dps = 0;
            status.attack = batItemData.GetAttack(uid);
            status.attackPassive = batItemData.GetAttackPassive(uid);
            status.attackInstant = 0;
            status.attackVariate = batItemData.GetAttackVariate(uid);

            // Critical
            status.critical = batItemData.GetCritical(uid);
            status.criticalPassive = batItemData.GetCriticalPassive(uid);
            status.criticalInstant = 0;
            // The inventory value is a bonus on top of the base multiplier of 2.
            status.criticalDamage = 2 + batItemData.GetCriticalDamage(uid);


            // Fever
            status.playerOnly.maxFever = MonoSingleton<AfFeverTable>.Instance.GetMaxFever(status.level);


            status.coolTimePassive = batItemData.GetReduceCoolTimePassive(uid);


            status.aniTableID = weaponData.m_iBaseAniType;  //플레이어별 AniTable이 달라짐 (무기 등급별)
            status.aiTableID = 0;
            // Every player uses the same model name; appearance differences come from the weapon's
            // event, controller and trail data.
            status.modelFilemame = "AfPlayer_Model";
            status.eventFilemame = weaponData.m_kEventName;
            status.controllerFilename = weaponData.m_kControllerName;
            status.swordTrailColor = weaponData.m_kSwordTrailColor;
            status.swordTrailTexName = weaponData.m_kSwordTrailTexName;

            return status;
        }

        /// <summary>
        /// A positive fever replaces the table maximum; zero or a negative value keeps the
        /// rank-based value.
        /// </summary>
        public static AfBattleCharacterStatus Player(long uid, string name, int rank, int fever)
        {
            AfBattleCharacterStatus status = AfBattleCharacterStatus.Player(uid, name, rank);
            if (0 < fever)
                status.playerOnly.maxFever = fever;
            return status;
        }

        /// <summary>
        /// Overwrites hp unconditionally and drops the passive, so maxHp equals the given hp;
        /// maxFever is set to fever even when it is zero.
        /// </summary>
        public static AfBattleCharacterStatus Player(long uid, string name, int rank, int hp, int fever)
        {
            AfBattleCharacterStatus status = AfBattleCharacterStatus.Player(uid, name, rank);
            status.hp = hp;
            status.hpPassive = 0;
            status.maxHp = status.hp + status.hpPassive;
            status.playerOnly.maxFever = fever;
            return status;
        }
        #endregion
    }

    /// <summary>
    /// Per-character component that holds the built status plus runtime battle flags and the
    /// current target and owner links.
    /// </summary>
    public class AfBattleCharacterData : MonoBehaviour
    {
        #region public values
        public AfBattleCharacterStatus status;
        public int currentMotionID;

        public bool isAwaken;
        public bool isAttackOn;
        public bool isLastAttackSuccess;
        public bool isInvincible;	//무적
		public bool isBerserk;		//광폭화
        public bool isRevivalState;
        public bool isStun;
        public bool doingAwakenEvent;

        GameObject _target;
        GameObject _owner;

        public bool isAiPlayer;
        #endregion

        #region public properties
        /// <summary>
        /// Reads the skill chosen by skillID; only Monster and Pet types index a list, while Player
        /// and Awaken return null, and a skillID of -1 or out of range throws for the indexed
        /// types.
        /// </summary>
        public ActiveSkill activeSkill
        {
            get
            {
                switch (status.type)
                {
                    case CharacterType.Monster: return status.monsterOnly.activeSkillList[skillID];
                    case CharacterType.Pet: return status.petOnly.activeSkillList[skillID];
                }

                return null;
            }
        }

        /// <summary>
        /// Same type rule as activeSkill: Awaken monsters return null here even though their
        /// monsterOnly list is filled.
        /// </summary>
        public List<ActiveSkill> activeSkillList
        {
            get
            {
                switch (status.type)
                {
                    case CharacterType.Monster: return status.monsterOnly.activeSkillList;
                    case CharacterType.Pet: return status.petOnly.activeSkillList;
                }

                return null;
            }
        }

        /// <summary>
        /// Setting a non-null target also caches the modelObject of its
        /// AfBattleCharacterModelController, so the object must carry that component; setting null
        /// clears both.
        /// </summary>
        public GameObject target
        {
            set
            {
                _target = value;
                targetModel = (_target == null) ? null : _target.GetComponent<AfBattleCharacterModelController>().modelObject;
            }
            get
            {
                return _target;
            }
        }

        public GameObject targetModel { get; private set; }

        /// <summary>
        /// Mirrors target: assigning an owner caches its model object, and null clears ownerModel.
        /// </summary>
        public GameObject owner
        {
            set
            {
                _owner = value;
                ownerModel = (_owner == null) ? null : _owner.GetComponent<AfBattleCharacterModelController>().modelObject;
            }
            get
            {
                return _owner;
            }
        }

        public GameObject ownerModel { get; private set; }

        public bool isAlive = true;
        /// <summary>
        /// -1 means no skill is selected; activeSkill cannot be read until this holds a valid list
        /// index.
        /// </summary>
        public int skillID = -1;
        #endregion

        #region functions
        //SetupMonster, SetupPet, SetupPlayer 가 1:1로 대응됨
        public void SetupMonster(AfBattleMonsterInfo monsterInfo)
        {
            // Every Setup method replaces the whole status object, so references held to the
            // previous status, including its onUpdateHp subscribers, stay with the old object.
            status = AfBattleCharacterStatus.Monster(monsterInfo);
        }
        public void SetupMonster(int id, int level, int time, BattleMonsterType type, eDropType dropType)
        {
            status = AfBattleCharacterStatus.Monster(id, level, time, type, dropType);
        }

        public void SetupPet(long uid, AfPetData petData, PetType petType)
        {
            status = AfBattleCharacterStatus.Pet(uid, petData, petType);
        }
        public void SetupPet(long uid, int id, int level)
        {
            // Goes through the counting Pet overload, so each call advances the shared static slot
            // counter.
            status = AfBattleCharacterStatus.Pet(uid, id, level);
        }

        public void SetupPlayer(long uid, string playerName, int rank, int fever)
        {
            // There is no rank-only player setup; passing a fever of zero or less keeps the table
            // maximum.
            status = AfBattleCharacterStatus.Player(uid, playerName, rank, fever);
        }

        public void SetupPlayer(long uid, string playerName, int rank, int hp, int fever)
        {
            status = AfBattleCharacterStatus.Player(uid, playerName, rank, hp, fever);
        }
        #endregion
    }
}
