/*
 * Shows an account menu with user info and register buttons, a title and a back button. Init puts
 * the title, back button and both menu buttons into m_ObjUIList and keeps the menu buttons in
 * m_kAniList. ShowAni and HideAni walk that list to play each button's own tween along with the
 * title group. While m_bPlayAni is set, presses are blocked and the lobby button is hidden.
 * OnFinishedAniGroup clears the flag, shows the lobby button and, after a hide, runs the hide
 * delegate; back and menu presses go to delegates from the owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogOptionAccountMenu : AfDialog 
{
    public delegate void Func();
    public delegate void FuncIndex(int a_iIndex);

    #region member var
    public GameObject AniGroup1; // AfTweenPosAniControl
    public GameObject AImgLabel_Title;
    public GameObject ABtn_Back;
    
    public GameObject AniGroup2; // AfTweenPosAniControl
    public GameObject ABtnLabel_RegisterAccount;
    public GameObject ABtnLabel_UserInfo;
	#endregion
	
    // custom func
    private Func m_kHideAniDelegate;
    private Func m_kBackBtnDelegate;
    private FuncIndex m_kBtnDelegate;

    // set
    private bool m_bShowAni = false;

	// get
    private bool m_bPlayAni = false;
	/// <summary>
	/// Menu buttons that animate one by one; each one needs an AfTweenPosAniControl component for
	/// ShowAni and HideAni.
	/// </summary>
	private List<GameObject> m_kAniList = new List<GameObject>();

	#region init
    protected override void Init()
    {
        m_ObjUIList.Add(AImgLabel_Title);
        m_ObjUIList.Add(ABtn_Back);
		
		// The order of adding sets the order in which ShowAni and HideAni start the button tweens.
		m_kAniList.Add(ABtnLabel_UserInfo);
        m_kAniList.Add(ABtnLabel_RegisterAccount);

		for(int i=0; i<m_kAniList.Count; ++i)
		{
			m_ObjUIList.Add(m_kAniList[i]);
		}

        SetLabel();
    }
    private void SetLabel()
    {
        string sAccountuser = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(245);
		string sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(255);
		string sText2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(181);
		
		ABtnLabel_UserInfo.GetComponentInChildren<UILabel>().text = sAccountuser;
        ABtnLabel_RegisterAccount.GetComponentInChildren<UILabel>().text = sText;
        AImgLabel_Title.GetComponentInChildren<UILabel>().text = sText2;
    }

    public void HideAniDelegates(Func a_kDelegate)
    {
        m_kHideAniDelegate = a_kDelegate;
    }
    /// <summary>
    /// As in the option dialog, the Android back button is bound when the back delegate is set, not
    /// when the dialog is shown.
    /// </summary>
    public void BackBtnDelegates(Func a_kDelegate)
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
        m_kBackBtnDelegate = a_kDelegate;
    }
    public void MenuBtnDelegates( FuncIndex a_kDelegate)
    {
        m_kBtnDelegate = a_kDelegate;
    }
    #endregion

    #region set
    // Visible
    public void ShowAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		for(int i=0; i<m_kAniList.Count; ++i)
		{
        	AfTweenPosAniControl kAni = m_kAniList[i].GetComponent<AfTweenPosAniControl>();
        	kAni.PlayAni(true);
		}

        m_bShowAni = true;
        m_bPlayAni = true;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }
    public void HideAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);

		for(int i=0; i<m_kAniList.Count; ++i)
		{
        	AfTweenPosAniControl kAni = m_kAniList[i].GetComponent<AfTweenPosAniControl>();
        	kAni.PlayAni(false);
		}

        m_bShowAni = false;
        m_bPlayAni = true;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }
    #endregion

    #region Btn Func
    private void OnFinishedAniGroup()
    {
        m_bPlayAni = false;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        // The hide delegate is optional and runs only after a hide.
        if (m_bShowAni == false)
        {
            // hide after do callback
            if (m_kHideAniDelegate != null)
                m_kHideAniDelegate();
        }
    }
    /// <summary>
    /// Back does not hide this dialog itself; whether anything happens depends on the owner's
    /// delegate, and the sound plays after it.
    /// </summary>
    private void OnBackBtn()
    {
        if (ABtn_Back.activeSelf == false)
            return;

        if (m_bPlayAni == true)
            return;

        if (m_kBackBtnDelegate != null)
            m_kBackBtnDelegate();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);
    }
    /// <summary>
    /// a_iIndex goes unchanged to the menu delegate, and nothing here maps it to a particular
    /// button.
    /// </summary>
    private void OnMenuBtn(int a_iIndex)
    {
        if (m_bPlayAni == true)
            return;

        if (m_kBtnDelegate != null)
            m_kBtnDelegate(a_iIndex);

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }
    #endregion
}
