/*
 * Asks the player to confirm a jewel cost, showing the jewel count before and after, and counts
 * down a time limit. ShowPlayAni writes the texts, stores the OK and cancel callbacks and plays
 * the tween forward. When a tween ends, OnFinishedHideAni either starts the one-second countdown
 * (after showing) or deactivates the dialog and runs the callback for the button that closed it
 * (after hiding). Callbacks therefore run only after the hide animation has finished, and a
 * countdown that reaches zero closes the box as a cancel.
 */
using UnityEngine;
using System.Collections;

public class AfDialogMultiJewelMsgBox : AfDialog
{
	public delegate void BtnFunc();
	
	public GameObject	ABtnLabel_Cancel;
	public GameObject	ABtnLabel_Ok;
	public GameObject	Label_Desc;
	public GameObject	Label_LimitTime;
	public GameObject	AImgLabel_Jewel;
	
	/// <summary>
	/// Set only when the tween actually plays forward; with no UITweener the labels are still
	/// written but both buttons keep ignoring clicks.
	/// </summary>
	private bool		m_bShowAni			= false;
	private bool		m_bActiveOkBtn		= false;
	/// <summary>
	/// Seconds left on the countdown, lowered by one on each RefreshLimitTime tick.
	/// </summary>
	private int			m_iiLimitTime		= 0;

	private BtnFunc		m_kOkFunc			= null;
	private BtnFunc		m_kCancelFunc		= null;
	
	/// <summary>
	/// Records which way the box was closed; OnFinishedHideAni reads it and clears it after running
	/// the callback.
	/// </summary>
	private bool		m_bOkClick			= false;
	private bool		m_bCancelClick		= false;
	
	protected override void Init()
	{
		SetLabel();
	}
	
	private void SetLabel()
	{
		string outputString	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10107 );
		
		string okWords		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 166 );
		string cancelWords	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 167 );
		
		ABtnLabel_Ok.GetComponentInChildren<UILabel>().text		= okWords; 
		ABtnLabel_Cancel.GetComponentInChildren<UILabel>().text	= cancelWords;
		Label_Desc.GetComponentInChildren<UILabel>().text		= outputString;
	}
	
	public void ShowPlayAni( int a_iBeforCount, int a_iAfterCount, int a_iLimitTime, BtnFunc a_OkFunc, BtnFunc a_CancelFunc )
	{
		SetLabel();
		SetJewelCount( a_iBeforCount, a_iAfterCount );
		SetLimitTime( a_iLimitTime );
		SetBtnDelegate( a_OkFunc, a_CancelFunc );

		UITweener tweener = gameObject.GetComponent<UITweener>();
		if( tweener == null )
			return;
		
		tweener.Play( true );
		m_bShowAni = true;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_PopUp, false, 0f, 0f );
	}
	
	public void HidePlayAni()
	{
		UITweener tweener = gameObject.GetComponent<UITweener>();
		if( tweener == null )
			return;

		tweener.Play( false );
		m_bShowAni = false;
	}
	
	private void SetBtnDelegate( BtnFunc a_OkFunc, BtnFunc a_CancelFunc )
	{
		m_kOkFunc		= a_OkFunc;
		m_kCancelFunc	= a_CancelFunc;
	}
	
	/// <summary>
	/// A negative after-count turns the OK button off and gives it the "Btn_none_Bg" sprite, and
	/// the count is shown as 0; for example, before 10 and after -5 shows 10 and 0. The tokens "1%"
	/// and "2%" in the word template are replaced by the two counts.
	/// </summary>
	private void SetJewelCount( int a_iBeforCount, int a_iAfterCount )
	{
		m_bActiveOkBtn = ( a_iAfterCount < 0 ) ? false : true;
		
		ABtnLabel_Ok.GetComponentInChildren<UISlicedSprite>().spriteName =  
			(a_iAfterCount < 0 ) ? "Btn_none_Bg" : "Btn_Ok_Bg";
		
		if( a_iAfterCount < 0 ) {
			a_iAfterCount = 0;
		}
		
		string outputString	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 252 );
		outputString		= outputString.Replace( "1%", a_iBeforCount.ToString() );
		outputString		= outputString.Replace( "2%", a_iAfterCount.ToString() );
		AImgLabel_Jewel.GetComponentInChildren<UILabel>().text = outputString;
	}
	
	/// <summary>
	/// Stores the remaining seconds as well as showing them, so the countdown continues from this
	/// value.
	/// </summary>
	private void SetLimitTime( int a_iLimitTime )
	{
		m_iiLimitTime = a_iLimitTime;
		string outputString	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 284 );
		outputString		= outputString.Replace( "1%", a_iLimitTime.ToString() );
		Label_LimitTime.GetComponentInChildren<UILabel>().text = outputString;
	}
	
	/// <summary>
	/// Runs for both tween directions and uses m_bShowAni to tell them apart.
	/// </summary>
	private void OnFinishedHideAni()
	{
		if( m_bShowAni == true )
		{
			StartCoroutine( RefreshLimitTime() );
		}
		else
		{
			// Button scales are zeroed while the box is hidden.
			ABtnLabel_Cancel.transform.localScale	= Vector3.zero;
			ABtnLabel_Ok.transform.localScale		= Vector3.zero;
			
			StopAllCoroutines();
			
			SetActive( false );
			
			// Callbacks run after SetActive(false), so a callback may reopen this dialog without
			// it being hidden again.
			if( m_bOkClick == true && m_kOkFunc != null )
			{
				m_bOkClick = false;
				m_kOkFunc();
			}
			
			if( m_bCancelClick == true && m_kCancelFunc != null )
			{
				m_bCancelClick = false;
				m_kCancelFunc();
			}
		}
	}
	
	/// <summary>
	/// Each tick waits one second and starts the next, so only one chain runs at a time. With a
	/// limit of 3 the label shows 2, 1 and 0 after one, two and three seconds, and the box closes
	/// as a cancel after four.
	/// </summary>
	private IEnumerator RefreshLimitTime()
	{
		yield return new WaitForSeconds( 1f );
		
		if( m_iiLimitTime > 0 )
		{
			m_iiLimitTime--;
			SetLimitTime( m_iiLimitTime );
			StartCoroutine( RefreshLimitTime() );
		}
		else
		{
			HidePlayAni();
			m_bCancelClick = true;
		}
	}
	
	private void OnOkBtn()
	{
		if( m_bActiveOkBtn == false || m_bShowAni == false )
			return;
		
		// Stopping the countdown first keeps a pending tick from also setting the cancel flag.
		StopAllCoroutines();
		HidePlayAni();
		m_bOkClick = true;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0f, 0f );
	}
	
	private void OnCancelBtn()
	{
		if( m_bShowAni == false )
			return;
		
		StopAllCoroutines();
		HidePlayAni();
		m_bCancelClick = true;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0f, 0f );
	}
}
