// Stand-in for the Jboy JSON library (namespace Jboy): JsonTree, JsonObject and JsonArray as the
// game reads its server replies and tables. The text is parsed by System.Text.Json (see
// Runtime/JsonReader.cs). A value answers only to the kind it was read as: AsObject, AsArray and
// AsString give null for another kind, AsNumber and AsBoolean throw InvalidOperationException.
using System;
using System.Collections.Generic;

namespace Jboy
{
	/// <summary>One JSON value: an object, array, number, string, boolean or null.</summary>
	public class JsonTree
	{
		private readonly JsonObject m_kObject;
		private readonly JsonArray m_kArray;
		private readonly double? m_dNumber;
		private readonly string m_strString;
		private readonly bool? m_bBoolean;

		internal JsonTree(JsonObject a_kObject, JsonArray a_kArray, double? a_dNumber, string a_strString, bool? a_bBoolean)
		{
			m_kObject = a_kObject;
			m_kArray = a_kArray;
			m_dNumber = a_dNumber;
			m_strString = a_strString;
			m_bBoolean = a_bBoolean;
		}

		/// <summary>Parses JSON text; malformed text throws System.Text.Json.JsonException.</summary>
		public static JsonTree ReadTree(string a_strJson)
		{
			return Runtime.JsonReader.Read(a_strJson);
		}

		public JsonObject AsObject { get { return m_kObject; } }
		public JsonArray AsArray { get { return m_kArray; } }
		public double AsNumber { get { return Kind(m_dNumber, "number"); } }
		public string AsString { get { return m_strString; } }
		public bool AsBoolean { get { return Kind(m_bBoolean, "boolean"); } }

		public bool IsObject { get { return m_kObject != null; } }
		public bool IsNumber { get { return m_dNumber.HasValue; } }
		public bool IsString { get { return m_strString != null; } }

		private static T Kind<T>(T? a_kValue, string a_strKind) where T : struct
		{
			if (!a_kValue.HasValue)
				throw new InvalidOperationException("JSON value is not a " + a_strKind);
			return a_kValue.Value;
		}
	}

	/// <summary>A JSON object: its members by name. A missing name throws KeyNotFoundException.</summary>
	public class JsonObject
	{
		private readonly Dictionary<string, JsonTree> m_kMembers = new Dictionary<string, JsonTree>();

		internal void Add(string a_strName, JsonTree a_kValue)
		{
			// A repeated name keeps its last value.
			m_kMembers[a_strName] = a_kValue;
		}

		public JsonTree this[string a_strName] { get { return m_kMembers[a_strName]; } }

		public bool Contains(string a_strName)
		{
			return m_kMembers.ContainsKey(a_strName);
		}
	}

	/// <summary>A JSON array: its values in order.</summary>
	public class JsonArray
	{
		private readonly List<JsonTree> m_kItems = new List<JsonTree>();

		internal void Add(JsonTree a_kValue)
		{
			m_kItems.Add(a_kValue);
		}

		public JsonTree this[int a_iIndex] { get { return m_kItems[a_iIndex]; } }

		public int Count { get { return m_kItems.Count; } }
	}
}
