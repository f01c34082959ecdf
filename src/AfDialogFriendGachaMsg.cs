/*
 * Shows a confirm dialog for a friend gacha draw: localized title, description, point label, OK
 * and Cancel, plus the player's point total. SetUp fills the fixed texts once, and ShowAni calls
 * it itself, so a caller may skip it. A UITweener on this object animates showing and hiding,
 * while m_bPlayAni blocks OK and Cancel until FinishedHideAni runs. AfFriendGachaRewardIconInfo
 * carries the data for one reward icon.
 */
using UnityEngine;

public class AfDialogFriendGachaMsg : AfDialog
{	
	public GameObject ABtnLabel_Cancel = null;
	public GameObject ABtnLabel_Ok = null;
	public GameObject AImg_BG = null;
	public GameObject Label_Desc = null;
	public GameObject Label_HavePoint = null;
	public GameObject Label_Point = null;
	public GameObject Label_Title = null;
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	private BtnFunc m_kHideAniDelegate = null;
	private BtnFunc m_kOkDelegate = null;
	private BtnFunc m_kCancelDelegate = null;
	public delegate void BtnFunc();

	public void SetUp()
	{
		if( m_bSetUp == true )
			return;
		
    	// The m_bSetUp guard means texts are set only on the first call, whether from a caller or
    	// from ShowAni.
    	SetLabel();
		
		m_bSetUp = true;
	}
	
	private void SetLabel()
	{
		string kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputStringTable.GetOutputString( 10061 );
		SetObjLabel( Label_Title, kOutputString );
		
		kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputWordTable.GetOutputWords( 125 );
		SetObjLabel( Label_Point, kOutputString );
		
		kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputStringTable.GetOutputString( 10062 );
		SetObjLabel( Label_Desc, kOutputString );
		
		kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputWordTable.GetOutputWords( 57 );
		SetObjLabel( ABtnLabel_Cancel, kOutputString );

		kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputWordTable.GetOutputWords( 50 );
		SetObjLabel( ABtnLabel_Ok, kOutputString );
	}
	
	public void HideAniDelegates( BtnFunc a_kDelegate )
	{
		m_kHideAniDelegate = a_kDelegate;
	}
	
	public void OkBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kOkDelegate = a_kDelegate;
	}
	
	public void CancelBtnDelegates( BtnFunc a_kDelegate )
	{
		// Registering Cancel also points the global Android back key at OnCancelBtn, so the
		// hardware back key cancels this dialog.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
		m_kCancelDelegate = a_kDelegate;
	}
	
	/// <summary>
	/// Fills the "1%" slot of word 126 with the point count. For example, 350 replaces "1%" with
	/// "350". A missing label object or UILabel leaves the text unchanged.
	/// </summary>
	public void SetHavePoint( int a_iHavePoint )
	{
		if( Label_HavePoint == null )
			return;
		
		UILabel kLabel = Label_HavePoint.GetComponentInChildren<UILabel>();
		if( kLabel == null )
			return;
		
		string kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputWordTable.GetOutputWords( 126 );
    	kOutputString = kOutputString.Replace( "1%", a_iHavePoint.ToString() );
		
		kLabel.text = kOutputString;
	}
	
	public void ShowAni()
	{
		UITweener kUITweener = this.gameObject.GetComponent<UITweener>();
		if( kUITweener == null )
			return;
		// SetUp runs only after the tweener check, so the texts are not filled when the tweener is
		// missing.
		SetUp();
		kUITweener.Play( true );
		
		
		m_bShowAni	= true;
		m_bPlayAni	= true;
	}
	
	public void HideAni()
	{
		UITweener kUITweener = this.gameObject.GetComponent<UITweener>();
		if( kUITweener == null )
			return;
		
		kUITweener.Play( false );
		
		m_bShowAni	= false;
		m_bPlayAni	= true;
	}
	
	/// <summary>
	/// Clears the play flag after any animation, but calls the hide delegate only after a hide.
	/// </summary>
	private void FinishedHideAni()
	{
		m_bPlayAni	= false;
		
		if( m_bShowAni == false &&
			m_kHideAniDelegate != null )
		{
			m_kHideAniDelegate();
		}
	}
	
	private void OnOkBtn()
	{

		if( m_bPlayAni == true )
			return;
		
		if( m_kOkDelegate != null )
		{
			m_kOkDelegate();
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0, 0 );
	}
	
	private void OnCancelBtn()
	{
		// The activeSelf check keeps the Android back key inert while the Cancel button is hidden.
		if( ABtnLabel_Cancel.activeSelf == false )
			return;
		
		if( m_bPlayAni == true )
			return;
		
		if( m_kCancelDelegate != null )
		{
			m_kCancelDelegate();
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0, 0 );
	}
}
/// <summary>
/// One reward icon's data: a new flag, index, icon and background sprite names, and equip, grade
/// and attribute types. Numeric fields start at -1 and names start empty until a caller fills them.
/// </summary>
public class AfFriendGachaRewardIconInfo
{
	public bool m_bNew = false;
	
	public int m_iIndex = -1;
	public string m_kIconName = string.Empty;
	public string m_kIconBgName = string.Empty;
	
	public int m_iEquipType = -1;
	public int m_iGradeType = -1;
	public int m_iAttributeType = -1;
}
