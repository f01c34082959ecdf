/*
 * Loads weapon and armor item definitions from two tab-separated table files into one dictionary
 * keyed by item index, then serves lookups and level-based stat scaling over it. Init must run
 * first. It reads the weapon table and then the armor table, and each loader follows the same
 * path: read the file, pass the text through the utility's conversion, split it into lines and
 * tab-separated cells, and map the cells to AfItemData fields through a column enum. Both tables
 * fill the same map, so an index may appear only once across the two files.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// 스킬 정보
/// </summary>
public class AfItemSkillInfo : System.ICloneable
{
	/// <summary>
	/// One skill slot on an item. The table loaders fill only iIndex, so level, exp and remaining
	/// exp keep their initial values of 1, 0 and 0.
	/// </summary>
	public ObscuredInt iIndex = 0;			// 인덱스
	public ObscuredInt iLv = 1;				// 레벨
	public ObscuredInt iExp = 0;			// 경험치
	public ObscuredInt iRamainExp = 0;		// 남은 경험치

    /// <summary>
    /// AfItemData.Clone calls this for each skill, so a cloned item gets its own skill entries
    /// instead of sharing them.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

/// <summary>
/// 아이템 정보
/// </summary>
public class AfItemData : System.ICloneable
{
    /// <summary>
    /// Each of these is copied directly from its table cell. Armor rows never set the event or
    /// controller names, so those stay null for armor items.
    /// </summary>
    public string m_kIconName; //	아이콘 텍스쳐 이름
    public string m_kIconBgName; //	아이콘 배경 이름
    public string m_kObjectName; //	오브젝트 이름
    public string m_kEventName; //	이벤트이름
    public string m_kControllerName; //	컨트롤러 이름
    /// <summary>
    /// Both hues are parsed as integers. In the armor table a blank hue cell is skipped and leaves
    /// 0.
    /// </summary>
    public int m_iMainHue; //	메인 색상 값
    public int m_iMaskHue; //	마스크 색상 값
    public long m_lGuid; //	GUID
    public int m_iIndex; //	인덱스

    public string m_kName; //	이름
    public string m_kDesc; //	설명
    public int m_iType; //	아이템종류
    public int m_iEquipType; //	아이템장착부위
    /// <summary>
    /// Set only from the weapon table's last column by casting the parsed int. Armor items keep the
    /// enum's zero value.
    /// </summary>
    public WeaponHandType m_weaponHandType; //	사용손
    public int m_iGradeType; //	아이템등급
    public int m_iCost; //	가격
    public int m_iMaxExp; //	최대경험치
    /// <summary>
    /// SetItemLv clamps the requested level to this value and also passes it to the level scaling.
    /// </summary>
    public int m_iMaxLv; //	최대레벨
    /// <summary>
    /// SetItemLv multiplies this by the clamped level and stores the result in m_fFoodExp.
    /// </summary>
    public float m_fBaseFoodExp; //	경험치 소모품 기본 경험치
    public int m_iPercentSellCoin; //	판매획득코인 비율
    public int m_iBaseAniType; //	기본애니메이션 종류
    public int m_iExpType; //	경험치 획득 타입

    /// <summary>
    /// These hold level-1 and max-level endpoints. Weapons fill attack and run speed, armor fills
    /// hp and run speed, and the range a table lacks keeps its freshly constructed value. SetItemLv
    /// turns each range into the current stat at the item's level.
    /// </summary>
    public MinMaxValue m_svAttack = new MinMaxValue();
    public MinMaxValue m_svHp = new MinMaxValue();
    public MinMaxValue m_svRunSpeed = new MinMaxValue();

    public ObscuredFloat m_fMass = 0; //	무게
    public ObscuredFloat m_fAttackRange = 0; //	공격거리
    public MinMaxValue m_svStepRange = new MinMaxValue(); //	아이템 장착부위에 따른 스탭 거리
    /// <summary>
    /// A weapon row always adds attribute 1 and adds attribute 2 only when its cell is non-empty.
    /// The list therefore holds one or two entries for weapons and stays empty for armor.
    /// </summary>
    public List<int> m_iAttributeTypeList = new List<int>(); //	속성
    /// <summary>
    /// Stays white unless the weapon table supplies a color through the utility's GetColor.
    /// </summary>
    public UnityEngine.Color m_kSwordTrailColor = UnityEngine.Color.white; //	칼궤짝 색상
    public string m_kSwordTrailTexName; //	칼궤짝 텍스쳐 이름
    public bool m_bFavor; //	즐겨찾기
    
    /// <summary>
    /// 아이템 정보
    /// </summary>
    public List<sSTValue> sSpecialTermsList = new List<sSTValue>();

	/// <summary>
	/// Starts at 0 and only SetItemLv changes it in this code, so table entries remain at level 0
	/// until it is called.
	/// </summary>
	public ObscuredInt m_iLv = 0;			// 레벨
	public ObscuredInt m_iExp = 0;			// 경험치
	public ObscuredInt m_iRemainExp = 0;	// 남은 경험치
    public int m_iEvolveType = 2;           // 승급 타입
    /// <summary>
    /// Built from up to five skill columns. Clone replaces this list with copied entries.
    /// </summary>
    public List<AfItemSkillInfo> m_kSkillList = new List<AfItemSkillInfo>();	// 스킬 정보
	/// <summary>
	/// SetItemLv derives attack, hp and run speed from the MinMaxValue ranges. Critical and step
	/// range are instead copied straight from the table cells.
	/// </summary>
	public ObscuredInt m_iAttack = 0;		// 무기 데미지
	public ObscuredInt m_iCritcal = 0;		// 무기 크리티컬
	public ObscuredFloat m_fAttackVariate = 0;	// 무기 공격속도
	public ObscuredInt m_iHp = 0;			// 방어구 hp
	public ObscuredInt m_iRunSpeed = 0;		// 방어구 달리는 속도
	public ObscuredInt m_iStepRange = 0;	// 방어구 스텝 거리
	public ObscuredFloat m_fFoodExp = 0;	// 경험치 소모품이 보통 주는 경험치
    public int m_iAcquireTime;     // 획득한 시간

    public ObscuredInt m_iPlusAttack = 0;		// 무기 최종 데미지
	public ObscuredInt m_iPlusHp = 0;			// 방어구 최종 hp
	public ObscuredInt m_iPlusCritcal = 0;		// 무기 크리티컬

	public bool m_bNew = false;			// 신 아이템

    /// <summary>
    /// MemberwiseClone copies every field, so reference fields such as m_iAttributeTypeList and
    /// sSpecialTermsList stay shared with the source. Only the skill list is rebuilt from per-skill
    /// clones, which keeps a clone's skill level or exp changes out of the original.
    /// </summary>
    public object Clone()
    {
        var item = this.MemberwiseClone();
        var clone = (AfItemData)item;
        List<AfItemSkillInfo> cloneSkillList = new List<AfItemSkillInfo>();
        for (int a = 0; a < clone.m_kSkillList.Count; ++a)
        {
            AfItemSkillInfo cloneSkillInfo = (AfItemSkillInfo)clone.m_kSkillList[a].Clone();
            cloneSkillList.Add(cloneSkillInfo);
        }
        clone.m_kSkillList = cloneSkillList;
        return clone;
    }
}

/// <summary>
/// Holds every loaded item definition in one map. Call Init before any lookup, because the map
/// starts empty and only the loaders add to it.
/// </summary>
public class AfItemManager
{
    // WeaponItemTable.tsv 열 순서
    enum eWeaponItemColumn
    {
        WEAPONITEM_INDEX,
        WEAPONITEM_NAME,
        WEAPONITEM_DESC,
        WEAPONITEM_ITEM_TYPE,
        WEAPONITEM_GRADE_TYPE,
        WEAPONITEM_EQUIP_TYPE,
        WEAPONITEM_ICON_NAME,
        WEAPONITEM_ICON_BG_NAME,
        WEAPONITEM_OBJECT_NAME,
        WEAPONITEM_EVENT_NAME,
        WEAPONITEM_CONTROLLER_NAME,
        WEAPONITEM_MAIN_HUE,
        WEAPONITEM_MASK_HUE,
        WEAPONITEM_ANIMATION_TYPE,
        WEAPONITEM_TRAIL_COLOR,
        WEAPONITEM_TRAIL_TEXTURE,
        WEAPONITEM_COST,
        WEAPONITEM_MAX_LEVEL,
        WEAPONITEM_ATTRIBUTE1_TYPE,
        WEAPONITEM_ATTRIBUTE2_TYPE,
        WEAPONITEM_BASE_DAMAGE,
        WEAPONITEM_MAX_DAMAGE,
        WEAPONITEM_CRITICAL,
        WEAPONITEM_REGIONAL,
        WEAPONITEM_ATTACK_RANGE,
        WEAPONITEM_BASE_MOVE_SPEED,
        WEAPONITEM_MAX_MOVE_SPEED,
        WEAPONITEM_STEP_RANGE,
        WEAPONITEM_MASS,
        WEAPONITEM_FOOD_EXP,
        WEAPONITEM_PERCENT_SELL_COIN,
        WEAPONITEM_SPECIAL_TERMS1_TYPE,
        /// <summary>
        /// SPECIAL_TERMS1 is column 31, so skills occupy columns 31 to 35, exp type is 36 and hand
        /// type is 37. A weapon row therefore needs at least 38 cells, or indexing throws.
        /// </summary>
        WEAPONITEM_EXP_TYPE = WEAPONITEM_SPECIAL_TERMS1_TYPE + 5,	// 스킬 5열 다음
        WEAPONITEM_HANDYTYPE,
    }

    // ArmorItemTable.tsv 열 순서
    enum eDefenseItemColumn
    {
        /// <summary>
        /// Armor rows have no event, controller, animation, trail, attribute, damage or critical
        /// columns, so these indices differ from the weapon table's.
        /// </summary>
        DEFENSEITEM_INDEX,
        DEFENSEITEM_NAME,
        DEFENSEITEM_DESC,
        DEFENSEITEM_ITEM_TYPE,
        DEFENSEITEM_GRADE_TYPE,
        DEFENSEITEM_EQUIP_TYPE,
        DEFENSEITEM_ICON_NAME,
        DEFENSEITEM_ICON_BG_NAME,
        DEFENSEITEM_OBJECT_NAME,
        DEFENSEITEM_MAIN_HUE,
        DEFENSEITEM_MASK_HUE,
        DEFENSEITEM_COST,
        DEFENSEITEM_MAX_LEVEL,
        DEFENSEITEM_BASE_HP,
        DEFENSEITEM_MAX_HP,
        DEFENSEITEM_BASE_RUN_SPEED,
        DEFENSEITEM_MAX_RUN_SPEED,
        DEFENSEITEM_STEP_RANGE,
        DEFENSEITEM_MASS,
        DEFENSEITEM_FOOD_EXP,
        DEFENSEITEM_PERCENT_SELL_COIN,
        DEFENSEITEM_SPECIAL_TERMS1_TYPE,
        /// <summary>
        /// SPECIAL_TERMS1 is column 21, so skills sit in columns 21 to 25 and exp type in 26. An
        /// armor row needs at least 27 cells.
        /// </summary>
        DEFENSEITEM_EXP_TYPE = DEFENSEITEM_SPECIAL_TERMS1_TYPE + 5,	// 스킬 5열 다음
    }

    // 멤버 변수
    private Dictionary<int, AfItemData> m_kItemMap = new Dictionary<int, AfItemData>();                         // 아이템 정보

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        // Weapons go in first, so an armor row that reuses a weapon index is the one whose Add
        // throws. Calling Init again without clearing the map re-adds existing indices and throws
        // the same way.
        LoadWeaponItemTable();
        LoadDefenseItemTable();
    }

    /// <summary>
    /// 무기 아이템 테이블 로드
    /// </summary>
    private void LoadWeaponItemTable()
    {
        // WeaponItemTable.tsv 파일 읽기
        string kPath = string.Format("{0}WeaponItemTable.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath);
        // A missing file is not an error: the method returns and the map simply contains no
        // weapons.
        FileInfo kFile = new FileInfo(kPath);
        if (kFile.Exists == false)
        {
            return;
        }

        StreamReader kStream = new StreamReader(kPath, Encoding.UTF8);
        string kData = kStream.ReadToEnd();

        // Rows are parsed from the converted text, not from the raw file contents.
        kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(kData, Encoding.UTF8, true);

        // Splitting on "\n" alone leaves any "\r" on the last field of each line, and a trailing
        // newline yields a final empty line, which is skipped.
        string[] kIndex = Regex.Split(kData, "\n");

        for (int j = 0; j < kIndex.Length; ++j)
        {
            // Lines holding only whitespace, including a lone carriage return, are skipped. Every
            // other line is treated as a data row, so a line whose index cell is not an integer
            // makes int.Parse throw.
            if (kIndex[j].Trim().Length == 0)
            {
                continue;
            }

            // Splitting on a tab keeps empty cells, so column positions stay fixed when optional
            // cells are blank. The last cell may carry a trailing carriage return, which
            // int.Parse's default style accepts as trailing whitespace.
            string[] kValue = Regex.Split(kIndex[j], "\t");

            // The country type is passed, together with the cell text, to the word and string
            // lookups that produce the stored name and description.
            int iLocalText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;

            AfItemData kItemData = new AfItemData();

            // 인덱스
            kItemData.m_iIndex = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_INDEX]);

            //	이름
            kItemData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iLocalText, kValue[(int)eWeaponItemColumn.WEAPONITEM_NAME]);

            //	설명
            kItemData.m_kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iLocalText, kValue[(int)eWeaponItemColumn.WEAPONITEM_DESC]); ;

            //	아이템종류
            kItemData.m_iType = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_ITEM_TYPE]);

            //	아이템등급
            kItemData.m_iGradeType = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_GRADE_TYPE]);

            //	아이템장착부위
            kItemData.m_iEquipType = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_EQUIP_TYPE]);

            //	아이콘 텍스쳐 이름
            kItemData.m_kIconName = kValue[(int)eWeaponItemColumn.WEAPONITEM_ICON_NAME];

            //	아이콘 배경 이름
            kItemData.m_kIconBgName = kValue[(int)eWeaponItemColumn.WEAPONITEM_ICON_BG_NAME];

            //	오브젝트 이름
            kItemData.m_kObjectName = kValue[(int)eWeaponItemColumn.WEAPONITEM_OBJECT_NAME];
			
            //	이벤트이름
            kItemData.m_kEventName = kValue[(int)eWeaponItemColumn.WEAPONITEM_EVENT_NAME];
			
            //	컨트롤러 이름
            kItemData.m_kControllerName = kValue[(int)eWeaponItemColumn.WEAPONITEM_CONTROLLER_NAME];
			
            //	메인 색상 값
            kItemData.m_iMainHue = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_MAIN_HUE]);
			
            //	마스크 색상 값
            kItemData.m_iMaskHue = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_MASK_HUE]);
			
            //	기본애니메이션 종류
            kItemData.m_iBaseAniType = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_ANIMATION_TYPE]);
			
            //	칼궤짝 색상
            kItemData.m_kSwordTrailColor = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetColor(kValue[(int)eWeaponItemColumn.WEAPONITEM_TRAIL_COLOR]);
			
            //	칼궤짝 텍스쳐 이름
            kItemData.m_kSwordTrailTexName = kValue[(int)eWeaponItemColumn.WEAPONITEM_TRAIL_TEXTURE];
			
            //	가격
            kItemData.m_iCost = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_COST]);
			
            //	최대레벨
            kItemData.m_iMaxLv = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_MAX_LEVEL]);
			
            //	속성
            kItemData.m_iAttributeTypeList.Add(int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_ATTRIBUTE1_TYPE]));
            // Attribute 1 is required. Attribute 2 is parsed only when its cell is non-empty, so a
            // blank cell does not reach int.Parse.
            if (kValue[(int)eWeaponItemColumn.WEAPONITEM_ATTRIBUTE2_TYPE].Length > 0)
                kItemData.m_iAttributeTypeList.Add(int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_ATTRIBUTE2_TYPE]));

            //	레벨1 공격력
            kItemData.m_svAttack.m_iBase = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_BASE_DAMAGE]);
			
            //	최대레벨 공격력
            kItemData.m_svAttack.m_iMax = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_MAX_DAMAGE]);
			
            //	공격력 치명타확률
            kItemData.m_iCritcal = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_CRITICAL]);
			
            //	무기 공격 속도
            kItemData.m_fAttackVariate = float.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_REGIONAL], CultureInfo.InvariantCulture);
			
            //	아이템 장착부위에 따른 기본 스텝 거리(공격거리)
            kItemData.m_fAttackRange = float.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_ATTACK_RANGE], CultureInfo.InvariantCulture);
			
            //	이동속도 레벨1
            kItemData.m_svRunSpeed.m_iBase = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_BASE_MOVE_SPEED]);
			
            //	이동속도 최대레벨
            kItemData.m_svRunSpeed.m_iMax = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_MAX_MOVE_SPEED]);
			
            //	아이템 장착부위에 따른 스탭 거리
            kItemData.m_iStepRange = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_STEP_RANGE]);
			
            //	무게
            kItemData.m_fMass = float.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_MASS], CultureInfo.InvariantCulture);
			
            //	경험치 소모품 기본 경험치
            kItemData.m_fBaseFoodExp = float.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_FOOD_EXP], CultureInfo.InvariantCulture);
			
            //	판매획득코인 비율
            kItemData.m_iPercentSellCoin = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_PERCENT_SELL_COIN]);

            // 스킬
            for (int a = 0; a < 5; ++a)
            {
                // Blank skill cells are skipped, which compacts the list: cells 12, blank and 7
                // produce skills [12, 7] in that order, and the gap is lost.
                if (string.IsNullOrEmpty(kValue[(int)eWeaponItemColumn.WEAPONITEM_SPECIAL_TERMS1_TYPE + a]))
                    continue;

                AfItemSkillInfo kSkillInfo = new AfItemSkillInfo();
                kSkillInfo.iIndex = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_SPECIAL_TERMS1_TYPE + a]);
                kItemData.m_kSkillList.Add(kSkillInfo);
            }

            //	경험치 획득 타입
            kItemData.m_iExpType = int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_EXP_TYPE]);
			
            //	사용손
            kItemData.m_weaponHandType = (WeaponHandType)int.Parse(kValue[(int)eWeaponItemColumn.WEAPONITEM_HANDYTYPE]);

            // Dictionary.Add throws ArgumentException on a repeated index, which stops loading the
            // rest of the file.
            m_kItemMap.Add(kItemData.m_iIndex, kItemData);
        }

        kStream.Close();
    }

    /// <summary>
    /// 방어구 아이템 테이블 로드
    /// </summary>
    private void LoadDefenseItemTable()
    {
        // ArmorItemTable.tsv 파일 읽기
        string kPath = string.Format("{0}ArmorItemTable.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath);
        // A missing armor file leaves the map with weapons only.
        FileInfo kFile = new FileInfo(kPath);
        if (kFile.Exists == false)
        {
            return;
        }

        StreamReader kStream = new StreamReader(kPath, Encoding.UTF8);
        string kData = kStream.ReadToEnd();

        // As with weapons, rows come from the converted text.
        kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(kData, Encoding.UTF8, true);

        // Same line rules as the weapon table: a trailing newline leaves an empty last line, which
        // is skipped.
        string[] kIndex = Regex.Split(kData, "\n");

        for (int j = 0; j < kIndex.Length; ++j)
        {
            if (kIndex[j].Trim().Length == 0)
            {
                continue;
            }

            string[] kValue = Regex.Split(kIndex[j], "\t");

            int iLocalText = (int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;

            // Fields this table has no column for, such as attack range, attributes, trail, hand
            // type, event and controller names, keep AfItemData's initial values.
            AfItemData kItemData = new AfItemData();

            // 인덱스
            kItemData.m_iIndex = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_INDEX]);

            //	이름
            kItemData.m_kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iLocalText, kValue[(int)eDefenseItemColumn.DEFENSEITEM_NAME]);

            //	설명
            kItemData.m_kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingString.GetLocalizingString(iLocalText, kValue[(int)eDefenseItemColumn.DEFENSEITEM_DESC]); ;

            //	아이템종류
            kItemData.m_iType = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_ITEM_TYPE]);

            //	아이템등급
            kItemData.m_iGradeType = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_GRADE_TYPE]);

            //	아이템장착부위
            kItemData.m_iEquipType = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_EQUIP_TYPE]);

            //	아이콘 텍스쳐 이름
            kItemData.m_kIconName = kValue[(int)eDefenseItemColumn.DEFENSEITEM_ICON_NAME];

            //	아이콘 배경 이름
            kItemData.m_kIconBgName = kValue[(int)eDefenseItemColumn.DEFENSEITEM_ICON_BG_NAME];

            //	오브젝트 이름
            kItemData.m_kObjectName = kValue[(int)eDefenseItemColumn.DEFENSEITEM_OBJECT_NAME];
			
            //	메인 색상 값
            if (!string.IsNullOrEmpty(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MAIN_HUE]))
                kItemData.m_iMainHue = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MAIN_HUE]);
			
            //	마스크 색상 값
            if (!string.IsNullOrEmpty(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MASK_HUE]))
                kItemData.m_iMaskHue = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MASK_HUE]);
			
            //	가격
            kItemData.m_iCost = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_COST]);
			
            //	최대레벨
            kItemData.m_iMaxLv = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MAX_LEVEL]);
			
            //	레벨1 hp
            kItemData.m_svHp.m_iBase = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_BASE_HP]);
			
            //	맥스레벨 hp
            kItemData.m_svHp.m_iMax = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MAX_HP]);
			
            //	달리는 속도 레벨1
            kItemData.m_svRunSpeed.m_iBase = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_BASE_RUN_SPEED]);
			
            //	달리는 속도 맥스레벨
            kItemData.m_svRunSpeed.m_iMax = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MAX_RUN_SPEED]);
			
            //	아이템 장착부위에 따른 스탭 거리
            kItemData.m_iStepRange = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_STEP_RANGE]);
			
            //	무게
            kItemData.m_fMass = float.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_MASS], CultureInfo.InvariantCulture);
			
            //	경험치 소모품 기본경험치
            kItemData.m_fBaseFoodExp = float.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_FOOD_EXP], CultureInfo.InvariantCulture);
			
            //	판매획득코인 비율
            kItemData.m_iPercentSellCoin = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_PERCENT_SELL_COIN]);

            // 스킬
            for (int a = 0; a < 5; ++a)
            {
                // Uses the same compaction as the weapon skill loop: blank cells are dropped and
                // order is kept.
                if (string.IsNullOrEmpty(kValue[(int)eDefenseItemColumn.DEFENSEITEM_SPECIAL_TERMS1_TYPE + a]))
                    continue;

                AfItemSkillInfo kSkillInfo = new AfItemSkillInfo();
                kSkillInfo.iIndex = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_SPECIAL_TERMS1_TYPE + a]);
                kItemData.m_kSkillList.Add(kSkillInfo);
            }

            //	경험치 획득 타입
            kItemData.m_iExpType = int.Parse(kValue[(int)eDefenseItemColumn.DEFENSEITEM_EXP_TYPE]);

            // Weapon entries are already in the map, so an armor index equal to any weapon index
            // throws here.
            m_kItemMap.Add(kItemData.m_iIndex, kItemData);
        }

        kStream.Close();
    }

    /// <summary>
    /// 아이템 정보
    /// </summary>
    public AfItemData GetItemData(int a_iIndex)
    {
        AfItemData kData = null;

        // Returns the stored table instance, not a copy, or null for an unknown index. Changes
        // made through it, such as SetItemLv, are seen by every later lookup, so use Clone to get
        // a separate copy.
        if (m_kItemMap.ContainsKey(a_iIndex))
        {
            kData = m_kItemMap[a_iIndex];
        }

        return kData;
    }

    /// <summary>
    /// 아이템인가
    /// </summary>
    public bool IsItem(int a_iIndex)
    {
        // True for any index loaded from either table.
        if (m_kItemMap.ContainsKey(a_iIndex))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 아이템 인덱스
    /// </summary>
    public int GetItemIndex(string a_kName)
    {
        // 0 stands for not found, so a miss looks the same as an item whose index is 0.
        int iItemIndex = 0;

        foreach (KeyValuePair<int, AfItemData> item in m_kItemMap)
        {
            AfItemData kData = item.Value;

            // Compares against the localized name, so the result depends on the language chosen at
            // load time. The loop does not stop at a match, so with duplicate names the last one
            // enumerated wins.
            if (kData.m_kName == a_kName)
            {
                iItemIndex = kData.m_iIndex;
            }
        }

        return iItemIndex;
    }

    /// <summary>
    /// 레벨 설정
    /// </summary>
    public void SetItemLv(AfItemData a_kData, int a_iLv)
    {
        // Only the upper bound is clamped: with a max level of 10, a request for 15 becomes 10,
        // while any value at or below the max passes through unchanged.
        if (a_iLv > a_kData.m_iMaxLv)
            a_iLv = a_kData.m_iMaxLv;

        a_kData.m_iLv = a_iLv;
        // Each current stat comes from its range, the max level and the clamped level. An armor
        // item still passes its default attack range here, and a weapon passes its default hp
        // range.
        a_kData.m_iAttack = AfMathmatics.GetValueByLevel(a_kData.m_svAttack, a_kData.m_iMaxLv, a_kData.m_iLv);
        a_kData.m_iHp = AfMathmatics.GetValueByLevel(a_kData.m_svHp, a_kData.m_iMaxLv, a_kData.m_iLv);
        a_kData.m_iRunSpeed = AfMathmatics.GetValueByLevel(a_kData.m_svRunSpeed, a_kData.m_iMaxLv, a_kData.m_iLv);
        // Food exp grows linearly with the clamped level: a base of 2.5 at level 4 gives 10.
        a_kData.m_fFoodExp = a_kData.m_fBaseFoodExp * a_iLv;
    }
    /// <summary>
    /// 아이템 맵 정보
    /// </summary>
    public Dictionary<int, AfItemData> GetItemMap()
    {
        // Returns the live dictionary, so callers that add, remove or edit entries change what
        // every lookup sees.
        return m_kItemMap;
    }

}
