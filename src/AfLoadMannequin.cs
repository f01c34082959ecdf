/*
 * Loads a character model and its animator controller from asset bundles and attaches them to this
 * GameObject. LoadMannequin drops any current model and loads the model bundle. That bundle's
 * callback instantiates and recolors the model, then loads the event bundle. The event bundle's
 * callback assigns the controller and parents the model here. AfMannequinAni on the same
 * GameObject reads the model and animator through the getters.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Hue values for the character shader, the model and event bundle names, and the controller name
/// inside the event bundle.
/// </summary>
public class AfLoadMannequinInfo
{
	public int m_iMainHue;
	public int m_iMaskHue;
	public string m_kModeName = string.Empty;
	public string m_kEventName = string.Empty;
	public string m_kControllerName = string.Empty;
}

public class AfLoadMannequin : MonoBehaviour {
	private GameObject m_Mannequin;
	private Animator animator;

	private AfLoadMannequinInfo m_kInfo;

	public GameObject GetMannequin()
	{
		return m_Mannequin;
	}

	public Animator GetAnimator()
	{
		return animator;
	}
	
	public IEnumerator LoadMannequin(AfLoadMannequinInfo a_kInfo) {
		if(a_kInfo != null)
		{
			m_kInfo = a_kInfo;

			if(m_Mannequin != null) {
				Destroy(m_Mannequin);
				m_Mannequin = null;
			}
			
			// AfMannequinAni must be on this GameObject. Its coroutines are stopped so no loop
			// keeps driving the old model.
			GetComponent<AfMannequinAni>().StopAllCoroutines();
			string path = "Models/" + m_kInfo.m_kModeName;
			yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(path, SetAssetBundlePetModel) );
		}
	}

	//移除玩家模型.
	public void RemoveMannequin() {
		if(m_Mannequin != null) {
			
			Destroy(m_Mannequin);
			m_Mannequin = null;
			// Releases the model bundle by the same path LoadMannequin used, so m_kInfo must still
			// describe the loaded model.
			string path = "Models/" + m_kInfo.m_kModeName;
			MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Release(path);
		}
	}
	
	IEnumerator SetAssetBundlePetModel(AssetBundle a_kAssetBundle) {
		//處理Pet模型.
		m_Mannequin = Instantiate(a_kAssetBundle.mainAsset,
			                          Vector3.zero, Quaternion.identity)as GameObject;
		m_Mannequin.GetComponent<Animator>().applyRootMotion = false;
		// Parked at 10,000,000 on each axis until SetCharacterAni parents it here at the local
		// origin.
		m_Mannequin.transform.localPosition = new Vector3(10000000f,10000000f,10000000f);
		m_Mannequin.transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_Mannequin.transform.localScale = Vector3.one;


		yield return null;
		
		//處理Pet模型上的AfShadow,不需要影子.	
		for(int i = 0; i < m_Mannequin.transform.childCount; ++i )	{
			// Children named AfShadow are disabled. Every other child gets the hue shader on each
			// material of its first skinned mesh and of all its mesh renderers.
			if( m_Mannequin.transform.GetChild(i).name =="AfShadow" )	{
				m_Mannequin.transform.GetChild(i).gameObject.SetActive(false);
			}
			else {
				SkinnedMeshRenderer smr = m_Mannequin.transform.GetChild(i).gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
				if(smr != null) {
					smr.receiveShadows = false;
					smr.quality = SkinQuality.Auto;
					for(int j = 0; j < smr.materials.Length; ++j) {
						MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(smr.materials[j], m_kInfo.m_iMainHue, m_kInfo.m_iMaskHue);
					}
				}
				MeshRenderer[] meshRenderer = m_Mannequin.transform.GetChild(i).gameObject.GetComponentsInChildren<MeshRenderer>();
				if(meshRenderer != null) {
					for(int j = 0; j < meshRenderer.Length; ++j) {
						for(int k = 0; k < meshRenderer[j].materials.Length; ++k) {
							MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(meshRenderer[j].materials[k], m_kInfo.m_iMainHue, m_kInfo.m_iMaskHue);
						}
					}
				}
			}
		}

		string path = "EventData/" + m_kInfo.m_kEventName;
		yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(path, SetCharacterAni) );
	}

	IEnumerator SetCharacterAni(AssetBundle a_kAssetBundle) {
		animator = m_Mannequin.GetComponent<Animator>();
		animator.runtimeAnimatorController = 
			a_kAssetBundle.Load(m_kInfo.m_kControllerName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;

		animator.SetInteger("actionState", -1);
		animator.applyRootMotion = false;
		
		m_Mannequin.transform.parent = gameObject.transform;
		m_Mannequin.transform.localPosition = Vector3.zero;
		m_Mannequin.transform.localRotation =  Quaternion.Euler(Vector3.zero);

		yield return null;
	}
}
