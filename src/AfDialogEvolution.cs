/*
 * Fills and animates an item evolution panel. The upper group holds the title and back button. The
 * lower group shows the base item with its stats and grade marks, up to five material slots, the
 * resulting item with its stats and two skill lines, and the coin cost. SetUp must run once before
 * the setters, because it copies the inspector objects into the index lists that the setters and
 * ResetDialog walk. Callers register target object and method name pairs, and the click handlers
 * and FinishedAniGroup2 forward to them with SendMessage. m_bPlayAni locks every button while a
 * tween runs and is released only in FinishedAniGroup2.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogEvolution : AfDialog
{
    public GameObject AniGroup1; //상단 애니메이션 풀 그룹
    public GameObject ABtn_Back; // 상단 뒤로가기 버튼 라벨
    public GameObject AImgLabel_Title; // 상단 타이틀 라벨
	
    public GameObject AniGroup2; // 하단 애니메이션 풀 그룹

	public GameObject ABtnLabel_Evolution; //하단 진화 버튼 라벨
	public GameObject AImg_BG1; //하단 반짝이 아이템정보부분 BG1
	public GameObject AImg_BG2; //하단 반짝이 아이템정보부분 BG2

	public GameObject AImg_BG3; //하단 아이템 칸 채워진것
	public GameObject AImg_BG4; //하단 아이템 칸 비어있는것

	public GameObject AImg_Grade0; //하단 등급
	public GameObject AImg_Grade1;
	public GameObject AImg_Grade2;
	public GameObject AImg_Grade3;
	public GameObject AImg_Grade4;
	public GameObject AImg_Grade5;

	public GameObject AImg_EvolutionItemIcon; //하단 아이템 진화 아이콘
	public GameObject AImg_MaterialItemIcon0; //하단 아이템 강화 재료 아이콘
	public GameObject AImg_MaterialItemIcon1; //하단 아이템 강화 재료 아이콘
	public GameObject AImg_MaterialItemIcon2; //하단 아이템 강화 재료 아이콘
	public GameObject AImg_MaterialItemIcon3; //하단 아이템 강화 재료 아이콘
	public GameObject AImg_MaterialItemIcon4; //하단 아이템 강화 재료 아이콘

	public GameObject AImgLabel_BaseItemIcon; // 하단 아이템 아이콘
	public GameObject Label_BaseItemName; //하단 베이스 아이템 이름
	public GameObject Label_MaterialTitle; //하단 강화 재료 타이틀
	public GameObject Label_NeedCoin; //하단 필요 코인
	public GameObject Label_NeedCoinName;  //하단 필요 코인 타이틀
	public GameObject Label_RewardTitle; //하단 진화시 주어지는 아이템 이름
	public GameObject Label_SkillName_1;  //하단 스킬이름
	public GameObject Label_SkillName_2;  //하단 스킬이름

	
    public GameObject Label_Valus0; //하단 베이스아이템 강화수치0
    public GameObject Label_Valus1; //하단 베이스아이템 강화수치1
    public GameObject Label_Valus2; //하단 베이스아이템 강화수치2

    public GameObject Label_ValusName0; //하단 베이스아이템 강화수치타이틀0
    public GameObject Label_ValusName1; //하단 베이스아이템 강화수치타이틀1
    public GameObject Label_ValusName2; //하단 베이스아이템 강화수치타이틀2


	public GameObject Label_EvolutionValus0; //하단 진화아이템 강화수치0
	public GameObject Label_EvolutionValus1; //하단 진화아이템 강화수치1
	public GameObject Label_EvolutionValus2; //하단 진화아이템 강화수치2
	public GameObject Label_EvolutionValusName0; //하단 진화아이템 강화수치타이틀0
	public GameObject Label_EvolutionValusName1; //하단 진화아이템 강화수치타이틀1
	public GameObject Label_EvolutionValusName2; //하단 진화아이템 강화수치타이틀2

    /// <summary>
    /// Set true by both StartAni and EndAni and cleared only in FinishedAniGroup2; while it is
    /// true, all three click handlers return without sound or message.
    /// </summary>
    bool m_bPlayAni = false;
	/// <summary>
	/// Holds the direction last passed to the lower group's tween, so FinishedAniGroup2 can tell a
	/// finished hide (false) from a finished show.
	/// </summary>
	bool m_bStartAniGroup2 = false;


	/// <summary>
	/// Each target pairs with the function name below it; a handler sends only when its target is
	/// non-null and its name is non-empty, so clearing either one silences that button.
	/// </summary>
	GameObject HideAniTarget = null;
	GameObject BackBtnTarget = null;
	GameObject EvolutionBtnTarget = null;
	GameObject EvolutionMateriaBtnTarget = null;
	string HideAniFunctionName = string.Empty;
	string BackBtnFunctionName = string.Empty;
	string EvolutionBtnFunctionName = string.Empty;
	string EvolutionMateriaBtnFunctionName = string.Empty;

	/// <summary>
	/// These lists stay empty until SetUp fills them in inspector order, so index 0 maps to the
	/// field ending in 0, 1 to the field ending in 1, and so on.
	/// </summary>
	List<GameObject> m_kValusList = new List<GameObject>();
	List<GameObject> m_kValusNameList = new List<GameObject>();
	List<GameObject> m_kSkillLabelList = new List<GameObject>();

	List<GameObject> m_kEvolutionValusList = new List<GameObject>();
	List<GameObject> m_kEvolutionValusNameList = new List<GameObject>();
	
	List<GameObject> m_kGradeList = new List<GameObject>();
	List<GameObject> m_kMateriaIconList = new List<GameObject>();

	public void SetUp()
	{
		// The m_bSetUp guard stops a second call from appending the same objects again, which
		// would double the list counts that the loops and bounds checks rely on.
		if (m_bSetUp == true)
			return;

		m_kGradeList.Add(AImg_Grade0);
		m_kGradeList.Add(AImg_Grade1);
		m_kGradeList.Add(AImg_Grade2);
		m_kGradeList.Add(AImg_Grade3);
		m_kGradeList.Add(AImg_Grade4);
		m_kGradeList.Add(AImg_Grade5);

		m_kMateriaIconList.Add(AImg_MaterialItemIcon0);
		m_kMateriaIconList.Add(AImg_MaterialItemIcon1);
		m_kMateriaIconList.Add(AImg_MaterialItemIcon2);
		m_kMateriaIconList.Add(AImg_MaterialItemIcon3);
		m_kMateriaIconList.Add(AImg_MaterialItemIcon4);

		m_kEvolutionValusList.Add (Label_EvolutionValus0);
		m_kEvolutionValusList.Add (Label_EvolutionValus1);
		m_kEvolutionValusList.Add (Label_EvolutionValus2);
		m_kEvolutionValusNameList.Add (Label_EvolutionValusName0);
		m_kEvolutionValusNameList.Add (Label_EvolutionValusName1);
		m_kEvolutionValusNameList.Add (Label_EvolutionValusName2);

		m_kSkillLabelList.Add (Label_SkillName_1);
		m_kSkillLabelList.Add (Label_SkillName_2);

		m_kValusList.Add (Label_Valus0);
		m_kValusList.Add (Label_Valus1);
		m_kValusList.Add (Label_Valus2);
		m_kValusNameList.Add (Label_ValusName0);
		m_kValusNameList.Add (Label_ValusName1);
		m_kValusNameList.Add (Label_ValusName2);

        // Static captions are written here once, because they do not depend on the item being
        // shown.
        SetLabel();
        m_bSetUp = true;
	}

    void SetLabel()
    {
        // Each caption is fetched from the shared word table by numeric id and written through the
        // base SetObjLabel.
        string name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(86);
        SetObjLabel(Label_MaterialTitle, name);

        name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(89);
        SetObjLabel(ABtnLabel_Evolution, name);

        name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(88);
        SetObjLabel(Label_NeedCoinName, name);

        name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(90);
        SetObjLabel(AImgLabel_Title, name);
    }
	/// <summary>
	/// Hides all base and evolution stat rows and all material slots, but leaves grade marks,
	/// icons, skill lines and coin text as they are. The setters reactivate only the entries they
	/// fill, so any index not set after a reset stays hidden.
	/// </summary>
	public void ResetDialog()
	{
		for (int nValusLabel = 0; nValusLabel < m_kValusNameList.Count; ++nValusLabel)
			m_kValusNameList[nValusLabel].SetActive(false);

		for (int nValusNameLabel = 0; nValusNameLabel < m_kValusList.Count; ++nValusNameLabel)
			m_kValusList[nValusNameLabel].SetActive(false);

		for (int nValusNameLabel = 0; nValusNameLabel < m_kEvolutionValusList.Count; ++nValusNameLabel)
			m_kEvolutionValusList[nValusNameLabel].SetActive(false);

		for (int nValusNameLabel = 0; nValusNameLabel < m_kEvolutionValusNameList.Count; ++nValusNameLabel)
			m_kEvolutionValusNameList[nValusNameLabel].SetActive(false);

		for (int nValusNameLabel = 0; nValusNameLabel < m_kMateriaIconList.Count; ++nValusNameLabel)
			m_kMateriaIconList[nValusNameLabel].SetActive(false);
	}

	/// <summary>
	/// Writes word 88 into the first UILabel under Label_NeedCoinName, and returns quietly if the
	/// object or the label is missing.
	/// </summary>
	void SetNeedCoinName()
	{
		if (Label_NeedCoinName == null)
			return;
		
		UILabel kUILabel = Label_NeedCoinName.GetComponentInChildren<UILabel>();
		
		if (kUILabel == null)
			return;

		string name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(88);
		kUILabel.text = name;
	}

	/// <summary>
	/// After the lower group finishes a hide, this target receives the message with this dialog as
	/// its argument.
	/// </summary>
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Claims the global Android back key delegate, replacing any previous one, so the hardware
		// key runs OnBackBtnClick under the same guards as the on-screen button.
		SetAndroidBackBtnDelegate();
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}
    public void SetAndroidBackBtnDelegate()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtnClick;
    }
	public void EvolutionBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		EvolutionBtnTarget = a_kTarget;
		EvolutionBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// The registered method receives the slot index, not the dialog. It is sent without
	/// DontRequireReceiver, so Unity reports an error if no receiver method exists.
	/// </summary>
	public void EvolutionMateriaBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		EvolutionMateriaBtnTarget = a_kTarget;
		EvolutionMateriaBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// Builds "name [ level ]", where the level text is word 60 with "1%" replaced by a_iLv and
	/// "2%" by a_iMax. For example, a template such as "Lv.1%/2%" with "Sword", 3 and 10 gives
	/// "Sword [ Lv.3/10 ]".
	/// </summary>
	public void SetBaseItemName(string a_kName, int a_iLv, int a_iMax)
	{
		if (Label_BaseItemName == null)
			return;
		
		UILabel kUILabel = Label_BaseItemName.GetComponentInChildren<UILabel>();
		
		if (kUILabel == null)
			return;

		string name = a_kName + " [ ";
        string str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60); ;
        // "1%" is replaced before "2%"; the inserted values are plain digits, so the first
        // replacement cannot create a new "2%".
        str = str.Replace("1%", a_iLv.ToString() );
        str = str.Replace("2%", a_iMax.ToString() );
        name += str ;
		name += " ]";

		kUILabel.text = name;
	}

	/// <summary>
	/// Hides all six marks, then shows the first a_iGrade of them. A grade of 3 lights Grade0 to
	/// Grade2, and 0 shows none. The list has six entries, so grades 0 to 6 fit it.
	/// </summary>
	public void SetGrade(int a_iGrade)
	{
		for (int i = 0; i < m_kGradeList.Count; ++i) 
		{
			m_kGradeList[i].SetActive(false);
		}
		
		for (int i = 0; i < a_iGrade; ++i) 
		{
			m_kGradeList[i].SetActive(true);
		}
	}
		
	public void SetBaseIcon(int a_iEquipType, int a_iGrade, int a_iAttributeType, int a_iPlusCount, string a_kIconName, string a_kIconBgName)
	{
		if (AImgLabel_BaseItemIcon == null)
			return;
		
		AfUIItemIconControl itemIconControl = AImgLabel_BaseItemIcon.GetComponent<AfUIItemIconControl>();
		if (itemIconControl == null)
			return;

		string plusStr = string.Empty;
		// Only a positive count gets a suffix, so 2 gives "+2", while 0 or a negative count gives
		// empty text.
		if (a_iPlusCount > 0)
		{
			plusStr = "+" + a_iPlusCount.ToString();
		}
		// The empty sixth argument leaves that SetIcon slot blank for the base item icon.
		itemIconControl.SetIcon(a_kIconName, a_kIconBgName, a_iEquipType, a_iGrade, a_iAttributeType, string.Empty, plusStr);
	}


    /// <summary>
    /// Fills one stat row. An index of 3 or more is ignored because both lists hold three entries.
    /// The name and value halves are checked separately, but a missing UILabel on the name returns
    /// from the whole method, so the value half is then not filled. The value text is the two
    /// strings joined, so "120" and "+15" give "120+15".
    /// </summary>
    public void SetBaseValus(int a_iIndex, string a_kValusName, string a_kValus, string a_kPlusValus) 
	{
		if (m_kValusNameList.Count > a_iIndex && m_kValusNameList[a_iIndex] != null)
		{
			m_kValusNameList[a_iIndex].SetActive(true);
			
			UILabel kUILabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
			
			if (kUILabel == null)
				return;
			kUILabel.text = a_kValusName;
		}

		if (m_kValusList.Count > a_iIndex && m_kValusList[a_iIndex] != null)
		{
			m_kValusList[a_iIndex].SetActive(true);
			
			UILabel kUILabel = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
			
			if (kUILabel == null)
				return;
			kUILabel.text = string.Format("{0}{1}", a_kValus, a_kPlusValus);
		}
	}

	/// <summary>
	/// An index beyond the five slots, or a null slot, is ignored. Otherwise the slot is shown and
	/// its direct children are matched by exact name; children with other names are skipped, and a
	/// missing child leaves that part as it was.
	/// </summary>
	public void SetMateriaIcon(int a_iIndex, string a_kIconName, int a_iGrade, int a_iHaveCount, int a_iNeedCount, string a_kName)
	{
		if (m_kMateriaIconList.Count <= a_iIndex) 
		{
			return;
		}
		
		GameObject kTarget = m_kMateriaIconList[a_iIndex];
		if (kTarget == null) 
		{
			return;
		}

		kTarget.SetActive (true);

		for (int nTargetChilds = 0; nTargetChilds < kTarget.transform.childCount; ++nTargetChilds) 
		{
			if(kTarget.transform.GetChild(nTargetChilds).name == "Icon")
			{
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().spriteName = a_kIconName;
			}

			if(kTarget.transform.GetChild(nTargetChilds).name == "IconBG")
			{
				// The frame sprite name comes from the utility's stone background lookup for the
				// given grade.
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetStoneIconBGName(a_iGrade);
			}

			if(kTarget.transform.GetChild(nTargetChilds).name == "Name")
			{
				string strName = string.Empty;

				// Owning fewer than needed colours the name red through an NGUI colour tag; owning
				// enough colours it cyan.
				if(a_iHaveCount < a_iNeedCount)
				{
					strName = "[ff0000]";
				}
				else
				{
					strName = "[00ffff]";
				}
				strName += a_kName;
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UILabel>().text = strName;
			}

			if(kTarget.transform.GetChild(nTargetChilds).name == "CountBG")
			{
				// Uses the same comparison as the text colour (>= versus <), so the tag sprite and
				// the colours always agree.
				if(a_iHaveCount >= a_iNeedCount)
				{
					kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().spriteName = "possession_tag";
				}
				else
				{
					kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().spriteName = "possession_none_tag";
				}
			}

			if(kTarget.transform.GetChild(nTargetChilds).name == "Count")
			{
				string strCount = string.Empty;

				if(a_iHaveCount < a_iNeedCount)
				{
					strCount = "[ff0000]";
				}
				else
				{
					strCount = "[00ffff]";
				}
				// Produces, for example, 2 owned and 5 needed as "[ff0000]2[ffffff]/5": the owned
				// count in the status colour, then a white slash and the required count.
				strCount += a_iHaveCount.ToString();
				strCount += "[ffffff]/";
				strCount += a_iNeedCount.ToString();

				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UILabel>().text = strCount;
			}
		}
	}

	public void SetRewardTitle(string a_kItemName, int a_iLv, int a_iMaxLv)
	{
		if (Label_RewardTitle == null)
            return;
		
		UILabel kUILabel = Label_RewardTitle.GetComponentInChildren<UILabel>();
		
		if (kUILabel == null)
			return;

        // Produces "[" + word 87 + "] " + item name + " [ " + level text + " ]", with the level
        // text built from word 60 as in SetBaseItemName.
        string name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(87);
        name = "[" + name;
        name += "] ";
		name += a_kItemName;
		name += " [ ";
        string str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60); ;
        str = str.Replace("1%", a_iLv.ToString());
        str = str.Replace("2%", a_iMaxLv.ToString());
        name += str;
		name += " ]";

		kUILabel.text = name;
	}

	public void SetEvolutionIcon(bool a_bDoNotKnow, int a_iEquipType, int a_iGrade, int a_iAttributeType, int a_iPlusCount,  string a_kIconName, string a_kIconBgName)
	{
		if (AImg_EvolutionItemIcon == null)
			return;
		
		AfUIItemIconControl itemIconControl = AImg_EvolutionItemIcon.GetComponent<AfUIItemIconControl>();
		if (itemIconControl == null)
			return;
		
		string plusStr = string.Empty;
		if (a_iPlusCount > 0)
		{
			plusStr = "+" + a_iPlusCount.ToString();
		}
		
		// When a_bDoNotKnow is false, the real icon data is ignored and a question-mark sprite is
		// shown with fixed type 1, grade 5, attribute 0 and no background; only the plus text is
		// kept. When it is true, the real icon is shown.
		if (a_bDoNotKnow == false) 
		{
			itemIconControl.SetIcon("i-con_question-mark", string.Empty, 1, 5, 0, string.Empty, plusStr);
		} 
		else 
		{
			itemIconControl.SetIcon (a_kIconName, a_kIconBgName, a_iEquipType, a_iGrade, a_iAttributeType, string.Empty, plusStr);
		}
	}
	
	
    /// <summary>
    /// Unlike SetBaseValus, this has no count check, so SetUp must have run and a_iIndex must be 0
    /// to 2. The same a_bDoNotKnow rule applies: false shows "????" followed by the plus value,
    /// true shows the real value. Both are forced to white.
    /// </summary>
    public void SetEvolutionValus(  int a_iIndex, bool a_bDoNotKnow, string a_kValusName, string a_kValus, string a_kPlusValus)
	{

		if (m_kEvolutionValusNameList [a_iIndex] != null)
		{
			m_kEvolutionValusNameList[a_iIndex].SetActive(true);
			
			UILabel kUILabel = m_kEvolutionValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
			
			if (kUILabel != null)
			{
				kUILabel.text = a_kValusName;
			}
		}
		
		if (m_kEvolutionValusList[a_iIndex] != null)
		{
			m_kEvolutionValusList[a_iIndex].SetActive(true);
			
			UILabel kUILabel = m_kEvolutionValusList[a_iIndex].GetComponentInChildren<UILabel>();
			
			if (kUILabel != null)
			{
				if (a_bDoNotKnow == false)
				{
					kUILabel.text = string.Format("[ffffff]????{0}", a_kPlusValus);

				}
				else
				{
					kUILabel.text = string.Format("[ffffff]{0}{1}", a_kValus, a_kPlusValus);
				}
			}
		}
	}

	/// <summary>
	/// Writes "skill [ level ]" using word 60 as in the other level texts. Only indices 0 and 1
	/// exist; higher ones are ignored.
	/// </summary>
	public void SetSkillName(int a_iIndex, string a_kSkillName, int a_iLv, int a_iMaxLv)
	{
		if (m_kSkillLabelList.Count <= a_iIndex) 
		{
			return;
		}

		UILabel kUILabel = m_kSkillLabelList[a_iIndex].GetComponentInChildren<UILabel>();
		if(kUILabel == null)
		{
			return ;
		}

        string str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60); ;
        str = str.Replace("1%", a_iLv.ToString());
        str = str.Replace("2%", a_iMaxLv.ToString());
        string name = a_kSkillName;
        name += " [ ";
        name += str;
        name += " ]";

		kUILabel.text = name;
	}

	/// <summary>
	/// Shows the no-skill text for a line. It reads the string table by id 10108, not the word
	/// table the other captions use.
	/// </summary>
	public void SetNotSkill(int a_iIndex)
	{
		if (m_kSkillLabelList.Count <= a_iIndex) 
		{
			return;
		}

		UILabel kUILabel = m_kSkillLabelList[a_iIndex].GetComponentInChildren<UILabel>();
		
		if(kUILabel == null)
			return ;

		string name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10108);
		
		kUILabel.text = name;
	}

	public void SetNeedCoin(int a_iCoin)
	{        
        if (Label_NeedCoin == null)
			return;
		
		UILabel kUILabel = Label_NeedCoin.GetComponentInChildren<UILabel>();
		
		if (kUILabel == null)
			return;

        // Appends a space and word 291 after the number, so 1500 becomes "1500 " followed by that
        // word.
        string name = a_iCoin.ToString() + " ";
        string str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(291);
        name += str;
        
        kUILabel.text = name;
	}

    /// <summary>
    /// Plays both groups with true, locks input, and hides the shared lobby buttons until
    /// FinishedAniGroup2 brings them back.
    /// </summary>
    public void StartAni()
    {
        StartAniGroup1 (true);
		StartAniGroup2 (true);
        m_bPlayAni = true;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }

    public void EndAni()
    {
        StartAniGroup1 (false);
		StartAniGroup2 (false);
        // Sets the lock to true here as well, so buttons stay blocked while the panel hides. Only
        // FinishedAniGroup2 releases the lock and the lobby buttons.
        m_bPlayAni = true;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }

    void StartAniGroup1(bool a_bStart)
    {
        // A missing group is skipped quietly; otherwise the flag is passed straight to the group's
        // AfTweenPosAniControl.
        if(AniGroup1 == null)
            return;
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(a_bStart);
    }

    void StartAniGroup2(bool a_bStart)
    {
        if(AniGroup2 == null)
            return;
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(a_bStart);

		// The direction is recorded only after a successful play call, so with AniGroup2 null the
		// flag keeps its previous value.
		m_bStartAniGroup2 = a_bStart;
    }

	/// <summary>
	/// Runs after either direction to unlock input and show the lobby buttons again, but forwards
	/// the hide message only when the last lower-group play was false.
	/// </summary>
	void FinishedAniGroup2()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		if (m_bStartAniGroup2 == false && HideAniTarget != null && string.IsNullOrEmpty (HideAniFunctionName) == false)
		{
			HideAniTarget.SendMessage (HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

	}

	void OnBackBtnClick()
	{
		// The inactive-button check also covers the Android key, which reaches this method even
		// when the on-screen back button is hidden.
		if(ABtn_Back.activeSelf == false)
			return;

		if(m_bPlayAni == true)
			return;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);

		if (BackBtnTarget != null && string.IsNullOrEmpty (BackBtnFunctionName) == false) 
		{
			BackBtnTarget.SendMessage (BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Unlike the back handler, this one does not check whether the button object is active; only
	/// the animation lock gates it.
	/// </summary>
	void OnEvolutionBtnClick()
	{
		if(m_bPlayAni == true)
			return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);

		if (EvolutionBtnTarget != null && string.IsNullOrEmpty (EvolutionBtnFunctionName) == false) 
		{
			EvolutionBtnTarget.SendMessage (EvolutionBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnEvolutionMateriaBtnClick(int a_iIndex)
	{
		if(m_bPlayAni == true)
			return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);

		if (EvolutionMateriaBtnTarget != null && string.IsNullOrEmpty (EvolutionMateriaBtnFunctionName) == false) 
		{
			EvolutionMateriaBtnTarget.SendMessage (EvolutionMateriaBtnFunctionName, a_iIndex);
		}
	}
}
