/*
 * Controls a messenger menu dialog with four menu buttons, their text labels and three count
 * badges, which slide in and out by position tweens. SetUp must run first: it gathers the public
 * object fields into index-ordered lists and fills the label text from the global output word
 * table. The owner registers target objects and method names. When the tweens finish,
 * OnFinishedAniGroup sends the show or hide message, and menu clicks send the button index to the
 * menu target. While a tween plays, lobby buttons are disabled and menu clicks are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AfDialogMessengerMenu : AfDialog
{
	public GameObject				AniGroup1							= null;
	public GameObject				AImgLabel_Title						= null;
	public GameObject				AniGroup2							= null;
	public GameObject				ABtnLabel_FriendList				= null;
	public GameObject				ABtnLabel_FriendRequest				= null;
	public GameObject				ABtnLabel_FindFriend				= null;
	public GameObject				ABtnLabel_NoteList					= null;
	public GameObject				Label_FriendList					= null;
	public GameObject				Label_FriendRequest					= null;
	public GameObject				Label_FindFriend					= null;
	public GameObject				Label_NoteList						= null;
	public GameObject				AImgLabel_FirendListCount			= null;
	public GameObject				AImgLabel_FriendRequestCount		= null;
	public GameObject				AImgLabel_NoteListCount				= null;

	/// <summary>
	/// Target object and method name pairs, set by the three ...Delegates methods and used with
	/// Unity SendMessage; a null target or an empty name turns that callback off.
	/// </summary>
	private string 					ShowAniFunctionName 				= string.Empty;
	private string					HideAniFunctionName					= string.Empty;
	private string					MenuBtnFunctionName					= string.Empty;

	private GameObject				ShowAniTarget						= null;
	private GameObject				HideAniTarget						= null;
	private GameObject				MenuBtnTarget						= null;

	/// <summary>
	/// m_bShowAni records whether the last tween was a show or a hide, so OnFinishedAniGroup knows
	/// which callback to fire. m_bPlayAni stays true from ShowAni or HideAni until that handler
	/// runs, and OnMenuBtn checks it meanwhile.
	/// </summary>
	private bool					m_bShowAni							= false;
	public bool						m_bPlayAni							= false;

	public enum eMenuType
	{
		eFriendList			= 0,
		FriendRequest		= 1,
		FindFriend			= 2,
	}
	
	public enum eMenuCountType
	{
		eFriendList			= 0,
		FriendRequest		= 1,
	}

	/// <summary>
	/// Filled once by SetUp in a fixed order. Buttons and labels hold friend list, friend request,
	/// find friend and note list at indexes 0 to 3. The count badges hold only the first three, and
	/// eMenuType and eMenuCountType values index these lists.
	/// </summary>
	private List<GameObject> 		m_kMenuList			= new List<GameObject>();
	private List<GameObject>		m_kMenuLabel		= new List<GameObject>();
	private List<GameObject>		m_kMenuCountList	= new List<GameObject>();
	
	public void SetUp()
	{
		if(m_bSetUp == true)
			return;
		
		m_kMenuList.Add(ABtnLabel_FriendList);
		m_kMenuList.Add(ABtnLabel_FriendRequest);
		m_kMenuList.Add(ABtnLabel_FindFriend);
		m_kMenuList.Add(ABtnLabel_NoteList);

		m_kMenuLabel.Add(Label_FriendList);
		m_kMenuLabel.Add(Label_FriendRequest);
		m_kMenuLabel.Add(Label_FindFriend);
		m_kMenuLabel.Add(Label_NoteList);

		m_kMenuCountList.Add(AImgLabel_FirendListCount);
		m_kMenuCountList.Add(AImgLabel_FriendRequestCount);
		m_kMenuCountList.Add(AImgLabel_NoteListCount);

		SetLabel();
		
		m_bSetUp = true;
	}
	
	void SetLabel()
	{
		string text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(68);
		SetObjLabel(AImgLabel_Title, text);

		text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(44);
		SetObjLabel(m_kMenuLabel[(int)eMenuType.eFriendList], text);
		
		text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(53);
		SetObjLabel(m_kMenuLabel[(int)eMenuType.FriendRequest], text);
		
		text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(46);
		SetObjLabel(m_kMenuLabel[(int)eMenuType.FindFriend], text);

		text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(150);
		// The note list label has no eMenuType member, so it is reached by its list index 3.
		SetObjLabel(m_kMenuLabel[3], text);
	}

	public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowAniTarget = a_kTarget;
		ShowAniFunctionName = a_kFunctionName;
	}

	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	public void MenuBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		MenuBtnTarget = a_kTarget;
		MenuBtnFunctionName = a_kFunctionName;
	}

	public void ShowAni()
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		// Each menu button carries its own tween; before SetUp the list is empty, so only
		// AniGroup1 moves.
		for(int i = 0; i < m_kMenuList.Count; ++i)
			m_kMenuList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);

		m_bShowAni = true;
		m_bPlayAni = true;
		// 로비 버튼 비활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void HideAni()
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		for(int i = 0; i < m_kMenuList.Count; ++i)
			m_kMenuList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);

		m_bShowAni = false;
		m_bPlayAni = true;
		// 로비 버튼 비활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void AllHideMenuCount()
	{
		for(int i = 0; i < m_kMenuCountList.Count; ++i)
		{
			m_kMenuCountList[i].SetActive(false);
		}
	}

	public void SetMenuCount(int a_iIndex, int a_iCount)
	{
		// Indexes 0 to 2 map to the three badges; any index from 3 up is ignored.
		if(m_kMenuCountList.Count <= a_iIndex)
			return;
		
		if(a_iCount == 0)
		{
			m_kMenuCountList[a_iIndex].SetActive(false);
			return;
		}
		else
			m_kMenuCountList[a_iIndex].SetActive(true);
		
		UILabel label = m_kMenuCountList[a_iIndex].GetComponentInChildren<UILabel>();
		if(label == null)
			return;
		
		// Counts from 1 to 98 show as digits, and 99 or more shows "99+": 98 gives "98", 150 gives
		// "99+".
		if(a_iCount < 99)
			label.text = a_iCount.ToString();
		else
			label.text = "99+";
	}
	
	void OnFinishedAniGroup()
	{
		m_bPlayAni = false;
		// 로비 버튼 활성화
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		// The flag set by the last ShowAni or HideAni picks which stored callback receives this
		// dialog; a target with no matching method is tolerated.
		if(m_bShowAni == false)
		{
			if(HideAniTarget != null && string.IsNullOrEmpty(HideAniFunctionName) == false)
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if(ShowAniTarget != null && string.IsNullOrEmpty(ShowAniFunctionName) == false)
				ShowAniTarget.SendMessage(ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnMenuBtn(int a_iIndex)
	{
		// Clicks during a show or hide tween are dropped entirely, click sound included.
		if(m_bPlayAni == true)
			return;

		if(MenuBtnTarget != null && string.IsNullOrEmpty(MenuBtnFunctionName) == false)
			MenuBtnTarget.SendMessage(MenuBtnFunctionName, a_iIndex);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}
}
