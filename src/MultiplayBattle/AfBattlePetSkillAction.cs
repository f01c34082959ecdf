/*
 * Runs a pet's active skill as a staged sequence. Do blocks input, pauses combos, sets every
 * character idle, stops the current monster's skill, places the pet at skill range in front of its
 * target for monster skills or its owner for heal and buff skills, and hides everyone else. It
 * then spawns an element environment effect, plays the ready camera, casting effect and a random
 * voice, and waits on camera callbacks, the skill animation and, in networked multiplay, a finish
 * message passed in through DoFinish. After that it restores the camera, characters, AI and input.
 * The three bool flags link those callbacks to the coroutines waiting on them.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public class AfBattlePetSkillAction : MonoBehaviour
    {
        AfBattleMainData _battleData = null;
        AfBattleResourceData _resourceData = null;
        AfBattleCharacterData _data = null;
        AfBattleCharacterModelController _modelController = null;
        AfBattleCharacterAniController _aniController = null;
        AfBattleCharacterMoveController _moveController = null;
        AfBattleComboController _comboController = null;

        //
        private void Awake()
        {
            _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
            _resourceData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>();
            _data = gameObject.GetComponent<AfBattleCharacterData>();
            _modelController = gameObject.GetComponent<AfBattleCharacterModelController>();
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
            _moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
            _comboController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleComboController>();
        }

        /// <summary>
        /// Maps elements to effect IDs for GetSkillEnvironmentEffectID, with Default used for any
        /// other element.
        /// </summary>
        private enum SkillEnvironmentEffect
        {
            Fire = 506,
            Water = 509,
            Wind = 510,
            Earth = 507,
            Dark = 505,
            Holy = 508,
            Default = 188
        }

        /// <summary>
        /// Set by OnNextCamera when the ready camera moves on; cleared before the callback is
        /// registered and again once WaitForNextSkillCamera ends.
        /// </summary>
        private bool _onNextCamera = false;
        /// <summary>
        /// Set by OnFinishedCamera when the start camera finishes; WaitForSkill and
        /// WaitForFinishedCamera poll it.
        /// </summary>
        private bool _onFinishedCamera = false;
        /// <summary>
        /// Set by DoFinish; WaitForFinishNetworkEvent polls it and clears it.
        /// </summary>
        private bool _onFinishedNetwork = false;

        //
        // 펫이 스킬을 사용할 때의 코루틴 함수
        // 
        public IEnumerator Do()
        {
            // 모든 캐릭터 움직임 멈추기
            MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);
            // Input blocking and the combo pause set here are released at the end of Do.
            _comboController.pause = true;

            _battleData.doingSkillEvent = true;
            // Skill damage stays off until the opening camera has moved on.
            _battleData.canTakeSkillDamage = false;
            _modelController.SetTriggerCollider(true);
            // Every character is set idle and has its push and AI stopped so nothing moves during
            // the sequence; each needs idle and move components.
            MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllCharacter((go) =>
            {
                AfBattleCharacterIdleAction idleAction = go.GetComponent<AfBattleCharacterIdleAction>();
                idleAction.Do();
                //
                AfBattleCharacterMoveController moveController = go.GetComponent<AfBattleCharacterMoveController>();
                moveController.StopPushing();
                //
                AfBattleCharacterAIController aiController = go.GetComponent<AfBattleCharacterAIController>();
                if (aiController != null)
                {
                    aiController.Stop();
                }
            });

            //
            GameObject monster = MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster();
            AfBattleMonsterSkillAction action = monster.GetComponent<AfBattleMonsterSkillAction>();
            // The current monster must carry AfBattleMonsterSkillAction; its running skill is
            // stopped so it cannot act during the pet's skill.
            action.Stop();

            //
            yield return null;
            // 제작 정보
            AfSkillProductionTable.Info productionInfo = MonoSingleton<AfSkillProductionTable>.Instance.GetInfo((int)_data.status.aniTableID);

            //
            ActiveSkill skill = _data.activeSkill;

            //대상이 몬스터일 경우 - 몬스터한테 다가감
            if (skill.info.target == SkillTarget.Monster)
            {
                AfBattleCharacterModelController targetModel = _data.target.GetComponent<AfBattleCharacterModelController>();
                AfBattleCharacterMoveController targetMove = _data.target.GetComponent<AfBattleCharacterMoveController>();
                // The pet stands at skill range plus both capsule radii along the target's forward
                // direction: range 2 with radii 0.5 and 0.3 puts it 2.8 units out, and it then
                // turns to face the target.
                float distance = skill.info.range + targetModel.capsuleRadius + _modelController.capsuleRadius;
                //
                Vector3 startPos = targetMove.moveTransform.forward * distance;
                _moveController.SetPosition(targetMove.moveTransform.position + startPos);
                _moveController.LookAt(targetMove.moveTransform.position);
                // Only the pet and its target stay visible until ShowAllCharacters runs at the
                // end.
                MonoSingleton<AfBattleCharacterManager>.Instance.HideOthers(gameObject, _data.target);
            }
            else //대상이 플레이어일 경우 (힐, 버프)
            {
                AfBattleCharacterModelController ownerModel = _data.owner.GetComponent<AfBattleCharacterModelController>();
                AfBattleCharacterMoveController ownerMove = _data.owner.GetComponent<AfBattleCharacterMoveController>();
                float distance = skill.info.range + ownerModel.capsuleRadius + _modelController.capsuleRadius;
                //
                Vector3 startPos = ownerMove.moveTransform.forward * distance;
                _moveController.SetPosition(ownerMove.moveTransform.position + startPos);
                _moveController.LookAt(ownerMove.moveTransform.position);
                MonoSingleton<AfBattleCharacterManager>.Instance.HideOthers(gameObject, _data.owner);
            }
            yield return null;

            // 환경 효과
            Transform envAttachTransform = _modelController.modelObject.transform;
            // Element types index the array from one: element value 1 picks petSkillEnv[0]. The
            // effect is placed at the model position with its local rotation and destroyed after
            // the skill.
            GameObject envEffect = Instantiate(_resourceData.petSkillEnv[(int)_data.status.elementType - 1], envAttachTransform.position, envAttachTransform.localRotation) as GameObject;
            envEffect.SetActive(true);

            MonoSingleton<AfCameraManager>.Instance.PlayPathCamera(productionInfo.readyCameraID,
                                                                   _modelController.modelObject, null, false);
            //
            _onNextCamera = false;
            // The next-camera callback is attached to the ready camera and the finished callback
            // to the start camera, so the two flags follow different cameras.
            MonoSingleton<AfCameraManager>.Instance.AddNextCameraEvent(productionInfo.readyCameraID,
                                                                       OnNextCamera);
            //
            _onFinishedCamera = false;
            MonoSingleton<AfCameraManager>.Instance.AddFinishedCameraEvent(productionInfo.startCameraID,
                                                                           OnFinishedCamera);
            //
            GameObject castingEffect = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(productionInfo.readyEffectID,
                                                                                    _modelController.modelObject,
                                                                                    null,
                                                                                    null,
                                                                                    0, 0);
            //
            int skillVoice = Random.Range(SoundIndex.FX_PetSkillVoice_Start, SoundIndex.FX_PetSkillVoice_End + 1);
            // Int Random.Range excludes its upper bound, so the +1 lets the last voice index be
            // chosen.
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(skillVoice, false);
            
            // 카메라 연출 끝내라는 신호가 올때까지 기다림.
            yield return StartCoroutine(WaitForNextSkillCamera());
            //
            _battleData.canTakeSkillDamage = true;//초기 카메라 연출이 끝난 후에 데미지 만들어짐.
            
            //스킬 이벤트
            yield return StartCoroutine(Skill(_data.skillID));
            
            // 스킬이 시작될 때까지 기다림
            yield return StartCoroutine(WaitForSkill());
            //
            // 멀티플레이 스킬 신호 보냄
            if (MonoSingleton<AfBattleManager>.Instance.isMultiplay == true &&
                MonoSingleton<AfBattleManager>.Instance.isBattleTestMode == false &&
                _battleData.isStartBattle == true)
            {
                // Only networked multiplay outside test mode, once the battle has started, sends
                // the finish-skill message and waits for the reply.
                AfBattleCharacterSocketNetController network = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                if (network != null)
                {
                    // The flag is cleared before sending so an earlier DoFinish cannot end this
                    // wait; the wait has no timeout and lasts until DoFinish is called.
                    _onFinishedNetwork = false;
                    network.SendFinishSkillSync();
                    yield return StartCoroutine(WaitForFinishNetworkEvent());
                }
            }
            
            //
            MonoSingleton<AfCameraManager>.Instance.ResetCamera();
            // Teardown resets the camera, removes the environment effect, stops the casting
            // effect, turns the trigger collider off and shows all characters again.
            Destroy(envEffect);//환경 제거
            castingEffect.GetComponent<AfEffectObject>().StopEffect();
            _modelController.SetTriggerCollider(false);
            MonoSingleton<AfBattleCharacterManager>.Instance.ShowAllCharacters();
            //

            AfBattleCharacterData targetData = _data.target.GetComponent<AfBattleCharacterData>();
            // AI resumes for every character only when the pet's target still has HP.
            if (targetData.status.hp > 0)
            {
                MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllCharacter((go) =>
                {
                    AfBattleCharacterAIController aiController = go.GetComponent<AfBattleCharacterAIController>();
                    if (aiController != null)
                    {
                        aiController.Play();
                    }
                });
            }
            //
            _battleData.doingSkillEvent = false;
            // Both skill flags are cleared before combos and input are released.
            _battleData.canTakeSkillDamage = false;

            _comboController.pause = false;
            MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
        }

        //
        IEnumerator WaitForNextSkillCamera()
        {
            // Ends when the ready camera moves on, when doingSkillEvent is cleared elsewhere or
            // when the scene leaves battle; the flag is then reset for the next skill.
            while ((_battleData.doingSkillEvent == true) && (_onNextCamera == false))
            {
                if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
                {
                    break;
                }
                yield return null;
            }
            _onNextCamera = false;
        }

        //
        // 스킬이 시작될 때까지 기다림
        IEnumerator WaitForSkill()
        {
            bool started = false;
            float start = Time.time;

            // Loops while the skill event is on and the start camera has not finished. Once the
            // skill animation is seen, start becomes -1, which turns off the 5 s timeout, and the
            // loop ends when the animation leaves the skill state; if the animation never starts,
            // the loop stops 5 s after entry.
            while ((_battleData.doingSkillEvent == true) && (_onFinishedCamera == false))
            {
                if (_aniController.IsCurrentSkillState())
                {
                    started = true;
                    start = -1.0f;
                }
                else
                {
                    if (started == true)
                    {
                        break;
                    }
                }
                //
                if (start > 0.0f)
                {
                    if ((Time.time - start) > 5.0f)
                    {
                        break;
                    }
                }
                if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
                {
                    break;
                }
                yield return null;
            }
            _onFinishedCamera = false;

            // Within battle, a further 1.4 s passes before Do continues; outside battle it returns
            // at once.
            if (AfSceneStateManager.SceneState == eSceneState.eSS_Battle)
            {
                yield return new WaitForSeconds(1.4f);
            }
        }

        //
        void OnNextCamera(int cameraID)
        {
            _onNextCamera = true;
        }

        //
        void OnFinishedCamera(int cameraID)
        {
            _onFinishedCamera = true;
        }

        //
        // 스킬 연출이 끝났을 때
        IEnumerator WaitForFinishedCamera()
        {
            // Has no timeout or scene check and ends only after OnFinishedCamera fires.
            while (_onFinishedCamera == false )
            {
                yield return null;
            }
        }

        //
        // 스킬의 환경 효과
        int GetSkillEnvironmentEffectID(eElementType element)
        {
            switch (element)
            {
                case eElementType.Fire:
                    {
                        return (int)SkillEnvironmentEffect.Fire;
                    }
                case eElementType.Water:
                    {
                        return (int)SkillEnvironmentEffect.Water;
                    }
                case eElementType.Wind:
                    {
                        return (int)SkillEnvironmentEffect.Wind;
                    }
                case eElementType.Earth:
                    {
                        return (int)SkillEnvironmentEffect.Earth;
                    }
                case eElementType.Dark:
                    {
                        return (int)SkillEnvironmentEffect.Dark;
                    }
                case eElementType.Holy:
                    {
                        return (int)SkillEnvironmentEffect.Holy;
                    }
                default:
                    {
                        return (int)SkillEnvironmentEffect.Default;
                    }
            }
        }

        //
        IEnumerator Skill(int id)
        {
            // A dead pet skips the animation. Otherwise attacks are switched off and movement and
            // pushing stop before the skill animation for id runs to its end.
            if (_data.isAlive == true)
            {
                _data.isAttackOn = false;
                _moveController.StopMove();
                _moveController.StopPushing();
                yield return StartCoroutine(_aniController.SkillAni(id));
            }
        }

        //
        IEnumerator WaitForFinishNetworkEvent()
        {
            // Polls each frame until DoFinish sets the flag, then clears it for the next skill.
            while (_onFinishedNetwork == false)
            {
                yield return null;
            }
            _onFinishedNetwork = false;
        }

        //
        public void DoFinish()
        {
            // Releases WaitForFinishNetworkEvent when called from outside.
            _onFinishedNetwork = true;
        }
    }
}
