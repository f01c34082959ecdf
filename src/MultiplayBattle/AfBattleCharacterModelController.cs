/*
 * Builds and restyles a character's visible model. SetupBase loads the model from an asset bundle,
 * parents and scales it under this object and reads its capsule size. Then either SetupShader,
 * which applies the character shader with hues, or SetupPlayerEquipment, which combines equipment
 * meshes, fills _materials. Every later look change (normal, awaken, berserk, invincible outline,
 * death fade) edits only the materials in that list. Show and Hide toggle renderers under the
 * model. SetupBase must finish before other members are used, since they read _model or _data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterModelController : MonoBehaviour
    {
        private AfBattleCharacterData _data = null;

        public GameObject modelObject
        {
            get { return _model; }
        }
        /// <summary>
        /// The instantiated model, a child of this object; it stays null until SetupBase succeeds.
        /// </summary>
        private GameObject _model;
        /// <summary>
        /// Materials the look-change methods edit, filled by SetupShader or AddMaterials and only
        /// ever appended to.
        /// </summary>
        private List<Material> _materials = new List<Material>();
        private bool _isShow = true;

        public bool isShow
        {
            get { return _isShow; }
        }

        /// <summary>
        /// Capsule radius multiplied by the status scale; capsuleCenterHeight below keeps the
        /// collider's unscaled center height.
        /// </summary>
        public float capsuleRadius { get; private set; }
        public float capsuleCenterHeight { get; private set; }

        public IEnumerator SetupBase()
        {
            _data = base.gameObject.GetComponent<AfBattleCharacterData>();
            if (_data == null)
            {
                // Without character data nothing loads and _model stays null.
                yield break;
            }

            string modelPath = string.Format("Models/{0}", _data.status.modelFilemame);
            // The bundle load is awaited before GetAssetBundle asks for it. The prefab inside must
            // share the bundle's file name.
            yield return StartCoroutine(MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(modelPath));
            AssetBundle assetBundle = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.GetAssetBundle(modelPath);
            AssetBundleRequest request = assetBundle.LoadAsync(_data.status.modelFilemame, typeof(GameObject));
            yield return request;

            // Instantiated at the origin, then made a child of this object with the same tag. Its
            // existing local scale is multiplied by the status scale.
            _model = GameObject.Instantiate(request.asset, Vector3.zero, Quaternion.identity) as GameObject;
            _model.name = "Model";
            _model.transform.parent = base.transform;
            _model.tag = base.tag;
            _model.transform.localScale *= _data.status.scale;
            
            // The model prefab must carry a CapsuleCollider.
            CapsuleCollider capsule = _model.GetComponent<CapsuleCollider>();
            capsuleRadius = capsule.radius * _data.status.scale;
            capsuleCenterHeight = capsule.center.y;
        }

        public IEnumerator SetupShader()
        {
            AfUtility utility = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility;
            Transform characterTransform = _model.transform;
            // Only the model's direct children are looped over; deeper renderers are reached
            // through GetComponentsInChildren.
            for (int i = 0; i < characterTransform.childCount; ++i)
            {
                Transform child = characterTransform.GetChild(i);
                if (child.name == "AfShadow")
                {
                    // The shadow child gets an unlit transparent shader and is kept out of
                    // _materials.
                    child.gameObject.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
                }
                else
                {
                    SkinnedMeshRenderer[] smrs = child.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                    if (smrs != null)
                    {
                        for (int j = 0; j < smrs.Length; ++j)
                        {
                            SkinnedMeshRenderer smr = smrs[j];
                            smr.receiveShadows = false;
                            smr.quality = SkinQuality.Auto;
                            // Reading materials gives this renderer's own instanced copies, so
                            // later edits through _materials affect only this character. Materials
                            // whose shader name contains "NoOutline" get neither the hue shader
                            // nor a place in the list.
                            for (int k = 0; k < smr.materials.Length; ++k)
                            {
                                Material material = smr.materials[k];
                                if (!material.shader.name.Contains("NoOutline"))
                                {
                                    _materials.Add(material);
                                    utility.SetCharacterShader(material, _data.status.mainHue, _data.status.maskHue);
                                }
                            }
                            // Yields after each renderer to spread the work over frames.
                            yield return null;
                        }
                    }

                    MeshRenderer[] mrs = child.gameObject.GetComponentsInChildren<MeshRenderer>();
                    if (mrs != null)
                    {
                        for (int j = 0; j < mrs.Length; ++j)
                        {
                            MeshRenderer mr = mrs[j];
                            for (int k = 0; k < mr.materials.Length; ++k)
                            {
                                Material material = mr.materials[k];
                                // Mesh renderer materials are all taken, with no NoOutline filter.
                                _materials.Add(material);
                                utility.SetCharacterShader(material, _data.status.mainHue, _data.status.maskHue);
                            }
                            yield return null;
                        }
                    }
                }
            }
        }

        public IEnumerator SetupPlayerEquipment()
        {
            // The model must have an AfShadow child; it gets the unlit transparent shader and
            // stays out of _materials.
            Transform shadow = _model.transform.FindChild("AfShadow");
            shadow.gameObject.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
            yield return null;

            AfBattleInventoryData inventory = MonoSingletonPersistent<AfBattleInventoryData>.Instance;
            // One item is looked up per slot, keyed by this character's status id.
            AfItemData head = inventory.GetItem(_data.status.id, eEquipType.eEquipType_Head);
            AfItemData body = inventory.GetItem(_data.status.id, eEquipType.eEquipType_Body);
            AfItemData pants = inventory.GetItem(_data.status.id, eEquipType.eEquipType_Pant);
            AfItemData weapon = inventory.GetItem(_data.status.id, eEquipType.eEquipType_Weapon);

            AfSkinnedMeshCombiner combiner = _model.AddComponent<AfSkinnedMeshCombiner>();
            // Waits for the combiner to load and attach the equipment meshes, so AddMaterials
            // finds them.
            yield return StartCoroutine(combiner.LoadAllCharacterAsset(head, body, pants, weapon));

            AddMaterials(_model.transform);
        }

        /// <summary>
        /// Collects materials from every non-shadow child and sets shadows and skin quality as
        /// SetupShader does. Unlike SetupShader, it applies no character shader and does not skip
        /// NoOutline materials.
        /// </summary>
        private void AddMaterials(Transform parent)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                if (child.name == "AfShadow")
                {
                    continue;
                }

                SkinnedMeshRenderer[] smrs = child.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (smrs != null)
                {
                    for (int j = 0; j < smrs.Length; ++j)
                    {
                        SkinnedMeshRenderer smr = smrs[j];
                        smr.receiveShadows = false;
                        smr.quality = SkinQuality.Auto;
                        for (int k = 0; k < smr.materials.Length; ++k)
                        {
                            _materials.Add(smr.materials[k]);
                        }
                    }
                }

                MeshRenderer[] mrs = child.gameObject.GetComponentsInChildren<MeshRenderer>();
                if (mrs != null)
                {
                    for (int j = 0; j < mrs.Length; ++j)
                    {
                        MeshRenderer mr = mrs[j];
                        for (int k = 0; k < mr.materials.Length; ++k)
                        {
                            _materials.Add(mr.materials[k]);
                        }
                    }
                }
            }
        }

        public void SetupRigidbody(float mass)
        {
            // The model's Rigidbody cannot move vertically or rotate and ignores gravity, so
            // collisions only slide it over the ground plane.
            Rigidbody rigidbody = _model.AddComponent<Rigidbody>();
            rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
            rigidbody.freezeRotation = true;
            rigidbody.useGravity = false;
            rigidbody.mass = mass;
        }

        public void SetTriggerCollider(bool enable)
        {
            // The model's capsule must exist. True makes it a trigger, which reports overlaps
            // without blocking.
            CapsuleCollider collider = _model.GetComponent<CapsuleCollider>();
            collider.isTrigger = enable;
        }

        public void Show()
        {
            RecursiveShowModel(_model.transform, true);
            _isShow = true;
        }

        public void Hide()
        {
            RecursiveShowModel(_model.transform, false);
            _isShow = false;
        }

        /// <summary>
        /// Walks every descendant of the model, but not the model object itself. It enables or
        /// disables mesh, skinned mesh and legacy particle renderers, leaving the objects active.
        /// </summary>
        private void RecursiveShowModel(Transform parent, bool show)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                MeshRenderer mr = child.gameObject.GetComponent<MeshRenderer>();
                if (mr != null)
                {
                    mr.enabled = show;
                }

                SkinnedMeshRenderer smr = child.gameObject.GetComponent<SkinnedMeshRenderer>();
                if (smr != null)
                {
                    smr.enabled = show;
                }

                ParticleRenderer pr = child.gameObject.GetComponent<ParticleRenderer>();
                if (pr != null)
                {
                    pr.enabled = show;
                }

                RecursiveShowModel(child, show);
            }
        }

        public void SetNormalShader()
        {
            // The default rim is dark grey; with isAwaken it is red, the same rim SetAwakenShader
            // sets.
            Color rimColor = new Color(0.3125f, 0.3125f, 0.3125f, 0f);
            if (_data.isAwaken == true)
            {
                rimColor = new Color(1f, 0.3125f, 0.3125f, 0f);
            }
            for (int i = 0; i < _materials.Count; ++i)
            {
                _materials[i].SetColor("_RimColor", rimColor);
                _materials[i].SetFloat("_RimPower", 5f);

                if (_materials[i].HasProperty("_OutlineColor"))
                {
                    Color ol_color = _materials[i].GetColor("_OutlineColor");
                    // The outline turns black with its alpha kept; materials without _OutlineColor
                    // are skipped.
                    ol_color.r = ol_color.g = ol_color.b = 0f;
                    _materials[i].SetColor("_OutlineColor", ol_color);
                }
            }
        }

        /// <summary>
        /// Changes main color, rim color and specular power. SetNormalShader resets rim color and
        /// power but does not touch _MainColor or _SpecularPower.
        /// </summary>
        public void SetAwakenShader()
        {
            for (int i = 0; i < _materials.Count; ++i)
            {
                _materials[i].SetColor("_MainColor", new Color(0.5f, 0.3125f, 0.3125f, 1f));
                _materials[i].SetColor("_RimColor", new Color(1f, 0.3125f, 0.3125f, 0f));
                _materials[i].SetFloat("_SpecularPower", 4f);
            }
        }

        public IEnumerator SetDieShader(float dieShaderEffectDelay)
        {
            // One SmoothDamp velocity per material for each of the two fades, carried between
            // frames.
            List<float> mainAlphaVel = new List<float>();
            List<float> outlineAlphaVel = new List<float>();
            for (int i = 0; i < _materials.Count; ++i)
            {
                // Raising each render queue by one draws the material after others left in its old
                // queue.
                ++_materials[i].renderQueue;
                
                mainAlphaVel.Add(0f);
                outlineAlphaVel.Add(0f);
            }

            yield return new WaitForSeconds(dieShaderEffectDelay);

            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Purified);

            // The time scale is forced back to 1 so the fade runs at normal speed.
            Time.timeScale = 1f;
            bool end = false;
            while (end == false)
            {
                for (int i = 0; i < _materials.Count; ++i)
                {
                    float mainVelocity = mainAlphaVel[i];
                    Color color = _materials[i].GetColor("_MainColor");
                    // Alpha eases toward 0 with a 0.05 s smooth time; the velocity is read and
                    // written back so the easing carries across frames.
                    color.a = Mathf.SmoothDamp(color.a, 0f, ref mainVelocity, 0.05f);
                    mainAlphaVel[i] = mainVelocity;
                    _materials[i].SetColor("_MainColor", color);

                    float outlineVelocity = outlineAlphaVel[i];
                    Color ol_color = _materials[i].GetColor("_OutlineColor");
                    ol_color.a = Mathf.SmoothDamp(ol_color.a, 0f, ref outlineVelocity, 0.05f);
                    outlineAlphaVel[i] = outlineVelocity;
                    _materials[i].SetColor("_OutlineColor", ol_color);

                    // The fade ends once any single material has both alphas at or below 0.5. The
                    // rest of that pass still runs, then Hide turns the renderers off.
                    if (color.a <= 0.5f && ol_color.a <= 0.5f)
                    {
                        end = true;
                    }
                }
                yield return null;
            }

            Hide();
        }

        /// <summary>
        /// Sets only the outline's RGB to the intensity and keeps its alpha: 1 gives white and 0
        /// gives black. Materials without _OutlineColor are skipped.
        /// </summary>
        public void SetInvincibleShader(float intensity)
        {
            for (int i = 0; i < _materials.Count; ++i)
            {
                if (_materials[i].HasProperty("_OutlineColor"))
                {
                    Color ol_color = _materials[i].GetColor("_OutlineColor");
                    ol_color.r = ol_color.g = ol_color.b = intensity;
                    _materials[i].SetColor("_OutlineColor", ol_color);
                }
            }
        }

        public void SetBerserkShader()
        {
            for (int i = 0; i < _materials.Count; ++i)
            {
                // Red rim at power 1 instead of the normal 5, and a red outline with its alpha
                // kept.
                _materials[i].SetColor("_RimColor", new Color(0.8f, 0f, 0f, 0f));
                _materials[i].SetFloat("_RimPower", 1f);
                Color ol_color = _materials[i].GetColor("_OutlineColor");
                ol_color.r = 0.8f;
                ol_color.g = 0f;
                ol_color.b = 0f;
                _materials[i].SetColor("_OutlineColor", ol_color);
            }
        }
    }
}
