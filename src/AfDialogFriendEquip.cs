/*
 * Drives a friend's equipment dialog: two tweened groups slide in or out, four name/value stat
 * rows, a cost line, the equipment icon page and a character close-up. SetUp must run first,
 * because it fills the stat-row lists, hides the close-up, sets localized button texts and the
 * backdrop texture. ShowAni and HideAni set m_bPlayAni, and every button handler ignores clicks
 * while it is true. OnFinishedHideAni clears it, re-enables lobby buttons and, only after a hide,
 * forwards to the registered target by SendMessage. The back and pet-info buttons report through a
 * target object and method name, while skill info reports through a BtnFunc delegate.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button targets live in two forms: back, pet-info and hide-finished use a GameObject plus a
/// method name for SendMessage, and skill info uses a BtnFunc delegate.
/// </summary>
public class AfDialogFriendEquip : AfDialog
{
	public GameObject AniGroup1 = null;
	public GameObject ABtn_Back = null;
	public GameObject AImgLabel_Title = null;
	public GameObject AniGroup2 = null;
	public GameObject AImg_BG1 = null;
	public GameObject AImg_BG2 = null;
	public GameObject AImg_BG3 = null;
	public GameObject AImg_BG4 = null;
	public GameObject ABtnLabel_BackPetInfo = null;
	public GameObject ABtnLabel_SkillInfo = null;
	public GameObject Label_Valus0 = null;
	public GameObject Label_Valus1 = null;
	public GameObject Label_Valus2 = null;
	public GameObject Label_Valus3 = null;
	public GameObject Label_ValusName0 = null;
	public GameObject Label_ValusName1 = null;
	public GameObject Label_ValusName2 = null;
	public GameObject Label_ValusName3 = null;
	public GameObject Label_Cost = null;
	public GameObject EquipInfo = null;
	public AfDialogCharacterZoom m_kDialogCharacterZoom = null;
	public GameObject m_kShadowQuad = null;
	public GameObject m_kShadowZoomQuad = null;
	public GameObject m_kPlayerCamera = null;
	public GameObject m_kPlayerZoomCamera = null;
	private BtnFunc m_kSkillInfoDelegate = null;
	private GameObject HideAniTarget = null;
	private GameObject BackBtnTarget = null;
	private GameObject BackPetInfoBtnTarget = null;
	private string HideAniFunctionName = string.Empty;
	private string BackBtnFunctionName = string.Empty;
	private string BackPetInfoBtnFunctionName = string.Empty;
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	/// <summary>
	/// Indexed by row number 0 to 3. This list is filled by SetUp, and SetValus and ResetValus read
	/// it.
	/// </summary>
	private List<GameObject> m_kValusNameList = new List<GameObject>();
	private List<GameObject> m_kValusList = new List<GameObject>();
	public delegate void BtnFunc();
	
	public void SetUp()
	{
		// m_bSetUp makes later calls no-ops; without it, each call would append the four labels
		// again and the lists would hold duplicates.
		if( m_bSetUp == true )
			return;
		
		m_kValusNameList.Add( Label_ValusName0 );
		m_kValusNameList.Add( Label_ValusName1 );
		m_kValusNameList.Add( Label_ValusName2 );
		m_kValusNameList.Add( Label_ValusName3 );
		
		m_kValusList.Add( Label_Valus0 );
		m_kValusList.Add( Label_Valus1 );
		m_kValusList.Add( Label_Valus2 );
		m_kValusList.Add( Label_Valus3 );
		
		// Starts with the close-up dialog hidden, so the first view shows only the normal camera
		// set.
		if( m_kDialogCharacterZoom != null )
		{
			m_kDialogCharacterZoom.SetActive(false);
		}
		
    	SetLabel();
		
		ChangeShadowGuadBG();
		
		m_bSetUp = true;
	}
	
	private void ChangeShadowGuadBG()
	{
		// Both quads take the background texture for the current global background type, so the
		// backdrop matches that setting in normal and zoom views.
		Texture a = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources
			.GetBgTexture( MonoSingletonPersistent<AfGlobalData>.Instance.GetBGType() );
		
		Texture b = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources
			.GetBgTexture( MonoSingletonPersistent<AfGlobalData>.Instance.GetBGType() );
		
		// Assigning material.mainTexture goes through Renderer.material, which gives each quad its
		// own material instance, so other users of the shared material are unchanged.
		m_kShadowQuad.gameObject.GetComponent<MeshRenderer>().material.mainTexture = a;
		m_kShadowZoomQuad.gameObject.GetComponent<MeshRenderer>().material.mainTexture = b;
	}
	
	private void SetLabel()
	{
		// Each button or title label is optional, and a missing object or a missing UILabel child
		// leaves that text untouched.
		if( ABtnLabel_BackPetInfo != null )
		{
			UILabel kUILabel = ABtnLabel_BackPetInfo.GetComponentInChildren<UILabel>();
			if( kUILabel != null )
			{
				string kString = MonoSingletonPersistent<AfGlobalData>.Instance
					.m_kOutputWordTable.GetOutputWords( 32 );
				
				kUILabel.text = kString;
			}
		}
		
		if( ABtnLabel_SkillInfo != null )
		{
			UILabel kUILabel = ABtnLabel_SkillInfo.GetComponentInChildren<UILabel>();
			if( kUILabel != null )
			{
				string kString = MonoSingletonPersistent<AfGlobalData>.Instance
					.m_kOutputWordTable.GetOutputWords( 233 );
				
				kUILabel.text = kString;
			}
		}
		
		if( AImgLabel_Title != null )
		{
			UILabel kUILabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
			if( kUILabel != null )
			{
				string kString = MonoSingletonPersistent<AfGlobalData>.Instance
					.m_kOutputWordTable.GetOutputWords( 258 );
				
				kUILabel.text = kString;
			}
		}
	}
	
	public void HideAniDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}
	
	public void BackBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		// This also routes the global Android back button to OnBackBtn, replacing whatever
		// delegate was registered before.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}
	
	public void BackPetInfoBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		BackPetInfoBtnTarget = a_kTarget;
		BackPetInfoBtnFunctionName = a_kFunctionName;
	}
	
	public void SkillInfoDelegates( BtnFunc a_kDelegate )
	{
		m_kSkillInfoDelegate = a_kDelegate;
	}
	
	/// <summary>
	/// Only deactivates the rows and leaves their old text in place. Before SetUp the lists are
	/// empty, so nothing happens.
	/// </summary>
	public void ResetValus()
	{
		for( int i = 0; i < m_kValusNameList.Count; ++i )
		{
			m_kValusNameList[i].SetActive( false );
		}
		
		for( int i = 0; i < m_kValusList.Count; ++i )
		{
			m_kValusList[i].SetActive( false );
		}
	}
	
	public void SetValus( int a_iIndex, string a_kValusName, string a_kValus )
	{
		// Only indices below both list counts (0 to 3 after SetUp) are applied; larger indices
		// return without changing anything.
		if( m_kValusList.Count <= a_iIndex
			|| m_kValusNameList.Count <= a_iIndex )
			return;
		
		m_kValusNameList[a_iIndex].SetActive( true );
		UILabel kNameLabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
		if( kNameLabel != null )
		{
			kNameLabel.text = a_kValusName;
		}
		
		m_kValusList[a_iIndex].SetActive( true );
		UILabel kLabel = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
		if( kLabel != null )
		{
			kLabel.text = a_kValus;
		}
	}
	
	/// <summary>
	/// Builds a prefix from word 232 with "1%" swapped for a color tag, then a current/max line
	/// from word 230. Example: 5 and 10 replace "1%" with "5" and "2%" with "10". For 12 and 10,
	/// the current value exceeds the max, so "1%" becomes "[ff0000]12[f6f60f]" and only that number
	/// is colored differently.
	/// </summary>
	public void SetCost( int a_iCurr, int a_iMax )
	{
		if( Label_Cost == null )
			return;
		
		
		string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 232 );
		kString = kString.Replace( "1%", "[f6f60f]" );
		
		string kString1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 230 );
		
		if( a_iCurr <= a_iMax )
		{
			kString1 = kString1.Replace( "1%", a_iCurr.ToString() );
			kString1 = kString1.Replace( "2%", a_iMax.ToString() );
		}
		else
		{
			string kTmp = string.Format( "[ff0000]{0}[f6f60f]", a_iCurr.ToString() );
			kString1 = kString1.Replace( "1%", kTmp );
			kString1 = kString1.Replace( "2%", a_iMax.ToString() );
		}
		
		kString = kString + kString1;
		
		// Unlike the early return above, this assumes Label_Cost has a UILabel child.
		Label_Cost.GetComponentInChildren<UILabel>().text = kString;
	}
	
	/// <summary>
	/// Hands each slot of the page info to the AfEquipPageControl found under EquipInfo. The two
	/// pets and the weapon also pass an element value, but head, body and pants do not. Without a
	/// page control nothing is set.
	/// </summary>
	public void SetEquipInfo( AfEquipPageInfo a_kInfo )
	{
		AfEquipPageControl kEquipPageControl = EquipInfo.GetComponentInChildren<AfEquipPageControl>();
		
		if( kEquipPageControl == null )
			return;
		
		// Pet1
		kEquipPageControl.SetPetIcon_1( a_kInfo.kPetIconName_1, a_kInfo.kPetIconBgName_1,
		a_kInfo.iPetGrade_1, a_kInfo.iPetElement_1,
		a_kInfo.kPetLv_1, a_kInfo.kPetPlusCount_1 );
		
		// Pet2
		kEquipPageControl.SetPetIcon_2( a_kInfo.kPetIconName_2, a_kInfo.kPetIconBgName_2,
		a_kInfo.iPetGrade_2,  a_kInfo.iPetElement_2,
		a_kInfo.kPetLv_2, a_kInfo.kPetPlusCount_2 );
		
		// Weapon
		kEquipPageControl.SetWeaponIcon( a_kInfo.kWeaponIconName, a_kInfo.kWeaponIconBgName,
		a_kInfo.iWeaponGrade, a_kInfo.iWeaponElement,
		a_kInfo.kWeaponLv, a_kInfo.kWeaponPlusCount );
		
		// Head
		kEquipPageControl.SetHeadIcon( a_kInfo.kHeadIconName, a_kInfo.kHeadIconBgName,
		a_kInfo.iHeadGrade, a_kInfo.kHeadLv, a_kInfo.kHeadPlusCount );
		
		// Body
		kEquipPageControl.SetBodyIcon( a_kInfo.kBodyIconName, a_kInfo.kBodyIconBgName,
		a_kInfo.iBodyGrade, a_kInfo.kBodyLv, a_kInfo.kBodyPlusCount );
		
		// Pants
		kEquipPageControl.SetPantsIcon( a_kInfo.kPantsIconName, a_kInfo.kPantsIconBgName,
		a_kInfo.iPantsGrade, a_kInfo.kPantsLv, a_kInfo.kPantsPlusCount );
	}
	
	
	/// <summary>
	/// Hides the close-up again in case it was left open, then slides both groups in. Lobby buttons
	/// stay disabled until the slide finishes.
	/// </summary>
	public void ShowAni()
	{
		if( AniGroup1 == null || AniGroup2 == null )
			return;
		
		if( m_kDialogCharacterZoom != null )
		{
			m_kDialogCharacterZoom.SetActive(false);
		}
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( true );
		
		m_bShowAni	= true;
		m_bPlayAni	= true;
		
		// The plain shadow quad shows with the dialog, and HideAni turns it off again.
		m_kShadowQuad.SetActive(true);
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void HideAni()
	{
		if( AniGroup1 == null || AniGroup2 == null )
			return;
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( false );
		
		m_bShowAni	= false;
		// m_bPlayAni is set during hides as well, so buttons stay blocked until OnFinishedHideAni
		// clears it.
		m_bPlayAni	= true;
		
		m_kShadowQuad.SetActive(false);
		
		// Lobby buttons are disabled during both show and hide. Only OnFinishedHideAni turns them
		// back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	/// <summary>
	/// Runs when a slide finishes, in either direction. It always unblocks input, but calls the
	/// hide target only when m_bShowAni is false, so a finished show never triggers the close
	/// callback.
	/// </summary>
	private void OnFinishedHideAni()
	{
		m_bPlayAni = false;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		// An unset target or an empty function name means nothing is sent. DontRequireReceiver
		// keeps a missing method on the target from raising an error.
		if( m_bShowAni == false &&
			HideAniTarget != null && string.IsNullOrEmpty( HideAniFunctionName ) == false )
		{
			HideAniTarget.SendMessage( HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private	void OnBackBtn()
	{
		// The activeSelf check covers the Android path: while the back button is hidden, the
		// hardware back key does nothing.
		if( ABtn_Back.activeSelf == false )
			return;
		
		if( m_bPlayAni == true )
			return;
		
		if( BackBtnTarget != null && string.IsNullOrEmpty( BackBtnFunctionName ) == false )
		{
			BackBtnTarget.SendMessage( BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		
		// The click sound plays even when no back target is registered.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0, 0 );
	}
	
	private void OnBackPetInfoBtn()
	{
		if( m_bPlayAni == true )
			return;
		
		if( BackPetInfoBtnTarget != null && string.IsNullOrEmpty( BackPetInfoBtnFunctionName ) == false )
		{
			BackPetInfoBtnTarget.SendMessage( BackPetInfoBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0, 0 );	
	}
	
	private void OnSkillInfo()
	{
		if( m_bPlayAni == true )
			return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0, 0 );	
		
		// The sound plays before the delegate, and with no delegate set only the sound plays.
		if( m_kSkillInfoDelegate != null )
		{
			m_kSkillInfoDelegate();
		}
	}
	
	/// <summary>
	/// Swaps to the close-up: the plain quad and camera go off, the zoom quad and camera go on. The
	/// zoom dialog then opens with OnCharacterZoomOkBtn as its OK handler, and that method reverses
	/// each swap.
	/// </summary>
	private void OnCharacterBtnClick()
	{
		if(m_bPlayAni == true)
			return;
		
		if(m_kDialogCharacterZoom == null)
			return;
		
		m_kShadowQuad.SetActive(false);
		m_kShadowZoomQuad.SetActive(true);
		
		m_kPlayerCamera.SetActive(false);
		m_kPlayerZoomCamera.SetActive(true);
		
		m_kDialogCharacterZoom.SetActive(true);
	
		m_kDialogCharacterZoom.OkBtnDelegates(OnCharacterZoomOkBtn);
		m_kDialogCharacterZoom.ShowAni( 0, true );
	}
	
	private void OnCharacterZoomOkBtn()
	{
		// Reverses the swaps made in OnCharacterBtnClick, starting with closing the zoom dialog.
		m_kDialogCharacterZoom.HideAni();
		
		m_kShadowQuad.SetActive(true);
		m_kShadowZoomQuad.SetActive(false);
		
		m_kPlayerCamera.SetActive(true);
		m_kPlayerZoomCamera.SetActive(false);
	}
}
