/*
 * Drives an equipment screen with up to five equipment pages, four name/value stat rows, a page
 * counter, a cost line and a row of page-indicator sprites. SetUp gathers the inspector fields
 * into index-ordered lists, and it must run before any list-based method does anything. Callers
 * register receivers in two ways: as a GameObject plus a method name, reached through SendMessage,
 * or as BtnFunc delegates. Button handlers and a horizontal swipe forward to these receivers.
 * ShowAni and HideAni run the two tween groups and set m_bPlayAni, which blocks the button
 * handlers until OnFinishedHideAni clears it and forwards the hide to its registered target.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogEquip : AfDialog
{
	public GameObject	AniGroup1;
	public GameObject	ABtn_Back;
	public GameObject	AImgLabel_Title;
	public GameObject	AniGroup2;
	public GameObject	AImg_BG1;
	public GameObject	AImg_BG2;
	public GameObject	AImg_BG3;
	public GameObject	AImg_BG4;
	public GameObject	ABtn_Left;
	public GameObject	ABtn_Right;
	public GameObject	ABtnLabel_AutoSetting;
	public GameObject	ABtnLabel_SkillInfo;

	public GameObject	Label_Valus0;
	public GameObject	Label_Valus1;
	public GameObject	Label_Valus2;
	public GameObject	Label_Valus3;
	public GameObject	Label_ValusName0;
	public GameObject	Label_ValusName1;
	public GameObject	Label_ValusName2;
	public GameObject	Label_ValusName3;
	public GameObject	Label_EquipPage;
	public GameObject	Label_Cost;
	public GameObject	PageIcon_0;
	public GameObject	PageIcon_1;
	public GameObject	PageIcon_2;
	public GameObject	PageIcon_3;
	public GameObject	PageIcon_4;

	public UISlicedSprite	PageIconActive_0;
	public UISlicedSprite	PageIconActive_1;
	public UISlicedSprite	PageIconActive_2;
	public UISlicedSprite	PageIconActive_3;
	public UISlicedSprite	PageIconActive_4;

	public GameObject	EquipPaga_0;
	public GameObject	EquipPaga_1;
	public GameObject	EquipPaga_2;
	public GameObject	EquipPaga_3;
	public GameObject	EquipPaga_4;


	public delegate void BtnFunc();

	private BtnFunc		m_kSkillInfoDelegate;
	private BtnFunc		m_kLeftBtnDelegate;
	private BtnFunc		m_kRightBtnDelegate;
	private BtnFunc		m_kEquipPageAniDelegate;
	/// <summary>
	/// The target and method-name pairs below are set by the matching *Delegates methods and used
	/// with SendMessage. A null target or an empty name makes the matching handler skip the
	/// forward.
	/// </summary>
	private GameObject	HideAniTarget		= null;
	private GameObject	BackBtnTarget		= null;
	private GameObject	AutoSettingBtnTarget= null;
	private GameObject	EquipIconBtnTarget	= null;
	private GameObject	PlayerBtnTarget		= null;
	private string		HideAniFunctionName	= string.Empty;
	private string		BackBtnFunctionName	= string.Empty;
	private string		AutoSettingBtnFunctionName	= string.Empty;
	private string		EquipIconBtnFunctionName	= string.Empty;
	private string		PlayerBtnFunctionName		= string.Empty;

	/// <summary>
	/// Public gate: when false, the back, auto-setting, skill-info, equip-icon and character
	/// handlers return early. The left and right buttons and the swipe ignore it. SetUp sets it
	/// back to true.
	/// </summary>
	public bool			m_bBtnActive		=	true;

	/// <summary>
	/// Set by ShowAni or HideAni and cleared only in OnFinishedHideAni; while it is set, every
	/// button handler returns early.
	/// </summary>
	private bool		m_bPlayAni			= false;

	/// <summary>
	/// Page index from the last SetEquipPage call. ShowAni reopens this page, and the swipe uses it
	/// to stop at page 0 and page 4.
	/// </summary>
	private int			m_iEquipPage		= 0; 

	/// <summary>
	/// SetUp fills these in index order, so index i in each list is the inspector field ending in
	/// i. They stay empty until SetUp runs, which makes SetValus, SetEquipPageInfo and the other
	/// list users do nothing.
	/// </summary>
	private List<GameObject>	m_kValusNameList	= new List<GameObject>();
	private List<GameObject>	m_kValusList		= new List<GameObject>();
	private List<UISlicedSprite>	m_kPageIconList		= new List<UISlicedSprite>();
	private List<GameObject>	m_kEquipPagaList	= new List<GameObject>();

	// 스와이프 값
	private float				m_fStartTime		= 0;
	/// <summary>
	/// Screen x and Time.time are recorded on press and compared on release to detect a swipe.
	/// </summary>
	private float				m_fStartTouchePos_x	= 0;
	private bool				m_bTouche			= false;


	public void SetUp()
	{
		// Guards against a second call appending the same objects again, which would double every
		// list.
		if (m_bSetUp == true)
		{
			return;
		}

		m_kPageIconList.Add( PageIconActive_0 );
		m_kPageIconList.Add( PageIconActive_1 );
		m_kPageIconList.Add( PageIconActive_2 );
		m_kPageIconList.Add( PageIconActive_3 );
		m_kPageIconList.Add( PageIconActive_4 );

		m_kValusNameList.Add( Label_ValusName0 );
		m_kValusNameList.Add( Label_ValusName1 );
		m_kValusNameList.Add( Label_ValusName2 );
		m_kValusNameList.Add( Label_ValusName3 );

		m_kValusList.Add( Label_Valus0 );
		m_kValusList.Add( Label_Valus1 );
		m_kValusList.Add( Label_Valus2 );
		m_kValusList.Add( Label_Valus3 );

		m_kEquipPagaList.Add( EquipPaga_0 );
		m_kEquipPagaList.Add( EquipPaga_1 );
		m_kEquipPagaList.Add( EquipPaga_2 );
		m_kEquipPagaList.Add( EquipPaga_3 );
		m_kEquipPagaList.Add( EquipPaga_4 );

 		SetLabel();

		m_bSetUp = true;

		m_bBtnActive	=	true;
	}

	void SetLabel()
	{
		// Button captions come from the shared output word table by numeric id.
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(120);
		SetObjLabel(ABtnLabel_AutoSetting, kText);

		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(233);
		SetObjLabel(ABtnLabel_SkillInfo, kText);
	}

	void Update()
	{
	}

	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget		= a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Registering a back receiver also makes OnBackBtn the global Android back handler,
		// replacing whatever handler was there before. The hardware key then goes through the same
		// checks as the on-screen button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnBackBtn);
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}

	public void AutoSettingBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		AutoSettingBtnTarget = a_kTarget;
		AutoSettingBtnFunctionName = a_kFunctionName;
	}

	public void EquipIconDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		EquipIconBtnTarget = a_kTarget;
		EquipIconBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// Delegate registrations replace any earlier delegate rather than adding to it.
	/// </summary>
	public void SkillInfoDelegates(BtnFunc a_kDelegate)
	{
		m_kSkillInfoDelegate = a_kDelegate;
	}
	
	public void LeftBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kLeftBtnDelegate = a_kDelegate;
	}

	public void RightBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kRightBtnDelegate = a_kDelegate;
	}

	public void EquipPageAniDelegates(BtnFunc a_kDelegate)
	{
		m_kEquipPageAniDelegate = a_kDelegate;
	}

	public void PlayerBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		PlayerBtnTarget = a_kTarget;
		PlayerBtnFunctionName = a_kFunctionName;
	}

	public void SetTitle(string a_kName)
	{
		// A missing title object or label is ignored silently.
		if (null == AImgLabel_Title)
		{
			return;
		}

		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if (null == kLabel)
		{
			return;
		}

		kLabel.text = a_kName;
	}

	/// <summary>
	/// Hides every stat row. SetValus re-shows only the rows it is given, so call this first to
	/// clear rows left over from a previous item.
	/// </summary>
	public void ResetValus()
	{
		for (int i = 0; i < m_kValusNameList.Count; ++i)
		{
			m_kValusNameList[i].SetActive(false);
		}

		for (int i = 0; i < m_kValusList.Count; ++i)
		{
			m_kValusList[i].SetActive(false);
		}
	}

	public void SetValus(int a_iIndex, string a_kValusName, string a_kValus)
	{
		// The index must be below both list counts (four after SetUp); larger indices are ignored.
		if( m_kValusList.Count <= a_iIndex )
		{
			return;
		}

		if( m_kValusNameList.Count <= a_iIndex )
		{
			return;
		}

		// The row object is shown even when it has no child UILabel; only the text update is
		// skipped.
		m_kValusNameList[a_iIndex].SetActive(true);
		UILabel kLabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
		if (null != kLabel)
		{
			kLabel.text = a_kValusName;
		}

		m_kValusList[a_iIndex].SetActive(true);
		kLabel = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
		if (null != kLabel)
		{
			kLabel.text = a_kValus;
		}
	}

	public void SetEquipPage(int a_iEquipPage, int a_iEquipMaxPage)
	{
		// Stored before the label update, so it is kept even when Label_EquipPage is missing.
		m_iEquipPage = a_iEquipPage;

		if (null != Label_EquipPage) 
		{
			UILabel kLabel = Label_EquipPage.GetComponentInChildren<UILabel>();

			if( null != kLabel )
			{
				// The page is zero-based but shown one-based: page 0 with a maximum of 5 reads "1
				// / 5".
				string kText = ( a_iEquipPage + 1).ToString() + " / ";
				kText += ( a_iEquipMaxPage ).ToString();
				kLabel.text = kText;
			}
		}

		// Only the sprite whose index equals the page is active; a page outside 0..4 leaves all
		// five hidden.
		for( int i=0; i<m_kPageIconList.Count; ++i )
		{
			bool bActive = i == a_iEquipPage ? true : false;

			m_kPageIconList[ i ].gameObject.SetActive( bActive );
		}
	}

	public void SetCost(int a_iCurr, int a_iMax)
	{
		if (null == Label_Cost)
		{
			return;
		}

		// Text 232 has its "1%" marker turned into an NGUI color tag, then text 230, holding the
		// current and maximum values, is appended after it.
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(232);
		kText = kText.Replace("1%", "[f6f60f]");

		string kCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(230);

		// Within the limit the values are inserted plain; for example, 8 and 10 fill "1%" and "2%"
		// directly.
		if( a_iCurr <= a_iMax )
		{
			kCost = kCost.Replace("1%", a_iCurr.ToString() );
			kCost = kCost.Replace("2%", a_iMax.ToString() );
		}
		else
		{
			// Over the limit, for example 12 of 10, the current value is wrapped in its own color
			// tag. The tag after it switches back to the color opened by text 232.
			string kError = string.Format("[ff0000]{0}[f6f60f]", a_iCurr.ToString()); 
			kCost = kCost.Replace("1%", kError );
			kCost = kCost.Replace("2%", a_iMax.ToString() );
		}

		kText += kCost;

		UILabel kLabel = Label_Cost.GetComponentInChildren<UILabel>();
		kLabel.text = kText;
	}

	public void ShowLeftBtn(bool a_bShow)
	{
		if (null == ABtn_Left)
		{
			return;
		}

		ABtn_Left.SetActive(a_bShow);
	}

	public void ShowRightBtn(bool a_bShow)
	{
		if (null == ABtn_Right)
		{
			return;
		}

		ABtn_Right.SetActive(a_bShow);
	}

	public void SetEquipPageInfo( int a_iIndex, AfEquipPageInfo a_kInfo )
	{
		// An index beyond the page list is ignored.
		if( m_kEquipPagaList.Count <= a_iIndex )
		{
			return;
		}

		// The page is activated so that GetComponentInChildren, which skips inactive objects by
		// default, can find its control. It is hidden again after the icons are filled.
		m_kEquipPagaList[ a_iIndex ].SetActive( true );

		AfEquipPageControl kEquipPage	=	m_kEquipPagaList[ a_iIndex ].GetComponentInChildren<AfEquipPageControl>();

		if( null == kEquipPage )
		{
			return;
		}

		kEquipPage.SetPetIcon_1(	a_kInfo.kPetIconName_1, a_kInfo.kPetIconBgName_1, a_kInfo.iPetGrade_1, a_kInfo.iPetElement_1, 
									a_kInfo.kPetLv_1, a_kInfo.kPetPlusCount_1 );

		kEquipPage.SetPetIcon_2(	a_kInfo.kPetIconName_2, a_kInfo.kPetIconBgName_2, a_kInfo.iPetGrade_2, a_kInfo.iPetElement_2, 
									a_kInfo.kPetLv_2, a_kInfo.kPetPlusCount_2 );

		kEquipPage.SetWeaponIcon(	a_kInfo.kWeaponIconName, a_kInfo.kWeaponIconBgName, a_kInfo.iWeaponGrade, a_kInfo.iWeaponElement, 
									a_kInfo.kWeaponLv, a_kInfo.kWeaponPlusCount );

		kEquipPage.SetHeadIcon(	a_kInfo.kHeadIconName, a_kInfo.kHeadIconBgName, a_kInfo.iHeadGrade,
								a_kInfo.kHeadLv, a_kInfo.kHeadPlusCount );

		kEquipPage.SetBodyIcon(	a_kInfo.kBodyIconName, a_kInfo.kBodyIconBgName, a_kInfo.iBodyGrade, 
									a_kInfo.kBodyLv, a_kInfo.kBodyPlusCount );

		kEquipPage.SetPantsIcon(	a_kInfo.kPantsIconName, a_kInfo.kPantsIconBgName, a_kInfo.iPantsGrade, 
									a_kInfo.kPantsLv, a_kInfo.kPantsPlusCount );

		// Each filled page gets OnFinishedEquipPageAni as its finish callback, which forwards to
		// the delegate set by EquipPageAniDelegates.
		kEquipPage.FinishedAniDelegate( OnFinishedEquipPageAni );

		m_kEquipPagaList[ a_iIndex ].SetActive( false );
	}

	/// <summary>
	/// Exactly the page matching the index is active; an out-of-range index hides all of them.
	/// </summary>
	public void ShowEquipPage(int a_iEquipPage)
	{
		for( int i=0; i<m_kEquipPagaList.Count; ++i )
		{
			bool bShow		=	a_iEquipPage == i ? true : false;
			m_kEquipPagaList[i].SetActive( bShow );
		}
	}

	public void AllShowCharacterImg( bool a_bShow )
	{
		for( int i=0; i<m_kEquipPagaList.Count; ++i )
		{
			AfEquipPageControl kEquipPage	=	m_kEquipPagaList[ i ].GetComponentInChildren<AfEquipPageControl>();

			// Stops at the first page without a control, so pages after it keep their current
			// character image state.
			if( null == kEquipPage )
			{
				return;
			}

			kEquipPage.ShowCharacterImg( a_bShow );
		}
	}

	public void PlayEquipPageLeftAni(int a_iIndex, bool a_bShow)
	{
		if( m_kEquipPagaList.Count <= a_iIndex )
		{
			return;
		}

		// The page is activated first so its control can be found and its animation can play;
		// nothing here hides it again.
		m_kEquipPagaList[ a_iIndex ].SetActive( true );

		AfEquipPageControl kEquipPage	=	m_kEquipPagaList[ a_iIndex ].GetComponentInChildren<AfEquipPageControl>();

		if( null == kEquipPage )
		{
			return;
		}

		if( true == a_bShow )
		{
			kEquipPage.PlayLeftShowAni();
		}
		else
		{
			kEquipPage.PlayLeftHideAni();
		}
	}

	/// <summary>
	/// Mirrors PlayEquipPageLeftAni but plays the right-side show or hide animation.
	/// </summary>
	public void PlayEquipPageRightAni(int a_iIndex, bool a_bShow)
	{
		if( m_kEquipPagaList.Count <= a_iIndex )
		{
			return;
		}

		m_kEquipPagaList[ a_iIndex ].SetActive( true );

		AfEquipPageControl kEquipPage	=	m_kEquipPagaList[ a_iIndex ].GetComponentInChildren<AfEquipPageControl>();

		if( null == kEquipPage )
		{
			return;
		}

		if( true == a_bShow )
		{
			kEquipPage.PlayRightShowAni();
		}
		else
		{
			kEquipPage.PlayRightHideAni();
		}
	}

	public void ShowAni()
	{
		// Both tween groups are required; if either is missing, nothing happens and m_bPlayAni is
		// left unchanged.
		if (null == AniGroup1 || null == AniGroup2)
		{
			return;
		}

		// Shows the page stored by the last SetEquipPage call before the tweens start.
		ShowEquipPage(m_iEquipPage);

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		// Input and lobby buttons stay blocked until OnFinishedHideAni clears the flag and
		// re-enables them.
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void HideAni()
	{
		if (null == AniGroup1 || null == AniGroup2)
		{
			return;
		}

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	/// <summary>
	/// Clears the animation lock, re-enables the lobby buttons and forwards to the HideAniDelegates
	/// receiver with this dialog as the argument. DontRequireReceiver makes a missing method a
	/// silent no-op.
	/// </summary>
	void OnFinishedHideAni()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		if (null != HideAniTarget && !string.IsNullOrEmpty(HideAniFunctionName))
		{
			HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnBackBtn()
	{
		// A hidden back button also blocks the Android back key routed here.
		if (false == ABtn_Back.activeSelf)
		{
			return;
		}

		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != BackBtnTarget && !string.IsNullOrEmpty(BackBtnFunctionName))
		{
			BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		// The back sound plays whenever both checks pass, even if no receiver is registered.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
	}
	
	void OnAutoSettingBtn()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != AutoSettingBtnTarget && !string.IsNullOrEmpty(AutoSettingBtnFunctionName))
		{
			AutoSettingBtnTarget.SendMessage(AutoSettingBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	void OnSkillInfo()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
		if (null != m_kSkillInfoDelegate )
		{
			m_kSkillInfoDelegate();
		}
	}

	/// <summary>
	/// Only the animation lock applies to the page buttons.
	/// </summary>
	void OnLeftBtn()
	{
		if( m_bPlayAni)
		{
			return;
		}

		if (null != m_kLeftBtnDelegate )
		{
			m_kLeftBtnDelegate();
		}
	}

	void OnRightBtn()
	{
		if( m_bPlayAni)
		{
			return;
		}

		if (null != m_kRightBtnDelegate )
		{
			m_kRightBtnDelegate();
		}
	}

	/// <summary>
	/// Registered with each page control in SetEquipPageInfo; forwards to the delegate set by
	/// EquipPageAniDelegates.
	/// </summary>
	void OnFinishedEquipPageAni()
	{
		if (null != m_kEquipPageAniDelegate)
		{
			m_kEquipPageAniDelegate();
		}
	}

	/// <summary>
	/// The equip icon buttons send a slot index to the same receiver: weapon 0, head 1, body 2,
	/// pants 3, first pet 4, second pet 5. These calls omit DontRequireReceiver, so Unity logs an
	/// error if the target lacks the method.
	/// </summary>
	void OnWeaponBtn()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != EquipIconBtnTarget && !string.IsNullOrEmpty(EquipIconBtnFunctionName))
		{
			EquipIconBtnTarget.SendMessage(EquipIconBtnFunctionName, 0);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	void OnHeadBtn()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		// Here the click sound plays before the message is sent, unlike the other slot buttons.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
		if (null != EquipIconBtnTarget && !string.IsNullOrEmpty(EquipIconBtnFunctionName))
		{
			EquipIconBtnTarget.SendMessage(EquipIconBtnFunctionName, 1);
		}
	}

	void OnBodyBtn()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != EquipIconBtnTarget && !string.IsNullOrEmpty(EquipIconBtnFunctionName))
		{
			EquipIconBtnTarget.SendMessage(EquipIconBtnFunctionName, 2);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	void OnPantsBtn()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != EquipIconBtnTarget && !string.IsNullOrEmpty(EquipIconBtnFunctionName))
		{
			EquipIconBtnTarget.SendMessage(EquipIconBtnFunctionName, 3);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	void OnPetBtn_1()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != EquipIconBtnTarget && !string.IsNullOrEmpty(EquipIconBtnFunctionName))
		{
			EquipIconBtnTarget.SendMessage(EquipIconBtnFunctionName, 4);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	void OnPetBtn_2()
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != EquipIconBtnTarget && !string.IsNullOrEmpty(EquipIconBtnFunctionName))
		{
			EquipIconBtnTarget.SendMessage(EquipIconBtnFunctionName, 5);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	/// <summary>
	/// The index is passed through unchanged to the PlayerBtnDelegates receiver.
	/// </summary>
	void OnCharacterBtnClick( int a_iIndex )
	{
		if (m_bPlayAni || false == m_bBtnActive)
		{
			return;
		}

		if (null != PlayerBtnTarget && !string.IsNullOrEmpty(PlayerBtnFunctionName))
		{
			PlayerBtnTarget.SendMessage(PlayerBtnFunctionName, a_iIndex);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

	void OnTouchePress()
	{
		// Only x is kept, because the swipe is horizontal only.
		Vector2 touch		=	Input.mousePosition;

		m_fStartTouchePos_x =	touch.x;
		m_fStartTime		=	Time.time;
	}
	
	void OnToucheRelease()
	{
		if( m_bTouche )
		{
			m_bTouche = false;

			return;
		}

		// A press held longer than 0.7 seconds is not treated as a swipe.
		if( (Time.time - m_fStartTime) > 0.7f ) {
			return;
		}

		float fDis	=	Input.mousePosition.x - m_fStartTouchePos_x;

		// Horizontal moves shorter than 200 pixels are ignored.
		if( System.Math.Abs( fDis ) < 200.0f )
		{
			return;
		}

		// Example: pressing at x 600 and releasing at x 350 within 0.7 s gives fDis of -250, so
		// the right delegate runs unless the page is already 4.
		if( fDis < 0.0f ) // 우측으로
		{
			if( 4 == m_iEquipPage )
			{
				return;
			}

			if (null != m_kRightBtnDelegate )
			{
				m_kRightBtnDelegate();
			}
		}
		else
		{
			// Dragging rightward goes to the previous page, which is refused on page 0.
			if( 0 == m_iEquipPage )
			{
				return;
			}

			if (null != m_kLeftBtnDelegate )
			{
				m_kLeftBtnDelegate();
			}
		}
	}
}
