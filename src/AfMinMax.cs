/*
 * MinMax stores a float range in obscured fields and picks values from it at random or by level;
 * MinMaxValue and sSTValue each hold only two integers.
 */
using UnityEngine;

public class MinMaxValue {
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt 			m_iBase = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt 			m_iMax = 0;
}

public class MinMax {
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat min;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat max;

	public MinMax(float min, float max) {
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// The range is half-open: min counts as inside, max does not.
	/// </summary>
	public bool IsInside(float value) {
		return ((float)max > value && (float)min <= value);
	}

	public float GetValueByRandom() {
		return Random.Range((float)min, (float)max);
	}

	/// <summary>
	/// Interpolates linearly from min at level 1 to max at maxLevel; for min 10, max 50, maxLevel 5
	/// and level 3 it gives 40/4*2+10 = 30. Levels at or above maxLevel return max, which also
	/// keeps maxLevel 1 from dividing by zero.
	/// </summary>
	public float GetValueByLevel(int currentLevel, int maxLevel) {
		if(currentLevel <= 0) {
			currentLevel = 1;
		}

		if( currentLevel >= maxLevel ){
			return max;
		}

		return (((float)max - (float)min) / (maxLevel - 1)) * (currentLevel - 1) + (float)min;
	}

	public override string ToString() {
		return string.Format("Min: {0}, Max: {1}", min, max);
	}
}

public class sSTValue{
	public int 											m_iSpecialTermsType;
	public int 											m_iValue;
}
