/*
 * Shows the battle-clear dialog and plays the first Animation found under it. The dialog keeps the
 * callback passed to Show until DoFunction runs; then it waits one frame end, hides itself and
 * invokes that callback.
 */
using UnityEngine;
using System.Collections;

public class AfDialogBattleClear : AfDialog
{ 
	public delegate void m_function();	
	
	public GameObject Sprite_Back;			 // static
	public GameObject Sprite_Clear1;		 // tween anim
	public GameObject Sprite_Clear2;		 // tween anim
	public GameObject Sprite_ClearBack;		 // tween anim
	public GameObject Sprite_Icon;			 // tween anim
	
	private m_function m_eventFunc;

	protected override void Init()
	{
		this.m_ObjUIList.Add(Sprite_Back);
		this.m_ObjUIList.Add(Sprite_Clear1);
		this.m_ObjUIList.Add(Sprite_Clear2);
		this.m_ObjUIList.Add(Sprite_ClearBack);
		this.m_ObjUIList.Add(Sprite_Icon);			
	}

	public  void Show(m_function a_kAniFinishedDelegate)
	{
		this.SetActive(true);

		// The callback is stored before the animation check, so it is kept even when no Animation
		// exists and DoFunction can still fire it.
		m_eventFunc = a_kAniFinishedDelegate;
		
		Animation anim = this.gameObject.GetComponentInChildren<Animation>();
		if (anim == null)
			return;

		anim.Play();
	}

	public void Hide()
	{
		this.SetActive(false);
	}

	public void DoFunction()
	{
		StartCoroutine(this.DoAndDestroyThis());
	}

	IEnumerator DoAndDestroyThis()
	{
		yield return new WaitForEndOfFrame();

		// With no callback stored, nothing happens here and the dialog stays visible, because Hide
		// is only called inside this branch.
		if (m_eventFunc != null)
		{
			this.Hide();
			m_eventFunc();
		}
	}
}
