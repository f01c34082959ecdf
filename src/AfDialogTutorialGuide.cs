/*
 * Shows the step-by-step guide overlays for battle, gacha, enhance, skill, raid, multi, start
 * tutorial and reward. Each feature has an array of step objects assigned in the inspector,
 * indexed by its public step enum, plus a field that records the last step requested. When a step
 * is turned on, its text is looked up in AfGuideDataTable by a category number from eGuide and a
 * text index from that feature's private guide enum. The step's Finger is then shown, and its
 * Balloon and Tip are shown with the text or hidden when there is none. The battle steps can also
 * animate their finger through FingerSlide and Slide.
 */
using UnityEngine;
using System.Collections;

public class AfDialogTutorialGuide : AfDialog  
{
    /// <summary>
    /// These values are the category numbers passed as the first argument of GetGuide, starting at
    /// 1.
    /// </summary>
    private enum eGuide
    {
        eBattle = 1,
        eGacha = 2,
        eEnhance = 3,
        eSkill = 4,
        eRaid = 5,
        eStartTutorial = 6,
        eReward = 7,
        eMulti = 8,
    }

	/// <summary>
	/// Every step array needs at least as many entries as its step enum has values; only BattleGuid
	/// checks the length before indexing.
	/// </summary>
	public GameObject[] _battleStep; 
	public eBattleStep _curBattle = eBattleStep.e01;

	public GameObject[] _gachaStep; 
	public eGachaStep _curGacha = eGachaStep.e01;

	public GameObject[] _enhanceStep;
	public eEnhanceStep _curEnhance = eEnhanceStep.e01;

	public GameObject[] _skillStep;
	public eSkillStep _curSkill = eSkillStep.e01;

	public GameObject[] _raidStep;
	public eRaidStep _curRaid = eRaidStep.e01;

    public GameObject[] _multiStep;
    public eMultiStep _curMulti = eMultiStep.e01;
    
	public GameObject[] _startTutorialStep;
	public eStartTutorialStep _curstartTutorial = eStartTutorialStep.e01;
	
	public GameObject[] _rewardStep;
	public eRewardStep _curreward = eRewardStep.e01;

	public enum eBattleStep
	{
		e01,
		e02,
		e03,
		e04,
		e05, 
	}

    /// <summary>
    /// The private guide enums give each step that has text its index within its category, numbered
    /// from 0.
    /// </summary>
    private enum eGachaGuide
    {
        eGacha00,
    }
	public enum eGachaStep
	{
		e01,
		e02,
		e03,
	}

	private enum eEnhanceGuide
	{						
		eEnhance00,
		eEnhance01,
		eEnhance02,
		eEnhance03,
	}

	public enum eEnhanceStep
	{
		e01,
		e02,
		e03,
		e04,
		e05,
		e06,
		e07,
		e08,
		e09,
		e10,
	}

	private enum eSkillGuide
	{
		eSkill00,
	}
	
	public enum eSkillStep
	{
		e01,
	}


	private enum eRaidGuide
	{
		eRaid00,
		eRaid01,
		eRaid02,
		eRaid03,
        eRaid04,
        eRaid05,
        eRaid06,
        eRaid07,
	}
	
	public enum eRaidStep
	{
		e01,
		e02,
		e03,
		e04,
		e05,
		e06,
        e07,
        e08,
        e09,
        e10,
        e11,
        e12,
        e13,
        e14,
		e15,
	}

    private enum eMultiGuide
    {
        eMulti00,
        eMulti01,
        eMulti02,
        eMulti03,
        eMulti04,
    }

    public enum eMultiStep
    {
        e01,
        e02,
        e03,
        e04,
        e05,
        e06,
        e07,
        e08,
        e09,
        e10,
    }
	private enum eStartTutorialGuide
	{
		eStart00,		
		eStart01,		
		eStart02,		
		eStart03,		
		eStart04,		
		eStart05,
	}
	
	public enum eStartTutorialStep
	{
		e01,
		e02,
		e03,
		e04,
		e05,
		e06,
		e07,
		e08,	
		e09,
		e10,
		e11,	
		e12,
	}	
	

