/*
 * Fades a full-screen image by changing its texture alpha every frame: FadeIn ramps alpha from 0
 * to 1, FadeOut ramps it from 1 to 0, and FadeInOut chains the two.
 */
using UnityEngine;

public class AfDialogWhiteFadeInOut : AfDialog
{
	public GameObject Img_BG;
	
	private float m_fStartTime;
	private float m_fPlayTime;
	private bool m_bFadeIn;
	private bool m_bFadeOut;
	
	private bool m_bFadeInOut;
	
	protected override void Init()
	{
		m_ObjUIList.Add( Img_BG );
	}
	
	void Update()
	{
		if( !m_bFadeIn && !m_bFadeOut ) { return; }
		
		float fCurrTime = Time.time;
		if( fCurrTime > m_fStartTime + m_fPlayTime )
		{
			// When the time is up, a pending fade-in-out starts its fade-out with the same
			// duration; otherwise both flags clear and Update goes idle.
			if( m_bFadeInOut )
			{
				m_bFadeIn = false;
				m_bFadeInOut = false;
				FadeOut( m_fPlayTime );
			}
			else
			{
				m_bFadeIn = false;
				m_bFadeOut = false;
			}
			return;
		}
		
		float fAlpha = 0.0f;
		if( m_bFadeIn )
		{
			// Mathf.Max keeps a zero duration from dividing by zero, and SetAlpha clamps the
			// result to the range 0 to 1.
			fAlpha = (fCurrTime - m_fStartTime) / Mathf.Max( m_fPlayTime, 0.0001f );
		}
		else
		{
			fAlpha = 1.0f - (fCurrTime - m_fStartTime) / Mathf.Max( m_fPlayTime, 0.0001f );
		}
		SetAlpha( fAlpha );
	}
	
	public void FadeOut( float a_kTime )
	{
		SetActive( true );
		
		m_bFadeOut = true;
		m_fPlayTime = a_kTime;
		m_fStartTime = Time.time;
		
		SetAlpha( 1.0f );
	}
	
	public void FadeIn( float a_kTime )
	{
		SetActive( true );
		
		m_bFadeIn = true;
		m_fPlayTime = a_kTime;
		m_fStartTime = Time.time;
		
		SetAlpha( 0.0f );
	}
	
	public void FadeInOut( float a_kTime )
	{
		m_bFadeInOut = true;
		// Each half gets half the time, so FadeInOut(1.0) fades in over 0.5 s and then out over
		// 0.5 s.
		FadeIn( a_kTime / 2.0f );
	}
	
	private void SetAlpha( float a_fAlpha )
	{
		if( Img_BG == null ) { return; }
		
		UITexture kTexture = Img_BG.GetComponentInChildren<UITexture>();
		if( kTexture == null ) { return; }
		
		if( a_fAlpha < 0.0f ) { a_fAlpha = 0.0f; }
		if( a_fAlpha > 1.0f ) { a_fAlpha = 1.0f; }
		kTexture.alpha = a_fAlpha;
	}
}
