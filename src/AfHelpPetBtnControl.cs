/*
 * Fills one helper-pet list button from an AfHelpPetInfo and reports clicks back by message name.
 * A caller registers a target GameObject and method name through SetBtnDelegates and
 * SetIconBtnDelegates, then calls SetInfo. SetInfo stores the row index and pushes each field into
 * its own sprite or label, with one private setter per widget. The click handlers later send that
 * stored index to the registered target. Each setter returns quietly when its widget reference or
 * child component is absent, so optional widgets can be left unassigned.
 */
using UnityEngine;

public class AfHelpPetBtnControl : MonoBehaviour {
    
    public GameObject	AImg_BG;
    public GameObject	AImg_Icon;
    public GameObject	AImg_IconBG;
    public GameObject	AImg_IconAttribute;

    public GameObject	Label_Friend;
    public GameObject	Label_FriendName;
    public GameObject	Label_FriendRank;
    public GameObject	Label_PetLv;
    public GameObject	Label_PlusCount;
    public GameObject	Label_Point;
    public GameObject	Label_Traveler;

    /// <summary>
    /// Row index copied in SetInfo and sent as the argument of both click messages; it stays 0
    /// until SetInfo runs.
    /// </summary>
    private int m_iIndex = 0;
    /// <summary>
    /// Method name and receiver pairs for the two click messages; an empty name or a null target
    /// makes the matching click do nothing.
    /// </summary>
    private string BtnFunctionName = string.Empty;
    private GameObject BtnTarget = null;
    private string IconBtnFunctionName = string.Empty;
    private GameObject IconBtnTarget = null;

	void Start () {
	
	}
    
