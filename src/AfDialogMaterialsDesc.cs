/*
 * Shows a popup with a material's name, description and icon. ShowAni routes the Android back key
 * to OnOkBtn, shows the black backdrop, sets the OK label once and plays the opening animation.
 * OnFinishedDialogAni unblocks input. After a closing animation it also deactivates the dialog,
 * removes the backdrop and calls the registered hide delegate.
 */
using UnityEngine;


public class AfDialogMaterialsDesc : AfDialog 
{
	public GameObject ABtnLabel_Ok;
	public GameObject AImg_Icon;
	public GameObject AImg_IconBG2;
	public GameObject Label_Desc;
	public GameObject Label_Name;
	
	bool m_bShowAni;
	bool m_bPlayAni;

	public delegate void BtnFunc();
	BtnFunc m_kHideAniDelegate;
		
	/// <summary>
	/// The m_bSetUp flag means repeated ShowAni calls set the OK label only once.
	/// </summary>
	public void SetUp()
	{
		if( m_bSetUp )
			return;
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	void SetLabel()
	{
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);

		SetObjLabel( ABtnLabel_Ok, kText );
	}
	
	public void HideAniDeldgate(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate	= a_kDelegate;
	}
	
	public void SetName( string a_kName )
	{
		if( Label_Name == null )
			return;
		
		Label_Name.GetComponentInChildren<UILabel>().text = a_kName;
	}
	
	public void SetDesc( string a_kText )
	{
		if( Label_Desc == null )
			return;
		
		Label_Desc.GetComponentInChildren<UILabel>().text = a_kText;
	}
	
	public void SetIcon(string a_kIconName, string a_kIconNameBG)
	{
		if( AImg_Icon == null || AImg_IconBG2 == null )
		return;

		AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
		AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconNameBG;
	}
	
	public void ShowAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate	= OnOkBtn;
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		SetUp();
		PlayDialogAni( true );
		m_bShowAni = true;
		m_bPlayAni = true;
	}
	
	public void HideAni()
	{
		PlayDialogAni( false );
		m_bShowAni = false;
		m_bPlayAni = true;
	}
	
	/// <summary>
	/// After the opening animation this only clears the busy flag.
	/// </summary>
	void OnFinishedDialogAni()
	{
		m_bPlayAni = false;
		
		if( m_bShowAni == false )
		{
			SetActive( false );
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		
			if( m_kHideAniDelegate != null )
				m_kHideAniDelegate();
		}
	}
	
	/// <summary>
	/// Serves both the OK button and the Android back key, and is ignored while the button is
	/// hidden or an animation is running.
	/// </summary>
	void OnOkBtn()
	{
		if( ABtnLabel_Ok.activeSelf == false )
			return;
		
		if (m_bPlayAni)
			return;
		
		HideAni();
	}

}
