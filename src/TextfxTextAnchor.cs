/// <summary>
/// Twelve serializable anchor positions, with UpperLeft (0) as the default.
/// </summary>
[System.Serializable]
public enum TextfxTextAnchor
{
	UpperLeft,
	UpperCenter,
	UpperRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	LowerLeft,
	LowerCenter,
	LowerRight,
	BaselineCenter,
	BaselineLeft,
	BaselineRight
}
