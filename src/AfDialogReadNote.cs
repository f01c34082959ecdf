/*
 * Drives a popup for reading a note. It has two button layouts: Btn_2 shows delete and ok, and
 * Btn_3 adds reply. SetBtnDelegate picks the layout by whether a reply callback is passed. Callers
 * fill the title and body, register callbacks, then call ShowAni or HideAni, which play this
 * object's UITweener forward or in reverse. While a tween runs, m_bPlayAni makes every button
 * handler return early. OnFinishedAniGroup clears that flag, re-enables the lobby buttons and,
 * after a hide, runs the hide callback.
 */
using UnityEngine;

public class AfDialogReadNote : AfDialog
{
	public delegate void BtnFunc();

	public GameObject Btn_2;
	public GameObject ABtnLabel_Delete_2Btn;
	public GameObject ABtnLabel_Ok_2Btn;
	public GameObject Btn_3;
	public GameObject ABtnLabel_Delete_3Btn;
	public GameObject ABtnLabel_Ok_3Btn;
	public GameObject ABtnLabel_Reply_3Btn;

	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject AImg_BG3;
	public GameObject Label_Desc;
	public GameObject Label_Title;

	BtnFunc m_kHideAniDelegate = null;
	BtnFunc m_kDeleteDelegate = null;	// 삭제
	BtnFunc m_kOkDelegate = null;		// 읽음 확인
	BtnFunc m_kReplyDelegate = null;	// 답장
	/// <summary>
	/// Direction of the last tween, so OnFinishedAniGroup can tell a finished show from a finished
	/// hide.
	/// </summary>
	bool m_bShowAni = false;
	/// <summary>
	/// True from ShowAni or HideAni until OnFinishedAniGroup; while set, delete, ok and reply
	/// presses are dropped.
	/// </summary>
	bool m_bPlayAni = false;

	/// <summary>
	/// Writes the localized words into all five labels across both layouts and activates each
	/// label, so whichever layout SetBtnDelegate leaves visible is already filled.
	/// </summary>
	void SetLabel()
	{
		string sDelete = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(161);
		string sOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
		string sReply = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(162);

		ABtnLabel_Delete_2Btn.SetActive(true);
		ABtnLabel_Delete_2Btn.GetComponentInChildren<UILabel>().text = sDelete;
		ABtnLabel_Ok_2Btn.SetActive(true);
		ABtnLabel_Ok_2Btn.GetComponentInChildren<UILabel>().text = sOK;

		ABtnLabel_Delete_3Btn.SetActive(true);
		ABtnLabel_Delete_3Btn.GetComponentInChildren<UILabel>().text = sDelete;
		ABtnLabel_Ok_3Btn.SetActive(true);
		ABtnLabel_Ok_3Btn.GetComponentInChildren<UILabel>().text = sOK;
		ABtnLabel_Reply_3Btn.SetActive(true);
		ABtnLabel_Reply_3Btn.GetComponentInChildren<UILabel>().text = sReply;
	}

	public void SetHideAniDelegate(BtnFunc a_kHideAni)
	{
		m_kHideAniDelegate = a_kHideAni;
	}

	public void SetBtnDelegate(BtnFunc a_kDelete, BtnFunc a_kOk, BtnFunc a_kReply)
	{
		// Both groups are activated before SetLabel because GetComponentInChildren skips inactive
		// objects, so a hidden group would yield no UILabel to write to.
		Btn_2.SetActive(true);
		Btn_3.SetActive(true);

		SetLabel();

		m_kDeleteDelegate = a_kDelete;
		m_kOkDelegate = a_kOk;
		m_kReplyDelegate = a_kReply;

		// The global back button is routed to OnOkBtn, so it acts like ok and is likewise ignored
		// while a tween plays.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnOkBtn);

		// A null reply callback selects the two-button layout, and any non-null one selects the
		// three-button layout.
		bool bReply = (a_kReply == null) ? true : false;
		Btn_2.SetActive(bReply);
		Btn_3.SetActive(!bReply);
	}

	public void SetFriendName(string a_kName)
	{
		Label_Title.GetComponentInChildren<UILabel>().text = a_kName;
	}

	public void SetDesc(string a_kDesc)
	{
		Label_Desc.GetComponentInChildren<UILabel>().text = a_kDesc;
	}

	public void ShowAni()
	{
		UITweener kTween = gameObject.GetComponent<UITweener>();
		kTween.Play(true);

		m_bShowAni = true;
		m_bPlayAni = true;

		// Lobby buttons stay disabled for the whole tween, in both directions; OnFinishedAniGroup
		// turns them back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void HideAni()
	{
		UITweener kTween = gameObject.GetComponent<UITweener>();
		kTween.Play(false);

		m_bShowAni = false;
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	/// <summary>
	/// Ends the animation state set by ShowAni or HideAni. It is not called from this class, and
	/// the hide callback fires only when the finished tween was a hide.
	/// </summary>
	void OnFinishedAniGroup()
	{
		m_bPlayAni = false;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		if( !m_bShowAni )
		{
			if( null != m_kHideAniDelegate )
			{
				m_kHideAniDelegate.Invoke();
			}
		}
	}

	/// <summary>
	/// Delete, ok and reply share one pattern: drop the press during a tween, otherwise play the
	/// click sound, then invoke the callback if one is set.
	/// </summary>
	void OnDeleteBtn()
	{
		if( m_bPlayAni )
		{
			return;
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);

		if( null != m_kDeleteDelegate )
		{
			m_kDeleteDelegate.Invoke();
		}
	}

	void OnOkBtn()
	{
		if( m_bPlayAni )
		{
			return;
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);

		if( null != m_kOkDelegate )
		{
			m_kOkDelegate.Invoke();
		}
	}

	void OnReplyBtn()
	{
		if( m_bPlayAni )
		{
			return;
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);

		if( null != m_kReplyDelegate )
		{
			m_kReplyDelegate.Invoke();
		}
	}

}
