/*
 * Moves a character's model across the ground, toward a fixed point, after its target, or away
 * from a push. MoveToPosition stores the goal and restarts UpdateMove. UpdateMove steps along
 * GetDirection each frame while the run animation plays and snaps to the goal on arrival.
 * FollowingTarget refreshes that goal every 0.2 s. Push starts UpdatePushing, and its decaying
 * power also halts UpdateMove and FollowingTarget, since both loop only while IsPushing is false.
 * Subclasses supply GetDirection and Reset and may hook Setup, FollowOwner and its sync.
 */
using System.Collections;
using UnityEngine;

namespace MultiplayBattle
{
    public abstract class AfBattleCharacterMoveController : MonoBehaviour
    {
        protected AfBattleMainData _battleData = null;
        protected AfBattleCharacterData _data = null;
        protected AfBattleCharacterAniController _aniController = null;
        protected AfBattleCharacterModelController _modelController = null;
        protected AfBattleCharacterStageBoundController _stageBoundController = null;
        /// <summary>
        /// Transform of the model child, not of this object; every move and rotation here acts on
        /// it.
        /// </summary>
        protected Transform _cachedTransform = null;
        protected GameObject _movingEffect = null;
        protected Vector3 _targetPosition;
        protected Transform _lookAt;
        protected float _movingSpeed;
        protected float _rotateSpeed;
        /// <summary>
        /// Run speed multiplier for the current move; UpdateMove resets it to 1 on arrival.
        /// </summary>
        public float multiplySpeed = 1.0f;
        /// <summary>
        /// Remaining push strength; at 0.001 or more the character counts as being pushed.
        /// </summary>
        protected float _pushPower;
        protected Vector3 _pushDirection = Vector3.zero;
        protected float _pushDuration;
        /// <summary>
        /// Counts the seconds elapsed since the push began.
        /// </summary>
        protected float _pushStartTime;
        protected bool _pushIgnore;

        public Transform moveTransform
        {
            get { return _cachedTransform; }
        }

        /// <summary>
        /// Maps the ground plane, x to x and z to y. Setting it leaves the height untouched.
        /// </summary>
        public Vector2 targetPosition2D
        {
            get { return new Vector2(_targetPosition.x, _targetPosition.z); }
            set
            {
                _targetPosition.x = value.x;
                _targetPosition.z = value.y;
            }
        }

        /// <summary>
        /// True while a FollowingTarget loop runs, which keeps a second loop from starting.
        /// </summary>
        public bool following { get; protected set; }
        protected System.Action _stopEvent;

        private void Awake()
        {
            _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
            _data = base.gameObject.GetComponent<AfBattleCharacterData>();
            _aniController = base.gameObject.GetComponent<AfBattleCharacterAniController>();
            _modelController = base.gameObject.GetComponent<AfBattleCharacterModelController>();
            _stageBoundController = base.gameObject.GetComponent<AfBattleCharacterStageBoundController>();
            // The model must already exist when this runs, so SetupBase on the model controller
            // has to finish before this component wakes.
            _cachedTransform = _modelController.modelObject.transform;

            // Hook for subclasses, run after every reference above is filled.
            Setup();
        }

        protected virtual void Setup()
        {
        }
        
        public abstract void Reset();

        public virtual void SetPosition(Vector3 pos)
        {
            _cachedTransform.position = pos;
        }

        public virtual void SetHeight(float height)
        {
            _cachedTransform.position = new Vector3(_cachedTransform.position.x, height, _cachedTransform.position.z);
        }

        public virtual void SetRotation(Quaternion rot)
        {
            _cachedTransform.rotation = rot;
        }

        public virtual void SetRotation(float heading)
        {
            // Replaces the yaw only, keeping the current pitch and roll.
            _cachedTransform.rotation = Quaternion.Euler(_cachedTransform.rotation.eulerAngles.x, heading, _cachedTransform.rotation.eulerAngles.z);
        }

        public virtual void LookAt(Vector3 target)
        {
            _cachedTransform.LookAt(target);
        }

        public virtual void LookAt(Transform target)
        {
            _cachedTransform.LookAt(target);
        }

        public virtual void MoveToPosition(Vector3 target, Transform lookAt, float movingSpeed, float rotateSpeed, System.Action stopEvent)
        {
            _targetPosition = target;
            _lookAt = lookAt;
            _movingSpeed = movingSpeed;
            _rotateSpeed = rotateSpeed;
            _stopEvent = stopEvent;

            // UpdateMove is started and stopped by name, which lets StopMove and a new move cancel
            // the running one. Emission of the moving effect is cut before restarting.
            StopCoroutine("UpdateMove");
            HideMovingEffect();
            StartCoroutine("UpdateMove");
        }

