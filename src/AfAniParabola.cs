/*
 * Moves the object along a ballistic path after startDelay, adding gravity plus an extra force
 * into velocity and velocity into local position on each physics step. OnEnable resets the state
 * and fixes the sign of the force, and FixedUpdate applies the force as ForceType selects. The
 * alternation values are static, so enables on every instance share one sign toggle.
 */
using UnityEngine;

public class AfAniParabola : MonoBehaviour
{
	// 초기 대기시간.
	public float startDelay;
	private float _delay;
	// 힘 적용 방식 선택
	public enum ForceType
	{
		Once,		// 한번만 추가됨.
		Interval,	// 간격 시간에 따라 추가됨.
		Always		// 계속 추가됨.
	}
	public ForceType addForceType;
	// 힘이 추가되는 간격 시간.
	public float addForceInterval;
	private float _interval;
	// 적용될 중력힘.
	public Vector3 gravity = new Vector3(0f, -9.8f, 0f);
	// 추가되는 힘.
	public Vector3 addForce = Vector3.zero;
	private Vector3 _force = Vector3.zero;
	private Vector3 _addForce = Vector3.zero;
	private Vector3 _velocity = Vector3.zero;
	// X,Y,Z축 Addforce 값 교체 여부.
	public bool alternateAxisX;
	public bool alternateAxisY;
	public bool alternateAxisZ;
	/// <summary>
	/// Each enable with the flag set toggles the shared value. With an addForce.x of 3, successive
	/// enables give 3, -3, 3, while a component under 1 in size truncates to 0 and is negated every
	/// time.
	/// </summary>
	private static int _alternateAxisXValue = 1;
	private static int _alternateAxisYValue = 1;
	private static int _alternateAxisZValue = 1;

	void OnEnable()
	{
		_delay = 0f;
		_velocity = Vector3.zero;
		_force = addForce;
		if (alternateAxisX)
		{
			_alternateAxisXValue *= -1;
			if (EqualSign((int)_force.x, _alternateAxisXValue))
				_force.x *= -1f;
		}
		if (alternateAxisY)
		{
			_alternateAxisYValue *= -1;
			if (EqualSign((int)_force.y, _alternateAxisYValue))
				_force.y *= -1f;
		}
		if (alternateAxisZ)
		{
			_alternateAxisZValue *= -1;
			if (EqualSign((int)_force.z, _alternateAxisZValue))
				_force.z *= -1f;
		}
		_addForce = _force;
		if (addForceType != ForceType.Once)
			_force = Vector3.zero;
	}

	void FixedUpdate()
	{
		if (_delay <= startDelay)
		{
			_delay += Time.fixedDeltaTime;
			return;
		}
		// Always and Interval add _addForce into _force, so the applied force keeps growing rather
		// than staying constant.
		if (addForceType == ForceType.Always)
			_force += _addForce;
		else if (addForceType == ForceType.Interval)
		{
			if (_interval > addForceInterval)
			{
				_force += _addForce;
				_interval = 0f;
			}
			else
				_interval += Time.fixedDeltaTime;
		}
		_velocity += (_force + gravity) * Time.fixedDeltaTime;
		transform.localPosition += _velocity * Time.fixedDeltaTime;
		if (addForceType == ForceType.Once)
			_force = Vector3.zero;
	}

	private bool EqualSign(int a, int b)
	{
		return a * b >= 0;
	}
}
