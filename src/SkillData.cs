/*
 * Declares skill parameter kinds and skill targets, and both enums reserve None = 0 for an unset
 * value.
 */
using UnityEngine;

public enum SkillParam
{
    None = 0,
    HP,
    Armor,
    Speed,
    Attack,
    CriticalRate,
    CriticalAttack,
    AttackVariate,
    DOT_Resistance,
    CC_Resistance,
    DrainSoul,
    Cooltime,
    Coin,
    Exp,
    ReduceDamage
}

public enum SkillTarget
{
    None = 0,
    Monster,	
    Player,	
    Pet,
}
