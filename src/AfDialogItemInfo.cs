/*
 * Shows the details of one item: name, level, grade marks, icon, description, stat values, exp and
 * skill bars, cost, and a button row chosen by eBtnType. SetUp must run once first because it
 * fills the parallel slot lists that the per-slot setters read; before it, the bounds-checked
 * setters find empty lists and return without effect. ShowAni and HideAni tween both groups and
 * block button handlers until FinshedDialogAni runs. That method restores the lobby buttons and,
 * after a hide, messages the hide receiver. OK and Equip reach their receivers by SendMessage,
 * while Like and UnLike call delegates directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogItemInfo : AfDialog
{
  public GameObject AniGroup1;
  public GameObject ABtn_Back;
  public GameObject AImgLabel_Title;
  public GameObject AniGroup2;
  public GameObject AImg_BG1;
  public GameObject AImg_BG2;
  public GameObject AImg_BG3;
  public GameObject AImg_BG4;
  public GameObject AImg_BG5;
  public GameObject AImg_BG6;
  public GameObject ABtnLabel_Equip;
  public GameObject ABtnLabel_OK;
  public GameObject ABtnLabel_SokoOK;
  public GameObject ABtnLabel_Like;
  public GameObject ABtnLabel_UnLike;
  public GameObject AImg_Grade0;
  public GameObject AImg_Grade1;
  public GameObject AImg_Grade2;
  public GameObject AImg_Grade3;
  public GameObject AImg_Grade4;
  public GameObject AImg_Grade5;
  public GameObject AIcon_ItemIcon;
  public GameObject AImgLabel_MaxLv;
  public GameObject Label_ItemCost;
  public GameObject Label_ItemDesc;
  public GameObject Label_ItemLv;
  public GameObject Label_ItemName;
  public GameObject Label_ItemNextLvUp;
  public GameObject Label_Skill_1;
  public GameObject Label_Skill_2;
  public GameObject Label_NotSkill_1;
  public GameObject Label_NotSkill_2;
  public GameObject Label_SkillDesc_1;
  public GameObject Label_SkillDesc_2;
  public GameObject Label_SkillMaxLv_1;
  public GameObject Label_SkillMaxLv_2;
  public GameObject PorgressBar_Exp;
  public GameObject PorgressBar_Skill_1;
  public GameObject PorgressBar_Skill_2;
  public GameObject Label_Valus0;
  public GameObject Label_Valus1;
  public GameObject Label_ValusName0;
  public GameObject Label_ValusName1;
  private GameObject HideAniTarget;
  private GameObject OkBtnTarget;
  private GameObject EquipBtnTarget;
  private string HideAniFunctionName;
  private string OkBtnFunctionName;
  private string EquipBtnFunctionName;
  private bool m_bShowAni;
  private bool m_bPlayAni;
  /// <summary>
  /// The slot lists are filled in SetUp in a fixed order: index 0 holds the "0"/"_1" object and
  /// index 1 the "1"/"_2" object, while m_kGradeList holds the six grade images 0 to 5.
  /// </summary>
  private List<GameObject> m_kValusList;
  private List<GameObject> m_kValusNameList;
  private List<GameObject> m_kGradeList;
  private List<GameObject> m_kSkillLabelList;
  private List<GameObject> m_kSkillDescLabelList;
  private List<GameObject> m_kSkillProgressBarList;
  private List<GameObject> m_kSkillMaxLvList;
  private List<GameObject> m_kSkillNotList;
  /// <summary>
  /// The Like and UnLike handlers call these delegates directly, so no target object or method name
  /// is involved.
  /// </summary>
  private AfDialogItemInfo.BtnFunc m_kLikeDelegate;
  private AfDialogItemInfo.BtnFunc m_kUnLikeDelegate;

  public AfDialogItemInfo()
    : base()
  {
    this.HideAniFunctionName = string.Empty;
    this.OkBtnFunctionName = string.Empty;
    this.EquipBtnFunctionName = string.Empty;
    this.m_kValusList = new List<GameObject>();
    this.m_kValusNameList = new List<GameObject>();
    this.m_kGradeList = new List<GameObject>();
    this.m_kSkillLabelList = new List<GameObject>();
    this.m_kSkillDescLabelList = new List<GameObject>();
    this.m_kSkillProgressBarList = new List<GameObject>();
    this.m_kSkillMaxLvList = new List<GameObject>();
    this.m_kSkillNotList = new List<GameObject>();
  }

  public void SetUp()
  {
    // The guard stops a second SetUp from appending the same objects again, which would double
    // every slot list.
    if (this.m_bSetUp)
      return;
    this.m_kGradeList.Add(this.AImg_Grade0);
    this.m_kGradeList.Add(this.AImg_Grade1);
    this.m_kGradeList.Add(this.AImg_Grade2);
    this.m_kGradeList.Add(this.AImg_Grade3);
    this.m_kGradeList.Add(this.AImg_Grade4);
    this.m_kGradeList.Add(this.AImg_Grade5);
    this.m_kSkillNotList.Add(this.Label_NotSkill_1);
    this.m_kSkillNotList.Add(this.Label_NotSkill_2);
    this.m_kSkillMaxLvList.Add(this.Label_SkillMaxLv_1);
    this.m_kSkillMaxLvList.Add(this.Label_SkillMaxLv_2);
    this.m_kSkillLabelList.Add(this.Label_Skill_1);
    this.m_kSkillLabelList.Add(this.Label_Skill_2);
    this.m_kSkillDescLabelList.Add(this.Label_SkillDesc_1);
    this.m_kSkillDescLabelList.Add(this.Label_SkillDesc_2);
    this.m_kSkillProgressBarList.Add(this.PorgressBar_Skill_1);
    this.m_kSkillProgressBarList.Add(this.PorgressBar_Skill_2);
    this.m_kValusList.Add(this.Label_Valus0);
    this.m_kValusList.Add(this.Label_Valus1);
    this.m_kValusNameList.Add(this.Label_ValusName0);
    this.m_kValusNameList.Add(this.Label_ValusName1);
    this.SetLabel();
    this.m_bSetUp = true;
  }

  private void SetLabel()
  {
    string outputWords1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
    // Both OK buttons take the same word 132.
    this.SetObjLabel(this.ABtnLabel_SokoOK, outputWords1);
    this.SetObjLabel(this.ABtnLabel_OK, outputWords1);
    string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(263);
    this.SetObjLabel(this.ABtnLabel_Equip, outputWords2);
    string outputWords3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10030);
    this.SetObjLabel(this.AImgLabel_MaxLv, outputWords3);
    // The skill max-level marks use the literal text "MAX", not a table entry.
    this.SetObjLabel(this.Label_SkillMaxLv_1, "MAX");
    this.SetObjLabel(this.Label_SkillMaxLv_2, "MAX");
    string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10108);
    this.SetObjLabel(this.Label_NotSkill_1, outputString);
    this.SetObjLabel(this.Label_NotSkill_2, outputString);
    string outputWords4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(170);
    this.SetObjLabel(this.ABtnLabel_Like, outputWords4);
    string outputWords5 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(171);
    this.SetObjLabel(this.ABtnLabel_UnLike, outputWords5);
    string outputWords6 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(22);
    this.SetObjLabel(this.AImgLabel_Title, outputWords6);
  }

  public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
  {
    this.HideAniTarget = a_kTarget;
    this.HideAniFunctionName = a_kFunctionName;
  }

  public void OkBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
  {
    this.OkBtnTarget = a_kTarget;
    this.OkBtnFunctionName = a_kFunctionName;
  }

  public void EquipBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
  {
    this.EquipBtnTarget = a_kTarget;
    this.EquipBtnFunctionName = a_kFunctionName;
  }

  public void LikeBtnDelegates(AfDialogItemInfo.BtnFunc a_kLike, AfDialogItemInfo.BtnFunc a_kUnLike)
  {
    this.m_kLikeDelegate = a_kLike;
    this.m_kUnLikeDelegate = a_kUnLike;
  }

  /// <summary>
  /// ResetDialog hides every value and name slot. SetItemValue turns each slot it fills back on, so
  /// after a reset only the slots set again are shown. With SetUp not yet run, the lists are empty
  /// and nothing happens.
  /// </summary>
  public void ResetDialog()
  {
    for (int index = 0; index < this.m_kValusNameList.Count; ++index)
      this.m_kValusNameList[index].gameObject.SetActive(false);
    for (int index = 0; index < this.m_kValusList.Count; ++index)
      this.m_kValusList[index].gameObject.SetActive(false);
  }

  public void ShowAni()
  {
    // Registers OnBackBtn as the global Android back-button handler, so back then runs this
    // dialog's back logic.
    MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(this.OnBackBtn);
    // Unlike the inventory menu, ShowAni does not call SetUp, so callers must call it themselves.
    this.AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
    this.AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
    this.m_bShowAni = true;
    this.m_bPlayAni = true;
    MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
  }

  public void HideAni()
  {
    this.AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
    this.AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
    this.m_bShowAni = false;
    this.m_bPlayAni = true;
    MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
  }

  public void SetShowBtnType(AfDialogItemInfo.eBtnType a_eType)
  {
    // HideAllBtn runs first so each type shows only its own set: eOk shows SokoOK, eEquip shows
    // Equip and OK, eLike shows OK and Like, and eUnLike shows OK and UnLike. Any other value
    // leaves all buttons hidden.
    this.HideAllBtn();
    switch (a_eType)
    {
      case AfDialogItemInfo.eBtnType.eOk:
        if (this.ABtnLabel_SokoOK != null)
        {
          this.ABtnLabel_SokoOK.SetActive(true);
          break;
        }
        break;
      case AfDialogItemInfo.eBtnType.eEquip:
        if (this.ABtnLabel_Equip != null)
          this.ABtnLabel_Equip.SetActive(true);
        if (this.ABtnLabel_OK != null)
        {
          this.ABtnLabel_OK.SetActive(true);
          break;
        }
        break;
      case AfDialogItemInfo.eBtnType.eLike:
        if (this.ABtnLabel_OK != null)
          this.ABtnLabel_OK.SetActive(true);
        if (this.ABtnLabel_Like != null)
        {
          this.ABtnLabel_Like.SetActive(true);
          break;
        }
        break;
      case AfDialogItemInfo.eBtnType.eUnLike:
        if (this.ABtnLabel_OK != null)
          this.ABtnLabel_OK.SetActive(true);
        if (this.ABtnLabel_UnLike != null)
        {
          this.ABtnLabel_UnLike.SetActive(true);
          break;
        }
        break;
    }
  }

  private void HideAllBtn()
  {
    if (this.ABtnLabel_Equip != null)
      this.ABtnLabel_Equip.SetActive(false);
    if (this.ABtnLabel_OK != null)
      this.ABtnLabel_OK.SetActive(false);
    if (this.ABtnLabel_SokoOK != null)
      this.ABtnLabel_SokoOK.SetActive(false);
    if (this.ABtnLabel_Like != null)
      this.ABtnLabel_Like.SetActive(false);
    if (this.ABtnLabel_UnLike == null)
      return;
    this.ABtnLabel_UnLike.SetActive(false);
  }

  public void SetItemName(string a_kName, int a_iPlusCount = 0)
  {
    if (this.Label_ItemName == null)
      return;
    UILabel componentInChildren = this.Label_ItemName.GetComponentInChildren<UILabel>();
    if (componentInChildren == null)
      return;
    // A positive plus count adds a yellow NGUI colour tag: "Sword" with 3 gives "Sword
    // [ffff00]+3". Zero or a negative count shows the name alone.
    if (0 < a_iPlusCount)
    {
      componentInChildren.text = string.Format("{0} [ffff00]+{1}", (object) a_kName, (object) a_iPlusCount.ToString());
    }
    else
    {
      componentInChildren.text = a_kName;
    }
  }

  public void SetItemLv(int a_iCurrLv, int a_iMaxLv)
  {
    if (this.Label_ItemLv == null)
      return;
    UILabel componentInChildren = this.Label_ItemLv.GetComponentInChildren<UILabel>();
    if (componentInChildren == null)
      return;
    string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60);
    // Word 60 is a template whose "1%" and "2%" are replaced by the current and maximum level.
    // With a template of "Lv 1%/2%", for instance, 4 and 10 give "Lv 4/10".
    string text = outputWords.Replace("1%", a_iCurrLv.ToString()).Replace("2%", a_iMaxLv.ToString());
    componentInChildren.text = text;
    Vector3 localPosition = this.Label_ItemLv.transform.localPosition;
    // Only y changes: 67 when the current level equals the maximum, 55 otherwise.
    if (a_iCurrLv == a_iMaxLv)
      localPosition.y = 67f;
    else
      localPosition.y = 55f;
    this.Label_ItemLv.transform.localPosition = localPosition;
  }

  public void SetGrade(int a_iGrade)
  {
    // Every grade image is hidden first so a lower grade clears marks left over from an earlier,
    // higher one.
    for (int index = 0; index < this.m_kGradeList.Count; ++index)
      this.m_kGradeList[index].SetActive(false);
    // Shows the first a_iGrade images; grade 3 turns on images 0, 1 and 2. Zero or less leaves all
    // hidden, and anything above the list count (six after SetUp) throws
    // ArgumentOutOfRangeException.
    for (int index = 0; index < a_iGrade; ++index)
      this.m_kGradeList[index].SetActive(true);
  }

  /// <summary>
  /// The max-level mark and the exp bar plus next-level label are shown in turn: one group is
  /// visible and the other hidden.
  /// </summary>
  public void ShowMaxLv(bool a_bShow)
  {
    this.AImgLabel_MaxLv.SetActive(a_bShow);
    this.PorgressBar_Exp.SetActive(!a_bShow);
    this.Label_ItemNextLvUp.SetActive(!a_bShow);
  }

  public void SetItemDesc(string a_kDesc)
  {
    if (this.Label_ItemDesc == null)
      return;
    UILabel componentInChildren = this.Label_ItemDesc.GetComponentInChildren<UILabel>();
    if (componentInChildren == null)
      return;
    componentInChildren.text = a_kDesc;
  }

  public void SetItemIcon(int a_iEquipType, int a_iGrade, string a_kIconName, string a_kIconBgName, int a_iAttributeType)
  {
    if (this.AIcon_ItemIcon == null)
      return;
    AfUIItemIconControl component = this.AIcon_ItemIcon.GetComponent<AfUIItemIconControl>();
    if (component == null)
      return;
    component.SetIcon(a_kIconName, a_kIconBgName, a_iEquipType, a_iGrade, a_iAttributeType);
  }

  public void SetNextLvUpExp(int a_iNextLvUpExp)
  {
    if (this.Label_ItemNextLvUp == null)
      return;
    UILabel componentInChildren = this.Label_ItemNextLvUp.GetComponentInChildren<UILabel>();
    if (componentInChildren == null)
      return;
    string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(77);
    // The text is word 77, a space, then the number, for example word + " 250".
    string str = outputWords + " " + a_iNextLvUpExp.ToString();
    componentInChildren.text = str;
  }

  public void SetItemValue(int a_iIndex, string a_kValueName, int a_iValue, string a_kPlusValus = null)
  {
    // Value and name are checked against their own lists, so an index beyond either list skips
    // only that part. A plus string follows in yellow: 120 with "+15" gives "120 [ffff00]+15".
    if (this.m_kValusList.Count > a_iIndex)
    {
      this.m_kValusList[a_iIndex].gameObject.SetActive(true);
      UILabel componentInChildren = this.m_kValusList[a_iIndex].GetComponentInChildren<UILabel>();
      if (componentInChildren != null)
      {
        if (string.IsNullOrEmpty(a_kPlusValus))
          componentInChildren.text = a_iValue.ToString();
        else
          componentInChildren.text = string.Format("{0} [ffff00]{1}", (object) a_iValue.ToString(), (object) a_kPlusValus);
      }
    }
    if (this.m_kValusNameList.Count <= a_iIndex)
      return;
    this.m_kValusNameList[a_iIndex].gameObject.SetActive(true);
    UILabel componentInChildren1 = this.m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>();
    if (componentInChildren1 == null)
      return;
    componentInChildren1.text = a_kValueName;
  }

  public void SetProgressBarExp(float a_fRatio)
  {
    if (this.PorgressBar_Exp == null)
      return;
    UISlider componentInChildren = this.PorgressBar_Exp.GetComponentInChildren<UISlider>();
    if (componentInChildren == null)
      return;
    // An exact zero is replaced by 0.001 before it is assigned; every other value, including
    // negatives or values above 1, passes through unchanged.
    if ((double) a_fRatio == 0.0)
      a_fRatio = 0.001f;
    componentInChildren.sliderValue = a_fRatio;
  }

  public void SetCost(int a_iCost)
  {
    if (this.Label_ItemCost == null)
      return;
    string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(232);
    // The "1%" in word 232 becomes the colour tag [0090ff] and the cost is appended, so text after
    // the placeholder, including the number, takes that colour.
    string str = outputWords.Replace("1%", "[0090ff]") + a_iCost.ToString();
    this.Label_ItemCost.GetComponentInChildren<UILabel>().text = str;
  }

  public void SetSkill(int a_iIndex, string a_kName, string a_kDesc, int a_iLv, int a_iMaxLv)
  {
    // The level part reuses the word 60 template inside brackets, so "Fire" at 2 of 5 becomes
    // "Fire [ " + filled template + " ]".
    if (this.m_kSkillLabelList.Count <= a_iIndex || this.m_kSkillDescLabelList.Count <= a_iIndex)
      return;
    string str1 = a_kName + " [ ";
    string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(60);
    string str2 = outputWords.Replace("1%", a_iLv.ToString()).Replace("2%", a_iMaxLv.ToString()) + " ]";
    this.m_kSkillLabelList[a_iIndex].GetComponentInChildren<UILabel>().text = str1 + str2;
    this.m_kSkillDescLabelList[a_iIndex].GetComponentInChildren<UILabel>().text = a_kDesc;
  }

  public void SetSkillProgressBar(int a_iIndex, float a_fRatio)
  {
    if (this.m_kSkillProgressBarList.Count <= a_iIndex)
      return;
    UISlider componentInChildren = this.m_kSkillProgressBarList[a_iIndex].GetComponentInChildren<UISlider>();
    if (componentInChildren == null)
      return;
    // Same zero-to-0.001 replacement as the exp bar.
    if ((double) a_fRatio == 0.0)
      a_fRatio = 0.001f;
    componentInChildren.sliderValue = a_fRatio;
  }

  public void ShowSkillProgressBar(int a_iIndex, bool a_bShow)
  {
    if (this.m_kSkillProgressBarList.Count <= a_iIndex)
      return;
    this.m_kSkillProgressBarList[a_iIndex].SetActive(a_bShow);
  }

  public void ShowSkill(int a_iIndex, bool a_bShow)
  {
    // The guard checks the label and bar lists but the description list is also read; after SetUp
    // all three hold two entries.
    if (this.m_kSkillLabelList.Count <= a_iIndex || this.m_kSkillProgressBarList.Count <= a_iIndex)
      return;
    this.m_kSkillLabelList[a_iIndex].SetActive(a_bShow);
    this.m_kSkillDescLabelList[a_iIndex].SetActive(a_bShow);
    this.m_kSkillProgressBarList[a_iIndex].SetActive(a_bShow);
  }

  public void ShowSkillMaxLv(int a_iIndex, bool a_bShow)
  {
    if (this.m_kSkillMaxLvList.Count <= a_iIndex)
      return;
    this.m_kSkillMaxLvList[a_iIndex].SetActive(a_bShow);
  }

  public void ShowNotSkill(int a_iIndex, bool a_bShow)
  {
    if (this.m_kSkillNotList.Count <= a_iIndex)
      return;
    this.m_kSkillNotList[a_iIndex].SetActive(a_bShow);
    // The no-skill label is the opposite of the skill label, description, bar and MAX mark.
    // ShowNotSkill(i, false) therefore also shows the MAX mark, so a caller that wants it hidden
    // must call ShowSkillMaxLv afterwards.
    this.ShowSkill(a_iIndex, !a_bShow);
    this.ShowSkillMaxLv(a_iIndex, !a_bShow);
  }

  private void FinshedDialogAni()
  {
    MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
    this.m_bPlayAni = false;
    // When a show finishes, only the lobby buttons and m_bPlayAni are restored; only the end of a
    // hide messages the receiver, with the dialog as argument.
    if (this.m_bShowAni || this.HideAniTarget == null || string.IsNullOrEmpty(this.HideAniFunctionName))
      return;
    this.HideAniTarget.SendMessage(this.HideAniFunctionName, (object) this, SendMessageOptions.DontRequireReceiver);
  }

  private void OnBackBtn()
  {
    // Back is ignored while the back button is inactive or a tween runs. Otherwise it plays the
    // click and starts HideAni, whose end notifies the hide receiver.
    if (!this.ABtn_Back.activeSelf || this.m_bPlayAni)
      return;
    MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
    this.HideAni();
  }

  private void OnOkBtn()
  {
    if (this.m_bPlayAni)
      return;
    // During a tween no message is sent and no click sound plays; otherwise the message goes out
    // before the sound.
    if (this.OkBtnTarget != null && !string.IsNullOrEmpty(this.OkBtnFunctionName))
      this.OkBtnTarget.SendMessage(this.OkBtnFunctionName, (object) this, SendMessageOptions.DontRequireReceiver);
    MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
  }

  private void OnEquipBtn()
  {
    if (this.m_bPlayAni)
      return;
    if (this.EquipBtnTarget != null && !string.IsNullOrEmpty(this.EquipBtnFunctionName))
      this.EquipBtnTarget.SendMessage(this.EquipBtnFunctionName, (object) this, SendMessageOptions.DontRequireReceiver);
    MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
  }

  private void OnLikeBtn()
  {
    if (this.m_bPlayAni)
      return;
    // The delegates take no arguments; an unset delegate is skipped, but the click sound still
    // plays.
    if (this.m_kLikeDelegate != null)
      this.m_kLikeDelegate();
    MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
  }

  private void OnUnLikeBtn()
  {
    if (this.m_bPlayAni)
      return;
    if (this.m_kUnLikeDelegate != null)
      this.m_kUnLikeDelegate();
    MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
  }

  /// <summary>
  /// Picks the button set SetShowBtnType shows; see that method for the mapping.
  /// </summary>
  public enum eBtnType
  {
    eOk,
    eEquip,
    eLike,
    eUnLike,
  }

  public delegate void BtnFunc();
}
