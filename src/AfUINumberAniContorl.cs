using UnityEngine;
/// <summary>
/// 캐릭터 숫자 변경 애니메이션 과 delegate 처리를 하는 클래스
/// 숫자 만 변경 한다
/// </summary>
public class AfUINumberAniContorl : MonoBehaviour
{
	public GameObject eventReceiver;	// 호출 받을 객체(Delegate)
	public float Duration = 1f;			// 지속 시간
	public int m_iFromNumber;			// 시작하는 숫자
	public int m_iToNumber;				// 끝나는 숫자
	private float m_fStartTime;			// 애니메이션을 시작한 시간값
	public string callWhenFinished = string.Empty;	// 메시지를 호출 받은 Delegate 함수 이름
	public string m_kAddString = string.Empty;			// UILabel 에 숫자 뒤에 추가할 문자열
	
	#region MonoBehaviour functions
	// Update is called once per frame
	void FixedUpdate ()
	{
		// update 를 할 때 마다 현재 숫자값을 갱신 시킨다
		float fRatio = 0f;
		// Zero duration finishes on the first step instead of dividing by zero.
		if(Duration == 0f)
		{
			fRatio = 1f;
		}
		else
		{
			fRatio = (Time.time - m_fStartTime) / Duration;
		}
		
		// 현재로 부터 끝 값의 비율 만큼 더한 숫자
		int iNumber = m_iFromNumber + (int)((m_iToNumber - m_iFromNumber) * fRatio);
		// 끝 값보다 커질 경우 끝값으로 계산 해준다
		if(iNumber >= m_iToNumber)
		{
			iNumber = m_iToNumber;
		}
		SetLabel(iNumber);
		// 끝 값과 숫자값이 같을 경우 끝 부분 처리를 해준다
		if(iNumber == m_iToNumber)
		{
			SendMessage();
			enabled = false;
		}
	}
	#endregion
	
	/// <summary>
	/// 시작하는 숫자
	/// </summary>
	public void SetFrom(int a_iFrom)
	{
		m_iFromNumber = a_iFrom;
	}
	/// <summary>
	/// 끝나는 숫자
	/// </summary>
	public void SetTo(int a_iTo)
	{
		m_iToNumber = a_iTo;
	}
	/// <summary>
	/// 숫자 컴포넌드에 숫자 + 붙여주는 추가 string 설정
	/// (예) 20%, 40ms 등
	/// </summary>
	public void AddString( string a_kAddString )
	{
		m_kAddString = a_kAddString;
	}
	/// <summary>
	/// 애니메이션 실행
	/// </summary>
	public void Play()
	{
		SetLabel(m_iFromNumber);
		enabled = true;
		m_fStartTime = Time.time;
	}
	/// <summary>
	/// 애니메이션 중단
	/// </summary>
	public void Stop()
	{
		SetLabel(m_iToNumber);
		enabled = false;
	}
	/// <summary>
	/// UILabel 을 획득하여 숫자 정보를 입력
	/// </summary>
	void SetLabel(int a_iNumber)
	{
		UILabel kLabel = gameObject.GetComponentInChildren<UILabel>();
		if(null != kLabel)
		{
			kLabel.text = a_iNumber.ToString() + m_kAddString;
		}
	}
	/// <summary>
	/// 끝났을 때 delegate 처리
	/// </summary>
	void SendMessage()
	{
		if(null != eventReceiver && false == string.IsNullOrEmpty( callWhenFinished ))
		{
			// The finish message passes this component so one receiver can tell several counters
			// apart.
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
