/*
 * Loads a pet model and its animator controller from asset bundles, then places the model under a
 * given parent for display. LoadPetMannequin reads the pet's table row, prepares position and
 * rotation, and starts a chain of coroutines. The model bundle's callback instantiates the model
 * far away and applies hue shaders. It then loads the event bundle, whose callback assigns the
 * controller, moves and parents the model, and sets m_bFinishedLoad. Rotation, zoom and reset act
 * on the instantiated model. HideMannequin destroys the model and this object and releases the
 * model bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfPetMannequin : MonoBehaviour
{
	private AfPetData m_kPetData;
    private GameObject m_Item;
	
	
	private Animator animator;
	
	/// <summary>
	/// Keeps the table rotation so ResetPetRotate can restore it after SetRotate(float) has changed
	/// m_v3Rotation.
	/// </summary>
	private Vector3 m_v3OriginalRotation = Vector3.zero;
	private Vector3 m_v3Rotation = Vector3.zero;
	private Vector3 m_v3Pos = Vector3.zero;
	private Quaternion m_Rot = Quaternion.identity;
	private Transform m_kParentTransform;
	/// <summary>
	/// Set false when a load starts and true only as the last step of SetCharacterAni; the wait
	/// coroutines poll it.
	/// </summary>
	public bool m_bFinishedLoad;
	
	//====================================================
	public void LoadPetMannequin(int a_iIndex, Transform a_kParentTransform)
	{
        m_kPetData = AfGlobalData.Instance.m_kPetDataTable.GetPetData(a_iIndex);

        // An unknown index returns before any loading starts, so no model is created.
        if (m_kPetData == null) return;

        m_kParentTransform = a_kParentTransform;
		m_bFinishedLoad = false;

		m_v3Pos.x = (float)m_kPetData.m_fPetPos_x;
		// Height is fixed at -0.75; the table's height value drives z instead.
		m_v3Pos.y = -0.75f;
		m_v3Pos.z = (float)m_kPetData.m_fPetHeight;
		m_v3OriginalRotation = m_kPetData.m_v3PetRotation;
        m_v3Rotation = m_kPetData.m_v3PetRotation;

        string kName = "Models/" + m_kPetData.m_kObjectName;
        // SetAssetBundlePetModel is handed to the loader as the callback that receives the model
        // bundle.
        StartCoroutine(AfAssetBundleLoader.Instance.Load(kName, SetAssetBundlePetModel));
    }

	public void LoadPetMannequin(int a_iIndex, Transform a_kParentTransform, bool a_bAttackAni)
	{
		LoadPetMannequin(a_iIndex, a_kParentTransform);
		if(a_bAttackAni)
		{
			// Starts immediately; the loop itself waits in WaitForAnimatorReady until loading has
			// finished.
			StartCoroutine(LoopAttackAni());
		}
	}
	
	//=====================================================
	IEnumerator SetAssetBundlePetModel(AssetBundle a_kAssetBundle)
    {
		m_Item = Instantiate(a_kAssetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
		m_Item.GetComponent<Animator>().applyRootMotion = false;
		// Parks the model far off so it stays out of view while shaders and the animator are set;
		// SetCharacterAni later moves it to m_v3Pos.
		m_Item.transform.localPosition = new Vector3(10000000f, 10000000f, 10000000f);
		m_Item.transform.localScale = new Vector3((float)m_kPetData.m_fPetScale, (float)m_kPetData.m_fPetScale, (float)m_kPetData.m_fPetScale);
		
		// Waits one frame before walking the children's renderers.
		yield return null;

        SkinnedMeshRenderer smr;
        MeshRenderer[] meshRenderer;
        for (int t = 0; t < m_Item.transform.childCount; t++)
        {
            // A child named AfShadow is disabled and skipped, so it gets no shader.
            if (m_Item.transform.GetChild(t).name == "AfShadow")
            {
                m_Item.transform.GetChild(t).gameObject.SetActive(false);
                continue;
            }

            // Skinned and plain mesh renderers under each child get the same shader with the pet's
            // main and mask hue.
            smr = m_Item.transform.GetChild(t).gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null)
            {
                smr.receiveShadows = false;
                smr.quality = SkinQuality.Auto;
                for (int i = 0; i < smr.materials.Length; i++)
                {
                    AfGlobalData.Instance.m_kUtility.SetCharacterShader(smr.materials[i], m_kPetData.m_iMainHue, m_kPetData.m_iMaskHue);                    
                }
            }

            meshRenderer = m_Item.transform.GetChild(t).gameObject.GetComponentsInChildren<MeshRenderer>();
            if (meshRenderer != null)
            {
                for (int i = 0; i < meshRenderer.Length; i++)
                {
                    for (int k = 0; k < meshRenderer[i].materials.Length; k++)
                    {
                        AfGlobalData.Instance.m_kUtility.SetCharacterShader(meshRenderer[i].materials[k], m_kPetData.m_iMainHue, m_kPetData.m_iMaskHue);
                    }
                }
            }
        }

        string kEventName = "EventData/" + m_kPetData.m_kEventName;
        // The event bundle is loaded only after shading; its callback completes the setup.
        yield return StartCoroutine(AfAssetBundleLoader.Instance.Load(kEventName, SetCharacterAni));
    }

    IEnumerator SetCharacterAni(AssetBundle a_kAssetBundle)
    {
        animator = m_Item.GetComponent<Animator>();
        animator.runtimeAnimatorController = a_kAssetBundle.Load(m_kPetData.m_kControllerName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        if (animator.runtimeAnimatorController != null)
        {
            // actionState -1 is set only if the controller was found in the bundle.
            animator.SetInteger("actionState", -1);
        }
        animator.applyRootMotion = false;

        yield return null;
        
		// Moves the model from its parked spot to the prepared position.
		m_Item.transform.localPosition = m_v3Pos; 
					
		GameObject camObj = GameObject.Find("3D_PetCamera");
		if(camObj != null)
		{
			Camera cam = camObj.GetComponent<Camera>();
			if(cam != null)
			{
				cam.orthographicSize = 0.9f;
			}
		}
		
		m_Rot = Quaternion.Euler(m_v3Rotation);
		
		m_Item.transform.localRotation = m_Rot;
		m_Item.transform.localScale = new Vector3((float)m_kPetData.m_fPetScale, (float)m_kPetData.m_fPetScale, (float)m_kPetData.m_fPetScale);
		// Setting parent keeps the world pose, so the next two lines copy the world values into
		// local ones. The model was unparented, so its world position equals m_v3Pos. It therefore
		// ends at m_v3Pos and m_Rot relative to the parent.
		m_Item.transform.parent = m_kParentTransform;
        m_Item.transform.localPosition = m_Item.transform.position;
        m_Item.transform.localRotation = m_Item.transform.rotation;
		
		// Set last, so waiters see a fully placed, animated model.
		m_bFinishedLoad = true;
	}

	public void ShowMannequin()
	{
        gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Only stores the angles; they are applied when the model is built or on ResetPetRotate.
	/// </summary>
	public void SetRotate(Vector3 a_v3Rotate)
	{
		m_v3OriginalRotation = a_v3Rotate;
		m_v3Rotation = a_v3Rotate;
	}
	
	public void SetRotate(float a_fRotate)
	{
		if(m_Item != null)
		{
            m_v3Rotation.y = a_fRotate;
            // Applies yaw alone, with x and z forced to 0.
            m_Item.transform.localRotation = Quaternion.Euler(new Vector3(0, a_fRotate, 0));
		}
	}
	
	public float GetPetRotate()
	{
		return m_v3Rotation.y;
	}

	public Vector3 GetPos()
	{
		return m_v3Pos;
	}

	public void ResetPetRotate()
	{
		m_v3Rotation = m_v3OriginalRotation;
		m_Rot = Quaternion.Euler(m_v3OriginalRotation);
		m_Item.transform.localRotation = m_Rot;
	}
	
	/// <summary>
	/// Zoom swaps both the z position and the scale to the zoom values, and the call reapplies
	/// m_v3Pos, so GetPos reflects the change.
	/// </summary>
	public void ChangeZoomeScale(bool a_bZoom)
	{
		if(a_bZoom)
		{
			m_v3Pos.z = (float)m_kPetData.m_fPetZoomHeight;
			m_Item.transform.localScale = new Vector3((float)m_kPetData.m_fPetZoomScale, (float)m_kPetData.m_fPetZoomScale, (float)m_kPetData.m_fPetZoomScale);
		}
		else
		{
			m_v3Pos.z = (float)m_kPetData.m_fPetHeight;
			m_Item.transform.localScale = new Vector3((float)m_kPetData.m_fPetScale, (float)m_kPetData.m_fPetScale, (float)m_kPetData.m_fPetScale);
		}
		
		m_Item.transform.localPosition = m_v3Pos;
	}

	public void HideMannequin()
	{
        Destroy(m_Item);
        m_Item = null;
        Destroy(gameObject);

        // Uses m_kPetData after the object's destruction is requested.
        string kName = "Models/" + m_kPetData.m_kObjectName;
        AfAssetBundleLoader.Instance.Release(kName);
    }
	
	IEnumerator LoopAttackAni()
	{
		yield return StartCoroutine(WaitForAnimatorReady());
		// Ends when HideMannequin clears m_Item.
		while(m_Item != null)
		{
			animator.SetInteger("actionState", 1);
			animator.SetBool("isAttack", true);
			yield return StartCoroutine(WaitForAnimation("Attack", 0.9f));
			
			// After each attack cycle there is a 10% chance of resting; Random.value is in [0,1],
			// so the rest lasts 5 to 10 seconds.
			if(Random.value <= 0.1f)
			{
				animator.SetBool("isAttack", false);
				yield return new WaitForSeconds(Random.value *5f + 5f);
			}
		}
	}
	/// <summary>
	/// Repeats the event animation, goes back to actionState 0 until a transition begins, then
	/// idles at -1 for 5 to 10 seconds.
	/// </summary>
	IEnumerator LoopWinAni()
	{
		yield return StartCoroutine(WaitForAnimatorReady());
		while(m_Item != null)
		{
			animator.SetInteger("actionState", 5);
			animator.SetInteger("eventState", 1);
			yield return StartCoroutine (WaitForAnimation("EventScene", 0.9f));
			
			animator.SetInteger("actionState", 0);
			yield return StartCoroutine(WaitForAnimationTransition());
			
			animator.SetInteger("actionState", -1);
			yield return new WaitForSeconds(Random.value *5f + 5f);
		}
	}
	
	IEnumerator WaitForAnimationTransition()
	{
		// Polls each frame until layer 0 starts a transition.
		while (!animator.IsInTransition(0))
		{
			yield return null;
		}
	}
	
	IEnumerator WaitForAnimatorReady()
	{
		while (true)
		{
			// Checks once per second, so readiness is never reported in under one second.
			yield return new WaitForSeconds(1f);
			if(m_bFinishedLoad == false) continue;
			if(m_Item == null) continue;
			if(animator == null) continue;
			if(animator.avatar == null || animator.runtimeAnimatorController == null) continue;
			break;
		}
	}
	
	IEnumerator WaitForAnimation(string tagName, float ratio)
	{
		// Returns once a state tagged tagName reaches ratio of its normalized time; an empty tag
		// accepts any state, and a false m_bFinishedLoad exits at once. With ratio 0.9, a time of
		// 0.95 breaks, while 1.2 keeps waiting for the state to restart.
		while (m_bFinishedLoad)
		{
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			if(!string.IsNullOrEmpty(tagName) && !stateInfo.IsTag(tagName))
			{
				yield return null;
			}
			else if(stateInfo.normalizedTime > 1.01f)//1.0보다 커질 수 있으므로
			{
				yield return null;
			}
			else
			{
				if (stateInfo.normalizedTime >= ratio)
				{
					break;
				}
				
				yield return null;
			}
		}
	}
}
