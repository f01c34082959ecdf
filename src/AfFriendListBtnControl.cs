/*
 * Controls one row of the friend list. SetInfo copies an AfFriendInfo into the row: it keeps the
 * entry's list index and passes each field to a private setter, which writes a sprite name or
 * label text and skips any part whose object or component is missing. The delete and icon clicks
 * send that stored index to the target and method registered through the delegate setters.
 * SetPlayStartBtnAni and SetPlayEndBtnAni grow a button to 1.1 scale and bring it back to 1.
 */
using UnityEngine;

// フレンドリストボタンコントローラ
public class AfFriendListBtnControl : MonoBehaviour
{
	public GameObject ABtn_FriendDelete = null;	// フレンド削除ボタン
	public GameObject AImg_BG = null;			// 背景
	public GameObject AImg_Icon = null;			// アイコン
	public GameObject AImg_IconBG = null;		// アイコン背景
    public GameObject AImg_IconAttribute = null;	// アイコン属性
	public GameObject AImg_New = null;			// 新規フレンドアイコン
	

	public GameObject Label_FriendName = null;	// 名前
	public GameObject Label_FriendRank = null;	// ランク
	public GameObject Label_LastPlayTime = null;// 前回duelから
    public GameObject Label_PlusCount = null;	// 加算値
	public GameObject Label_Valus = null;       // 値

	public string DeleteBtnFunctionName = string.Empty;// 削除ボタン押下時に呼ぶ関数名
	public string IconBtnFunctionName = string.Empty;	// アイコンボタン押下時に呼ぶ関数名

	/// <summary>
	/// Written only by SetInfo and sent by both click handlers, so a row must receive SetInfo
	/// before a click can name the right entry.
	/// </summary>
	int m_iIndex = 0;							// 対象の保持しているリストのインデックス

	public GameObject DeleteBtnTarget = null;			// 削除ボタン押下時に呼ぶ関数の実行先
	public GameObject IconBtnTarget = null;			// アイコンボタン押下時に呼ぶ関数の実行先

	// Use this for initialization
	void Start () {
		SetDeleteBtnLabel();
	}
	
    void SetDeleteBtnLabel()
    {
        if (ABtn_FriendDelete == null) { return; }

        UILabel label = ABtn_FriendDelete.GetComponentInChildren<UILabel>();
        if (label == null) { return; }

        AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
        string Str = WordTable.GetOutputWords(48);//削除

        label.text = Str;
    }

