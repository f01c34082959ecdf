/*
 * Keeps one persistent set of shared popups, loading indicators, screen fades, an input blocker
 * and a shadow overlay, and gives the rest of the game show and hide wrappers for them. Awake
 * resets the dialogs through InitDialogs and then keeps the object alive across scene loads. Most
 * message-box methods work in the same order: activate the dialog object, set the button labels
 * and the description, attach the callbacks, and then start its show animation. Default button
 * labels come from the output word table on the AfGlobalData singleton. Some wrappers return
 * silently when their dialog field is null, but others use the field directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KWServer;



/// <summary>
/// Other code reaches this class through the MonoSingletonPersistent Instance, the same way this
/// class reaches AfGlobalData.
/// </summary>
public class AfGlobalUI : MonoSingletonPersistent<AfGlobalUI>
{
    /// <summary>
    /// These public fields are serialized by Unity and must be assigned in the scene, because
    /// InitDialogs uses most of them without a null check.
    /// </summary>
    public AfDialogMsgBox 						m_kDialogMsgBox							= null;
    public AfDialogCostOverMsgBox 				m_kDialogCostOverMsgBox					= null;
    public AfDialogJewelMsgBox 					m_kDialogJewelMsgBox					= null;
    public AfDialogMultiJewelMsgBox 			m_kDialogMultiJewelMsgBox				= null;
	public AfDialogLoading 						m_kDialogLoading 						= null;	
	public AfDialogFadeInOut 					m_kDialogFadeInOut 						= null;	
	public AfDialogWhiteFadeInOut 				m_kDialogWhiteFadeInOut 				= null;
	public AfDialogProtocolLoading 				m_kDialogProtocolLoading 				= null;
	public AfDialogImgRunLoading 				m_kDialogImgRunLoading 					= null;
	public AfDialogPushMessage 					m_kDialogPushMessage 					= null;
	public AfDialogBlackLoading 				m_kDialogBlackLoading 					= null;
	/// <summary>
	/// This overlay is switched only through ShowAllShadow, which InitDialogs and HideAllMsgBox
	/// call with false.
	/// </summary>
	public AfDialog 							m_kDialogShadow 						= null;	

	/// <summary>
	/// The active state of this object is the input-block flag: BlockInput writes it and
	/// IsBlockInput reads it.
	/// </summary>
	public GameObject							m_kBlockInput							= null;
	
	public AfWebView							m_webView								= null;
	/// <summary>
	/// InitDialogs shows or hides this dialog from the AfGlobalData screen-resolution flag.
	/// </summary>
	public AfDialogReSize						m_kDialogReSize							= null;



	/// <summary>
	/// InitDialogs runs before DontDestroyOnLoad, so the dialogs are already reset when the object
	/// becomes persistent.
	/// </summary>
	void Awake() 
	{
		InitDialogs();		
		DontDestroyOnLoad(this);
    }
	
    /// <summary>
    /// Every dialog field used here, and the AfGlobalData instance, must exist when this runs, or
    /// the call throws before BlockInput and ShowAllShadow are reached.
    /// </summary>
    public void InitDialogs()
	{
        m_kDialogMsgBox.SetActive(false);
        m_kDialogCostOverMsgBox.SetActive(false);
        m_kDialogJewelMsgBox.SetActive(false);
        m_kDialogMultiJewelMsgBox.SetActive(false);
        m_kDialogLoading.SetActive(false);
        m_kDialogProtocolLoading.SetActive(false);
        m_kDialogFadeInOut.SetActive(false);		
		m_kDialogWhiteFadeInOut.SetActive(false);
		m_kDialogImgRunLoading.SetActive(false);
		m_kDialogBlackLoading.SetActive(false);
		// The push-message dialog is the only one left active, so AddPushMessage can show messages
		// at any time.
		m_kDialogPushMessage.SetActive(true);

		// When m_bScreenResolution is false the resize dialog is shown; when it is true the dialog
		// is hidden.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_bScreenResolution == false )
			m_kDialogReSize.Show();
		else
			m_kDialogReSize.Hide();


		BlockInput(false);
		ShowAllShadow(false);		
    }

    /// <summary>
    /// The OK and Cancel labels use the same cost-message words as the default two-button message
    /// box, and the jewel counts are passed through unchanged.
    /// </summary>
    public void ShowJewelMsgBox(string a_kMsg, int a_iBeforCount, int a_iAfterCount, AfDialogJewelMsgBox.BtnFunc a_kOkbtn, AfDialogJewelMsgBox.BtnFunc a_kCancelbtn)
    {
        if (m_kDialogJewelMsgBox == null)
            return;

        m_kDialogJewelMsgBox.SetActive(true);
        m_kDialogJewelMsgBox.SetDesc(a_kMsg);
        m_kDialogJewelMsgBox.SetJewelCount(a_iBeforCount, a_iAfterCount);
        string strWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_COST_MSG_OK_BTN );
        m_kDialogJewelMsgBox.SetOkBtnLabel(strWord);
        string strWord2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_COST_CANCEL_BTN );
        m_kDialogJewelMsgBox.SetCancelBtnLabel(strWord2);
		m_kDialogJewelMsgBox.SetBtnDelegate(a_kOkbtn, a_kCancelbtn);
		m_kDialogJewelMsgBox.ShowPlayAni();
    }

    /// <summary>
    /// This overload works like the one above, except that the caller's label strings replace the
    /// word-table lookups.
    /// </summary>
    public void ShowJewelMsgBox(string a_kMsg, int a_iBeforCount, int a_iAfterCount, string a_kOkBtn, string a_kCancelBtn, AfDialogJewelMsgBox.BtnFunc a_kOkbtn, AfDialogJewelMsgBox.BtnFunc a_kCancelbtn)
    {
        if (m_kDialogJewelMsgBox == null)
            return;

        m_kDialogJewelMsgBox.SetActive(true);
        m_kDialogJewelMsgBox.SetOkBtnLabel(a_kOkBtn);
        m_kDialogJewelMsgBox.SetCancelBtnLabel(a_kCancelBtn);
        m_kDialogJewelMsgBox.SetDesc(a_kMsg);
        m_kDialogJewelMsgBox.SetJewelCount(a_iBeforCount, a_iAfterCount);
        m_kDialogJewelMsgBox.SetBtnDelegate(a_kOkbtn, a_kCancelbtn);
        m_kDialogJewelMsgBox.ShowPlayAni();
    }

    /// <summary>
    /// Unlike HideAllMsgBox, this leaves the shadow overlay as it is and does not check for null.
    /// </summary>
    public void HideJewelMsgBox()
    {
        m_kDialogJewelMsgBox.SetActive(false);
    }

    /// <summary>
    /// The counts, the time limit and both callbacks are all handed to the dialog's ShowPlayAni in
    /// one call.
    /// </summary>
    public void ShowMultiJewelMsgBox(int a_iBeforCount, int a_iAfterCount, int a_iLimitTime, AfDialogMultiJewelMsgBox.BtnFunc a_kOkbtn, AfDialogMultiJewelMsgBox.BtnFunc a_kCancelbtn)
    {
        if (m_kDialogMultiJewelMsgBox == null)
            return;

        m_kDialogMultiJewelMsgBox.SetActive(true);
        m_kDialogMultiJewelMsgBox.ShowPlayAni(a_iBeforCount, a_iAfterCount, a_iLimitTime, a_kOkbtn, a_kCancelbtn);
    }

    /// <summary>
    /// This overload shows a single OK button with the error-message OK word, no callback, and the
    /// shadow enabled.
    /// </summary>
    public void ShowMsgBox(string a_kMsg)
	{
        if (m_kDialogMsgBox == null)
            return;

        m_kDialogMsgBox.SetActive(true);
		string strWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_ERR_MSG_OK_BTN );
        m_kDialogMsgBox.SetSingleOkBtnLabel(strWord);
        m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetSingleOkBtnDelegate(null);		
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eSingle, true);
	}

	public void ShowMsgBox(string a_kMsg, AfDialogMsgBox.BtnFunc SingleOkFunc)
	{
		if (m_kDialogMsgBox == null)
			return;

        m_kDialogMsgBox.SetActive(true);
        string strWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_ERR_MSG_OK_BTN );
        m_kDialogMsgBox.SetSingleOkBtnLabel(strWord);
        m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetSingleOkBtnDelegate(SingleOkFunc);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eSingle, true);
	}

	/// <summary>
	/// This is the only single-button overload that lets the caller turn off the shadow, through
	/// the second argument of ShowPlayAni.
	/// </summary>
	public void ShowMsgBox(string a_kMsg, AfDialogMsgBox.BtnFunc SingleOkFunc, bool ShowShadow)
	{
		if (m_kDialogMsgBox == null)
			return;

		m_kDialogMsgBox.SetActive(true);
		string strWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_ERR_MSG_OK_BTN );
		m_kDialogMsgBox.SetSingleOkBtnLabel(strWord);
		m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetSingleOkBtnDelegate(SingleOkFunc);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eSingle, ShowShadow);
	}

    /// <summary>
    /// The caller's label replaces the word-table OK word, and null is passed, so no OK callback is
    /// supplied.
    /// </summary>
    public void ShowMsgBox(string a_kMsg, string a_kOkLabel)
	{
        if (m_kDialogMsgBox == null)
            return;

        m_kDialogMsgBox.SetActive(true);
		m_kDialogMsgBox.SetSingleOkBtnLabel(a_kOkLabel);
        m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetSingleOkBtnDelegate(null);		
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eSingle, true);
	}

	public void ShowMsgBox(string a_kMsg, string a_kOkLabel, AfDialogMsgBox.BtnFunc SingleOkFunc)
	{
		if (m_kDialogMsgBox == null)
			return;

		m_kDialogMsgBox.SetActive(true);
		m_kDialogMsgBox.SetSingleOkBtnLabel(a_kOkLabel);
		m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetSingleOkBtnDelegate(SingleOkFunc);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eSingle, true);
	}

	/// <summary>
	/// This shows two buttons labeled with the cost OK and Cancel words, with null passed for both
	/// callbacks.
	/// </summary>
	public void ShowDouleMsgBox(string a_kMsg)
	{
        if (m_kDialogMsgBox == null)
            return;

        m_kDialogMsgBox.SetActive(true);
        string strWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_COST_MSG_OK_BTN );
        m_kDialogMsgBox.SetOkBtnLabel(strWord);
        string strWord2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_COST_CANCEL_BTN );
        m_kDialogMsgBox.SetCancelBtnLabel(strWord2);
        m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetDoubleBtnDelegate(null, null);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eDouble, true);
	}
	public void ShowDouleMsgBox(string a_kMsg, string a_kOkLabel, string a_kCancelLabel)
	{
		if (m_kDialogMsgBox == null)
			return;

		m_kDialogMsgBox.SetActive(true);
		m_kDialogMsgBox.SetOkBtnLabel(a_kOkLabel);
		m_kDialogMsgBox.SetCancelBtnLabel(a_kCancelLabel);
		m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetDoubleBtnDelegate(null, null);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eDouble, true);
	}

    /// <summary>
    /// Same two-button layout with the default words, but with callbacks for OK and Cancel.
    /// </summary>
    public void ShowDouleMsgBox(string a_kMsg, AfDialogMsgBox.BtnFunc a_OkFunc, AfDialogMsgBox.BtnFunc a_CancelFunc)
    {
        if (m_kDialogMsgBox == null)
            return;

        m_kDialogMsgBox.SetActive(true);
        string strWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_COST_MSG_OK_BTN );
        string strWord1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( TableOutputWord.eSTRING.OUTPUT_WORD_TOP_COST_CANCEL_BTN );
        m_kDialogMsgBox.SetOkBtnLabel(strWord);
        m_kDialogMsgBox.SetCancelBtnLabel(strWord1);
        m_kDialogMsgBox.SetDesc(a_kMsg);
        m_kDialogMsgBox.SetDoubleBtnDelegate(a_OkFunc, a_CancelFunc);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eDouble, true);
    }
	
	/// <summary>
	/// Every label and callback here comes from the caller, with the shadow always requested.
	/// </summary>
	public void ShowDouleMsgBox(string a_kMsg, string a_kOkLabel, string a_kCancelLabel, AfDialogMsgBox.BtnFunc a_OkFunc, AfDialogMsgBox.BtnFunc a_CancelFunc)
	{
		if (m_kDialogMsgBox == null)
			return;

		m_kDialogMsgBox.SetActive(true);
		m_kDialogMsgBox.SetOkBtnLabel(a_kOkLabel);
		m_kDialogMsgBox.SetCancelBtnLabel(a_kCancelLabel);		
		m_kDialogMsgBox.SetDesc(a_kMsg);
		m_kDialogMsgBox.SetDoubleBtnDelegate(a_OkFunc, a_CancelFunc);
		m_kDialogMsgBox.ShowPlayAni(AfDialogMsgBox.eBtnShowType.eDouble, true);
	}

    /// <summary>
    /// This sets no labels or description here, only the two callbacks, and it has no null check.
    /// </summary>
    public void ShowCostOverMsgBox(AfDialogCostOverMsgBox.BtnFunc a_OkFunc, AfDialogCostOverMsgBox.BtnFunc a_CancelFunc)
    {
        m_kDialogCostOverMsgBox.SetActive(true);
        m_kDialogCostOverMsgBox.SetDoubleBtnDelegate(a_OkFunc, a_CancelFunc);
		m_kDialogCostOverMsgBox.ShowPlayAni();
    }

    /// <summary>
    /// This closes the four message boxes and the shadow; the loading and fade dialogs are left as
    /// they are.
    /// </summary>
    public void HideAllMsgBox()
	{
        m_kDialogMsgBox.SetActive(false);
        m_kDialogCostOverMsgBox.SetActive(false);
        m_kDialogJewelMsgBox.SetActive( false );
        m_kDialogMultiJewelMsgBox.SetActive(false);
		ShowAllShadow(false);

	}

	/// <summary>
	/// The loading dialog is driven through its own Show and Hide instead of SetActive.
	/// </summary>
	public void ShowLoading()
	{
		if (m_kDialogLoading == null)
			return;
		
		m_kDialogLoading.Show();
	}

	public void HideLoading()
	{
		if (m_kDialogLoading == null)
			return;
		
		m_kDialogLoading.Hide();
	}

	public void ShowProtocolLoading()
	{
		if (m_kDialogProtocolLoading == null)
			return;
		
		// With no argument, the wait time is 0.0f; the overload below passes the caller's value
		// instead.
		m_kDialogProtocolLoading.Show(0.0f);
	}

	public void ShowProtocolLoading(float a_fWaitTime)
	{
		if (m_kDialogProtocolLoading == null)
			return;
		
		m_kDialogProtocolLoading.Show(a_fWaitTime);
	}

	public void HideProtocolLoading()
	{
		if (m_kDialogProtocolLoading == null)
			return;
		
		m_kDialogProtocolLoading.Hide();
	}

	/// <summary>
	/// Show2 and Hide2 go to the same protocol-loading dialog as Show and Hide.
	/// </summary>
	public void ShowProtocolLoading2()
	{
		if (m_kDialogProtocolLoading == null)
			return;
		
		m_kDialogProtocolLoading.Show2();
	}
	
	public void HideProtocolLoading2()
	{
		if (m_kDialogProtocolLoading == null)
			return;
		
		m_kDialogProtocolLoading.Hide2();
	}

    /// <summary>
    /// This toggles the black fade object directly without starting any fade.
    /// </summary>
    public void SetFadeActive(bool a_bActive)
    {
        if (m_kDialogFadeInOut == null)
            return;

        m_kDialogFadeInOut.SetActive(a_bActive);
    }

    /// <summary>
    /// This returns the object's own activeSelf flag, which ignores its parents; it returns false
    /// when the field is unset.
    /// </summary>
    public bool GetActiveFade()
    {
        bool bActiveFade = false;
        if (m_kDialogFadeInOut != null)
            bActiveFade = m_kDialogFadeInOut.gameObject.activeSelf;

        return bActiveFade;
    }

	public void ShowFadeIn(float a_fTime)
	{
		if (m_kDialogFadeInOut == null)
			return;
		
		m_kDialogFadeInOut.FadeIn(a_fTime);
	}
	
	public void ShowFadeOut(float a_fTime)
	{
		if (m_kDialogFadeInOut == null)
			return;
		
		m_kDialogFadeInOut.FadeOut(a_fTime);
	}
	
	public void ShowFadeInOut(float a_fTime)
	{
		if (m_kDialogFadeInOut == null)
			return;
		
		m_kDialogFadeInOut.FadeInOut(a_fTime);
	}
	
	/// <summary>
	/// The white fade wrappers call FadeIn, FadeOut and FadeInOut on m_kDialogWhiteFadeInOut, in
	/// the same way as the black set above.
	/// </summary>
	public void ShowWhiteFadeIn(float a_fTime)		
	{
		if (m_kDialogFadeInOut == null)
			return;
		
		m_kDialogWhiteFadeInOut.FadeIn(a_fTime);
	}
	
	public void ShowWhiteFadeOut(float a_fTime)
	{
		if (m_kDialogFadeInOut == null)
			return;
		
		m_kDialogWhiteFadeInOut.FadeOut(a_fTime);
	}
	
	public void ShowWhiteFadeInOut(float a_fTime)
	{
		if (m_kDialogFadeInOut == null)
			return;

		m_kDialogWhiteFadeInOut.FadeInOut(a_fTime);
	}


	/// <summary>
	/// Run this with StartCoroutine. After the fade-out starts, WaitForSeconds waits a_fTime
	/// seconds of scaled time, for example 0.5 seconds, and then deactivates the white dialog.
	/// </summary>
	public IEnumerator ShowWhiteFadeOutAndHide(float a_fTime)
	{
		m_kDialogWhiteFadeInOut.FadeOut(a_fTime);


		yield return new WaitForSeconds(a_fTime);

		m_kDialogWhiteFadeInOut.SetActive(false);

		yield break;
	}


	/// <summary>
	/// This looks for an object named "LobbyLogic" in the loaded scenes and returns silently
	/// outside the lobby. The truthiness checks use Unity's null test for the component and for its
	/// black dialog.
	/// </summary>
	public void ShowBlackUI()
	{
		if( GameObject.Find("LobbyLogic") == null )
			return;

		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if( kLobbyLogic && kLobbyLogic.m_kDialogBlack )
			kLobbyLogic.m_kDialogBlack.SetActive( true );
	}
	
	
	
	/// <summary>
	/// Same lookup as ShowBlackUI, but it deactivates the lobby's black dialog.
	/// </summary>
	public void HideBlackUI()
	{
		if( GameObject.Find("LobbyLogic") == null )
			return;
		
		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if( kLobbyLogic && kLobbyLogic.m_kDialogBlack )
			kLobbyLogic.m_kDialogBlack.SetActive( false );
	}
	
	

	/// <summary>
	/// The image-run loading methods use m_kDialogImgRunLoading without null checks.
	/// </summary>
	public void ShowImgRunLoadingUI()
	{
		m_kDialogImgRunLoading.SetActive( true );
	}

	/// <summary>
	/// This forwards to AddRatio, while SetImgRunLoadingProgressBar below forwards to
	/// SetProgressBar.
	/// </summary>
	public void AddImgRunLoadingProgressBarRatio(float a_fRatio)
	{
		m_kDialogImgRunLoading.AddRatio( a_fRatio );
	}

	public void SetImgRunLoadingProgressBar(float a_fRatio)
	{
		m_kDialogImgRunLoading.SetProgressBar( a_fRatio );
	}

	public void HideImgRunLoadingUI( )
	{
		m_kDialogImgRunLoading.SetActive( false );
	}

	/// <summary>
	/// The message is added only when the "Option_Push" preference is exactly 1; any other stored
	/// value drops it.
	/// </summary>
	public void AddPushMessage(string a_kPush)
	{
		int iPush = PlayerPrefsManager.GetInt( "Option_Push" );

		bool bPush = (iPush == 1) ? true : false;	

		if( bPush == true )
			m_kDialogPushMessage.AddPushMessage( a_kPush );
	}

	public void BlockInput( bool a_bBlock )
	{
		m_kBlockInput.SetActive( a_bBlock );
	}

	public bool IsBlockInput( )
	{
		// Because this uses activeInHierarchy, it returns false when a parent is inactive, even
		// after BlockInput(true).
		return m_kBlockInput.activeInHierarchy;
	}



	public void ShowAllShadow(bool a_bShow)
	{
		m_kDialogShadow.SetActive( a_bShow );	
	}



    public void ShowBlackLoading()
    {
        m_kDialogBlackLoading.Show();
    }

    /// <summary>
    /// This returns true only when the dialog was active and Hide was called, so the caller can
    /// tell whether anything was closed.
    /// </summary>
    public bool HideBlackLoading()
    {
        bool _b = false;
        if (m_kDialogBlackLoading.gameObject.activeSelf)
        {
            _b = true;
            m_kDialogBlackLoading.Hide();
        }

        return _b; 
    }

}
