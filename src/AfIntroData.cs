/*
 * Holds the intro text and image name for each of the KR, JP and US languages, and each string
 * starts empty.
 */
using UnityEngine;

/// <summary>
/// 인트로 데이터
/// </summary>
public class AfIntroData 
{
	public string m_kDescKR = string.Empty;
	public string m_kImgKR = string.Empty;

	public string m_kDescJP = string.Empty;
	public string m_kImgJP = string.Empty;

	public string m_kDescUS = string.Empty;
	public string m_kImgUS = string.Empty;
}
