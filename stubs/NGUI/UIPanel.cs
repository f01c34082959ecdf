// Stand-in for NGUI (the interface kit): UIPanel, UIDrawCall (its clipping kinds), UIRoot and
// UIAnchor. Nothing is drawn or placed on screen: each keeps the values it is given.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	Vector4 mClipRange;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	/// <summary>Clipped area in the panel's own units: centre x, centre y, width, height.</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public bool widgetsAreStatic;
}

public class UIDrawCall
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
}
