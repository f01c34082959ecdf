using UnityEngine;

public enum eCountryType
{
	/// <summary>
	/// eMax_CountryType (3) is the number of real countries, so valid codes are 0..2.
	/// </summary>
	eCT_Korea			= 0
,	eCT_Japan			= 1
,	eCT_Usa				= 2
,	eMax_CountryType	= 3

,	eCT_NotAssign		= 255
}
