/*
 * Plain data holders for monsters. AfMonsterData carries one monster type's table-loaded
 * definition, with stat ranges stored as MinMaxValue base and max pairs. AfBattleMonsterInfo
 * describes one monster entry in a battle by index, level, time, drop type and per-skill levels.
 * Neither class has behavior; AfMonsterDataTable fills AfMonsterData from a table row.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfBattleMonsterInfo
{
	public int m_iMonsterIndex;
	public int m_iMonsterLv;
	public int m_iTime;
	public eDropType m_dropType;
	public List<int> m_kSkillLevel = new List<int>();
	public BattleMonsterType type = BattleMonsterType.Normal;
}

public class AfMonsterData
{
	public int m_iIndex;
	public string m_kName;
	public string m_kDesc;
	public int m_iGradeType;
	public string m_kObjectName;
	public string m_kEventName;
	public string m_kControllerName;
	public int m_iMainHue;
	public int m_iMaskHue;
	public float m_fScale = 1.0f;
	public int m_iBaseAniType;
	public int m_iAIType;
	public Color m_kSwordTrailColor = Color.white;
	public string m_kSwordTrailTexName;
	public int m_iMaxLv;
	public int m_iLv;
	public List<int> m_iAttributeTypeList = new List<int>();
	
	public List<int> m_kSkillList = new List<int>();
	
	/// <summary>
	/// 기본 값들.
	/// </summary>
	public MinMaxValue m_svDPS = new MinMaxValue();			// 초당 공격력
	public MinMaxValue m_svAttack = new MinMaxValue();
	public int m_iCritcal = 0;									// 크리티컬 확률
	public float m_fAttackVariate = 0.0f;						// 변동치
	
	public MinMaxValue m_svHp = new MinMaxValue();				// 체력
	public MinMaxValue m_svRunSpeed = new MinMaxValue();		// 속도
	public MinMaxValue m_svRotateSpeed = new MinMaxValue();		// 회전율
	public float m_fAttackRange;				// 공격 거리
	public MinMaxValue m_svFieldOfVision = new MinMaxValue();	// 시야
	public float m_fMass;		// 질량
	
	/// <summary>
	/// 실제 게임 시에 쓰이는 값들
	/// </summary>
	public int m_iDPS = 0;
	public int m_iAttack = 0;
	public int m_iHp = 0;
	public float m_fRotateSpeed = 0;
}
