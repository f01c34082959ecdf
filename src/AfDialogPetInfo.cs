/*
 * Shows a pet's details in an NGUI dialog: name, level, grade images, element icon, three stat
 * rows, two skill slots, friendliness and cost, plus one action button picked by context. SetUp
 * must run first. It gathers the serialized objects into indexed lists and loads the localized
 * button captions. After that, callers fill fields with the Set and Show methods, register
 * per-button callbacks through the Deletes methods, and open or close the dialog with either the
 * alpha or the position animation. While an animation runs, m_bPlayAni makes every click handler
 * return early. FinishedShowAni clears that flag, re-enables the lobby buttons and calls the show
 * or hide callback.
 */
using UnityEngine;
using System.Collections.Generic;


public class AfDialogPetInfo : AfDialog
{
	// Delegate
	public delegate void BtnFunc();

	// 버튼 타입
	public enum eBtnType
	{
		/// <summary>
		/// Each value makes ShowBtnType leave exactly one action button visible; eNormal selects
		/// the OK button.
		/// </summary>
		eNormal,	// 보통
		eEquip,		// 장착용
		eLike,		// 친구 펫 리스트 - 좋아요
		eUnLike,	// 친구 펫 리스트 - 좋아요 해제
		eRaidCreate,	// 레이드 생성 펫 리스트
		eRaidJoin,	// 레이드에 참가 펫 리스트
	}

	// Dialog
	public AfDialogPetZoom m_kDialogPetZoom;

	// Character
	public GameObject AniGroup1;
	/// <summary>
	/// OnBackBtnClick checks this object's activeSelf, so hiding it also silences the Android back
	/// key once BackBtnDeletes has routed that key here.
	/// </summary>
	public GameObject ABtn_Back;
	public GameObject AImgLabel_Title;

	public GameObject AniGroup2;
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject AImg_BG3;
	public GameObject AImg_BG4;
	public GameObject ABtnLabel_Equip;
	public GameObject ABtnLabel_Like;
	public GameObject ABtnLabel_UnLike;
	public GameObject ABtnLabel_OK;
	/// <summary>
	/// ShowBtnType never touches this button; only SetActiveFriendPlayerInfoBtn shows or hides it.
	/// </summary>
	public GameObject ABtnLabel_PlayerInfo;
	public GameObject ABtnLabel_RaidCreate;
	public GameObject ABtnLabel_RaidJoin;
	/// <summary>
	/// SetUp collects these six in order, so SetGrade can switch on the first N of them.
	/// </summary>
	public GameObject AImg_Grade0;
	public GameObject AImg_Grade1;
	public GameObject AImg_Grade2;
	public GameObject AImg_Grade3;
	public GameObject AImg_Grade4;
	public GameObject AImg_Grade5;
	public GameObject AImg_Element;
	public GameObject AImg_Master;
	public GameObject RanderImg_Pet;
	public GameObject AImgLabel_MaxLv;
	public GameObject AImgLabel_Cost;
	public GameObject Label_Desc;
	public GameObject Label_Exp;
	public GameObject Label_Lv;
	public GameObject Label_Name;
	public GameObject Label_NotSkill_1;
	public GameObject Label_NotSkill_2;
	public GameObject Label_PlusCount;
	public GameObject Label_Skill_1;
	public GameObject Label_Skill_2;
	public GameObject Label_SkillDesc_1;
	public GameObject Label_SkillDesc_2;
	public GameObject Label_SkillMaxLv_1;
	public GameObject Label_SkillMaxLv_2;
	/// <summary>
	/// Shared by SetProgressBarExp, ShowProgressBarExp and ShowMaxLv, so the last of these calls
	/// decides whether the bar is visible.
	/// </summary>
	public GameObject PorgressBar_Exp;
	public GameObject ProgressBar_Skill_1;
	public GameObject ProgressBar_Skill_2;
	public GameObject BaseValus;
	public GameObject Label_Valus0;
	public GameObject Label_Valus1;
	public GameObject Label_Valus2;
	public GameObject Label_ValusName0;
	public GameObject Label_ValusName1;
	public GameObject Label_ValusName2;
	public GameObject Label_FriendlyLv;
	public GameObject PorgressBar_Friendly;
	public GameObject Label_FriendlyCount;
	/// <summary>
	/// Each ShowAlphaAni or ShowPositionAni call puts the current background texture on this
	/// object's MeshRenderer material.
	/// </summary>
	public GameObject m_kShadowGuad;

