/*
 * Shows a skill-name banner during battle. Init starts a coroutine that waits until global data
 * exists and a country type is set, then loads a font; the Show overload that takes a name returns
 * without showing anything until that font is loaded. Show restarts the background scale and alpha
 * tweens and the text effects. OnFinishedImgAni waits 2.5 seconds and then fades the whole panel,
 * and OnFinishedDialogAni deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogBattleSkillName : AfDialog {

    public GameObject AtlasImg_BG;
    public EffectManager[]	nameTextEffect;

	/// <summary>
	/// 폰트.
	/// </summary>
	private Font _font = null;
	
	protected override void Init() {
		StartCoroutine( SetFont() );
	}

	private IEnumerator SetFont()
	{
		// Both loops yield one frame at a time, first until m_kGlobalVar exists, then while the
		// country type is still byte.MaxValue.
		while( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar == null )
			yield return null;
		
		while( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType == byte.MaxValue )
			yield return null;
		
		string fontName = string.Empty;
		// All three listed countries load the same font path; for any other country type, fontName
		// stays empty.
		switch ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType )
		{
		case (int)eCountryType.CT_JAPAN:
			fontName = "Fonts/JPFont/TBPGothic_HighRes";
			break;
		case (int)eCountryType.CT_WORLDWIDE:
			fontName = "Fonts/JPFont/TBPGothic_HighRes";
			break;
		case (int)eCountryType.CT_KOREA:
			fontName = "Fonts/JPFont/TBPGothic_HighRes";
			break;
		}
		
		_font = Resources.Load(fontName, typeof(Font)) as Font;
	}

    /// <summary>
    /// Replays the banner with whatever text the effects already hold, so it does not depend on the
    /// font having loaded.
    /// </summary>
    public void Show () {

        SetActive(true);
        gameObject.GetComponent<UIPanel>().alpha = 1.0f;

		AtlasImg_BG.GetComponent<TweenScale>().Reset();
		AtlasImg_BG.GetComponent<TweenScale>().Play(true);

		AtlasImg_BG.GetComponent<TweenAlpha>().Reset();
		AtlasImg_BG.GetComponent<TweenAlpha>().Play(true);

        for ( int i = 0 ; i < nameTextEffect.Length ; i++ ) {
            nameTextEffect[i].ResetAnimation ();
            nameTextEffect[i].PlayAnimation (0.0f);
		}
	}

    public void Show ( string skillName, int level ) {

		if ( _font == null )	return;

        SetActive(true);
        // For example, skill "Slash" at level 2 gives "Slash " + word-table entry 19 + "2".
        string msg = string.Format ( "{0} {1}{2}", skillName, MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19), level );
        for ( int i = 0 ; i < nameTextEffect.Length ; i++ ) {
			nameTextEffect[i].SetFont ( _font );
            nameTextEffect[i].SetText ( msg );
        }

        gameObject.GetComponent<UIPanel>().alpha = 1.0f;

        AtlasImg_BG.GetComponent<TweenScale>().Reset();
        AtlasImg_BG.GetComponent<TweenScale>().Play(true);

        AtlasImg_BG.GetComponent<TweenAlpha>().Reset();
        AtlasImg_BG.GetComponent<TweenAlpha>().Play(true);

        for ( int i = 0 ; i < nameTextEffect.Length ; i++ ) {
            nameTextEffect[i].ResetAnimation ();
            nameTextEffect[i].PlayAnimation (0.0f);
        }
    }

	public void Hide () {
        SetActive(false);
    }

	/// <summary>
	/// Builds the same text as Show(string, int) and applies the current font, but does not
	/// activate or animate the banner.
	/// </summary>
	public void SetSkillInfo ( string a_kSkillName, int a_iLv ) {

		string kLv	= a_kSkillName + " ";
		string kMsg	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
		kMsg	+= a_iLv;
		kLv	+= kMsg;

        for ( int i = 0; i < nameTextEffect.Length; i++ ) {
			nameTextEffect[i].SetFont ( _font );
            nameTextEffect[i].SetText ( kLv );
		}

	}

    void OnFinishedDialogAni () {
        Hide ();
    }

    void OnFinishedImgAni () {
        StartCoroutine( PlayHideAni() );
    }

    /// <summary>
    /// After the delay, the panel's own TweenAlpha is reset and played forward; when it ends,
    /// OnFinishedDialogAni hides the banner.
    /// </summary>
    IEnumerator PlayHideAni () {

        yield return new WaitForSeconds ( 2.5f );

        gameObject.GetComponent<TweenAlpha>().Reset();
        gameObject.GetComponent<TweenAlpha>().Play(true);

    }

}
