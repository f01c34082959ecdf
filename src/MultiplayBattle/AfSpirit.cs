/*
 * Flies one spirit from its spawn point toward the world point that lines up on screen with a UI
 * target, fanned out with its siblings. Start moves the object to the effect-camera layer, creates
 * a small trigger sphere at the projected target and derives a launch direction from spiritIndex
 * and spiritMaxCount. Update keeps the target and its sphere at the projected UI position.
 * FixedUpdate blends velocity from the launch direction toward the target. Touching its own sphere
 * fires arrivalEvent and destroys both objects.
 */
using UnityEngine;

namespace MultiplayBattle
{
    /// <summary>
    /// 添付機能クラス
    /// ソウル(魂）オブジェクト制御
    /// ターゲット追跡とオブジェクトフォーメーションを行う
    /// </summary>
	public class AfSpirit : MonoBehaviour 
	{
		public int spiritIndex = 0;
        /// <summary>
        /// ソウル(魂）オブジェクトの最大数
        /// </summary>
		public int spiritMaxCount = 5;
		
        /// <summary>
        /// ソウル(魂）オブジェクト発射力
        /// </summary>
		public float shootForce = 10;

		public Camera uiCamera;
		public Camera mainCamera;

		public GameObject uiTarget;
		GameObject _targetCollider;
		
		Vector3 _velocity = Vector3.zero;
		Vector3 _shootDirection = Vector3.zero;
		public Vector3 shootForward;

        /// <summary>
        /// ターゲット追跡開始までの時間 
        /// </summary>
		public float hommingDelay = 0.5f;
		
        /// <summary>
        /// ターゲットと現在地の距離
        /// </summary>
		float _distance;

        /// <summary>
        /// ターゲット追跡にかかる時間 
        /// </summary>
		float _hommingNormalizedTime = 0f;

        /// <summary>
        /// 目標到達時のコールバック
        /// </summary>
		public System.Action arrivalEvent = null;

        /// <summary>
        /// ターゲットオブジェクトの視覚上の位置
        /// </summary>
        Vector3 _target;


		private void Start() 
		{
            // エフェクト専用カメラで描画するためレイヤーを変更
            gameObject.layer = LayerMask.NameToLayer("TransparentFX");

            // ターゲットオブジェクトの遅延のない初期化処理、カメラの移動方向は{見た目上のオブジェクトの位置}に依存
			_distance = (mainCamera.transform.position - transform.position).magnitude;
			_targetCollider = new GameObject();
			// The target sphere shares this object's parent, so when the spirit is spawned by
			// AfSpiritEffect, DestroyAll also removes the sphere.
			_targetCollider.transform.parent = transform.parent;
			_targetCollider.transform.position = UpdateTargetPosition();

            // ターゲットオブジェクトの接触判定付加
			SphereCollider col = _targetCollider.AddComponent<SphereCollider>();
			col.isTrigger = true;
			col.radius = 0.1f;

            //オブジェクトの発射方向を設定
			
            // キャラクターの視線方向に魂オブジェクトの発射方向を設定
			float shootSp = ((float) spiritIndex + 1f) / (float) spiritMaxCount * 180f;
			float shootSpOffset = (180f / (float) spiritMaxCount) * 0.5f;
			shootSp -= shootSpOffset;
			_shootDirection = Quaternion.LookRotation(shootForward) * Quaternion.Euler(new Vector3(0, 0, shootSp - 90)) * new Vector3(0, 3, -2);
		}

		private void Update()
		{
            // ターゲットの位置を更新
			_target = UpdateTargetPosition();
			_targetCollider.transform.position = _target;
		}

		private void FixedUpdate()
		{
            //ターゲットの方向を計算
			Vector3 toTargetDir = _target - transform.position;
			toTargetDir.Normalize();

            //ターゲット方向に移動する処理

			_hommingNormalizedTime += (Time.fixedDeltaTime / hommingDelay);
			// The blending is the same as in AfObjectFlyToUI. hommingDelay sets how long the
			// launch direction fades into the target direction; after that the previous velocity's
			// weight drops by 0.1 per unit of normalized time.
			if ( _hommingNormalizedTime >= 1f )
			{
				Vector3 sv = _velocity.normalized * Mathf.Lerp(1f, 0f, (_hommingNormalizedTime - 1f) * 0.1f);
				Vector3 tv = toTargetDir * Mathf.Lerp(0f, 1f, (_hommingNormalizedTime - 1f) * 0.1f);
				_velocity = (sv + tv).normalized;
			}
			else
			{
				Vector3 sd = _shootDirection * Mathf.Lerp(1f, 0f, _hommingNormalizedTime);
				Vector3 td = toTargetDir * Mathf.Lerp(0f, 1f, _hommingNormalizedTime);
				_velocity = (sd + td).normalized;
			}

			// Speed is constant at shootForce, and unlike AfObjectFlyToUI no scaling is applied as
			// the spirit nears the target.
			transform.position += (_velocity * shootForce * Time.fixedDeltaTime);
		}

		private Vector3 UpdateTargetPosition()
		{
            // ＵＩ空間を3D空間に変更してメインカメラのポジションに変換
			Vector3 uicp = uiCamera.WorldToScreenPoint(uiTarget.transform.position);
			uicp.z = _distance;
			return mainCamera.ScreenToWorldPoint(uicp);
		}

		private void OnTriggerEnter(Collider other)
		{
            // 目的の位置でターゲットオブジェクトと接触した場合
			if ( other.gameObject == _targetCollider )
			{
				if ( arrivalEvent != null ) { arrivalEvent(); }
				Destroy(_targetCollider);
				Destroy(this.gameObject);
			}
		}
	}
}
