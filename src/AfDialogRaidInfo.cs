/*
 * Drives a raid information dialog. SetInfo takes a data object and uses its raid type to show a
 * monster summary, one action button, a reward list, and either host-creation details, an NPC tip
 * or a participant list; section positions depend on the reward count. A countdown in whole
 * seconds ticks through a coroutine that restarts itself by name and rewrites the button label,
 * and resuming from pause subtracts the time spent away. Callers register callbacks for show and
 * hide completion and for button presses. While a show or hide tween plays, a flag makes every
 * button handler ignore input until OnFinishedAniGroup clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogRaidInfo : AfDialog
{
	/// <summary>
	/// Callback with no arguments, used for show and hide completion and for the back, base and
	/// jewel buttons.
	/// </summary>
	public delegate void Func();
	/// <summary>
	/// Callback that receives the row index of a pressed user entry, forwarded from a user row
	/// through OnUser.
	/// </summary>
	public delegate void FuncIndex(int a_iIndex);
	
	public	GameObject		AniGroup1;
	public	GameObject		  AImgLabel_Title;	
	public	GameObject		  ABtn_Back;	
	public	GameObject		AniGroup2;
	public	GameObject		  AImg_BG1;
	public	GameObject		  AImg_BG2;
	public	GameObject		  AImg_BG3;
    public  GameObject      RaidPanel;
	public	GameObject		    ABtnLabel_UserJewel;
    public  GameObject          Base;
	public	GameObject			  ABtnLabel_Blue;
	public	GameObject			  ABtnLabel_Red;
	public	GameObject			  ABtnLabel_Yellow;
	public	GameObject			  AImg_DescBG;
	public	GameObject			  AImg_Element;
	public	GameObject			  Img_Monster;
	public	GameObject 			  Label_Difficulty;
	public	GameObject 			  Label_LvAndHp;
	public	GameObject 			  Label_LvLimits;
	public	GameObject 			  Label_Name;
    public  GameObject          Creat;
	public	GameObject 			  AImg_HostBG;
	public	GameObject			  AImg_TimeIcon;
	public	GameObject			  AImg_HostRewardIcon;
	public	GameObject			  AImg_HostRewardIconBG;
	public	GameObject			  AImg_HostRewardIconBG2;
	public	GameObject			  AImg_HostRewardIconElement;
	public	GameObject 			  Label_HostReward;
	public	GameObject 			  Label_HostRewardType;
	public	GameObject 			  Label_LimitsCount;
	public	GameObject 			  Label_LimitsCount_Desc;
	public	GameObject 			  Label_PlayingTime;
	public	GameObject 			  Label_SignUpTime;
    public  GameObject          NPCTip;
	public	GameObject				AImg_BG;
	public	GameObject				AImg_DescBG1;
	public	GameObject				AImg_DescBG2;
	public	GameObject				Img_NPC;
	public	GameObject				Label_NPCDesc;
    public  GameObject          RewardList;
	public	GameObject			AImg_RewardBG;
	public	GameObject				UserList;
	public	GameObject				AImgLabel_UserListBG;
    /// <summary>
    /// Draggable panel whose horizontal offset Update pins to zero every frame; SetActiveRaidPanel
    /// toggles the component.
    /// </summary>
    public  UIDraggablePanel    m_kRaidPanel = null;

	/// <summary>
	/// Invoked from OnFinishedAniGroup when the last tween was a show; when null, nothing is
	/// called.
	/// </summary>
	private Func				m_kShowAni = null;
	private Func				m_kHideAni = null;
	private Func				m_kBackBtn = null;
    private Func                m_kBaseBtn = null;
    private Func                m_kUseJewel = null;
    private FuncIndex           m_kUserBtn = null;

	/// <summary>
	/// Pooled reward row instances. The pool grows to the largest reward count seen and never
	/// shrinks; surplus rows are only deactivated.
	/// </summary>
	private	List<GameObject>		m_kRewardControlList	= new List<GameObject>();
	/// <summary>
	/// Pooled participant row instances, managed by SetUserListInfo the same way as the reward
	/// pool.
	/// </summary>
	private	List<GameObject>		m_kUserControlList		= new List<GameObject>();
	
	/// <summary>
	/// Direction of the last tween: true after ShowAni, false after HideAni; it picks which
	/// completion callback fires.
	/// </summary>
	private	bool						m_bShowAni				= false;
	/// <summary>
	/// True from ShowAni or HideAni until OnFinishedAniGroup; while it is set, the back, base, user
	/// and jewel handlers return without acting.
	/// </summary>
	private	bool						m_bPlayAni				= false;
	private AfDialogRaidInfoData		m_kData					= null;

	/// <summary>
	/// Countdown in whole seconds. It is copied from the data in SetInfo, decremented once a second
	/// by UpdateRemainTime, reduced by paused wall-clock time on resume, and clamped at zero.
	/// </summary>
	private	int							m_iRemainTime	= 0;
    /// <summary>
    /// Whether a pause is currently recorded. The checks against it keep a repeated pause from
    /// re-stamping the time and a repeated resume from subtracting twice.
    /// </summary>
    private bool                        m_bFocusOut = false;
    /// <summary>
    /// Wall-clock moment of the last recorded pause, read back on resume to measure the time away.
    /// </summary>
    private System.DateTime             m_PauseTime;

	/// <summary>
	/// When true, OnApplicationPause ignores both pause and resume, so the countdown is never
	/// adjusted for time away.
	/// </summary>
	private	bool				m_bTutorial = false;
	
    /// <summary>
    /// Runs SetLabel on the first call only, guarded by m_bSetUp.
    /// </summary>
    public void SetUp()
	{
		if (m_bSetUp)
			return;
		
		SetLabel ();

		m_bSetUp = true;
	}

    /// <summary>
    /// Pins the draggable panel's x to zero each frame so dragging can only move it vertically. The
    /// early return skips the transform write when nothing moved sideways.
    /// </summary>
    void Update()
    {
        Vector3 pos = m_kRaidPanel.transform.localPosition;
        if (pos.x == 0)
            return;
        
        pos.x = 0;
        m_kRaidPanel.transform.localPosition = pos;
    }

	/// <summary>
	/// Writes the title, reward-type heading and jewel button texts from the word table by fixed
	/// ids; running it again only rewrites the same texts.
	/// </summary>
	void	SetLabel()
	{
		string str = "";
		
		str = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(221);
		SetObjLabel(AImgLabel_Title, str);
		
		str = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(195);
		SetObjLabel(Label_HostRewardType, str);
		
		str = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(213);
		SetObjLabel(ABtnLabel_UserJewel, str);
	}

    /// <summary>
    /// Switches dragging on or off through the component without hiding the panel's contents.
    /// </summary>
    public  void        SetActiveRaidPanel(bool a_bActive)
    {
        m_kRaidPanel.enabled = a_bActive;
    }

    public  AfDialogRaidInfoData   GetRaidInfoData()
    {
        return m_kData;
    }

    public void ShowAniDelegates(	Func a_kDelegate)
	{
		m_kShowAni = a_kDelegate;
	}

	public void HideAniDelegates(	Func a_kDelegate)
	{
		m_kHideAni = a_kDelegate;
	}

	/// <summary>
	/// Also registers OnBackBtn as the global Android back handler, replacing whatever handler was
	/// stored there before.
	/// </summary>
	public void BackBtnDelegates(	Func a_kDelegate)
	{
		SetAndroidBackBtnDelegate ();
		
		m_kBackBtn = a_kDelegate;
	}
	
	public void SetAndroidBackBtnDelegate()
	{
		AfGlobalData.Instance.m_kAndroidBackBtnDelegate		= OnBackBtn;
	}

    public void BaseBtnDelegates(Func a_kDelegate)
    {
        m_kBaseBtn = a_kDelegate;
    }

    public void UserBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kUserBtn  = a_kDelegate;
    }

    public void UseJewelBtnDelegates(Func a_kDelegate)
    {
        m_kUseJewel = a_kDelegate;
    }

    /// <summary>
    /// Entry point for filling the dialog. A null argument returns at once and leaves the previous
    /// data and visuals untouched. Otherwise the raid type picks one of three layouts: creation
    /// shows the host section; join, recruitment and play types show the participant list; every
    /// other type shows the NPC tip plus the participant list.
    /// </summary>
    public void SetInfo(AfDialogRaidInfoData a_kData)
    {
        if (a_kData == null)
            return;

        m_kData = a_kData;

        // Sections are reset first: the reward list on and the optional sections off. The branches
        // below re-enable the ones each type needs.
        Base.SetActive(true);
        
        RewardList.SetActive(true);
        Creat.SetActive(false);
        NPCTip.SetActive(false);
        UserList.SetActive(false);

        // Must be assigned before SetBaseInfo, because SetBaseInfo ends in SetBaseBtnLabel, which
        // formats this value into the button text.
        m_iRemainTime   = m_kData.m_iRemainTime;

        SetBaseInfo();

        // Hidden by default; only the eMyPlay branch turns the jewel button back on.
        ShowUserJewelBtn(false);

        if (m_kData.m_eRaidType == eRaidType.eCreat)
        {
            Creat.SetActive(true);

            SetRewardListInfo();
            SetCreatInfo();
        }
        else if (m_kData.m_eRaidType == eRaidType.eJoin ||
                 m_kData.m_eRaidType == eRaidType.eJoinOk ||
                 m_kData.m_eRaidType == eRaidType.eRecruitment ||
                 m_kData.m_eRaidType == eRaidType.ePlay ||
                 m_kData.m_eRaidType == eRaidType.eMyPlay)
        {
            UserList.SetActive(true);

            SetRewardListInfo();
            SetUserListInfo();

            if (m_kData.m_eRaidType == eRaidType.eMyPlay)
            {
                ShowUserJewelBtn(true);
            }
        }
        else
        {
            // Every type not listed above lands here, including eSuccess, eFail and the two reward
            // types.
            NPCTip.SetActive(true);
            UserList.SetActive(true);

            SetNPCInfo();
            SetRewardListInfo();
            SetUserListInfo();
        }


       

        // Runs after the sections are filled, since the section offsets depend on the reward
        // count.
        UpdatePos();

        // Moves the panel back to the origin and sets the clip centre to fixed x 10 and y -70. The
        // clip size in z and w is kept, so each call starts from the same scroll position.
        RaidPanel.transform.localPosition = Vector3.zero;

        Vector4 clipRange = RaidPanel.GetComponent<UIPanel>().clipRange;
        clipRange.x = 10;
        clipRange.y = -70;
        RaidPanel.GetComponent<UIPanel>().clipRange = clipRange;


        // Only types whose button shows a countdown start the timer; eCreat, eSuccess and eFail
        // keep fixed button text.
        if (m_kData.m_eRaidType == eRaidType.eRecruitment ||
             m_kData.m_eRaidType == eRaidType.eJoin ||
             m_kData.m_eRaidType == eRaidType.eJoinOk ||
             m_kData.m_eRaidType == eRaidType.ePlay ||
             m_kData.m_eRaidType == eRaidType.eMyPlay ||
             m_kData.m_eRaidType == eRaidType.eSuccessReward ||
             m_kData.m_eRaidType == eRaidType.eFailReward)
        {
            // A negative remaining time from the data is shown as 00:00:00.
            if (m_iRemainTime < 0)
                m_iRemainTime = 0;
             
            SetBaseBtnLabel();
            // Stopping by name first ends any chain started by an earlier SetInfo or resume, so
            // only one countdown ticks. A coroutine started by name can only be stopped by that
            // name.
            StopCoroutine("UpdateRemainTime");
            StartCoroutine("UpdateRemainTime");
        }
        
    }

    public  void    ShowUserJewelBtn(bool a_bShow)
    {
        ABtnLabel_UserJewel.SetActive(a_bShow);
    }

    /// <summary>
    /// Ticks once per second and reschedules itself by name instead of looping, which lets
    /// StopCoroutine("UpdateRemainTime") cut the chain. Example: starting at 2, the label reads
    /// 00:00:01, then 00:00:00; at -1 the value is clamped to 0, the label is rewritten and the
    /// chain ends.
    /// </summary>
    IEnumerator UpdateRemainTime()
    {
        yield return new WaitForSeconds(1.0f);

        m_iRemainTime--;
        if (m_iRemainTime < 0)
        {
            m_iRemainTime = 0;
            SetBaseBtnLabel();
        }
        else
        {
            SetBaseBtnLabel();
            StartCoroutine("UpdateRemainTime");
        }
    }

	/// <summary>
	/// Fills the always-visible monster summary: button state, element icon, name, and the
	/// level/HP, difficulty and level-limit texts. In those texts the "1%" and "2%" placeholders
	/// are replaced by the data values.
	/// </summary>
	void SetBaseInfo()
    {
        SetBaseBtn();

		AImg_Element.GetComponentInChildren<UISlicedSprite>().spriteName	= AfGlobalData.Instance.	m_kUtility.GetAttributeIconName(m_kData.iMonster_Element);
		// 여기서 명칭 등등 설정
		Label_Name.GetComponentInChildren<UILabel>().text					= m_kData.		kMonster_Name;
		
        string kLvHpText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(222);
        kLvHpText = kLvHpText.Replace("1%", m_kData.iMonster_Lv.ToString());
        kLvHpText = kLvHpText.Replace("2%", m_kData.iMonster_Hp.ToString());        
		Label_LvAndHp.GetComponentInChildren<UILabel>().text				= kLvHpText;

        string kDifficultText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(192);
        kDifficultText = kDifficultText.Replace("1%", m_kData.iRaidDifficulty.ToString());
        Label_Difficulty.GetComponentInChildren<UILabel>().text				= kDifficultText;

        string strLvLimit = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(196);
        strLvLimit = strLvLimit.Replace("1%", m_kData.iRaidLvLimits.ToString());
		Label_LvLimits.GetComponentInChildren<UILabel>().text				= strLvLimit;
    }

    /// <summary>
    /// Hides all three coloured buttons, then shows one per raid type. A white tint plus a
    /// TweenScale marks a pressable state; a 0.4 grey with the tween removed marks a waiting or
    /// finished state. Types missing from the switch leave all three hidden. Text for countdown
    /// types is written afterwards by SetBaseBtnLabel. eCreat, eSuccess and eFail get fixed text
    /// here, which SetBaseBtnLabel leaves alone because it has no case for them.
    /// </summary>
    public  void    SetBaseBtn()
    {
        ABtnLabel_Blue.SetActive(false);
        ABtnLabel_Red.SetActive(false);
        ABtnLabel_Yellow.SetActive(false);

        string  strText = string.Empty;

        switch (m_kData.m_eRaidType)
        {
            case eRaidType.eCreat:
                {
                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(204);

                    ABtnLabel_Blue.SetActive(true);
                    ABtnLabel_Blue.GetComponentInChildren<UISlicedSprite>().color      = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Blue.GetComponentInChildren<UILabel>().color              = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Blue.GetComponentInChildren<UILabel>().text               = strText;
                    AddScaleComponent(ABtnLabel_Blue);
                }break;
            
            case eRaidType.eRecruitment:
                {
                    ABtnLabel_Blue.SetActive(true);
                    ABtnLabel_Blue.GetComponentInChildren<UISlicedSprite>().color      = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                    DetachScaleComponent(ABtnLabel_Blue);

                }break;

            case eRaidType.eJoin:
                {
                    ABtnLabel_Blue.SetActive(true);
                    ABtnLabel_Blue.GetComponentInChildren<UISlicedSprite>().color      = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Blue.GetComponentInChildren<UILabel>().color              = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    AddScaleComponent(ABtnLabel_Blue);
                }break;

            case eRaidType.eJoinOk:
                {
                    ABtnLabel_Blue.SetActive(true);
                    ABtnLabel_Blue.GetComponentInChildren<UISlicedSprite>().color      = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                    DetachScaleComponent(ABtnLabel_Blue);
                }break;
                
            // ePlay and eMyPlay share the greyed red button; its countdown text comes from
            // SetBaseBtnLabel.
            case eRaidType.ePlay:
            case eRaidType.eMyPlay:
                {
                    ABtnLabel_Red.SetActive(true);
                    ABtnLabel_Red.GetComponentInChildren<UISlicedSprite>().color       = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                }break;

            case eRaidType.eSuccessReward:
                {
                    ABtnLabel_Yellow.SetActive(true);

                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(214);
                    ABtnLabel_Yellow.GetComponentInChildren<UISlicedSprite>().color     = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().color            = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().text             = strText;
                    AddScaleComponent(ABtnLabel_Yellow);
                }break;
            
            case eRaidType.eFailReward:
                {
                    ABtnLabel_Yellow.SetActive(true);

                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(215);
                    ABtnLabel_Yellow.GetComponentInChildren<UISlicedSprite>().color  = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().color         = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().text          = strText;
                    AddScaleComponent(ABtnLabel_Yellow);
                }break;


            case eRaidType.eSuccess:
                {
                    ABtnLabel_Yellow.SetActive(true);

                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(216);
                    ABtnLabel_Yellow.GetComponentInChildren<UISlicedSprite>().color      = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().text              = strText;
                    DetachScaleComponent(ABtnLabel_Yellow);
                }break;
                
            case eRaidType.eFail:
                {
                    ABtnLabel_Yellow.SetActive(true);

                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(224);
                    ABtnLabel_Yellow.GetComponentInChildren<UISlicedSprite>().color    = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().text            = strText;
                    DetachScaleComponent(ABtnLabel_Yellow);
                }break;

            default:{}break;
        }
        
        SetBaseBtnLabel();
    }

    /// <summary>
    /// Adds a TweenScale only when none exists, so repeated calls for the same button never stack
    /// tweens.
    /// </summary>
    void        AddScaleComponent(GameObject a_kObj)
    {
        TweenScale kTween = a_kObj.GetComponent<TweenScale>();
        if (kTween == null)
        {
            a_kObj.AddComponent("TweenScale");
        }
    }
    
    /// <summary>
    /// Destroy takes effect only after the current frame's update, so the component can still be
    /// found until then.
    /// </summary>
    void        DetachScaleComponent(GameObject a_kObj)
    {
        TweenScale kTween = a_kObj.GetComponent<TweenScale>();
        if (kTween != null)
        {
            Destroy(kTween);
        }
    }

	/// <summary>
	/// Rewrites the countdown text on whichever button the raid type uses, replacing "1%" with the
	/// formatted remaining time. It is called on each tick, on resume and from SetBaseBtn. Types
	/// without a case keep their current text.
	/// </summary>
	public	void		SetBaseBtnLabel()
	{
        string   strText = string.Empty;

        switch (m_kData.m_eRaidType)
        {
            case eRaidType.eRecruitment:
                {
                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(226);
                    strText = strText.Replace("1%", GetRemainTimeToString());
                    ABtnLabel_Blue.GetComponentInChildren<UILabel>().text = strText;
                }break;
            
            case eRaidType.eJoin:
                {

                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(197);
                    strText = strText.Replace("1%", GetRemainTimeToString());
                    ABtnLabel_Blue.GetComponentInChildren<UILabel>().text = strText;
                }break;

            case eRaidType.eJoinOk:
                {
                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(210);
                    strText = strText.Replace("1%", GetRemainTimeToString());
                    ABtnLabel_Blue.GetComponentInChildren<UILabel>().text = strText;
                }break;

            case eRaidType.eSuccessReward:
                {
                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(214);
                    strText = strText.Replace("1%", GetRemainTimeToString());
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().text = strText;
                }break;

            case eRaidType.eFailReward:
                {
                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(215);
                    strText = strText.Replace("1%", GetRemainTimeToString());
                    ABtnLabel_Yellow.GetComponentInChildren<UILabel>().text = strText;
                }break;

            case eRaidType.ePlay:
            case eRaidType.eMyPlay:
                {
                    strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(212);
                    strText = strText.Replace("1%", GetRemainTimeToString());
                    ABtnLabel_Red.GetComponentInChildren<UILabel>().text = strText;
                }break;

            default: { } break;
        }
	}

    /// <summary>
    /// Formats m_iRemainTime as hh:mm:ss with two-digit fields. Example: 3725 gives hour 1 with 125
    /// left over; 125 % 60 = 5 goes into the seconds slot and 125 / 60 = 2 into the minutes slot,
    /// giving "01:02:05". Hours above 99 print with more digits, since "00" only sets a minimum
    /// width.
    /// </summary>
    string GetRemainTimeToString()
    {
        string strText = string.Empty;

        int iHour  = (int)((float)m_iRemainTime / 3600f);
        int iSecond = m_iRemainTime;
        if (iHour > 0)
        {
            // Only whole hours are removed, which leaves a value below 3600 for non-negative
            // input.
            iSecond -= (iHour * 3600);
        }

        int iMin = (int)((float)iSecond % 60);

        iSecond /= 60;

        string  strHour    = iHour.ToString("00");
        string  strMin    = iSecond.ToString("00");
        string  strSec     = iMin.ToString("00");

        strText = strHour + ":" + strMin + ":" + strSec;
        return strText;
    }

	/// <summary>
	/// Fills the host-only section shown for eCreat: the reward icon, background and label by
	/// reward kind, then member limits, playing time and sign-up time. Default (item) rewards pick
	/// an icon atlas from the equip type: 4 or 5 use the pet atlas, 0 the weapon atlas, 7 the base
	/// atlas, and any other value the armor atlas.
	/// </summary>
	void		SetCreatInfo()
	{
        if (m_kData.m_eHostRewardIconType == eRewardIconType.eDefault)
        {
			if (( m_kData.m_iHostRewardEquipType == 4 ) || ( m_kData.m_iHostRewardEquipType == 5 ))
			{
				AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load( "Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if (m_kData.m_iHostRewardEquipType == 0) // 아이템이 무기일 경우 (무기 0번 타입)
			{
				AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load( "Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if (m_kData.m_iHostRewardEquipType == 7)
			{
				AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load( "Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else  // 그외 방어구들
			{
				AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load( "Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}

            AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().spriteName				= m_kData.m_kHostRewardIconName;
            AImg_HostRewardIconBG.GetComponentInChildren<UISlicedSprite>().spriteName				= AfGlobalData.Instance.	m_kUtility.GetIconBGName(m_kData.m_iHostRewardEquipType, m_kData.m_iHostRewardElement);
            AImg_HostRewardIconElement.SetActive(true);
            AImg_HostRewardIconElement.GetComponentInChildren<UISlicedSprite>().spriteName			= AfGlobalData.Instance.	m_kUtility.GetAttributeIconName(m_kData.m_iHostRewardElement);

            // The label is the item name, a space, word 19, then the item level as digits.
            string strTitle = m_kData.m_kHostRewardItemName + " ";
            strTitle += AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(19);
            strTitle += m_kData.m_iHostRewardItemLv.ToString();
            Label_HostReward.GetComponentInChildren<UILabel>().text                                 = strTitle;            
        }
        else if (m_kData.m_eHostRewardIconType == eRewardIconType.eEvolutionStone)
        {
            AImg_HostRewardIconElement.SetActive(false);

			AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load( "Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
            AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().spriteName                 = m_kData.m_kHostRewardIconName;
            AImg_HostRewardIconBG.GetComponentInChildren<UISlicedSprite>().spriteName               = AfGlobalData.Instance.m_kUtility.GetStoneIconBGName(m_kData.m_iHostRewardGrade);
            AImg_HostRewardIconBG.GetComponentInChildren<UISlicedSprite>().spriteName               = AfGlobalData.Instance.m_kUtility.GetIconBG2Name(0);

            Label_HostReward.GetComponentInChildren<UILabel>().text                                 = m_kData.m_kHostRewardItemName;

        }
        else
        {
            AImg_HostRewardIconElement.SetActive(false);

			AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load( "Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
            AImg_HostRewardIcon.GetComponentInChildren<UISlicedSprite>().spriteName                 = AfGlobalData.Instance.m_kUtility.GetRewardIconName(m_kData.m_eHostRewardIconType);
            AImg_HostRewardIconBG.GetComponentInChildren<UISlicedSprite>().spriteName               = "item_general_BOX";

            // Only coin, jewel and friend point have word ids here. Any other currency type leaves
            // strText empty, so the label ends up blank after Replace.
            string  strText = string.Empty;

            switch (m_kData.m_eHostRewardIconType)
            {
                case eRewardIconType.eCoin:
                    {
                        strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(163);
                    }break;

                case eRewardIconType.eJewel:
                    {
                        strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(164);
                    }break;

                case eRewardIconType.eFriendPoint:
                    {
                        strText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(165);
                    }break;
            }

            strText = strText.Replace("1%", m_kData.m_iHostRewardCount.ToString ());
            Label_HostReward.GetComponentInChildren<UILabel>().text                                 = strText;
        }


        // The minimum and maximum member counts fill "1%" and "2%".
        string strUserLimit = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(198);
        strUserLimit = strUserLimit.Replace("1%", m_kData.m_iMinUser.ToString());
        strUserLimit = strUserLimit.Replace("2%", m_kData.m_iMaxUser.ToString());
        Label_LimitsCount.GetComponentInChildren<UILabel>().text                             = strUserLimit;

        string strUser = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10114);
        Label_LimitsCount_Desc.GetComponentInChildren<UILabel>().text                = strUser;


        string strPlayingTime = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(200);
        strPlayingTime = strPlayingTime.Replace("1%", m_kData.m_kPlayingTime);
        Label_PlayingTime.GetComponentInChildren<UILabel>().text                             = strPlayingTime;


        string strSignUp = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(199);
        strSignUp = strSignUp.Replace("1%", m_kData.m_kJoinTime);
        Label_SignUpTime.GetComponentInChildren<UILabel>().text                              = strSignUp;
	}

	/// <summary>
	/// Sets only the description text; the NPC image is not touched here.
	/// </summary>
	void		SetNPCInfo()
	{
		Label_NPCDesc.GetComponentInChildren<UILabel>().text = m_kData.m_kNPCDesc;
	}

	/// <summary>
	/// Grows the reward row pool to the data count, hides every row, then shows and fills the first
	/// Count rows. With an empty reward list the method returns before the hide pass, so the rows
	/// and background keep whatever the previous call set.
	/// </summary>
	void		SetRewardListInfo()
	{
		if (m_kData.m_kRewardList.Count < 1)
			return;
		
		int		iListCount = m_kData.m_kRewardList.Count - m_kRewardControlList.Count;
		if (iListCount > 0)
		{
			int			iStartIndex = m_kRewardControlList.Count;
			
			GameObject		kPrefab	= Resources.Load("Prefabs/UI/AfUIControls/AfRaidRewardContol") as GameObject;
			for (int i = 0; i < iListCount; ++i)
			{
				GameObject	kControl = Instantiate(kPrefab) as GameObject;
				
				kControl.transform.parent = RewardList.transform;
				kControl.transform.localScale = Vector3.one;
				kControl.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				// Rows sit in one column at x -160, spaced 110 apart. iStartIndex continues the
				// column across calls: growing from 2 to 4 rows places the new ones at y -220 and
				// -330.
				kControl.transform.localPosition = new Vector3(-160, ((i + iStartIndex) * -110), -6);
				
				m_kRewardControlList.Add(kControl);
			}
		}
		
		for (int i = 0; i < m_kRewardControlList.Count; ++i)
		{
			m_kRewardControlList[i].SetActive(false);
		}
		
		for (int i = 0; i < m_kData.m_kRewardList.Count; ++i)
		{
			m_kRewardControlList[i].SetActive(true);
			
			// A row without an AfRaidRewardControl stays visible but unfilled.
			AfRaidRewardControl kControl = m_kRewardControlList[i].GetComponent<AfRaidRewardControl>();
			if (kControl == null)
				continue;
			
			kControl.SetInfo(m_kData.m_kRewardList[i]);
		}

		// 보상 리스트 갯수에 따른 배경 변경
		UISlicedSprite	kSprite = AImg_RewardBG.GetComponentInChildren<UISlicedSprite>();
		if (kSprite != null)
		{
            // The background grows by 110 per row beyond the first, from 140 for a single row. For
            // example, 3 rewards give 140 + 2 * 110 = 360, applied as the y scale.
            float                               fScale  = 140 + ((m_kData.m_kRewardList.Count - 1) * 110);
            kSprite.gameObject.transform.localScale     = new Vector3(490, fScale, 1);
		}
	}
	
	/// <summary>
	/// Pools participant rows the same way as the reward list, but with no empty-list guard: zero
	/// users hides every row and the header shows 0. Rows sit at y = -90 - 120 * i, so index 2 is
	/// at -330. Each filled row gets OnUser as its icon callback, which forwards the row index to
	/// m_kUserBtn.
	/// </summary>
	void		SetUserListInfo()
	{
		int		iListCount = m_kData.m_kUserList.Count - m_kUserControlList.Count;
		if (iListCount > 0)
		{
			int			iStartIndex = m_kUserControlList.Count;
			
			GameObject		kPrefab	= Resources.Load("Prefabs/UI/AfUIControls/AfRaidUserControl") as GameObject;
			for (int i = 0; i < iListCount; ++i)
			{
				GameObject	kControl = Instantiate (kPrefab) as GameObject;
				
				kControl.transform.parent = UserList.transform;
				kControl.transform.localScale = Vector3.one;
				kControl.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				kControl.transform.localPosition = new Vector3(0, -90 + ((i + iStartIndex) * -120), -6);
				
				m_kUserControlList.Add(kControl);
			}
		}
		
		for (int i = 0; i < m_kUserControlList.Count; ++i)
		{
			m_kUserControlList[i].SetActive(false);
		}
		
		for (int i = 0; i < m_kData.m_kUserList.Count; ++i)
		{
			m_kUserControlList[i].SetActive(true);

			AfRaidUserControl   kControl = m_kUserControlList[i].GetComponent<AfRaidUserControl>();
			if (kControl == null)
				continue;

			kControl.SetInfo(m_kData.m_kUserList[i]);
            kControl.SetIconDelegate(OnUser);            
		}

        // The header shows the current user count against m_iMaxUser through "1%" and "2%".
        string strUser = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(209);
        strUser = strUser.Replace("1%", m_kData.m_kUserList.Count.ToString ());
        strUser = strUser.Replace("2%", m_kData.m_iMaxUser.ToString ());
        AImgLabel_UserListBG.GetComponentInChildren<UILabel>().text = strUser;
	}

    /// <summary>
    /// Places the section below the reward list, moving it down 110 for each reward beyond the
    /// first to match the row spacing. Example: eCreat with 3 rewards puts Creat at y = -540 - 220
    /// = -760. The fallback layout puts the reward list lower, at -735, leaving room for the NPC
    /// tip above it.
    /// </summary>
    void UpdatePos()
    {
        if (m_kData.m_eRaidType == eRaidType.eCreat)
        {
            RewardList.transform.localPosition  = new Vector3(0, -455, -4);

            Vector3     kScale  = Vector3.zero;
            kScale.y            = -540 + ((m_kData.m_kRewardList.Count - 1) * -110);
            kScale.z            = -4;
            Creat.transform.localPosition       = kScale;
        }
        else if (m_kData.m_eRaidType == eRaidType.eJoin ||
                 m_kData.m_eRaidType == eRaidType.eJoinOk ||
                 m_kData.m_eRaidType == eRaidType.eRecruitment ||
                 m_kData.m_eRaidType == eRaidType.ePlay ||
                 m_kData.m_eRaidType == eRaidType.eMyPlay)
        {
            RewardList.transform.localPosition  = new Vector3(0, -455, -4);

            Vector3     kScale  = Vector3.zero;
            kScale.y            = -560 + ((m_kData.m_kRewardList.Count - 1) * -110);
            kScale.z            = -4;
            UserList.transform.localPosition    = kScale;
        }
        else
        {
            RewardList.transform.localPosition  = new Vector3(0, -735, -4);

            Vector3     kScale  = Vector3.zero;
            kScale.y            = -830 + ((m_kData.m_kRewardList.Count - 1) * -110);
            kScale.z            = -4;
            UserList.transform.localPosition    = kScale;
        }
    }
	
	/// <summary>
	/// Calls SetUp and then SetLabel again, so the texts are refreshed even after setup has run. It
	/// starts both tween groups, records the show direction, and blocks input and the lobby button
	/// until OnFinishedAniGroup.
	/// </summary>
	public	void		ShowAni()
	{
		SetUp ();
		SetLabel ();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		m_bShowAni = true;
		m_bPlayAni = true;


		AfGlobalData.Instance.SetActiveLobbyBtn (false);
	}
	
	/// <summary>
	/// Starts both groups with PlayAni(false) and records the hide direction. Input stays blocked
	/// and the lobby button stays off until the tweens report completion.
	/// </summary>
	public	void		HideAni()
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		m_bShowAni = false;
		m_bPlayAni = true;

		AfGlobalData.Instance.SetActiveLobbyBtn (false);
	}
	
	/// <summary>
	/// Clears the playing flag, turns the lobby button back on, and fires the show or hide callback
	/// according to the last direction. Nothing in this class calls it.
	/// </summary>
	void	OnFinishedAniGroup()
	{
        m_bPlayAni = false;

		AfGlobalData.Instance.SetActiveLobbyBtn (true);

		if (m_bShowAni)
		{
			if (m_kShowAni != null)
				m_kShowAni();
		}
		else
		{
			if (m_kHideAni != null)
				m_kHideAni();
		}
	}
	
	/// <summary>
	/// Ignores the press while the back button is hidden or a tween is playing. This matters for
	/// the global Android back route, which reaches this method whatever is on screen. The sound
	/// plays even when no callback is set.
	/// </summary>
	void	OnBackBtn()
	{
		if (ABtn_Back.activeSelf == false)
			return;

        if (m_bPlayAni)
            return;

		if (m_kBackBtn != null)
			m_kBackBtn();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);
	}

    /// <summary>
    /// Forwards a press of the coloured action button to m_kBaseBtn unless a tween is playing.
    /// </summary>
    void OnBase()
    {
        if (m_bPlayAni)
            return;

        if (m_kBaseBtn != null)
            m_kBaseBtn();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
    }

    /// <summary>
    /// Receives the row index from a user row's icon callback and passes it on unchanged.
    /// </summary>
    void OnUser(int a_iIndex)
    {
        if (m_bPlayAni)
            return;

        if (m_kUserBtn != null)
            m_kUserBtn(a_iIndex);

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
    }

    /// <summary>
    /// Forwards the jewel button press, which SetInfo makes visible only for eMyPlay.
    /// </summary>
    void OnUseJewel()
    {
        if (m_bPlayAni)
            return;

        if (m_kUseJewel != null)
            m_kUseJewel();

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
    }

    /// <summary>
    /// Corrects the countdown for wall-clock time spent paused. Unity passes true on pause and
    /// false on resume; the m_bFocusOut checks ignore repeated calls. Handling is skipped in
    /// tutorial mode and for eCreat, eSuccess and eFail, which run no countdown.
    /// </summary>
    void    OnApplicationPause(bool a_bFouseOut)
    {
		if (m_bTutorial)
		{
			return ;
		}

        if (m_kData.m_eRaidType == eRaidType.eCreat ||
            m_kData.m_eRaidType == eRaidType.eSuccess ||
            m_kData.m_eRaidType == eRaidType.eFail)
        {
            return;
        }

        if (a_bFouseOut)
        {
            if (m_bFocusOut == a_bFouseOut)
                return;

            m_PauseTime     = System.DateTime.Now;
            m_bFocusOut     = a_bFouseOut;
        }
        else
        {
            if (m_bFocusOut == a_bFouseOut)
                return;

            // Sums the day, hour, minute and second parts of the elapsed time and drops fractions.
            // For example, 1 day 2 h 3 min 4.7 s gives 86400 + 7200 + 180 + 4 = 93784 seconds. If
            // the clock went backwards, every part is negative and skipped, so nothing is
            // subtracted.
            System.DateTime kNow = System.DateTime.Now;
            System.TimeSpan timeDiff = kNow.Subtract(m_PauseTime);
            int iSubTime = 0;
            if (timeDiff.Seconds > 0)
            {
                iSubTime += timeDiff.Seconds;
            }
            if (timeDiff.Minutes > 0)
            {
                iSubTime += timeDiff.Minutes * 60;
            }

            if (timeDiff.Hours > 0)
            {
                iSubTime += timeDiff.Hours * 60 * 60;
            }

            if (timeDiff.Days > 0)
            {
                iSubTime += timeDiff.Days * 60 * 60 * 24;
            }

            m_iRemainTime -= iSubTime;

            // The old chain is stopped before any restart, so a resume never leaves two ticks per
            // second. When the time has run out, no new chain is started.
            StopCoroutine("UpdateRemainTime");
            if (m_iRemainTime < 0)
            {
                m_iRemainTime = 0;
                SetBaseBtnLabel();
            }
            else
            {
                SetBaseBtnLabel();
                StartCoroutine("UpdateRemainTime");
            }

            m_bFocusOut = a_bFouseOut;
        }
    }

	/// <summary>
	/// Passing true makes OnApplicationPause ignore pause and resume until this is called again
	/// with false.
	/// </summary>
	public	void	SetTutorial(bool a_bTutorial)
	{
		m_bTutorial	= a_bTutorial;
	}
}
