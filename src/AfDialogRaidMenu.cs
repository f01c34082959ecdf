/*
 * Shows the raid menu with two choices, creating a raid or joining one, and slides two animation
 * groups in or out. Labels are filled once from the global word and string tables on the first
 * ShowAni. ShowAni and HideAni record the direction and block buttons and lobby buttons until
 * OnFinishedAniGroup lifts the block and calls the show or hide delegate. The back key and both
 * menu buttons pass control to caller delegates only when no animation is playing, then play a
 * click sound.
 */
using UnityEngine;
using P31RestKit;

//------------------------------------------------------------------------
public class AfDialogRaidMenu : AfDialog 
//------------------------------------------------------------------------
{
	public delegate void Func();
	
	public GameObject AniGroup1 = null;
	public GameObject AImgLabel_Title = null;
	
	public GameObject ABtn_Back = null;

	public GameObject AniGroup2 = null;
	
	public GameObject ABtn_RaidCreat = null;
	public GameObject ABtn_RaidSignUp = null;
	
	public GameObject AImg_RaidCreat = null;
	public GameObject AImg_RaidSignUp = null;
    
	public GameObject Label_RaidCreatDesc = null;//레이드 개설 하기
    public GameObject Label_RaidCreatName = null;//레이드 개설 하기
    public GameObject Label_RaidSignUpDesc = null;//참가 하기
    public GameObject Label_RaidSignUpName = null;//참가 하기
	
	/// <summary>
	/// m_bShowAni selects which delegate OnFinishedAniGroup calls; m_bPlayAni blocks the back and
	/// menu handlers between a play call and its completion.
	/// </summary>
	private Func m_kShowAni = null;
	private Func m_kHideAni = null;
	
	private Func m_kBackBtn = null;
	private Func m_kRaidCreateBtn = null;
	private Func m_kRaidSignUpBtn = null;
	
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;

	//------------------------------------------------------------------------
	public void SetUp()
	//------------------------------------------------------------------------
	{
		// Guarded by the inherited m_bSetUp flag so labels are read from the tables only once,
		// even though ShowAni calls this each time.
		if(m_bSetUp == true)
		{
			return;
		}
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	//------------------------------------------------------------------------
	private void SetLabel()
	//------------------------------------------------------------------------
	{
		string kStr = "";
		
		// Short names come from the word table and the longer descriptions from the string table,
		// each looked up by id.
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(186); //타이틀
		SetObjLabel(AImgLabel_Title,kStr);
		
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(184); //레이드 개설
		SetObjLabel(Label_RaidCreatName,kStr);
		
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10112); //직접 만들어 볼까요?
		SetObjLabel(Label_RaidCreatDesc,kStr);

		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(185); //참가하기
		SetObjLabel(Label_RaidSignUpName,kStr);
		
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10113); //개설된 레이드에 참가할래요?
		SetObjLabel(Label_RaidSignUpDesc,kStr);
	}
	
	//------------------------------------------------------------------------
	public void ShowAniDelegates(Func a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kShowAni = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void HideAniDelegates(Func a_kDelegate)
	//------------------------------------------------------------------------
	{
		m_kHideAni = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void BackBtnDelegates(Func a_kDelegate)
	//------------------------------------------------------------------------
	{
		// Overwrites the global back-key handler with this dialog's OnBackBtn; the last dialog to
		// register receives the key.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		m_kBackBtn = a_kDelegate;
	}
	
	//------------------------------------------------------------------------
	public void MenuBtnDelegates(Func a_kCreatDelegate, Func a_kSignUpDelegate)
	//------------------------------------------------------------------------
	{
		// Either delegate may be null; the matching button then only plays its click sound.
		m_kRaidCreateBtn = a_kCreatDelegate;
		m_kRaidSignUpBtn = a_kSignUpDelegate;
	}
	
	//------------------------------------------------------------------------
	public void ShowAni()
	//------------------------------------------------------------------------
	{
		SetUp();
		
		// Both groups play in the same direction at once; nothing here waits for one before the
		// other.
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		
		m_bShowAni = true;
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	//------------------------------------------------------------------------
	public void HideAni()
	//------------------------------------------------------------------------
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		m_bShowAni = false;
		// Set for hiding as well, so buttons stay blocked until the hide completes.
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	//------------------------------------------------------------------------
	private void OnFinishedAniGroup()
	//------------------------------------------------------------------------
	{
		// The block is lifted before the delegate runs, so a delegate that starts another
		// animation sets the flags afresh.
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		if(m_bShowAni == true)
		{
			if(m_kShowAni != null)
			{    m_kShowAni();    }
		}
		else
		{
			if(m_kHideAni != null)
			{    m_kHideAni();    }
		}
	}
	
	//------------------------------------------------------------------------
	private void OnBackBtn()
	//------------------------------------------------------------------------
	{
		// Ignored while the back button is inactive or an animation runs.
		if(ABtn_Back.activeSelf == false)
		{    return;    }
		
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kBackBtn != null)
		{    m_kBackBtn();    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnRaidMakeBtn()
	//------------------------------------------------------------------------
	{
		// Create and join presses are dropped during animation; otherwise the delegate runs and
		// the click sound plays.
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kRaidCreateBtn != null)
		{    m_kRaidCreateBtn();    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}
	
	//------------------------------------------------------------------------
	private void OnRaidJoinBtn()
	//------------------------------------------------------------------------
	{
		if(m_bPlayAni == true)
		{    return;    }
		
		if(m_kRaidSignUpBtn != null)
		{    m_kRaidSignUpBtn();    }
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}  
}
