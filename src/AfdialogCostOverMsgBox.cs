/*
 * Confirmation box with OK and Cancel buttons whose description and button texts come from the
 * output string and word tables. ShowPlayAni turns on the global shadow, fills the labels and
 * plays the tween forward. Either button plays the tween backward; once it ends, the dialog is
 * deactivated and the delegate for the pressed button runs. SetDoubleBtnDelegate must be called
 * before each use, because each delegate is cleared after it runs.
 */
using UnityEngine;

public class AfDialogCostOverMsgBox : AfDialog
{
    public delegate void BtnFunc();

    public GameObject AImg_BG;
    public GameObject Btn_Double;
    public GameObject ABtnLabel_Cancel;
    public GameObject ABtnLabel_Ok;
    /// <summary>
    /// Found once in Init; SetOkBtnLabel and SetCancelBtnLabel skip silently while these are still
    /// null.
    /// </summary>
    private UILabel m_kBtn_Ok;
    private UILabel m_kBtn_Cancel;
    public GameObject Label_Desc;
    private bool m_bShowAni;
    private BtnFunc m_kOkFunc = null;
    private BtnFunc m_kCancelFunc = null;
    /// <summary>
    /// Which button closed the box; read and cleared when the hide tween finishes.
    /// </summary>
    private bool m_bOkClick;
    private bool m_bCancelClick;

    protected override void Init()
    {
        m_ObjUIList.Add(AImg_BG);
        m_ObjUIList.Add(ABtnLabel_Cancel);
        m_ObjUIList.Add(ABtnLabel_Ok);
        m_ObjUIList.Add(Label_Desc);
        
		m_kBtn_Ok = ABtnLabel_Ok.GetComponentInChildren<UILabel> ();
        m_kBtn_Cancel = ABtnLabel_Cancel.GetComponentInChildren<UILabel>();
    }

    void SetLabel()
    {
        string strLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10253);
        Label_Desc.GetComponentInChildren<UILabel>().text = strLabel;

        string okString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
        m_kBtn_Ok.text = okString;

        string cancelLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
        m_kBtn_Cancel.text = cancelLabel;
    }

    /// <summary>
    /// Also clears both click flags, so a click left over from an earlier use cannot fire the new
    /// delegates.
    /// </summary>
    public void SetDoubleBtnDelegate(BtnFunc a_OkFunc, BtnFunc a_CancelFunc)
    {
        m_kOkFunc = a_OkFunc;
        m_bOkClick = false;
        m_kCancelFunc = a_CancelFunc;
        m_bCancelClick = false;
    }

    public void ShowPlayAni()
    {
		UITweener AniControler =  base.gameObject.GetComponent<UITweener>();
        if (AniControler == null)
        {
            return;
        }
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowAllShadow(true);
        // SetLabel runs on every show, so texts from SetOkBtnLabel, SetCancelBtnLabel or SetDesc
        // must be applied after ShowPlayAni or they are overwritten.
        SetLabel();
        AniControler.Play(true);
        m_bShowAni = true;
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false, 0f, 0f);
    }

    public void HidePlayAni()
    {
		UITweener AniControler =  base.gameObject.GetComponent<UITweener>();
        if (AniControler == null)
        {
            return;
        }
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowAllShadow(false);
        AniControler.Play(false);
        m_bShowAni = false;
    }

    public void SetOkBtnLabel( string a_kLabel )
    {
        if( m_kBtn_Ok == null )
        {
            return;
        }

        m_kBtn_Ok.text = a_kLabel;
    }

    public void SetCancelBtnLabel( string a_kLabel )
    {
        if( m_kBtn_Cancel == null )
        {
            return;
        }

        m_kBtn_Cancel.text = a_kLabel;
    }

    public void SetDesc( string a_kDesc )
    {
        if( Label_Desc == null )
        {
            return;
        }

        UILabel kLabel = Label_Desc.GetComponentInChildren<UILabel>();
        if( kLabel == null )
        {
            return;
        }

        kLabel.text = a_kDesc;
    }


    /// <summary>
    /// Acts only once m_bShowAni is false, so the end of the show tween is ignored. Each delegate
    /// is cleared before it is invoked, so it runs at most once per SetDoubleBtnDelegate.
    /// </summary>
    void OnFinishedhideAni()
    {
        if (m_bShowAni == false)
        {
            SetActive(false);
            BtnFunc kBtnFunc = null;
            if (m_bOkClick == true)
            {
                m_bOkClick = false;
                if (m_kOkFunc != null)
                {
                    kBtnFunc = m_kOkFunc;
                    m_kOkFunc = null;
                    kBtnFunc.Invoke();
                }
            }
            if (m_bCancelClick == true)
            {
                m_bCancelClick = false;
                if (m_kCancelFunc != null)
                {
                    kBtnFunc = m_kCancelFunc;
                    m_kCancelFunc = null;
                    kBtnFunc.Invoke();
                }
            }
        }
    }

    void OnDoubleOkBtn()
    {
        // Clicks are ignored unless the box is shown. Since HidePlayAni clears m_bShowAni, a
        // second click on either button during the hide tween does nothing, so only one click flag
        // gets set.
        if (m_bShowAni == false)
        {
            return;
        }
        HidePlayAni();
        m_bOkClick = true;
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
    }

    void OnDoubleCancelBtn()
    {
        if (m_bShowAni == false)
        {
            return;
        }
        HidePlayAni();
        m_bCancelClick = true;
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);
    }


}
