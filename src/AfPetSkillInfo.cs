/*
 * Holds a pet skill's index, level and experience values as ObscuredInt; Clone makes a member-wise
 * copy.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AfPetSkillInfo : System.ICloneable
{
	public ObscuredInt iIndex			= 0;
	public ObscuredInt iLv				= 1;	// 0 레벨 스킬은 없다. 1 레벨부터 MaxLv까지.
	public ObscuredInt iExp				= 0;
	public ObscuredInt iRamainExp		= 0;
	
	public object Clone()
	{
		return MemberwiseClone();
	}
}
