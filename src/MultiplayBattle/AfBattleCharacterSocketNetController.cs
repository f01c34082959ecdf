/*
 * Keeps one battle character in step with the other clients over the socket connection held by
 * ClientSocketProcess, using this object's NetView. The Send methods read the local position and
 * yaw from the move transform and send reliable messages whose names match the [PocketRPC] methods
 * here. Those receivers apply each message to the character's move, AI, attack, damage, heal and
 * idle components. Skill, fever, rebirth and give-up requests go through ClientSocketProcess
 * instead of the view. Nearly every method first returns if onDestroy is set or
 * ClientSocketProcess is no longer alive. Awake caches components, hooks the rebirth and give-up
 * response callbacks for the local player and starts a periodic position broadcast.
 */
using UnityEngine;
using PocketNet;
using System.Collections;

namespace MultiplayBattle
{
    /// <summary>
    /// Unity adds a NetView when this component is added, so the GetComponent call in Awake finds
    /// one.
    /// </summary>
    [RequireComponent (typeof(NetView))]
    public class AfBattleCharacterSocketNetController : MonoBehaviour
    {
        /// <summary>
        /// Network identity of this character; its Id is the viewID sent in requests and written to
        /// the socket log.
        /// </summary>
        NetView	_view;

        AfBattleMainData _battleData;
        AfBattleCharacterData _data;
        AfBattleCharacterModelController _modelController;
        AfBattleCharacterAniController _aniController;
        AfBattleCharacterMoveController _moveController;
        Transform _moveTransform;
        /// <summary>
        /// True when this character's status id is the local user's UID; together with the Player
        /// type it decides whether the response callbacks are hooked and later cleared.
        /// </summary>
        bool _me;

        public int viewID { get { return _view.Id; } }
        /// <summary>
        /// True for the OwnerPet and OwnerPlayer relations; the follow, idle, side-step and dodge
        /// senders return early unless this is set.
        /// </summary>
        public bool isOwner { get { return _view.CurrentRelation == NetView.Relation.OwnerPet || _view.CurrentRelation == NetView.Relation.OwnerPlayer; } }
        /// <summary>
        /// True for the ProxyPet and ProxyPlayer relations; SendPositionSync uses it to skip
        /// characters driven by another client.
        /// </summary>
        public bool isProxy { get { return _view.CurrentRelation == NetView.Relation.ProxyPet || _view.CurrentRelation == NetView.Relation.ProxyPlayer; } }
        /// <summary>
        /// Public stop flag read by the PositionSync loop and by the handlers; nothing in this
        /// class sets it, so other code must set it to end the loop.
        /// </summary>
        public bool onDestroy = false;

        void Awake()
        {
            _view = gameObject.GetComponent <NetView>();

            // The battle data is shared through AfBattleManager; the send loop and MonsterAISync
            // read its battle-start and event flags.
            _battleData = MonoSingleton <AfBattleManager>.Instance.GetData <AfBattleMainData>();
            _data = gameObject.GetComponent <AfBattleCharacterData>();
            _modelController = gameObject.GetComponent <AfBattleCharacterModelController>();
            _aniController = gameObject.GetComponent <AfBattleCharacterAniController>();
            _moveController = gameObject.GetComponent <AfBattleCharacterMoveController>();
            // The move controller must be fetched first, because position and heading for every
            // message come from its moveTransform.
            _moveTransform = _moveController.moveTransform;
            _me = MonoSingleton <AfBattleCharacterManager>.Instance.IsMyUID(_data.status.id);
            // Only the local player's own character hooks the responses. These are plain
            // assignments to single callback slots, so a later registration replaces an earlier
            // one.
            if (_data.status.type == CharacterType.Player && _me)
            {
                MonoSingletonPersistent <ClientSocketProcess>.Instance.onResCharacterRebirth = OnResCharacterRebirth;
                MonoSingletonPersistent <ClientSocketProcess>.Instance.onResCharacterGiveUp = OnResCharacterGiveUp;
            }
            // Starts the position broadcast as soon as the component wakes; the loop keeps running
            // until onDestroy is set.
            StartCoroutine(PositionSync());
        }
        
        void OnDestroy()
        {
            // Checks isAlive before each singleton, so teardown order during scene unload does not
            // matter here.
            if (MonoSingletonPersistent <AFServerLog>.isAlive)
                MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(false, "AfBattleCharacterSocketNetController::OnDestroy()", _data.status.id, _view.Id);
            if (MonoSingletonPersistent <ClientSocketProcess>.isAlive)
            {
                // Clears the callbacks under the same condition Awake used to set them.
                if (_data.status.type == CharacterType.Player && _me)
                {
                    MonoSingletonPersistent <ClientSocketProcess>.Instance.onResCharacterRebirth = null;
                    MonoSingletonPersistent <ClientSocketProcess>.Instance.onResCharacterGiveUp = null;
                }
            }
            // Destroys the NetView component and drops the reference; any later use of viewID on
            // this object would dereference null.
            Destroy(_view);
            _view = null;
        }

