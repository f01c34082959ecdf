/*
 * Shows an account registration form with mail and password inputs, a register button and a web
 * page button. Init fills the title, button and description texts from the word and string tables.
 * ShowAni takes the Android back handler, slides both groups in and empties the inputs, and
 * HideAni slides them out. Both set a play lock that blocks back, register and web page presses
 * until OnFinishedDialogAni clears it and, after a hide, calls the hide delegate. The register
 * press hands the typed mail and password to the account delegate.
 */
using UnityEngine;

public class AfDialogOptionAccount : AfDialog
{
    public delegate void BtnFunc();
    public delegate void BtnFuncString(string a_kMail, string a_kPass);

    #region member var
    public GameObject AniGroup1; // AfTweenPosAniControl
    public GameObject ABtn_Back;
    public GameObject AImgLabel_Title;

    public GameObject AniGroup2; // AfTweenPosAniControl
    public GameObject ABtnLabel_RegisterAccount;
    public GameObject ABtnLabel_WebPage;
    public GameObject AImg_BG2;
    public GameObject EditBox_Mail;
    public GameObject EditBox_Pass;
    public GameObject Label_Desc1;
    public GameObject Label_Desc2;
    public GameObject Label_Desc3;
    public GameObject Label_Desc4;
    public GameObject Label_Desc5;
    #endregion

    // custom func
    private BtnFunc m_kHideAniDelegate;
    private BtnFuncString m_kAccountDelegate;

    // set
    private bool m_bShowAni = false;

	// get
    private bool m_bPlayAni = false;

	#region init
    protected override void Init()
    {
        SetLabel();
    }
    public void SetLabel()
    {
        string sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(255);
        AImgLabel_Title.GetComponentInChildren<UILabel>().text = sText;

        // The register button reuses the title text, word 255.
        ABtnLabel_RegisterAccount.GetComponentInChildren<UILabel>().text = sText;

        sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(257);
        ABtnLabel_WebPage.GetComponentInChildren<UILabel>().text = sText;

		// The description lines come from the string table, a different table from the word table
		// used above.
		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10213);
		Label_Desc1.GetComponentInChildren<UILabel>().text = sText;

		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10214);
		Label_Desc2.GetComponentInChildren<UILabel>().text = sText;

		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10215);
		Label_Desc3.GetComponentInChildren<UILabel>().text = sText;

		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10216);
		Label_Desc4.GetComponentInChildren<UILabel>().text = sText;

		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10218);
		Label_Desc5.GetComponentInChildren<UILabel>().text = sText;
    }

    public void SetHideAniDelegate(BtnFunc a_kDelegate)
    {
        m_kHideAniDelegate = a_kDelegate;
    }
    public void SetAccountDelegate(BtnFuncString a_kDelegate)
    {
        m_kAccountDelegate = a_kDelegate;
    }
	#endregion

    #region set
    // Visible
    public void ShowAni()
    {
        // This plain assignment replaces any earlier Android back handler each time the form is
        // shown.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        
        // The input texts are cleared on every show, so earlier mail and password input does not
        // carry over.
        EditBox_Mail.GetComponentInChildren<UIInput>().text = string.Empty;
        EditBox_Pass.GetComponentInChildren<UIInput>().text = string.Empty;

        m_bShowAni = true;

        m_bPlayAni = true;
    }
    public void HideAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        m_bShowAni = false;

        m_bPlayAni = true;
    }
    #endregion

    #region Btn Func
    /// <summary>
    /// The hide delegate is optional and runs only when the animation that ended was a hide.
    /// </summary>
    private void OnFinishedDialogAni()
    {
        m_bPlayAni = false;

        if (m_bShowAni == false)
        {
            // hide after do callback
            if (m_kHideAniDelegate != null)
                m_kHideAniDelegate();
        }
    }
    /// <summary>
    /// Unlike the option dialogs, back here hides this dialog itself, and the sound plays only when
    /// the press is accepted.
    /// </summary>
    private void OnBackBtn()
    {
        if (ABtn_Back.activeSelf == false)
            return;

        if (m_bPlayAni == true)
            return;

        HideAni();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);
    }
	private void OnAccountBtn()
	{
        if (m_bPlayAni == true)
            return;

        // If either input object is missing, the press ends silently before the sound.
        if (EditBox_Mail == null || EditBox_Pass == null)
            return;

		if(m_kAccountDelegate != null)
        {
            // The mail and password are read from the input boxes and passed as they
            // are, even when empty.
            string strMail = EditBox_Mail.GetComponentInChildren<UIInput>().text;
            string strPass = EditBox_Pass.GetComponentInChildren<UIInput>().text;
			m_kAccountDelegate(strMail, strPass);
        }

        // The click sound plays even when no account delegate is set.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
    private void OnWebPageBtn()
    {
        if (m_bPlayAni == true)
            return;

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        // The web page opens through the global UI's web view and is blocked only by the play
        // lock.
        MonoSingletonPersistent<AfGlobalUI>.Instance.m_webView.ShowGarrezaAccount();
    }
    #endregion
}
