using UnityEngine;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace MultiplayBattle
{
	/// <summary>
	/// モーションテーブル
	/// The motions of every animation table (AniTable.tsv, Base64 like the other battle tables), keyed
	/// by the aniTableID of a character's status. One row a motion, columns in order: table id, motion
	/// id, animator state path, attack type (AfDefines.AttackType), camera, sound, sound frame, hit
	/// sound, hit sound frame, effect ids, element effect ids (one per eElementType), hit effect ids,
	/// buff effect ids, add attack distance, attack angle, push frame, invincible start and end frame,
	/// sword trails ("pos:startFrame:endFrame"). Id lists are comma separated; 0 and empty mean none.
	/// It lives only while the characters are set up.
	/// </summary>
	public class AfBattleMotionTable : MonoSingleton<AfBattleMotionTable>
	{
		private Dictionary<int, List<MotionInfo>> _table = new Dictionary<int, List<MotionInfo>>();

		public IEnumerator LoadAllTable()
		{
			_table.Clear();

			string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "AniTable.tsv";
			if (File.Exists(path))
			{
				StreamReader sr = new StreamReader(path, Encoding.UTF8);
				string tableData = sr.ReadToEnd();
				sr.Close();
				tableData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(tableData, Encoding.UTF8, true);

				string[] lineArray = Regex.Split(tableData, "\n");
				for (int i = 0; i < lineArray.Length; ++i)
				{
					if (lineArray[i].Trim().Length == 0)
						continue;

					string[] elemArray = Regex.Split(lineArray[i].TrimEnd('\r'), "\t");
					int tableID = int.Parse(elemArray[0]);

					List<MotionInfo> motions;
					if (!_table.TryGetValue(tableID, out motions))
					{
						motions = new List<MotionInfo>();
						_table.Add(tableID, motions);
					}
					motions.Add(ParseMotion(elemArray));
				}

				// infos[id] must be the motion with that id.
				foreach (List<MotionInfo> motions in _table.Values)
				{
					motions.Sort((a, b) => a.id.CompareTo(b.id));
				}
			}

			yield return null;
		}

		/// <summary>
		/// An unknown table id gives no motions.
		/// </summary>
		public List<MotionInfo> GetMotions(int aniTableID)
		{
			List<MotionInfo> motions;
			if (_table.TryGetValue(aniTableID, out motions))
				return motions;
			return new List<MotionInfo>();
		}

		private MotionInfo ParseMotion(string[] elemArray)
		{
			int elemIndex = 1;
			MotionInfo info = new MotionInfo();
			info.id = int.Parse(elemArray[elemIndex++]);
			info.stateHash = Animator.StringToHash(elemArray[elemIndex++]);
			info.attackType = (AttackType)int.Parse(elemArray[elemIndex++]);
			info.cameraIndex = int.Parse(elemArray[elemIndex++]);
			info.soundIndex = int.Parse(elemArray[elemIndex++]);
			info.soundFrame = int.Parse(elemArray[elemIndex++]);
			info.hitSoundIndex = int.Parse(elemArray[elemIndex++]);
			info.hitSoundFrame = int.Parse(elemArray[elemIndex++]);
			info.effectIndex = ParseIDs(elemArray[elemIndex++]);

			string[] elementEffects = elemArray[elemIndex++].Split(',');
			for (int i = 0; i < elementEffects.Length && i < info.elementEffectIndex.Length; ++i)
			{
				if (elementEffects[i].Trim().Length > 0)
					info.elementEffectIndex[i] = int.Parse(elementEffects[i]);
			}

			info.hitEffectIndex = ParseIDs(elemArray[elemIndex++]);
			info.buffEffectIndex = ParseIDs(elemArray[elemIndex++]);
			info.addAttackDistance = float.Parse(elemArray[elemIndex++], CultureInfo.InvariantCulture);
			info.attackAngle = float.Parse(elemArray[elemIndex++], CultureInfo.InvariantCulture);
			info.pushFrame = int.Parse(elemArray[elemIndex++]);
			info.invincibleStartFrame = int.Parse(elemArray[elemIndex++]);
			info.invincibleEndFrame = int.Parse(elemArray[elemIndex++]);

			if (elemArray.Length > elemIndex)
			{
				string[] trails = elemArray[elemIndex].Split(',');
				for (int i = 0; i < trails.Length; ++i)
				{
					string[] columns = trails[i].Split(':');
					if (columns.Length < 3)
						continue;
					MotionInfo.SwordTrail trail = new MotionInfo.SwordTrail();
					trail.pos = (SwordTrailPos)int.Parse(columns[0]);
					trail.startFrame = int.Parse(columns[1]);
					trail.endFrame = int.Parse(columns[2]);
					info.swordTrails.Add(trail);
				}
			}
			return info;
		}

		private List<int> ParseIDs(string column)
		{
			List<int> ids = new List<int>();
			string[] values = column.Split(',');
			for (int i = 0; i < values.Length; ++i)
			{
				if (values[i].Trim().Length == 0)
					continue;
				int id = int.Parse(values[i]);
				if (id > 0)
					ids.Add(id);
			}
			return ids;
		}
	}
}
