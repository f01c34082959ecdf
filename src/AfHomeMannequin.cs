/*
 * Builds the home screen display of a player mannequin and up to two pets from asset bundles, one
 * after another inside coroutines. Both LoadHomeMannequin overloads first destroy the previous
 * models, then load the animator controller, then the player model, then each pet. Each load hands
 * its bundle to a callback that instantiates and configures the object. Order matters: the player
 * callback assigns m_kController, so the controller must finish loading first. The first overload
 * reads the equip page and equipped pets from the inventory. The second resolves explicit item and
 * pet indices. Objects end up parented under scene objects named P1, P2 and P3.
 */
using UnityEngine;
using System.Collections;

public class AfHomeMannequin : MonoBehaviour
{
    /// <summary>
    /// False while a LoadHomeMannequin run is in progress and set true only after its final awaited
    /// load returns.
    /// </summary>
    public bool m_bFinishLoad = false;

    private GameObject m_kPlayerMannequin = null;
    private GameObject m_kPetMannequin_1 = null;
    private GameObject m_kPetMannequin_2 = null;
    private Animator m_kPlayerAnimator = null;
    /// <summary>
    /// Written by LoadController and read when the player's Animator is configured, so it links the
    /// first load step to the second.
    /// </summary>
    private RuntimeAnimatorController m_kController = null;
    
    int m_iEquipPage = 0;
    AfPetData m_kPetData_1 = null;
    AfPetData m_kPetData_2 = null;
    /// <summary>
    /// Item parts used only by the index-based overload; they are set before the player load
    /// because LoadItemMannequins reads them during its callback.
    /// </summary>
    AfItemData m_kHead = null;
    AfItemData m_kBody = null;
    AfItemData m_kPants = null;
    AfItemData m_kWeapon = null;
    
    #region Public Method
    /// <summary>
    /// Each step waits on the previous one through yield return StartCoroutine, so the player
    /// callback always sees the controller and pet 1 loads after the player. Pet 2 is skipped when
    /// none is equipped.
    /// </summary>
    public IEnumerator LoadHomeMannequin()
    {
        RemoveAllMannequin();

        m_iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
        m_kPetData_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
        m_kPetData_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();

        m_bFinishLoad = false;

        string path = "Controller/Equip_Con";
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(path, LoadController));

