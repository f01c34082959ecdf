using UnityEngine;

/// <summary>
/// 애니메이션 TweenScale 클래스
///
/// UI 의 버튼에 적용 된다 
/// 해당 스크립트가 붙어 있을 경우에 마우스 Down, Up 상태에
/// TweenScale 을 붙혀서 처리 한다
/// </summary>
public class AfTweenScaleBtnControl : MonoBehaviour
{
	#region MonoBehaviour functions
	// Use this for initialization
	void Start () 
	{
		// Added at runtime, so the button prefab must not already carry its own TweenScale, or
		// GetComponent in the handlers may pick the wrong one.
		TweenScale kPlayButtonAniTween= gameObject.AddComponent<TweenScale>();
			
		UIButtonMessage_Gameobject kPlayStartBtnMessage = gameObject.AddComponent<UIButtonMessage_Gameobject>();
		UIButtonMessage_Gameobject kPlayEndBtnMessage = gameObject.AddComponent<UIButtonMessage_Gameobject>();
		// AddComponent is checked after the fact; if either message component could not be added
		// the press effect is dropped.
		if(null == gameObject || null == kPlayStartBtnMessage || null == kPlayEndBtnMessage)
		{
			Destroy(this);
			return;
		}
		// Btn Down, Up 이벤트 시 애니메이션으로 보여줄 TweenScale 을 출력 하게 한다
		kPlayStartBtnMessage.trigger = UIButtonMessage_Gameobject.Trigger.OnPress;
		kPlayStartBtnMessage.target = gameObject;
		// The name must match the public method below, since it is called by message.
		kPlayStartBtnMessage.functionName = "SetPlayStartBtnAni";
		
		kPlayEndBtnMessage.trigger = UIButtonMessage_Gameobject.Trigger.OnRelease;
		kPlayEndBtnMessage.target = gameObject;
		kPlayEndBtnMessage.functionName = "SetPlayEndBtnAni";
		
		// Hidden so the generated components do not clutter the inspector; they still run.
		kPlayButtonAniTween.hideFlags = HideFlags.HideInInspector;
		kPlayStartBtnMessage.hideFlags = HideFlags.HideInInspector;
		kPlayEndBtnMessage.hideFlags = HideFlags.HideInInspector;
	}
	#endregion
	
	/// <summary>
	/// Play TweenScale
	/// </summary>
	public void SetPlayStartBtnAni(GameObject a_Obj)
	{
		if(null == a_Obj)
		{
			return;
		}
		TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
		if(null == kTweenScale)
		{
			return;
		}
		kTweenScale.Reset();
		
		kTweenScale.duration = 0.1f;
		kTweenScale.from = new Vector3(1f, 1f, 1f);
		kTweenScale.to = new Vector3(1.2f, 1.2f, 1.2f);
		kTweenScale.Play(true);
	}
	/// <summary>
	/// Play TweenScale
	/// </summary>
	public void SetPlayEndBtnAni(GameObject a_Obj)
	{
		if(null == a_Obj)
		{
			return;
		}
		TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
		if(null == kTweenScale)
		{
			return;
		}
		kTweenScale.Reset();
		
		kTweenScale.duration = 0.1f;
		// Starts from the current scale so a release during the grow tween shrinks back without a
		// jump.
		kTweenScale.from = a_Obj.transform.localScale;
		kTweenScale.to = new Vector3(1f, 1f, 1f);
		kTweenScale.Play(true);
	}
}
