/*
 * Base class for per-character fever behaviour. Awake calls the overridable Setup, which caches
 * this character's data and controllers along with the shared battle data and the fever
 * controller, and subclasses build StartFever and EndFever on top of these fields. Any override of
 * Setup has to call base.Setup so the fields are filled.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public abstract class AfBattleCharacterFeverAction : MonoBehaviour
    {
        protected AfBattleCharacterData _data = null;
        protected AfBattleMainData _battleData = null;
        //
        protected AfBattleCharacterModelController _modelController = null;
        protected AfBattleCharacterAniController _aniController = null;
        protected AfBattleCharacterMoveController _moveController = null;
        protected AfBattleCharacterTargetController _targetController = null;
        //
        protected AfBattleFeverController _feverController = null;

        // 피버 시작!
        public abstract void StartFever();
        //
        // 피버 끝!
        public abstract void EndFever();

        //
        private void Awake()
        {
            Setup();
        }

        //
        protected virtual void Setup()
        {
            _data = gameObject.GetComponent<AfBattleCharacterData>();
            _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
            //
            _modelController = gameObject.GetComponent<AfBattleCharacterModelController>();
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
            _moveController = gameObject.GetComponent<AfBattleCharacterMoveController>();
            _targetController = gameObject.GetComponent<AfBattleCharacterTargetController>();
            //
            _feverController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleFeverController>();
        }

        // 공용 함수
        protected IEnumerator WaitForIdleAnimation()
        {
            // Polls once per frame until the animator reports idle; there is no timeout, so it
            // keeps waiting if idle is never reached.
            while (_aniController.IsIdleState() == false)
            {
                yield return null;
            }
        }
    }
}
