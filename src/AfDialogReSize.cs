/*
 * Fills the space around the UI with bars when the screen does not match the 640 by 1136
 * proportions that ReSize compares against: top and bottom bars for relatively taller screens,
 * left and right bars otherwise. ReSize computes bar sizes in screen pixels and records which pair
 * applies in m_eShowType; Show then activates only that pair, so ReSize must run before Show.
 */
using UnityEngine;
using P31RestKit;

//------------------------------------------------------------------------
public class AfDialogReSize : AfDialog 
//------------------------------------------------------------------------
{
	private enum eShowType
	{
		eNone,
		eWidth,
		eHeight,
	};
	
	public GameObject Img_Top = null;
	public GameObject Img_Bottom = null;
	
	public GameObject Img_Left = null;
	public GameObject Img_Right = null;
	
	/// <summary>
	/// Stays eNone until ReSize reaches a sizing branch; Show then hides all four bars.
	/// </summary>
	private eShowType m_eShowType = eShowType.eNone;
	
	//------------------------------------------------------------------------
	public override void ReSize()
	//------------------------------------------------------------------------
	{
		if(m_UIRoot == null)
		{    return;    }
		
		// Exact 9:16 screens return early and leave the type unchanged; for example height 1920
		// gives (int)(1920 / 16 * 9) = 1080, so a 1080-wide screen gets no bars.
		if(((int)(Screen.height / 16f * 9f)) == Screen.width)
		{
			return;
		}
		
		m_UIRoot.manualHeight = Screen.height;
		float fWidthToHeight = (float)Screen.width / 640f;
		Vector3 kTemp;
		
		// Example: 1080 by 2400 gives a ratio of 1.6875 and a scaled height of 1917, below 2400,
		// so the top and bottom bars each get height Ceil(483 + 0.5) = 484 and the full screen
		// width.
		if((fWidthToHeight * 1136f) < Screen.height)
		{//Top Bottom
			m_eShowType = eShowType.eHeight;
			
			float _fWidthToHeight = Screen.height - (fWidthToHeight * 1136f);
			if(Img_Top != null)
			{
				UITexture kTexture = Img_Top.GetComponentInChildren<UITexture>();
				if(kTexture != null)
				{
					kTemp = kTexture.transform.localScale;
					kTemp.x = (float)Screen.width;
					kTemp.y = Mathf.Ceil(_fWidthToHeight + 0.5f);
					kTexture.transform.localScale = kTemp;
				}
			}
			
			if(Img_Bottom != null)
			{
				UITexture kTexture = Img_Bottom.GetComponentInChildren<UITexture>();
				if(kTexture != null)
				{
					kTemp = kTexture.transform.localScale;
					kTemp.x = (float)Screen.width;
					kTemp.y = Mathf.Ceil(_fWidthToHeight + 0.5f);
					kTexture.transform.localScale = kTemp;
				}
			}
		}
		else
		{//Left Right
			// Example: 1536 by 2048 scales 640 to about 1153.8, leaving 382.2, so each side bar is
			// Ceil(382.7) = 383 wide and full screen height; at widths of 1200 or more only the
			// left bar gets one more, here 384.
			m_eShowType = eShowType.eWidth;
			
			float _fHeightToWidth = (float)Screen.height / 1136f;
			float _fWidthToHeight = Screen.width - (_fHeightToWidth * 640f);
			
			if(Img_Left != null)
			{
				UITexture kTexture = Img_Left.GetComponentInChildren<UITexture>();
				if(kTexture != null)
				{
					kTemp = kTexture.transform.localScale;
					kTemp.x = Mathf.Ceil(_fWidthToHeight + 0.5f);
					kTemp.y = (float)Screen.height;
					if(Screen.width >= 1200)
					{    ++kTemp.x;    }
					kTexture.transform.localScale = kTemp;
				}
			}
			
			if(Img_Right != null)
			{
				UITexture kTexture = Img_Right.GetComponentInChildren<UITexture>();
				if(kTexture != null)
				{
					kTemp = kTexture.transform.localScale;
					kTemp.x = Mathf.Ceil(_fWidthToHeight + 0.5f);
					kTemp.y = (float)Screen.height;
					kTexture.transform.localScale = kTemp;
				}
			}
		}
	}
	
	//------------------------------------------------------------------------
	protected override void Init()
	//------------------------------------------------------------------------
	{
		m_ObjUIList.Add(Img_Top);
		m_ObjUIList.Add(Img_Bottom);
		
		m_ObjUIList.Add(Img_Left);
		m_ObjUIList.Add(Img_Right);
	}
	
	//------------------------------------------------------------------------
	public void Show()
	//------------------------------------------------------------------------
	{
		// Activates the dialog, then exactly one pair of bars, or none, according to the last
		// ReSize result.
		SetActive(true);
		if(m_eShowType == eShowType.eHeight)
		{
			Img_Top.SetActive(true);
			Img_Bottom.SetActive(true);
			Img_Left.SetActive(false);
			Img_Right.SetActive(false);
		}
		else if(m_eShowType == eShowType.eWidth)
		{
			Img_Top.SetActive(false);
			Img_Bottom.SetActive(false);
			Img_Left.SetActive(true);
			Img_Right.SetActive(true);
		}
		else
		{
			Img_Top.SetActive(false);
			Img_Bottom.SetActive(false);
			Img_Left.SetActive(false);
			Img_Right.SetActive(false);
		}
	}
	
	//------------------------------------------------------------------------
	public void Hide()
	//------------------------------------------------------------------------
	{
		SetActive(false);
	
	}
}