        string kPlayerPath = "Models/AfPlayer_Mannequin";
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(kPlayerPath, LoadEquipMannequins));

        string kPetPath_1 = "Models/" + m_kPetData_1.m_kObjectName;
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(kPetPath_1, SetAssetBundlePetModel_1));

        if (m_kPetData_2 != null)
        {
            string kPetPath_2 = "Models/" + m_kPetData_2.m_kObjectName;
            yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(kPetPath_2, SetAssetBundlePetModel_2));
        }

        m_bFinishLoad = true;
    }

    /// <summary>
    /// Unlike the other overload, each pet is loaded only when its index resolves to data, so
    /// either pet slot can be empty.
    /// </summary>
    public IEnumerator LoadHomeMannequin(int a_iHeadIndex, int a_iBodyIndex, int a_iPantsIndex, int a_iWeaponIndex, int a_iPetIndex_1, int a_iPetIndex_2)
    {
        RemoveAllMannequin();

        m_kHead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(a_iHeadIndex);
        m_kBody = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(a_iBodyIndex);
        m_kPants = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(a_iPantsIndex);
        m_kWeapon = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(a_iWeaponIndex);

        m_kPetData_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex_1);
        m_kPetData_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex_2);

        m_bFinishLoad = false;

        string path = "Controller/Equip_Con";
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(path, LoadController));

        string kPlayerPath = "Models/AfPlayer_Mannequin";
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(kPlayerPath, LoadItemMannequins));

        if (m_kPetData_1 != null)
        {
            string kPetPath_1 = "Models/" + m_kPetData_1.m_kObjectName;
            yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(kPetPath_1, SetAssetBundlePetModel_1));
        }

        if (m_kPetData_2 != null)
        {
            string kPetPath_2 = "Models/" + m_kPetData_2.m_kObjectName;
            yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(kPetPath_2, SetAssetBundlePetModel_2));
        }

        m_bFinishLoad = true;
    }
    #endregion

    #region Private Method
    void RemoveAllMannequin()
    {
        // Stops the pending load callbacks and the PlayAni loop from an earlier load before
        // destroying its objects, so they do not act on the models being replaced.
        StopAllCoroutines();
        if (m_kPlayerMannequin != null) Destroy(m_kPlayerMannequin);
        if (m_kPetMannequin_1 != null) Destroy(m_kPetMannequin_1);
        if (m_kPetMannequin_2 != null) Destroy(m_kPetMannequin_2);
    }
    #endregion


    #region Load

    IEnumerator LoadController(AssetBundle a_kAssetBundle)
    {
        yield return new WaitForSeconds(0f);
        // The `as` cast yields null if the bundle lacks a RuntimeAnimatorController named
        // Equip_Con, and that null is later assigned to the player's Animator.
        SetAnimatorController(a_kAssetBundle.Load("Equip_Con", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController);
    }

    private void SetAnimatorController(RuntimeAnimatorController controller)
    {
        m_kController = controller;
    }

    IEnumerator LoadEquipMannequins(AssetBundle a_kAssetBundle)
    {
        m_kPlayerMannequin = Instantiate(a_kAssetBundle.mainAsset) as GameObject;
        // Requires a scene object named P1; GameObject.Find returns null otherwise, and
        // GetComponent then throws.
        m_kPlayerMannequin.transform.parent = GameObject.Find("P1").GetComponent<Transform>();
        m_kPlayerMannequin.transform.localPosition = Vector3.zero;
        // Rotates the model 180 degrees about Y relative to its P1 anchor.
        m_kPlayerMannequin.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        m_kPlayerMannequin.transform.localScale = new Vector3(1, 1, 1);
        m_kPlayerMannequin.name = string.Format("PlayerMannequin", m_iEquipPage);

        yield return null;

        // The combiner is added one frame after instantiation and given the equip page, which
        // decides which parts it loads.
        AfSkinnedMeshCombiner combiner = m_kPlayerMannequin.AddComponent<AfSkinnedMeshCombiner>();
        yield return StartCoroutine(combiner.LoadAllAsset(m_iEquipPage)); // 변경된 아이템 로드하고 결합

        m_kPlayerAnimator = m_kPlayerMannequin.GetComponent<Animator>();
        m_kPlayerAnimator.runtimeAnimatorController = m_kController;
        // AlwaysAnimate keeps the Animator updating even when the model is off screen, and turning
        // off root motion keeps animations from moving the mannequin away from its anchor.
        m_kPlayerAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        m_kPlayerAnimator.applyRootMotion = false;

        // PlayAni is started by name so that StopCoroutine with the same name can find it; this
        // ends any earlier loop and leaves one running.
        StopCoroutine("PlayAni");
        StartCoroutine("PlayAni");
    }

    IEnumerator LoadItemMannequins(AssetBundle a_kAssetBundle)
    {
        m_kPlayerMannequin = Instantiate(a_kAssetBundle.mainAsset) as GameObject;
        m_kPlayerMannequin.transform.parent = GameObject.Find("P1").GetComponent<Transform>();
        m_kPlayerMannequin.transform.localPosition = Vector3.zero;
        m_kPlayerMannequin.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        m_kPlayerMannequin.transform.localScale = new Vector3(1, 1, 1);
        m_kPlayerMannequin.name = string.Format("PlayerMannequin", m_iEquipPage);

        yield return null;

        AfSkinnedMeshCombiner combiner = m_kPlayerMannequin.AddComponent<AfSkinnedMeshCombiner>();
        // Same setup as LoadEquipMannequins, except that the parts come from the four item fields
        // instead of an equip page.
        yield return StartCoroutine(combiner.LoadAllCharacterAsset(m_kHead, m_kBody, m_kPants, m_kWeapon)); // 변경된 아이템 로드하고 결합

        m_kPlayerAnimator = m_kPlayerMannequin.GetComponent<Animator>();
        m_kPlayerAnimator.runtimeAnimatorController = m_kController;
        m_kPlayerAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        m_kPlayerAnimator.applyRootMotion = false;

        StopCoroutine("PlayAni");
        StartCoroutine("PlayAni");
    }

    /// <summary>
    /// Runs while the Animator reference exists: it waits 12 to 24 seconds, then sets Motion to an
    /// integer from 1 to 4, since the int Random.Range excludes its upper bound.
    /// </summary>
    IEnumerator PlayAni()
    {
        while (m_kPlayerAnimator != null)
        {
            yield return new WaitForSeconds(Random.Range(12f, 24f));
            m_kPlayerAnimator.SetInteger("Motion", Random.Range(1, 5));

            // Polls every frame until layer 0 starts a transition, then resets Motion to 0 so the
            // chosen motion fires once instead of retriggering.
            while (true)
            {
                if (m_kPlayerAnimator.IsInTransition(0))
                {
                    m_kPlayerAnimator.SetInteger("Motion", 0);
                    break;
                }
                yield return null;
            }
        }
    }

    IEnumerator SetAssetBundlePetModel_1(AssetBundle a_kAssetBundle)
    {
        // The pet is first created at the origin with no parent; SetPetAni_1 parents and places it
        // after its controller is loaded.
        m_kPetMannequin_1 = Instantiate(a_kAssetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
        m_kPetMannequin_1.GetComponent<Animator>().applyRootMotion = false;
        m_kPetMannequin_1.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_kPetMannequin_1.transform.localScale = new Vector3((float)m_kPetData_1.m_fHomePetScale, (float)m_kPetData_1.m_fHomePetScale, (float)m_kPetData_1.m_fHomePetScale);
        m_kPetMannequin_1.name = "PetMannequin_1";

        yield return null;

        for (int i = 0; i < m_kPetMannequin_1.transform.childCount; i++)
        {
            // A child named AfShadow is hidden and skipped; every other child has its renderers
            // set up below.
            if (m_kPetMannequin_1.transform.GetChild(i).name == "AfShadow")
            {
                m_kPetMannequin_1.transform.GetChild(i).gameObject.SetActive(false);
                continue;
            }

            SkinnedMeshRenderer smr = m_kPetMannequin_1.transform.GetChild(i).gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null)
            {
                smr.receiveShadows = false;
                smr.quality = SkinQuality.Bone1;

                // Reading .materials gives this renderer its own material copies, so the hue set
                // here affects only this pet.
                for (int j = 0; j < smr.materials.Length; j++)
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(smr.materials[j], m_kPetData_1.m_iMainHue, m_kPetData_1.m_iMaskHue);
                }
            }

            MeshRenderer[] meshRenderer = m_kPetMannequin_1.transform.GetChild(i).gameObject.GetComponentsInChildren<MeshRenderer>();
            if (meshRenderer != null)
            {
                for (int j = 0; j < meshRenderer.Length; j++)
                {
                    for (int k = 0; k < meshRenderer[j].materials.Length; k++)
                    {
                        MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(meshRenderer[j].materials[k], m_kPetData_1.m_iMainHue, m_kPetData_1.m_iMaskHue);
                    }
                }
            }
        }

        string path = "EventData/" + m_kPetData_1.m_kEventName;
        // The pet's controller comes from a separate EventData bundle, so the pet is not animated
        // until SetPetAni_1 runs.
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(path, SetPetAni_1));
    }

    IEnumerator SetPetAni_1(AssetBundle a_kAssetBundle)
    {
        Animator kAnimator = null;
        kAnimator = m_kPetMannequin_1.GetComponent<Animator>();
        kAnimator.runtimeAnimatorController = a_kAssetBundle.Load(m_kPetData_1.m_kControllerName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;

        // actionState starts at -1; ResetPetAni_1 briefly sets 0 and then restores this value.
        kAnimator.SetInteger("actionState", -1);
        kAnimator.applyRootMotion = false;

        yield return null;

        // Setting transform.parent keeps the world transform and rewrites the local values, so
        // position, rotation and scale are set after parenting to place the pet relative to P2.
        m_kPetMannequin_1.transform.parent = GameObject.Find("P2").GetComponent<Transform>();
        m_kPetMannequin_1.transform.localPosition = new Vector3(0, m_kPetData_1.m_fHomePetHeight, 0);
        m_kPetMannequin_1.transform.localRotation = Quaternion.Euler(m_kPetData_1.m_v3HomePetRotation);
        m_kPetMannequin_1.transform.localScale = new Vector3((float)m_kPetData_1.m_fHomePetScale, (float)m_kPetData_1.m_fHomePetScale, (float)m_kPetData_1.m_fHomePetScale);
    }

    IEnumerator SetAssetBundlePetModel_2(AssetBundle a_kAssetBundle)
    {
        m_kPetMannequin_2 = Instantiate(a_kAssetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
        m_kPetMannequin_2.GetComponent<Animator>().applyRootMotion = false;
        m_kPetMannequin_2.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Initial scale uses m_fPetScale; SetPetAni_2 replaces it with m_fHomePetScale once the
        // pet is parented.
        m_kPetMannequin_2.transform.localScale = new Vector3((float)m_kPetData_2.m_fPetScale, (float)m_kPetData_2.m_fPetScale, (float)m_kPetData_2.m_fPetScale);
        m_kPetMannequin_2.name = "PetMannequin_2";

        yield return null;

        for (int i = 0; i < m_kPetMannequin_2.transform.childCount; i++)
        {
            if (m_kPetMannequin_2.transform.GetChild(i).name == "AfShadow")
            {
                m_kPetMannequin_2.transform.GetChild(i).gameObject.SetActive(false);
                continue;
            }

            SkinnedMeshRenderer smr = m_kPetMannequin_2.transform.GetChild(i).gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null)
            {
                smr.receiveShadows = false;
                smr.quality = SkinQuality.Bone1;

                for (int j = 0; j < smr.materials.Length; j++)
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(smr.materials[j], m_kPetData_2.m_iMainHue, m_kPetData_2.m_iMaskHue);
                }
            }

            MeshRenderer[] meshRenderer = m_kPetMannequin_2.transform.GetChild(i).gameObject.GetComponentsInChildren<MeshRenderer>();
            if (meshRenderer != null)
            {
                for (int j = 0; j < meshRenderer.Length; j++)
                {
                    for (int k = 0; k < meshRenderer[j].materials.Length; k++)
                    {
                        MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(meshRenderer[j].materials[k], m_kPetData_2.m_iMainHue, m_kPetData_2.m_iMaskHue);
                    }
                }
            }
        }

        string path = "EventData/" + m_kPetData_2.m_kEventName;
        yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(path, SetPetAni_2));
    }

    IEnumerator SetPetAni_2(AssetBundle a_kAssetBundle)
    {
        Animator kAnimator = null;
        kAnimator = m_kPetMannequin_2.GetComponent<Animator>();
        kAnimator.runtimeAnimatorController = a_kAssetBundle.Load(m_kPetData_2.m_kControllerName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;

        kAnimator.SetInteger("actionState", -1);
        kAnimator.applyRootMotion = false;

        yield return null;

        // Pet 2 is anchored under the scene object P3, while pet 1 goes under P2.
        m_kPetMannequin_2.transform.parent = GameObject.Find("P3").GetComponent<Transform>();
        m_kPetMannequin_2.transform.localPosition = new Vector3(0f, m_kPetData_2.m_fHomePetHeight, 0f);
        m_kPetMannequin_2.transform.localRotation = Quaternion.Euler(m_kPetData_2.m_v3HomePetRotation);
        m_kPetMannequin_2.transform.localScale = new Vector3(m_kPetData_2.m_fHomePetScale, m_kPetData_2.m_fHomePetScale, m_kPetData_2.m_fHomePetScale);
    }
    #endregion

    /// <summary>
    /// Holds actionState at 0 for one frame, then returns it to -1; the pet must already be loaded,
    /// otherwise m_kPetMannequin_1 is null and the first line throws.
    /// </summary>
    public IEnumerator ResetPetAni_1()
    {
        Animator kAnimator = m_kPetMannequin_1.GetComponent<Animator>();

        kAnimator.SetInteger("actionState", 0);
        yield return null;

        kAnimator.SetInteger("actionState", -1);
    }

    /// <summary>
    /// Same one-frame pulse as ResetPetAni_1, but on the second pet, which only exists when a
    /// second pet was loaded.
    /// </summary>
    public IEnumerator ResetPetAni_2()
    {
        Animator kAnimator = m_kPetMannequin_2.GetComponent<Animator>();

        kAnimator.SetInteger("actionState", 0);
        yield return null;

        kAnimator.SetInteger("actionState", -1);
    }
}
