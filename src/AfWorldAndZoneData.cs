/*
 * Loads world, zone, stage, stage-resource and event-image tables from TSV files, then tracks a
 * progress status for each world, zone and stage. Worlds sit in one list sorted by index. Zones
 * are grouped by world index and stages by zone index, each group sorted ascending, and their
 * prev/next index fields link them into chains. Init must run before any lookup: it fills every
 * table, sets starting stage statuses, then derives zone status from stages and world status from
 * zones. Later progress goes through UpdataClearStage, which rewrites stage statuses along the
 * chains and then repeats the zone-then-world derivation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Security.Cryptography;

public class AfWorldData
{
    public int m_iIndex;
    public string m_kName;
    public string m_kDesc;
    public int m_iMapX;
    public int m_iMapY;

    /// <summary>
    /// Not read from WorldTable; UpdataWorldData writes it from the statuses of this world's zones,
    /// so a world with no zones keeps 0.
    /// </summary>
    public int m_iType;
}

public class AfZoneData
{
    public int m_iIndex;
    /// <summary>
    /// Key under which this zone is grouped in m_kZoneListMap, and the value GetZoneList is queried
    /// with.
    /// </summary>
    public int m_iWorlIndex;
    public int m_iPrevIndex;
    public int m_iNextIndex;
    public string m_kName = string.Empty;
    public int m_iLimitRank;

    /// <summary>
    /// Holds 2 until UpdataZoneData or one of the status methods overwrites it with an
    /// eDungeonStatus value.
    /// </summary>
    public int m_iType = 2;

    public string m_kElementIcon = string.Empty;
    public string m_kBG = string.Empty; //스테이지를 의미한다.

    public int m_Event_Type;
    public float m_Event_Rate;
    public System.DateTime m_Event_DateTime;
    public System.DateTime m_Open_DateTime;
}

public class AfStageData
{
    public int m_iIndex;
    public int m_iZoneIndex;
    public int m_iPrevIndex;
    public int m_iNextIndex;
    public string m_kName = string.Empty;
    public int m_iUseStamina;
    public int m_iDifficulty;
    public int m_iBattleCount;
    /// <summary>
    /// Starts at 2; Init and the Updata methods replace it with eDungeonStatus values, which
    /// GetZoneType and UpdataZoneData then read back.
    /// </summary>
    public int m_iType = 2;
    /// <summary>
    /// Key into the stage resource map; look it up with GetStageResourceInfo.
    /// </summary>
    public int m_iResourceID;
}

public class AfStageResourceData
{
    public int m_iIndex; 
    public string m_kFilename;
    public string m_kEffectFilename;
    public string m_kMoveEffectFilename;
    public int m_iBGM;
    public int m_iFogMode;
    /// <summary>
    /// Stays black, and the fog floats stay 0, when the row's fog mode is 0, because those columns
    /// are then not parsed.
    /// </summary>
    public Color m_kFogColor = Color.black;
    public float m_fFogDensity;
    public float m_fFogStart;
    public float m_fFogEnd;
}

public class AfEventZoneImgData
{
    public string m_kFolderName;
    public string m_kImgName;
}

public class AfDungeonData
{
    public List<AfWorldData> m_kWorldDataList = new List<AfWorldData>();
    /// <summary>
    /// Zones keyed by world index, each list kept sorted by zone index so that element 0 is the
    /// lowest-numbered zone.
    /// </summary>
    private Dictionary<int, List<AfZoneData>> m_kZoneListMap = new Dictionary<int, List<AfZoneData>>();
    /// <summary>
    /// Stages keyed by zone index, each list sorted ascending; UpdataClearStage relies on element 0
    /// being the first stage of the next zone.
    /// </summary>
    private Dictionary<int, List<AfStageData>> m_kStageListMap = new Dictionary<int, List<AfStageData>>();
    /// <summary>
    /// One entry per resource index; a duplicate index in the table makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<int, AfStageResourceData> m_kStageResourceMap = new Dictionary<int, AfStageResourceData>();
    private List<AfEventZoneImgData> m_kEventZoneDownloadImgList = new List<AfEventZoneImgData>();

    public void Init()
    {
        // Load order matters only in that zones and stages must both exist before the status pass
        // below; any table file that is missing is skipped and leaves its collection empty.
        LoadStageResourceTable();
        LoadEventZoneDownloadImgTable();
        LoadWorldTable();
        LoadZoneTable();
        LoadStageTable();

        // Seeds progress: in every zone with no previous zone, each stage with no previous stage
        // becomes New, and every other stage keeps its default type.
        foreach (KeyValuePair<int, List<AfZoneData>> pair in m_kZoneListMap)
        {
            List<AfZoneData> kZoneDataList = pair.Value;
            for (int i = 0; i < kZoneDataList.Count; ++i)
            {
                AfZoneData kZoneData = kZoneDataList[i];
                if (kZoneData.m_iPrevIndex == 0)
                {
                    // A zone with no rows in StageTable has nothing to open, so it is skipped
                    // rather than indexed.
                    if (m_kStageListMap.ContainsKey(kZoneData.m_iIndex) == false)
                        continue;

                    List<AfStageData> kStageDataList = m_kStageListMap[kZoneData.m_iIndex];
                    for (int j = 0; j < kStageDataList.Count; ++j)
                    {
                        AfStageData kStageData = kStageDataList[j];
                        if (kStageData.m_iPrevIndex == 0)
                            kStageData.m_iType = (int)eDungeonStatus.New;
                    }
                }
            }
        }

        // Zones must be derived before worlds, because UpdataWorldData reads the zone types that
        // UpdataZoneData has just written.
        UpdataZoneData();
        UpdataWorldData();
    }

    void LoadEventZoneDownloadImgTable()
    {
        // Each table lives under the global table path; the file text goes through the utility's
        // ConvertBase64ToString before it is split into lines.
        string strTable_Path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "EventZoneImgTable.tsv";
        FileInfo PointInfo = new FileInfo(strTable_Path);

        if (PointInfo.Exists == false)
            return;

        StreamReader loadTextFile = new StreamReader(strTable_Path, Encoding.UTF8);

        string value = loadTextFile.ReadToEnd();
        loadTextFile.Close();
        value = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(value, Encoding.UTF8, true);

        // Every line is parsed except empty ones, such as a trailing one after the last newline.
        string[] lines = Regex.Split(value, "\n");

        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i].Trim().Length == 0)
                continue;

            // Columns are folder name then image name; a line with no tab leaves textArray one
            // element long, so reading index 1 throws.
            string[] textArray = Regex.Split(lines[i], "\t");

            AfEventZoneImgData kEventZoneImgData = new AfEventZoneImgData();
            kEventZoneImgData.m_kFolderName = textArray[0];
            kEventZoneImgData.m_kImgName = textArray[1];

            m_kEventZoneDownloadImgList.Add(kEventZoneImgData);
        }
    }

    /// <summary>
    /// Returns the live list itself, so callers that change it also change this object's data.
    /// </summary>
    public List<AfEventZoneImgData> GetEventZoneDownloadImgList()
    {
        return m_kEventZoneDownloadImgList;
    }

    void LoadWorldTable()
    {
        string strTable_Path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "WorldTable.tsv";
        FileInfo PointInfo = new FileInfo(strTable_Path);

        if (PointInfo.Exists == false)
            return;

        StreamReader loadTextFile = new StreamReader(strTable_Path, Encoding.UTF8);

        string value = loadTextFile.ReadToEnd();
        value = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(value, Encoding.UTF8, true);

        string[] lines = Regex.Split(value, "\n");

        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i].Trim().Length == 0)
                continue;

            string[] textArray = Regex.Split(lines[i], "\t");

            AfWorldData kWorldData = new AfWorldData();

            // Column 0 must parse as an int, or int.Parse throws and stops the whole load.
            kWorldData.m_iIndex = int.Parse(textArray[0]);

            int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
            // Name and description columns hold localization keys, resolved for the current
            // country type when the table is read.
            kWorldData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, textArray[1]);
            kWorldData.m_kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iCountryType, textArray[2]);

            // Column 3 holds "x,y", for example "120,45", which gives m_iMapX 120 and m_iMapY 45.
            string[] mapposArray = textArray[3].Split(',');
            kWorldData.m_iMapX = int.Parse(mapposArray[0]);
            kWorldData.m_iMapY = int.Parse(mapposArray[1]);

            if (m_kWorldDataList.Count == 0)
            {
                m_kWorldDataList.Add(kWorldData);
            }
            else
            {
                // Sorted insert: the new entry goes before the first entry with a strictly greater
                // index, or at the end. For [3,7], adding 5 gives [3,5,7]; adding 7 again goes
                // after the existing 7.
                int iIndex = -1;
                for (int j = 0; j < m_kWorldDataList.Count; ++j)
                {
                    if (kWorldData.m_iIndex < m_kWorldDataList[j].m_iIndex)
                    {
                        iIndex = j;
                        break;
                    }
                }

                if (iIndex < 0)
                    m_kWorldDataList.Add(kWorldData);
                else
                    m_kWorldDataList.Insert(iIndex, kWorldData);
            }
        }

        loadTextFile.Close();
    }

    void LoadZoneTable()
    {
        string strTable_Path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "ZoneTable.tsv";
        FileInfo PointInfo = new FileInfo(strTable_Path);

        if (PointInfo.Exists == false)
            return;

        StreamReader loadTextFile = new StreamReader(strTable_Path, Encoding.UTF8);

        string value = loadTextFile.ReadToEnd();
        value = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(value, Encoding.UTF8, true);

        string[] lines = Regex.Split(value, "\n");

        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i].Trim().Length == 0)
                continue;

            string[] textArray = Regex.Split(lines[i], "\t");

            AfZoneData kZoneData = new AfZoneData();
            // Columns: index, world index, previous zone, next zone, name key, limit rank, element
            // icon, background; 0 in a prev/next column marks the end of a chain.
            kZoneData.m_iIndex = int.Parse(textArray[0]);
            kZoneData.m_iWorlIndex = int.Parse(textArray[1]);
            kZoneData.m_iPrevIndex = int.Parse(textArray[2]);
            kZoneData.m_iNextIndex = int.Parse(textArray[3]);

            int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
            kZoneData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, textArray[4]);

            kZoneData.m_iLimitRank = int.Parse(textArray[5]);

            kZoneData.m_kElementIcon = textArray[6];
            kZoneData.m_kBG = textArray[7];

            // Fetches or creates this world's zone list, then places the zone with the same
            // ascending insert used for worlds.
            List<AfZoneData> kZoneDataList = null;
            if (m_kZoneListMap.ContainsKey(kZoneData.m_iWorlIndex) == true)
            {
                kZoneDataList = m_kZoneListMap[kZoneData.m_iWorlIndex];
            }
            else
            {
                kZoneDataList = new List<AfZoneData>();
                m_kZoneListMap.Add(kZoneData.m_iWorlIndex, kZoneDataList);
            }

            if (kZoneDataList.Count == 0)
            {
                kZoneDataList.Add(kZoneData);
            }
            else
            {
                int iIndex = -1;
                for (int j = 0; j < kZoneDataList.Count; ++j)
                {
                    if (kZoneData.m_iIndex < kZoneDataList[j].m_iIndex)
                    {
                        iIndex = j;
                        break;
                    }
                }

                if (iIndex < 0)
                    kZoneDataList.Add(kZoneData);
                else
                    kZoneDataList.Insert(iIndex, kZoneData);
            }
        }

        loadTextFile.Close();
    }

    void LoadStageTable()
    {
        string strTable_Path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "StageTable.tsv";
        FileInfo PointInfo = new FileInfo(strTable_Path);

        if (PointInfo.Exists == false)
            return;

        StreamReader loadTextFile = new StreamReader(strTable_Path, Encoding.UTF8);

        string value = loadTextFile.ReadToEnd();
        value = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(value, Encoding.UTF8, true);

        string[] lines = Regex.Split(value, "\n");

        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i].Trim().Length == 0)
                continue;
            
            string[] textArray = Regex.Split(lines[i], "\t");

            AfStageData kStageData = new AfStageData();
            // Columns: index, zone index, previous stage, next stage, name key, stamina,
            // difficulty, battle count, resource id.
            kStageData.m_iIndex = int.Parse(textArray[0]);
            kStageData.m_iZoneIndex = int.Parse(textArray[1]);
            kStageData.m_iPrevIndex = int.Parse(textArray[2]);
            kStageData.m_iNextIndex = int.Parse(textArray[3]);

            int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
            kStageData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, textArray[4]);

            kStageData.m_iUseStamina = int.Parse(textArray[5]);
            kStageData.m_iDifficulty = int.Parse(textArray[6]);
            kStageData.m_iBattleCount = int.Parse(textArray[7]);
            int iResourceID = int.Parse(textArray[8]);
            kStageData.m_iResourceID = iResourceID;

            List<AfStageData> kStageDataList = null;
            if (m_kStageListMap.ContainsKey(kStageData.m_iZoneIndex) == true)
            {
                kStageDataList = m_kStageListMap[kStageData.m_iZoneIndex];
            }
            else
            {
                kStageDataList = new List<AfStageData>();
                m_kStageListMap.Add(kStageData.m_iZoneIndex, kStageDataList);
            }

            if (kStageDataList.Count == 0)
            {
                kStageDataList.Add(kStageData);
            }
            else
            {
                // Same ascending insert as zones, so GetStageList(zone)[0] is the lowest stage
                // index in that zone.
                int iIndex = -1;
                for (int j = 0; j < kStageDataList.Count; ++j)
                {
                    if (kStageData.m_iIndex < kStageDataList[j].m_iIndex)
                    {
                        iIndex = j;
                        break;
                    }
                }

                if (iIndex < 0)
                    kStageDataList.Add(kStageData);
                else
                    kStageDataList.Insert(iIndex, kStageData);
            }
        }

        loadTextFile.Close();
    }

    void LoadStageResourceTable()
    {
        string strTable_Path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "StageResourceTable.tsv";
        FileInfo PointInfo = new FileInfo(strTable_Path);

        if (PointInfo.Exists == false)
            return;

        StreamReader loadTextFile = new StreamReader(strTable_Path, Encoding.UTF8);

        string value = loadTextFile.ReadToEnd();
        value = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(value, Encoding.UTF8, true);

        string[] lines = Regex.Split(value, "\n");

        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i].Trim().Length == 0)
                continue;

            string[] textArray = Regex.Split(lines[i], "\t");

            AfStageResourceData kStageResourceData = new AfStageResourceData();
            kStageResourceData.m_iIndex = int.Parse(textArray[0]);
            kStageResourceData.m_kFilename = textArray[1];
            kStageResourceData.m_kEffectFilename = textArray[2];
            kStageResourceData.m_kMoveEffectFilename = textArray[3];
            kStageResourceData.m_iBGM = int.Parse(textArray[4]);
            kStageResourceData.m_iFogMode = int.Parse(textArray[5]);
            // Fog columns 6 to 12 are read only when the fog mode is non-zero, so rows without fog
            // may omit them.
            if (kStageResourceData.m_iFogMode != 0)
            {
                // Colour channels are written as 0-255 and scaled to Unity's 0-1 range; for
                // example, 128 becomes about 0.502.
                kStageResourceData.m_kFogColor = new Color(float.Parse(textArray[6]) / 255.0f, float.Parse(textArray[7]) / 255.0f, float.Parse(textArray[8]) / 255.0f, float.Parse(textArray[9]) / 255.0f);
                kStageResourceData.m_fFogDensity = float.Parse(textArray[10], CultureInfo.InvariantCulture);
                kStageResourceData.m_fFogStart = float.Parse(textArray[11], CultureInfo.InvariantCulture);
                kStageResourceData.m_fFogEnd = float.Parse(textArray[12], CultureInfo.InvariantCulture);
            }
            
            m_kStageResourceMap.Add(kStageResourceData.m_iIndex, kStageResourceData);
        }

        loadTextFile.Close();
    }

    public void AllCloseMultiZone()
    {
        // Sets every zone listed under world key 300000 to Locked; no stage statuses change.
        List<AfZoneData> kZoneDataList = GetZoneList(300000);

        for (int i = 0; i < kZoneDataList.Count; ++i)
            kZoneDataList[i].m_iType = (int)eDungeonStatus.Locked;
    }

    /// <summary>
    /// Linear search of the sorted world list; returns null when no world has that index.
    /// </summary>
    public AfWorldData GetWorldData(int a_iWorldIndex)
    {
        AfWorldData kData = null;

        for (int i = 0; i < m_kWorldDataList.Count; ++i)
        {
            if (m_kWorldDataList[i].m_iIndex == a_iWorldIndex)
            {
                kData = m_kWorldDataList[i];
                break;
            }
        }

        return kData;
    }

    /// <summary>
    /// Scans every world's zone list, because zones are keyed by world and not by zone index;
    /// returns the first match or null.
    /// </summary>
    public AfZoneData GetZoneData(int a_iZoneIndex)
    {
        AfZoneData kData = null;

        foreach (KeyValuePair<int, List<AfZoneData>> pair in m_kZoneListMap)
        {
            bool bFind = false;
            List<AfZoneData> kZoneDataList = pair.Value;
            for (int i = 0; i < kZoneDataList.Count; ++i)
            {
                if (a_iZoneIndex == kZoneDataList[i].m_iIndex)
                {
                    kData = kZoneDataList[i];
                    bFind = true;
                    break;
                }
            }

            if (bFind)
                break;
        }

        return kData;
    }

    /// <summary>
    /// Returns the stored list rather than a copy, or null when the world has no zones.
    /// </summary>
    public List<AfZoneData> GetZoneList(int a_iWorldIndex)
    {
        List<AfZoneData> kZoneDataList = null;

        if (m_kZoneListMap.ContainsKey(a_iWorldIndex) == true)
        {
            kZoneDataList = m_kZoneListMap[a_iWorldIndex];
        }

        return kZoneDataList;
    }

    /// <summary>
    /// Scans every zone's stage list for the index; returns the first match or null.
    /// </summary>
    public AfStageData GetStageData(int a_iStageIndex)
    {
        AfStageData kData = null;

        foreach (KeyValuePair<int, List<AfStageData>> pair in m_kStageListMap)
        {
            bool bFind = false;
            List<AfStageData> kStageDataList = pair.Value;
            for (int i = 0; i < kStageDataList.Count; ++i)
            {
                if (a_iStageIndex == kStageDataList[i].m_iIndex)
                {
                    kData = kStageDataList[i];
                    bFind = true;
                    break;
                }
            }

            if (bFind)
                break;
        }

        return kData;
    }

    public AfStageResourceData GetStageResourceInfo(int id)
    {
        AfStageResourceData saveData = null;

        if (m_kStageResourceMap.TryGetValue(id, out saveData) == true)
            return saveData;

        return null;
    }

    /// <summary>
    /// Returns null, not an empty list, when the zone has no stages.
    /// </summary>
    public List<AfStageData> GetStageList(int a_iZoneIndex)
    {
        List<AfStageData> kStageDataList = null;

        if (m_kStageListMap.ContainsKey(a_iZoneIndex) == true)
        {
            kStageDataList = m_kStageListMap[a_iZoneIndex];
        }

        return kStageDataList;
    }

    /// <summary>
    /// Applies a stage result. With a_bClear false the stage is simply set to New or Clear. With
    /// a_bClear true the next stage is opened, or the first stage of the next zone, or the stage
    /// itself is marked Finish at the end of a chain. A stage that is already Finish is left alone,
    /// and then zones and worlds are not re-derived either.
    /// </summary>
    public void UpdataClearStage(int a_iStageIndex, bool a_bClear, bool a_bNew)
    {
        AfStageData kStageData = GetStageData(a_iStageIndex);
        if (kStageData == null)
            return;

        if (kStageData.m_iType == (int)eDungeonStatus.Finish)
            return;

        int iStageIndex = a_iStageIndex;

        if (a_bClear)
        {
            // This stage ends its zone's stage chain, so progress may continue into the next zone.
            if (kStageData.m_iNextIndex == 0)
            {
                AfZoneData kZoneData = GetZoneData(kStageData.m_iZoneIndex);
                if (kZoneData.m_iWorlIndex == (int)eWorld.eMultiWorld)
                {
                    if (kZoneData.m_iNextIndex != 0)
                    {
                        // Opens the lowest-indexed stage of the next zone as New; UpdataStageData
                        // then walks back from it to mark earlier stages and zones Finish.
                        List<AfStageData> kStageDataList = GetStageList(kZoneData.m_iNextIndex);
                        iStageIndex = kStageDataList[0].m_iIndex;
                        UpdataStageData(iStageIndex, false, true);
                    }
                    else
                    {
                        UpdataStageData(iStageIndex, true, false);
                    }
                }
                else
                {
                    // Outside the multi world, the next zone opens only once every other stage in
                    // this zone is Finish; the stage just cleared is skipped because its status
                    // has not yet been written.
                    List<AfStageData> kStageDataList = GetStageList(kStageData.m_iZoneIndex);
                    bool bClearAll = true;
                    
                    for (int i = 0; i < kStageDataList.Count; ++i)
                    {
                        if (kStageDataList[i].m_iIndex == iStageIndex)
                            continue;

                        if (kStageDataList[i].m_iType != (int)eDungeonStatus.Finish)
                        {
                            bClearAll = false;
                            break;
                        }
                    }
                    
                    if (bClearAll)
                    {
                        if (kZoneData.m_iNextIndex == 0)
                        {
                            UpdataStageData(iStageIndex, true, false);
                        }
                        else
                        {
                            List<AfStageData> kNextStageDataList = GetStageList(kZoneData.m_iNextIndex);
                            iStageIndex = kNextStageDataList[0].m_iIndex;
                            UpdataStageData(iStageIndex, false, true);
                        }
                    }
                    else
                    {
                        UpdataStageData(iStageIndex, true, false);    
                    }
                }
            }
            else
            {
                // Marks the next stage New; UpdataStageData then walks back along prev links in
                // the same zone, marking this stage and the ones before it Finish.
                UpdataStageData(kStageData.m_iNextIndex, false, true);
            }
        }
        else
        {
            UpdataStageData(iStageIndex, a_bClear, a_bNew);
        }

        UpdataZoneData();
        UpdataWorldData();
    }

    /// <summary>
    /// Sets one stage from the flags, then marks its predecessors Finish. For stages 101→102→103 in
    /// one zone, calling with 103 as New leaves 103 New and makes 102 and 101 Finish. Stage 101 has
    /// prev 0, so the previous zones are then finished as well. A predecessor in another zone stops
    /// the walk.
    /// </summary>
    void UpdataStageData(int a_iStageIndex, bool a_bClear, bool a_bNew)
    {
        AfStageData kStageData = GetStageData(a_iStageIndex);

        if (kStageData == null)
            return;

        kStageData.m_iType = GetDungeonType(a_bClear, a_bNew);

        if (kStageData.m_iPrevIndex == 0)
        {
            UpdataZoneToStageData(kStageData.m_iZoneIndex, true, false);
        }
        else
        {
            AfStageData kPrevStageData = GetStageData(kStageData.m_iPrevIndex);
            if (kPrevStageData.m_iZoneIndex == kStageData.m_iZoneIndex)
            {
                UpdataStageData(kStageData.m_iPrevIndex, true, false);
            }
        }
    }

    /// <summary>
    /// Marks the zone before a_iZoneIndex and all of its stages Finish, then repeats from that
    /// zone. For zones 1→2→3 called with 3, zones 2 and then 1 become Finish, and the walk ends
    /// when zone 1's previous zone, 0, is not found.
    /// </summary>
    void UpdataZoneToStageData(int a_iZoneIndex, bool a_bClear, bool a_bNew)
    {
        AfZoneData kZoneData = GetZoneData(a_iZoneIndex);

        if (kZoneData == null)
            return;

        AfZoneData kPrevZoneData = GetZoneData(kZoneData.m_iPrevIndex);
        if (kPrevZoneData == null)
            return;

        List<AfStageData> kStageDataList = GetStageList(kZoneData.m_iPrevIndex);

        if (kStageDataList == null)
            return;

        kPrevZoneData.m_iType = GetDungeonType(true, false);

        for (int i = 0; i < kStageDataList.Count; ++i)
        {
            AfStageData kStageData = kStageDataList[i];
            kStageData.m_iType = GetDungeonType(true, false);
        }

        // Recurses on the previous zone, which finishes the zone before it; this continues until a
        // lookup returns null.
        if (0 < kZoneData.m_iPrevIndex)
        {
            UpdataZoneToStageData(kZoneData.m_iPrevIndex, true, false);
        }
    }

    /// <summary>
    /// A stage whose predecessor lies in another zone goes from Locked to New once that predecessor
    /// is Finished.
    /// </summary>
    public void UpdataPrevClearStage()
    {
        for (int i = 0; i < m_kWorldDataList.Count; ++i)
        {
            // The multi world is skipped; its zone-to-zone opening happens in UpdataClearStage.
            if (m_kWorldDataList[i].m_iIndex == (int)eWorld.eMultiWorld)
                continue;

            List<AfZoneData> kZoneDataList = GetZoneList(m_kWorldDataList[i].m_iIndex);
            
            for (int j = 0; j < kZoneDataList.Count; ++j)
            {
                List<AfStageData> kStageDataList = GetStageList(kZoneDataList[j].m_iIndex);
                
                for (int k = 0; k < kStageDataList.Count; ++k)
                {
                    AfStageData kStageData = GetStageData(kStageDataList[k].m_iIndex);

                    if (kStageData.m_iPrevIndex == 0)
                        continue;

                    AfStageData kPrevStageData = GetStageData(kStageData.m_iPrevIndex);

                    // Only the stage that starts a zone's chain from another zone's stage is
                    // checked; predecessors in the same zone are handled by UpdataStageData.
                    if (kStageData.m_iZoneIndex == kPrevStageData.m_iZoneIndex)
                        continue;

                    if (kStageData.m_iType != (int)eDungeonStatus.Locked)
                        continue;

                    if (kPrevStageData.m_iType != (int)eDungeonStatus.Finish)
                        kStageData.m_iType = (int)eDungeonStatus.Locked;
                    else
                        kStageData.m_iType = (int)eDungeonStatus.New;
                }
            }
        }
    }

    /// <summary>
    /// A Clear zone drops back to Locked until its previous zone is Finished, then is re-derived from
    /// its stages.
    /// </summary>
    public void UpdataPrevClearZone()
    {
        for (int i = 0; i < m_kWorldDataList.Count; ++i)
        {
            if (m_kWorldDataList[i].m_iIndex == (int)eWorld.eMultiWorld)
                continue;

            List<AfZoneData> kZoneDataList = GetZoneList(m_kWorldDataList[i].m_iIndex);

            for (int j = 0; j < kZoneDataList.Count; ++j)
            {
                AfZoneData kZoneData = GetZoneData(kZoneDataList[j].m_iIndex);

                if (kZoneData.m_iPrevIndex == 0)
                    continue;

                // Only zones currently Clear are rechecked; New, Finish and Locked zones are left
                // as they are.
                if (kZoneData.m_iType != (int)eDungeonStatus.Clear)
                    continue;

                AfZoneData kPrevZoneData = GetZoneData(kZoneData.m_iPrevIndex);

                if (kPrevZoneData.m_iType != (int)eDungeonStatus.Finish)
                    kZoneData.m_iType = (int)eDungeonStatus.Locked;
                else
                    UpdataEventZoneDungeonType(kZoneDataList[j].m_iIndex);
            }
        }
    }

    /// <summary>
    /// For each world with zones, a New zone makes the world New, all zones Finish makes it Finish,
    /// and anything else gives Clear. For example, [Finish, Locked] counts 1 of 2 and gives Clear.
    /// The world must exist in the world list or GetWorldData returns null.
    /// </summary>
    void UpdataWorldData()
    {
        foreach (KeyValuePair<int, List<AfZoneData>> pair in m_kZoneListMap)
        {
            int iCount = 0;
            bool bEnterZone = false;
            List<AfZoneData> kZoneDataList = pair.Value;
            for (int i = 0; i < kZoneDataList.Count; ++i)
            {
                AfZoneData kZoneData = kZoneDataList[i];

                if (kZoneData.m_iType == (int)eDungeonStatus.New)
                {
                    bEnterZone = true;
                    break;
                }
                else if (kZoneData.m_iType == (int)eDungeonStatus.Finish)
                {
                    ++iCount;
                }                
            }

            bool bClear = false;
            if (iCount == kZoneDataList.Count)
                bClear = true;

            AfWorldData kWorldData = GetWorldData(pair.Key);
            kWorldData.m_iType = GetDungeonType(bClear, bEnterZone);
        }
    }

    void UpdataZoneData()
    {
        // Runs once per zone that has stages; zones with no stage rows keep whatever type they
        // already had.
        foreach (KeyValuePair<int, List<AfStageData>> pair in m_kStageListMap)
        {
            int iCount = 0;
            int iLockedCount = 0;
            bool bEnterStage = false;
            List<AfStageData> kStageDataList = pair.Value;
            for (int i = 0; i < kStageDataList.Count; ++i)
            {
                AfStageData kStageData = kStageDataList[i];
                // Breaking at the first New stops counting, so iCount cannot reach the list size
                // and the zone comes out New. For example, [Finish, New, Locked] gives New, and
                // [Finish, Locked] gives Clear.
                if (kStageData.m_iType == (int)eDungeonStatus.New)
                {
                    bEnterStage = true;
                    break;
                }
                else if (kStageData.m_iType == (int)eDungeonStatus.Finish)
                {
                    ++iCount;
                }
                else if (kStageData.m_iType == (int)eDungeonStatus.Locked)
                {
                    ++iLockedCount;
                }
            }

            // An empty stage list counts as all Finished and all Locked; the Locked test runs first.
            bool bClear = false;
            if (iCount == kStageDataList.Count)
                bClear = true;

            bool bAllLocked = false;
            if (iLockedCount == kStageDataList.Count)
                bAllLocked = true;

            AfZoneData kZoneData = GetZoneData(pair.Key);

            // A zone whose stages are all untouched stays Locked rather than Clear.
            if (bAllLocked)
            {
                kZoneData.m_iType = (int)eDungeonStatus.Locked;
            }
            else
            {
                kZoneData.m_iType = GetDungeonType(bClear, bEnterStage);
            }
        }
    }

    /// <summary>
    /// Locks every zone of the event world; nothing happens when that world has no zones.
    /// </summary>
    public void AllCloseEventZone()
    {
        if (m_kZoneListMap.ContainsKey((int)eWorld.eEventWorld) == false)
            return;

        List<AfZoneData> kZoneDataList = m_kZoneListMap[(int)eWorld.eEventWorld];
        for (int i = 0; i < kZoneDataList.Count; ++i)
        {
            AfZoneData kZoneData = kZoneDataList[i];
            kZoneData.m_iType = (int)eDungeonStatus.Locked;
        }
    }

    /// <summary>
    /// Sets a zone's status from its stages, but only when its previous zone, judged from that
    /// zone's own stages rather than its stored type, is Finish; otherwise the zone is Locked. A
    /// zone with no previous zone is derived directly, and a zone with no stage rows is left
    /// unchanged.
    /// </summary>
    public void UpdataEventZoneDungeonType(int a_iZoneIndex)
    {
        if (m_kStageListMap.ContainsKey(a_iZoneIndex) == false)
            return;

        AfZoneData kZoneData = GetZoneData(a_iZoneIndex);

        if (kZoneData == null)
            return;

        if (0 < kZoneData.m_iPrevIndex)
        {
            AfZoneData kPrevZoneData = GetZoneData(kZoneData.m_iPrevIndex);
            if (kPrevZoneData == null)
                return;

            int iPreDungeonType = GetZoneType(kPrevZoneData);
            if (iPreDungeonType == (int)eDungeonStatus.Finish)
            {
                kZoneData.m_iType = GetZoneType(kZoneData);
            }
            else
            {
                kZoneData.m_iType = (int)eDungeonStatus.Locked;
            }
        }
        else
        {
            kZoneData.m_iType = GetZoneType(kZoneData);
        }
    }

    /// <summary>
    /// Stage-derived zone status: New or Clear from the first such stage, Finish when all are
    /// Finished, Clear when some are, otherwise Locked.
    /// </summary>
    int GetZoneType(AfZoneData a_kZoneData)
    {
        // The indexer throws KeyNotFoundException when the zone has no stage rows; callers check
        // m_kStageListMap first.
        List<AfStageData> kStageDataList = m_kStageListMap[a_kZoneData.m_iIndex];
        int iFinishCount = 0;
        int iLockedCount = 0;
        int iType = (int)eDungeonStatus.Locked;
        for (int i = 0; i < kStageDataList.Count; ++i)
        {
            AfStageData kStageData = kStageDataList[i];
            if (kStageData.m_iType == (int)eDungeonStatus.New)
            {
                iType = (int)eDungeonStatus.New;
                break;
            }
            else if (kStageData.m_iType == (int)eDungeonStatus.Clear)
            {
                iType = (int)eDungeonStatus.Clear;
                break;
            }
            else if (kStageData.m_iType == (int)eDungeonStatus.Finish)
            {
                ++iFinishCount;
            }
            else if (kStageData.m_iType == (int)eDungeonStatus.Locked)
            {
                ++iLockedCount;
            }
        }

        // The finish count overrides whatever the loop picked. [Finish, New] breaks at New with
        // one Finish counted, then ends as Clear. An empty list matches 0 == 0 and gives Finish.
        if (kStageDataList.Count == iFinishCount)
            iType = (int)eDungeonStatus.Finish;
        else if (0 < iFinishCount)
            iType = (int)eDungeonStatus.Clear;

        return iType;
    }

    /// <summary>
    /// The clear flag wins over the new flag: (true, any) gives Finish, (false, true) gives New,
    /// and (false, false) gives Clear.
    /// </summary>
    int GetDungeonType(bool a_bClear, bool a_bNew)
    {
        if (a_bClear)
            return (int)eDungeonStatus.Finish;

        if (a_bNew)
            return (int)eDungeonStatus.New;

        return (int)eDungeonStatus.Clear;
    }
}