	// Delegate
	bool m_bShowAlphaAni = false;
	/// <summary>
	/// Together with m_bShowAlphaAni, records whether the last animation started in each mode was a
	/// show (true) or a hide (false); FinishedShowAni reads both flags to pick the callback.
	/// </summary>
	bool m_bShowPositionAni = false;
	/// <summary>
	/// Set by every Show and Hide animation call and cleared only in FinishedShowAni; while it is
	/// true, all click handlers ignore input, including closing.
	/// </summary>
	bool m_bPlayAni = false;
	BtnFunc m_kShowAniDelegate;
	BtnFunc m_kHideAniDelegate;
	BtnFunc m_kBackDelegate;
	BtnFunc m_kEquipDelegate;
	BtnFunc m_kOkDelegate;
	BtnFunc m_kLikeDelegate;
	BtnFunc m_kUnLikeDelegate;
	BtnFunc m_kRaidCreatDelegate;
	BtnFunc m_kRaidJoinDelegate;
	BtnFunc m_kPlayerInfoDelegate;

	/// <summary>
	/// These lists stay empty until SetUp runs. Until then SetValue and SetSkillInfo do nothing,
	/// and SetGrade with a positive count throws.
	/// </summary>
	List<GameObject> m_kValusList = new List<GameObject>();
	List<GameObject> m_kValusNameList = new List<GameObject>();
	List<GameObject> m_kGradeList = new List<GameObject>();
	/// <summary>
	/// The five skill lists run in parallel, with index 0 for the first skill and 1 for the second.
	/// The Show methods index them without bounds checks.
	/// </summary>
	List<GameObject> m_kSkillLabelList = new List<GameObject>();
	List<GameObject> m_kSkillDescLabelList = new List<GameObject>();
	List<GameObject> m_kSkillProgressBarList = new List<GameObject>();
	List<GameObject> m_kSkillMaxLvList = new List<GameObject>();
	List<GameObject> m_kSkillNotList = new List<GameObject>();

	/// <summary>
	/// Cached by SetName and SetGrade so that OnPetZoomBtn can pass the same name and grade to the
	/// zoom dialog.
	/// </summary>
	string m_kName = string.Empty;
	int m_iGrade;

	#region SetUp
	// SetUp
	public void SetUp()
	{
		// m_bSetUp is set only at the end; without this guard every call would append the same
		// objects to the lists again and reload the captions.
		if(m_bSetUp) return;

		m_kGradeList.Add(AImg_Grade0);
		m_kGradeList.Add(AImg_Grade1);
		m_kGradeList.Add(AImg_Grade2);
		m_kGradeList.Add(AImg_Grade3);
		m_kGradeList.Add(AImg_Grade4);
		m_kGradeList.Add(AImg_Grade5);

		m_kValusList.Add(Label_Valus0);
		m_kValusList.Add(Label_Valus1);
		m_kValusList.Add(Label_Valus2);

		m_kValusNameList.Add(Label_ValusName0);
		m_kValusNameList.Add(Label_ValusName1);
		m_kValusNameList.Add(Label_ValusName2);

		m_kSkillNotList.Add(Label_NotSkill_1);
		m_kSkillNotList.Add(Label_NotSkill_2);

		m_kSkillLabelList.Add(Label_Skill_1);
		m_kSkillLabelList.Add(Label_Skill_2);

		m_kSkillDescLabelList.Add(Label_SkillDesc_1);
		m_kSkillDescLabelList.Add(Label_SkillDesc_2);

		m_kSkillMaxLvList.Add(Label_SkillMaxLv_1);
		m_kSkillMaxLvList.Add(Label_SkillMaxLv_2);

		m_kSkillProgressBarList.Add(ProgressBar_Skill_1);
		m_kSkillProgressBarList.Add(ProgressBar_Skill_2);

		SetLabel();

		m_bSetUp = true;
	}

