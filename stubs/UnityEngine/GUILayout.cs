// Stand-in for the Unity engine: UnityEngine.GUILayout (immediate-mode GUI; nothing is drawn and no
// button is ever pressed).
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly float m_value;
		internal GUILayoutOption(float value) { m_value = value; }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
	}
}
