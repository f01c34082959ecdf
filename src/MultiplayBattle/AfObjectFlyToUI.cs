/*
 * Flies a 3D object toward the world point that lines up on screen with a UI element, then removes
 * it. Start fixes the projection depth from the main camera, detaches the target collider, spins
 * the rigidbody and removes the shadow. Every frame, Update re-projects the UI target and moves
 * the collider there. FixedUpdate steers from an upward launch toward that point and shrinks the
 * object as it closes in. On entering a trigger tagged "Drop", it fires arrivalEvent, freezes at
 * the target and destroys itself and the collider one second later.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    /// <summary>
    /// 添付機能クラス
    /// 3D空間のオブジェクトをＵＩ空間に届く
    /// </summary>
	public class AfObjectFlyToUI : MonoBehaviour 
	{
		public Camera uiCamera;
		public Camera mainCamera;

		public GameObject shadow;
		public GameObject model;
		public GameObject effect;
		public GameObject uiTarget;
		public GameObject targetCollider;
        
		Vector3 _velocity = Vector3.zero;
		Vector3 _shootDirection = Vector3.zero;

		public float force = 10;
		/// <summary>
		/// Measured once in Start. It serves as the screen depth for every target projection and as
		/// the starting distance for the scale falloff.
		/// </summary>
		float _distance;
        
		float _hommingDelay = 0.5f;
		float _hommingNormalizedTime = 0f;

        Vector3 _target;
		bool _stop;
		Rigidbody _rigid;
		public System.Action arrivalEvent = null;

		private void Start() 
		{
            // 遅延なしでターゲットをカメラから一定の距離に配置(移動方向と見た目上のオブジェクトの位置が重要)
			_distance = (mainCamera.transform.position - transform.position).magnitude;
			// Detached so the collider keeps its own world position instead of moving with this
			// object.
			targetCollider.transform.parent = null;
			targetCollider.transform.position = UpdateTargetPosition();

            // 上方向に発射
			_shootDirection = Vector3.up;

			_rigid = this.GetComponent<Rigidbody>();
			_rigid.AddTorque(Random.Range(100f, 360f), Random.Range(720f, 1440f), Random.Range(100f, 360f), ForceMode.Impulse);

			Destroy(shadow);
			effect.SetActive(true);
		}

		private void Update()
		{
			if ( _stop )
			{
				return;
			}

            // ホーミングターゲットの更新
			_target = UpdateTargetPosition();
			targetCollider.transform.position = _target;
		}

		private void FixedUpdate()
		{
			if ( _stop )
			{
				return;
			}


            // ターゲットの方向計算
			Vector3 toTargetDir = _target - transform.position;
			float remainDistance = toTargetDir.magnitude;
			toTargetDir.Normalize();


            // ターゲット子方向に移動する為の処理
			_hommingNormalizedTime += (Time.fixedDeltaTime / _hommingDelay);
			// With _hommingDelay 0.5 and a 0.02 s fixed step, the normalized time grows 0.04 per
			// step. For the first 0.5 s the launch direction fades into the target direction (at
			// 0.5 each has weight 0.5). After that the previous velocity's weight falls by 0.1 per
			// unit; since Lerp clamps, at normalized time 11 (5.5 s) the object heads straight at
			// the target.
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

			transform.position += (_velocity * force * Time.fixedDeltaTime);

            // 残ターゲット距離に応じたスケール操作
			float rs = (remainDistance / _distance) + 0.4f;
			rs = rs > 1f ? 1f : rs;
			transform.localScale = new Vector3(rs, rs, rs);
		}

		private Vector3 UpdateTargetPosition()
		{
            // ＵＩ空間をメインカメラのポジションに変換
			Vector3 uicp = uiCamera.WorldToScreenPoint(uiTarget.transform.position);
			uicp.z = _distance;
			return mainCamera.ScreenToWorldPoint(uicp);
		}

		private void OnTriggerEnter(Collider other)
		{
			if ( other.tag == "Drop" )
			{
                // 目標位置に到着
				if ( arrivalEvent != null ) { arrivalEvent(); }
				StartCoroutine(LazyDestroy());				
			}
		}

		private IEnumerator LazyDestroy()
		{
			Destroy(model);
			// Setting _stop halts Update and FixedUpdate, so the object holds the target position
			// for the final second.
			_stop = true;

            // 目的位置の固定化
			transform.position = _target;

            // パーティクルの効果を一時中止
			effect.GetComponent<ParticleEmitter>().maxEmission = 0f;

			yield return new WaitForSeconds(1);

			Destroy(this.gameObject);
			Destroy(targetCollider);
		}
	}
}