	/// <summary>
	/// The numeric arguments are keys into the global word and string tables; the text they return
	/// becomes the fixed captions of the buttons, the MAX labels and the no-skill labels.
	/// </summary>
	void SetLabel()
	{
		// 장착, 확인, 좋아요, 해제, 레이드, 펫 정보(친구꺼)
		string kEquip = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(267);
		string kOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
		string kLike = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(170);
		string kUnlike = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(171);
		string kRaidCreat = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(187);
		string kRaidJoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(188);
		string kFriendInfo = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(258);

		// 장착, 확인, 좋아요, 해제, 레이드, 펫 정보(친구꺼)
		SetObjLabel(ABtnLabel_Equip, kEquip);
		SetObjLabel(ABtnLabel_OK, kOk);
		SetObjLabel(ABtnLabel_Like, kLike);
		SetObjLabel(ABtnLabel_UnLike, kUnlike);
		SetObjLabel(ABtnLabel_RaidCreate, kRaidCreat);
		SetObjLabel(ABtnLabel_RaidJoin, kRaidJoin);
		SetObjLabel(ABtnLabel_PlayerInfo, kFriendInfo);

		string kMaxLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10030);
		SetObjLabel(AImgLabel_MaxLv, kMaxLv);
		// One MAX text serves the main level label and both skill slots.
		SetObjLabel(Label_SkillMaxLv_1, kMaxLv);
		SetObjLabel(Label_SkillMaxLv_2, kMaxLv);

