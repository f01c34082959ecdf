/*
 * Loads an effect table from a tab-separated file into memory by ID, caches effect prefabs by file
 * name, and spawns effects as children of this object. Init reads the table; until then every
 * lookup returns null. Prefabs come from AfAssetBundleLoader either up front through Preload or
 * PreloadAsync, or on demand in GetPrefab. Each ShowEffect or ShowTargetEffect call builds a new
 * holder object carrying an AfEffectObject that plays the effect, and AllCleanup destroys those
 * holders and empties the prefab cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

namespace MultiplayBattle
{
	public class AfEffectManager : MonoSingletonPersistent<AfEffectManager>
	{
		/// <summary>
		/// Column 15 of the table is cast straight to this enum, so the order matters: Normal is 0,
		/// SendEvent is 5 and Spirit is 6, and reordering would change what existing rows mean.
		/// </summary>
		public enum EffectFunction
		{
			Normal,
			Missile,
			DelayMissile,
			Homming,
			DelayHomming,
			SendEvent,
			Spirit,
		};
		
		/// <summary>
		/// エフェクトデータ
		/// </summary>
		public class EffectInfo
		{
			/// <summary>
			/// One table row, filled by column position in LoadTable.
			/// </summary>
			public int id;
			public string fileName = string.Empty;
			public string attachNodeName = string.Empty;
			public Vector3 position = Vector3.zero;
			public Vector3 rotation = Vector3.zero;
			public Vector3 scale = Vector3.one;
			public int delayFrame;
			public int lengthFrame;
			public bool disablePrev;
			public EffectFunction functionType;
			/// <summary>
			/// Normal and SendEvent rows never read the missile columns, so they keep these
			/// defaults: a count of 1 and zero vectors.
			/// </summary>
			public int missileCount = 1;
			public float missileSpeed;
			public float missileSpeedAmount;
			public Vector3 missilePosAmount = Vector3.zero;
			public int missileCreateDelayAmount;
			public int missileShootDelayAmount;
			public Vector3 shootForce = Vector3.zero;
			public Vector3 shakeAmount = Vector3.zero;
			/// <summary>
			/// Filled only for SendEvent rows.
			/// </summary>
			public List<int> eventDelayFrame = new List<int>();
		};
		
		/// <summary>
		/// エフェクトテーブル
		/// </summary>
		private Dictionary<int, EffectInfo> _effectInfos = new Dictionary<int, EffectInfo>();
	
		/// <summary>
		/// プレハブリスト
		/// </summary>
		private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
	
		/// <summary>
		/// The table is loaded here and nowhere else, so GetInfo, GetPrefab and every ShowEffect
		/// overload return null for any ID until Init has run.
		/// </summary>
		public override void Init()
		{
			LoadTable();
		}
		
		private void LoadTable()
		{
			var path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "EffectTable.tsv";
			FileInfo f = new FileInfo(path);
			// A missing file leaves the table empty and raises no error.
			if (!f.Exists) {
				return;
			}
			var sr = new StreamReader(path, System.Text.Encoding.UTF8);
			var csvfile = sr.ReadToEnd();
			sr.Close();
			
			csvfile = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(csvfile, System.Text.Encoding.UTF8, true);
			
			// Splits on "\n" only, so a trailing newline yields an empty line, which is skipped.
			string[] lines = Regex.Split(csvfile,"\n");
			for(int i = 0; i < lines.Length; i++) {
				if (lines[i].Trim().Length == 0)
					continue;
				// A row needs at least 16 columns, and 30 for missile types; a shorter row throws,
				// which aborts the rest of the load and keeps only the rows already added.
				string[] columns = Regex.Split(lines[i], "\t");
				
				var id = int.Parse(columns[0]);
				// For a repeated ID the first row wins and later rows are skipped.
				if (_effectInfos.ContainsKey(id))
					continue;
				
				var data = new EffectInfo();
				data.id = id;
				data.fileName = columns[1];
				data.attachNodeName = columns[2];
				data.position = new Vector3(
					float.Parse(columns[3], CultureInfo.InvariantCulture),
					float.Parse(columns[4], CultureInfo.InvariantCulture),
					float.Parse(columns[5], CultureInfo.InvariantCulture)
				);
				data.rotation = new Vector3(
					float.Parse(columns[6], CultureInfo.InvariantCulture),
					float.Parse(columns[7], CultureInfo.InvariantCulture),
					float.Parse(columns[8], CultureInfo.InvariantCulture)
				);
				data.scale = new Vector3(
					float.Parse(columns[9], CultureInfo.InvariantCulture),
					float.Parse(columns[10], CultureInfo.InvariantCulture),
					float.Parse(columns[11], CultureInfo.InvariantCulture)
				);
				data.delayFrame = int.Parse(columns[12]);
				data.lengthFrame = int.Parse(columns[13]);
				// bool.Parse takes "True" or "false" in any case, but not 0 or 1.
				data.disablePrev = bool.Parse(columns[14]);
				// The cast is not range-checked, so a value such as 7 becomes an unnamed function
				// type and falls into the missile branch below.
				data.functionType = (EffectFunction)int.Parse(columns[15]);
				if (data.functionType == EffectFunction.Normal || data.functionType == EffectFunction.SendEvent) {
				} else {
					data.missileCount = int.Parse(columns[16]);
					data.missileSpeed = float.Parse(columns[17], CultureInfo.InvariantCulture);
					data.missileSpeedAmount = float.Parse(columns[18], CultureInfo.InvariantCulture);
					data.missilePosAmount = new Vector3(
						float.Parse(columns[19], CultureInfo.InvariantCulture),
						float.Parse(columns[20], CultureInfo.InvariantCulture),
						float.Parse(columns[21], CultureInfo.InvariantCulture)
					);
					data.missileCreateDelayAmount = int.Parse(columns[22]);
					data.missileShootDelayAmount = int.Parse(columns[23]);
					data.shootForce = new Vector3(
						float.Parse(columns[24], CultureInfo.InvariantCulture),
						float.Parse(columns[25], CultureInfo.InvariantCulture),
						float.Parse(columns[26], CultureInfo.InvariantCulture)
					);
					data.shakeAmount = new Vector3(
						float.Parse(columns[27], CultureInfo.InvariantCulture),
						float.Parse(columns[28], CultureInfo.InvariantCulture),
						float.Parse(columns[29], CultureInfo.InvariantCulture)
					);
				}
				
				if (data.functionType == EffectFunction.SendEvent) {
					// A SendEvent row reads every column from 16 onward as a frame delay; for
					// example, "...\t5\t12\t30" gives [5, 12, 30]. An empty trailing column fails
					// int.Parse.
					for(int j = 16; j < columns.Length; j++) {
						data.eventDelayFrame.Add(int.Parse(columns[j]));
					}
				}
				
				_effectInfos.Add(id, data);
			}			
		}
		
		/// <summary>
		/// エフェクトテーブル情報の取得
		/// </summary>
		/// <returns>
		/// The info.
		/// </returns>
		/// <param name='id'>
		/// 取得する情報のＩＤ
		/// </param>
		public EffectInfo GetInfo(int id)
		{
			// Returns null for an unknown ID and does not throw.
			EffectInfo info = null;
			if (_effectInfos.TryGetValue(id, out info) == false) {
				return null;
			}
			return info;
		}
		
		/// <summary>
		/// エフェクトの事前ロードを行う
		/// </summary>
		/// <param name='id'>
		/// 事前ロードするエフェクトのＩＤ
		/// </param>
		public void Preload(int id)
		{
			var info = GetInfo(id);
			if (info == null) {
				return;
			}
			// The cache is keyed by file name, so two IDs that share a file share one load.
			// Whatever LoadEffect returns is stored as is, and later lookups don't retry.
			if (!_prefabs.ContainsKey(info.fileName)) {
				var request = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect(info.fileName);
				_prefabs.Add(info.fileName, request);
			}
		}

		/// <summary>
		/// エフェクトの事前ロードを行う(非同期読み込み)
		/// </summary>
		/// <param name='id'>
		/// 事前ロードするエフェクトのＩＤ
		/// </param>
		public IEnumerator PreloadAsync(int id)
		{
			var info = GetInfo(id);
			// Waits for the loader's coroutine and then takes the loaded prefab back from the
			// loader by file name. The caller has to run this method as a coroutine for the wait
			// to happen.
			if (info != null && !_prefabs.ContainsKey(info.fileName))
			{
				yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffectAsync(info.fileName));
				var request = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.GetLoadEffect(info.fileName);
				_prefabs.Add(info.fileName, request);
			}
		}
		
		/// <summary>
		/// 事前ロードしたエフェクトデータをクリアする
		/// </summary>
		/// <param name='id'>
		/// クリアするエフェクトＩＤ
		/// </param>
		public void Cleanup(int id)
		{
			var info = GetInfo(id);
			if (info == null) {
				return;
			}
			
			// Removal is by file name, so this also drops the cached prefab for every other ID
			// using the same file; their next GetPrefab loads it again synchronously.
			_prefabs.Remove(info.fileName);
		}
		
		/// <summary>
		/// 確保されているすべてのエフェクトファイルをソフトウェア側から解除する
		/// </summary>
		public void AllCleanup()
		{
			_prefabs.Clear();

			// Every spawned effect is parented under this transform, so this loop removes them
			// all. Destroy is deferred, so childCount and the indices stay stable while the loop
			// runs.
			for (int i = 0; i < transform.childCount; ++i)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}
		
		/// <summary>
		/// ロードしたエフェクトプレハブを取得する
		/// </summary>
		/// <returns>
		/// The prefab.
		/// </returns>
		/// <param name='id'>
		/// 取得するプレハブのエフェクトＩＤ
		/// </param>
		public GameObject GetPrefab(int id)
		{
			var data = GetInfo(id);
			if (data == null) {
				return null;
			}
			
			GameObject go = null;
			// On a cache miss this falls back to a synchronous Preload. For a known ID, Preload
			// adds the entry, so the second lookup finds it, though the stored prefab may be null.
			if (_prefabs.TryGetValue(data.fileName, out go) == false) {
				Preload(id);
				if (_prefabs.TryGetValue(data.fileName, out go) == false) {
					return null;
				}
			}
			return go;
		}
		
		/// <summary>
		/// ロードしたエフェクトプレハブを取得する
		/// </summary>
		/// <returns>
		/// The prefab.
		/// </returns>
		/// <param name='info'>
		/// 取得するプレハブのエフェクト情報
		/// </param>
		public GameObject GetPrefab(EffectInfo info)
		{
			GameObject go = null;
			// info must not be null. Preload looks the row up again by info.id, so an info whose
			// fileName differs from its table row gets null here.
			if (_prefabs.TryGetValue(info.fileName, out go) == false) {
				Preload(info.id);
				if (_prefabs.TryGetValue(info.fileName, out go) == false) {
					return null;
				}
			}
			return go;
		}
		
		/// <summary>
		/// エフェクトの再生
		/// </summary>
		/// <param name='id'>
		/// 再生するエフェクトのＩＤ
		/// </param>
		/// <param name='attachObject'>
		/// エフェクトの再生位置指定（注視点/発射地点）
		/// </param>
		/// <param name='shootTarget'>
		/// 発射する場合の エフェクトの再生位置指定（発射先）
		/// </param>
		public GameObject ShowEffect(int id, GameObject attachObject, GameObject shootTarget, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			// Builds a holder named after the file and parents it here so that AllCleanup can
			// destroy it. The prefab handed to AfEffectObject may be null; null is returned only
			// for an unknown ID.
			var info = GetInfo(id);
			if (info == null) {
				return null;
			}
			var prefab = GetPrefab(info);
			var go = new GameObject(info.fileName);
			go.transform.parent = this.transform;
			var effectObject = go.AddComponent<AfEffectObject>();
			effectObject.ShowEffect(info, prefab, attachObject, shootTarget, handler, eventData, motionIndex);
			
			return go;
		}
		/// <summary>
		/// Variant without a shoot target or hit handler; adjustPosition defaults to zero.
		/// </summary>
		public GameObject ShowEffect(int id, GameObject attachObject, Vector3 adjustPosition = default(Vector3))
		{
			var info = GetInfo(id);
			if (info == null) {
				return null;
			}
			var prefab = GetPrefab(info);
			var go = new GameObject(info.fileName);
			go.transform.parent = this.transform;
			var effectObject = go.AddComponent<AfEffectObject>();
			effectObject.ShowEffect(info, prefab, attachObject, adjustPosition);
			
			return go;
		}
		/// <summary>
		/// Same holder setup as ShowEffect, but the work goes to AfEffectObject.ShowTargetEffect.
		/// </summary>
		public GameObject ShowTargetEffect(int id, GameObject attachObject, GameObject shootTarget, AfMissileObject.HitEventHandler handler, int eventData, int motionIndex)
		{
			var info = GetInfo(id);
			if (info == null) {
				return null;
			}
			var prefab = GetPrefab(info);
			var go = new GameObject(info.fileName);
			go.transform.parent = this.transform;
			var effectObject = go.AddComponent<AfEffectObject>();
			effectObject.ShowTargetEffect(info, prefab, attachObject, shootTarget, handler, eventData, motionIndex);
			
			return go;
		}
		public GameObject ShowTargetEffect(int id, GameObject attachObject, Vector3 adjustPosition = default(Vector3))
		{
			var info = GetInfo(id);
			if (info == null) {
				return null;
			}
			var prefab = GetPrefab(info);
			var go = new GameObject(info.fileName);
			go.transform.parent = this.transform;
			var effectObject = go.AddComponent<AfEffectObject>();
			effectObject.ShowTargetEffect(info, prefab, attachObject, adjustPosition);
			
			return go;
		}
	}
}
