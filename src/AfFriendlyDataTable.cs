/*
 * Holds per-pet friendliness data: the experience needed for each of four levels, the speed and
 * damage multipliers each level grants, the experience at which a pet counts as mastered, and a
 * reward index. LoadTable reads an encoded tab-separated table into AfFriendlyData records keyed
 * by pet index. It links each level's nextExp to the following level's requireExp, so a level
 * covers a half-open range of experience. The string, integer, ratio and progress helpers all
 * resolve the current level through GetIncreaseStatus and then format or scale it, while IsMaster
 * compares against MaxExp only.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System.Globalization;

public class AfFriendlyData
{
    /// <summary>
    /// One friendliness level. Its range runs from requireExp up to but not including nextExp, and
    /// the three multipliers are stored as fractions of the table's percentage values.
    /// </summary>
    public class IncreaseStatus
    {
        public FriendlyLevel level = FriendlyLevel.Level1;
        public int requireExp = 0;
        public int nextExp = 0;

        public float runSpeed = 1f;
        public float rotSpeed = 1f;

        public float dps = 1f;
    }

    public Dictionary<FriendlyLevel, IncreaseStatus> increaseStatus = new Dictionary<FriendlyLevel, IncreaseStatus>();

    public int MaxExp = 0;

    public int RewardIndex = 0;

    public AfFriendlyData()
    {
        
    }


    /// <summary>
    /// Scans the levels keyed by enum values 1 to 4 and returns the first whose range holds exp.
    /// Example with requireExp 0, 100, 300 and 600: exp 150 passes 100 &lt; 150 &lt; 300 and gives
    /// the second level. Exp 600 gives the last level, whose nextExp is int.MaxValue, and a
    /// negative exp gives null.
    /// </summary>
    public IncreaseStatus GetIncreaseStatus(int exp)
    {

        IncreaseStatus value = null;

        for(int i = 1; i <= 4; i++)
        {

            if(increaseStatus.TryGetValue((FriendlyLevel)i, out value))
            {
                // The equality test makes the lower bound inclusive; the range test alone would
                // skip an exp equal to requireExp.
                if(value.requireExp == exp || ((value.requireExp < exp) && (exp < value.nextExp)))
                {
                    return value;
                }
            }
        }


        return null;
    }

}

public class AfFriendlyDataTable
{
    /// <summary>
    /// Keyed by pet index; only the first row for each index is kept.
    /// </summary>
    private Dictionary<int, AfFriendlyData> m_kFriendlyMap = new Dictionary<int, AfFriendlyData>();

    public AfFriendlyDataTable()
    {

    }

    public void LoadTable()
    {
        string kPath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "FriendlyTable.tsv";
        FileInfo kFileInfo = new FileInfo(kPath);

        if(false == kFileInfo.Exists)
        {
            return;
        }

        StreamReader kStreamReader = new StreamReader(kPath, Encoding.UTF8);
        string text = kStreamReader.ReadToEnd();

        text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);

        string[] splitText = Regex.Split(text, "\n");
        int iSplitLength = splitText.Length;

        for(int i = 0; i < iSplitLength; ++i)
        {
            if(splitText[i].Trim().Length == 0)
            {
                continue;
            }

            string[] splitText2 = Regex.Split(splitText[i], "\t");

            // Column 0 is the pet index; a repeated index is ignored rather than overwriting the
            // earlier row.
            int petIndex = int.Parse(splitText2[0]);

            if(m_kFriendlyMap.ContainsKey(petIndex))
            {
                continue;
            }

            AfFriendlyData data = new AfFriendlyData();

            // Columns 1 and 2 are max experience and reward index. Columns 3 to 18 are four groups
            // of four: required exp, run speed, rotation speed and damage.
            data.MaxExp = int.Parse(splitText2[1]);
            data.RewardIndex = int.Parse(splitText2[2]);

            // Levels go into the dictionary before their fields are set; this works because the
            // dictionary holds the same objects that are filled below.
            AfFriendlyData.IncreaseStatus level1 = new AfFriendlyData.IncreaseStatus();
            data.increaseStatus.Add(FriendlyLevel.Level1, level1);

            AfFriendlyData.IncreaseStatus level2 = new AfFriendlyData.IncreaseStatus();
            data.increaseStatus.Add(FriendlyLevel.Level2, level2);

            AfFriendlyData.IncreaseStatus level3 = new AfFriendlyData.IncreaseStatus();
            data.increaseStatus.Add(FriendlyLevel.Level3, level3);

            AfFriendlyData.IncreaseStatus level4 = new AfFriendlyData.IncreaseStatus();
            data.increaseStatus.Add(FriendlyLevel.MaxLevel, level4);

            level1.level = FriendlyLevel.Level1;
            level1.requireExp = int.Parse(splitText2[3]);
            // Percent values become multipliers, so a cell of 120 gives 1.2. InvariantCulture
            // keeps the dot as the decimal separator whatever the device locale.
            level1.runSpeed = float.Parse(splitText2[4], CultureInfo.InvariantCulture)*0.01f;
            level1.rotSpeed = float.Parse(splitText2[5], CultureInfo.InvariantCulture)*0.01f;
            level1.dps = float.Parse(splitText2[6], CultureInfo.InvariantCulture)*0.01f;

            level2.level = FriendlyLevel.Level2;
            level2.requireExp = int.Parse(splitText2[7]);
            level2.runSpeed = float.Parse(splitText2[8], CultureInfo.InvariantCulture)*0.01f;
            level2.rotSpeed = float.Parse(splitText2[9], CultureInfo.InvariantCulture)*0.01f;
            level2.dps = float.Parse(splitText2[10], CultureInfo.InvariantCulture)*0.01f;

            level3.level = FriendlyLevel.Level3;
            level3.requireExp = int.Parse(splitText2[11]);
            level3.runSpeed = float.Parse(splitText2[12], CultureInfo.InvariantCulture)*0.01f;
            level3.rotSpeed = float.Parse(splitText2[13], CultureInfo.InvariantCulture)*0.01f;
            level3.dps = float.Parse(splitText2[14], CultureInfo.InvariantCulture)*0.01f;


            level4.level = FriendlyLevel.MaxLevel;
            level4.requireExp = int.Parse(splitText2[15]);
            level4.runSpeed = float.Parse(splitText2[16], CultureInfo.InvariantCulture)*0.01f;
            level4.rotSpeed = float.Parse(splitText2[17], CultureInfo.InvariantCulture)*0.01f;
            level4.dps = float.Parse(splitText2[18], CultureInfo.InvariantCulture)*0.01f;


            // Each level ends where the next begins. The last level is open-ended, so any exp at
            // or above its requireExp stays at the top level.
            level1.nextExp = level2.requireExp;
            level2.nextExp = level3.requireExp;
            level3.nextExp = level4.requireExp;
            level4.nextExp = int.MaxValue;

            m_kFriendlyMap.Add(petIndex, data);
        }
        kStreamReader.Close();
    }

    /// <summary>
    /// Returns null for a pet index that has no row.
    /// </summary>
    public AfFriendlyData GetFriendlyData(int a_iIndex)
    {
        AfFriendlyData data;
        if (m_kFriendlyMap.TryGetValue(a_iIndex, out data))
        {
            return data;
        }
        return null;
    }

    public AfFriendlyData.IncreaseStatus GetIncreaseStatus(int id, int exp)
    {
        AfFriendlyData data = GetFriendlyData(id);
        if(data != null)
        {
            return data.GetIncreaseStatus(exp);
        }
        return null;
    }


    /// <summary>
    /// PetIndex와 exp값을 이용하여 친밀도 값을 문자열로 리턴합니다.
    /// </summary>
    /// <param name="a_iIndex"></param>
    /// <param name="a_iExp"></param>
    /// <returns></returns>
    public string GetFriendlyLvToString(int a_iIndex, int a_iExp)
    {
        // The level label starts from an output word, and the level number or Max is appended;
        // when no level matches, only the label is returned.
        string strLevel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19); //값 = 단계 : Stage Output word table ID 19

		AfFriendlyData.IncreaseStatus iLevel = GetIncreaseStatus(a_iIndex, a_iExp);
		
		if(iLevel != null)
		{
			if(iLevel.level == FriendlyLevel.Level1)
			{
				strLevel += "1";
			}
			else if(iLevel.level == FriendlyLevel.Level2)
			{
				strLevel += "2";
			}
			else if(iLevel.level == FriendlyLevel.Level3)
			{
				strLevel += "3";
			}
			else if(iLevel.level == FriendlyLevel.MaxLevel)
			{
				strLevel += "Max";
			}
		}		

		return strLevel;
    }

    /// <summary>
    /// PetIndex와 exp값을 이용하여 친밀도 값을 숫자로 리턴합니다.
    /// </summary>
    /// <param name="a_iIndex"></param>
    /// <param name="a_iExp"></param>
    /// <returns></returns>
    public int GetFriendlyLvToInt(int a_iIndex, int a_iExp)
    {
        int value = 0;

        AfFriendlyData.IncreaseStatus iLevel = GetIncreaseStatus(a_iIndex, a_iExp);

        if (iLevel != null)
        {
            // Returns the enum's underlying value, or 0 when the pet or its level is not found.
            value = (int)iLevel.level;
        }

        return value;
    }


    /// <summary>
    /// PetIndex와 exp값을 이용하여 친밀도 Gauge값을 리턴합니다.
    /// </summary>
    /// <param name="a_iIndex"></param>
    /// <param name="a_iExp"></param>
    /// <returns></returns>
    public float GetFriendlyExpToRatio(int a_iIndex, int a_iExp)
    {
        float value = 0f;

        AfFriendlyData.IncreaseStatus iLevel = GetIncreaseStatus(a_iIndex, a_iExp);

        //Level Max면 무조건 Ratio 1
        if (iLevel != null)
        {
            if (iLevel.level == FriendlyLevel.MaxLevel)
            {
                value = 1f;
            }
            else
            {
                // Progress within the current level: with requireExp 100, nextExp 300 and exp 150,
                // the ratio is (150 - 100) / (300 - 100) = 0.25.
                value = (float)(a_iExp - iLevel.requireExp) / (float)(iLevel.nextExp - iLevel.requireExp);
            }
        }
        return value;
    }



    /// <summary>
    /// PetIndex의 exp 참조값을 이용하여 다음 친밀도 Level과 현재 친밀도 Level과의 필요 exp차이를 문자열로 리턴합니다. 
    /// </summary>
    /// <param name="a_iIndex"></param>
    /// <param name="a_iExp"></param>
    /// <returns></returns>
    public string GetFriendlyExpToString(int a_iIndex, int a_iExp)
    {
        string value = string.Empty;
        
        //현재 expValue가 속한 친밀도 단계를 가져온다.        
        AfFriendlyData.IncreaseStatus iLevel = GetIncreaseStatus(a_iIndex, a_iExp);

        //필요한 값을 가져왔다면 .. Max인지 아닌지에 따라서 다른 문자열을 생성해서 보낸다.
        if (iLevel != null)
        {
            if (iLevel.level == FriendlyLevel.MaxLevel)
            {
                // At the top level the text shows the span from the third level's requireExp to
                // the last one's, as both numerator and denominator; with 300 and 600 this gives
                // "300 / 300".
                AfFriendlyData friendlyData = GetFriendlyData(a_iIndex);
                AfFriendlyData.IncreaseStatus Level3 = null;

                int friendlyLv = 3;

                if (friendlyData.increaseStatus.TryGetValue((FriendlyLevel)friendlyLv, out Level3))
                {
                    int iTermExp = iLevel.requireExp - Level3.requireExp;
                    value = string.Format("{0} / {1}", iTermExp.ToString(), iTermExp.ToString());                    
                }
            }
            else
            {
                // Below the top level the text is the exp gained within this level over the
                // level's width; with the numbers above it reads "50 / 200".
                value = string.Format("{0} / {1}", (a_iExp - iLevel.requireExp).ToString(), (iLevel.nextExp - iLevel.requireExp).ToString());
            }
        }


        return value;
    }

    public bool IsMaster(int a_iIndex, int a_iExp)
    {
        bool value = false;

        AfFriendlyData data = GetFriendlyData(a_iIndex);

        // Mastery uses MaxExp alone, apart from the level ranges, and an unknown pet is never a
        // master.
        if(data != null && data.MaxExp <= a_iExp)
        {
            value = true;
        }
        return value;
    }
}
