/*
 * Moves a player character. For one to four units, Reset seats it on a ring of radius 8 around the
 * stage centre, chosen by unit count and slot. GetDirection keeps it facing the look-at target
 * while moving it toward _targetPosition. A side step picks a clamped target beside the character,
 * and UpdateStepMove walks toward it on each animation step event. Local steps are gated on battle
 * state and the idle animation, and in multiplay they are sent to other clients, which replay them
 * through the Sync methods after forcing idle. LateUpdate pins the position during fever attacks.
 */
namespace MultiplayBattle
{
    using UnityEngine;

    public class AfBattlePlayerMoveController : AfBattleCharacterMoveController
    {
        protected Vector3 _lastPosition;

        /// <summary>
        /// _slot is fetched once in Setup and turned into a seat position on each Reset.
        /// </summary>
        protected short _slot;

        protected override void Setup()
        {
            // Step movement is driven by the animation's step events, so it advances only while
            // those events fire.
            _aniController.onStepEvents += UpdateStepMove;
            _slot = MonoSingleton<AfBattleCharacterManager>.Instance.GetPlayerUnitSlot( _data.status.id );
        }

        public override void Reset()
        {
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;

            // The count picks the layout and the slot position picks the seat within it; any count
            // outside 1–4 leaves the character at the origin with identity rotation.
            int playerUnitCount = MonoSingleton<AfBattleCharacterManager>.Instance.GetPlayerUnitCount();
            int playerSlotPos = MonoSingleton<AfBattleCharacterManager>.Instance.GetPlayerSlotPos( _slot );

            if ( playerUnitCount == 1 )
            {
                // Every seat lies 8 units from the centre and faces it; a lone player sits at (0,
                // -8) looking along +z.
                position = new Vector3( 0f, 0.05f, -8f );
                rotation = Quaternion.identity;
            }
            else if ( playerUnitCount == 2 )
            {
                if ( playerSlotPos == 0 )
                {
                    // 5.656855 is 8/√2, so the diagonal seats also sit 8 units out (5.656855² × 2
                    // ≈ 64), and a yaw of 45 degrees turns the character toward the centre.
                    position = new Vector3( -5.656855f, 0.05f, -5.656855f );
                    rotation = Quaternion.Euler( 0f, 45f, 0f );
                }
                else
                {
                    position = new Vector3( 5.656855f, 0.05f, -5.656855f );
                    rotation = Quaternion.Euler( 0f, -45f, 0f );
                }
            }
            else if ( playerUnitCount == 3 )
            {
                if ( playerSlotPos == 0 )
                {
                    position = new Vector3( 0f, 0.05f, -8f );
                    rotation = Quaternion.identity;
                }
                else if ( playerSlotPos == 1 )
                {
                    // Side seats face inward: 90 degrees looks along +x from x = -8, and -90
                    // degrees looks along -x from x = 8.
                    position = new Vector3( -8f, 0.05f, 0f );
                    rotation = Quaternion.Euler( 0f, 90f, 0f );
                }
                else
                {
                    position = new Vector3( 8f, 0.05f, 0f );
                    rotation = Quaternion.Euler( 0f, -90f, 0f );
                }
            }
            else if ( playerUnitCount == 4 )
            {
                if ( playerSlotPos == 0 )
                {
                    position = new Vector3( -5.656855f, 0.05f, -5.656855f );
                    rotation = Quaternion.Euler( 0f, 45f, 0f );
                }
                else if ( playerSlotPos == 1 )
                {
                    position = new Vector3( 5.656855f, 0.05f, -5.656855f );
                    rotation = Quaternion.Euler( 0f, -45f, 0f );
                }
                else if ( playerSlotPos == 2 )
                {
                    // The back-row diagonal seats turn ±135 degrees so they still face the centre
                    // from z = +5.66.
                    position = new Vector3( -5.656855f, 0.05f, 5.656855f );
                    rotation = Quaternion.Euler( 0f, 135f, 0f );
                }
                else
                {
                    position = new Vector3( 5.656855f, 0.05f, 5.656855f );
                    rotation = Quaternion.Euler( 0f, -135f, 0f );
                }
            }

            _cachedTransform.position = position;
            _cachedTransform.localRotation = rotation;
        }

        protected override Vector3 GetDirection()
        {
            // Facing and travel are separate here: the body turns to _lookAt while the returned
            // direction heads for _targetPosition.
            LookAt( _lookAt.position );

            return AfMathmatics.GetDirectionOnGround( _targetPosition, _cachedTransform.position );
        }

        public void LeftSideStep()
        {
            if ( !_battleData.isStartBattle )
            {
                return;
            }

            if ( _battleData.doingFeverEvent || _battleData.doingSkillEvent )
            {
                return;
            }

            if ( !_data.isAlive )
            {
                return;
            }

            // A step starts only from the idle state and is ignored while any other animation
            // state plays.
            if ( _aniController.IsIdleState() )
            {
                if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
                {
                    AfBattleCharacterSocketNetController socketNetController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                    if ( socketNetController != null )
                    {
                        // The sync goes out before the local step is applied; true marks a left
                        // step and false a right one.
                        socketNetController.SendCharacterSideStep( true );
                    }
                }

                DoLeftSideStep();
            }
        }

