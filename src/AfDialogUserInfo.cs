/*
 * Drives the user-info dialog: it fills its labels from the global word and string tables, plays
 * show and hide tweens on two groups, and forwards button presses to callbacks that the owning
 * screen registers. ShowAni and HideAni set m_bPlayAni, which makes every button handler return
 * early until OnFinishedHideAni clears it. That method then calls the show or the hide callback
 * according to m_bShowAni. Lobby buttons are disabled while the dialog is shown and enabled again
 * when it hides or finishes animating.
 */
using UnityEngine;

public class AfDialogUserInfo : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnFuncString( string a_kString );
	
	public GameObject AniGroup1;
	public GameObject ABtn_Back;
	public GameObject AImgLabel_Title;
	
	public GameObject AniGroup2;
	public GameObject AImg_UserInfoBG;
	public GameObject Label_MyGuidTitle;
	public GameObject Label_MyGuidDesc;
	public GameObject ABtnLabel_NickNameBtn;
	public GameObject EditBox;
	public GameObject ABtnLabel_CopyBtn;
	
	public GameObject AImgLabel_MyGuid;
	
	public GameObject EditBox_Code;
	public GameObject Label_RecommendCount;
	
	/// <summary>
	/// The show and hide callbacks are stored here and run only from OnFinishedHideAni; a null
	/// callback is skipped.
	/// </summary>
	private BtnFunc m_kShowAniDelegate;
	private BtnFunc m_kHideAniDelegate;
	
	private BtnFunc m_kBackBtnDelegate;
	
	private BtnFunc m_kCopyBtnDelegate;
	
	private BtnFuncString m_kChangeBtnDelegate;
	
	private BtnFuncString m_kSendCodeBtnDelegate;
	
	/// <summary>
	/// m_bShowAni records the last direction requested; m_bPlayAni stays true from ShowAni or
	/// HideAni until the finish handler runs.
	/// </summary>
	private bool m_bShowAni;
	private bool m_bPlayAni;
	
	protected override void Init()
	{
		SetLabel();
	}
	
	private void SetLabel()
	{
		string kText = null;
		// Each label's text is looked up by index in the global word or string table and written
		// to the first UILabel under the object.
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 245 ); // 내 정보
		this.AImgLabel_Title.GetComponentInChildren<UILabel>().text = kText;


		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 240 ); // 붙여넣기
		this.ABtnLabel_CopyBtn.GetComponentInChildren<UILabel>().text = kText;
		

		// The custom numeric format groups the UID digits in fours with spaces, and Replace turns
		// each space into " . ", so a 16-digit value such as 1234567890123456 becomes "1234 . 5678
		// . 9012 . 3456".
		kText = string.Format("{0:#### #### #### ####}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID);
		kText = kText.Replace(" ", " . ");
		
		AImgLabel_MyGuid.GetComponentInChildren<UILabel>().text = kText;
		
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10173 ); // 내 고유 번호
		this.Label_MyGuidTitle.GetComponentInChildren<UILabel>().text = kText;
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10182 ); // 친구가 여러분을 추가할 때 필요한 고유번호 입니다.
		this.Label_MyGuidDesc.GetComponentInChildren<UILabel>().text = kText;
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 250 ); // 닉네임 변경
		this.ABtnLabel_NickNameBtn.GetComponentInChildren<UILabel>().text = kText;
	}
	
	public void ShowAniDelegates( BtnFunc a_kDelegate )
	{
		m_kShowAniDelegate = a_kDelegate;
	}
	
	public void HideAniDelegates( BtnFunc a_kDelegate )
	{
		m_kHideAniDelegate = a_kDelegate;
	}
	
	public void BackBtnDelegates( BtnFunc a_kDelegate )
	{
		// Registering the back callback also makes OnBackBtn the global Android back-key handler,
		// replacing any handler set before.
		SetAndroidBackBtnDelegate();
		m_kBackBtnDelegate = a_kDelegate;
	}
	
	public void SetAndroidBackBtnDelegate()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc( OnBackBtn );
	}
	
	public void CopyBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kCopyBtnDelegate = a_kDelegate;
	}
	
	public void ChangeBtnDelegates( BtnFuncString a_kDelegate )
	{
		m_kChangeBtnDelegate = a_kDelegate;
	}
	
	public void SendCodeBtnDelegates( BtnFuncString a_kStringDelegate )
	{
		m_kSendCodeBtnDelegate = a_kStringDelegate;
	}
	
	public void SetCount( int a_iCount )
	{
		// Writes the count as plain decimal text.
		Label_RecommendCount.GetComponentInChildren<UILabel>().text = a_iCount.ToString();
	}
	
	public void SetRecommend( string a_kRecommend )
	{
		EditBox_Code.GetComponentInChildren<UILabel>().text = a_kRecommend;
	}
	
	// 화면이 들어올 때
	public void ShowAni()
	{
		// Both groups play forward; when OnFinishedHideAni later runs, it fires the show callback
		// because m_bShowAni is true.
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		
		// Each opening resets the nickname box to the current character name and empties the
		// recommend-code box, so input from an earlier visit is not kept.
		EditBox.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName;
		SetRecommend( string.Empty );
		
		m_bShowAni = true;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	// 화면이 나갈 때
	public void HideAni()
	{
		// The groups play in reverse; lobby buttons are enabled here right away, and again in
		// OnFinishedHideAni.
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		
		m_bShowAni = false;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
	}
	
	// 화면이 나가는 애니션이 끝남
	private void OnFinishedHideAni()
	{
		// This runs after either the show or the hide animation. The lock is cleared first so the
		// buttons respond again, and then the callback is chosen by the last requested direction.
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		if( m_bShowAni )
		{
			if( m_kShowAniDelegate != null )
			{
				m_kShowAniDelegate();
			}
		}
		else
		{
			if( m_kHideAniDelegate != null )
			{
				m_kHideAniDelegate();
			}
		}
	}
	
	// 댑버튼
	private void OnBackBtn()
	{
		// The Android back key reaches this handler too, so it does nothing while the visible back
		// button is inactive or an animation is playing. The sound plays only when the press is
		// accepted.
		if( !ABtn_Back.activeSelf ) { return; }
		if( m_bPlayAni ) { return; }
		
		if( m_kBackBtnDelegate != null )
		{
			m_kBackBtnDelegate();
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick );
	}
	
	// 복사 버튼
	private void OnCopyBtn()
	{
		if( m_bPlayAni ) { return; }
		
		if( m_kCopyBtnDelegate != null )
		{
			m_kCopyBtnDelegate();
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	// 닉네임 변경
	private void OnChangeNickNameBtn()
	{
		if( m_bPlayAni ) { return; }
		
		if( m_kChangeBtnDelegate != null )
		{
			// The nickname is read from the edit box label at the moment of the press, and only
			// when a change callback is registered.
			string kTemp = EditBox.GetComponentInChildren<UILabel>().text;
			m_kChangeBtnDelegate( kTemp );
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
	
	// 추천인 등록
	private void OnSendCodeBtn()
	{
		if( m_bPlayAni ) { return; }
		
		if( m_kSendCodeBtnDelegate != null )
		{
			// Passes the current text of the code box, which ShowAni empties on each opening, so
			// an untouched box sends an empty string.
			m_kSendCodeBtnDelegate( EditBox_Code.GetComponentInChildren<UILabel>().text );
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );
	}
}
