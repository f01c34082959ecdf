/*
 * Shows a panel that slides in through AniGroup1's position animation, then scrolls a text from
 * AfSNSMsg across AImgLabel_SNS in an endless loop. After a show finishes, onFinishedDialogAni
 * activates the label, starts the AfSNSMsg sending and launches PlaySNSAni_1. Each tween's finish
 * callback starts the next coroutine, so PlaySNSAni_1 and PlaySNSAni_2 alternate until a finished
 * hide stops all coroutines, disables the tween and stops the sending.
 */
using UnityEngine;
using System.Collections;

public class AfDialogSNSMsg : AfDialog {

	public GameObject AniGroup1;
	public GameObject AImgLabel_SNS;

	/// <summary>
	/// Set by ShowAni and cleared by HideAni, so onFinishedDialogAni knows which animation ended.
	/// </summary>
	bool m_bShow = false;

	protected override void Init()
	{

	}

	/// <summary>
	/// Leaves the text unchanged when the label object is missing or inactive.
	/// </summary>
	void SetSNSMsg()
	{
		if( null == AImgLabel_SNS)
		{
			return;
		}
		
		if( !AImgLabel_SNS.activeSelf)
		{
			return;
		}

		string sMsg = MonoSingletonPersistent<AfSNSMsg>.Instance.GetSNSMsg();
		
		AImgLabel_SNS.GetComponentInChildren<UILabel>().text = sMsg;
	}

	public void ShowAni()
	{
		if( null == AniGroup1 )
		{
			return;
		}

		SetSNSMsg();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		// The label is hidden while the panel slides in and only reappears once the show animation
		// finishes.
		AImgLabel_SNS.SetActive(false);
		m_bShow = true;
	}

	public void HideAni()
	{
		if( null == AniGroup1 )
		{
			return;
		}

		m_bShow = false;
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
	}

	void onFinishedDialogAni()
	{
		if(m_bShow)
		{
			AImgLabel_SNS.SetActive(true);
			MonoSingletonPersistent<AfSNSMsg>.Instance.StartSendSNSList();
			StartCoroutine(PlaySNSAni_1(0f));
		}
		else
		{
			// Stopping coroutines cancels any pending wait in PlaySNSAni_1 or PlaySNSAni_2, so the
			// scroll loop cannot restart after a hide.
			StopAllCoroutines();
			TweenPosition kTween = AImgLabel_SNS.GetComponentInChildren<TweenPosition>();
			if( null != kTween )
			{
				kTween.enabled = false;
			}
			MonoSingletonPersistent<AfSNSMsg>.Instance.StopSendSNSList();
		}
	}

	/// <summary>
	/// First leg: refreshes the text, then slides the label from x 320 to x -310 in 0.3 seconds.
	/// Its finish callback chains to PlaySNSAni_2.
	/// </summary>
	IEnumerator PlaySNSAni_1(float _fWaitTime)
	{
		yield return new WaitForSeconds(_fWaitTime);

		SetSNSMsg();

		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().Reset();
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().from = new Vector3( 320f, -3f, 0f);
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().to = new Vector3( -310f, -3f, 0f);
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().duration = 0.3f;
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().callWhenFinished = "OnFinishedSNSAni_1";
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().Play(true);
	}

	void OnFinishedSNSAni_1()
	{
		StartCoroutine(PlaySNSAni_2());
	}

	IEnumerator PlaySNSAni_2()
	{
		yield return new WaitForSeconds(1f);

		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().Reset();

		UILabel kLabel = AImgLabel_SNS.GetComponentInChildren<UILabel>();
		// Text width is relativeSize.x times font size, plus a 30 margin. For example, 10 × 20 +
		// 30 = 230; at scale 1 the target x is -(230 + 640) = -870, and the duration is 230 / 640
		// × 10 ≈ 3.6 seconds, so longer text scrolls for longer.
		float fWidth = kLabel.relativeSize.x * kLabel.font.size;

		fWidth += 30f;

		Vector3 v3Scale = gameObject.transform.localScale;

		float fPos_x = ( fWidth + 640f * v3Scale.x ) * -1f;

		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().from = new Vector3( -310f, -3f, 0f);
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().to = new Vector3( fPos_x, -3f, 0f);
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().duration = (fWidth / 640f) * 10f;
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().callWhenFinished = "OnFinishedSNSAni_2";
		AImgLabel_SNS.GetComponentInChildren<TweenPosition>().Play(true);
	}

	void OnFinishedSNSAni_2()
	{
		// Restarts the loop with a one-second pause before the next slide-in.
		StartCoroutine(PlaySNSAni_1(1f));
	}
}
