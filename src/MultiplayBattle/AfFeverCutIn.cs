/*
 * Holds the four portrait objects of the fever cut-in, switches each one on or off and sets its
 * texture. Show activates the cut-in, and OnFinishedCutIn, the name that AfFeverCutInEventReceiver
 * sends, hides it again one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MultiplayBattle
{
	/// <summary>
	/// フィーバーカットインの処理
	/// </summary>
	public class AfFeverCutIn : MonoBehaviour
	{
		public enum PortraitType
		{
			Player,
			Pet1,
			Pet2,
			Pet3,
		}
		
		/// <summary>
		/// プレイヤーのゲームオブジェクト
		/// </summary>
		public GameObject playerPortrait;
		
		/// <summary>
		/// ペットのゲームオブジェクト１
		/// </summary>
		public GameObject pet1Portrait;
		
		/// <summary>
		/// ペットのゲームオブジェクト２
		/// </summary>
		public GameObject pet2Portrait;
		
		/// <summary>
		/// ペットのゲームオブジェクト３
		/// </summary>
		public GameObject pet3Portrait;
		
		public void SetVisible(PortraitType type, bool visible)
		{
			GameObject obj = GetPortraitObject(type);
			if (obj != null) {
				obj.SetActive(visible);
			}
		}
		public void SetPortrait(PortraitType type, Texture portrait)
		{
			GameObject obj = GetPortraitObject(type);
			if (obj != null) {
				MeshRenderer rend = obj.GetComponent<MeshRenderer>();
				// The portrait object needs a MeshRenderer. Reading .material gives this renderer
				// its own material instance, so the shared material is left unchanged.
				rend.material.mainTexture = portrait;
			}
		}
		public void Show()
		{
			gameObject.SetActive(true);
		}
		
		private GameObject GetPortraitObject(PortraitType type)
		{
			switch (type) {
			case PortraitType.Player: return playerPortrait;
			case PortraitType.Pet1: return pet1Portrait;
			case PortraitType.Pet2: return pet2Portrait;
			case PortraitType.Pet3: return pet3Portrait;
			}
			// Reached only by values cast outside the enum; callers then ignore the request.
			return null;	
		}
		
		private IEnumerator OnFinishedCutIn()
		{
			// Deactivation is put off by one frame.
			yield return null;
			gameObject.SetActive(false);
		}

	}
}
