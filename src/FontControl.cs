/*
 * Replaces a UILabel's font once global data is ready. The Start coroutine waits frame by frame
 * until the global var object exists and its country type is no longer 0xFF. It then chooses a
 * font path from the country type, with m_iJpType choosing among three fonts for type 1. It
 * appends "_Italic" when the label's current font name contains it and assigns the UIFont from the
 * loaded resource.
 */
using UnityEngine;
using System.Collections;

public class FontControl : MonoBehaviour
{
	public int m_iCurrLanguage 	= 1;
	public int m_iJpType 		= 1;	//0 : rgpnow-mu, 1 : TBPGothic, 2 : TBPCalligraGothic

    public bool m_bITalic = false;

	UILabel		m_uiLabel;

	// Use this for initialization
	IEnumerator Start ()
    {
		while ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar == null )
        {
			yield return null;
		}
		
		while ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType == 0xFF )
        {
			yield return null;
		}
		
		m_uiLabel = gameObject.GetComponent<UILabel>();
		
		string kFontName = string.Empty;
		
		switch ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType )
        {
			case 0 :
			{
				kFontName = "Fonts/JPFont/TBPGothic" ;
				break;
			}
			
			case 1 :
			{
				if ( m_iJpType == 0 )
					kFontName = "Fonts/JPFont/rgpnow-mu" ;
				else if( m_iJpType == 1 )
					kFontName = "Fonts/JPFont/TBPGothic" ;
				else
					kFontName = "Fonts/JPFont/TBPCalligraGothic" ;
				break;
			}
			
			case 2 :
			{
                kFontName = "Fonts/KRFont/TBPGothic" ;
				break;
			}
		}
		
		if ( null != m_uiLabel.font )
		{
			string kOriginalFontName = m_uiLabel.font.name ;
			
			// For example, country type 2 and a current font named "X_Italic" load
			// "Fonts/KRFont/TBPGothic_Italic".
			if( kOriginalFontName.Contains("_Italic") )
				kFontName += "_Italic" ;
		}
		
		GameObject objGame = Resources.Load ( kFontName, typeof ( GameObject ) ) as GameObject ;
		
		m_uiLabel.font = objGame.GetComponent<UIFont>();
	}
}