        public virtual IEnumerator MoveToPosition(Vector3 target, Transform lookAt, float movingSpeed, float rotateSpeed)
        {
            _targetPosition = target;
            _lookAt = lookAt;
            _movingSpeed = movingSpeed;
            _rotateSpeed = rotateSpeed;
            _stopEvent = null;
            StopCoroutine("UpdateMove");
            HideMovingEffect();
            // Yields until UpdateMove completes; no stop event is called at the end.
            yield return StartCoroutine("UpdateMove");
        }

        public void StopMove()
        {
            // Setting the goal to the current position makes IsMoving false, ending any loop that
            // checks it.
            _targetPosition = _cachedTransform.position;
            HideMovingEffect();
            following = false;
            StopCoroutine("UpdateMove");
        }

        private IEnumerator UpdateMove()
        {
            // The run animation starts at the multiplied speed, and the moving effect shows only
            // after that frame ends.
            _aniController.SetMovingAniSpeed(multiplySpeed);
            _aniController.RunAni();
            yield return new WaitForEndOfFrame();
            ShowMovingEffect();
            while (IsMoving() && !IsPushing())
            {
                // Position advances only in the animator's run state, so the character holds still
                // during the transition into running.
                if (_aniController.IsRunState())
                {
                    Vector3 direction = GetDirection();
                    direction.y = 0f;
                    // Step equals speed times multiplier times frame time; speed 5, multiplier 1
                    // and 0.02 s give 0.1. Once the remaining distance is below one step, the loop
                    // ends and the model snaps onto the goal.
                    float moveScalar = _movingSpeed * multiplySpeed * Time.deltaTime;
                    _cachedTransform.position += direction * moveScalar;
                    float distMovePos = CalcDistanceMovePosition();
                    if (distMovePos < moveScalar)
                    {
                        break;
                    }
                }
                yield return null;
            }

            // When a push interrupted the move, nothing is reset here and the stop event is not
            // called; the push keeps control of position and animation.
            if (IsPushing() == false)
            {
                _cachedTransform.position = _targetPosition;
                HideMovingEffect();
                multiplySpeed = 1f;
                _aniController.ResetAniSpeed();
                _aniController.IdleAni();
                if (_stopEvent != null)
                {
                    _stopEvent();
                }
            }
        }

        public void FollowTarget(float speed)
        {
            if (_data.target == null)
            {
                return;
            }

            if (_battleData.doingSkillEvent)
            {
                return;
            }
            
            if (IsPushing())
            {
                return;
            }

            _aniController.ResetAniSpeed();
            AfBattleCharacterTargetController targetController = base.gameObject.GetComponent<AfBattleCharacterTargetController>();
            Vector3 targetPos = _stageBoundController.ClosestPointOnStage(targetController.GetTargetFowardPos());
            // Moves only when more than about 0.32 units away, which is a squared distance over
            // 0.1.
            if (Vector3.SqrMagnitude(_cachedTransform.position - targetPos) > 0.1f)
            {
                multiplySpeed = speed;
                // Run and rotate speeds come from the character status, and the model looks at the
                // target's model.
                MoveToPosition(targetPos, _data.targetModel.transform, (float)_data.status.runSpeed, (float)_data.status.rotateSpeed, null);
                // Keeps the goal updated; FollowingTarget exits at once if a loop is already
                // running.
                StartCoroutine(FollowingTarget());

                // In multiplayer the chosen multiplier is sent through the socket controller when
                // one is attached.
                if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
                {
                    AfBattleCharacterSocketNetController socketNet = base.gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                    if (socketNet != null)
                    {
                        socketNet.SendFollowTargetSync(multiplySpeed);
                    }
                }
            }
        }

        /// <summary>
        /// Same checks and move as FollowTarget using the received multiplier, but without sending
        /// a sync.
        /// </summary>
        public void OnMultiplayFollowTargetSync(float speed)
        {
            if (_data.target == null)
            {
                return;
            }

            if (_battleData.doingSkillEvent)
            {
                return;
            }

            if (IsPushing())
            {
                return;
            }

            _aniController.ResetAniSpeed();
            AfBattleCharacterTargetController targetController = base.gameObject.GetComponent<AfBattleCharacterTargetController>();
            Vector3 targetPos = _stageBoundController.ClosestPointOnStage(targetController.GetTargetFowardPos());
            if (Vector3.SqrMagnitude(_cachedTransform.position - targetPos) > 0.1f)
            {
                multiplySpeed = speed;
                MoveToPosition(targetPos, _data.targetModel.transform, (float)_data.status.runSpeed, (float)_data.status.rotateSpeed, null);
                StartCoroutine(FollowingTarget());
            }
        }
        
