/*
 * Drives an options dialog with four on/off switches (BGM, FX, Push, Element) and a back button.
 * The dialog never changes a setting by itself. Clicks and horizontal drags pass the requested
 * state to the matching BoolFunc delegate. The shown buttons and the m_b...On flags change only
 * through SetBGM, SetFX, SetPush and SetElement, and later presses read those flags. Init
 * registers labels and backgrounds in m_ObjUIList and fills their texts. ShowAni and HideAni slide
 * both groups and block back presses until OnFinishedHideAni, which runs the optional hide
 * delegate after a hide.
 */
using UnityEngine;

public class AfDialogOption : AfDialog
{
    public delegate void Func();
	public delegate void BoolFunc(bool a_bOn);
    /// <summary>
    /// Result of GetDragType: eNone for a horizontal move shorter than 50 pixels, eLeft or eRight
    /// for the direction of a longer one.
    /// </summary>
    private enum eDragType
    {
        eNone = 0,
        eLeft,
        eRight
    }

    #region member var
    public GameObject AniGroup1; // AfTweenPosAniControl
    public GameObject ABtn_Back;
    public GameObject AImgLabel_Title;

    public GameObject AniGroup2; // AfTweenPosAniControl
    public GameObject AImg_BG;
    public GameObject AImg_BtnBG_1;
    public GameObject AImg_BtnBG_2;
    public GameObject AImg_BtnBG_3;
    public GameObject AImg_BtnBG_5;
    public GameObject ABtnLabel_BGMOff;
    public GameObject ABtn_BGMOff;
    public GameObject ABtnLabel_BGMOn;
    public GameObject ABtn_BGMOn;
    public GameObject ABtnLabel_FXOff;
    public GameObject ABtn_FXOff;
    public GameObject ABtnLabel_FXOn;
    public GameObject ABtn_FXOn;
    public GameObject ABtnLabel_PushOff;
    public GameObject ABtn_PushOff;
    public GameObject ABtnLabel_PushOn;
    public GameObject ABtn_PushOn;
    public GameObject ABtnLabel_ElementOff;
    public GameObject ABtn_ElementOff;
    public GameObject ABtnLabel_ElementOn;
    public GameObject ABtn_ElementOn;

    public GameObject Label_BGM;
    public GameObject Label_FX;
    public GameObject Label_Push;
	public GameObject Label_Element;
    #endregion

    // custom func
    private Func m_kHideAni = null;
    private Func m_kBackBtn = null;
	/// <summary>
	/// Each switch delegate gets the state the user asks for, which is the opposite of the stored
	/// flag for that switch.
	/// </summary>
	private BoolFunc m_kBtn_BGM = null;
	private BoolFunc m_kBtn_FX = null;
	private BoolFunc m_kBtn_Push = null;
	private BoolFunc m_kBtn_Element = null;

    // set
    private bool m_bShowAni = false;

	// get
    private bool m_bPlayAni = false;
    /// <summary>
    /// These hold the last values given to the Set methods, and the click and release handlers work
    /// out the requested state from them.
    /// </summary>
    private bool m_bBGMOn = false;
    private bool m_bFXOn = false;
    private bool m_bPushOn = false;
    private bool m_bElementOn = false;