	private enum eRewardGuide
	{
		eReward00,	
	}
	
	public enum eRewardStep
	{
		e01,
	}
		
	/// <summary>
	/// Holds the table found on this same object; it is loaded in Start, so no guide step can be
	/// turned on before Start has run.
	/// </summary>
	private AfGuideDataTable _guideTable;

	void Start()
	{
		_guideTable = this.gameObject.GetComponent<AfGuideDataTable>();
		_guideTable.LoadTable();
	}

	public void BattleGuid(eBattleStep step, bool on)
	{
		// A step past the end of `_battleStep` is ignored entirely, and `_curBattle` is not
		// updated.
		if(step < (eBattleStep)_battleStep.Length)
		{
			if(step == eBattleStep.e05)
				StopCoroutine("Slide");

			_curBattle = step;
			_battleStep[(int)step].SetActive(on);
			
			if(on)
			{
				// Battle uses the step's own number as the text index; for example, e03 looks up
				// GetGuide(1, 2).
				string contents = _guideTable.GetGuide((int)eGuide.eBattle, (int)step);

				// When there is no text, Balloon and Tip keep whatever state they already had;
				// unlike the other features, battle does not hide them.
				if(false == string.IsNullOrEmpty(contents))
				{
					_battleStep[(int)step].transform.FindChild("Balloon").gameObject.SetActive(true);
					GameObject tip = _battleStep[(int)step].transform.FindChild("Tip").gameObject;
					tip.SetActive(true);
					tip.GetComponentInChildren<UILabel>().text = contents;
				}
			}
		}
	}

	public void FingerSlide()
	{		
		// Works on the step most recently passed to BattleGuid, so BattleGuid must run first.
		GameObject finger = _battleStep[(int)_curBattle].transform.FindChild("Finger").gameObject;
		AnimationOrTween.Direction dir = AnimationOrTween.Direction.Toggle;
		
		if(finger  != null && finger.GetComponent<TweenPosition>() != null)
		{
			// The tween's current direction decides the next play: Reverse leads to a forward
			// play, and any other direction to a backward play, so repeated calls move the finger
			// back and forth.
			dir = finger.GetComponent<TweenPosition>().direction;

			StartCoroutine(Slide(dir == AnimationOrTween.Direction.Reverse, finger));
		}
	}

	public IEnumerator Slide(bool forward, GameObject obj)
	{
		// Waits one second before moving the finger.
		yield return new WaitForSeconds(1f);
		
		 obj.GetComponent<TweenPosition>().Play(forward);

	}

	public void GachaGuid(eGachaStep estep, bool on)
	{		
		_curGacha = estep;
		// There is no bounds check here; a step beyond the array length throws.
		_gachaStep[(int)estep].SetActive(on);
		
		if(on)
		{			
			string contents = string.Empty;

			switch(estep)
			{
			case eGachaStep.e03:
                // Only e03 has text, GetGuide(2, 0); for e01 and e02, contents stays empty and no
                // label is written.
                contents = _guideTable.GetGuide((int)eGuide.eGacha, (int)eGachaGuide.eGacha00); break;
			}


			_gachaStep[(int) estep].transform.FindChild("Finger").gameObject.SetActive(on);

            if (estep == eGachaStep.e03)
            {
                _gachaStep[(int)estep].transform.FindChild("Tip/Img").gameObject.SetActive(true);
                _gachaStep[(int)estep].transform.FindChild("Tip/Text").gameObject.SetActive(true);
            }	
			
			if(false == string.IsNullOrEmpty(contents) && on)
			{				
				// Writes into the first UILabel found anywhere under the step object.
				_gachaStep[(int)estep].GetComponentInChildren<UILabel>().text = contents;				
			}
		}
	}

