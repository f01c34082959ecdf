using UnityEngine;

/// <summary>
/// 사용자 인터페이스 인벤토리 다이얼로그 - 배경
/// </summary>
public class AfDialogInventoryBG : AfDialog
{
	#region Public Method - Inspector
	public GameObject Img_BG;				// Img_BG

	public GameObject AniGroup1;			// AFTweenPosAniControl

	public GameObject ABtn_Back;			// Btn_Inven_Back

	public GameObject AImgLabel_Title;		// Img_ToggleTitle
	#endregion

	#region Private Method - Member
	private GameObject ShowAniTarget = null;
	private GameObject HideAniTarget = null;
	private GameObject BackBtnTarget = null;
	
	private bool m_bShowTitleAni = false;

	private string ShowAniFunctionName = string.Empty;
	private string HideAniFunctionName = string.Empty;
	private string BackBtnFunctionName = string.Empty;
	#endregion

	#region Public Method - Title
	/// <summary>
	/// 타이틀을 보여준다.
	/// </summary>
	public void ShowTitle()
	{
		if(AniGroup1 == null)
		{
			return;
		}

		// This only toggles the object, without playing the title tween, so neither the show nor
		// the hide callback fires.
		AniGroup1.SetActive(true);
	}
	
	/// <summary>
	/// 타이틀을 숨긴다.
	/// </summary>
	public void HideTitle()
	{
		if(AniGroup1 == null)
		{
			return;
		}
		
		AniGroup1.SetActive(false);
	}
	#endregion

	#region Publibc Method - Delegates
	/// <summary>
	/// Show 애니매이션이 끝난후 호출을 받을 딜리게이트
	/// </summary>
	public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowAniTarget = a_kTarget;
		ShowAniFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// Hide 애니매이션이 끝난후 호출을 받을 딜리게이트
	/// </summary>
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 뒤로 가기
	/// </summary>
	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}
	#endregion

	#region Publibc Method - Set
	/// <summary>
	/// 타이틀 이름 세팅
	/// </summary>
	public void SetTitleName(string a_kTitle)
	{
		if(AImgLabel_Title == null)
		{
			return;
		}

		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{
			return;
		}

		kLabel.text = a_kTitle;
	}
	#endregion

	#region Public Method - Ani
	/// <summary>
	/// 타이틀 애니매이션 실행
	/// </summary>
	public void PlayTitleAni(bool a_bStart)
	{
		if(AniGroup1 == null)
		{
			return;
		}

		PlayControlAni(AniGroup1, a_bStart);

		// The last direction passed here decides which callback OnFinishedTitleAni sends.
		m_bShowTitleAni = a_bStart;
	}

	/// <summary>
	/// tween이 끝났을때 호출된다.
	/// </summary>
	private void OnFinishedTitleAni()
	{
		// A show callback is sent when the last PlayTitleAni was true; otherwise the hide callback
		// is sent.
		if(m_bShowTitleAni == true)
		{
			if(ShowAniTarget != null && string.IsNullOrEmpty(ShowAniFunctionName) == false)
			{
				ShowAniTarget.SendMessage(ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if(HideAniTarget != null && string.IsNullOrEmpty(HideAniFunctionName) == false)
			{
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion

	#region Private Method - Button
	/// <summary>
	/// 뒤로 가기 버튼
	/// </summary>
	private void OnBackBtn()
	{
		// This panel does not check animation state before forwarding the back press.
		if(BackBtnTarget != null && string.IsNullOrEmpty(BackBtnFunctionName) == false)
		{
			BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
