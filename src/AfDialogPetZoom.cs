/*
 * Lets the player turn and zoom a pet model in a zoomed view. One-finger drags or the mouse turn
 * the pet through AfMannequinManager, and a pinch or a vertical mouse drag changes the zoom
 * camera's orthographicSize. SetUp fills the grade list once, and SetGrade must pick a grade
 * before ShowAni or HideAni index that list. ShowAni swaps the pet camera and shadow quad for the
 * zoom ones, and HideAni swaps them back. Update reads input only while m_bBtnClick is false:
 * OnOkBtn sets it, and OnFinishedHideAni clears it after a hide and deactivates the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfDialogPetZoom : AfDialog
{
	/// <summary>
	/// Despite the names, m_fMaxFieldOfView is the lower clamp bound and m_fMinFieldOfView the
	/// upper one for the orthographic size; ShowAni replaces them with 1.0 and 1.5.
	/// </summary>
	private float m_fMaxFieldOfView = 60.0f;
	private float m_fMinFieldOfView = 90.0f;

	private float m_fCurrFieldOfView = 90.0f;
	private float m_fTargetFieldOfView;

	/// <summary>
	/// Finger distance recorded on the first frame of a pinch; zero means no pinch baseline, and it
	/// is reset only when all fingers lift.
	/// </summary>
	private float m_fInItTouchDist;

	private Vector2 m_v2PrevPoint = Vector2.zero;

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

	public GameObject m_kShadowGuad;
	public GameObject m_kShadowGuadZoom;

	public Camera m_kPetZoomCamera = null;

	/// <summary>
	/// SmoothDamp velocities for rotation (x) and zoom (y), carried between frames by ref.
	/// </summary>
	private float m_fVelocity_x = 0.5f;
	private float m_fVelocity_y = 0.5f;

	private bool m_bBtnClick;

	private float m_fTargetRotate;

	private List<GameObject> m_kGradeList = new List<GameObject>();

	private int m_iGrade;

	private float m_fMoveSpeed = 2.0f;

	/// <summary>
	/// Set during a pinch so the next one-finger frame re-syncs the rotation target and previous
	/// point instead of treating the pointer jump as a drag.
	/// </summary>
	private bool m_bDoubleTouch;

	private GameObject m_kPetCamera;

	/// <summary>
	/// m_bShowAni tells OnFinishedHideAni which way the tween ran; m_bPlayAni makes OnOkBtn ignore
	/// presses until that tween finishes.
	/// </summary>
	private bool m_bShowAni;
	private bool m_bPlayAni;
	
	public void SetUp()
	{
		// The guard keeps repeated calls from adding the six grade objects again.
		if (m_bSetUp)
			return;

		// List order maps grade 1 to index 0, so SetGrade and the tweens use grade minus one.
		m_kGradeList.Add(Grade1);
		m_kGradeList.Add(Grade2);
		m_kGradeList.Add(Grade3);
		m_kGradeList.Add(Grade4);
		m_kGradeList.Add(Grade5);
		m_kGradeList.Add(Grade6);

		SetLabel();

		if (m_kPetZoomCamera != null)
			m_kPetZoomCamera.gameObject.SetActive(false);

		if (m_kShadowGuadZoom != null)
			m_kShadowGuadZoom.SetActive(false);

		m_bSetUp = true;
	}

	private void SetLabel()
	{
		string label_OK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
		SetObjLabel(ABtnLabel_OK, label_OK);
	}

	private void Update()
	{
		if (m_bBtnClick)
			return;

		if(Application.platform == RuntimePlatform.IPhonePlayer
		|| Application.platform == RuntimePlatform.Android)
		{

			if (m_kPetZoomCamera == null)
				return;

			Vector2 touchPoint = Input.mousePosition;

			if(Input.touchCount == 1)
			{
				if(m_bDoubleTouch)
				{
					m_bDoubleTouch = false;

					m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
					m_v2PrevPoint = touchPoint;
				}

				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					// Zeroing the velocity and syncing the target to the pet's current angle stops
					// leftover spin from an earlier drag when a new touch starts.
					m_fVelocity_x = 0;

					m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
					m_v2PrevPoint = touchPoint;
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Moved
					|| Input.GetTouch(0).phase == TouchPhase.Ended)
				{
				
					// 빠르게 이동했을 경우 이동거리를 가중시킨다.
					if(Mathf.Abs(m_v2PrevPoint.x - touchPoint.x) > 20)
						m_fTargetRotate += (m_v2PrevPoint.x - touchPoint.x) * m_fMoveSpeed;
					else
						m_fTargetRotate += m_v2PrevPoint.x - touchPoint.x;
					
					// Dragging 30 pixels left in one frame adds 60 to the target, while 10 pixels
					// adds 10; storing the point makes the next frame measure only new movement.
					m_v2PrevPoint = touchPoint;
				}

			}
			else if(1 < Input.touchCount)
			{
				m_bDoubleTouch = true;

				// Holding the target at the current angle during a pinch lets any rotation settle
				// instead of continuing.
				m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();

				if(m_fInItTouchDist > 0)
				{
					float fTouchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
					// Each frame adds the offset from the starting distance, so a held spread
					// keeps zooming: with bounds 1.0 and 1.5, fingers 200 px further apart than at
					// the start give 0.2 * -0.5 = -0.1 per frame, shrinking the size (zooming in)
					// until it clamps at 1.0.
					float fTouchDif = (fTouchDist - m_fInItTouchDist) * 0.001f;

					float fCalcFieldOfView = (m_fMaxFieldOfView - m_fMinFieldOfView) * fTouchDif;
					
					m_fCurrFieldOfView += fCalcFieldOfView;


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
					// The first pinch frame only records the baseline; zoom changes begin on the
					// next frame.
					m_fInItTouchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				}
			}
			else if(Input.touchCount == 0)
			{
				m_bDoubleTouch = false;
				m_fInItTouchDist = 0.0f;
			}

			
			float fValue = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
			
			// Compares the signed values, so a target of -30 and a current of 30 still differ and
			// rotation is applied.
			float fTempRotateValue = Mathf.Abs(fValue - m_fTargetRotate);

			// Rotation updates stop once the pet is within 0.1 of the target.
			if(fTempRotateValue > 0.1f)
			{
				float fRotateValue = Mathf.SmoothDamp(fValue, m_fTargetRotate, ref m_fVelocity_x, 0.2f);
				MonoSingleton<AfMannequinManager>.Instance.SetPetRotate(fRotateValue);
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer ||
		         Application.platform == RuntimePlatform.WindowsWebPlayer ||
		         Application.platform == RuntimePlatform.WindowsEditor ||
		         Application.platform == RuntimePlatform.XBOX360)
		{
			Vector2 touchPoint = Input.mousePosition;
			
			if (Input.GetMouseButtonDown(0))
			{
				m_fVelocity_x = 0;
				// Starting the zoom target at the current size means a click without movement
				// leaves the zoom unchanged.
				m_fTargetFieldOfView = m_fCurrFieldOfView;

				m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
				m_v2PrevPoint = touchPoint;
			}
			else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				// Mouse y grows upward, so dragging down 100 pixels adds 0.5 to the target size,
				// which spans the whole 1.0 to 1.5 range and zooms out.
				m_fTargetFieldOfView += (m_v2PrevPoint.y - touchPoint.y) * 0.005f;
				m_fTargetRotate += m_v2PrevPoint.x - touchPoint.x;
				
				m_v2PrevPoint = touchPoint;
			}
			
			float fValue = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();
			
			float fTempRotateValue = Mathf.Abs(fValue - m_fTargetRotate);
			
			if (fTempRotateValue > 0.1f)
			{
				float fRotateValue = Mathf.SmoothDamp(fValue, m_fTargetRotate, ref m_fVelocity_x, 0.2f);
				MonoSingleton<AfMannequinManager>.Instance.SetPetRotate(fRotateValue);
			}
			
			// The rotation variable is reused for the zoom gap; the target is clamped only when
			// this gap exceeds 0.1, then smoothed into the current size.
			fTempRotateValue = Mathf.Abs(Mathf.Abs(m_fCurrFieldOfView) - Mathf.Abs(m_fTargetFieldOfView));
			
			if (fTempRotateValue > 0.1f)
			{
				if(m_fTargetFieldOfView > m_fMinFieldOfView)
				{
					m_fTargetFieldOfView = m_fMinFieldOfView;
				}
				
				if(m_fTargetFieldOfView < m_fMaxFieldOfView)
				{
					m_fTargetFieldOfView = m_fMaxFieldOfView;
				}
				
				m_fCurrFieldOfView = Mathf.SmoothDamp(m_fCurrFieldOfView, m_fTargetFieldOfView, ref m_fVelocity_y, 0.2f);
				m_kPetZoomCamera.orthographicSize = m_fCurrFieldOfView;
			}
		}
	}

	public void ShowAni()
	{
		// Input stays blocked from here until OnFinishedHideAni unblocks it.
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		if(m_kPetZoomCamera == null)
			return;

		// Routes the Android back button to the OK handler.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;

		if(m_kPetCamera == null)
			m_kPetCamera = GameObject.Find("3D_PetCamera");

		// 카메라 재배치
		m_fMaxFieldOfView = 1.0f;
		m_fMinFieldOfView = 1.5f;

		MonoSingleton<AfMannequinManager>.Instance.ChangeZoomeScale(true);

		// 펫 v뷰 카메라 끄기
		m_kPetCamera.SetActive(false);
		m_kShadowGuad.SetActive(false);
		m_kShadowGuadZoom.SetActive(true);

		// 줌 카메라 켜기
		m_kPetZoomCamera.gameObject.SetActive(true);
		// Starts fully zoomed out at the upper bound, with the rotation target synced so the pet
		// does not turn on its own.
		m_kPetZoomCamera.orthographicSize = m_fMinFieldOfView;

		m_fCurrFieldOfView = m_fMinFieldOfView;
		m_fTargetFieldOfView = m_fMinFieldOfView;
		m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetPetRotate();

		m_bShowAni = true;
		m_bPlayAni = true;

		// 애니메이션
		gameObject.GetComponent<UITweener>().Play(true);
		// m_iGrade must have been set to 1..6 by SetGrade; left at 0 this index would be -1.
		m_kGradeList[m_iGrade-1].GetComponent<UITweener>().Play(true);

		ChangeShadowGuadBG();
	}

	private void ChangeShadowGuadBG()
	{
		Texture2D bg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.GetBgTexture(MonoSingletonPersistent<AfGlobalData>.Instance.GetBGType());
		// Puts the current background behind the pet on the zoom shadow quad.
		m_kShadowGuadZoom.gameObject.GetComponent<MeshRenderer>().material.mainTexture = bg;
	}

	public void HideAni()
	{
		// Marks this as a hide, so OnFinishedHideAni closes the dialog afterwards.
		m_bShowAni = false;

		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		m_kShadowGuad.SetActive(true);
		m_kShadowGuadZoom.SetActive(false);

		// 펫 뷰 카메라 키기
		m_kPetCamera.gameObject.SetActive(true);

		// 줌 카메라 끄기
		m_kPetZoomCamera.gameObject.SetActive(false);

		// 펫 스케일 재설정
		MonoSingleton<AfMannequinManager>.Instance.ChangeZoomeScale(false);
		MonoSingleton<AfMannequinManager>.Instance.ResetPetRotate();

		// 애니메이션
		gameObject.GetComponent<UITweener>().Play(false);
		m_kGradeList[m_iGrade-1].GetComponent<UITweener>().Play(false);
	}

	public void SetName(string a_kName)
	{
		if(Label_Name == null)
			return;

		UILabel label = Label_Name.GetComponentInChildren<UILabel>();
		if(label == null)
			return;

		label.text = a_kName;
	}

	public void SetGrade(int a_iGrade)
	{
		for(int i =0; i < m_kGradeList.Count; ++i)
		{
			m_kGradeList[i].SetActive(false);
		}

		// a_iGrade is 1-based and must be 1 to 6, and SetUp must have filled the list first.
		m_kGradeList[a_iGrade-1].SetActive(true);
		m_iGrade = a_iGrade;
	}

	private void OnOkBtn()
	{
		// Ignores the press while the OK label is inactive or a show or hide tween is still
		// running.
		if(!ABtnLabel_OK.activeSelf)
			return;

		if(m_bPlayAni)
			return;

		m_bBtnClick = true;
		HideAni();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}

	private void OnFinishedHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		m_bPlayAni = false;

		GameObject t_kMainCamera = GameObject.Find("2D_Camera");
		UICamera kUICamera = t_kMainCamera.GetComponent<UICamera>();
		// Multi-touch stays on only while the zoom view is shown, which the pinch in Update needs.
		kUICamera.allowMultiTouch = m_bShowAni;

		if(!m_bShowAni)
		{
			m_bBtnClick = false;

			// After a hide, clearing the guard lets the next show accept input before the dialog
			// closes.
			SetActive(false);
		}
	}
}
