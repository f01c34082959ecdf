/*
 * Loads two tab-separated tables from the global table path and serves their values to the rest of
 * the game. The text of each file goes through the utility's base64 conversion before it is split
 * into lines and tab-separated fields. The single-row table sets the starting equipment indices,
 * an HP recovery percentage and the tutorial battle reward values. The multi-row table yields one
 * entry per line for a list of preset users. Init runs both loads, and until then the getters
 * return default values or an empty list.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds the values read from one row of the user base table; hpRecovery is kept as a percentage
/// and scaled by GetHPRecovery.
/// </summary>
public class AfUserBaseData
{
    public float	hpRecovery;		// HP회복비율

    public int      weaponIndex;    // 무기
    public int      headIndex;      // 머리
    public int      bodyIndex;      // 몸
    public int      pantsIndex;     // 바지
}

/// <summary>
/// Filled from fields 5 through 8 of the user base table row.
/// </summary>
public class TutorialBattleRewardInfo
{
	public int baseItem;
	public int source1;
	public int source2;
	public int bonus;
}

/// <summary>
/// One preset user per line of the multi-user table, holding a name, a fever value, and index and
/// level values for equipment and pets.
/// </summary>
public class AfTutorialMultiUserBaseData
{
	public string name = string.Empty;
	public int fever;
	
	public int weaponIndex;
	public int weaponLv;
	
	public int headIndex;
	public int headLv;
	
	public int bodyIndex;
	public int bodyLv;
	
	public int pantsIndex;
	public int pantsLv;
	
	public int petIndex_1;
	public int petLv_1;
	
	public int petIndex_2;
	public int petLv_2;
}

public class AfUserBaseTable
{

    #region Variable

    /// <summary>
    /// Both objects are created once and overwritten in place by LoadTable, so references already
    /// handed out by the getters see later loads.
    /// </summary>
    AfUserBaseData m_kUserBaseData = new AfUserBaseData();
    
    TutorialBattleRewardInfo _tutorialReward = new TutorialBattleRewardInfo();
    
    /// <summary>
    /// This list is only appended to and never cleared here, so calling MultiUserLoadTable twice
    /// repeats every entry.
    /// </summary>
    List<AfTutorialMultiUserBaseData> _multiUserBaseDataList = new List<AfTutorialMultiUserBaseData>();
    
    #endregion

    #region Interface Function

    public void Init()
    {
        // The two loads are independent, so a missing file for one leaves only that table's data
        // at its defaults.
        LoadTable();
        
        MultiUserLoadTable();
    }
    
	public void LoadTable()
	{
		string strFilePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + ("UserBaseTable.tsv");
		
		// If there is no file...
		FileInfo kFileInfo = new FileInfo(strFilePath);
		if ( !kFileInfo.Exists )
		{
			// A missing file is not an error, and the previous or default values are kept.
			return;
		}

		// Open File Stream and Read...
		StreamReader kStreamReader = new StreamReader(strFilePath, Encoding.UTF8);    
		string strData = kStreamReader.ReadToEnd();
		// The whole text is converted at once, so the line and tab splitting below work on the
		// converted text rather than the raw file.
		strData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(strData, Encoding.UTF8, true);

		// Parse...
		string[] strLines = Regex.Split( strData, "\n" );
        // Every line overwrites the same two objects, so only the last line's values are kept. A
        // trailing newline gives an empty last line, which is skipped.
        for (int n = 0; n < strLines.Length; ++n)
        {
            if (strLines[n].Trim().Length == 0)
            {
                continue;
            }

            string[] strTableData = Regex.Split(strLines[n], "\t");

            // Set UserBaseData
            m_kUserBaseData.hpRecovery  = float.Parse(strTableData[0], CultureInfo.InvariantCulture);

            m_kUserBaseData.weaponIndex = Int32.Parse(strTableData[1]);
            m_kUserBaseData.headIndex   = Int32.Parse(strTableData[2]);
            m_kUserBaseData.bodyIndex   = Int32.Parse(strTableData[3]);
            m_kUserBaseData.pantsIndex  = Int32.Parse(strTableData[4]);
            
            _tutorialReward.baseItem = Int32.Parse(strTableData[5]);
            _tutorialReward.source1 = Int32.Parse(strTableData[6]);
            _tutorialReward.source2 = Int32.Parse(strTableData[7]);
            _tutorialReward.bonus = Int32.Parse(strTableData[8]);
        }
            
		kStreamReader.Close();
	}
	
	
	public void MultiUserLoadTable()
	{
		string strFilePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + ("MultiUserBaseTable.tsv");
		
		// If there is no file...
		FileInfo kFileInfo = new FileInfo(strFilePath);
		if ( !kFileInfo.Exists )
		{
			return;
		}

		// Open File Stream and Read...
		StreamReader kStreamReader = new StreamReader(strFilePath, Encoding.UTF8);    
		string strData = kStreamReader.ReadToEnd();
		strData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(strData, Encoding.UTF8, true);

		// Parse...
		string[] strLines = Regex.Split( strData, "\n" );
        for (int n = 0; n < strLines.Length; ++n)
        {
            if (strLines[n].Trim().Length == 0)
            {
                continue;
            }

            string[] strTableData = Regex.Split(strLines[n], "\t");

            // A new object per line keeps each row separate, unlike LoadTable, which reuses one
            // object. A line needs at least thirteen fields, indices 0 to 12, or parsing throws.
            AfTutorialMultiUserBaseData data = new AfTutorialMultiUserBaseData();
            
            // The name is taken as is, without trimming.
            data.name = strTableData[0];

            data.fever = int.Parse(strTableData[1]);
		 	data.weaponIndex = int.Parse(strTableData[2]);
		 	data.weaponLv = int.Parse(strTableData[3]);
		 	data.headIndex = int.Parse(strTableData[4]);
		 	data.headLv = int.Parse(strTableData[5]);
		 	data.bodyIndex = int.Parse(strTableData[6]);
		 	data.bodyLv = int.Parse(strTableData[7]);
		 	data.pantsIndex = int.Parse(strTableData[8]);
		 	data.pantsLv = int.Parse(strTableData[9]);
		 	data.petIndex_1 = int.Parse(strTableData[10]);
		 	data.petLv_1 = int.Parse(strTableData[11]);
		 	data.petIndex_2 = int.Parse(strTableData[11]);
		 	data.petLv_2 = int.Parse(strTableData[12]);
            
            _multiUserBaseDataList.Add(data);
        }
            
		kStreamReader.Close();
	}

    #region Getter

    public float GetHPRecovery()
    {
        // Stored as a percentage and returned as a fraction, so 25 in the table gives 0.25.
        return (m_kUserBaseData.hpRecovery * 0.01f);
    }

    public int GetBaseItemIndex(int a_iEquipType)
    {
        // Any type outside 0 to 3 falls through the switch and returns 0.
        int iBaseIndex = 0;
        switch (a_iEquipType)
        {
            case 0: //weapon
                iBaseIndex = m_kUserBaseData.weaponIndex;
                break;
            case 1: //head
                iBaseIndex = m_kUserBaseData.headIndex;
                break;
            case 2: //body
                iBaseIndex = m_kUserBaseData.bodyIndex;
                break;
            case 3: //pants
                iBaseIndex = m_kUserBaseData.pantsIndex;
                break;
        }
        return iBaseIndex;
    }
    
    public AfItemData GetBaseItem(int a_iEquipType)
    {
    	int itemIndex = GetBaseItemIndex(a_iEquipType);
		AfItemData itemData = null;
		
		AfItemData tableItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(itemIndex);
		
		if (tableItemData != null)
		{
			// The table entry is cloned before its level is set to 1, so SetItemLv works on the
			// copy rather than the manager's entry. An index the item manager does not know gives
			// null.
			itemData = (AfItemData)tableItemData.Clone();
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.SetItemLv(itemData, 1);
		}
        return itemData;
    }

    public bool IsBaseItem(int a_iItemIndex)
    {
        bool bBaseItem = false;
        // True when the index equals any of the four starting equipment indices; the checks stop
        // at the first match.
        if (a_iItemIndex == m_kUserBaseData.weaponIndex)
        {
            bBaseItem = true;
        }
        else if (a_iItemIndex == m_kUserBaseData.headIndex)
        {
            bBaseItem = true;
        }
        else if (a_iItemIndex == m_kUserBaseData.bodyIndex)
        {
            bBaseItem = true;
        }
        else if (a_iItemIndex == m_kUserBaseData.pantsIndex)
        {
            bBaseItem = true;
        }
        return bBaseItem;
    }
    
    public TutorialBattleRewardInfo GetTutorialBattleReward()
    {
    	// Returns the stored instance itself, so changes a caller makes show up in later calls.
    	return _tutorialReward;
    }
    
    public List<AfTutorialMultiUserBaseData> GetMultiUserBaseDataList()
    {
    	// Hands out the live list, so callers that add or remove entries change the table's
    	// contents.
    	return _multiUserBaseDataList;
    }
    #endregion
    #endregion
}
