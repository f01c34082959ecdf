/*
 * Sets the alpha of this object's UITexture: FadeIn makes it opaque, and FadeOut sets deltaTime
 * divided by the given time, so 0.02 over 2 gives 0.01.
 */
using UnityEngine;


public class AfGlobalUI_FadeInOut : MonoBehaviour
{
	UITexture m_kBackGround = null;
	float m_fAmount = 0.0f;



	// Use this for initialization
	void Start ()
	{
		m_kBackGround = GetComponent<UITexture>();
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}



	public void FadeOut(float a_kTime)
	{
		m_kBackGround = GetComponent<UITexture>();
		m_fAmount = Time.deltaTime / a_kTime;
		m_kBackGround.alpha = m_fAmount;
	}


	public void FadeIn(float a_kTime)
	{
		m_kBackGround.alpha = 1.0f;
		
		m_fAmount = -(Time.deltaTime / a_kTime);
	}


}
