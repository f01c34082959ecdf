/*
 * Fills one list row with a friend's icon, icon background, attribute badge, name, rank, last-play
 * time, an optional extra text and a plus count, and reports presses on its write and icon buttons
 * back to the row's owner. The owner registers two index callbacks and calls SetInfo with an
 * AfOutBoxInfo. SetInfo stores the row index and passes each field to a private setter that
 * returns quietly when its GameObject or child widget is absent. Localized text and sprite names
 * come from the AfGlobalData singleton's word table and utility helpers. Two public helpers play a
 * short grow or shrink-back scale tween on a given object.
 */
using UnityEngine;

public class AfOutBoxBtnControl : MonoBehaviour 
{
    // Delegate
    public delegate void BtnFuncIndex(long a_lIndex);

    public GameObject ABtn_Write;
    public GameObject AImg_BG;
    public GameObject AImg_Icon;
    public GameObject AImg_IconBG;
    public GameObject AImg_IconAttribute;
    public GameObject Label_FriendName;
    public GameObject Label_FriendRank;
    public GameObject Label_LastPlayTime;
    public GameObject Label_PlusCount;
    public GameObject Label_Valus;

    /// <summary>
    /// Copied from the info in SetInfo and passed back unchanged to both callbacks; it stays zero
    /// until SetInfo runs.
    /// </summary>
    int m_iIndex;

    /// <summary>
    /// Set by the two registration methods below; each call replaces the earlier handler rather
    /// than adding to it.
    /// </summary>
    BtnFuncIndex m_kWriteBtnDelegate;
    BtnFuncIndex m_kIconBtnDelegate;

    /// <summary>
    /// Runs once before the first frame and sets the write button's caption from the word table,
    /// whatever data SetInfo later supplies; ABtn_Write must be assigned and have a UILabel beneath
    /// it.
    /// </summary>
    void Start()
    {
        string kMessge = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(160);  
        ABtn_Write.GetComponentInChildren<UILabel>().text = kMessge;
    }

    public void SetWriteBtnDelegates(BtnFuncIndex a_kDelegate)
    {
        m_kWriteBtnDelegate = a_kDelegate;
    }

    public void SetIconBtnDelegates(BtnFuncIndex a_kDelegate)
    {
        m_kIconBtnDelegate = a_kDelegate;
    }

    /// <summary>
    /// The row can be refilled by calling this again with other data, because each setter
    /// overwrites what it shows (SetValus excepted on empty input, see below).
    /// </summary>
    public void SetInfo(AfOutBoxInfo a_kInfo)
    {
        m_iIndex = a_kInfo.m_iIndex;      
        SetIconName(a_kInfo.m_kIconName);
        SetIconBgName(a_kInfo.m_kIconBgName);
        SetIconAttribute(a_kInfo.m_iIconAttribute);
        SetFriendName(a_kInfo.m_kCharName);
        SetFriendLv(a_kInfo.m_iRank);
        SetLastPlayTime(a_kInfo.m_iLastPlayTime);
        SetValus(a_kInfo.m_kValus);
        SetPlusCount(a_kInfo.m_iPetPlusCount);
    }

    /// <summary>
    /// Each setter here follows the same pattern: it stops early when the inspector reference or
    /// its child widget is missing, so a prefab that omits an element still has the rest of the row
    /// filled.
    /// </summary>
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

    void SetIconBgName(string a_kName)
    {
        if (AImg_IconBG == null)
        {
            return;
        }
        UISlicedSprite kUISlicedSprite = AImg_IconBG.GetComponentInChildren<UISlicedSprite>();
        if (kUISlicedSprite == null)
        {
            return;
        }
        kUISlicedSprite.spriteName = a_kName;
    }