		string kNotSkill = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10108);
		SetObjLabel(Label_NotSkill_1, kNotSkill);
		SetObjLabel(Label_NotSkill_2, kNotSkill);
	}

	void Start()
	{
		// The zoom sub-dialog starts hidden and is shown only through OnPetZoomBtn.
		if(null != m_kDialogPetZoom)
			m_kDialogPetZoom.SetActive(false);
	}
	#endregion


	#region SetDelegate
	public void FinishedShowAniDeletes(BtnFunc a_kDelegate)
	{
		m_kShowAniDelegate = a_kDelegate;
	}

	public void FinishedHideAniDeletes(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}

	public void BackBtnDeletes(BtnFunc a_kDelegate)
	{
		// Also points the global Android back-key delegate at OnBackBtnClick, replacing any
		// handler stored there, so the hardware key takes the same path as the on-screen back
		// button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtnClick;
		m_kBackDelegate = a_kDelegate;
	}

	public void EquipBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kEquipDelegate = a_kDelegate;
	}

	public void LikeBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kLikeDelegate = a_kDelegate;
	}

	public void UnLikeBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kUnLikeDelegate = a_kDelegate;
	}

	public void RaidCreatBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kRaidCreatDelegate = a_kDelegate;
	}

	public void RaidJoinBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kRaidJoinDelegate = a_kDelegate;
	}

	public void OkBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kOkDelegate = a_kDelegate;
	}

	public void PlayerInfoBtnDeletes(BtnFunc a_kDelegate)
	{
		m_kPlayerInfoDelegate = a_kDelegate;
	}
	#endregion


	#region INIT_BG
	// 백그라운드 변경
	void ChangeShadowGuadBG()
	{
		// The texture is picked by the global background type and fetched from the shared
		// resources.
		Texture2D texture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.GetBgTexture( MonoSingletonPersistent<AfGlobalData>.Instance.GetBGType() );
		m_kShadowGuad.gameObject.GetComponent<MeshRenderer>().material.mainTexture = texture;
	}
	#endregion


	#region DialogAniSetting
	// 다이얼로그 알파값 애니매이션으로 시작
	public void ShowAlphaAni()
	{
		// Both groups go back to zero, so an offset left by the position animation does not carry
		// into alpha mode.
		AniGroup1.transform.localPosition = Vector3.zero;
		AniGroup2.transform.localPosition = Vector3.zero;

		ChangeShadowGuadBG();
		ResetDialogAni();
		PlayDialogAni(true);

		m_bShowAlphaAni = true;
		m_bPlayAni = true;
		// The lobby buttons stay disabled until FinishedShowAni turns them back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void HideAlphaAni()
	{
		PlayDialogAni(false);

		m_bShowAlphaAni = false;
		// The flag is raised on hide as well, so buttons are also locked while the dialog closes.
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void ResetAlphaAni()
	{
		ResetDialogAni();
	}

	// 다이얼로그 포지션 애니매이션으로 시작
	public void ShowPositionAni()
	{
		// Position mode forces full panel alpha instead of fading the panel in.
		gameObject.GetComponent<UIPanel>().alpha = 1;
		ChangeShadowGuadBG();

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

		m_bShowPositionAni = true;
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void HidePositionAni()
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);

		m_bShowPositionAni = false;
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void ResetPositionAni()
	{
		AniGroup1.GetComponent<UITweener>().Reset();
		AniGroup2.GetComponent<UITweener>().Reset();
	}

	/// <summary>
	/// If either show flag is still true, the show callback runs; otherwise the hide callback runs.
	/// Either way the click lock is released and the lobby buttons come back first.
	/// </summary>
	void FinishedShowAni()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		if(m_bShowAlphaAni || m_bShowPositionAni)
		{
			if(null != m_kShowAniDelegate)
				m_kShowAniDelegate();
		}
		else
		{
			if(null != m_kHideAniDelegate)
				m_kHideAniDelegate();
		}
	}
	#endregion


	#region SetLabel
	public void SetTitle(string a_ktitle)
	{
		// The title is optional: a missing object or UILabel makes this a no-op.
		if(null == AImgLabel_Title) return;

		UILabel uiLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if(null == uiLabel) return;

		uiLabel.text = a_ktitle;
	}

	public void SetActiveFriendPlayerInfoBtn(bool a_bActive)
	{
		ABtnLabel_PlayerInfo.SetActive(a_bActive);
	}

	// 마스터인가요?
	public void ShowMatser(bool a_bShow)
	{
		AImg_Master.SetActive(a_bShow);

		Vector3 kPos = Label_Name.transform.localPosition;
		// With the master icon shown, the name moves from x -230 to -193, 37 units to the right.
		kPos.x = a_bShow ? -193 : -230;
		Label_Name.transform.localPosition = kPos;
	}

	// 속성 아이콘 설정
	public void SetElement(int a_iAttributeType)
	{
		if(null == AImg_Element) return;
		UISlicedSprite uiSprite = AImg_Element.GetComponentInChildren<UISlicedSprite>();
		if(null == uiSprite) return;

		// The sprite name for the attribute type comes from the global utility.
		string resName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);

		uiSprite.spriteName = resName;
	}

	// 애완동물 이름 설정
	public void SetName(string a_kPetName, int a_iPlusCount = 0)
	{
		if(null == Label_Name) return;
		UILabel uiLabel = Label_Name.GetComponentInChildren<UILabel>();
		if(null == uiLabel) return;

		m_kName = a_kPetName;

		// A positive count appends a yellow NGUI-colored suffix, for example "Name" with 3 becomes
		// "Name [ffff00]+3"; zero or a negative count shows the plain name.
		if(0 < a_iPlusCount)
		{
			// + 기호 곱하기
			uiLabel.text = string.Format("{0} [ffff00]+{1}", a_kPetName, a_iPlusCount.ToString());
		}
		else
		{
			uiLabel.text = a_kPetName;
		}
	}

	// 애완동물 레벨 설정
	public void SetLv(int a_iCurrLv, int a_iMaxLv)
	{
		if(null == Label_Lv) return;
		UILabel uiLabel = Label_Lv.GetComponentInChildren<UILabel>();
		if(null == uiLabel) return;

		// The level template holds the placeholders "1%" and "2%", replaced by the current and max
		// level; a template such as "Lv.1%/2%" with 5 and 30 gives "Lv.5/30".
		string kLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60);
		kLv = kLv.Replace("1%", a_iCurrLv.ToString());
		kLv = kLv.Replace("2%", a_iMaxLv.ToString());

		uiLabel.text = kLv;
	}

	public void SetGrade(int a_iCount)
	{
		// All six images are hidden, then the first a_iCount are shown. A count of 0 or below
		// shows none, and a count above the list size throws. m_iGrade keeps the raw count.
		for(int i = 0; i < m_kGradeList.Count; ++i)
		{
			m_kGradeList[i].SetActive(false);
		}

		for(int  i = 0; i < a_iCount; ++i)
		{
			m_kGradeList[i].SetActive(true);
		}

		m_iGrade = a_iCount;
	}

	// 다음레벨업 경험치 남은 양 표시
	public void SetNextLvUpExp(int a_iExp)
	{
		if(null == Label_Exp) return;

		// Turns the label back on, undoing HideNextLvUpExp or ShowMaxLv(true).
		Label_Exp.SetActive(true);

		UILabel uiLabel = Label_Exp.GetComponentInChildren<UILabel>();
		if(null == uiLabel) return;

		// The text is the table word, a space, then the number, for example the word followed by "
		// 1500".
		string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(77);
		kTemp += " ";
		kTemp += a_iExp.ToString();

		uiLabel.text = kTemp;
	}

	// 다음레벨업 경험치 남은 양 표시하지 않기
	public void HideNextLvUpExp()
	{
		Label_Exp.SetActive(false);
	}

	// PorgressBar에 경험치 표시
	public void SetProgressBarExp(float a_fRatio)
	{
		if(null == PorgressBar_Exp) return;
		PorgressBar_Exp.SetActive(true);

		UISlider uiSlider = PorgressBar_Exp.GetComponentInChildren<UISlider>();
		if(null == uiSlider) return;

		// Zero or a negative ratio becomes 0.001. Values above 1 are not clamped here, unlike the
		// skill and friendliness bars.
		if(0.0f >= a_fRatio)
		{
			a_fRatio = 0.001f;
		}

		uiSlider.sliderValue = a_fRatio;
	}

	// PorgressBar에 경험치 표시 여부
	public void ShowProgressBarExp(bool a_bShow)
	{
		PorgressBar_Exp.SetActive(a_bShow);
	}

	// 가격
	public void SetCost(int a_iCost)
	{
		if(null == AImgLabel_Cost) return;
		string kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(232);
		// "1%" becomes an NGUI blue color tag, and the cost is appended after the template, so the
		// text from the tag onward, including the number, is blue.
		kTemp = kTemp.Replace("1%", "[0090ff]");
		kTemp += a_iCost.ToString();

		AImgLabel_Cost.GetComponentInChildren<UILabel>().text = kTemp;
	}

	// 맥스레벨 표시
	public void ShowMaxLv(bool a_bShow)
	{
		// true hides the experience bar and label and shows the MAX label; false does the reverse.
		PorgressBar_Exp.SetActive(!a_bShow);
		Label_Exp.SetActive(!a_bShow);
		AImgLabel_MaxLv.SetActive(a_bShow);
	}


	// 펫 상세 정보 -------------------------------------------------------
	// 수치 정보
	public void SetValue(int a_iIndex, string a_kName, int a_iValue, string a_kPlusValus = null)
	{
		// The value and the name are handled separately: an index outside the list or a null entry
		// skips only that half. A missing UILabel on the value object returns from the whole
		// method, so the name is then left unset.
		if(m_kValusList.Count > a_iIndex && null != m_kValusList[a_iIndex])
		{
			m_kValusList[a_iIndex].SetActive(true);
			UILabel uiLabel = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
			if(null == uiLabel) return;

			// A null or empty suffix shows the bare number; otherwise, for example, 120 and "+15"
			// give "120[ffff00]+15".
			if(string.IsNullOrEmpty(a_kPlusValus))
			{
				// 기본
				uiLabel.text = a_iValue.ToString();
			}
			else
			{
				// 증가
				uiLabel.text = string.Format("{0}[ffff00]{1}", a_iValue.ToString(), a_kPlusValus);
			}
		}

		if(m_kValusNameList.Count > a_iIndex && null != m_kValusNameList[a_iIndex])
		{
			UILabel uiLabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
			if(null == uiLabel) return;
			uiLabel.text = a_kName;
		}
	}

	// 설명 텍스트
	public void SetPetDesc(string a_kDesc)
	{
		if(null == Label_Desc) return;
		UILabel uiLabel = Label_Desc.GetComponentInChildren<UILabel>();
		if(null == uiLabel) return;
		uiLabel.text = a_kDesc;
	}
	// --------------------------------------------------------------------

	// 스킬 정보
	public void SetSkillInfo(int a_iIndex, string a_kName, int a_iLv, int a_iMaxLv, string a_kDesc)
	{
		// Only the name and description lists are bounds-checked; an index past either returns
		// silently, and a negative index throws.
		if(m_kSkillLabelList.Count <= a_iIndex || m_kSkillDescLabelList.Count <= a_iIndex) return;

		m_kSkillLabelList[a_iIndex].SetActive(true);
		m_kSkillDescLabelList[a_iIndex].SetActive(true);

		// Builds "name [ level ]" with the same "1%"/"2%" template that SetLv uses, for example
		// "Fire [ Lv.2/5 ]".
		string kName = a_kName;
		kName += " [ ";

		string kLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60);
		kLv = kLv.Replace("1%", a_iLv.ToString());
		kLv = kLv.Replace("2%", a_iMaxLv.ToString());
		kName += kLv;

		kName += " ]";

		m_kSkillLabelList[a_iIndex].GetComponentInChildren<UILabel>().text = kName;
		m_kSkillDescLabelList[a_iIndex].GetComponentInChildren<UILabel>().text = a_kDesc;
	}

	//  스킬 프로그래스 바 설정
	public void SetSkillProgressBar(int a_iIndex, float a_fRatio)
	{
		if(m_kSkillProgressBarList.Count <= a_iIndex) return;

		// The ratio is clamped to the range (0, 1]: above 1 becomes 1, and zero or below becomes
		// 0.00001.
		if( a_fRatio > 1.0f) a_fRatio = 1.0f;
		if(0.0f >= a_fRatio) a_fRatio = 0.00001f;

		m_kSkillProgressBarList[a_iIndex].SetActive(true);
		m_kSkillProgressBarList[a_iIndex].GetComponentInChildren<UISlider>().sliderValue = a_fRatio;
	}

	// 상세 스킬 - MAX 활성화
	public void ShowSkillMaxLv(int a_iIndex, bool a_bShow)
	{
		// No bounds check: after SetUp only 0 and 1 are valid.
		m_kSkillMaxLvList[a_iIndex].SetActive(a_bShow);
	}

	// 스킬 프로그래스 바
	public void ShowSkillProgressBar(int a_iIndex, bool a_bShow)
	{
		m_kSkillProgressBarList[a_iIndex].SetActive(a_bShow);
	}

	public void ShowNotSkill(int a_iIndex, bool a_bShow)
	{
		// true replaces the whole slot with the no-skill label. false shows the name, description,
		// bar and MAX label again, so a later ShowSkillMaxLv call decides whether MAX stays
		// visible.
		m_kSkillNotList[a_iIndex].SetActive(a_bShow);
		m_kSkillLabelList[a_iIndex].SetActive(!a_bShow);
		m_kSkillDescLabelList[a_iIndex].SetActive(!a_bShow);
		m_kSkillProgressBarList[a_iIndex].SetActive(!a_bShow);
		m_kSkillMaxLvList[a_iIndex].SetActive(!a_bShow);
	}

	// ------------------------------------------------------
	// 버튼
	// 허락 "OK" 일반 타입
	public void ShowBtnType(eBtnType a_eType)
	{
		// Every action button is hidden first, so exactly one remains visible after the switch;
		// the player-info button is left as it was.
		ABtnLabel_Equip.SetActive(false);
		ABtnLabel_Like.SetActive(false);
		ABtnLabel_UnLike.SetActive(false);
		ABtnLabel_OK.SetActive(false);
		ABtnLabel_RaidCreate.SetActive(false);
		ABtnLabel_RaidJoin.SetActive(false);

		switch(a_eType)
		{
			case eBtnType.eNormal:
			{
				ABtnLabel_OK.SetActive(true);
			}
			break;

			case eBtnType.eEquip:
			{
				ABtnLabel_Equip.SetActive(true);
			}
			break;

			case eBtnType.eLike:
			{
				ABtnLabel_Like.SetActive(true);
			}
			break;

			case eBtnType.eUnLike:
			{
				ABtnLabel_UnLike.SetActive(true);
			}
			break;

			case eBtnType.eRaidCreate:
			{
				ABtnLabel_RaidCreate.SetActive(true);
			}
			break;

			case eBtnType.eRaidJoin:
			{
				ABtnLabel_RaidJoin.SetActive(true);
			}
			break;
		}
	}

	// ------------------------------------------------------
	// 친밀도, ProgressBar 표시
	public void SetFriendly(string a_kLv, float a_fRatio, string a_kFriendCount, bool a_bFriend = false)
	{
		if(null != Label_FriendlyLv)
		{
			// With a_bFriend the label reads the friendliness word plus a_kLv and the bar is
			// hidden; otherwise the label is the word alone and the bar shows the ratio and count.
			string kFriendly = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(261);

			// 펫정보 및 친구 선택에서 보여줄 표기
			if(a_bFriend)
			{
				Label_FriendlyLv.GetComponentInChildren<UILabel>().text = string.Format("{0} {1}", kFriendly, a_kLv);
			}
			// 아이템샵
			else
			{
				Label_FriendlyLv.GetComponentInChildren<UILabel>().text = kFriendly;
			}
		}

		if(null != PorgressBar_Friendly)
		{
			// The same (0, 1] clamp as the skill bars.
			if( a_fRatio > 1.0f) a_fRatio = 1.0f;
			if(0.0f >= a_fRatio) a_fRatio = 0.00001f;

			PorgressBar_Friendly.SetActive(!a_bFriend);

			// 아이템샵
			if(!a_bFriend)
			{
				PorgressBar_Friendly.GetComponentInChildren<UISlider>().sliderValue = a_fRatio;
				// Unlike the level label and the bar, the count label is not null-checked.
				Label_FriendlyCount.GetComponentInChildren<UILabel>().text = a_kFriendCount;
			}
		}
	}
	#endregion

	#region BtnCallBack
	// - BackBtn -------------------------
	void OnBackBtnClick()
	{
		// The hardware back key also arrives here, so it too is ignored while the back button is
		// hidden or an animation runs.
		if(!ABtn_Back.activeSelf) return;
		if(m_bPlayAni) return;
		
		if(null != m_kBackDelegate)
			m_kBackDelegate();

		// The sound plays after the callback, and only when neither early return was taken.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false);
	}

	// 확인 버튼
	void OnOkBtnClick()
	{
		if(m_bPlayAni) return;
		
		if(null != m_kOkDelegate)
			m_kOkDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	// 장착 버튼
	void OnEquipBtnClick()
	{
		if(m_bPlayAni) return;

		if(null != m_kEquipDelegate)
			m_kEquipDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	// 좋아요 버튼
	void OnLikeBtnClick()
	{
		if(m_bPlayAni) return;

		if(null != m_kLikeDelegate)
			m_kLikeDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	// 좋아요 해제 버튼
	void OnUnLikeBtnClick()
	{
		if(m_bPlayAni) return;

		if(null != m_kUnLikeDelegate)
			m_kUnLikeDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	// 레이드 생성 버튼
	void OnRaidCreatBtnClick()
	{
		if(m_bPlayAni) return;

		if(null != m_kRaidCreatDelegate)
			m_kRaidCreatDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	// 레이드 참가 버튼
	void OnRaidJoinBtnClick()
	{
		if(m_bPlayAni) return;

		if(null != m_kRaidJoinDelegate)
			m_kRaidJoinDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}
	
	// 플레이어 정보
	void OnPlayerInfoBtnClick()
	{
		if(m_bPlayAni) return;

		if(null != m_kPlayerInfoDelegate)
			m_kPlayerInfoDelegate();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	// 애완동물 줌 다이얼로그
	void OnPetZoomBtn()
	{
		// Does nothing during an animation or when no zoom dialog is assigned.
		if(m_bPlayAni) return;
		if(null == m_kDialogPetZoom) return;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);

		// Global input is blocked before the zoom dialog is activated. The dialog is activated
		// before its SetUp runs, then receives the cached name and grade before its animation
		// starts.
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);
		m_kDialogPetZoom.SetActive(true);
		m_kDialogPetZoom.SetUp();
		m_kDialogPetZoom.SetName(m_kName);
		m_kDialogPetZoom.SetGrade(m_iGrade);
		m_kDialogPetZoom.ShowAni();
	}
	#endregion
}
