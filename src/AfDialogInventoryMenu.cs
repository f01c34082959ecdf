/*
 * Runs an inventory menu dialog. On the first ShowAni it gathers the menu buttons into an ordered
 * list and sets their labels from the global word table. It then plays in or out tweens on the
 * title group and on each listed button. While a tween runs, the lobby buttons are off and menu
 * clicks are ignored. OnFinishedAniGroup turns them back on and sends SendMessage to whichever
 * show or hide receiver was registered by name. Menu clicks reach the menu receiver as an integer
 * index, and two count badges show numbers capped at "99+".
 */
using System.Collections.Generic;
using UnityEngine;

public class AfDialogInventoryMenu : AfDialog
{
  public GameObject AniGroup1;
  public GameObject AImgLabel_Title;
  public GameObject AniGroup2;
  public GameObject ABtnLabel_Equip;
  public GameObject ABtnLabel_Inventory;
  public GameObject ABtnLabel_ItemEvolution;
  public GameObject ABtnLabel_ItemSynthesis;
  public GameObject ABtnLabel_PetEvolution;
  public GameObject ABtnLabel_PetSynthesis;
  public GameObject ABtnLabel_EvolutionStone;
  public GameObject AImgLabel_InventoryCount;
  public GameObject AImgLabel_EvolutionStoneCount;
  /// <summary>
  /// Each receiver is a target object plus a method name, set together by the matching *Delegates
  /// method; a null target or empty name means no message is sent.
  /// </summary>
  private GameObject HideAniTarget;
  private GameObject ShowAniTarget;
  private string HideAniFunctionName;
  private string ShowAniFunctionName;
  private GameObject MenuBtnTarget;
  private string MenuBtnFunctionName;
  /// <summary>
  /// Order matters because SetLabel reads slots 0 to 5: Equip=0, Inventory=1, ItemSynthesis=2,
  /// PetSynthesis=3, PetEvolution=4, EvolutionStone=5. ABtnLabel_ItemEvolution is not added, so
  /// this class neither labels nor tweens it.
  /// </summary>
  private List<GameObject> m_kMenuList;
  /// <summary>
  /// m_bShowAni records which way the last tween went. m_bPlayAni stays true from ShowAni or
  /// HideAni until OnFinishedAniGroup, and while it is true OnMenuBtn does nothing.
  /// </summary>
  private bool m_bShowAni;
  private bool m_bPlayAni;

  public AfDialogInventoryMenu()
    : base()
  {
    this.HideAniFunctionName = string.Empty;
    this.ShowAniFunctionName = string.Empty;
    this.MenuBtnFunctionName = string.Empty;
    this.m_kMenuList = new List<GameObject>();
  }

  private void SetUp()
  {
    // m_bSetUp makes repeated ShowAni calls skip this block; without it each show would add six
    // more entries, and every button would be tweened and labelled again.
    if (this.m_bSetUp)
      return;
    this.m_kMenuList.Add(this.ABtnLabel_Equip);
    this.m_kMenuList.Add(this.ABtnLabel_Inventory);
    this.m_kMenuList.Add(this.ABtnLabel_ItemSynthesis);
    this.m_kMenuList.Add(this.ABtnLabel_PetSynthesis);
    this.m_kMenuList.Add(this.ABtnLabel_PetEvolution);
    this.m_kMenuList.Add(this.ABtnLabel_EvolutionStone);
    // SetLabel has to run after the list is filled because it reads m_kMenuList[0] to [5]
    // directly.
    this.SetLabel();
    this.m_bSetUp = true;
  }

  private void SetLabel()
  {
    string outputWords1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(25);
    this.SetObjLabel(this.AImgLabel_Title, outputWords1);
    string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(61);
    this.SetObjLabel(this.m_kMenuList[0], outputWords2);
    string outputWords3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(6);
    // The Inventory and EvolutionStone buttons take their text on a child named "Btn_Lable" rather
    // than on the button itself; if that child is missing, Find returns null and .gameObject
    // throws.
    GameObject gameObject1 = this.m_kMenuList[1].transform.Find("Btn_Lable").gameObject;
    this.SetObjLabel(gameObject1, outputWords3);
    string outputWords4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(7);
    this.SetObjLabel(this.m_kMenuList[2], outputWords4);
    string outputWords5 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(10);
    this.SetObjLabel(this.m_kMenuList[3], outputWords5);
    string outputWords6 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(11);
    this.SetObjLabel(this.m_kMenuList[4], outputWords6);
    string outputWords7 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(239);
    GameObject gameObject2 = this.m_kMenuList[5].transform.Find("Btn_Lable").gameObject;
    this.SetObjLabel(gameObject2, outputWords7);
  }

