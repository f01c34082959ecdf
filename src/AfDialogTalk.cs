/*
 * Runs a talk dialog made of child objects that Awake finds by path: a shadow, four solo speech
 * boxes, one two-portrait box, top and bottom backgrounds and a "next" indicator. TalkStart must
 * run before the other methods, because it picks the background and the box that they all use
 * through `_background` and `_talk`. SetTalkSolo or SetTalkDouble then fills that box with
 * portraits, a name and text. When the text effect finishes, it calls NextEffectOn, which shows
 * the indicator. TalkOff clears and hides the box, and TalkEnd also hides the shadow.
 */
using UnityEngine;

public class AfDialogTalk : AfDialog  
{
	/// <summary>
	/// The first four values, in order, index `_talkSolo`, and both Double values share one box, so
	/// the `&gt;=` and `&lt;` checks below depend on this order.
	/// </summary>
	public enum eTalkOption
	{
		eTopLeft,
		eTopRight,
		eBottomLeft,
		eBottomRight,
		eDouble_BottomLeft,
		eDouble_BottomRight,
		Max_Talk
	}
		
	
	/// <summary>
	/// Holds the last option that was applied; SetTalkSolo rebuilds the layout only when it is
	/// given a different one.
	/// </summary>
	eTalkOption _option;

	GameObject _shadow;
	GameObject[] _talkSolo;
	GameObject _talkDouble;
	GameObject _bgTop;
	GameObject _bgBottom;
	/// <summary>
	/// Holds the box currently in use; it stays null until the first TalkStart, and the other
	/// public methods dereference it.
	/// </summary>
	GameObject _talk;
	GameObject _background;
	
	GameObject _nextEffect;

	/// <summary>
	/// Holds the text effect of the box chosen by TalkStart; IsTextEffectEnd reports false while
	/// this is null.
	/// </summary>
	AfTextEffect _textEffect;

	public bool _talkOn = false;

	void Awake()
	{	
		var talkSolo_top_left  = this.transform.FindChild("Solo Top/Left");
		var talkSolo_top_right = this.transform.FindChild("Solo Top/Right");	
		
		var talkSolo_bottom_left  = this.transform.FindChild("Solo Bottom/Left");
		var talkSolo_bottom_right = this.transform.FindChild("Solo Bottom/Right");
		
		_shadow = this.transform.FindChild("BlackShadow/1 Shadow").gameObject;
		
		// The order here matches eTopLeft..eBottomRight, so `(int)option` picks the matching box.
		_talkSolo   = new GameObject[]{ talkSolo_top_left.gameObject, talkSolo_top_right.gameObject, talkSolo_bottom_left.gameObject, talkSolo_bottom_right.gameObject	};
		_talkDouble = this.transform.FindChild("Double Bottom").gameObject;

		_bgTop    = this.transform.FindChild("2 BG Top").gameObject;
		_bgBottom = this.transform.FindChild("2 BG Bottom").gameObject;

		_nextEffect = this.transform.FindChild("3 Next").gameObject;
	}

	// Use this for initialization
	void Start () 
	{	
		ReSize();
	}

	public void TalkStart(eTalkOption eOption)
	{
		_option = eOption;
		_shadow.SetActive(true);
		// Only the two Top options use the top background; every other option, including both
		// Double ones, uses the bottom one.
		_background = ( eOption == eTalkOption.eTopLeft || eOption == eTalkOption.eTopRight ) ? _bgTop.gameObject : _bgBottom.gameObject;
		_background.SetActive(true);

		

		// This hides whatever box was chosen by the previous call, before _talk is
		// reassigned below.
		if(_talk != null)
		{						
			_talk.SetActive(false);
		}

		// For example, eDouble_BottomRight (5) and Max_Talk (6) are both >= 4 and get the double
		// box, while eBottomLeft (2) is < 4 and gets `_talkSolo[2]`.
		if(eOption >= eTalkOption.eDouble_BottomLeft)
		{
			_talk = _talkDouble;			
		}
		else if(eOption < (eTalkOption)_talkSolo.Length)
		{
			_talk = _talkSolo[(int)eOption];		
		}
			

		if(_talk != null)
		{
			_talk.SetActive(true);
			_textEffect = _talk.transform.FindChild("3 Talk").gameObject.GetComponent<AfTextEffect>();
			// Once the typing effect ends, the "next" indicator is shown.
			_textEffect.SetEffectEndDelegate(NextEffectOn);
		}

	}

