/*
 * Plays a rank-up banner as a chain of animations: a background, a first text line, an optional
 * second line, a timed pause, then the reverse. ShowAni deactivates every registered element and
 * starts the two backgrounds; FinishedBGAni, FinishedDesc1Ani and FinishedDesc2Ani advance the
 * chain, branching on m_bShowAni for the show or hide direction. When the last text finishes
 * showing, Update waits m_fHideDelayTime seconds and calls HideAni. When the last text finishes
 * hiding, any reward logic found in Init plays its progress bar and the hide delegate runs.
 */
using UnityEngine;

//------------------------------------------------------------------------
public class AfDialogRankUp : AfDialog 
//------------------------------------------------------------------------
{    
	public delegate void Func();
	
	public GameObject Img_BG = null;
	public GameObject Img_BG2 = null;
    public GameObject Label_Desc1 = null;
    public GameObject Label_Desc2 = null;

	/// <summary>
	/// Seconds between the last text finishing its show animation and Update calling HideAni.
	/// </summary>
	public float m_fHideDelayTime = 1.5f;
	
	private AfBattleRewardLogic m_kMainLogic = null;
	private AfMultiRewardLogic m_kMultiLogic = null;
	
	/// <summary>
	/// Set by SetDesc2 and cleared nowhere in this class, so once a second line is set every later
	/// show and hide includes it.
	/// </summary>
	private bool m_bActiveDesc2 = false;
	private float m_fHideStartTime = 0.0f;
	private bool m_bHideStart = false;
	
    private bool m_bShowAni = false;
	
	private Func delegateHide = null;
	
	//------------------------------------------------------------------------
	private void Update()
	//------------------------------------------------------------------------
	{
		// Example: with a 1.5 second delay and the timer started at 10.0, HideAni runs on the
		// first frame after 11.5; the flag and time are reset first so it fires once.
		if((m_fHideStartTime + m_fHideDelayTime) < Time.time && m_bHideStart == true)
		{
			m_bHideStart = false;
			m_fHideStartTime = 0.0f;
			HideAni();
		}
	}
	
	//------------------------------------------------------------------------
	protected override void Init()
	//------------------------------------------------------------------------
	{
		m_ObjUIList.Add(Img_BG); 		
		m_ObjUIList.Add(Img_BG2); 		
		m_ObjUIList.Add(Label_Desc1);
		m_ObjUIList.Add(Label_Desc2);
		
		GameObject kObj = null;
		
		// Either logic object may be missing from the scene; each one found gets
		// PlayDialogRewardInfoProgressBar when the hide chain ends.
		kObj = GameObject.Find("AfBattleRewardLogic");
		if(kObj != null)
		{
			m_kMainLogic = kObj.GetComponent<AfBattleRewardLogic>();
		}
		
		kObj = GameObject.Find("AfMultiRewardLogic");
		if(kObj != null)
		{
			m_kMultiLogic = kObj.GetComponent<AfMultiRewardLogic>();
		}
	}
	
	//------------------------------------------------------------------------
	public void SetHideAniDelegate(Func hide)
	//------------------------------------------------------------------------
	{
		delegateHide = hide;
	}
	
	//------------------------------------------------------------------------
	public void ShowAni()
	//------------------------------------------------------------------------
	{
		// Starts from a blank state; the text lines are activated later, each as the animation
		// before it finishes.
		for(int i=0; i<m_ObjUIList.Count; i++)
		{
			m_ObjUIList[i].SetActive(false);
		}
		
		Img_BG.SetActive(true);
		
		PlayControlAni(Img_BG, true);
		
		Img_BG2.SetActive(true);
		
		ResetPlayControlAni(Img_BG2);
		
		PlayControlAni(Img_BG2, true);
		
		m_bShowAni = true;
		
		// Cancels any timed hide still pending from an earlier showing.
		m_bHideStart = false;
		m_fHideStartTime = 0.0f;
	}

	//------------------------------------------------------------------------
	public void HideAni()
	//------------------------------------------------------------------------
	{		
		PlayControlAni(Img_BG, false);
		
		PlayControlAni(Label_Desc1, false);
		
		// The second line is animated out only if one was set, which also decides which completion
		// step ends the hide chain.
		if(m_bActiveDesc2 == true)
		{
			PlayControlAni(Label_Desc2, false);
		}
		
		m_bShowAni = false;
	}
	
	//------------------------------------------------------------------------
	public void SetDesc1(string a_kDesc)
	//------------------------------------------------------------------------
	{
		if(Label_Desc1 == null)
		{   return;    }
		
		UILabel kLabel = Label_Desc1.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{    return;    }
		
		kLabel.text = a_kDesc;
	}
	
	//------------------------------------------------------------------------
	public void SetDesc2(string a_kDesc)
	//------------------------------------------------------------------------
	{
		if(Label_Desc2 == null)
		{   return;    }
		
		UILabel kLabel = Label_Desc2.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{    return;    }
		
		// The flag is set only when a label component exists, so a missing label keeps the second
		// line out of the chain.
		m_bActiveDesc2 = true;
		kLabel.text = a_kDesc;
	}
	
	//------------------------------------------------------------------------
	private void FinishedBGAni()
	//------------------------------------------------------------------------
	{
		// Acts only in the show direction; while hiding, the background's finish does nothing.
		if(m_bShowAni == true)
		{
			Label_Desc1.SetActive(true);
			PlayControlAni(Label_Desc1, true);
		}
	}

	//------------------------------------------------------------------------
	private void FinishedDesc1Ani()
	//------------------------------------------------------------------------
	{
		if(m_bShowAni == true)
		{
			// Show direction: either chain on to the second line or start the hide timer read by
			// Update.
			if(m_bActiveDesc2 == true)
			{
				Label_Desc2.SetActive(true);
				PlayControlAni(Label_Desc2, true);
			}
			else
			{
				m_bHideStart = true;
				m_fHideStartTime = Time.time;
			}
		}
		else
		{
			// Hide direction: when a second line exists its own finish ends the chain, so this
			// step acts only without one.
			if(m_bActiveDesc2 == false)
			{
				if(m_kMainLogic != null)
				{
					m_kMainLogic.PlayDialogRewardInfoProgressBar();
				}
				if(m_kMultiLogic != null)
				{
					m_kMultiLogic.PlayDialogRewardInfoProgressBar();
				}
			
				if(delegateHide != null)
				{
					delegateHide();
				}
			}
		}
	}
	
	//------------------------------------------------------------------------
	private void FinishedDesc2Ani()
	//------------------------------------------------------------------------
	{
		// Ends the chain in both directions: on show it starts the hide timer, on hide it notifies
		// the reward logic and the hide delegate.
		if(m_bShowAni == true)
		{
			m_bHideStart = true;
			m_fHideStartTime = Time.time;
		}
		else
		{
			if(m_kMainLogic != null)
			{
				m_kMainLogic.PlayDialogRewardInfoProgressBar();
			}
			if(m_kMultiLogic != null)
			{
				m_kMultiLogic.PlayDialogRewardInfoProgressBar();
			}
			
			if(delegateHide != null)
			{
				delegateHide();
			}
		}
	}
}
