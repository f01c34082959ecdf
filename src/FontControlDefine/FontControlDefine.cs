/*
 * Font selection enums and a value struct of shadow and color settings.
 */
namespace FontControlDefine
{
    public enum eFontSelect
    {
        ENG,
        Han,
        Jap,
    }

    public enum eFontJpType
    {
        eTitle,
        eDesc_1,
        eDesc_2,
    }

    /// <summary>
    /// As a struct, assignment copies all three fields.
    /// </summary>
    public struct sFontInfo
    {
        public bool m_bUseShadow;
        public UnityEngine.Color m_FontColor;
        public UnityEngine.Color m_FontShadowColor;
    }
}
