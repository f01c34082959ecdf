/*
 * Tracks one battle character's target and owner and answers geometric questions about them: view
 * and attack cones, skill ranges, distances, angles and approach points. Awake caches this
 * object's components, and SetTarget and SetOwner cache the other characters' components.
 * Distances run between move transforms minus both capsule radii, so they measure the gap between
 * surfaces and go negative when capsules overlap. The idle and turn event handlers rotate the
 * character toward its target and share one SmoothDamp velocity.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterTargetController : MonoBehaviour
    {
        #region Private Varialbes

        private AfBattleMainData _battleData;

        private AfBattleCharacterData _data;
        private Transform _moveTransform;
        private AfBattleCharacterAniController _aniController;

        private AfBattleCharacterData _targetData;
        private AfBattleCharacterModelController _targetModelController;
        private Transform _targetMoveTransform;

        private AfBattleCharacterModelController _ownerModelController;
        private Transform _ownerMoveTransform;

        /// <summary>
        /// Running angular velocity for Mathf.SmoothDampAngle, carried across calls and shared by
        /// OnIdleState and OnTurnState.
        /// </summary>
        private float _velocity;
        private float _capsuleRadius = 0;    // 자신의 캡슐의 반지름
        private float _minimumTimeToReachTarget = 0.01f;

        #endregion

        #region Unity Funcion
        void Awake()
        {
            _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();

            _data = gameObject.GetComponent<AfBattleCharacterData>();
            _moveTransform = gameObject.GetComponent<AfBattleCharacterMoveController>().moveTransform;

            // Owner components are cached here only if an owner is already set; SetOwner refreshes
            // them later.
            if (_data.owner != null)
            {
                _ownerModelController = _data.owner.GetComponent<AfBattleCharacterModelController>();
                _ownerMoveTransform = _data.owner.GetComponent<AfBattleCharacterMoveController>().moveTransform;
            }

            AfBattleCharacterModelController model = gameObject.GetComponent<AfBattleCharacterModelController>();
            _capsuleRadius = model.capsuleRadius;
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
        }

        /// <summary>
        /// Awake runs before OnEnable, so _aniController is set when these subscriptions happen;
        /// OnDisable removes the same handlers, so a disabled character no longer reacts to idle or
        /// turn events.
        /// </summary>
        void OnEnable()
        {
            _aniController.onIdleEvents += this.OnIdleState;
            _aniController.onTurnEvents += this.OnTurnState;
        }

        void OnDisable()
        {
            _aniController.onIdleEvents -= this.OnIdleState;
            _aniController.onTurnEvents -= this.OnTurnState;
        }
        #endregion

        #region
        /// <summary>
        /// Caches the target's data, model and move transform so the queries below need no
        /// GetComponent; passing null clears all three. The queries check _data.target but read
        /// these caches.
        /// </summary>
        public void SetTarget(GameObject target)
        {
            _data.target = target;

            _targetData = target == null ? null : target.GetComponent<AfBattleCharacterData>();
            _targetModelController = target == null ? null : target.GetComponent<AfBattleCharacterModelController>();
            _targetMoveTransform = target == null ? null : target.GetComponent<AfBattleCharacterMoveController>().moveTransform;
        }

        public void SetOwner(GameObject owner)
        {
            _data.owner = owner;

            _ownerModelController = owner == null ? null : owner.GetComponent<AfBattleCharacterModelController>();
            _ownerMoveTransform = owner == null ? null : owner.GetComponent<AfBattleCharacterMoveController>().moveTransform;
        }

        /// <summary>
        /// In multiplay this does nothing; otherwise it targets the local player's unit, leaving
        /// the current target unchanged if that unit has no player object.
        /// </summary>
        public void SelectTargetPlayer()
        {
            if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
                return;

            GameObject player = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit().player;
            if(player != null)
                SetTarget(player);
        }

        /// <summary>
        /// Returns true when the target lies within half of viewAngle on either side of facing;
        /// when the target is alive but outside, direction names the side, and it stays None
        /// otherwise.
        /// </summary>
        public bool TargetInMySight(out AnimationDirection direction)
        {
            direction = AnimationDirection.None;

            if (_data.target == null)
                return false;

            if (_targetData.isAlive == false)
                return false;

            // Difference between this character's yaw and the rotation toward the target,
            // truncated to int; adding 180 puts straight ahead at 180. Example: yaw 90 and
            // rotation 80 give 10, then 190, inside (150, 210) for viewAngle 60.
            int angle = (int)(_moveTransform.localRotation.eulerAngles.y - AfMathmatics.GetFloatRotationBetweenTwoObjects(_moveTransform.position, _targetMoveTransform.position));
            // C#'s % keeps the dividend's sign, so a difference below -180 leaves angle negative,
            // which falls outside the cone and reports Right.
            angle = (angle + 180) % 360;
            if (angle < 180 + _data.status.viewAngle * 0.5f && angle > 180 - _data.status.viewAngle * 0.5f)
            {
                return true;
            }
                
            // Above 180 reports Left, e.g. a difference of 40 gives 220; below the cone reports
            // Right.
            if (angle > 180)
            {
                direction = AnimationDirection.Left;
            }
            else
            {
                direction = AnimationDirection.Right;
            }
            return false;
        }

        /// <summary>
        /// Uses the full viewAngle on each side, twice the cone of TargetInMySight, then compares
        /// the surface gap with attackRange.
        /// </summary>
        public bool TargetInAttackRange()
        {
            if (_data.target == null)
                return false;

            if (_targetData.isAlive == false)
                return false;

            int angle = (int)(_moveTransform.localRotation.eulerAngles.y - AfMathmatics.GetFloatRotationBetweenTwoObjects(_moveTransform.position, _targetMoveTransform.position));
            angle = (angle + 180) % 360;
            if (angle < 180 + _data.status.viewAngle && angle > 180 - _data.status.viewAngle)
            {
                float distance = GetDistanceTarget();
                // While the animator is in an attack state the allowed distance doubles, e.g.
                // attackRange 3 accepts up to 6.
                if (_aniController.IsAttackState() == true)
                {
                    return distance <= _data.status.attackRange * 2;
                }
                else
                {
                    return distance <= _data.status.attackRange;
                }
            }
            return false;
        }

        /// <summary>
        /// skillID is an index into activeSkillList; an index past the list's end returns false.
        /// The accepted band is attackRange plus the skill's rangeMinus at the low end and plus
        /// rangePlus at the high end.
        /// </summary>
        public bool TargetInSkillRange(int skillID)
        {
            if (_data.target == null)
                return false;

            if (_targetData.isAlive == false)
                return false;

            if(_data.activeSkillList.Count > skillID)
            {
                ActiveSkill activeSkill = _data.activeSkillList[skillID];

                // Example: attackRange 2, rangeMinus -3 and rangePlus 4 give a minimum of -1,
                // clamped to 0, and a maximum of 6.
                float minRange = _data.status.attackRange + activeSkill.info.rangeMinus;
                minRange = minRange < 0 ? 0 : minRange;

                float maxRange = _data.status.attackRange + activeSkill.info.rangePlus;

                float distance = GetDistanceTarget();
                return distance <= maxRange && distance >= minRange;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 with no target, the same value as two touching capsules. Example: centres 5
        /// apart with radii 0.5 and 1 give 3.5.
        /// </summary>
        public float GetDistanceTarget()
        {
            if (_data.target == null)
                return 0;

            float distance = AfMathmatics.GetDistance(_moveTransform.position, _targetMoveTransform.position);
            return distance - _capsuleRadius- _targetModelController.capsuleRadius;
        }

        /// <summary>
        /// Unsigned angle in degrees, 0 to 180, between forward and the flattened direction to the
        /// target; it does not tell left from right.
        /// </summary>
        public float GetAngleTarget()
        {
            if (_data.target == null)
                return 0;

            Vector3 targetDirection = _targetMoveTransform.position - _moveTransform.position;
            // Zeroing y keeps height differences out of the result.
            targetDirection.y = 0;
            targetDirection.Normalize();
            float angle = Vector3.Angle(_moveTransform.forward, targetDirection);
            return angle;
        }

        public Vector3 GetDirectionTarget()
        {
            if (_data.target == null)
                return Vector3.zero;

            Vector3 targetDirection = _targetMoveTransform.position - _moveTransform.position;
            targetDirection.y = 0;
            targetDirection.Normalize();
            return targetDirection;
        }

        /// <summary>
        /// Unlike the flattened helpers, LookAt also pitches the transform when the target stands
        /// higher or lower.
        /// </summary>
        public void LookAtTarget()
        {
            if (_data.target == null)
                return;

            _moveTransform.LookAt(_targetMoveTransform.position);
        }

        /// <summary>
        /// Point along the ground direction between the two characters, 0.3 × attackRange plus both
        /// radii from the target's centre, e.g. attackRange 5 with radii 0.5 and 1 gives 3 units.
        /// With no target, or when the surfaces already touch or overlap, returns this character's
        /// own position.
        /// </summary>
        public Vector3 GetTargetFowardPos()
        {
            if (_data.target != null && GetDistanceTarget() > 0.0f)
            {
                Vector3 directionTarget = AfMathmatics.GetDirectionOnGround(_targetMoveTransform.position, _moveTransform.position);
                Vector3 pos = directionTarget * ((float)_data.status.attackRange * 0.3f + _capsuleRadius + _targetModelController.capsuleRadius);
                return _targetMoveTransform.position - pos;
            }
            else
            {
                return _moveTransform.position;
            }
        }

        public float GetDistanceOwner()
        {
            if (_data.owner == null)
                return 0;

            float distance = AfMathmatics.GetDistance(_moveTransform.position, _ownerMoveTransform.position);
            return distance - _capsuleRadius - _ownerModelController.capsuleRadius;
        }
        /// <summary>
        /// Gap between owner and target surfaces, independent of this character's position; 0 if
        /// either is missing.
        /// </summary>
        public float GetDistanceTargetToOwner()
        {
            if (_data.target == null || _data.owner == null)
                return 0;

            float distance = AfMathmatics.GetDistance(_ownerMoveTransform.position, _targetMoveTransform.position);
            return distance - _ownerModelController.capsuleRadius - _targetModelController.capsuleRadius;
        }

        /// <summary>
        /// Works on any character without caching; neither component lookup is checked, so the
        /// object must carry both controllers.
        /// </summary>
        public float GetDistanceCharacter(GameObject character)
        {
            AfBattleCharacterModelController characterModel = character.GetComponent<AfBattleCharacterModelController>();
            AfBattleCharacterMoveController characterMove = character.GetComponent<AfBattleCharacterMoveController>();

            float distance = AfMathmatics.GetDistance(_moveTransform.position, characterMove.moveTransform.position);
            return distance - _capsuleRadius- characterModel.capsuleRadius;
        }
        public float GetAngleCharacter(GameObject character)
        {
            AfBattleCharacterMoveController characterMove = character.GetComponent<AfBattleCharacterMoveController>();
            Vector3 targetDirection = characterMove.moveTransform.position - _moveTransform.position;
            targetDirection.y = 0;
            targetDirection.Normalize();
            float angle = Vector3.Angle(_moveTransform.forward, targetDirection);
            return angle;
        }
        #endregion

        #region
        /// <summary>
        /// Acts only in the battle scene, with a target set, the target out of sight and no skill
        /// event in progress. Monsters reset speed and play a turn animation toward the side
        /// TargetInMySight reported; pets rotate directly.
        /// </summary>
        private void OnIdleState()
        {
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
                return;

            if (_data.target == null)
                return;

            AnimationDirection direction;
            if(TargetInMySight(out direction) == false && !_battleData.doingSkillEvent)
            {
                if(_data.status.type == CharacterType.Monster)
                {
                    _aniController.ResetAniSpeed();
                    _aniController.TurnAni(direction);
                }
                else if(_data.status.type == CharacterType.Pet)
                {
                    Vector3 targetDirection = Quaternion.LookRotation(_targetMoveTransform.position - _moveTransform.position).eulerAngles;
                    Vector3 myDirection = _moveTransform.rotation.eulerAngles;
                    // Pets turn with ten times the max speed used in OnTurnState, e.g. rotateSpeed
                    // 10 allows 200 degrees per second here against 20 there.
                    _moveTransform.rotation = Quaternion.Euler(0, Mathf.SmoothDampAngle(myDirection.y, targetDirection.y, ref _velocity, _minimumTimeToReachTarget, (float)_data.status.rotateSpeed * 20), 0);
                }
            }
        }

        /// <summary>
        /// Eases yaw toward the target at up to rotateSpeed × 2 degrees per second on each turn
        /// event.
        /// </summary>
        private void OnTurnState()
        {
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
                return;

            if (_data.target != null)
            {
                Vector3 targetDirection = Quaternion.LookRotation(_targetMoveTransform.position - _moveTransform.position).eulerAngles;
                Vector3 myDirection = _moveTransform.rotation.eulerAngles;
                _moveTransform.rotation = Quaternion.Euler(0, Mathf.SmoothDampAngle(myDirection.y, targetDirection.y, ref _velocity, _minimumTimeToReachTarget, (float)_data.status.rotateSpeed * 2), 0);

                // Once the angular speed falls to 5 % of rotateSpeed, e.g. 5 for rotateSpeed 100,
                // the character snaps to face the target and the idle action runs.
                if (Mathf.Abs(_velocity) <= _data.status.rotateSpeed * 0.05f)
                {
                    LookAtTarget();
                    
                    gameObject.GetComponent<AfBattleCharacterIdleAction>().Do();
                }
            }
        }
        #endregion
    }
}
