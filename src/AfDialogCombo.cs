/*
 * Displays the current combo count. The first positive combo after zero activates the dialog and
 * plays the root tweens forward. Every positive count rescales the label according to the step
 * table and restarts the label's tweens. A count of zero or less plays the root tweens backward.
 */
using UnityEngine;

public class AfDialogCombo : AfDialog {	
	public GameObject rootObject;
	public GameObject labelObject;
	public UILabel label;
    public Transform feverPos;
	
	private int _lastCombo = 0;

	[SerializeField]
	private int _maxFontSize = 72;
	[SerializeField]
	private int _minFontSize = 42;
	[SerializeField]
	private int[] _fontSizeStep = new int[]{ 3, 6, 9, 15, 50, 99 };

	public void SetCombo(int combo){
		if (combo > 0) {
			if (_lastCombo == 0) {
				ShowAni ();
			}
			label.transform.localScale = CalculateFontSize (combo);
			label.text = combo.ToString ();
			TextAni ();
		} else {
			HideAni ();
		}

		_lastCombo = combo;
	}

	private void ShowAni(){
		if(!gameObject.activeSelf)
			SetActive(true);
		
		UITweener[] tweeners = rootObject.GetComponents<UITweener>();
		for (int i = 0; i < tweeners.Length; i++) {
			tweeners[i].Play(true);
		}
	}
	
	private void HideAni(){
		UITweener[] tweeners = rootObject.GetComponents<UITweener>();
		for (int i = 0; i < tweeners.Length; i++) {
			tweeners[i].Play(false);
		}
	}

	private void TextAni(){
		UITweener[] tweeners = labelObject.GetComponents<UITweener>();
		for (int i = 0; i < tweeners.Length; i++) {
			tweeners[i].Reset();
			tweeners[i].Play(true);
		}
	}

	/// <summary>
	/// Finds the first step larger than the combo and interpolates a size from its index. For a
	/// combo of 5, the first larger step is 6 at index 1; the gap is (72 - 42) / 6 = 5, giving a
	/// size of 47. A combo of 99 or more returns 72.
	/// </summary>
	private Vector3 CalculateFontSize(int combo){
		for (int i = 0; i < _fontSizeStep.Length; i++) {
			if(_fontSizeStep[i] > combo){
				float diff = (float) (_maxFontSize - _minFontSize) / (float) _fontSizeStep.Length;
				float fontSize =  diff * i + _minFontSize;
				return new Vector3(fontSize, fontSize, 1f);
			}
		}
		return new Vector3(_maxFontSize, _maxFontSize, 1f);
	}
}
