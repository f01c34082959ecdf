/*
 * Moves and turns a monster during battle. Reset parks it at a fixed spot set by appearancePos.
 * GetDirection eases its yaw toward the _lookAt target and returns its new forward as the move
 * direction. LateUpdate pins it to the origin while a fever event runs.
 */
namespace MultiplayBattle
{
    using UnityEngine;

    public class AfBattleMonsterMoveController : AfBattleCharacterMoveController
    {
        private float _velocity = 0.0f;
        /// <summary>
        /// Smoothing time passed to SmoothDampAngle; at 0.01 s the turn is limited mostly by the
        /// maximum speed computed in GetDirection.
        /// </summary>
        private float _minimumTimeToReachTarget = 0.01f;

        public float appearancePos
        {
            private get; 
            set;
        }

        public override void Reset()
        {
            // Places the monster 100.05 units below the ground line at depth appearancePos, turned
            // to a yaw of 180 degrees.
            _cachedTransform.position = new Vector3( 0f, -100.05f, appearancePos );
            _cachedTransform.localRotation = Quaternion.Euler( new Vector3( 0f, 180f, 0f ) );
        }

        protected override Vector3 GetDirection()
        {
            Vector3 desiredRotation = Quaternion.LookRotation( AfMathmatics.GetDirectionOnGround( _lookAt.position, _cachedTransform.position ) ).eulerAngles;

            Vector3 currentRotation = _cachedTransform.rotation.eulerAngles;
            // The turn-rate cap in degrees per second is the larger of the scaled moving and
            // rotate speeds; e.g. moving 3 × multiply 1 × 20 = 60 against rotate 5 × 20 = 100
            // gives 100.
            float speed = Mathf.Max( _movingSpeed * multiplySpeed * 20f, _rotateSpeed * 20f );
            _cachedTransform.rotation = Quaternion.Euler( 0f, Mathf.SmoothDampAngle( currentRotation.y, desiredRotation.y, ref _velocity, _minimumTimeToReachTarget, speed ), 0f );

            return _cachedTransform.forward;
        }

        private void LateUpdate()
        {
            if ( AfSceneStateManager.SceneState != eSceneState.eSS_Battle )
            {
                return;
            }

            if ( _battleData.doingFeverEvent )
            {
                _cachedTransform.position = Vector3.zero;
            }
        }
    }
}
