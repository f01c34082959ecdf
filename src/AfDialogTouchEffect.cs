/*
 * Spawns a finger-touch effect prefab wherever a new tap or left click lands. Init picks the
 * battle or UI effect name from `m_bBattle`. Start records the dialog's x scale and then resets
 * the dialog's own scale and position, so the spawned effects carry that scale themselves. Each
 * frame, Update turns the pointer position into pixel coordinates inside the camera's rect, loads
 * the prefab through the asset bundle loader and instantiates it as a child at z -300.
 */
using UnityEngine;

public class AfDialogTouchEffect : AfDialog
{
    public Camera m_kCamera = null;
    public bool	m_bBattle = false;


	/// <summary>
	/// Holds the x of the dialog's starting local scale, saved in Start and applied to all three
	/// axes of each spawned effect.
	/// </summary>
	private float m_fDialogScale = 1.0f;
	
	public GameObject m_kUI_1 = null;
	public GameObject m_kUI_2 = null;
	
	private string m_kUITouchEffectName = "FX_FINGERTOUCH02";
	private string m_kBattleTouchEffectName = "FX_FINGERTOUCH03";
	private string m_kTouchEffectName = string.Empty;

	protected override void Init()
	{
		// `m_bBattle` is read only here, so it must already be set when Init runs.
		if (true == m_bBattle)
		{
			m_kTouchEffectName = m_kBattleTouchEffectName;
		}
		else
		{
			m_kTouchEffectName = m_kUITouchEffectName;
		}	
	}	

	void Start ()
	{
		// Only x is kept, so the starting scale is treated as uniform.
		Vector3 kOriginalScale = base.gameObject.transform.localScale;
		m_fDialogScale = kOriginalScale.x;
		
		base.gameObject.transform.localScale = Vector3.one;
		base.gameObject.transform.localPosition = Vector3.zero;
		
	}

	void Update ()
	{
		if((Application.platform == RuntimePlatform.Android) || 
			(Application.platform == RuntimePlatform.IPhonePlayer))
		{						
			// Nothing spawns while two or more fingers are down, and because only the Began phase
			// is checked, a held finger spawns one effect.
			if(Input.touchCount == 1)
			{		
				Touch t = Input.GetTouch(0);						
				
				if(t.phase == TouchPhase.Began)
				{
					// Converts the position to viewport space and then to pixels within the camera
					// rect; for example, viewport (0.5, 0.5) on a 1280x720 screen with a full rect
					// gives (640, 360).
					Vector3 kViewportPos = m_kCamera.ScreenToViewportPoint(Input.mousePosition);
					Vector2 kScreenPos = kViewportPos;
					kScreenPos.x *= (Screen.width * m_kCamera.rect.width);
					kScreenPos.y *= (Screen.height * m_kCamera.rect.height);
					
					GameObject Obj = (GameObject)MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect(m_kTouchEffectName);
					// If the effect cannot be loaded, nothing spawns this frame.
					if (null == Obj)
					{
						return;
					}
					GameObject TouchEffect = Instantiate(Obj) as GameObject;
					
					TouchEffect.transform.parent = this.gameObject.transform;
					// The position is local to this object, whose own position Start set to zero.
					TouchEffect.transform.localPosition = new Vector3(kScreenPos.x, kScreenPos.y, -300);
					TouchEffect.transform.localScale = new Vector3(m_fDialogScale, m_fDialogScale, m_fDialogScale);
				}
				
			}
		}
		else if((Application.platform == RuntimePlatform.WindowsPlayer) ||
				(Application.platform == RuntimePlatform.WindowsWebPlayer) ||
				(Application.platform == RuntimePlatform.WindowsEditor) ||
				(Application.platform == RuntimePlatform.XBOX360))
		{
			// Platforms not named in either branch never spawn an effect.
			if(Input.GetMouseButtonDown(0))
			{
				Vector3 kViewportPos = m_kCamera.ScreenToViewportPoint(Input.mousePosition);
				Vector2 kScreenPos = kViewportPos;
				kScreenPos.x *= (Screen.width * m_kCamera.rect.width);
				kScreenPos.y *= (Screen.height * m_kCamera.rect.height);
				GameObject Obj = (GameObject)MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect(m_kTouchEffectName);
				if (null == Obj)
				{
					return;
				}
				GameObject TouchEffect = Instantiate(Obj) as GameObject;
				
				TouchEffect.transform.parent = this.gameObject.transform;
				TouchEffect.transform.localPosition = new Vector3(kScreenPos.x, kScreenPos.y, -300);
				TouchEffect.transform.localScale = new Vector3(m_fDialogScale, m_fDialogScale, m_fDialogScale);
			}
		}		
	}
	
}
