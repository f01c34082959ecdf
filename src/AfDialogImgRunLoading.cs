/*
 * Shows a loading dialog whose progress bar can be set directly or animated in increments, with a
 * running image and a percent label that follow the slider value. Init registers the UI objects
 * and hooks the slider's change event, so every slider change moves the image. onFail tears down
 * the global objects and reloads the download scene.
 */
using UnityEngine;


/// <summary>
/// 이미지_이동_로딩
/// </summary>
public class AfDialogImgRunLoading : AfDialog
{
	public GameObject Img_BG		= null;
	public GameObject ProgressBar	= null;
	public GameObject UI_ImgAni		= null;
	public GameObject UI_Label		= null;
	public GameObject Label_Percent	= null;	

	float m_fCurrentRatio			= 0.0f;
	/// <summary>
	/// Image x at 0 percent and the bar length; the image travels 430 units, 10 fewer than the bar.
	/// </summary>
	int m_iOriginalPos_x			= -220;
	int m_iProgressBarLength		= 440;
	public AfDialogImgRunLoading()
	{
	}

	protected override void Init()
	{
		// Registers the dialog's objects with the base list used by SetActive.
		m_ObjUIList.Add( Img_BG );
		m_ObjUIList.Add( ProgressBar );
		m_ObjUIList.Add( UI_ImgAni );
		m_ObjUIList.Add( UI_Label );
		
		// Every slider change, animated or direct, repositions the image and refreshes the percent
		// text.
		ProgressBar.GetComponentInChildren<UISlider>().onValueChange = new UISlider.OnValueChange(ChangeImgRunPos);
	}
	
	public void Show()
	{
		SetActive(true);
		
		m_fCurrentRatio = 0.0f;
	}
	
	public void Hide()
	{
		SetActive(false);
		
		m_fCurrentRatio = 0.0f;
	}
	
	public void AddRatio(float a_fRatio)
	{
		// Increments are ignored while the dialog is inactive, so they do not accumulate before
		// Show resets the ratio.
		if(gameObject.activeSelf == false)
			return;

		// Ratios add up and are capped at 1, so adding 0.4 three times ends at 1.0, not 1.2.
		m_fCurrentRatio += a_fRatio;
		if( m_fCurrentRatio > 1.0f )
			m_fCurrentRatio = 1.0f;

		float fFrom	= ProgressBar.GetComponentInChildren<UISlider>().sliderValue;
		float fTo	= m_fCurrentRatio;
		
		AfUIProgressBarAniContorl kProgressAni = ProgressBar.GetComponentInChildren<AfUIProgressBarAniContorl>();
		if( kProgressAni == null )
		{
			return;
		}

		// Exact zeros are raised to 0.001 before being passed to the animator.
		if( Mathf.Abs( fFrom ) < float.Epsilon )
		{
			fFrom	= 0.001f;
		}
		
		if( Mathf.Abs( fTo ) < float.Epsilon )
		{
			fTo		= 0.001f;
		}
		
		kProgressAni.SetFrom( fFrom );
		kProgressAni.SetTo( fTo );
		kProgressAni.Play();
	}
	
	public void SetProgressBar( float a_fRatio )
	{
		// Caps the value at 1 but leaves values below 0 unchanged, and sets the slider with no
		// animation.
		if( a_fRatio > 1.0f )
			a_fRatio = 1.0f;

		m_fCurrentRatio = a_fRatio;
		ProgressBar.GetComponentInChildren<UISlider>().sliderValue = m_fCurrentRatio;

		AfUIProgressBarAniContorl kProgressAni = ProgressBar.GetComponentInChildren<AfUIProgressBarAniContorl>();
		if( kProgressAni == null )
		{
			return;
		}
		
		// Sets the animator's start and end to the same value, so its next run starts from here.
		kProgressAni.SetFrom( m_fCurrentRatio );
		kProgressAni.SetTo( m_fCurrentRatio );
	}
	
	//슬라이드 함수
	void ChangeImgRunPos(float a_fRatio)	
	{
		Vector3 v3Postion = UI_ImgAni.transform.localPosition;
		// At ratio 0.5 the image sits at -220 + 430 * 0.5 = -5.
		v3Postion.x = m_iOriginalPos_x + ((m_iProgressBarLength - 10) * a_fRatio);
		UI_ImgAni.transform.localPosition = v3Postion;
		
		// Truncates rather than rounds, so 0.999 shows "99%".
		int iRatio = (int)(a_fRatio*100);
		string strRatio = iRatio.ToString() + "%";
		
		if(Label_Percent != null)
			Label_Percent.GetComponentInChildren<UILabel>().text = strRatio;
	}

	/// <summary>
	/// 실패
	/// </summary>
	void onFail()
	{
		// Releases the lobby logic if an object named "LobbyLogic" with that component exists,
		// then destroys the global data and UI singletons' objects and stops all sounds before
		// loading the DataDownLoad scene.
		GameObject kGo = GameObject.Find( "LobbyLogic" );
		if( kGo ) 
		{
			AfLobbyLogic kLobbyLogic = kGo.GetComponent<AfLobbyLogic>();
			if( kLobbyLogic != null )
			{
				kLobbyLogic.Release();
			}
		}

		GameObject.Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		GameObject.Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll();
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
