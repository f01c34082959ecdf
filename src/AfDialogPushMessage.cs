/*
 * Shows queued text messages one at a time, each fading in, staying up for three seconds, then
 * fading out. OnFinishedAni switches between the two halves: after fade-in it starts the hold
 * timer, and after fade-out it frees the slot and shows the next message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogPushMessage : AfDialog
{
	public GameObject AImgLabel;

	/// <summary>
	/// True from a message's fade-in until its fade-out ends. While it is set, new messages only
	/// queue.
	/// </summary>
	bool m_bPlayAni = false;
	/// <summary>
	/// Tells OnFinishedAni whether the tween that just ended was the fade-in (true) or the fade-out
	/// (false).
	/// </summary>
	bool m_bShowAni = false;
	List<string> m_kPushMessage = new List<string>();
	
	public AfDialogPushMessage()
	{
	}
	
	protected override void Init()
	{
		m_ObjUIList.Add(AImgLabel);
	}
	
	public void AddPushMessage(string a_kPush)
	{
		m_kPushMessage.Add(a_kPush);
		
		ShowPushMessage();
	}
	
	
	void ShowPushMessage()
	{
		if (m_bPlayAni == true)
			return;
		
		if (m_kPushMessage.Count == 0)
			return;
		
		m_bPlayAni = true;
		m_bShowAni = true;
		
		AImgLabel.GetComponentInChildren<UILabel>().text = m_kPushMessage[0];
		AImgLabel.GetComponentInChildren<UITweener>().Play(true);
		
		// The message is removed only after it is shown, so the list stays first-in, first-out.
		m_kPushMessage.RemoveAt(0);
	}
	
	
	IEnumerator HidePushMessage()
	{
		yield return new WaitForSeconds(3.0f);
		
		m_bShowAni = false;
		AImgLabel.GetComponentInChildren<UITweener>().Play(false);
	}
	
	
	void OnFinishedAni()
	{
		if (m_bShowAni == true)
		{
			StartCoroutine(HidePushMessage());
		}
		else
		{
			m_bPlayAni = false;
			
			ShowPushMessage();
		}
	}
}
