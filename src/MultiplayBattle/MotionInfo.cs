using UnityEngine;
using System.Collections.Generic;

namespace MultiplayBattle
{
	/// <summary>
	/// モーション情報
	/// One animator state of a character: the attack it makes, the effects, sounds and camera it fires,
	/// its hit and invincibility windows and its weapon trails. Frames count at 60 per second.
	/// </summary>
	public class MotionInfo
	{
		/// <summary>
		/// 武器の軌跡
		/// </summary>
		public class SwordTrail
		{
			public SwordTrailPos pos;
			public Color color = Color.white;
			public int startFrame;
			public int endFrame;
		}

		/// <summary>
		/// Index of this motion in its character's list.
		/// </summary>
		public int id;
		public int stateHash;
		public AttackType attackType;

		public int cameraIndex;
		public int soundIndex;
		public int soundFrame;
		public int hitSoundIndex;
		public int hitSoundFrame;

		public List<int> effectIndex = new List<int>();
		/// <summary>
		/// Indexed by eElementType; 0 means no element effect.
		/// </summary>
		public int[] elementEffectIndex = new int[(int)eElementType.Max];
		public List<int> hitEffectIndex = new List<int>();
		public List<int> buffEffectIndex = new List<int>();

		public float addAttackDistance;
		public float attackAngle;
		public int pushFrame;

		public int invincibleStartFrame;
		public int invincibleEndFrame;

		public List<SwordTrail> swordTrails = new List<SwordTrail>();

		/// <summary>
		/// Shallow copy: the index lists are shared, the trail list is the caller's to replace.
		/// </summary>
		public MotionInfo Clone()
		{
			return (MotionInfo)MemberwiseClone();
		}
	}
}
