/*
 * Provides a room-code entry dialog with OK and Cancel buttons and a button to create a room.
 * SetUp fills every label once, and ShowAni calls it first, so showing the dialog is enough to set
 * it up. OK sends the edit box's current label text to the registered string callback. Cancel is
 * also bound to the back key through BackBtnDelegates. After a hide animation, FinishedHideAni
 * clears m_bPlayAni and runs the hide callback.
 */
using UnityEngine;

public class AfDialogMultiRoomSearch : AfDialog
{
	public delegate void Func();
	public delegate void FuncString(string a_kText);

	public GameObject AniGroup1;					// 애니 그룹

	public GameObject ABtn_Back;					// 뒤 로 가 기 버튼
	public GameObject AImgLabel_Title;				// 타이틀 레이블
	
	public GameObject AniGroup2;					// 애니 그룹
	
	public GameObject ABtnLabel_Ok;					// 확인 버튼
	public GameObject ABtnLabel_Cancel;				// 취소 버튼
	public GameObject Label_Title;					// 코드 입력 레이블
	public GameObject EditBox;						// 입력창

	public GameObject ABtnLabel_Create;				// 방개설 버튼

	private Func m_kHideAniDelegate;					// 숨기기 콜백

	private Func m_kBackBtnDelegate;					// 뒤로가기 버튼
	private Func m_kCreateBtnDelegate;				// 방개설
	private FuncString m_kOkDelegate;				// 확인

	private bool m_bShowAni;
	/// <summary>
	/// True from ShowAni or HideAni until FinishedHideAni, so every button handler ignores input
	/// during the tween.
	/// </summary>
	private bool m_bPlayAni;

	//===========================================================
	//									셋업
	//===========================================================
	public void SetUp()
	{
		if (m_bSetUp == true)
			return;

		SetLabel();

		m_bSetUp = true;
	}

	private void SetLabel()
	{
		// 확인버튼 레이블
		string kOkbText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(262);
		SetObjLabel(ABtnLabel_Ok,kOkbText);
		
		// 취소버튼 레이블
		string kOutText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(57);
		SetObjLabel(ABtnLabel_Cancel,kOutText);


		// 방개설 레이블
		string kCreateText = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(272);
		SetObjLabel(ABtnLabel_Create, kCreateText);

		// 코드입력 레이블
		string kCodeText1 = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10273);
		SetObjLabel(Label_Title,kCodeText1);

		// 타이틀 레이블
		string kCodeText2 = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(273);
		SetObjLabel(AImgLabel_Title, kCodeText2);

	}

	//===========================================================
	//						델리게이트
	//===========================================================
	public void HideAniDelegates(Func a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}

	public void BackBtnDelegates(Func a_kDelegate)
	{
		// Binds the back key to OnCancelBtn rather than to a separate handler, so the key and the
		// Cancel button run the same path. The assignment replaces any earlier back-key handler.
		AfGlobalData.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;

		m_kBackBtnDelegate = a_kDelegate;
	}

	public void CreateBtnDelegates(Func a_kDelegate)
	{
		m_kCreateBtnDelegate = a_kDelegate;
	}

	public void OkBtnDelegates(FuncString a_kDelegate)
	{
		m_kOkDelegate = a_kDelegate;
	}

	//=============================================
	//			함수
	//=============================================
	public void SetEditBoxText(string kText)
	{
		EditBox.GetComponentInChildren<UILabel>().text = kText;
	}

	// 보이기 애니
	public void ShowAni()
	{
		// SetUp is idempotent, so calling it on every show fills the labels only the first time.
		SetUp();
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
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
	}

	//=============================================
	//			버튼
	//=============================================
	private void OnOkBtn()
	{
		if (m_bPlayAni == true)
			return;

		// Unlike the room dialogs, these handlers play the click sound before calling the
		// delegate.
		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);		

		if(m_kOkDelegate != null)
		{
			// Reads the text shown in the edit box's label at the moment of the click and passes
			// it on unchanged.
			string kText = EditBox.GetComponentInChildren<UILabel>().text;
			m_kOkDelegate(kText);
		}
	}

	private void OnCancelBtn()
	{
		// The back key does nothing while the back button is hidden.
		if (!ABtn_Back.activeSelf)
			return;

		if (m_bPlayAni == true)
			return;

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);

		if (m_kBackBtnDelegate != null)
			m_kBackBtnDelegate();
	}

	private void OnCreateBtn()
	{
		if (m_bPlayAni == true)
			return;

		AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);

		if (m_kCreateBtnDelegate != null)
			m_kCreateBtnDelegate();
	}

	//===========================================================
	//						콜백 함수
	//===========================================================
	private void FinishedHideAni()
	{
		m_bPlayAni = false;

		if (m_bShowAni == false)
		{
			// 숨기기 애니메이션 끝날 때 부른다.
			if (m_kHideAniDelegate != null)
				m_kHideAniDelegate();
		}
	}
}
