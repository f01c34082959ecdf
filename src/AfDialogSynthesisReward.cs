/*
 * Plays the animated result of a synthesis: callers reset the dialog, fill its labels, queue
 * reward steps and then call StartAni, which slides two groups in. From there a chain of finish
 * handlers runs the steps in a fixed order. First comes a gained-exp count, then one exp-bar fill
 * per queued level step, with a level-up flash and a stat count-up when the bar reaches full. Each
 * skill slot's bar follows, then a plus-count upgrade, and finally the finished delegate. The
 * queued lists are consumed from the front, so what remains in them is the current progress. Skip
 * jumps straight to the values of the last queued entries, and the back button reverses the slide
 * and notifies a target by message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogSynthesisReward : AfDialog
{
	public GameObject AniGroup1				= null;
	public GameObject ABtn_Back				= null;
	public GameObject AImgLabel_Title   	= null;

	public GameObject AniGroup2				= null;
	public GameObject ABtn_Skip				= null;
	public GameObject ABtn_Back2			= null;
	public GameObject AImg_BG1				= null;
	public GameObject AImg_BG2				= null;
	public GameObject AImg_BG3				= null;
	public GameObject AImg_Grade0			= null;
	public GameObject AImg_Grade1			= null;
	public GameObject AImg_Grade2			= null;
	public GameObject AImg_Grade3			= null;
	public GameObject AImg_Grade4			= null;
	public GameObject AImg_Grade5			= null;
	public GameObject AImg_ItemIcon			= null;
	public GameObject AImg_LvUp				= null;
	public GameObject AImg_PlusUp			= null;
	public GameObject AImg_PlusUp2			= null;
	public GameObject AImgLabel_MaxLv		= null;
	public GameObject AImgLabel_MaxSkillLv_1	= null;
	public GameObject AImgLabel_MaxSkillLv_2	= null;
	public GameObject AImgLabel_NotSkill_1		= null;
	public GameObject AImgLabel_NotSkill_2		= null;
	public GameObject ProgressBar_Exp		= null;
	public GameObject ProgressBar_SkillExp_1= null;
	public GameObject ProgressBar_SkillExp_2= null;
	public GameObject Label_GetExp			= null;
	public GameObject Label_GetExpName		= null;
	public GameObject Label_ItemLv			= null;
	public GameObject Label_ItemName		= null;
	public GameObject Label_NextLvUpExp		= null;
	public GameObject Label_NextLvUpExpName	= null;
	public GameObject Label_SkillLv_1		= null;
	public GameObject Label_SkillLv_2		= null;
	public GameObject Label_Valus0			= null;
	public GameObject Label_Valus1			= null;
	public GameObject Label_Valus2			= null;
	public GameObject Label_ValusName0		= null;
	public GameObject Label_ValusName1		= null;
	public GameObject Label_ValusName2		= null;

	/// <summary>
	/// Grade images in order Grade0..Grade5; SetItemGrade shows a prefix of this list.
	/// </summary>
	List<GameObject> m_kGradeList				= new List<GameObject>();
	List<GameObject> m_kValusNameList			= new List<GameObject>();
	List<GameObject> m_kValusList				= new List<GameObject>();
	/// <summary>
	/// The skill lists below are indexed by skill slot, 0 for the first and 1 for the second,
	/// matching AddRewardSkillInfo's index.
	/// </summary>
	List<GameObject> m_kSkillLabelList			= new List<GameObject>();
	List<GameObject> m_kSkillMaxLvList			= new List<GameObject>();
	List<GameObject> m_kNotSkillList			= new List<GameObject>();
	List<GameObject> m_kSkillProgressBarList	= new List<GameObject>();

	/// <summary>
	/// Optional final step that raises the item's plus count; when non-null it runs after both
	/// skill slots, and it is set back to null once played.
	/// </summary>
	AfDialogRewardPlusCountInfo m_kRewardPlusCountInfo		= null;
	/// <summary>
	/// Queue of exp steps consumed from index 0. An entry whose m_fToExpRatio reaches 1 triggers a
	/// level-up; skip uses the last entry as the final state.
	/// </summary>
	List<AfDialogSynthesisRewardInfo> m_kRewardInfoList			= new List<AfDialogSynthesisRewardInfo>();
	List<AfDialogRewardSkillInfo> m_kRewardSkillInfoList_1		= new List<AfDialogRewardSkillInfo>();
	List<AfDialogRewardSkillInfo> m_kRewardSkillInfoList_2		= new List<AfDialogRewardSkillInfo>();
	
	/// <summary>
	/// True while the groups are sliding in and false while they slide out, so FinishedAniGroup2
	/// knows which way the tween ran.
	/// </summary>
	bool m_bStartAniGroup2  = false;
	/// <summary>
	/// True only for the forward level-up flash; PlayLvUpAni(false) clears it so the reset run does
	/// not restart the stat count-up.
	/// </summary>
	bool m_bStartAniLvUp    = false;
	bool m_bMaxLvUp			= false;
	/// <summary>
	/// Set once the sequence ends, by natural completion or skip; the back button does nothing
	/// until then.
	/// </summary>
	bool m_bFinished		= false;
	/// <summary>
	/// True while the slide-in or slide-out tween runs; skip and back are ignored in that window.
	/// </summary>
	bool m_bPlayAni			= false;
	
	/// <summary>
	/// Target and method name given by HideAniDelegates, messaged after the slide-out ends.
	/// </summary>
	GameObject HideAniTarget				= null;
	string HideAniFunctionName				= string.Empty;
	
	public delegate void FinishedFunc();
	FinishedFunc m_kFinished				= null;
	
	/// <summary>
	/// Registers every widget in m_ObjUIList, grouping the indexed ones into per-slot lists first
	/// so the Show/Set methods can address them by index, then fills the fixed texts.
	/// </summary>
	protected override void Init()
	{
		m_ObjUIList.Add( ABtn_Back );
		m_ObjUIList.Add( AImgLabel_Title );

		m_ObjUIList.Add( ABtn_Skip );
		m_ObjUIList.Add( AImg_BG1 );
		m_ObjUIList.Add( AImg_BG2 );
		m_ObjUIList.Add( AImg_BG3 );
		m_ObjUIList.Add( AImg_ItemIcon );
		m_ObjUIList.Add( AImg_LvUp );
		m_ObjUIList.Add( AImgLabel_MaxLv );
		
		m_kSkillMaxLvList.Add( AImgLabel_MaxSkillLv_1 );
		m_kSkillMaxLvList.Add( AImgLabel_MaxSkillLv_2 );
		for( int i = 0; i < m_kSkillMaxLvList.Count; ++i )
		{
			m_ObjUIList.Add( m_kSkillMaxLvList[i] );
		}
		
		m_kNotSkillList.Add( AImgLabel_NotSkill_1 );
		m_kNotSkillList.Add( AImgLabel_NotSkill_2 );
		for( int i = 0; i < m_kNotSkillList.Count; ++i )
		{
			m_ObjUIList.Add( m_kNotSkillList[i] );
		}
		
		m_ObjUIList.Add( Label_GetExp );
		m_ObjUIList.Add( Label_GetExpName );
		m_ObjUIList.Add( Label_ItemLv );
		m_ObjUIList.Add( Label_ItemName );
		m_ObjUIList.Add( Label_NextLvUpExp );
		m_ObjUIList.Add( Label_NextLvUpExpName );
		
		m_kSkillLabelList.Add( Label_SkillLv_1 );
		m_kSkillLabelList.Add( Label_SkillLv_2 );
		for( int i = 0; i < m_kSkillLabelList.Count; ++i )
		{
			m_ObjUIList.Add( m_kSkillLabelList[i] );
		}
		
		m_kGradeList.Add( AImg_Grade0 );
		m_kGradeList.Add( AImg_Grade1 );
		m_kGradeList.Add( AImg_Grade2 );
		m_kGradeList.Add( AImg_Grade3 );
		m_kGradeList.Add( AImg_Grade4 );
		m_kGradeList.Add( AImg_Grade5 );
		for( int i = 0; i < m_kGradeList.Count; ++i )
		{
			m_ObjUIList.Add( m_kGradeList[i] );
		}
		
		m_kValusList.Add( Label_Valus0 );
		m_kValusList.Add( Label_Valus1 );
		m_kValusList.Add( Label_Valus2 );
		for( int i = 0; i < m_kValusList.Count; ++i )
		{
			m_ObjUIList.Add( m_kValusList[i] );
		}
		
		m_kValusNameList.Add( Label_ValusName0 );
		m_kValusNameList.Add( Label_ValusName1 );
		m_kValusNameList.Add( Label_ValusName2 );
		for( int i = 0; i < m_kValusNameList.Count; ++i )
		{
			m_ObjUIList.Add( m_kValusNameList[i] );
		}
		
		m_ObjUIList.Add( ProgressBar_Exp );
		
		m_kSkillProgressBarList.Add( ProgressBar_SkillExp_1 );
		m_kSkillProgressBarList.Add( ProgressBar_SkillExp_2 );
		for( int i = 0; i < m_kSkillProgressBarList.Count; ++i )
		{
			m_ObjUIList.Add( m_kSkillProgressBarList[i] );
		}

		SetLabel();
	}
	
	/// <summary>
	/// Fills texts that never change per result, from the global word and string tables; the skill
	/// max badges use the literal "MAX".
	/// </summary>
	void SetLabel()
	{
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( OutputWordsIndex.SYNTHESIS_REWARD_TITLE );
		AImgLabel_Title.GetComponentInChildren<UILabel>().text   = kText;
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( OutputWordsIndex.SYNTHESIS_REWARD_NEXTLVUPEXPNAME );
        Label_NextLvUpExpName.GetComponentInChildren<UILabel>().text = kText;
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( OutputWordsIndex.SYNTHESIS_REWARD_GETEXPNAME );
		Label_GetExpName.GetComponentInChildren<UILabel>().text      = kText;
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( OutputStringIndex.SYNTHESIS_LVMAX );
		AImgLabel_MaxLv.GetComponentInChildren<UILabel>().text       = kText;
		
		AImgLabel_MaxSkillLv_1.GetComponentInChildren<UILabel>().text = "MAX";
		AImgLabel_MaxSkillLv_2.GetComponentInChildren<UILabel>().text = "MAX";
		
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( OutputStringIndex.RESULT_NOT_SKILL );
		AImgLabel_NotSkill_1.GetComponentInChildren<UILabel>().text = kText;
		AImgLabel_NotSkill_2.GetComponentInChildren<UILabel>().text = kText;

		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( OutputWordsIndex.BACK );
		ABtn_Back2.GetComponentInChildren<UILabel>().text = kText;
	}
	
	/// <summary>
	/// Returns the dialog to a blank state before it is reused: flags are cleared, value labels and
	/// badges hidden, skip shown again, and all queued reward steps dropped. Callers must queue new
	/// steps after this, not before. m_bPlayAni and m_bStartAniGroup2 are left untouched.
	/// </summary>
	public void ResetDialog()
	{
		m_bStartAniLvUp         = false;
        m_bMaxLvUp				= false;
		m_bFinished				= false;

        for( int i = 0; i < m_kValusNameList.Count; ++i )
        {
            m_kValusNameList[i].SetActive( false );
        }
        for( int i = 0; i < m_kValusList.Count; ++i )
        {
            m_kValusList[i].SetActive( false );
        }
		
		if( AImg_LvUp != null )
		{
			AImg_LvUp.SetActive( false );
		}
		
		if( AImgLabel_MaxLv != null )
		{
			AImgLabel_MaxLv.SetActive( false );
		}

		if( AImgLabel_MaxSkillLv_1 != null )
		{
			AImgLabel_MaxSkillLv_1.SetActive( false );
		}

		if( AImgLabel_MaxSkillLv_2 != null )
		{
			AImgLabel_MaxSkillLv_2.SetActive( false );
		}
		
		if( Label_GetExp != null )
		{
            Label_GetExp.SetActive(false);
		}
		
		if( ABtn_Skip != null )
		{
			ABtn_Skip.SetActive( true );
		}

		m_kRewardInfoList.Clear();
		m_kRewardSkillInfoList_1.Clear();
		m_kRewardSkillInfoList_2.Clear();
		m_kRewardPlusCountInfo = null;
	}
	
	/// <summary>
	/// The delegate runs once, when the sequence completes either in StartSkillProduction or in
	/// OnSkipBtnClick. Setting it also routes the global Android back handler to this dialog.
	/// </summary>
	public void SetFinishedDelegate( FinishedFunc a_Func )
	{
		//Android 백버튼 델리게이트 설정
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtnClick;
		m_kFinished = a_Func;
	}

	/// <summary>
	/// The target receives HideAniFunctionName with this dialog as its argument once the slide-out
	/// finishes, and only if both values are set.
	/// </summary>
	public void HideAniDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		HideAniTarget			= a_kTarget;
		HideAniFunctionName		= a_kFunctionName;
	}

	public void SetItemName( string a_kName )
	{
		if( Label_ItemName == null )
		{
			return;
		}

		UILabel kLable = Label_ItemName.GetComponentInChildren<UILabel>();
		if( kLable == null )
		{
			return;
		}

		kLable.text = a_kName;
	}
	
	/// <summary>
	/// The NUM template has "1%" replaced by the level and "2%" by the max; with a template such as
	/// "1%/2%", level 5 of 30 gives "5/30". Nothing is shown if the label lacks a UILabel.
	/// </summary>
	public void SetItemLv( int a_iLv, int a_iMaxLv )
	{
		if( Label_ItemLv != null )
		{
			UILabel kLable = Label_ItemLv.GetComponentInChildren<UILabel>();
			if( kLable == null )
			{
				return;
			}
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( OutputWordsIndex.NUM );
			kText = kText.Replace( "1%", a_iLv.ToString() );
			kText = kText.Replace( "2%", a_iMaxLv.ToString() );
			kLable.text = kText;
		}
	}
	
	/// <summary>
	/// Max level and exp progress are exclusive: showing the max badge hides the exp bar and both
	/// exp label pairs, and hiding it does the reverse.
	/// </summary>
	public void ShowMaxLv( bool a_bShow )
	{
		AImgLabel_MaxLv.SetActive( a_bShow );
		
		ProgressBar_Exp.SetActive( !a_bShow );
		Label_NextLvUpExp.SetActive( !a_bShow );
		Label_NextLvUpExpName.SetActive( !a_bShow );
		Label_GetExp.SetActive( !a_bShow );
		Label_GetExpName.SetActive( !a_bShow );
	}
	
	/// <summary>
	/// Hides all grade images, then shows the first a_iGrade of them; grade 3 shows Grade0, Grade1
	/// and Grade2. a_iGrade must lie within 0..6, the list size.
	/// </summary>
	public void SetItemGrade( int a_iGrade )
	{
		//내린다.
		for( int i = 0; i < m_kGradeList.Count; ++i )
		{
			m_kGradeList[i].SetActive( false );
		}
		
		//보이기
		for( int i = 0; i < a_iGrade; ++i )
		{
			m_kGradeList[i].SetActive( true );
		}
	}
	
	/// <summary>
	/// A positive plus count is shown as "+N" (3 gives "+3"); zero or negative passes an empty
	/// string, so no plus text is drawn.
	/// </summary>
	public void SetIcon( int a_iEquipType, int a_iGrade, int a_iAttributeType, string a_kIconName, string a_kIconBgName, int a_iPlusCount )
	{
		if( AImg_ItemIcon == null )
		{
			return;
		}
		
		AfUIItemIconControl AfUIItemIconControl = AImg_ItemIcon.GetComponent<AfUIItemIconControl>();
		if( AfUIItemIconControl == null )
		{
			return;
		}

		string kPlusCount = string.Empty;
		if( a_iPlusCount > 0 )
		{
			kPlusCount = string.Format( "+{0}", a_iPlusCount.ToString() );
		}
		AfUIItemIconControl.SetIcon( a_kIconName, a_kIconBgName, a_iEquipType, a_iGrade, a_iAttributeType, string.Empty, kPlusCount );
	}

	/// <summary>
	/// Indexes past the three name labels are ignored; a valid index also makes the label visible.
	/// </summary>
	public void SetValusName( int a_iIndex, string a_kValusName )
	{
		if( a_iIndex < m_kValusNameList.Count )
		{
			m_kValusNameList[a_iIndex].SetActive(true);
			UILabel kLabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
			if( kLabel != null )
			{
				kLabel.text = a_kValusName;
			}
		}
	}
	
	/// <summary>
	/// From and to are set to the same number, so nothing counts yet. The later PlayValusAni starts
	/// from this value and counts up to the level-up value.
	/// </summary>
	public void SetValus( int a_iIndex, int a_iValus )
	{
		if( a_iIndex < m_kValusList.Count )
		{
			m_kValusList[a_iIndex].SetActive(true);
			UILabel kLabel = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
			if( kLabel != null )
			{
				kLabel.text = a_iValus.ToString();
			}

			AfUINumberAniContorl kNumAni = m_kValusList[a_iIndex].GetComponentInChildren<AfUINumberAniContorl>();
			if( kNumAni != null )
			{
				kNumAni.SetFrom( a_iValus );
				kNumAni.SetTo( a_iValus );
			}
		}
	}
	
	public void SetNextLvUpExp( int a_iExp )
	{
		if( Label_NextLvUpExp == null )
		{
			return;
		}
		
        UILabel kLable = Label_NextLvUpExp.GetComponentInChildren<UILabel>();
		if( kLable == null )
		{
			return;
		}
		
		kLable.text = a_iExp.ToString();
	}
	
	/// <summary>
	/// Arms the counter to run from 0 to a_iExp; it starts playing only when PlayGetExpAni runs.
	/// </summary>
	public void SetGetExp( int a_iExp )
	{
		if( Label_GetExp == null )
		{
			return;
		}
		
		Label_GetExp.SetActive( true );
		
		AfUINumberAniContorl kUINumberAniControl = Label_GetExp.GetComponentInChildren<AfUINumberAniContorl>();
		if( kUINumberAniControl == null )
		{
			return;
		}
		
		kUINumberAniControl.m_iFromNumber   = 0;
		kUINumberAniControl.m_iToNumber     = a_iExp;
	}
	
	/// <summary>
	/// The four Show methods below ignore an index past their list, so slots 0 and 1 are the only
	/// ones that do anything.
	/// </summary>
	public void ShowSkillMaxLv( int a_iIndex, bool a_bShow )
	{
		if( m_kSkillMaxLvList.Count <= a_iIndex )
		{
			return;
		}
		
		m_kSkillMaxLvList[a_iIndex].SetActive( a_bShow );
	}

	public void ShowNotSkill( int a_iIndex, bool a_bShow )
	{
		if( m_kNotSkillList.Count <= a_iIndex )
		{
			return;
		}
		
		m_kNotSkillList[a_iIndex].SetActive( a_bShow );
	}
	
	public void ShowSkillLabel( int a_iIndex, bool a_bShow )
	{
		if( m_kSkillLabelList.Count <= a_iIndex )
		{
			return;
		}
		
		m_kSkillLabelList[a_iIndex].SetActive( a_bShow );
	}
	
	public void ShowSkillProgressBar( int a_iIndex, bool a_bShow )
	{
		if( m_kSkillProgressBarList.Count <= a_iIndex )
		{
			return;
		}
		
		m_kSkillProgressBarList[a_iIndex].SetActive( a_bShow );
	}

	/// <summary>
	/// Puts the skill name on the slot label and writes "level / max" through the NUM template into
	/// the slot's max badge, which it also makes visible.
	/// </summary>
	public void SetSkillLv( int a_iIndex, string a_kSkillName, int a_iLv, int a_iMaxLv )
	{
		if( m_kSkillLabelList.Count <= a_iIndex )
		{
			return;
		}
		
		SetObjLabel( m_kSkillLabelList[a_iIndex], a_kSkillName );
		ShowSkillMaxLv( a_iIndex, true );
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( OutputWordsIndex.NUM );
		kText = kText.Replace( "1%", a_iLv.ToString());
		kText = kText.Replace( "2%", a_iMaxLv.ToString());
		
		SetObjLabel( m_kSkillMaxLvList[a_iIndex], kText );
	}
	
	/// <summary>
	/// An exact 0 is raised to 0.001, so the slider is never set to exactly zero; any other value
	/// is passed through as is.
	/// </summary>
	public void SetSkillProgressBar( int a_iIndex, float a_fRatio )
	{
		if( m_kSkillProgressBarList.Count <= a_iIndex )
		{
			return;
		}
		
		UISlider kSlider = m_kSkillProgressBarList[a_iIndex].GetComponentInChildren<UISlider>();
		if( kSlider == null )
		{
			return;
		}

		if( a_fRatio == 0f )
		{
			a_fRatio = 0.001f;
		}
		
		kSlider.sliderValue = a_fRatio;
	}

	public void SetProgressBar( float a_fRatio )
	{
		if( ProgressBar_Exp == null )
		{
			return;
		}
		
		UISlider kSlider = ProgressBar_Exp.GetComponentInChildren<UISlider>();
		if( kSlider == null )
		{
			return;
		}

		if( a_fRatio == 0f )
		{
			a_fRatio = 0.001f;
		}
		
		kSlider.sliderValue = a_fRatio;
	}

	/// <summary>
	/// Steps are played in the order added; each one is one exp-bar fill.
	/// </summary>
	public void AddRewardInfo( AfDialogSynthesisRewardInfo a_kInfo )
	{
		m_kRewardInfoList.Add( a_kInfo );
	}

	/// <summary>
	/// Index 0 queues to the first skill slot and 1 to the second; any other index is dropped.
	/// </summary>
	public void AddRewardSkillInfo( int a_iIndex, AfDialogRewardSkillInfo a_kInfo )
	{
		if( a_iIndex == 0 )
		{
			m_kRewardSkillInfoList_1.Add( a_kInfo );
		}
		else
		if( a_iIndex == 1 )
		{
			m_kRewardSkillInfoList_2.Add( a_kInfo );
		}
	}

	/// <summary>
	/// A null info is ignored, and a later call replaces an earlier one.
	/// </summary>
	public void AddRewardPlusCountInfo( AfDialogRewardPlusCountInfo a_kInfo )
	{
		if( a_kInfo != null )
		{
			m_kRewardPlusCountInfo = a_kInfo;
		}
	}

	/// <summary>
	/// Starts the slide-in; its completion enters FinishedAniGroup2 with m_bStartAniGroup2 true.
	/// The plus-up images stay hidden until the plus-count step.
	/// </summary>
	public void StartAni()
	{
        StartAniGroup1(true);
		StartAniGroup2(true);
		AImg_PlusUp.SetActive( false );
		AImg_PlusUp2.SetActive( false );
		m_bPlayAni = true;

		//로비버튼 막기
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}

    /// <summary>
    /// PlayAni(true) plays the slide forward and false plays it back; AniGroup1 must carry an
    /// AfTweenPosAniControl.
    /// </summary>
    void StartAniGroup1( bool a_bStart )
    {
        if ( AniGroup1 == null )
        {
            return;
        }

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(a_bStart);
    }

    /// <summary>
    /// Records the direction, so the finish handler can tell the slide-in from the slide-out.
    /// </summary>
    void StartAniGroup2( bool a_bStart )
    {
		if( AniGroup2 == null )
		{
			return;
		}
		
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(a_bStart);
		m_bStartAniGroup2 = a_bStart;
	}

    /// <summary>
    /// AddRewardInfo must have been called before the slide-in ends, because entry 0 is read here.
    /// If the first step is already at max level, the exp part is skipped and the skill steps
    /// begin.
    /// </summary>
    void FinishedAniGroup2()
    {
        m_bPlayAni = false;

        //그룹2 나타나는 에니
        if ( m_bStartAniGroup2 )
        {
			if( m_kRewardInfoList[0].m_bMaxLv == true )
			{
                ShowMaxLv(true);
                StartSkillProduction();
            }
            else
            {
                PlayGetExpAni();
            }
        }
        else
        {
            //로비버튼 풀기
            MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );

            // The message goes only when both a target and a method name were supplied;
            // DontRequireReceiver keeps a missing method from logging an error.
            if( HideAniTarget != null && string.IsNullOrEmpty( HideAniFunctionName ) == false )
            {
				HideAniTarget.SendMessage( HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver );
            }
        }
    }

    void PlayGetExpAni()
    {
		if( Label_GetExp == null )
		{
			return;
		}
		
        PlayControlAni(Label_GetExp, true);
	}
	
	/// <summary>
	/// Next link after the gained-exp count: it starts the exp bar fill for the front queued step.
	/// </summary>
	void FinishedGetExpAni()
	{
        PlayProgressBar();
	}

    /// <summary>
    /// Animates the bar from the front entry's start ratio to its end ratio, each nudged from exact
    /// 0 to 0.001, and starts the repeating tick sound. An empty queue or a missing component stops
    /// the chain here.
    /// </summary>
    void PlayProgressBar()
    {
        if (ProgressBar_Exp == null)
        {
            return;
        }

	        int iInfoCount = m_kRewardInfoList.Count;
		if( iInfoCount <= 0 )
		{
			return;
		}
		
		float fFromRatio  = m_kRewardInfoList[0].m_fFromExpRatio;
		float fToRatio    = m_kRewardInfoList[0].m_fToExpRatio;
		
		AfUIProgressBarAniContorl kProgressAni = ProgressBar_Exp.GetComponentInChildren<AfUIProgressBarAniContorl>();
		if( kProgressAni == null )
		{
			return;
		}
		
		if( fFromRatio == 0f )
		{
			fFromRatio = 0.001f;
		}
		
		if( fToRatio == 0f )
		{
			fToRatio = 0.001f;
		}
		
		kProgressAni.SetFrom( fFromRatio );
		kProgressAni.SetTo( fToRatio );
		kProgressAni.Play();
		
		StartCoroutine( "PlayProgressBarSound" );
	}
	
	/// <summary>
	/// Plays the tick every 0.02 seconds by restarting itself under the same name, so StopCoroutine
	/// with this name, used by every finish handler, ends the loop.
	/// </summary>
	IEnumerator PlayProgressBarSound()
	{
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_Result_Score, false );
		yield return new WaitForSeconds( 0.02f );
		StartCoroutine( "PlayProgressBarSound" );
	}
	
	/// <summary>
	/// A fill reaching 1 or more means a level-up: the flash plays and the level label takes the
	/// step's new level. A partial fill is a final step, so the entry is dropped and the skill
	/// steps begin. Example: from 0.4 to 1.0 levels up, from 0.4 to 0.7 goes on to the skills.
	/// </summary>
	void FinishedProgressBarAni()
	{
		StopCoroutine( "PlayProgressBarSound" );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound( SoundIndex.FX_Result_Score );
		
		if( m_kRewardInfoList[0].m_fToExpRatio >= 1f )
		{
            PlayLvUpAni(true);
			SetItemLv( m_kRewardInfoList[0].m_iLv, m_kRewardInfoList[0].m_iMaxLv );
		}
		else
		{
			m_kRewardInfoList.RemoveAt(0);
			StartSkillProduction();
		}
	}
	
	/// <summary>
	/// With a_bStart true, this plays the level-up sound, runs the flash forward and spawns the
	/// level-up effect. With false it only resets and replays the flash in reverse, silently, and
	/// clears m_bStartAniLvUp so FinishedLvUpAni does nothing afterwards.
	/// </summary>
	void PlayLvUpAni( bool a_bStart )
	{
		if( AImg_LvUp == null )
		{
			return;
		}
		
		if( a_bStart == true )
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_LvUp, false );
		}
		
		AImg_LvUp.SetActive( true );
		ResetPlayControlAni(AImg_LvUp);
		PlayControlAni(AImg_LvUp, a_bStart);

		m_bStartAniLvUp = a_bStart;
		m_bMaxLvUp		= false;
		

		if( a_bStart == true )
		{
			ShowLevelUpEffect( AImg_LvUp, false );
		}
	}
	
	/// <summary>
	/// Only the forward flash continues the chain. Below max level, the next-level exp counts and
	/// its finish leads to NextProduction at once; at max level, NextProduction waits one second
	/// instead.
	/// </summary>
	void FinishedLvUpAni()
	{
        if ( m_bStartAniLvUp )
        {
            PlayValusAni();
            if( m_kRewardInfoList[0].m_iLv != m_kRewardInfoList[0].m_iMaxLv )
            {
                PlayNextLvUpExp();
            }
            else
            {
                StartCoroutine( "NextProduction", 1.0f );
            }
        }
	}
	
	/// <summary>
	/// Counts each of the three stats up to the front entry's values, starting from the number last
	/// shown. Example: shown 120 and target 150 counts 120 to 150; a target of 120 or less skips
	/// that stat, including its pop animation. The entry's m_iValusList must hold at least three
	/// values.
	/// </summary>
	void PlayValusAni()
	{
		for( int i = 0; i < 3; ++i )
		{
			if( m_kValusList[i] != null )
			{
				//숫자 올라가는 에니
				AfUINumberAniContorl kNumAni = m_kValusList[i].GetComponentInChildren<AfUINumberAniContorl>();
				if( kNumAni != null )
				{
					//현재 레벨 올라갈 필요 없으면 스킵
					if(kNumAni.m_iToNumber >= m_kRewardInfoList[0].m_iValusList[i])
					{
						continue;
					}
					
					kNumAni.m_iFromNumber = kNumAni.m_iToNumber;
					kNumAni.m_iToNumber   = m_kRewardInfoList[0].m_iValusList[i];
					
					// The finish callback is wired only when m_bMaxLvUp is set; otherwise it is
					// cleared so a callback left over from an earlier run does not fire.
					if( m_bMaxLvUp == true )
					{
						kNumAni.eventReceiver	   = this.gameObject;
						kNumAni.callWhenFinished   = "FinishedPlayValusAni";
					}
					else
					{
						kNumAni.eventReceiver	   = null;
						kNumAni.callWhenFinished   = string.Empty;
					}
				}
				
				ResetPlayControlAni(m_kValusList[i]);
				PlayControlAni(m_kValusList[i], true);
			}
		}
	}

	/// <summary>
	/// Forces every visible value label back to normal scale and white, stopping its color and
	/// scale tweens mid-way; inactive labels are left as they are.
	/// </summary>
	void StopPlayValusAni()
	{
		for( int i = 0; i < m_kValusList.Count; ++i )
		{
			if( m_kValusList[i].activeInHierarchy == false )
			{
				continue;
			}
			
			TweenColor kTweenColor = m_kValusList[i].GetComponentInChildren<TweenColor>();
			kTweenColor.enabled = false;
			
			TweenScale kTweenScale = m_kValusList[i].GetComponentInChildren<TweenScale>();
			kTweenScale.enabled = false;
			
			m_kValusList[i].transform.localScale = new Vector3(1f, 1f, 1f);
			
			UILabel kText = m_kValusList[i].GetComponentInChildren<UILabel>();
			kText.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	void FinishedPlayValusAni()
	{
		StopPlayValusAni();
	}
	
	/// <summary>
	/// Counts from the value last shown to the front entry's exp needed for the next level.
	/// </summary>
	void PlayNextLvUpExp()
	{
		if( Label_NextLvUpExp == null )
		{
			return;
		}
		
		AfUINumberAniContorl kUINumberAniControl = Label_NextLvUpExp.GetComponentInChildren<AfUINumberAniContorl>();
		if( kUINumberAniControl == null )
		{
			return;
		}
		
		kUINumberAniControl.m_iFromNumber = kUINumberAniControl.m_iToNumber;
		kUINumberAniControl.m_iToNumber   = m_kRewardInfoList[0].m_iNextLvUpExp;
		
		PlayControlAni(Label_NextLvUpExp, true);
	}
	
	void FinishedNextLvUpExpAni()
	{
		StartCoroutine( "NextProduction", 0.0f );
	}
	
	/// <summary>
	/// Closes one level step after a_fWaitTime seconds: it settles the stat labels, reverses the
	/// flash and drops the entry. Then it branches on what remains: none leads to the skills, a
	/// max-level entry shows the max badge and goes to the skills, and otherwise the next exp fill
	/// plays.
	/// </summary>
	IEnumerator NextProduction( float a_fWaitTime )
	{
		yield return new WaitForSeconds( a_fWaitTime );
		
		StopPlayValusAni();
		PlayLvUpAni(false);
		m_kRewardInfoList.RemoveAt(0);

		if( m_kRewardInfoList.Count <= 0 )
		{
			StartSkillProduction();
		}
		else
		if( m_kRewardInfoList.Count > 0 &&
			m_kRewardInfoList[0].m_bMaxLv == true )
		{
			ShowMaxLv(true);
			StartSkillProduction();
		}
		else
		{
			PlayProgressBar();
		}
	}

	/// <summary>
	/// Runs the remaining steps in order and is re-entered after each one finishes. A slot whose
	/// front entry is already at max shows a full bar and its badge and then falls through, leaving
	/// the entry in place. A slot that can still level starts its bar and returns; its finish
	/// handler drops the entry and calls back here. The plus-count step comes next, and only when
	/// nothing remains does the dialog finish.
	/// </summary>
	void StartSkillProduction()
	{
		StopCoroutine( "PlayProgressBarSound" );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound( SoundIndex.FX_Result_Score );
		
		if( m_kRewardSkillInfoList_1.Count > 0 )
		{
			if( m_kRewardSkillInfoList_1[0].m_iSkillLv == m_kRewardSkillInfoList_1[0].m_iSkillMaxLv )
			{
				SetSkillProgressBar(0, 1.0f);
				ShowSkillProgressBar(0, true);
				ShowSkillMaxLv(0, true);
			}
			else
			{
				SetSkillLv(0, m_kRewardSkillInfoList_1[0].m_kName, m_kRewardSkillInfoList_1[0].m_iSkillLv, m_kRewardSkillInfoList_1[0].m_iSkillMaxLv);
				StartCoroutine( "PlaySkillProgressBarAni_1" );
				return;
			}
		}

		if( m_kRewardSkillInfoList_2.Count > 0 )
		{
			if( m_kRewardSkillInfoList_2[0].m_iSkillLv == m_kRewardSkillInfoList_2[0].m_iSkillMaxLv )
			{
				SetSkillProgressBar(1, 1.0f);
				ShowSkillProgressBar(1, true);
				ShowSkillMaxLv(1, true);
			}
			else
			{
				SetSkillLv(1, m_kRewardSkillInfoList_2[0].m_kName, m_kRewardSkillInfoList_2[0].m_iSkillLv, m_kRewardSkillInfoList_2[0].m_iSkillMaxLv);
				StartCoroutine( "PlaySkillProgressBarAni_2" );
				return;
			}
		}
		
		if( m_kRewardPlusCountInfo != null )
		{
			StartCoroutine( "PlayPlusCountAni" );
			return;
		}
		
		if( ABtn_Skip != null )
		{
			ABtn_Skip.SetActive( false );
		}
		
		m_bFinished = true;

		//로비버튼 풀기
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		if( m_kFinished != null )
		{
			m_kFinished();
		}
	}

	/// <summary>
	/// Waits 0.1 seconds, then animates the first slot's bar from the front entry's start ratio to
	/// its end ratio, with zeros nudged to 0.001, and starts the tick sound.
	/// </summary>
	IEnumerator PlaySkillProgressBarAni_1()
	{
		yield return new WaitForSeconds( 0.1f );
		if( ProgressBar_SkillExp_1 != null )
		{
			float fFromRatio = m_kRewardSkillInfoList_1[0].m_fFromSkillExpRatio;
			float fToRatio   = m_kRewardSkillInfoList_1[0].m_fToSkillExpRatio;

			AfUIProgressBarAniContorl kProgressAni = ProgressBar_SkillExp_1.GetComponentInChildren<AfUIProgressBarAniContorl>();
			if( kProgressAni != null )
			{
				if( fFromRatio == 0f )
				{
					fFromRatio = 0.001f;
				}
				
				if( fToRatio == 0f )
				{
					fToRatio = 0.001f;
				}

				kProgressAni.SetFrom( fFromRatio );
				kProgressAni.SetTo( fToRatio );
				kProgressAni.Play();
				StartCoroutine( "PlayProgressBarSound" );
			}
		}
	}
	
	/// <summary>
	/// A target ratio of exactly 1.0 counts as a skill level-up and plays the sound and effect;
	/// anything else, even 1.2, does not. The front entry is then dropped and the chain continues.
	/// </summary>
	void OnFinishedSkillProgressBarAni_1()
	{
		StopCoroutine( "PlayProgressBarSound" );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound( SoundIndex.FX_Result_Score );

	    if (m_kRewardSkillInfoList_1[0].m_fToSkillExpRatio == 1.0f)
	    {
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_SkillLvUp, false );
			ShowLevelUpEffect( ProgressBar_SkillExp_1, true );
		}

		m_kRewardSkillInfoList_1.RemoveAt(0);
		StartSkillProduction();
	}

	/// <summary>
	/// Same as the first slot's coroutine, but it works on the second slot's queue and bar.
	/// </summary>
	IEnumerator PlaySkillProgressBarAni_2()
	{
		yield return new WaitForSeconds( 0.1f );
		if( ProgressBar_SkillExp_2 != null )
		{
			float fFromRatio = m_kRewardSkillInfoList_2[0].m_fFromSkillExpRatio;
			float fToRatio   = m_kRewardSkillInfoList_2[0].m_fToSkillExpRatio;

			AfUIProgressBarAniContorl kProgressAni = ProgressBar_SkillExp_2.GetComponentInChildren<AfUIProgressBarAniContorl>();
			if( kProgressAni != null )
			{
				if( fFromRatio == 0f )
				{
					fFromRatio = 0.001f;
				}
				
				if( fToRatio == 0f )
				{
					fToRatio = 0.001f;
				}

				kProgressAni.SetFrom( fFromRatio );
				kProgressAni.SetTo( fToRatio );
				kProgressAni.Play();
				StartCoroutine( "PlayProgressBarSound" );
			}
		}
	}
	
	/// <summary>
	/// Same as the first slot's finish handler, but it drops the front entry of the second slot's
	/// queue.
	/// </summary>
	void OnFinishedSkillProgressBarAni_2()
	{
		StopCoroutine( "PlayProgressBarSound" );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound( SoundIndex.FX_Result_Score );
		
	    if (m_kRewardSkillInfoList_2[0].m_fToSkillExpRatio == 1.0f)
	    {
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_SkillLvUp, false );
			ShowLevelUpEffect( ProgressBar_SkillExp_2, true );
		}

		m_kRewardSkillInfoList_2.RemoveAt(0);
		StartSkillProduction();
	}
	
	/// <summary>
	/// The tutorial version of the effect is used whenever an object named AfTutorialEnhance exists
	/// in the scene. The effect is parented to AniGroup2 at the target's local x and y, 135 units
	/// higher for skill bars, at z -50 with a fixed rotation and a scale of 100.
	/// </summary>
	void ShowLevelUpEffect( GameObject a_kObj, bool a_bSkill )
	{
		GameObject LevelUpEffect = null;

		//튜토리얼용 강화 이팩트
		if( GameObject.Find( "AfTutorialEnhance" ) )
		{
			LevelUpEffect = Instantiate( Resources.Load( "Prefabs/UI/Effect/FXPrefab/Tutorial_LevelUp" ) as GameObject) as GameObject;
		}
		else
		{
			LevelUpEffect = Instantiate( Resources.Load( "Prefabs/UI/Effect/FXPrefab/LevelUp" ) as GameObject) as GameObject;
		}
		
		LevelUpEffect.transform.parent = AniGroup2.transform;

		Vector3 kPos = a_kObj.transform.localPosition;
		if( a_bSkill == true )
		{
			LevelUpEffect.transform.localPosition = new Vector3( kPos.x, kPos.y + 135.0f, -50f );
		}
		else
		{
			LevelUpEffect.transform.localPosition = new Vector3( kPos.x, kPos.y, -50f );
		}
		LevelUpEffect.transform.localRotation = Quaternion.Euler( new Vector3( 70, 183, 0 ) );
		LevelUpEffect.transform.localScale    = new Vector3( 100.0f, 100.0f, 100.0f );
	}
	
	/// <summary>
	/// The plus-up images play, then after 0.6 seconds the icon's plus text fades out, is swapped
	/// for the new "+N" and fades back in. The stat bonuses are appended next, and the info is
	/// cleared so that re-entering StartSkillProduction ends the sequence.
	/// </summary>
	IEnumerator PlayPlusCountAni()
	{
		AImg_PlusUp.SetActive( true );
		AImg_PlusUp2.SetActive( true );
		
		ResetPlayControlAni(AImg_PlusUp);
		ResetPlayControlAni(AImg_PlusUp2);
		PlayControlAni(AImg_PlusUp, true);
		PlayControlAni(AImg_PlusUp2, true);
		
		yield return new WaitForSeconds( 0.6f );
		
		AfUIItemIconControl kIcon = AImg_ItemIcon.GetComponent<AfUIItemIconControl>();
		if( kIcon != null )
		{
			kIcon.PlayPlusCountAlphaAni(true);
			yield return new WaitForSeconds( 0.25f );
			
			string kPlusCount = string.Format( "+{0}", m_kRewardPlusCountInfo.m_iPlusCount.ToString() );
			kIcon.SetPlusCount( kPlusCount );
			
			kIcon.PlayPlusCountAlphaAni(false);
		}
		
		yield return new WaitForSeconds( 0.25f );

		SetRewardPlusCountValus();
		
		yield return new WaitForSeconds( 0.2f );
		
		m_kRewardPlusCountInfo = null;
		
		StartSkillProduction();
	}
	
	/// <summary>
	/// Appends an NGUI color tag and "+bonus" to each stat label whose bonus is positive; a label
	/// showing "150" with a bonus of 12 becomes "150[ffff00]+12". Bonuses of zero or less leave
	/// their label unchanged.
	/// </summary>
	void SetRewardPlusCountValus()
	{
		UILabel kLabel = null;
		
		if( 0f < m_kRewardPlusCountInfo.m_fPlusValus_1 )
		{
			kLabel = m_kValusList[0].GetComponentInChildren<UILabel>();
			string kValus = string.Format( "{0}[ffff00]+{1}", kLabel.text, m_kRewardPlusCountInfo.m_fPlusValus_1.ToString() );
			kLabel.text = kValus;
		}
		
		if( 0f < m_kRewardPlusCountInfo.m_fPlusValus_2 )
		{
			kLabel = m_kValusList[1].GetComponentInChildren<UILabel>();
			string kValus = string.Format( "{0}[ffff00]+{1}", kLabel.text, m_kRewardPlusCountInfo.m_fPlusValus_2.ToString() );
			kLabel.text = kValus;
		}
		
		if( 0f < m_kRewardPlusCountInfo.m_fPlusValus_3 )
		{
			kLabel = m_kValusList[2].GetComponentInChildren<UILabel>();
			string kValus = string.Format( "{0}[ffff00]+{1}", kLabel.text, m_kRewardPlusCountInfo.m_fPlusValus_3.ToString() );
			kLabel.text = kValus;
		}
	}
	
	/// <summary>
	/// Starts the slide-out; m_bPlayAni blocks skip and back until FinishedAniGroup2 sees
	/// m_bStartAniGroup2 false.
	/// </summary>
	public void EndAni()
	{
        StartAniGroup1(false);
        StartAniGroup2(false);
		m_bPlayAni = true;
	}
	
	/// <summary>
	/// Jumps to the final state. It stops every running step, then applies the last queued exp
	/// entry, the last entry of each skill slot and the plus count directly, with no animation.
	/// Skip is ignored while the groups are sliding.
	/// </summary>
	void OnSkipBtnClick()
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		StopCoroutine( "PlayProgressBarSound" );
		StopCoroutine( "PlayPlusCountAni" );
		StopCoroutine( "NextProduction" );
		StopCoroutine( "PlaySkillProgressBarAni_1" );
		StopCoroutine( "PlaySkillProgressBarAni_2" );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound( SoundIndex.FX_Result_Score );
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false );
		
		if( ABtn_Skip != null )
		{
			ABtn_Skip.SetActive( false );
		}
		
		AllStopAni();
		AImg_LvUp.SetActive(false);

		// The last entry is the highest level reached. Values of zero or less are not set, so
		// their labels stay as they were.
		int iInfoCount = m_kRewardInfoList.Count;
		if( iInfoCount > 0 )
		{
			AfDialogSynthesisRewardInfo kInfo = m_kRewardInfoList[iInfoCount-1]; 
			SetItemLv( kInfo.m_iLv, kInfo.m_iMaxLv );
			for( int i=0; i<kInfo.m_iValusList.Count; ++i )
			{
				if( 0 < kInfo.m_iValusList[i] )
				{
					SetValus( i, kInfo.m_iValusList[i] );
					m_kValusList[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					m_kValusList[i].GetComponentInChildren<UILabel>().color = Color.white;
				}
			}
			
			if( kInfo.m_bMaxLv == true )
			{
				ShowMaxLv(true);
			}
			else
			{
				SetProgressBar( kInfo.m_fToExpRatio );
				SetNextLvUpExp( kInfo.m_iNextLvUpExp );
			}
		}
		
		// A slot whose last entry is at max shows only its badge with the bar hidden; otherwise
		// the name, level and final bar ratio are set directly.
		if( m_kRewardSkillInfoList_1.Count > 0 )
		{
			iInfoCount = m_kRewardSkillInfoList_1.Count - 1;
			if( m_kRewardSkillInfoList_1[iInfoCount].m_iSkillLv == m_kRewardSkillInfoList_1[iInfoCount].m_iSkillMaxLv )
			{
				ShowSkillProgressBar( 0, false );
				ShowSkillMaxLv( 0, true );
			}
			else
			{
				SetSkillLv( 0, m_kRewardSkillInfoList_1[iInfoCount].m_kName, m_kRewardSkillInfoList_1[iInfoCount].m_iSkillLv, m_kRewardSkillInfoList_1[iInfoCount].m_iSkillMaxLv );
				SetSkillProgressBar( 0, m_kRewardSkillInfoList_1[iInfoCount].m_fToSkillExpRatio );
			}
		}
		
		if( m_kRewardSkillInfoList_2.Count > 0 )
		{
			iInfoCount = m_kRewardSkillInfoList_2.Count - 1;
			if( m_kRewardSkillInfoList_2[iInfoCount].m_iSkillLv == m_kRewardSkillInfoList_2[iInfoCount].m_iSkillMaxLv )
			{
				ShowSkillProgressBar( 1, false );
				ShowSkillMaxLv( 1, true );
			}
			else
			{
				SetSkillLv( 1, m_kRewardSkillInfoList_2[iInfoCount].m_kName, m_kRewardSkillInfoList_2[iInfoCount].m_iSkillLv, m_kRewardSkillInfoList_2[iInfoCount].m_iSkillMaxLv );
				SetSkillProgressBar( 1, m_kRewardSkillInfoList_2[iInfoCount].m_fToSkillExpRatio );
			}
		}
		
		// Still non-null only if the plus-count step had not finished its run, so the bonus is
		// applied here instead.
		if( m_kRewardPlusCountInfo != null )
		{
			AImg_PlusUp.SetActive( true );
			SetRewardPlusCountValus();
			AfUIItemIconControl kIcon = AImg_ItemIcon.GetComponent<AfUIItemIconControl>();
			if( kIcon != null )
			{
				string kPlusCount = string.Format( "+{0}", m_kRewardPlusCountInfo.m_iPlusCount.ToString() );
				kIcon.SetPlusCount( kPlusCount );
				kIcon.SetPlusCountAlpha( 1.0f );
			}
		}

		m_bFinished = true;

		//로비버튼 풀기
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		
		if( m_kFinished != null )
		{
			m_kFinished();
		}

	}
	
	/// <summary>
	/// Acts only when the back button is visible, no slide is running and the sequence has
	/// finished; it then starts the slide-out, which ends in the hide message.
	/// </summary>
	void OnBackBtnClick()
	{
		if( ABtn_Back.activeSelf == false )
		{
			return;
		}
		
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_bFinished == true )
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false );
			EndAni();
		}
	}
}
