namespace MultiplayBattle
{
    /// <summary>
    /// AIの状態
    /// </summary>
    public enum AIState
    {
        /// <summary>
        /// 停止
        /// </summary>
        AfAIIdle = 1,
        /// <summary>
        /// 追跡（ダイナミック時）
        /// </summary>
        AfAIChaseOwner,
        /// <summary>
        /// 追跡（抗体の時）
        /// </summary>
        AfAIChaseEnemy,
        /// <summary>
        /// 攻撃
        /// </summary>
        AfAIAttack,
        /// <summary>
        /// スキル１
        /// </summary>
        AfAISkill1,
        /// <summary>
        /// スキル２
        /// </summary>
        AfAISkill2,
        /// <summary>
        /// 激昴
        /// </summary>
        AfAIBerserk,
    }
}
