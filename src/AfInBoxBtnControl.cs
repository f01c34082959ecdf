/*
 * Defines the data for one inbox entry and the control that shows it as a button row. Awake fills
 * the fixed Delete and Receive captions from the word table. A caller then registers C# delegates
 * and calls SetInfo, which stores the entry index and writes icon, name, description, time and the
 * new marker into the widgets. The button handlers pass the stored long index to the matching
 * delegate. The widget fields are used without null checks, so every one must be assigned.
 */
using UnityEngine;

// 인박스 정보 구조체
public class AfInBoxInfo
{
    public long         m_lIndex = 0;
    public string       m_kIconName = string.Empty;
    public string       m_kIconBgName = string.Empty;
    public int          m_iIconAttribute = 0;
    /// <summary>
    /// Compared against "USER" in SetIcon to choose the pet atlas and attribute icon; any other
    /// value is treated as a general item.
    /// </summary>
    public string       m_kType = string.Empty;
    public string       m_kCharName = string.Empty;
    public int          m_iGradeType = 0;
    public int          m_iRank = 0;
    public string       m_kDesc = string.Empty;
    public string       m_kTime = string.Empty;
    public bool         m_bNew = false;
}

public class AfInBoxBtnControl : MonoBehaviour
{
    public GameObject ABtnLabel_Delete;
    public GameObject ABtnLabel_Ok;

    public GameObject AImg_BG;
    public GameObject AImg_Icon;
    public GameObject AImg_IconAttribute;
    public GameObject AImg_IconBG;
    public GameObject AImg_IconBG2;
    public GameObject AImg_New;

    public GameObject Label_CharName;
    public GameObject Label_Desc;
    public GameObject Label_Rank;
    public GameObject Label_Time;

    /// <summary>
    /// Handler signature shared by all three buttons; it receives the entry's m_lIndex.
    /// </summary>
    public delegate void BtnFuncIndex(long a_lIndex);

    private long m_lIndex = 0;
    private BtnFuncIndex m_kOkBtnDelegate = null;
    private BtnFuncIndex m_kDeleteBtnDelegate = null;
    private BtnFuncIndex m_kIconBtnDelegate = null;

    private void Awake()
    {
        // Captions are set once at creation, before any SetInfo, because they do not depend on the
        // entry.
        SetLabel();
    }

    // 라벨 텍스트 셋팅
    private void SetLabel()
    {
        // 삭제
        string kDelete = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(161);
        ABtnLabel_Delete.GetComponentInChildren<UILabel>().text = kDelete;
        // 수령
        string kOk = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(264);
        ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = kOk;
    }

    // 버튼 딜리게이트를 셋
    public void SetBtnDelegates(BtnFuncIndex a_kOkDelegate, BtnFuncIndex a_kDeleteDelegate)
    {
        m_kOkBtnDelegate        = a_kOkDelegate;
        m_kDeleteBtnDelegate = a_kDeleteDelegate;
    }

    // 아이콘 버튼 딜리게이트를 셋
    public void SetIconBtnDelegates(BtnFuncIndex a_kDelegate)
    {
        m_kIconBtnDelegate = a_kDelegate;
    }

    // 정보를 셋
    public void SetInfo(AfInBoxInfo a_kInfo)
    {
        m_lIndex = a_kInfo.m_lIndex;
        // 아이콘 셋
        SetIcon(a_kInfo.m_kIconName, a_kInfo.m_kIconBgName, a_kInfo.m_iGradeType, a_kInfo.m_iIconAttribute, a_kInfo.m_kType);
        // 아이템 이름 셋
        SetCharName(a_kInfo.m_kCharName);
        // 강화 횟수 셋
        SetRank(0);
        // 획득 방법
        SetDesc(a_kInfo.m_kDesc);
        // 획득 시간
        SetTime(a_kInfo.m_kTime);
        // 새로운 아이템 유무
        ShowNewIcon(a_kInfo.m_bNew);
    }

