namespace MultiplayBattle
{
    /// <summary>
    /// キャラクターの種類
    /// </summary>
    public enum CharacterType
    {
        /// <summary>
        /// 無し
        /// </summary>
        None,
        /// <summary>
        /// プレイヤー
        /// </summary>
        Player,
        /// <summary>
        /// モンスター
        /// </summary>
        Monster,
        /// <summary>
        /// ペット
        /// </summary>
        Pet,
        /// <summary>
        /// 次のモンスター
        /// </summary>
        NextMonster,
        /// <summary>
        /// 覚醒モンスター
        /// </summary>
        AwakenMonster,
        /// <summary>
        /// 覚醒モンスター（AwakenMonster と同じ）
        /// </summary>
        Awaken = AwakenMonster,
    }

}
