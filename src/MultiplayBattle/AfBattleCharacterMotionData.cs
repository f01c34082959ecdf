using UnityEngine;
using System.Collections.Generic;

namespace MultiplayBattle
{
	/// <summary>
	/// The motions of one character, copied from the motion table when the character is set up, so
	/// they outlive the table. infos[id] is the motion with that id.
	/// </summary>
	public class AfBattleCharacterMotionData : MonoBehaviour
	{
		public List<MotionInfo> infos = new List<MotionInfo>();

		/// <summary>
		/// The trails take the character's own trail colour.
		/// </summary>
		public void Setup(List<MotionInfo> motions, Color swordTrailColor)
		{
			infos.Clear();
			for (int i = 0; i < motions.Count; ++i)
			{
				MotionInfo motion = motions[i].Clone();
				motion.swordTrails = new List<MotionInfo.SwordTrail>();
				for (int j = 0; j < motions[i].swordTrails.Count; ++j)
				{
					MotionInfo.SwordTrail trail = new MotionInfo.SwordTrail();
					trail.pos = motions[i].swordTrails[j].pos;
					trail.startFrame = motions[i].swordTrails[j].startFrame;
					trail.endFrame = motions[i].swordTrails[j].endFrame;
					trail.color = swordTrailColor;
					motion.swordTrails.Add(trail);
				}
				infos.Add(motion);
			}
		}
	}
}
