/// <summary>
/// Sound categories from zero; eMax_SoundType, 2, equals the category count.
/// </summary>
public enum eSoundType
{
    eSType_BGM = 0,
    eSType_FX,
    eMax_SoundType,
}
