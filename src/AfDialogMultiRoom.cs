/*
 * Builds the multiplayer room screen: a title, an element icon, a room code, one row per joined
 * user and animated placeholder rows for empty seats. The owner registers callbacks through the
 * *Delegates methods and then fills the rows with ResetUserInfo, SetMultiUserInfo and the
 * Play*InfoAni methods. ShowAni and HideAni start both panel tweens and set m_bShowAni and
 * m_bPlayAni. FinishedHideAni reads those flags to pick the show or hide callback and to start the
 * dot-cycling text on empty seats. While m_bPlayAni is true, every button handler returns early.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AfDialogMultiRoom : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnFuncIndex(int a_iIndex);

	public GameObject AniGroup1;					// 애니 그룹

	public GameObject ABtn_Back;					// 뒤 로 가 기 버튼
	public GameObject AImgLabel_Title;				// 타이틀 레이블
	public GameObject AImg_Element;					// 속성 아이콘

	public GameObject AniGroup2;					// 애니 그룹

	public GameObject ABtnLabel_Start;				// 시작 버튼
	public GameObject ABtnLabel_Out;				// 나가기 버튼 (방장)
	public GameObject ABtnLabel_SoloOut;			// 나가기 버튼 (방장 아님)
	public GameObject Label_Code;					// 코드 레이블
	public GameObject Label_Desc;					// 설명 레이블
	/// <summary>
	/// Row 0 is never hidden by ResetUserInfo and never animated by PlayUserInfoAni. Each row from
	/// 1 upward pairs with the placeholder at m_kNotUserList[index - 1].
	/// </summary>
	public List<GameObject> m_kUserList = new List<GameObject>(); // 유저리스트
    public List<GameObject> m_kNotUserList = new List<GameObject>(); // 미참가석 리스트

    /// <summary>
    /// Public switch that every button handler checks alongside m_bPlayAni, so outside code can
    /// mute all buttons without touching the animation state.
    /// </summary>
    public bool m_bBtnAtive = true;

	private BtnFunc m_kShowAniDelegate;				// 보여주기 콜백
	private BtnFunc m_kHideAniDelegate;				// 숨기기 콜백

	private BtnFunc m_kBackBtnDelegate;				// 뒤로가기 버튼
	private BtnFunc m_kOutBtnDelegate;				// 나가기 버튼
	private BtnFunc m_kStartBtnDelegate;			// 출격!!! 버튼
	private BtnFuncIndex m_kIconDelegate;			// 유저 아이콘 버튼

	/// <summary>
	/// Direction of the latest ShowAni or HideAni request; FinishedHideAni uses it to choose which
	/// callback to run.
	/// </summary>
	private bool m_bShowAni;
	/// <summary>
	/// Set by ShowAni and HideAni and cleared only in FinishedHideAni, so buttons stay inert for
	/// the whole tween.
	/// </summary>
	private bool m_bPlayAni;

	/// <summary>
	/// Number of dots appended to the empty-seat text; UpdataNotUserText cycles it 0, 1, 2, 3, 4,
	/// 0.
	/// </summary>
	private int	m_iCount;
	private int m_iCode;
	//==============================================================================================//
	//=============================================셋업=============================================//
	//==============================================================================================//
	public void SetUp()
	{
		// Setup runs once per dialog instance; m_bSetUp is inherited from AfDialog.
		if (m_bSetUp == true)
			return;

		SetLabel();

		m_bSetUp = true;
	}

	private void SetLabel()
	{
		// 미참가자 칸
		for (int i = 0; i < m_kNotUserList.Count; i++)
		{
			string kText = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10271);
			// Every placeholder gets the waiting text and starts hidden; ResetUserInfo is what
			// makes the placeholders visible again.
			SetObjLabel(m_kNotUserList[i], kText);
			m_kNotUserList[i].SetActive(false);
		}

		// 나가기 레이블
		string kOutText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(280);
		string kStartText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(279);

		// 코드
		string kCodeText = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(299);

		// 설명
		string kDescText = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10290);

		SetObjLabel(ABtnLabel_Start, kStartText);
		SetObjLabel(ABtnLabel_Out, kOutText);
		SetObjLabel(ABtnLabel_SoloOut, kOutText);
		SetObjLabel(Label_Desc, kDescText);
	}

	//==============================================================================================//
	//============================================델리게이트=========================================//
	//==============================================================================================//
	public void ShowAniDelegates(BtnFunc a_kDelegate)
	{
		m_kShowAniDelegate = a_kDelegate;
	}

	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}

	public void BackBtnDelegates(BtnFunc a_kDelegate)
	{
		// This is a plain assignment, so it replaces any back-key handler registered before. The
		// dialog that calls this last owns the back key.
		AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;

		m_kBackBtnDelegate = a_kDelegate;
	}

	public void OutBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kOutBtnDelegate = a_kDelegate;
	}

	public void StartBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kStartBtnDelegate = a_kDelegate;
	}

	public void IconBtnDelegates(BtnFuncIndex a_kDelegate)
	{
		m_kIconDelegate = a_kDelegate;
	}

	//==============================================================================================//
	//=============================================함수=============================================//
	//==============================================================================================//

	// User 리셋
	public void ResetUserInfo()
	{
		// Starts at 1 so that row 0 stays visible while every other user row is hidden.
		for(int i=1;i<m_kUserList.Count;i++)
		{
			m_kUserList[i].SetActive(false);
		}

		for (int i = 0; i < m_kNotUserList.Count; i++)
		{
			m_kNotUserList[i].SetActive(true);
		}
	}

	// 보이기 애니
	public void ShowAni()
	{
		m_bShowAni = true;
		m_bPlayAni = true;
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
	}

	// 숨기기 애니
	public void HideAni()
	{
		
		m_bShowAni = false;
		m_bPlayAni = true;

		// Any exception from starting the tweens is swallowed after the flags are already set.
		try
		{
			AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
			AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}
		catch
		{
		}

	}

	// 마스터 세팅
	public void SetMaster(bool a_bMaster)
	{
		// The owner sees Start and Out; everyone else sees only SoloOut. Both exit buttons were
		// given the same label in SetLabel.
		ABtnLabel_Start.SetActive(a_bMaster);
		ABtnLabel_Out.SetActive(a_bMaster);
		ABtnLabel_SoloOut.SetActive(!a_bMaster);
	}

	// 속성 세팅
	public void SetElement(string kIconName)
	{
		AImg_Element.GetComponentInChildren<UISlicedSprite>().spriteName = kIconName;
	}
	
	// 멀티 방 타이틀 세팅
	public void SetTitleName(string a_kTitle)
	{
		AImgLabel_Title.GetComponentInChildren<UILabel>().text = a_kTitle;
	}
	
	// 코드 세팅
	public void SetCode(int a_iCode)
	{
		m_iCode = a_iCode;
		Label_Code.GetComponentInChildren<UILabel>().text = a_iCode.ToString();
	}

	// 유저정보 등록
	public void SetMultiUserInfo(int a_iIndex, AfMultiUserInfoInfo a_kInfo)
	{
		// An index past the end of the row list is ignored rather than throwing.
		if (m_kUserList.Count <= a_iIndex)
			return;

		(m_kUserList[a_iIndex] as GameObject).SetActive(true);
		AfMultiUserBtnControl kControl = (m_kUserList[a_iIndex] as GameObject).GetComponent<AfMultiUserBtnControl>();
		// Clicks go through OnUserIconBtn so the animation and m_bBtnAtive gates apply. SetIndex
		// makes the click report this row's index.
		kControl.SetIconBtnDelegates(OnUserIconBtn);
		kControl.SetIndex(a_iIndex);

		//유저 영웅 정보
		kControl.SetIcon(
				a_kInfo.m_kWeponIconName,
				a_kInfo.m_kWeponIconBGName,
				0,
				0,
				a_kInfo.m_iWeponAttribute,
				a_kInfo.m_iWeponLv,
				a_kInfo.m_iWeponPlusCount);

		kControl.SetIcon(
				a_kInfo.m_kHeadIconName,
				a_kInfo.m_kHeadIconBGName,
				1,
				0,
				0,
				a_kInfo.m_iHeadLv,
				a_kInfo.m_iHeadPlusCount);

		kControl.SetIcon(
				a_kInfo.m_kBodyIconName,
				a_kInfo.m_kBodyIconBGName,
				2,
				0,
				0,
				a_kInfo.m_iBodyLv,
				a_kInfo.m_iBodyPlusCount);

		kControl.SetIcon(
				a_kInfo.m_kPantsIconName,
				a_kInfo.m_kPantsIconBGName,
				3,
				0,
				0,
				a_kInfo.m_iPantsLv,
				a_kInfo.m_iPantsPlusCount);

		kControl.SetIcon(
				a_kInfo.m_kPetIconName,
				a_kInfo.m_kPetIconBGName,
				4,
				0,
				a_kInfo.m_iPetAttribute,
				a_kInfo.m_iPetLv,
				a_kInfo.m_iPetPlusCount);

		kControl.SetUserName(
				a_kInfo.m_kUserName);

		kControl.SetUserLv(
				a_kInfo.m_iUserLv);

		kControl.SetHp(
				a_kInfo.m_iHp);

		kControl.SetAttack(
				a_kInfo.m_iAttack);

		// Hides the placeholder for this seat; for example, a user placed at index 2 hides
		// m_kNotUserList[1]. Row 0 has no placeholder.
		if (a_iIndex > 0)
			m_kNotUserList[a_iIndex - 1].SetActive(false);
	}

	public void PlayUserInfoAni(bool a_bShow, int a_iIndex)
	{
		if (m_kUserList.Count <= a_iIndex)
			return;

		// Row 0 is skipped, so it never slides in or out with the other user rows.
		if (a_iIndex == 0)
			return;

		(m_kUserList[a_iIndex] as GameObject).SetActive(true);
		(m_kUserList[a_iIndex] as GameObject).GetComponent<AfTweenPosAniControl>().Reset();
		(m_kUserList[a_iIndex] as GameObject).GetComponent<AfTweenPosAniControl>().PlayAni(a_bShow);
	}

	public void PlayNotUserInfoAni(bool a_bShow, int a_iIndex)
	{
		if (m_kNotUserList.Count <= a_iIndex)
			return;

		(m_kNotUserList[a_iIndex] as GameObject).SetActive(true);
		(m_kNotUserList[a_iIndex] as GameObject).GetComponent<AfTweenPosAniControl>().Reset();
		(m_kNotUserList[a_iIndex] as GameObject).GetComponent<AfTweenPosAniControl>().PlayAni(a_bShow);
	}

	/// <summary>
	/// Once a second, appends m_iCount dots to the text of each visible placeholder, then schedules
	/// itself again. With m_iCount = 2 the label shows the waiting text followed by "..".
	/// </summary>
	IEnumerator UpdataNotUserText()
	{
		yield return new WaitForSeconds(1.0f);

		for (int i = 0; i < m_kNotUserList.Count; i++)
		{
			if (m_kNotUserList[i].gameObject.activeSelf == true)
			{
				string kMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10271);

				// The text is rebuilt from the table string on every pass, so the dots never pile
				// up across ticks.
				for (int j = 0; j < m_iCount; j++)
				{
					kMsg = string.Format("{0}{1}", kMsg, ".");
				}

				m_kNotUserList[i].GetComponentInChildren<UILabel>().text = kMsg;
			}
		}

		m_iCount++;

		if (m_iCount > 4)
			m_iCount = 0;

		// Chains a new coroutine instead of looping, so the cycle ends only when StopAllCoroutines
		// runs in FinishedHideAni.
		StartCoroutine(UpdataNotUserText());
	}

	//==============================================================================================//
	//==============================================콜백============================================//
	//==============================================================================================//

	// 숨기기 끝
	private void FinishedHideAni()
	{
		// Stops any running dot loop first, so at most one UpdataNotUserText chain exists after a
		// show finishes.
		StopAllCoroutines();

		m_bPlayAni = false;
		AfGlobalData.Instance.SetActiveLobbyBtn(true);

		// After a show the callback runs and the dot animation starts; after a hide only the hide
		// callback runs, and the dots stay stopped.
		if (m_bShowAni == true)
		{
			// 보여주기 애니메이션 끝날 때 부른다.
			if (m_kShowAniDelegate != null)
				m_kShowAniDelegate();

			StartCoroutine(UpdataNotUserText());
		}
		else
		{
			// 숨기기 애니메이션 끝날 때 부른다.
			if (m_kHideAniDelegate != null)
				m_kHideAniDelegate();
		}
	}

	//==============================================================================================//
	//===========================================버튼 콜백==========================================//
	//==============================================================================================//
	private void OnBackBtn()
	{
		// This handler is also the back-key handler set in BackBtnDelegates. This check makes the
		// back key do nothing while the on-screen back button is hidden.
		if (!ABtn_Back.activeSelf)
			return;

		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kBackBtnDelegate != null)
			m_kBackBtnDelegate();

		// The sound plays even when no back delegate is registered, as long as the gates pass.
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick);
	}

	private void OnOutBtn()
	{
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kOutBtnDelegate != null)
			m_kOutBtnDelegate();

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}

	private void OnStartBtn()
	{
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kStartBtnDelegate != null)
			m_kStartBtnDelegate();

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}

	private void OnUserIconBtn(int a_iIndex)
	{
		if (m_bPlayAni == true)
			return;

		if (m_bBtnAtive == false)
			return;

		if (m_kIconDelegate != null)
			m_kIconDelegate(a_iIndex);

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
}
