// Stand-in for NGUI (the interface kit): the controls (UISlider, UIScrollBar, UICheckbox, UIInput)
// and UIButtonMessage. Nothing is drawn: the controls keep their value and tell their listeners;
// UIButtonMessage sends its function to its target when its trigger message arrives.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public OnValueChange onValueChange;

	float mValue = 1f;

	/// <summary>Value from 0 to 1; a change is passed on to onValueChange.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (onValueChange != null) onValueChange(val);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	float mScroll;
	float mSize = 1f;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
}

/// <summary>The typed text, shown on the input's label (on the object or under it) as it changes.</summary>
public class UIInput : MonoBehaviour
{
	string mText = "";

	public bool selected;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = mText;
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	GameObject mTarget;

	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	/// <summary>Receives the function; this object when none is set.</summary>
	public GameObject target { get { return mTarget; } set { mTarget = value; } }

	bool mStarted;
	bool mHighlighted;

	void Start() { mStarted = true; }

	void OnEnable() { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnHover(bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)) Send();
			mHighlighted = isOver;
		}
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	/// <summary>Sends functionName with this button's object to the target (and, with includeChildren, to everything under it).</summary>
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = mTarget != null ? mTarget : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
