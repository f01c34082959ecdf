using UnityEngine;

/// <summary>
/// Zone button of the event zone list: a zone button whose background is the zone's own picture.
/// </summary>
public class AfEventZoneBtnControl : AfZoneBtnControl
{
	/// <summary>
	/// Loads the picture a_kPath + a_kImgName into the UITexture of AImg_BG, at the texture's size.
	/// </summary>
	public void SetZoneImgName( string a_kPath, string a_kImgName )
	{
		if( AImg_BG == null )
			return;

		UITexture kTexture = AImg_BG.GetComponentInChildren<UITexture>();
		if( kTexture == null )
			return;

		Vector3 v = kTexture.transform.localScale;
		kTexture.mainTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture( a_kPath + a_kImgName, v.x, v.y );
	}
}
