/*
 * Types out a UILabel's text one character at a time. EffectOn saves the label text in _text,
 * clears the label and starts TalkEffect, which appends one character every _defalutTime seconds.
 * When all characters are shown, or on a click after the first one appears, EffectOff restores the
 * full text, stops the coroutine and calls the end delegate.
 */
using UnityEngine;
using System.Collections;

public class AfTextEffect : MonoBehaviour 
{
 	public delegate void EffectEndFunc ();
	
	#region properties
	
	public string	_text = string.Empty;
	
	public float	_defalutTime	= 0.03f;

    public bool     _isEffectStart;
    public bool     _isEffectEnd;

	private UILabel			_label;
	
	private GameObject		_gameObject;
		
	private EffectEndFunc	_effectEnd;
	
	#endregion
	
	
	#region monoFunctions
	
	private void Awake()
	{
		_gameObject		= this.gameObject;
		_label			= _gameObject.GetComponent<UILabel>();		
	}
	
	private void Update()
	{
        // A click only skips the effect after the first character is added, because _isEffectStart
        // is set after the first wait.
        if (false == _isEffectEnd && true == _isEffectStart)
        {
            if (Input.GetMouseButtonDown(0))
            {
                EffectOff();
            }
        }
	}
	
	#endregion
	
	
	#region functions
	
	public void SetEffectEndDelegate ( EffectEndFunc func )
	{
		_effectEnd = func;
	}
	
	public void EffectOn()
	{
        _isEffectEnd = false;
        _text = _label.text;
        _label.text = string.Empty;
		// Started by name so that EffectOff can stop it with StopCoroutine(string).
		StartCoroutine( "TalkEffect" );		
	}
	
	public void EffectOff()
	{
        _isEffectStart = false;
        _isEffectEnd = true;
        
        if (false == _label.text.Equals(_text)) 
        {
            _label.text = _text;
        }
        
		StopCoroutine( "TalkEffect" );
		
		if ( null != _effectEnd )
		{
			_effectEnd();	
		}
	}
	
    IEnumerator TalkEffect()
	{
        int i = 0;
		
		while ( true )
		{
			// Empty text ends at once without a wait, and EffectOff still calls the end delegate.
			if ( _text.Length <= i )
			{
				EffectOff();
				break;
			}
			
			yield return new WaitForSeconds( _defalutTime );
			
			_isEffectStart = true;
			
			_label.text = string.Concat( _label.text, _text.Substring( i, 1 ) );
			
			++i;
		}
	}


    #endregion
}
