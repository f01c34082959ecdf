/*
 * Makes the first renderer material whose name contains "Face" alternate its texture offset, 3
 * seconds at x 0 and then 0.1 seconds at x 0.5, for as long as the coroutine runs; without such a
 * material the coroutine ends at once.
 */
using UnityEngine;
using System.Collections;

public class AfFaceAni : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		Material face = null;
		for(int i=0;i<renderer.materials.Length;i++){
			if(renderer.materials[i].name.Contains("Face")){
				face = renderer.materials[i];
				break;
			}
		}

		while(face != null){
			face.mainTextureOffset = new Vector2(0,0);
			yield return new WaitForSeconds(3f);
			face.mainTextureOffset = new Vector2(0.5f,0);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
