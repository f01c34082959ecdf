/*
 * Renders its parent character into a 512×512 texture for a cut-in portrait. On Start it finds a
 * child camera and the parent's capsule, frames the camera from the capsule's size, moves the
 * parent onto its own layer, renders once and disables the camera.
 */
using UnityEngine;

namespace MultiplayBattle
{
	public class AfFeverCutInPortraitMaker : MonoBehaviour
	{
		private Camera _camera;
		private CapsuleCollider _parentCapsule;
		private RenderTexture _texture;
	
		public bool doNotChangeCameraPosition = false;
		
		public int id;
		
		/// <summary>
		/// プレイヤーまたはペットのRenderTexture
		/// </summary>
		public RenderTexture portraitTexture {
			get {
				return _texture;
			}
		}
		
		private void Start()
		{
			_camera = GetComponentInChildren<Camera>();
			_parentCapsule = transform.parent.gameObject.GetComponent<CapsuleCollider>();
		
			// カメラまたはカプセルがなくなった場合は消滅
			if (_camera == null || _parentCapsule == null) {
				Destroy(gameObject);
				return;
			}
			SetCameraPostion();
			InitRenderTexture();
			SetActiveCamera(false);
		}
		
		private void SetCameraPostion()
		{
			transform.localPosition = Vector3.zero;
			if (!doNotChangeCameraPosition) {
				
				// Example: with radius 0.5 and height 2, x = -2.5, y = 1.4 and z = 3.9, all scaled
				// by the parent's x scale, and the orthographic size is 0.275.
				var x = -( _parentCapsule.radius + _parentCapsule.height );
				var y = _parentCapsule.height * 0.7f;
				var z = - x + y;
				
				_camera.transform.localPosition = new Vector3( x, y, z) * transform.parent.localScale.x;
				_camera.orthographicSize = _parentCapsule.radius * 0.25f + 0.15f;
			}
		}
		
		private void InitRenderTexture()
		{
			// Each id adds to the "CutInPortrait - Player" layer, so the portraits need
			// consecutive layers after it to keep their cameras apart.
			var layer = LayerMask.NameToLayer("CutInPortrait - Player") + id;
			NGUITools.SetLayer(transform.parent.gameObject, layer);
		
			_texture = new RenderTexture(512,512,24,RenderTextureFormat.ARGB32);
			_camera.targetTexture = _texture;
			_camera.cullingMask = 1 << layer;
			// One render fills the texture before Start disables the camera, so the portrait stays
			// a still image unless SetActiveCamera(true) is called.
			_camera.Render();
		
			_camera.orthographicSize = _parentCapsule.radius * 0.25f + 0.15f;
		}
		
		/// <summary>
		/// カメラのアクティブ化
		/// </summary>
		/// <param name='active'>
		/// カメラをアクティブにするかどうか
		/// </param>
		public void SetActiveCamera(bool active)
		{
			_camera.enabled = active;
		}
	}
}
