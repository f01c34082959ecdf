/*
 * Controls a compose-note dialog. SetUp fills the button labels once, SetBtnDelegate wires the
 * cancel and send callbacks and the Android back key, and a single tween on the dialog object
 * plays forward to show and backward to hide. m_bPlayAni blocks both buttons from ShowAni or
 * HideAni until OnFinishedAniGroup clears it, and the hide callback runs only after a hide.
 */
using UnityEngine;

public class AfDialogWriteNote : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnFuncstring( string a_kText );
	
	public GameObject ABtnLabel_Cancel;
	public GameObject ABtnLabel_Send;
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject AImg_BG3;
	public GameObject EditBox_Desc;
	public GameObject Label_Title;
	
	private BtnFunc m_kHideAniDelegate;
	
	private BtnFunc m_kCancelDelegate;
	private BtnFuncstring m_kSendDelegate;
	
	private bool m_bShowAni;
	private bool m_bPlayAni;
	
	public void SetUp()
	{
		// m_bSetUp makes repeat calls, including the one in every ShowAni, return at once.
		if( m_bSetUp ) { return; }
		
		string kText = null;
		// 취소
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );
		SetObjLabel( ABtnLabel_Cancel, kText );
		// 보내기
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 155 );
		SetObjLabel( ABtnLabel_Send, kText );
		
		m_bSetUp = true;
	}
	
	public void SetHideAniDelegate( BtnFunc a_kHideAni )
	{
		m_kHideAniDelegate = a_kHideAni;
	}
	
	public void SetBtnDelegate( BtnFunc a_kCancel, BtnFuncstring a_kSend )
	{
		// The back key is routed to OnCancelBtn, replacing any earlier handler.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
		
		m_kCancelDelegate = a_kCancel;
		m_kSendDelegate = a_kSend;
	}
	
	public void SetFriendName( string a_kName )
	{
		string kText = null;
		// $1님에게 쪽지 보내기
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 154 );
		// The "1%" marker in the table text is replaced by the friend name; if the marker is
		// absent, the text is shown unchanged.
		kText = kText.Replace( "1%", a_kName );
		
		Label_Title.GetComponentInChildren<UILabel>().text = kText;
	}
	
	public void ResetEditBox()
	{
		// Clears the input and gives it focus so typing can start at once.
		EditBox_Desc.GetComponentInChildren<UIInput>().text = string.Empty;
		EditBox_Desc.GetComponentInChildren<UIInput>().selected = true;
	}

	// 화면이 들어올 때
	public void ShowAni()
	{
		SetUp();
		UITweener kTween = gameObject.GetComponent<UITweener>();
		kTween.Play( true );
		
		m_bShowAni = true;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	// 화면이 나갈 때
	public void HideAni()
	{
		UITweener kTween = gameObject.GetComponent<UITweener>();
		kTween.Play( false );
		
		m_bShowAni = false;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	// 화면이 나가는 애니션이 끝남
	private void OnFinishedAniGroup()
	{
		// Runs after either direction; the lock is cleared first so the buttons work again.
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
	
	private void OnCancelBtn()
	{
		// The back key reaches this handler too, so nothing happens while the cancel button is
		// inactive or an animation is playing.
		if( !ABtnLabel_Cancel.activeSelf ) { return; }
		if( m_bPlayAni ) { return; }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
		if( m_kCancelDelegate != null )
		{
			m_kCancelDelegate();
		}
	}
	
	private void OnSendBtn()
	{
		if( m_bPlayAni ) { return; }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
		if( m_kSendDelegate != null )
		{
			// Sends the UIInput text as typed; it is read only when a send callback is registered.
			string kTemp = EditBox_Desc.GetComponentInChildren<UIInput>().text;
			m_kSendDelegate( kTemp );
		}
	}
}
