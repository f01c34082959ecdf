using UnityEngine;

/// <summary>
/// Nickname input at the end of the tutorial. OK hands the typed name to the listener, which
/// checks it and sends it; the dialog is hidden once the name is accepted.
/// </summary>
public class AfDialogNickName : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnFuncToString( string a_kText );

	public GameObject ABtnLabel_Ok;
	public GameObject EditBox_NickName;

	private BtnFunc m_kHideAniDelegate;
	private BtnFuncToString m_kOkBtnDelegate;

	private bool m_bShowAni;
	private bool m_bPlayAni;

	public void SetUp()
	{
		if( m_bSetUp ) { return; }

		// 확인
		SetObjLabel( ABtnLabel_Ok, MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 132 ) );

		m_bSetUp = true;
	}

	public void SetHideAniDelegate( BtnFunc a_kHideAni )
	{
		m_kHideAniDelegate = a_kHideAni;
	}

	public void SetOkBtnDelegate( BtnFuncToString a_kOk )
	{
		m_kOkBtnDelegate = a_kOk;
	}

	// 화면이 들어올 때
	public void ShowAni()
	{
		SetUp();

		m_bShowAni = true;
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
		PlayAni( true );
	}

	// 화면이 나갈 때
	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
		PlayAni( false );
	}

	// The dialog's tween reports its end here; without one the animation counts as finished at once.
	private void PlayAni( bool a_bForward )
	{
		UITweener kTween = gameObject.GetComponent<UITweener>();
		if( kTween == null )
		{
			OnFinishedAniGroup();
			return;
		}

		kTween.eventReceiver = gameObject;
		kTween.callWhenFinished = "OnFinishedAniGroup";
		kTween.Play( a_bForward );
	}

	private void OnFinishedAniGroup()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );

		if( !m_bShowAni )
		{
			if( m_kHideAniDelegate != null )
			{
				m_kHideAniDelegate();
			}
		}
	}

	private void OnOkBtn()
	{
		if( m_bPlayAni ) { return; }

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
		if( m_kOkBtnDelegate != null )
		{
			string kName = EditBox_NickName.GetComponentInChildren<UIInput>().text;
			m_kOkBtnDelegate( kName );
		}
	}
}
