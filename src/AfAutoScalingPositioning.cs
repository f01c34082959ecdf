/*
 * Fits a UI element laid out for 640x1136 to the current screen. Start scales it by the smaller of
 * the width and height ratios, then shifts its position by the side margin toward the side of the
 * nearest parent UIAnchor.
 */
using UnityEngine;

public class AfAutoScalingPositioning : MonoBehaviour {
	private Vector3 _cachedScale;
	private Vector3 _cachedPosition;
	private float _scaleFactor;

	public float baseWidth = 640;
	public float baseHeight = 1136;

	/// <summary>
	/// The base size is reset here, overriding any value set in the inspector.
	/// </summary>
	void Awake () {
		_cachedScale = transform.localScale;
		_cachedPosition = transform.localPosition;

		baseWidth = 640;
		baseHeight = 1136;
	}

	// Use this for initialization
	void Start () {
		// The order matters, because AutoPositioning reads the _scaleFactor computed here.
		AutoScaling();
		AutoPositioning();
	}
	
	private void AutoScaling() {
		float scaleFactorForWidth = 1.0f * Screen.width / baseWidth;
		float scaleFactorForHeight = 1.0f * Screen.height / baseHeight;

		_scaleFactor = scaleFactorForWidth < scaleFactorForHeight ? scaleFactorForWidth : scaleFactorForHeight;
		transform.localScale = _cachedScale * _scaleFactor;
	}

	private void AutoPositioning() {
		Vector3 position = _cachedPosition;

		// Margin on each side of the scaled layout. For example, a 768x1136 screen gives factor
		// 1.0 and startLeftPosX (768-640)/2 = 64, so left-anchored elements move 64 to the right.
		float startTopPosY = (Screen.height - _scaleFactor * baseHeight) / 2.0f;
		float startLeftPosX = (Screen.width - _scaleFactor * baseWidth) / 2.0f;
				
		UIAnchor.Side side = FindParentAnchorSide(transform.parent);

		// calculate pos x
		position.x *= _scaleFactor;
		switch(side) {
			case UIAnchor.Side.BottomLeft:
			case UIAnchor.Side.Left:
			case UIAnchor.Side.TopLeft: {
				position.x += startLeftPosX;
				break;
			}
			case UIAnchor.Side.TopRight:
			case UIAnchor.Side.Right:
			case UIAnchor.Side.BottomRight: {
				position.x -= startLeftPosX;
				break;
			}
		}

		// calculate pos y
		position.y *= _scaleFactor;
		switch(side) {
			case UIAnchor.Side.TopLeft:
			case UIAnchor.Side.Top:
			case UIAnchor.Side.TopRight: {
				position.y -= startTopPosY;
				break;
			}
			case UIAnchor.Side.BottomLeft:
			case UIAnchor.Side.BottomRight:
			case UIAnchor.Side.Bottom: {
				position.y += startTopPosY;
				break;
			}
		}

		transform.localPosition = position;
	}

	/// <summary>
	/// Walks up the parents to the first UIAnchor; with none it returns Center, which neither
	/// switch offsets.
	/// </summary>
	private UIAnchor.Side FindParentAnchorSide(Transform parent) {
		if(parent == null) {
			return UIAnchor.Side.Center;
		}

		UIAnchor anchor = parent.GetComponent<UIAnchor>();
		if(anchor != null) {
			return anchor.side;
		}

		return FindParentAnchorSide(parent.parent);
	}
}
