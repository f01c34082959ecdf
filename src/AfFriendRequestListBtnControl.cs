/*
 * Controls one row of the incoming friend-request list. SetInfo stores the request's list index
 * and passes each field of an AfFriendRequestInfo to a private setter, which writes a sprite name
 * or label text and returns early when an object or component is missing. Start fills the accept
 * and reject captions from the word table. The Ok, Cancel and Icon clicks each send the stored
 * index to their own registered target and method, and two helpers scale a button up and back
 * down.
 */
using UnityEngine;

// フレンド申請リストボタンのコントローラ
public class AfFriendRequestListBtnControl : MonoBehaviour
{
	public GameObject ABtn_Ok = null;			// 許可ボタン
	public GameObject ABtn_Cancel = null;		// 拒否ボタン
	public GameObject AImg_BG = null;			// 背景
	public GameObject AImg_Icon = null;			// アイコン
	public GameObject AImg_IconBG = null;		// アイコン背景
    public GameObject AImg_IconAttribute = null;// アイコン属性
	public GameObject AImg_New = null;			// 新規フレンドアイコン

	public GameObject Label_FriendName = null;	// 名前
	public GameObject Label_FriendRank = null;	// ランク
	public GameObject Label_PetLv = null;		// Petレベル
    public GameObject Label_PlusCount = null;	// 加算回数
    public GameObject Label_ReceiveTime = null; // 申請を受けた時間

	public string OkBtnFunctionName = string.Empty; // Okボタン押下時に呼ぶ関数名
	public string CancelBtnFunctionName = string.Empty; // Cancelボタン押下時に呼ぶ関数名
	public string IconBtnFunctionName = string.Empty; // Iconボタン押下時に呼ぶ関数名

	/// <summary>
	/// Written by SetInfo and sent by all three click handlers, so SetInfo must run before a click
	/// can name the right request.
	/// </summary>
	int m_iIndex = 0;							// 対象の保持しているリストのインデックス

	public GameObject OkBtnTarget = null;				// Okボタン押下時に呼ぶ関数の実行先
	public GameObject CancelBtnTarget = null;			// Cancelボタン押下時に呼ぶ関数の実行先
	public GameObject IconBtnTarget = null;			// Iconボタン押下時に呼ぶ関数の実行先

	// Use this for initialization
	void Start ()
	{
		// Both captions are set once here, and nothing else in this class writes them again.
		SetOkBtnLabel();
		SetCancelBtnLabel();
	}

	void SetOkBtnLabel()
	{
		if(ABtn_Ok == null) { return; }

		UILabel label = ABtn_Ok.GetComponentInChildren<UILabel>();
		if(label == null) { return; }

        AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
        string Str = WordTable.GetOutputWords(290);//許可する

		label.text = Str;
	}

	void SetCancelBtnLabel()
	{
		if(ABtn_Cancel == null) { return; }

		UILabel label = ABtn_Cancel.GetComponentInChildren<UILabel>();
		if(label == null) { return; }

        AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
        string Str = WordTable.GetOutputWords(48);//拒否する

		label.text = Str;
	}

