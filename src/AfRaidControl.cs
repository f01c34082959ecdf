/*
 * Holds the data for one raid list entry and shows it with a single action button chosen by state.
 * AfRaidInfo carries an index, icon, attribute type, name, description and button state.
 * AfRaidControl.SetInfo stores the index, fills the icon and labels, and then shows only the
 * button that matches the state. Awake fills all button captions once from the shared word table.
 * Each button has its own registration method and press handler, and each handler calls its
 * callback with the stored index only when a callback has been registered.
 */
using UnityEngine;

/// <summary>
/// Plain data filled by the caller. Indices and attribute default to -1, and strings default to
/// empty.
/// </summary>
public class AfRaidInfo
{
    /// <summary>
    /// Each value matches one case in ShowBtn's switch. An unassigned m_eBtnType defaults to the
    /// first value, eCreat.
    /// </summary>
    public enum eBtnType
    {
        eCreat,
        ePlayIng,
        eRecruitment,
        eReward,
        eJoin,
        eJoinOk,
        eFinished,
    }

    public eBtnType m_eBtnType;
    public int iIndex = -1;
    public string kIconName = string.Empty;
    public int iIconAttribute = -1;
    public string kName = string.Empty;
    public string kDesc = string.Empty;
}

public class AfRaidControl : MonoBehaviour 
{
    public GameObject ABtnLabel_Creat;
    public GameObject ABtnLabel_PlayIng;
    public GameObject ABtnLabel_Recruitment;
    public GameObject ABtnLabel_Reward;
    public GameObject ABtnLabel_Join;
    public GameObject ABtnLabel_JoinOk;
    public GameObject ABtnLabel_Finished;
    public GameObject ABtnLabel_FinishedReward;
    public GameObject AImg_Attribute;
    public GameObject AImg_BG;
    public GameObject AImg_Icon;
    public GameObject AImg_IconBG;
    public GameObject Label_Name;
    public GameObject Label_Desc;

    /// <summary>
    /// Callback type that receives the entry index stored by SetInfo.
    /// </summary>
    public delegate void FuncIndex( int a_iIndex );

    /// <summary>
    /// Copied from AfRaidInfo.iIndex in SetInfo; zero until then.
    /// </summary>
    int m_iIndex;

    FuncIndex m_kCreatBtn;
    FuncIndex m_kPlayIngBtn;
    FuncIndex m_kRecruitmentBtn;
    FuncIndex m_kRewardBtn;
    FuncIndex m_kJoinBtn;
    FuncIndex m_kFinishedBtn;
    FuncIndex m_kFinishedRewardBtn;

	/// <summary>
	/// Captions are set once here, apart from SetInfo, so button text never depends on the data
	/// passed in.
	/// </summary>
	void Awake()
	{
		SetLable();
	}

