// Stand-in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage.AntiCheat.ObscuredTypes): holds the
// plain value (no memory encryption) and converts to and from float.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IFormattable, IEquatable<ObscuredFloat>
	{
		private float m_fValue;

		private ObscuredFloat(float a_fValue)
		{
			m_fValue = a_fValue;
		}

		public static implicit operator ObscuredFloat(float a_fValue) { return new ObscuredFloat(a_fValue); }
		public static implicit operator float(ObscuredFloat a_kValue) { return a_kValue.m_fValue; }

		public static ObscuredFloat operator ++(ObscuredFloat a_kValue) { return new ObscuredFloat(a_kValue.m_fValue + 1f); }
		public static ObscuredFloat operator --(ObscuredFloat a_kValue) { return new ObscuredFloat(a_kValue.m_fValue - 1f); }

		public bool Equals(ObscuredFloat a_kOther) { return m_fValue.Equals(a_kOther.m_fValue); }
		public override bool Equals(object a_kOther) { return a_kOther is ObscuredFloat && Equals((ObscuredFloat)a_kOther); }
		public override int GetHashCode() { return m_fValue.GetHashCode(); }

		public override string ToString() { return m_fValue.ToString(); }
		public string ToString(string a_strFormat) { return m_fValue.ToString(a_strFormat); }
		public string ToString(string a_strFormat, IFormatProvider a_kProvider) { return m_fValue.ToString(a_strFormat, a_kProvider); }
	}
}
