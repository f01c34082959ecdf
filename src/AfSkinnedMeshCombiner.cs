/*
 * Builds one character mesh from separate part prefabs. Face, hair, top, pants and weapon are
 * loaded from asset bundles, instanced and tinted. Their skinned parts are then merged into a
 * single skinned mesh on the child named SkinnedMesh. LoadAllAsset reads the equipped items of an
 * equipment page, while LoadAllCharacterAsset takes the items as arguments; both fill the prefab
 * fields through the SetPrefab callbacks and record a hue pair per part. InitResourceItems then
 * instances the parts in a fixed order, combines them and removes this component, so one component
 * performs one build.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// AfSkinnedMeshCombiner CS
/// SkinnedMesh 를 Combine 시켜줄때 EquipItems 들 갈아주기위해 Resources 들을 모두 바꿔준뒤에
/// Combine 스크립트를 다시 붙여줌.
/// 그렇지 않으면 Equip 단계에서 EquipItems 의 인덱스만으로 CombineMesh를 할 수 없다.
/// </summary>
public class AfSkinnedMeshCombiner : MonoBehaviour
{
	// SkinnedMesh
	private List<SkinnedMeshRenderer> _skinnedMeshList;
	
	/* AssetBundle Resource Items */
	// Face

	public GameObject _facePrefab;
	
	// Hair
	AfItemData _hairItemData;
	/// <summary>
	/// Like the other prefab fields, this is filled by its SetPrefab callback from the bundle's
	/// main asset, or it can be assigned beforehand so Start can build at once.
	/// </summary>
	public GameObject _hairPrefab;
	
	// Body
	AfItemData _bodyItemData;
	public GameObject _bodyPrefab;

	// Pants
	AfItemData _pantsItemData;
	public GameObject _pantsPrefab;

	// Weapon
	AfItemData _weaponItemData;
	public GameObject _weaponPrefab;

	// HUE value
	private Dictionary<ColorVariationType, int> _mainHue = new Dictionary<ColorVariationType, int>();
	/// <summary>
	/// Main and mask hue per part, keyed by color type. The Load methods fill them and the part
	/// setters read them, and a missing key yields hue 0. Dictionary.Add throws on a repeated key,
	/// so each component may run a load only once.
	/// </summary>
	private Dictionary<ColorVariationType, int> _maskHue = new Dictionary<ColorVariationType, int>();
	    
	void Start()
	{
		// Builds at once only when face, hair, body and weapon prefabs are already set; pants are
		// not required here.
		if(_facePrefab != null && _hairPrefab != null && _bodyPrefab != null && _weaponPrefab != null)	StartCoroutine( InitResourceItems() );
	}
	
	/// <summary>
	/// Loads the parts for the given equipment page one at a time, waiting for each bundle before
	/// starting the next. An unequipped slot is skipped and leaves its prefab field as it was.
	/// </summary>
	public IEnumerator LoadAllAsset(int iEquipPage)
	{
		StringBuilder strBuilder = new StringBuilder();
		// The builder is cleared before each path so one instance serves every part.
		strBuilder.Length = 0;
		strBuilder.Append("Parts/Basic/Cos_Face");

		// The face always comes from the fixed basic path, whatever is equipped; the callback
		// stores the bundle's main asset in _facePrefab.
		yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Face ));
		
		// The head slot supplies the hair part, and its hues are stored under the hair key before
		// the bundle loads.
		_hairItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(iEquipPage, (int)eEquipType.eHead);
		if(_hairItemData != null) {
			_mainHue.Add(ColorVariationType.PlayerHair, _hairItemData.m_iMainHue);
			_maskHue.Add(ColorVariationType.PlayerHair, _hairItemData.m_iMaskHue);
			
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Hair/"); strBuilder.Append(_hairItemData.m_kObjectName);

			yield return StartCoroutine (MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load (strBuilder.ToString (), SetPrefab_Hair));
		}
		
		_bodyItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(iEquipPage, (int)eEquipType.eBody);
		if(_bodyItemData != null) {
			_mainHue.Add(ColorVariationType.PlayerBody, _bodyItemData.m_iMainHue);
			_maskHue.Add(ColorVariationType.PlayerBody, _bodyItemData.m_iMaskHue);
			
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Top/"); strBuilder.Append(_bodyItemData.m_kObjectName);

			yield return StartCoroutine (MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Body));
		}
		
		_pantsItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(iEquipPage, (int)eEquipType.ePants);
		if(_pantsItemData != null) {
			_mainHue.Add(ColorVariationType.PlayerPants, _pantsItemData.m_iMainHue);
			_maskHue.Add(ColorVariationType.PlayerPants, _pantsItemData.m_iMaskHue);
			
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Pants/"); strBuilder.Append(_pantsItemData.m_kObjectName);

			yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Pants));
		}
		
		_weaponItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem(iEquipPage, (int)eEquipType.eWeapon);
		if(_weaponItemData != null) {
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Weapon/"); strBuilder.Append(_weaponItemData.m_kObjectName);

			yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Weapon));
		}
		
		// Stops without building if a required prefab is missing; pants may be missing only when
		// no pants item is set. Example: with no pants item and a null _pantsPrefab the check
		// passes, and SetAssetBundlePants then adds nothing.
		if(_facePrefab == null ||
		   _hairPrefab == null ||
		   _bodyPrefab == null ||
		   (_pantsItemData != null && _pantsPrefab == null) ||
		   _weaponPrefab == null)	yield break;
		
		yield return StartCoroutine( InitResourceItems() );
	}
	
	/// <summary>
	/// Runs the same sequence as LoadAllAsset, but the four items are passed in rather than read
	/// from the inventory; a null item is skipped the same way.
	/// </summary>
	public IEnumerator LoadAllCharacterAsset(AfItemData a_kHair, AfItemData a_kBody, AfItemData a_kPants, AfItemData a_kWeapon)
	{
		StringBuilder strBuilder = new StringBuilder();
		strBuilder.Length = 0;
		strBuilder.Append ("Parts/Basic/Cos_Face");
		
		yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Face ));
		
		_hairItemData = a_kHair;
		if(_hairItemData != null) {
			_mainHue.Add(ColorVariationType.PlayerHair, _hairItemData.m_iMainHue);
			_maskHue.Add(ColorVariationType.PlayerHair, _hairItemData.m_iMaskHue);
			
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Hair/"); strBuilder.Append(_hairItemData.m_kObjectName);
			
			yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Hair));
		}
		
		_bodyItemData = a_kBody;
		if(_bodyItemData != null) {
			_mainHue.Add(ColorVariationType.PlayerBody, _bodyItemData.m_iMainHue);
			_maskHue.Add(ColorVariationType.PlayerBody, _bodyItemData.m_iMaskHue);
			
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Top/"); strBuilder.Append(_bodyItemData.m_kObjectName);

			yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Body));
		}
		
		_pantsItemData = a_kPants;
		if(_pantsItemData != null) {
			_mainHue.Add(ColorVariationType.PlayerPants, _pantsItemData.m_iMainHue);
			_maskHue.Add(ColorVariationType.PlayerPants, _pantsItemData.m_iMaskHue);
			
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Pants/"); strBuilder.Append(_pantsItemData.m_kObjectName);
			
			yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Pants));
		}
		
		_weaponItemData = a_kWeapon;
		if(_weaponItemData != null) {
			strBuilder.Length = 0;
			strBuilder.Append("Parts/Weapon/"); strBuilder.Append(_weaponItemData.m_kObjectName);

			yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load( strBuilder.ToString(), SetPrefab_Weapon));
		}
		
		if(_facePrefab == null ||
		   _hairPrefab == null ||
		   _bodyPrefab == null ||
		(_pantsItemData != null && _pantsPrefab == null) ||
		    _weaponPrefab == null)	yield break;
		
		yield return StartCoroutine( InitResourceItems() );
	}
	
	// Prefab setter
	private IEnumerator SetPrefab_Face(AssetBundle assetBundle)
	{
		// The as cast gives null when the main asset is not a GameObject, and the check in the
		// Load methods then stops the build.
		_facePrefab = assetBundle.mainAsset as GameObject;
		yield return null;
	}
	
	private IEnumerator SetPrefab_Hair(AssetBundle assetBundle)
	{
		_hairPrefab = assetBundle.mainAsset as GameObject;
		yield return null;
	}
	
	private IEnumerator SetPrefab_Body(AssetBundle assetBundle)
	{
		_bodyPrefab = assetBundle.mainAsset as GameObject;
		yield return null;
	}
	
	private IEnumerator SetPrefab_Pants(AssetBundle assetBundle)
	{
		_pantsPrefab = assetBundle.mainAsset as GameObject;
		yield return null;
	}
	
	private IEnumerator SetPrefab_Weapon(AssetBundle assetBundle)
	{
		_weaponPrefab = assetBundle.mainAsset as GameObject;
		yield return null;
	}
	
	/// <summary>
	/// Inits the resource items.
	/// </summary>
	/// <returns>The resource items.</returns>
	private IEnumerator InitResourceItems()
	{
		// SkinnedMesh List
		_skinnedMeshList = new List<SkinnedMeshRenderer>();
		
		// Face 경로 설정
		yield return StartCoroutine( SetAssetBundleFace() );
		
		// Hair 경로 설정
		yield return StartCoroutine( SetAssetBundleHair() );
		
		// Body 경로 설정
		yield return StartCoroutine( SetAssetBundleBody() );
		
		// Pants 경로 설정
		yield return StartCoroutine(SetAssetBundlePants() );
		
		// Weapon Auto Attach
		yield return StartCoroutine( SetAssetBundleWeapon() );
		
		// CombineSKinnedMesh
		CombineMeshes();
		
		// After combining, each collected renderer component is destroyed and the list is emptied
		// before this component removes itself.
		for( int index = 0; index < _skinnedMeshList.Count; index++ )
		{
			Destroy(_skinnedMeshList[index]);	
		}

		_skinnedMeshList.Clear();
		
		// 끝났다면 이 스크립트를 날려버린다.
		Destroy(this);
	}
	
	/// <summary>
	/// Sets the asset bundle weapon.
	/// </summary>
	/// <returns>The asset bundle weapon.</returns>
	private IEnumerator SetAssetBundleWeapon()
	{
		// 왼손은 양손,주먹인경우만 붙이고 오른손은 대충 여따가~
		
		if (_weaponItemData == null || _weaponItemData.m_weaponHandType == WeaponHandType.OneHand) {
			// No item data or a one-hand weapon gives one instance on the right-hand dummy, and
			// two-hand puts a copy on each hand. Any other hand type attaches nothing.
			GameObject item = Instantiate (_weaponPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			// The path must match the rig's bone names exactly for FindChild to find the dummy.
			Transform rightHand = transform.FindChild ("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Dummy_R_Weapon");
			
			AttachWeapon (item, rightHand);
		} else if (_weaponItemData != null && _weaponItemData.m_weaponHandType == WeaponHandType.TwoHand) {
			GameObject leftHandItem = Instantiate (_weaponPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			GameObject rightHandItem = Instantiate (_weaponPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			Transform leftHand = transform.FindChild ("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Dummy_L_Weapon");
			Transform rightHand = transform.FindChild ("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Dummy_R_Weapon");	
			
			AttachWeapon (leftHandItem, leftHand);
			AttachWeapon (rightHandItem, rightHand);
		}

		yield return null;
	}

	/// <summary>
	/// Parents the weapon to the hand dummy with zero local offset and rotation, then tints every
	/// material, using hue 0 when there is no weapon item data. The weapon root must carry a
	/// MeshRenderer, and because it is never added to _skinnedMeshList it stays a separate mesh.
	/// </summary>
	private void AttachWeapon(GameObject item, Transform parent){
		item.transform.parent = parent;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;

		for( int index_m = 0; index_m < item.GetComponent<MeshRenderer>().materials.Length; index_m++ )
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(
				item.GetComponent<MeshRenderer>().materials[index_m],
				(_weaponItemData != null) ? _weaponItemData.m_iMainHue : 0,
				(_weaponItemData != null) ? _weaponItemData.m_iMaskHue : 0);
		}
	}


	/// <summary>
	/// Sets the asset bundle face.
	/// </summary>
	/// <returns>The asset bundle face.</returns>
	private IEnumerator SetAssetBundleFace()
	{
		// Only the first skinned renderer in the face prefab is used; face materials get a fixed
		// shader and no hue.
		GameObject item = Instantiate(_facePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		SkinnedMeshRenderer smr = item.GetComponentInChildren<SkinnedMeshRenderer>();

		smr.receiveShadows = false;
		smr.quality = SkinQuality.Auto;
				
		for( int index = 0; index < smr.materials.Length; index++ )
		{
			smr.materials[index].name = "Face";	
			smr.materials[index].shader = Shader.Find( "Seltevan/Character_NoOutline" );
		}
		
		_skinnedMeshList.Add(smr);
		
		yield return null;
	}
	
	/// <summary>
	/// Sets the asset bundle hair.
	/// </summary>
	/// <returns>The asset bundle hair.</returns>
	private IEnumerator SetAssetBundleHair()
	{
		GameObject item = Instantiate(_hairPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		// Hair may hold several skinned renderers; each one is tinted and added, so hair can bring
		// several entries to the combine.
		SkinnedMeshRenderer[] smr = item.GetComponentsInChildren<SkinnedMeshRenderer>();
				
		for( int index = 0; index < smr.Length; index++ )
		{
			smr[index].receiveShadows = false;
			smr[index].quality = SkinQuality.Auto;
			
			for( int index_m = 0; index_m < smr[index].materials.Length; index_m++ )
			{
				smr[index].materials[index_m].name = "Hair";

				int mainHue = 0;
				int maskHue = 0;
				// TryGetValue leaves 0 when no hair item was recorded, so the shader then gets hue
				// 0 for both values.
				_mainHue.TryGetValue(ColorVariationType.PlayerHair, out mainHue);
				_maskHue.TryGetValue(ColorVariationType.PlayerHair, out maskHue);

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(
					smr[index].materials[index_m],
					mainHue,
					maskHue);
			}
			
			_skinnedMeshList.Add(smr[index]);	
		}

		yield return null;
	}
	
	/// <summary>
	/// Sets the asset bundle body.
	/// </summary>
	/// <returns>The asset bundle body.</returns>
	private IEnumerator SetAssetBundleBody()
	{
		GameObject item = Instantiate(_bodyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		// As with the face, only the first skinned renderer in the body prefab is taken.
		SkinnedMeshRenderer smr = item.GetComponentInChildren<SkinnedMeshRenderer>();
		
		smr.receiveShadows = false;
		smr.quality = SkinQuality.Auto;
		
		for( int index = 0; index < smr.materials.Length; index++ )
		{
			smr.materials[index].name = "Body";
			
			int mainHue = 0;
			int maskHue = 0;
			_mainHue.TryGetValue(ColorVariationType.PlayerBody, out mainHue);
			_maskHue.TryGetValue(ColorVariationType.PlayerBody, out maskHue);

			MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(
				smr.materials[index],
				mainHue,
				maskHue);
		}
		
		_skinnedMeshList.Add(smr);

		yield return null;
	}

	/// <summary>
	/// Sets the asset bundle pants.
	/// </summary>
	/// <returns>The asset bundle pants.</returns>
	private IEnumerator SetAssetBundlePants()
	{
		// Pants are optional; with no prefab the enumerator ends at once and nothing is added to
		// the list.
		if(_pantsPrefab != null)
		{
			GameObject item = Instantiate(_pantsPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			
			SkinnedMeshRenderer smr = item.GetComponentInChildren<SkinnedMeshRenderer>();
			
			smr.receiveShadows = false;
			smr.quality = SkinQuality.Auto;
			
			for( int index = 0; index < smr.materials.Length; index++ )
			{
				smr.materials[index].name = "Pants";
				
				int mainHue = 0;
				int maskHue = 0;
				_mainHue.TryGetValue(ColorVariationType.PlayerPants, out mainHue);
				_maskHue.TryGetValue(ColorVariationType.PlayerPants, out maskHue);

				MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.SetCharacterShader(
					smr.materials[index],
					mainHue,
					maskHue);
			}
			
			_skinnedMeshList.Add(smr);

			yield return null;
		}
	}

	/// <summary>
	/// Combines the meshes.
	/// </summary>
	private void CombineMeshes()
	{	
		List<CombineInstance> combineInstances = new List<CombineInstance>();
		List<Material> materials = new List<Material>();
		List<Transform> boneList = new List<Transform>();
		
		// Bones are matched by name against every transform under this object; the first match
		// wins and an unmatched bone takes this object's transform so later indices stay aligned.
		Transform[] combineBones = gameObject.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < _skinnedMeshList.Count; i++) 
		{
			SkinnedMeshRenderer skinnedMeshRenderer = _skinnedMeshList[i] as SkinnedMeshRenderer;

			skinnedMeshRenderer.receiveShadows = false;
			skinnedMeshRenderer.quality = SkinQuality.Auto;
			
			// Materials are added per renderer in the same order as the submeshes below, so when
			// each renderer has one material per submesh the combined mesh keeps each material on
			// its own part.
			materials.AddRange(skinnedMeshRenderer.materials);
			
			//Combine Meshes
			for (int sub = 0; sub < skinnedMeshRenderer.sharedMesh.subMeshCount; sub++)
			{
				CombineInstance combineInstance = new CombineInstance();
				combineInstance.mesh = skinnedMeshRenderer.sharedMesh;
				combineInstance.subMeshIndex = sub;
				
				combineInstances.Add(combineInstance);
			}
			
			// Bones are added per renderer in order, so the combined bone array is each part's
			// bone list, in turn, mapped onto this rig.
			for (int bone = 0; bone < skinnedMeshRenderer.bones.Length; bone++) 
			{
				Transform matchedBone = transform;
				for (int compare = 0 ; compare < combineBones.Length; compare++) 
				{
					if (combineBones[compare].name == skinnedMeshRenderer.bones[bone].name) 
					{
						matchedBone = combineBones[compare];
						break;
					}
				}
				boneList.Add(matchedBone);
			}
			
			// Destroy the skinnedMeshRenderer
			Destroy(FindRootParent(skinnedMeshRenderer.gameObject));
		}
		
		//우선 기존에 붙어있던 스킨메쉬랜더러를 찾아
		GameObject combinedGameObject = transform.FindChild("SkinnedMesh").gameObject;
		
		//이미 12 소켓에 붙어잇는지 확인해서 없으면 붙여준다
		SkinnedMeshRenderer combinedSkinnedMesh = combinedGameObject.GetComponent<SkinnedMeshRenderer>();
		// Reuses a renderer already on the SkinnedMesh child or adds one. That child must exist
		// directly under this object, or the FindChild result is null and the access above fails.
		if (combinedSkinnedMesh == null) 
			combinedSkinnedMesh = combinedGameObject.AddComponent<SkinnedMeshRenderer>();

		combinedSkinnedMesh.receiveShadows = false;
		combinedSkinnedMesh.quality = SkinQuality.Auto;

		// A new Mesh is made for each build, so the result does not share a mesh with the source
		// parts.
		combinedSkinnedMesh.sharedMesh = new Mesh();
		// With mergeSubMeshes false, each combine instance stays its own submesh, in line with the
		// material list. With useMatrices false, vertices are taken as they are, with no per-part
		// transform.
		combinedSkinnedMesh.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
		combinedSkinnedMesh.bones = boneList.ToArray();
		combinedSkinnedMesh.materials = materials.ToArray();		

		combineInstances.Clear();
		boneList.Clear();
		materials.Clear();
	
		//FaceAni추가
		combinedGameObject.AddComponent<AfFaceAni>();
	}
	
	/// <summary>
	/// Walks up the parents recursively. Parts are instanced without a parent, so this returns the
	/// instanced clone, and the whole part object is destroyed.
	/// </summary>
	GameObject FindRootParent(GameObject obj)
	{
		if (obj.transform.parent == null)
		{
			return obj;
		}
		return FindRootParent(obj.transform.parent.gameObject);
	}
}
