/*
 * Runs the premium gacha result dialog as a chain of tween and coroutine steps. SetUp caches star
 * positions and label lists once, SetGachInfo supplies the current and previous results, and
 * ShowAni opens the dialog. When OnFinishedHideAni runs after a show, it spins a star, and one
 * second later ShowMode plays any hyper or lucky effects and starts PlayStarPosAni.
 * OnFinishedStarPosAni then goes to ShowNext, either directly or after a level-up banner, and
 * ShowNext reveals the labels, the icons, a message and the back button. m_bPlayAni blocks the
 * back and icon handlers while a tween runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogPremiumGacha: AfDialog 
{
	public GameObject ABtnLabel_Back;
	public GameObject AImg_DescBG1;

	public GameObject AImg_Star1;
	public GameObject AImg_Star2;
	public GameObject AImg_LevelUp1;
	public GameObject AImg_LevelUp2;

	public GameObject AImg_Normal1;
	public GameObject AImg_Normal2;
	
	public GameObject AImg_Last1;
	public GameObject AImg_Last2;

	public GameObject Label_Desc;
	public GameObject Label_StarLv1_1;
	public GameObject Label_StarLv1_2;
	public GameObject Label_StarLv1_3;
	public GameObject Label_StarLv1_4;
	public GameObject Label_StarLv2_1;
	public GameObject Label_StarLv2_2;
	public GameObject Label_StarLv2_3;
	public GameObject Label_StarLv2_4;

	public GameObject AImgLabel_TitleDesc;
	
	/// <summary>
	/// Holds one container per item count; the entry at count minus one is shown, for example index
	/// 2 for three items.
	/// </summary>
	public List< GameObject > m_kIconGroupList = new List<GameObject>();
	/// <summary>
	/// Icons used when the result holds one item; the lists _2 to _9 follow the same pattern for
	/// two to nine items.
	/// </summary>
	public List< GameObject > m_kIconGroupList_1	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_2	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_3	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_4	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_5	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_6	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_7	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_8	= new List<GameObject>();
	public List< GameObject > m_kIconGroupList_9	= new List<GameObject>();

	/// <summary>
	/// Filled in SetUp with four labels each; _1 is used for star levels below 5 and _2 for level 5
	/// and above.
	/// </summary>
	private List< GameObject > m_kStarLvList_1 = new List<GameObject>();	
	private List< GameObject > m_kStarLvList_2 = new List<GameObject>();	

	/// <summary>
	/// Positions captured in SetUp, so PlayStarRotationAni can put a star back after
	/// PlayStarPosAni's tween has moved it.
	/// </summary>
	private Vector3 m_v3StarOriginalPos_1 = Vector3.zero;
	private Vector3 m_v3StarOriginalPos_2 = Vector3.zero;

	/*=============================================================================
    Delegate 정의
    ============================================================================ */
	public delegate void BtnFunc();
	public delegate void BtnIndexFunc(int a_iIndex);


	/*=============================================================================
    private 변수
    ============================================================================ */		
	private	BtnFunc m_kHideAniDelegates;
	private BtnFunc m_kBackDelegates;
	private	BtnFunc m_kShowGachaPetDelegates;
	private BtnIndexFunc m_kGachaPetAniDelegates;
	private	BtnIndexFunc m_kGachaIconDelegates;
	private	BtnFunc m_kMoveStarDelegates;
	private	BtnFunc m_kStarClickDelegates;
	
	private bool m_bShowAni = false;			// ShowAni == true HideAni == false 
	private bool m_bPlayAni = false;			// true 재생중
	private bool m_bShowLevelUp = false;		// true 레벨업 보여주는중
	/// <summary>
	/// Set by ShowMode one second after the show tween ends; while it is true,
	/// FinishedStarRotationAni stops restarting the star spin.
	/// </summary>
	private bool m_bShowMode = false;

	private AfPremiumGachaInfo m_kInfo = null;
	/// <summary>
	/// Previous result; OnFinishedStarPosAni compares its star level against m_kInfo and reads it
	/// without a null check.
	/// </summary>
	private AfPremiumGachaInfo m_kBeforInfo = null;


	/*=============================================================================
    public 함수 
    ============================================================================ */	
	public	void SetUp()
	{
		// Runs only once; later calls keep the positions and lists from the first call.
		if( m_bSetUp == true )
		{
			return;
		}

		m_v3StarOriginalPos_1 = AImg_Star1.transform.localPosition;
		m_v3StarOriginalPos_2 = AImg_Star2.transform.localPosition;

		// Order matters: ShowStartLv writes the word into even indices and the star level into odd
		// ones.
		m_kStarLvList_1.Add( Label_StarLv1_1 );
		m_kStarLvList_1.Add( Label_StarLv1_2 );
		m_kStarLvList_1.Add( Label_StarLv1_3 );
		m_kStarLvList_1.Add( Label_StarLv1_4 );
		m_kStarLvList_2.Add( Label_StarLv2_1 );
		m_kStarLvList_2.Add( Label_StarLv2_2 );
		m_kStarLvList_2.Add( Label_StarLv2_3 );
		m_kStarLvList_2.Add( Label_StarLv2_4 );

		SetLabel();

		m_bSetUp = true;
	}


	private void SetLabel()
	{
		string kMsg = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 132 );
		SetObjLabel( ABtnLabel_Back, kMsg );
		kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10291 );
		SetObjLabel( AImgLabel_TitleDesc, kMsg );
	}




	private void Update()
	{
	}

	/// <summary>
	/// 다이얼로그가 사라지면 호출된다 
	/// </summary>
	/// <param name="a_kDelegates"></param>
	public void HideAniDelegates( BtnFunc a_kDelegates )
	{
		m_kHideAniDelegates = a_kDelegates;
	}

	public	void	BackBtnDelegates( BtnFunc a_kDelegates )
	{
		// Registering the Android back key here routes it to OnBackBtn, which applies the same
		// guards as the on-screen back button.
		SetAndroidBackBtnDelegate();
		
		m_kBackDelegates = a_kDelegates;
	}

	public void SetAndroidBackBtnDelegate()
	{
		AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
	}

	public	void	ShowGachaPetDelegates( BtnFunc a_kDelegates )
	{
		m_kShowGachaPetDelegates = a_kDelegates;
	}


	public	void	GachaPetAniDelegates( BtnIndexFunc a_kDelegates )
	{
		m_kGachaPetAniDelegates = a_kDelegates;
	}
	
	public	void	GachaIconBtnDelegates( BtnIndexFunc a_kDelegates )
	{
		m_kGachaIconDelegates = a_kDelegates;
	}

	public	void	MoveStarDelegates( BtnFunc a_kDelegates )
	{
		m_kMoveStarDelegates = a_kDelegates;
	}

	public	void	StarClickDelegates( BtnFunc a_kDelegates )
	{
		m_kStarClickDelegates = a_kDelegates;
	}

	public	void	ResetDialog()
	{
		// Returns the dialog to a blank state before a new result; clearing m_bShowMode below lets
		// the star spin loop again.
		if( AImg_Star1 != null )
		{
			AImg_Star1.SetActive( false );
		}
		if( AImg_Star2 != null )
		{
			AImg_Star2.SetActive( false );
		}

		// These loops hide nothing if SetUp has not filled the label lists yet.
		for( int i=0; i<m_kStarLvList_1.Count; ++i )
		{
			m_kStarLvList_1[i].SetActive( false );
		}
		for( int i=0; i<m_kStarLvList_2.Count; ++i )
		{
			m_kStarLvList_2[i].SetActive( false );
		}

		for( int i=0; i<m_kIconGroupList.Count; ++i )
		{
			m_kIconGroupList[i].SetActive( false );
		}
		
		AImg_LevelUp1.SetActive(false);	
		AImg_LevelUp2.SetActive(false);	

		AImg_Normal1.SetActive( false );
		AImg_Normal2.SetActive( false );

		AImg_Last1.SetActive( false );
		AImg_Last2.SetActive( false );

		m_bShowMode = false;
	}

	public void SetGachInfo( AfPremiumGachaInfo a_kInfo, AfPremiumGachaInfo a_kBeforInfo )
	{
		m_kInfo = a_kInfo;
		m_kBeforInfo = a_kBeforInfo;
	}

	/// <summary>
	/// 다이얼로그 보여준다
	/// </summary>
	public void ShowAni()
	{
		// Reset rewinds the tween first, so reopening plays the full show animation again.
		UITweener kUITweener = gameObject.GetComponent< UITweener >();
		if( kUITweener != null )
		{
			kUITweener.Reset();
			kUITweener.Play(true);
		}

		if( ABtnLabel_Back != null )
		{
			// The back button stays hidden until ShowNext finishes the reveal, so the dialog
			// cannot be left mid-sequence.
			ABtnLabel_Back.SetActive( false );
		}

		m_bShowAni = true;
		m_bPlayAni = true;
	}

	/// <summary>
	/// Desc에 메시지 넣기
	/// </summary>
	/// <param name="a_kMsg"></param>
	public	void	SetMsgDesc( string a_kMsg )
	{
		// Does nothing when the label object or its UILabel is missing.
		if( Label_Desc == null )
		{
			return;
		}

		UILabel kUILabel = Label_Desc.GetComponentInChildren< UILabel >();
		if( kUILabel == null )
		{
			return;
		}
		
		kUILabel.text = a_kMsg;
	}

	/// <summary>
	/// 별 보여주는 커티펑크
	/// </summary>
	private void PlayStarRotationAni()
	{  
		// Shows the star for the current level at its cached position and scale 1 and restarts its
		// 360 rotation; for example, level 3 uses AImg_Star1 and level 7 uses AImg_Star2.
		if( m_kInfo == null )
		{
			return;
		}

		AImg_Star1.SetActive( false );
		AImg_Star2.SetActive( false );

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_Gacha_LvUp);

		GameObject kObj = null;
		if( m_kInfo.m_iStarLv < 5 )
		{
			kObj = AImg_Star1;
			kObj.transform.localPosition = m_v3StarOriginalPos_1;
		}
		else
		{
			kObj = AImg_Star2;
			kObj.transform.localPosition = m_v3StarOriginalPos_2;
		}
		

		kObj.transform.localScale = new Vector3( 1, 1, 1 );
		kObj.SetActive( true );


		// The texture is loaded at the size of the UITexture's local scale, so it matches the slot
		// it fills.
		Vector3 v3Size = kObj.GetComponentInChildren<UITexture>().transform.localScale;
		Texture2D kTexture = AfGlobalData.Instance.m_kUtility.LoadUITexture("GP_Main_Star", v3Size.x, v3Size.y );
		kObj.GetComponentInChildren<UITexture>().mainTexture = kTexture;

		AfTweenRotation360 kAfRotationAni = kObj.GetComponent<AfTweenRotation360>();
		if( kAfRotationAni == null )
		{
			return;
		}
		kAfRotationAni.Reset();
		kAfRotationAni.Play(true);		
	}

	private void FinishedStarRotationAni()
	{
		// Each call restarts the spin until ShowMode sets show mode, which turns the spin into a
		// loop for about the first second.
		if( m_bShowMode == true )
		{
			return;
		}
		PlayStarRotationAni();
	}

	public	void	HideAni()
	{
		UITweener kUITweener = gameObject.GetComponent<UITweener>();
		// Without a UITweener this returns before the flags change, so m_bShowAni keeps its
		// previous value.
		if( kUITweener == null )
		{
			return;
		}
		kUITweener.Play( false );
		
		m_bShowAni = false;
		m_bPlayAni = true;
	}

	private void OnFinishedHideAni()
	{
		m_bPlayAni = false;

		// The same handler ends both tweens: after HideAni it calls the hide delegate, and after
		// ShowAni it starts the result sequence.
		if( m_bShowAni == false )
		{
			if( m_kHideAniDelegates != null )
			{
				m_kHideAniDelegates();
			}
		}
		else
		{
			// ShowMode waits one second while the star spins and the pet delegate runs.
			StartCoroutine( this.ShowMode(1f) );

			if( m_kShowGachaPetDelegates != null )
			{
				m_kShowGachaPetDelegates();
			}

			PlayStarRotationAni();

			if( ABtnLabel_Back != null )
			{
				ABtnLabel_Back.SetActive( false );
			}

			string kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10078 );
			SetMsgDesc( kMsg );
		}
	}

	private IEnumerator ShowMode( float a_fWaitTime )
	{
		yield return new WaitForSeconds( a_fWaitTime );

		m_bShowMode = true;

		if( m_kInfo != null )
		{
			// Hyper is checked before lucky, so a result with both flags gets only the hyper
			// effects.
			if( m_kInfo.m_bHyPer == true )
			{
				AfSoundManager.Instance.PlaySound(SoundIndex.FX_Gacha_Hyper);
				PlayHyperAni();
				
				GameObject kobj = Resources.Load("Prefabs/UI/Effect/FXPrefab/FX_GP_HYPER") as GameObject;
				GameObject kEffect = GameObject.Instantiate(kobj) as GameObject;
				kEffect.transform.parent = gameObject.transform;
				kEffect.transform.localPosition = new Vector3( 0f, 60f, 0f );
				kEffect.transform.localScale = new Vector3( 50f, 50f, 50f );

				// Waits three seconds, leaving time for the hyper text and effect before the star
				// moves.
				StartCoroutine( this.PlayStarPosAni(3f) );

				string kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10079 );
				SetMsgDesc( kMsg );

				if( m_kGachaPetAniDelegates != null )
				{
					// Index 1 is passed for both hyper and lucky results; SetItemSelectMsg later
					// passes 2.
					m_kGachaPetAniDelegates(1);
				}
			}
			else if( m_kInfo.m_bLucky == true )
			{
				AfSoundManager.Instance.PlaySound(SoundIndex.FX_Gacha_Lucky);
				PlayLuckyAni();

				StartCoroutine( this.PlayStarPosAni(3f) );

				GameObject kobj = Resources.Load("Prefabs/UI/Effect/FXPrefab/FX_GP_LUCKY") as GameObject;
				GameObject kEffect = GameObject.Instantiate(kobj) as GameObject;
				kEffect.transform.parent = gameObject.transform;
				kEffect.transform.localPosition = new Vector3( 0f, 60f, 0f );
				kEffect.transform.localScale = new Vector3( 130f, 130f, 130f );

				string kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10080 );
				SetMsgDesc( kMsg );

				if( m_kGachaPetAniDelegates != null )
				{
					m_kGachaPetAniDelegates(1);
				}
			}
			else
			{
				// A plain result moves the star with no delay.
				StartCoroutine( this.PlayStarPosAni(0f) );
			}
		}
	}


	private void PlayHyperAni()
	{
		Object kObj = Resources.Load("Prefabs/Text_Animation/Hypermode_Text_Ani/Hypermode_Ani",typeof(GameObject));
		if( kObj != null )
		{
			GameObject kInst = GameObject.Instantiate(kObj) as GameObject;   
			kInst.transform.parent = gameObject.transform;
			kInst.transform.localPosition = new Vector3( 0f,280f,-200f);
			kInst.transform.localRotation = Quaternion.Euler( new Vector3(0f,180f,0f) );
			kInst.transform.localScale = new Vector3( 150, 150, 150 );					
		}
	}

	private void PlayLuckyAni()
	{
		Object kObj = Resources.Load("Prefabs/Text_Animation/Luckychance_Text_Ani/Luckychance_Ani",typeof(GameObject));
		if( kObj != null )
		{
			GameObject kInst = GameObject.Instantiate(kObj) as GameObject;   
			kInst.transform.parent = gameObject.transform;
			kInst.transform.localPosition = new Vector3( 0f,280f,-200f);
			kInst.transform.localRotation = Quaternion.Euler( new Vector3(0f,180f,0f) );
			kInst.transform.localScale = new Vector3( 150, 150, 150 );					
		}
	}

	private IEnumerator PlayStarPosAni( float a_fWaitTime )
	{
		yield return new WaitForSeconds( a_fWaitTime );

		if( m_kInfo != null )
		{
			GameObject kStar = null;
			// Uses the same level-5 split as PlayStarRotationAni, so the spinning star is the one
			// that moves.
			if( m_kInfo.m_iStarLv < 5 )
			{
				kStar = AImg_Star1;
			}
			else
			{
				kStar = AImg_Star2;
			}
			
			
			kStar.SetActive( true );
			
			
			TweenPosition kTweenPos = kStar.GetComponent<TweenPosition>();
			TweenScale kTweenScale = kStar.GetComponent<TweenScale>();
			// The star moves only when it has both a TweenPosition and a TweenScale; otherwise it
			// stays visible at its current position.
			if( kTweenPos != null && kTweenScale != null )
			{
				kTweenPos.Reset();
				kTweenPos.Play(true);
				
				kTweenScale.Reset();
				kTweenScale.Play( true );
			}
		}
	}
	private void OnFinishedStarPosAni()
	{
		// Level 1, or a level lower than the previous result, skips the banner; for example, a
		// drop from 4 to 2 goes straight to ShowNext, while a rise from 2 to 3 or an unchanged
		// level shows the level-up banner.
		if( m_kInfo.m_iStarLv == 1 )
		{
			StartCoroutine( this.ShowNext(0f) );
		}
		else if( m_kInfo.m_iStarLv < m_kBeforInfo.m_iStarLv )
		{
			StartCoroutine( this.ShowNext(0f) );
		}
		else
		{
			ShowLevelUp();
		}
	}

	private void ShowLevelUp()
	{
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_LvUp);

		// m_bShowLevelUp marks the first finish of the banner, so OnFinishedLevelUp can tell
		// showing apart from hiding.
		m_bShowLevelUp = true;

		AImg_LevelUp1.SetActive(true);	
		AImg_LevelUp2.SetActive(true);	
		ResetPlayControlAni( AImg_LevelUp1 );
		ResetPlayControlAni( AImg_LevelUp2 );		
		PlayControlAni( AImg_LevelUp1 , true );	
		PlayControlAni( AImg_LevelUp2 , true );	
	}

	private IEnumerator HideLevelUp()
	{
		yield return new WaitForSeconds(1f);

		m_bShowLevelUp = false;
		// Only AImg_LevelUp1 plays in reverse, so the next finish event comes from that one
		// object.
		PlayControlAni( AImg_LevelUp1 , false );	
	}

	private void OnFinishedLevelUp()
	{
		// The first finish holds the banner for one second and then reverses it; the finish after
		// that moves on to ShowNext after half a second.
		if( m_bShowLevelUp == true )
		{
			StartCoroutine( this.HideLevelUp() );
		}
		else
		{
			StartCoroutine( this.ShowNext(0.5f) );
		}
	}

	private IEnumerator ShowNext( float a_fWaitTime )
	{
		yield return new WaitForSeconds(a_fWaitTime);

		// The order of these steps sets what appears on screen: description images, star labels,
		// item icons, then the message and back button.
		ShowDescImg();

		ShowStartLv();

		ShowGachaItem();

		SetItemSelectMsg();

		if( ABtnLabel_Back != null )
		{
			ABtnLabel_Back.SetActive( true );
		}

		if( m_kMoveStarDelegates != null )
		{
			m_kMoveStarDelegates();
		}
	}


	private void ShowDescImg()
	{
		// Description images appear only for lucky results; levels below 10 use the Normal pair,
		// and level 10 and above use the Last pair.
		if( m_kInfo.m_bLucky == false )
		{
			return;
		}

		GameObject kImg1 = null;
		GameObject kImg2 = null;
		if( m_kInfo.m_iStarLv < 10 )
		{
			kImg1 = AImg_Normal1;
			kImg2 = AImg_Normal2;
		}
		else
		{
			kImg1 = AImg_Last1;
			kImg2 = AImg_Last2;
		}
		kImg1.SetActive( true );
		kImg2.SetActive( true );

		ResetPlayControlAni( kImg1 );
		ResetPlayControlAni( kImg2 );
		PlayControlAni( kImg1, true );
		PlayControlAni( kImg2, true );
	}
	/// <summary>
	/// 항목을 선택하시오 메시지 
	/// </summary>
	public void SetItemSelectMsg()
	{
		string kMsg = string.Empty;
		// Level 10 takes precedence over hyper and lucky; the other branches pick one of three or
		// four messages at random, because Random.Range with int bounds excludes its upper bound.
		if( m_kInfo.m_iStarLv == 10 )
		{
			kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10068 );

			if( m_kGachaPetAniDelegates != null )
			{
				m_kGachaPetAniDelegates(2);
			}
		}
		else if( m_kInfo.m_bHyPer == true )
		{
			int iRandom = Random.Range( 0,3 );
			switch( iRandom )
			{
				case 0:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10072 );	break;
				case 1:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10073 );	break;
				case 2:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10074 );	break;
			}

			if( m_kGachaPetAniDelegates != null )
			{
				m_kGachaPetAniDelegates(2);
			}
		}
		else if( m_kInfo.m_bLucky == true )
		{
			int iRandom = Random.Range( 0,3 );
			switch( iRandom )
			{
				case 0:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10069 );	break;
				case 1:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10070 );	break;
				case 2:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10071 );	break;
			}

			if( m_kGachaPetAniDelegates != null )
			{
				m_kGachaPetAniDelegates(2);
			}
		}
		else
		{
			int iRandom = Random.Range( 0,4 );
			switch( iRandom )
			{
				case 0:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10064 );	break;
				case 1:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10065 );	break;
				case 2:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10066 );	break;
				case 3:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10067 );	break;
			}
		}

		SetMsgDesc( kMsg );
	}


	private void ShowStartLv()
	{
		if( m_kInfo == null )
		{
			return;
		}
		
		// Picks the label set by level; for example, level 7 uses m_kStarLvList_2, and its four
		// labels read word, 7, word, 7.
		List< GameObject > kLabelList = null;
		if( m_kInfo.m_iStarLv < 5 )
		{
			kLabelList = m_kStarLvList_1;
		}
		else
		{
			kLabelList = m_kStarLvList_2;
		}
		
		if( kLabelList == null )
		{
			return;
		}
		
		for( int i=0; i<kLabelList.Count; ++i )
		{
			kLabelList[i].SetActive( true );
		}

		string kMsg = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 297 );

		for( int i=0; i<kLabelList.Count; ++i )
		{
			// Even indices show the word from table entry 297 and odd indices show the numeric
			// star level.
			if( i % 2 == 0 )
			{
				kLabelList[i].GetComponentInChildren<UILabel>().text = kMsg;	
			}
			else
			{
				kLabelList[i].GetComponentInChildren<UILabel>().text = m_kInfo.m_iStarLv.ToString();
			}
		}		


		for( int i=0; i<kLabelList.Count; ++i )
		{
			ResetPlayControlAni( kLabelList[i] );
		}
		for( int i=0; i<kLabelList.Count; ++i )
		{
			PlayControlAni( kLabelList[i], true );
		}
	}

	private void ShowGachaItem()
	{
		// Hides every group first, so only the group that matches the current item count is
		// visible.
		for( int i=0; i<m_kIconGroupList.Count; ++i )
		{
			m_kIconGroupList[i].SetActive( false );
		}

		
		int iCount = m_kInfo.m_iIndexList.Count;
		
		List< GameObject > kIconList = null;
		// Counts from 1 to 9 select the icon list and container of the same number.
		switch( iCount )
		{
			case 1:	
				kIconList = m_kIconGroupList_1;
				m_kIconGroupList[0].SetActive( true );
				break;
				
			case 2:	
				kIconList = m_kIconGroupList_2;
				m_kIconGroupList[1].SetActive( true );
				break;
				
			case 3:	
				kIconList = m_kIconGroupList_3;
				m_kIconGroupList[2].SetActive( true );
				break;
				
			case 4:	
				kIconList = m_kIconGroupList_4;
				m_kIconGroupList[3].SetActive( true );
				break;

			case 5:	
				kIconList = m_kIconGroupList_5;
				m_kIconGroupList[4].SetActive( true );
				break;
				
			case 6:	
				kIconList = m_kIconGroupList_6;
				m_kIconGroupList[5].SetActive( true );
				break;
				
			case 7:	
				kIconList = m_kIconGroupList_7;
				m_kIconGroupList[6].SetActive( true );
				break;
				
			case 8:	
				kIconList = m_kIconGroupList_8;
				m_kIconGroupList[7].SetActive( true );
				break;
				
			case 9:	
				kIconList = m_kIconGroupList_9;
				m_kIconGroupList[8].SetActive( true );
				break;
		}
		
		for( int i=0; i<kIconList.Count; ++i )
		{ 
			UITexture kUITex = kIconList[i].GetComponentInChildren<UITexture>();
			if( kUITex == null )
			{
				continue;
			}
			
			// Icon i gets render texture Gacha_i; for three items these are Gacha_0, Gacha_1 and
			// Gacha_2.
			string kPath = "Prefabs/UI/GachaRenderTexture/Gacha_";
			kPath += i.ToString();
			RenderTexture kRender = Resources.Load( kPath ) as RenderTexture;
			kUITex.mainTexture = kRender;
		}
	}
	

	public void ShowBackBtn( bool a_bShow )
	{
		ABtnLabel_Back.SetActive( a_bShow );
	}

	/*=============================================================================
    private 함수 
    ============================================================================ */	
	private void OnStarClick()
	{
		if( m_kStarClickDelegates != null )
		{
			m_kStarClickDelegates();	
		}
	}


	private void	OnBackBtn()
	{
		// Ignored while the back button is hidden, when no back delegate is set, or during a
		// tween.
		if( ABtnLabel_Back.activeSelf == false )
		{
			return;
		}

		if( m_kBackDelegates == null )
		{
			//! 버튼이 눌리지 않는 상황
			return;
		}
		
		if( m_bPlayAni == true )
		{
			return;
		}
		
		m_kBackDelegates();

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick);
	}


	private void	OnIconGroupBtn(int a_iIndex)
	{
		// Icon presses are ignored during a tween or when no delegate is set; otherwise the index
		// is forwarded first and one of two messages is shown at random.
		if( m_bPlayAni == true )
		{
			return;
		}


		if( m_kGachaIconDelegates == null )
		{
			return;
		}
		
		m_kGachaIconDelegates(a_iIndex);


		string kMsg = string.Empty;
		int iRandom = Random.Range( 0,2 );
		switch( iRandom )
		{
			case 0:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10075 );	break;
			case 1:	kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10076 );	break;
		}
		SetMsgDesc( kMsg );

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);

 	}

}