        public void OnMultiplayLeftSideStepSync()
        {
            if ( _battleData.doingFeverEvent )
            {
                return;
            }

            StopCoroutine( DoLeftSideStepSync() );
            StartCoroutine( DoLeftSideStepSync() );
        }

        private System.Collections.IEnumerator DoLeftSideStepSync()
        {
            // The remote replay forces the idle animation every frame until it takes hold, so a
            // synced step is not dropped while this copy is mid-animation.
            while ( !_aniController.IsIdleState() )
            {
                _aniController.ForceIdleAni();

                yield return new WaitForEndOfFrame();
            }

            DoLeftSideStep();
        }

        private void DoLeftSideStep()
        {
            LookAt( _data.targetModel.transform );

            // The step heads left with a slight backward lean: -right minus 2% of forward,
            // normalised. Facing +z, this is about (-0.9998, 0, -0.02).
            Vector3 to = -_cachedTransform.right;
            to -= _cachedTransform.forward * 0.02f;

            to.Normalize();

            // The target lies stepRange away along that direction and is then clamped to the
            // stage, so a step near the edge ends at the boundary.
            _targetPosition = _stageBoundController.ClosestPointOnStage( _cachedTransform.position + ( to * (float)_data.status.playerOnly.stepRange ) );

            _aniController.LeftSideStepAni();
            _aniController.ResetAniSpeed();

            ShowMovingEffect();

            StopPushing();
        }

        public void RightSideStep()
        {
            if ( !_battleData.isStartBattle )
            {
                return;
            }

            if ( _battleData.doingFeverEvent || _battleData.doingSkillEvent )
            {
                return;
            }

            if ( !_data.isAlive )
            {
                return;
            }

            if ( _aniController.IsIdleState() )
            {
                if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
                {
                    AfBattleCharacterSocketNetController socketNetController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                    if ( socketNetController != null )
                    {
                        socketNetController.SendCharacterSideStep( false );
                    }
                }

                DoRightSideStep();
            }
        }

        public void OnMultiplayRightSideStepSync()
        {
            if ( _battleData.doingFeverEvent )
            {
                return;
            }

            StopCoroutine( DoRightSideStepSync() );
            StartCoroutine( DoRightSideStepSync() );
        }

        private System.Collections.IEnumerator DoRightSideStepSync()
        {
            while ( !_aniController.IsIdleState() )
            {
                _aniController.ForceIdleAni();

                yield return new WaitForEndOfFrame();
            }

            DoRightSideStep();
        }

        private void DoRightSideStep()
        {
            LookAt( _data.targetModel.transform );

            // Mirrors DoLeftSideStep, using +right with the same small backward lean.
            Vector3 to = _cachedTransform.right;
            to -= _cachedTransform.forward * 0.02f;

            to.Normalize();

            _targetPosition = _stageBoundController.ClosestPointOnStage( _cachedTransform.position + ( to * (float)_data.status.playerOnly.stepRange ) );

            _aniController.RightSideStepAni();
            _aniController.ResetAniSpeed();

            ShowMovingEffect();

            StopPushing();
        }

        private void UpdateStepMove()
        {
            // Distance covered per step event; e.g. stepRange 5 at 0.02 s per frame gives 5 × 0.02
            // × 3.6 = 0.36.
            float step = (float)_data.status.playerOnly.stepRange * Time.deltaTime * 3.6f;

            // When the remainder fits within one step, the position snaps to the target and the
            // effect hides, so the character never overshoots.
            if ( CalcDistanceMovePosition() <= step )
            {
                // 위치고정.
                _cachedTransform.position = _targetPosition;

                HideMovingEffect();
            }
            else
            {
                Vector3 toTargetDirection = AfMathmatics.GetDirectionOnGround( _targetPosition, _cachedTransform.position );
                _cachedTransform.position += ( toTargetDirection * step );
            }

            LookAt( _data.targetModel.transform );

            float distance = CalcDistanceMovePosition();
            // The animator's distance parameter receives the distance still left after this step.
            _aniController.animator.SetFloat( "distance", distance );
        }

        private void LateUpdate()
        {
            if ( AfSceneStateManager.SceneState != eSceneState.eSS_Battle )
            {
                return;
            }

            if ( _battleData.doingFeverEvent && _aniController.IsFeverAttackState() )
            {
                // Fever 중 공격할 때 튀는 버그 수정...
                _cachedTransform.position = _lastPosition;
            }
            else
            {
                // The position is recorded only outside fever attacks, so the pinned value is the
                // spot held just before the attack state began.
                _lastPosition = _cachedTransform.position;
            }
        }
    }
}