    void SetIconAttribute(int a_iType)
    {
        if (AImg_IconAttribute == null)
        {
            return;
        }
        UISlicedSprite kUISlicedSprite = AImg_IconAttribute.GetComponentInChildren<UISlicedSprite>();
        if (kUISlicedSprite == null)
        {
            return;
        }
        // The utility maps the numeric attribute type to a sprite name; this class does no mapping
        // itself.
        kUISlicedSprite.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iType);
    }

    void SetFriendName(string a_kName)
    {
        if (Label_FriendName == null)
        {
            return;
        }
        UILabel kLabel = Label_FriendName.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        kLabel.text = a_kName;
    }

    void SetFriendLv(int a_iLv)
    {
        if (Label_FriendRank == null)
        {
            return;
        }
        UILabel kLabel = Label_FriendRank.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        // Example: for rank 12 the label reads the word-table prefix, one space, then "12".
        string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(103);       
        kMessage += " ";
        kMessage += a_iLv.ToString();
        kLabel.text = kMessage;
    }

    void SetLastPlayTime(uint a_iPlayTime)
    {
        if (Label_LastPlayTime == null)
        {
            return;
        }
        UILabel kLabel = Label_LastPlayTime.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        // The raw uint value is formatted entirely by the shared utility; no time arithmetic
        // happens here.
        kLabel.text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetLastPlayTime(a_iPlayTime);       
    }

    void SetPlusCount(int a_iPlusCount)
    {
        if (Label_PlusCount == null)
        {
            return;
        }
        // Zero or negative counts hide the whole object instead of showing "+0". A positive count
        // reactivates it, so a reused row shows the right state. Example: 3 gives "+3".
        if (a_iPlusCount <= 0)
        {
            Label_PlusCount.SetActive(false);
            return;
        }

        Label_PlusCount.SetActive(true);
        UILabel kLabel = Label_PlusCount.GetComponentInChildren<UILabel>();
        if (kLabel != null)
        {
            string kMessage = "+" + a_iPlusCount.ToString();
            kLabel.text = kMessage;
        }
    }

    void SetValus(string a_kValus)
    {
        if (Label_Valus == null)
        {
            return;
        }
        // An empty string returns without touching the label or its active state, so any earlier
        // text stays visible; a non-empty value activates the object and shows the text unchanged.
        if (a_kValus.Length <= 0)
        {
            return;
        }
        Label_Valus.SetActive(true);
        UILabel kLabel = Label_Valus.GetComponentInChildren<UILabel>();
        if (kLabel != null)
        {           
            kLabel.text = a_kValus;
        }
    }

    void OnWriteBtn()
    {
        // SetWriteBtnDelegates must have been called before any press, since the stored delegate
        // is invoked directly.
        m_kWriteBtnDelegate(m_iIndex);
    }

    void OnIconBtn()
    {
        // SetIconBtnDelegates must have been called before any press, for the same reason.
        m_kIconBtnDelegate(m_iIndex);
    }

    /// <summary>
    /// Restarts the object's TweenScale from unit scale to 1.1 over 0.15 seconds; nothing happens
    /// if the object or its tween is missing.
    /// </summary>
    public void SetPlayStartBtnAni(GameObject a_Obj)
    {
        if( a_Obj == null )
        {
            return;
        }

        TweenScale kAni = a_Obj.GetComponent<TweenScale>();
        if (kAni == null)
        {
            return;
        }

        // Reset comes before the new from and to values so the tween starts over from its
        // beginning instead of continuing an earlier run.
        kAni.Reset();
        kAni.duration = 0.15f;
        kAni.from = new Vector3(1.0f, 1.0f, 1.0f);
        kAni.to = new Vector3(1.1f, 1.1f, 1.1f);
        kAni.Play(true);
    }

    public void SetPlayEndBtnAni(GameObject a_Obj)
    {
        if (a_Obj == null)
        {
            return;
        }

        TweenScale kAni = a_Obj.GetComponent<TweenScale>();
        if (kAni == null)
        {
            return;
        }

        kAni.Reset();
        kAni.duration = 0.15f;
        // Starting from the current scale instead of 1.1 lets the shrink begin smoothly even when
        // a grow tween was cut off partway.
        kAni.from = a_Obj.transform.localScale;
        kAni.to = new Vector3(1.0f, 1.0f, 1.0f);
        kAni.Play(true);
    }
}
