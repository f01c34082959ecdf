/*
 * Shows a pause dialog with continue, give-up and option buttons plus battle, stage and zone
 * labels. Show activates it, stores the three callbacks and uses a coroutine to delay routing the
 * global back-button delegate to OnContinueBtn. Each button handler runs its callback and then
 * plays a click sound, and does nothing when no callback was given. The label setters skip a
 * missing object or label without error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogPauseMenu : AfDialog
{
    public delegate void m_function();

    public GameObject AImg_BG;
    public GameObject AImg_BG2;
    public GameObject ABtnLabel_Continue;
    public GameObject ABtnLabel_GiveUp;
    public GameObject ABtnLabel_Option;
    public GameObject Label_BattleCount;
    public GameObject Label_StageName;
    public GameObject Label_ZoneName;

    m_function m_kContinueBtn;
    m_function m_kGiveUpBtn;
    m_function m_kOptionBtn;

    protected override void Init()
    {
        m_ObjUIList.Add(AImg_BG);
        m_ObjUIList.Add(AImg_BG2);                
        m_ObjUIList.Add(ABtnLabel_Continue);
        m_ObjUIList.Add(ABtnLabel_GiveUp);
        m_ObjUIList.Add(ABtnLabel_Option);
        m_ObjUIList.Add(Label_BattleCount);
        m_ObjUIList.Add(Label_StageName);
        m_ObjUIList.Add(Label_ZoneName);

        SetBtnLabel();
    }

    void SetBtnLabel()
    {
        // Each button is checked for a missing object or label, so an unassigned button keeps its
        // existing text instead of throwing.
        if (ABtnLabel_Continue != null)
        {
            UILabel kUIText = ABtnLabel_Continue.GetComponentInChildren<UILabel>();
            if (kUIText != null)
            {
                string kText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(97);
                kUIText.text = kText;
            }
        }

        if (ABtnLabel_GiveUp != null)
        {
            UILabel kUIText = ABtnLabel_GiveUp.GetComponentInChildren<UILabel>();
            if (kUIText != null)
            {
                string kText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(98);
                kUIText.text = kText;
            }
        }

        if (ABtnLabel_Option != null)
        {
            UILabel kUIText = ABtnLabel_Option.GetComponentInChildren<UILabel>();
            if (kUIText != null)
            {
                string kText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(69);
                kUIText.text = kText;
            }
        }
    }

    /// <summary>
    /// Every call replaces the callbacks. The coroutine clears the back-button delegate
    /// immediately, because StartCoroutine runs up to the first yield before returning.
    /// </summary>
    public void Show(m_function a_kContinueBtnDelegate, m_function a_kGiveUpBtnDelegate, m_function a_kOptionBtnDelegate)
    {
        SetActive(true);

        StartCoroutine(WaitSetAndroidBackBtnDelegate());

        m_kContinueBtn = a_kContinueBtnDelegate;
        m_kGiveUpBtn = a_kGiveUpBtnDelegate;
        m_kOptionBtn = a_kOptionBtnDelegate;       
    }

    /// <summary>
    /// Leaves the back-button delegate null for thirty end-of-frame waits, then points it at
    /// OnContinueBtn, so a back press inside that window is not routed to OnContinueBtn.
    /// </summary>
    IEnumerator WaitSetAndroidBackBtnDelegate()
    {
        AfGlobalData.Instance.m_kAndroidBackBtnDelegate = null;

        for (int i = 0; i < 30; ++i)//1프레임(Update)이 빠르기 때문에 사용중이던 버튼이 실행될 수 있는 가능성을 없앤다.
        {
            yield return new WaitForEndOfFrame();
        }

        AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnContinueBtn;
    }

    /// <summary>
    /// Restores the back-button routing immediately, without the delay that Show applies.
    /// </summary>
    public void SetAndroidBackBtnDelegate()
    {
        AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnContinueBtn;
    }

    public void Hide()
    {
        SetActive(false);
    }

    /// <summary>
    /// Builds the text as Battle current/max; for example, 3 and 10 give Battle 3/10.
    /// </summary>
    public void SetBattleCount(int a_iCurrCount, int a_iMaxCount)
    {
        if (Label_BattleCount == null)
            return;
        UILabel kText = Label_BattleCount.GetComponentInChildren<UILabel>();
        if (kText == null)
            return;

        string strText = "Battle " + a_iCurrCount.ToString();
        strText += "/";
        strText += a_iMaxCount.ToString();

        kText.text = strText;
    }

    public void SetZoneName(string a_kName)
    {
        if (Label_ZoneName == null)
            return;
        UILabel kText = Label_ZoneName.GetComponentInChildren<UILabel>();
        if (kText == null)
            return;

        kText.text = a_kName;
    }

    public void SetStageName(string a_kName)
    {
        if (Label_StageName == null)
            return;
        UILabel kText = Label_StageName.GetComponentInChildren<UILabel>();
        if (kText == null)
            return;

        kText.text = a_kName;
    }

    /// <summary>
    /// With no continue callback the press does nothing, not even the sound; otherwise the callback
    /// runs before the sound plays.
    /// </summary>
    void OnContinueBtn()
    {
        if (m_kContinueBtn == null)
            return;

        m_kContinueBtn();

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }

    /// <summary>
    /// Same pattern as OnContinueBtn, using the give-up callback.
    /// </summary>
    void OnGiveUpBtn()
    {
        if (m_kGiveUpBtn == null)
            return;

        m_kGiveUpBtn();

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }

    /// <summary>
    /// Same pattern again, using the option callback.
    /// </summary>
    void OnOptionBtn()
    {
        if (m_kOptionBtn == null)
            return;

        m_kOptionBtn();

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }
}
