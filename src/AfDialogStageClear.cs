/*
 * Plays a stage-clear banner as a chain of animations, where each Finished handler starts the next
 * step. ShowAni places and animates the two backgrounds. On a first clear, the icon and then the
 * description follow and a jewel count effect runs in the lobby; otherwise the banner waits 1.5
 * seconds and hides. When the background's hide animation ends, the dialog deactivates and calls
 * the supplied delegate.
 */
using System.Collections;
using UnityEngine;

public class AfDialogStageClear : AfDialog
{
	public delegate void Func();

	public GameObject Img_BG;
	public GameObject Img_BG2;
	public GameObject Label_Desc;
	public GameObject AImg_ItemIcon;
	Func m_kHideAniDelegate;	

	bool m_bShowAni;            // アニメ中かどうか？
	bool m_bFirstClear;


	/// <summary>
	/// These four objects make up m_ObjUIList, which ShowAni deactivates before every run.
	/// </summary>
	protected override void Init()
	{
		m_ObjUIList.Add(Img_BG);
		m_ObjUIList.Add(Img_BG2);
		m_ObjUIList.Add(Label_Desc);
		m_ObjUIList.Add(AImg_ItemIcon);
	}



	// クリア時の許可を開始する
	public void ShowAni(bool a_bFirst, string a_kDesc, Func a_kDelegate)
	{
		// メンバにセットする
		m_bFirstClear = a_bFirst;
		m_kHideAniDelegate = a_kDelegate;

		// クリアの説明
		Label_Desc.SetActive(true);
		// The text is set before the loop below deactivates the label; only FinishedIconAni shows
		// it again, and only on a first clear.
		Label_Desc.GetComponentInChildren<UILabel>().text = a_kDesc;


		// オブジェクト全て非表示
		for (int i = 0; i < m_ObjUIList.Count; ++i)
		{
			m_ObjUIList[i].SetActive(false);
		}

		// BG表示
		Img_BG.SetActive(true);
		Img_BG2.SetActive(true);

		// 初クリアとマルチクリアでポジションが違う
		float pos = a_bFirst ? -175.0f : -265.0f;
		Vector3 v = Img_BG.transform.localPosition;
		v.y = pos;
		Img_BG.transform.localPosition = v;

		v = Img_BG2.transform.localPosition;
		v.y = pos;
		Img_BG2.transform.localPosition = v;


		// オブジェクを表示
		PlayControlAni(Img_BG, true);
		PlayControlAni(Img_BG2, true);

		m_bShowAni = true;
	}



	// クリア時の許可を終了する
	public void HideAni()
	{
		// オブジェクを非表示
		PlayControlAni(Img_BG, false);

		// 初クリアの場合
		if (m_bFirstClear == true)
		{
			// The icon and description are animated out only on a first clear, because only then
			// were they shown.
			PlayControlAni(AImg_ItemIcon, false);
			PlayControlAni(Label_Desc, false);
		}

		// フラグを隠しアニメ中にする
		m_bShowAni = false;
	}


	//=========================================================================
	// 背景のアニメ終了
	//=========================================================================
	void FinishedBgAni()
	{
		// 表示状態の場合
		if (m_bShowAni == true)
		{
			// FinishedBgAni runs after both the show and the hide of the background; m_bShowAni
			// tells which one ended.
			if (m_bFirstClear == true)
			{
				// アイコン表示
				AImg_ItemIcon.SetActive(true);
				PlayControlAni(AImg_ItemIcon, true);

				// ジュエル表示を増やす演出
				AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if (kLobbyLogic)
				{
					// The jewel effect uses the current jewel count from global data, then the
					// lobby character UI is refreshed.
					StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeJewel(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel));
					MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
				}
			}
			else
			{
				// Other clears skip the icon and description and go straight to the timed hide.
				StartCoroutine(WaitHideAni());
			}
		}
		else
		{
			// 非表示
			SetActive(false);

			// アニメ終了のデリゲート
			if (m_kHideAniDelegate != null)
			{
				m_kHideAniDelegate();
			}
		}
	}






	//=========================================================================
	// アイコンのアニメ終了
	//=========================================================================
	void FinishedIconAni()
	{
		// 表示状態の場合、かつ、初クリアの場合
		if ((m_bShowAni == true) &&
			(m_bFirstClear == true))
		{
			// 説明文
			Label_Desc.SetActive(true);
			PlayControlAni(Label_Desc, true);
		}
	}

	//=========================================================================
	// 説明文が終了した場合
	//=========================================================================
	void FinishedDescAni()
	{
		// 表示状態の場合
		if (m_bShowAni == true)
		{
			StartCoroutine(WaitHideAni());
		}
	}


	/// <summary>
	/// Both the non-first path and FinishedDescAni end here, waiting 1.5 seconds before calling
	/// HideAni.
	/// </summary>
	IEnumerator WaitHideAni()
	{
		// 少し見せておく
		yield return new WaitForSeconds(1.5f);

		// 終了させる
		HideAni();
	}
}
