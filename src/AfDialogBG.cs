/*
 * Keeps at most one of six background image objects active. ShowBG returns early when the
 * requested type is already visible; otherwise it hides all of them, records the type, loads that
 * type's texture from the global resources and assigns it to the matching object's UITexture.
 * GetBGType returns the last requested type, even after HideBG.
 */
using UnityEngine;

public class AfDialogBG : AfDialog
{
	public GameObject Img_BaseBG;// ベース画面背景
	public GameObject Img_HomeBG;// ホーム画面背景
	public GameObject Img_GachaBG;// ガチャ画面背景
	public GameObject Img_ZoneBG_01;// ゾーン画面01背景
	public GameObject Img_ZoneBG_02;// ゾーン画面02背景
	public GameObject Img_ZoneBG_03;// ゾーン画面03背景

	eBGType			m_eType;						// 表示する画像の種類
	bool			m_bVisible;						// 背景表示中か

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Init()
	{
	}

	/// <summary>
	/// 背景表示
	/// </summary>
	/// <param name="a_eType">A e type.</param>
	public void ShowBG( eBGType a_eType )
	{
		// 既に表示されている画像だったら終了
		if( m_bVisible && m_eType == a_eType )
			return;

		// 別の画像を表示していたら非表示にする
		HideBG();

		// The type and visibility are recorded even when the type maps to no object.
		m_eType = a_eType;
		m_bVisible = true;

		Texture2D kTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.GetBgTexture( m_eType );

		GameObject kObject = null;
		switch( a_eType )
		{
		case eBGType.eBase:
			kObject = Img_BaseBG;
			break;

		case eBGType.eHome:
			kObject = Img_HomeBG;
			break;

		case eBGType.eGacha:
			kObject = Img_GachaBG;
			break;

		case eBGType.eZone01:
			kObject = Img_ZoneBG_01;
			break;
			
		case eBGType.eZone02:
			kObject = Img_ZoneBG_02;
			break;
			
		case eBGType.eZone03:
			kObject = Img_ZoneBG_03;
			break;
		}

		if( kObject != null )
		{
			kObject.SetActive( true );
			// The chosen object must have a UITexture in itself or its children.
			UITexture kUITexture = kObject.GetComponentInChildren<UITexture>();
			kUITexture.mainTexture = kTexture;
		}
	}

	/// <summary>
	/// 背景非表示
	/// </summary>
	public void HideBG()
	{
		m_bVisible = false;
		// All six objects must be assigned.
		Img_BaseBG.SetActive( false );
		Img_HomeBG.SetActive( false );
		Img_GachaBG.SetActive( false );
		Img_ZoneBG_01.SetActive( false );
		Img_ZoneBG_02.SetActive( false );
		Img_ZoneBG_03.SetActive( false );
	}

	/// <summary>
	/// 表示中の背景タイプ
	/// </summary>
	/// <returns>The bG type.</returns>
	public eBGType GetBGType()
	{
		return m_eType;
	}
}
