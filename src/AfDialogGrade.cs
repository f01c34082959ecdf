/*
 * Shows an item icon with a pair of decoration images chosen by grade 1 to 6, and hides them
 * again. Init registers the icon and all twelve grade images in m_ObjUIList and hides them.
 * ShowAni stores the grade, shows the icon and the matching pair, and restarts their animations.
 * HideAni reverses the stored pair's first image and the icon, then deactivates the dialog half a
 * second later, so it depends on m_iGrade from the preceding ShowAni.
 */
using System.Collections;
using UnityEngine;

public class AfDialogGrade : AfDialog
{
    public GameObject Icon;

    public GameObject AImg_Normal1;

    public GameObject AImg_Normal2;

    public GameObject AImg_Rare1;

    public GameObject AImg_Rare2;

    public GameObject AImg_RarePlus1;

    public GameObject AImg_RarePlus2;

    public GameObject AImg_SuperRare1;

    public GameObject AImg_SuperRare2;

    public GameObject AImg_SpureRarePlus1;

    public GameObject AImg_SpureRarePlus2;

    public GameObject AImg_SuperUltraRare1;

    public GameObject AImg_SuperUltraRare2;

    private int m_iGrade;

    protected override void Init()
    {
        this.m_ObjUIList.Add(this.Icon);
        this.m_ObjUIList.Add(this.AImg_Normal1);
        this.m_ObjUIList.Add(this.AImg_Normal2);
        this.m_ObjUIList.Add(this.AImg_Rare1);
        this.m_ObjUIList.Add(this.AImg_Rare2);
        this.m_ObjUIList.Add(this.AImg_RarePlus1);
        this.m_ObjUIList.Add(this.AImg_RarePlus2);
        this.m_ObjUIList.Add(this.AImg_SuperRare1);
        this.m_ObjUIList.Add(this.AImg_SuperRare2);
        this.m_ObjUIList.Add(this.AImg_SpureRarePlus1);
        this.m_ObjUIList.Add(this.AImg_SpureRarePlus2);
        this.m_ObjUIList.Add(this.AImg_SuperUltraRare1);
        this.m_ObjUIList.Add(this.AImg_SuperUltraRare2);
        this.AllHideImg();
    }

    private void Update()
    {
    }

    /// <summary>
    /// ShowAni calls this first so that images from an earlier grade do not stay visible.
    /// </summary>
    private void AllHideImg()
    {
        for (int i = 0; i < this.m_ObjUIList.Count; i++)
        {
            this.m_ObjUIList[i].SetActive(false);
        }
    }

    public void ShowAni(string a_kIconName, string a_kIconBgName, int iEquipType, int a_iGradeType, int a_iAttributeType)
    {
        this.m_iGrade = a_iGradeType;
        this.SetActive(true);
        this.AllHideImg();
        this.Icon.SetActive(true);
        AfUIItemIconControl component = this.Icon.GetComponent<AfUIItemIconControl>();
        component.SetIcon(a_kIconName, a_kIconBgName, iEquipType, a_iGradeType, a_iAttributeType);
        this.Icon.GetComponent<TweenAlpha>().Play(true);
        this.Icon.GetComponent<TweenScale>().Play(true);
        GameObject gameObject = null;
        GameObject gameObject2 = null;
        // The grade maps to a pair; for example, a_iGradeType 4 shows AImg_SuperRare1 and
        // AImg_SuperRare2.
        switch (this.m_iGrade)
        {
            case 1:
                gameObject = this.AImg_Normal1;
                gameObject2 = this.AImg_Normal2;
                break;
            case 2:
                gameObject = this.AImg_Rare1;
                gameObject2 = this.AImg_Rare2;
                break;
            case 3:
                gameObject = this.AImg_RarePlus1;
                gameObject2 = this.AImg_RarePlus2;
                break;
            case 4:
                gameObject = this.AImg_SuperRare1;
                gameObject2 = this.AImg_SuperRare2;
                break;
            case 5:
                gameObject = this.AImg_SpureRarePlus1;
                gameObject2 = this.AImg_SpureRarePlus2;
                break;
            case 6:
                gameObject = this.AImg_SuperUltraRare1;
                gameObject2 = this.AImg_SuperUltraRare2;
                break;
        }
        gameObject.SetActive(true);
        gameObject2.SetActive(true);
        // Resetting before playing restarts each animation from its beginning, so a repeated
        // ShowAni replays instead of resuming from the end state.
        ResetPlayControlAni(this.Icon);
        ResetPlayControlAni(gameObject);
        ResetPlayControlAni(gameObject2);
        PlayControlAni(this.Icon, true);
        PlayControlAni(gameObject, true);
        PlayControlAni(gameObject2, true);
    }

    /// <summary>
    /// Only the first image of the pair and the icon play in reverse. The second image stays as it
    /// is until Hide deactivates the dialog.
    /// </summary>
    public void HideAni()
    {
        switch (this.m_iGrade)
        {
            case 1:
                PlayControlAni(this.AImg_Normal1, false);
                break;
            case 2:
                PlayControlAni(this.AImg_Rare1, false);
                break;
            case 3:
                PlayControlAni(this.AImg_RarePlus1, false);
                break;
            case 4:
                PlayControlAni(this.AImg_SuperRare1, false);
                break;
            case 5:
                PlayControlAni(this.AImg_SpureRarePlus1, false);
                break;
            case 6:
                PlayControlAni(this.AImg_SuperUltraRare1, false);
                break;
        }
        PlayControlAni(this.Icon, false);
        base.StartCoroutine(this.Hide());
    }

    /// <summary>
    /// The 0.5 s wait lets the reverse animations run before the dialog is deactivated.
    /// </summary>
    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.5f);
        this.SetActive(false);
        yield break;
    }
}
