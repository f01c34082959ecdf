/*
 * Plays a reward result dialog in stages: ShowAni fades in the background and name labels, then
 * Update starts the coin count, the exp count and the exp bar in turn, each once the previous
 * control stops playing. The setters must fill texts and animation ranges before the stages run.
 * At each stage the dialog notifies whichever of the two reward logic objects was found in the
 * scene. When the exp target passes 1.0 the bar stops at 1.0 and a level-up effect and rank-up UI
 * are shown, and PlayProgressBar runs the leftover. Once skip is enabled, a tap or click jumps to
 * the final state.
 */
using UnityEngine;
using System.Collections;

public class AfUIDialogRewardInfo : AfDialog {

	/// <summary>
	/// Main Logic에 의하여 만들어진 보상 결과 UI를 가지고 있기
	/// </summary>
	public GameObject Img_BG;
	public GameObject Label_GetCoin;
	public GameObject Label_GetCoinName;
	public GameObject Label_GetExp;
	public GameObject Label_GetExpName;
	public GameObject Label_NextUp;
	public GameObject Label_StageName;
	public GameObject Label_ZoneName;
	public GameObject ProgressBar_Exp;

	
	public delegate void FinishedFunc();
	private FinishedFunc m_kFinishedFunc = null;
	
	private AfBattleRewardLogic m_kMainLogic = null;
	private AfMultiRewardLogic m_kMultiLogic = null;

	/// <summary>
	/// The part of the next exp ratio above 1.0, kept by SetExpProgressBar for PlayProgressBar;
	/// 1.25 leaves 0.25.
	/// </summary>
	private float	m_fProgreesBarRemainder = 0.0f;
	
	private bool	m_bPlayGetCoinAni = false;
	private bool	m_bPlayGetExpAni = false;
	private bool	m_bPlayProgressBarAni = false;
	/// <summary>
	/// True when the last bar run reached its target without a level-up (target at most 1.0);
	/// Update and Skip pass its negation to FinishedProgressExpAni.
	/// </summary>
	private bool	m_bFinishedProgressBarAni = false;
	private bool	m_bSkip = false;
	
	protected override void Init ()
	{
		// m_ObjUIList comes from the base dialog; ShowAni hides every entry, so these nine
		// elements start hidden.
		m_ObjUIList.Add(Img_BG);
		m_ObjUIList.Add(Label_GetCoin);
		m_ObjUIList.Add(Label_GetCoinName);
		m_ObjUIList.Add(Label_GetExp);
		m_ObjUIList.Add(Label_GetExpName);
		m_ObjUIList.Add(Label_NextUp);
		m_ObjUIList.Add(Label_StageName);
		m_ObjUIList.Add(Label_ZoneName);
		m_ObjUIList.Add(ProgressBar_Exp);

		// Looks up the reward logic objects by scene name; either, both or neither may exist, so
		// every notification below checks for null.
		GameObject kLogic = GameObject.Find("AfBattleRewardLogic");
		if(kLogic != null)
		{
			m_kMainLogic = kLogic.GetComponent<AfBattleRewardLogic>();
		}

		kLogic = GameObject.Find("AfMultiRewardLogic");
		if(kLogic != null)
		{
			m_kMultiLogic = kLogic.GetComponent<AfMultiRewardLogic>();
		}
	}

	void Update()
	{
		// Skip input is read only after SetSkipActive(true). It is cleared before Skip runs so the
		// jump happens once; platforms outside both lists can never skip.
		if(m_bSkip == true)
		{
			if(Application.platform == RuntimePlatform.Android
              || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount == 1)
				{
					SetSkipActive(false);
					Skip();
					return;
				}
			}
			else if(Application.platform == RuntimePlatform.WindowsPlayer
					|| Application.platform == RuntimePlatform.WindowsWebPlayer
					|| Application.platform == RuntimePlatform.WindowsEditor
					|| Application.platform == RuntimePlatform.XBOX360)
			{
				if (Input.GetMouseButtonDown(0))
				{
					SetSkipActive(false);
					Skip();
					return;
				}
			}
		}

