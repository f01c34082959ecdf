/*
 * Lets the player choose an open or secret setting with two checkboxes that are kept mutually
 * exclusive. SetOpen sets the current choice and keeps a saved copy; cancel restores that copy.
 * Both OK and cancel only play the hide tween, and FinishedHideAni then hands m_bOpen to the OK
 * delegate and deactivates the dialog, so the delegate runs on either button, with cancel passing
 * the original value.
 */
using UnityEngine;

public class AfDialogMultiOption : AfDialog
{
	public delegate void BtnFuncBool( bool a_Open );
	
	public GameObject	ABtnLabel_Ok;
	public GameObject	ABtnLabel_Cancel;
	public GameObject	Label_Title;
	public GameObject	Label_Open;
	public GameObject	Label_Secret;
	public GameObject	Checkbox_Open;
	public GameObject	Checkbox_Secret;
		
	private BtnFuncBool	m_kOkDelegate		= null;
	
	private bool		m_bShowAni			= false;
	private bool		m_bPlayAni			= false;
	/// <summary>
	/// The choice being edited; m_bSavedOpen keeps the value given to SetOpen so cancel can restore
	/// it.
	/// </summary>
	private bool		m_bOpen				= false;
	private bool		m_bSavedOpen		= false;
	
	public void SetUp()
	{
		if( m_bSetUp ) {
			return;
		}
		
		SetLabel();

		m_bSetUp = true;
	}
	
	private void SetLabel()
	{
		string ok	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 26 );
		SetObjLabel( ABtnLabel_Ok, ok );
		
		string cancel	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );
		SetObjLabel( ABtnLabel_Cancel, cancel );

		string title	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 274 );
		SetObjLabel( Label_Title, title );
		
		string open		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 276 );
		SetObjLabel( Label_Open, open );
		
		string secret	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 277 );
		SetObjLabel( Label_Secret, secret );
	}
	
	public void OkBtnDelegates( BtnFuncBool a_kDelegate )
	{
		m_kOkDelegate = a_kDelegate;
	}

	/// <summary>
	/// Sets both checkboxes to opposite states and resets the saved value.
	/// </summary>
	public void SetOpen( bool a_bOpen )
	{
		m_bOpen = a_bOpen;
		m_bSavedOpen = a_bOpen;
		Checkbox_Open.GetComponentInChildren<UICheckbox>().isChecked	= a_bOpen;
		Checkbox_Secret.GetComponentInChildren<UICheckbox>().isChecked	= !a_bOpen;
	}
	
	public void ShowAni()
	{
		SetUp();
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		
		m_bShowAni	= true;
		m_bPlayAni	= true;
		
		gameObject.GetComponent<TweenScale>().Play( true );
	}
	
	public void HideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		
		m_bShowAni	= false;
		m_bPlayAni	= true;

		gameObject.GetComponent<TweenScale>().Play( false );
	}
	
	/// <summary>
	/// Each handler writes both boxes so exactly one stays checked; checking secret sets m_bOpen
	/// false.
	/// </summary>
	private void OnCheckBoxOpen( bool a_bChecked )
	{
		m_bOpen = a_bChecked;
		Checkbox_Secret.GetComponentInChildren<UICheckbox>().isChecked = !a_bChecked;
		Checkbox_Open.GetComponentInChildren<UICheckbox>().isChecked = a_bChecked;
	}
	
	private void OnCheckBoxSecret( bool a_bChecked )
	{
		m_bOpen = !a_bChecked;
		Checkbox_Open.GetComponentInChildren<UICheckbox>().isChecked = !a_bChecked;
		Checkbox_Secret.GetComponentInChildren<UICheckbox>().isChecked = a_bChecked;
	}
	
	private void OnOkBtn()
	{
		if( m_bPlayAni == true )
			return;
	
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0.0f, 0.0f );
		
		HideAni();
	}
	
	/// <summary>
	/// Restores the saved value before hiding, so the delegate later receives the value given to
	/// SetOpen.
	/// </summary>
	private void OnCancelBtn()
	{
		if( m_bPlayAni == true )
			return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0.0f, 0.0f );

		m_bOpen = m_bSavedOpen;
		HideAni();
	}
	
	private void FinishedHideAni()
	{
		m_bPlayAni = false;
		
		// The dialog is deactivated only when an OK delegate is registered; otherwise it stays
		// active after hiding.
		if( m_bShowAni == false && m_kOkDelegate != null )
		{
			m_kOkDelegate( m_bOpen );

			SetActive( false );
		}
	}
}
