/*
 * Drives the multiplayer menu, whose title and back button form one tween group and whose create
 * and join buttons form another. ShowAni and HideAni play both groups together, block the menu's
 * buttons and turn off the lobby buttons until OnFinishedAniGroup runs. That method turns the
 * lobby buttons back on and calls the show or hide callback depending on the last direction. Texts
 * are filled once through SetUp, which ShowAni calls.
 */
using UnityEngine;

public class AfDialogMultiMenu : AfDialog
{
	public delegate void Func();
	
	public GameObject	AniGroup1;
	public GameObject	AImgLabel_Title;
	public GameObject	ABtn_Back;
	
	public GameObject	AniGroup2;
	public GameObject	ABtn_MultiCreat;
	public GameObject	ABtn_MultiSignUp;
	public GameObject	AImg_MultiCreat;
	public GameObject	AImg_MultiSignUp;
	public GameObject	Label_MultiCreatDesc;
	public GameObject	Label_MultiCreatName;
	public GameObject	Label_MultiSignUpDesc;
	public GameObject	Label_MultiSignUpName;
	
	private Func		m_kShowAni			= null;
	private Func		m_kHideAni			= null;
	private Func		m_kBackBtn			= null;
	private Func		m_kMultiCreateBtn	= null;
	private Func		m_kMultiSignUpBtn	= null;
	
	private bool		m_bShowAni			= false;
	private bool		m_bPlayAni			= false;
	
	/// <summary>
	/// Guarded by m_bSetUp so the labels are written only once per instance.
	/// </summary>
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
		string title	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 271 ); 
		string creatTitle	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 272 );
		string creatDesc	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10268 );
		string signUpTitle	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 273 );
		string signUpDesc	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10269 );

		SetObjLabel( AImgLabel_Title, title );
		SetObjLabel( Label_MultiCreatDesc, creatDesc );
		SetObjLabel( Label_MultiCreatName, creatTitle );
		SetObjLabel( Label_MultiSignUpDesc, signUpDesc );
		SetObjLabel( Label_MultiSignUpName, signUpTitle );
	}
	
	public void ShowAniDelegates( Func a_kDelegate )
	{
		m_kShowAni = a_kDelegate;
	}

	public void HideAniDelegates( Func a_kDelegate )
	{
		m_kHideAni = a_kDelegate;
	}

	/// <summary>
	/// Also makes OnBackBtn the global Android back handler, replacing whatever handler was stored
	/// before, so the hardware key follows the same checks as the on-screen button.
	/// </summary>
	public void BackBtnDelegates( Func a_kDelegate )
	{
		// android Back button
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc( OnBackBtn );
		
		m_kBackBtn = a_kDelegate;
	}
	
	public void MenuBtnDelegates( Func a_kCreatDelegate, Func a_kSignUpDelegate )
	{
		m_kMultiCreateBtn		= a_kCreatDelegate;
		m_kMultiSignUpBtn	= a_kSignUpDelegate;
	}
	
	public void ShowAni()
	{
		SetUp();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		
		m_bShowAni	= true;
		m_bPlayAni	= true;
		
		// Lobby buttons stay off for the whole transition in both directions.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	public void HideAni()
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		
		m_bShowAni	= false;
		m_bPlayAni	= true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}

	/// <summary>
	/// Clears the busy flag before calling the callbacks, so a callback can start another animation
	/// right away.
	/// </summary>
	private void OnFinishedAniGroup()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		if( m_bShowAni == true )
		{
			if( m_kShowAni != null )
				m_kShowAni();
		}
		else
		{
			if( m_kHideAni != null )
				m_kHideAni();
		}
	}
		
	/// <summary>
	/// Ignored while the back button is inactive, which also covers the hardware back route, and
	/// while animating.
	/// </summary>
	private void OnBackBtn()
	{
		if( ABtn_Back.activeSelf == false )
			return;
		
		if( m_bPlayAni == true )
			return;
		
		if( m_kBackBtn != null )
			m_kBackBtn();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0.0f, 0.0f );
	}
	
	private void OnMultiMakeBtn()
	{
		if( m_bPlayAni == true )
			return;
		
		if( m_kMultiCreateBtn != null )
			m_kMultiCreateBtn();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}

	/// <summary>
	/// Uses the same busy check as the create button, then forwards the click to the join callback.
	/// </summary>
	private void OnMultiJoinBtn()
	{		
		if( m_bPlayAni == true )
			return;
		
		if( m_kMultiSignUpBtn != null )
			m_kMultiSignUpBtn();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
}
