/*
 * Shows a full-screen loading overlay with input blocked while a server exchange is pending. Show
 * delays the visuals by a given wait so that quick exchanges never flash the overlay, and Hide can
 * hold a freshly shown overlay a little longer. The delayed show and the delayed hide run as
 * coroutines started by name, so each can cancel the other through StopCoroutine. Show2 and Hide2
 * do the same work at once, without coroutines. m_bShoAni records whether the overlay is meant to
 * be visible while the background tween plays.
 */
using UnityEngine;
using System.Collections;

public class AfDialogProtocolLoading : AfDialog
{
	public GameObject Img_BG;
	public GameObject Img_BG2;
	public GameObject AImg_LoadIngIcon;
	public GameObject UI_Label;
	
	/// <summary>
	/// Delay before the overlay's images appear, set by each Show call.
	/// </summary>
	float m_fWaitTime = 1.0f;
	/// <summary>
	/// Time.time at which the images last became visible, read by Hide.
	/// </summary>
	float m_fShowStartTime = 1.0f;
	/// <summary>
	/// Minimum time in seconds the overlay should stay up once visible before Hide may act at once.
	/// </summary>
	float m_fShowTime = 1.0f;
	bool m_bShoAni = false;
	
	public AfDialogProtocolLoading()
	{
	}
	
	protected override void Init()
	{
		m_ObjUIList.Add(Img_BG);
		m_ObjUIList.Add(Img_BG2);
		m_ObjUIList.Add(AImg_LoadIngIcon);
		m_ObjUIList.Add(UI_Label);
	}

	public void Show2()
	{
		// Input is only blocked when a "Global_UI" object exists in the scene.
		GameObject kObj = GameObject.Find("Global_UI");
		if (kObj != null)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);
		}
		
		SetActive(true);
		
		Img_BG.SetActive(true);
		Img_BG2.SetActive(true);
		AImg_LoadIngIcon.SetActive(true);
		UI_Label.SetActive(true);
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(169);
		UI_Label.GetComponentInChildren<UILabel>().text = kText;
		
		m_bShoAni = true;
		Img_BG.GetComponent<UITweener>().duration = 0.2f;
		Img_BG.GetComponent<UITweener>().Play(true);
		PlayIconAni();
	}
	
	public void Hide2()
	{
		m_bShoAni = false;
		Img_BG.GetComponent<UITweener>().duration = 0.1f;
		Img_BG.GetComponent<UITweener>().Play(false);
		SetActive(false);
		
		GameObject kObj = GameObject.Find("Global_UI");
		if (kObj != null)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
		}
	}

	public void Show(float a_fWaitTime)
	{
		GameObject kObj = GameObject.Find("Global_UI");
		if (kObj != null)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);
		}
		
		m_fWaitTime = a_fWaitTime;
		SetActive(true);
		
		Img_BG.SetActive(false);
		Img_BG2.SetActive(false);
		AImg_LoadIngIcon.SetActive(false);
		UI_Label.SetActive(false);
		
		// Cancels a pending delayed hide so it cannot close this new overlay. This works only
		// because WaitHide is started by name.
		StopCoroutine("WaitHide");
		StartCoroutine("WaitForShow");
	}

	
	/// <summary>
	/// A wait of zero or less skips the delay, so the images appear in the same frame.
	/// </summary>
	IEnumerator WaitForShow()
	{
		if (m_fWaitTime > float.Epsilon)
		{
			yield return new WaitForSeconds(m_fWaitTime);
		}
		
		// If Hide ran during the wait, a WaitHide started after Show may still be pending, and it
		// is cancelled here.
		StopCoroutine("WaitHide");
		
		m_fShowStartTime = Time.time;
		Img_BG.SetActive(true);
		Img_BG2.SetActive(true);
		AImg_LoadIngIcon.SetActive(true);
		UI_Label.SetActive(true);
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(169);
		UI_Label.GetComponentInChildren<UILabel>().text = kText;
		
		m_bShoAni = true;
		
		Img_BG.GetComponent<UITweener>().duration = 0.2f;
		Img_BG.GetComponent<UITweener>().Play(true);
		PlayIconAni();
	}
	
	
	public void Hide()
	{
		// Nothing to do when the dialog is already inactive.
		if (gameObject.activeSelf == false)
			return;
		
		// 관리지침이나 매우 짧은 시간에 끄고 켜고를 반복하던 서버통신 코드가 있었음
		// 버벅거림 해결을 위해 통신에 로딩 띄우는 시간을 늦추기 때문에 띄웠다가 한개에 답변이 서버통신 코드들의 답변이 다 들어와도 로딩이 꺼지지 않는 상황 방지
		if (Img_BG.activeSelf && m_fShowStartTime + m_fShowTime > Time.time)
		{
			// For example, if the images appeared at t=10.0 and Hide is called at t=10.3, then
			// 10.0 + 1.0 > 10.3, so the overlay stays up another 0.6 s.
			StartCoroutine("WaitHide", 0.6f);
		}
		else
		{
			StartCoroutine("WaitHide", 0.0f);
		}
	}

	IEnumerator WaitHide(float a_fWaitTime)
	{
		if (a_fWaitTime > float.Epsilon)
		{
			yield return new WaitForSeconds(a_fWaitTime);
		}
		
		// Stops a show that is still waiting, so the images do not appear after the overlay was
		// closed.
		StopCoroutine("WaitForShow");
		
		m_bShoAni = false;
		Img_BG.GetComponent<UITweener>().duration = 0.1f;
		Img_BG.GetComponent<UITweener>().Play(false);
		SetActive(false);
		
		GameObject kObj = GameObject.Find("Global_UI");
		if (kObj != null)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
		}
	}
	
	/// <summary>
	/// Deactivates only when no show has started since the hide tween began.
	/// </summary>
	void OnFinishedHideAni()
	{
		if (m_bShoAni == false)
		{
			SetActive(false);
		}
	}

	void PlayIconAni()
	{
		if (AImg_LoadIngIcon == null)
			return;
		
		UITweener kTween = AImg_LoadIngIcon.GetComponent<UITweener>();
		if (kTween == null)
			return;
		
		kTween.Play(true);
	}
}
