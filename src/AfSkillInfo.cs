/*
 * Holds one skill's settings: name, description, type, level cap, reward experience, range,
 * function, target, element, the parameters it raises and lowers, and timing. The level,
 * experience and range values use CodeStage Anti-Cheat obscured types, which keep them encrypted
 * in memory.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class AfSkillInfo
{
	//스킬 이름, 설명
	public string kName = string.Empty;
	public string kDesc = string.Empty;

	//스킬 타입
	public eSkillType eSkillType = eSkillType.ePassive;

	//켐핏과 연관되있는 부분
	public ObscuredInt iMaxLv = (ObscuredInt)0;
	public ObscuredInt iRewardExp = (ObscuredInt)0;

	public bool canStack = true;

	//기능 범위
	public ObscuredFloat range = (ObscuredFloat)0.0f;
	public ObscuredFloat rangeMinus = (ObscuredFloat)0.0f;
	public ObscuredFloat rangePlus = (ObscuredFloat)0.0f;

	/// <summary>
	/// These fields have no initializer, so each holds its type's default until something assigns
	/// it.
	/// </summary>
	public SkillFunction function;
	public SkillTarget target;
	public MinMax invokeRate;

	//속성
	public eElementType elementType;

	public SkillParam increaseParam;
	public MinMax increaseValue;
	public MinMax increaseRandomValueMin;
	public MinMax increaseRandomValueMax;

	public SkillParam decreaseParam;
	public MinMax decreaseValue;
	public MinMax decreaseRandomValueMin;
	public MinMax decreaseRandomValueMax;

	public MinMax duration;

	//재시전 시간
	public MinMax cooltime;
}
