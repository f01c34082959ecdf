using UnityEngine;
using System.Collections.Generic;

namespace MultiplayBattle
{
	/// <summary>
	/// 배틀 메인 데이터
	/// The stage and the monsters that the dungeon or multiplay logic (the tutorial intro for the
	/// tutorial battle) left in the global data before the battle scene was loaded, the progress
	/// through them, and the flags of the events that stop the rest of the battle (fever, pet skill).
	/// </summary>
	public class AfBattleMainData : MonoBehaviour
	{
		public int stageIndex;
		public AfStageData stageData;
		/// <summary>
		/// In battle order; an awakened monster, when there is one, comes last.
		/// </summary>
		public List<AfBattleMonsterInfo> monsterInfos = new List<AfBattleMonsterInfo>();
		/// <summary>
		/// The pet lent by a friend or a traveler; only a single-player battle has one.
		/// </summary>
		public AfHelperPetData helperPetData;

		// 현재 전투 회차 (1부터), 전체 전투 수 (각성 몬스터 제외)
		public int currentBattleCount;
		public int totalBattleCount;

		// 전투 진행 중
		public bool isStartBattle;
		// 피버 연출 중
		public bool doingFeverEvent;
		// 펫 스킬 연출 중
		public bool doingSkillEvent;
		// 스킬 연출 중 대미지를 받을 수 있는가
		public bool canTakeSkillDamage;

		public void Setup()
		{
			AfGlobalData globalData = MonoSingletonPersistent<AfGlobalData>.Instance;
			AfGlobalVar globalVar = globalData.m_kGlobalVar;

			stageIndex = globalVar.m_iStageIndex;
			// The tutorial intro loads the battle straight away: the own character alone, in the base
			// equipment, on the tutorial stage (its monsters came with the intro's battle step reply).
			if (MonoSingleton<AfBattleManager>.Instance.isTutorialMode)
			{
				stageIndex = globalData.m_iBattleTutorialStageID;
				long uid = globalData.m_kCharInfo.m_UID;
				AfBattleInventoryData inventory = MonoSingletonPersistent<AfBattleInventoryData>.Instance;
				inventory.RemoveAll();
				inventory.SetOwnerInfo(uid, 0, globalData.m_kCharInfo.m_iName, globalData.m_kCharInfo.m_iLv);
				for (int i = (int)eEquipType.eEquipType_Weapon; i <= (int)eEquipType.eEquipType_Pant; ++i)
					inventory.AddItem(uid, (eEquipType)i, globalData.m_kUserBaseTable.GetBaseItem(i));
			}
			stageData = globalData.m_kDungeonDataTable.GetStageData(stageIndex);

			monsterInfos.Clear();
			monsterInfos.AddRange(globalVar.m_kBattleInfoList);

			helperPetData = MonoSingleton<AfBattleManager>.Instance.isMultiplay ? null : globalVar.m_kHelperPetData;

			totalBattleCount = 0;
			for (int i = 0; i < monsterInfos.Count; ++i)
			{
				if (monsterInfos[i].type != BattleMonsterType.Awaken)
					++totalBattleCount;
			}
			currentBattleCount = 1;

			isStartBattle = false;
			doingFeverEvent = false;
			doingSkillEvent = false;
			canTakeSkillDamage = false;
		}
	}
}
