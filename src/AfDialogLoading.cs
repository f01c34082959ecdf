/*
 * Shows and hides a loading overlay. Show activates it and plays the icon tween forward, while
 * Hide only deactivates it.
 */
using UnityEngine;

public class AfDialogLoading : AfDialog
{
	public GameObject AImg_LoadingIcon;

	public GameObject Img_BG;

	public GameObject Img_BG2;

	public GameObject UI_Label;

	/// <summary>
	/// Registers the overlay's parts in m_ObjUIList.
	/// </summary>
	protected override void Init()
	{
		m_ObjUIList.Add(AImg_LoadingIcon);
		m_ObjUIList.Add(Img_BG);
		m_ObjUIList.Add(Img_BG2);
		m_ObjUIList.Add(UI_Label);
	}

	public void Show()
	{
		SetActive(true);
		PlayIconAni();
	}

	public void Hide()
	{
		SetActive(false);
	}

	private void PlayIconAni()
	{
		if (!(AImg_LoadingIcon == null))
		{
			UITweener component = AImg_LoadingIcon.GetComponent<UITweener>();
			if (!(component == null))
			{
				component.Play(true);
			}
		}
	}
}
