// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): holds the
// plain value (no memory encryption) and converts to and from int.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IFormattable, IEquatable<ObscuredInt>
	{
		private int m_iValue;

		private ObscuredInt(int a_iValue)
		{
			m_iValue = a_iValue;
		}

		public static implicit operator ObscuredInt(int a_iValue) { return new ObscuredInt(a_iValue); }
		public static implicit operator int(ObscuredInt a_kValue) { return a_kValue.m_iValue; }

		public static ObscuredInt operator ++(ObscuredInt a_kValue) { return new ObscuredInt(a_kValue.m_iValue + 1); }
		public static ObscuredInt operator --(ObscuredInt a_kValue) { return new ObscuredInt(a_kValue.m_iValue - 1); }

		public bool Equals(ObscuredInt a_kOther) { return m_iValue == a_kOther.m_iValue; }
		public override bool Equals(object a_kOther) { return a_kOther is ObscuredInt && Equals((ObscuredInt)a_kOther); }
		public override int GetHashCode() { return m_iValue.GetHashCode(); }

		public override string ToString() { return m_iValue.ToString(); }
		public string ToString(string a_strFormat) { return m_iValue.ToString(a_strFormat); }
		public string ToString(string a_strFormat, IFormatProvider a_kProvider) { return m_iValue.ToString(a_strFormat, a_kProvider); }
	}
}
