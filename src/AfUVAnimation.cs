using UnityEngine;

/// <summary>
/// UV 좌표 값 을 변경 시키는 애니메이션
/// 
/// UI 의 UITexture 에 적용 되며
/// Rect 값을 변경 시킨다
/// </summary>
public class AfUVAnimation : MonoBehaviour
{
	public float speed = 0.5f;						// UV 좌표 변경 속도
	public bool reverse;							// true 면 uv 좌표 좌우 변경
	
	private UITexture _texture;						// texture
	
	#region MonoBehaviour functions
	// Use this for initialization
	void Start()
	{
		_texture = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if(null == _texture)
		{
			return;
		}
		
		if(reverse)
		{
			// The rect is only shifted, never wrapped; the texture must use repeat wrapping to
			// keep scrolling seamless.
			_texture.uvRect = new Rect(_texture.uvRect.x - Time.deltaTime * speed,
										_texture.uvRect.y,
										_texture.uvRect.width,
										_texture.uvRect.height);
		}
		else
		{
			_texture.uvRect = new Rect(_texture.uvRect.x + Time.deltaTime * speed,
										_texture.uvRect.y,
										_texture.uvRect.width,
										_texture.uvRect.height);
		}
	}
	#endregion
}
