/*
 * Saves a PNG of the main camera's view at screen size into a Capture folder created in Start
 * beside the data folder. File names carry a timestamp to the second, so two saves within one
 * second overwrite each other.
 */
using UnityEngine;

using System.IO;
using System;

public class AfCaptureScreen : MonoBehaviour {
	private string savePathRoot;

	private void Start()
	{
		savePathRoot = Application.dataPath + "/../Capture/";
		if( !Directory.Exists( savePathRoot ) ){
			Directory.CreateDirectory( savePathRoot );
		}
	}

	public void Save()
	{

		RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		Camera.main.targetTexture = renderTexture;

		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
		Camera.main.Render();

		// ReadPixels copies from the active render texture, so it must be set before reading and
		// cleared afterwards.
		RenderTexture.active = renderTexture;

		texture.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0);

		Camera.main.targetTexture = null;
		RenderTexture.active = null;

		Destroy(renderTexture);

		byte[] bytes = texture.EncodeToPNG();
		Destroy(texture);

		string savePath = string.Format ("{0}/Capture_{1}.png", savePathRoot, DateTime.Now.ToString ("yyyyMMdd_HHmmss"));
		File.WriteAllBytes(savePath, bytes);
	}
}
