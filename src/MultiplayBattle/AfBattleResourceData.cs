using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	/// <summary>
	/// 배틀 리소스 데이터
	/// Loads what the battle needs before the characters are made: the battle tables, and the stage of
	/// the stage resource table (the stage model from its bundle, the fever scene and the moving effect
	/// from the effect bundles, the stage BGM), with the shared pieces kept as prefabs under Resources.
	/// </summary>
	public class AfBattleResourceData : MonoBehaviour
	{
		private const string PREFAB_PATH = "Prefabs/Battle/";

		// 스테이지 (SphereCollider 의 반경이 이동 한계)
		public GameObject stageObject;
		// 피버 연출 중 스테이지 대신 보이는 오브젝트
		public GameObject feverEffect;
		// 이동 한계에 닿았을 때의 표시
		public GameObject boundEffect;
		// 이동 이펙트 프리팹
		public GameObject movingEffect;
		// 무기 궤적 프리팹 (XWeaponTrail)
		public GameObject swordTrail;
		// 펫 스킬 환경 이펙트 프리팹, 속성 - 1 순
		public GameObject[] petSkillEnv = new GameObject[6];
		// 스테이지 BGM
		public int bgm;

		public IEnumerator Load()
		{
			// 전투 테이블
			AfSingleton<AfAITable>.Instance.LoadTable();
			MonoSingleton<AfFeverTable>.Instance.Load();
			MonoSingleton<AfCameraTable>.Instance.Load();
			MonoSingleton<AfSkillProductionTable>.Instance.Load();
			MonoSingleton<AfAwakenProductionTable>.Instance.Load();
			// The effect table loads when the manager is made.
			MonoSingletonPersistent<AfEffectManager>.Instance.GetInfo(0);
			yield return null;

			AfBattleMainData mainData = gameObject.GetComponent<AfBattleMainData>();
			AfStageResourceData resource = null;
			if (mainData.stageData != null)
				resource = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageResourceInfo(mainData.stageData.m_iResourceID);

			if (resource != null)
			{
				bgm = resource.m_iBGM;

				// 스테이지
				string stagePath = string.Format("Stages/{0}", resource.m_kFilename);
				yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(stagePath));
				AssetBundle assetBundle = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.GetAssetBundle(stagePath);
				if (assetBundle != null)
				{
					AssetBundleRequest request = assetBundle.LoadAsync(resource.m_kFilename, typeof(GameObject));
					yield return request;
					stageObject = Instantiate(request.asset, Vector3.zero, Quaternion.identity) as GameObject;
					stageObject.name = "Stage";
				}

				// 피버 연출, 이동 이펙트
				yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffectAsync(resource.m_kEffectFilename));
				GameObject feverPrefab = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.GetLoadEffect(resource.m_kEffectFilename);
				if (feverPrefab != null)
				{
					feverEffect = Instantiate(feverPrefab, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
					feverEffect.SetActive(false);
				}

				yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffectAsync(resource.m_kMoveEffectFilename));
				movingEffect = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.GetLoadEffect(resource.m_kMoveEffectFilename);
			}

			GameObject boundPrefab = Resources.Load(PREFAB_PATH + "StageBound", typeof(GameObject)) as GameObject;
			if (boundPrefab != null)
			{
				boundEffect = Instantiate(boundPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				boundEffect.SetActive(false);
			}

			swordTrail = Resources.Load(PREFAB_PATH + "XWeaponTrail", typeof(GameObject)) as GameObject;

			for (int i = 0; i < petSkillEnv.Length; ++i)
			{
				eElementType element = (eElementType)(i + 1);
				petSkillEnv[i] = Resources.Load(PREFAB_PATH + "PetSkillEnv_" + element, typeof(GameObject)) as GameObject;
			}
		}
	}
}