    // 버튼 딜리게이트 셋
    public void SetBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        BtnTarget = a_kTarget;
        BtnFunctionName = a_kFunctionName;
    }
    // 아이콘 버튼 딜리게이트 셋
    public void SetIconBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        IconBtnTarget = a_kTarget;
        IconBtnFunctionName = a_kFunctionName;
    }

    // 정보를 셋
    public void SetInfo(AfHelpPetInfo a_kInfo)
    {
        // Stored before any widget is touched, so it is set even when a later setter returns early
        // for a missing widget.
        m_iIndex = a_kInfo.m_iIndex;
        // 아이콘 이름 셋
        SetIconName(a_kInfo.m_kIconName);
        SetIconBGName(a_kInfo.m_kIconBGName);
        // 아이콘 속성 셋
        SetIconAttribute(a_kInfo.m_iAttribute);
        // 친구 이름 셋
        SetFriendName(a_kInfo.m_kFriendName);
        // 친구 레벨 셋
        SetFriendLv(a_kInfo.m_iFriendLv);
        // 펫 레벨 셋
        SetPetLv(a_kInfo.m_iPetLv);
        // 포인트 셋
        SetPoint(a_kInfo.m_iPoint);
        // 친구 셋
        SetFriend(a_kInfo.m_bFriend);

        SetPlusCount(a_kInfo.m_iPetPlusCount);
    }

    // 아이콘 이름을 셋
    private void SetIconName(string a_kName)
    {
        if (null == AImg_Icon)
        {
            return;
        }
        // Searches the assigned object and its children, so the sprite may sit on a child of the
        // referenced GameObject.
        UISlicedSprite kIcon = AImg_Icon.GetComponentInChildren<UISlicedSprite>();
        if (null == kIcon)
        {
            return;
        }
        kIcon.spriteName = a_kName;
    }
    // 아이콘 배경 이름을 셋
    private void SetIconBGName(string a_kName)
    {
        if (null == AImg_IconBG)
        {
            return;
        }
        UISlicedSprite kIconBG = AImg_IconBG.GetComponentInChildren<UISlicedSprite>();
        if (null == kIconBG)
        {
            return;
        }
        kIconBG.spriteName = a_kName;
    }

    // 아이콘 속성을 셋
    private void SetIconAttribute(int a_iType)
    {
        if (null == AImg_IconAttribute)
        {
            return;
        }
        UISlicedSprite kIconAttribute = AImg_IconAttribute.GetComponentInChildren<UISlicedSprite>();
        if (null == kIconAttribute)
        {
            return;
        }
        // The attribute number is turned into a sprite name by the shared utility, not passed in
        // as a name.
        kIconAttribute.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iType);
    }

    // 친구 이름을 셋
    private void SetFriendName(string a_kName)
    {
        if (null == Label_FriendName)
        {
            return;
        }
        UILabel kFriendName = Label_FriendName.GetComponentInChildren<UILabel>();
        if (null == kFriendName)
        {
            return;
        }
        kFriendName.text = a_kName;
    }

    // 친구 레벨을 셋
    private void SetFriendLv(int a_iLv)
    {
        if (null == Label_FriendRank)
        {
            return;
        }
        UILabel kFriendRank = Label_FriendRank.GetComponentInChildren<UILabel>();
        if (null == kFriendRank)
        {
            return;
        }

        // 레벨 텍스트
        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(103);
        // Result is word-table entry 103, a space, then the level; level 12 gives that entry's
        // text followed by " 12".
        kText += " ";
        kText += a_iLv.ToString();

        kFriendRank.text = kText;
    }

    // 펫 레벨을 셋
    private void SetPetLv(int a_iLv)
    {
        if (null == Label_PetLv)
        {
            return;
        }
        UILabel kPetLv = Label_PetLv.GetComponentInChildren<UILabel>();
        if (null == kPetLv)
        {
            return;
        }

        // 레벨 텍스트
        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
        // Unlike the friend rank, no space is inserted: level 5 becomes entry 19's text
        // immediately followed by "5".
        kText += a_iLv.ToString();

        kPetLv.text = kText;
    }

    // 포인트을 셋
    private void SetPoint(int a_iPoint)
    {
        if (null == Label_Point)
        {
            return;
        }
        UILabel kPoint = Label_Point.GetComponentInChildren<UILabel>();
        if (null == kPoint)
        {
            return;
        }

        // 포인트 텍스트
        string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(104);
        // Same layout as the friend rank: entry 104, a space, then the value, so 150 points gives
        // the entry text plus " 150".
        kText += " ";
        kText += a_iPoint.ToString();

        kPoint.text = kText;
    }

    private void SetPlusCount(int a_iPlusCount)
    {
        if (null == Label_PlusCount)
        {
            return;
        }

        // Zero or negative counts hide the whole label object instead of showing "+0"; a count of
        // 3 shows "+3".
        if (0 >= a_iPlusCount)
        {
            Label_PlusCount.SetActive(false);
            return;
        }

        // Reactivated because an earlier call with a non-positive count may have hidden it.
        Label_PlusCount.SetActive(true);

        UILabel kLabel = Label_PlusCount.GetComponentInChildren<UILabel>();
        if (null == kLabel)
        {
            return;
        }
        string kText = "+" + a_iPlusCount.ToString();
        kLabel.text = kText;
    }

    // 친구 플래그 셋
    private void SetFriend(bool a_bFriend)
    {
        // Both labels are required; if either is missing, neither is changed, so their visibility
        // stays consistent as a pair.
        if (null == Label_Friend || null == Label_Traveler)
        {
            return;
        }

        // Exactly one of the two labels ends up active: the friend label with entry 3 for friends,
        // otherwise the traveler label with entry 4.
        if (true == a_bFriend)
        {
            Label_Friend.SetActive(true);
            string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(3);
            Label_Friend.GetComponentInChildren<UILabel>().text = kText;

            Label_Traveler.SetActive(false);
        }
        else
        {
            Label_Friend.SetActive(false);

            Label_Traveler.SetActive(true);
            string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(4);
            Label_Traveler.GetComponentInChildren<UILabel>().text = kText;
        }
    }

    // 버튼 클릭 함수
    private void OnBtnClick()
    {
        // Private and not called in this class, so it is reached by name through Unity messaging;
        // the registered method on the target receives m_iIndex as its only argument.
        if (null != BtnTarget && false == string.IsNullOrEmpty(BtnFunctionName))
        {
            BtnTarget.SendMessage(BtnFunctionName, m_iIndex);
        }
    }
    // 아이콘 버튼 클릭 함수
    private void OnIconBtnClick()
    {
        // Works like OnBtnClick, but uses the icon button's separately registered target and
        // method.
        if (null != IconBtnTarget && false == string.IsNullOrEmpty(IconBtnFunctionName))
        {
            IconBtnTarget.SendMessage(IconBtnFunctionName, m_iIndex);
        }
    }


    // 활성화 버튼 에니를 재생
    private void SetPlayStartBtnAni(GameObject a_Obj)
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
        // Reset restarts the tween before new endpoints are set, so a repeated press grows from 1
        // to 1.05 over 0.15 seconds instead of continuing an older run.
        kTweenScale.Reset();
        kTweenScale.duration = 0.15f;
        kTweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
        kTweenScale.to = new Vector3(1.05f, 1.05f, 1.05f);
        kTweenScale.Play(true);
    }

    // 비활성화 버튼 에니를 재생
    private void SetPlayEndBtnAni(GameObject a_Obj)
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
        // Starting from the current scale lets the shrink pick up wherever the grow stopped, e.g.
        // from 1.03 back to 1 in 0.15 seconds.
        kTweenScale.from = a_Obj.transform.localScale;
        kTweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
        kTweenScale.Play(true);
    }
}
