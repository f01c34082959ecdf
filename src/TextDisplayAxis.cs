/// <summary>
/// Serializable axis choice, where HORIZONTAL is 0 and so the default.
/// </summary>
[System.Serializable]
public enum TextDisplayAxis
{
        HORIZONTAL,
        VERTICAL
}
