/*
 * Holds per-grade enhancement bonuses, loaded from PlusTable.tsv: one set for pets and training
 * gear and one for all other equipment. Init first creates a zeroed entry in both maps for every
 * grade from 1 to eGT_6. Each row of the file then overwrites the fields of an existing entry
 * rather than adding one. Lookups pick the map by equipment type and index it by grade, and
 * GetPlusValus scales the chosen bonus by the enhancement count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the bonus for one enhancement step; GetPlusValus multiplies the selected field by the step
/// count.
/// </summary>
public class AfPlusData
{
    public float fAttack = 0;
    public float fCritical = 0;
    public float fHP = 0;
}

public class AfPlusTable : MonoSingletonPersistent<AfPlusTable>
{
    private Dictionary<int, AfPlusData> m_kItemMap = new Dictionary<int, AfPlusData>();
    private Dictionary<int, AfPlusData> m_kPetMap = new Dictionary<int, AfPlusData>();

    public AfPlusTable()
    {
    }

    /// <summary>
    /// Calling this twice throws, because the grade keys are added with Dictionary.Add.
    /// </summary>
    public override void Init()
    {
        // Entries for grades 1 through eGT_6 are created before loading. Grades missing from
        // the file keep all-zero bonuses, and any other grade throws on lookup.
        for (int i = 1; i <= (int)eItemGradeType.eGT_6; ++i)
        {
            AfPlusData aPlusData = new AfPlusData();
            m_kItemMap.Add(i, aPlusData);

            AfPlusData aPetPlusData = new AfPlusData();
            m_kPetMap.Add(i, aPetPlusData);
        }

        LoadPlusTable();
    }

    private void LoadPlusTable()
    {
        string aPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "PlusTable.tsv";

        FileInfo aFileInfo = new FileInfo(aPath);
        if (aFileInfo.Exists == false)
        {
            return;
        }

        StreamReader aStreamReader = new StreamReader(aPath, Encoding.UTF8);
        string aLine = aStreamReader.ReadToEnd();

        aLine = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(aLine, Encoding.UTF8, true);

        string[] aLines = Regex.Split(aLine, "\n");
        for (int i = 0; i < aLines.Length; ++i)
        {
            if (aLines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] aTexts = Regex.Split(aLines[i], "\t");

            AfPlusData aItemPlusData = null;

            int iEquipType = int.Parse(aTexts[0]);
            int iGrade = int.Parse(aTexts[1]);
            // ePet and eTrain rows go to the pet map and all other types to the item map, as the
            // lookups read them.
            if (iEquipType != (int)eEquipType.ePet && iEquipType != (int)eEquipType.eTrain)
            {
                // Rows assign into an existing entry, so a later row for the same map and grade
                // overwrites an earlier one. Different non-pet equipment types therefore share one
                // entry per grade.
                aItemPlusData = m_kItemMap[iGrade];
            }
            else
            {
                aItemPlusData = m_kPetMap[iGrade];
            }

            aItemPlusData.fAttack = float.Parse(aTexts[2], CultureInfo.InvariantCulture);
            aItemPlusData.fCritical = float.Parse(aTexts[3], CultureInfo.InvariantCulture);
            aItemPlusData.fHP = float.Parse(aTexts[4], CultureInfo.InvariantCulture);
        }
        aStreamReader.Close();
    }

    /// <summary>
    /// Returns the shared map entry, so changing it alters every later lookup for that map and
    /// grade.
    /// </summary>
    public AfPlusData GetPlusData(int iEquipType, int a_iGrade)
    {
        AfPlusData aPlusData = null;
        // ePet and eTrain read the pet map, and all other types read the item map.
        if ((eEquipType)iEquipType == eEquipType.ePet || (eEquipType)iEquipType == eEquipType.eTrain)
        {
            aPlusData = m_kPetMap[a_iGrade];
        }
        else
        {
            aPlusData = m_kItemMap[a_iGrade];
        }

        return aPlusData;
    }

    public float GetPlusValus(int iEquipType, int a_iGrade, ePlusType a_ePlusType, int a_iPlusCount)
    {
        AfPlusData aPlusData = null;
        float fValue = 0.0f;

        if ((eEquipType)iEquipType == eEquipType.ePet || (eEquipType)iEquipType == eEquipType.eTrain)
        {
            aPlusData = m_kPetMap[a_iGrade];
        }
        else
        {
            aPlusData = m_kItemMap[a_iGrade];
        }

        // For example, fAttack 2.5 at a count of 4 gives 10. A plus type other than the three
        // listed leaves the result at 0.
        switch (a_ePlusType)
        {
            case ePlusType.eAttack:
                fValue = aPlusData.fAttack * a_iPlusCount;
                break;
            case ePlusType.eCritical:
                fValue = aPlusData.fCritical * a_iPlusCount;
                break;
            case ePlusType.eHP:
                fValue = aPlusData.fHP * a_iPlusCount;
                break;
        }

        return fValue;
    }
}
