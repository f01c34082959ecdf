/*
 * Base component for one AI state of a battle character. The AI controller adds a subclass to the
 * character's GameObject when it switches state and destroys it on the next switch, so Unity's
 * lifecycle drives the state. Awake caches sibling controllers through Setup and lets the subclass
 * set its state through SetState. Start arms the keepState timer from duration and calls Enter,
 * Update calls Excute every frame, and OnDestroy calls Exit. keepState is the only signal back to
 * the controller, and the query methods feed the controller's rule matching.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AIBehaviour : MonoBehaviour
    {
        protected AfBattleCharacterData _data;
        protected AfBattleCharacterAniController _aniController;
        protected AfBattleCharacterMoveController _moveController;
        protected AfBattleCharacterTargetController _targetController;
        protected AfBattleCharacterAttackController _attackController;
        protected AfBattleCharacterDpsController _dpsController;
        protected AfBattleTimeController _battleTimeController;
        protected AfBattleCharacterIdleAction _idleAction;
        public CharacterType characterType { get { return _data.status.type; } }
        public string characterName { get { return _data.status.name; } }
        
        /// <summary>
        /// Identifies the subclass; SetState sets it, and the controller compares it with each
        /// rule's currentState.
        /// </summary>
        public AIState state;
        /// <summary>
        /// Seconds the state is held before keepState is released. The controller writes it right
        /// after AddComponent, which is before Start reads it.
        /// </summary>
        public float duration;
        /// <summary>
        /// Per-state parameter the controller sets: the chase speed for AfAIChaseEnemy, or the base
        /// attack duration for AfAIAttack.
        /// </summary>
        public float data = 1.0f;
        /// <summary>
        /// Starts true, so the poller cannot replace the state between Awake and Start. Setting it
        /// false ends the state at the controller's next poll.
        /// </summary>
        public bool keepState = true;

        private void Awake()
        {
            Setup();
            SetState();
        }

        protected virtual void Setup()
        {
            _data = gameObject.GetComponent<AfBattleCharacterData>();
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
            _moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
            _targetController = gameObject.GetComponent<AfBattleCharacterTargetController>();
            _attackController = gameObject.GetComponent<AfBattleCharacterAttackController>();
            _dpsController = gameObject.GetComponent<AfBattleCharacterDpsController>();
            AfBattleManager manager = MonoSingleton<AfBattleManager>.Instance;
            _battleTimeController = manager.GetController<AfBattleTimeController>();
            _idleAction = gameObject.GetComponent<AfBattleCharacterIdleAction>();
        }
        
        protected virtual void SetState()
        {
            
        }
        
        private void Start()
        {
            // Durations under 0.001 count as zero, so the state releases at once. It then lasts
            // only until the next 0.2 s poll, unless Enter sets keepState back to true, as the
            // skill states do.
            if (duration >= 0.001f)
            {
                keepState = true;
                Invoke("ReleaseKeepState", duration);
            }
            else
            {
                keepState = false;
            }
            Enter();
        }

        private void Update()
        {
            Excute();
        }
        
        private void OnDestroy()
        {
            Exit();
        }
        
        protected virtual void Enter()
        {
            
        }
        
        protected virtual void Excute()
        {
            
        }
        
        protected virtual void Exit()
        {
            
        }
        
        private void ReleaseKeepState()
        {
            keepState = false;
        }
        
        public bool TargetInSkillRange(int skillID)
        {
            // True only when some cool timer reports skillID usable and the target controller also
            // reports the target in range; with no cool timers it is false.
            AfSkillCoolTimer[] controllers = gameObject.GetComponents<AfSkillCoolTimer>();
            if (controllers == null || controllers.Length == 0)
            {
                return false;
            }
            
            for (int i = 0; i < controllers.Length; i++)
            {
                if (controllers[i].CanSkill(skillID))
                {
                    return _targetController.TargetInSkillRange(skillID);
                }
            }
            
            return false;
        }
        
        public bool TargetInAttackRange()
        {
            return _targetController.TargetInAttackRange();
        }
        
        public float GetDistanceTarget()
        {
            return _targetController.GetDistanceTarget();
        }
        
        public float GetDistanceOwner()
        {
            return _targetController.GetDistanceOwner();
        }
        
        public float GetDistanceTargetToOwner()
        {
            return _targetController.GetDistanceTargetToOwner();
        }
        
        public float GetNotAttackTime()
        {
            return _attackController.GetNotAttackTime();
        }
        
        public float GetDPSBalance()
        {
            return _dpsController.GetDPSBalance();
        }
        
        public float GetMyHpRatio()
        {
            // The numerator is cast to float, so this is float division: hp 30 of maxHp 120 gives
            // 0.25, and a maxHp of 0 gives infinity or NaN rather than an exception.
            return (float)_data.status.hp / (int)_data.status.maxHp;
        }
        
        public float GetTargetHpRatio()
        {
            // Reads the target object's AfBattleCharacterData; GetOwnerHpRatio does the same with
            // the owner.
            AfBattleCharacterData data = _data.target.GetComponent<AfBattleCharacterData>();
            return (float)data.status.hp / (int)data.status.maxHp;
        }
        
        public float GetOwnerHpRatio()
        {
            AfBattleCharacterData data = _data.owner.GetComponent<AfBattleCharacterData>();
            return (float)data.status.hp / (int)data.status.maxHp;
        }
        
        public float GetBattleTimeRatio()
        {
            return _battleTimeController.GetRatio();
        }
    }
}
