// Stand-in for the Unity engine: UnityEngine.Input and its Touch, TouchPhase and KeyCode.
// The player here has no screen, mouse or keyboard: a finger's tap (Player.Press) is the button
// going down for one frame, as Unity reports the first touch as the mouse's, and a touch that begins
// on that frame and ends on the next; nothing else is pressed.
namespace UnityEngine
{
	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		// the tap's finger: down on the press frame (Began), up on the next (Ended)
		public static int touchCount { get { return Time.frameCount == s_pressFrame || Time.frameCount == s_pressFrame + 1 ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
			return new Touch { phase = Time.frameCount == s_pressFrame ? TouchPhase.Began : TouchPhase.Ended };
		}
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		internal static int s_pressFrame = -1;
		public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == s_pressFrame; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		X = 120,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6,
		F1 = 282, F2
	}
}
