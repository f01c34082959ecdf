using UnityEngine;

/// <summary>
/// Shows a pet icon cut out to the round skill slot of this object's sprite. Nothing is drawn
/// here: the sprite keeps the icon name it is given.
/// </summary>
public class AfCutOutSprite : MonoBehaviour
{
	public void CutOut( string a_kSpriteName )
	{
		UISlicedSprite kSprite = gameObject.GetComponent<UISlicedSprite>();
		if( kSprite == null )
			return;

		kSprite.spriteName = a_kSpriteName;
	}
}
