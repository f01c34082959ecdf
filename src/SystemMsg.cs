/*
 * Shows text on a UILabel found by path; Init must run before ShowSystemMsg.
 */
using UnityEngine;
using DG.Tweening;

public class SystemMsg {

    UILabel m_label;

	public void Init (string labelPath,float x, float y) 
    {
        m_label = GameObject.Find(labelPath).GetComponent<UILabel>();
        // z is set to -30.
        m_label.transform.localPosition = new Vector3(x, y, -30.0f);
	}

    public void ShowSystemMsg(string desc)
    {
        m_label.text = desc;
    }
}
