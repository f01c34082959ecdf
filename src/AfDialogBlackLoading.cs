/*
 * Runs a full-screen loading overlay. Show activates it and fades it in, and Hide fades it out.
 * When a fade ends, OnFinishedDialogAni reads m_bShowAni to either start the icon tween (after a
 * show) or deactivate the overlay (after a hide).
 */
using UnityEngine;

public class AfDialogBlackLoading : AfDialog {

    public GameObject AImg_LoadingIcon;

    public GameObject Img_BG;
    public GameObject Img_BG2;

    public GameObject UI_Label;

    bool m_bShowAni = false;

    // Use this for initialization
    protected override void Init () {
        // Registers the icon, both backgrounds and the label in the base dialog's UI list.
        m_ObjUIList.Add ( AImg_LoadingIcon);

        m_ObjUIList.Add ( Img_BG );
        m_ObjUIList.Add ( Img_BG2 );

        m_ObjUIList.Add ( UI_Label );
    }

    public void Show () {

		SetActive(true);

        // The icon tween is stopped during the fade-in and restarted only once the fade has
        // finished.
        StopIconAni();

        m_bShowAni = true;
        GetComponent<TweenAlpha>().Play(true);
    }

    public void Hide () {

        m_bShowAni = false;

        StopIconAni();

        GetComponent<TweenAlpha>().Play(false);
    }


    void PlayIconAni () {

        if ( AImg_LoadingIcon == null )   return;

        UITweener kTweener      = AImg_LoadingIcon.GetComponent<UITweener>();
        if ( kTweener == null )      return;

        kTweener.enabled    = true;
        kTweener.Play( true );
    }

    void StopIconAni () {

        if ( AImg_LoadingIcon == null )   return;

        UITweener kTweener      = AImg_LoadingIcon.GetComponent<UITweener>();
        if ( kTweener == null )      return;

        kTweener.enabled    = false;
       
    }


    void OnFinishedDialogAni () {

        if ( m_bShowAni == true ) {

            PlayIconAni ();
        }
        else {
           SetActive( false );
        }
    }

}
