using UnityEngine;
using DG.Tweening;

/// <summary>
/// アフターフォロー ゾーン選択ボタン表示
/// </summary>
public class AfZoneBtnControl : MonoBehaviour
{
	public GameObject	AImg_BG;// 背景
	public GameObject AImg_Clear;// クリアアイコン表示
	public GameObject AImg_New;// NEWアイコン

	public GameObject Label_BottomDesc;
	public GameObject Label_Name;// 名前
	public GameObject Label_TopDesc;

	public GameObject BtnTarget;// ボタンイベント送信ターゲット
	public string BtnFunctionName = string.Empty;// ボタンイベント送信関数名
	int					m_iIndex;				// 配置場所

	bool m_bDrag;// ドラッグフラグ

	/// <summary>
	/// ボタンからイベントを受け取るゲームオブジェクトの登録
	/// </summary>
	/// <param name="a_kTarget">登録target.</param>
	/// <param name="a_kFunctionName">登録functionName.</param>
	public void SetBtnDelegates( GameObject a_kTarget, string a_kFunctionName)
	{
		BtnTarget = a_kTarget;
		BtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 表示場所の取得
	/// </summary>
	/// <returns>The index.</returns>
	public int GetIndex()
	{
		return	m_iIndex;
	}

	/// <summary>
	/// 表示場所の設定
	/// </summary>
	/// <param name="a_iIndex">A index.</param>
	public void SetIndex(int a_iIndex)
	{
		m_iIndex	=	a_iIndex;
	}

	/// <summary>
	/// 名前の表示
	/// </summary>
	/// <param name="a_kName">名前.</param>
	public void SetName( string a_kName )
	{
		if( Label_Name == null )
			return;

		UILabel text = Label_Name.GetComponentInChildren<UILabel>();
		if( text == null )
			return;

		text.text = a_kName;
	}

	public void SetTopDesc( string a_kDesc )
	{
		if( Label_TopDesc == null )
			return;

		UILabel text = Label_TopDesc.GetComponentInChildren<UILabel>();
		if( text == null )
			return;

		text.text = a_kDesc;
	}

	public void SetBottomDesc( string a_kDesc )
	{
		if( Label_BottomDesc == null )
			return;

		UILabel text = Label_BottomDesc.GetComponentInChildren<UILabel>();
		if( text == null )
			return;

		text.text = a_kDesc;
	}

	/// <summary>
	/// NEWアイコンの表示、非表示を設定
	/// </summary>
	/// <param name="a_bShow">If set to <c>true</c> show.</param>
	public void ShowNewIcon( bool a_bShow )
	{
		if( AImg_New == null )
			return;

		UISlicedSprite icon = AImg_New.GetComponentInChildren<UISlicedSprite>();
		if( icon == null )
			return;

		// The NEW icon is hidden through alpha rather than deactivation, so its object stays
		// active and keeps its layout.
		icon.alpha = a_bShow ? 1f : 0f;
	}

	/// <summary>
	/// クリアアイコンの表示、非表示を設定
	/// </summary>
	/// <param name="a_bShow">If set to <c>true</c> show.</param>
	public void ShowClearIcon( bool a_bShow )
	{
		if( AImg_Clear == null )
			return;

		// The clear icon, unlike the NEW icon, is shown and hidden by activating the whole object.
		AImg_Clear.SetActive( a_bShow );
	}

	/// <summary>
	/// ドラッグフラグ設定
	/// </summary>
	void OnDrag()
	{
		m_bDrag = true;
	}

	/// <summary>
	/// ボタンセット
	/// </summary>
	void OnBtnClick()
	{
		// A drag makes the release that follows it not count as a click, and the flag is cleared
		// so only that one release is swallowed.
		if( m_bDrag )
		{
			m_bDrag = false;
			return;
		}

		// SendMessage passes the display slot index, so the receiving method must accept a single
		// int.
		if( BtnTarget != null && !string.IsNullOrEmpty(BtnFunctionName))
			BtnTarget.SendMessage( BtnFunctionName, m_iIndex);
	}

	/// <summary>
	/// ボタンの拡大アニメーション再生
	/// </summary>
	/// <param name="a_Obj">A object.</param>
	void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if( a_Obj == null )
			return;

		TweenScale	TS	=	a_Obj.GetComponent<TweenScale>();
		if (TS == null)
			return;

		TS.Reset();
		TS.duration = 0.15f;
		TS.from = new Vector3(1.0f, 1.0f, 1.0f);
		TS.to = new Vector3(1.05f, 1.05f, 1.05f);
		// Plays forward from 1.0 to 1.05 over 0.15 seconds; Reset first so a press during a
		// running tween restarts cleanly.
		TS.Play(true);
	}

	/// <summary>
	/// ボタンの縮小アニメーション再生
	/// </summary>
	/// <param name="a_Obj">A object.</param>
	void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if( a_Obj == null )
			return;

		TweenScale	TS	=	a_Obj.GetComponent<TweenScale>();
		if (TS == null)
			return;

		TS.Reset();
		TS.duration = 0.15f;
		// Starts from the current scale so a release mid-grow shrinks back without a jump.
		TS.from = a_Obj.transform.localScale;
		TS.to = new Vector3(1.0f, 1.0f, 1.0f);
		TS.Play(true);
	}
}
