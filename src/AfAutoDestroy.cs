/*
 * Destroys the GameObject it is attached to, children included, as soon as it starts.
 */
using UnityEngine;

public class AfAutoDestroy : MonoBehaviour {
	void Start () {
		Destroy(this.gameObject);
	}
}
