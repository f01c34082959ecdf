/*
 * Declares plain data holders for raids: the monster, limits and timing of a regular raid, a
 * reduced monster setup for the tutorial raid, reward amounts, and the success and failure talk
 * lines. None of these classes has behavior. Every field starts at zero, an empty string,
 * Vector3.zero or an empty list until something assigns it.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using System.Collections.Generic;
using UnityEngine;
using Jboy.Runtime;

public class AfRaidData
{
    public int kMonsterMainHue = 0;
    public int kMonsterMaskHue = 0;

    public int iLvLimits = 0;
    public int iMinUser = 0;
    public int iMaxUser = 0;
    public int iUseJewel = 0;
    public int iDifficulty = 0;
    public int iMonster_Element = 0;
    public int iMonster_Lv = 0;
    public int iMonster_HP = 0;
    public int iMonster_Attack = 0;

    public string kMonsterName = string.Empty;
    public string kMonsterObjcetName = string.Empty;
    public string kMonsterEventName = string.Empty;
    public string kMonsterControlName = string.Empty;
    public string kMonsterIconName = string.Empty;
    public Vector3 v3MonsterPos = Vector3.zero;
    public Vector3 v3MonsterRotation = Vector3.zero;
    public string kJoinTime = string.Empty;
    public string kPlayTime = string.Empty;
}

/// <summary>
/// Carries the monster setup of AfRaidData without the user counts, jewel cost, attack, hues, or
/// join and play times.
/// </summary>
public class AfTutorialRaidData
{
    public int iLvLimits = 0;
    public int iDifficulty = 0;
    public int iMonster_Element = 0;
    public int iMonster_Lv = 0;
    public int iMonster_HP = 0;
    public string kMonsterName = string.Empty;
    public string kMonsterObjcetName = string.Empty;
    public string kMonsterEventName = string.Empty;
    public string kMonsterControlName = string.Empty;
    public string kMonsterIconName = string.Empty;
    public Vector3 v3MonsterPos = Vector3.zero;
    public Vector3 v3MonsterRotation = Vector3.zero;
}

public class AfRaidRewardData
{
    public int iBase = 0;
    public int iSuccess = 0;
    public int iMaster = 0;
}

public class AfRaidTalkData
{
    /// <summary>
    /// Both lists are created up front, so callers can add to them or iterate them without null
    /// checks.
    /// </summary>
    public List<string> kSuccessTalkList = new List<string>();
    public List<string> kFailTalkList = new List<string>();
}
