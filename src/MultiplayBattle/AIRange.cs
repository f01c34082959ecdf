namespace MultiplayBattle
{
    /// <summary>
    /// AI の敵サーチの範囲
    /// </summary>
    public enum AIRange
    {
        /// <summary>
        /// AI 範囲無効
        /// </summary>
        NotUse,
        /// <summary>
        /// AI 範囲 内側
        /// </summary>
        Inner,
        /// <summary>
        /// AI 範囲 外側
        /// </summary>
        Outer,
        /// <summary>
        /// 範囲を問わない（AI 範囲無効と同じ）
        /// </summary>
        Any = NotUse,
    };
}
