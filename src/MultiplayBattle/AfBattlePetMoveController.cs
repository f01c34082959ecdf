/*
 * Keeps a pet in formation beside its owner during battle. Setup derives a fixed side and forward
 * offset from the pet's GameObject name and both capsule radii. GetResetPosition turns that offset
 * into a world point: Reset snaps to it, and FollowOwner walks toward it at reduced speed while
 * FollowingOwner refreshes the target every 0.2 s. In multiplay, FollowOwner sends a sync that
 * remote clients replay through OnMultiplayFollowOwnerSync, and Push does nothing. GetDirection
 * faces the move target while multiplySpeed is below 1, and the look-at target otherwise.
 */
namespace MultiplayBattle
{
    using UnityEngine;
    using System.Collections;

    public class AfBattlePetMoveController : AfBattleCharacterMoveController
    {
        private Transform _owner;
        /// <summary>
        /// _sidePos and _fowardPos are offsets along the owner's right and forward axes, fixed once
        /// by Setup.
        /// </summary>
        private float _sidePos;
        private float _fowardPos;

        private Rigidbody _rigid;
        private float _velocity = 0.0f;
        private float _minimumTimeToReachTarget = 0.01f;

        public void Setup( Transform owner )
        {
            _owner = owner;

            // The GameObject name must be an integer string, or int.Parse throws.
            int petIndex = int.Parse( gameObject.name );
            // Even indices give +1 (owner's right) and odd indices give -1 (left); e.g. 3 % 2 = 1,
            // then 1 × -2 + 1 = -1.
            int position = ( petIndex % 2 * -2 ) + 1;

            float petCapsuleRadius = _cachedTransform.gameObject.GetComponent<CapsuleCollider>().radius;
            float ownerCapsuleRadius = _owner.gameObject.GetComponent<CapsuleCollider>().radius;

            // Spacing is the pet radius plus the owner's diameter; e.g. radii 0.5 and 1 give 0.5 +
            // 2 = 2.5.
            float colliderD = petCapsuleRadius + ( ownerCapsuleRadius * 2.0f );

            _sidePos = colliderD * position;
            // Integer division pairs pets into rows: indices 0 and 1 sit level with the owner and
            // 2 and 3 sit one spacing ahead; e.g. index 3 with spacing 2.5 sits 2.5 left and 2.5
            // forward.
            _fowardPos = colliderD * ( petIndex / 2 );

            _rigid = _cachedTransform.gameObject.GetComponent<Rigidbody>();
        }

        public override void Reset()
        {
            _cachedTransform.position = GetResetPosition();
            _cachedTransform.localRotation = _owner.localRotation;
            _rigid.velocity = Vector3.zero;
        }

        private Vector3 GetResetPosition()
        {
            Vector3 position = _owner.position + ( _owner.right * _sidePos ) + ( _owner.forward * _fowardPos );
            // Height is forced to 0.05, the same height the player spawn points use, whatever the
            // owner's height is.
            position.y = 0.05f;

            return position;
        }

        protected override Vector3 GetDirection()
        {
            // FollowOwner sets multiplySpeed to 0.625, so this branch is the following case, where
            // the pet turns toward its move target instead of the look-at target.
            if ( multiplySpeed < 1.0f )
            {
                Vector3 desiredRotation = Quaternion.LookRotation( AfMathmatics.GetDirectionOnGround( _targetPosition, _cachedTransform.position ) ).eulerAngles;

                Vector3 currentRotation = _cachedTransform.rotation.eulerAngles;
                float speed = Mathf.Max( _movingSpeed * multiplySpeed * 20f, _rotateSpeed * 20f );
                _cachedTransform.rotation = Quaternion.Euler( 0f, Mathf.SmoothDampAngle( currentRotation.y, desiredRotation.y, ref _velocity, _minimumTimeToReachTarget, speed ), 0f );

                return _cachedTransform.forward;
            }
            else
            {
                Vector3 desiredRotation = Quaternion.LookRotation( AfMathmatics.GetDirectionOnGround( _lookAt.position, _cachedTransform.position ) ).eulerAngles;

                Vector3 currentRotation = _cachedTransform.rotation.eulerAngles;
                float speed = Mathf.Max( _movingSpeed * multiplySpeed * 20f, _rotateSpeed * 20f );
                _cachedTransform.rotation = Quaternion.Euler( 0f, Mathf.SmoothDampAngle( currentRotation.y, desiredRotation.y, ref _velocity, _minimumTimeToReachTarget, speed ), 0f );

                return _cachedTransform.forward;
            }
        }

