/*
 * Lets the player turn and zoom a displayed character. On Android and iPhone, a one-finger drag
 * turns the character and a two-finger pinch changes the orthographic size of that character's
 * camera. On the Windows platforms, a mouse drag turns the character horizontally and zooms it
 * vertically. The rotation is stored in AfMannequinManager, in either the friend slot or the slot
 * at m_iCharacterIndex. Each frame, SmoothDamp eases that stored rotation toward m_fTargetRotate.
 * ShowAni must run first, since it picks the index and resets the camera. HideAni resets the
 * rotation and plays the tween backward, and OnFinishedHideAni deactivates the dialog once hiding
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogCharacterZoom : AfDialog
{
	public GameObject ABtnLabel_OK;
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject Img_Character;

	public delegate void BtnFunc();

	BtnFunc						m_kOkBtnDelegate		= null;

	public List<Camera> m_kCameraZoomList = new List<Camera>();

	/// <summary>
	/// Despite the names, "Max" is the smaller size (1.2, closest view) and "Min" the larger (1.6,
	/// widest view); every clamp below keeps the size within 1.2 to 1.6.
	/// </summary>
	float m_fMaxFieldOfView = 1.2f;
	float m_fMinFieldOfView = 1.6f;
	float m_fCurrFieldOfView = 1.6f;

	Vector2 m_v2PrevPoint = Vector2.zero;
	/// <summary>
	/// SmoothDamp velocity for rotation, carried between frames by ref and reset to zero whenever a
	/// new touch or mouse press starts.
	/// </summary>
	float m_fVelocity_x = 0.5f;
	/// <summary>
	/// SmoothDamp velocity for the mouse zoom, carried between frames by ref.
	/// </summary>
	float m_fVelocity_y = 0.5f;
	/// <summary>
	/// Multiplier applied only to touch drags larger than 20 pixels in one frame.
	/// </summary>
	float m_fMoveSpeed = 2f;

	float m_fTargetFieldOfView = 0f;
	/// <summary>
	/// Finger distance captured when a pinch starts; zero means no pinch distance has been captured
	/// yet.
	/// </summary>
	float m_fInItTouchDist = 0;

	bool m_bBtnClick = false;
	float m_fTargetRotate = 0f;

	bool m_bShowAni = false;
	bool m_bPlayAni = false;

	/// <summary>
	/// Set while two or more fingers are down, so that the next one-finger frame re-reads the
	/// stored rotation and previous point instead of jumping.
	/// </summary>
	bool m_bDoubleTouch = false;

	private int m_iCharacterIndex = 0;

	bool m_bFriend = false;
	
	void SetUp(){
		if(m_bSetUp)
			return;
		
		SetLabel ();
		
		m_bSetUp = true;
	}

	public void OkBtnDelegates(BtnFunc a_kDelegate)
	{
		// Routes the Android back button to the same handler as the OK button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;
		m_kOkBtnDelegate = a_kDelegate;
	}

	void SetLabel()
	{
		string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
		SetObjLabel(ABtnLabel_OK, kStr);
	}


	void Update()
	{
		// After OK is pressed, input is frozen until OnFinishedHideAni clears the flag.
		if (m_bBtnClick)
			return;

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Expects the camera list to hold an entry at m_iCharacterIndex.
			if(m_kCameraZoomList[m_iCharacterIndex] == null)
				return;

			Vector2 pos = (Vector2)Input.mousePosition;
			
			if(Input.touchCount == 1)
			{
				if(m_bDoubleTouch)
				{
					m_bDoubleTouch = false;

					if(m_bFriend)
						m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
					else
						m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);
					
					m_v2PrevPoint = pos;
				}
				
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					m_fVelocity_x = 0f;

					if(m_bFriend)
						m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
					else
						m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);

					m_v2PrevPoint = pos;
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					// Fast drags are amplified. With a previous x of 300 and a new x of 260, the
					// gap of 40 exceeds 20, so the target rises by 80; a gap of 10 adds just 10.
					// Dragging left raises the target.
					if(Mathf.Abs(m_v2PrevPoint.x - pos.x) > 20f)
						m_fTargetRotate += (m_v2PrevPoint.x - pos.x) * m_fMoveSpeed;
					else
						m_fTargetRotate += (m_v2PrevPoint.x - pos.x);
					
					m_v2PrevPoint = pos;
				}
			}
			else
			{
				if ( Input.touchCount > 1 )
				{
					m_bDoubleTouch = true;

					if(m_bFriend)
						m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
					else
						m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);

					if ( m_fInItTouchDist > 0.0f )
					{
						float fDistance = Vector2.Distance(Input.GetTouch (0).position, Input.GetTouch (1).position);
						
						// With a start distance of 200 and a current distance of 400, fScale is
						// 0.2 and fMoveValue is (1.2 - 1.6) × 0.2 = -0.08. The size drops from 1.6
						// to 1.52, so spreading the fingers zooms in.
						float fScale = (fDistance - m_fInItTouchDist) * 0.001f;
						
						float fMoveValue = (m_fMaxFieldOfView - m_fMinFieldOfView) * fScale;
						
						m_fCurrFieldOfView += fMoveValue;

						if(m_fCurrFieldOfView > m_fMinFieldOfView)
							m_fCurrFieldOfView = m_fMinFieldOfView;

						if(m_fCurrFieldOfView < m_fMaxFieldOfView)
							m_fCurrFieldOfView = m_fMaxFieldOfView;
					
						m_kCameraZoomList[m_iCharacterIndex].orthographicSize = m_fCurrFieldOfView;
					}
					else
					{
						m_fInItTouchDist =  Vector2.Distance(Input.GetTouch (0).position, Input.GetTouch (1).position);
					}

					// Skips rotation smoothing for as long as a pinch is in progress.
					return;
				}
				else if(Input.touchCount == 0)
				{
					// With no fingers down, the pinch state is cleared so the next pinch captures
					// a fresh start distance.
					m_bDoubleTouch = false;
					m_fInItTouchDist = 0f;
				}
			}

			float tempTargetRotate = 0f;


			if(m_bFriend)
				tempTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
			else
				tempTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);

			// Comparing whole degrees stops smoothing once within about one degree.
			if((int)tempTargetRotate != (int)m_fTargetRotate)
			{
				float fCurrRotate = Mathf.SmoothDamp(tempTargetRotate, m_fTargetRotate, ref m_fVelocity_x, 0.2f);
				
				if(m_bFriend)
					MonoSingleton<AfMannequinManager>.Instance.SetFriendRotate(fCurrRotate);
				else
					MonoSingleton<AfMannequinManager>.Instance.SetRotate(m_iCharacterIndex, fCurrRotate);
			}
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer ||
		        Application.platform == RuntimePlatform.WindowsWebPlayer ||
		        Application.platform == RuntimePlatform.WindowsEditor ||
		        Application.platform == RuntimePlatform.XBOX360)
		{
			Vector2 pos = (Vector2)Input.mousePosition;
			
			if (Input.GetMouseButtonDown(0))
			{
				m_fVelocity_x = 0f;

				// Starting from the current size keeps a new drag from jumping to an older zoom
				// target.
				m_fTargetFieldOfView = m_fCurrFieldOfView;

				if(m_bFriend)
					m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
				else
					m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);
				
				m_v2PrevPoint = pos;
			}
			else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				// A downward drag grows the target size: moving from a y of 500 to a y of 400 adds
				// 0.5, which the clamp below then limits to 1.6.
				m_fTargetFieldOfView += (m_v2PrevPoint.y - pos.y) * 0.005f;

				m_fTargetRotate += (m_v2PrevPoint.x - pos.x);
				
				m_v2PrevPoint = pos;
			}

			float tempTargetRotate = 0f;
			
			
			if(m_bFriend)
				tempTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
			else
				tempTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);
			
			if((int)tempTargetRotate != (int)m_fTargetRotate)
			{
				float fCurrRotate = Mathf.SmoothDamp(tempTargetRotate, m_fTargetRotate, ref m_fVelocity_x, 0.2f);
				
				if(m_bFriend)
					MonoSingleton<AfMannequinManager>.Instance.SetFriendRotate(fCurrRotate);
				else
					MonoSingleton<AfMannequinManager>.Instance.SetRotate(m_iCharacterIndex, fCurrRotate);
			}

			// Zoom smoothing, and the clamp on the target, run only while the current size and the
			// target differ by more than 0.01.
			float fDif = Mathf.Abs(Mathf.Abs(m_fCurrFieldOfView) - Mathf.Abs(m_fTargetFieldOfView));

			if(fDif > 0.01f)
			{
				if(m_fTargetFieldOfView > m_fMinFieldOfView)
					m_fTargetFieldOfView = m_fMinFieldOfView;
				
				if(m_fTargetFieldOfView < m_fMaxFieldOfView)
					m_fTargetFieldOfView = m_fMaxFieldOfView;
				
		
				m_fCurrFieldOfView = Mathf.SmoothDamp(m_fCurrFieldOfView, m_fTargetFieldOfView, ref m_fVelocity_y, 0.2f);

				m_kCameraZoomList[m_iCharacterIndex].orthographicSize = m_fCurrFieldOfView;
			}
		}
	}

	public void ShowAni(int a_iIndex, bool a_bFriend)
	{
		SetUp();

		m_iCharacterIndex = a_iIndex;
		m_bFriend = a_bFriend;

		// Each time the dialog opens, the chosen camera starts at the widest size, and the zoom
		// target is reset to match.
		m_kCameraZoomList[m_iCharacterIndex].orthographicSize = m_fMinFieldOfView;
		m_fCurrFieldOfView = m_fMinFieldOfView;
		
		m_fTargetFieldOfView = m_fMinFieldOfView;

		if(m_bFriend)
			m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetFriendRotate();
		else
			m_fTargetRotate = MonoSingleton<AfMannequinManager>.Instance.GetRotate(m_iCharacterIndex);

		m_bShowAni = true;
		// This flag stays set until OnFinishedHideAni, so OnOkBtn ignores presses while it is set.
		m_bPlayAni = true;
		
		gameObject.GetComponent<UITweener>().Play(true);
	}
	
	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;

		// Puts the character's stored rotation back before the dialog tweens out.
		if(m_bFriend)
			MonoSingleton<AfMannequinManager>.Instance.ResetFriendRotate();
		else
			MonoSingleton<AfMannequinManager>.Instance.ResetRotate(m_iCharacterIndex);

		gameObject.GetComponent<UITweener>().Play(false);
	}

	void OnOkBtn()
	{	
		// Ignored while the OK label is inactive or an animation is still flagged as playing.
		if(!ABtnLabel_OK.activeSelf)
			return;
		
		if(m_bPlayAni)
			return;
		
		if(m_kOkBtnDelegate != null)
			m_kOkBtnDelegate();
		
		m_bBtnClick = true;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}
	
	void OnFinishedHideAni()
	{		
		m_bPlayAni = false;
		
		// Only the end of a hide (not a show) clears the click lock and deactivates the dialog.
		if(!m_bShowAni)
		{	
			m_bBtnClick = false;
			
			SetActive(false);
		}
	}
}
