// Stand-in for NGUI (the interface kit): the scrolling panels. UIDraggablePanel moves its panel
// by the current touch's delta (UIDragPanelContents passes its children's touches on to it) and
// keeps the clip range over the same area; SpringPanel and SpringPosition ease an object towards
// a target over the loop's time (the panel's spring, as in NGUI, unslowed by the time scale);
// UICenterOnChild springs the panel onto its nearest child when a drag ends.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	/// <summary>How much of the drag goes to each axis: (1, 0, 0) scrolls sideways only.</summary>
	public Vector3 scale = Vector3.one;
	public float scrollWheelFactor;
	internal OnDragFinished onDragFinished;

	bool mPressed;

	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		mPressed = pressed;
		if (pressed)
		{
			// a touch stops the panel where it is
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
		else if (onDragFinished != null) onDragFinished();
	}

	public void Drag()
	{
		if (!enabled || !mPressed || !NGUITools.GetActive(gameObject) || UICamera.currentTouch == null) return;
		Vector2 delta = UICamera.currentTouch.delta;
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
	}

	public void Scroll(float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		MoveRelative(scale * (delta * scrollWheelFactor));
	}

	/// <summary>Moves the panel, keeping its clipped area over the same place.</summary>
	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		SpringPanel.ShiftClip(GetComponent<UIPanel>(), relative);
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	UIDraggablePanel mPanel;

	public UIDraggablePanel draggablePanel { get { return mPanel; } set { mPanel = value; } }

	void Start()
	{
		if (mPanel == null) mPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && mPanel != null) mPanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && mPanel != null) mPanel.Drag();
	}

	void OnScroll(float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && mPanel != null) mPanel.Scroll(delta);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;

	void OnEnable() { Recenter(); }

	void OnDragFinished() { if (enabled) Recenter(); }

	/// <summary>Springs the panel so that the active child nearest the centre of its clip range sits there.</summary>
	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			if (mDrag == null) return;
			mDrag.onDragFinished = OnDragFinished;
		}
		UIPanel panel = mDrag.GetComponent<UIPanel>();
		if (panel == null) return;

		Transform pt = panel.transform;
		Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!NGUITools.GetActive(child.gameObject)) continue;
			float d = (pt.InverseTransformPoint(child.position) - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = child;
			}
		}
		if (closest == null) return;

		Vector3 offset = pt.InverseTransformPoint(closest.position) - center;
		if (mDrag.scale.x == 0f) offset.x = 0f;
		if (mDrag.scale.y == 0f) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(mDrag.gameObject, pt.localPosition - offset, 8f).onFinished = onFinished;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool done = (after - target).magnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		ShiftClip(GetComponent<UIPanel>(), after - before);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	/// <summary>Starts (or redirects) the spring of the object's panel towards the local position.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	internal static void ShiftClip(UIPanel panel, Vector3 moved)
	{
		if (panel == null) return;
		Vector4 cr = panel.clipRange;
		cr.x -= moved.x;
		cr.y -= moved.y;
		panel.clipRange = cr;
	}

	/// <summary>Moves strength thousandths of the remaining way for every millisecond of the time step (at most one second).</summary>
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		int ms = Mathf.RoundToInt(Mathf.Min(deltaTime, 1f) * 1000f);
		float keep = Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		return to + (from - to) * keep;
	}
}

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 after = SpringPanel.SpringLerp(transform.localPosition, target, strength, Time.deltaTime);
		if ((after - target).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}

	/// <summary>Starts (or redirects) the spring of the object towards the local position.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
