/*
 * Drives a book-selection dialog with item and pet entries. Init registers the widgets and fills
 * the labels from the output word table. ShowAni and HideAni slide the title group and entry
 * buttons in or out, and OnFinishedAniGroup ends the busy state. The owner supplies callbacks for
 * hide completion, back and menu presses. Presses are ignored while an animation runs, and the
 * lobby button stays disabled until it finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogOptionBookMenu : AfDialog
{
    public delegate void Func();
    public delegate void FuncIndex(int a_iIndex);

    public GameObject AniGroup1;
    public GameObject AImgLabel_Title;
    public GameObject ABtn_Back;

    public GameObject AniGroup2;
    public GameObject ABtnLabel_ItemBook;
    public GameObject ABtnLabel_PetBook;
    public GameObject AImgLabel_ItemBookCount;
    public GameObject AImgLabel_PetBookCount;

    Func m_kHideAniDelegate;
    Func m_kBackBtnDelegate;
    FuncIndex m_kBtnDelegate;

    /// <summary>
    /// Entry buttons that slide with the title group; each must carry an AfTweenPosAniControl,
    /// because ShowAni and HideAni fetch it without a null check.
    /// </summary>
    List<GameObject> m_kAniList = new List<GameObject>();

    /// <summary>
    /// m_bShowAni records the direction of the last animation and m_bPlayAni whether one is still
    /// running; ShowAni and HideAni set both, and only OnFinishedAniGroup clears m_bPlayAni.
    /// </summary>
    bool m_bShowAni = false;
    bool m_bPlayAni = false;

    protected override void Init()
    {
        m_ObjUIList.Add(AImgLabel_Title);
        m_ObjUIList.Add(ABtn_Back);

        //Ani
        m_kAniList.Add(ABtnLabel_ItemBook);
        m_kAniList.Add(ABtnLabel_PetBook);

        for (int i = 0; i < m_kAniList.Count; i++)
        {
            m_ObjUIList.Add(m_kAniList[i]);
        }

        SetLabel();
    }

    void SetLabel()
    {
        string strPetBook = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(182);
        string strItemBook = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(183);
        string strTitle = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(179);

        AImgLabel_Title.GetComponentInChildren<UILabel>().text = strTitle;

        // Transform.Find looks up a direct child by name, so each book button needs a child named
        // exactly Btn_Lable; otherwise Find returns null and this line throws.
        ABtnLabel_PetBook.transform.Find("Btn_Lable").gameObject.GetComponent<UILabel>().text = strPetBook;
        ABtnLabel_ItemBook.transform.Find("Btn_Lable").gameObject.GetComponent<UILabel>().text = strItemBook;      
    }

    public void HideAniDelegates(Func a_kDelegate)
    {
        m_kHideAniDelegate = a_kDelegate;
    }

    public void BackBtnDelegates(Func a_kDelegate)
    {
        // Registers OnBackBtn as the global back-button delegate, so back presses routed through
        // it get the same guards as the dialog's own back button.
        AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;

        m_kBackBtnDelegate = a_kDelegate;
    }

    public void MenuBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kBtnDelegate = a_kDelegate;
    }

    /// <summary>
    /// A count of zero hides the badge, and any other count shows it with the text capped at 99+: a
    /// count of 42 shows 42, and 150 shows 99+.
    /// </summary>
    public void SetPetBookNewCount(int a_iCount)
    {
        if (a_iCount == 0)
        {
            AImgLabel_PetBookCount.SetActive(false);
        }
        else
        {
            AImgLabel_PetBookCount.SetActive(true);

            string strCount = string.Empty;

            if (a_iCount > 99)
            {
                strCount = "99+";
            }
            else
            {
                strCount = a_iCount.ToString();
            }

            AImgLabel_PetBookCount.GetComponentInChildren<UILabel>().text = strCount;
        }
    }

    /// <summary>
    /// Same rule as the pet badge, applied to the item badge.
    /// </summary>
    public void SetItemBookNewCount(int a_iCount)
    {
        if (a_iCount == 0)
        {
            AImgLabel_ItemBookCount.SetActive(false);
        }
        else
        {
            AImgLabel_ItemBookCount.SetActive(true);

            string strCount = string.Empty;

            if (a_iCount > 99)
            {
                strCount = "99+";
            }
            else
            {
                strCount = a_iCount.ToString();
            }

            AImgLabel_ItemBookCount.GetComponentInChildren<UILabel>().text = strCount;
        }
    }

    /// <summary>
    /// Starts the show tween on the title group and on each entry, and marks the dialog busy so
    /// OnBackBtn and OnMenuBtn ignore presses. It also disables the lobby button until
    /// OnFinishedAniGroup runs.
    /// </summary>
    public void ShowAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);

        for (int i = 0; i < m_kAniList.Count; i++)
        {
            m_kAniList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
        }

        m_bShowAni = true;
        m_bPlayAni = true;

        AfGlobalData.Instance.SetActiveLobbyBtn(false);
    }

    /// <summary>
    /// The reverse of ShowAni; because m_bShowAni ends false, the hide callback fires when the
    /// animation finishes.
    /// </summary>
    public void HideAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);

        for (int i = 0; i < m_kAniList.Count; i++)
        {
            m_kAniList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
        }

        m_bShowAni = false;
        m_bPlayAni = true;

        AfGlobalData.Instance.SetActiveLobbyBtn(false);
    }

    /// <summary>
    /// Clears the busy flag and re-enables the lobby button; it calls the hide callback only after
    /// a hide animation, so that callback never runs at the end of a show.
    /// </summary>
    void OnFinishedAniGroup()
    {
        m_bPlayAni = false;

        AfGlobalData.Instance.SetActiveLobbyBtn(true);

        if (m_bShowAni == false)
        {
            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }

    /// <summary>
    /// Ignored while the back button is inactive or an animation plays; the click sound plays even
    /// when no back callback is set.
    /// </summary>
    void OnBackBtn()
    {
        if (!ABtn_Back.activeSelf)
            return;

        if (m_bPlayAni)
            return;

        if (m_kBackBtnDelegate != null)
        {
            m_kBackBtnDelegate();
        }

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick);
    }

    /// <summary>
    /// Presses during an animation are dropped; otherwise the index goes unchanged to the menu
    /// callback.
    /// </summary>
    void OnMenuBtn(int a_iIndex)
    {
        if (m_bPlayAni)
            return;

        if (m_kBtnDelegate != null)
        {
            m_kBtnDelegate(a_iIndex);
        }

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }
}
