/*
 * Narrows the camera viewport horizontally and centres it so the image keeps a 9:16 aspect; y and
 * height keep their original values.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AfAutoScalingViewport : MonoBehaviour {
	private Camera _camera;
	private Rect _cachedViewport;
	public float baseAspectRatio = (9f/16f);



	void Awake () {
        baseAspectRatio = (9f / 16f);
        
        _camera = GetComponent<Camera>();
		_cachedViewport = _camera.rect;
	}

	// Use this for initialization
	void Start () {
		AutoScaling();
	}
	
	private void AutoScaling() {
		float currentAspectRatio = (float)Screen.width / (float)Screen.height;
		// A 3:4 screen gives 0.5625/0.75 = 0.75, so x = 0.125; narrower screens give a factor
		// above 1, which the clamps turn into the full width.
		float widthFactor = baseAspectRatio / currentAspectRatio;
		_cachedViewport.x = (1 - widthFactor) * 0.5f;
		_cachedViewport.x = (_cachedViewport.x < 0.001f) ? 0 : _cachedViewport.x;
		_cachedViewport.width = (widthFactor > 0.998f) ? 1 : widthFactor;

		_camera.rect = _cachedViewport;
	}
}
