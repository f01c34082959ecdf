/*
 * Runs a friend-point gacha screen in Unity: it opens the dialog and 3D scene, sends a draw
 * request, plays a timed reveal, then lists the rewards and opens an item or pet detail view for
 * any of them. SetLogic must come first, because every dialog getter returns null until m_kLogic
 * is set. SetProtocol supplies the sender used when the gacha icon is pressed. While
 * SendFriendGacha waits on that sender, rewards arrive through AddFriendGachaItem into
 * m_kGetItemList. A chain of coroutines then fades, animates and opens the reward list. Closing a
 * detail view reopens the list, and the list's OK button hands control to the premium gacha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfGachaFriend : MonoBehaviour
{
    /// <summary>
    /// Root of the 3D gacha scene. SetLogic hides it and Show turns it on. It is turned off again
    /// when the main dialog finishes hiding, or when the reward list closes through OK.
    /// </summary>
    public GameObject m_k3DGachaObj;
    public GameObject m_kPetNPC;
    /// <summary>
    /// On only while the box-opening animation plays; ShowGacha3DObj moves it back to its local
    /// origin each time.
    /// </summary>
    public GameObject m_k3DCamera;
    public GameObject m_kPetCamera;
    public GameObject m_kPetZoomCamera;
    public GameObject m_kNPCCamera;
    /// <summary>
    /// Parent transform for the particle effect that ShowGachaEffect spawns on each draw.
    /// </summary>
    public GameObject m_kProduction;
    public GameObject m_kProduction3DBox;

    AfGachaLogic m_kLogic;
    AfGachaProtocol m_kProtocol;

    /// <summary>
    /// Set by OnBackBtn so that OnFinishedHideAni restores the lobby menus only after a back press.
    /// </summary>
    bool m_bBackBtn = false;

    /// <summary>
    /// Guids from the current draw, in arrival order. Reward icon indices are positions in this
    /// list, so it must not change while the reward list or a detail view is open.
    /// </summary>
    List<long> m_kGetItemList = new List<long>();

    /// <summary>
    /// These two fields tell the reward dialog's hide callback whether an icon was pressed and
    /// which one, so it opens details instead of leaving for the premium gacha.
    /// </summary>
    bool m_bRewardIconClick = false;
    int m_iIconIndex = 0;
    /// <summary>
    /// Never set true in this class; SendFriendGacha reads it once the protocol coroutine returns
    /// and resets it at once, so the next draw starts clear.
    /// </summary>
    public bool m_bFrindPointError = false;
    /// <summary>
    /// Turns off the three secondary cameras so that only the ones the flow enables later will
    /// render; a null link is skipped.
    /// </summary>
    void Start()
    {
        if (m_kNPCCamera != null)
        {
            m_kNPCCamera.SetActive(false);
        }
        if (m_kPetCamera != null)
        {
            m_kPetCamera.SetActive(false);
        }
        if (m_kPetZoomCamera != null)
        {
            m_kPetZoomCamera.SetActive(false);
        }
    }

    public void SetLogic(AfGachaLogic a_kLogic)
    {
        m_kLogic = a_kLogic;
        // Keeps the 3D scene hidden until Show is called.
        m_k3DGachaObj.SetActive(false);
    }

    public void SetProtocol(AfGachaProtocol a_kProtocol)
    {
        // Keeps only the first protocol passed in; later calls leave it unchanged.
        if (m_kProtocol == null)
        {
            m_kProtocol = a_kProtocol;
        }
    }

    /// <summary>
    /// Returns the dialog held by m_kLogic after activating it and running SetUp. Every call does
    /// this, even one made only to hide the dialog or to reach it from a callback. Without logic it
    /// returns null and callers stop.
    /// </summary>
    AfDialogFriendGacha GetDialogFriendGacha()
    {
        AfDialogFriendGacha kDialog = null;

        if (m_kLogic != null)
        {
            kDialog = m_kLogic.m_kDialogFriendGacha;

            kDialog.SetActive(true);
            kDialog.SetUp();
        }

        return kDialog;
    }

    /// <summary>
    /// Same pattern as GetDialogFriendGacha, for the reward list dialog.
    /// </summary>
    AfDialogFriendGachaReward GetDialogFriendGachaReward()
    {
        AfDialogFriendGachaReward kDialog = null;

        if (m_kLogic != null)
        {
            kDialog = m_kLogic.m_kDialogFriendGachaReward;

            kDialog.SetActive(true);
            kDialog.SetUp();
        }
        return kDialog;
    }

    AfDialogItemInfo GetDialogItemInfo()
    {
        AfDialogItemInfo kDialog = null;

        if (m_kLogic != null)
        {
            kDialog = m_kLogic.m_kDialogItemInfo;

            kDialog.SetActive(true);
            kDialog.SetUp();
        }

        return kDialog;
    }


    AfDialogPetInfo GetDialogPetInfo()
    {
        AfDialogPetInfo kDialog = null;

        if (m_kLogic != null)
        {
            kDialog = m_kLogic.m_kDialogPetInfo;
            kDialog.SetActive(true);
            kDialog.SetUp();
        }

        return kDialog;
    }

    /// <summary>
    /// Hides the lobby option button and enables the 3D scene and NPC camera. It then wires the
    /// dialog's hide-animation, back and gacha-icon callbacks before playing the show animation, so
    /// the callbacks are in place before any input.
    /// </summary>
    public void Show()
    {
        AfDialogFriendGacha kDialog = GetDialogFriendGacha();

        if (kDialog == null)
        {
            return;
        }

        // Needs an active object named LobbyLogic in the scene, because Find returns null
        // otherwise and GetComponent is called on the result; the if only covers a missing
        // component.
        AfLobbyLogic kLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        if (kLogic)
        {
            kLogic.ShowOptionBtn(false);
        }
        m_k3DGachaObj.SetActive(true);
        m_kNPCCamera.SetActive(true);
        kDialog.SetActive(true);
        kDialog.HideAniDelegates(new AfDialogFriendGacha.BtnFunc(OnFinishedHideAni));
        kDialog.BackBtnDelegates(new AfDialogFriendGacha.BtnFunc(OnBackBtn));
        kDialog.GachaIconBtnDelegates(new AfDialogFriendGacha.BtnFunc(OnIconBtn));
        kDialog.ShowAni();

        if (m_kLogic != null)
        {
            m_kLogic.HideLobbyMenu();
        }
    }

    /// <summary>
    /// Deactivates the main dialog directly rather than through HideAni, which is what OnBackBtn
    /// uses; it runs only after a successful draw.
    /// </summary>
    void Hide()
    {
        AfDialogFriendGacha kDialog = GetDialogFriendGacha();

        if (kDialog == null)
        {
            return;
        }
        kDialog.SetActive(false);
    }

    /// <summary>
    /// Runs when the main dialog's hide animation ends. It always turns off the 3D scene and NPC
    /// camera. It restores the menus and clears the flag only after a back press.
    /// </summary>
    void OnFinishedHideAni()
    {
        m_k3DGachaObj.SetActive(false);
        m_kNPCCamera.SetActive(false);

        if (m_bBackBtn == true && m_kLogic != null)
        {
            m_kLogic.ShowMenu();
            m_kLogic.ShowLobbyMenu();
            m_bBackBtn = false;
        }
    }

    /// <summary>
    /// Starts the hide animation and marks the exit as a back press; the lobby menus come back
    /// later in OnFinishedHideAni.
    /// </summary>
    void OnBackBtn()
    {
        AfDialogFriendGacha kDialog = GetDialogFriendGacha();

        if (kDialog == null)
        {
            return;
        }

        kDialog.HideAni();
        m_bBackBtn = true;
    }

    void OnIconBtn()
    {
        StartCoroutine(SendFriendGacha());
    }

    /// <summary>
    /// Clears the last results, then waits for the protocol coroutine, which is expected to fill
    /// m_kGetItemList. If the point error flag is up, it shows output string 10063 in a message box
    /// and stops with the main dialog still open. Otherwise it starts a white fade, hides the
    /// dialog and starts the reveal.
    /// </summary>
    IEnumerator SendFriendGacha()
    {
        // Must run before the request, or icons from the previous draw would be listed with the
        // new ones.
        m_kGetItemList.Clear();
        yield return StartCoroutine(m_kProtocol.SendFriendGacha());
        if (m_bFrindPointError)
        {
            m_bFrindPointError = false;
            string kErrorMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10063);
            AfGlobalUI.Instance.ShowMsgBox(kErrorMsg);
            yield break;
        }
        AfGlobalUI.Instance.ShowWhiteFadeIn(0.5f);
        Hide();

        StartCoroutine(ShowGachaProduction());
    }

    /// <summary>
    /// Appends one reward guid; SendFriendGacha's Clear runs before the request, so rewards added
    /// during it belong to the current draw.
    /// </summary>
    public void AddFriendGachaItem(long a_lGuid)
    {
        m_kGetItemList.Add(a_lGuid);
    }

    /// <summary>
    /// Reveal timeline from the fade-in in SendFriendGacha (t = 0). At 0.5 s the fade-out starts,
    /// the sound plays, and the camera, box and particles appear. At 3.0 s
    /// OnFinishedGachaProduction fades in again. At 3.5 s the box hides, the camera turns off, the
    /// fade-out starts and the reward list opens.
    /// </summary>
    IEnumerator ShowGachaProduction()
    {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(AfGlobalUI.Instance.ShowWhiteFadeOutAndHide(0.5f));
        //가챠 시작 사운드
        AfSoundManager.Instance.PlaySound(SoundIndex.FX_GachaStart, false, 0.0f, 0.0f);
        m_k3DCamera.SetActive(true);
        ShowGacha3DObj();
        ShowGachaEffect();
        StartCoroutine(OnFinishedGachaProduction());
    }

    /// <summary>
    /// The box and its Animation are optional: if either is missing, the camera is still reset and
    /// the box animation is skipped.
    /// </summary>
    void ShowGacha3DObj()
    {
        if (m_k3DCamera != null)
        {
            m_k3DCamera.transform.localPosition = Vector3.zero;
        }

        if (m_kProduction3DBox == null)
        {
            return;
        }
        m_kProduction3DBox.SetActive(true);
        Animation kAnim = m_kProduction3DBox.GetComponent<Animation>();

        if (kAnim == null)
        {
            return;
        }

        // Play with no argument plays the component's default clip.
        kAnim.Play();
    }

    /// <summary>
    /// Loads the particle prefab from Resources on each call and places a new instance 0.6 units
    /// above m_kProduction's origin, with no rotation and unit scale.
    /// </summary>
    void ShowGachaEffect()
    {
        GameObject kGachaEffectObject = Resources.Load("Prefabs/UI/Effect/FXPrefab/FX_GP_Item_Box_Open_ParticleDummy") as GameObject;
        kGachaEffectObject = Instantiate(kGachaEffectObject) as GameObject;
        // Setting parent first makes the local position, rotation and scale that follow relative
        // to m_kProduction.
        kGachaEffectObject.transform.parent = m_kProduction.transform;
        kGachaEffectObject.transform.localPosition = new Vector3(0.0f, 0.6f, 0.0f);
        kGachaEffectObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        kGachaEffectObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Started together with ShowGachaReward, so both wait the same 0.5 s and the box disappears as
    /// the 3D camera turns off under the white fade.
    /// </summary>
    IEnumerator HideGachaProduction()
    {
        yield return new WaitForSeconds(0.5f);

        if (m_kProduction3DBox != null)
        {
            m_kProduction3DBox.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Waits 2.5 s while the box animation plays, then starts the fade-in and both half-second
    /// coroutines together.
    /// </summary>
    IEnumerator OnFinishedGachaProduction()
    {
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(HideGachaProduction());
        StartCoroutine(ShowGachaReward());
        AfGlobalUI.Instance.ShowWhiteFadeIn(0.5f);

    }

    IEnumerator ShowGachaReward()
    {
        yield return new WaitForSeconds(0.5f);
        m_k3DCamera.SetActive(false);
        StartCoroutine(AfGlobalUI.Instance.ShowWhiteFadeOutAndHide(0.5f));

        ShowFriendGachaReward(true);
    }

    /// <summary>
    /// Rebuilds the reward list from m_kGetItemList. Each guid is tried as an item, then a pet,
    /// then a material, and the first match sets the icon. A guid that matches none adds no icon,
    /// but its index is still used up. a_bPlayIconAni is true only for the first reveal; returning
    /// from a detail view passes false.
    /// </summary>
    void ShowFriendGachaReward(bool a_bPlayIconAni)
    {
        AfDialogFriendGachaReward kDialog = GetDialogFriendGachaReward();
        if (kDialog == null)
        {
            return;
        }
        if (a_bPlayIconAni)
        {
            //가챠 연출 사운드
            AfSoundManager.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Normal, false, 0.0f, 0.0f);
        }
        kDialog.SetActive(true);
        kDialog.ResetDialog();

        // Must run before the loop below. The new flags are read here from the taken set, which
        // that loop updates. In the other order, every icon would show as not new.
        for (int i = 0; i < m_kGetItemList.Count; i++)
        {
            AfItemData kItem = AfGlobalData.Instance.m_kInventoryManager.GetItemData(m_kGetItemList[i]);
            AfPetData kPet = AfGlobalData.Instance.m_kInventoryManager.GetPetData(m_kGetItemList[i]);
            AfEnhanceMaterialsData kMaterial = AfGlobalData.Instance.m_kInventoryManager.GetEnhanceMaterialsData(m_kGetItemList[i]);
            
            AfFriendGachaRewardIconInfo kInfo = new AfFriendGachaRewardIconInfo();
            // The icon index equals the list position, which OnFriendGachaRewardIconBtn and the
            // hide callback use to find the guid again.
            kInfo.m_iIndex = i;
            if (kItem != null)
            {
                // New means the item's template index is not yet in the taken set. Two drops of
                // the same template in one draw both show as new, because marking happens only
                // after this loop.
                kInfo.m_bNew = !AfGlobalData.Instance.m_kInventoryManager.IsTakeItem(kItem.m_iIndex);

                kInfo.m_kIconName = kItem.m_kIconName;
                kInfo.m_kIconBgName = kItem.m_kIconBgName;
                kInfo.m_iEquipType = kItem.m_iEquipType;
                kInfo.m_iGradeType = kItem.m_iGradeType;

                // Only equip type 0 reads an attribute, from the first entry of its list; other
                // items keep the default. Pets always read the first entry, so their list must not
                // be empty.
                if (kItem.m_iEquipType == 0)
                {
                    kInfo.m_iAttributeType = kItem.m_iAttributeTypeList[0];
                }
                kDialog.SetIconInfo(kInfo);
            }
            else if (kPet != null)
            {
                kInfo.m_bNew = !AfGlobalData.Instance.m_kInventoryManager.IsTakeItem(kPet.m_iIndex);
                kInfo.m_kIconName = kPet.m_kIconName;
                kInfo.m_kIconBgName = kPet.m_kIconBgName;
                kInfo.m_iEquipType = (int)eEquipType.ePet;
                kInfo.m_iGradeType = kPet.m_iGradeType;
                kInfo.m_iAttributeType = kPet.m_iAttributeTypeList[0];
                kDialog.SetIconInfo(kInfo);
            }
            else if (kMaterial != null)
            {
                // Materials set no new flag, grade or attribute, so those fields keep the defaults
                // of AfFriendGachaRewardIconInfo.
                kInfo.m_kIconName = kMaterial.m_kIconName;
                kInfo.m_kIconBgName = kMaterial.m_kIconNameBG;
                kInfo.m_iEquipType = (int)eEquipType.eMaterials;
                kDialog.SetIconInfo(kInfo);
            }
        }

        // Marks items and pets as taken by template index; materials are skipped. When the list is
        // rebuilt after a detail view, this has already run, so every icon then shows as not new.
        for (int i = 0; i < m_kGetItemList.Count; i++)
        {
            AfItemData kItem = AfGlobalData.Instance.m_kInventoryManager.GetItemData(m_kGetItemList[i]);
            if (kItem != null)
            {
                AfGlobalData.Instance.m_kInventoryManager.AddTakeItem(kItem.m_iIndex);
            }
            else
            {
                AfPetData kPet = AfGlobalData.Instance.m_kInventoryManager.GetPetData(m_kGetItemList[i]);
                if (kPet != null)
                {
                    AfGlobalData.Instance.m_kInventoryManager.AddTakeItem(kPet.m_iIndex);
                }
            }
        }

        // The same dialog serves the first reveal and every return from a detail view, so its
        // callbacks are wired again on each rebuild.
        kDialog.HideAniDelegates(new AfDialogFriendGachaReward.BtnFunc(OnFiishedFriendGachaRewardHideAni));
        kDialog.IconBtnDelegates(new AfDialogFriendGachaReward.BtnFuncIndex(OnFriendGachaRewardIconBtn));
        kDialog.OkBtnDelegates(new AfDialogFriendGachaReward.BtnFunc(OnFriendGachaRewardOkBtn));
        kDialog.ShowAni(a_bPlayIconAni);
    }

    void HideFriendGachaReward()
    {
        AfDialogFriendGachaReward kDialog = GetDialogFriendGachaReward();
        if (kDialog != null)
        {
            kDialog.SetActive(false);
        }
    }

    /// <summary>
    /// Runs when the reward dialog finishes hiding, whether through an icon or through OK. After an
    /// icon press it opens details for the stored index. After OK it turns off the 3D scene, sets
    /// m_bFriendGacha on the logic and opens the premium gacha.
    /// </summary>
    void OnFiishedFriendGachaRewardHideAni()
    {
        HideFriendGachaReward();
        if (m_bRewardIconClick)
        {
            m_bRewardIconClick = false;
            // Uses the index saved by OnFriendGachaRewardIconBtn, which was checked against the
            // list length when stored.
            AfPetData kPet = AfGlobalData.Instance.m_kInventoryManager.GetPetData(m_kGetItemList[m_iIconIndex]);
            AfItemData kItem = AfGlobalData.Instance.m_kInventoryManager.GetItemData(m_kGetItemList[m_iIconIndex]);

            if (kItem != null)
            {
                // A material is neither an item nor a companion, so its reward comes back at once,
                // as it does from the details.
                ShowItemInfo(kItem);
            }
            else if (kPet != null)
            {
                ShowPetInfo(kPet);
            }
            else
            {
                ShowFriendGachaReward(false);
            }
        }
        else
        {
            if (m_k3DGachaObj != null)
            {
                m_k3DGachaObj.SetActive(false);
            }

            m_kLogic.m_bFriendGacha = true;
            m_kLogic.ShowGachaPremium();
        }
    }

    void OnFriendGachaRewardOkBtn()
    {
        AfDialogFriendGachaReward kDialog = GetDialogFriendGachaReward();

        if (kDialog == null)
        {
            return;
        }

        kDialog.HideAni();
    }

    /// <summary>
    /// An index at or past the end of the list is ignored. The detail view opens only after the
    /// hide animation ends, in OnFiishedFriendGachaRewardHideAni.
    /// </summary>
    void OnFriendGachaRewardIconBtn(int a_iIndex)
    {
        if (m_kGetItemList.Count <= a_iIndex)
        {
            return;
        }
        AfDialogFriendGachaReward kDialog = GetDialogFriendGachaReward();

        if (kDialog == null)
        {
            return;
        }
        m_bRewardIconClick = true;
        m_iIconIndex = a_iIndex;
        kDialog.HideAni();
    }

    /// <summary>
    /// Fills the item detail dialog with an OK button only. Its two callbacks are registered by
    /// target object and method name rather than by delegate, so OnFinishedItemInfoHideAni and
    /// OnItemInfoOkBtn must keep those names.
    /// </summary>
    void ShowItemInfo(AfItemData a_kData)
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();

        if (a_kData == null || kDialog == null)
        {
            return;
        }
        kDialog.SetActive(true);
        kDialog.ResetDialog();
        kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
        kDialog.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
        kDialog.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");

        int iItemPlusCount = AfGlobalData.Instance.m_kInventoryManager.GetItemPlusCount(a_kData.m_lGuid);
        kDialog.SetItemName(a_kData.m_kName, iItemPlusCount);
        kDialog.SetItemLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);
        kDialog.SetGrade(a_kData.m_iGradeType);
        kDialog.SetItemDesc(a_kData.m_kDesc);
        kDialog.SetCost(a_kData.m_iCost);

        int iAttributeType = 0;

        if (a_kData.m_iEquipType == 0)
        {
            iAttributeType = a_kData.m_iAttributeTypeList[0];
        }
        kDialog.SetItemIcon(a_kData.m_iEquipType, a_kData.m_iGradeType, a_kData.m_kIconName, a_kData.m_kIconBgName, iAttributeType);
        kDialog.SetNextLvUpExp((int)a_kData.m_iRemainExp);
        // Below max level, the bar is the share of this level's exp already earned: exp 30 with 70
        // remaining gives 30 / 100 = 0.3.
        if ((int)a_kData.m_iLv == a_kData.m_iMaxLv)
        {
            kDialog.ShowMaxLv(true);
        }
        else
        {
            float fRatio = (float)(int)a_kData.m_iExp / (float)((int)a_kData.m_iExp + (int)a_kData.m_iRemainExp);
            kDialog.SetProgressBarExp(fRatio);
            kDialog.ShowMaxLv(false);
        }

        if (a_kData.m_iEquipType == 0)
        {
            SetItemInfoWeaponValus(a_kData);
        }
        else
        {
            SetItemInfoDefenseValus(a_kData);
        }

        // Both skill slots start as empty. Each skill found in the skill table then fills its
        // slot, so an unknown skill index leaves its slot empty.
        kDialog.ShowNotSkill(0, true);
        kDialog.ShowNotSkill(1, true);

        for (int i = 0; i < a_kData.m_kSkillList.Count; i++)
        {
            int iIndex = (int)a_kData.m_kSkillList[i].iIndex;
            AfSkillInfo kInfo = AfSkillTable.Instance.GetSkillInfo(iIndex);
            if (kInfo == null)
            {
                continue;
            }
            kDialog.ShowNotSkill(i, false);
            kDialog.SetSkill(i, kInfo.kName, kInfo.kDesc, (int)a_kData.m_kSkillList[i].iLv, (int)kInfo.iMaxLv);
            bool bMax = ((int)a_kData.m_kSkillList[i].iLv == (int)kInfo.iMaxLv) ? true : false;
            kDialog.ShowSkillMaxLv(i, bMax);
            kDialog.ShowSkillProgressBar(i, true);
            if (!bMax)
            {
                float fRatio = 0.0f;
                // The ratio is computed only when remaining exp is positive, and is 0 otherwise.
                // Example: exp 20 with 60 remaining gives 0.25.
                if ((int)a_kData.m_kSkillList[i].iRamainExp > 0)
                {
                    fRatio = (float)(int)a_kData.m_kSkillList[i].iExp / (float)((int)a_kData.m_kSkillList[i].iExp + (int)a_kData.m_kSkillList[i].iRamainExp);
                }
                kDialog.SetSkillProgressBar(i, fRatio);
            }
            else
            {
                kDialog.SetSkillProgressBar(i, 1.0f);
            }
        }

        kDialog.ShowAni();
    }

    /// <summary>
    /// Slot 0 shows attack and slot 1 critical, each with a "+" bonus only when its plus level is
    /// above 0. The attack bonus is cast to int, while the critical bonus is printed as the table's
    /// float, so a value such as 1.5 appears as "+1.5".
    /// </summary>
    void SetItemInfoWeaponValus(AfItemData a_kData)
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();

        if (a_kData == null || kDialog == null)
        {
            return;
        }

        string kValue = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(13); //공격력 ;
        string kPlusString = string.Empty;

        if ((int)a_kData.m_iPlusAttack > 0)
        {
            kPlusString = ((int)AfPlusTable.Instance.GetPlusValus(a_kData.m_iEquipType, a_kData.m_iGradeType, ePlusType.eAttack, (int)a_kData.m_iPlusAttack)).ToString();
            kPlusString = "+" + kPlusString;
        }
        kDialog.SetItemValue(0, kValue, (int)a_kData.m_iAttack, kPlusString);

        kValue = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(15); //크리티컬확률 ;
        kPlusString = string.Empty;
        if ((int)a_kData.m_iPlusCritcal > 0)
        {
            kPlusString = AfPlusTable.Instance.GetPlusValus(a_kData.m_iEquipType, a_kData.m_iGradeType, ePlusType.eCritical, (int)a_kData.m_iPlusCritcal).ToString();
            kPlusString = "+" + kPlusString;
        }
        kDialog.SetItemValue(1, kValue, (int)a_kData.m_iCritcal, kPlusString);
    }

    /// <summary>
    /// Defense items fill only slot 0, with max HP and its optional plus bonus.
    /// </summary>
    void SetItemInfoDefenseValus(AfItemData a_kData)
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();

        if (a_kData == null || kDialog == null)
        {
            return;
        }

        string kValue = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(12); //최대HP ;
        string kPlusString = string.Empty;

        if ((int)a_kData.m_iPlusHp > 0)
        {
            kPlusString = ((int)AfPlusTable.Instance.GetPlusValus(a_kData.m_iEquipType, a_kData.m_iGradeType, ePlusType.eHP, (int)a_kData.m_iPlusHp)).ToString();
            kPlusString = "+" + kPlusString;
        }
        kDialog.SetItemValue(0, kValue, (int)a_kData.m_iHp, kPlusString);
    }

    void HideItemInfo()
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (kDialog != null)
        {
            kDialog.SetActive(false);
        }
    }

    void OnItemInfoOkBtn()
    {
        AfDialogItemInfo kDialog = GetDialogItemInfo();
        if (kDialog != null)
        {
            kDialog.HideAni();
        }
    }

    /// <summary>
    /// Returns to the reward list without the success sound; icons then show as not new.
    /// </summary>
    void OnFinishedItemInfoHideAni()
    {
        HideItemInfo();
        ShowFriendGachaReward(false);
    }

    /// <summary>
    /// Turns on the pet camera, fills the dialog (which also shows the 3D pet model through
    /// ShowPet), wires its callbacks and plays the slide-in animation. The reverse steps run in
    /// OnPetInfoBackBtn and OnFinishedPetInfoHideAni.
    /// </summary>
    public void ShowPetInfo(AfPetData a_kData)
    {
        AfDialogPetInfo kDialog = GetDialogPetInfo();

        if (kDialog == null)
        {
            return;
        }
        m_kPetCamera.SetActive(true);

        HideGachaProduction();
        kDialog.SetActive(true);
        SetPetInfo(a_kData);
        SetPetInfoDeletes();

        kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
        kDialog.ShowPositionAni();
    }

    void SetPetInfo(AfPetData a_kData)
    {
        AfDialogPetInfo kDialog = GetDialogPetInfo();

        if (a_kData == null || kDialog == null)
        {
            return;
        }

        // Shows the model by the pet's template index, not by its inventory guid.
        ShowPet(a_kData.m_iIndex);

        string kTitle = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(21);  //파트너 소개 ;
        kDialog.SetTitle(kTitle);
        kDialog.SetElement(a_kData.m_iAttributeTypeList[0]);

        int iPetPlusCount = AfGlobalData.Instance.m_kInventoryManager.GetPetPlusCount(a_kData.m_lGuid);
        kDialog.SetName(a_kData.m_kName, iPetPlusCount);                            //이름
        kDialog.SetCost(a_kData.m_iCost);                                           //Cost
        kDialog.SetGrade(a_kData.m_iGradeType);                                     //그레이드
        kDialog.SetLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);

        //프렌들리
        string kFriendlyString = AfGlobalData.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
        float fFriendlyRatio = AfGlobalData.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
        string kFriendlyExpString = AfGlobalData.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);

        kDialog.SetFriendly(kFriendlyString, fFriendlyRatio, kFriendlyExpString, false);

        kDialog.ShowMatser(AfGlobalData.Instance.m_kInventoryManager.IsPetMaster(a_kData.m_iIndex));

        if ((int)a_kData.m_iLv == a_kData.m_iMaxLv)
        {
            kDialog.ShowMaxLv(true);
        }
        else
        {
            kDialog.ShowMaxLv(false);
            kDialog.SetNextLvUpExp((int)a_kData.m_iRemainExp);
            // Same ratio as the item view; for example, exp 45 with 15 remaining gives 0.75.
            float fRatio = (float)(int)a_kData.m_iExp / (float)((int)a_kData.m_iExp + (int)a_kData.m_iRemainExp);
            kDialog.SetProgressBarExp(fRatio);
        }

        //스테이터스
        //최대체력 증가
        string kValue = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(12);
        string kPlusString = string.Empty;
        if ((int)a_kData.m_iPlusHp > 0)
        {
            int iPlusHp = (int)AfPlusTable.Instance.GetPlusValus((int)eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eHP, (int)a_kData.m_iPlusHp);
            kPlusString = iPlusHp.ToString();
            kPlusString = "+" + kPlusString;
        }
        // The HP row shows m_iAddCharHp, while the attack and critical rows use the pet's own
        // values; as in the item view, only the critical bonus stays a float.
        kDialog.SetValue(0, kValue, (int)a_kData.m_iAddCharHp, kPlusString);
        //공격력 증가
        kValue = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(13);
        kPlusString = string.Empty;
        if ((int)a_kData.m_iPlusAttack > 0)
        {
            int iPlusAttack = (int)AfPlusTable.Instance.GetPlusValus((int)eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eAttack, (int)a_kData.m_iPlusAttack);
            kPlusString = iPlusAttack.ToString();
            kPlusString = "+" + kPlusString;
        }
        kDialog.SetValue(1, kValue, (int)a_kData.m_iAttack, kPlusString);
        //크리티컬 증가
        kValue = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(15);
        kPlusString = string.Empty;
        if ((int)a_kData.m_iPlusCritcal > 0)
        {
            float fPlusCritcal = AfPlusTable.Instance.GetPlusValus((int)eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eCritical, (int)a_kData.m_iPlusCritcal);
            kPlusString = fPlusCritcal.ToString();
            kPlusString = "+" + kPlusString;
        }
        kDialog.SetValue(2, kValue, (int)a_kData.m_iCritcal, kPlusString);
        kDialog.SetPetDesc(a_kData.m_kDesc);
        kDialog.ShowNotSkill(0, true);
        kDialog.ShowNotSkill(1, true);

        for (int i = 0; i < a_kData.m_kSkillList.Count; i++)
        {
            int iIndex = (int)a_kData.m_kSkillList[i].iIndex;
            AfSkillInfo kInfo = AfSkillTable.Instance.GetSkillInfo(iIndex);

            if (kInfo == null)
            {
                continue;
            }
            kDialog.ShowNotSkill(i, false);
            kDialog.SetSkillInfo(i, kInfo.kName, (int)a_kData.m_kSkillList[i].iLv, (int)kInfo.iMaxLv, kInfo.kDesc);
            kDialog.ShowSkillProgressBar(i, true);
            bool bMax = ((int)a_kData.m_kSkillList[i].iLv == (int)kInfo.iMaxLv) ? true : false;

            if (bMax)
            {
                kDialog.SetSkillProgressBar(i, 1.0f);
                kDialog.ShowSkillMaxLv(i, true);
            }
            else
            {
                kDialog.ShowSkillMaxLv(i, false);
                float fRatio = 0.0f;

                if ((int)a_kData.m_kSkillList[i].iRamainExp > 0)
                {
                    fRatio = (float)(int)a_kData.m_kSkillList[i].iExp / (float)((int)a_kData.m_kSkillList[i].iExp + (int)a_kData.m_kSkillList[i].iRamainExp);
                }
                kDialog.SetSkillProgressBar(i, fRatio);
            }
        }
    }

    /// <summary>
    /// The OK and back buttons both go to OnPetInfoBackBtn; the equip, like and unlike buttons are
    /// given null.
    /// </summary>
    void SetPetInfoDeletes()
    {
        AfDialogPetInfo kDialog = GetDialogPetInfo();

        if (kDialog == null)
        {
            return;
        }
        kDialog.FinishedHideAniDeletes(new AfDialogPetInfo.BtnFunc(OnFinishedPetInfoHideAni));
        kDialog.BackBtnDeletes(new AfDialogPetInfo.BtnFunc(OnPetInfoBackBtn));
        kDialog.OkBtnDeletes(new AfDialogPetInfo.BtnFunc(OnPetInfoBackBtn));
        kDialog.EquipBtnDeletes(null);
        kDialog.LikeBtnDeletes(null);
        kDialog.UnLikeBtnDeletes(null);
    }

    /// <summary>
    /// The pet table lookup only confirms the index exists. The mannequin is then placed under the
    /// scene object named 3D_PetObject, which must exist when this runs.
    /// </summary>
    public void ShowPet(int a_iPetIndex)
    {
        AfPetData kPetData = AfGlobalData.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
        if (kPetData == null)
        {
            return;
        }

        AfMannequinManager.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
        AfMannequinManager.Instance.ShowPetMannequin(a_iPetIndex);
    }

    public void HidePet()
    {
        AfMannequinManager.Instance.HidePetMannequin();
    }

    void HidePetInfo()
    {
        AfDialogPetInfo kDialog = GetDialogPetInfo();

        if (kDialog != null)
        {
            kDialog.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the 3D model before the slide-out animation starts; the animation's end then calls
    /// OnFinishedPetInfoHideAni.
    /// </summary>
    void OnPetInfoBackBtn()
    {
        AfDialogPetInfo kDialog = GetDialogPetInfo();
        if (kDialog != null)
        {
            HidePet();
            kDialog.HidePositionAni();
        }
    }

    /// <summary>
    /// Undoes ShowPetInfo by turning off the pet camera and the dialog, then rebuilds the reward
    /// list without the success sound.
    /// </summary>
    void OnFinishedPetInfoHideAni()
    {
        m_kPetCamera.SetActive(false);
        HidePetInfo();
        ShowFriendGachaReward(false);
    }
}
