/*
 * Account-transfer dialog. SetLabel fills the button and description texts from the global string
 * set; ShowAni clears both input boxes and plays the TweenScale forward, and HideAni plays it in
 * reverse. While a tween runs, m_bPlayAni blocks all three button handlers. OnFinisheddialogAni
 * clears the flag and, after a hide, deactivates the dialog and calls the hide delegate. The
 * account button passes the typed mail and password to the delegate set by SetAccountDelegate.
 */
using UnityEngine;

/// <summary>
/// ダイアログ アカウント引継ぎ
/// </summary>
public class AfDialogAccount : AfDialog
{
	/// <summary>
	/// ボタン関数ポインタ
	/// </summary>
	public delegate void BtnFunc();
	public delegate void BtnFuncString( string a_kMail, string a_kPass );

	public GameObject ABtnLabel_Account;// accountボタンテキスト
	public GameObject ABtnLabel_WebPage;// acoount web btn text
	public GameObject ABtnLabel_Cancel;// キャンセルボタンテキスト
	public GameObject Img_BG1;// 背景1
	public GameObject AImg_BG2;// 背景2
	public GameObject EditBox_Mail;// メールアドレス入力テキスト
	public GameObject EditBox_Pass;// パスワード入力テキスト
	public GameObject Label_Desc1;// ダイアログテキスト1
	public GameObject Label_Desc2;// ダイアログテキスト2
	public GameObject Label_Desc3;// ダイアログテキスト3
	public GameObject Label_Desc4;// ダイアログテキスト4
	public GameObject Label_Desc5;// ダイアログテキスト5

	/// <summary>
	/// Called only after a hide animation ends, once the dialog has been deactivated.
	/// </summary>
	BtnFunc m_kHideAniDelegate = null;		// 非表示アニメーション再生終了後hit関数

	/// <summary>
	/// Receives the mail and password text; when null, the account button only plays the click
	/// sound.
	/// </summary>
	BtnFuncString m_kAccountDelegate = null;// アカウント関数

	/// <summary>
	/// Tells the finish handler whether the tween that ended was a show or a hide.
	/// </summary>
	bool	m_bShowAni = false;			// 表示フラグ
	/// <summary>
	/// Set by ShowAni and HideAni and cleared when a tween ends; the buttons ignore clicks while it
	/// is true.
	/// </summary>
	bool	m_bPlayAni	=	false;	// アニメーション再生中フラグ

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Init()
	{
	}

	/// <summary>
	/// ラベルに文字を設定する。
	/// </summary>
	public void	SetLabel()
	{
		// Each label object must be assigned and have a UILabel child, since no null checks are
		// made.
		ABtnLabel_Account.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccount_AccountBtn;
		ABtnLabel_WebPage.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccount_WebPageBtn;
		ABtnLabel_Cancel.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccount_Cancel;
		Label_Desc1.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccountDesc_1;
		Label_Desc2.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccountDesc_2;
		Label_Desc3.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccountDesc_3;
		Label_Desc4.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccountDesc_4;
		Label_Desc5.GetComponentInChildren<UILabel>().text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccountDesc_5;
	}

	/// <summary>
	/// 非表示アニメーション完了後の関数ポインタ
	/// </summary>
	/// <param name="a_kDelegate">A k delegate.</param>
	public void SetHideAniDelegate( BtnFunc a_kDelegate )
	{
		m_kHideAniDelegate = a_kDelegate;
	}

	/// <summary>
	/// アカウント関数設定
	/// </summary>
	/// <param name="a_kDelegate">A k delegate.</param>
	public void SetAccountDelegate( BtnFuncString a_kDelegate )
	{
		m_kAccountDelegate = a_kDelegate;
	}

	/// <summary>
	/// 表示アニメーション再生
	/// </summary>
	public void ShowAni()
	{
		// This object must have a TweenScale.
		gameObject.GetComponent<TweenScale>().Play(true);

		// The inputs are cleared on every show so an earlier entry is not offered again.
		EditBox_Mail.GetComponentInChildren<UIInput>().text = string.Empty;
		EditBox_Pass.GetComponentInChildren<UIInput>().text = string.Empty;

		m_bShowAni = true;
		m_bPlayAni = true;
	}

	/// <summary>
	/// 非表示アニメーション再生
	/// </summary>
	public void HideAni()
	{
		gameObject.GetComponent<TweenScale>().Play(false);
		m_bShowAni = false;
		m_bPlayAni = true;
	}

	/// <summary>
	/// アニメーション完了後の処理
	/// </summary>
	void OnFinisheddialogAni()
	{
		// The flag is cleared before any hide handling, so buttons respond again once the tween
		// ends.
		m_bPlayAni = false;
		if( m_bShowAni == false )
		{
			// The dialog is deactivated before the delegate runs.
			SetActive(false);

			if( m_kHideAniDelegate != null )
				m_kHideAniDelegate();
		}
	}

	/// <summary>
	/// アカウントボタン
	/// </summary>
	void OnAccountBtn()
	{
		// Clicks during a show or hide tween are dropped, and no sound plays.
		if( m_bPlayAni == true )
			return;

		if( EditBox_Mail == null || EditBox_Pass == null )
			return;

		if( m_kAccountDelegate != null )
		{
			// The entered text is read from the input boxes and may be empty.
			string kMail = EditBox_Mail.GetComponentInChildren<UIInput>().text;
			string kPass = EditBox_Pass.GetComponentInChildren<UIInput>().text;
			m_kAccountDelegate( kMail, kPass );
		}

		// The click sound plays whether or not a delegate is set, but not when an earlier check
		// returned.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0f, 0f );
	}

	/// <summary>
	/// webページボタン
	/// </summary>
	void OnWebPageBtn()
	{
		if( m_bPlayAni == true )
			return;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0f, 0f );

		// The account web page opens through the global web view after the click sound.
		MonoSingletonPersistent<AfGlobalUI>.Instance.m_webView.ShowGarrezaAccount();
	}

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	void OnCancelBtn()
	{
		if( m_bPlayAni == true )
			return;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0f, 0f );
		// The dialog closes only once the reverse tween finishes and the finish handler
		// deactivates it.
		HideAni();
	}
}