        /// <summary>
        /// Broadcasts this character's position every 0.2 seconds, about five times a second.
        /// </summary>
        IEnumerator PositionSync()
        {
            while (!onDestroy)
            {
                // Sends only while the battle has started, the scene is the battle scene and no
                // fever or skill event is running; the wait still happens on each pass.
                if (_battleData.isStartBattle && AfSceneStateManager.SceneState == eSceneState.eSS_Battle &&
                    !_battleData.doingFeverEvent && !_battleData.doingSkillEvent)
                {
                    SendPositionSync();
                }
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Sends the initial state: position, yaw in degrees, capsule radius and maximum HP. It is
        /// logged before sending.
        /// </summary>
        public void SendSetupSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            float radius = _modelController.capsuleRadius;
            // Sends the maximum HP, not the current HP, cast to int, which truncates; for example
            // maxHp 1250.7 becomes 1250.
            int hp = (int)_data.status.maxHp;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "SetupSync", _data.status.id, _view.Id, pos, heading, radius, hp);
            _view.SendReliable("SetupSync", ClientSocketProcess.Instance.m_ServerConnection, pos, heading, radius, hp);
        }

        /// <summary>
        /// Receives a monster AI state change and forwards it to the multiplay monster AI
        /// controller.
        /// </summary>
        [PocketRPC]
        void MonsterAISync(short aiState, float duration, float data)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            // Logs before any filtering, so messages that are later dropped still appear in the
            // log.
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(false, "MonsterAISync", _data.status.id, _view.Id, (AIState)aiState, duration, data);
            // Drops the change when the battle is not running, outside the battle scene, during a
            // fever or skill event, or while the animator is in a skill state.
            if (!_battleData.isStartBattle || AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
                return;
            if (_battleData.doingFeverEvent || _battleData.doingSkillEvent)
                return;
            if (_aniController.IsSkillState())
                return;
            AfBattleMultiplayMonsterAIController aiController = gameObject.GetComponent<AfBattleMultiplayMonsterAIController>();
            aiController.OnChangeState(aiState, duration, data);
        }

        /// <summary>
        /// Called only from the PositionSync loop.
        /// </summary>
        void SendPositionSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            // Proxies return here unless _data.isAiPlayer is set, so an AI-driven proxy still
            // reports its position.
            if (isProxy && !_data.isAiPlayer)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            _view.SendReliable("PositionSync", ClientSocketProcess.Instance.m_ServerConnection, pos, heading);
        }

