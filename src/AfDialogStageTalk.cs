/*
 * Shows one line of stage dialogue with a speaker portrait and name on either the left or the
 * right side, and showing one side hides the other. Each portrait is loaded through the shared
 * utility from the "StageTalk/" path, using the texture's current local scale.
 */
using UnityEngine;

public class AfDialogStageTalk : AfDialog
{
	public GameObject AImg_BG;
	public GameObject Label_Talk;
	public GameObject Left;
	public GameObject L_Img_Model;
	public GameObject L_AImg_NameBG;
	public GameObject L_Label_Name;
	public GameObject Right;
	public GameObject R_Img_Model;
	public GameObject R_AImg_NameBG;
	public GameObject R_Label_Name;



	//---------------------------------------------------------------------

	protected override void Init()
	{
	}

	/// <summary>
	/// GetTalk reads back the same label, so it returns whatever SetTalk last stored.
	/// </summary>
	public void SetTalk(string a_kTalk)
	{
		Label_Talk.GetComponentInChildren<UILabel>().text = a_kTalk;
	}

	public string GetTalk()
	{
		return Label_Talk.GetComponentInChildren<UILabel>().text;
	}


	public void ShowLeft(string a_kImgName, string a_kName)
	{
		Right.SetActive(false);
		Left.SetActive(true);

		// 画像のセット
		Vector3 v = (L_Img_Model.GetComponentInChildren<UITexture>().transform).localScale;
		L_Img_Model.GetComponentInChildren<UITexture>().mainTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("StageTalk/" + a_kImgName, v.x, v.y);

		// 名前のセット
		L_Label_Name.GetComponentInChildren<UILabel>().text = a_kName;
	}



	public void ShowRight(string a_kImgName, string a_kName)
	{
		Left.SetActive(false);
		Right.SetActive(true);

		// 画像のセット
		Vector3 v = (R_Img_Model.GetComponentInChildren<UITexture>().transform).localScale;
		R_Img_Model.GetComponentInChildren<UITexture>().mainTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("StageTalk/" + a_kImgName, v.x, v.y);

		// 名前のセット
		R_Label_Name.GetComponentInChildren<UILabel>().text = a_kName;
	}



}
