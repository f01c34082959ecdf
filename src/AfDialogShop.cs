/*
 * Shop menu with four buy entries and a title, each sliding in and out through its own
 * AfTweenPosAniControl. ShowAni calls SetUp itself, so the menu list and labels are ready on the
 * first show. OnFinishedAniGroup clears m_bPlayAni, restores the lobby buttons and invokes the
 * show or hide callback to match the direction. OnMenuBtn passes its index on to the registered
 * callback unless an animation is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogShop : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnIndexFunc(int a_iIndex);

	public GameObject _aniGroup;
	public GameObject _aniTitleGroup;

	public GameObject _title;
	public GameObject _buyJewel;
	public GameObject _buyStamina;
	public GameObject _buyInventory;
	public GameObject _buyFriend;
	
	BtnFunc _ShowAniDelegate = null;
	BtnFunc _HideAniDelegate = null;
	BtnIndexFunc _BtnDelegate = null;
	
	bool _showAni = false;
	bool m_bPlayAni = false;

	/// <summary>
	/// Filled once in SetUp, in the order jewel, stamina, inventory, friend. ShowAni and HideAni
	/// iterate it.
	/// </summary>
	List<GameObject> m_kMenuList = new List<GameObject>();

	public void SetUp()
	{
		// Guards against a second call appending the four entries again, which would make each
		// animation play twice per call.
		if( m_bSetUp )
		{
			return;
		}

		m_kMenuList.Add(_buyJewel);
		m_kMenuList.Add(_buyStamina);
		m_kMenuList.Add(_buyInventory);
		m_kMenuList.Add(_buyFriend);

		SetLabel();

		m_bSetUp = true;
	}

	void SetLabel()
	{
		// Btn Title
		string sTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(67);

		// plus Btn
		string sBuyJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(136);
		string sBuyStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(137);
		string sBuyInventory = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(138);
		string sBuyFriend = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(139);
		
		SetObjLabel(_title, sTitle);
		SetObjLabel(_buyJewel, sBuyJewel);
		SetObjLabel(_buyStamina, sBuyStamina);
		SetObjLabel(_buyInventory, sBuyInventory);
		SetObjLabel(_buyFriend, sBuyFriend);
	}

	public void SetShowAniDelegate( BtnFunc _delegate )
	{
		_ShowAniDelegate = _delegate;
	}
	
	public void SetHideAniDelegate( BtnFunc _delegate )
	{
		_HideAniDelegate = _delegate;
	}
	
	public void SetBtnDelegate( BtnIndexFunc _delegate )
	{
		_BtnDelegate = _delegate;
	}
	
	public void ShowAni()
	{
		SetUp();

		// Every menu entry must carry an AfTweenPosAniControl, because the result of GetComponent
		// is used without a null check.
		for(int i=0; i<m_kMenuList.Count; i++)
		{
			m_kMenuList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);	
		}
		// title
		_aniTitleGroup.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		
		_showAni = true;
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void HideAni()
	{
		// If HideAni runs before any ShowAni, the list is still empty and only the title group
		// animates.
		for(int i=0; i<m_kMenuList.Count; i++)
		{
			m_kMenuList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);	
		}
		// title
		_aniTitleGroup.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		_showAni = false;
		m_bPlayAni = true;		

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	/// <summary>
	/// One handler covers both directions; _showAni decides whether the show callback or the hide
	/// callback runs.
	/// </summary>
	void OnFinishedAniGroup()
	{
		m_bPlayAni = false;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		
		if( !_showAni )
		{
			if( _HideAniDelegate != null )
			{
				_HideAniDelegate.Invoke();
			}
		}
		else
		{
			if( _ShowAniDelegate != null )
			{
				_ShowAniDelegate.Invoke();
			}
		}
	}
	
	void OnMenuBtn(int index)
	{
		// Menu presses during either animation are dropped entirely, not queued.
		if( m_bPlayAni )
		{
			return;
		}

		if( _BtnDelegate != null )
		{
			_BtnDelegate.Invoke(index);
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f); 
	}
}
