/*
 * Drives a coupon-code entry dialog. Init fills the title, button and description labels from the
 * text tables. ShowAni and HideAni slide two groups in or out with TweenPosition and toggle the
 * lobby buttons. When a slide ends, OnFinishedHideAni clears the busy flag and calls the show or
 * hide delegate, depending on which direction just played. While the busy flag is set, the back
 * and send buttons are ignored. Send reads the typed text from the edit box's label and passes it
 * to the registered string delegate.
 */
using UnityEngine;

public class AfDialogConponInput : AfDialog {
	public GameObject AniGroup1;
	public GameObject ABtn_Back;
	public GameObject AImgLabel_Title;
	public GameObject AniGroup2;
	public GameObject ABtnLabel_Ok;
	public GameObject AImg_CodeInPutBG;
	public GameObject EditBox_CodeInput;
	public GameObject Label_CodeInput_Desc;
	public GameObject Label_CodeInput_Title;

	public delegate void BtnFunc();
	public delegate void BtnFuncString(string a_kString);
	private BtnFunc				m_kShowAniDelegate		= null;
	private BtnFunc				m_kHideAniDelegate		= null;
	private BtnFunc				m_kBackBtnDelegate		= null;
	private BtnFuncString		m_kSendCodeBtnDelegate	= null;
	
	bool m_bShowAni = false;
	bool m_bPlayAni = false;

	protected override void Init() {
		SetLabel();
	}

	void SetLabel(){
		string kStr = "";
		
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(246);
		AImgLabel_Title.GetComponentInChildren<UILabel>().text = kStr;

		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(26);
		ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = kStr;

		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10184);
		Label_CodeInput_Desc.GetComponentInChildren<UILabel>().text = kStr;

		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(249);
		Label_CodeInput_Title.GetComponentInChildren<UILabel>().text = kStr;
	}
	
	public void ShowAniDelegates(BtnFunc a_kDelegate)
	{
		m_kShowAniDelegate = a_kDelegate;
	}
	
	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}
		
	public void BackBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kBackBtnDelegate = a_kDelegate;
	}

	public void SendCodeBtnDelegates(BtnFuncString a_kStringDelegate)
	{
		m_kSendCodeBtnDelegate = a_kStringDelegate;
	}

	public void ShowAni()
	{
		AniGroup1.GetComponent<TweenPosition>().Play(true);
		AniGroup2.GetComponent<TweenPosition>().Play(true);
		
		// Clears any previously typed code before the dialog slides in.
		EditBox_CodeInput.GetComponentInChildren<UILabel>().text = string.Empty;
		
		m_bShowAni = true;
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void HideAni()
	{
		AniGroup1.GetComponent<TweenPosition>().Play(false);
		AniGroup2.GetComponent<TweenPosition>().Play(false);
		
		m_bShowAni = false;
		// Marks an animation as running so that button presses are ignored until OnFinishedHideAni
		// clears the flag.
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
	}
	
	void OnFinishedHideAni()
	{		
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		// m_bShowAni tells which direction just finished, so the matching delegate runs.
		if(m_bShowAni)
		{	
			if(m_kShowAniDelegate != null)
				m_kShowAniDelegate();
		}
		else
		{
			if(m_kHideAniDelegate != null)
				m_kHideAniDelegate();
		}
	}

	void OnBackBtn()
	{
		if(m_bPlayAni)
			return;
		
		if(m_kBackBtnDelegate != null)
			m_kBackBtnDelegate();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false);
	}
	
	void OnSendCodeBtn()
	{
		if(m_bPlayAni)
			return;

		string kText = EditBox_CodeInput.GetComponentInChildren<UILabel>().text;
		// Called without a null check, so SendCodeBtnDelegates must be called before this button
		// can be pressed.
		m_kSendCodeBtnDelegate(kText);

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}
}