	#region init
    /// <summary>
    /// Labels and backgrounds go into the base class's m_ObjUIList, but the on/off button objects
    /// do not; only their label objects are added.
    /// </summary>
    protected override void Init()
    {
        m_ObjUIList.Add(ABtn_Back);
        m_ObjUIList.Add(AImgLabel_Title);

        m_ObjUIList.Add(AImg_BG);
        m_ObjUIList.Add(AImg_BtnBG_1);
        m_ObjUIList.Add(AImg_BtnBG_2);
        m_ObjUIList.Add(AImg_BtnBG_3);
        m_ObjUIList.Add(AImg_BtnBG_5);
        m_ObjUIList.Add(Label_BGM);
        m_ObjUIList.Add(Label_FX);
        m_ObjUIList.Add(Label_Push);
		m_ObjUIList.Add(Label_Element);
        m_ObjUIList.Add(ABtnLabel_BGMOff);
        m_ObjUIList.Add(ABtnLabel_BGMOn);
        m_ObjUIList.Add(ABtnLabel_FXOff);
        m_ObjUIList.Add(ABtnLabel_FXOn);
        m_ObjUIList.Add(ABtnLabel_PushOff);
        m_ObjUIList.Add(ABtnLabel_PushOn);
        m_ObjUIList.Add(ABtnLabel_ElementOff);
        m_ObjUIList.Add(ABtnLabel_ElementOn);

        SetLabel();
    }
    /// <summary>
    /// The four switch captions and the title come from fixed ids in the word table.
    /// </summary>
    private void SetLabel()
    {
        string sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(172);
        string sText2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(173);
        string sText3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(174);
        string sText4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(251);
        
        Label_BGM.GetComponentInChildren<UILabel>().text = sText;
        Label_FX.GetComponentInChildren<UILabel>().text = sText2;
        Label_Push.GetComponentInChildren<UILabel>().text = sText3;
        Label_Element.GetComponentInChildren<UILabel>().text = sText4;

        // Title Label
        sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(69);

        AImgLabel_Title.GetComponentInChildren<UILabel>().text = sText;
    }
	/// <summary>
	/// The hide delegate is optional, and OnFinishedHideAni skips it when it is null.
	/// </summary>
	public void HideAniDelegates(Func a_kDelegate)
	{
		m_kHideAni = a_kDelegate;
	}
    /// <summary>
    /// Setting the back delegate is also what routes the Android back button to this dialog,
    /// because ShowAni does not register it here.
    /// </summary>
    public void BackBtnDelegates(Func a_kDelegate)
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
        m_kBackBtn = a_kDelegate;
    }
	public void BGMBtnDelegates(BoolFunc a_kDelegate)
	{
		m_kBtn_BGM = a_kDelegate;
	}
	public void FxBtnDelegates(BoolFunc a_kDelegate)
	{
		m_kBtn_FX = a_kDelegate;	
	}
    public void PushBtnDelegates(BoolFunc a_kDelegate)
    {
        m_kBtn_Push = a_kDelegate;
    }
	public void ElementBtnDelegates(BoolFunc a_kDelegate)
	{
		m_kBtn_Element = a_kDelegate;
	}
	#endregion

    #region set
    // Visible
    public void ShowAni()
    {
        // Unlike the notice dialogs, showing and hiding leave the lobby button untouched.
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        m_bShowAni = true;

        m_bPlayAni = true;
    }
    public void HideAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        m_bShowAni = false;

        m_bPlayAni = true;
    }
	/// <summary>
	/// The flag is stored first, and after the if/else exactly one of the two button objects is
	/// active; the next click then asks for the opposite of a_bOn.
	/// </summary>
	public void SetBGM( bool a_bOn )
	{
        m_bBGMOn = a_bOn;

		if(a_bOn)
		{
			ABtn_BGMOn.SetActive(true);
			ABtn_BGMOff.SetActive(false);
		}
		else
		{
			ABtn_BGMOff.SetActive(true);
			ABtn_BGMOn.SetActive(false);
		}
	}
    public void SetFX(bool a_bOn)
    {
        m_bFXOn = a_bOn;

        if (a_bOn)
        {
            ABtn_FXOn.SetActive(true);
            ABtn_FXOff.SetActive(false);
        }
        else
        {
            ABtn_FXOff.SetActive(true);
            ABtn_FXOn.SetActive(false);
        }
    }
    public void SetPush(bool a_bOn)
    {
        m_bPushOn = a_bOn;

        if (a_bOn)
        {
            ABtn_PushOn.SetActive(true);
            ABtn_PushOff.SetActive(false);
        }
        else
        {
            ABtn_PushOff.SetActive(true);
            ABtn_PushOn.SetActive(false);
        }
    }
	public void SetElement(bool a_bOn)
	{
        m_bElementOn = a_bOn;

		if(a_bOn)
		{
			ABtn_ElementOn.SetActive(true);
			ABtn_ElementOff.SetActive(false);
		}
		else
		{
			ABtn_ElementOff.SetActive(true);
			ABtn_ElementOn.SetActive(false);
		}
	}
    #endregion

    #region Btn Func
    private void OnFinishedHideAni()
    {
        m_bPlayAni = false;

        // The optional hide delegate runs only after a hide; a finished show just lifts the lock.
        if (m_bShowAni == false)
        {
            // hide after do callback
            if (m_kHideAni != null)
		        m_kHideAni();
        }
    }
	private void OnBackBtn()
	{
        // The sound plays before the lock check, so a back press during a tween is heard but does
        // nothing else.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);

        if (m_bPlayAni == true)
            return;

		if(m_kBackBtn != null)
			m_kBackBtn();
	}
	/// <summary>
	/// A press only records where the pointer went down, and the release handler makes the
	/// decision.
	/// </summary>
	private void OnBGMPress()
	{
        m_v2PressPos = Input.mousePosition;
	}
  	/// <summary>
  	/// On release a drag can only ask for a change in its own direction: a left drag asks for on
  	/// only when BGM is off, and a right drag asks for off only when it is on. For example, a press
  	/// at x 300 and a release at x 220 is an 80-pixel left drag, so with BGM off the delegate gets
  	/// true. Moves under 50 pixels do nothing here.
  	/// </summary>
  	private void OnBGMRelease()
	{
        eDragType kDragType = GetDragType();

		if(kDragType == eDragType.eLeft)
		{
			if(m_bBGMOn == false)
			{
				if(m_kBtn_BGM != null)
					m_kBtn_BGM(!m_bBGMOn);
			}
		}
		else if( kDragType == eDragType.eRight)
		{
			if(m_bBGMOn)
			{
				if(m_kBtn_BGM != null)
					m_kBtn_BGM(!m_bBGMOn);
			}
		}
	}
	/// <summary>
	/// A click always flips the state, so with m_bBGMOn true the delegate gets false; the play lock
	/// is not checked for switches.
	/// </summary>
	private void OnBGMClick()
	{
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

		if(m_kBtn_BGM != null)
			m_kBtn_BGM(!m_bBGMOn);
	}
	private void OnFXPress()
	{
        m_v2PressPos = Input.mousePosition;
	}
  	/// <summary>
  	/// This follows the same drag rule as OnBGMRelease, using the FX flag and delegate.
  	/// </summary>
  	private void OnFxRelease()
	{
        eDragType kDragType = GetDragType();

		if(kDragType == eDragType.eLeft)
		{
			if(m_bFXOn == false)
			{
				if(m_kBtn_FX != null)
					m_kBtn_FX(!m_bFXOn);
			}
		}
		else if( kDragType == eDragType.eRight)
		{
			if(m_bFXOn)
			{
				if(m_kBtn_FX != null)
					m_kBtn_FX(!m_bFXOn);
			}
		}
	}
	/// <summary>
	/// A click flips FX the same way OnBGMClick flips BGM.
	/// </summary>
	private void OnFxClick()
	{
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (m_kBtn_FX != null)
			m_kBtn_FX(!m_bFXOn);
	}
	private void OnElementPress()
	{
        m_v2PressPos = Input.mousePosition;
	}
  	/// <summary>
  	/// This follows the same drag rule as OnBGMRelease, using the Element flag and delegate.
  	/// </summary>
  	private void OnElementRelease()
	{
        eDragType kDragType = GetDragType();

		if(kDragType == eDragType.eLeft)
		{
			if(m_bElementOn == false)
			{
				if(m_kBtn_Element != null)
					m_kBtn_Element(!m_bElementOn);
			}
		}
		else if( kDragType == eDragType.eRight)
		{
			if(m_bElementOn)
			{
				if(m_kBtn_Element != null)
					m_kBtn_Element(!m_bElementOn);
			}
		}
	}
	private void OnElementClick()
	{
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (m_kBtn_Element != null)
			m_kBtn_Element(!m_bElementOn);
	}
    private void OnPushPress()
    {
        m_v2PressPos = Input.mousePosition;
    }
    /// <summary>
    /// This follows the same drag rule as OnBGMRelease, using the Push flag and delegate.
    /// </summary>
    private void OnPushRelease()
    {
        eDragType kDragType = GetDragType();

        if (kDragType == eDragType.eLeft)
        {
            if (m_bPushOn == false)
            {
                if (m_kBtn_Push != null)
                    m_kBtn_Push(!m_bPushOn);
            }
        }
        else if (kDragType == eDragType.eRight)
        {
            if (m_bPushOn)
            {
                if (m_kBtn_Push != null)
                    m_kBtn_Push(!m_bPushOn);
            }
        }
    }
    private void OnPushClick()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (m_kBtn_Push != null)
            m_kBtn_Push(!m_bPushOn);
    }

    // Drag
    private Vector2 m_v2PressPos = Vector2.zero;
    /// <summary>
    /// m_v2PressPos is shared by all four switches; each press handler writes it and this method
    /// reads it on release.
    /// </summary>
    private eDragType GetDragType()
    {
        // Only the horizontal distance counts, and any move under 50 pixels either way returns
        // eNone, so a small wobble during a tap is not treated as a drag.
        float fOffset = (Input.mousePosition.x - m_v2PressPos.x);
        if (Mathf.Abs(fOffset) < 50)
            return eDragType.eNone;
        else if (fOffset < 0)
            return eDragType.eLeft;
        else
            return eDragType.eRight;
    }
    #endregion
}
