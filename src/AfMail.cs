/*
 * Runs the mail dialog on the home screen. It opens the dialog, first waiting for the server to
 * clear the new flag on GM mail when one is set. It fills the dialog with one row per mail from
 * the global home data, binds the dialog's buttons back to this component, and claims rewards
 * through the protocol object. Every claim stores the mail's position in m_iGetMailIndex before
 * the request starts, and GetGMMailOk reads that position to mark the same mail as rewarded and
 * update its row. SetLogic must run before ShowUI, because ShowUI uses m_kLogic without a null
 * check.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;




/*=========================================================================================================
 * class AfMail
 *  메일 진입점.
=========================================================================================================*/
public class AfMail : MonoBehaviour {
   #region === Member Variables ===
   private AfHome       m_kLogic;
   private AfHomeProtocol m_kProtocol;

   /// <summary>
   /// Set true when the claim-all button is pressed, and cleared by SendGetAllGMMail once no
   /// unclaimed mail remains.
   /// </summary>
   public  bool m_bSendAllGetReward;  // [false]
   public  bool m_bAllGetReward;
   /// <summary>
   /// Position of the mail being claimed, counted in mail map order. It is shared by OnGetBtn,
   /// SendGetAllGMMail and GetGMMailOk.
   /// </summary>
   private int  m_iGetMailIndex;
   /// <summary>
   /// While true, OnGetBtn ignores presses. It is set just before a single-mail request and is
   /// public, so other code can clear it.
   /// </summary>
   public  bool m_bSend;

   #endregion


   #region === SetLogic ===
   /// <summary>
   /// Only the first non-null value of each reference is kept, and later calls never replace it.
   /// </summary>
   public void SetLogic( AfHome a_kLogic, AfHomeProtocol a_kProtocol ) {
		if( m_kLogic == null )		m_kLogic = a_kLogic;
		if( m_kProtocol == null )	m_kProtocol = a_kProtocol;
	}
   #endregion


   #region === GetDialogMailList ===
   /// <summary>
   /// Returns null only when SetLogic has not supplied the home logic. Otherwise every call
   /// re-activates the dialog and runs SetUp again, and each helper below calls this.
   /// </summary>
   private AfDialogMailList GetDialogMailList() {
		AfDialogMailList kDialogMailList = null;
		if( m_kLogic == null )		return kDialogMailList;
		kDialogMailList = m_kLogic.m_kDialogMailList;
		kDialogMailList.SetActive( true );
		kDialogMailList.SetUp();
		return kDialogMailList;
	}
   #endregion


   #region === ShowUI ===
   /// <summary>
   /// When the home logic reports new GM mail, the list opens only after the server call that
   /// removes the new flag has finished.
   /// </summary>
   public void ShowUI() {
      if( m_kLogic.GetNewGMMail() == true ) {
         StartCoroutine( SendMailRemoveNew() );
      } else {
         ShowMailList();
      }
   }
   
   private IEnumerator SendMailRemoveNew() {
      yield return StartCoroutine( m_kProtocol.SendMailRemoveNew() );
      
      ShowMailList();
   }
   
   /// <summary>
   /// The old rows are cleared before SetDialogInfo adds new ones, and the delegates are bound
   /// before the list is shown. Marking the mail list as read and refreshing the lobby menu happen
   /// last.
   /// </summary>
   private void ShowMailList() {
      AfDialogMailList kDialogMailList = GetDialogMailList();
      if( kDialogMailList == null )		return;

      m_kLogic.m_eType = AfHome.eHomoType.eRewardBox;
		
		// New메일이 왔는가를 체크할수 있도록 지금 온 메일들을 False로 설정.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.RemoveGetRewardMail();
		
		kDialogMailList.SetActive( true );
		kDialogMailList.RemoveDragglePanel();
		kDialogMailList.RemoveMailInfoList();
		SetDialogInfo();
		SetDialogDelegates();
		kDialogMailList.AllMailAdd();
		kDialogMailList.ShowAni();
		
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.ReadMailList();
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
	}
   #endregion


