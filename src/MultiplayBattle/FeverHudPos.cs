namespace MultiplayBattle
{
	/// <summary>
	/// フィーバー時のHUDの座標
	/// </summary>
	public enum FeverHudPos
	{
		/// <summary>
		/// FeverHUD is 0, so a zeroed value selects the screen-centre HUD.
		/// </summary>
		FeverHUD,	// 画面中央のbossHUD
		Player,		// キャラクターの頭上
	}
}