	public void TalkOn()
	{
		_talk.SetActive(true);
		_background.SetActive(true);
	}

	public void TalkOff()
	{	
		// Empties the first UILabel found under the box, so the next time it is shown it does not
		// flash the old text.
		_talk.GetComponentInChildren<UILabel>().text = string.Empty;

		_talk.SetActive(false);
		_background.SetActive(false);
		NextEffectOff();
	}

	public void TalkEnd()
	{
		_shadow.SetActive(false);

		TalkOff();
	}

	public void NextEffectOn()
	{	
		_nextEffect.SetActive(true);
	}

	public void NextEffectOff()
	{
		_nextEffect.SetActive(false);
	}

	public void TalkEffectOff()
	{		
		_textEffect.EffectOff();
	}

	public void SetTalkTweenAlpha()
	{
		TweenAlpha[] alphaTween = this.transform.GetComponentsInChildren<TweenAlpha>();
	
		foreach(var alpha in alphaTween)
		{			
			alpha.Reset();
			alpha.Play(true);
		}
	}

	public void SetTalkSolo(eTalkOption eOption, string img, string name, string talk)
	{			
		NextEffectOff();
		
		// When the option is unchanged, the current box is reused; otherwise the old background
		// and box are hidden and new ones are picked by the same Top/Bottom rule as TalkStart.
		if(eOption != _option)
		{
			_option = eOption;
			
			_background.SetActive(false);
			_talk.SetActive(false);			
			
			_background = ( _option == eTalkOption.eTopLeft || _option == eTalkOption.eTopRight ) ? _bgTop.gameObject : _bgBottom.gameObject;
			_background.SetActive(true);
			
			if(_option < (eTalkOption)_talkSolo.Length)
			{
				_talk = _talkSolo[(int)_option];
			}						
			
			_talk.SetActive(true);
		}

		// A null or empty image keeps the portrait sprite that was already set.
		if(false == string.IsNullOrEmpty(img))
		{			
			_talk.transform.FindChild("Potrait/Img Parent/1 Img").gameObject.GetComponent<UISprite>().spriteName = img;
		}
		
		_talk.transform.FindChild("Potrait/3 Name").gameObject.GetComponent<UILabel>().text = name;
		_talk.transform.FindChild("3 Talk").gameObject.GetComponent<UILabel>().text = talk;

		// Restarts typing on the new text; NextEffectOff at the top keeps the indicator hidden
		// until the effect ends again.
		_talk.transform.FindChild("3 Talk").gameObject.GetComponent<AfTextEffect>().EffectOn();
	
	}

	public void SetTalkDouble(string focus, string leftImg, string rightImg, string talk)
	{		
		
		Transform left = _talk.transform.FindChild("2 Img Left");
		Transform right = _talk.transform.FindChild("2 Img Right");			
		
		// Only the exact, case-sensitive string "LEFT" focuses the left portrait; any other value,
		// such as "left", focuses the right one.
		Transform focusImg = focus.Equals("LEFT") ? left : right;
		Transform unfocus  = focus.Equals("LEFT") ? right : left;


		if(false == string.IsNullOrEmpty(leftImg))
		{
			left.GetComponent<UISprite>().spriteName = leftImg;
		}
		
		if(false == string.IsNullOrEmpty(rightImg))
		{
			right.GetComponent<UISprite>().spriteName = rightImg;
		}
		
		// Depth 2 against 0 draws the focused portrait above the other.
		focusImg.gameObject.GetComponent<UISprite>().depth = 2;
		unfocus.gameObject.GetComponent<UISprite>().depth = 0;		
		
		_talk.GetComponentInChildren<UILabel>().text = talk;
	}

	public void ShadowOnOff(bool onOff)
	{
		_shadow.SetActive(onOff);
	}

	public bool IsTextEffectEnd()
	{
		// Returns true only when the effect reports that it has ended and is not flagged as
		// started; returns false before any TalkStart.
		return _textEffect != null ? _textEffect._isEffectEnd && false == _textEffect._isEffectStart : false;
	}
}
