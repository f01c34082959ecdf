using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// ミサイル
	/// One flying effect: it moves toward its target at a constant speed (following the target when
	/// homing) and reports the hit through its handler when it arrives, then removes itself.
	/// </summary>
	public class AfMissileObject : MonoBehaviour
	{
		/// <summary>
		/// eventData is what the shooter passed along (the skill id, or -1 for a normal attack).
		/// </summary>
		public delegate void HitEventHandler(int eventData, int motionIndex, int effectID, Transform effectTransform);

		private Transform _target;
		private Vector3 _targetPosition;
		private float _speed;
		private bool _homing;
		private HitEventHandler _handler;
		private int _eventData;
		private int _motionIndex;
		private int _effectID;
		private bool _shot = false;

		/// <summary>
		/// A speed of 0 or less arrives on the next frame.
		/// </summary>
		public void Shoot(Transform target, float speed, bool homing, HitEventHandler handler, int eventData, int motionIndex, int effectID)
		{
			_target = target;
			_targetPosition = target.position;
			_speed = speed;
			_homing = homing;
			_handler = handler;
			_eventData = eventData;
			_motionIndex = motionIndex;
			_effectID = effectID;
			_shot = true;
		}

		private void Update()
		{
			if (!_shot)
				return;

			if (_homing && _target != null)
				_targetPosition = _target.position;

			Vector3 toTarget = _targetPosition - transform.position;
			float step = _speed * Time.deltaTime;
			if (_speed <= 0.0f || toTarget.magnitude <= step)
			{
				transform.position = _targetPosition;
				Hit();
				return;
			}

			transform.position += toTarget.normalized * step;
			transform.rotation = Quaternion.LookRotation(toTarget);
		}

		private void Hit()
		{
			_shot = false;
			if (_handler != null)
				_handler(_eventData, _motionIndex, _effectID, transform);
			Destroy(gameObject);
		}
	}
}
