// Stand-in for the Xft weapon trail plug-in (Xft.XWeaponTrail): keeps its points and colour;
// Activate/Deactivate show and hide the trail object. Nothing is drawn.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public Transform PointStart;
		public Transform PointEnd;
		public Color MyColor;

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}
	}
}
