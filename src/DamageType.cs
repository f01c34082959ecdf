/// <summary>
/// Kind of a hit, as the HUD draws it; sent over the socket as a short, so the order must stay.
/// </summary>
public enum DamageType
{
	Normal = 0,
	Critical,
	Skill,
	DamageOverTime,
}
