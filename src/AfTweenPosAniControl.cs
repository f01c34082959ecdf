using UnityEngine;
/// <summary>
/// TweenPosition 에 대한 애니메이션 클래스
/// 
/// 적용된 버튼이라면 Scale 은 자동으로 처리 된다
/// </summary>
public class AfTweenPosAniControl : MonoBehaviour
{
	#region static member var

	public enum eAniType
	{
		/// <summary>
		/// Only this type keeps the delays and durations set in the inspector; the others overwrite
		/// them.
		/// </summary>
		eDefault,			// Animation Time 설정 필요
		eDialog,			// 공용 Dialog Animation Time ( Don't use Show List )
		eList,				// 같이 나타나는 List ( Padding 없이 한줄로 나타나고, 모든 애들이 y 값이 같아야 함 )
		eDraggableList,		// 분리된 List Ani 는 팝업이 많거나 List 가 많아서 전체가 순차적으로 나타나야 보기 좋은 Ani UI 에서 사용
	}
	#endregion

	public float _ShowDelay;
	public float _HideDelay;
	public float _ShowDuration = 0.4f;
	public float _HideDuration = 0.25f;
	public eAniType _eAniType;
	// List 일 경우 Index 를 넣어 줌
	public int _ListIndex;
	private float _ListDelayTime = 0.03f;
	private float _DraggableListDelayTime = 0.06f;

	#region MonoBehaviour functions
	// Use this for initialization
	void Start () 
	{
		UpdateAniTime();
	}
	#endregion
	/// <summary>
	/// Ani type 으로 ShowDelay, HideDelay 의 값을 정해줌
	/// </summary>
	void UpdateAniTime()
	{
		switch(_eAniType)
		{
		case eAniType.eDialog:
			_ShowDuration = 0.4f;
			_HideDuration = 0.25f;
			_HideDelay = _ShowDelay = 0f;
			break;
		case eAniType.eList:
			// Each list row waits 0.03 s per index, e.g. index 5 starts 0.15 s late.
			_ShowDelay = _ListDelayTime * _ListIndex;
			_ShowDuration = 0.4f;
			_HideDelay = _ListDelayTime * _ListIndex;
			_HideDuration = 0.25f;
			break;
		case eAniType.eDraggableList:
			_HideDelay = _ShowDelay = 0f;
			// Rows start together but later indexes run longer, e.g. index 5 shows over 0.4 + 0.3
			// = 0.7 s.
			_ShowDuration = 0.4f + (_DraggableListDelayTime * _ListIndex);
			_HideDuration = 0.25f + (_DraggableListDelayTime * _ListIndex);
			break;
		}
	}
	/// <summary>
	/// 리셋, idle 상태 보여줌, 
	/// </summary>
	public void Reset()
	{
		TweenPosition kTween = gameObject.GetComponent<TweenPosition>();
		if(null == kTween)
		{
			return;
		}
		kTween.Reset();
	}
	/// <summary>
	/// 애니메이션 플레이
	/// </summary>
	public void PlayAni(bool a_bShow)
	{
		TweenPosition kTween = gameObject.GetComponent<TweenPosition>();
		if(null == kTween)
		{
			return;
		}
		// Recomputed on every play so changes to _ListIndex or _eAniType after Start take effect.
		UpdateAniTime();

		if(a_bShow)
		{
			kTween.delay = _ShowDelay;
			kTween.duration = _ShowDuration;
		}
		else
		{
			kTween.delay = _HideDelay;
			kTween.duration = _HideDuration;
		}
		kTween.Play(a_bShow);
	}
}
