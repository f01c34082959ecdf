/*
 * Fills and animates a confirmation dialog that shows another player's name, rank, pet icon,
 * attribute and level, and lets the player send a friend request or cancel. SetFriendRequestInfo
 * writes every label and sprite from its arguments and the output text tables. ShowAni and HideAni
 * block global input until FinshedDialogAni releases it. Ok hands the request to the component on
 * the scene object named AfBattleRewardLogic, and cancel starts the hide. When the hide finishes,
 * that component is notified and the dialog is deactivated.
 */
using UnityEngine;

public class AfDialogFriendRequest : AfDialog
{
	public GameObject	Img_BG;
	public GameObject	Img_PetInfoBG;
	public GameObject	Img_PetIcon;
	public GameObject	Img_PetIconBG;
	public GameObject	Img_PetAttribute;
	public GameObject	Label_Name;
	public GameObject	Label_Rank;
	public GameObject	Label_PetLv;
	public GameObject	Label_PetPlusCount;
	public GameObject	Label_Desc1;
	public GameObject	Label_Desc2;
	public GameObject	Btn_Ok;
	public GameObject	Btn_Cancel;
	
	private AfBattleRewardLogic		m_kMainLogic		= null;
	private bool					m_bShowAni			= false;
	private bool					m_bPlayAni			= false;
	
	protected override void Init()
	{
		m_ObjUIList.Add( Img_BG );
		m_ObjUIList.Add( Img_PetInfoBG );
		
		m_ObjUIList.Add( Img_PetAttribute );
		m_ObjUIList.Add( Img_PetIcon );
		m_ObjUIList.Add( Img_PetIconBG );
		m_ObjUIList.Add( Label_Name );
		m_ObjUIList.Add( Label_Rank );
		
		m_ObjUIList.Add( Label_Desc1 );
		m_ObjUIList.Add( Label_Desc2 );
		
		m_ObjUIList.Add( Btn_Ok );
		m_ObjUIList.Add( Btn_Cancel );

		// Resolved once by scene object name in Init; the button handlers do nothing while it is
		// null.
		m_kMainLogic		= GameObject.Find( "AfBattleRewardLogic" ).GetComponent<AfBattleRewardLogic>();
	}
	
	public void ShowAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput( true );
		m_bShowAni			= true;
		
		// Input stays blocked, and the buttons ignore presses, until FinshedDialogAni clears this
		// flag.
		m_bPlayAni			= true;
		
