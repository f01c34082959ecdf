/*
 * Drives a dialog that shows one of two button sets. SetBtnGroup1Delegate wires the expansion,
 * sell and synthesis handlers, and SetBtnGroup2Delegate wires OK and cancel. SetBtnGroupType picks
 * which GameObject group is visible. The title and description can be set as raw text or built
 * from a string-table format, and Init fills the localized button captions. ShowAni and HideAni
 * lock every button handler through m_bPlayAni until OnFinishedAniGroup runs, and after a hide
 * that method calls the hide delegate.
 */
using System;
using UnityEngine;

/** <summary>
* This class manage all functions about AfDialogBuyInventory.
*</summary>
*/
public class AfDialogBuyInventory : AfDialog
{
    /// <summary>
    /// Selects the visible button group in SetBtnGroupType: e2Btn shows _BtnGroup1, and any other
    /// value shows _BtnGroup2.
    /// </summary>
    public enum eBtnType
    {
        e2Btn,
        e3Btn,
    }

    public delegate void BtnFunc();

    public GameObject _aniGroup;
    public GameObject _BtnGroup1;
    public GameObject _btnOk;
    public GameObject _btnCancel;

    public GameObject _BtnGroup2;
    public GameObject _btnExpansion;
    public GameObject _btnSell;
    public GameObject _btnSynthesis;

    public GameObject _title;
    public GameObject _text;
    public GameObject _count;
    public GameObject _ok;
    public GameObject _cancel;
    public GameObject _jewel;

    /// <summary>
    /// Runs from OnFinishedAniGroup only after a hide animation finishes.
    /// </summary>
    private BtnFunc _HideAniDelegate = null;
    private BtnFunc _OkDelegate = null;
    private BtnFunc _CancelDelegate = null;
    private BtnFunc _ExpansionDelegate = null;
    private BtnFunc _SellDelegate = null;
    private BtnFunc _SynthesisDelegate = null;
    private bool _showAni = false;

    /// <summary>
    /// ShowAni and HideAni set it and OnFinishedAniGroup clears it. Every one of the five button
    /// handlers returns early while it is true.
    /// </summary>
    private bool m_bPlayAni = false;

    protected override void Init()
    {
        // Captions are looked up by numeric id in the global word table when the inherited Init
        // runs. The OK and cancel text go on dedicated label objects; the other three go on a
        // label found under each button.
        string kOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
        string kCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
        string kExpansion = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(147);
        string kSell = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(149);
        string kSynthesis = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(148);
        _ok.GetComponent<UILabel>().text = kOk;
        _cancel.GetComponent<UILabel>().text = kCancel;
        _btnExpansion.GetComponentInChildren<UILabel>().text = kExpansion;
        _btnSell.GetComponentInChildren<UILabel>().text = kSell;
        _btnSynthesis.GetComponentInChildren<UILabel>().text = kSynthesis;
    }

    public void SetHideAniDelegate(BtnFunc _delegate)
    {
        _HideAniDelegate = _delegate;
    }

    /// <summary>
    /// Only stores the three handlers; unlike SetBtnGroup2Delegate it does not register a
    /// back-button handler.
    /// </summary>
    public void SetBtnGroup1Delegate(BtnFunc _Expansion, 
                                     BtnFunc _Sell,
                                     BtnFunc _Synthesis)
    {
        _ExpansionDelegate = _Expansion;
        _SellDelegate = _Sell;
        _SynthesisDelegate = _Synthesis;
    }

    public void SetBtnGroup2Delegate(BtnFunc _okDelegate, BtnFunc _cancelDelegate)
    {
        // Registers OnCancelBtn as the global back handler before storing the callbacks, so a back
        // press obeys the same active and animation checks as a tap.
        SetAndroidBackBtnDelegate();
        _OkDelegate = _okDelegate;
        _CancelDelegate = _cancelDelegate;
    }

    /// <summary>
    /// Public so a caller can re-register this dialog's cancel handler, replacing whichever dialog
    /// last claimed the single global slot.
    /// </summary>
    public void SetAndroidBackBtnDelegate()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
    }

    public void SetTitle(string a_kTitle)
    {
        _title.GetComponent<UILabel>().text = a_kTitle;
    }

    public void SetDesc(string a_kDesc)
    {
        _text.GetComponent<UILabel>().text = a_kDesc;
    }

    /// <summary>
    /// Builds the text from a string-table format, replacing every "1%" with the jewel count and
    /// every "2%" with the inventory count, then hands it to the string overload.
    /// </summary>
    public void SetDesc(int a_iJewelCount, int a_iInventoryCount)
    {
        string kFormat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10091);
        string kInevntory = string.Empty;
        kInevntory = kFormat.Replace("1%", a_iJewelCount.ToString());
        kInevntory = kInevntory.Replace("2%", a_iInventoryCount.ToString());
        SetDesc(kInevntory);
    }

    public void SetInventoryCount(int a_iCurrCout, int a_iMaxCount)
    {
        string kInevntory = string.Empty;
        // Current counts above the maximum are shown in red, e.g. 31 and 30 give
        // "[ff0000]31[ffffff] / 30". Equal or lower counts use white, and the trailing white tag
        // keeps " / 30" from taking the red.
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

    public void SetJewelCount(int a_iBeforCount, int a_iAfterCount)
    {
        // Clamps only the after value at zero; the before value is shown as passed.
        if (a_iAfterCount < 0)
        {
            a_iAfterCount = 0;
        }
        string kFormat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(252);
        string kJewel = kFormat.Replace("1%", a_iBeforCount.ToString());
        kJewel = kJewel.Replace("2%", a_iAfterCount.ToString());
        _jewel.GetComponentInChildren<UILabel>().text = kJewel;
    }

    public void SetBtnGroupType(eBtnType eType)
    {
        // Both groups are hidden first, so exactly one is active afterwards whatever was shown
        // before.
        _BtnGroup1.SetActive(false);
        _BtnGroup2.SetActive(false);

        if (eType == eBtnType.e2Btn)
        {
            _BtnGroup1.SetActive(true);
        }
        else
        {
            _BtnGroup2.SetActive(true);
        }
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
        // Releases the input lock in both directions; the hide delegate runs only when the last
        // call was HideAni.
        m_bPlayAni = false;
        // hide
        if (!_showAni && _HideAniDelegate != null)
        {
            _HideAniDelegate();
        }
    }

    #region btn group1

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
        // Tests the cancel button's own active flag, so back presses are ignored while it is
        // hidden.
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

    #endregion //btn group1

    #region btn group2

    /// <summary>
    /// The expansion, sell and synthesis handlers share one pattern: ignore input while animating,
    /// play the click sound, then call the stored delegate if one was set.
    /// </summary>
    private void OnExpansionBtn()
    {
        if (m_bPlayAni)
        {
            return;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (_ExpansionDelegate != null)
        {
            _ExpansionDelegate();
        }
    }

    private void OnSellBtn()
    {
        if (m_bPlayAni)
        {
            return;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (_SellDelegate != null)
        {
            _SellDelegate();
        }
    }

    private void OnSynthesisBtn()
    {
        if (m_bPlayAni)
        {
            return;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (_SynthesisDelegate != null)
        {
            _SynthesisDelegate();
        }
    }

    #endregion //btn group2
}
