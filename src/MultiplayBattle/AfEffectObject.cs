using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MultiplayBattle
{
	/// <summary>
	/// エフェクトオブジェクト
	/// One playing effect of the effect table, made by AfEffectManager under its own object. It waits
	/// delayFrame, shows the prefab at the attach node (following it, or left where the target was),
	/// fires the effect's function (missiles, timed events, spirits) through the hit handler, and stops
	/// itself after lengthFrame (0 plays until StopEffect). Frames count at 60 per second.
	/// </summary>
	public class AfEffectObject : MonoBehaviour
	{
		private AfEffectManager.EffectInfo _info;
		private Transform _followNode;
		private Vector3 _adjustPosition;

		private int effectID
		{
			get { return _info == null ? 0 : _info.id; }
		}

		public void ShowEffect(AfEffectManager.EffectInfo info, GameObject prefab, GameObject attachObject, GameObject shootTarget, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			StartCoroutine(Play(info, prefab, attachObject, true, Vector3.zero, shootTarget, handler, eventData, motionIndex));
		}

		public void ShowEffect(AfEffectManager.EffectInfo info, GameObject prefab, GameObject attachObject, Vector3 adjustPosition)
		{
			StartCoroutine(Play(info, prefab, attachObject, true, adjustPosition, null, null, -1, -1));
		}

		/// <summary>
		/// Target effects stay where the target was when they appear.
		/// </summary>
		public void ShowTargetEffect(AfEffectManager.EffectInfo info, GameObject prefab, GameObject attachObject, GameObject shootTarget, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			StartCoroutine(Play(info, prefab, attachObject, false, Vector3.zero, shootTarget, handler, eventData, motionIndex));
		}

		public void ShowTargetEffect(AfEffectManager.EffectInfo info, GameObject prefab, GameObject attachObject, Vector3 adjustPosition)
		{
			StartCoroutine(Play(info, prefab, attachObject, false, adjustPosition, null, null, -1, -1));
		}

		/// <summary>
		/// Missiles already flying keep going; pending events and missiles are dropped.
		/// </summary>
		public void StopEffect()
		{
			StopAllCoroutines();
			_followNode = null;
			Destroy(gameObject);
		}

		private IEnumerator Play(AfEffectManager.EffectInfo info, GameObject prefab, GameObject attachObject, bool follow, Vector3 adjustPosition,
		                         GameObject shootTarget, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			_info = info;
			_adjustPosition = adjustPosition;

			if (info.disablePrev)
				StopPreviousEffects(info.id);

			if (info.delayFrame > 0)
				yield return new WaitForSeconds(info.delayFrame / 60.0f);

			// The attach object may be gone by the time the delay ends.
			if (attachObject == null)
			{
				StopEffect();
				yield break;
			}

			Transform node = GetAttachNode(attachObject.transform, info.attachNodeName);
			Place(node);
			if (follow)
				_followNode = node;

			bool isMissile = info.functionType == AfEffectManager.EffectFunction.Missile
				|| info.functionType == AfEffectManager.EffectFunction.DelayMissile
				|| info.functionType == AfEffectManager.EffectFunction.Homming
				|| info.functionType == AfEffectManager.EffectFunction.DelayHomming;

			if (isMissile && shootTarget != null)
			{
				StartCoroutine(ShootMissiles(info, prefab, shootTarget, handler, eventData, motionIndex));
			}
			else
			{
				if (prefab != null)
				{
					GameObject instance = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
					instance.transform.parent = transform;
					instance.transform.localScale = Vector3.one;
				}

				if (info.functionType == AfEffectManager.EffectFunction.SendEvent)
				{
					StartCoroutine(SendEvents(info, handler, eventData, motionIndex));
				}
				else if (info.functionType == AfEffectManager.EffectFunction.Spirit)
				{
					MonoSingleton<AfSpiritEffect>.Instance.ShootSpiritFromWorldPoint(transform.position, info.missileCount, () =>
					{
						if (handler != null)
							handler(eventData, motionIndex, info.id, null);
					});
				}
			}

			if (info.lengthFrame > 0)
			{
				yield return new WaitForSeconds(info.lengthFrame / 60.0f);
				StopEffect();
			}
		}

		private void LateUpdate()
		{
			if (_followNode != null)
				Place(_followNode);
		}

		private void Place(Transform node)
		{
			transform.position = node.position + node.rotation * (_info.position + _adjustPosition);
			transform.rotation = node.rotation * Quaternion.Euler(_info.rotation);
			transform.localScale = _info.scale;
		}

		private Transform GetAttachNode(Transform root, string nodeName)
		{
			if (string.IsNullOrEmpty(nodeName))
				return root;
			Transform node = AfUtility.RecursiveFindChild(root, nodeName);
			return node != null ? node : root;
		}

		private void StopPreviousEffects(int id)
		{
			if (transform.parent == null)
				return;
			AfEffectObject[] effects = transform.parent.GetComponentsInChildren<AfEffectObject>();
			for (int i = 0; i < effects.Length; ++i)
			{
				if (effects[i] != this && effects[i].effectID == id)
					effects[i].StopEffect();
			}
		}

		/// <summary>
		/// Missiles are made missileCreateDelayAmount frames apart, missile i offset by
		/// missilePosAmount * i and flying at missileSpeed + missileSpeedAmount * i. The delayed kinds
		/// wait until all are made and then fly one by one, missileShootDelayAmount frames apart. The
		/// missiles fly under the manager, so stopping this effect does not take back a hit already on
		/// its way.
		/// </summary>
		private IEnumerator ShootMissiles(AfEffectManager.EffectInfo info, GameObject prefab, GameObject shootTarget, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			bool homing = info.functionType == AfEffectManager.EffectFunction.Homming || info.functionType == AfEffectManager.EffectFunction.DelayHomming;
			bool delayed = info.functionType == AfEffectManager.EffectFunction.DelayMissile || info.functionType == AfEffectManager.EffectFunction.DelayHomming;

			List<AfMissileObject> created = new List<AfMissileObject>();
			for (int i = 0; i < info.missileCount; ++i)
			{
				if (i > 0 && info.missileCreateDelayAmount > 0)
					yield return new WaitForSeconds(info.missileCreateDelayAmount / 60.0f);

				GameObject go = new GameObject(info.fileName);
				go.transform.parent = transform.parent;
				go.transform.position = transform.position + transform.rotation * (info.missilePosAmount * i);
				go.transform.rotation = transform.rotation;
				if (prefab != null)
				{
					GameObject instance = Instantiate(prefab, go.transform.position, go.transform.rotation) as GameObject;
					instance.transform.parent = go.transform;
				}
				AfMissileObject missile = go.AddComponent<AfMissileObject>();
				created.Add(missile);

				if (!delayed)
					missile.Shoot(shootTarget.transform, info.missileSpeed + info.missileSpeedAmount * i, homing, handler, eventData, motionIndex, info.id);
			}

			if (delayed)
			{
				for (int i = 0; i < created.Count; ++i)
				{
					if (info.missileShootDelayAmount > 0)
						yield return new WaitForSeconds(info.missileShootDelayAmount / 60.0f);
					if (created[i] != null && shootTarget != null)
						created[i].Shoot(shootTarget.transform, info.missileSpeed + info.missileSpeedAmount * i, homing, handler, eventData, motionIndex, info.id);
				}
			}
		}

		/// <summary>
		/// eventDelayFrame counts from the moment the effect appears.
		/// </summary>
		private IEnumerator SendEvents(AfEffectManager.EffectInfo info, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			float start = Time.time;
			for (int i = 0; i < info.eventDelayFrame.Count; ++i)
			{
				float wait = start + info.eventDelayFrame[i] / 60.0f - Time.time;
				if (wait > 0.0f)
					yield return new WaitForSeconds(wait);
				if (handler != null)
					handler(eventData, motionIndex, info.id, transform);
			}
		}
	}
}