        public override void Push( float duration, float power, Transform targetTransform )
        {
            if ( _pushIgnore )
            {
                return;
            }

            if ( _battleData.doingSkillEvent )
            {
                return;
            }

            if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
            {
                return;
            }

            StopMove();
            StopPushing();

            _aniController.skipUpdate = true;

            _pushStartTime = 0f;
            // The push lasts 95% of the requested time, and its power is scaled by that shortened
            // duration; e.g. duration 1 and power 10 give 0.95 s and 9.5.
            _pushDuration = duration * 0.95f;
            _pushPower = _pushDuration * power;
            // The direction runs from the pusher toward the pet on the ground plane, so the pet is
            // driven away from it.
            _pushDirection = AfMathmatics.GetDirectionOnGround( _cachedTransform.position, targetTransform.position );

            AfBattleCharacterAIController controller = gameObject.GetComponent<AfBattleCharacterAIController>();
            if ( controller != null )
            {
                // The AI is told the push lasts 0.1 s longer than the push itself, which leaves a
                // margin before it acts again.
                controller.PushingPet( _pushDuration + 0.1f );
            }

            StartCoroutine( "UpdatePushing" );
        }

        public override void FollowOwner()
        {
            if ( _data.owner == null )
            {
                return;
            }

            if ( _battleData.doingSkillEvent )
            {
                return;
            }

            if ( IsPushing() )
            {
                return;
            }

            _aniController.ResetAniSpeed();

            // The formation point is clamped onto the stage, and a move starts only when the pet
            // is farther than about 0.32 units from it (squared distance 0.1).
            Vector3 position = _stageBoundController.ClosestPointOnStage( GetResetPosition() );
            if ( ( _cachedTransform.position - position ).sqrMagnitude > 0.1f )
            {
                multiplySpeed = 0.625f;
                // The rotate speed is passed at five times the pet's stat.
                MoveToPosition( position, _data.ownerModel.transform, _data.status.runSpeed, _data.status.rotateSpeed * 5, null );

                StartCoroutine( FollowingOwner() );

                if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
                {
                    AfBattleCharacterSocketNetController socketNetController = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                    if ( socketNetController != null )
                    {
                        // Only the client that starts the follow sends the sync; the replay in
                        // OnMultiplayFollowOwnerSync makes the same move without sending, so the
                        // event is not sent back again.
                        socketNetController.SendFollowOwnerSync();
                    }
                }
            }
        }

        public override void OnMultiplayFollowOwnerSync()
        {
            if ( _data.owner == null )
            {
                return;
            }

            if ( _battleData.doingSkillEvent )
            {
                return;
            }

            if ( IsPushing() )
            {
                return;
            }

            _aniController.ResetAniSpeed();

            Vector3 position = _stageBoundController.ClosestPointOnStage( GetResetPosition() );
            if ( ( _cachedTransform.position - position ).sqrMagnitude > 0.1f )
            {
                multiplySpeed = 0.625f;
                MoveToPosition( position, _data.ownerModel.transform, _data.status.runSpeed, _data.status.rotateSpeed * 5, null );

                StartCoroutine( FollowingOwner() );
            }
        }

        private IEnumerator FollowingOwner()
        {
            // The following flag keeps a single loop alive even when FollowOwner is called again
            // while one is running.
            if ( !following )
            {
                following = true;

                // The loop ends once the remaining move distance drops under fifteen frames of
                // travel (e.g. speed 4 at 0.016 s per frame gives 0.96), or when following is
                // cleared or a push starts.
                while ( following && ( CalcDistanceMovePosition() > ( _movingSpeed * Time.deltaTime * 15f ) ) && !IsPushing() )
                {
                    // The target is rebuilt from the owner's current pose, so the pet keeps
                    // tracking an owner that is still moving.
                    _targetPosition = _stageBoundController.ClosestPointOnStage( GetResetPosition() );
                    yield return new WaitForSeconds( 0.2f );
                }

                following = false;
            }
        }
    }
}