   #region === SetDialogInfo ===
   /// <summary>
   /// A row's index is its position among the non-null entries, in dictionary enumeration order.
   /// The same index later comes back through OnGetBtn and GetGMMailOk and goes to
   /// GetMailDataCountIndex, so both orders must match.
   /// </summary>
   private void SetDialogInfo() {
		AfDialogMailList kDialogMailList = GetDialogMailList();
		if( kDialogMailList == null )		return;
		
		string kTitleName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(47);
		kDialogMailList.SetTitleName( kTitleName );

		Dictionary<long, AfMailData> kMailMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kMailMap;
		int iIndex = 0;

		foreach( KeyValuePair<long, AfMailData> kETor in kMailMap ) {
			AfMailData kData = kETor.Value;
			if( kData == null )	continue;
			
			AfMailInfo kMailInfo = new AfMailInfo();
			kMailInfo.m_iIndex     = iIndex;
			kMailInfo.m_eIconType  = (eGMRewardType)kData.m_iRewardType;
			kMailInfo.m_bNew       = kData.m_bNew;
			kMailInfo.m_kTitle     = kData.m_kTitle;
			kMailInfo.m_kDesc      = kData.m_kDesc;

			if( kMailInfo.m_eIconType == eGMRewardType.eCash ) {
				string kGetText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(164);
				// The "1%" token in the looked-up text is replaced by the reward count. For
				// example, a count of 500 turns each "1%" into "500".
				kGetText = kGetText.Replace( "1%", kData.m_iRewardCount.ToString() );
				kMailInfo.m_kGetItemLabel = kGetText;

			} else if( kMailInfo.m_eIconType == eGMRewardType.eCoin ) {
				string kGetText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(163);
				kGetText = kGetText.Replace( "1%", kData.m_iRewardCount.ToString() );
				kMailInfo.m_kGetItemLabel = kGetText;

			} else if( kMailInfo.m_eIconType == eGMRewardType.eFriendShipPoint ) {
				string kGetText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(165);
				kGetText = kGetText.Replace( "1%", kData.m_iRewardCount.ToString() );
				kMailInfo.m_kGetItemLabel = kGetText;

			} else if( kMailInfo.m_eIconType == eGMRewardType.eItem ) {
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( kData.m_iItemIndex );
				kMailInfo.m_kIconName     = kItemData.m_kIconName;
				kMailInfo.m_kIconBgName   = kItemData.m_kIconBgName;
				// The icon attribute is taken from the first attribute entry only when the equip
				// type is 0.
				if( kItemData.m_iEquipType == 0 )
					kMailInfo.m_iIconAttribute = kItemData.m_iAttributeTypeList[ 0 ];
				kMailInfo.m_iEquipType    = kItemData.m_iEquipType;
				kMailInfo.m_iGradeType    = kItemData.m_iGradeType;
            kMailInfo.m_kGetItemLabel = kItemData.m_kName +" x 1";
            
			} else if( kMailInfo.m_eIconType == eGMRewardType.ePet ) {
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( kData.m_iItemIndex );
				kMailInfo.m_kIconName      = kPetData.m_kIconName;
				kMailInfo.m_kIconBgName    = kPetData.m_kIconBgName;
				kMailInfo.m_iIconAttribute = kPetData.m_iAttributeTypeList[ 0 ];
				// Pets get a fixed equip type of 4. Enhance materials get 7 and evolution stones
				// get 3, and these values select how the row draws its icon.
				kMailInfo.m_iEquipType    = 4;
				kMailInfo.m_iGradeType     = kPetData.m_iGradeType;
				kMailInfo.m_kGetItemLabel  = kPetData.m_kName +" x 1";

			} else if( kMailInfo.m_eIconType == eGMRewardType.eEnhaceMaterials ) {
				AfEnhanceMaterialsData kEnhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData( kData.m_iItemIndex );
				kMailInfo.m_kIconName     = kEnhanceMaterialsData.m_kIconName;
				kMailInfo.m_kIconBgName   = kEnhanceMaterialsData.m_kIconNameBG;
				kMailInfo.m_iEquipType    = 7;
				kMailInfo.m_kGetItemLabel = kEnhanceMaterialsData.m_kName +" x 1";
            
			} else {
				// Every reward type not matched above is handled as an evolution stone. The grade
				// becomes 4 when the stone's iType is 1 and 6 otherwise.
				AfEvolutionStoneData kData2 = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData( kData.m_iItemIndex );
				kMailInfo.m_kIconName = kData2.kIconName;
				kMailInfo.m_iEquipType = 3;
				kMailInfo.m_iGradeType = 6;
				if( kData2.iType == 1 )
					kMailInfo.m_iGradeType = 4;
				else
					kMailInfo.m_iGradeType = 6;

				kMailInfo.m_kGetItemLabel = kData2.kName +" x 1";
			}

			kDialogMailList.AddMailInfo( kMailInfo );
			++iIndex;
		}
	}
   #endregion


   #region === Delegates ===
   private void SetDialogDelegates() {
		AfDialogMailList kDialogMailList = GetDialogMailList();
		if( kDialogMailList == null )		return;

      // The handlers are bound by method name on this gameObject, so renaming any of the four
      // handlers breaks its button.
      kDialogMailList.HideAniDelegates( gameObject, "OnFinishedHideAni" );
      kDialogMailList.BackBtnDelegates( gameObject, "OnBackBtn" );
      kDialogMailList.GetAllBtnDelegates( gameObject, "OnGetAllBtn" );
      kDialogMailList.GetBtnDelegates( gameObject, "OnGetBtn" );
   }
   
   /// <summary>
   /// When the hide animation ends, the dialog is deactivated, the home main screen is shown, and
   /// the Android back button is rebound to the quit prompt.
   /// </summary>
   private void OnFinishedHideAni() {
   		AfDialogMailList kDialogMailList = GetDialogMailList();
		if( m_kLogic == null || kDialogMailList == null )		return;
		
		kDialogMailList.SetActive( false );
      m_kLogic.ShowHomeMain();
      MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = m_kLogic.ShowGameQuitMsgBox;
   }
   
