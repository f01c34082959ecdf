/*
 * Scene singleton that launches spirit objects toward a UI target and renders them with a
 * dedicated camera. Start waits for mainCamera, then adds a child camera that copies it, clears
 * only depth, renders only the TransparentFX layer and draws at depth 99, so spirits appear over
 * the main view. Both shoot methods work out a world start point and schedule count DelayShoot
 * coroutines, each with a random delay of 0 to 0.4 s. Each coroutine instantiates the prefab under
 * this transform and configures an AfSpirit on it. DestroyAll removes every child and any pending
 * shots.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    /// <summary>
    /// 添付クラス
    /// 魂エフェクトを管理するクラス
    /// </summary>
	public class AfSpiritEffect : MonoSingleton<AfSpiritEffect>
	{
		public Camera uiCamera;
		public Camera mainCamera;
		public GameObject target;

		/// <summary>
		/// スピリットの専用カメラ
		/// </summary>
		private Camera _effectCamera;

		private IEnumerator Start()
		{
			// mainCamera may be assigned after Start begins, so this polls once per frame until it
			// is set.
			while ( mainCamera == null || mainCamera.gameObject == null )
			{
				yield return null;
			}

			GameObject go = new GameObject("SpiritEffectCamera");
			go.transform.parent = mainCamera.transform;
			_effectCamera = go.AddComponent<Camera>();
			// All settings are copied from the main camera first; the following lines then change
			// only clearing, culling and draw order.
			_effectCamera.CopyFrom(mainCamera);
			_effectCamera.clearFlags = CameraClearFlags.Depth;
			_effectCamera.cullingMask = 1 << LayerMask.NameToLayer("TransparentFX");
			_effectCamera.depth = 99;
		}

		/// <summary>
		/// ワールド空間の指定座標からオブジェクトを射出
		/// </summary>
		/// <param name='worldPoint'>
		/// ワールド座標
		/// </param>
		/// <param name='count'>
		/// 魂オブジェクトの数
		/// </param>
		/// <param name="arrivalEvent">
		/// オブジェクトがターゲットに到着したときのコールバック
		/// </param>
		public void ShootSpiritFromWorldPoint(Vector3 worldPoint, int count, System.Action arrivalEvent)
		{
			GameObject prefab = MonoSingletonPersistent<AfEffectManager>.Instance.GetPrefab(323);
			// arrivalEvent is passed to every spirit, so it fires once per arrival, up to count
			// times; a count of zero or less spawns nothing.
			for ( int i = 0 ; i < count ; i++ )
			{
				// World-point shots use force 10 and a homing delay of 0.3, versus 12 and 0.2 for
				// UI-point shots.
				StartCoroutine( DelayShoot(UnityEngine.Random.Range(0f, 0.4f), prefab, worldPoint, i, count, 10f, 0.3f, arrivalEvent) );
			}
		}
		
		/// <summary>
		/// ＵＩ空間(座標はワールド空間原点からの位置）から魂オブジェクトを射出
		/// </summary>
		/// <param name='uiPoint'>
		/// ワールド空間上の座標、画面サイズ座標へ変換する（カメラ情報は、係数計算用として利用）
		/// </param>
		/// <param name='count'>
		/// 魂オブジェクトの数
		/// </param>
		/// <param name="arrivalEvent">
		/// オブジェクトがターゲットに到着したときのコールバック
		/// </param>
		public void ShootSpiritFromUIPoint(Vector3 uiPoint, int count, System.Action arrivalEvent)
		{
			GameObject prefab = MonoSingletonPersistent<AfEffectManager>.Instance.GetPrefab(323);
			Vector3 uicp = uiCamera.WorldToScreenPoint(uiPoint);
			// The UI point's screen position is placed at a fixed depth of 9 in front of the main
			// camera to get the spawn point.
			uicp.z = 9;
			Vector3 worldPoint = mainCamera.ScreenToWorldPoint(uicp);

			for ( int i = 0 ; i < count ; i++ )
			{
				StartCoroutine( DelayShoot(UnityEngine.Random.Range(0f, 0.4f), prefab, worldPoint, i, count, 12f, 0.2f, arrivalEvent) );
			}
		}

		/// <summary>
		/// 遅延時間実行後に、ワールド空間の指定座標からオブジェクトを射出
		/// </summary>
		/// <param name='delay'>
		/// 遅延時間
		/// </param>
		/// <param name='prefab'>
		/// プレハブ、遅延処理で使用
		/// </param>
		/// <param name='worldPoint'>
		/// ワールド座標
		/// </param>
		/// <param name='index'>
		/// ソウル（魂）オブジェクトのインデックス
		/// </param>
		/// <param name='count'>
		/// 総オブジェクト数
		/// </param>
		/// <param name='shootForce'>
		/// オブジェクト発射威力
		/// </param>
		/// <param name='hommingDelay'>
		/// ターゲット追跡実行までの時間
		/// </param>
        /// <param name="arrivalEvent">
        /// オブジェクトがターゲットに到着したときのコールバック
        /// </param>
		private IEnumerator DelayShoot(float delay
									   , GameObject prefab
									   , Vector3 worldPoint
									   , int index
									   , int count
									   , float shootForce
									   , float hommingDelay
				                       , System.Action arrivalEvent)
		{
			// With zero delay there is no wait, and the spirit spawns in the same frame as the
			// shoot call.
			if ( delay > float.Epsilon )
			{
				yield return new WaitForSeconds(delay);
			}

			GameObject spiritObject = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			spiritObject.transform.position = worldPoint;
			// Parenting after positioning keeps the world position, and DestroyAll can later find
			// the spirit among this object's children.
			spiritObject.transform.parent = transform;

			AfSpirit spirit = spiritObject.AddComponent<AfSpirit>();
			spirit.uiCamera = uiCamera;
			spirit.mainCamera = mainCamera;
			spirit.spiritIndex = index;
			spirit.spiritMaxCount = count;
			spirit.uiTarget = target;
			// Each spirit takes the camera's forward at its own spawn time, so with different
			// random delays they may aim from different views.
			spirit.shootForward = mainCamera.transform.forward;
			spirit.shootForce = shootForce;
			spirit.hommingDelay = hommingDelay;
			spirit.arrivalEvent = arrivalEvent;
		}

		// Object以下所有Spiritオブジェクトを削除
		public void DestroyAll()
		{
			// Destroy takes effect at the end of the frame, so childCount stays fixed during the
			// loop and every child is visited.
			for ( int i = 0 ; i < transform.childCount ; i++ )
			{
				Destroy(transform.GetChild(i).gameObject);
			}

			// Stopping the coroutines cancels DelayShoot calls still waiting, so no spirit spawns
			// after the cleanup.
			StopAllCoroutines();
		}
	}
}
