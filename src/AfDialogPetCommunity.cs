/*
 * Shows a zoomed view of a pet with its grade badge, name and description, and lets the player
 * spin the pet by dragging and zoom by pinching on phones or by dragging vertically on Windows and
 * in the editor. The caller runs SetUp once, then SetGrade with a value from 1 to 6, then ShowAni,
 * because the show and hide tweens index the grade list with that grade. Each frame, Update turns
 * input into a target rotation and an orthographic camera size and eases the pet toward them
 * through the mannequin manager singleton. Touches are counted, and once the count reaches the
 * reward threshold the reward delegate runs and the OK and gacha buttons stay locked until
 * BtnActive is called or five seconds pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogPetCommunity : AfDialog
{
	//-----------------------------------------------------------
	public delegate void BtnFunc();
	//-----------------------------------------------------------

	public GameObject ABtnLabel_Gacha;
	public GameObject ABtnLabel_OK;
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;

	public GameObject Grade1;
	public GameObject Grade2;
	public GameObject Grade3;
	public GameObject Grade4;
	public GameObject Grade5;
	public GameObject Grade6;

	public GameObject Img_Pet;

	public GameObject Label_Name;
	public GameObject ALabel_Desc;

	public Camera m_kPetZoomCamera;
	public GameObject m_kShadowQuad;
	public GameObject m_kTouchEffect;

	private BtnFunc m_kFinishedHideAniDelegate = null;
	private BtnFunc m_kOkBtnDelegate = null;
	private BtnFunc m_kGachaBtnDelegate = null;
	private BtnFunc m_kGetTouchRewardDelegate = null;

	/// <summary>
	/// The zoom bounds are orthographic sizes: m_fMaxFieldOfView holds the smaller size (closest
	/// zoom) and m_fMinFieldOfView the larger one, and every clamp keeps the current size between
	/// them. ShowAni replaces these starting values with 1.0 and 1.5.
	/// </summary>
	private float m_fMaxFieldOfView = 60.0f;
	private float m_fMinFieldOfView = 90.0f;
	private float m_fCurrFieldOfView = 90.0f;
	/// <summary>
	/// Last pointer position; each rotation step is measured against it and then moves it to the
	/// new position.
	/// </summary>
	private Vector2 m_v2PrevPoint = Vector2.zero;
	private float m_fTargetFieldOfView = 0.0f;
	/// <summary>
	/// Finger spacing recorded on the first frame with two or more touches; zero means not yet
	/// recorded, and it returns to zero when all fingers lift.
	/// </summary>
	private float m_fInItTouchDist = 0.0f;
	/// <summary>
	/// SmoothDamp velocity for rotation, set to zero on each new touch so the pet doesn't keep
	/// moving with momentum from the last drag.
	/// </summary>
	private float m_fVelocity_x = 0.5f;
	private float m_fVelocity_y = 0.5f;
	/// <summary>
	/// Set by the button handlers so that the next Update returns once without handling that
	/// frame's input.
	/// </summary>
	private bool m_bBtnClick = false;
	
	
	private float m_fTargetRotate = 0.0f;

	/// <summary>
	/// m_bShowAni records whether the last tween was a show; m_bPlayAni is true from ShowAni or
	/// HideAni until OnFinishedHideAni, and both button handlers ignore clicks while it is set.
	/// </summary>
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;


	/// <summary>
	/// Grade badges in order, so grade N sits at index N - 1.
	/// </summary>
	private List<GameObject> m_kGradeList = new List<GameObject>();
	

	/// <summary>
	/// Multiplier used only for horizontal drags of more than 20 pixels in one frame.
	/// </summary>
	private float m_fMoveSpeed = 2.0f;
	private int m_iGrade = 0;
	public int m_iTouchCount = 0;
	/// <summary>
	/// Touches needed before the reward delegate fires; zero turns the reward off.
	/// </summary>
	private int m_iRewardTouchCount = 0;


	/// <summary>
	/// Set while two or more fingers are down, so that the first single-finger frame afterwards
	/// resyncs the rotation target and previous point instead of jumping to the remaining finger.
	/// </summary>
	private bool m_bDoubleTouch = false;

	private bool m_bBtnActive = false;
	//-----------------------------------------------------------

	public void SetUp()
	{
		// Guard against repeated setup, which would add the six badges to the list again.
		if(m_bSetUp == true)
		{
			return ;	
		}
		
		m_kGradeList.Add(Grade1);
		m_kGradeList.Add(Grade2);
		m_kGradeList.Add(Grade3);
		m_kGradeList.Add(Grade4);
		m_kGradeList.Add(Grade5);
		m_kGradeList.Add(Grade6);
		
		if(m_kPetZoomCamera != null)
		{
			m_kPetZoomCamera.gameObject.SetActive(false);	
		}
		
		SetLabel();
		m_bSetUp = true;
	}

	private void SetLabel()
	{
		string kTitleName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
		SetObjLabel(ABtnLabel_OK, kTitleName);

		string kGachaName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10161);
		SetObjLabel(ABtnLabel_Gacha, kGachaName);
	}


	public void FinishedHideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kFinishedHideAniDelegate = a_kDelegate;
	}

	public void OkBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kOkBtnDelegate = a_kDelegate;
	}

	public void GachaBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kGachaBtnDelegate = a_kDelegate;
	}

	public void GetTouchRewardDelegates(BtnFunc a_kDelegate)
	{
		m_kGetTouchRewardDelegate = a_kDelegate;
	}

	//-----------------------------------------------------------

	private void Update () 
	{
		// Skips input for one frame after a button press so the press isn't also handled as a
		// touch on the pet.
		if (m_bBtnClick == true)
		{
			m_bBtnClick = false;
			return ;
		}

		if(Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android)
		{
			if(m_kPetZoomCamera == null)
			{
				return ;
			}

			// The single-finger path reads the position from Input.mousePosition, not from
			// GetTouch(0).
			Vector2 v2Point = Input.mousePosition;
			
			//-----------------------------------------------------------
			
			if (Input.touchCount == 1)
			{
				if(m_bDoubleTouch == true)
				{
					m_bDoubleTouch = false;
					m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
					m_v2PrevPoint = v2Point;
				}


				// A new finger counts as a touch, stops any leftover easing, resyncs the target
				// with the pet's actual rotation and turns the touch particles on (emission 1 to
				// 14).
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{

					m_iTouchCount++;

					m_fVelocity_x = 0.0f;
					m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
					m_v2PrevPoint = v2Point;

					ParticleEmitter[] kList = m_kTouchEffect.GetComponentsInChildren<ParticleEmitter>();
					
					for(int i = 0; i < kList.Length; i++)
					{
						kList[i].minEmission = 1.0f;
						kList[i].maxEmission = 14.0f;
					}

				}
				else if (Input.GetTouch(0).phase == TouchPhase.Moved ||
						Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					// Fast drags rotate twice as far: moving from x 300 to 270 adds 60 to the
					// target, while a move from 300 to 290 adds 10. Dragging left raises the
					// target.
					if(Mathf.Abs(m_v2PrevPoint.x - v2Point.x) > 20.0f)
					{
						m_fTargetRotate += (m_v2PrevPoint.x - v2Point.x) * m_fMoveSpeed;
						m_v2PrevPoint = v2Point;
					}
					else
					{
						m_fTargetRotate += m_v2PrevPoint.x - v2Point.x;
						m_v2PrevPoint = v2Point;
					}
				}
			}
			else if (Input.touchCount > 1)
			{
				m_bDoubleTouch = true;
				m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();

				if (m_fInItTouchDist > 0.0f)
				{
					float fDist = Vector2.Distance(Input.GetTouch(0).position, 
						Input.GetTouch(1).position);
					// The spread is taken against the spacing from the first pinch frame, and that
					// spacing is not updated, so the same offset is added again every frame the
					// fingers stay apart. With the 1.0 to 1.5 range, a spread 200 pixels wider
					// gives 200 * 0.001 * (1.0 - 1.5) = -0.1 per frame, zooming in.
					float fCurrDist = fDist - m_fInItTouchDist;
					fCurrDist *= 0.001f;
					float fFactor = (m_fMaxFieldOfView - m_fMinFieldOfView) * fCurrDist;
					m_fCurrFieldOfView += fFactor;

					// Clamp the size between the larger bound (furthest out) and the smaller bound
					// (closest in).
					if(m_fCurrFieldOfView > m_fMinFieldOfView)
					{
						m_fCurrFieldOfView = m_fMinFieldOfView;
					}

					if(m_fCurrFieldOfView < m_fMaxFieldOfView)
					{
						m_fCurrFieldOfView = m_fMaxFieldOfView;
					}
                    
					m_kPetZoomCamera.orthographicSize = m_fCurrFieldOfView;
				}
				else
				{
					m_fInItTouchDist = Vector2.Distance(Input.GetTouch(0).position, 
						Input.GetTouch(1).position);
				}
			}
			else if(Input.touchCount == 0)
			{
				// Runs on every frame with no finger down: emission goes off, pinch state resets
				// and the reward threshold is checked.
				ParticleEmitter[] kList = m_kTouchEffect.GetComponentsInChildren<ParticleEmitter>();
				
				for(int i = 0; i < kList.Length; i++)
				{
					kList[i].minEmission = 0.0f;
					kList[i].maxEmission = 0.0f;
				}
				m_bDoubleTouch = false;
				m_fInItTouchDist = 0.0f;
				SendRewardTouch();
			}

			//-----------------------------------------------------------

			

			float fCurrRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();

			//-----------------------------------------------------------

			if ((int)fCurrRotate != (int)m_fTargetRotate)
			{
				float fCurrValue = Mathf.SmoothDamp(fCurrRotate, m_fTargetRotate, 
					ref m_fVelocity_x, 0.2f);

				MonoSingleton<AfMannequinManager>.Instance.SetPetRotate(fCurrValue);
			}
		}
		else if(
			Application.platform == RuntimePlatform.WindowsEditor || 
			Application.platform == RuntimePlatform.WindowsPlayer || 
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.XBOX360)
		{
			Vector2 v2Point = Input.mousePosition;

			//-----------------------------------------------------------
			
			if (Input.GetMouseButtonDown(0))
			{
				m_iTouchCount++;

				// A click also resyncs the zoom target to the current size, so vertical drags
				// start from where the camera is.
				m_fVelocity_x = 0.0f;
				m_fTargetFieldOfView = m_fCurrFieldOfView;
				m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
				m_v2PrevPoint = v2Point;

				ParticleEmitter[] kList = m_kTouchEffect.GetComponentsInChildren<ParticleEmitter>();
				
				for(int i = 0; i < kList.Length; i++)
				{
					kList[i].minEmission = 1.0f;
					kList[i].maxEmission = 14.0f;
				}
			}
			else if (Input.GetMouseButton(0)|| Input.GetMouseButtonUp(0))
			{
				// Dragging the mouse down 100 pixels adds 0.5 to the target size (zooming out),
				// and dragging left raises the rotation target as on phones.
				m_fTargetFieldOfView += (m_v2PrevPoint.y - v2Point.y) * 0.005f;
				m_fTargetRotate += m_v2PrevPoint.x - v2Point.x;
				m_v2PrevPoint = v2Point;

				// On release, emission goes off and the reward threshold is checked.
				if(Input.GetMouseButtonUp(0))
				{
					ParticleEmitter[] kList = m_kTouchEffect.GetComponentsInChildren<ParticleEmitter>();
					
					for(int i = 0; i < kList.Length; i++)
					{
						kList[i].minEmission = 0.0f;
						kList[i].maxEmission = 0.0f;
					}
					SendRewardTouch();
				}
			}

			//-----------------------------------------------------------
			
			float fCurrRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
			
			//-----------------------------------------------------------

			if ((int)fCurrRotate != (int)m_fTargetRotate)
			{
				float fCurrValue = Mathf.SmoothDamp(fCurrRotate, m_fTargetRotate, 
					ref m_fVelocity_x, 0.2f);
				
				MonoSingleton<AfMannequinManager>.Instance.SetPetRotate(fCurrValue);
			}

			//-----------------------------------------------------------
			
			float fValue = Mathf.Abs(Mathf.Abs(m_fCurrFieldOfView) - Mathf.Abs(m_fTargetFieldOfView));
			
			if(fValue > 0.01f)
			{
				if(m_fTargetFieldOfView > m_fMinFieldOfView)
				{
					m_fTargetFieldOfView = m_fMinFieldOfView;
				}

				if(m_fTargetFieldOfView < m_fMaxFieldOfView)
				{
					m_fTargetFieldOfView = m_fMaxFieldOfView;
				}

				m_fCurrFieldOfView = Mathf.SmoothDamp(m_fCurrFieldOfView, m_fTargetFieldOfView, 
					ref m_fVelocity_y, 0.2f);
				
				m_kPetZoomCamera.orthographicSize = m_fCurrFieldOfView;
			}
		}
	}

	public void ShowAni()
	{
		// Without a zoom camera the dialog is never shown, and the other state stays unchanged.
		if(m_kPetZoomCamera == null)
		{
			return ;
		}

		// The Android back button now runs the same path as the OK button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;

		m_iTouchCount = 0;
		m_bBtnActive = true;
		// Zoom range for this view: the camera starts fully out at 1.5 and can zoom in to 1.0.
		m_fMaxFieldOfView = 1.0f;
		m_fMinFieldOfView = 1.5f;
		m_kShadowQuad.SetActive(true);
		ChangeShadowGuadBG();
		MonoSingleton<AfMannequinManager>.Instance.ChangeZoomeScale(true);
		m_kPetZoomCamera.gameObject.SetActive(true);
		m_kPetZoomCamera.orthographicSize = m_fMinFieldOfView;
		m_fCurrFieldOfView = m_fMinFieldOfView;

		m_fTargetFieldOfView = m_fMinFieldOfView;
		m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
		m_bShowAni = true;
		m_bPlayAni = true;

		// The grade badge tween uses m_iGrade - 1, so SetGrade must have run first.
		base.gameObject.GetComponent<UITweener>().Play(true);
		m_kGradeList[m_iGrade - 1].GetComponent<UITweener>().Play(true);
	}

	//-----------------------------------------------------------

	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;
		m_kShadowQuad.SetActive(false);
		m_kPetZoomCamera.gameObject.SetActive(false);
		// Puts the pet's rotation and zoom scale back before the dialog tweens out.
		MonoSingleton<AfMannequinManager>.Instance.ResetPetRotate();
		MonoSingleton<AfMannequinManager>.Instance.ChangeZoomeScale(false);
		base.gameObject.GetComponent<UITweener>().Play(false);
		m_kGradeList[m_iGrade - 1].GetComponent<UITweener>().Play(false);
	}

	//-----------------------------------------------------------
	private void ChangeShadowGuadBG()
	{
		// The shadow quad shows the background texture for the current global background type.
		Texture2D kTex = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.GetBgTexture(MonoSingletonPersistent<AfGlobalData>.Instance.GetBGType());
		m_kShadowQuad.gameObject.GetComponent<MeshRenderer>().material.mainTexture = kTex;
	}

	//-----------------------------------------------------------
	//------------------------------------------------

	public void SetName(string a_kName)
	{
		if (Label_Name == null)
		{
			return ; 
		}
		
		UILabel kLabel = Label_Name.GetComponentInChildren<UILabel>();
		
		if (kLabel == null)
		{
			return ;
		}
		
		kLabel.text = a_kName;
	}

	//------------------------------------------------

	public void SetGrade(int a_iGrade)
	{
		// Hides every badge and shows only the chosen one; this needs SetUp to have filled the
		// list, and values outside 1 to 6 index past it.
		for(int i = 0; i < m_kGradeList.Count; i++)
		{
			m_kGradeList[i].SetActive(false);
		}

		m_kGradeList[a_iGrade - 1].SetActive(true);
		m_iGrade = a_iGrade;
	}
	
	//------------------------------------------------
	
	public void SetDesc(string a_kDesc)
	{
		if (ALabel_Desc == null)
		{
			return ; 
		}
		
		UILabel kLabel = ALabel_Desc.GetComponentInChildren<UILabel>();
		
		if (kLabel == null)
		{
			return ;
		}
		
		kLabel.text = a_kDesc;
	}

	//------------------------------------------------

	public void ShowGachaBtn(bool a_bShow)
	{
		ABtnLabel_Gacha.SetActive(a_bShow);
	}

	//------------------------------------------------

	public void SetRewardTouchCount(int a_iCount)
	{
		m_iRewardTouchCount = a_iCount;
	}

	//------------------------------------------------
	private void OnOkBtn()
	{
		// Clicks are ignored during tweens, while a reward locks the buttons, or when the OK label
		// is inactive.
		if(m_bPlayAni == true ||
			m_bBtnActive == false)
		{
			return ;
		}
		if(ABtnLabel_OK.activeSelf == false)
		{
			return;
		}
		m_bBtnClick = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
		
		
		if (m_kOkBtnDelegate != null)
		{
			m_kOkBtnDelegate.Invoke();
		}
	}

	private void OnGachaBtn()
	{

		if(m_bPlayAni == true ||
			m_bBtnActive == false)
		{
			return ;
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
		m_bBtnClick = true;
		if (m_kGachaBtnDelegate != null)
		{
			m_kGachaBtnDelegate.Invoke();
		}
	}

	private void SendRewardTouch()
	{
		// Fires once the count of touches reaches the threshold, for example the fifth release
		// when the threshold is 5.
		if(m_iRewardTouchCount == 0)
		{
			return ;
		}
		if(m_iRewardTouchCount <= m_iTouchCount)
		{
			if (m_kGetTouchRewardDelegate != null)
			{
				// Buttons lock before the delegate runs and unlock after five seconds unless
				// BtnActive is called sooner.
				m_bBtnActive = false;
				StartCoroutine(WaitBtnActive());
				m_kGetTouchRewardDelegate.Invoke();
			}
		}
	}

	private IEnumerator WaitBtnActive()
	{
		yield return new WaitForSeconds(5.0f);
		m_bBtnActive = true;
	}

	public void BtnActive()
	{
		// Cancels the pending five-second unlock and unlocks at once.
		StopAllCoroutines();
		m_bBtnActive = true;
	}

	//------------------------------------------------
	private void OnFinishedHideAni()
	{
		// Clears the tween lock; after a hide it deactivates the dialog, refreshes the lobby menu
		// and calls the finished-hide delegate.
		m_bPlayAni = false;
		m_kTouchEffect.SetActive(m_bShowAni);

		if(m_bShowAni == false)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			SetActive(false);

			if(m_kFinishedHideAniDelegate != null)
			{
				m_kFinishedHideAniDelegate.Invoke();
			}
		}
		else
		{

			// After a show the touch effect stays active but emits nothing until a finger or mouse
			// button goes down.
			ParticleEmitter[] kList = m_kTouchEffect.GetComponentsInChildren<ParticleEmitter>();
			
			for(int i = 0; i < kList.Length; i++)
			{
				kList[i].minEmission = 0.0f;
				kList[i].maxEmission = 0.0f;
			}
		}

	}
}
