using UnityEngine;

/// <summary>
/// Deletes the stored "did" key as soon as it starts.
/// </summary>
public class AfDeleteDeviceID : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayerPrefsManager.DeleteKey( "did" );
	}

}
