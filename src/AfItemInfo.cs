/*
 * Holds the display state of one item entry: flags, icon and background names, equip type,
 * attribute, grade, a selection number, evolution type, a label style and two texts. Numeric
 * fields start at -1 except the evolution type, which starts at 2, and strings start empty.
 */
using UnityEngine;

public class AfItemInfo
{
  public bool m_bRelease;
  public bool m_bPlusUp;
  public bool m_bSkillUp;
  public bool m_bNew;
  public bool m_bLike;
  public bool m_bEquip;
  public bool m_bEquipGrid;
  public bool m_bBase;
  public bool m_bEquipActive;
  public bool m_bEvolution;
  public string m_kIconName;
  public string m_kIconBgName;
  public int m_iEquipType;
  public int m_iAttribute;
  public int m_iGrade;
  public int m_iSeleteNumber;
  public int m_iEvolutionType;
  public AfItemInfo.eLabelType m_eLabelType;
  public string m_kText0;
  public string m_kText1;

  public AfItemInfo()
  {
    this.m_kIconName = string.Empty;
    this.m_kIconBgName = string.Empty;
    this.m_iEquipType = -1;
    this.m_iAttribute = -1;
    this.m_iGrade = -1;
    this.m_iSeleteNumber = -1;
    this.m_iEvolutionType = 2;
    this.m_kText0 = string.Empty;
    this.m_kText1 = string.Empty;
  }

  public enum eLabelType
  {
    eLvType,
    eValus,
    eGrade,
  }
}
