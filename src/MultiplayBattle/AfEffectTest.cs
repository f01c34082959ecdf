using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// エフェクト確認用
	/// Shows effect prefabs set in the inspector on a model, for checking them against its animation
	/// events (AfEffectEventReceiver calls it).
	/// </summary>
	public class AfEffectTest : MonoBehaviour
	{
		[System.Serializable]
		public class EffectInfo
		{
			public GameObject prefab;
			public string attachNodeName = string.Empty;
			public Vector3 position = Vector3.zero;
			public Vector3 rotation = Vector3.zero;
			public Vector3 scale = Vector3.one;
			/// <summary>
			/// Seconds until the effect is removed; 0 keeps it.
			/// </summary>
			public float length = 0.0f;
		}

		/// <summary>
		/// Attached effects follow the node; the others are left in the world where it was. skillID is
		/// the skill the effect belongs to, for the log.
		/// </summary>
		public void ShowEffect(EffectInfo info, GameObject attachObject, bool attach, int skillID)
		{
			if (info == null || info.prefab == null || attachObject == null)
				return;

			Transform node = attachObject.transform;
			if (!string.IsNullOrEmpty(info.attachNodeName))
			{
				Transform found = AfUtility.RecursiveFindChild(node, info.attachNodeName);
				if (found != null)
					node = found;
			}

			GameObject effect = Instantiate(info.prefab, node.position + node.rotation * info.position, node.rotation * Quaternion.Euler(info.rotation)) as GameObject;
			effect.transform.localScale = info.scale;
			if (attach)
				effect.transform.parent = node;
			if (info.length > 0.0f)
				Destroy(effect, info.length);

			Debug.Log(string.Format("AfEffectTest: {0} on {1} (skill {2})", info.prefab.name, node.name, skillID));
		}
	}
}