		// 획득 코인 애니매이션이 다 재생되었다면
		if(m_bPlayGetCoinAni == true
			&& IsPlayAni(Label_GetCoin) == false)
		{
			// Coin stage is over: report it and start the exp count. Clearing the flag keeps this
			// branch from running again on later frames.
			m_bPlayGetCoinAni = false;
			m_bPlayGetExpAni = true;
			Label_GetExp.SetActive(true);
			if(m_kMainLogic != null)
			{
				m_kMainLogic.FinishedGetCoinAni();
			}
			if(m_kMultiLogic != null)
			{
				m_kMultiLogic.FinishedGetCoinAni();
			}
			PlayControlAni(Label_GetExp);
		}

		// 획득 경험치 애니매이션이 다 재생되었다면
		if(m_bPlayGetExpAni == true
			&& IsPlayAni(Label_GetExp) == false)
		{
			m_bPlayGetExpAni = false;
			m_bPlayProgressBarAni = true;
			ProgressBar_Exp.SetActive(true);
			// The sound coroutine restarts itself by name, so it loops until StopCoroutine by that
			// name, done below or in Skip.
			StartCoroutine("PlayProgressBarSound");
			PlayControlAni(ProgressBar_Exp);
		}
		
		if(m_bPlayProgressBarAni == true
			&& IsPlayAni(ProgressBar_Exp) == false)
		{
			StopCoroutine("PlayProgressBarSound");
			AfSoundManager.Instance.StopSound(SoundIndex.FX_Result_Score);

			m_bPlayProgressBarAni = false;
			if(m_kMainLogic != null)
			{
				// Passes true when the bar stopped at 1.0 because of a level-up.
				m_kMainLogic.FinishedProgressExpAni(!m_bFinishedProgressBarAni);
			}
			if(m_kMultiLogic != null)
			{
				m_kMultiLogic.FinishedProgressExpAni(!m_bFinishedProgressBarAni);
			}
			
			// No level-up shows the next-level label; a level-up spawns the effect, shows rank-up
			// UI and calls the finished delegate.
			if(m_bFinishedProgressBarAni == true)
			{				
				Label_NextUp.SetActive(true);				
				PlayControlAni(Label_NextUp);
			}
			else
			{
				// 레벨이 올랐을 경우 이펙트 붙이기
				GameObject kEffPrefab = null;

				if(GameObject.Find("AfTutorialReward"))
				{
                    // The tutorial effect is used only when an object named AfTutorialReward
                    // exists in the scene.
                    kEffPrefab = Instantiate(Resources.Load("Prefabs/UI/Effect/FXPrefab/Tutorial_LevelUp")) as GameObject;
				}
				else
				{
                    kEffPrefab = Instantiate(Resources.Load("Prefabs/UI/Effect/FXPrefab/LevelUp")) as GameObject;
				}
				
				// Parented to this dialog with a fixed local offset, rotation and scale of 100.
				kEffPrefab.transform.parent = gameObject.transform;
				kEffPrefab.transform.localPosition = new Vector3(260 , -110 , 0);
				kEffPrefab.transform.localRotation = Quaternion.Euler(new Vector3(70,183,00));
				kEffPrefab.transform.localScale = new Vector3(100,100,100);

				if(m_kMultiLogic != null)
				{
					m_kMultiLogic.ShowRankUpUI();
				}
				if(m_kMainLogic != null)
				{
					m_kMainLogic.ShowRankUpUI();
				}
				if(m_kFinishedFunc != null)
				{
                    m_kFinishedFunc();
				}
			}
		}
	}

	public void SetFinishedDelegate(FinishedFunc a_kDelegate)
	{
		m_kFinishedFunc = a_kDelegate;
	}

	public void ShowAni()
	{
		// Hides everything, then shows only the background and name labels; coin, exp, bar and
		// next-up labels stay hidden until their stage.
		for(int i = 0; i < m_ObjUIList.Count; ++i)
		{
			m_ObjUIList[i].SetActive(false);
		}
		
		Img_BG.SetActive(true);
		Label_StageName.SetActive(true);
		Label_ZoneName.SetActive(true);
		Label_GetCoinName.SetActive(true);
		Label_GetExpName.SetActive(true);
		
		PlayControlAni(Img_BG);
		PlayControlAni(Label_StageName);
		PlayControlAni(Label_ZoneName);
		PlayControlAni(Label_GetCoinName);
		PlayControlAni(Label_GetExpName);
	}
	
	public void SetZoneName(string a_kText)
	{
		if(Label_ZoneName == null)
		{
			return;
		}
		
		UILabel kUILabel = Label_ZoneName.GetComponentInChildren<UILabel>();
		if(kUILabel == null)
		{
			return;
		}
		
		kUILabel.text = a_kText;
	}
	
	public void SetStageName(string a_kText)
	{
		if(Label_StageName == null)
		{
			return;
		}
		
		UILabel kUILabel = Label_StageName.GetComponentInChildren<UILabel>();
		if(kUILabel == null)
		{
			return;
		}
		
		kUILabel.text = a_kText;
	}
	
	public void SetGetCoin(string a_kNameText, int a_iCoin)
	{
		if(Label_GetCoinName == null
			|| Label_GetCoin == null)
		{
			return;
		}
		
		UILabel kGetCoinName = Label_GetCoinName.GetComponentInChildren<UILabel>();
		if(kGetCoinName != null)
		{
			kGetCoinName.text = a_kNameText;
		}

		UILabel kGetCoin = Label_GetCoin.GetComponentInChildren<UILabel>();
		if(kGetCoin != null)
		{
			kGetCoin.text = a_iCoin.ToString();
		}

		// The number animation counts from 0 to the coin amount with "Coin" as its added string;
		// Skip reads m_iToNumber and m_kAddString back to write the final text.
		AfUINumberAniContorl kAniControl = Label_GetCoin.GetComponentInChildren<AfUINumberAniContorl>();
		if(kAniControl != null)
		{
			kAniControl.AddString("Coin");
			kAniControl.SetFrom(0);
			kAniControl.SetTo(a_iCoin);
		}
	}

	public void SetGetExp(string a_kNameText, int a_iExp)
	{
		if(Label_GetExpName == null
			|| Label_GetExp == null)
		{
			return;
		}
		
		UILabel kGetExpName = Label_GetExpName.GetComponentInChildren<UILabel>();
		if(kGetExpName != null)
		{
			kGetExpName.text = a_kNameText;
		}
		
		UILabel kGetExp = Label_GetExp.GetComponentInChildren<UILabel>();
		if(kGetExp != null)
		{
			kGetExp.text = a_iExp.ToString();
		}

		AfUINumberAniContorl kAniControl = Label_GetExp.GetComponentInChildren<AfUINumberAniContorl>();
		if(kAniControl != null)
		{
			kAniControl.AddString("Exp");
			kAniControl.SetFrom(0);
			kAniControl.SetTo(a_iExp);
		}
	}
	
	public void SetNextLvUp(string a_kText)
	{
		if(Label_NextUp == null)
		{
			return;
		}
		
		UILabel kUILabel = Label_NextUp.GetComponentInChildren<UILabel>();
		if(kUILabel == null)
		{
			return;
		}
		
		kUILabel.text = a_kText;
	}

	// a_fCurrRatio : 현재 또는 레벨업 직전에 수치
	// a_fNextRatio : 다음 레벨에 넘어갔을 때
	public void SetExpProgressBar(float a_fCurrRatio, float a_fNextRatio)
	{
		if(ProgressBar_Exp == null)
		{
			return;
		}
		
		UISlider kUISlider = ProgressBar_Exp.GetComponentInChildren<UISlider>();
		if(kUISlider == null)
		{
			return;
		}
		
		// The slider starts at the current ratio, the same value the animation starts from.
		kUISlider.sliderValue = a_fCurrRatio;
		
		AfUIProgressBarAniContorl kAniControl = ProgressBar_Exp.GetComponentInChildren<AfUIProgressBarAniContorl>();
		if(kAniControl == null)
		{
			return;
		}

		kAniControl.SetFrom(a_fCurrRatio);
		// Example: current 0.6, next 1.25 animates 0.6 to 1.0, marks a level-up and keeps 0.25;
		// next 0.8 animates 0.6 to 0.8 with no level-up.
		if(a_fNextRatio > 1.0f)
		{
			m_bFinishedProgressBarAni = false;
			m_fProgreesBarRemainder = a_fNextRatio - 1.0f;
			kAniControl.SetTo(1.0f);
		}
		else
		{
			m_bFinishedProgressBarAni = true;
			kAniControl.SetTo(a_fNextRatio);
		}
	}
	
	/// <summary>
	/// Runs a second bar pass from 0 to the stored leftover and re-arms the bar stage in Update. If
	/// the leftover itself exceeds 1.0, SetExpProgressBar caps it again and keeps the new excess,
	/// e.g. 1.4 runs to 1.0 and leaves 0.4.
	/// </summary>
	public void PlayProgressBar()
	{
		StartCoroutine("PlayProgressBarSound");
		SetExpProgressBar(0.0f, m_fProgreesBarRemainder);
		
		if(m_fProgreesBarRemainder < 0.0f)
		{
			m_fProgreesBarRemainder = 0.0f;				
		}
		
		m_bPlayProgressBarAni = true;
		PlayControlAni(ProgressBar_Exp);
	}

	/// <summary>
	/// Each pass plays the score sound, waits 0.02 seconds and starts a fresh instance by name, so
	/// StopCoroutine by string ends the loop.
	/// </summary>
	IEnumerator PlayProgressBarSound()
	{
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_Result_Score);
		yield return new WaitForSeconds(0.02f);
		StartCoroutine("PlayProgressBarSound");
	}
	
	/// <summary>
	/// Sets the coin flag so Update moves on to exp once Label_GetCoin stops playing.
	/// </summary>
	private void PlayGetCoinAni()
	{
		m_bPlayGetCoinAni = true;
		Label_GetCoin.SetActive(true);
		PlayControlAni(Label_GetCoin);
	}
	
	/// <summary>
	/// Forwards the end of the dialog to whichever reward logic was found.
	/// </summary>
	private void FinishRewardInfo()
	{
		if(m_kMainLogic != null)
		{
			m_kMainLogic.FinishRewardInfo();
		}

		if(m_kMultiLogic != null)
		{
			m_kMultiLogic.FinishRewardInfo();
		}
	}

	/// <summary>
	/// Enables skip input once the background animation has finished.
	/// </summary>
	private void FinishedBGAni()
	{
		SetSkipActive(true);
	}
	
	public void SetSkipActive(bool a_bSkip)
	{
		m_bSkip = a_bSkip;
	}

	/// <summary>
	/// Puts every stage in its final state at once: stops the sound loop, forces name labels to
	/// full alpha, writes final coin and exp texts, sets the bar to its target and makes the same
	/// completion calls Update would.
	/// </summary>
	private void Skip()
	{
		// Progress Bar Sound 종료
		StopCoroutine("PlayProgressBarSound");
		AfSoundManager.Instance.StopSound(SoundIndex.FX_Result_Score);

		// Alpha Tween 종료
		Label_StageName.GetComponentInChildren<TweenAlpha>().enabled = false;
		Label_StageName.GetComponentInChildren<UILabel>().alpha = 1.0f;
		Label_ZoneName.GetComponentInChildren<TweenAlpha>().enabled = false;
		Label_ZoneName.GetComponentInChildren<UILabel>().alpha = 1.0f;
		Label_GetCoinName.GetComponentInChildren<TweenAlpha>().enabled = false;
		Label_GetCoinName.GetComponentInChildren<UILabel>().alpha = 1.0f;
		Label_GetExpName.GetComponentInChildren<TweenAlpha>().enabled = false;
		Label_GetExpName.GetComponentInChildren<UILabel>().alpha = 1.0f;

		// 획득 코인 애니매이션
		Label_GetCoin.SetActive(true);
		AfUINumberAniContorl kAniCoinControl = Label_GetCoin.GetComponentInChildren<AfUINumberAniContorl>();
		if(kAniCoinControl != null)
		{
			kAniCoinControl.enabled = false;
			// Final text is the target number with the added string appended, e.g. 150 and "Coin"
			// gives "150Coin".
			int iCoin = kAniCoinControl.m_iToNumber;
			string kAdd = kAniCoinControl.m_kAddString;
			Label_GetCoin.GetComponentInChildren<UILabel>().text = iCoin.ToString() + kAdd;
		}
		
		// 획득 경험치 애니매이션 
		Label_GetExp.SetActive(true);
		AfUINumberAniContorl kAniExpControl = Label_GetExp.GetComponentInChildren<AfUINumberAniContorl>();
		if(kAniExpControl != null)
		{
			kAniExpControl.enabled = false;
			int iExp = kAniExpControl.m_iToNumber;
			string kAdd = kAniExpControl.m_kAddString;
			Label_GetExp.GetComponentInChildren<UILabel>().text = iExp.ToString() + kAdd;
		}

		// Progress Bar 애니매이션
		ProgressBar_Exp.SetActive(true);
		ProgressBar_Exp.GetComponentInChildren<AfUIProgressBarAniContorl>().enabled = false;
		// The bar jumps straight to the target set by SetExpProgressBar or PlayProgressBar.
		float fExpBarValue = ProgressBar_Exp.GetComponentInChildren<AfUIProgressBarAniContorl>().GetTo();
		ProgressBar_Exp.GetComponentInChildren<UISlider>().sliderValue = fExpBarValue;
		// Coin completion is reported only if that stage was still running; otherwise Update has
		// already reported it.
		if(m_bPlayGetCoinAni == true)
		{
			if(m_kMainLogic != null)
			{
				m_kMainLogic.FinishedGetCoinAni();
			}
			if(m_kMultiLogic != null)
			{
				m_kMultiLogic.FinishedGetCoinAni();
			}
		}
		m_bPlayProgressBarAni = false;
		m_bPlayGetCoinAni = false;
		m_bPlayGetExpAni = false;
		if(m_kMainLogic != null)
		{
			m_kMainLogic.FinishedProgressExpAni(!m_bFinishedProgressBarAni);
		}
		if(m_kMultiLogic != null)
		{
			m_kMultiLogic.FinishedProgressExpAni(!m_bFinishedProgressBarAni);
		}
		
		// Chooses by bar target: below 1.0 shows the next-level label; 1.0 or more shows rank-up
		// UI and calls the finished delegate, without the level-up effect Update spawns.
		if(fExpBarValue < 1.0f)
		{				
			Label_NextUp.SetActive(true);				
			PlayControlAni(Label_NextUp);
		}
		else
		{
			// Rank Up UI 보이기
			if(m_kMainLogic != null)
			{
				m_kMainLogic.ShowRankUpUI();
			}
			if(m_kMultiLogic != null)
			{
				m_kMultiLogic.ShowRankUpUI();
			}
			if(m_kFinishedFunc != null)
			{
				m_kFinishedFunc();
			}		
		}		
	}
}
