/*
 * Base component for the dialogs: Awake may first rescale the dialog for the current screen and
 * then calls the virtual Init hook that subclasses override. ReSize scales the transform uniformly
 * against a 640x1136 layout, patches TweenScale endpoints that equal 1 so the tween ends at the
 * new size, and shifts the position toward the parent UIAnchor edge. The remaining helpers play,
 * reset, query or stop the UI tweeners and the number and progress-bar animation components on
 * this dialog or on a given object. AllStopAni works on m_ObjUIList, which subclasses fill in
 * Init. SetObjLabel and SetLabelPos adjust label text and placement.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// ダイアログ基底class
/// </summary>
public class AfDialog : MonoBehaviour
{
	/// <summary>
	/// ダイアログアニメーション
	/// </summary>
	public enum eAniType
	{
		eAT_Start,
		eAT_End,
	}

	/// <summary>
	/// ReSize sets this root's manualHeight to the screen height; when it is unassigned, ReSize
	/// returns before touching scale or position.
	/// </summary>
	public UIRoot m_UIRoot;// ダイアログサイズ計算用

	/// <summary>
	/// Not set in this class; AfDialogAccrueLogin uses it so its one-time label setup runs only
	/// once.
	/// </summary>
	protected bool m_bSetUp;// 初期化フラグ

	/// <summary>
	/// Only AllStopAni reads this list, so the objects a subclass adds in Init are the ones it
	/// stops; entries must be non-null.
	/// </summary>
	protected List<GameObject> m_ObjUIList = new List<GameObject>();			// 各ダイアログで操作するUIのリスト(アニメーションなどで使用)

	/// <summary>
	/// 開始処理
	/// </summary>
	void Awake()
	{
		// The resize runs only while the global screen-resolution flag is false; Init runs in
		// either case and after any resize, so overrides see the final scale.
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_bScreenResolution == false )
			ReSize();

		Init();
	}

	/// <summary>
	/// 画面ポジション・サイズ調整
	/// </summary>
	public virtual void ReSize()
	{
		if( m_UIRoot == null )
			return;

		m_UIRoot.manualHeight = Screen.height;

		// Scale is reset to 1 first, so a screen exactly 1136 high leaves the dialog unscaled and
		// unmoved.
		gameObject.transform.localScale = new Vector3( 1f, 1f, 1f );

		//640 x 1136
		if( Screen.height == 1136 )
			return;

		// The width ratio is truncated to two decimals and then raised by 0.01: width 750 gives
		// 1.171875, then 117, then 1.17, then 1.18.
		float fScale = Screen.width / 640f;
		int iScale = (int)( fScale * 100 );
		fScale = iScale / 100f;
		fScale += 0.01f;

		// Width is the limiting side when the scaled 1136 layout is still shorter than the screen:
		// at 750x1624, 1.18*1136 = 1340.48 < 1624, so this branch runs.
		if( fScale * 1136f < Screen.height )
		{
			gameObject.transform.localScale = new Vector3( fScale, fScale, fScale );

			//トゥイーン調整
			ChangeTweenScale( fScale );

			//X軸が画面内に収まらない場合の、Y軸調整
			float fAdd = Screen.height - ( fScale * 1136f );
			// Half the unused height, (1624 - 1340.48) / 2 = 141.76; a top-anchored dialog moves
			// down by it and a bottom-anchored one moves up, so it stays at its edge of the scaled
			// layout.
			fAdd /= 2;
			Vector3 pos = gameObject.transform.localPosition;
			// The existing local offset grows with the dialog so it keeps the same relative place.
			pos.x *= fScale;
			pos.y *= fScale;

			// A parent transform is required; without a UIAnchor on it, or with a Left, Right or
			// Center side, the position is only scaled and gets no vertical shift.
			UIAnchor anchor = gameObject.transform.parent.gameObject.GetComponent<UIAnchor>();
			if( anchor != null )
			{
				if(	anchor.side == UIAnchor.Side.Top ||
					anchor.side == UIAnchor.Side.TopLeft ||
					anchor.side == UIAnchor.Side.TopRight )
				{
					pos.y -= fAdd;
				}
				else if( anchor.side == UIAnchor.Side.Bottom ||
					anchor.side == UIAnchor.Side.BottomLeft ||
					anchor.side == UIAnchor.Side.BottomRight )
				{
					pos.y += fAdd;
				}
			}

			gameObject.transform.localPosition = pos;
		}
		else
		{
			// Height-limited case, using the same rounding: at 960x1280 the width scale 1.51 gives
			// 1715.36 >= 1280, so the scale is 1280/1136 = 1.1267, then 112, then 1.12, then 1.13.
			fScale = Screen.height / 1136f;
			iScale = (int)( fScale * 100 );
			fScale = iScale / 100f;
			fScale += 0.01f;

			gameObject.transform.localScale = new Vector3( fScale, fScale, fScale );
			ChangeTweenScale( fScale );

			// Half the unused width, (960 - 1.13*640) / 2 = 118.4; left-anchored dialogs move
			// right by it and right-anchored ones move left.
			float fAddX = Screen.width - ( fScale * 640f );
			fAddX /= 2;
			Vector3 pos = gameObject.transform.localPosition;
			pos.x *= fScale;
			pos.y *= fScale;

			
			UIAnchor anchor = gameObject.transform.parent.gameObject.GetComponent<UIAnchor>();
			if( anchor != null )
			{
				if(	anchor.side == UIAnchor.Side.Left ||
					anchor.side == UIAnchor.Side.TopLeft ||
					anchor.side == UIAnchor.Side.BottomLeft )
				{
					pos.x += fAddX;
				}
				else if( anchor.side == UIAnchor.Side.Right ||
					anchor.side == UIAnchor.Side.TopRight ||
					anchor.side == UIAnchor.Side.BottomRight )
				{
					pos.x -= fAddX;
				}
			}

			gameObject.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// ダイアログアニメーションの数値を調整
	/// </summary>
	/// <param name="a_fScale">調整数値</param>
	void ChangeTweenScale( float a_fScale )
	{
		// Only endpoint components equal to 1 are replaced by the screen scale, so a tween from 0
		// to 1 becomes 0 to 1.18 and finishes at the resized size; values such as 0 or 1.2 are
		// left as they are.
		TweenScale	scale	=	gameObject.GetComponent<TweenScale>();
		if( scale == null )
			return;

		// Comparing against float.Epsilon amounts to an exact test for 1.
		if( Mathf.Abs( scale.from.x - 1f ) < float.Epsilon )
			scale.from.x = a_fScale;

		if( Mathf.Abs( scale.from.y - 1f ) < float.Epsilon )
			scale.from.y = a_fScale;

		if( Mathf.Abs( scale.from.z - 1f ) < float.Epsilon )
			scale.from.z = a_fScale;

		if( Mathf.Abs( scale.to.x - 1f ) < float.Epsilon )
			scale.to.x = a_fScale;

		if( Mathf.Abs( scale.to.y - 1f ) < float.Epsilon )
			scale.to.y = a_fScale;

		if( Mathf.Abs( scale.to.z - 1f ) < float.Epsilon )
			scale.to.z = a_fScale;
	}
	
	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	protected virtual void Init()
	{
	}
	
	/// <summary>
	/// 表示/非表示の設定
	/// </summary>
	/// <param name="a_bActive">表示フラグ</param>
	public void SetActive( bool a_bActive )
	{
		gameObject.SetActive( a_bActive );
	}
	
	/// <summary>
	/// Labelを中央に配置する
	/// </summary>
	/// <param name="a_obj">Aboj.</param>
	protected void SetLabelPos( GameObject a_obj )
	{
		if( a_obj == null )
			return;
		
		UILabel label = a_obj.GetComponentInChildren<UILabel>();
		
		if( label == null )
			return;
		
		// The label's scale x and y are read as its extents and its position z as a size; that
		// size becomes the new x and y scale, z scale becomes 1, position z becomes 0, and fAdd is
		// half the size.
		Vector3 vPos = label.gameObject.transform.localPosition;
		Vector3 vScale = label.gameObject.transform.localScale;
		vPos.x = vScale.x;
		vPos.y = vScale.y;
		float fAdd = vPos.z / 2f;
		vScale.x = vPos.z;
		vScale.y = vPos.z;
		vScale.z = 1f;
		vPos.z = 0f;

		// With scale (200, 40) and position z 20: fAdd is 10 and the new scale is (20, 20, 1); a
		// Center pivot gives x = (200-20)/2+10 = 100 and y = -((40-20)/2+10) = -20, while Right
		// pivots keep x at 200.
		switch( label.pivot )
		{
		case UIWidget.Pivot.Bottom:
			vPos.x = ( vPos.x - vScale.x ) / 2f + fAdd;
			vPos.y *= -1f;
			break;
		case UIWidget.Pivot.BottomLeft:
			vPos.x = 0f;
			vPos.y *= -1f;
			break;
		case UIWidget.Pivot.BottomRight:
			vPos.y *= -1f;
			break;
		case UIWidget.Pivot.Top:
			vPos.x = ( vPos.x - vScale.x ) / 2f + fAdd;
			vPos.y = 0f;
			break;
		case UIWidget.Pivot.TopLeft:
			vPos.x = 0f;
			vPos.y = 0f;
			break;
		case UIWidget.Pivot.TopRight:
			vPos.y = 0f;
			break;
		case UIWidget.Pivot.Center:
			vPos.x = ( vPos.x - vScale.x ) / 2f + fAdd;
			vPos.y = ( ( vPos.y - vScale.y ) / 2f + fAdd ) * -1f;
			break;
		case UIWidget.Pivot.Left:
			vPos.x = 0f;
			vPos.y = ( ( vPos.y - vScale.y ) / 2f + fAdd ) * -1f;
			break;
		case UIWidget.Pivot.Right:
			vPos.y = ( ( vPos.y - vScale.y ) / 2f + fAdd ) * -1f;
			break;
		}
		label.gameObject.transform.localScale = vScale;
		label.gameObject.transform.localPosition = vPos;
	}

	/// <summary>
	/// ダイアログアニメーション再生
	/// </summary>
	/// <param name="a_bStart">1だったら表示、0だったら非表示</param>
	public void PlayDialogAni(bool a_bStart)
	{
		// Each of the four tween types present on this object is played forward for true and in
		// reverse for false; missing types are skipped, and only one component per type is used.
		TweenPosition	position	=	gameObject.GetComponent<TweenPosition>();
		if( position != null )
			position.Play(a_bStart);
		
		TweenRotation	rotation	=	gameObject.GetComponent<TweenRotation>();
		if( rotation != null )
			rotation.Play(a_bStart);
		
		TweenScale scale = gameObject.GetComponent<TweenScale>();
		if( scale != null )
			scale.Play(a_bStart);
		
		TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
		if( alpha != null )
			alpha.Play(a_bStart);
	}
	
	/// <summary>
	/// Resets the same four tween types that PlayDialogAni plays, one component each, skipping any
	/// that are absent.
	/// </summary>
	public void ResetDialogAni()
	{
		TweenPosition	position	=	gameObject.GetComponent<TweenPosition>();
		if( position != null )
			position.Reset();
		
		TweenRotation	rotation	=	gameObject.GetComponent<TweenRotation>();
		if( rotation != null )
			rotation.Reset();
		
		TweenScale scale = gameObject.GetComponent<TweenScale>();
		if( scale != null )
			scale.Reset();
		
		TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
		if( alpha != null )
			alpha.Reset();
	}
	
	/// <summary>
	/// コントロールアニメーション再生
	/// </summary>
	/// <param name="a_kObj">A object.</param>
	/// <param name="a_bStart">If set to <c>true</c> a_b start.</param>
	public void PlayControlAni( GameObject a_kObj, bool a_bStart = true )
	{
		// Tweeners on the object and its active children follow the direction; number and
		// progress-bar controls are played with no direction, so a_bStart does not affect them.
		if( a_kObj == null )
			return;

		// type UITweenerに変換可能なtween全て(たぶん)
        UITweener[] list = a_kObj.GetComponentsInChildren<UITweener>();
        foreach ( var a in list )
        	a.Play( a_bStart );

		AfUINumberAniContorl[] list2 = a_kObj.GetComponentsInChildren<AfUINumberAniContorl>();
		foreach ( var n in list2 )
			n.Play();

		AfUIProgressBarAniContorl[] list3 = a_kObj.GetComponentsInChildren<AfUIProgressBarAniContorl>();
		foreach( var p in list3 )
			p.Play();
	}

	/// <summary>
	/// コントロールアニメーションリセット
	/// </summary>
	/// <param name="a_kObj">A object.</param>
	public void ResetPlayControlAni( GameObject a_kObj )
	{
		// Only tweeners are reset; number and progress-bar controls keep their state.
		if( a_kObj == null )
			return;

		// type UITweenerに変換可能なtween全て(たぶん)
        UITweener[] list = a_kObj.GetComponentsInChildren<UITweener>();
        foreach ( var a in list )
            a.Reset();
	}

	/// <summary>
	/// アニメーション再生中かを取得
	/// </summary>
	/// <returns>アニメーションフラグ.</returns>
	public bool IsPlayAni( GameObject Obj )
	{
		// An animation counts as playing while its component is enabled; tweeners are searched in
		// children, but number and progress controls only on Obj itself. Null gives false.
		bool bPlay = false;

		if( Obj == null )
			return bPlay;

		// type UITweenerに変換可能なtween全て(たぶん)
        UITweener[] list = Obj.GetComponentsInChildren<UITweener>();
        foreach ( var a in list )
        {
        	if( a.enabled == false )
        		continue;

    		bPlay = true;
        	break;
        }
        
        AfUINumberAniContorl numAni = Obj.GetComponent<AfUINumberAniContorl>();
        if( numAni != null )
        {
        	if( numAni.enabled == true )
        		bPlay = true;
        }
        
        AfUIProgressBarAniContorl progressAni = Obj.GetComponent<AfUIProgressBarAniContorl>();
        if( progressAni != null )
        {
        	if( progressAni.enabled == true )
        		bPlay = true;
        }
		return bPlay;
	}

	public void AllStopAni()
	{
		// Stopping is done by disabling each component, which halts it at its current state rather
		// than resetting it.
		for( int i = 0; i < m_ObjUIList.Count; i++ )
		{
			UITweener[] list = m_ObjUIList[i].GetComponentsInChildren<UITweener>();
	        foreach ( var a in list )
	        {
	        	if( a.enabled == false )
	        		continue;
	
	    		a.enabled = false;
	        }
	        
	        AfUINumberAniContorl numAni = m_ObjUIList[i].GetComponent<AfUINumberAniContorl>();
	        if( numAni != null )
	        {
	        	if( numAni.enabled == true )
	        		numAni.enabled = false;
	        }
	        
	        AfUIProgressBarAniContorl progressAni = m_ObjUIList[i].GetComponent<AfUIProgressBarAniContorl>();
	        if( progressAni != null )
	        {
	        	if( progressAni.enabled == true )
	        		progressAni.enabled = false;
	        }
		}
	}
	
	public void StopAni( GameObject Obj )
	{
		if( Obj == null )
			return;

		// Same stop as AllStopAni for a single object; the number and progress controls are looked
		// up only on Obj itself.
		UITweener[] list = Obj.GetComponentsInChildren<UITweener>();
        foreach ( var a in list )
        {
        	if( a.enabled == false )
        		continue;

    		a.enabled = false;
        }
        
        AfUINumberAniContorl numAni = Obj.GetComponent<AfUINumberAniContorl>();
        if( numAni != null )
        {
        	if( numAni.enabled == true )
        		numAni.enabled = false;
        }
        
        AfUIProgressBarAniContorl progressAni = Obj.GetComponent<AfUIProgressBarAniContorl>();
        if( progressAni != null )
        {
        	if( progressAni.enabled == true )
        		progressAni.enabled = false;
        }
	}
	
	/// <summary>
	/// ボタンクリック時に拡大する
	/// </summary>
	public virtual void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if( a_Obj == null )
			return;

		TweenScale	TS	=	a_Obj.GetComponent<TweenScale>();
		if (TS == null)
			return;

		// Reset comes before the new range so the grow from 1 to 1.2 over 0.1 s always starts from
		// its beginning.
		TS.Reset();
		TS.duration = 0.1f;
		TS.from = new Vector3(1.0f, 1.0f, 1.0f);
		TS.to = new Vector3(1.2f, 1.2f, 1.2f);
		TS.Play(true);
	}

	/// <summary>
	/// ボタンから離した時に縮小する
	/// </summary>
	/// <param name="a_Obj">A object.</param>
	public virtual void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if( a_Obj == null )
			return;

		TweenScale	TS	=	a_Obj.GetComponent<TweenScale>();
		if (TS == null)
			return;

		TS.Reset();
		TS.duration = 0.1f;
		// Starting from the current scale lets a release during the grow shrink back to 1 from
		// wherever it had reached.
		TS.from = a_Obj.transform.localScale;
		TS.to = new Vector3(1.0f, 1.0f, 1.0f);
		TS.Play(true);
	}
	
	protected virtual void SetObjLabel( GameObject obj, string text )
	{
		if( obj == null )
		{
			return;
		}
		
		// The object is activated temporarily so GetComponentInChildren, which skips inactive
		// objects, can find the label; the previous active state is restored afterwards.
		bool bObjActive	=	obj.activeSelf;
		
		obj.SetActive( true );
		
		UILabel	label	=	obj.GetComponentInChildren<UILabel>();
		if( label == null )
		{
			label	=	obj.GetComponent<UILabel>();
		}
		if( label != null )
		{
			label.text	=	text;
		}
		
		obj.SetActive( bObjActive );
	}
}
