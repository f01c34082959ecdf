/*
 * A settings popup with BGM, FX, push and element toggles. Init registers its backgrounds and
 * labels and fills the texts from the global word table. The caller installs delegates, then
 * pushes the current states with SetBGM, SetFX, SetPush and SetElement, which swap each toggle's
 * On/Off button pair. Clicks and horizontal drags never change these states; they only pass the
 * inverted state to the matching delegate, so the caller must call the setter to update the popup.
 * ShowAni and HideAni play one tween forwards and backwards, and the hide callback fires only
 * after the backward run.
 */
using UnityEngine;

public class AfDialogBattleOption : AfDialog
{
    public delegate void Func();

    public GameObject AImg_BG;
    public GameObject AImg_BtnBG_1;
    public GameObject AImg_BtnBG_2;
    public GameObject AImg_BtnBG_3;
    public GameObject AImg_BtnBG_5;
    public GameObject ABtnLabel_Ok;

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

    // 문구
    public GameObject Label_BGM;
    public GameObject Label_FX;
    public GameObject Label_Push;
    public GameObject Label_Element;

    /// <summary>
    /// Receives the requested new state of one toggle. The dialog's own flag changes only through
    /// the matching setter.
    /// </summary>
    public delegate void BoolFunc( bool a_bOn );
    Func m_kHideAni;
    Func m_kBtn_Ok;
    BoolFunc m_kBtn_BGM;
    BoolFunc m_kBtn_FX;
    BoolFunc m_kBtn_Push;
    BoolFunc m_kBtn_Element;

    /// <summary>
    /// True from ShowAni until HideAni. OnFinishedHideAni checks it so the end of the forward tween
    /// is ignored.
    /// </summary>
    bool m_bShowAni = false;
    /// <summary>
    /// Toggle states as last pushed by the caller. Drags test them for direction, and clicks and
    /// drags send their inverse.
    /// </summary>
    bool m_bBGMOn = false;
    bool m_bFXOn = false;
    bool m_bPushOn = false;
    bool m_bElementOn = false;

	#region private

	protected override void Init()
	{
        // Only backgrounds and labels are registered; the On/Off button objects themselves are not
        // added.
        m_ObjUIList.Add(AImg_BG);

        m_ObjUIList.Add(AImg_BtnBG_1);
        m_ObjUIList.Add(AImg_BtnBG_2);
        m_ObjUIList.Add(AImg_BtnBG_3);
        m_ObjUIList.Add(AImg_BtnBG_5);


        m_ObjUIList.Add(ABtnLabel_Ok);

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

        // Reads the global word table during Init, so that table must be available by then.
        SetLabel();
	}

    void SetLabel()
    {
        string strBGM = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 172 );
        string strFX = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(173);
        string strPush = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(174);
        string strElement = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(251);

        Label_BGM.gameObject.GetComponentInChildren<UILabel>().text = strBGM;
        Label_FX.gameObject.GetComponentInChildren<UILabel>().text = strFX;
        Label_Push.gameObject.GetComponentInChildren<UILabel>().text = strPush;
        Label_Element.GetComponentInChildren<UILabel>().text = strElement;