        protected IEnumerator FollowingTarget()
        {
            if (!following)
            {
                following = true;
                // Ends when StopMove clears following, on arrival, or once a push starts.
                while (following && IsMoving() && !IsPushing())
                {
                    if (_aniController.IsRunState())
                    {
                        AfBattleCharacterTargetController targetController = base.gameObject.GetComponent<AfBattleCharacterTargetController>();
                        // The goal is refreshed only in the run state, once every 0.2 s.
                        _targetPosition = _stageBoundController.ClosestPointOnStage(targetController.GetTargetFowardPos());
                    }
                    yield return new WaitForSeconds(0.2f);
                }
                following = false;
            }
        }

        public virtual void FollowOwner() { }

        public virtual void OnMultiplayFollowOwnerSync() { }

        public bool IsMoving()
        {
            // The threshold is one frame at the base speed, without multiplySpeed.
            return CalcDistanceMovePosition() > (_movingSpeed * Time.deltaTime);
        }

        public float CalcDistanceMovePosition()
        {
            return AfMathmatics.GetDistance(_cachedTransform.position, _targetPosition);
        }

        protected abstract Vector3 GetDirection();

        /// <summary>
        /// Applies the push until the character dies, power runs out or the duration passes;
        /// StopPushing then clears it.
        /// </summary>
        protected IEnumerator UpdatePushing()
        {
            // The push animation is skipped when the character is already in a damage state.
            if (!_aniController.IsDamageState())
            {
                _aniController.PushAni();
            }
            ShowMovingEffect();
            while (!_aniController.IsCurrentDieState() && IsPushing())
            {
                _pushStartTime += Time.deltaTime;
                float mass = (float)_data.status.mass;
                // Power drains by mass squared per second, and each frame moves by power squared
                // times 0.1 times frame time. Example: duration 0.5 and power 10 give a start
                // power of 5. With mass 2 it drains 4 per second, so after a 0.02 s frame power is
                // 4.92 and the step is about 0.048. The 0.5 s duration ends the push before power
                // would reach 0 at 1.25 s.
                _pushPower -= mass * mass * Time.deltaTime;
                if ((_pushPower < 0f) || (_pushStartTime > _pushDuration))
                {
                    break;
                }
                Vector3 move = _pushDirection * (_pushPower * _pushPower * 0.1f * Time.deltaTime);
                _cachedTransform.position += move;
                yield return null;
            }

            StopPushing();
        }

        public virtual void Push(float duration, float power, Transform targetTransform)
        {
            if (_pushIgnore)
            {
                return;
            }

            // In multiplayer, pushes are ignored entirely.
            if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
            {
                return;
            }

            // Any current move and push are cancelled first; starting power is duration times
            // power.
            StopMove();
            StopPushing();
            _pushStartTime = 0f;
            _pushDuration = duration;
            _pushPower = _pushDuration * power;
            // Direction on the ground plane, computed from this model's position and the pushing
            // transform's position.
            _pushDirection = AfMathmatics.GetDirectionOnGround(_cachedTransform.position, targetTransform.position);
            // Started by name so StopPushing can stop it by the same name.
            StartCoroutine("UpdatePushing");
        }

        public void StopPushing()
        {
            HideMovingEffect();
            _pushStartTime = 0f;
            // Zero power makes IsPushing false; skipUpdate on the animation controller is cleared
            // as well.
            _pushPower = 0f;
            _aniController.skipUpdate = false;
            StopCoroutine("UpdatePushing");
        }

        public bool IsPushing()
        {
            return _pushPower >= 0.001f;
        }

        public void SetIgnorePush(bool ignore)
        {
            // Any push already underway is stopped before the flag changes.
            StopPushing();
            _pushIgnore = ignore;
        }

        public void AttachMovingEffect()
        {
            AfBattleResourceData resource = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>();
            // Parented to the model and kept inactive until ShowMovingEffect runs.
            _movingEffect = GameObject.Instantiate(resource.movingEffect, Vector3.zero, Quaternion.identity) as GameObject;
            _movingEffect.transform.parent = _cachedTransform;
            _movingEffect.SetActive(false);
        }
        
        protected void ShowMovingEffect()
        {
            if (_movingEffect != null)
            {
                if (!_movingEffect.activeSelf)
                {
                    _movingEffect.SetActive(true);
                }
                ParticleEmitter[] particleEmitters = _movingEffect.GetComponentsInChildren<ParticleEmitter>();
                for (int i = 0; i < particleEmitters.Length; ++i)
                {
                    if (particleEmitters[i] != null)
                    {
                        // Emission is 120 while moving. HideMovingEffect sets it to 0 but leaves
                        // the object active.
                        particleEmitters[i].maxEmission = 120.0f;
                    }
                }
            }
        }

        protected void HideMovingEffect()
        {
            if (_movingEffect != null)
            {
                ParticleEmitter[] particleEmitters = _movingEffect.GetComponentsInChildren<ParticleEmitter>();
                for (int i = 0; i < particleEmitters.Length; ++i)
                {
                    if (particleEmitters[i] != null)
                    {
                        particleEmitters[i].maxEmission = 0.0f;
                    }
                }
            }
        }
    }
}
