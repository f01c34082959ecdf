/*
 * Fades the dialog through its TweenAlpha. FadeIn and FadeOut activate the dialog and tween alpha
 * from 0 to 1 or from 1 to 0 over the given seconds, naming the finish handler the tween calls.
 * FadeInOut halves its time and chains the two: the fade-in handler starts the fade-out, and the
 * fade-out handler deactivates the dialog. A single fade leaves the dialog active.
 */
using UnityEngine;
using ProtoBuf;

public class AfDialogFadeInOut : AfDialog
{
	public GameObject Img_BG;
	
	private bool m_bFadeInOut = false;
	private float m_fPlayTime = 0f;
	
	protected override void Init()
	{
		m_ObjUIList.Add(Img_BG);
	}
	
	public void FadeOut(float a_kTime)
	{
		SetActive(true);
		TweenAlpha kTwObj = gameObject.GetComponent<TweenAlpha>();
		if(kTwObj == null)
			return;
		
		kTwObj.Reset();
		kTwObj.from = 1.0f;
		kTwObj.to = 0f;
		kTwObj.duration = a_kTime;
		// The name must match the handler's spelling exactly, or the tween will not find it.
		kTwObj.callWhenFinished = "OnFinisehdFadeOut";
		kTwObj.Play(true);
	}
	
	public void FadeIn(float a_kTime)
	{
		SetActive(true);
		TweenAlpha kTwObj = gameObject.GetComponent<TweenAlpha>();
		if(kTwObj == null)
			return;
		
		kTwObj.Reset();
		kTwObj.from = 0f;
		kTwObj.to = 1.0f;
		kTwObj.duration = a_kTime;
		kTwObj.callWhenFinished = "OnFinisehdFadeIn";
		kTwObj.Play(true);
	}
	
	public void FadeInOut(float a_kTime)
	{
		m_bFadeInOut = true;
		// FadeInOut(2f) gives one second in and one second out.
		m_fPlayTime = a_kTime/2f;
		
		FadeIn(m_fPlayTime);
	}
	
	private void SetAlpha(float a_fAlpha)
	{
		if(Img_BG == null)
			return;
		
		UITexture kTexObj = Img_BG.GetComponentInChildren<UITexture>();
		if(kTexObj == null)
			return;
		
		if(a_fAlpha < 0f)
			a_fAlpha = 0f;
		
		if(a_fAlpha > 1f)
			a_fAlpha = 1f;
		
		kTexObj.alpha = a_fAlpha;
	}
	
	private void OnFinisehdFadeIn()
	{
		if(m_bFadeInOut == true)
			FadeOut(m_fPlayTime);
	}
	
	private void OnFinisehdFadeOut()
	{
		if(m_bFadeInOut == true)
		{
			m_bFadeInOut = false;
			SetActive(false);
		}
	}
}
