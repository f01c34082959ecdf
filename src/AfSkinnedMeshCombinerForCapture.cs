/*
 * Builds one skinned character from separate part prefabs at start-up and then removes itself. A
 * coroutine instantiates the face, hair, body and pants prefabs one after another, sets their
 * renderer options and materials, and collects their skinned renderers in a shared list. The
 * weapon prefab is attached to a hand transform instead of being collected. CombineMeshes then
 * merges the collected meshes into the renderer on the child named SkinnedMesh, maps each part's
 * bones by name onto this object's own hierarchy and destroys the part instances. The part order
 * in the list fixes the submesh, material and bone order in the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfSkinnedMeshCombinerForCapture : MonoBehaviour
{
    #region Variable
	
	/// <summary>
	/// The part coroutines fill this in face, hair, body, pants order, and CombineMeshes reads it;
	/// it stays null until InitResourceItems runs.
	/// </summary>
	List<SkinnedMeshRenderer> _skinnedMeshList = null;
	
	/// <summary>
	/// Any prefab left null is skipped, so that part is simply absent from the combined result.
	/// </summary>
	public GameObject _facePrefab = null;
	public GameObject _hairPrefab = null;
	public GameObject _bodyPrefab = null;
	public GameObject _pantsPrefab = null;
	public GameObject _weaponPrefab = null;
	
	#endregion
	
    #region Unity Function

    void Start()
    {
    	// Setup runs as a coroutine so that each part step can finish, and yield a frame, before
    	// the next one starts.
    	StartCoroutine(InitResourceItems());
    }
    
    #endregion
    
    #region Helper Function

    
	IEnumerator InitResourceItems()
	{
		_skinnedMeshList = new List<SkinnedMeshRenderer>();
		
		// Each yield return StartCoroutine waits for that part's coroutine to finish, so the list
		// is complete and in a fixed order before CombineMeshes reads it.
		yield return StartCoroutine(SetAssetBundleFace());
		yield return StartCoroutine(SetAssetBundleHair());
		yield return StartCoroutine(SetAssetBundleBody());
		yield return StartCoroutine(SetAssetBundlePants());
		yield return StartCoroutine(SetAssetBundleWeapon());
		
		// The weapon is attached before this call, so its transforms are also among the
		// descendants that CombineMeshes searches when it matches bones by name.
		CombineMeshes();
		
		for (int index = 0; index < _skinnedMeshList.Count; index++)
		{
			// Removes the collected renderer components. The list is then emptied and this
			// component destroys itself, which leaves the combined renderer and the attached
			// weapon in place.
			Destroy(_skinnedMeshList[index]);
		}
		_skinnedMeshList.Clear();
		
		Destroy(this);
	}
	
	IEnumerator SetAssetBundleWeapon()
	{
		if(_weaponPrefab != null)
	    {
	        // The weapon keeps its own MeshRenderer and is never combined. It is parented to a
	        // dummy transform under the right hand, and its local position and rotation are zeroed
	        // so it sits exactly on that dummy.
	        GameObject kClone = Instantiate(_weaponPrefab, Vector3.zero, Quaternion.identity) as GameObject;
	        kClone.transform.parent = transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Dummy_R_Weapon");
	        kClone.transform.localPosition = Vector3.zero;
	        kClone.transform.localRotation = Quaternion.identity;
	        
	        for (int index = 0; index < kClone.GetComponent<MeshRenderer>().materials.Length; index++)
	        {
	        	SetCharacterShader(kClone.GetComponent<MeshRenderer>().materials[index], 0, 0);
	       	}
	        
	        // A part that is present yields one frame after setup; a null prefab ends the
	        // coroutine at once without waiting.
	        yield return null;
	    }
	}
	
	
    
	IEnumerator SetAssetBundleFace()
	{
		if(_facePrefab != null)
	    {
	        GameObject kClone = Instantiate(_facePrefab, Vector3.zero, Quaternion.identity) as GameObject;
	        // Only the first skinned renderer found under the face instance is used, whereas hair
	        // takes all of them.
	        SkinnedMeshRenderer smr = kClone.GetComponentInChildren<SkinnedMeshRenderer>();
	        smr.receiveShadows = false;
	        smr.quality = SkinQuality.Auto;

	        for (int index = 0; index < smr.materials.Length; index++)
	        {
	        	smr.materials[index].name = "Face";
	        	// The face gets a different shader, looked up by name, and none of the hue or
	        	// outline values that SetCharacterShader sets.
	        	smr.materials[index].shader = Shader.Find("Seltevan/Character_NoOutline");
	       	}
	       	
	       	_skinnedMeshList.Add(smr);
	        
	        yield return null;
	    }
	}
	
	IEnumerator SetAssetBundleHair()
	{
		if(_hairPrefab != null)
	    {
	        GameObject kClone = Instantiate(_hairPrefab, Vector3.zero, Quaternion.identity) as GameObject;
	        // Hair may hold several skinned renderers. Each one becomes its own list entry, and so
	        // its own run of submeshes, materials and bones in the result.
	        SkinnedMeshRenderer[] smr = kClone.GetComponentsInChildren<SkinnedMeshRenderer>();
	        for (int index = 0; index < smr.Length; index++)
	        {
		        smr[index].receiveShadows = false;
		        smr[index].quality = SkinQuality.Auto;
		        for (int j = 0; j < smr[index].materials.Length; j++)
		        {
		        	smr[index].materials[j].name = "Hair";
		        	SetCharacterShader(smr[index].materials[j], 0, 0);
		       	}
				
				_skinnedMeshList.Add(smr[index]);
			}
	        
	        yield return null;
	    }
	}
	
	IEnumerator SetAssetBundleBody()
	{
		if(_bodyPrefab != null)
	    {
	        GameObject kClone = Instantiate(_bodyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
	        SkinnedMeshRenderer smr = kClone.GetComponentInChildren<SkinnedMeshRenderer>();
	        smr.receiveShadows = false;
	        smr.quality = SkinQuality.Auto;
	        
	        for (int index = 0; index < smr.materials.Length; index++)
	        {
	        	smr.materials[index].name = "Body";
	        	SetCharacterShader(smr.materials[index], 0, 0);
	       	}
	       	
	       	_skinnedMeshList.Add(smr);
	        
	        yield return null;
	    }
	}
	
    IEnumerator SetAssetBundlePants()
	{
		if(_pantsPrefab != null)
	    {
	        GameObject kClone = Instantiate(_pantsPrefab, Vector3.zero, Quaternion.identity) as GameObject;
	        SkinnedMeshRenderer smr = kClone.GetComponentInChildren<SkinnedMeshRenderer>();
	        smr.receiveShadows = false;
	        smr.quality = SkinQuality.Auto;
	        for (int index = 0; index < smr.materials.Length; index++)
	        {
	        	smr.materials[index].name = "Pants";
	        	SetCharacterShader(smr.materials[index], 0, 0);
	       	}
	        
	        _skinnedMeshList.Add(smr);
	        
	        yield return null;
	    }
	}
	
	/// <summary>
	/// Submesh k of the combined mesh takes material k, so both lists are filled part by part in
	/// the same order. This lines up while each part has as many materials as submeshes. For
	/// example, a face with one submesh and a body with two give three submeshes and, if their
	/// material counts match, three materials in that order.
	/// </summary>
	void CombineMeshes() 
	{
		List<CombineInstance> combineInstancesList = new List<CombineInstance>();
		List<Material> matList = new List<Material>();
		List<Transform> bonesList = new List<Transform>();
		
		// Gathers every transform under this object, this one included, for the name lookup below.
		// A name that occurs twice matches whichever one comes first in this array.
		Transform[] selfBones = this.gameObject.GetComponentsInChildren<Transform>();

		for (int i = 0; i < _skinnedMeshList.Count; ++i) 
		{
			SkinnedMeshRenderer combineMeshRenderer = _skinnedMeshList[i];
			matList.AddRange(combineMeshRenderer.materials);

			for (int subMeshIndex = 0; subMeshIndex < combineMeshRenderer.sharedMesh.subMeshCount; ++subMeshIndex) 
			{
				// One entry per submesh, together with mergeSubMeshes set to false below, keeps
				// each submesh separate so it can keep its own material.
				CombineInstance insEach = new CombineInstance();
				insEach.mesh = combineMeshRenderer.sharedMesh;
				insEach.subMeshIndex = subMeshIndex;
				combineInstancesList.Add(insEach);
			}
			
			// A bone with no same-named transform under this object is replaced by this object's
			// transform, so later bone indices for that part stay aligned.
			for (int b = 0; b < combineMeshRenderer.bones.Length; b++)
			{
				// Bones are appended in the part's own order, so the combined bones array is the
				// parts' bone arrays laid end to end. A face with 3 bones and hair with 2 give 5
				// entries, with hair's at 3 and 4.
				bool boneFound = false;
				for (int sb = 0; sb < selfBones.Length; sb++) 
				{
					if (selfBones[sb].name == combineMeshRenderer.bones[b].name)
					{
						bonesList.Add(selfBones[sb]);
						boneFound = true;
						break;
					}
				}
				if (!boneFound)
				{
					bonesList.Add(transform);
				}
			}
			
			// Each part was instantiated without a parent, so the walk up from its renderer
			// reaches that part's clone, which is then destroyed as a whole.
			Destroy(FindRootParent(combineMeshRenderer.gameObject));
		}

		// A child named SkinnedMesh must exist directly under this object. Its renderer is reused
		// if present; otherwise one is added.
		GameObject combinedMeshSkinned = transform.FindChild("SkinnedMesh").gameObject;
		SkinnedMeshRenderer combinedMesh = combinedMeshSkinned.GetComponent<SkinnedMeshRenderer>();
		if (combinedMesh == null)
		{
			combinedMesh = combinedMeshSkinned.AddComponent<SkinnedMeshRenderer>();
		}
		
		combinedMesh.sharedMesh = new Mesh();
		// The second argument, false, keeps every submesh separate. The third, false, ignores the
		// CombineInstance transforms, which are never set here, so vertices stay in each mesh's
		// own space.
		combinedMesh.sharedMesh.CombineMeshes(combineInstancesList.ToArray(), false, false);
		combinedMesh.bones = bonesList.ToArray();
		combinedMesh.materials = matList.ToArray();

		combineInstancesList.Clear();
		bonesList.Clear();
		matList.Clear();
		
		combinedMeshSkinned.AddComponent<AfFaceAni>();
	}

	/// <summary>
	/// Follows parent links recursively and returns the topmost object; an object without a parent
	/// is returned as is.
	/// </summary>
	GameObject FindRootParent(GameObject obj)
	{
		if(obj.transform.parent == null)
			return obj;
		else
			return FindRootParent(obj.transform.parent.gameObject);
	}
    
    /// <summary>
    /// Every caller here passes 0 for both hues. It switches the material to the editor character
    /// shader, sets the two hue values and turns the outline off with zero width and a transparent
    /// color.
    /// </summary>
    void SetCharacterShader(Material mat, int mainHue, int maskHue)
	{
		mat.shader = Shader.Find("Seltevan/CharacterForEditor");
		
		mat.SetFloat("_MainHue", mainHue);
		mat.SetFloat("_MaskHue", maskHue);
		
		mat.SetFloat("_Outline", 0.0f);
		mat.SetColor("_OutlineColor", new Color(0.0f, 0.0f, 0.0f, 0.0f));
	}
    
	#endregion
}
