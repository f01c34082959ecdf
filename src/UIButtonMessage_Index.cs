/*
 * Sends a named message carrying m_iIndex to a target object when an NGUI event matches the chosen
 * trigger, so one handler can tell many buttons apart. With the OnPress trigger, a press starts a
 * timer in Update. Holding without dragging for m_fPressEndTime seconds sends press_functionName
 * once. Releasing earlier sends functionName through EndPress, and a drag during the press stops
 * the timer and suppresses the release send.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Message")]
public class UIButtonMessage_Index : MonoBehaviour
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

	public GameObject target;
	public string functionName;
    public string press_functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;
    public bool bUseOnlyPress = false;
    /// <summary>
    /// Stays -1 until SetIndex is called; this value is the argument every sent message carries.
    /// </summary>
    public int m_iIndex = -1;

    bool    m_bisPressed = false ;
    bool    m_bIsCallPresseSendFunc = false ;
    bool    m_bIsDragging = false;

    float   m_fPressAccumulateTime = 0.0f ;
    public float   m_fPressEndTime ;

    public void SetIndex(int iIndex)
    {
        m_iIndex = iIndex;
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    bool mStarted = false;
	bool mHighlighted = false;

	void Start() { mStarted = true; }

	void OnEnable () { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				Send();
			}
			mHighlighted = isOver;
		}
	}

    void Update()
    {
        if (m_bisPressed)
        {
            if (!m_bIsDragging)
            {
                m_fPressAccumulateTime += Time.deltaTime;

                // With m_fPressEndTime 1.0, the hold message goes out on the first frame where the
                // accumulated time reaches 1.0, and the release that follows is ignored because
                // m_bIsCallPresseSendFunc is then true.
                if (m_fPressAccumulateTime >= m_fPressEndTime)
                {
                    m_fPressAccumulateTime = 0.0f;
                    m_bisPressed = false;
                    PressSend();
                }
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_bIsDragging = true;
    }

    void EndPress()
    {
        // Example: with m_fPressEndTime 1.0 and release after 0.4 s, Send runs; with
        // m_fPressEndTime 0 or less, a release never sends.
        if (m_fPressEndTime > 0.0f && m_fPressAccumulateTime < m_fPressEndTime)
        {
            Send();
        }
        m_fPressAccumulateTime = 0.0f;
        m_bisPressed = false;
    }

	void OnPress (bool isPressed)
	{
        if (isPressed && trigger == Trigger.OnPress)
		{
            m_bisPressed = true;
            m_bIsDragging = false;
            m_bIsCallPresseSendFunc = false;
		}
        else if (!m_bIsCallPresseSendFunc && !isPressed && !m_bIsDragging)
        {
            m_bisPressed = false;
            EndPress();
        }
	}

	void OnClick () { if (!bUseOnlyPress && enabled && (trigger == Trigger.OnClick)) Send(); }

	void OnDoubleClick () { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send ()
	{
		if ( string.IsNullOrEmpty(functionName) ) return;
		// A missing target falls back to this object and is then kept as the target.
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			// GetComponentsInChildren includes the target itself, so the target and every
			// descendant receive the message.
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
                t.gameObject.SendMessage(functionName, m_iIndex);
			}
		}
		else
		{
            target.SendMessage(functionName, m_iIndex);
		}
	}

    void PressSend()
    {
        if (string.IsNullOrEmpty(press_functionName)) return;
        if (target == null) target = gameObject;

        target.SendMessage ( press_functionName , m_iIndex ) ;

        // Marks the hold message as sent so the release in OnPress does not also send the click
        // message.
        m_bIsCallPresseSendFunc = true;
    }
}