        /// <summary>
        /// Looks up the target's GameObject from its view ID through the character manager and
        /// passes it to the target controller.
        /// </summary>
        [PocketRPC]
        void ChangeTargetSync(int targetViewID)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            GameObject target = MonoSingleton <AfBattleCharacterManager>.Instance.GetCharacterFromViewID(targetViewID);
            AfBattleCharacterTargetController targetController = gameObject.GetComponent<AfBattleCharacterTargetController>();
            targetController.SetTarget(target);
        }

        /// <summary>
        /// Owner-only and suppressed during skill or fever events; sends the follow speed along
        /// with position and heading.
        /// </summary>
        public void SendFollowTargetSync(float speed)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            if (!isOwner)
                return;
            if (_battleData.doingSkillEvent)
                return;
            if (_battleData.doingFeverEvent)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            _view.SendReliable("FollowTargetSync", ClientSocketProcess.Instance.m_ServerConnection, pos, heading, speed);
        }

        /// <summary>
        /// Snaps to the sender's position and heading before starting the follow, so the move
        /// controller starts from the sender's state.
        /// </summary>
        [PocketRPC]
        void FollowTargetSync(Vector3 pos, float heading, float speed)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _moveController.SetPosition(pos);
            _moveController.SetRotation(heading);
            _moveController.OnMultiplayFollowTargetSync(speed);
        }

        /// <summary>
        /// Same gating as SendFollowTargetSync, but it sends no speed.
        /// </summary>
        public void SendFollowOwnerSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            if (!isOwner)
                return;
            if (_battleData.doingSkillEvent)
                return;
            if (_battleData.doingFeverEvent)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            _view.SendReliable("FollowOwnerSync", ClientSocketProcess.Instance.m_ServerConnection, pos, heading);
        }

        /// <summary>
        /// Snaps to the sender's transform, then starts following the owner.
        /// </summary>
        [PocketRPC]
        void FollowOwnerSync(Vector3 pos, float heading)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _moveController.SetPosition(pos);
            _moveController.SetRotation(heading);
            _moveController.OnMultiplayFollowOwnerSync();
        }

		/// <summary>
		/// Owner-only; unlike the follow senders it does not check for skill or fever events.
		/// </summary>
		public void SendCharacterIdleSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            if (!isOwner)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            _view.SendReliable("CharacterIdleSync", ClientSocketProcess.Instance.m_ServerConnection, pos, heading);
        }

        /// <summary>
        /// Applies the sender's transform, then runs the idle action locally.
        /// </summary>
        [PocketRPC]
        void CharacterIdleSync(Vector3 pos, float heading)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _moveController.SetPosition(pos);
            _moveController.SetRotation(heading);
            AfBattleCharacterIdleAction idleAction = gameObject.GetComponent<AfBattleCharacterIdleAction>();
            idleAction.Do();
        }

        /// <summary>
        /// Has no owner check, unlike the movement senders; it sends position and heading with the
        /// attack.
        /// </summary>
        public void SendCharacterAttackSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            _view.SendReliable("CharacterAttackSync", ClientSocketProcess.Instance.m_ServerConnection, pos, heading);
        }

        /// <summary>
        /// Aligns the transform before the attack controller plays the synced attack.
        /// </summary>
        [PocketRPC]
        void CharacterAttackSync(Vector3 pos, float heading)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _moveController.SetPosition(pos);
            _moveController.SetRotation(heading);
            AfBattleCharacterAttackController attackController = gameObject.GetComponent<AfBattleCharacterAttackController>();
            attackController.OnMultiplayAttackSync();
        }

        /// <summary>
        /// Forwards the attacker's view ID, damage, damage type and motion index unchanged; the
        /// receiver passes them straight to the damage controller.
        /// </summary>
        public void SendCharacterAttackDamageSync(int attackerID, int damage, short damageType, short motionIndex)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _view.SendReliable("CharacterAttackDamageSync", ClientSocketProcess.Instance.m_ServerConnection, attackerID, damage, damageType, motionIndex);
        }

        [PocketRPC]
        void CharacterAttackDamageSync(int attackerID, int damage, short damageType, short motionIndex)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            AfBattleCharacterDamageController damageController = gameObject.GetComponent<AfBattleCharacterDamageController>();
            damageController.OnMultiplayDamageSync(attackerID, damage, damageType, motionIndex);
        }

        /// <summary>
        /// Sends a heal amount, which the receiver hands to the heal action.
        /// </summary>
        public void SendCharacterHealSync(int heal)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _view.SendReliable("CharacterHealSync", ClientSocketProcess.Instance.m_ServerConnection, heal);
        }

        [PocketRPC]
        void CharacterHealSync(int heal)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            AfBattleCharacterHealAction attackController = gameObject.GetComponent<AfBattleCharacterHealAction>();
            attackController.OnMultiplayHealSync(heal);
        }

        /// <summary>
        /// Routed through ClientSocketProcess with this view's Id and the pressed button, not
        /// through the NetView.
        /// </summary>
        public void SendStartSkillSync(int button)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "StartSkillSync", _data.status.id, _view.Id, button);
            ClientSocketProcess.Instance.SendStartSkillSync(_view.Id, button);
        }

        /// <summary>
        /// Unlike the start request, this passes no view ID.
        /// </summary>
        public void SendFinishSkillSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "FinishSkillSync", _data.status.id, _view.Id);
            ClientSocketProcess.Instance.SendFinishSkillSync();
        }

        /// <summary>
        /// Sends the current HP as stored in status.
        /// </summary>
        public void SendCharacterHPSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _view.SendReliable("CharacterHPSync", ClientSocketProcess.Instance.m_ServerConnection, _data.status.hp);
        }

        /// <summary>
        /// Overwrites the local HP with the received value directly.
        /// </summary>
        [PocketRPC]
        void CharacterHPSync(int hp)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _data.status.hp = hp;
        }

        /// <summary>
        /// Owner-only; the bool selects the left or the right step on the receiving side.
        /// </summary>
        public void SendCharacterSideStep(bool left)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            if (!isOwner)
                return;
            Vector3 pos = _moveTransform.position;
            float heading = _moveTransform.rotation.eulerAngles.y;
            _view.SendReliable("CharacterSideStep", ClientSocketProcess.Instance.m_ServerConnection, pos, heading, left);
        }

        [PocketRPC]
        void CharacterSideStep(Vector3 pos, float heading, bool left)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            _moveController.SetPosition(pos);
            _moveController.SetRotation(heading);
            // The as-cast yields null when the move controller is some other type; the step calls
            // below go through this reference.
            AfBattlePlayerMoveController playerMoveController = _moveController as AfBattlePlayerMoveController;
            if (left)
                playerMoveController.OnMultiplayLeftSideStepSync();
            else
                playerMoveController.OnMultiplayRightSideStepSync();
        }

        /// <summary>
        /// Owner-only and carries no payload; the receiver runs the damage controller's dodge.
        /// </summary>
        public void SendCharacterDodge()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            if (!isOwner)
                return;
            _view.SendReliable("CharacterDodge", ClientSocketProcess.Instance.m_ServerConnection);
        }

        [PocketRPC]
        void CharacterDodge()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            AfBattleCharacterDamageController damageController = gameObject.GetComponent<AfBattleCharacterDamageController>();
            damageController.Dodge();
        }

        /// <summary>
        /// Fever start and finish go through ClientSocketProcess and are logged first.
        /// </summary>
        public void SendStartFeverSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "StartFeverSync", _data.status.id, _view.Id);
            ClientSocketProcess.Instance.SendStartFeverSync();
        }

        public void SendFinishFeverSync()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "FinishFeverSync", _data.status.id, _view.Id);
            ClientSocketProcess.Instance.SendFinishFeverSync();
        }

        /// <summary>
        /// Announces that this character is out of the battle; receivers call Defeat with a null
        /// argument on their copy.
        /// </summary>
        public void SendCharacterDisabledBattle()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "CharacterDisabledBattle", _data.status.id, _view.Id);
            _view.SendReliable("CharacterDisabledBattle", ClientSocketProcess.Instance.m_ServerConnection);
        }

        [PocketRPC]
        void CharacterDisabledBattle()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(false, "CharacterDisabledBattle", _data.status.id, _view.Id);
            AfBattleCharacterDamageController damageController = gameObject.GetComponent<AfBattleCharacterDamageController>();
            damageController.Defeat(null);
        }

        /// <summary>
        /// Sends a revival request by view ID; the answer arrives at OnResCharacterRebirth, which
        /// Awake hooks only for the local player.
        /// </summary>
        public void SendRebirth()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <ClientSocketProcess>.Instance.SendRebirth(_view.Id);
        }

        /// <summary>
        /// A result of 1 is handled as success. Any other result shows a message box whose callback
        /// is OnError.
        /// </summary>
        void OnResCharacterRebirth(int result, int reason, int jewel)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(false, "ResCharacterRebirth", _data.status.id, _view.Id, result, reason, jewel);
            if (result == 1)
            {
                // Stores the server's jewel count in the global character info before reviving the
                // character.
                MonoSingletonPersistent <AfGlobalData>.Instance.m_kCharInfo.m_iJewel = jewel;
                AfBattleMainController mainController = MonoSingleton <AfBattleManager>.Instance.GetController <AfBattleMainController>();
                mainController.OnMultiplayRevivalSync(gameObject);
            }
            else
            {
                // The message text comes from the output string table.
                string msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString (10201);
                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox (msg, OnError);
            }
        }

        /// <summary>
        /// Revival announced for another client's character: it runs the same revival path but does
        /// not update jewels.
        /// </summary>
        [PocketRPC]
        void CharacterRebirth()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(false, "CharacterRebirth", _data.status.id, _view.Id);
            AfBattleMainController mainController = MonoSingleton <AfBattleManager>.Instance.GetController <AfBattleMainController>();
            mainController.OnMultiplayRevivalSync(gameObject);
        }

        /// <summary>
        /// Give-up request; the answer arrives at OnResCharacterGiveUp.
        /// </summary>
        public void SendGiveUp()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(true, "ReqCharacterGiveUp", _data.status.id, _view.Id);
            ClientSocketProcess.Instance.SendGiveUp();
        }

        /// <summary>
        /// Result and reason are only logged; the scene exits to the lobby whatever they are.
        /// </summary>
        public void OnResCharacterGiveUp(int result, int reason)
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            MonoSingletonPersistent <AFServerLog>.Instance.SocketLog(false, "ResCharacterGiveUp", _data.status.id, _view.Id, result, reason);
            AfBattleMainController mainController = MonoSingleton <AfBattleManager>.Instance.GetController <AfBattleMainController>();
            mainController.ExitScene(eSceneState.eSS_BackToLobby);
        }

        /// <summary>
        /// Recovery path after a failed rebirth. It disconnects first, destroys the persistent
        /// global data and UI objects, stops all sounds at once and loads the DataDownLoad scene.
        /// </summary>
        void OnError()
        {
            if (onDestroy || !MonoSingletonPersistent <ClientSocketProcess>.isAlive)
                return;
            ClientSocketProcess.Instance.Disconnect();
            Destroy(MonoSingletonPersistent <AfGlobalData>.Instance.gameObject);
            Destroy(MonoSingletonPersistent <AfGlobalUI>.Instance.gameObject);
            MonoSingletonPersistent <AfSoundManager>.Instance.StopSoundAll(0.0f);
            MonoSingletonPersistent <AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
        }
    }
}
