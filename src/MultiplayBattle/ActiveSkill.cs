/*
 * Pairs a skill's level, kept as an ObscuredInt, with its skill info.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace MultiplayBattle
{
    [System.Serializable]
    public class ActiveSkill
    {
        public ObscuredInt level;
        public AfSkillInfo info;
    }
}
