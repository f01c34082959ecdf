/*
 * Test harness for cutscene cameras. For a chosen AniType it plays a bezier camera-path prefab
 * described by a CameraInfo, optionally chained to a second "Next" path, with the main camera
 * switched off until the chain finishes. PlayCamera picks the info pair and decides which object
 * the path attaches to and which it looks at. PlayAnimationCamera instantiates and places the
 * prefab, makes it drive movingCamera, sets the look-at target, and prepares the next path. When
 * the next path starts, OnNextAnimationStarted hands _currentCamera and _currentCameraInfo over to
 * it. Point-reached callbacks apply per-point speeds and iTween shakes. PlayAnimatorCamera is a
 * separate route that builds an Animator-driven camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 카메라 그랩 테스팅할려고 만든 스크립트
	/// </summary>
	public class AfCameraTest : MonoBehaviour
	{
	/// <summary>
	/// Signature of the handlers in nextEvents.
	/// </summary>
	public delegate void NextCameraEventHandler();

	public enum AniType
	{
		Skill1 = 0,
		Skill2,
		Appearance,
		Win,
		Die,
		Fever,
	}
	
	public enum TargetType
	{
		NONE = 0,
		SELF,
		TARGET,
	}

	[System.Serializable]
	public class CameraSpeed
	{
		public int				pointNum = 0;
		public float			speed = 0.0f;
	}
	
	[System.Serializable]
	public class CameraShake
	{
		public int				pointNum = 0;
		public string			tweenName = null;
	}

	[System.Serializable]
	public class CameraInfo
	{
		public GameObject		prefab			= null;
		public string			attachPos		= string.Empty;
		public Vector3			position		= Vector3.zero;
		public Vector3			rotation		= Vector3.zero;
		public Vector3			scale			= Vector3.one;
		public TargetType		target			= TargetType.NONE;
		public string			targetNode		= string.Empty;
		public float			speed			= 0.0f;
		public CameraSpeed[]	pointSpeed;
		public CameraShake[]	shake;
	}

	/// <summary>
	/// 게임오브젝트
	/// </summary>
	[System.NonSerialized]
	public GameObject				character	= null;
	[System.NonSerialized]
	public GameObject				target		= null;
	
	/// <summary>
	/// 메인 카메라, 무빙 카메라
	/// </summary>
	private Camera					_mainCamera	= null;
	/// <summary>
	/// The camera every path moves. Start looks it up by scene path if it is unassigned.
	/// </summary>
	public Camera					movingCamera= null;
	
	/// <summary>
	/// 무빙 카메라에 붙어있는 Animator controller 들어있는 게임오브젝트
	/// </summary>
	private GameObject				_animatorCamera = null;
	
	/// <summary>
	/// 스킬 카메라 1 정보
	/// </summary>
	public CameraInfo				skillCamera1		= null;
	/// <summary>
	/// Each "Next" info, when it has a prefab, is chained to play after its partner.
	/// </summary>
	public CameraInfo				skillCamera1Next	= null;
	
	public CameraInfo				skillCamera2		= null;
	public CameraInfo				skillCamera2Next	= null;
	
	public CameraInfo				appearanceCamera	= null;
	public CameraInfo				appearanceCameraNext= null;
	
	public CameraInfo				winCamera			= null;
	public CameraInfo				winCameraNext		= null;
	
	public CameraInfo				dieCamera			= null;
	public CameraInfo				dieCameraNext		= null;
	
	public CameraInfo				feverCamera			= null;
	public CameraInfo				feverCameraNext		= null;

	/// <summary>
	/// 무빙카메라
	/// </summary>
	public CameraPathBezierAnimator	justPlayCamera;
	
	/// <summary>
	/// 현재 플레이 되고 있는 카메라
	/// </summary>
	private CameraPathBezierAnimator	_currentCamera;

	/// <summary>
	/// 현재 플레이 되고 있는 카메라의 정보
	/// </summary>
	private CameraInfo				_currentCameraInfo;

	/// <summary>
	/// 플레이 될 카메라 정보 리스트
	/// </summary>
	private Queue<CameraInfo>		_cameraInfos		= new Queue<CameraInfo>();
	
	/// <summary>
	/// Handlers fire once, when the next path starts, and the event is then cleared.
	/// </summary>
	public event NextCameraEventHandler nextEvents;


	private void Start () 
	{
		if ( movingCamera == null )
			movingCamera = GameObject.Find("_TestScene/MovingCamera").GetComponent<Camera>();
		
		if ( movingCamera == null )
		{
			// Removes only this component, not its GameObject.
			Destroy(this);
		}
		
		_mainCamera = Camera.main;
	}
	
	
	private void Update () 
	{
	}
	

	/// <summary>
	/// PlayAnimatorCamera calls this before it builds its own camera.
	/// </summary>
	public void TurnOffAllCamera()
	{
		_mainCamera.enabled = false;
		movingCamera.enabled = false;
		Destroy(_animatorCamera);
	}
	
	/// <summary>
	/// The current path, its next instance and the queue are torn down only when a path exists. The
	/// animator camera is destroyed and the main camera re-enabled in every case.
	/// </summary>
	public void ResetCamera()
	{
		if ( _currentCamera != null )
		{
			if ( _currentCamera.nextAnimation != null )
				Destroy(_currentCamera.nextAnimation.gameObject);

			Destroy(_currentCamera.gameObject);
			_currentCamera		= null;
			_currentCameraInfo	= null;
			_cameraInfos.Clear();
		}
		Destroy(_animatorCamera);
		_mainCamera.enabled = true;
	}
	
	/// <summary>
	/// Plays the scene's justPlayCamera in place rather than a fresh instance, after tearing down
	/// any current path.
	/// </summary>
	public void PlayJustCamera()
	{
		if ( justPlayCamera != null )
		{
			if ( _currentCamera != null )
			{
				if ( _currentCamera.nextAnimation != null )
					Destroy(_currentCamera.nextAnimation.gameObject);

				Destroy(_currentCamera.gameObject);
			}
			_currentCamera = null;
			_cameraInfos.Clear();
			
			_mainCamera.enabled = false;
			
			// Reverse-mode paths start from 1.0, all others from 0.0.
			if ( justPlayCamera.mode != CameraPathBezierAnimator.modes.reverse )
				justPlayCamera.Seek(0.0f);
			else
				justPlayCamera.Seek(1.0f);

			justPlayCamera.Play();

			if ( justPlayCamera.nextAnimation != null )
			{
				// The field is overwritten with the clone, so a later call clones that clone.
				GameObject nextCamera = Instantiate(justPlayCamera.nextAnimation.gameObject) as GameObject;
				justPlayCamera.nextAnimation = nextCamera.GetComponent<CameraPathBezierAnimator>();
				if ( justPlayCamera.nextAnimation != null )
				{
					justPlayCamera.nextAnimation.animationTarget = justPlayCamera.animationTarget;
					justPlayCamera.nextAnimation.AnimationFinished += OnAnimationFinished;
				}
			}
			else
			{
				justPlayCamera.AnimationFinished += OnAnimationFinished;				
			}
		}
	}

	/// <summary>
	/// Each AniType maps to its own info pair. Only Fever reverses the attach and look-at objects.
	/// </summary>
	public void PlayCamera(AniType type)
	{
		switch(type)
		{
		case AniType.Skill1:		PlayAnimationCamera(skillCamera1, skillCamera1Next, character, target);			break;
		case AniType.Skill2:		PlayAnimationCamera(skillCamera2, skillCamera2Next, character, target);			break;
		case AniType.Appearance:	PlayAnimationCamera(appearanceCamera, appearanceCameraNext, character, target);	break;
		case AniType.Win:			PlayAnimationCamera(winCamera, winCameraNext, character, target);				break;
		case AniType.Die:			PlayAnimationCamera(dieCamera, dieCameraNext, character, target);				break;
		case AniType.Fever:			PlayAnimationCamera(feverCamera, feverCameraNext, target, character);			break;
		}	
	}
	
	private void PlayAnimationCamera(CameraInfo info, CameraInfo nextInfo, GameObject attachObject, GameObject targetObject)
	{
		// If any of these is missing it returns before touching the current camera or the queue.
		if ( info == null || info.prefab == null || attachObject == null )
			return;

		_currentCameraInfo = info;
		_cameraInfos.Clear();
		
		if ( _currentCamera != null )
		{
			if ( _currentCamera.nextAnimation != null )
				Destroy(_currentCamera.nextAnimation.gameObject);

			Destroy(_currentCamera.gameObject);
			_currentCamera = null;
		}

		GameObject newCamera = Instantiate(info.prefab) as GameObject;
		SetTransformCamera(info, newCamera, attachObject);
		
 		_currentCamera = newCamera.GetComponent<CameraPathBezierAnimator>();
		
		// The path moves movingCamera's transform, not its own.
		_currentCamera.animationTarget				= movingCamera.transform;
		_currentCamera.AnimationPointReachedWithNumber	+= OnAnimationPointReachedWithNumber;
		
		if ( info.speed > 0.0f )
		{
			_currentCamera.pathSpeed = info.speed;
		}
		
		// NONE leaves the view user-controlled. SELF looks at the attach object, or at its named
		// descendant. TARGET does the same with targetObject, but only when that object is
		// non-null. If no target is found, the mode stays as the prefab had it.
		if ( info.target == TargetType.NONE )
		{
			_currentCamera.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
		}
		else if ( info.target == TargetType.SELF )
		{
			if ( string.IsNullOrEmpty(info.targetNode) )
			{
				_currentCamera.bezier.target = attachObject.transform;
			}
			else
			{
				_currentCamera.bezier.target = FindChildObj(attachObject.transform, info.targetNode);
			}

			if ( _currentCamera.bezier.target != null )
			{
				_currentCamera.bezier.mode = CameraPathBezier.viewmodes.target;
			}
		}
		else if ( info.target == TargetType.TARGET && targetObject != null )
		{
			if ( string.IsNullOrEmpty(info.targetNode) )
			{
				_currentCamera.bezier.target = targetObject.transform;
			}
			else
			{
				_currentCamera.bezier.target = FindChildObj(targetObject.transform, info.targetNode);
			}

			if ( _currentCamera.bezier.target != null )
			{
				_currentCamera.bezier.mode = CameraPathBezier.viewmodes.target;
			}
		}
		
		_mainCamera.enabled = false;
		
		if ( _currentCamera.mode != CameraPathBezierAnimator.modes.reverse )
			_currentCamera.Seek(0.0f);
		else
			_currentCamera.Seek(1.0f);

		_currentCamera.Play();

		// The next path is instantiated now, placed with the same attach object and given the same
		// moving camera. Its AnimationStarted triggers the handover, and its AnimationFinished
		// restores the main camera.
		if ( nextInfo != null && nextInfo.prefab != null )
		{
			_cameraInfos.Enqueue(nextInfo);
			GameObject newNextCamera = Instantiate(nextInfo.prefab) as GameObject;
			SetTransformCamera(nextInfo, newNextCamera, attachObject);
			
			CameraPathBezierAnimator nextAnimator = newNextCamera.GetComponent<CameraPathBezierAnimator>();
			nextAnimator.animationTarget				= _currentCamera.animationTarget;
			nextAnimator.AnimationFinished				+= OnAnimationFinished;
			nextAnimator.AnimationPointReachedWithNumber	+= OnAnimationPointReachedWithNumber;
			nextAnimator.AnimationStarted				+= OnNextAnimationStarted;

			if ( nextInfo.speed > 0.0f )
			{
				nextAnimator.pathSpeed = nextInfo.speed;
			}

			if ( nextInfo.target == TargetType.NONE )
			{
				nextAnimator.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
			}
			else if ( nextInfo.target == TargetType.SELF )
			{
				if ( string.IsNullOrEmpty(nextInfo.targetNode) )
				{
					nextAnimator.bezier.target = attachObject.transform;
				}
				else
				{
					nextAnimator.bezier.target = FindChildObj(attachObject.transform, nextInfo.targetNode);
				}
				
				if ( nextAnimator.bezier.target != null )
				{
					nextAnimator.bezier.mode = CameraPathBezier.viewmodes.target;
				}
			}
			else if ( nextInfo.target == TargetType.TARGET && targetObject != null )
			{
				if ( string.IsNullOrEmpty(nextInfo.targetNode) )
				{
					nextAnimator.bezier.target = targetObject.transform;
				}
				else
				{
					nextAnimator.bezier.target = FindChildObj(targetObject.transform, nextInfo.targetNode);
				}
				
				if ( nextAnimator.bezier.target != null )
				{
					nextAnimator.bezier.mode = CameraPathBezier.viewmodes.target;
				}
			}
			
			_currentCamera.nextAnimation = nextAnimator;
		}
		else
		{
			// With no next path, this path's own finish restores the main camera.
			_currentCamera.nextAnimation = null;
			_currentCamera.AnimationFinished += OnAnimationFinished;
		}
	}
	
	/// <summary>
	/// Its only callers pass a non-null attachObject. As an example of the unattached branch: a
	/// rotation of (0,90,0) with a position of (0,0,1) from an identity pose moves the path by 1
	/// along world x.
	/// </summary>
	private void SetTransformCamera(CameraInfo info, GameObject camPath, GameObject attachObject)
	{
		if ( camPath == null )
			return;
		
		if ( attachObject == null )
		{
			camPath.transform.rotation *= Quaternion.Euler(info.rotation);
			camPath.transform.position += camPath.transform.rotation * info.position;
			if (info.scale != Vector3.zero && info.scale != Vector3.one)
			{
				camPath.transform.localScale = Vector3.Scale(camPath.transform.localScale, info.scale);
			}
		}
		else
		{
			if(string.IsNullOrEmpty(info.attachPos))
			{
				// The attach object's rotation is combined with info.rotation. The attach position
				// has y zeroed, so (5,2,3) becomes (5,0,3) and the path sits at ground height.
				camPath.transform.rotation *= (attachObject.transform.rotation * Quaternion.Euler(info.rotation));
				Vector3 pos			= attachObject.transform.position;
				pos.y				= 0;
				camPath.transform.position	= camPath.transform.rotation * camPath.transform.position + pos + (camPath.transform.rotation * info.position);
				if (info.scale != Vector3.zero && info.scale != Vector3.one)
				{
					camPath.transform.localScale = Vector3.Scale(camPath.transform.localScale, info.scale);
				}	
			}
			else if ( info.attachPos == "Root" )
			{
				// Offsets are applied before parenting. After parenting, the world pose is copied
				// into the local pose, so the prefab's pose becomes relative to the attach object.
				camPath.transform.localPosition		+= info.position;
				camPath.transform.localRotation		*= Quaternion.Euler(info.rotation);
				if (info.scale != Vector3.zero && info.scale != Vector3.one)
				{
					camPath.transform.localScale = Vector3.Scale(camPath.transform.localScale, info.scale);
				}

				camPath.transform.parent			= attachObject.transform;
				camPath.transform.localPosition	= camPath.transform.position;
				camPath.transform.localRotation	= camPath.transform.rotation;
			}
			else
			{
				// If the named descendant is not found, the path stays where it was instantiated.
				Transform obj = FindChildObj(attachObject.transform, info.attachPos);
				if ( obj != null )
				{
					camPath.transform.localPosition	+= info.position;
					camPath.transform.localRotation	*= Quaternion.Euler(info.rotation);
					if (info.scale != Vector3.zero && info.scale != Vector3.one)
					{
						camPath.transform.localScale = Vector3.Scale(camPath.transform.localScale, info.scale);
					}

					camPath.transform.parent		= obj;
					camPath.transform.localPosition	= camPath.transform.position;
					camPath.transform.localRotation	= camPath.transform.rotation;
				}
			}
		}
	}
	

	/// <summary>
	/// 재귀로 돌면서 오브젝트 찾기
	/// </summary>
	/// <param name="parent"></param>
	/// <param name="objectName"></param>
	/// <returns></returns>
	private Transform FindChildObj(Transform parent, string objectName)
	{
		// Depth-first search: direct children are checked first, then each child subtree in order.
		// It returns the first match, or null.
		if ( parent == null )
			return null;

		Transform obj = parent.FindChild(objectName);
		
		if ( parent.FindChild(objectName) == null )
		{
			for (int i = 0; i < parent.childCount; ++i)
			{
				var t = parent.GetChild(i);
				
				obj = FindChildObj(t, objectName);
				if ( obj != null )
					break;
			}
		}
		
		return obj;
	}

	/// <summary>
	/// Returns the first matching entry. The 0 returned on no match leaves the speed unchanged,
	/// because the caller applies only values above 0.
	/// </summary>
	private float GetPointSpeed(CameraInfo info, int pointNum)
	{
		for ( int i = 0; i < info.pointSpeed.Length; ++i )
		{
			if ( info.pointSpeed[i].pointNum == pointNum )
				return info.pointSpeed[i].speed;
		}
		return 0.0f;
	}

	private string GetTweenName(CameraInfo info, int pointNum)
	{
		for ( int i = 0; i < info.shake.Length; ++i )
		{
			if ( info.shake[i].pointNum == pointNum )
				return info.shake[i].tweenName;
		}
		return null;
	}
	
	/// <summary>
	/// Ends the chain: the last path is destroyed and the main camera is shown again.
	/// </summary>
	private void OnAnimationFinished()
	{
		if ( _currentCamera != null )
		{
			Destroy(_currentCamera.gameObject);
		}
		_mainCamera.enabled = true;
		_currentCamera = null;
	}
	
	private void OnNextAnimationStarted()
	{
		if ( _currentCamera != null )
		{
			// Destroy is deferred to the end of the frame, so nextAnimation can still be read
			// below.
			Destroy(_currentCamera.gameObject);

			if ( _currentCamera.nextAnimation != null )
			{
				if ( nextEvents != null )
				{
					nextEvents();
					nextEvents = null;
				}
				_currentCamera = _currentCamera.nextAnimation;
				// This pairs the new path with the info enqueued when it was created.
				_currentCameraInfo = _cameraInfos.Dequeue();
			}
		}
	}

	/// <summary>
	/// 애니메이션 도중 카메라 이펙트를 위함
	/// 현재 인덱스의 애니메이션 정보를 가져와 카메라 이펙트를 거는 방식
	/// </summary>
	/// <param name="pointNumber"></param>
	private void OnAnimationPointReachedWithNumber(int pointNumber)
	{
		if(_currentCameraInfo == null)
			return;

		// _currentCameraInfo follows the handover, so after it the next path's point settings
		// apply.
		float speed = GetPointSpeed(_currentCameraInfo, pointNumber);
		if ( speed > 0.0f )
		{
			_currentCamera.pathSpeed = speed;
		}
		
		string tweenName = GetTweenName(_currentCameraInfo, pointNumber);
		if ( !string.IsNullOrEmpty(tweenName) )
		{
			// pointNumber indexes controlPoints directly, so a CameraShake.pointNum is a control
			// point index.
			var bezierPoint = _currentCamera.bezier.controlPoints[pointNumber];
			if ( bezierPoint != null )
			{
				iTweenEvent tweenEvent = iTweenEvent.GetEvent(bezierPoint.gameObject, tweenName);
				tweenEvent.Play();
			}
		}
	}

	/// <summary>
	/// Builds a camera under parent that faces opposite the parent's forward, clears to black and
	/// draws at depth 2. Its Animator gets the controller loaded from Resources at path, and is
	/// returned for the caller to drive.
	/// </summary>
	public Animator PlayAnimatorCamera(string path, Transform parent)
	{
		TurnOffAllCamera();
		
		Destroy(_animatorCamera);
		
		_animatorCamera					= new GameObject("AnimatorCamera");
		_animatorCamera.transform.parent	= parent;
		_animatorCamera.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

		Camera cam				= _animatorCamera.AddComponent<Camera>();
		cam.clearFlags			= CameraClearFlags.SolidColor;
		cam.backgroundColor		= Color.black;
		cam.nearClipPlane		= 0.3f;
		cam.farClipPlane		= 1000.0f;
		cam.depth				= 2.0f;

		AfAutoScalingViewport autoScaling = _animatorCamera.AddComponent<AfAutoScalingViewport>();

		Animator ani					= _animatorCamera.AddComponent<Animator>();
		RuntimeAnimatorController ac	= Resources.Load(path, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		ani.runtimeAnimatorController	= ac;
		
		return ani;
	}
	}
}
