/*
 * Countries take 0 to 2 with count 3, and eCT_NotAssign is 255. The aliases reuse 0 to 2, with
 * CT_WORLDWIDE equal to eCT_Usa.
 */
using UnityEngine;

public enum eCountryType
{
	eCT_Korea			= 0
,	eCT_Japan			= 1
,	eCT_Usa				= 2
,	eMax_CountryType	= 3

,	eCT_NotAssign		= 255

,	KOREA				= eCT_Korea
,	JAPAN				= eCT_Japan
,	USA					= eCT_Usa
,	CT_KOREA			= eCT_Korea
,	CT_JAPAN			= eCT_Japan
,	CT_WORLDWIDE		= eCT_Usa
}
