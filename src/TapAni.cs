/*
 * Makes the attached UIPanel blink by fading its alpha up and down between 0 and 1 on each fixed
 * step.
 */
using UnityEngine;

public class TapAni : MonoBehaviour 
{
	private UIPanel m_uiPanel;
	
	private bool m_fadeIn;

	// Use this for initialization
	void Awake () 
	{
		m_fadeIn = true;
		m_uiPanel = GetComponent<UIPanel>();	
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if(m_uiPanel.alpha >= 1.0f)
		{
			m_fadeIn = false;
		}
		else if(m_uiPanel.alpha <= 0.0f)
		{
			m_fadeIn = true;
		}
		
		
		if(m_fadeIn == true)
		{
			// Two alpha units per second, so each fade takes half a second.
			m_uiPanel.alpha += Time.fixedDeltaTime * 2.0f;
		}
		else
		{
			m_uiPanel.alpha -= Time.fixedDeltaTime * 2.0f;
		}
	}
}
