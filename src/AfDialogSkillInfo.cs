/*
 * Drives a skill information dialog with six frames: four item slots followed by two pet slots.
 * SetUp gathers the frames into an ordered list once and writes fixed labels. SetSkillInfo then
 * picks a frame by its equip type, finds the frame's child objects by name, and fills it with
 * either an empty state or an icon and two skill lines. ShowAni and HideAni play slide tweens on
 * two groups and turn the lobby button off. When OnFinishedHideAni runs, it turns the lobby button
 * back on and calls the caller's delegate, but only after a hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfDialogSkillInfo : AfDialog
{
	public GameObject AniGroup1;
	public GameObject ABtn_Back;
	public GameObject AImgLabel_Title;

	public GameObject AniGroup2;
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject AImg_BG3;
	public GameObject AImgLabel_ItemSkill;
	public GameObject AImgLabel_PetSkill;
	public GameObject Pet_1;
	public GameObject Pet_2;
	public GameObject Item_1;
	public GameObject Item_2;
	public GameObject Item_3;
	public GameObject Item_4;
	/// <summary>
	/// Filled by SetUp; the list position is the equip type index used by SetLabel and
	/// SetSkillInfo.
	/// </summary>
	List<GameObject> m_kSkillInoList = new List<GameObject>();

	// 隠しアニメが終了した時のデリゲート
	public delegate void BtnFunc();
	/// <summary>
	/// Set by HideAniDelegates and called from OnFinishedHideAni only when the animation that ended
	/// was a hide.
	/// </summary>
	private BtnFunc m_kHideAniDelegate;

	// アニメ中かどうか？
	private bool m_bShowAni;     // 表示時？
	/// <summary>
	/// m_bPlayAni makes OnBackBtn ignore presses until OnFinishedHideAni clears it; m_bShowAni
	/// tells that handler whether a show or a hide ended.
	/// </summary>
	private bool m_bPlayAni;     // 実行中？

	static System.Collections.Generic.Dictionary<string, int> afp;



	public  AfDialogSkillInfo(){}


	// 準備処理
	public void SetUp()
	{
		// m_bSetUp comes from AfDialog; without this guard a second call would append the six
		// frames again and run the label pass over twelve entries.
		if (m_bSetUp)
		{
			return;
		}

		// リスト作成
		m_kSkillInoList.Add(Item_1);
		m_kSkillInoList.Add(Item_2);
		m_kSkillInoList.Add(Item_3);
		m_kSkillInoList.Add(Item_4);
		m_kSkillInoList.Add(Pet_1);
		m_kSkillInoList.Add(Pet_2);

		// ラベルにメッセージをセット
		SetLabel();

		m_bSetUp = true;
	}



	// ラベルをセット
	private void SetLabel()
	{
		// ウインドウタイトル
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(233);
		SetObjLabel(AImgLabel_Title, kText);

		// サブ見出し
		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(234);
		SetObjLabel(AImgLabel_PetSkill, kText);

		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(235);
		SetObjLabel(AImgLabel_ItemSkill, kText);

		// スキル情報枠のメッセージ
		for (int i=0; i<m_kSkillInoList.Count; ++i)
		{
			// Only the first child named Label_NoEquip in each frame is written, because of the
			// break; frames without such a child are skipped silently.
			for (int j=0; j<m_kSkillInoList[i].transform.childCount; ++j)
			{
				GameObject kText_Obj = m_kSkillInoList[i].transform.GetChild(j).gameObject;
				if (kText_Obj.gameObject.name == "Label_NoEquip")
				{
					// Pet frames (indices 4 and 5) get string 10164 and item frames get 10165;
					// SetSkillInfo makes the same split for unequipped slots.
					if (i > 3)
					{
						kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10164);
					}
					else
					{
						kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10165);
					}

					SetObjLabel(kText_Obj, kText);
					break;
				}

			}
		}
	}



	/// <summary>
	/// Input for SetSkillInfo. iEquipType picks the frame, bNoEquip selects the empty state, and
	/// each skill line shows its name and level only when its bNoSkill flag is false. Both flags
	/// default to true, so a record with no skills filled in shows the placeholder text on both
	/// lines.
	/// </summary>
	public class AfInfo
	{
		public bool bNoEquip = false;	// 装備不可能表示かどうか？
		public string kIconName = string.Empty;
		public string kIconBgName = string.Empty;
		public int iEquipType;
		public int iGrade;
		public int iElement;

		public bool bNoSkill_1 = true;
		public int iLv_1;
		public int iMaxLv_1;
		public string kSkillName_1 = string.Empty;
		public string kSkillDesc_1 = string.Empty;

		public bool bNoSkill_2 = true;
		public int iLv_2;
		public int iMaxLv_2;
		public string kSkillName_2 = string.Empty;
		public string kSkillDesc_2 = string.Empty;
	}

	/// <summary>
	/// Returns without changing anything for a null record, an out-of-range type, or a frame
	/// missing any of its five named children.
	/// </summary>
	public void SetSkillInfo(AfInfo a_kInfo)
	{
		if (a_kInfo == null)
		{
			return;
		}

		// The valid range is 0 to Count-1; before SetUp the list is empty, so every call returns
		// here.
		if (a_kInfo.iEquipType < 0 || a_kInfo.iEquipType >= m_kSkillInoList.Count)
		{
			return;
		}

		// 対象リスト取得
		GameObject kTargetObj = m_kSkillInoList[a_kInfo.iEquipType];

		GameObject kBG_Obj = null;
		GameObject kIcon_Obj = null;
		GameObject kText_Obj_1 = null;
		GameObject kText_Skill_1 = null;
		GameObject kText_Skill_2 = null;

		// Children are matched by exact name; if two children share a name, the later one is used.
		for (int i=0; i<kTargetObj.transform.childCount; ++i)
		{
			string kObjName = kTargetObj.transform.GetChild(i).name;
			switch(kObjName)
			{
				case "AImg_BG":
					{
						kBG_Obj = kTargetObj.transform.GetChild(i).gameObject;
					}
					break;

				case "AImg_Icon":
					{
						kIcon_Obj = kTargetObj.transform.GetChild(i).gameObject;
					}
					break;

				case "Label_NoEquip":
					{
						kText_Obj_1 = kTargetObj.transform.GetChild(i).gameObject;
					}
					break;


				case "Label_Skill_1":
					{
						kText_Skill_1 = kTargetObj.transform.GetChild(i).gameObject;
					}
					break;

				case "Label_Skill_2":
					{
						kText_Skill_2 = kTargetObj.transform.GetChild(i).gameObject;
					}
					break;

			}
		}

		if (kBG_Obj == null ||
			kIcon_Obj == null ||
			kText_Obj_1 == null ||
			kText_Skill_1 == null ||
			kText_Skill_2 == null)
		{
			return;
		}

		// In the empty state the frame gets the "_no" background sprite, the slot message, an icon
		// cleared down to its equip type, and blank skill lines.
		if (a_kInfo.bNoEquip == true)       // 装備していない場合
		{
			// 背景
			kBG_Obj.GetComponentInChildren<UISlicedSprite>().spriteName = "Pet_Skill_Bg_no";

			// 装備不可メッセージ
			string kText = string.Empty;
			if (a_kInfo.iEquipType > 3)
			{
				kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10164);
			}
			else
			{
				kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10165);
			}
			kText_Obj_1.GetComponentInChildren<UILabel>().text = kText;

			// アイコン
			AfUIItemIconControl kIcon = kIcon_Obj.GetComponent<AfUIItemIconControl>();
			if (kIcon != null)
			{
				// Empty icon and background names, with grade and element passed as 0.
				kIcon.SetIcon(string.Empty, string.Empty, a_kInfo.iEquipType, 0, 0);
			}

			// スキル説明も消す
			kText_Skill_1.GetComponentInChildren<UILabel>().text = string.Empty;
			kText_Skill_2.GetComponentInChildren<UILabel>().text = string.Empty;
			
		}
		else
		{
			kBG_Obj.GetComponentInChildren<UISlicedSprite>().spriteName = "Pet_Skill_Bg";
			kText_Obj_1.GetComponentInChildren<UILabel>().text = string.Empty;

			// アイコンセット
			AfUIItemIconControl kIcon = kIcon_Obj.GetComponent<AfUIItemIconControl>();
			if (kIcon != null)
			{
				kIcon.SetIcon(a_kInfo.kIconName, a_kInfo.kIconBgName, a_kInfo.iEquipType, a_kInfo.iGrade, a_kInfo.iElement);
			}

			// スキル１
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10108);
			if (a_kInfo.bNoSkill_1 == false)
			{
				kText = a_kInfo.kSkillName_1 + " ";
				string kText_Lv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
				kText_Lv += a_kInfo.iLv_1.ToString();
				kText_Lv += " / ";
				kText_Lv += a_kInfo.iMaxLv_1.ToString();

				kText += kText_Lv;
				kText += "\n";
				kText += a_kInfo.kSkillDesc_1;
			}
			kText_Skill_1.GetComponentInChildren<UILabel>().text = kText;

			// スキル２
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10108);
			if (a_kInfo.bNoSkill_2 == false)
			{
				kText = a_kInfo.kSkillName_2 + " ";
				string kText_Lv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
				kText_Lv += a_kInfo.iLv_2.ToString();
				kText_Lv += " / ";
				kText_Lv += a_kInfo.iMaxLv_2.ToString();

				kText += kText_Lv;
				kText += "\n";
				kText += a_kInfo.kSkillDesc_2;
			}
			kText_Skill_2.GetComponentInChildren<UILabel>().text = kText;

		}
	}





	// 表示アニメ開始
	public void ShowAni()
	{
		// The Android back key is rerouted to this dialog's OnBackBtn on every show.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = this.OnBackBtn;

		// 開始
		m_bShowAni = true;
		// m_bShowAni is true here, so the finish handler will not run the hide delegate after this
		// animation.
		m_bPlayAni = true;

		// ホームボタンを無効にする
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);


		// 再生
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
	}



	// 隠しアニメ開始
	public void HideAni()
	{
		// 開始
		m_bShowAni = false;
		// m_bShowAni is false here, so the delegate runs when this animation ends.
		m_bPlayAni = true;

		// ホームボタンを無効にする
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);


		// 再生
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
	}



	// 隠しアニメが終了した時に終わるデリゲート
	public void HideAniDelegates(AfDialogSkillInfo.BtnFunc a_kDelegate)
	{
		// Replaces any earlier delegate; only one is kept.
		m_kHideAniDelegate = a_kDelegate;
	}




	//=========================================================================
	// 隠しアニメ終了時
	//=========================================================================
	void OnFinishedHideAni()
	{
		// 終了
		m_bPlayAni = false;

		// ホームボタン戻す
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);


		// 隠しアニメ終了のデリゲート実行
		if ((m_bShowAni == false) &&
			(m_kHideAniDelegate != null))
		{
			// The lobby button is restored after either animation, but the delegate runs only
			// after a hide.
			m_kHideAniDelegate();
		}
	}



	//=========================================================================
	// Backボタン処理
	//=========================================================================
	void OnBackBtn()
	{
		// ボタンが有効でないとき
		if (ABtn_Back.activeSelf == false)
		{
			// An inactive back button also blocks the Android back key, because both reach this
			// method.
			return;
		}

		// 実行中の場合
		if (m_bPlayAni)
		{
			// Presses during a show or hide are dropped, so a hide cannot restart a tween that is
			// still running.
			return;
		}

		// SEを流す
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);

		// アニメ開始
		HideAni();
	}








}
