/*
 * Shows one raid participant: pet icon and attribute, name, combined HP and attack text, role
 * text, pet level and plus count. Presses on the icon are reported with the participant's index.
 * The caller fills AfRaidUserControllInfo, registers an icon callback if it wants one, and calls
 * SetInfo. SetInfo passes each field to a setter that returns quietly when its GameObject or
 * widget is missing. Text templates and attribute sprite names come from the AfGlobalData
 * singleton.
 */
using UnityEngine;

/// <summary>
/// HP, attack, index and attribute default to -1, strings default to empty, and pet level and plus
/// count default to zero.
/// </summary>
public class AfRaidUserControllInfo
{
    public int iPetLv;
    public int iPetPlusCount;
    public eRaidUserType m_eType;
    public int iIndex = -1;
    public string kIconName = string.Empty;
    public int iIconAttribute = -1;
    public string kName = string.Empty;
    public int iHp = -1;
    public int iAttack = -1;
}

public class AfRaidUserControl : MonoBehaviour 
{
    public GameObject AImg_Attribute;
    public GameObject AImg_BG;
    public GameObject AImg_Icon;
    public GameObject AImg_IconBG;
    public GameObject Label_Name;
    public GameObject Label_Hp;
    public GameObject Label_Type;
    public GameObject Label_PetLv;
    public GameObject Label_PetPlusCount;

    /// <summary>
    /// Callback type that receives the index stored by SetInfo.
    /// </summary>
    public delegate void FuncIndex( int a_iIndex );

    FuncIndex m_kIconDelegate;
    /// <summary>
    /// Copied from the info in SetInfo; zero until then.
    /// </summary>
    int m_iIndex;

    /// <summary>
    /// Replaces any earlier handler; passing null turns icon presses off.
    /// </summary>
    public void SetIconDelegate(FuncIndex a_kDelegate)
    {
        m_kIconDelegate = a_kDelegate;
    }

    public void SetInfo(AfRaidUserControllInfo a_kInfo)
    {     
        m_iIndex = a_kInfo.iIndex;      
        SetIconName(a_kInfo.kIconName);
        SetIconAttribute(a_kInfo.iIconAttribute);
        SetName(a_kInfo.kName);
        SetHp(a_kInfo.iHp, a_kInfo.iAttack);
        SetType(a_kInfo.m_eType);
        SetPetLv(a_kInfo.iPetLv);
        SetPetPlusCount(a_kInfo.iPetPlusCount);
    }   

    void SetIconName(string a_kName)
    {
        if (AImg_Icon == null)
        {
            return;
        }
        UISlicedSprite kUISlicedSprite = AImg_Icon.GetComponentInChildren<UISlicedSprite>();
        if (kUISlicedSprite == null)
        {
            return;
        }
        kUISlicedSprite.spriteName = a_kName;
    }

    void SetIconAttribute(int a_iType)
    {
        if (AImg_Attribute == null)
        {
            return;
        }
        UISlicedSprite kUISlicedSprite = AImg_Attribute.GetComponentInChildren<UISlicedSprite>();
        if (kUISlicedSprite == null)
        {
            return;
        }
        kUISlicedSprite.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iType);
    }    

    void SetName(string a_kName)
    {
        if (Label_Name == null)
        {
            return;
        }
        UILabel kLabel = Label_Name.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        kLabel.text = a_kName;
    }

    void SetHp(int a_iHp, int a_iAttack)
    {
        if (Label_Hp == null)
        {
            return;
        }
        UILabel kLabel = Label_Hp.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        // Example: HP 1200 and attack 340 replace every "1%" in the word-table template with
        // "1200" and every "2%" with "340".
        string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(211);
        kMessage = kMessage.Replace("1%", a_iHp.ToString());
        kMessage = kMessage.Replace("2%", a_iAttack.ToString());
        kLabel.text = kMessage;
    }

    void SetType(eRaidUserType eType)
    {
        if (Label_Type == null)
        {
            return;
        }
        UILabel kLabel = Label_Type.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        string kMessage = string.Empty;
        // Role types outside the three cases set the label to an empty string, so no old text
        // remains.
        switch (eType)
        {
            case eRaidUserType.eMaster:
                kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(201);
                break;
            case eRaidUserType.eUseJewel:
                kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(213);
                break;
            case eRaidUserType.eJoin:
                kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(202);
                break;
        }
        kLabel.text = kMessage;
    }

    void SetPetLv(int a_iLv)
    {
        if (Label_PetLv == null)
        {
            return;
        }
        UILabel kLabel = Label_PetLv.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        // The int is appended in its string form with no separator, so level 15 shows the level
        // word directly followed by "15".
        string kMessge = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
        kMessge += a_iLv;
        kLabel.text = kMessge;
    }

    void SetPetPlusCount(int a_iPlusCount)
    {
        if (Label_PetPlusCount == null)
        {
            return;
        }
        UILabel kLabel = Label_PetPlusCount.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        string kMessage = string.Empty;
        // Counts of zero or less clear the text but keep the object active. Example: 2 shows "+2".
        if (a_iPlusCount > 0)
        {
            kMessage = "+" + a_iPlusCount.ToString();
        }
        kLabel.text = kMessage;
    }

    /// <summary>
    /// With no registered callback, a press does nothing.
    /// </summary>
    void OnIconBtn()
    {
        if (m_kIconDelegate != null)
        {
            m_kIconDelegate(m_iIndex);
        }
    }
}
