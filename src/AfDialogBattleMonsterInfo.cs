/*
 * Shows a monster's level, name, battle time and element icon, then plays the child Animation.
 * Like the boss banner, Show yields until DoFunction sets _finished and then hides the panel. Init
 * caches the name label's starting position so that each SetName offsets from the same base.
 * SetName and SetElement leave the name label and the icon inactive. ShowElement turns them on,
 * HideElement fades the icon with its TweenAlpha, and OnFinishedElementAni switches the icon off.
 */
using UnityEngine;
using System.Collections;

public class AfDialogBattleMonsterInfo : AfDialog
{
    public UILabel Label_Lv;       
    public UILabel Label_Name;       
    public UILabel Label_BattleTime;
    public GameObject Img_BattleTime;
    public GameObject Sprite_NameBack;
    public GameObject Sprite_Element;       // 이미지 변경

    System.Action _finishedEvent;
    bool _finished;

    Vector3 m_v3NamePos = Vector3.zero;

	protected override void Init()
	{
        // Cached once so that SetName's 30-unit x shift always starts from this position instead
        // of adding up over repeated calls.
        m_v3NamePos = Label_Name.transform.localPosition;
	}

    #region public

    #region show/hide
    public IEnumerator Show( string monsterName, int monsterLevel, float battleTime, eElementType monsterElement )
    {
        SetActive( true );

        // Set
        SetName( monsterName );
        SetLv( monsterLevel );
        SetTime( battleTime );
        SetElement( monsterElement );

        // Animation 실행
        Animation ani = gameObject.GetComponentInChildren<Animation>();
        if( ani != null )
        {
            ani.Play();
        }
        // With the callback cleared, DoAndDestroyThis does nothing, and this coroutine hides the
        // panel after WaitForFinish.
        _finishedEvent = null;

        _finished = false;

        yield return StartCoroutine( WaitForFinish() );
        Hide();
    }

    public void Hide()
    {
        SetActive( false );
    }

    #endregion

    /// <summary>
    /// Lv의 값을 바꾸고 싶으면 함수를 호출하세요
    /// </summary>
    public void SetLv( int a_iLv )
    {
        if( Label_Lv == null )
        {
            return;
        }

        // The word table's entry 19 is prepended directly to the level number, with nothing added
        // in between.
        string kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 19 );
        kStr += a_iLv.ToString();
        Label_Lv.text = kStr;
    }

    /// <summary>
    /// 이름의 값을 바꾸고 싶으면 함수를 호출하세요
    /// </summary>
    public void SetName( string a_kName )
    {
        if ( Label_Name == null )
        {
            return;
        }

        // Switched on only while text and layout are set; the last line switches it off again,
        // leaving ShowElement to reveal it.
        Label_Name.gameObject.SetActive(true);

        Label_Name.text = a_kName;


        if ( Sprite_Element != null )
        {
            Vector2 kSize = Label_Name.relativeSize;
            Vector3 kScale = Label_Name.transform.localScale;
            // The label's width in parent units is relativeSize.x times scale.x. For example, 4 ×
            // 25 gives 100.
            float width = kSize.x * kScale.x;

            Vector3 kPos = m_v3NamePos;
            kPos.x += 30f;
            Label_Name.transform.localPosition = kPos;

            // The name moves 30 right of its cached spot, and the icon goes half the width plus 30
            // left of centre, at fixed y -330 and z -20. A width of 100 puts the icon at x -80.
            Sprite_Element.transform.localPosition = new Vector3( -(width / 2.0f) - 30f, -330, -20 );
        }

        Label_Name.gameObject.SetActive(false);
    }

    /// <summary>
    /// 시간의 값을 바꾸고 싶으면 함수를 호출하세요
    /// 단, 3600초(1시간)가 넘어가면 시간 표시를 숨깁니다.
    /// </summary>
    public void SetTime( float a_fTime )
    {
        if( Label_BattleTime == null || Img_BattleTime == null )
        {
            return;
        }

        // Above 3600 seconds the label and icon are hidden, but the text below is still written.
        if( a_fTime > 3600 )
        {
            Label_BattleTime.enabled = false;
            Img_BattleTime.SetActive( false );
        }
        else
        {
            Label_BattleTime.enabled = true;
            Img_BattleTime.SetActive( true );
        }

        // Truncating division: 125.7 s gives minute 2 and second 5, shown as "02:05". 3600 s shows
        // "60:00". Minutes above 99 print with three digits.
        int minute = (int)(a_fTime/60);
        int second = (int)(a_fTime-(minute*60));

        Label_BattleTime.text = string.Format( "{0:D2}:{1:D2}", minute, second );
    }

    /// <summary>
    /// Element값을 바꾸고 싶으면 함수를 호출하세요
    /// </summary>
    public void SetElement( eElementType monsterElement )
	{
        // Active only while the sprite name is set. There is no null check, so Sprite_Element and
        // a child UISprite must exist.
        Sprite_Element.SetActive(true);

        Sprite_Element.GetComponentInChildren<UISprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName((int) monsterElement);

        Sprite_Element.SetActive(false);
	}

    void ShowElement()
    {
        Label_Name.gameObject.SetActive(true);
        Sprite_Element.SetActive(true);
    }

    void HideElement()
    {
        // Reset before Play(true) so that each call restarts the fade from its beginning.
        Sprite_Element.GetComponentInChildren<TweenAlpha>().Reset();
        Sprite_Element.GetComponentInChildren<TweenAlpha>().Play(true);
    }

    void OnFinishedElementAni()
    {
        // Leaves the name label as it is; only the icon is switched off.
        Sprite_Element.SetActive(false);
    }

    public void DoFunction()
    {
        _finished = true;
        StartCoroutine( DoAndDestroyThis() );
    }

    #endregion

    #region private

    IEnumerator DoAndDestroyThis()
	{		
        yield return new WaitForEndOfFrame();
        if( _finishedEvent != null )
        {
            _finishedEvent();
            Hide();
        }
	}

    IEnumerator WaitForFinish()
    {
        while( _finished == false )
        {
            yield return null;
        }
    }
    #endregion
}
