/*
 * Makes its object trail target. Each LateUpdate smooth-damps every position axis and the yaw
 * toward the target while keeping its own pitch and roll. Nothing moves while time scale is below
 * 0.0001, so the camera freezes during a pause. Start, SetTarget and Reset snap it straight onto
 * the target.
 */
using UnityEngine;

namespace MultiplayBattle
{
public class AfFollowCamera : MonoBehaviour
{
	public Transform target;
		
	public float moveSmoothLag		= 0.12f;
	public float moveMaxSpeed		= 60.0f;
	
	public float rotateSmoothLag	= 0.12f;
	public float rotateMaxSpeed		= 140.0f;
	
	/// <summary>
	/// Velocities SmoothDamp carries between frames. A snap does not reset them.
	/// </summary>
	private float _moveVelocityX	= 0.0f;
	private float _moveVelocityY	= 0.0f;
	private float _moveVelocityZ	= 0.0f;
	private float _rotVelocity		= 0.0f;
	
	private Vector3 _newPostition	= new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3 _newEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);

	
	/// <summary>
	/// start
	/// </summary>
	private void Start ()
	{
		if (target) 
		{
			DidChangeTarget(); // assure that we are at default position and rotation
		}
	}
	
	public void SetTarget(Transform target) 
	{
		// A null argument is ignored and the old target kept.
		if (target) 
		{
			this.target = target;
			DidChangeTarget();
		}
	}
	
	private void DidChangeTarget() 
	{
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
	
	public void Reset() 
	{
		if (target) 
		{
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}

	/// <summary>
	/// update
	/// </summary>
	private void LateUpdate()
	{
		// Runs in LateUpdate, after Update, so the target's movement for this frame is followed.
		if ( target && Time.timeScale >= 0.0001f )
		{
			PositionDamping();
			RotateionDamping();
		}
	}
	
	/// <summary>
	/// 감속으로 위치 이동
	/// </summary>
	private void PositionDamping()
	{
		// moveMaxSpeed caps each axis separately, in units per second.
		_newPostition.x = Mathf.SmoothDamp(transform.position.x, target.position.x, ref _moveVelocityX, moveSmoothLag, moveMaxSpeed);
		_newPostition.y = Mathf.SmoothDamp(transform.position.y, target.position.y, ref _moveVelocityY, moveSmoothLag, moveMaxSpeed);
		_newPostition.z = Mathf.SmoothDamp(transform.position.z, target.position.z, ref _moveVelocityZ, moveSmoothLag, moveMaxSpeed);
		
		transform.position = _newPostition;
	}
	
	/// <summary>
	/// 감속으로 Y축 회전
	/// </summary>
	private void RotateionDamping()
	{
		_newEulerAngles.x = transform.rotation.eulerAngles.x;
		// SmoothDampAngle takes the short way round, so going from 350 to 10 degrees turns 20
		// degrees, not 340.
		_newEulerAngles.y = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.y, target.rotation.eulerAngles.y, ref _rotVelocity, rotateSmoothLag, rotateMaxSpeed);
		_newEulerAngles.z = transform.rotation.eulerAngles.z;
		
		transform.rotation = Quaternion.Euler(_newEulerAngles);
	}

}
}