  public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
  {
    this.ShowAniTarget = a_kTarget;
    this.ShowAniFunctionName = a_kFunctionName;
  }

  public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
  {
    this.HideAniTarget = a_kTarget;
    this.HideAniFunctionName = a_kFunctionName;
  }

  public void MenuBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
  {
    this.MenuBtnTarget = a_kTarget;
    this.MenuBtnFunctionName = a_kFunctionName;
  }

  public void ShowAni()
  {
    // SetUp runs here, so the first show fills the list. HideAni does not call it, so a HideAni
    // before any ShowAni tweens only AniGroup1.
    this.SetUp();
    this.AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
    for (int index = 0; index < this.m_kMenuList.Count; ++index)
      this.m_kMenuList[index].GetComponent<AfTweenPosAniControl>().PlayAni(true);
    this.m_bShowAni = true;
    this.m_bPlayAni = true;
    // Lobby buttons stay off until OnFinishedAniGroup turns them back on.
    MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
  }

  public void HideAni()
  {
    this.AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
    for (int index = 0; index < this.m_kMenuList.Count; ++index)
      this.m_kMenuList[index].GetComponent<AfTweenPosAniControl>().PlayAni(false);
    this.m_bShowAni = false;
    // m_bPlayAni is also set on the way out, so clicks during the slide-out are ignored.
    this.m_bPlayAni = true;
    MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
  }

  public void SetInventoryCount(int a_iCount)
  {
    if (this.AImgLabel_InventoryCount == null)
      return;
    // Zero hides the badge and any other value shows it; for example 5 shows "5", while both 99
    // and 150 show "99+". Negative counts are shown as they are.
    if (a_iCount == 0)
    {
      this.AImgLabel_InventoryCount.SetActive(false);
    }
    else
    {
      this.AImgLabel_InventoryCount.SetActive(true);
      UILabel componentInChildren = this.AImgLabel_InventoryCount.GetComponentInChildren<UILabel>();
      // The badge is turned on before the label lookup, so with no UILabel child it stays visible
      // with its old text.
      if (componentInChildren == null)
        return;
      if (a_iCount < 99)
        componentInChildren.text = a_iCount.ToString();
      else
        componentInChildren.text = "99+";
    }
  }

  /// <summary>
  /// Same rules as SetInventoryCount, applied to the evolution stone badge.
  /// </summary>
  public void SetEvolutionStoneCount(int a_iCount)
  {
    if (this.AImgLabel_EvolutionStoneCount == null)
      return;
    if (a_iCount == 0)
    {
      this.AImgLabel_EvolutionStoneCount.SetActive(false);
    }
    else
    {
      this.AImgLabel_EvolutionStoneCount.SetActive(true);
      UILabel componentInChildren = this.AImgLabel_EvolutionStoneCount.GetComponentInChildren<UILabel>();
      if (componentInChildren == null)
        return;
      if (a_iCount < 99)
        componentInChildren.text = a_iCount.ToString();
      else
        componentInChildren.text = "99+";
    }
  }

  private void OnFinishedAniGroup()
  {
    MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
    this.m_bPlayAni = false;
    // m_bShowAni decides which single receiver is told; the dialog itself is the argument, and
    // DontRequireReceiver means a target without that method is not an error.
    if (this.m_bShowAni)
    {
      if (this.ShowAniTarget == null || string.IsNullOrEmpty(this.ShowAniFunctionName))
        return;
      this.ShowAniTarget.SendMessage(this.ShowAniFunctionName, (object) this, SendMessageOptions.DontRequireReceiver);
    }
    else
    {
      if (this.HideAniTarget == null || string.IsNullOrEmpty(this.HideAniFunctionName))
        return;
      this.HideAniTarget.SendMessage(this.HideAniFunctionName, (object) this, SendMessageOptions.DontRequireReceiver);
    }
  }

  private void OnMenuBtn(int a_iIndex)
  {
    if (this.m_bPlayAni)
      return;
    MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
    if (this.MenuBtnTarget == null || string.IsNullOrEmpty(this.MenuBtnFunctionName))
      return;
    // The index is sent boxed as an int with the default SendMessage options, so Unity reports an
    // error if the target has no matching method.
    this.MenuBtnTarget.SendMessage(this.MenuBtnFunctionName, (object) a_iIndex);
  }
}
