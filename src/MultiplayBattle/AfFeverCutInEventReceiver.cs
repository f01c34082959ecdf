/*
 * Passes an OnFinished call on to eventTarget as OnFinishedCutIn; RequireReceiver logs an error if
 * nothing there handles it.
 */
using UnityEngine;

namespace MultiplayBattle
{
	public class AfFeverCutInEventReceiver : MonoBehaviour
	{
		public GameObject eventTarget;
		
		private void OnFinished()
		{
			eventTarget.SendMessage("OnFinishedCutIn", SendMessageOptions.RequireReceiver);
		}
	}
}