		PlayDialogAni( true );
	}
	
	public void HideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput( true );
		m_bShowAni			= false;
		
		m_bPlayAni			= true;
		
		PlayDialogAni( false );
	}
	
	public void SetFriendRequestInfo( string a_kIconName, string a_kFriendName, int a_iAttributeType, int a_iRank, int a_iPetLv, int a_iPlusCount )
	{
		SetPetIcon(a_kIconName);
		SetFriendName( a_kFriendName );
		SetPetAttribute( a_iAttributeType );
		SetFriendRank( a_iRank );
		SetPetLv( a_iPetLv );
		SetPetPlusCount( a_iPlusCount );
		SetDesc1();
		SetDesc2();
		SetBtnOkLabel();
		SetBtnCancelLabel();
	}
	
	/// <summary>
	/// Each setter below skips silently when its object or its child component is missing.
	/// </summary>
	private void SetPetIcon(string a_kIconName)
	{
		if( Img_PetIcon != null )
		{
			UISlicedSprite kIcon = Img_PetIcon.GetComponentInChildren<UISlicedSprite>();
			
			if( kIcon != null )
			{
				kIcon.spriteName	= a_kIconName;
			}
		}
	}
	
	private void SetPetAttribute( int a_iAttributeType )
	{
		if( Img_PetAttribute != null )
		{
			UISlicedSprite kLabel = Img_PetAttribute.GetComponentInChildren<UISlicedSprite>();
			if( kLabel != null )
			{
				// The shared utility maps the attribute number to a sprite name.
				string kAttributeName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName( a_iAttributeType );
				kLabel.spriteName		= kAttributeName;
			}
		}
	}
	
	private void SetFriendName( string a_kName )
	{
		if( Label_Name != null )
		{
			UILabel kLabel = Label_Name.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				kLabel.text = a_kName;
			}
		}
	}
	
	private void SetFriendRank( int a_iRank )
	{
		if( Label_Rank != null )
		{
			UILabel kLabel = Label_Rank.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kTemp	= "RANK";
				// Example: rank 5 gives "RANK 5".
				kLabel.text		= kTemp + " " + a_iRank.ToString();
			}
		}
	}
	
	private void SetPetLv( int a_iLv )
	{
		if( Label_PetLv != null )
		{
			UILabel kLabel = Label_PetLv.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kTemp	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
				// The level is appended straight after the table word, with no separator.
				kTemp			+= a_iLv;
				kLabel.text		= kTemp;
			}
		}
	}
	
	private void SetPetPlusCount( int a_iPlusCount )
	{
		if( Label_PetPlusCount != null )
		{
			UILabel kLabel = Label_PetPlusCount.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kPlatCount = string.Empty;
				// Example: 3 gives "+3", while zero or a negative count leaves the label empty.
				if( a_iPlusCount > 0 )
				{
					kPlatCount = "+" + a_iPlusCount.ToString();
				}
				
				kLabel.text		= kPlatCount;
			}
		}
	}
	
	private void SetDesc1()
	{
		// Uses UnityEngine.Object's bool conversion, which is true only for an assigned object
		// that has not been destroyed.
		if( Label_Desc1 == true )
		{
			UILabel kLabel = Label_Desc1.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10014);
				kLabel.text = kStr;
			}
		}
	}
	
	private void SetDesc2()
	{
		if( Label_Desc2 == true )
		{
			UILabel kLabel = Label_Desc2.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10015);
				kLabel.text = kStr;
			}
		}
	}
	
	private void SetBtnOkLabel()
	{
		if( Btn_Ok == true )
		{
			UILabel kLabel = Btn_Ok.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(53);
				kLabel.text = kStr;
			}
		}
	}
	
	private void SetBtnCancelLabel()
	{
		if( Btn_Cancel == true )
		{
			UILabel kLabel = Btn_Cancel.GetComponentInChildren<UILabel>();
			
			if( kLabel != null )
			{
				string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
				kLabel.text = kStr;
			}
		}
	}

	private void OnOkBtn()
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_kMainLogic == null )
		{
			return;
		}
		
		// Unlike cancel, this neither hides the dialog nor plays a sound here.
		m_kMainLogic.SendFriendRequest();
	}
	
	private void OnCancelBtn()
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		// Required even for cancel, because finishing the hide calls back into m_kMainLogic.
		if( m_kMainLogic == null )
		{
			return;
		}

		HideAni();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false , 0, 0 );
	}
	
	private void FinshedDialogAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput( false );
		m_bPlayAni		= false;
		
		// After a show the dialog stays up; after a hide, the logic is told first and then the
		// dialog is deactivated.
		if( !m_bShowAni )
		{
			m_kMainLogic.OnFinishedFriendRequestHideAni();
			SetActive( false );
		}
	}
}

/// <summary>
/// Request record shaped like AfFriendInfo, but with a pet level and a receive time in place of the
/// last-play time and the m_kValus string.
/// </summary>
public class AfFriendRequestInfo
{
	public	int		m_iIndex			= -1;
	
	public	string	m_kIconName			= string.Empty;
	public	string	m_kIconBgName		= string.Empty;
	public	int		m_iAttribute		= -1;
	
	public	string	m_kFriendName		= string.Empty;
	public	int		m_iFriendLv			= -1;
	public	int		m_iPetPlusCount		= -1;
	public	int		m_iPetLv			= -1;
	
	public	bool	m_bNew				= false;
	public	uint	m_iReceiveTime		= 0;
}
