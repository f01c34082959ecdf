using UnityEngine;
/// <summary>
/// ProgressBar 되는 값 계산 에 대한 Delegate 를 NGUI 에 연결 시키기 위한 클래스
/// SetFrom, SetTo 로 값을 셋팅 하고 Play 를 하여 계산을 하고
/// 계산 값에 대한 Delegate 처리를 하는 클래스 ( ChangeSliderValueDelegate 함수 )
/// 
/// 마지막으로 계산 완료 되었을 시 callWhenFinished 
/// </summary>
public class AfUIProgressBarAniContorl : MonoBehaviour
{
	public GameObject eventReceiver;
	public float Duration = 1f;
	private float m_fFromValue;
	private float m_fToValue;
	private float m_fStartTime;
	public string callWhenFinished = string.Empty;
	
	public GameObject ChangeSliderValueDelegate;		// 호출 받을 객체(Delegate)
	public string ChangeSliderValueDelegateName = string.Empty;	// 메시지를 호출 받을 Delegate 함수 이름
	
	#region MonoBehaviour functions
	// Update is called once per frame
	void Update ()
	{
		float fRatio = 0f;
		if(Duration == 0f)
		{
			fRatio = 1f;
		}
		else
		{
			fRatio = (Time.time - m_fStartTime) / Duration;
		}
		
		float fValue = m_fFromValue + (m_fToValue - m_fFromValue) * fRatio;
		// Clamping follows the direction of travel so counting down stops at the target too.
		if(m_fFromValue < m_fToValue)
		{
			if(fValue > m_fToValue)
			{
				fValue = m_fToValue;
			}
		}
		else
		{
			if(fValue < m_fToValue)
			{
				fValue = m_fToValue;
			}
		}
		
		SetProgressBar(fValue);
		SendChangeSliderValue(fValue);
		
		// Exact float equality holds here because fValue was clamped to m_fToValue itself.
		if(fValue == m_fToValue)
		{
			SendFinishedMessage();
			enabled = false;
		}
	}
	#endregion
	
	/// <summary>
	/// 시작하는 값
	/// </summary>
	public void SetFrom(float a_fFrom)
	{
		// Values are clamped to (0, 1]; zero becomes 0.00001 so the bar never shows as fully
		// empty.
		if(a_fFrom <= 0f)
			a_fFrom = 0.00001f;
		
		if(a_fFrom > 1f)
			a_fFrom = 1f;
		
		
		m_fFromValue = a_fFrom;
	}
	/// <summary>
	/// 시작하는 값
	/// </summary>
	public float GetFrom()
	{
		return m_fFromValue;
	}
	/// <summary>
	/// 끝나는 값
	/// </summary>
	public void SetTo(float a_fTo)
	{
		if(a_fTo <= 0f)
			a_fTo = 0.00001f;
		
		if(a_fTo > 1f)
			a_fTo = 1f;
		
		m_fToValue = a_fTo;
	}
	public float GetTo()
	{
		return m_fToValue;
	}
	/// <summary>
	/// 애니메이션 실행
	/// </summary>
	public void Play()
	{
		// Play shows only the start value; the slider-change message is first sent on the next
		// Update.
		SetProgressBar(m_fFromValue);
		enabled = true;
		m_fStartTime = Time.time;
	}
	/// <summary>
	/// 애니메이션 중단
	/// </summary>
	public void Stop()
	{
		enabled = false;
		
		SetProgressBar(m_fToValue);
	}
	/// <summary>
	/// 계산 된 값을 UISlider 에 입력 한다
	/// </summary>
	void SetProgressBar(float a_fValue)
	{
		UISlider kSlider = gameObject.GetComponentInChildren<UISlider>();
		if(null != kSlider)
		{
			kSlider.sliderValue = a_fValue;
		}
	}
	/// <summary>
	/// 계산 된 값에 대해 delegate 처리
	/// </summary>
	void SendChangeSliderValue(float a_fValue)
	{
		if(null != ChangeSliderValueDelegate && false == string.IsNullOrEmpty( ChangeSliderValueDelegateName ))
		{
			// Sent without DontRequireReceiver, so the target must have a method of this name.
			ChangeSliderValueDelegate.SendMessage(ChangeSliderValueDelegateName, a_fValue);
		}
	}
	/// <summary>
	/// Delegate 처리
	/// </summary>
	void SendFinishedMessage()
	{
		if(null != eventReceiver && false == string.IsNullOrEmpty( callWhenFinished ))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