	public void EnhanceGuid(eEnhanceStep step, bool on)
	{
		_curEnhance= step;		
		_enhanceStep[(int)step].SetActive(on);

		if(on)
		{						
			_enhanceStep[(int) step].transform.FindChild("Finger").gameObject.SetActive(on);
			
			string contents = string.Empty;

			// For example, e08 looks up GetGuide(3, 2); steps without a case get empty text.
			switch(step)
			{
			case eEnhanceStep.e03:
                contents = _guideTable.GetGuide((int)eGuide.eEnhance, (int)eEnhanceGuide.eEnhance00);
				break;
			case eEnhanceStep.e04:	
                contents = _guideTable.GetGuide((int)eGuide.eEnhance, (int)eEnhanceGuide.eEnhance01);
				break;
			case eEnhanceStep.e08:
                contents = _guideTable.GetGuide((int)eGuide.eEnhance, (int)eEnhanceGuide.eEnhance02);
				break;
			case eEnhanceStep.e09:
                contents = _guideTable.GetGuide((int)eGuide.eEnhance, (int)eEnhanceGuide.eEnhance03);
				break;
			}
			if(false == string.IsNullOrEmpty(contents) && on)
			{

				_enhanceStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(true);

				_enhanceStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(true);
				_enhanceStep[(int) step].GetComponentInChildren<UILabel>().text = contents;
				
			}
			else
			{
				// Steps without text hide Balloon and Tip, so nothing from an earlier showing of
				// the same object stays visible.
				_enhanceStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(false);
				_enhanceStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(false);
			}						
		}
	}

	public void SkillGuid(eSkillStep step, bool on)
	{        
		_curSkill = step;
		_skillStep[(int)step].SetActive(on);
	
		// Turning a step off only deactivates its root object; its Finger, Balloon and Tip keep
		// their state for the next time it is shown.
		if(false == on)
			return;

	
        string contents = string.Empty;
			
        switch(step)
        {
		case eSkillStep.e01: 
            contents = _guideTable.GetGuide((int)eGuide.eSkill, (int)eSkillGuide.eSkill00);
			break;
        }
		
		_skillStep[(int) step].transform.FindChild("Finger").gameObject.SetActive(true);
		
        if(string.IsNullOrEmpty(contents))
        {
            _skillStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(false);
            _skillStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(false);
        }
        else
        {
            _skillStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(true);
            GameObject tip = _skillStep[(int) step].transform.FindChild("Tip").gameObject;
            tip.SetActive(true);
            tip.GetComponentInChildren<UILabel>().text = contents;
        }        
	}

