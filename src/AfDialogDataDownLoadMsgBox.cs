/*
 * Shows a one-button notice before a data download, with texts taken from the Japanese string
 * table. Show plays the dialog's tween forward, and the OK button plays it backward. When that
 * backward tween finishes, the delegate from SetOkBtnDelegate runs and the dialog is deactivated.
 */
using UnityEngine;

public class AfDialogDataDownLoadMsgBox : AfDialog
{
    public delegate void BtnFunc();

    public GameObject AImg_BG;
    public GameObject ABtnLabel_Ok;
    public GameObject Label_Desc;
    private BtnFunc m_kOkBtn;

    private bool m_bShowAni = false;

    protected override void Init()
    {
        m_ObjUIList.Add(AImg_BG);
        m_ObjUIList.Add(ABtnLabel_Ok);
        m_ObjUIList.Add(Label_Desc);
        
    }

    public void SetLabel()
    {
        Label_Desc.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kDataDownLoadDesc;
        ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kDateDownOk;
    }

    public void SetOkBtnDelegate(BtnFunc a_OkFunc)
    {
        m_kOkBtn = a_OkFunc;
    }

    public void Show()
    {
        UITweener AniControler =  base.gameObject.GetComponent<UITweener>();
        if (AniControler == null)
        {
            return;
        }

        AniControler.Play(true);
        m_bShowAni = true;
    }

    public void Hide()
    {
		UITweener AniControler =  base.gameObject.GetComponent<UITweener>();
        if (AniControler == null)
        {
            return;
        }

        AniControler.Play(false);
        m_bShowAni = false;
    }

    /// <summary>
    /// m_bShowAni is false only after Hide, so the end of the show tween does not trigger the OK
    /// delegate. The delegate must be set before OK is pressed.
    /// </summary>
    void OnFinishedHideAni()
    {
        if (m_bShowAni == false)
        {
            m_kOkBtn();
            SetActive(false);
        }
    }

    void OnOkBtn()
    {
        Hide();
    }
}
