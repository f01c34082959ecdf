/*
 * Runs the friend gacha screen: a back button, a random flavour description and a set of icon
 * groups, all shown and hidden by one UITweener on this object. ShowAni and HideAni set
 * m_bPlayAni, which blocks both button handlers until OnFinishedHideAni clears it. Callers
 * register plain BtnFunc delegates for back, icon click and hide-finished, and the hide-finished
 * delegate fires only after a hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogFriendGacha : AfDialog
{
	public GameObject ABtnLabel_Back = null;
	public GameObject AImg_DescBG1 = null;
	public GameObject AImg_DescBG2 = null;
	public GameObject Label_Desc = null;
	public GameObject Group_Icon0 = null;
	public GameObject Group_Icon1 = null;
	public GameObject Group_Icon2 = null;
	public GameObject Group_Icon3 = null;
	public GameObject Group_Icon4 = null;
	public GameObject Group_Icon5 = null;
	public GameObject Group_Icon6 = null;
	public GameObject Group_Icon7 = null;
	public GameObject Group_Icon8 = null;
	public GameObject Group_Icon9 = null;
	public GameObject Group_Icon10 = null;
	private List<GameObject> m_kIconList = new List<GameObject>();
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	private BtnFunc m_kHideAniDelegates = null;
	private BtnFunc m_kBackDelegates = null;
	private BtnFunc m_kGachaIconDelegates = null;
	public delegate void BtnFunc();
	
	/// <summary>
	/// The m_bSetUp guard keeps repeat calls from appending the eleven icon groups to m_kIconList
	/// again.
	/// </summary>
	public void SetUp()
	{
		if( m_bSetUp == true )
			return;
		
		m_kIconList.Add( Group_Icon0 );
		m_kIconList.Add( Group_Icon1 );
		m_kIconList.Add( Group_Icon2 );
		m_kIconList.Add( Group_Icon3 );
		m_kIconList.Add( Group_Icon4 );
		m_kIconList.Add( Group_Icon5 );
		m_kIconList.Add( Group_Icon6 );
		m_kIconList.Add( Group_Icon7 );
		m_kIconList.Add( Group_Icon8 );
		m_kIconList.Add( Group_Icon9 );
		m_kIconList.Add( Group_Icon10 );
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	
	private void SetLabel()
	{
		string kOutputString = MonoSingletonPersistent<AfGlobalData>.Instance
			.m_kOutputWordTable.GetOutputWords( 132 );
		SetObjLabel( ABtnLabel_Back, kOutputString );
	}
	
	public void HideAniDelegates( BtnFunc a_kDelegates )
	{
		m_kHideAniDelegates = a_kDelegates;
	}
	
	public void BackBtnDelegates( BtnFunc a_kDelegates )
	{
		m_kBackDelegates = a_kDelegates;
	}
	
	public void GachaIconBtnDelegates( BtnFunc a_kDelegates )
	{
		m_kGachaIconDelegates = a_kDelegates;
	}
	
	/// <summary>
	/// With no Label_Desc or no UILabel under it, the message is dropped without error.
	/// </summary>
	private void SetMsgDesc( string a_kMsg )
	{
		if( Label_Desc == null )
			return;
		
		UILabel kLabel = Label_Desc.GetComponentInChildren<UILabel>();
		if( kLabel == null )
			return;
		
		kLabel.text = a_kMsg;
	}
	
	public void ShowAni()
	{
		UITweener kUITweener = this.gameObject.GetComponent<UITweener>();
		if( kUITweener == null )
			return;
		// Reset before Play restarts the tween from its beginning each time the screen opens, even
		// if a previous run stopped midway.
		kUITweener.Reset();
		kUITweener.Play( true );
		
		string kDesc = string.Empty;
		// The integer overload of Random.Range excludes the upper bound, so iRand is 0 to 3 and
		// each case gets one of the four description strings.
		int iRand = Random.Range( 0, 4 );
		switch( iRand )
		{
		case 0:		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10064 );		break;
		case 1:		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10065 );		break;
		case 2:		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10066 );		break;
		case 3:		kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10067 );		break;
		}
		SetMsgDesc( kDesc );
		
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
	
	private void OnFinishedHideAni()
	{
		m_bPlayAni	= false;
		
		// Clears the play flag on every finish, but calls the hide delegate only when the last
		// animation was a hide.
		if( m_bShowAni == false &&
			m_kHideAniDelegates != null )
		{
			m_kHideAniDelegates();
		}
	}
	
	
	private void OnBackBtn()
	{
		// The handler ignores clicks while the back button's object is hidden.
		if( ABtnLabel_Back.activeSelf == false )
			return;
		
		if( m_bPlayAni == true )
			return;
		
		// Returns before the sound when no back delegate is registered, so an unwired back button
		// stays silent.
		if( m_kBackDelegates == null )
			return;
		
		m_kBackDelegates();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0, 0 );
	}
	
	private void OnIconGroupBtn()
	{
		if( m_bPlayAni == true )
			return;
		
		// As with back, no registered delegate means no action and no sound.
		if( m_kGachaIconDelegates == null )
			return;
		
		m_kGachaIconDelegates();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0, 0 );
	}
}