	public void RaidGuid(eRaidStep step, bool on)
	{        
		_curRaid = step;
		_raidStep[(int)step].SetActive(on);
		
		if(false == on)
			return;
		
		
		string contents = string.Empty;
		
		// For example, e11 looks up GetGuide(5, 3) and e15 looks up GetGuide(5, 7).
		switch(step)
		{
        case eRaidStep.e02:
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid00);
			break;
		case eRaidStep.e05: 
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid01);
			break;
		case eRaidStep.e09: 
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid02);
			break;
        case eRaidStep.e11:
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid03);
            break;
        case eRaidStep.e12:
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid04);
            break;
        case eRaidStep.e13:
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid05);
            break;
        case eRaidStep.e15:
            contents = _guideTable.GetGuide((int)eGuide.eRaid, (int)eRaidGuide.eRaid07);
            break;
		}
		
		_raidStep[(int) step].transform.FindChild("Finger").gameObject.SetActive(true);
		
		if(string.IsNullOrEmpty(contents))
		{
			_raidStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(false);
			_raidStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(false);
		}
		else
		{
			_raidStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(true);
			GameObject tip = _raidStep[(int) step].transform.FindChild("Tip").gameObject;
			tip.SetActive(true);
			tip.GetComponentInChildren<UILabel>().text = contents;
		}
		
	}

	public void MultiGuid(eMultiStep step, bool on)
	{        
		_curMulti = step;
		_multiStep[(int)step].SetActive(on);
		
		if(false == on)
			return;
		
		
		string contents = string.Empty;
		
		// For example, e09 looks up GetGuide(8, 2).
		switch(step)
		{
		case eMultiStep.e03:
            contents = _guideTable.GetGuide((int)eGuide.eMulti, (int)eMultiGuide.eMulti00);
			break;
		case eMultiStep.e04: 
            contents = _guideTable.GetGuide((int)eGuide.eMulti, (int)eMultiGuide.eMulti01);
			break;
		case eMultiStep.e09: 
            contents = _guideTable.GetGuide((int)eGuide.eMulti, (int)eMultiGuide.eMulti02);
			break;
        case eMultiStep.e10:
            contents = _guideTable.GetGuide((int)eGuide.eMulti, (int)eMultiGuide.eMulti03);
            break;
		}
		
		_multiStep[(int) step].transform.FindChild("Finger").gameObject.SetActive(true);
		
		if(string.IsNullOrEmpty(contents))
		{
			_multiStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(false);
			_multiStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(false);
		}
		else
		{
			_multiStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(true);
			GameObject tip = _multiStep[(int) step].transform.FindChild("Tip").gameObject;
			tip.SetActive(true);
			// Unlike the other features, this reads the UILabel on the Tip object itself rather
			// than on its children, so the label must sit directly on Tip.
			tip.GetComponent<UILabel>().text = contents;			
		}
		
	}
	public void StartTutorialGuid(eStartTutorialStep step, bool on)
	{        
		_curstartTutorial = step;
		_startTutorialStep[(int)step].SetActive(on);	
		
		if(false == on)
			return;
		
		
		string contents = string.Empty;
		
		// For example, e12 looks up GetGuide(6, 5); e07 and e09 to e11 get no text.
		switch(step)
		{
		case eStartTutorialStep.e03:
            contents = _guideTable.GetGuide((int)eGuide.eStartTutorial, (int)eStartTutorialGuide.eStart00);
			break;
		case eStartTutorialStep.e04: 
            contents = _guideTable.GetGuide((int)eGuide.eStartTutorial, (int)eStartTutorialGuide.eStart01);
			break;
		case eStartTutorialStep.e05: 
            contents = _guideTable.GetGuide((int)eGuide.eStartTutorial, (int)eStartTutorialGuide.eStart02);
			break;
		case eStartTutorialStep.e06:
            contents = _guideTable.GetGuide((int)eGuide.eStartTutorial, (int)eStartTutorialGuide.eStart03);
            break;
		case eStartTutorialStep.e08:
            contents = _guideTable.GetGuide((int)eGuide.eStartTutorial, (int)eStartTutorialGuide.eStart04);
            break;
		case eStartTutorialStep.e12:
            contents = _guideTable.GetGuide((int)eGuide.eStartTutorial, (int)eStartTutorialGuide.eStart05);
            break;

		}
		
		_startTutorialStep[(int) step].transform.FindChild("Finger").gameObject.SetActive(true);
		
		if(string.IsNullOrEmpty(contents))
		{
			_startTutorialStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(false);
			_startTutorialStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(false);
		}
		else
		{
			_startTutorialStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(true);
			GameObject tip = _startTutorialStep[(int) step].transform.FindChild("Tip").gameObject;
			tip.SetActive(true);
			tip.GetComponentInChildren<UILabel>().text = contents;
		}
		
	}

	public void RewardGuid(eRewardStep step, bool on)
	{        
		_curreward = step;
		_rewardStep[(int)step].SetActive(on);		
		
		if(false == on)
			return;
		
		
		string contents = string.Empty;
		
		switch(step)
		{
		case eRewardStep.e01:
            contents = _guideTable.GetGuide((int)eGuide.eReward, (int)eRewardGuide.eReward00);
			break;		 
		}
		
		_rewardStep[(int) step].transform.FindChild("Finger").gameObject.SetActive(true);
		
		if(string.IsNullOrEmpty(contents))
		{
			_rewardStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(false);
			_rewardStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(false);
		}
		else
		{
			_rewardStep[(int) step].transform.FindChild("Balloon").gameObject.SetActive(true);
			_rewardStep[(int) step].transform.FindChild("Tip").gameObject.SetActive(true);
			
			GameObject tip = _rewardStep[(int) step].transform.FindChild("Tip").gameObject;

            UILabel label = tip.GetComponentInChildren<UILabel>();
            // If Tip has no label under it, Balloon and Tip are still shown but no text is
            // written.
            if (label != null)
            {
                tip.GetComponentInChildren<UILabel>().text = contents;
            }
		}
		
	}
}
