/*
 * Loads a player mannequin model from an asset bundle, parents it under this object, fills in its
 * equipment through an AfSkinnedMeshCombiner, and then plays random idle motions on its Animator.
 * There are two load paths. LoadItem builds the model from explicit item data, and ChangeEquipItem
 * builds it from a page index. Both destroy the previous instance, stop the idle loop, and ask the
 * shared AfAssetBundleLoader to call back once the bundle is ready. The animator controller must
 * be set before a callback finishes, and the rotation methods act on the loaded child instance.
 */
using UnityEngine;
using System.Collections;

public class AfMannequin : MonoBehaviour
{
    /// <summary>
    /// Set to true only after the model is built, its parts are loaded and the Animator is
    /// configured. ChangeEquipItem clears it at once, but LoadItem leaves it unchanged.
    /// </summary>
    public bool m_bFinishLoad = false;

    private GameObject m_kMannequin = null;
    /// <summary>
    /// Page index used by the page-based load path; it is also put into the instance name there.
    /// </summary>
    private int m_iEquipPage = 0;
    private RuntimeAnimatorController m_kController = null;
    private Animator _animator;
    /// <summary>
    /// Last yaw in degrees given to SetRotate, kept apart from the transform so that GetRotate can
    /// return it.
    /// </summary>
    private float _rotation;
    private AfItemData m_kHead;
    private AfItemData m_kBody;
    private AfItemData m_kPants;
    private AfItemData m_kWeapon;

    public void SetAnimatorController(RuntimeAnimatorController controller)
    {
	    // Must be called before a load callback finishes, because both callbacks copy this
	    // controller onto the new instance's Animator.
	    m_kController = controller;
    }

    public void LoadItem(AfItemData a_kHead, AfItemData a_kBody, AfItemData a_kPants, AfItemData a_kWeapon)
    {
        m_kHead = a_kHead;
        m_kBody = a_kBody;
        m_kPants = a_kPants;
        m_kWeapon = a_kWeapon;
        // Removes the old child model; its replacement arrives later through the loader callback.
        if (m_kMannequin)
        {
            Destroy(m_kMannequin);
        }

        // Stopping by string only works because PlayAni is also started by name.
        StopCoroutine("PlayAni");

        string assetPath = "Models/AfPlayer_Mannequin";

        // The loader calls LoadMannequins with the bundle, and the item fields assigned above are
        // read there.
        StartCoroutine(
            MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(
            assetPath,
            new AfAssetBundleLoader.m_function(LoadMannequins)));
    }

    private IEnumerator LoadMannequins(AssetBundle a_kAssetBundle)
    {
        m_kMannequin = Instantiate(a_kAssetBundle.mainAsset) as GameObject;

        m_kMannequin.transform.parent = gameObject.transform;
        m_kMannequin.transform.localPosition = Vector3.zero;
        m_kMannequin.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
        m_kMannequin.transform.localScale = new Vector3(1, 1, 1);
        m_kMannequin.name = string.Format("MannequinCharacter", m_iEquipPage);

        yield return null;

        AfSkinnedMeshCombiner combiner = m_kMannequin.AddComponent(typeof(AfSkinnedMeshCombiner)) as AfSkinnedMeshCombiner;
        // Waits for the combiner to finish adding the equipment parts before the Animator is set
        // up.
        yield return StartCoroutine(combiner.LoadAllCharacterAsset(m_kHead, m_kBody, m_kPants, m_kWeapon));

        _animator = m_kMannequin.GetComponent<Animator>();
        _animator.runtimeAnimatorController = m_kController;
        // Unity skips animating while the model's renderers are not visible; the page path uses
        // AlwaysAnimate instead.
        _animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
        _animator.applyRootMotion = false;

        m_bFinishLoad = true;

        // Started by name so that the StopCoroutine calls in both load methods can stop it.
        StartCoroutine("PlayAni");
    }

    public void ChangeEquipItem(int a_iEquipPage)
    {
        if (m_kMannequin)
        {
            Destroy(m_kMannequin);
        }

        m_iEquipPage = a_iEquipPage;
        // Cleared at once so that callers polling the flag wait for the new instance.
        m_bFinishLoad = false;

        StopCoroutine("PlayAni");

        string assetPath = "Models/AfPlayer_Mannequin";

        StartCoroutine(
            MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(
            assetPath,
            new AfAssetBundleLoader.m_function(ChangeEquipMannequins)));
    }

    private IEnumerator ChangeEquipMannequins(AssetBundle a_kAssetBundle)
    {
        m_kMannequin = Instantiate(a_kAssetBundle.mainAsset) as GameObject;

        m_kMannequin.transform.parent = gameObject.transform;
        m_kMannequin.transform.localPosition = Vector3.zero;
        m_kMannequin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_kMannequin.transform.localScale = new Vector3(1, 1, 1);
        m_kMannequin.name = string.Format("MannequinCharacter_{0}", m_iEquipPage);

        yield return null;

        AfSkinnedMeshCombiner combiner = m_kMannequin.AddComponent(typeof(AfSkinnedMeshCombiner)) as AfSkinnedMeshCombiner;
        // Parts are chosen by page index here rather than by explicit item data.
        yield return StartCoroutine(combiner.LoadAllAsset(m_iEquipPage));

        _animator = m_kMannequin.GetComponent<Animator>();
        _animator.runtimeAnimatorController = m_kController;
        _animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        _animator.applyRootMotion = false;

        m_bFinishLoad = true;

        StartCoroutine("PlayAni");
    }

    /// <summary>
    /// 캐릭터의 기본 애니메이션 (랜덤하게 mecanim 클립 플레이)
    /// </summary>
    private IEnumerator PlayAni()
    {
        // The loop exits once the Animator compares equal to null, which Unity objects also do
        // after they are destroyed.
        while (_animator != null)
        {
            yield return new WaitForSeconds(Random.Range(12f, 24f));

            // Integer Random.Range excludes its maximum, so Motion is set to 1, 2, 3 or 4.
            _animator.SetInteger("Motion", Random.Range(1, 5));
            while (true)
            {
                // Polls each frame until layer 0 begins a transition, then sets Motion back to 0
                // before the next random wait.
                if (_animator.IsInTransition(0))
                {
                    _animator.SetInteger("Motion", 0);
                    break;
                }
                yield return null;
            }
        }
    }

    public float GetRotate()
    {
        return _rotation;
    }

    public void SetRotate(float a_fRotate)
    {
        _rotation = a_fRotate;
        // Turns the loaded child about Y only, not this object; for example, 90 gives a quarter
        // turn. This needs m_kMannequin to already exist.
        m_kMannequin.transform.localRotation = Quaternion.Euler(new Vector3(0, _rotation, 0));
    }

    public void ResetRotate()
    {
        _rotation = 0f;
        // Loading a new instance also resets the child to zero rotation, but that path leaves
        // _rotation unchanged.
        m_kMannequin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
}
