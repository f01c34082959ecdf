/*
 * Jewel store screen. SetJewelItem instantiates one prefab per item under _items and wires it to
 * the drag panel and to OnBuyBtn. TableReposition lays the items out and registers SetTweenPos. On
 * its first run, SetTweenPos sets each item to slide from x 640 to x 0 at its laid-out height and
 * starts the tweens. Only the last item's tween reports to OnFinishedAniGroup, which clears
 * m_bPlayAni, releases the global input block, restores the lobby buttons and, after a hide, runs
 * the hide callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogShopJewel : AfDialog
{
	public delegate void BtnFunc();
	public delegate void BtnIndexFunc(int a_iIndex);
	
	public GameObject _aniGroupJewel;
	public GameObject _aniGroupTitle;
	
	public UIDraggablePanel _uiDraggablePanel;
	public GameObject _items;
	public GameObject _title;
	
	BtnFunc _HideAniDelegate = null;
	BtnFunc _BackBtnDelegate = null;
	BtnIndexFunc _BuyBtnDelegate = null;
	
	bool _showAni = false;
	bool m_bPlayAni = false;
	/// <summary>
	/// Becomes true once SetTweenPos has set up the item tweens; until then ShowAni animates only
	/// the title.
	/// </summary>
	bool m_bSetTweenPos = false;
	List<GameObject> m_kJewelList = new List<GameObject>();
	
	void Start()
	{
		// title
		string sTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(136);
		_title.GetComponent<UILabel>().text = sTitle;
	}	

	public void SetHideAniDelegate( BtnFunc _delegate )
	{
		_HideAniDelegate = _delegate;
	}
	
	public void SetBackBtnDelegate( BtnFunc _delegate )
	{
		// The back button is routed to OnBackBtn, so it is ignored during animation just like the
		// on-screen back button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnBackBtn);
		_BackBtnDelegate = _delegate;
	}
	
	public void SetBuyBtnDelegate( BtnIndexFunc _delegate )
	{
		_BuyBtnDelegate = _delegate;
	}

	public void SetJewelItem(int index, int count, int gold)
	{
		// Each call loads the prefab and adds one child, so m_kJewelList order is call order.
		Object _load = Resources.Load("Prefabs/UI/Shop/Jewel") as GameObject;
		GameObject _object = NGUITools.AddChild(_items, _load as GameObject);	
		_object.name = string.Format("{0} {1}", "Jewel", index);
		
		_object.GetComponent<AfUIDragPanelContents>().draggablePanel = _uiDraggablePanel;
		_object.GetComponent<AfJewel>().SetCount(count);
		_object.GetComponent<AfJewel>().SetGold(gold);
		// Hands the item this object, its index and the method name OnBuyBtn; OnBuyBtn takes that
		// int index.
		_object.GetComponent<AfJewel>().SetOrderData(this.gameObject, index, "OnBuyBtn");
		_object.gameObject.SetActive(true);
		
		m_kJewelList.Add(_object);
	}
	
	public void TableReposition()
	{
		_items.GetComponent<UITable>().Reposition();
		// The callback is assigned after the Reposition call, and SetTweenPos guards itself with
		// m_bSetTweenPos.
		_items.GetComponent<UITable>().onReposition = SetTweenPos;
	}
	
	public void ShowAni()
	{
		_aniGroupTitle.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		
		// Reposition must be called before ShowAni()
		if(m_bSetTweenPos)
		{
			// Before the first layout these item tweens are skipped; SetTweenPos starts them
			// itself once positions are known.
			for(int i=0; i<m_kJewelList.Count; i++)
			{
				m_kJewelList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
			}		
		}
		
		_showAni = true;
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	void SetTweenPos()
	{
		// may be called several times by Reposition
		if(m_bSetTweenPos)
		{
			return;
		}
		
		m_bSetTweenPos = true;
		
		for(int i=0; i<m_kJewelList.Count; i++)
		{
			TweenPosition kTween = m_kJewelList[i].GetComponent<TweenPosition>();
			AfTweenPosAniControl kAni = m_kJewelList[i].GetComponent<AfTweenPosAniControl>();
			
			Vector3 v3LocalPos = m_kJewelList[i].transform.localPosition;
			
			// For example, an item laid out at y -120 gets a tween from (640, -120, -8) to (0,
			// -120, -8). It is also moved to x 640 right away, so it starts at the tween's from
			// point.
			kTween.to = new Vector3(0f, v3LocalPos.y, -8f);
			
			v3LocalPos.x = 640f;
			
			kTween.from = new Vector3(v3LocalPos.x, v3LocalPos.y, -8f);
			
			m_kJewelList[i].transform.localPosition = v3LocalPos;
			
			kAni._ListIndex = i;
			
			// Only the last item reports completion, so OnFinishedAniGroup runs once per
			// animation. Earlier items have their receiver cleared. With no items, no item tween
			// reports at all.
			if(i>=m_kJewelList.Count-1)
			{
				kTween.eventReceiver = this.gameObject;
				kTween.callWhenFinished = "OnFinishedAniGroup";
			}
			else
			{
				kTween.eventReceiver = null;
				kTween.callWhenFinished = string.Empty;
			}
		}
		
		for(int i=0; i<m_kJewelList.Count; i++)
		{
			m_kJewelList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);	
		}
	}
	
	public void HideAni()
	{
		_aniGroupTitle.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		for(int i=0; i<m_kJewelList.Count; i++)
		{
			m_kJewelList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
		}
		
		_showAni = false;
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	void OnFinishedAniGroup()
	{
		m_bPlayAni = false;

		// Releases the global input block; nothing in this class sets it.
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		
		if( !_showAni )
		{
			if( _HideAniDelegate != null )
			{
				_HideAniDelegate.Invoke();
			}
		}

	}
	
	void OnBackBtn()
	{
		if( m_bPlayAni )
		{
			return;
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f); 
		
		if( _BackBtnDelegate != null )
		{
			_BackBtnDelegate.Invoke();
		}
	}
	
	/// <summary>
	/// Buy presses are dropped during animation. Otherwise the click sound plays and the item's
	/// index goes to the registered buy callback.
	/// </summary>
	void OnBuyBtn(int a_iIndex)
	{
		if( m_bPlayAni )
		{
			return;
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f); 
		
		if( _BuyBtnDelegate != null )
		{
			_BuyBtnDelegate.Invoke(a_iIndex);
		}
	}	
}
