/*
 * Shows a dialog of up to three friend requests, each row with pet icon, name, rank, level and
 * plus count and its own accept button, plus accept-all and cancel buttons. Callers call
 * ResetDialog, then SetFriendRequestInfo once per request, then ShowAni. The number of filled rows
 * picks one of three preset layouts before the show animation plays. Button handlers ignore input
 * while m_bPlayAni is set, and hand clicks to delegates the caller registers. FinshedDialogAni
 * clears that flag; after a hide it runs the hide delegate and deactivates the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogMultiFriendRequest : AfDialog
{
	public delegate void BtnFunc();
	/// <summary>
	/// Receives the row index of the accept button that was pressed.
	/// </summary>
	public delegate void BtnFuncIndex( int a_iIndex );
	
	public GameObject		Img_BG;
	public GameObject		Label_Desc1;
	public GameObject		Label_Desc2;
	public GameObject		ABtnLabel_All;
	public GameObject		ABtnLabel_Cancel;
	
	private BtnFunc			m_kHideAniDelegate = null;
	private BtnFunc			m_kAllBtnDelegate = null;
	private BtnFuncIndex	m_kUserRequestBtnDelegate = null;
	
	/// <summary>
	/// Direction of the last animation started; FinshedDialogAni reads it to know whether the
	/// dialog just closed.
	/// </summary>
	private bool			m_bShowAni		= false;
	/// <summary>
	/// True from ShowAni or HideAni until FinshedDialogAni, so clicks during a transition are
	/// dropped.
	/// </summary>
	private bool			m_bPlayAni		= false;
	/// <summary>
	/// Rows filled since the last ResetDialog; RePositionDialog uses it as a 1-based index into the
	/// layout tables, so it must be 1 to 3 before ShowAni.
	/// </summary>
	private int				m_iCount		= 0;

	/// <summary>
	/// Row objects, whose children are looked up by name ("ABtn_OK", "AImg_PetIcon", "Label_Name"
	/// and so on).
	/// </summary>
	public List<GameObject>	m_kRequestList = new List<GameObject>();
	
	/// <summary>
	/// Each layout table is indexed by m_iCount - 1; for example two requests use index 1, giving a
	/// 620 x 590 background.
	/// </summary>
	private List<Vector3>	m_kBGScaleList		= new List<Vector3>();
	private List<Vector3>	m_kDesc_1PosList	= new List<Vector3>();
	private List<Vector3>	m_kDesc_2PosList	= new List<Vector3>();
	private List<Vector3>	m_kAllBtnPosList	= new List<Vector3>();
	private List<Vector3>	m_kCancelBtnPosList	= new List<Vector3>();
	private List<Vector3>	m_kRequest_0PosList	= new List<Vector3>();
	/// <summary>
	/// Has only two entries: index 0 for two requests and index 1 for three, because with one
	/// request there is no second row to place.
	/// </summary>
	private List<Vector3>	m_kRequest_1PosList	= new List<Vector3>();
	

	/// <summary>
	/// Fills the layout tables in request-count order, then sets the fixed texts.
	/// </summary>
	protected override void Init()
	{
		// BG
		m_kBGScaleList.Add( new Vector3( 620f, 430f, 0f ) );
		m_kBGScaleList.Add( new Vector3( 620f, 590f, 0f ) );
		m_kBGScaleList.Add( new Vector3( 620f, 710f, 0f ) );
		
		// desc1
		m_kDesc_1PosList.Add( new Vector3( 0f, 130f, 0f ) );
		m_kDesc_1PosList.Add( new Vector3( 0f, 210f, 0f ) );
		m_kDesc_1PosList.Add( new Vector3( 0f, 280f, 0f ) );
		
		// desc2
		m_kDesc_2PosList.Add( new Vector3( 0f, -80f, 0f ) );
		m_kDesc_2PosList.Add( new Vector3( 0f, -160f, 0f ) );
		m_kDesc_2PosList.Add( new Vector3( 0f, -220f, 0f ) );
		
		// AllBtn
		m_kAllBtnPosList.Add( new Vector3( -120f, -160f, -20f ) );
		m_kAllBtnPosList.Add( new Vector3( -120f, -240f, -20f ) );
		m_kAllBtnPosList.Add( new Vector3( -120f, -300f, -20f ) );
		
		// CancelBtn
		m_kCancelBtnPosList.Add( new Vector3( 120f, -160f, -20f ) );
		m_kCancelBtnPosList.Add( new Vector3( 120f, -240f, -20f ) );
		m_kCancelBtnPosList.Add( new Vector3( 120f, -300f, -20f ) );
		
		// Request 1
		m_kRequest_0PosList.Add( new Vector3( 0f, 30f, 0f ) );
		m_kRequest_0PosList.Add( new Vector3( 0f, 110f, 0f ) );
		m_kRequest_0PosList.Add( new Vector3( 0f, 180f, 0f ) );
		
		// Request 2
		m_kRequest_1PosList.Add( new Vector3( 0f, -40f, 0f ) );
		m_kRequest_1PosList.Add( new Vector3( 0f, 40f, 0f ) );
		
		SetLabel();
	}

	/// <summary>
	/// Reads the fixed texts from the global string and word tables by id and writes them into each
	/// widget's child UILabel.
	/// </summary>
	private void SetLabel()
	{		
		string outputString	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10293 );
		Label_Desc1.GetComponentInChildren<UILabel>().text = outputString;
		
		string outputString2	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10294 );
		Label_Desc2.GetComponentInChildren<UILabel>().text = outputString2;
		
		string outputWords		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 287 );
		ABtnLabel_All.GetComponentInChildren<UILabel>().text = outputWords;	
		
		string outputWords2		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 57 );
		ABtnLabel_Cancel.GetComponentInChildren<UILabel>().text = outputWords2;	
	}

	public void HideAniDelegates( BtnFunc a_kDelegates )
	{
		m_kHideAniDelegate = a_kDelegates;
	}

	public void AllBtnDelegates( BtnFunc a_kDelegates )
	{
		m_kAllBtnDelegate = a_kDelegates;
	}

	public void UserRequestBtnDelegates( BtnFuncIndex a_kDelegates )
	{
		m_kUserRequestBtnDelegate = a_kDelegates;
	}

	/// <summary>
	/// Turns back on every collider under each row's OK button, including inactive ones, undoing
	/// SetActiveBoxCollider, then hides the rows. Zeroing m_iCount is required, because otherwise
	/// the next batch keeps counting up and RePositionDialog indexes past the tables.
	/// </summary>
	public void ResetDialog()
	{
		for( int i = 0 ; i < m_kRequestList.Count ; ++i )
		{
			foreach( BoxCollider kCollider in m_kRequestList[i].transform.Find( "ABtn_OK" ).GetComponentsInChildren<BoxCollider>( true ) )
				kCollider.enabled = true;
			m_kRequestList[i].SetActive( false );
		}

		m_iCount	= 0;
	}

	public void ShowAni()
	{
		// Layout is applied before the animation so the dialog appears already sized for the
		// current count.
		RePositionDialog();
		
		m_bShowAni	= true;
		m_bPlayAni	= true;
		
		PlayDialogAni( true );
	}
	
	/// <summary>
	/// For m_iCount 3 this gives a 620 x 710 background, descriptions at y 280 and -220, buttons at
	/// y -300 and the first two rows at y 180 and 40. With m_iCount 0 the index is -1 and the list
	/// access throws.
	/// </summary>
	private void RePositionDialog()
	{
		// BG
		Img_BG.GetComponentInChildren<UISlicedSprite>().transform.localScale = m_kBGScaleList[m_iCount - 1];
		
		// Label1
		Label_Desc1.transform.localPosition		= m_kDesc_1PosList[m_iCount - 1];
		
		// Label2
		Label_Desc2.transform.localPosition		= m_kDesc_2PosList[m_iCount - 1];
		
		// All Btn
		ABtnLabel_All.transform.localPosition	= m_kAllBtnPosList[m_iCount - 1];
		
		// Cancel Btn
		ABtnLabel_Cancel.transform.localPosition= m_kCancelBtnPosList[m_iCount - 1];
		
		// Request 1
		m_kRequestList[0].transform.localPosition = m_kRequest_0PosList[m_iCount - 1];
		
		// Only rows 0 and 1 are moved here; any further row keeps its own position.
		if( m_iCount == 2 )
		{
			m_kRequestList[1].transform.localPosition = m_kRequest_1PosList[0];
		}
		else if( m_iCount == 3 )
		{
			m_kRequestList[1].transform.localPosition = m_kRequest_1PosList[1];
		}
	}

	public void HideAni()
	{
		m_bShowAni	= false;
		m_bPlayAni	= true;
		
		PlayDialogAni( false );
	}

	/// <summary>
	/// Increments m_iCount on every call whatever the index, so filling the same row twice counts
	/// it twice. It then activates the row and writes each field into that row's children.
	/// </summary>
	public void SetFriendRequestInfo( int a_iIndex, string a_kIconName, string a_kIconNameBG, 
		string a_kFriendName, int a_iAttributeType, int a_iRank, int a_iPetLv, int a_iPlusCount )
	{
		m_iCount++;
		
		m_kRequestList[a_iIndex].SetActive( true );

		SetPetIcon( a_iIndex, a_kIconName );
		SetPetIconBG( a_iIndex, a_kIconNameBG );
		SetFriendName( a_iIndex, a_kFriendName );
		SetPetAttribute( a_iIndex, a_iAttributeType );
		SetFriendRank( a_iIndex, a_iRank );
		SetPetLv( a_iIndex, a_iPetLv );
		SetPetPlusCount( a_iIndex, a_iPlusCount );
		
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 53 );
		SetBtnOkLabel( a_iIndex, outputWords );
	}

	private void SetPetIcon( int a_iIndex, string a_kIconName )
	{
		GameObject objImg = m_kRequestList[a_iIndex].transform.Find( "AImg_PetIcon" ).gameObject;
		objImg.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
	}
	
	private void SetPetIconBG( int a_iIndex, string a_kIconNameBG )
	{
		GameObject objImg = m_kRequestList[a_iIndex].transform.Find( "AImg_PetIconBG" ).gameObject;
		objImg.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconNameBG;
	}

	private void SetPetAttribute( int a_iIndex, int a_iAttributeType )
	{
		GameObject objImg = m_kRequestList[a_iIndex].transform.Find( "AImg_PetAttribute" ).gameObject;
		string attributeIconName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.
			GetAttributeIconName( a_iAttributeType );
		objImg.GetComponentInChildren<UISlicedSprite>().spriteName = attributeIconName;
	}
	
	private void SetFriendName( int a_iIndex, string a_kName )
	{
		GameObject objLabel = m_kRequestList[a_iIndex].transform.Find( "Label_Name" ).gameObject;
		objLabel.GetComponentInChildren<UILabel>().text = a_kName;
	}
	
	private void SetFriendRank( int a_iIndex, int a_iRank )
	{
		GameObject objLabel = m_kRequestList[a_iIndex].transform.Find( "Label_Rank" ).gameObject;
		// A rank of 15 shows as "RANK 15".
		objLabel.GetComponentInChildren<UILabel>().text = string.Format( "RANK {0}", a_iRank.ToString() );
	}

	private void SetPetLv( int a_iIndex, int a_iLv )
	{
		GameObject objLabel = m_kRequestList[a_iIndex].transform.Find( "Label_PetLv" ).gameObject;
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 19 );
		// The level word and the number are joined with no separator.
		objLabel.GetComponentInChildren<UILabel>().text = string.Format( "{0}{1}", outputWords, a_iLv.ToString() );
	}

	private void SetPetPlusCount( int a_iIndex, int a_iPlusCount )
	{
		GameObject objLabel = m_kRequestList[a_iIndex].transform.Find( "Label_PetPlusCount" ).gameObject;
		// A plus count of 3 shows "+3"; zero or a negative count leaves the label empty.
		string labelStr = (a_iPlusCount > 0) ? string.Format( "+{0}", a_iPlusCount.ToString() ) : string.Empty;
		objLabel.GetComponentInChildren<UILabel>().text = labelStr;
	}

	/// <summary>
	/// Public so a caller can relabel a row's button after it has been filled.
	/// </summary>
	public void SetBtnOkLabel( int a_iIndex, string a_kText )
	{
		GameObject objLabel = m_kRequestList[a_iIndex].transform.Find( "ABtn_OK" ).gameObject;
		objLabel.GetComponentInChildren<UILabel>().text = a_kText;
	}

	/// <summary>
	/// Ignored during an animation; the click sound plays even when no delegate is registered.
	/// </summary>
	private void OnRequestBtn( int a_iIndex )
	{
		if( m_bPlayAni == true )
			return;

		if( m_kUserRequestBtnDelegate != null )
			m_kUserRequestBtnDelegate( a_iIndex );

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}

	/// <summary>
	/// Disables only the first BoxCollider under the row's OK button, so that row ignores further
	/// clicks until ResetDialog turns it back on.
	/// </summary>
	public void SetActiveBoxCollider( int a_iIndex )
	{
		GameObject objBtn = m_kRequestList[a_iIndex].transform.Find( "ABtn_OK" ).gameObject;
		objBtn.GetComponentInChildren<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Only forwards the click; hiding the dialog is left to the delegate or to a later HideAni.
	/// </summary>
	private void OnAllRequestBtn()
	{
		if( m_bPlayAni == true )
			return;
		
		if( m_kAllBtnDelegate != null )
			m_kAllBtnDelegate();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}

	/// <summary>
	/// Closes through the normal hide path, so FinshedDialogAni runs the hide delegate once the
	/// animation ends.
	/// </summary>
	private void OnCancel()
	{
		if( m_bPlayAni == true )
			return;
		
		HideAni();
	}

	private void FinshedDialogAni()
	{
		m_bPlayAni	= false;
		
		// After a show animation nothing more happens; after a hide, the delegate runs first and
		// the dialog is deactivated last.
		if( m_bShowAni == false )
		{
			if( m_kHideAniDelegate != null)
				m_kHideAniDelegate();
			
			SetActive( false );
		}
	}
}
