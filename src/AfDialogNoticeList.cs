/*
 * Shows a paged list of notices whose row objects already exist as named children of _items. A
 * caller clears the rows with InitNotice, fills each visible row with SetNotice and writes the
 * page caption with SetPage. Each filled row's button gets the notice id, _afhome as its target
 * and OnClickNoticeFromList as its function name. ShowAni sets the labels up once, makes OnBackBtn
 * the Android back handler and locks input until OnFinishedAni, which runs the hide delegate only
 * after a hide.
 */
using UnityEngine;

public class AfDialogNoticeList : AfDialog
{
    public delegate void Func();

    #region member var
    public GameObject AniGroupNoticeList; // AfTweenPosAniControl
    public GameObject AniGroupTitle; // AfTweenPosAniControl

    public GameObject _afhome;
    public GameObject _items;
    public GameObject _btnBack;
    public GameObject _page;
    public GameObject _title;
    public GameObject _befor;
    public GameObject _next;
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
        if (m_bSetUp == true)
            return;

        SetLabel();

        m_bSetUp = true;
    }
    private void SetLabel()
    {
        // The title, previous and next captions come from fixed ids in the word table.
        string sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(127);
        SetObjLabel(_title, sText);

        sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(131);
        SetObjLabel(_befor, sText);

        sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(130);
        SetObjLabel(_next, sText);
    }
	public void InitNotice()
	{
		// Every row is turned off here, and SetNotice turns on only the rows it fills, so rows
		// left over from a fuller previous page stay hidden.
		foreach(Transform child in _items.transform)
		{
			child.gameObject.SetActive(false);
		}
	}
    public void SetFinishedHideAniDelegate(Func a_kFunc)
    {
        m_kFinishedAni = a_kFunc;
    }
	#endregion

    #region set
    // value
    public void SetNotice(int index, int notice_id, string subject, System.DateTime a_DateTime)
    {
        // Rows are found by name: index 3 looks up the child named "3 Item Notice", so the child
        // names must follow this pattern.
        string name = string.Format("{0} Item Notice", index);

        Transform t = _items.transform.FindChild(name);
        t.gameObject.SetActive(true);
        AfUIButtonMessage_Index button = t.GetComponent<AfUIButtonMessage_Index>();
        // A row without an AfUIButtonMessage_Index still gets its label text but has no notice
        // wired to it.
        if( button != null )
        {
            // The button stores the notice id rather than the row index.
            button.m_iIndex = notice_id;
            button.target = _afhome;
            button.functionName = "OnClickNoticeFromList";
        }      

        UILabel label = t.GetComponentInChildren<UILabel>();
        // Year, month and day are printed without zero padding and joined by dots, followed by two
        // spaces and the subject.
        label.text = string.Format("{0}.{1}.{2}  {3}", a_DateTime.Year, a_DateTime.Month, a_DateTime.Day, subject);
    }
    public void SetPage(int a_iCurrPage, int a_iMaxPage)
    {
        // Pages arrive zero-based and are shown one-based: a_iCurrPage 0 with a_iMaxPage 4 shows
        // "1 / 5", so a_iMaxPage is the last page index and not a page count.
        _page.GetComponent<UILabel>().text = string.Format("{0} / {1}", (a_iCurrPage + 1), (a_iMaxPage + 1));
    }

    // Visible
    public void ShowAni()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;

        SetUp();
        AniGroupNoticeList.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroupTitle.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        m_bShowani = true;

        m_bPlayAni = true;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }
    public void HideAni()
    {
        AniGroupNoticeList.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroupTitle.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        m_bShowani = false;

        // Hiding also sets the play flag, so back presses are ignored until the slide-out has
        // finished.
        m_bPlayAni = true;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }
    #endregion

    #region Btn Func
    private void OnFinishedAni()
    {
        m_bPlayAni = false;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        // The hide delegate runs only after a hide; a finished show just lifts the lock and brings
        // back the lobby button.
        if (m_bShowani == false)
        {
            // hide after do callback
            m_kFinishedAni();
        }
    }
    private void OnBackBtn()
    {
        if (_btnBack.activeSelf == false)
            return;

        if (m_bPlayAni == true)
            return;

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);

        HideAni();
    }
    #endregion
}
