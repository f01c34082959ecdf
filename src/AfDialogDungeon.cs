/*
 * Drives a world-selection dialog with four world buttons (normal, event, multi, raid), two
 * position-tweened animation groups, a scrolling ticker and three rotating description labels.
 * ShowAni and HideAni start the groups' tweens and set m_bPlayAni, which blocks every world button
 * until FinishedAni clears it and calls the show or hide delegate the owner supplied. The owner
 * fills the text lists through the Add and Remove methods; each list is then cycled by a Finished
 * method and a coroutine that advance an index, set the text and restart a tween after a wait.
 * Clicking a world button plays a sound and reports its index to the delegate set by
 * WorldBtnDelegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogDungeon : AfDialog
{
	/// <summary>
	/// Values 0 to 3 match the indices the four click handlers pass to m_kWorldBtnDelegate; the
	/// enum itself is not referenced in this class.
	/// </summary>
	public enum BtnType
	{
		eNormalWorld = 0,
		eEventWorld,
		eMultiWorld,
		eRaidWorld
	}

	public GameObject		AniGroup1;				// AlienForceUI의 Animation Group
	public GameObject		AImgLabel_Title;		// 좌하단 Sprite 날개에 들어가는 Label

	public GameObject		AniGroup2;				// HANGARUI의 Animation Group
	public GameObject		AImg_DescBG;			// 뉴스에 필요한 BG 이미지
	public GameObject		Label_Desc;				// 뉴스에 필요한 text 표시

	public GameObject		AImg_NormalBG1;			// 일반 버튼
	public GameObject		AImg_NormalBG2;
	public GameObject		AImg_NormalEvent;		// 일반 버튼에서 이벤트가 있을 때
	public GameObject		Label_NormalDesc;		// 일반 버튼에서 이벤트 내용을 보여줌
	public GameObject		Label_NormalName;		// 일반이란 글자
	public GameObject		Normal_PorgressBar;		// 일반 월드의 진행 상황

	public GameObject		AImg_EventBG1;			// 이벤트 버튼
	public GameObject		AImg_EventBG2;
	public GameObject		Label_EventDesc;		// 이벤트 월드의 내용
	public GameObject		Label_EventName;		// 이벤트란 글자

	public GameObject		AImg_RaidBG1;			// 공격대 버튼
	public GameObject		AImg_RaidBG2;
	public GameObject		AImg_RaidLock;			// 공격되 잠금 버튼
	public GameObject		AImg_RaidRank;			// 공격대 LV표시 
	public GameObject		Label_RaidDesc;			// 공격대 월드의 내용
	public GameObject		Label_RaidName;			// 공격대란 글자

	public GameObject		AImg_MultiBG1;			// 멀티 버튼
	public GameObject		AImg_MultiBG2;
	public GameObject		Label_MultiDesc;		// 멀티 월드의 내용
	public GameObject		Label_MultiName;		// 멀티란 글자

	/// <summary>
	/// Texts cycled by the ticker, event, raid and multi displays, each read directly by its
	/// matching m_iShow...Index, so a list must hold at least one entry before its loop reaches it.
	/// </summary>
	private List<string>	m_kDescList = new List<string>(); 
	private List<string>	m_kEventDescList = new List<string>(); 
	private List<string>	m_kRaidDescList = new List<string>(); 
	private List<string>	m_kMultiDescList = new List<string>(); 

	public delegate void		BtnFunc();

	public delegate void		BtnFuncIndex(int a_iIndex);

	/// <summary>
	/// Supplied by the owner; FinishedAni calls the show or the hide callback depending on
	/// m_bShowAni.
	/// </summary>
	private BtnFunc				m_kShowAniDelegate;

	private BtnFunc				m_kHideAniDelegate;

	private BtnFuncIndex		m_kWorldBtnDelegate;

	/// <summary>
	/// Records the direction of the last ShowAni or HideAni, so FinishedAni knows which delegate to
	/// call.
	/// </summary>
	private bool				m_bShowAni;

	/// <summary>
	/// True from ShowAni or HideAni until FinishedAni; while true, no world button responds.
	/// </summary>
	private bool				m_bPlayAni;

	/// <summary>
	/// Index into m_kDescList of the current ticker text; it wraps to 0 once it reaches Count.
	/// </summary>
	private int					m_iShowDescIndex;

	private int					m_iShowEventDescIndex;

	private int					m_iShowRaidDescIndex;

	private int					m_iShowMultiDescIndex;

	/// <summary>
	/// Set by SetLockRaidBtn; while true, OnRaidWorld ignores clicks.
	/// </summary>
	private bool				m_bRaidLock;

	/// <summary>
	/// Current direction of the button's color tween; the OnFinished handler flips it, so the tween
	/// alternates between forward and reverse.
	/// </summary>
	private bool				m_bPlayEventBtnAni;

	private bool				m_bPlayRaidBtnAni;

	private bool				m_bPlayMultiBtnAni;

	/// <summary>
	/// While true, all four world buttons ignore clicks.
	/// </summary>
	public bool					m_bTutorial;

	public void SetUp()
	{	
		// The body runs once per instance; after the first call the m_bSetUp flag makes it return
		// at once, so ShowAni does not reload the labels every time.
		if(m_bSetUp)
			return;

		SetLabel();

		m_bSetUp			= true;
	}

	/// <summary>
	/// Looks up each id in the global word table (the raid rank text comes from the string table)
	/// and writes the result into the matching label object.
	/// </summary>
	void SetLabel()
	{
		string		OutString;
		OutString		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(1);
		SetObjLabel(AImgLabel_Title, OutString);

		OutString		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(259);
		SetObjLabel(Label_NormalName, OutString);

		OutString		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(260);
		SetObjLabel(Label_EventName, OutString);

		OutString		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(186);
		SetObjLabel(Label_RaidName, OutString);

		OutString		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10257);
		SetObjLabel(AImg_RaidRank, OutString);

		OutString		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(271);
		SetObjLabel(Label_MultiName, OutString);
	}

	public void	ShowAniDelegates(BtnFunc a_kDelegate)
	{
		m_kShowAniDelegate	 = a_kDelegate;
	}

	public void	HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate	 = a_kDelegate;
	}

	public void	WorldBtnDelegates(BtnFuncIndex a_kDelegate)
	{
		m_kWorldBtnDelegate	 = a_kDelegate;
	}

	public void RemoveDescList()
	{
		m_kDescList.Clear();
	}

	public void AddDesc(string a_kDesc)
	{
		m_kDescList.Add(a_kDesc);
	}

	/// <summary>
	/// Writes the ticker text, returning quietly if the label object or its UILabel is missing.
	/// </summary>
	public void	SetDesc(string a_kDesc)
	{
		if(Label_Desc == null)
			return;

		// 뉴스에 텍스트를 집어 넣는다
		UILabel		kLabel	= Label_Desc.GetComponentInChildren<UILabel>();
		if(kLabel == null)
			return;

		kLabel.text = a_kDesc;
	}

	/// <summary>
	/// Unlike SetDesc, this activates the label object first and guards only the UILabel lookup, so
	/// Label_NormalDesc must be assigned.
	/// </summary>
	public void	SetNormalDesc(string a_kDesc)
	{
		// 뉴스에 텍스트를 집어 넣는다
		Label_NormalDesc.SetActive(true);
		UILabel		kLabel	= Label_NormalDesc.GetComponentInChildren<UILabel>();
		if(kLabel != null)
		{
			kLabel.text	= a_kDesc;
		}
	}

	public void	SetNormalWorldProgressBar(float a_fRatio)
	{
		// 몬스터가 나오는 월드의 성우는 프로그래스바 정보
		UISlider		kBar	= Normal_PorgressBar.GetComponentInChildren<UISlider>();
		if(kBar == null)
			return;

		// Zero and negative ratios are raised to 0.001, so the slider value never drops below
		// that; ratios above 1 pass through unchanged.
		if(a_fRatio <= 0.0f)
		{
			a_fRatio	= 0.001f;
		}

		kBar.sliderValue	= a_fRatio;
	}

	public void ShowNormalEventAni(bool a_bShow)
	{
		AImg_NormalEvent.SetActive(a_bShow);
	}

	public void AddEventDescList(string a_kDesc)
	{
		m_kEventDescList.Add(a_kDesc);
	}

	public void RemoveEventDescList()
	{
		m_kEventDescList.Clear();
	}

	/// <summary>
	/// Activates the label before writing, so a label hidden earlier becomes visible again;
	/// SetRaidDesc follows the same steps.
	/// </summary>
	public void	SetEventDesc(string a_kDesc)
	{
		Label_EventDesc.SetActive(true);
		UILabel		kLabel	= Label_EventDesc.GetComponentInChildren<UILabel>();
		if(kLabel != null)
		{
			kLabel.text = a_kDesc;
		}
	}

	public void AddRaidDescList(string a_kDesc)
	{
		m_kRaidDescList.Add(a_kDesc);
	}

	public void RemoveRaidDescList()
	{
		m_kRaidDescList.Clear();
	}

	/// <summary>
	/// Activates the label and writes the text; Label_MultiDesc must have a UILabel among its
	/// children.
	/// </summary>
	public void	SetMultiDesc(string a_kDesc)
	{
		Label_MultiDesc.SetActive(true);
		
		UILabel		kLabel	= Label_MultiDesc.GetComponentInChildren<UILabel>();
		kLabel.text = a_kDesc;
	}

	public void AddMultiDescList(string a_kDesc)
	{
		m_kMultiDescList.Add(a_kDesc);
	}

	public void RemoveMultiDescList()
	{
		m_kMultiDescList.Clear();
	}

	public void	SetRaidDesc(string a_kDesc)
	{
		Label_RaidDesc.SetActive(true);
		UILabel		kLabel	= Label_RaidDesc.GetComponentInChildren<UILabel>();
		if(kLabel != null)
		{
			kLabel.text = a_kDesc;
		}
	}

	/// <summary>
	/// True dims the raid background and texts to 40% grey and shows the lock and rank images;
	/// false restores white and hides them. The stored flag also gates OnRaidWorld.
	/// </summary>
	public void	SetLockRaidBtn(bool a_bActive)
	{
		m_bRaidLock			= a_bActive;

		Color	kColor		= Color.white;
		if(a_bActive)
		{
			kColor			= new Color(0.4f , 0.4f , 0.4f, 1.0f);
		}
		else
		{
			kColor			= new Color(1.0f , 1.0f , 1.0f, 1.0f);
		}

		AImg_RaidLock.SetActive(a_bActive);
		AImg_RaidRank.SetActive(a_bActive);

		AImg_RaidBG1.GetComponentInChildren<UISlicedSprite>().color	= kColor;

		Label_RaidDesc.GetComponentInChildren<UILabel>().color		= kColor;
		Label_RaidName.GetComponentInChildren<UILabel>().color		= kColor;
	}

	public void	ShowAni()
	{
		// Returns before SetUp if either group is unassigned, so nothing changes and the lobby
		// button keeps its state.
		if(AniGroup1 == null || AniGroup2 == null)
			return;

		SetUp();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

		// Stops any description coroutines left from an earlier show before their indices are
		// reset.
		StopAllCoroutines();

		m_iShowDescIndex			= 0;
		m_iShowEventDescIndex		= 0;
		m_iShowRaidDescIndex		= 0;

		m_bShowAni					= true;

		m_bPlayAni					= true;

		// Puts the event and raid labels back at full alpha and their button backgrounds back to
		// white, undoing whatever state an earlier fade or color tween left behind.
		Label_EventDesc.GetComponentInChildren<UILabel>().alpha = 1;
		Label_RaidDesc.GetComponentInChildren<UILabel>().alpha	= 1;
		AImg_RaidBG1.GetComponentInChildren<UISlicedSprite>().color = new Color(1.0f , 1.0f , 1.0f, 1.0f);
		AImg_EventBG1.GetComponentInChildren<UISlicedSprite>().color = new Color(1.0f , 1.0f , 1.0f, 1.0f);

		// The lobby button stays disabled until FinishedAni re-enables it.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void	HideAni()
	{
		if(AniGroup1 == null || AniGroup2 == null)
			return;

		// Stops the description loops before the groups tween out; m_bPlayAni is set here too, so
		// clicks are also ignored while the dialog hides.
		StopAllCoroutines();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);

		m_bShowAni		= false;

		m_bPlayAni		= true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	/// <summary>
	/// Ends the state that ShowAni or HideAni started. It clears m_bPlayAni so the world buttons
	/// respond again and re-enables the lobby button. It then calls the hide delegate if the last
	/// animation was a hide, otherwise the show delegate.
	/// </summary>
	private void FinishedAni()
	{
		m_bPlayAni		= false;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		if(m_bShowAni == false)
		{
			// 종료 하겠지...
			if(m_kHideAniDelegate != null)
			{
				m_kHideAniDelegate();
			}
		}
		else
		{
			//Show 끝
			if(m_kShowAniDelegate != null)
			{
				m_kShowAniDelegate();
			}
		}
	}

	/// <summary>
	/// After the wait, advances to the next ticker text and scrolls it leftward. The index is
	/// advanced before it is used, so after ShowAni the first text shown here is entry 1 when the
	/// list holds more than one. With a single entry, it wraps straight back to 0.
	/// </summary>
	public IEnumerator				PlayDescAni(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);

		m_iShowDescIndex++;
		if(m_kDescList.Count <= m_iShowDescIndex)
			m_iShowDescIndex		= 0;

		SetDesc(m_kDescList[m_iShowDescIndex]);
		// 흘러가는 뉴스
		TweenPosition		kTween	= Label_Desc.GetComponentInChildren<TweenPosition>();
		if(kTween != null)
		{
			kTween.Reset();

			UILabel		kLabel		= Label_Desc.GetComponentInChildren<UILabel>();

			// Pixel width of the text; for example, a relativeSize.x of 10 with font size 20 gives
			// 200.
			float		fWidth		= kLabel.relativeSize.x * kLabel.font.size;
			
			Vector3		v3Scale		= this.gameObject.transform.localScale;

			// The target lies past the left edge by the text width plus 640 scaled; with width 200
			// and scale 1 this gives -(200 + 640) = -840.
			float		fPos_x		= (fWidth + (640 * v3Scale.x)) * -1;

			kTween.from				= new Vector3(320.0f , 200.0f, 0.0f);
			kTween.to				= new Vector3(fPos_x  , 200.0f, 0.0f);
			// Longer texts scroll for longer; with width 200 the duration is (230 / 640) * 10 =
			// 3.59375 seconds.
			kTween.duration			= ((fWidth + 30)  / 640.0f) * 10.0f;
			kTween.Play(true);
		}
	}

	private void FinishedDescAni()
	{
		// Waits one second before the next scroll; StopAllCoroutines in ShowAni or HideAni cancels
		// a pending one.
		StartCoroutine(PlayDescAni(1.0f));
	}

	public IEnumerator				PlayEventDescAni(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);

		// Does nothing if the label has no TweenAlpha of its own; otherwise it restarts the fade
		// from the beginning.
		TweenAlpha		kTween	= Label_EventDesc.GetComponent<TweenAlpha>();
		if(kTween != null)
		{
			kTween.GetComponent<TweenAlpha>().Reset();
			kTween.GetComponent<TweenAlpha>().Play(true);
		}
	}

	private void FinishedEventDescAni()
	{
		// With 3 entries and the index at 2, the index becomes 3 and wraps to 0, so the texts
		// repeat in order.
		m_iShowEventDescIndex++;
		if(m_iShowEventDescIndex >= m_kEventDescList.Count)
		{
			m_iShowEventDescIndex	= 0;
		}

		// Alpha is reset to 1 before the new text is shown, so each text appears fully visible and
		// stays that way for the 2-second wait before the fade replays.
		Label_EventDesc.GetComponentInChildren<UILabel>().alpha = 1;

		SetEventDesc(m_kEventDescList[m_iShowEventDescIndex]);
		StartCoroutine(PlayEventDescAni(2.0f));
	}

	public IEnumerator				PlayMultiDescAni(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);
		
		TweenAlpha		kTween	= Label_MultiDesc.GetComponent<TweenAlpha>();
		if(kTween != null)
		{
			kTween.GetComponent<TweenAlpha>().Reset();
			kTween.GetComponent<TweenAlpha>().Play(true);
		}
	}

	private void FinishedMultiDescAni()
	{
		// Same cycle as the event label: wrap the index, restore alpha, show the text and replay
		// the fade after 2 seconds.
		m_iShowMultiDescIndex++;
		if(m_iShowMultiDescIndex >= m_kMultiDescList.Count)
		{
			m_iShowMultiDescIndex	= 0;
		}
		
		Label_MultiDesc.GetComponentInChildren<UILabel>().alpha = 1;
		
		SetMultiDesc(m_kMultiDescList[m_iShowMultiDescIndex]);
		StartCoroutine(PlayMultiDescAni(2.0f));
	}
	
	public IEnumerator				PlayRaidDescAni(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);

		TweenAlpha		kTween	= Label_RaidDesc.GetComponent<TweenAlpha>();
		if(kTween != null)
		{
			kTween.Reset();
			kTween.Play(true);
		}
	}

	private void FinishedRaidDescAni()
	{
		// Same cycle for the raid label, with m_kRaidDescList and its own index.
		m_iShowRaidDescIndex++;
		if(m_iShowRaidDescIndex >= m_kRaidDescList.Count)
		{
			m_iShowRaidDescIndex	= 0;
		}
		
		Label_RaidDesc.GetComponentInChildren<UILabel>().alpha = 1;

		SetRaidDesc(m_kRaidDescList[m_iShowRaidDescIndex]);
		StartCoroutine(PlayRaidDescAni(2.0f));
	}

	public void	PlayEventBtnAni(bool a_bPlay)
	{
		// Passing true plays the TweenColor forward and false plays it in reverse; the direction
		// is stored so the finish handler can play the opposite one.
		m_bPlayEventBtnAni	= a_bPlay;

		AImg_EventBG1.GetComponent<TweenColor>().Play(a_bPlay);
	}

	private void OnFinishedEventBtnAni()
	{
		// Flipping the stored direction on each finish makes the background color swing back and
		// forth.
		PlayEventBtnAni(!m_bPlayEventBtnAni);
	}

	public void PlayMultiBtnAni(bool a_bPlay)
	{
		m_bPlayMultiBtnAni	= a_bPlay;
		AImg_MultiBG1.GetComponent<TweenColor>().Play(a_bPlay);
	}

	private void OnFinishedMultiBtnAni()
	{
		PlayMultiBtnAni(!m_bPlayMultiBtnAni);
	}

	public void	PlayRaidBtnAni(bool a_bPlay)
	{
		m_bPlayRaidBtnAni				= a_bPlay;
		AImg_RaidBG1.GetComponent<TweenColor>().Play(a_bPlay);
	}

	private void OnFinishedRaidBtnAni()
	{
		PlayRaidBtnAni(!m_bPlayRaidBtnAni);
	}

	void OnNormalWorld()
	{
		// Clicks are ignored during a tutorial or while a show or hide animation is playing;
		// otherwise the handler plays the click sound and reports 0, which matches eNormalWorld.
		if(m_bTutorial)		return;

		if(m_bPlayAni)	return;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);

		if(m_kWorldBtnDelegate != null)
		{
			m_kWorldBtnDelegate(0);
		}
	}

	void OnEventWorld()
	{
		// Same guards as OnNormalWorld; reports 1, which matches eEventWorld.
		if(m_bTutorial)		return;

		if(m_bPlayAni)	return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);

		if(m_kWorldBtnDelegate != null)
		{
			m_kWorldBtnDelegate(1);
		}
	}

	void OnMultiWorld()
	{
		// Same guards; reports 2, which matches eMultiWorld.
		if(m_bTutorial)		return;

		if(m_bPlayAni)	return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);

		if(m_kWorldBtnDelegate != null)
		{
			m_kWorldBtnDelegate(2);
		}
	}

	void OnRaidWorld()
	{
		if(m_bTutorial)		return;

		if(m_bPlayAni)	return;

		// The raid button also ignores clicks while SetLockRaidBtn has locked it; when it does
		// respond it reports 3, which matches eRaidWorld.
		if(m_bRaidLock)	return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);

		if(m_kWorldBtnDelegate != null)
		{
			m_kWorldBtnDelegate(3);
		}
	}
}
