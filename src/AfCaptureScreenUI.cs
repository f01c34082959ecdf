/*
 * Draws a Save button that captures through the assigned AfCaptureScreen; the component removes
 * itself in Start when none is assigned.
 */
using UnityEngine;

public class AfCaptureScreenUI : MonoBehaviour {
	public AfCaptureScreen capture;

	void Start () {
		if(capture == null) {
			Destroy(this);
		}
	}

	void OnGUI () {
		GUILayout.BeginArea( new Rect(10, 10, Screen.width - 20, Screen.height - 20) );

		GUILayout.BeginVertical();
		{
			if(GUILayout.Button("Save", GUILayout.Width(80)))
			{
				capture.Save();
			}
		}
		GUILayout.EndVertical();

		GUILayout.EndArea();
	}
}
