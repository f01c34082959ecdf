// Stand-in for NGUI (the interface kit): UICamera, which in NGUI turns touches into messages
// (OnPress, OnClick, OnDrag, ...). Here the loop or a test sends those messages itself and sets
// the current touch and hovered object that NGUI's readers look at.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 delta;
	}

	/// <summary>The touch whose message is being sent (its delta drives a panel's drag).</summary>
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;

	public bool allowMultiTouch = true;

	public static bool IsHighlighted(GameObject go) { return hoveredObject != null && hoveredObject == go; }
}
