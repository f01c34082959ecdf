/*
 * Fills up to two pet panels, each with an icon, a level or master badge and a description string,
 * and animates the dialog in and out. Init hides both panels, SetPetInfo_1 and SetPetInfo_2 fill
 * and reveal them, and ShowAni picks Pet1's position from whether Pet2 is active. FinshedDialogAni
 * then runs the show or hide delegate according to the last call.
 */
using UnityEngine;

public class AfDialogFriendlyLevelUp : AfDialog
{
	public GameObject	Pet1 = null ;
	public GameObject	Pet1_AImg_Level = null ;
	public GameObject	Pet1_AImg_Master = null ;
	public GameObject	Pet1_AImg_PetIcon = null ;
	public GameObject	Pet1_Label_Desc = null ;
	
	public GameObject	Pet2 = null ;
	public GameObject	Pet2_AImg_Level = null ;
	public GameObject	Pet2_AImg_Master = null ;
	public GameObject	Pet2_AImg_PetIcon = null ;
	public GameObject	Pet2_Label_Desc = null ;
	
	/// <summary>
	/// Set by ShowAni and cleared by HideAni; FinshedDialogAni reads it to pick a delegate.
	/// </summary>
	bool	m_bShowAni			= false;

	public delegate void	BtnFunc();
	BtnFunc	m_kShowAniDelegate	= null;
	BtnFunc	m_kHideAniDelegate	= null;
		
	protected override void Init()
	{
		Pet1.SetActive( false ) ;
		Pet2.SetActive( false ) ;
	}
	
	public void SetShowAniDelegate( BtnFunc a_kDelegate )
	{
		m_kShowAniDelegate = a_kDelegate ;
	}
	
	public void SetHideAniDelegate( BtnFunc a_kDelegate )
	{
		m_kHideAniDelegate = a_kDelegate ;
	}
	
	// SetPet_1
	public void SetPetInfo_1( string a_kIconName, string a_kIconBgName, int a_iAttributeType, int a_iGrade, bool a_bMaster )
	{
		Pet1.SetActive( true ) ;
		
		Pet1_AImg_PetIcon.GetComponent<AfUIItemIconControl>().SetIcon( a_kIconName, a_kIconBgName, 4, a_iGrade, a_iAttributeType );
		// The master flag shows exactly one of the two badges and picks which of two table strings
		// GetDesc returns.
		Pet1_AImg_Level.SetActive( !a_bMaster );
		Pet1_AImg_Master.SetActive( a_bMaster );
		Pet1_Label_Desc.GetComponentInChildren<UILabel>().text = GetDesc( a_bMaster );
	}
	
	// SetPet_2
	public void SetPetInfo_2( string a_kIconName, string a_kIconBgName, int a_iAttributeType, int a_iGrade, bool a_bMaster )
	{
		Pet2.SetActive( true ) ;
		
		Pet2_AImg_PetIcon.GetComponent<AfUIItemIconControl>().SetIcon( a_kIconName, a_kIconBgName, 4, a_iGrade, a_iAttributeType );
		Pet2_AImg_Level.SetActive( !a_bMaster );
		Pet2_AImg_Master.SetActive( a_bMaster );
		Pet2_Label_Desc.GetComponentInChildren<UILabel>().text = GetDesc( a_bMaster );
	}
	
	string GetDesc( bool a_bMaster )
	{
		string kString = string.Empty;
		
		if( a_bMaster )
		{
			kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10250);
		}
		else
		{
			kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10249);
		}
		
		return kString ;
	}
	
	public void ShowAni()
	{
		// Call after the SetPetInfo methods, since Pet2's active state decides Pet1's height: y 0
		// with both pets, y -60 with Pet1 alone.
		if( Pet2.activeSelf )
		{
			Pet1.transform.localPosition = new Vector3( 0, 0, 0 );
		}
		else
		{
			Pet1.transform.localPosition = new Vector3( 0, -60, 0 );
		}
		
		m_bShowAni = true;
		PlayDialogAni( true ) ;
	}
	
	public void HideAni()
	{
		m_bShowAni = false;
		PlayDialogAni( false ) ;
	}

	/// <summary>
	/// Runs the show delegate after ShowAni and the hide delegate after HideAni; a null delegate is
	/// skipped.
	/// </summary>
	void FinshedDialogAni()
	{		
		if(m_bShowAni)
		{
			if( m_kShowAniDelegate != null )
				m_kShowAniDelegate() ;
		}
		else
		{
			if( m_kHideAniDelegate != null )
				m_kHideAniDelegate() ;
		}
	}
}
