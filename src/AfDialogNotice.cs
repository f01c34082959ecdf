/*
 * Shows one notice, a subject and a body text, and slides its text and title groups in or out.
 * SetContents fills the two labels. ShowAni runs SetUp once for the title, makes OnBackBtn the
 * Android back handler and starts both tweens, and HideAni reverses them. Both calls set
 * m_bPlayAni and hide the lobby button until OnFinishedAni clears the flag and shows the lobby
 * button again. When that finish follows a hide, the delegate from SetFinishedHideAniDelegate
 * runs.
 */
using UnityEngine;

public class AfDialogNotice : AfDialog
{
    public delegate void Func();

    #region member var
    public GameObject AniGroupText; // AfTweenPosAniControl
    public GameObject AniGroupTitle; // AfTweenPosAniControl

    public GameObject _btnBack;
    public GameObject _subject;
    public GameObject _contents;
    public GameObject _title;
    #endregion

    // custom func
    private Func m_kFinishedAni = null;

    // set
    private bool m_bShowani = false;

	// get
    private bool m_bPlayAni = false;
	
	#region init
    public void SetUp()
    {
        // m_bSetUp makes the title lookup happen once, so repeated ShowAni calls do not read the
        // word table again.
        if (m_bSetUp == true)
            return;

        string sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(127);
        SetObjLabel(_title, sText);

        m_bSetUp = true;
    }

    public void SetFinishedHideAniDelegate(Func a_kFunc)
    {
        m_kFinishedAni = a_kFunc;
    }
	#endregion

    #region set
    // value
    public void SetContents(string subject, string contents)
    {
        // Formatting through "{0}" turns a null subject or contents into an empty label text.
        _subject.GetComponent<UILabel>().text = string.Format("{0}", subject);
        _contents.GetComponent<UILabel>().text = string.Format("{0}", contents);
    }

    // Visible
    public void ShowAni()
    {
        // This plain assignment replaces any earlier Android back handler in the global data, so
        // from this show on the back button reaches this dialog.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;

        SetUp();
        AniGroupText.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroupTitle.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        m_bShowani = true;

        m_bPlayAni = true;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }
    public void HideAni()
    {
        AniGroupText.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroupTitle.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        m_bShowani = false;

        m_bPlayAni = true;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }
    #endregion

    #region Btn Func
    private void OnFinishedAni()
    {
        m_bPlayAni = false;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        // m_bShowani false means the animation that just ended was a hide, so only then does the
        // caller's delegate run; a finished show only lifts the lock.
        if (m_bShowani == false)
        {
            // hide after do callback
            m_kFinishedAni();
        }
    }
    private void OnBackBtn()
    {
        // The back press does nothing while the back button object is inactive or a tween is still
        // running, so a hide cannot start in the middle of an animation.
        if (_btnBack.activeSelf == false)
            return;

        if (m_bPlayAni == true)
            return;

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);

        HideAni();
    }
    #endregion
}
