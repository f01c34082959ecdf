/*
 * On Awake, letterboxes the camera viewport to a 640:960 aspect: taller screens get a centred
 * shorter height, wider screens a centred narrower width, and objects without a Camera are left
 * unchanged.
 */
using UnityEngine;

public class ChangeCameraFieldOfView : MonoBehaviour
{
    private void Awake()
    {
		Camera cam = gameObject.GetComponent<Camera>();
		if (cam == null)
		{
			return;
		}

		float tempX = cam.rect.x;
		float tempY = cam.rect.y;
		float tempW = cam.rect.width;
		float tempH = cam.rect.height;
	
		float deviceRatio = (float)Screen.width / 640;
	
		if (deviceRatio * 960 < Screen.height)
		{
			tempH = deviceRatio * 960 / Screen.height;
			tempY = (1 - tempH) / 2;
		}
		else
		{
			float ratio = (float)Screen.height / 960;
			tempW = ratio * 640 / Screen.width;
			tempX = (1 - tempW) / 2;
		}
	
		cam.rect = new Rect(tempX, tempY, tempW, tempH);
    }
}
