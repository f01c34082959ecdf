/*
 * A variant of an NGUI button message that sends m_iIndex as the argument to functionName on
 * target, or on this object when target is unset, when the chosen trigger fires. For the OnPress
 * trigger with a positive m_fPressEndTime, it instead arms a hold timer. Update then calls
 * PressSend once Time.time reaches the deadline, and PressSend sends press_functionName. Releasing
 * before then disarms the timer. bUseOnlyPress stops OnClick from sending.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Message")]
public class AfUIButtonMessage_Index : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject	target;
	public string	functionName;
	public Trigger	trigger	 = Trigger.OnClick;
	public bool		includeChildren = false;
	
	// 기본 키 대신 Press 만 사용할지.
	public bool		bUseOnlyPress = false;
	
	/// <summary>
	/// Sent as the message argument; it is -1 until SetIndex is called.
	/// </summary>
	public int m_iIndex		= -1;
	
	private bool	mStarted = false;
	private bool	mHighlighted = false;
	
	
	#region Press function
	
	private float m_fPressAccumulateTime		= 0f;
	/// <summary>
	/// Hold duration in seconds; 0 or less makes an OnPress trigger send at once.
	/// </summary>
	public  float m_fPressEndTime				= 0.0f;
	
	public string press_functionName = string.Empty;
	private bool m_bPressed = false;
	
	#endregion
	
	#region Function
	
	public void SetIndex( int iIndex )
	{
		m_iIndex = iIndex;
	}
	
	public int GetIndex()
	{
		return m_iIndex;
	}
	
	#endregion 
	
	#region MonoCallFunctions
	
	void Start ()
	{
		mStarted = true;
	}

	void OnEnable ()
	{
		// Runs only after Start and only if the button was highlighted, so a re-enabled button
		// sends OnMouseOut if the pointer has left.
		if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject));
	}

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut)) Send();
			mHighlighted = isOver;
		}
	}

	void Update()
	{
		if ( m_bPressed )
		{
			if ( m_fPressAccumulateTime <= Time.time )
			{
				PressSend();
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled) 
		{
			m_bPressed = false;
			
			if ( isPressed	   && trigger == Trigger.OnPress ) 
			{
				// For example, m_fPressEndTime 0.5 pressed at Time.time 10 fires PressSend at
				// 10.5, unless the button is released first.
				if ( 0.0f >= m_fPressEndTime )
				{
					Send();
				}
				else
				{
					// Only Trigger.OnPress arms the timer. With other triggers,
					// m_bPressed stays cleared, so Update sends nothing.
					m_fPressAccumulateTime = Time.time + m_fPressEndTime;	
					m_bPressed = true;
				}
			}
			else
				if ( !isPressed && trigger == Trigger.OnRelease ) Send();
		}
	}

	void OnClick ()
	{
		if ( true == bUseOnlyPress )
		{
			return;
		}
		
		if (enabled && (int)trigger == (int)Trigger.OnClick) Send();
	}
	
	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		// Assigns this object as target and keeps it for all later sends.
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			target.gameObject.SendMessage(functionName, m_iIndex);
		}
		else
		{
			target.SendMessage(functionName, m_iIndex);
		}
	}
	
	void PressSend ()
	{
		if ( true == string.IsNullOrEmpty( press_functionName ) )
		{
			return;
		}
		
		if ( null == target ) target = gameObject;
		
		target.gameObject.SendMessage( press_functionName, m_iIndex );
		
		// Clearing the flag makes each hold fire only once; a new press is needed to arm the timer
		// again.
		m_fPressAccumulateTime = 0.0f;
		m_bPressed = false;
	}
	
	#endregion
}