   private void OnBackBtn() {
   		AfDialogMailList kDialogMailList = GetDialogMailList();
		if( kDialogMailList == null )		return;
		
		// Only the hide animation starts here; the teardown waits for OnFinishedHideAni.
		kDialogMailList.HideAni();
   }
   #endregion


   #region === Get all reward ===
   /// <summary>
   /// An empty mail map shows a message and stops. A map where every mail is already claimed
   /// returns with no message. Otherwise the loading indicator is shown and the first claim is
   /// sent.
   /// </summary>
   public void OnGetAllBtn() {
      m_bAllGetReward = true;
      
      Dictionary<long, AfMailData> kMailMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kMailMap;
      int iMailCnt = kMailMap.Count;
      if( iMailCnt == 0 ) {
         string kMsg   = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10150);
         string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
         MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg, kTitle );
         return;
      }
      
      bool bExistCheckMail = false;
      foreach( KeyValuePair<long, AfMailData> kETor in kMailMap ) {
      	AfMailData kData = kETor.Value;
      	if( kData.m_bGetReward == false ) {
      		bExistCheckMail = true;
      		break;
      	}
      }
      if( bExistCheckMail == false )		return;

      MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 0.0f );
      SendGetAllGMMail();
	}
   
   /// <summary>
   /// Each call sends a request for only the first unclaimed mail. The index counts every entry it
   /// passes, claimed ones included. For example, with claimed, claimed, unclaimed, the index
   /// stored is 2.
   /// </summary>
   public void SendGetAllGMMail() {
      bool bExistCheckMail = false;
      
      int iIndex = 0;
      Dictionary<long, AfMailData> kMailMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kMailMap;
      foreach( KeyValuePair<long, AfMailData> kETor in kMailMap ) {
      	AfMailData kData = kETor.Value;
         if( kData.m_bGetReward == false ) {
            // A friendship-point mail that would reach the cap stops the whole claim-all run with
            // a message, even if later mails could still be claimed.
            if( kData.m_iRewardType == (int)eGMRewardType.eFriendShipPoint ) {
               if( CheckFriendPoint( kData.m_iRewardCount ) == false ) {
                  MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
                  string kMsg   = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10011);
                  string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
                  MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg, kTitle );
                  return;
               }
            }
            
            bExistCheckMail = true;
            m_iGetMailIndex = iIndex;
            StartCoroutine( m_kProtocol.SendGetGMMail( kData.m_lID ) );
            break;
         }
         
         ++iIndex;
      }
      
      // When no unclaimed mail remains, the claim-all flag is cleared and the loading indicator is
      // hidden before the message is shown.
      if( bExistCheckMail == false ) {
         m_bAllGetReward = false;
         MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
         string kMsg   = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10103);
         string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
         MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg, kTitle );
      }
   }

   /// <summary>
   /// a_iIndex is the row index given by the dialog, which SetDialogInfo assigned.
   /// </summary>
   private void OnGetBtn( int a_iIndex ) {
      if( m_bSend == true )   return;

      AfMailData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetMailDataCountIndex( a_iIndex );
      if( kData == null )     return;
      
      if( kData.m_iRewardType == (int)eGMRewardType.eFriendShipPoint ) {
         if( CheckFriendPoint( kData.m_iRewardCount ) == false ) {
            string kMsg   = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10011);
            string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kMsg, kTitle );
            return;
         }
      }
      
      m_iGetMailIndex = a_iIndex;
      // The loading indicator and m_bSend are set before the request starts, so a second press
      // cannot start another claim while this one is pending.
      MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading( 1.0f );
      m_bSend = true;
      StartCoroutine( m_kProtocol.SendGetGMMail( kData.m_lID ) );
   }
   
   /// <summary>
   /// Allows the claim only when the new total stays strictly below the maximum. With a maximum of
   /// 100, a current 90 plus 10 is rejected because 100 is not below 100, while 89 plus 10 passes.
   /// </summary>
   private bool CheckFriendPoint( int a_iAddFriendPoin ) {
      bool bSuccess = false;
      int iCurFriendPoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint;
      int iCurMaxFriendPoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendPoint;
      if( (iCurFriendPoin + a_iAddFriendPoin) < iCurMaxFriendPoin )
         bSuccess = true;
      
      return bSuccess;
   }
   
   /// <summary>
   /// Acts on the mail at m_iGetMailIndex, so that index must not change between sending the
   /// request and this call. The mail is marked as rewarded before the dialog row is updated, and
   /// the row is updated only when the dialog can still be obtained.
   /// </summary>
   public void GetGMMailOk() {
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
      AfMailData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetMailDataCountIndex( m_iGetMailIndex );
      if( kData == null )     return;
      kData.m_bGetReward = true;

     	AfDialogMailList kDialogMailList = GetDialogMailList();
		if( kDialogMailList == null )		return;
		kDialogMailList.ChangeMailInfoGetReward( m_iGetMailIndex );
	}
   #endregion
}