	void SetLable()
	{
		// All eight captions are fetched first through the AfGlobalData singleton. The
		// finished-reward caption reuses the same word-table entry as the reward caption.
		string kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(298);
		string kPlayIng = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(190);
		string kRecruitment = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(189);
		string kReward = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);
		string kJoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(188);
		string kJoinOK = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(225);
		string kFinished = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(205);
		string kFinishedReward = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);
		
		// Each block checks for a child UILabel but not for the GameObject itself, so all eight
		// button references must be assigned in the inspector.
		if(ABtnLabel_Creat.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_Creat.GetComponentInChildren<UILabel>().text = kMessage;
		}
		if(ABtnLabel_PlayIng.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_PlayIng.GetComponentInChildren<UILabel>().text = kPlayIng;
		}
		if(ABtnLabel_Recruitment.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_Recruitment.GetComponentInChildren<UILabel>().text = kRecruitment;
		}
		if(ABtnLabel_Reward.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_Reward.GetComponentInChildren<UILabel>().text = kReward;
		}
		if(ABtnLabel_Join.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_Join.GetComponentInChildren<UILabel>().text = kJoin;
		}
		if(ABtnLabel_JoinOk.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_JoinOk.GetComponentInChildren<UILabel>().text = kJoinOK;
		}
		if(ABtnLabel_Finished.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_Finished.GetComponentInChildren<UILabel>().text = kFinished;
		}
		if(ABtnLabel_FinishedReward.GetComponentInChildren<UILabel>() != null)
		{
			ABtnLabel_FinishedReward.GetComponentInChildren<UILabel>().text = kFinishedReward;
		}
	}

    /// <summary>
    /// Each registration replaces the earlier handler for that button. Passing null turns the
    /// button's action off, because every press handler checks for null before calling.
    /// </summary>
    public void SetCreatBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kCreatBtn = a_kDelegate;
    } 

    public void SetPlayIngBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kPlayIngBtn = a_kDelegate;
    } 

    public void SetRecruitmentBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kRecruitmentBtn = a_kDelegate;
    } 

    public void SetRewardBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kRewardBtn = a_kDelegate;
    } 

    public void SetJoinBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kJoinBtn = a_kDelegate;
    }

    public void SetFinishedBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kFinishedBtn = a_kDelegate;
    }

    public void SetFinishedRewardBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kFinishedRewardBtn = a_kDelegate;
    } 

    /// <summary>
    /// Callback registration can happen before or after this, because the handlers read the fields
    /// only when pressed. Calling it again with new data reuses the control.
    /// </summary>
    public void SetInfo(AfRaidInfo a_kInfo)
    {
        m_iIndex = a_kInfo.iIndex;
        SetIconName(a_kInfo.kIconName);
        SetIconAttribute(a_kInfo.iIconAttribute);
        SetName(a_kInfo.kName);
        SetDifficulty(a_kInfo.kDesc);
        ShowBtn(a_kInfo.m_eBtnType);
    }

    /// <summary>
    /// All eight buttons are hidden first, so reusing the control with a new state never leaves an
    /// old button visible. The switch then shows at most one.
    /// </summary>
    void ShowBtn(AfRaidInfo.eBtnType a_eType )
    {   
        ABtnLabel_Creat.SetActive(false);
        ABtnLabel_PlayIng.SetActive(false);
        ABtnLabel_Recruitment.SetActive(false);
        ABtnLabel_Reward.SetActive(false);
        ABtnLabel_Join.SetActive(false);
        ABtnLabel_JoinOk.SetActive(false);
        ABtnLabel_Finished.SetActive(false);
        ABtnLabel_FinishedReward.SetActive(false);
        
        // A value that matches none of the cases leaves every button hidden.
        switch( a_eType )
        {
            case AfRaidInfo.eBtnType.eCreat:
                ABtnLabel_Creat.SetActive(true);
                break;
            case AfRaidInfo.eBtnType.ePlayIng:
                ABtnLabel_PlayIng.SetActive(true);
                break;
            case AfRaidInfo.eBtnType.eRecruitment:
                ABtnLabel_Recruitment.SetActive(true);
                break;
            case AfRaidInfo.eBtnType.eReward:
                ABtnLabel_Reward.SetActive(true);
                break;
            case AfRaidInfo.eBtnType.eJoin:
                ABtnLabel_Join.SetActive(true);
                break;
            case AfRaidInfo.eBtnType.eJoinOk:
                ABtnLabel_JoinOk.SetActive(true);
                break;
            case AfRaidInfo.eBtnType.eFinished:
                ABtnLabel_Finished.SetActive(true);
                break;
        }

    }

    /// <summary>
    /// Like the other setters, it returns quietly when the reference or child sprite is missing, so
    /// prefab variants can omit elements.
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

    void SetIconAttribute(int a_iType)
    {
        if (AImg_Attribute == null)
        {
            return;
        }
        UISlicedSprite kUISlicedSprite = AImg_Attribute.GetComponentInChildren<UISlicedSprite>();
        if (kUISlicedSprite == null)
        {
            return;
        }
        // The utility turns the attribute type into a sprite name; -1 from an unfilled info is
        // passed through unchanged.
        kUISlicedSprite.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iType);
    }

    void SetName(string a_kName)
    {
        if (Label_Name == null)
        {
            return;
        }
        UILabel kLabel = Label_Name.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        kLabel.text = a_kName;
    }

    /// <summary>
    /// Writes kDesc from the info to the description label unchanged.
    /// </summary>
    void SetDifficulty(string a_kDesc)
    {
        if (Label_Desc == null)
        {
            return;
        }
        UILabel kLabel = Label_Desc.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        kLabel.text = a_kDesc;
    }

    /// <summary>
    /// With no registered handler, a press does nothing instead of calling a null delegate.
    /// </summary>
    void OnCreatBtn()
    {
        if (m_kCreatBtn != null)
        {
            m_kCreatBtn(m_iIndex);
        }
    }

    void OnPlayIngBtn()
    {
        if (m_kPlayIngBtn != null)
        {
            m_kPlayIngBtn(m_iIndex);
        }
    }

    void OnRecruitmentBtn()
    {
        if (m_kRecruitmentBtn != null)
        {
            m_kRecruitmentBtn(m_iIndex);
        }
    }

    void OnRewardBtn()
    {
        if (m_kRewardBtn != null)
        {
            m_kRewardBtn(m_iIndex);
        }
    }
    
    void OnJoinBtn()
    {
        if (m_kJoinBtn != null)
        {
            m_kJoinBtn(m_iIndex);
        }
    }
    
    void OnFinishedBtn()
    {
        if (m_kFinishedBtn != null)
        {
            m_kFinishedBtn(m_iIndex);
        }
    }

    void OnFinishedRewardBtn()
    {
        if (m_kFinishedRewardBtn != null)
        {
            m_kFinishedRewardBtn(m_iIndex);
        }
    }

    /// <summary>
    /// Plays the object's TweenScale from 1 to 1.1 over 0.15 seconds after a Reset, so it starts
    /// over. It returns when the object or its tween is missing.
    /// </summary>
    void SetPlayStartBtnAni(GameObject a_Obj)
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
        kAni.from = new Vector3(1.0f, 1.0f, 1.0f);
        kAni.to = new Vector3(1.1f, 1.1f, 1.1f);
        kAni.Play(true);
    }

    /// <summary>
    /// Shrinks back to unit scale from whatever scale the object has now, so it can follow a grow
    /// tween that was cut off.
    /// </summary>
    void SetPlayEndBtnAni(GameObject a_Obj)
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
        kAni.from = a_Obj.transform.localScale;
        kAni.to = new Vector3(1.0f, 1.0f, 1.0f);
        kAni.Play(true);
    }
}
