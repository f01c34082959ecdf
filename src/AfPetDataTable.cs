/*
 * Holds pet definitions loaded from a tab-separated table, plus the level-dependent state of a
 * single pet. AfPetDataTable.Init reads PetTable.tsv under the global table path and passes its
 * text through the utility's ConvertBase64ToString. It then parses each non-blank line into an
 * AfPetData keyed by that line's index column. GetPetData and GetPetMap hand out the stored
 * instances themselves. SetPetLv writes level-dependent stats into whatever instance it is given,
 * so Clone is the way to get a copy that can change without touching the table.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;
using Jboy.Runtime;

public class AfPetData : ICloneable
{
    public int m_iIndex = 0;
    public string m_kName;
    public string m_kDesc;
    public string m_kIconName;
    public string m_kIconBgName;
    public string m_kObjectName;
    public string m_kEventName;
    public string m_kControllerName;
    public int m_iMainHue = 0;
    public int m_iMaskHue = 0;
    public int m_iGradeType = 0;
    public int m_iFriendlyID = 0;
    public int m_iType = 0;
    public int m_iAIType = 0;
    public int m_iBaseAniType = 0;
    public float m_fPetRange = 0.0f;
    public float m_fScale = 1.0f;
    public ObscuredFloat m_fMass = 0.0f;
    public ObscuredFloat m_fAttackRange = 0.0f;

    public Color m_kSwordTrailColor = Color.white;
    public string m_kSwordTrailTexName;
    public int m_iPercentSellCoin = 0;

    public long m_lGuid = 0;	
    public int m_iCost = 0;
    public int m_iMaxLv = 0;
    public ObscuredInt m_iLv = 0;
    public ObscuredInt m_iExp = 0;
    public ObscuredInt m_iRemainExp = 0;
    public ObscuredInt m_iMaxExp = 0;
	public int m_iAcquireTime = 0;
	public int m_iFriendlyCount = 0;
    public bool m_bNew = false;
    public bool m_bFavor = false;

    public ObscuredInt m_iDPS = 0;
    public ObscuredInt m_iAttack = 0;
    public ObscuredInt m_iCritcal = 0;
    public ObscuredFloat m_fAttackVariate = 0.0f;
    public ObscuredInt m_iAddCharHp = 0;
    public ObscuredInt m_iRunSpeed = 0;
    public ObscuredInt m_iRotateSpeed = 0;
    public ObscuredInt m_iFieldOfVision = 0;
    /// <summary>
    /// Filled from column 21, and also from column 22 when that cell is non-empty, so after loading
    /// it holds one or two attribute types.
    /// </summary>
    public List<int> m_iAttributeTypeList = new List<int>();
    public ObscuredInt m_iExpType = 0;
    public ObscuredFloat m_fRewardExp = 0.0f;
    public ObscuredInt m_iSellCoin = 0;
    public ObscuredFloat m_fPercentFoodExp = 0.0f;
    public ObscuredInt m_iPlusAttack = 0;
    public ObscuredInt m_iPlusHp = 0;
    public ObscuredInt m_iPlusCritcal = 0;
    public ObscuredFloat m_fPetPos_x = 0.0f;
    public ObscuredFloat m_fPetScale = 0.0f;
    public ObscuredFloat m_fPetHeight = 0.0f;
    public ObscuredFloat m_fPetZoomScale = 0.0f;
    public ObscuredFloat m_fPetZoomHeight = 0.0f;
    public ObscuredFloat m_fHomePetScale = 0.0f;
    public ObscuredFloat m_fHomePetHeight = 0.0f;
    public Vector3 m_v3HomePetRotation = Vector3.zero;
    public Vector3 m_v3PetRotation = Vector3.zero;

    /// <summary>
    /// The DPS, attack, HP, run speed and vision base/max pairs are read from the table, and
    /// SetPetLv turns each into the matching current-stat field for the pet's level.
    /// </summary>
    public MinMaxValue m_svDPS = new MinMaxValue();
    public MinMaxValue m_svAttack = new MinMaxValue();    
    public MinMaxValue m_svAddCharHp = new MinMaxValue();
    public MinMaxValue m_svRunSpeed = new MinMaxValue();
    public MinMaxValue m_svRotateSpeed = new MinMaxValue();
    public MinMaxValue m_svFieldOfVision = new MinMaxValue();

    /// <summary>
    /// Holds one entry per non-empty skill column from 43 to 47, in column order; loading sets only
    /// iIndex on each entry.
    /// </summary>
    public List<AfPetSkillInfo> m_kSkillList = new List<AfPetSkillInfo>();

    public object Clone() 
    {
        // MemberwiseClone copies each field as is, so reference-type fields such as
        // m_iAttributeTypeList still point at the original's objects; only the skill list is
        // rebuilt below.
        object iPetData = this.MemberwiseClone();
        AfPetData kCopy = (AfPetData)iPetData;

        List<AfPetSkillInfo> kPetSkillList = new List<AfPetSkillInfo>();

        // Each skill is cloned into a fresh list, so changing the copy's skills leaves the table
        // entry untouched.
        for (int i = 0; i < kCopy.m_kSkillList.Count; ++i)
        {
            AfPetSkillInfo kPetSkill = (AfPetSkillInfo)kCopy.m_kSkillList[i].Clone();
            kPetSkillList.Add(kPetSkill);            
        }
        kCopy.m_kSkillList = kPetSkillList;

        return kCopy;
    }

}

public class AfPetDataTable
{
    /// <summary>
    /// Keyed by column 0 of each row; it stays empty if the table file is missing.
    /// </summary>
    private Dictionary<int, AfPetData> m_kPetMap = new Dictionary<int, AfPetData>();

    public AfPetDataTable()
    {
    }

    /// <summary>
    /// Must run before any lookup. A second call re-adds the same indices, and Dictionary.Add
    /// throws on the first duplicate.
    /// </summary>
    public void Init()
    {
        LoadMonsterDataTable();
    }

    private void LoadMonsterDataTable()
    {
        string aPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "PetTable.tsv";

        FileInfo aFileInfo = new FileInfo(aPath);
        // A missing file is not an error: the map stays empty and GetPetData returns null for
        // every index.
        if (aFileInfo.Exists == false)
        {
            return;
        }

        StreamReader aStreamReader = new StreamReader(aPath, Encoding.UTF8);
        string aLine = aStreamReader.ReadToEnd();

        aLine = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(aLine, Encoding.UTF8, true);

        // Blank lines, such as the one after a trailing newline, are skipped. int.Parse throws on
        // any malformed line.
        string[] aLines = Regex.Split(aLine, "\n");
        for (int i = 0; i < aLines.Length; ++i)
        {
            if (aLines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] aTexts = Regex.Split(aLines[i], "\t");
            AfPetData kPetData = new AfPetData();

            // Column 0 is the key, so a repeated index makes the Add at the end of the loop throw.
            kPetData.m_iIndex = int.Parse(aTexts[0]);

			// The name and description are resolved for the country type current at load time, so
			// m_kName is the localized word that GetPetIndex later compares against.
			int iCountryCode = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
			kPetData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryCode, aTexts[1]);
			kPetData.m_kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iCountryCode, aTexts[2]);
            // Column 4 and columns 23 and 24 are not read; the indices below must match the
            // table's column layout exactly.
            kPetData.m_iType = int.Parse(aTexts[3]);
            kPetData.m_iGradeType = int.Parse(aTexts[5]);
            kPetData.m_iFriendlyID = int.Parse(aTexts[6]);
            kPetData.m_kIconName = aTexts[7];
            kPetData.m_kIconBgName = aTexts[8];
            kPetData.m_kObjectName = aTexts[9];
            kPetData.m_kEventName = aTexts[10];
            kPetData.m_kControllerName = aTexts[11];
            kPetData.m_iMainHue = int.Parse(aTexts[12]);
            kPetData.m_iMaskHue = int.Parse(aTexts[13]);
            // Floats are parsed with the invariant culture, so a '.' decimal separator works
            // whatever the device locale.
            kPetData.m_fScale = float.Parse(aTexts[14], CultureInfo.InvariantCulture);
            kPetData.m_iBaseAniType = int.Parse(aTexts[15]);
            kPetData.m_iAIType = int.Parse(aTexts[16]);

            kPetData.m_kSwordTrailColor = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetColor(aTexts[17]);
            kPetData.m_kSwordTrailTexName = aTexts[18];
            kPetData.m_iCost = int.Parse(aTexts[19]);
            kPetData.m_iMaxLv = int.Parse(aTexts[20]);

            // Column 21 always supplies an attribute type; column 22 is optional and skipped when
            // empty.
            kPetData.m_iAttributeTypeList.Add(int.Parse(aTexts[21]));
            if(aTexts[22].Length > 0)
            {
                kPetData.m_iAttributeTypeList.Add(int.Parse(aTexts[22]));
            }
            
            kPetData.m_svDPS.m_iBase = int.Parse(aTexts[25]);
            kPetData.m_svDPS.m_iMax = int.Parse(aTexts[26]);
            kPetData.m_svAttack.m_iBase = int.Parse(aTexts[27]);           
            kPetData.m_svAttack.m_iMax = int.Parse(aTexts[28]);
            kPetData.m_iCritcal = int.Parse(aTexts[29]);
            kPetData.m_fAttackVariate = float.Parse(aTexts[30], CultureInfo.InvariantCulture);
            kPetData.m_svAddCharHp.m_iBase = int.Parse(aTexts[31]);
            kPetData.m_svAddCharHp.m_iMax = int.Parse(aTexts[32]);
            kPetData.m_svRunSpeed.m_iBase = int.Parse(aTexts[33]);
            kPetData.m_svRunSpeed.m_iMax = int.Parse(aTexts[34]);
            kPetData.m_iRotateSpeed = int.Parse(aTexts[35]);
            kPetData.m_fAttackRange = float.Parse(aTexts[36], CultureInfo.InvariantCulture);
            kPetData.m_svFieldOfVision.m_iBase = int.Parse(aTexts[37]);
            kPetData.m_svFieldOfVision.m_iMax = int.Parse(aTexts[38]);
            kPetData.m_fPetRange = float.Parse(aTexts[39], CultureInfo.InvariantCulture);
            kPetData.m_fMass = float.Parse(aTexts[40], CultureInfo.InvariantCulture);
            kPetData.m_fRewardExp = float.Parse(aTexts[41], CultureInfo.InvariantCulture);
            kPetData.m_iSellCoin = int.Parse(aTexts[42]);

            // An empty skill cell is skipped, so a row with skills only in columns 43 and 45
            // yields a two-entry list.
            for (int j = 0; j < 5; ++j)
            {
                if (string.IsNullOrEmpty(aTexts[43 + j]))
                {
                    continue;
                }

                AfPetSkillInfo kPetSkill = new AfPetSkillInfo();
                kPetSkill.iIndex = int.Parse(aTexts[43 + j]);
                kPetData.m_kSkillList.Add(kPetSkill);
            }

            kPetData.m_iExpType = int.Parse(aTexts[48]);
            // Rotation is stored as comma-separated x,y,z, so "0,180,0" gives (0, 180, 0); fewer
            // than three parts throws IndexOutOfRangeException.
            string[] aPetRotation = aTexts[49].Split(',');
            kPetData.m_v3PetRotation.x = float.Parse(aPetRotation[0], CultureInfo.InvariantCulture);
            kPetData.m_v3PetRotation.y = float.Parse(aPetRotation[1], CultureInfo.InvariantCulture);
            kPetData.m_v3PetRotation.z = float.Parse(aPetRotation[2], CultureInfo.InvariantCulture);

            kPetData.m_fPetPos_x = float.Parse(aTexts[50], CultureInfo.InvariantCulture);
            kPetData.m_fPetScale = float.Parse(aTexts[51], CultureInfo.InvariantCulture);
            kPetData.m_fPetHeight = float.Parse(aTexts[52], CultureInfo.InvariantCulture);
            kPetData.m_fPetZoomScale = float.Parse(aTexts[53], CultureInfo.InvariantCulture);
            kPetData.m_fPetZoomHeight = float.Parse(aTexts[54], CultureInfo.InvariantCulture);
            kPetData.m_fHomePetHeight = float.Parse(aTexts[55], CultureInfo.InvariantCulture);

            // Uses the same x,y,z format as column 49.
            string[] aHomePetRotation = aTexts[56].Split(',');
            kPetData.m_v3HomePetRotation.x = float.Parse(aHomePetRotation[0], CultureInfo.InvariantCulture);
            kPetData.m_v3HomePetRotation.y = float.Parse(aHomePetRotation[1], CultureInfo.InvariantCulture);
            kPetData.m_v3HomePetRotation.z = float.Parse(aHomePetRotation[2], CultureInfo.InvariantCulture);
            // Column 57 is the last one read. A trailing carriage return from a CRLF file is
            // accepted here, because float.Parse allows trailing white space.
            kPetData.m_fHomePetScale = float.Parse(aTexts[57], CultureInfo.InvariantCulture);


            m_kPetMap.Add(kPetData.m_iIndex, kPetData);
        }
        aStreamReader.Close();
    }

    /// <summary>
    /// Returns the stored instance, not a copy, or null when the index is absent; clone it before
    /// calling SetPetLv if the table's entry must stay unchanged.
    /// </summary>
    public AfPetData GetPetData(int a_iIndex)
    {
        AfPetData kPetData = null;

        if (m_kPetMap.ContainsKey(a_iIndex))
        {
            kPetData = m_kPetMap[a_iIndex];
        }
        return kPetData;
    }

    /// <summary>
    /// Scans every pet and compares localized names, returning 0 when nothing matches. The loop
    /// does not stop at the first match, so if several pets share a name, the last one the
    /// enumeration visits wins.
    /// </summary>
    public int GetPetIndex(string a_kName)
    {
        int iPetIndex = 0;
        foreach (KeyValuePair<int, AfPetData> kPetData in m_kPetMap)
        {
            AfPetData iData = kPetData.Value;
            if (iData.m_kName == a_kName)
            {
                iPetIndex = iData.m_iIndex;
            }
        }

        return iPetIndex;
    }

    /// <summary>
    /// Changes the given instance in place; a null argument is ignored.
    /// </summary>
    public void SetPetLv(AfPetData a_kPetData, int a_iLv)
    {
        if (a_kPetData == null)
        {
            return;
        }

        // Only the upper bound is enforced: with m_iMaxLv 30, a request for 35 stores 30, while
        // zero or negative levels pass through unchanged.
        if(a_iLv > a_kPetData.m_iMaxLv)
        {
            a_iLv = a_kPetData.m_iMaxLv;
        }
        a_kPetData.m_iLv = a_iLv;

        // The five base/max stats are recomputed from the clamped level by
        // AfMathmatics.GetValueByLevel; m_iCritcal and m_iRotateSpeed keep their loaded values.
        a_kPetData.m_iDPS = AfMathmatics.GetValueByLevel(a_kPetData.m_svDPS,a_kPetData.m_iMaxLv,a_kPetData.m_iLv);
        a_kPetData.m_iAttack = AfMathmatics.GetValueByLevel(a_kPetData.m_svAttack, a_kPetData.m_iMaxLv, a_kPetData.m_iLv);       
        a_kPetData.m_iAddCharHp = AfMathmatics.GetValueByLevel(a_kPetData.m_svAddCharHp, a_kPetData.m_iMaxLv, a_kPetData.m_iLv);
        a_kPetData.m_iRunSpeed = AfMathmatics.GetValueByLevel(a_kPetData.m_svRunSpeed, a_kPetData.m_iMaxLv, a_kPetData.m_iLv);
        a_kPetData.m_iFieldOfVision = AfMathmatics.GetValueByLevel(a_kPetData.m_svFieldOfVision, a_kPetData.m_iMaxLv, a_kPetData.m_iLv);
        // Grows linearly with level: with m_fRewardExp 1.5 at level 10 this gives 15, and with
        // m_iSellCoin 20 the next line gives 200.
        a_kPetData.m_fPercentFoodExp  = a_kPetData.m_iLv * a_kPetData.m_fRewardExp;
        a_kPetData.m_iPercentSellCoin = a_kPetData.m_iLv * a_kPetData.m_iSellCoin;
    }

	/// <summary>
	/// Exposes the live dictionary, so additions or removals through it change what every lookup
	/// sees.
	/// </summary>
	public Dictionary<int, AfPetData> GetPetMap()
	{
		return m_kPetMap;
	}
}
