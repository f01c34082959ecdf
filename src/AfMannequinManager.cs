/*
 * Creates and tracks the mannequins shown in equipment views: one player mannequin per equip page,
 * one pet mannequin and one friend mannequin. The player and friend paths first load the animator
 * controller bundle through the shared AfAssetBundleLoader. Their callbacks then create a holder
 * object, attach an AfMannequin, give it the controller and start its model load. The page-indexed
 * methods forward rotation and load-state queries to the list entry at that index, ignoring
 * indexes at or past the end. The pet and friend accessors act only while their mannequin exists,
 * and for the pet only while it is shown, returning zero or false otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AfMannequinManager : MonoSingleton<AfMannequinManager>
{
    
    /// <summary>
    /// Shared by the player, pet and friend setups; each init call overwrites it.
    /// </summary>
    private Transform m_kParent = null;
    private int m_iEquipPage = 0;
    /// <summary>
    /// Holds mannequins in the order their load callbacks finished; the page methods index it by
    /// page number.
    /// </summary>
    private List<AfMannequin> m_kMannequinList = new List<AfMannequin>();
    private AfPetMannequin m_kPetMannequin = null;
    /// <summary>
    /// Gates the pet accessors so they act only between ShowPetMannequin and HidePetMannequin.
    /// </summary>
    private bool m_bShowPetMannequip = false;
    AfMannequin m_kFriendMannequin = null;

    private AfItemData m_kHead;
    private AfItemData m_kBody;
    private AfItemData m_kPants;
    private AfItemData m_kWeapon;

    public void InitMannequin(Transform a_kParent, int a_iEquipPage)
    {
        m_iEquipPage = a_iEquipPage;
        m_kParent = a_kParent;

        string assetPath1 = "Controller/Equip_Con";
        StartCoroutine(
            MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(
            assetPath1,
            new AfAssetBundleLoader.m_function(delegate(AssetBundle a_kAssetBundle) { return LoadControllerForPage(a_kAssetBundle, a_iEquipPage, a_kParent); })));
    }

    /// <summary>
    /// This is not an iterator, so the field assignments run as soon as the loader invokes the
    /// delegate. LoadController's body runs only when its enumerator is advanced, and it reads
    /// these fields then.
    /// </summary>
    private IEnumerator LoadControllerForPage(AssetBundle a_kAssetBundle, int a_iEquipPage, Transform a_kParent)
    {
        m_iEquipPage = a_iEquipPage;
        m_kParent = a_kParent;
        return LoadController(a_kAssetBundle);
    }

    private IEnumerator LoadController(AssetBundle a_kAssetBundle)
    { 
        // Copied before the yield, because another page's callback can overwrite m_iEquipPage
        // during the one-frame wait.
        int iEquipPage = m_iEquipPage;
        GameObject gameObject = new GameObject();
        gameObject.name = "Mannequin" + m_iEquipPage.ToString();
        gameObject.transform.parent = m_kParent;
        // Spaces each page's mannequin 100 units apart in Y; for example, page 2 sits at y = 200.
        gameObject.transform.localPosition = new Vector3(0, m_iEquipPage * 100, 0);
        gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        yield return null;

        AfMannequin kMannequin = gameObject.AddComponent(typeof(AfMannequin)) as AfMannequin;
        // The controller is given before ChangeEquipItem starts the model load, because that
        // load's callback copies it onto the Animator.
        kMannequin.SetAnimatorController(a_kAssetBundle.Load("Equip_Con", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController);

        kMannequin.ChangeEquipItem(iEquipPage);

        m_kMannequinList.Add(kMannequin);
    }

    public void ReleaseMannequin()
    {
        for (int i = 0; i < m_kMannequinList.Count; i++)
        {
            AfMannequin kMannequin = m_kMannequinList[i];
            if (kMannequin)
            {
                // Destroys the AfMannequin component of each entry that is still alive.
                Destroy(kMannequin);
            }
        }

        m_kMannequinList.Clear();

        MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Clear();
    }

    public void ChangeEquipItem(int a_iEquipPage)
    {
        // Page numbers at or past the list's end are ignored; for example, page 3 does nothing
        // while only two mannequins are loaded.
        if (m_kMannequinList.Count <= a_iEquipPage)
        {
            return;
        }

        AfMannequin kMannequin = m_kMannequinList[a_iEquipPage];
        if (kMannequin != null)
        {
            kMannequin.ChangeEquipItem(a_iEquipPage);
        }
    }

    public bool GetFinishLoad(int a_iEquipPage)
    {
        bool bResult = false;

        if (m_kMannequinList.Count <= a_iEquipPage)
        {
            return bResult;
        }

        // Returns false until that mannequin's own load callback has configured its Animator.
        bResult = m_kMannequinList[a_iEquipPage].m_bFinishLoad;

        return bResult;
    }

    public float GetRotate(int a_iEquipPage)
    {
        float fRotate = 0.0f;
        if (m_kMannequinList.Count <= a_iEquipPage)
        {
            return fRotate;
        }

        AfMannequin kMannequin = m_kMannequinList[a_iEquipPage];
        if (kMannequin != null)
        {
            fRotate = kMannequin.GetRotate();
        }
        return fRotate;
    }

    public void SetRotate(int a_iEquipPage, float a_fRotate)
    {
        if (m_kMannequinList.Count <= a_iEquipPage)
        {
            return;
        }

        AfMannequin kMannequin = m_kMannequinList[a_iEquipPage];
        if (kMannequin != null)
        {
            kMannequin.SetRotate(a_fRotate);
        }
    }

    public void ResetRotate(int a_iEquipPage)
    {
        if (m_kMannequinList.Count <= a_iEquipPage)
        {
            return;
        }

        AfMannequin kMannequin = m_kMannequinList[a_iEquipPage];
        if (kMannequin != null)
        {
            kMannequin.ResetRotate();
        }
    }

    public void InitPetMannequin(Transform a_kParent)
    {
        if (m_kPetMannequin)
        {
            Destroy(m_kPetMannequin);
        }

        // The pet is loaded from Resources rather than through the asset bundle loader.
        GameObject kPrefab = Resources.Load("Prefabs/AfPetMannequin", typeof(GameObject)) as GameObject;

        GameObject kObj = Instantiate(kPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        kObj.transform.parent = a_kParent;
        // Also replaces the parent that later pet loads receive.
        m_kParent = a_kParent;


        Vector3 petMannequinPos = Vector3.zero;
        // Places the pet at a fixed local offset of (-400, 360, 0) under the parent.
        petMannequinPos.x = -400;
        petMannequinPos.y = 360;
        kObj.transform.localPosition = petMannequinPos;

        m_kPetMannequin = kObj.GetComponent<AfPetMannequin>();
    }

    public void ShowPetMannequin(int a_iPetIndex)
    {
        // The flag is set before loading so that the pet accessors become active at once.
        m_bShowPetMannequip = true;
        m_kPetMannequin.ShowMannequin();
        m_kPetMannequin.LoadPetMannequin(a_iPetIndex, m_kParent);
    }

    public void ShowPetMannequin(int a_iPetIndex, bool a_bAttackAni)
    {
        m_bShowPetMannequip = true;
        m_kPetMannequin.ShowMannequin();
        m_kPetMannequin.LoadPetMannequin(a_iPetIndex, m_kParent, a_bAttackAni);
    }

    public void HidePetMannequin()
    {
        // Hides only when the pet is shown, so repeated calls do nothing.
        if (m_bShowPetMannequip)
        {
            m_bShowPetMannequip = false;
            m_kPetMannequin.HideMannequin();
        }
    }

    public bool GetFinishPetLoad()
    {
        // Reads the pet directly without the shown check, so InitPetMannequin must have run first.
        return m_kPetMannequin.m_bFinishedLoad;
    }

    public Vector3 GetPetPos()
    {
        Vector3 fRotate = Vector3.zero;
        // Returns Vector3.zero while the pet is hidden or absent.
        if (m_kPetMannequin != null && m_bShowPetMannequip)
        {
            fRotate = m_kPetMannequin.GetPos();
        }
        return fRotate;
    }

    public float GetPetRotate()
    {
        float fRotate = 0.0f;
        if (m_kPetMannequin != null && m_bShowPetMannequip)
        {
            fRotate = m_kPetMannequin.GetPetRotate();
        }
        return fRotate;
    }

    public void SetPetRotate(float a_fRotate)
    {
        if (m_kPetMannequin != null && m_bShowPetMannequip)
        {
            m_kPetMannequin.SetRotate(a_fRotate);
        }
    }

    public void ChangeZoomeScale(bool a_bZoom)
    {
        if (m_kPetMannequin != null && m_bShowPetMannequip)
        {
            m_kPetMannequin.ChangeZoomeScale(a_bZoom);
        }
    }

    public void ResetPetRotate()
    {
        if (m_kPetMannequin != null && m_bShowPetMannequip)
        {
            m_kPetMannequin.ResetPetRotate();
        }
    }

    public void InitFriendMannequin(Transform a_kParent, AfItemData a_kHead, AfItemData a_kBody, AfItemData a_kPants, AfItemData a_kWeapon)
    {
        // These values are read later by FriendLoadController, when the loader invokes it.
        m_kParent = a_kParent;
        m_kHead = a_kHead;
        m_kBody = a_kBody;
        m_kPants = a_kPants;
        m_kWeapon = a_kWeapon;

        string assetPath1 = "Controller/Equip_Con";
        StartCoroutine(
            MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(
            assetPath1,
            new AfAssetBundleLoader.m_function(FriendLoadController)));
    }

    private IEnumerator FriendLoadController(AssetBundle a_kAssetBundle)
    {
        GameObject gameObject = new GameObject();
        gameObject.name = "FriendMannequin";
        gameObject.transform.parent = m_kParent;
        // Unlike page mannequins, the friend sits at the parent's origin with no page offset.
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
        gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        yield return null;

        AfMannequin kMannequin = gameObject.AddComponent(typeof(AfMannequin)) as AfMannequin;
        kMannequin.SetAnimatorController(a_kAssetBundle.Load("Equip_Con", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController);

        // The friend model is built from explicit item data rather than from a page index.
        kMannequin.LoadItem(m_kHead, m_kBody, m_kPants, m_kWeapon);

        // Assigned only after the model load has started, so the friend getters return defaults
        // until this callback runs.
        m_kFriendMannequin = kMannequin;
    }

    public void ReleaseFriendMannequin()
    {
        if (m_kFriendMannequin)
        {
            // Destroys both the component and its holder object, then clears the reference so the
            // friend getters fall back to their defaults.
            Destroy(m_kFriendMannequin);
            Destroy(m_kFriendMannequin.gameObject);
            m_kFriendMannequin = null;
        }

        MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Clear();
    }

    public bool GetFinishFriendLoad()
    {
        bool bResult = false;

        // False both before the load callback has stored the mannequin and while its model is
        // still loading.
        if (m_kFriendMannequin != null)
        {
            bResult = m_kFriendMannequin.m_bFinishLoad;
        }
        
        return bResult;
    }

    public float GetFriendRotate()
    {
        float fRotate = 0.0f;
        if (m_kFriendMannequin != null)
        {
            fRotate = m_kFriendMannequin.GetRotate();
        }
        return fRotate;
    }

    public void SetFriendRotate(float a_fRotate)
    {
        if (m_kFriendMannequin != null)
        {
            m_kFriendMannequin.SetRotate(a_fRotate);
        }
    }

    public void ResetFriendRotate()
    {
        if (m_kFriendMannequin != null)
        {
            m_kFriendMannequin.ResetRotate();
        }
    }
}
