/*
 * Drives the home screen: button labels, badge counts, pet or player stat panels, a banner
 * carousel and a character turntable that rotates in 120-degree steps. Callers register callbacks
 * through the *Delegates setters, and the button, banner and touch event methods forward to them,
 * then play a click sound. ShowAni must run before the banner timer starts, because it captures
 * the carousel's starting position and resets the rotation. OnFinishedDialogAni then starts a
 * coroutine that advances the banner every 5 seconds. Arrow buttons, swipes and that timer share
 * m_iShowBannerIndex. Update turns the character root with mouse or touch drags and reports the
 * slot it lands on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 메인화면_UI
/// </summary>
public class AfDialogHomeMain : AfDialog
{
	//-----------------------------------------------------------------
	#region 컨트롤 목록
	//-----------------------------------------------------------------
	/// <summary>
	/// 일반월드 버튼 라벨
	/// </summary>
	public GameObject ABtnLabel_NormalWorld = null;

	/// <summary>
	/// 미션 버튼 라벨
	/// </summary>
	public GameObject ABtnLabel_Mission = null;

	/// <summary>
	/// 펫_아이콘
	/// </summary>
	public GameObject AImg_PetIcon = null;

	/// <summary>
	/// 공지사항_뉴
	/// </summary>
	public GameObject AImg_NoticeNew = null;

	/// <summary>
	/// 보물상자&RP교환_개수
	/// </summary>
	public GameObject AImg_RewardBox_Count = null;

	/// <summary>
	/// 펫보너스_좋아요
	/// </summary>
	public GameObject AImg_PetBonus_Like = null;

	/// <summary>
	/// 미션_개수
	/// </summary>
	public GameObject AImg_Mission_Count = null;

	/// <summary>
	/// 미션_보상즉시획득
	/// </summary>
	public GameObject AImg_Mission_Reward = null;
	
	/// <summary>
	/// 배너_슬롯
	/// </summary>
	public GameObject BannerList = null;
	
	/// <summary>
	/// 캐릭터
	/// </summary>
	public GameObject Img_Character = null;
	
	/// <summary>
	/// z_축 회전 설정용 오브젝트
	/// </summary>
	public GameObject m_kRootRotate = null;

	/// <summary>
	/// 펫_인포
	/// </summary>
	public GameObject m_objPetInfo = null;

	/// <summary>
	/// 속성
	/// </summary>
	public GameObject AImg_Element = null;

	/// <summary>
	/// hp
	/// </summary>
	public GameObject Label_Pet_Hp = null;

	/// <summary>
	/// 공격력
	/// </summary>
	public GameObject Label_Pet_Attack = null;

	/// <summary>
	/// 이름
	/// </summary>
	public GameObject Label_Pet_Name = null;

	/// <summary>
	/// 펫_희귀도 리스트
	/// </summary>
	public List<GameObject> AImg_PetGradeList = null;

	/// <summary>
	/// 플레이어_인포
	/// </summary>
	public GameObject m_objPlayerInfo = null;

	/// <summary>
	/// hp
	/// </summary>
	public GameObject Label_Hp = null;

	/// <summary>
	/// 공격력 
	/// </summary>
	public GameObject Label_Attack = null;

	/// <summary>
	/// 방향키_좌
	/// </summary>
	public GameObject ABtn_Left = null;
	
	/// <summary>
	/// 방향키_우
	/// </summary>
	public GameObject ABtn_Right = null;

	/// <summary>
	/// Callbacks supplied by the owner, and any may be null; every handler checks for null before
	/// invoking, so an unset callback just skips the action.
	/// </summary>
	BtnFunc m_kShowAniDelegate		= null;
	BtnFunc m_kHideAniDelegate		= null;
	BtnFunc m_kNoticeDelegate		= null;
	BtnFunc m_kRewardBoxDelegate	= null;
	BtnFunc m_kPetBonusDelegate		= null;
	BtnFunc m_kMissionDelegate		= null;
	BtnFunc m_kNormalWorldDelegate	= null;
	BtnFuncIndex m_kBannerDelegate	= null;
	BtnFunc m_kMoveDelegate			= null;
	BtnFuncIndex m_kMoveEndDelegate = null;
	#endregion
	
	//-----------------------------------------------------------------
	#region 변수
	//-----------------------------------------------------------------
	List<GameObject> m_kBannerList = new List<GameObject>();

	/// <summary>
	/// Index of the banner currently centred; the arrows, swipes and the 5-second timer all move
	/// it, and PlayMoveBannerAni turns it into a carousel offset.
	/// </summary>
	int		m_iShowBannerIndex		= 0;
	/// <summary>
	/// Set true by ShowAni and false by HideAni, so OnFinishedDialogAni knows which direction's
	/// tween just ended.
	/// </summary>
	bool	m_bShowAni				= false;
	/// <summary>
	/// Set by OnCharacterPress; Update does no rotation work while it is false and clears it once a
	/// drag has settled.
	/// </summary>
	bool	m_bCharacterPress		= false;
	/// <summary>
	/// m_fStartRotate is the angle at the start of a drag, m_fTargetRotate is where the drag wants
	/// to go, and m_fCurrRotate is the smoothed angle actually applied, all in degrees around y.
	/// </summary>
	float	m_fStartRotate			= 0.0f;
	float	m_fCurrRotate			= 0.0f;
	float	m_fTargetRotate			= 0.0f;
	/// <summary>
	/// Raised on release so the settle check in Update fires the end callback once, after
	/// SmoothDamp brings the current angle close to the target.
	/// </summary>
	bool	m_bTouchUp				= false;
	/// <summary>
	/// Public switch that suspends all character rotation handling in Update.
	/// </summary>
	public bool m_bNotUpdate		= false;

	/// <summary>
	/// True while the carousel tween runs; OnTouchePress and OnToucheRelease ignore swipes during
	/// that time.
	/// </summary>
	bool	m_bMoveBannerAni		= false;

	/// <summary>
	/// Time and x position of the press that may start a swipe, read back by OnToucheRelease.
	/// </summary>
	float	m_fStartTime			= 0;
	float	m_fStartTouchePos_x		= 0.0f;

	/// <summary>
	/// SmoothDamp's velocity state, passed by ref every frame and zeroed on each new drag so
	/// leftover speed does not carry over.
	/// </summary>
	float	m_fVelocity_x			= 0.5f;
	/// <summary>
	/// Pointer position from the previous frame, so each frame adds only its own horizontal
	/// movement to the target angle.
	/// </summary>
	Vector2 m_v2PrevPoint			= Vector2.zero;

	/// <summary>
	/// Spacing between banners in local units, used both to place each banner and to compute the
	/// carousel offset.
	/// </summary>
	float	m_fBannerWidth			= 465.0f;
	/// <summary>
	/// End position of the last carousel tween, used as the start of the next so consecutive moves
	/// chain without jumps.
	/// </summary>
	Vector3 m_v3BannerAniPos		= Vector3.zero;
	#endregion

	//-----------------------------------------------------------------
	#region 콜백
	//-----------------------------------------------------------------
	public delegate void BtnFunc();				///< 버튼_딜리겟
	public delegate void BtnFuncIndex(int a_iIndex);	///< 버튼_딜리겟_인덱스

	/// <summary>
	/// Fills the labels once; later calls return early because of the m_bSetUp flag.
	/// </summary>
	public void SetUp()
	{
		if( m_bSetUp == true )
			return;
		
		SetLabel();

	    m_bSetUp = true;
	}

	/// <summary>
	/// Pulls both button captions from the global output word table by id and writes them into the
	/// label objects.
	/// </summary>
	void SetLabel()
	{
		//------------------------------------------------------------------------
		// 일반월드
		string kNormalWorld = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(259);			// 0550	일반월드
		SetObjLabel( ABtnLabel_NormalWorld, kNormalWorld );

		//------------------------------------------------------------------------
		// 미션
		string kMission = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(227);			// UI_MISSION_BTN_LABEL	미션
		SetObjLabel( ABtnLabel_Mission, kMission );
	}

	/// <summary>
	/// Show and hide callbacks fire from OnFinishedDialogAni after the matching tween ends, not
	/// when ShowAni or HideAni is called.
	/// </summary>
	public void DialogAniDelegates( BtnFunc a_kShowDelegate, BtnFunc a_kHideDelegate )
	{
		m_kShowAniDelegate = a_kShowDelegate;
		m_kHideAniDelegate = a_kHideDelegate;
	}

	public void NoticeBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kNoticeDelegate = a_kDelegate;
	}

	public void RewardBoxBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kRewardBoxDelegate = a_kDelegate;
	}

	public void PetBonusBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kPetBonusDelegate = a_kDelegate;
	}

	public void MissionBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kMissionDelegate = a_kDelegate;
	}

	public void NormalWorldBtnDelegates( BtnFunc a_kDelegate )
	{
		m_kNormalWorldDelegate = a_kDelegate;
	}
	
	
	public void BannerBtnDelegates( BtnFuncIndex a_kDelegate )
	{
		m_kBannerDelegate = a_kDelegate;
	}

	/// <summary>
	/// The first callback fires when a character drag begins; the second receives the slot index 0,
	/// 1 or 2 once the rotation settles.
	/// </summary>
	public void MoveDelegates( BtnFunc a_kDelegate, BtnFuncIndex a_kDelegateIndex )
	{
		m_kMoveDelegate			= a_kDelegate;
		m_kMoveEndDelegate		= a_kDelegateIndex;
	}
	#endregion

	//-----------------------------------------------------------------
	#region 배너
	//-----------------------------------------------------------------
	public void ClearBannerList()
	{
		// Skips entries already destroyed, then empties the list so the next AddBannerImg places
		// banners starting at x = 0 again.
		foreach( GameObject kBanner in m_kBannerList )
		{
			if( kBanner != null )
				UnityEngine.Object.Destroy( kBanner );
		}
		m_kBannerList.Clear();
	}

	public void AddBannerImg( Texture2D a_kTexture )
	{
		// Each call adds a new instance of the banner prefab, and ClearBannerList destroys the old
		// instances before emptying the list.
		GameObject kClone = Resources.Load( "Prefabs/UI/AfUIControls/Banner" ) as GameObject; 
		kClone = UnityEngine.Object.Instantiate( kClone ) as GameObject;

		kClone.transform.parent			= this.BannerList.transform;
		// Banners sit side by side by list position; the third banner (Count 2) goes to x = 2 *
		// 465 = 930.
		kClone.transform.localPosition	= new Vector3( (float)( m_kBannerList.Count ) * m_fBannerWidth, 0.0f, 0.0f );
		kClone.transform.localScale		= Vector3.one;

		// Points every button message on the clone at this dialog, so its clicks reach
		// OnBannerBtn.
		UIButtonMessage[] kBtms = kClone.transform.GetComponents<UIButtonMessage>();
		foreach( UIButtonMessage kBtm in kBtms )
		{
			kBtm.target = gameObject;
		}

		// The index handler carries the banner's list position, which OnBannerBtn passes on to the
		// banner callback.
		AfUIButtonMessage_Index kBtmIndex = kClone.GetComponent<AfUIButtonMessage_Index>();
		kBtmIndex.target = gameObject;
		kBtmIndex.SetIndex( m_kBannerList.Count );

		// The clone must have a child named "Texture" holding a UITexture, and it is given the
		// supplied image.
		GameObject kTexture		= kClone.transform.Find( "Texture" ).gameObject;
		UITexture kBannerTexture	= kTexture.GetComponentInChildren<UITexture>();

		kBannerTexture.mainTexture	= a_kTexture;

		m_kBannerList.Add( kClone );
	}
	#endregion

	//-----------------------------------------------------------------
	#region 펫_정보_UI설정
	//-----------------------------------------------------------------
	/// <summary>
	/// 펫_정보_UI설정
	/// </summary>
	/// <param name="a_kIconName">펫_아이콘_이름</param>
	public void SetPetIcon( string a_kIconName )
	{
		// Without an icon object there is nothing to update, so the call is ignored.
		if( AImg_PetIcon == null )
			return;

		AImg_PetIcon.GetComponent<UISlicedSprite>().spriteName = a_kIconName;
	}

	/// <summary>
	/// 보물상자&RP교환 개수 설정
	/// </summary>
	/// <param name="a_iCount"></param>
	public void SetRewardBoxCount( int a_iCount )
	{
		// Zero or negative counts hide the badge; a count of 3 shows it with the text "+3".
		if( 0 < a_iCount )
		{
			AImg_RewardBox_Count.SetActive( true );

			string kCount = string.Format( "+{0}", a_iCount.ToString() );
			AImg_RewardBox_Count.GetComponentInChildren<UILabel>().text = kCount;
		}
		else
		{
			AImg_RewardBox_Count.SetActive( false );
		}
	}

	/// <summary>
	/// 미션_보상즉시획득_아이콘 활성화
	/// </summary>
	public void ShowMissionRewardIcon( bool a_bShow )
	{
		AImg_Mission_Reward.SetActive( a_bShow );
	}

	/// <summary>
	/// 미션_개수
	/// </summary>
	/// <param name="a_iCount"></param>
	public void SetMissionCount( int a_iCount )
	{
		// Same rule as the reward box badge, but the label shows the bare number, so 4 shows "4".
		if( 0 < a_iCount )
		{
			AImg_Mission_Count.SetActive( true );
			AImg_Mission_Count.GetComponentInChildren<UILabel>().text = a_iCount.ToString();
		}
		else
		{
			AImg_Mission_Count.SetActive( false );
		}
	}

	/// <summary>
	/// 펫_인포게시판_좋아요
	/// </summary>
	/// <param name="a_bShow"></param>
	public void ShowPetLike( bool a_bShow )
	{
		AImg_PetBonus_Like.SetActive( a_bShow );
	}

	/// <summary>
	/// 공지사항_뉴 활성화
	/// </summary>
	/// <param name="a_bShow"></param>
	public void ShowNoticeNew( bool a_bShow )
	{
		AImg_NoticeNew.SetActive( a_bShow );
	}
	#endregion

	//-----------------------------------------------------------------
	#region 메인UI_열기
	//-----------------------------------------------------------------
	/// <summary>
	/// 메인화면_열기
	/// </summary>
	public void ShowAni()
	{
		// Labels are set on the first open only, because of the guard in SetUp.
		SetUp();

		// Records the carousel's current position so the first PlayMoveBannerAni tween starts from
		// where the list actually is.
		m_v3BannerAniPos				= BannerList.transform.localPosition;

		// Resets both current and target angles to 0 and applies the rotation now, so each opening
		// starts at slot 0 without a smoothing sweep.
		m_fTargetRotate					= 0.0f;
		m_fCurrRotate					= 0.0f;
		m_kRootRotate.transform.localRotation	= Quaternion.Euler( new Vector3( 0.0f, m_fCurrRotate, 0.0f ) );

		// Must be set before the tween plays, because OnFinishedDialogAni reads it to choose
		// between the show and hide callbacks.
		m_bShowAni = true;
		UpdateMoveBtn();

		GetComponent<UITweener>().Play( true );
	}

	/// <summary>
	/// 메인화면_닫기
	/// </summary>
	public void HideAni()
	{
		// Clears the global Android back-button handler while the screen closes.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
		// Stops the banner timer coroutine so the carousel does not advance while hidden.
		this.StopAllCoroutines();

		m_bShowAni = false;

		GetComponent<UITweener>().Play( false );
	}

	/// <summary>
	/// 펫_인포_보이기
	/// </summary>
	public void ShowPetInfo( int a_iElement, int a_iGrade, int a_iHp, int a_iAttack, string a_kName, bool a_bAniPlay )
	{
		// Only one stats panel is active at a time; showing the pet panel hides the player panel.
		m_objPetInfo.SetActive( true );
		m_objPlayerInfo.SetActive( false );

		//--------------------------------------------------------------
		// 속성설정
		AImg_Element.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName( a_iElement );

		//--------------------------------------------------------------
		// hp
		string kHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		// Each stat line reads "word : value", with the word taken from the output word table.
		kHp = string.Format("{0} : {1}", kHp, a_iHp.ToString() );
		Label_Pet_Hp.GetComponentInChildren<UILabel>().text = kHp;

		//--------------------------------------------------------------
		// 공격력
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kAttack = string.Format("{0} : {1}", kAttack, a_iAttack.ToString() );
		Label_Pet_Attack.GetComponentInChildren<UILabel>().text = kAttack;

		//--------------------------------------------------------------
		// 이름
		Label_Pet_Name.GetComponentInChildren<UILabel>().text = a_kName;

		//--------------------------------------------------------------
		// 희귀도
		for( int i=0; i<AImg_PetGradeList.Count; i++ )
		{
			// Clears every grade marker first, so a lower grade replaces a higher one cleanly.
			AImg_PetGradeList[i].SetActive( false );
		}

		// Turns on the first a_iGrade markers, so grade 3 lights indices 0 to 2; a_iGrade must not
		// exceed the list's count, or the indexer throws.
		for( int i=0; i<a_iGrade; i++ )
		{
			AImg_PetGradeList[i].SetActive( true );
		}

		//--------------------------------------------------------------
		// 애니
		if( a_bAniPlay == true )
		{
			TweenPosition kPosition = m_objPetInfo.GetComponent<TweenPosition>();
			// Resetting before Play(true) restarts the slide-in from its beginning, even if it has
			// already played.
			kPosition.Reset();
			kPosition.Play( true );
		}
	}

	/// <summary>
	/// 펫_인포_숨기기
	/// </summary>
	public void HidePetInfo()
	{
		// Plays the panel's slide tween backwards; the panel object stays active.
		TweenPosition kPosition = m_objPetInfo.GetComponent<TweenPosition>();
		kPosition.Play( false );
	}

	/// <summary>
	/// 플레이어_인포_보이기
	/// </summary>
	public void ShowPlayerInfo(int a_iHp, int a_iAttack, bool a_bAniPlay)
	{
		// Mirror of ShowPetInfo: switches to the player panel and fills HP and attack the same
		// way.
		m_objPetInfo.SetActive( false );
		m_objPlayerInfo.SetActive( true );

		//--------------------------------------------------------------
		// hp
		string kHp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		kHp = string.Format("{0} : {1}", kHp, a_iHp.ToString() );
		Label_Hp.GetComponentInChildren<UILabel>().text = kHp;

		//--------------------------------------------------------------
		// 공격력
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		kAttack = string.Format("{0} : {1}", kAttack, a_iAttack.ToString() );
		Label_Attack.GetComponentInChildren<UILabel>().text = kAttack;

		//--------------------------------------------------------------
		// 애니
		if( a_bAniPlay == true )
		{
			TweenPosition kPosition = m_objPlayerInfo.GetComponent<TweenPosition>();
			kPosition.Reset();
			kPosition.Play( true );
		}
	}
	
	/// <summary>
	/// 플레이어_인포_숨기기
	/// </summary>
	public void HidePlayerInfo()
	{
		TweenPosition kPosition = m_objPlayerInfo.GetComponent<TweenPosition>();
		kPosition.Play( false );
	}

	#endregion
	
	//-----------------------------------------------------------------
	#region 이벤트
	//-----------------------------------------------------------------
	//--------------------------------------------------------------
	// 애니_끝
	void OnFinishedDialogAni()
	{
		// Cancels any pending banner timer first, so only one PlayBannerAni coroutine runs after
		// the tween ends.
		this.StopAllCoroutines();

		if( m_bShowAni == true )
		{
			if( m_kShowAniDelegate != null )
				m_kShowAniDelegate();

			// The banner auto-advance cycle begins only after the show tween has finished.
			this.StartCoroutine( PlayBannerAni() );
		}
		else
		{
			if( m_kHideAniDelegate != null )
			{
				m_kHideAniDelegate();
			}
		}
	}

	//--------------------------------------------------------------
	// 공지사항_버튼
	void OnNoticeBtn()
	{
		// The callback runs if set, and the click sound plays either way; the other button
		// handlers below follow the same pattern.
		if( m_kNoticeDelegate != null )
		{
			m_kNoticeDelegate();
		}

		// sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	//--------------------------------------------------------------
	// 보상함_버튼
	void OnRewardBoxBtn()
	{
		if( m_kRewardBoxDelegate != null )
		{
			m_kRewardBoxDelegate();
		}

		// sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	//--------------------------------------------------------------
	// 펫_인포게시판_버튼
	void OnPetBonusBtn()
	{
		if( m_kPetBonusDelegate != null )
		{
			m_kPetBonusDelegate();
		}

		// sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	//--------------------------------------------------------------
	// 미션_버튼
	void OnMissionBtn()
	{
		if( m_kMissionDelegate != null )
		{
			m_kMissionDelegate();
		}

		// sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	//--------------------------------------------------------------
	// 일반월드_버튼
	void OnNormalWorldBtn()
	{
		if( m_kNormalWorldDelegate != null )
		{
			m_kNormalWorldDelegate();
		}

		// sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	//--------------------------------------------------------------
	// 배너_버튼
	void OnBannerBtn( int a_iIndex )
	{
		if( m_kBannerDelegate != null )
		{
			m_kBannerDelegate( a_iIndex );
		}

		// sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
	
	//--------------------------------------------------------------
	// 배너_에니
	IEnumerator PlayBannerAni()
	{
		// Waits 5 seconds, then advances one banner and wraps to 0 past the end; with 3 banners
		// the index runs 0, 1, 2, 0.
		yield return new WaitForSeconds( 5f );

		m_iShowBannerIndex++;
		if( m_kBannerList.Count <= m_iShowBannerIndex )
		{
			m_iShowBannerIndex = 0;
		}

		// The next wait is started from OnFinishedMoveBannerAni, so the cycle continues one tween
		// at a time.
		PlayMoveBannerAni();
	}


	//--------------------------------------------------------------
	// 배너_이동_버튼
	//--------------------------------------------------------------
	void UpdateMoveBtn()
	{
		// With no banners, both arrows are hidden by scaling their sprites to zero.
		if( m_kBannerList.Count == 0 )
		{
			ABtn_Left.GetComponentInChildren<UISlicedSprite>().transform.localScale		= Vector3.zero;
			ABtn_Right.GetComponentInChildren<UISlicedSprite>().transform.localScale	= Vector3.zero;
			return;
		}

		Vector3 kScale = new Vector3( 32.0f, 54.0f, 1.0f );
		// The left arrow shows when a previous banner exists and the right arrow shows when a next
		// one exists; with 3 banners at index 2, only the left arrow shows.
		ABtn_Left.GetComponentInChildren<UISlicedSprite>().transform.localScale		= 0	< m_iShowBannerIndex					? kScale : Vector3.zero;
		ABtn_Right.GetComponentInChildren<UISlicedSprite>().transform.localScale		= m_iShowBannerIndex < m_kBannerList.Count - 1	? kScale : Vector3.zero;
	}

	void PlayMoveBannerAni()
	{
		UpdateMoveBtn();

		// Blocks swipe input until OnFinishedMoveBannerAni clears the flag.
		m_bMoveBannerAni = true;

		TweenPosition kPosition = BannerList.GetComponent<TweenPosition>();
		kPosition.Reset();

		kPosition.from	= m_v3BannerAniPos;
		// Moves the list left by one banner width per index and pins y to 350, so index 2 gives x
		// = -930 and lines banner 2 (at +930) up with the origin.
		kPosition.to	= new Vector3( m_fBannerWidth * -1.0f * (float)( m_iShowBannerIndex ), 350.0f, BannerList.transform.localPosition.z );

		// Stored so the next move starts from this end point.
		m_v3BannerAniPos = kPosition.to;

		kPosition.Play( true );
	}

	void OnFinishedMoveBannerAni()
	{
		m_bMoveBannerAni = false;
		// Restarts the 5-second auto-advance after each move, whether it came from the timer, an
		// arrow or a swipe.
		this.StartCoroutine( PlayBannerAni() );
	}

	// 배너_이동_이벤트
	//--------------------------------------------------------------
	void OnTouchePress()
	{
		if( m_bMoveBannerAni == true )
		{
			return;
		}

		// Records where and when the press began; OnToucheRelease measures the swipe from these
		// values.
		Vector2 kTouchPos	= Input.mousePosition;
		m_fStartTouchePos_x	= kTouchPos.x;
		m_fStartTime		= Time.time;
	}
	
	void OnToucheRelease()
	{
		if( m_bMoveBannerAni == true )
		{
			return;
		}

		// A press held longer than 0.7 seconds is not treated as a swipe.
		if( Time.time - m_fStartTime > 0.7f )
		{
			return;
		}

		float fSwipeGap = Input.mousePosition.x - m_fStartTouchePos_x;
		// Horizontal travel under 200 pixels is ignored; a release at x = 150 after a press at x =
		// 400 gives -250, a left swipe.
		if( Math.Abs( fSwipeGap ) < 200.0f )
		{
			return;
		}

		// A leftward swipe shows the next banner, and a rightward swipe shows the previous one,
		// provided the matching arrow object is active.
		if( fSwipeGap < 0.0f )
		{
			if( ABtn_Right.activeSelf == true )
			{
				OnRightBtn();
			}
		}
		else
		{
			if( ABtn_Left.activeSelf == true )
			{
				OnLeftBtn();
			}
		}
	}
	
	void OnRightBtn()
	{
		// Stops the pending timer so it cannot advance the index a second time during this move.
		this.StopAllCoroutines();

		m_iShowBannerIndex++;
		// Moving past the last banner wraps to the first.
		if( m_kBannerList.Count <= m_iShowBannerIndex )
		{
			m_iShowBannerIndex = 0;
		}
		
		PlayMoveBannerAni();
	}
	
	void OnLeftBtn()
	{
		this.StopAllCoroutines();

		m_iShowBannerIndex--;
		// Unlike the right arrow, the left arrow stops at the first banner and does not wrap.
		if( m_iShowBannerIndex < 0 )
		{
			m_iShowBannerIndex = 0;
		}
		
		PlayMoveBannerAni();
	}
	
	
	// 캐릭터_회전
	void OnCharacterPress()
	{
		m_bCharacterPress	= true;
	}

	//--------------------------------------------------------------
	void Update()
	{
		// Rotation runs only after a character press, and only when not suspended and a root to
		// rotate exists.
		if( m_bNotUpdate == true )
			return;

		if( m_bCharacterPress == false )
			return;

		if( m_kRootRotate == null )
			return;

		// Touch handling on phones; the desktop branch below does the same steps with the left
		// mouse button.
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			//--------------------------------------------------------------
			Vector2 v2TouchPoint					= Input.mousePosition;

			// Only single-finger touches steer the rotation; with other touch counts the code only
			// keeps smoothing toward the current target.
			if (Input.touchCount == 1)
			{
				if( Input.GetTouch(0).phase == TouchPhase.Began )
				{
					// If the previous rotation has settled, the drag starts from the current
					// angle; otherwise the target is cut back to a multiple of 120 toward zero
					// first (250 becomes 240, -130 becomes -120).
					float fGap = Mathf.Abs( Mathf.Abs( m_fCurrRotate ) - Mathf.Abs( m_fTargetRotate ) );
					if( fGap < 0.1f )
					{
						m_fStartRotate	= m_fCurrRotate;
						m_fTargetRotate	= m_fCurrRotate;
					}
					else
					{
						m_fTargetRotate	-= m_fTargetRotate % 120.0f;
						m_fStartRotate	= m_fTargetRotate;
					}
					// Zeroing the velocity stops leftover smoothing speed from the previous move.
					m_fVelocity_x = 0.0f;

					m_v2PrevPoint = v2TouchPoint;

					if( m_kMoveDelegate != null )
						m_kMoveDelegate();
				}
				else if( Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					// Dragging left raises the angle by one degree per pixel; moving from x = 500
					// to 470 adds 30.
					m_fTargetRotate += ( m_v2PrevPoint.x - v2TouchPoint.x );

					m_v2PrevPoint = v2TouchPoint;

					// Clamps the drag to at most one 120-degree step from the start angle in
					// either direction.
					if( Mathf.Abs( m_fStartRotate - m_fTargetRotate ) > 120.0f )
					{
						if( m_fStartRotate - m_fTargetRotate > 0.0f )
						{
							m_fTargetRotate = m_fStartRotate - 120.0f;
						}
						else
						{
							m_fTargetRotate = m_fStartRotate + 120.0f;
						}
					}
					
					if( Input.GetTouch(0).phase == TouchPhase.Ended )
					{
						// On release, a drag past 60 degrees snaps a full step; at start 120 with
						// target 190, the difference is -70, so the target becomes 240.
						if( Mathf.Abs( m_fStartRotate - m_fTargetRotate ) > 60.0f )
						{
							if( m_fStartRotate - m_fTargetRotate > 0.0f )
							{
								m_fTargetRotate = m_fStartRotate - 120.0f;
							}
							else
							{
								m_fTargetRotate = m_fStartRotate + 120.0f;
							}
						}
						else
						{
							// A shorter drag returns to the start angle, cut back to a multiple of
							// 120.
							m_fStartRotate	-= m_fStartRotate % 120.0f;
							m_fTargetRotate = m_fStartRotate;
						}

						// When GetEquipPet_2 returns null, the slot at 240 degrees is skipped; in
						// the example above, target 240 becomes 360 because the drag went in the
						// increasing direction.
						if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2() == null )
						{
							// Converting through a quaternion brings the target into the 0–360
							// range, so -120 also matches 240.
							Quaternion kRotation	= Quaternion.Euler( new Vector3( 0, m_fTargetRotate, 0 ) );
							Vector3 kEuler			= kRotation.eulerAngles;

							Vector3 kRightBottom	= new Vector3( 0.0f, 240.0f, 0.0f );

							float fDiff				= Mathf.Abs( kEuler.y - kRightBottom.y );
							if( fDiff < 1.0f )
							{
								if( m_fStartRotate - m_fTargetRotate > 0.0f )
								{
									m_fTargetRotate = m_fTargetRotate - 120.0f;
								}
								else
								{
									m_fTargetRotate = m_fTargetRotate + 120.0f;
								}
							}
						}
						
						// Marks the release so the settle check below reports the final slot once.
						m_bTouchUp = true;
					}
				}
			}

			// Eases the applied angle toward the target with a 0.2-second smoothing time, and then
			// writes it as a y-axis rotation.
			m_fCurrRotate						= Mathf.SmoothDamp( m_fCurrRotate, m_fTargetRotate, ref m_fVelocity_x, 0.2f );
			m_kRootRotate.transform.localRotation	= Quaternion.Euler( new Vector3( 0, m_fCurrRotate, 0 ) );

			// Compares absolute values, so settling is detected when both angles have the same
			// magnitude within 1 degree.
			float fGap2 = Mathf.Abs( Mathf.Abs( m_fCurrRotate ) - Mathf.Abs( m_fTargetRotate ) );
			if( m_bTouchUp == true && fGap2 < 1.0f ) 
			{
				m_bTouchUp = false;

				//----------------------------------------------
				// 오일러 각 타입에 대해 정확도는 확실하지 않다.
				// 간헐적으로 1.18E-05 가 삽입된다.
				Vector3 kNewPos = m_kRootRotate.transform.localRotation.eulerAngles;
				// Reads the angle back from the transform in the 0–360 range and maps it to a
				// slot: about 120 gives 1, about 240 gives 2, and anything else gives 0, with 10.2
				// degrees of tolerance.
				int iIndex = 0;
				if( Mathf.Abs( kNewPos.y - 120.0f ) < 10.2f )
				{
					iIndex = 1;
				}
				else if( Mathf.Abs( kNewPos.y - 240.0f ) < 10.2f )
				{
					iIndex = 2;
				}

				if( m_kMoveEndDelegate != null )
				{
					m_kMoveEndDelegate( iIndex );
				}

				// Ends rotation handling until the character is pressed again.
				m_bCharacterPress = false; 
			}
		}
		else if( Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.XBOX360 )
		{
			//--------------------------------------------------------------
			Vector2 v2TouchPoint					= Input.mousePosition;
			
			// Mouse-button press, hold and release stand in for the touch Began, Moved and Ended
			// phases, with the same angle rules.
			if( Input.GetMouseButtonDown( 0 ) )
			{
				float fGap = Mathf.Abs( Mathf.Abs( m_fCurrRotate ) - Mathf.Abs( m_fTargetRotate ) );
				if( fGap < 0.1f )
				{
					m_fStartRotate	= m_fCurrRotate;
					m_fTargetRotate	= m_fCurrRotate;
				}
				else
				{
					m_fTargetRotate	-= m_fTargetRotate % 120.0f;
					m_fStartRotate	= m_fTargetRotate;
				}
				m_fVelocity_x = 0.0f;
				
				m_v2PrevPoint = v2TouchPoint;
				
				if( m_kMoveDelegate != null )
					m_kMoveDelegate();
			}
			else if( Input.GetMouseButton( 0 ) || Input.GetMouseButtonUp( 0 ) )
			{
				// Runs on the release frame too, so the final pointer movement counts before the
				// release snapping.
				m_fTargetRotate += ( m_v2PrevPoint.x - v2TouchPoint.x );
				
				m_v2PrevPoint = v2TouchPoint;
				
				if( Mathf.Abs( m_fStartRotate - m_fTargetRotate ) > 120.0f )
				{
					if( m_fStartRotate - m_fTargetRotate > 0.0f )
					{
						m_fTargetRotate = m_fStartRotate - 120.0f;
					}
					else
					{
						m_fTargetRotate = m_fStartRotate + 120.0f;
					}
				}

				if( Input.GetMouseButtonUp( 0 ) )
				{
					if( Mathf.Abs( m_fStartRotate - m_fTargetRotate ) > 60.0f )
					{
						if( m_fStartRotate - m_fTargetRotate > 0.0f )
						{
							m_fTargetRotate = m_fStartRotate - 120.0f;
						}
						else
						{
							m_fTargetRotate = m_fStartRotate + 120.0f;
						}
					}
					else
					{
						m_fStartRotate	-= m_fStartRotate % 120.0f;
						m_fTargetRotate = m_fStartRotate;
					}

					// Same 240-degree skip as the touch branch when GetEquipPet_2 returns null.
					if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2() == null )
					{
						Quaternion kRotation	= Quaternion.Euler( new Vector3( 0, m_fTargetRotate, 0 ) );
						Vector3 kEuler			= kRotation.eulerAngles;
						
						Vector3 kRightBottom	= new Vector3( 0.0f, 240.0f, 0.0f );
						
						float fDiff				= Mathf.Abs( kEuler.y - kRightBottom.y );
						if( fDiff < 1.0f )
						{
							if( m_fStartRotate - m_fTargetRotate > 0.0f )
							{
								m_fTargetRotate = m_fTargetRotate - 120.0f;
							}
							else
							{
								m_fTargetRotate = m_fTargetRotate + 120.0f;
							}
						}
					}
					
					m_bTouchUp = true;
				}
			}

			
			// Smoothing and the settle check match the touch branch, including the slot mapping
			// and the end callback.
			m_fCurrRotate						= Mathf.SmoothDamp( m_fCurrRotate, m_fTargetRotate, ref m_fVelocity_x, 0.2f );
			m_kRootRotate.transform.localRotation	= Quaternion.Euler( new Vector3( 0, m_fCurrRotate, 0 ) );
			
			float fGap2 = Mathf.Abs( Mathf.Abs( m_fCurrRotate ) - Mathf.Abs( m_fTargetRotate ) );
			if( m_bTouchUp == true && fGap2 < 1.0f ) 
			{
				m_bTouchUp = false;
				
				//----------------------------------------------
				// 오일러 각 타입에 대해 정확도는 확실하지 않다.
				// 간헐적으로 1.18E-05 가 삽입된다.
				Vector3 kNewPos = m_kRootRotate.transform.localRotation.eulerAngles;
				int iIndex = 0;
				if( Mathf.Abs( kNewPos.y - 120.0f ) < 10.2f )
				{
					iIndex = 1;
				}
				else if( Mathf.Abs( kNewPos.y - 240.0f ) < 10.2f )
				{
					iIndex = 2;
				}
				
				if( m_kMoveEndDelegate != null )
				{
					m_kMoveEndDelegate( iIndex );
				}
				
				m_bCharacterPress = false; 
			}
		}
	}
	#endregion
}
