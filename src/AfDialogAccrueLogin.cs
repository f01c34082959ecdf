/*
 * Cumulative-login reward dialog. SetUp fills the static texts once, guarded by m_bSetUp, and
 * ShowAni calls it. SetLoginCount and SetRequital fill in the day count, the reward text and the
 * icon, replacing "1%" in table strings with the number. ShowAni and HideAni play the object's
 * UITweener forward or back and mark an animation as running; OnFinishedAni clears that mark and,
 * after a hide, calls the hide delegate without deactivating the dialog. SetOkBtnDelegate also
 * routes the global Android back button to OnOkBtn.
 */
using UnityEngine;

public class AfDialogAccrueLogin : AfDialog
{
	// ボタン関数ポインタ
	public delegate void BtnFunc();

	public GameObject AImg_BG1;// 背景1
	public GameObject AImg_BG2;// 背景2
	public GameObject AImg_Icon;// アイテムアイコン
	public GameObject ABtnLabel_Ok;// OKボタンテキスト
	public GameObject Label_DayDesc;// 累積ログイン日数表示
	public GameObject Label_Desc;// ダイアログテキスト
	public GameObject Label_GetDesc;// 獲得アイテム表示

	/// <summary>
	/// Called after a hide animation ends.
	/// </summary>
	BtnFunc m_kHideAniFunc = null;		// 非表示アニメーション再生終了後hit関数
	/// <summary>
	/// Called by OnOkBtn, and so also by the Android back button once SetOkBtnDelegate has run.
	/// </summary>
	BtnFunc m_kOkBtnFunc = null;		// OKボタンアニメーション再生終了後hit関数

	/// <summary>
	/// Tells OnFinishedAni whether the tween that ended was a show or a hide.
	/// </summary>
	bool m_bShowAni		=	false;	// 表示フラグ
	/// <summary>
	/// Blocks OnOkBtn while a tween runs.
	/// </summary>
	bool m_bPlayAni		=	false;	// アニメーション再生中フラグ

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void SetUp()
	{
		if( m_bSetUp == true )
			return;

		SetLabel();

		m_bSetUp = true;
	}

	/// <summary>
	/// ラベルに文字を設定する。
	/// </summary>
	void	SetLabel()
	{
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10087);
		SetObjLabel( Label_Desc, kText );

		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		SetObjLabel( ABtnLabel_Ok, kText );
	}
	
	/// <summary>
	/// OKボタンに設定した関数を呼ぶ
	/// </summary>
	/// <param name="a_kFunc">A k func.</param>
	public void SetOkBtnDelegate( BtnFunc a_kFunc )
	{
		m_kOkBtnFunc = a_kFunc;
		
		// The back button goes through OnOkBtn, so it is subject to the same active and animation
		// checks.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;
	}
  
	/// <summary>
	/// 非表示アニメーション完了後の関数ポインタ
	/// </summary>
	/// <param name="a_kFunc">A k func.</param>
	public void SetHideAniDelegate( BtnFunc a_kFunc )
	{
		m_kHideAniFunc = a_kFunc;
	}

	/// <summary>
	/// 累積ログイン日数設定
	/// </summary>
	/// <param name="a_iCount"></param>
	public void SetLoginCount( int a_iCount )
	{
		if( Label_DayDesc != null )
		{
			UILabel label = Label_DayDesc.GetComponentInChildren<UILabel>();
			
			if( label != null )
			{
				string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10088);
				// The count replaces the "1%" placeholder, so a template such as "1% days" with 7
				// becomes "7 days".
				kText = kText.Replace( "1%", a_iCount.ToString() );
				label.text = kText;
			}
		}
	}

	/// <summary>
	/// 獲得アイテム表示設定
	/// </summary>
	/// <param name="a_eType">A e type.</param>
	/// <param name="a_iValus">A i valus.</param>
	public void SetRequital( eGMRewardType a_eType, int a_iValus )
	{
		SetRequitalDesc( a_eType, a_iValus );
		SetIcon( a_eType );
	}

	void SetRequitalDesc( eGMRewardType a_eType, int a_iValus )
	{
		if( Label_GetDesc == null )
			return;

		UILabel label = Label_GetDesc.GetComponentInChildren<UILabel>();
		if( label == null )
			return;

		// A reward type not in the switch leaves the text empty, so the label is cleared.
		string kText = string.Empty;
		switch( a_eType )
		{
		case eGMRewardType.eCash:
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10086);
			break;
			
		case eGMRewardType.eCoin:
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10085);
			break;
			
		case eGMRewardType.eFriendShipPoint:
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10084);
			break;
		}

		kText = kText.Replace( "1%", a_iValus.ToString() );
		label.text = kText;
	}

	void SetIcon( eGMRewardType a_eType )
	{
		if( AImg_Icon == null )
			return;

		GameObject IconObj = null;

		// The loop does not stop at a match, so if several children are named "Icon", the last one
		// is used.
		for( int i = 0; i < AImg_Icon.transform.childCount; i++ )
		{
			if( AImg_Icon.transform.GetChild(i).name == "Icon" )
				IconObj = AImg_Icon.transform.GetChild(i).gameObject;
		}

		if( IconObj == null )
			return;

		UISlicedSprite icon = IconObj.GetComponentInChildren<UISlicedSprite>();
		
		if( icon == null )
			return;

		// An unlisted reward type sets an empty sprite name.
		string kName = string.Empty;
		switch( a_eType )
		{
		case eGMRewardType.eCash:
			kName = "mail_stone_icon";
			break;
			
		case eGMRewardType.eCoin:
			kName = "mail_coin_icon";
			break;
			
		case eGMRewardType.eFriendShipPoint:
			kName = "mail_friendship_icon";
			break;
		}

		icon.spriteName = kName;
	}

	/// <summary>
	/// 表示アニメーション再生
	/// </summary>
	public void ShowAni()
	{
		UITweener tween = gameObject.GetComponent<UITweener>();
		if( tween == null )
			return;

		// SetUp runs only when a tweener exists, because the null check returns first.
		SetUp();

		tween.Play( true );

		m_bShowAni = true;
		m_bPlayAni = true;
	}

	/// <summary>
	/// 非表示アニメーション再生
	/// </summary>
	public void HideAni()
	{
		UITweener tween = gameObject.GetComponent<UITweener>();
		if( tween == null )
			return;

		tween.Play( false );

		m_bShowAni = false;
		m_bPlayAni = true;
	}

	/// <summary>
	/// アニメーション完了後の処理
	/// </summary>
	void OnFinishedAni()
	{
		m_bPlayAni = false;

		if( m_bShowAni == false )
		{
			if( m_kHideAniFunc != null )
				m_kHideAniFunc();
		}
	}

	/// <summary>
	/// OKボタン
	/// </summary>
	void OnOkBtn()
	{
		// An inactive OK button object blocks both the click and the Android back-button path.
		if( ABtnLabel_Ok.activeSelf == false )
			return;

		if( m_bPlayAni == true )
			return;

		if( m_kOkBtnFunc != null )
			m_kOkBtnFunc();

		// The sound plays after the delegate, whether or not one is set.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0f, 0f );
	}
}
