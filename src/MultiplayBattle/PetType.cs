namespace MultiplayBattle
{
	/// <summary>
	/// ペット種別
	/// </summary>
	public enum PetType
	{
		/// <summary>
		/// None is 0, so an unset pet type reads as None.
		/// </summary>
		None,					/// NONE
		Player_1st,				/// 自分の1体目
		Player_2nd, 			/// 自分の2体目
		Friend,					/// フレンドのペット
		Traveler,				/// マッチし自動生成されるペット
		
	}
}
