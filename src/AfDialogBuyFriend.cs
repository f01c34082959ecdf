/*
 * Shows a purchase confirmation dialog with localized captions, an inventory count line, a
 * description and a before/after jewel line. The caller sets callbacks with SetBtnDelegate and
 * SetHideAniDelegate, fills the labels, then calls ShowAni. ShowAni and HideAni set m_bPlayAni,
 * which blocks both button handlers until OnFinishedAniGroup clears it. When a hide animation
 * finishes, the hide delegate runs. The cancel handler also becomes the global Android back-button
 * handler.
 */
using System;
using UnityEngine;

/** <summary>
* This class manage all functions about AfDialogBuyFriend.
*</summary>
*/
public class AfDialogBuyFriend : AfDialog
{
    public delegate void BtnFunc();

    public GameObject _aniGroup;
    public GameObject _btnOk;
    public GameObject _btnCancel;
    public GameObject _title;
    public GameObject _text;
    public GameObject _count;
    public GameObject _ok;
    public GameObject _cancel;
    public GameObject _jewel;

    /// <summary>
    /// Called from OnFinishedAniGroup only after a hide animation has finished; a finished show
    /// animation does not call it.
    /// </summary>
    private BtnFunc _HideAniDelegate = null;
    private BtnFunc _OkDelegate = null;
    private BtnFunc _CancelDelegate = null;
    /// <summary>
    /// True after ShowAni and false after HideAni, so OnFinishedAniGroup can tell which direction
    /// just ended.
    /// </summary>
    private bool _showAni = false;

    /// <summary>
    /// Input lock: ShowAni and HideAni set it and OnFinishedAniGroup clears it. While it is set,
    /// the OK and cancel handlers return without a sound or a callback.
    /// </summary>
    private bool m_bPlayAni = false;

	// Use this for initialization
	void Start ()
    {
        // Captions come from the global word table by numeric id and are written once, when Unity
        // calls Start.
        string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(139);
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
        // Overwrites the single global back-button slot, so the most recently configured dialog
        // receives Android back presses, and they pass through OnCancelBtn and its guards.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
        _OkDelegate = _okDelegate;
        _CancelDelegate = _cancelDelegate;
    }

    public void SetInventoryCount(int a_iCurrCout, int a_iMaxCount)
    {
        string kInevntory = string.Empty;
        // A count over capacity shows the current number in red: 12 and 10 give
        // "[ff0000]12[ffffff] / 10". Equal counts stay white, and the "[ffffff]" after the number
        // keeps " / 10" white.
        if (a_iCurrCout > a_iMaxCount)
        {
            //빨강
            kInevntory = "[ff0000]";
        }
        else
        {
            //하양 [ffffff]
            kInevntory = "[ffffff]";
        }
        kInevntory += a_iCurrCout.ToString();
        kInevntory += "[ffffff]";
        kInevntory += " / ";
        kInevntory += a_iMaxCount.ToString();
        _count.GetComponent<UILabel>().text = kInevntory;
    }

    public void SetDesc(int a_iJewelCount, int a_iInventoryCount)
    {
        string kFormat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10092);
        string kInevntory = string.Empty;
        // Fills the "1%" and "2%" placeholders of the string-table format; Replace substitutes
        // every occurrence.
        kInevntory = kFormat.Replace("1%", a_iJewelCount.ToString());
        kInevntory = kInevntory.Replace("2%", a_iInventoryCount.ToString());
        _text.GetComponent<UILabel>().text = kInevntory;
    }

    public void SetJewelCount(int a_iBeforCount, int a_iAfterCount)
    {
        // Only the after value is clamped: before 10 and after -5 display 10 and 0.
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

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (_OkDelegate != null)
        {
            _OkDelegate();
        }
    }

    private void OnCancelBtn()
    {
        // Checks the button object's own active flag, so a back press does nothing while the
        // cancel button is hidden.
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
