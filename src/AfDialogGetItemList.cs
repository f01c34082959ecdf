/*
 * Drives a reward dialog that reveals up to ten item boxes and icons, then a bonus panel with
 * three boxes. Callers register callbacks through the delegate setters and then call ShowAni.
 * ShowGetItemBox, PlayBoxAni, PlayIconAni, ChangeIcon and ShowEffect stage the main reveal.
 * PlayMoveAni starts a chain of OnFinished handlers and timed coroutines that moves the bonus
 * items into their boxes and then enables bonus box clicks. Index i means the same slot across the
 * box, icon and effect lists, and likewise across the three bonus lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogGetItemList : AfDialog
{
    public delegate void BtnFunc();

    /// <summary>
    /// Receives the bonus box index that OnBonusBoxBtn was called with.
    /// </summary>
    public delegate void BtnFuncIndex(int a_iIndex);

    public GameObject Base;

    public GameObject Bounds;

    public GameObject AImg_BG;

    public GameObject AImgLabel_Title;

    public GameObject AImg_BoundsBG;

    public GameObject AImgLabel_BoundsTitle;

    public GameObject ABtnLabel_Continuance;

    public GameObject ABtnLabel_Ok;

    public GameObject Img_Box0;

    public GameObject Img_Box1;

    public GameObject Img_Box2;

    public GameObject Img_Box3;

    public GameObject Img_Box4;

    public GameObject Img_Box5;

    public GameObject Img_Box6;

    public GameObject Img_Box7;

    public GameObject Img_Box8;

    public GameObject Img_Box9;

    public GameObject Img_Icon0;

    public GameObject Img_Icon1;

    public GameObject Img_Icon2;

    public GameObject Img_Icon3;

    public GameObject Img_Icon4;

    public GameObject Img_Icon5;

    public GameObject Img_Icon6;

    public GameObject Img_Icon7;

    public GameObject Img_Icon8;

    public GameObject Img_Icon9;

    public GameObject Img_NotIcon;

    public GameObject Label_GetItem;

    public GameObject AImg_BoundsBox0;

    public GameObject AImg_BoundsBox1;

    public GameObject AImg_BoundsBox2;

    public GameObject AImg_BoundsItemIcon0;

    public GameObject AImg_BoundsItemIcon1;

    public GameObject AImg_BoundsItemIcon2;

    public GameObject AImg_Get_0;

    public GameObject AImg_Get_1;

    public GameObject AImg_Get_2;

    /// <summary>
    /// Lists filled in the Inspector. Init hides every entry, and ShowPlayBoundsImgAni later shows
    /// one by index, so that index must exist in list 1, and also in list 2 when animating.
    /// </summary>
    public List<GameObject> m_kBonusImgList_1 = new List<GameObject>();

    public List<GameObject> m_kBonusImgList_2 = new List<GameObject>();

    /// <summary>
    /// One flash effect per icon, created in Init, so entry i sits under m_kIconList[i].
    /// </summary>
    private List<GameObject> m_kEffectObjList = new List<GameObject>();

    /// <summary>
    /// Filled in Init from Img_Box0 to Img_Box9, so slot i here pairs with m_kIconList[i].
    /// </summary>
    private List<GameObject> m_kBoxList = new List<GameObject>();

    private List<GameObject> m_kIconList = new List<GameObject>();

    /// <summary>
    /// Three-entry bonus lists. OnFinishedMoveBonusBoxAni indexes the icon list with the box list's
    /// count, so both must stay the same length.
    /// </summary>
    private List<GameObject> m_kBonusBoxList = new List<GameObject>();

    private List<GameObject> m_kBonusIconList = new List<GameObject>();

    private List<GameObject> m_kBonusGetList = new List<GameObject>();

    /// <summary>
    /// Direction of the last dialog tween: true after ShowAni, false after HideAni. OnFinishedAni
    /// uses it to pick the callback.
    /// </summary>
    private bool m_bShowAni;

    /// <summary>
    /// True from ShowAni or HideAni until OnFinishedAni. While it is set, OnContinuationBtn and
    /// OnEndBtn return without acting.
    /// </summary>
    private bool m_bPlayAni;

    /// <summary>
    /// Set by OnFinishedMoveBonusBoxAni, and until then OnBonusBoxBtn drops clicks. Nothing in this
    /// class sets it back to false.
    /// </summary>
    private bool m_bBonusBoxClick;

    /// <summary>
    /// Set by PlayShowBonusAni and cleared by the first OnFinishedShowBonusAni call. This way the
    /// bonus item move starts once per reveal, although six scale tweens are started together.
    /// </summary>
    private bool m_bShowBonusBox;

    private AfDialogGetItemList.BtnFunc m_kShowAniDelegates;

    private AfDialogGetItemList.BtnFunc m_kHideAniDelegates;

    private AfDialogGetItemList.BtnFunc m_kShowBoxAniDelegates;

    private AfDialogGetItemList.BtnFunc m_kShowNotIconAniDelegates;

    private AfDialogGetItemList.BtnFunc m_kShowIconAniDelegates;

    private AfDialogGetItemList.BtnFuncIndex m_kBonusBoxDelegates;

    private AfDialogGetItemList.BtnFunc m_kContinuationBtnDelegates;

    private AfDialogGetItemList.BtnFunc m_kEndBtnDelegates;

    /// <summary>
    /// Set after the end callback runs, so further OnEndBtn calls do not invoke it again.
    /// </summary>
    private bool m_bFinished;

    /// <summary>
    /// Registers every element in m_ObjUIList and builds the slot lists in a fixed order, so list
    /// index i maps to the object numbered i in its field name.
    /// </summary>
    protected override void Init()
    {
        this.m_ObjUIList.Add(this.AImg_BG);
        this.m_ObjUIList.Add(this.AImgLabel_Title);
        this.m_ObjUIList.Add(this.ABtnLabel_Continuance);
        this.m_ObjUIList.Add(this.ABtnLabel_Ok);
        this.m_kBoxList.Add(this.Img_Box0);
        this.m_kBoxList.Add(this.Img_Box1);
        this.m_kBoxList.Add(this.Img_Box2);
        this.m_kBoxList.Add(this.Img_Box3);
        this.m_kBoxList.Add(this.Img_Box4);
        this.m_kBoxList.Add(this.Img_Box5);
        this.m_kBoxList.Add(this.Img_Box6);
        this.m_kBoxList.Add(this.Img_Box7);
        this.m_kBoxList.Add(this.Img_Box8);
        this.m_kBoxList.Add(this.Img_Box9);
        for (int i = 0; i < this.m_kBoxList.Count; i++)
        {
            this.m_ObjUIList.Add(this.m_kBoxList[i]);
        }
        this.m_kIconList.Add(this.Img_Icon0);
        this.m_kIconList.Add(this.Img_Icon1);
        this.m_kIconList.Add(this.Img_Icon2);
        this.m_kIconList.Add(this.Img_Icon3);
        this.m_kIconList.Add(this.Img_Icon4);
        this.m_kIconList.Add(this.Img_Icon5);
        this.m_kIconList.Add(this.Img_Icon6);
        this.m_kIconList.Add(this.Img_Icon7);
        this.m_kIconList.Add(this.Img_Icon8);
        this.m_kIconList.Add(this.Img_Icon9);
        for (int j = 0; j < this.m_kIconList.Count; j++)
        {
            this.m_ObjUIList.Add(this.m_kIconList[j]);
        }
        this.m_kBonusBoxList.Add(this.AImg_BoundsBox0);
        this.m_kBonusBoxList.Add(this.AImg_BoundsBox1);
        this.m_kBonusBoxList.Add(this.AImg_BoundsBox2);
        for (int k = 0; k < this.m_kBonusBoxList.Count; k++)
        {
            this.m_ObjUIList.Add(this.m_kBonusBoxList[k]);
        }
        this.m_kBonusIconList.Add(this.AImg_BoundsItemIcon0);
        this.m_kBonusIconList.Add(this.AImg_BoundsItemIcon1);
        this.m_kBonusIconList.Add(this.AImg_BoundsItemIcon2);
        for (int l = 0; l < this.m_kBonusIconList.Count; l++)
        {
            this.m_ObjUIList.Add(this.m_kBonusIconList[l]);
        }
        this.m_kBonusGetList.Add(this.AImg_Get_0);
        this.m_kBonusGetList.Add(this.AImg_Get_1);
        this.m_kBonusGetList.Add(this.AImg_Get_2);
        for (int m = 0; m < this.m_kBonusGetList.Count; m++)
        {
            this.m_ObjUIList.Add(this.m_kBonusGetList[m]);
        }
        // Each copy is parented to its icon and offset one unit on the local z axis. Scale is
        // assigned after parenting because changing the parent keeps the world transform, which
        // would otherwise alter the local scale.
        for (int n = 0; n < this.m_kIconList.Count; n++)
        {
            GameObject original = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect("FX_TreasureBox_Flash");
            GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            gameObject.transform.parent = this.m_kIconList[n].transform;
            gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            this.m_kEffectObjList.Add(gameObject);
        }
        this.m_ObjUIList.Add(this.Img_NotIcon);
        this.m_ObjUIList.Add(this.Label_GetItem);
        // The bonus image lists start hidden, and ShowPlayBoundsImgAni reveals entries later.
        for (int num = 0; num < this.m_kBonusImgList_1.Count; num++)
        {
            this.m_kBonusImgList_1[num].SetActive(false);
        }
        for (int num2 = 0; num2 < this.m_kBonusImgList_2.Count; num2++)
        {
            this.m_kBonusImgList_2[num2].SetActive(false);
        }
        this.SetLabel();
    }

    /// <summary>
    /// Fills the fixed texts from the global string and word tables into the UILabel on each
    /// element or its children. In the continue button text, "1%" is replaced by the bonus reward
    /// jewel count; for example, a count of 5 turns "1%" into "5".
    /// </summary>
    private void SetLabel()
    {
        string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10095);
        this.Label_GetItem.GetComponentInChildren<UILabel>().text = outputString;
        string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(141);
        this.AImgLabel_Title.GetComponentInChildren<UILabel>().text = outputWords;
        string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(231);
        this.AImgLabel_BoundsTitle.GetComponentInChildren<UILabel>().text = outputWords2;
        string outputWords3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(85);
        this.Img_NotIcon.GetComponentInChildren<UILabel>().text = outputWords3;
        string text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(142);
        text = text.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iBonusRewardJewel.ToString());
        this.ABtnLabel_Continuance.GetComponentInChildren<UILabel>().text = text;
        string outputWords4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(143);
        this.ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = outputWords4;
    }

    /// <summary>
    /// Each setter replaces the stored callback rather than adding to it. Invoke is called directly
    /// on the stored delegate, so set it before the step that uses it runs.
    /// </summary>
    public void AniDelegates(AfDialogGetItemList.BtnFunc a_kShow, AfDialogGetItemList.BtnFunc a_kHide)
    {
        this.m_kShowAniDelegates = a_kShow;
        this.m_kHideAniDelegates = a_kHide;
    }

    public void ShowBoxAniDelegates(AfDialogGetItemList.BtnFunc a_kDelegates)
    {
        this.m_kShowBoxAniDelegates = a_kDelegates;
    }

    public void ShowNotIconAniDelegates(AfDialogGetItemList.BtnFunc a_kDelegates)
    {
        this.m_kShowNotIconAniDelegates = a_kDelegates;
    }

    public void ShowIconAniDelegates(AfDialogGetItemList.BtnFunc a_kDelegates)
    {
        this.m_kShowIconAniDelegates = a_kDelegates;
    }

    public void BonusBoxDelegates(AfDialogGetItemList.BtnFuncIndex a_kDelegates)
    {
        this.m_kBonusBoxDelegates = a_kDelegates;
    }

    /// <summary>
    /// a_kContinuation runs from OnContinuationBtn and a_kEnd runs from OnEndBtn.
    /// </summary>
    public void BtnDelegates(AfDialogGetItemList.BtnFunc a_kContinuation, AfDialogGetItemList.BtnFunc a_kEnd)
    {
        this.m_kContinuationBtnDelegates = a_kContinuation;
        this.m_kEndBtnDelegates = a_kEnd;
    }

    /// <summary>
    /// a_iIndex selects one of the ten icon slots (0 to 9). Evolution stones go through
    /// SetStoneIcon, which takes no background name, and other items go through SetIcon with their
    /// background.
    /// </summary>
    public void SetItemIconListInfo(int a_iIndex, AfGetItemInfo a_kInfo, bool a_bEvolutionStone = false)
    {
        AfUIItemIconControl component = this.m_kIconList[a_iIndex].GetComponentInChildren<AfUIItemIconControl>();
        if (a_bEvolutionStone)
        {
            component.SetStoneIcon(a_kInfo.m_kIconName, a_kInfo.m_iEquipType, a_kInfo.m_iGradeType, a_kInfo.m_iAttributeType);
        }
        else
        {
            component.SetIcon(a_kInfo.m_kIconName, a_kInfo.m_kIconBgName, a_kInfo.m_iEquipType, a_kInfo.m_iGradeType, a_kInfo.m_iAttributeType);
        }
    }

    /// <summary>
    /// a_iIndex selects one of the three bonus icons. The stone flag is checked first. Otherwise a
    /// positive m_iCoin shows a coin icon for that amount (100 calls SetIcon(100)), and zero or
    /// less falls through to the regular item icon. The control is read from the icon object
    /// itself, not from its children.
    /// </summary>
    public void SetBonusItemInfo(int a_iIndex, AfGetBonusItemInfo a_kInfo, bool a_bEvolutionStone = false)
    {
        AfBonusIconControl component = this.m_kBonusIconList[a_iIndex].GetComponent<AfBonusIconControl>();
        if (a_bEvolutionStone)
        {
            component.SetStoneIcon(a_kInfo.m_kIconName, a_kInfo.m_iEquipType, a_kInfo.m_iGradeType);
        }
        else if (a_kInfo.m_iCoin > 0)
        {
            component.SetIcon(a_kInfo.m_iCoin);
        }
        else
        {
            component.SetIcon(a_kInfo.m_kIconName, a_kInfo.m_kIconBgName, a_kInfo.m_iEquipType, a_kInfo.m_iGradeType, a_kInfo.m_iAttributeType);
        }
    }

    /// <summary>
    /// Deactivates every flash effect and leaves the icons they are parented to as they are.
    /// </summary>
    public void HideAllEffect()
    {
        for (int i = 0; i < this.m_kEffectObjList.Count; i++)
        {
            this.m_kEffectObjList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Resets the dialog to an empty state, then plays its own tween forward. The buttons, all
    /// boxes and icons, the bonus boxes, icons and get marks, the no-item image and the label are
    /// hidden first.
    /// </summary>
    public void ShowAni()
    {
        this.m_bShowAni = true;
        this.m_bPlayAni = true;
        this.ABtnLabel_Continuance.SetActive(false);
        this.ABtnLabel_Ok.SetActive(false);
        for (int i = 0; i < this.m_kBoxList.Count; i++)
        {
            this.m_kBoxList[i].SetActive(false);
        }
        for (int j = 0; j < this.m_kIconList.Count; j++)
        {
            this.m_kIconList[j].SetActive(false);
        }
        for (int k = 0; k < this.m_kBonusBoxList.Count; k++)
        {
            this.m_kBonusBoxList[k].SetActive(false);
        }
        for (int l = 0; l < this.m_kBonusIconList.Count; l++)
        {
            this.m_kBonusIconList[l].SetActive(false);
        }
        for (int m = 0; m < this.m_kBonusGetList.Count; m++)
        {
            this.m_kBonusGetList[m].SetActive(false);
        }
        this.Img_NotIcon.SetActive(false);
        this.Label_GetItem.SetActive(false);
        base.gameObject.GetComponent<UITweener>().Play(true);
    }

    /// <summary>
    /// Plays the dialog tween in reverse. Because m_bShowAni is now false, OnFinishedAni then calls
    /// the hide callback.
    /// </summary>
    public void HideAni()
    {
        this.m_bShowAni = false;
        this.m_bPlayAni = true;
        base.gameObject.GetComponent<UITweener>().Play(false);
    }

    /// <summary>
    /// Clears m_bPlayAni first so the buttons accept presses again, then invokes the show or hide
    /// callback chosen by m_bShowAni.
    /// </summary>
    private void OnFinishedAni()
    {
        this.m_bPlayAni = false;
        if (this.m_bShowAni)
        {
            this.m_kShowAniDelegates.Invoke();
        }
        else
        {
            this.m_kHideAniDelegates.Invoke();
        }
    }

    /// <summary>
    /// OnFinishNotItem forwards to the stored not-icon callback.
    /// </summary>
    public void ShowNotItem()
    {
        this.Img_NotIcon.SetActive(true);
        PlayControlAni(this.Img_NotIcon, true);
    }

    private void OnFinishNotItem()
    {
        this.m_kShowNotIconAniDelegates.Invoke();
    }

    /// <summary>
    /// Starts one PlayBoxAni per box with a 0.1 s stagger, then waits for the whole sequence before
    /// invoking the box callback. For a_iCount = 3, the boxes start after 0, 0.1 and 0.2 s, each
    /// tween adds its 1 s delay, and the callback runs after (3 + 1) * 0.1 + 1 = 1.4 s. a_iCount
    /// must not exceed the ten boxes.
    /// </summary>
    public System.Collections.IEnumerator ShowGetItemBox(int a_iCount)
    {
        for (int i = 0; i < a_iCount; i++)
        {
            float fWaitTime = (float)i * 0.1f;
            base.StartCoroutine(this.PlayBoxAni(fWaitTime, i, true));
        }
        // Setting the delay after the coroutines start still works, because each PlayBoxAni pauses
        // at its WaitForSeconds before playing. It is set on all ten boxes, not only the first
        // a_iCount.
        for (int j = 0; j < this.m_kBoxList.Count; j++)
        {
            this.m_kBoxList[j].GetComponent<UITweener>().delay = 1f;
        }
        yield return new WaitForSeconds((float)(a_iCount + 1) * 0.1f + 1f);
        this.m_kShowBoxAniDelegates.Invoke();
    }

    /// <summary>
    /// Waits, activates the box and resets its tween before playing it. With a_bPlay true, the
    /// tween runs forward with its current duration and delay (1 s after ShowGetItemBox). With
    /// false, it runs in reverse with a 0.5 s duration and no delay.
    /// </summary>
    public System.Collections.IEnumerator PlayBoxAni(float a_fWaitTime, int a_iIndex, bool a_bPlay)
    {
        yield return new WaitForSeconds(a_fWaitTime);
        this.m_kBoxList[a_iIndex].SetActive(true);
        if (!a_bPlay)
        {
            UITweener component = this.m_kBoxList[a_iIndex].GetComponent<UITweener>();
            component.duration = 0.5f;
            component.delay = 0f;
            component.Reset();
            component.Play(a_bPlay);
        }
        else
        {
            UITweener component2 = this.m_kBoxList[a_iIndex].GetComponent<UITweener>();
            component2.Reset();
            component2.Play(a_bPlay);
        }
        yield break;
    }

    /// <summary>
    /// Lets callers stagger icons the way ShowGetItemBox staggers boxes.
    /// </summary>
    public System.Collections.IEnumerator PlayIconAni(float a_fWaitTime, int a_iIndex)
    {
        yield return new WaitForSeconds(a_fWaitTime);
        this.m_kIconList[a_iIndex].SetActive(true);
        PlayControlAni(this.m_kIconList[a_iIndex], true);
        yield break;
    }

    /// <summary>
    /// Swaps the box for the icon in the same slot, without animation.
    /// </summary>
    public void ChangeIcon(int a_iIndex)
    {
        this.m_kBoxList[a_iIndex].SetActive(false);
        this.m_kIconList[a_iIndex].SetActive(true);
    }

    /// <summary>
    /// Activates the slot's flash effect and restarts it when the effect root carries a
    /// ParticleSystem. Without one, the object is only activated.
    /// </summary>
    public void ShowEffect(int a_iIndex)
    {
        this.m_kEffectObjList[a_iIndex].SetActive(true);
        ParticleSystem component = this.m_kEffectObjList[a_iIndex].GetComponent<ParticleSystem>();
        if (component == null)
        {
            return;
        }
        component.Play();
    }

    /// <summary>
    /// After a fixed 0.5 s, shows bonus image a_iIndex from the first list. With a_bAni it also
    /// shows the matching second-list image and animates both; otherwise the first image appears
    /// without animation.
    /// </summary>
    public System.Collections.IEnumerator ShowPlayBoundsImgAni(int a_iIndex, bool a_bAni)
    {
        yield return new WaitForSeconds(0.5f);
        this.m_kBonusImgList_1[a_iIndex].SetActive(true);
        if (a_bAni)
        {
            this.m_kBonusImgList_2[a_iIndex].SetActive(true);
            PlayControlAni(this.m_kBonusImgList_1[a_iIndex], true);
            PlayControlAni(this.m_kBonusImgList_2[a_iIndex], true);
        }
        yield break;
    }

    /// <summary>
    /// Lets the caller decide how long the effect runs before the icon callback continues the
    /// sequence.
    /// </summary>
    private System.Collections.IEnumerator OnFinishedEffect(float a_fWaitTime)
    {
        yield return new WaitForSeconds(a_fWaitTime);
        this.m_kShowIconAniDelegates.Invoke();
        yield break;
    }

    /// <summary>
    /// Plays the Base and Bounds tweens forward together. OnFinishedMoveAni continues with
    /// PlayShowBonusAni.
    /// </summary>
    public void PlayMoveAni()
    {
        this.Base.GetComponent<UITweener>().Play(true);
        this.Bounds.GetComponent<UITweener>().Play(true);
    }

    private void OnFinishedMoveAni()
    {
        this.PlayShowBonusAni();
    }

    /// <summary>
    /// Scales in each bonus box and icon through the TweenScale found on the object or its
    /// children.
    /// </summary>
    private void PlayShowBonusAni()
    {
        this.m_bShowBonusBox = true;
        for (int i = 0; i < this.m_kBonusBoxList.Count; i++)
        {
            this.m_kBonusBoxList[i].SetActive(true);
            this.m_kBonusBoxList[i].GetComponentInChildren<TweenScale>().Play(true);
        }
        for (int j = 0; j < this.m_kBonusIconList.Count; j++)
        {
            this.m_kBonusIconList[j].SetActive(true);
            this.m_kBonusIconList[j].GetComponentInChildren<TweenScale>().Play(true);
        }
    }

    private void OnFinishedShowBonusAni()
    {
        if (this.m_bShowBonusBox)
        {
            this.m_bShowBonusBox = false;
            base.StartCoroutine(this.PlayMoveBonusItemAni());
        }
    }

    /// <summary>
    /// After 1.5 s, each bonus icon moves along its TweenPosition while its TweenScale plays in
    /// reverse, so the icons shrink as they travel.
    /// </summary>
    private System.Collections.IEnumerator PlayMoveBonusItemAni()
    {
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < this.m_kBonusIconList.Count; i++)
        {
            this.m_kBonusIconList[i].SetActive(true);
            this.m_kBonusIconList[i].GetComponent<TweenPosition>().Play(true);
            this.m_kBonusIconList[i].GetComponent<TweenScale>().Play(false);
        }
        yield break;
    }

    /// <summary>
    /// Snaps each icon to its position tween's end point before hiding it, so it rests there
    /// instead of mid-path, and then starts the box move.
    /// </summary>
    private void OnFinishedMoveBonusItemAni()
    {
        for (int i = 0; i < this.m_kBonusIconList.Count; i++)
        {
            Vector3 to = this.m_kBonusIconList[i].GetComponent<TweenPosition>().to;
            this.m_kBonusIconList[i].transform.localPosition = to;
            this.m_kBonusIconList[i].SetActive(false);
        }
        base.StartCoroutine(this.PlayMoveBonusBoxAni());
    }

    /// <summary>
    /// Each box is placed at its TweenPosition target before that tween plays forward. The get-item
    /// label fades in at the same moment.
    /// </summary>
    private System.Collections.IEnumerator PlayMoveBonusBoxAni()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < this.m_kBonusBoxList.Count; i++)
        {
            Vector3 to = this.m_kBonusBoxList[i].GetComponent<TweenPosition>().to;
            this.m_kBonusBoxList[i].transform.localPosition = to;
            this.m_kBonusBoxList[i].GetComponent<TweenPosition>().Play(true);
        }
        this.Label_GetItem.SetActive(true);
        this.Label_GetItem.GetComponent<TweenAlpha>().Play(true);
        yield break;
    }

    /// <summary>
    /// Enables bonus box clicks and places each icon on its box's current position. A later
    /// PlayShowBonusIconScaleAni then reveals the icon over the box it belongs to.
    /// </summary>
    private void OnFinishedMoveBonusBoxAni()
    {
        this.m_bBonusBoxClick = true;
        for (int i = 0; i < this.m_kBonusBoxList.Count; i++)
        {
            this.m_kBonusIconList[i].transform.localPosition = this.m_kBonusBoxList[i].transform.localPosition;
        }
    }

    public void PlayShowBonusIconScaleAni(int a_iIndex)
    {
        this.m_kBonusIconList[a_iIndex].SetActive(true);
        this.m_kBonusIconList[a_iIndex].GetComponent<TweenScale>().Play(true);
    }

    private void OnFinishedBonusIconScaleAni()
    {
    }

    /// <summary>
    /// Plays the box's scale tween in reverse, the opposite direction to the icon reveal.
    /// </summary>
    public void PlayShowBonusBoxScaleAni(int a_iIndex)
    {
        this.m_kBonusBoxList[a_iIndex].SetActive(true);
        this.m_kBonusBoxList[a_iIndex].GetComponent<TweenScale>().Play(false);
    }

    public void ShowGetImg(int a_iIndex)
    {
        this.m_kBonusGetList[a_iIndex].SetActive(true);
        this.m_kBonusGetList[a_iIndex].GetComponent<TweenScale>().Play(true);
    }

    /// <summary>
    /// Clicks that arrive before the bonus boxes finish moving are dropped.
    /// </summary>
    private void OnBonusBoxBtn(int a_iIndex)
    {
        if (!this.m_bBonusBoxClick)
        {
            return;
        }
        this.m_kBonusBoxDelegates.Invoke(a_iIndex);
    }

    /// <summary>
    /// Toggles both buttons together, while ShowOkBtn toggles only the OK button.
    /// </summary>
    public void ShowContinuanceBtn(bool a_bShow)
    {
        this.ABtnLabel_Continuance.SetActive(a_bShow);
        this.ABtnLabel_Ok.SetActive(a_bShow);
    }

    public void ShowGetLabel(bool a_bShow)
    {
        this.Label_GetItem.SetActive(a_bShow);
    }

    public void ShowOkBtn(bool a_bShow)
    {
        this.ABtnLabel_Ok.SetActive(a_bShow);
    }

    /// <summary>
    /// Unlike OnEndBtn, this callback can fire on every accepted press.
    /// </summary>
    private void OnContinuationBtn()
    {
        if (this.m_bPlayAni)
        {
            return;
        }
        this.m_kContinuationBtnDelegates.Invoke();
    }

    private void OnEndBtn()
    {
        if (this.m_bPlayAni)
        {
            return;
        }
        if (!this.m_bFinished)
        {
            this.m_kEndBtnDelegates.Invoke();
            this.m_bFinished = true;
        }
    }
}