    // 아이콘 이름을 셋
    private void SetIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType, int a_iAttributeType, string a_ikType)
    {
        string iconBgTest = string.Empty;
        string iconAttributeName = string.Empty;
        string kPath = string.Empty;

        // Grades below 5 get the small frame and grades of 5 or more the large one; grades 2 and 4
        // both give "item_attribute_BOX_s", grade 6 gives "item_attribute_BOX".
        if (a_iGradeType < 3)    {
			iconBgTest = "item_attribute_BOX_s";
        }
        else if (a_iGradeType < 5)        {
            iconBgTest = "item_attribute_BOX_s";
        }
        else        {
            iconBgTest = "item_attribute_BOX";
        }
        

        // Exact, case-sensitive match; only "USER" entries get an attribute icon and the pet
        // atlas.
        if (a_ikType.Equals("USER"))
        {
            iconAttributeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
            kPath = "Prefabs/UI/Atlas/Icon/PetIconAtlas";

            AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconBgName;

        }
        else
        {
            // Overrides the grade-based frame chosen above, so grade has no visible effect on
            // non-USER entries.
            iconBgTest = "item_general_BOX_s";
            kPath = "Prefabs/UI/Atlas/Icon/BaseIconAtlas";
            // 아이콘 BG를 셋(카드타입이 아니면)
            AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
        }

        // If the atlas prefab fails to load, the icon keeps its previous atlas and only its sprite
        // name changes.
        GameObject dummyObject = Resources.Load(kPath, typeof(GameObject)) as GameObject;			
        if (dummyObject != null)			
        {				
            AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas = dummyObject.GetComponent<UIAtlas>();			
        }        

        AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
        AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = iconBgTest;
        

        // Hidden whenever no attribute name was produced: every non-USER entry, and any USER entry
        // whose attribute maps to an empty name.
        AImg_IconAttribute.SetActive(false == string.IsNullOrEmpty(iconAttributeName));
        // 속성 아이콘을 셋
        if (AImg_IconAttribute.activeSelf)
        {
            AImg_IconAttribute.GetComponentInChildren<UISlicedSprite>().spriteName = iconAttributeName;
        }
    }

    // 아이템 명칭 텍스트(펫캐릭터명) 셋
    private void SetCharName(string a_kText)
    {
        Label_CharName.GetComponentInChildren<UILabel>().text = a_kText;
    }

    // 강화횟수 텍스트를 셋
    private void SetRank(int a_iRank)
    {
        string kText = string.Empty;
        // Only positive ranks produce text; SetInfo passes 0, so the rank label is cleared.
        if (0 < a_iRank)
        {
            kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(103);
            kText += " ";
            kText += a_iRank.ToString();
        }
        Label_Rank.GetComponentInChildren<UILabel>().text = kText;
    }

    // 설명 텍스트를 셋
    private void SetDesc(string a_kDesc)
    {
        string kText = string.Empty;
        // Descriptions over 22 characters are cut to 22 and get ".." appended; a 30-character text
        // shows as 24 characters, while one of exactly 22 is kept whole.
        if (22 < a_kDesc.Length)
        {
            kText = a_kDesc.Substring(0, 22);
            kText += "..";
        }
        else
        {
            kText = a_kDesc;

        }
        Label_Desc.GetComponentInChildren<UILabel>().text = kText;
    }

    // 시간 텍스트를 셋
    private void SetTime(string a_kTime)
    {
        Label_Time.GetComponentInChildren<UILabel>().text = a_kTime;
    }

    // 새 아이콘을 보여줌
    private void ShowNewIcon(bool a_bShow)
    {
        AImg_New.SetActive(a_bShow);
        // The new marker and the Delete button are mutually exclusive, so a new entry's row shows
        // no Delete button.
        ABtnLabel_Delete.SetActive(!a_bShow);
    }


    // 수령 버튼
    private void OnOkBtn()
    {
        // Invoked without a null check, so SetBtnDelegates must run before this button can be
        // clicked; the icon handler likewise needs SetIconBtnDelegates.
        m_kOkBtnDelegate(m_lIndex);
    }
    // 삭제 버튼
    private void OnDeleteBtn()
    {
        m_kDeleteBtnDelegate(m_lIndex);
    }
    // 아이콘 버튼
    private void OnIconBtn()
    {
        m_kIconBtnDelegate(m_lIndex);
    }

    // 활성화 버튼 에니를 재생
    public void SetPlayStartBtnAni(GameObject a_Obj)
    {
        if (null == a_Obj)
        {
            return;
        }
        TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
        if (null == kTweenScale)
        {
            return;
        }
        // Same grow tween as the helper-pet button but up to 1.1, over 0.15 seconds.
        kTweenScale.Reset();
        kTweenScale.duration = 0.15f;
        kTweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
        kTweenScale.to = new Vector3(1.1f, 1.1f, 1.1f);
        kTweenScale.Play(true);
    }

    // 비활성화 버튼 에니를 재생
    public void SetPlayEndBtnAni(GameObject a_Obj)
    {
        if (null == a_Obj)
        {
            return;
        }
        TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
        if (null == kTweenScale)
        {
            return;
        }
        kTweenScale.Reset();
        kTweenScale.duration = 0.15f;
        // Shrinks from the current scale back to 1, so an interrupted grow does not jump.
        kTweenScale.from = a_Obj.transform.localScale;
        kTweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
        kTweenScale.Play(true);
    }
}
