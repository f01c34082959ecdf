namespace MultiplayBattle
{
	/// <summary>
	/// アニメーション状態
	/// </summary>
	public enum ActionStateType
	{
		/// <summary>
		/// 待機モーション
		/// </summary>
		Idle,
		/// <summary>
		/// 攻撃
		/// </summary>
		Attack,
		/// <summary>
		/// スキル
		/// </summary>
		Skill,
		/// <summary>
		/// ステップ
		/// </summary>
		Step,
		/// <summary>
		/// ダメージ
		/// </summary>
		Damage,
		/// <summary>
		/// イベントシーン
		/// </summary>
		EventScene,
		/// <summary>
		/// 走り
		/// </summary>
		Run,
		/// <summary>
		/// ターン
		/// </summary>
		Turn,
		/// <summary>
		/// 死亡
		/// </summary>
		Die,
		/// <summary>
		/// フィーバータイム開始時モーション
		/// </summary>
		FeverStart,
		/// <summary>
		/// フィーバータイム中のモーション
		/// </summary>
		Fever,
		/// <summary>
		/// スタン
		/// </summary>
		Stun,
		/// <summary>
		/// イベントシーン（EventScene と同じ）
		/// </summary>
		Event = EventScene,
	}

	/// <summary>
	/// キャラクターの向き（アニメーション、後ろモーション使うか？）
	/// </summary>
	public enum AnimationDirection
	{
		/// <summary>
		/// 正面
		/// </summary>
		Front,
		/// <summary>
		/// 背面
		/// </summary>
		Back,
		/// <summary>
		/// 左
		/// </summary>
		Left,
		/// <summary>
		/// 右
		/// </summary>
		Right,
		/// <summary>
		/// スタン
		/// </summary>
		Stun,
		/// <summary>
		/// 終わりのモーションのみ
		/// </summary>
		OnlyEnd,
		/// <summary>
		/// 無し
		/// </summary>
		None = -1,
	}

	/// <summary>
	/// イベントシーン
	/// </summary>
	public enum EventStateType
	{
		/// <summary>
		/// 出現
		/// </summary>
		Appearance,
		/// <summary>
		/// 勝利
		/// </summary>
		Win
	}
}
