/*
 * Fills a friend detail panel. Each public setter finds a UILabel or UISlicedSprite among the
 * children of its assigned object and writes text or a sprite name; it returns quietly when the
 * object or component is absent. Start sets the close button's caption from the global word table.
 * The Ok and Icon clicks forward to a target GameObject and method name registered through the
 * delegate setters, and they pass this component so the receiver can read the panel.
 */
using UnityEngine;

public class AfFriendInfoControl : MonoBehaviour
{
    public GameObject ABtn_Ok = null;		// 閉じるボタン
    public GameObject AImg_BG = null;		// 背景
    public GameObject AImg_Icon = null;		// アイコン
    public GameObject AImg_IconBG = null;	// アイコン背景
    public GameObject AImg_IconAttribute = null;	// アイコン属性

    public GameObject Label_FriendName = null;		// 名前
    public GameObject Label_FriendRank = null;		// ランク
    public GameObject Label_PetLv = null;			// Petレベル
    public GameObject Label_PlusCount = null;		// 加算回数

    public GameObject Label_LastPlayTime = null;	// 前回duelから

    public string OkBtnFunctionName = string.Empty; // Okボタン押下時に呼ぶ関数名

    public string IconBtnFunctionName = string.Empty; // Iconボタン押下時に呼ぶ関数名

    public GameObject OkBtnTarget = null;		// Okボタン押下時に呼ぶ関数の実行先

    public GameObject IconBtnTarget = null;		// Iconボタン押下時に呼ぶ関数の実行先

    void Start()
    {
        SetOkBtnLabel();
    }

    void SetOkBtnLabel()
    {
        if (ABtn_Ok == null) { return; }

        UILabel label = ABtn_Ok.GetComponentInChildren<UILabel>();
        if (label == null) { return; }

        AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
        string Str = WordTable.GetOutputWords(53);//閉じる

        label.text = Str;
    }

    //Okボタン押下時に呼ぶ関数と実行先の設定
    public void SetOkBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        // Replaces any values set in the Inspector. A null target or an empty name disables the Ok
        // click.
        OkBtnTarget = a_kTarget;
        OkBtnFunctionName = a_kFunctionName;
    }

    //Iconボタン押下時に呼ぶ関数と実行先の設定
    public void SetIconBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        IconBtnTarget = a_kTarget;
        IconBtnFunctionName = a_kFunctionName;
    }

    // アイコンアトラスの設定
    public void SetIconName(string a_kName)
    {
        if (AImg_Icon == null) { return; }

        UISlicedSprite sprite = AImg_Icon.GetComponentInChildren<UISlicedSprite>();
        if (sprite == null) { return; }

        sprite.spriteName = a_kName;
    }

    // アイコン背景のアトラスの設定
    public void SetIconBgName(string a_kName)
    {
        if (AImg_IconBG == null) { return; }

        UISlicedSprite sprite = AImg_IconBG.GetComponentInChildren<UISlicedSprite>();
        if (sprite == null) { return; }

		sprite.spriteName = a_kName;
    }

	// アイコン属性のアトラスの設定
	public void SetIconAttribute(int a_iType)
	{
		if(AImg_IconAttribute == null) { return; }
		
		UISlicedSprite sprite = AImg_IconAttribute.GetComponentInChildren<UISlicedSprite>();
		if(sprite == null) { return; }
		
		// The shared utility maps the attribute type to a sprite name, so callers pass a number
		// rather than a name.
		sprite.spriteName = AfGlobalData.Instance.m_kUtility.GetAttributeIconName(a_iType);
	}
	
    // フレンド名設定
    public void SetFriendName(string a_kName)
    {
        if (Label_FriendName == null) { return; }

        UILabel label = Label_FriendName.GetComponentInChildren<UILabel>();
        if (label == null) { return; }

        label.text = a_kName;
    }

    // フレンドランク設定
    public void SetFriendLv(int a_iLv)
    {
        if (Label_FriendRank == null) { return; }

        UILabel label = Label_FriendRank.GetComponentInChildren<UILabel>();
        if (label == null) { return; }

        // Joins the word-table entry, a space and the level, so level 12 gives the entry followed
        // by " 12".
        string kSetString;
        AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
        string Str = WordTable.GetOutputWords(103);//Lv.

        kSetString = Str;
        kSetString += " ";
        kSetString += a_iLv.ToString();

        label.text = kSetString;
    }

	// 最終プレイ時間設定
	public void SetLastPlayTime(uint a_iLastPlayTime)
	{
        if (Label_LastPlayTime == null) { return; }

        UILabel label = Label_LastPlayTime.GetComponentInChildren<UILabel>();
        if (label == null) { return; }

        // The shared utility turns the raw uint time into display text.
        label.text = AfGlobalData.Instance.m_kUtility.GetLastPlayTime(a_iLastPlayTime);
	}
	
	
    // フレンドの保持魔物の加算回数設定
    public void SetPetPlusCount(int a_iPlusCount)
    {
        if (Label_PlusCount == null) { return; }

        // A count of zero or less hides the label entirely, so "+0" never appears.
        if (a_iPlusCount <= 0)
        {
            Label_PlusCount.SetActive(false);
            return;
        }

        Label_PlusCount.SetActive(true);

        UILabel label = Label_PlusCount.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            // A count of 3 becomes "+3".
            string kWorkString = "+" + a_iPlusCount.ToString();
            label.text = kWorkString;
        }

        UITweener tweener = Label_PlusCount.GetComponentInChildren<UITweener>();
        if (tweener != null)
        {
            // Disabling the child tweener keeps it from animating the label while the label shows
            // this value.
            tweener.enabled = false;
        }

        Label_PlusCount.SetActive(true);
    }

    // フレンドの保持魔物のレベル設定
    public void SetPetLv(int a_iLv)
    {
        if (Label_PetLv == null) { return; }

        Label_PetLv.SetActive(true);

        UILabel label = Label_PetLv.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            // Sets the label fully opaque so it is visible even if an earlier tween left it faded.
            label.alpha = 1.0f;

            string kSetString;
            AfOutputWordTable WordTable = AfGlobalData.Instance.m_kOutputWordTable;
            string Str = WordTable.GetOutputWords(19);//Lv.

            kSetString = Str;
            // No space is inserted here, unlike SetFriendLv, so level 7 gives the entry followed
            // directly by "7".
            kSetString += a_iLv.ToString();

            label.text = kSetString;
        }

        UITweener tweener = Label_PetLv.GetComponentInChildren<UITweener>();
        if (tweener != null)
        {
            tweener.enabled = false;
        }
    }

    void OnOkBtnClick()
    {
        // Clicks do nothing until SetOkBtnDelegates has supplied both a target and a non-empty
        // method name.
        if (OkBtnTarget != null && !string.IsNullOrEmpty(OkBtnFunctionName))
        {
            // DontRequireReceiver stops Unity from logging an error when no component on the
            // target has that method. The panel itself is passed as the argument.
            OkBtnTarget.SendMessage(OkBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnIconBtnClick()
    {
        if (IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
        {
            // Follows the same rules as the Ok click, using the Icon target and name.
            IconBtnTarget.SendMessage(IconBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
