/*
 * Player side of the fever event. StartFever sets the character idle and picks a sequence. The
 * local living player gets the full fever: effect, sound, cut-in, a run to the target and the
 * fever attack with cycling attack cameras, ending with FinishFeverEvent on the fever controller.
 * A local dead player only sends a finish message after 2 s in multiplay. Other living players
 * replay the run and the attack without camera, UI or the finish call. EndFever stops whichever
 * sequence is running, restores animation speed and root motion, and resumes the AI if the target
 * still has HP.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public class AfBattlePlayerFeverAction : AfBattleCharacterFeverAction
    {
        /// <summary>
        /// Move controller whose moveTransform is passed to MoveToPosition; Setup takes it from
        /// this same game object.
        /// </summary>
        AfBattleCharacterMoveController _targetMoveController = null;
        //
        protected override void Setup()
        {
            base.Setup();
            _targetMoveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
        }

        // 피버 시작!
        public override void StartFever()
        {
            _aniController.IdleAni();
            // IsMyUID separates the local player's copy from other players' copies.
            if (MonoSingleton<AfBattleCharacterManager>.Instance.IsMyUID(_data.status.id))
            {
                if (_data.isAlive == true)
                {
                    StartCoroutine(DoFeverModeForPlayer());
                }
                else
                {
                    StartCoroutine(DoFeverModeForDeadPlayer());
                }
            }
            else
            {
                if (_data.isAlive == true)
                {
                    StartCoroutine(DoFeverModeForOtherPlayer());
                }
            }
        }

        // 피버 끝!
        public override void EndFever()
        {
            StopAllCoroutines();
            //
            _aniController.ResetAniSpeed();
            // Root motion is switched back on here because the attack sequences turn it off and
            // may be stopped partway.
            _aniController.animator.applyRootMotion = true;
            //
            AfBattleCharacterData targetData = _data.target.GetComponent<AfBattleCharacterData>();
            if (targetData.status.hp > 0)
            {
                AfBattleCharacterAIController aiController = gameObject.GetComponent<AfBattleCharacterAIController>();
                if (aiController != null)
                {
                    aiController.Play(0.5f);
                }
            }
        }

        // 플레이어 피버
        IEnumerator DoFeverModeForPlayer()
        {
            _moveController.Reset();
            MonoSingleton<AfSpiritEffect>.Instance.DestroyAll();
            //
            yield return null;
            // After one frame, idle is forced with no blend and movement is reset again before
            // waiting for the animator to reach idle.
            _aniController.ForceIdleAni(0.0f);
            _moveController.Reset();
            yield return StartCoroutine(WaitForIdleAnimation());
            //
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle) {
                // Each scene check calls FinishFeverEvent before leaving, so the fever controller
                // is still notified when the battle scene ends partway.
                _feverController.FinishFeverEvent();
                yield break;
            }
            //
            _moveController.Reset();
            //
            MonoSingleton<AfCameraManager>.Instance.TurnOffAllCamera();
            GameObject playerEffect = MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(322,
                                                                                   _modelController.modelObject,
                                                                                   null,
                                                                                   null,
                                                                                   0, 0);
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Fever, false);
            float time = Time.time;
            // For 3 s the effect plays while movement is reset every frame, holding the player in
            // place.
            while ((Time.time - time) < 3.0f)
            {
                _moveController.Reset();
                yield return null;
            }
            playerEffect.GetComponent<AfEffectObject>().StopEffect();
            MonoSingleton<AfCameraManager>.Instance.ResetCamera();
            //
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle) {
                _feverController.FinishFeverEvent();
                yield break;
            }
            
            //
            AfFeverCutIn cutIn = MonoSingleton<AfBattleUIManager>.Instance.cutInMain;
            cutIn.Show();
            //
            int voice = Random.Range(SoundIndex.FX_PlayerFever_Start, SoundIndex.FX_PlayerFever_End + 1);
            MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(voice, false);
            //
            yield return StartCoroutine(_aniController.FeverStartAni());
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle) {
                _feverController.FinishFeverEvent();
                yield break;
            }
            
            // The player runs at its run and rotate speeds to a point in front of the target
            // before attacking.
            Vector3 movePos = _targetController.GetTargetFowardPos();
            yield return StartCoroutine(_moveController.MoveToPosition(movePos,
                                                                       _targetMoveController.moveTransform,
                                                                       (float)_data.status.runSpeed,
                                                                       (float)_data.status.rotateSpeed));
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle) {
                _feverController.FinishFeverEvent();
                yield break;
            }
            
            //
            IEnumerator attackCamera = FeverAttackCamera();
            // The attack camera loop runs alongside the fever animation and is stopped through its
            // handle once the animation ends.
            StartCoroutine(attackCamera);
            //
            _aniController.SetAniSpeed(1.6f);
            // The attack plays at 1.6x speed without root motion; root motion comes back after the
            // animation, and the speed is reset in EndFever.
            _aniController.animator.applyRootMotion = false;
            //
            yield return StartCoroutine(_aniController.FeverAni());
            _aniController.animator.applyRootMotion = true;
            //
            StopCoroutine(attackCamera);
            MonoSingleton<AfCameraManager>.Instance.ResetCamera();
            //
            yield return new WaitForSeconds(1.0f);
            // One second after the camera reset, the fever controller is told the fever is
            // finished.
            _feverController.FinishFeverEvent();
        }

        // 죽은 피버 플레이어
        IEnumerator DoFeverModeForDeadPlayer()
        {
            // In single play a dead player does nothing; in multiplay it waits 2 s and then sends
            // the finish-fever message.
            if (MonoSingleton<AfBattleManager>.Instance.isMultiplay == false)
            {
                yield break;
            }
            //
            yield return new WaitForSeconds(2.0f);
            AfBattleCharacterSocketNetController network = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
            if (network != null)
            {
                network.SendFinishFeverSync();
            }
        }

        // 다른 플레이어
        IEnumerator DoFeverModeForOtherPlayer()
        {
            _moveController.Reset();
            //
            yield return null;
            yield return StartCoroutine(WaitForIdleAnimation());
            // Other players wait 3 s, the same length as the local player's effect phase, before
            // their fever animation starts.
            yield return new WaitForSeconds(3.0f);
            //
            //
            yield return StartCoroutine(_aniController.FeverStartAni());
            //
            Vector3 movePos = _targetController.GetTargetFowardPos();
            yield return StartCoroutine(_moveController.MoveToPosition(movePos,
                                                                       _targetMoveController.moveTransform,
                                                                       (float)_data.status.runSpeed,
                                                                       (float)_data.status.rotateSpeed));
            //
            _aniController.SetAniSpeed(1.6f);
            _aniController.animator.applyRootMotion = false;
            //
            yield return StartCoroutine(_aniController.FeverAni());
            _aniController.animator.applyRootMotion = true;
            //
            yield return new WaitForSeconds(1.0f);
        }

        //
        IEnumerator FeverAttackCamera()
        {
            string[] paths = new string[] {
                "Effect/FXFeverScene/Animation/FX_Camera_fever_02",
                "Effect/FXFeverScene/Animation/FX_Camera_fever_03",
                "Effect/FXFeverScene/Animation/FX_Camera_fever_04",
                "Effect/FXFeverScene/Animation/FX_Camera_fever_05",
                "Effect/FXFeverScene/Animation/FX_Camera_fever_06"
            };
            //
            int cameraNum = 0;
            // Cycles through the five camera animations, wrapping from index 4 back to 0. It ends
            // only when a camera fails to play or the coroutine is stopped from outside.
            while (true)
            {
                GameObject target = NextFeverCameraTarget(cameraNum);
                GameObject targetModel = target.GetComponent<AfBattleCharacterModelController>().modelObject;

                //
                Animator animator = MonoSingleton<AfCameraManager>.Instance.PlayAnimatorCamera(paths[cameraNum], targetModel.transform);
                if (animator == null)
                {
                    break;
                }
                yield return StartCoroutine(WaitForFeverAttackCamera(animator));
                //
                ++cameraNum;
                if (cameraNum >= paths.Length)
                {
                    cameraNum = 0;
                }
            }
            //
            MonoSingleton<AfCameraManager>.Instance.ResetCamera();
        }

        //
        IEnumerator WaitForFeverAttackCamera(Animator animator)
        {
            while (animator != null)
            {
                AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
                // A camera counts as done once layer 0's normalized time reaches 1, meaning one
                // full play; a destroyed animator also ends the wait.
                if (state.normalizedTime >= 1.0f)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        //고정치 0, 1, 2, 3, 4 (피버가 치는 카메라 파일 5개)
        private GameObject NextFeverCameraTarget(int targetNum)
        {
            AfBattlePlayerUnitObject playerOrigin = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit();
            GameObject ret = null;
            // Every index returns the local player's unit object, so all the attack cameras frame
            // that player.
            if (ret == null)
            {
                ret = playerOrigin.player;
            }
            return ret;
        }
    }
}
