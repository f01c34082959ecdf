/*
 * Confirmation dialog for a jewel purchase. Start fills the title and OK/cancel captions from the
 * word table, SetJewelCount writes the amount into a string-table message, and SetBtnDelegate
 * supplies the callbacks. Unlike the sibling dialogs, ShowAni and HideAni play the tweener on the
 * dialog's own GameObject rather than on _aniGroup. Both buttons ignore input after either call
 * until OnFinishedAniGroup clears the lock, and that method calls the hide delegate after a hide.
 */
using System;
using UnityEngine;

/** <summary>
* This class manage all functions about AfDialogBuyJewel.
*</summary>
*/
public class AfDialogBuyJewel : AfDialog
{
    public delegate void BtnFunc();

    public GameObject _aniGroup;
    public GameObject _btnOk;
    public GameObject _btnCancel;
    public GameObject _title;
    public GameObject _text;
    public GameObject _ok;
    public GameObject _cancel;

    private BtnFunc _HideAniDelegate = null;
    private BtnFunc _OkDelegate = null;
    private BtnFunc _CancelDelegate = null;
    private bool _showAni = false;

    private bool m_bPlayAni = false;

	// Use this for initialization
	void Start ()
    {
        string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(136);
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
        // Replaces the single global back-button handler with this dialog's cancel handler, so
        // back presses obey the same guards as a tap.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
        _OkDelegate = _okDelegate;
        _CancelDelegate = _cancelDelegate;
    }

    public void SetJewelCount(int count)
    {
        string kInevntory = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10089);
        // Only the "1%" placeholder is filled, and each occurrence becomes the count.
        kInevntory = kInevntory.Replace("1%", count.ToString());
        _text.GetComponent<UILabel>().text = kInevntory;
    }

    public void ShowAni()
    {
        // Requires a UITweener on this same GameObject.
        UITweener tween = this.gameObject.GetComponent<UITweener>();
        tween.Play(true);
        _showAni = true;
        m_bPlayAni = true;
    }

    public void HideAni()
    {
        UITweener tween = this.gameObject.GetComponent<UITweener>();
        tween.Play(false);
        _showAni = false;
        m_bPlayAni = true;
    }

    //ani finish
    private void OnFinishedAniGroup()
    {
        // Cleared for both directions; the hide delegate fires only when HideAni started the
        // animation.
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

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (_OkDelegate != null)
        {
            _OkDelegate();
        }
    }

    private void OnCancelBtn()
    {
        if (_btnCancel.activeSelf == false)
        {
            return;
        }

        if (m_bPlayAni)
        {
            return;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (_CancelDelegate != null)
        {
            _CancelDelegate();
        }
    }
}