	//Okボタン押下時に呼ぶ関数と実行先の設定
	public void SetOkBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		// Overwrites any values set in the Inspector. A null target or an empty name disables the
		// click.
		OkBtnTarget = a_kTarget;
		OkBtnFunctionName = a_kFunctionName;
	}

	//Cancelボタン押下時に呼ぶ関数と実行先の設定
	public void SetCancelBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		CancelBtnTarget = a_kTarget;
		CancelBtnFunctionName = a_kFunctionName;
	}

	//Iconボタン押下時に呼ぶ関数と実行先の設定
	public void SetIconBtnDelegates(GameObject a_kTarget , string a_kFunctionName)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
	}

	public void SetInfo(AfFriendRequestInfo a_kInfo)
	{
		m_iIndex = a_kInfo.m_iIndex;

		SetIconName(a_kInfo.m_kIconName);		// アイコンの設定
		SetIconBgName(a_kInfo.m_kIconBgName);	// アイコン背景の設定
		SetIconAttribute(a_kInfo.m_iAttribute);	// アイコン属性の設定
		SetFriendName(a_kInfo.m_kFriendName);	// フレンド名設定
		SetFriendLv(a_kInfo.m_iFriendLv);		// フレンドランク設定

		SetPetLv(a_kInfo.m_iPetLv);				// 保持魔物のレベル設定
		SetPetPlusCount(a_kInfo.m_iPetPlusCount);	//加算回数設定

		SetNew(a_kInfo.m_bNew);					// 新規設定
		SetReceiveTime(a_kInfo.m_iReceiveTime);	// 受信時間設定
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
        // Joins the word-table entry, a space and the rank, so rank 8 gives the entry followed by
        // " 8".
        kSetString += a_iLv.ToString();

		label.text = kSetString;
	}

    // フレンドの保持魔物の加算回数設定
    void SetPetPlusCount(int a_iPlusCount)
    {
        if (Label_PlusCount == null) { return; }

        // A count of 0 or less hides the label, so a request with no additions shows nothing; a
        // count of 2 shows "+2".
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

	// フレンドの保持魔物のレベル設定
	void SetPetLv(int a_iLv)
	{
		if(Label_PetLv == null) { return; }

        // Activated before the label lookup, so the object is shown even when it has no UILabel
        // child.
        Label_PetLv.SetActive(true);

		UILabel label = Label_PetLv.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            string kSetString;
            AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
            string Str = WordTable.GetOutputWords(19);//Lv.

            kSetString = Str;
            // No space is added, unlike the rank text, so level 30 gives the entry followed
            // directly by "30".
            kSetString += a_iLv.ToString();

            label.text = kSetString;
        }
	}

	// 受信時間設定
	void SetReceiveTime(uint a_iReceiveTime)
	{
		if(Label_ReceiveTime == null) { return; }

		UILabel label = Label_ReceiveTime.GetComponentInChildren<UILabel>();
		if(label == null) { return; }

        // The shared utility turns the uint receive time into display text.
        label.text = AfGlobalData.Instance.m_kUtility.GetReceiveTime(a_iReceiveTime);
	}

	// 新規設定
	void SetNew(bool a_bNew)
	{
		if(AImg_New == null) { return; }

		// True shows the new marker and false hides it, which clears any marker left from earlier
		// data.
		AImg_New.SetActive(a_bNew);
	}

	void OnOkBtnClick()
	{
		// A missing target or an empty method name makes the click do nothing.
		if(OkBtnTarget != null && !string.IsNullOrEmpty(OkBtnFunctionName))
		{
			// Default SendMessage options apply, so Unity logs an error when no component on the
			// target has the named method. The argument is the request's list index.
			OkBtnTarget.SendMessage(OkBtnFunctionName, m_iIndex);
		}
	}

	void OnCancelBtnClick()
	{
		if(CancelBtnTarget != null && !string.IsNullOrEmpty(CancelBtnFunctionName))
		{
			// The reject click follows the same rules, with its own target and name.
			CancelBtnTarget.SendMessage(CancelBtnFunctionName, m_iIndex);
		}
	}

	void OnIconBtnClick()
	{
		if(IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
		{
			// Sends the same index again, this time to the icon target.
			IconBtnTarget.SendMessage(IconBtnFunctionName, m_iIndex);
		}
	}

	public void SetPlayStartBtnAni(GameObject a_Obj)
	{
		if(a_Obj == null) { return; }
		
		TweenScale scale = a_Obj.GetComponent<TweenScale>();
		if(scale == null) { return; }
		
		// Rewinding first makes every press replay the full grow from 1.0 to 1.1 over 0.15
		// seconds.
		scale.Reset();
		scale.duration = 0.15f;
		scale.from = new Vector3(1.0f,1.0f,1.0f);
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
		// Shrinking starts from the scale actually reached, for example 1.08 after an interrupted
		// grow, and returns to 1.0.
		scale.from = a_Obj.transform.localScale;
		scale.to = new Vector3(1.0f,1.0f,1.0f);
		scale.Play(true);
	}
}
