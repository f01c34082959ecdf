/*
 * Drives a stage selection dialog. Callers add AfStageInfo records, and AllStageAdd adds one
 * scroll panel cell per record; the panel's onSetValue callback fills each cell and keeps
 * m_kStageList in order as cells are reused. Show and hide tween the header, element tip, event
 * box and every tracked cell while input is blocked. ResetTweenPos chooses one cell whose tween
 * reports to FinishedHideAni, which unblocks input and forwards the result to the registered show
 * or hide target by SendMessage. Back and stage buttons are forwarded by method name too, unless
 * an animation is running or m_bBtnAtive is false.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage List情報
/// </summary>
public class AfStageInfo
{
	public bool m_bClear = false;
	public bool m_bNew = false;
	public int m_iIndex = -1;
	public string m_kName = string.Empty;
	public string m_kTopDesc = string.Empty;
	public string m_kBottomDesc = string.Empty;
}

/// <summary>
/// Stage List情報一覧
/// </summary>
public class AfStageInfoList
{
	List<AfStageInfo> m_kStageInfoList = new List<AfStageInfo>();

	// Stage情報追加
	public void AddStageInfo(AfStageInfo a_kInfo)
	{
		if (a_kInfo == null)
		{
			return;
		}

		m_kStageInfoList.Add(a_kInfo);
	}

	// 全削除
	public void RemoveAll()
	{
		m_kStageInfoList.Clear();
	}

	// 総数を返す
	public int GetCount()
	{
		return m_kStageInfoList.Count;
	}


	// 指定した番号のStage情報を返す
	public AfStageInfo GetStageInfo(int a_iIndex)
	{
		// Returns null for an index at or past the count; OnSetValue checks the count before
		// calling.
		if (m_kStageInfoList.Count <= a_iIndex)
		{
			return null;
		}

		return m_kStageInfoList[a_iIndex];
	}
}


/// <summary>
/// マルチトップ画面のダイアログ
/// </summary>
public class AfDialogStageList : AfDialog
{
	public GameObject AniGroup1;
	public GameObject ABtn_Back;
	public GameObject AImgLabel_Title;
	public GameObject AImg_ZoneElement;
	public GameObject AniGroup2;
	public GameObject DraggablePanel;
	public GameObject ElementTip;	// 属性表記
	public GameObject Event;		// イベント期間
	public GameObject EventDesc;	// イベントタイトル

	GameObject ShowAniTarget;
	GameObject HideAniTarget;
	GameObject BackBtnTarget;
	GameObject StageBtnTarget;

	string ShowAniFunctionName = string.Empty;
	string HideAniFunctionName = string.Empty;
	string BackBtnFunctionName = string.Empty;
	string StageBtnFunctionName = string.Empty;

	AfUIDraggablePanel	m_kDragglePanel;
	AfStageInfoList m_kStageInfoList = new AfStageInfoList();

	List<GameObject> m_kStageList = new List<GameObject>();

	// アニメ中かどうか？
	bool m_bShowAni;        // 表示時？
	public bool m_bPlayAni;          // 実行中？
	/// <summary>
	/// True from AllStageAdd until the next ShowAni; while it is set, OnSetValue appends cells
	/// instead of rotating the list.
	/// </summary>
	bool m_bFirstSetValue;  // 初めて情報がセットされた時？


	/// <summary>
	/// When false, the back and stage buttons do nothing even if no animation is running.
	/// </summary>
	public bool m_bBtnAtive = true;



	protected override void Init()
	{
		// Replaces the list built by the field initializer.
		m_kStageInfoList = new AfStageInfoList();

		if (DraggablePanel != null)
		{
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			// The panel fills its cells by calling OnSetValue with the cell's record index.
			m_kDragglePanel.onSetValue = this.OnSetValue;
		}
	}

	//=========================================================================

	// 表示アニメが終了した時に実行するデリゲート
	public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Each callback is stored as an object and a method name for SendMessage; a null target or
		// an empty name turns that callback off.
		ShowAniTarget = a_kTarget;
		ShowAniFunctionName = a_kFunctionName;
	}

	// 隠しアニメが終了した時に実行するデリゲート
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}


	// Backボタンが押された時に実行するデリゲート
	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Registering a back target also routes the Android back key to this dialog.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = this.OnBackBtn;
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}

	// Stage Btnが押された時に実行するデリゲート
	public void StageBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		StageBtnTarget = a_kTarget;
		StageBtnFunctionName = a_kFunctionName;
	}

	//=========================================================================

	// 表示アニメ開始
	public void ShowAni()
	{
		// 操作を受け付けないようにする
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		// 座標を再計算して、フラグを隠しアニメにしたうえで最下部リストを探して、デリゲートのセットを行う
		ResetTweenPos();

		// 再生
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		ElementTip.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		Event.GetComponent<AfTweenPosAniControl>().PlayAni(true);

		for (int i=0; i < m_kStageList.Count; ++i)
		{
			m_kStageList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
		}

		// 開始
		m_bFirstSetValue = false;
		m_bShowAni = true;
		m_bPlayAni = true;

		// ホームボタンを無効にする
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}



	// 隠しアニメ開始
	public void HideAni()
	{
		// 操作を受け付けないようにする
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

		// 座標を再計算して、フラグを隠しアニメにしたうえで最下部リストを探して、デリゲートのセットを行う
		ResetTweenPos();

		// 再生
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		ElementTip.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		Event.GetComponent<AfTweenPosAniControl>().PlayAni(false);

		for (int i = 0; i < m_kStageList.Count; ++i)
		{
			m_kStageList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}
		
		// 開始
		m_bShowAni = false;
		m_bPlayAni = true;

		// ホームボタンを無効にする
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}




	//=========================================================================

	// Zone属性のセット
	public void SetZoneElement(string a_kIconName)
	{
		if(AImg_ZoneElement == null)
		{
			return;
		}

		AImg_ZoneElement.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
	}

	// イベントをセットする
	public void SetEvent(bool a_bActive, string a_kDesc)
	{
		// イベントの表示を可能・不可能にする
		Event.SetActive(a_bActive);

		// 可能時は文字をセットする
		if (a_bActive == true)
		{
			EventDesc.GetComponentInChildren<UILabel>().text = a_kDesc;
		}
	}

	// 属性表記の表示・非表示
	public void ShowElementTip(bool a_bShow)
	{
		ElementTip.SetActive(a_bShow);
	}

	//=========================================================================
	// タイトル名セット
	//=========================================================================
	public void SetTitleName(string a_kTitle)
	{
		if(AImgLabel_Title == null)
		{
			return;
		}

		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{
			return;
		}

		kLabel.text = a_kTitle;
	}

	//=========================================================================

	// Stage情報追加
	public void AddStageInfo(AfStageInfo a_kInfo)
	{
		m_kStageInfoList.AddStageInfo(a_kInfo);
	}

	//=========================================================================

	// 追加した情報を全セットする
	public void AllStageAdd()
	{
		// Without a panel nothing is added and m_bFirstSetValue stays as it was.
		if(m_kDragglePanel == null)
		{
			return;
		}

		m_bFirstSetValue = true;

		int iCount = m_kStageInfoList.GetCount();
		for (int i = 0; i < iCount; ++i)
		{
			// セルを足してこれによってOnSetValueが呼ばれる
			m_kDragglePanel.AddCell();
		}

		// 5コマを超える場合
		if (m_kStageInfoList.GetCount() > 5)
		{
		    DraggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 1.0f, 0.0f);
		}
		else
		{
			DraggablePanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 0.0f, 0.0f);
		}

		// TweenPotitionを取り出して、０件の場合は終了時のデリゲートをセットする
		TweenPosition TweenPos = AniGroup1.GetComponent<TweenPosition>();
		if (TweenPos != null)
		{
			// With no records, ResetTweenPos returns early and no cell carries the callback, so
			// the header tween calls FinishedHideAni instead. Otherwise the callback is cleared
			// here so only the chosen cell reports.
			if (m_kStageInfoList.GetCount() == 0)
			{
				TweenPos.eventReceiver = this.gameObject;
				TweenPos.callWhenFinished = "FinishedHideAni";
			}
			else
			{
				TweenPos.eventReceiver = null;
				TweenPos.callWhenFinished = string.Empty;
			}
		}
	}

	//=========================================================================

	// 全ての情報を削除する
	public void RemoveAllStageInfo()
	{
		// 内部データをクリア
		m_kStageInfoList.RemoveAll();
		// Tracked cells are dropped along with the records.
		m_kStageList.Clear();

		// ペネルのリセット
		if(m_kDragglePanel != null)
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}






	//=========================================================================

	// 指定した番号のセルをセットする
	void OnSetValue(int index, GameObject cell)
	{
		// 無効
		if (m_kStageInfoList.GetCount() <= index ||
			cell == null)
		{
			// An index past the records or a null cell is ignored.
			return;
		}

		// Stage情報を取り出す
		AfStageInfo kInfo = m_kStageInfoList.GetStageInfo(index);
		if (kInfo == null)
		{
			return;
		}

		// Btnを取り出す
		AfStageBtnControl Btn = cell.GetComponentInChildren<AfStageBtnControl>();
		TweenPosition TweenPos = cell.GetComponent<TweenPosition>();
		if (Btn == null ||
			TweenPos == null)
		{
			return;
		}
		
		//---------------------------------------------------------------------
		
		// ボタンのセット
		Btn.SetIndex(kInfo.m_iIndex);
		Btn.SetName(kInfo.m_kName);
		Btn.SetTopDesc(kInfo.m_kTopDesc);
		Btn.SetBottomDesc(kInfo.m_kBottomDesc);
		Btn.ShowClearIcon(kInfo.m_bClear);
		Btn.ShowNewIcon(kInfo.m_bNew);

		// Btnデリゲートのセット
		Btn.SetBtnDelegates(this.gameObject, "OnStageBtn");
		
		//---------------------------------------------------------------------

		// 情報を初めてセットする場合
		if (m_bFirstSetValue == true)
		{
			// 初期ポジションを右端にする
			Vector3 StartPos = cell.transform.localPosition;
			// On the first fill each cell starts at x 640 and tweens to x 0 at its own y; a cell
			// at y -120 moves from (640, -120) to (0, -120).
			StartPos.x = 640;
			cell.transform.localPosition = StartPos;

			TweenPos.from = new Vector3(640, StartPos.y, 0);
			TweenPos.to = new Vector3(0, StartPos.y, 0);

			m_kStageList.Add(cell);
		}

		// 情報を更新する（先頭のセルを再利用する場合）
		else if(m_kStageList[0] == cell)
		{
			m_kStageList.RemoveAt(0);
			m_kStageList.Add(cell);
		}

		// 情報を更新する
		else
		{
			m_kStageList.RemoveAt(m_kStageList.Count - 1);
			m_kStageList.Insert(0, cell);
		}
	}

	//=========================================================================
	// TweenPosを再計算する
	//=========================================================================
	void ResetTweenPos()
	{
		// An empty list has no cell to carry the callback; AllStageAdd covers that case by using
		// AniGroup1 instead.
		if (m_kStageList.Count < 1)
		{
			return;
		}

		// センターとなるY座標計算
		Vector3 CenterPos = DraggablePanel.gameObject.transform.localPosition;
		// CellMargin is the height of one row: the cell height plus the vertical margin.
		float CellMargin = m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y;
		float PanelMin = CenterPos.y;
		float PanelMax = CenterPos.y + m_kDragglePanel.clipSize.y;

		// 終了時のデリゲートをセットするIndex
		int iSelect = 0;
		int iOffsetIndex = 0;

		// 座標のスキャン
		for (int i = 0; i < m_kStageList.Count; ++i)
		{
			Vector3 ObjPos = m_kStageList[i].transform.localPosition;
			TweenPosition TweenPos = m_kStageList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl PosControl = m_kStageList[i].GetComponent<AfTweenPosAniControl>();

			if (TweenPos == null ||
				PosControl == null)
			{
				continue;
			}

			// Every cell's callback is cleared first, so at most the one chosen below reports
			// completion.
			TweenPos.eventReceiver = null;
			TweenPos.callWhenFinished = string.Empty;

			// 表示できない下のほうのオブジェクト
			if (Mathf.Abs(ObjPos.y) + CellMargin < PanelMin)
			{
				continue;
			}

			// 表示できない上のほうのオブジェクト
			if (Mathf.Abs(ObjPos.y) > PanelMax)
			{
				// A cell beyond PanelMax gets list index 0 and is chosen only if iSelect is still
				// 0.
				if (iSelect == 0)
				{
					iSelect = i;
				}

				PosControl._ListIndex = 0;
			}
			else
			{
				// Cells inside the range get list indices 0, 1, 2 and so on, and the last of them
				// is chosen. For example, with cells 0 to 2 inside and cell 3 beyond, cell 3 finds
				// iSelect already at 2, so cell 2 keeps the callback.
				iSelect = i;

				PosControl._ListIndex = iOffsetIndex;
				TweenPos.eventReceiver = null;
				TweenPos.callWhenFinished = string.Empty;

				iOffsetIndex++;
			}
		}


		// 最下位に登録する
		TweenPosition TweenPos_Select = m_kStageList[iSelect].GetComponent<TweenPosition>();
		TweenPos_Select.eventReceiver = this.gameObject;
		TweenPos_Select.callWhenFinished = "FinishedHideAni";
	}



	//=========================================================================
	// 隠しアニメ終了時
	//=========================================================================
	void FinishedHideAni()
	{
		// 終了
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		// Runs at the end of both show and hide, and undoes the input block and lobby button
		// change made when the animation started.
		m_bPlayAni = false;

		// ホームボタン戻す
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);


		// アニメが表示状態の場合
		if (m_bShowAni == true)
		{
			if(ShowAniTarget != null &&
				string.IsNullOrEmpty(ShowAniFunctionName) == false)
			{
				// The dialog passes itself as the argument; with DontRequireReceiver, a target
				// without that method is skipped without an error.
				ShowAniTarget.SendMessage(ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}			
		}
		else
		{
			if(HideAniTarget != null &&
				string.IsNullOrEmpty(HideAniFunctionName) == false)
			{
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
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
			return;
		}

		// 実行中と操作をしていない場合
		if (m_bPlayAni)
		{
			return;
		}

		// 特別な操作が有効の場合
		if (m_bBtnAtive == false)
		{
			return;
		}

		// デリゲート適応
		if (BackBtnTarget != null &&
			string.IsNullOrEmpty(BackBtnFunctionName) == false)
		{
			// The dialog does not hide itself here; the back target decides what happens next.
			BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// SEを流す
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
	}



	//=========================================================================
	// Stage btn on
	//=========================================================================
	void OnStageBtn(int a_iIndex)
	{
		// 実行中と操作をしていない場合
		if (m_bPlayAni)
		{
			return;
		}

		// 特別な操作が有効の場合
		if (m_bBtnAtive == false)
		{
			return;
		}

		// デリゲート適応
		if (StageBtnTarget != null &&
			string.IsNullOrEmpty(StageBtnFunctionName) == false)
		{
			// This call uses Unity's default SendMessage options, so a target without the method
			// logs an error.
			StageBtnTarget.SendMessage(StageBtnFunctionName, a_iIndex);
		}

		// SEを流す
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}

}
