/*
 * Confirmation dialog for spending jewels, built around a before/after jewel line and a
 * caller-supplied description. Start sets default captions, SetTitle can override the title, and
 * SetJewelUseDesc fills a caller-given format with the count. ShowAni and HideAni play the
 * _aniGroup tweener and lock both buttons until OnFinishedAniGroup, which calls the hide delegate
 * after a hide. Both button handlers here run their callback before the click sound.
 */
using System;
using UnityEngine;

/** <summary>
* This class manage all functions about AfDialogBuyStamina.
*</summary>
*/
public class AfDialogBuyStamina : AfDialog
{
    public delegate void BtnFunc();

    public GameObject _aniGroup;
    public GameObject _btnOk;
    public GameObject _btnCancel;
    public GameObject _title;
    public GameObject _text;
    public GameObject _ok;
    public GameObject _cancel;
    public GameObject _jewel;

    private BtnFunc _HideAniDelegate = null;
    private BtnFunc _OkDelegate = null;
    private BtnFunc _CancelDelegate = null;
    private bool _showAni = false;

    private bool m_bPlayAni = false;

	// Use this for initialization
	void Start ()
    {
        string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(137);
        string kOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
        string kCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
        _title.GetComponent<UILabel>().text = kTitle;
        _ok.GetComponent<UILabel>().text = kOk;
        _cancel.GetComponent<UILabel>().text = kCancel;
	}

    public void SetHideAniDelegate(BtnFunc _delegate)
    {
        _HideAniDelegate = _delegate;
    }

    public void SetBtnDelegate(BtnFunc _okDelegate, BtnFunc _cancelDelegate)
    {
        // Claims the single global back-button slot, so Android back presses go through
        // OnCancelBtn.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
        _OkDelegate = _okDelegate;
        _CancelDelegate = _cancelDelegate;
    }

    /// <summary>
    /// Overrides the caption that Start sets; if this is called before Start runs, Start writes its
    /// default over it.
    /// </summary>
    public void SetTitle(string kTitle)
    {
        _title.GetComponent<UILabel>().text = kTitle;
    }

    public void SetJewelUseDesc(int a_iCount, string a_kDesc)
    {
        // The format comes from the caller rather than the string table; every "1%" is replaced
        // with the count.
        string kJewel = a_kDesc;
        kJewel = kJewel.Replace("1%", a_iCount.ToString());
        _text.GetComponent<UILabel>().text = kJewel;
    }

    public void SetJewelCount(int a_iBeforCount, int a_iAfterCount)
    {
        // Only the after value is clamped: before 3 and after -2 display 3 and 0.
        if (a_iAfterCount < 0)
        {
            a_iAfterCount = 0;
        }
        string kFormat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(252);
        string kJewel = kFormat.Replace("1%", a_iBeforCount.ToString());
        kJewel = kJewel.Replace("2%", a_iAfterCount.ToString());
        _jewel.GetComponentInChildren<UILabel>().text = kJewel;
    }

    public void ShowAni()
    {
        UITweener tween = _aniGroup.GetComponent<UITweener>();
        tween.Play(true);
        _showAni = true;
        m_bPlayAni = true;
    }

    public void HideAni()
    {
        UITweener tween = _aniGroup.GetComponent<UITweener>();
        tween.Play(false);
        _showAni = false;
        m_bPlayAni = true;
    }

    //ani finish
    private void OnFinishedAniGroup()
    {
        m_bPlayAni = false;
        // hide
        if (!_showAni && _HideAniDelegate != null)
        {
            _HideAniDelegate();
        }
    }

    private void OnOkBtn()
    {
        if (m_bPlayAni)
        {
            return;
        }

        // The callback runs before the click sound; the lock above stops taps while either
        // animation plays.
        if (_OkDelegate != null)
        {
            _OkDelegate();
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }

    private void OnCancelBtn()
    {
        // Back presses are ignored while the cancel button object is itself inactive.
        if (_btnCancel.activeSelf == false)
        {
            return;
        }

        if (m_bPlayAni)
        {
            return;
        }

        if (_CancelDelegate != null)
        {
            _CancelDelegate();
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }
}
