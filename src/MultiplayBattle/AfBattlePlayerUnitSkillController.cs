/*
 * Runs the pet skills of one player unit. Setup numbers each pet that owns an active skill as a
 * skill button, gives each non-Traveler one a cooldown timer stored by button number, and links
 * the local player's timers to the status UI. PressSkillButton checks state and cooldown, then
 * either plays the skill or, in multiplay outside test mode, only sends a start request.
 * OnMultiplayStartSkillSync plays a requested skill when the pet belongs to this unit. ActionSkill
 * pauses battle time and cooldowns and hides the stage and HUD around the pet's action, then
 * restores them and restarts that button's cooldown.
 */
namespace MultiplayBattle
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class AfBattlePlayerUnitSkillController : MonoBehaviour
    {
        private AfBattleMainData _battleData;

        private AfBattlePlayerUnitObject _unit;
        private AfBattleCharacterData _playerData;
        /// <summary>
        /// Only pets with a cooldown timer are stored here, keyed by button number; the lookup
        /// methods ignore buttons without an entry.
        /// </summary>
        private Dictionary<int, GameObject> _petObjects = new Dictionary<int, GameObject>();

        private AfDialogPlayInfo _playerStatusUI;
        private AfDialogBattleSkillName _skillNameUI;

        private eSceneState _lastSceneState;

        public void Setup( long uid )
        {
            _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();

            bool isMine = MonoSingleton<AfBattleCharacterManager>.Instance.IsMyUID( uid );

            _unit = MonoSingleton<AfBattleCharacterManager>.Instance.GetPlayerUnit( uid );

            _playerStatusUI = MonoSingleton<AfBattleUIManager>.Instance.playerStatus;
            _skillNameUI = MonoSingleton<AfBattleUIManager>.Instance.skillName;
            _playerData = _unit.player.GetComponent<AfBattleCharacterData>();

            // index advances only for pets with an active skill, so button numbers stay
            // contiguous. E.g. pets [no skill, normal, Traveler, normal] get buttons -, 0, 1, 2,
            // and only buttons 0 and 2 get timers.
            int index = 0;
            for ( int i = 0; i < _unit.pets.Count; i++ )
            {
                GameObject pet = _unit.pets[i];
                AfBattleCharacterData petData = pet.GetComponent<AfBattleCharacterData>();

                if ( petData.status.petOnly.activeSkillList.Count == 0 )
                {
                    // 펫 능력 스킬 없음...
                    continue;
                }

                petData.status.petOnly.skillButtonNumber = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)index;

                // Traveler pets keep their button number but get no timer or dictionary entry, so
                // PressSkillButton and the single-button cooldown methods skip them.
                if ( petData.status.petOnly.petType != PetType.Traveler )
                {
                    _petObjects.Add( index, pet );

                    // 스킬 쿨타임
                    AfSkillCoolTimer coolTimer = pet.AddComponent<AfSkillCoolTimer>();

                    // Only the local player's timers feed the status UI; other players' timers run
                    // without a display.
                    if ( isMine )
                    {
                        coolTimer.onSetup = _playerStatusUI.SetupSkillCoolTime;
                        coolTimer.onUpdate = _playerStatusUI.SetCurrentSkillCoolTime;
                    }

                    coolTimer.pause = true;

                    // Only the first active skill sets the cooldown.
                    ActiveSkill skill = petData.status.petOnly.activeSkillList[0];
                    float coolTime = skill.info.cooltime.GetValueByLevel( (int)skill.level, (int)skill.info.iMaxLv );
                    // The cooldown is scaled by the owning player's passive, not the pet's; e.g. a
                    // 12 s base × 0.75 gives 9 s.
                    coolTime *= (float)_playerData.status.coolTimePassive;

                    coolTimer.Setup( index, coolTime );
                    coolTimer.StartCoolTime();
                }

                index++;
            }

            if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
            {
                // Every unit's controller subscribes to the same socket events, so each handler
                // must filter for its own pets.
                MonoSingletonPersistent<ClientSocketProcess>.Instance.onStartSkillSync += OnMultiplayStartSkillSync;
                MonoSingletonPersistent<ClientSocketProcess>.Instance.onFinishSkillSync += OnMultiplayFinishSkillSync;
            }
        }

        public void OnDestroy()
        {
            // Unsubscribes only while the socket singleton still exists, checking isAlive before
            // reading Instance.
            if ( MonoSingletonPersistent<ClientSocketProcess>.isAlive )
            {
                MonoSingletonPersistent<ClientSocketProcess>.Instance.onStartSkillSync -= OnMultiplayStartSkillSync;
                MonoSingletonPersistent<ClientSocketProcess>.Instance.onFinishSkillSync -= OnMultiplayFinishSkillSync;
            }
        }

        public void SetupSkillButtonUI()
        {
            // Hiding before showing removes buttons left over from an earlier setup.
            HideAllSkillButtons();
            ShowAllSkillButtons();
        }

        private void Update()
        {
            // Acts only when the state changes, so the buttons are toggled once per transition;
            // states other than Judge and Battle leave them as they are.
            if ( _lastSceneState != AfSceneStateManager.SceneState )
            {
                switch ( AfSceneStateManager.SceneState )
                {
                    case eSceneState.eSS_Judge:
                        {
                            _playerStatusUI.DisableSkillButtons();
                        }
                        break;
                    case eSceneState.eSS_Battle:
                        {
                            _playerStatusUI.EnableSkillButtons();
                        }
                        break;
                }
            }

            _lastSceneState = AfSceneStateManager.SceneState;
        }

        public AfSkillCoolTimer GetCoolTimer( int button )
        {
            GameObject pet = null;

            if ( _petObjects.TryGetValue( button, out pet ) )
            {
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();
                return coolTimer;
            }

            // Returns null for buttons that have no timer, such as those of Traveler pets.
            return null;
        }

        public void StartCoolTimer( int button )
        {
            GameObject pet = null;

            if ( _petObjects.TryGetValue( button, out pet ) )
            {
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();
                coolTimer.StartCoolTime();
            }
        }

        public void PauseCoolTimer( int button )
        {
            GameObject pet = null;

            if ( _petObjects.TryGetValue( button, out pet ) )
            {
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();
                coolTimer.pause = true;
            }
        }

        public void PauseAllCoolTimer()
        {
            // Walks every pet rather than _petObjects, so the null check skips pets that never got
            // a timer.
            for ( int i = 0; i < _unit.pets.Count; i++ )
            {
                GameObject pet = _unit.pets[i];
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();
                if ( coolTimer != null )
                {
                    coolTimer.pause = true;
                }
            }
        }

        public void ResumeCoolTimer( int button )
        {
            GameObject pet = null;

            if ( _petObjects.TryGetValue( button, out pet ) )
            {
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();
                coolTimer.pause = false;
            }
        }

        public void ResumeAllCoolTimer()
        {
            for ( int i = 0; i < _unit.pets.Count; i++ )
            {
                GameObject pet = _unit.pets[i];
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();
                if ( coolTimer != null )
                {
                    coolTimer.pause = false;
                }
            }
        }

        public void ShowAllSkillButtons()
        {
            MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPetInMyPlayerUnit( ( ( pet ) =>
            {
                AfBattleCharacterStatus status = pet.GetComponent<AfBattleCharacterData>().status;

                // Pets with a negative button number get no button.
                if ( (int)status.petOnly.skillButtonNumber >= 0 )
                {
                    _playerStatusUI.ShowSkillButton( (int)status.petOnly.skillButtonNumber, status.petOnly.iconName, status.elementType, status.petOnly.petType );
                }
            } ) );
        }

        public void HideAllSkillButtons()
        {
            _playerStatusUI.HideAllSkillButtons();
        }

        public void PressSkillButton( int button )
        {
            if ( AfSceneStateManager.SceneState != eSceneState.eSS_Battle )
            {
                return;
            }

            if ( _battleData.doingFeverEvent || _battleData.doingSkillEvent )
            {
                return;
            }

            if ( !_playerData.isAlive )
            {
                return;
            }

            GameObject pet = null;

            if ( _petObjects.TryGetValue( button, out pet ) )
            {
                AfSkillCoolTimer coolTimer = pet.GetComponent<AfSkillCoolTimer>();

                // CanSkill receives the same button number that was given to the timer's Setup.
                if ( coolTimer.CanSkill( button ) )
                {
                    // In multiplay outside test mode nothing plays here; the skill runs only when
                    // OnMultiplayStartSkillSync handles a start event.
                    if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay && ( !MonoSingleton<AfBattleManager>.Instance.isBattleTestMode ) )
                    {
                        AfBattleCharacterSocketNetController socketNetController = pet.GetComponent<AfBattleCharacterSocketNetController>();
                        if ( socketNetController != null )
                        {
                            socketNetController.SendStartSkillSync( button );
                        }
                    }
                    else
                    {
                        StartCoroutine( ActionSkill( pet, button ) );
                    }
                }
            }
        }

        private void OnMultiplayStartSkillSync( int viewID, int button )
        {
            MonoSingletonPersistent<AFServerLog>.Instance.SocketLog( false, "StartSkillSync", viewID, button );

            if ( AfSceneStateManager.SceneState != eSceneState.eSS_Battle )
            {
                return;
            }

            if ( _battleData.doingFeverEvent || _battleData.doingSkillEvent )
            {
                return;
            }

            GameObject pet = MonoSingleton<AfBattleCharacterManager>.Instance.GetCharacterFromViewID( viewID );

            // A pet belongs to this unit when it shares this object's parent transform. No
            // cooldown or alive check is made on this path.
            if ( pet != null && pet.transform.parent == transform.parent )
            {
                StartCoroutine( ActionSkill( pet, button ) );
            }
        }

        private void OnMultiplayFinishSkillSync()
        {
            // Finishes the action on every pet that DoAction_AllPet visits, not only this unit's
            // pets.
            MonoSingleton<AfBattleCharacterManager>.Instance.DoAction_AllPet( ( ( pet ) =>
            {
                AfBattlePetSkillAction action = pet.GetComponent<AfBattlePetSkillAction>();
                action.DoFinish();
            } ) );
        }

        private IEnumerator ActionSkill( GameObject pet, int button )
        {
            AfBattleCharacterData petData = pet.GetComponent<AfBattleCharacterData>();
            // skillID is 0 while a pet skill plays and -1 afterwards.
            petData.skillID = 0;

            AfBattleTimeController battleTime = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleTimeController>();

            // The battle clock and every cooldown stay frozen for the length of the skill and
            // resume only after the action coroutine finishes.
            battleTime.pause = true;

            AfBattleMainController mainController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleMainController>();
            mainController.PauseAllSkillCoolTimer();

            AfBattleResourceData res = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>();
            // The stage object and HUD are hidden during the skill and shown again by the matching
            // steps after the action.
            res.stageObject.SetActive( false );

            _playerStatusUI.Hide();

            if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
            {
                MonoSingleton<AfBattleUIManager>.Instance.userStatus.Hide();
            }

            _skillNameUI.Show( petData.activeSkill.info.kName, (int)petData.activeSkill.level );

            AfBattlePetSkillAction action = pet.GetComponent<AfBattlePetSkillAction>();
            yield return StartCoroutine( action.Do() );

            _skillNameUI.Hide();

            _playerStatusUI.Show();

            if ( MonoSingleton<AfBattleManager>.Instance.isMultiplay )
            {
                MonoSingleton<AfBattleUIManager>.Instance.userStatus.Show();
            }

            res.stageObject.SetActive( true );

            mainController.ResumeAllSkillCoolTimer();
            // All timers resume first, then the used pet's timer starts a fresh cooldown while the
            // others continue.
            StartCoolTimer( button );

            battleTime.pause = false;

            petData.skillID = -1;
        }
    }
}
