// Stand-in for the Unity engine: UnityEngine.Input and its Touch, TouchPhase and KeyCode.
// Nothing is pressed or touched: the player here has no screen, mouse or keyboard.
namespace UnityEngine
{
	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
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
