/*
 * Title header dialog. Init adds the title objects to m_ObjUIList for AllStopAni, finds the scene
 * object named AfBattleRewardLogic, and sets a default title from the word table. ShowAni and
 * HideAni play the tweener forward or back; Finished asks the reward logic to show its reward
 * info, but only after a show.
 */
using UnityEngine;

public class AfDialogBase : AfDialog
{
	public GameObject Img_TitleBG;// タイトル背景
	public GameObject Label_Title;// タイトルラベル

	bool m_bShowAni;// 表示フラグ
	AfBattleRewardLogic m_kMainLogic;// 戦闘結果ロジック

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Init()
	{
		m_ObjUIList.Add( Img_TitleBG );
		m_ObjUIList.Add( Label_Title );

		// 戦闘結果のメインロジック取得
		GameObject kMainObj = GameObject.Find("AfBattleRewardLogic");
		if( kMainObj != null )
		{
			m_kMainLogic = kMainObj.GetComponent<AfBattleRewardLogic>();
		}

		// 初期設定
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(95);
		// Unlike SetTitle, this assumes Label_Title and its UILabel exist.
		Label_Title.GetComponentInChildren<UILabel>().text = kTitle;
	}

	/// <summary>
	/// 表示アニメーション再生
	/// </summary>
	public void ShowAni()
	{
		gameObject.GetComponent<UITweener>().Play(true);

		m_bShowAni = true;
	}

	/// <summary>
	/// 非表示アニメーション再生
	/// </summary>
	public void HideAni()
	{
		gameObject.GetComponent<UITweener>().Play(false);

		m_bShowAni = false;
	}

	public void SetTitle( string a_kTitle )
	{
		if( Label_Title == null )
			return;

		UILabel kLabel = Label_Title.GetComponentInChildren<UILabel>();

		if( kLabel == null )
			return;

		kLabel.text = a_kTitle;
	}

	/// <summary>
	/// アニメーション完了時
	/// </summary>
	void Finished()
	{
		if( m_bShowAni == true )
		{
			if( m_kMainLogic != null )
				m_kMainLogic.ShowRewardInfoUI();
		}
	}
}
