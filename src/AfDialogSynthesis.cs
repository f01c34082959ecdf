/*
 * Drives an item synthesis screen: it fills labels, grade images, Valus rows, two skill slots,
 * experience bars and five material icons, slides the panel in and out, and forwards clicks to
 * objects that callers register. SetUp must run first, since it gathers the assigned objects into
 * the index-ordered lists that the setters walk. StartAni and EndAni set m_bPlayAni, which blocks
 * every click handler until FinishedAni clears it and fires the show or hide callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogSynthesis : AfDialog
{
	/// <summary>
	/// OnBackBtnClick ignores input while this object is inactive, and that includes calls made
	/// through the Android back delegate.
	/// </summary>
	public GameObject		ABtn_Back;
	public GameObject		ABtn_Synthesis;
	
	public GameObject		AImgLabel_Title;
	public GameObject		AImg_BG1;
	public GameObject		AImg_BG2;
	public GameObject		AImg_BG3;
	public GameObject		AImg_BG4;
	public GameObject		AImg_BaseItemIcon;
	public GameObject		AImgLabel_MaxLv;
	public GameObject		AImgLabel_MaxSkillLv_1;
	public GameObject		AImgLabel_MaxSkillLv_2;
	public GameObject		AImgLabel_NotSkill_1;
	public GameObject		AImgLabel_NotSkill_2;
	public GameObject		AImg_Grade0;
	public GameObject		AImg_Grade1;
	public GameObject		AImg_Grade2;
	public GameObject		AImg_Grade3;
	public GameObject		AImg_Grade4;
	public GameObject		AImg_Grade5;
	
	public GameObject		Label_ItemName;
	public GameObject		Label_Lv;
	public GameObject		Label_SkillLv_1;
	public GameObject		Label_SkillLv_2;
	public GameObject		Label_Valus0;
	public GameObject		Label_Valus1;
	public GameObject		Label_Valus2;
	public GameObject		Label_ValusName0;
	public GameObject		Label_ValusName1;
	public GameObject		Label_ValusName2;
	public GameObject		Label_NextLvUp;
	public GameObject		Label_GetExp;
	public GameObject		Label_NeedCoin;
	public GameObject		ProgressBar_AddExp;
	public GameObject		ProgressBar_Exp;
	public GameObject		ProgressBar_SkillExp_1;
	public GameObject		ProgressBar_AddSkillExp_1;
	public GameObject		ProgressBar_SkillExp_2;
	public GameObject		ProgressBar_AddSkillExp_2;
	
	public GameObject		Label_SynthesisTitle;
	public GameObject		AImg_ItemIcon0;
	public GameObject		AImg_ItemIcon1;
	public GameObject		AImg_ItemIcon2;
	public GameObject		AImg_ItemIcon3;
	public GameObject		AImg_ItemIcon4;
	
	/// <summary>
	/// Each group needs an AfTweenPosAniControl component; the play methods skip an unassigned
	/// group but use the result of the component lookup directly.
	/// </summary>
	public GameObject		AniGroup1;
	public GameObject		AniGroup2;	

	/// <summary>
	/// Each target pairs with the function name below it. A message goes out only when the target
	/// is non-null and the name is non-empty, so passing null or an empty name turns that callback
	/// off.
	/// </summary>
	private GameObject		ShowTarget = null;
	private GameObject		HideTarget = null;
	private GameObject		IconBtnTarget = null;
	private GameObject		SynthesisBtnTarget = null;

	private string			ShowFunctionName = string.Empty;
	private string			HideFunctionName = string.Empty;
	private string			IconBtnFunctionName = string.Empty;
	private string			SynthesisBtnFunctionName = string.Empty;

	/// <summary>
	/// True after StartAni and false after EndAni; FinishedAni reads it to pick the show or hide
	/// callback.
	/// </summary>
	private bool			m_bShowAni = false;
	/// <summary>
	/// Set by StartAni and EndAni and cleared by FinishedAni; the click handlers return without
	/// acting while it is true.
	/// </summary>
	private bool			m_bPlayAni = false;

	/// <summary>
	/// SetUp fills these lists in suffix order, so index 0 is AImg_Grade0 and so on. They end up
	/// with 6 grades, 3 Valus names and 3 values, 2 entries per skill list and 5 materials.
	/// </summary>
	private List<GameObject> m_kGradeList = new List<GameObject>();
	private List<GameObject> m_kValusNameList = new List<GameObject>();
	private List<GameObject> m_kValusList = new List<GameObject>();	
	private List<GameObject> m_kSkillLabelList = new List<GameObject>();
	private List<GameObject> m_kSkillMaxLvList = new List<GameObject>();
	private List<GameObject> m_kNotSkillList = new List<GameObject>();
	private List<GameObject> m_kSkillProgressBarList = new List<GameObject>();
	private List<GameObject> m_kSkillAddProgressBarList = new List<GameObject>();
	private List<GameObject> m_kMaterialIconList = new List<GameObject>();

	/// <summary>
	/// Guarded by m_bSetUp, so the lists never gain duplicate entries. Until it runs every list is
	/// empty: the index setters return early, ResetDialog loops over nothing, and SetItemGrade
	/// throws for any positive grade.
	/// </summary>
	public void SetUp()
	{
		if (m_bSetUp)
		{
			return;
		}				
		
		m_kSkillMaxLvList.Add(AImgLabel_MaxSkillLv_1);
		m_kSkillMaxLvList.Add(AImgLabel_MaxSkillLv_2);
		m_kNotSkillList.Add(AImgLabel_NotSkill_1);
		m_kNotSkillList.Add(AImgLabel_NotSkill_2);
		
		m_kSkillLabelList.Add(Label_SkillLv_1);
		m_kSkillLabelList.Add(Label_SkillLv_2);

		m_kSkillProgressBarList.Add(ProgressBar_SkillExp_1);
		m_kSkillProgressBarList.Add(ProgressBar_SkillExp_2);
		
		m_kSkillAddProgressBarList.Add(ProgressBar_AddSkillExp_1);
		m_kSkillAddProgressBarList.Add(ProgressBar_AddSkillExp_2);

		m_kGradeList.Add(AImg_Grade0);
		m_kGradeList.Add(AImg_Grade1);
		m_kGradeList.Add(AImg_Grade2);
		m_kGradeList.Add(AImg_Grade3);
		m_kGradeList.Add(AImg_Grade4);
		m_kGradeList.Add(AImg_Grade5);		

		m_kValusNameList.Add(Label_ValusName0);
		m_kValusNameList.Add(Label_ValusName1);
		m_kValusNameList.Add(Label_ValusName2);		
		
		m_kValusList.Add(Label_Valus0);
		m_kValusList.Add(Label_Valus1);
		m_kValusList.Add(Label_Valus2);
		
		m_kMaterialIconList.Add(AImg_ItemIcon0);
		m_kMaterialIconList.Add(AImg_ItemIcon1);
		m_kMaterialIconList.Add(AImg_ItemIcon2);
		m_kMaterialIconList.Add(AImg_ItemIcon3);
		m_kMaterialIconList.Add(AImg_ItemIcon4);	
		
		SetLabel();

		m_bSetUp = true;
	}

	/// <summary>
	/// Loads captions from the tables by fixed ids. SetSkillLv later overwrites a slot's MAX
	/// caption with level text, and both no-skill labels share one string.
	/// </summary>
	void SetLabel()
	{
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(74);
		SetObjLabel(Label_SynthesisTitle, kText);
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(75);
		SetObjLabel(ABtn_Synthesis, kText);

		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(72);
		SetObjLabel(AImgLabel_Title, kText);
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10030);
		SetObjLabel(AImgLabel_MaxLv, kText);
		
		SetObjLabel(AImgLabel_MaxSkillLv_1, "MAX");
		SetObjLabel(AImgLabel_MaxSkillLv_2, "MAX");
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10108);
		SetObjLabel(AImgLabel_NotSkill_1, kText);
		SetObjLabel(AImgLabel_NotSkill_2, kText);		
	}
	
	/// <summary>
	/// Hides the three Valus rows and resets each material icon to the question-mark placeholder
	/// with a plus count of 0. It also deactivates the GameObject of every TweenAlpha found under
	/// each icon; GetComponentsInChildren without includeInactive finds only active ones, so tweens
	/// that are already off are skipped.
	/// </summary>
	public void ResetDialog()
	{
		for (int i = 0; i < m_kValusList.Count; i++)
		{
			m_kValusList[i].SetActive(false);
		}
		
		for (int i = 0; i < m_kValusNameList.Count; i++)
		{
			m_kValusNameList[i].SetActive(false);
		}
		
		for (int i = 0; i < m_kMaterialIconList.Count; i++)
		{
			AfSynthesisIconControl kIcon = m_kMaterialIconList[i].GetComponent<AfSynthesisIconControl>();
			if (kIcon != null)
			{
				kIcon.SetIcon("i-con_question-mark", string.Empty, 1, 1, 0);
				kIcon.SetPlusCount(0);
			}						
			TweenAlpha[] tweens = m_kMaterialIconList[i].GetComponentsInChildren<TweenAlpha>();
			foreach (TweenAlpha tween in tweens)
			{
				tween.gameObject.SetActive(false);
			}
		}
	}	
	
	/// <summary>
	/// Stores the pair that FinishedAni messages after a show animation, and a later call replaces
	/// it. The three sibling methods work the same way for their own callbacks.
	/// </summary>
	public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowTarget = a_kTarget;
		ShowFunctionName = a_kFunctionName;		
	}
	
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideTarget = a_kTarget;
		HideFunctionName = a_kFunctionName;			
	}
	
	public void IconBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;			
	}
	
	public void SynthesisBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SynthesisBtnTarget = a_kTarget;
		SynthesisBtnFunctionName = a_kFunctionName;			
	}		

	/// <summary>
	/// Overwrites the single global back delegate, so whichever dialog registered last receives the
	/// press. StartAni registers again on every show.
	/// </summary>
	public void SetAndroidBackBtnDelegate()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnBackBtnClick);
	}

	/// <summary>
	/// Slides both groups in, locks input, and hides the lobby button until FinishedAni shows it
	/// again.
	/// </summary>
	public void StartAni()
	{
		SetAndroidBackBtnDelegate();		
		
		PlayAniGroup1 (true);
		PlayAniGroup2 (true);
		m_bShowAni = true;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	/// <summary>
	/// Plays both groups in reverse. m_bPlayAni is set to true here just as in StartAni, so clicks
	/// stay blocked through the hide animation as well.
	/// </summary>
	public void EndAni()
	{				
		PlayAniGroup1 (false);
		PlayAniGroup2 (false);
		m_bShowAni = false;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	void PlayAniGroup1 (bool a_bStart)
	{
		if (AniGroup1 == null)
			return;
		
		AfTweenPosAniControl tween = AniGroup1.GetComponent<AfTweenPosAniControl>();
		tween.PlayAni (a_bStart);
	}
	
	void PlayAniGroup2 (bool a_bStart)
	{
		if (AniGroup2 == null)
			return;
		
		AfTweenPosAniControl tween = AniGroup2.GetComponent<AfTweenPosAniControl> ();
		tween.PlayAni (a_bStart);
	}

	/// <summary>
	/// Clears the input lock and shows the lobby button again. After a show it resets the control
	/// animation on each Valus label and then messages the show target; after a hide it messages
	/// the hide target. DontRequireReceiver stops a target that lacks the method from raising an
	/// error.
	/// </summary>
	void FinishedAni()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);						
		
		if (m_bShowAni)
		{
			for (int i = 0; i < m_kValusList.Count; i++)
			{
				ResetPlayControlAni(m_kValusList[i]);
			}	
			if (ShowTarget != null && string.IsNullOrEmpty(ShowFunctionName) == false)
			{
				ShowTarget.SendMessage(ShowFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if (HideTarget != null && string.IsNullOrEmpty(HideFunctionName) == false)
			{
				HideTarget.SendMessage(HideFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}					
		}
	}	

	public void SetItemName(string a_kName)
	{
		if (Label_ItemName == null)
			return;
		
		UILabel kComponent = Label_ItemName.GetComponentInChildren<UILabel>();
		if (kComponent == null)
			return;
		
		kComponent.text = a_kName;
	}
	
	/// <summary>
	/// Builds word 19 followed by "5 /  20" for level 5 of 20, with two spaces after the slash.
	/// </summary>
	public void SetItemLv(int a_iCurLv, int a_iMaxLv)
	{
		if (Label_Lv == null)
			return;
		
		UILabel kComponent = Label_Lv.GetComponentInChildren<UILabel>();
		if (kComponent == null)
			return;
		
		string kLvText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
		kLvText += a_iCurLv.ToString();
		kLvText += " /  ";
		kLvText += a_iMaxLv.ToString();	
		kComponent.text = kLvText;		
	}
	
	/// <summary>
	/// Clears all six grade images, then turns on the first a_iGrade of them: grade 3 lights
	/// AImg_Grade0 to AImg_Grade2, and 0 or below lights none. A grade above the list count indexes
	/// past the end and throws.
	/// </summary>
	public void SetItemGrade(int a_iGrade)
	{
		for (int i = 0; i < m_kGradeList.Count; i++)
		{
			m_kGradeList[i].SetActive(false);
		}
		
		for (int i = 0; i < a_iGrade; i++)
		{
			m_kGradeList[i].SetActive(true);
		}		
	}
	
	/// <summary>
	/// Passing true hides the next-level label and both experience bars and shows the max-level
	/// label. SetCurProgressBar reactivates ProgressBar_Exp, so call it before SetMaxLv(true) if
	/// the bar should stay hidden.
	/// </summary>
	public void SetMaxLv(bool a_bMaxLv)
	{
		if (Label_NextLvUp != null)
		{
			Label_NextLvUp.SetActive(!a_bMaxLv);
		}
		
		if (ProgressBar_AddExp != null)
		{
			ProgressBar_AddExp.SetActive(!a_bMaxLv);
		}
		
		if (ProgressBar_Exp != null)
		{
			ProgressBar_Exp.SetActive(!a_bMaxLv);
		}
		
		if (AImgLabel_MaxLv != null)
		{
			AImgLabel_MaxLv.SetActive(a_bMaxLv);
		}
	}
	
	/// <summary>
	/// Ignores an index at or above the list count but does not check for negative ones; the other
	/// per-slot methods use the same check.
	/// </summary>
	public void ShowSkill(int a_iIndex, bool a_bShow)
	{
		if (m_kSkillLabelList.Count <= a_iIndex)
		{
			return;
		}
		
		m_kSkillLabelList[a_iIndex].SetActive(a_bShow);
	}
	
	/// <summary>
	/// Shows the slot's max-level label and fills it from word 60, replacing "1%" with the current
	/// level and "2%" with the max, for example 3 and 10. The bound is checked only against the
	/// skill label list, so both lists must keep the same length.
	/// </summary>
	public void SetSkillLv(int a_iIndex, string a_kSkillName, int a_iCurLv, int a_iMaxLv)
	{
		if (m_kSkillLabelList.Count <= a_iIndex)
		{
			return;
		}
		
		SetObjLabel(m_kSkillLabelList[a_iIndex], a_kSkillName);		
		ShowSkillMaxLv (a_iIndex, true);
		
		string kLvText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60);
		kLvText = kLvText.Replace("1%", a_iCurLv.ToString());
		kLvText = kLvText.Replace("2%", a_iMaxLv.ToString());
		SetObjLabel(m_kSkillMaxLvList[a_iIndex], kLvText);		
	}
	
	public void ShowSkillMaxLv(int a_iIndex, bool a_bShow)
	{
		if (m_kSkillMaxLvList.Count <= a_iIndex)
		{
			return;
		}
		
		m_kSkillMaxLvList[a_iIndex].SetActive(a_bShow);
	}

	public void ShowNotSkill(int a_iIndex, bool a_bShow)
	{
		if (m_kNotSkillList.Count <= a_iIndex)
		{
			return;
		}
		
		m_kNotSkillList[a_iIndex].SetActive(a_bShow);
	}
	
	public void ShowSkillProgress(int a_iIndex, bool a_bShow)
	{
		if (m_kSkillProgressBarList.Count <= a_iIndex || m_kSkillAddProgressBarList.Count <= a_iIndex)
		{
			return;
		}	
		
		m_kSkillProgressBarList[a_iIndex].SetActive(a_bShow);
		m_kSkillAddProgressBarList[a_iIndex].SetActive(a_bShow);
	}
	
	/// <summary>
	/// Ratios of 0 or below become 0.001, so -0.5 gives 0.001; values above 1 pass through
	/// unchanged.
	/// </summary>
	public void SetSkillProgressBar(int a_iIndex, float a_fRatio)
	{
		if (m_kSkillProgressBarList.Count <= a_iIndex)
		{
			return;
		}	
		
		UISlider kComponent = m_kSkillProgressBarList[a_iIndex].GetComponentInChildren<UISlider>();
		if (kComponent == null)
		{
			return;
		}
		
		if (a_fRatio <= 0.0f)
		{
			a_fRatio = 0.001f;
		}
		
		kComponent.sliderValue = a_fRatio;		
	}

	/// <summary>
	/// Starts PlayControlAni before looking up the slider, so the animation runs even when there is
	/// no UISlider. Ratios of 0 or below become 0.001.
	/// </summary>
	public void SetAddSkillProgressBar(int a_iIndex, float a_fRatio)
	{				
		if (m_kSkillAddProgressBarList.Count <= a_iIndex)
		{
			return;
		}				
		
		PlayControlAni(m_kSkillAddProgressBarList[a_iIndex], true);
				
		UISlider kComponent = m_kSkillAddProgressBarList[a_iIndex].GetComponentInChildren<UISlider>();
		if (kComponent == null)
		{
			return;
		}
		
		if (a_fRatio <= 0.0f)
		{
			a_fRatio = 0.001f;
		}
		
		kComponent.sliderValue = a_fRatio;		
	}	
	
	/// <summary>
	/// With three rows, an index of 3 or more is ignored. The value text is the number, then the
	/// NGUI color tag [ffff00], then a_kValusPlus, so 120 and "+15" show +15 in yellow after 120.
	/// If the name row has no UILabel, the method returns before the value row is touched.
	/// </summary>
	public void SetValus(int a_iIndex, string a_kValusName, int a_iValus, string a_kValusPlus)
	{
		if (a_iIndex < m_kValusNameList.Count)
		{		
			m_kValusNameList[a_iIndex].SetActive(true);		
			UILabel kComponent = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
			if (kComponent == null)
				return;
			kComponent.text = a_kValusName;
		}
	
		if (a_iIndex < m_kValusList.Count)
		{
			m_kValusList[a_iIndex].SetActive(true);
			UILabel kComponent = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
			if (kComponent == null)
				return;
			string kValusText = string.Format("{0}[ffff00]{1}", a_iValus.ToString(), a_kValusPlus );
			kComponent.text = kValusText;			
		}
	}
	
	/// <summary>
	/// Builds word 77, a space, then the amount.
	/// </summary>
	public void SetNextLvUpExp(int a_iNextExp)
	{
		if (Label_NextLvUp == null)
			return;
		
		UILabel kComponent = Label_NextLvUp.GetComponentInChildren<UILabel>();
		if (kComponent == null)
			return;
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(77);
		kText += " ";
		kText += a_iNextExp.ToString();		
		kComponent.text = kText;				
	}

	/// <summary>
	/// Builds word 64, a space, the amount, then " Exp".
	/// </summary>
	public void SetGetExp(int a_iExp)
	{
		if (Label_GetExp == null)
			return;
		
		UILabel kComponent = Label_GetExp.GetComponentInChildren<UILabel>();
		if (kComponent == null)
			return;
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(64);
		kText += " ";
		kText += a_iExp.ToString();
		kText += " Exp";	
		kComponent.text = kText;				
	}	

	/// <summary>
	/// Builds word 79, a space, the amount, then word 291 with no space before it.
	/// </summary>
	public void SetNeedCoin(int a_iNeedGoin)
	{
		if (Label_NeedCoin == null)
			return;
		
		UILabel kComponent = Label_NeedCoin.GetComponentInChildren<UILabel>();
		if (kComponent == null)
			return;
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(79);
		kText += " ";
		kText += a_iNeedGoin.ToString();		
		string kNeedCoinText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(291);			
		kText += kNeedCoinText;	
		kComponent.text = kText;				
	}	

	/// <summary>
	/// SetIcon receives the name, background, equip type, grade and attribute in that order. The
	/// first child UILabel is cleared, then shows "+3" for a count of 3 and stays empty for 0 or
	/// below.
	/// </summary>
	public void SetBaseIcon(int a_iEquipType, int a_iGrade, int a_iAttributeType, string a_kIconName, string a_kIconBgName, int a_iPlusCount)
	{
		if (AImg_BaseItemIcon == null)
			return;
		
		AfUIItemIconControl kIcon = AImg_BaseItemIcon.GetComponent<AfUIItemIconControl>();
		if (kIcon != null)
		{
			kIcon.SetIcon(a_kIconName, a_kIconBgName, a_iEquipType, a_iGrade, a_iAttributeType);
		}						
		
		UILabel kPlusCountLabel = AImg_BaseItemIcon.GetComponentInChildren<UILabel>();
		if (kPlusCountLabel != null)
		{
			kPlusCountLabel.text = string.Empty;
			if (a_iPlusCount > 0)
			{
				string kText = "+" + a_iPlusCount.ToString();
				kPlusCountLabel.text = kText;	
			}
		}		
	}
	
	/// <summary>
	/// The plus and skill images are toggled independently, but PlayImgAni starts only when both
	/// flags are true.
	/// </summary>
	public void SetMaterialIcon(int a_iIndex, int a_iEquipType, int a_iGrade, int a_iAttributeType, string a_kIconName, string a_kIconBgName, bool a_bPlus, bool a_bSkill, int a_iPlusCount)
	{
		if (m_kMaterialIconList.Count <= a_iIndex)
			return;
		
		AfSynthesisIconControl kIcon = m_kMaterialIconList[a_iIndex].GetComponent<AfSynthesisIconControl>();
		if (kIcon != null)
		{
			kIcon.SetIcon(a_kIconName, a_kIconBgName, a_iEquipType, a_iGrade, a_iAttributeType);
			kIcon.ShowPlusImg(a_bPlus);
			kIcon.ShowSkillImg(a_bSkill);
			kIcon.SetPlusCount(a_iPlusCount);
			if (a_bPlus == true && a_bSkill == true)
			{
				kIcon.PlayImgAni ();
			}
		}
	}	
	
	/// <summary>
	/// Always activates the bar, which overrides SetMaxLv. Only a ratio of exactly 0 becomes 0.001;
	/// unlike the skill bars, negative ratios reach the slider unchanged.
	/// </summary>
	public void SetCurProgressBar(float a_fRatio)
	{
		if (ProgressBar_Exp == null)
			return;
		ProgressBar_Exp.SetActive(true);
		UISlider kComponent = ProgressBar_Exp.GetComponentInChildren<UISlider>();
		if (kComponent == null)
			return;
		
		if (a_fRatio == 0.0f)
		{
			a_fRatio = 0.001f;
		}			
		
		kComponent.sliderValue = a_fRatio;						
	}
	
	/// <summary>
	/// Plays the control animation first and does not activate the bar, so a bar hidden by
	/// SetMaxLv(true) stays hidden. A ratio of exactly 0 becomes 0.001.
	/// </summary>
	public void SetAddProgressBar(float a_fRatio)
	{
		if (ProgressBar_AddExp == null)
			return;

		PlayControlAni(ProgressBar_AddExp, true);
				
		UISlider kComponent = ProgressBar_AddExp.GetComponentInChildren<UISlider>();
		if (kComponent == null)
			return;		
		
		if (a_fRatio == 0.0f)
		{
			a_fRatio = 0.001f;
		}		
		
		kComponent.sliderValue = a_fRatio;										
	}	

	/// <summary>
	/// SetAndroidBackBtnDelegate registers this method as the back delegate. It does nothing while
	/// the back button is inactive or an animation is playing; otherwise it starts the hide
	/// animation and plays the back sound.
	/// </summary>
	void OnBackBtnClick()	
	{		
		if (ABtn_Back.activeSelf == false)
		{
			return;
		}	
		
		if (m_bPlayAni == true)
		{
			return;
		}		
		
		EndAni();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);						
	}
	
	/// <summary>
	/// Does nothing while an animation is playing. Otherwise it messages the icon target with this
	/// dialog and plays the click sound, which plays even when no target is registered.
	/// </summary>
	void OnMateriaIconClick()
	{
		if (m_bPlayAni == true)
		{
			return;
		}		
		
		if (IconBtnTarget != null && string.IsNullOrEmpty(IconBtnFunctionName) == false)
		{
			IconBtnTarget.SendMessage(IconBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}	
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);				
	}
	
	void OnSynthesisBtnClick()
	{
		if (m_bPlayAni == true)
		{
			return;
		}		
		
		if (SynthesisBtnTarget != null && string.IsNullOrEmpty(SynthesisBtnFunctionName) == false)
		{
			SynthesisBtnTarget.SendMessage(SynthesisBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);				
	}
}