        string strOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
        ABtnLabel_Ok.gameObject.GetComponentInChildren<UILabel>().text = strOk;
    }

    #endregion

	#region public

    public void HideAniDelegates( Func a_kDelegate )
    {
        m_kHideAni = a_kDelegate;
    }

    public void BtnDelegates( Func a_kDelegate )
    {
        m_kBtn_Ok = a_kDelegate;
    }

    public void BGMBtnDelegates( BoolFunc a_kDelegate )
    {
        m_kBtn_BGM = a_kDelegate;
    }

    public void FxBtnDelegates( BoolFunc a_kDelegate )
    {
        m_kBtn_FX = a_kDelegate;
    }

    public void PushBtnDelegates( BoolFunc a_kDelegate )
    {
        m_kBtn_Push = a_kDelegate;
    }

    public void ElementBtnDelegates( BoolFunc a_kDelegate )
    {
        m_kBtn_Element = a_kDelegate;
    }
    
    public void ShowAni()
    {
        // Without a UITweener on this object, the method returns early and leaves m_bShowAni and
        // the back-button handler unchanged.
        var kTween = gameObject.GetComponent<UITweener>();
        if( kTween == null )
        {
            return;
        }

        // Makes the Android back button act like OK while the popup is shown. This assignment
        // replaces any handler set before.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;

        kTween.Play( true );
        m_bShowAni = true;
    }
    
    /// <summary>
    /// Screen position of the most recent press on any toggle. One value is shared by all four, so
    /// each release is measured from the latest press.
    /// </summary>
    Vector2 m_v2PressPos = Vector2.zero;

    public void HideAni()
    {
        var kTween = gameObject.GetComponent<UITweener>();
        if( kTween == null )
        {
            return;
        }

        // Plays the same tween as ShowAni, in reverse.
        kTween.Play( false );

        m_bShowAni = false;
    }

    public void SetBGM( bool a_bOn )
    {
        m_bBGMOn = a_bOn;

        // Exactly one button of the pair stays active, and it shows the current state.
        if( a_bOn == true )
        {
            ABtn_BGMOn.SetActive( true );
            ABtn_BGMOff.SetActive( false );
        }
        else
        {
            ABtn_BGMOff.SetActive( true );
            ABtn_BGMOn.SetActive( false );
        }
    }

    public void SetFX( bool a_bOn )
    {
        m_bFXOn = a_bOn;

        if( a_bOn == true )
        {
            ABtn_FXOn.SetActive( true );
            ABtn_FXOff.SetActive( false );
        }
        else
        {
            ABtn_FXOff.SetActive( true );
            ABtn_FXOn.SetActive( false );
        }
    }

    public void SetPush( bool a_bOn )
    {
        m_bPushOn = a_bOn;

        if ( a_bOn == true )
        {
            ABtn_PushOn.SetActive( true );
            ABtn_PushOff.SetActive( false );
        }
        else
        {
            ABtn_PushOff.SetActive( true );
            ABtn_PushOn.SetActive( false );
        }
    }

    public void SetElement( bool a_bOn )
    {
        m_bElementOn = a_bOn;

        if ( a_bOn == true )
        {
            ABtn_ElementOn.SetActive( true );
            ABtn_ElementOff.SetActive( false );
        }
        else
        {
            ABtn_ElementOff.SetActive( true );
            ABtn_ElementOn.SetActive( false );
        }
    }
    #endregion

	#region private & packet
    /// <summary>
    /// A tween finish after HideAni reaches the hide callback; a finish after ShowAni does nothing.
    /// </summary>
    void OnFinishedHideAni()
    {
        if( m_bShowAni == false )
        {
            if ( m_kHideAni != null )
            {
                m_kHideAni();
            }
        }
    }

    void OnOkBtn()
    {
        if ( m_kBtn_Ok != null )
        {
            m_kBtn_Ok();
        }
    }

    void OnBGMPress()
    {
        m_v2PressPos = Input.mousePosition;
    }

    /// <summary>
    /// Horizontal swipe direction from press to release; eNone means the movement was under the
    /// threshold.
    /// </summary>
    enum eDragType
    {
        eNone,
        eLeft,
        eRight
    }
    void OnBGMRelease()
    {
        eDragType kType = GetDragType();

        // A left drag can only turn an on toggle off, and a right drag can only turn an off toggle
        // on. Short drags and drags toward the current state do nothing.
        if( kType == eDragType.eLeft && m_bBGMOn == true )
        {
            if( m_kBtn_BGM != null )
            {
                // Here m_bBGMOn is true, so this asks for off.
                m_kBtn_BGM( !m_bBGMOn );
            }
        }
        else if( kType == eDragType.eRight && m_bBGMOn == false )
        {
            if ( m_kBtn_BGM != null )
            {
                m_kBtn_BGM( !m_bBGMOn );
            }
        }
    }

    void OnBGMClick()
    {
        // Plays a click sound and always requests the opposite of the stored state, whatever the
        // drag was.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound (SoundIndex.FX_BtnClick);
        if ( m_kBtn_BGM != null )
        {
            m_kBtn_BGM( !m_bBGMOn );
        }
    }

    void OnFXPress()
    {
        m_v2PressPos = Input.mousePosition;
    }

    void OnFxRelease()
    {
        eDragType kType = GetDragType();

        if( kType == eDragType.eLeft && m_bFXOn == true )
        {
            if ( m_kBtn_FX != null )
            {
                m_kBtn_FX( !m_bFXOn );
            }
        }
        else if( kType == eDragType.eRight && m_bFXOn == false )
        {
            if( m_kBtn_FX != null )
            {
                m_kBtn_FX( !m_bFXOn );
            }
        }
    }

    void OnFxClick()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound (SoundIndex.FX_BtnClick);
        if ( m_kBtn_FX != null )
        {
            m_kBtn_FX( !m_bFXOn );
        }
    }

    void OnElementPress()
    {
        m_v2PressPos = Input.mousePosition;
    }

    void OnElementRelease()
    {
        eDragType kType = GetDragType();
        if( kType == eDragType.eLeft && m_bElementOn == true )
        {
            if ( m_kBtn_Element != null )
            {
                m_kBtn_Element( !m_bElementOn );
            }
        }
        else if ( kType == eDragType.eRight && m_bElementOn == false )
        {
            if( m_kBtn_Element != null )
            {
                m_kBtn_Element( !m_bElementOn );
            }
        }
    }

    void OnElementClick()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound (SoundIndex.FX_BtnClick);
        if ( m_kBtn_Element != null )
        {
            m_kBtn_Element( !m_bElementOn );
        }
    }

    void OnPushPress()
    {
        m_v2PressPos = Input.mousePosition;
    }

    void OnPushRelease()
    {
        eDragType kType = GetDragType();

        if( kType == eDragType.eLeft && m_bPushOn == true )
        {
            if( m_kBtn_Push != null )
            {
                m_kBtn_Push( !m_bPushOn );
            }
        }
        else if( kType == eDragType.eRight && m_bPushOn == false )
        {
            if( m_kBtn_Push != null )
            {
                m_kBtn_Push( !m_bPushOn );
            }
        }
    }

    void OnPushClick()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound (SoundIndex.FX_BtnClick);

        if( m_kBtn_Push != null )
        {
            m_kBtn_Push( !m_bPushOn );
        }
    }

    /// <summary>
    /// Only the horizontal distance counts. A press at x 300 and release at 220 gives -80, a left
    /// drag; a release at 330 gives 30, under 50, so no drag.
    /// </summary>
    eDragType GetDragType()
    {
        float x = Input.mousePosition.x - m_v2PressPos.x;

        if( System.Math.Abs(x) < 50.0f )
        {
            return eDragType.eNone;
        }

        if( x < 0 )
        {
            return eDragType.eLeft;
        }

        return eDragType.eRight;
    }

	#endregion
}
