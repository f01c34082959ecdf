using UnityEngine;
using System.Collections;

/// <summary>
/// AfScenes manager.
/// </summary>
public class AfScenesManager : MonoSingletonPersistent<AfScenesManager> {
	
	/// <summary>
	/// Loads the level async.
	/// </summary>
	/// <param name="scene">Scene.</param>
	public void LoadLevelAsync(string scene)
	{
		// "DataDownLoad" loads synchronously and returns early; every other scene loads
		// asynchronously through the coroutine.
		if(scene == "DataDownLoad")
		{
			Application.LoadLevel( scene );
			return;
		}

		StartCoroutine(SceneLoadLevelAsync(scene));
	}
	
	private IEnumerator SceneLoadLevelAsync(string scene)
	{
		AsyncOperation loadScene = Application.LoadLevelAsync(scene);
		
		yield return loadScene;
	}
	
}
