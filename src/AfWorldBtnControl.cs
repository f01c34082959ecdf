/*
 * Sets the name label and toggles the new marker on a button; each setter returns quietly when its
 * object or label is missing.
 */
using UnityEngine;

public class AfWorldBtnControl : MonoBehaviour {

	public GameObject Item_Label;
	public GameObject Item_Img;
	public GameObject Item_New;

	public void SetWorldName(string a_kName)
	{
		if(Item_Label == null)
		{
			return;
		}

		UILabel kLabel = Item_Label.GetComponentInChildren<UILabel>();

		if(kLabel == null)
		{
			return;
		}

		kLabel.text = a_kName;
	}

	public void SetActiveNew(bool a_bActive)
	{
		if(Item_New == null)
		{
			return;
		}

		Item_New.SetActive(a_bActive);
	}
}