	//削除ボタン押下時に呼ぶ関数と実行先の設定
	public void SetDeleteBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		DeleteBtnTarget = a_kTarget;
		DeleteBtnFunctionName = a_kFunctionName;
	}

	//アイコンボタン押下時に呼ぶ関数と実行先の設定
	public void SetIconBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
	}

	public void SetInfo(AfFriendInfo a_kInfo)
	{
		m_iIndex = a_kInfo.m_iIndex;

		SetIconName(a_kInfo.m_kIconName);		// アイコンの設定
		SetIconBgName(a_kInfo.m_kIconBgName);	// アイコン背景の設定
		SetIconAttribute(a_kInfo.m_iAttribute);	// アイコン属性の設定
		SetFriendName(a_kInfo.m_kFriendName);	// フレンド名設定
        SetFriendLv(a_kInfo.m_iFriendLv);	    // フレンドランク設定
		SetLastPlayTime(a_kInfo.m_iLastPlayTime);	// 最終プレイ時間設定
		SetNew(a_kInfo.m_bNew);					// 新規設定

		SetValus(a_kInfo.m_kValus);				// 値設定
        SetPlusCount(a_kInfo.m_iPetPlusCount);	// 保持魔物の加算値設定
	}

	// アイコンアトラスの設定
	void SetIconName(string a_kName)
	{
		if(AImg_Icon == null) { return; }

		UISlicedSprite sprite = AImg_Icon.GetComponentInChildren<UISlicedSprite>();
		if(sprite == null) { return; }

		sprite.spriteName = a_kName;
	}

	// アイコン背景のアトラスの設定
	void SetIconBgName(string a_kName)
	{
		if(AImg_IconBG == null) { return; }

		UISlicedSprite sprite = AImg_IconBG.GetComponentInChildren<UISlicedSprite>();
		if(sprite == null) { return; }

		sprite.spriteName = a_kName;
	}

	// アイコン属性のアトラスの設定
	void SetIconAttribute(int a_iType)
	{
		if(AImg_IconAttribute == null) { return; }

		UISlicedSprite sprite = AImg_IconAttribute.GetComponentInChildren<UISlicedSprite>();
		if(sprite == null) { return; }

		sprite.spriteName = AfGlobalData.Instance.m_kUtility.GetAttributeIconName(a_iType);
	}
	// フレンド名設定
	void SetFriendName(string a_kName)
	{
		if(Label_FriendName == null) { return; }

		UILabel label = Label_FriendName.GetComponentInChildren<UILabel>();
		if(label == null) { return; }

		label.text = a_kName;
	}

	// フレンドランク設定
	void SetFriendLv(int a_iLv)
	{
		if(Label_FriendRank == null) { return; }

		UILabel label = Label_FriendRank.GetComponentInChildren<UILabel>();
		if(label == null) { return; }

        string kSetString;
        AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
        string Str = WordTable.GetOutputWords(103);//Lv.

        kSetString = Str;
        kSetString += " ";
        // Gives the word-table entry, a space, then the rank, so rank 25 gives the entry followed
        // by " 25".
        kSetString += a_iLv.ToString();

		label.text = kSetString;
	}

	// 最終プレイ時間設定
	void SetLastPlayTime(uint a_iPlayTime)
	{
		if(Label_LastPlayTime == null) { return; }

		UILabel label = Label_LastPlayTime.GetComponentInChildren<UILabel>();
		if(label == null) { return; }

        // The shared utility formats the uint time.
        label.text = AfGlobalData.Instance.m_kUtility.GetLastPlayTime(a_iPlayTime);
	}

    // フレンドの保持魔物の加算値設定
    void SetPlusCount(int a_iPlusCount)
    {
        if (Label_PlusCount == null) { return; }

        // Zero or below hides the label, and 4 shows "+4".
        if (a_iPlusCount <= 0)
        {
            Label_PlusCount.SetActive(false);
            return;
        }

        Label_PlusCount.SetActive(true);

        UILabel label = Label_PlusCount.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            string kWorkString = "+" + a_iPlusCount.ToString();
            label.text = kWorkString;
        }
    }
	
	// 値設定
	void SetValus(string a_kValus)
	{
		if(Label_Valus == null) { return; }
		
		// An empty string returns before the label is touched, so the label keeps its previous
		// text and active state. The label is never hidden here.
		if(a_kValus.Length <= 0)
		{
			return;
		}
		
		Label_Valus.SetActive(true);
		
		UILabel label = Label_Valus.GetComponentInChildren<UILabel>();
		if(label != null)
		{
			label.text = a_kValus;
		}
	}

	// 新規設定
	void SetNew(bool a_bNew)
	{
		if(AImg_New == null) { return; }

		// Shows the marker for new friends and hides it otherwise, so a reused row does not keep
		// an old marker.
		AImg_New.SetActive(a_bNew);
	}

	void OnDeleteBtnClick()
	{
		// Without a registered target and a non-empty name, the click is ignored.
		if(DeleteBtnTarget != null && !string.IsNullOrEmpty(DeleteBtnFunctionName))
		{
			// Uses the default SendMessage options, so Unity logs an error if no component on the
			// target has the method. The argument is the row's list index.
			DeleteBtnTarget.SendMessage(DeleteBtnFunctionName, m_iIndex);
		}
	}

	void OnIconBtnClick()
	{
		if(IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
		{
			// Sends the same list index as the delete click, but to the icon target.
			IconBtnTarget.SendMessage(IconBtnFunctionName, m_iIndex);
		}
	}

	public void SetPlayStartBtnAni(GameObject a_Obj)
	{
		if(a_Obj == null) { return; }
		
		TweenScale scale = a_Obj.GetComponent<TweenScale>();
		if(scale == null) { return; }
		
		// Reset rewinds the tween to its start, so the new range plays from the beginning on each
		// press.
		scale.Reset();
		scale.duration = 0.15f;
		scale.from = new Vector3(1.0f,1.0f,1.0f);
		// Over 0.15 seconds the button grows by a tenth on every axis.
		scale.to = new Vector3(1.1f,1.1f,1.1f);
		scale.Play(true);
	}
	
	public void SetPlayEndBtnAni(GameObject a_Obj)
	{
		if(a_Obj == null) { return; }
		
		TweenScale scale = a_Obj.GetComponent<TweenScale>();
		if(scale == null) { return; }
		
		scale.Reset();
		scale.duration = 0.15f;
		// Starts from the current scale, for example 1.05 if the grow was cut short, so the button
		// does not jump before it shrinks back to 1.
		scale.from = a_Obj.transform.localScale;
		scale.to = new Vector3(1.0f,1.0f,1.0f);
		scale.Play(true);
	}
}
