/*
 * Fills a dialog with one stone's name, count, description and icon, then shows and hides it with
 * the base dialog animation. ShowAni runs the one-time label setup, routes the Android back button
 * to OnOkBtn, shows the black overlay and starts the show animation, and HideAni starts the
 * reverse. m_bPlayAni stays true while either animation runs, so OK presses are ignored, and
 * OnFinishedDialogAni clears it. After a hide, OnFinishedDialogAni also deactivates the dialog,
 * hides the overlay and calls the delegate stored by HideAniDelegates.
 */
using System;
using UnityEngine;
using ProtoBuf;

public class AfDialogEvolutionStoneDesc : AfDialog
{
	public delegate void BtnFunc();
	
	public GameObject ABtnLabel_Ok;
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject AImg_BG3;
	public GameObject AImgLabel_Count;
	public GameObject AImg_Icon;
	public GameObject AImg_IconBG;
	public GameObject Label_Desc;
	public GameObject Label_Name;
	
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	
	/// <summary>
	/// Called once the hide animation ends; when null, nothing is notified.
	/// </summary>
	private BtnFunc m_kBackDelegate = null;
	
	private void SetUp()
	{
		if(m_bSetUp == true)
			return;
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	private void SetLabel()
	{
		string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = strText;
	}
	
	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kBackDelegate = a_kDelegate;
	}
	
	public void SetStoneName(string a_kName)
	{
		if(Label_Name == null)
			return;
		
		Label_Name.GetComponentInChildren<UILabel>().text = a_kName;
	}
	
	/// <summary>
	/// Word 253 is a template whose "1%" is replaced by the count wrapped in label colour tags, red
	/// for zero and another colour otherwise, with [ffffff] switching back to white; a count of 3
	/// becomes "[23cbea]3[ffffff]".
	/// </summary>
	public void SetStoneCount(int a_iCount)
	{
		if(AImgLabel_Count == null)
			return;
		
		string strText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(253);
		string strList = string.Empty;
		if(a_iCount == 0)
			strList = string.Format("[ff0000]{0}[ffffff]", a_iCount.ToString());
		else
			strList = string.Format("[23cbea]{0}[ffffff]", a_iCount.ToString());
		
		strText = strText.Replace("1%", strList);
		AImgLabel_Count.GetComponentInChildren<UILabel>().text = strText;
	}
	
	public void SetStoneDesc(string a_kText)
	{
		if(Label_Desc == null)
			return;
		
		Label_Desc.GetComponentInChildren<UILabel>().text = a_kText;
	}
	
	public void SetIcon(string a_kIconName, int a_iStoneType)
	{
		if(AImg_Icon == null)
			return;
		
		if(AImg_IconBG == null)
			return;
		
		AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
		
		// Normal stones get the "_v" box frame, and every other type gets the plain box.
		if(a_iStoneType == (int)eEvolutionStoneType.eNormal)
			AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX_v";
		else
			AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX";
	}
	
	public void ShowAni()
	{
		SetUp();
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		
		PlayDialogAni(true);
		m_bShowAni = true;
		m_bPlayAni = true;
	}
	
	public void HideAni()
	{
		PlayDialogAni(false);
		m_bShowAni = false;
		m_bPlayAni = true;
	}
	
	private void OnFinishedDialogAni()
	{
		m_bPlayAni = false;
		
		// After a show animation only the flag clears; the dialog closes only when the finished
		// animation was a hide.
		if(m_bShowAni == false)
		{
			SetActive(false);
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
			if(m_kBackDelegate != null)
				m_kBackDelegate();
		}
	}
	
	private void OnOkBtn()
	{
		if(m_bPlayAni == true)
			return;
		
		HideAni();
	}
}
