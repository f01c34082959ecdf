/*
 * Drives one battle character's Mecanim Animator by writing parameters such as actionState,
 * eventState, direction and isAttack. It answers queries by comparing the tag hashes of layer 0's
 * current and next states. Setup must run first as a coroutine: it loads the controller and event
 * data, attaches an event emitter, and only then starts the polling loop. Every other method uses
 * _animator and cannot work before that. The loop runs once per frame, resets parameters when a
 * transition ends and raises the event for the current state's tag. Methods that change speed also
 * record it, so the hit-freeze pause can restore that speed afterward.
 */
using UnityEngine;
using System.Collections;
using System;

namespace MultiplayBattle
{
public class AfBattleCharacterAniController : MonoBehaviour
{
    /// <summary>
    /// These are compared against AnimatorStateInfo.tagHash, so states are matched by their tag,
    /// not their name. A state is seen by these checks only if its tag in the controller is exactly
    /// one of these strings.
    /// </summary>
    public static int idleState       = Animator.StringToHash( "Idle" );
    public static int attackState     = Animator.StringToHash( "Attack" );
    public static int skillState      = Animator.StringToHash( "Skill" );
    public static int stepState       = Animator.StringToHash( "Step" );
    public static int rolloverState   = Animator.StringToHash( "Rollover" );
    public static int damageState     = Animator.StringToHash( "Damage" );
    public static int eventSceneState = Animator.StringToHash( "EventScene" );
    public static int runState        = Animator.StringToHash( "Run" );
    public static int turnState       = Animator.StringToHash( "Turn" );
    public static int dieState        = Animator.StringToHash( "Die" );
    public static int feverStartState = Animator.StringToHash( "FeverStart" );
    public static int feverState      = Animator.StringToHash( "Fever" );
    public static int stunState       = Animator.StringToHash( "Stun" );

    #region Event Delegates
    /// <summary>
    /// The update loop raises these every frame that the animator is outside a transition in a
    /// state with the matching tag. Handlers therefore run repeatedly while the state lasts, not
    /// once on entry.
    /// </summary>
    public event Action onIdleEvents;
    public event Action onAttackEvents;
    public event Action onStepEvents;
    public event Action onRolloverEvents;
    public event Action onDamageEvents;
    public event Action onRunEvents;
    public event Action onTurnEvents;
    /// <summary>
    /// No event exists for the FeverStart, Die, EventScene or Stun tags; the loop ignores those
    /// states.
    /// </summary>
    public event Action onFeverEvents;
    #endregion

    private AfBattleMainData _battleData;
    private AfBattleCharacterData _data;
    private GameObject _model;

    private Animator _animator;
    public Animator animator { get { return _animator; } }

    /// <summary>
    /// Stored so that OnEnable can restart the same enumerator, which continues the existing loop
    /// instead of creating a new one.
    /// </summary>
    private IEnumerator _updateCoroutine;
    /// <summary>
    /// Set on the first frame a layer 0 transition is seen and cleared on the first frame after it
    /// ends. That falling edge is what triggers the parameter reset in the loop.
    /// </summary>
    private bool _hasTransit;
    /// <summary>
    /// The speed restored when HitFreezing ends its pause. Every method here that sets speed also
    /// writes this field, except HitFreezing itself.
    /// </summary>
    private float _savedAniSpeed = 1.0f;

    /// <summary>
    /// While true, the loop only waits each frame, so no post-transition resets happen and no state
    /// events fire.
    /// </summary>
    public bool skipUpdate;

    /// <summary>
    /// The order is required: the controller must be assigned before parameters are set and before
    /// the emitter copies runtimeAnimatorController. The loop starts last, so it never reads a null
    /// _animator. The character data and model controller components must be on this same
    /// GameObject.
    /// </summary>
    public IEnumerator Setup()
    {
        _battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
        _data = gameObject.GetComponent<AfBattleCharacterData>();
        _model = gameObject.GetComponent<AfBattleCharacterModelController>().modelObject;

        // The bundle path comes from eventFilemame, and that same name is reused below as the
        // asset name for the event data. The controller asset is named by controllerFilename
        // inside the same bundle.
        var aniPath = string.Format("EventData/{0}", _data.status.eventFilemame);
        yield return StartCoroutine( MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Load(aniPath) );
        var assetBundle = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.GetAssetBundle( aniPath );
        var request = assetBundle.LoadAsync( _data.status.controllerFilename, typeof(RuntimeAnimatorController) );
        yield return request;
        _animator = _model.GetComponent<Animator>();
        _animator.runtimeAnimatorController = request.asset as RuntimeAnimatorController;
        // -1 is the neutral actionState, the same value the loop restores after each finished
        // transition.
        _animator.SetInteger("actionState", -1);
        _animator.SetBool("isAttack", false);
        // Only player characters are given isRolloverAttack; monsters never have it written.
        if (_data.status.type == CharacterType.Player)
        {
            _animator.SetBool("isRolloverAttack", false);
        }

        request = assetBundle.LoadAsync( _data.status.eventFilemame, typeof(MecanimEventData) );
        yield return request;
        // The emitter is added to the model, not to this object, and receives the animator, its
        // controller and the loaded event data.
        var mee = _model.AddComponent<MecanimEventEmitterWithData>();
        mee.animator = _animator;
        mee.animatorController = _animator.runtimeAnimatorController;
        mee.data = request.asset as MecanimEventData;

        _updateCoroutine = UpdateAnimator();
        StartCoroutine(_updateCoroutine);
    }

    /// <summary>
    /// Before Setup has run, _updateCoroutine is null, so enabling the component starts nothing.
    /// </summary>
    void OnEnable()
    {
        if (_updateCoroutine != null)
        {
            StartCoroutine(_updateCoroutine);
        }
    }

    private IEnumerator UpdateAnimator()
    {
        // The loop never exits by itself; it ends only when coroutines on this component are
        // stopped.
        while (true)
        {
            if (skipUpdate)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            // The state is read before the transition check, so after a transition ends this is
            // the state the transition landed in.
            var currState = _animator.GetCurrentAnimatorStateInfo(0);

            if (_animator.IsInTransition(0))
            {
                if (!_hasTransit)
                {
                    // 트랜지션 시작.
                    _hasTransit = true;
                }
            }
            else
            {
                // Runs once, on the first frame after a transition ends. A stunned character that
                // did not land in a Stun-tagged state is sent back toward stun with direction
                // OnlyEnd. Otherwise actionState, eventState and isAttack are cleared, so the next
                // action needs a fresh request.
                if (_hasTransit)
                {
                    // 기본적으로 트랜지션이 끝났을 때는 actionState, eventState를 리셋해준다.
                    if (_data.isStun && currState.tagHash != stunState)
                    {
                        _animator.SetInteger("actionState", (int)ActionStateType.Stun);
                        _animator.SetInteger("direction", (int)AnimationDirection.OnlyEnd);
                    }
                    else
                    {
                        _animator.SetInteger("actionState", -1);
                        _animator.SetInteger("eventState", -1);
                        _animator.SetBool("isAttack", false);
                    }
                    _hasTransit = false;
                }

                // 트랜지션이 끝난 상태 중, 특정 상태일 때 체크 작업을 한다.

                if (!_animator.IsInTransition(0))
                {
                    if (currState.tagHash == idleState)
                    {
                        if (onIdleEvents != null)
                        {
                            onIdleEvents();
                        }
                    }
                    else if (currState.tagHash == attackState || currState.tagHash == skillState)
                    {
                        if (onAttackEvents != null)
                        {
                            onAttackEvents();
                        }
                    }
                    else if (currState.tagHash == stepState)
                    {
                        if (onStepEvents != null)
                        {
                            onStepEvents();
                        }
                    }
                    else if (currState.tagHash == rolloverState)
                    {
                        if (onRolloverEvents != null)
                        {
                            onRolloverEvents();
                        }
                    }
                    else if (currState.tagHash == damageState)
                    {
                        if (onDamageEvents != null)
                        {
                            onDamageEvents();
                        }
                    }
                    else if (currState.tagHash == runState)
                    {
                        if (onRunEvents != null)
                        {
                            onRunEvents();
                        }
                    }
                    else if (currState.tagHash == turnState)
                    {
                        if (onTurnEvents != null)
                        {
                            onTurnEvents();
                        }
                    }
                    else if (currState.tagHash == feverState)
                    {
                        if (onFeverEvents != null)
                        {
                            onFeverEvents();
                        }
                    }
                }
            }

            // Waiting for end of frame makes each pass run after that frame's rendering, once per
            // frame.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Like the other speed setters, this also stores the value so that a later hit freeze returns
    /// to it.
    /// </summary>
    public void ResetAniSpeed()
    {
        _savedAniSpeed = _animator.speed = 1.0f;
    }

    public void SetAniSpeed(float speed)
    {
        _savedAniSpeed = _animator.speed = speed;
    }

    public void SetMovingAniSpeed(float multiply)
    {
        // The character's movingAniSpeed is scaled by the multiplier; for example, 1.2 with
        // multiply 0.5 gives a speed of 0.6.
        _savedAniSpeed = _animator.speed = _data.status.movingAniSpeed * multiply;
    }

    // 스테이트 전이에 대한건 MecanimEventEmitter에서 처리함. 여기선 다른 스테이트는 전부 강제 전이함.
    public bool IdleAni()
    {
        // Returns false and changes nothing when a dead character is in Die, a living one is in
        // EventScene.WinPose, or a Skill state is next. Otherwise it acts unless Idle is already
        // current or next, or an Attack is queued in actionState. From a Turn state it crossfades
        // to Idle over 0.25 seconds; from any other state it requests Idle through actionState.
        // Speed is reset to 1 in every case that returns true.
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);

        if ((!_data.isAlive && currState.tagHash == dieState) ||
           (_data.isAlive && currState.IsName("EventScene.WinPose")))
        {
            return false;
        }

        if (nextState.tagHash == skillState)
        {
            return false;
        }

        if (currState.tagHash != idleState && nextState.tagHash != idleState && 
            _animator.GetInteger("actionState") != (int)ActionStateType.Attack)
        {
            if (currState.tagHash == turnState)
            {
                _animator.CrossFade("Idle", 0.25f);
            }
            else
            {
                _animator.SetInteger("actionState", (int)ActionStateType.Idle);
            }
        }
        _savedAniSpeed = _animator.speed = 1.0f; // 항상 배속 리셋.
        return true;
    }

    public void ForceIdleAni(float fade = 0.0f)
    {
        // Only the Die and WinPose cases block this method. Otherwise it jumps straight to Idle,
        // crossfading when fade is above 0 and playing instantly when fade is 0 or negative.
        var currState = _animator.GetCurrentAnimatorStateInfo(0);

        if ((!_data.isAlive && currState.tagHash == dieState) ||
           (_data.isAlive && currState.IsName("EventScene.WinPose")))
        {
            return;
        }

        _animator.SetInteger("actionState", (int)ActionStateType.Idle);
        if (fade > 0.0f)
        {
            _animator.CrossFade("Idle", fade);
        }
        else
        {
            _animator.Play("Idle");
        }
        _savedAniSpeed = _animator.speed = 1.0f; // 항상 배속 리셋.
    }

    public void RunAni()
    {
        // Nothing happens during a battle-wide skill event, or when Run is already current or
        // next, so repeated calls do not restart the 0.05 second crossfade.
        if (_battleData.doingSkillEvent)
        {
            return;
        }

        if (IsRunState() || IsNextRunState())
        {
            return;
        }

        _animator.SetInteger("actionState", (int)ActionStateType.Run);
        _animator.CrossFade(runState, 0.05f);
    }

    public void TurnAni(AnimationDirection direction)
    {
        // This only sets parameters; the controller's transitions choose the turn clip from
        // direction.
        _animator.SetInteger("actionState", (int)ActionStateType.Turn);
        _animator.SetInteger("direction", (int)direction);
    }

    public void LeftSideStepAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.Step);
        // The left step uses direction 2, and RightSideStepAni uses 3.
        _animator.SetInteger("direction", 2);
    }

    public void RightSideStepAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.Step);
        _animator.SetInteger("direction", 3);
    }

    public IEnumerator AppearanceEventAni()
    {
        // Both appearance entry points request Event/Appearance, then wait in DoAppearanceAni
        // until the EventScene tag is current. AwakenEventAni also raises doingAwakenEvent, which
        // DoAppearanceAni clears on exit.
        _savedAniSpeed = _animator.speed = 1.0f;
        _animator.SetInteger("actionState", (int)ActionStateType.Event);
        _animator.SetInteger("eventState", (int)EventStateType.Appearance);
        yield return StartCoroutine(DoAppearanceAni());
    }

	public IEnumerator AwakenEventAni()
	{
		_data.doingAwakenEvent = true;
		_savedAniSpeed = _animator.speed = 1.0f;
		_animator.SetInteger("actionState", (int)ActionStateType.Event);
		_animator.SetInteger("eventState", (int)EventStateType.Appearance);
        yield return StartCoroutine(DoAppearanceAni());
	}

    /// <summary>
    /// Waits one frame before each check. It reissues the Event/Appearance request whenever
    /// EventScene is neither current nor next, so a reset by the update loop after a transition
    /// cannot drop the request. doingAwakenEvent is cleared on exit even when AppearanceEventAni
    /// started the wait.
    /// </summary>
    private IEnumerator DoAppearanceAni()
    {
        AnimatorStateInfo currState;
        do
        {
            yield return new WaitForEndOfFrame();
            currState = _animator.GetCurrentAnimatorStateInfo(0);
            var nextState = _animator.GetNextAnimatorStateInfo(0);
            if (currState.tagHash != eventSceneState && nextState.tagHash != eventSceneState)
            {
                _animator.SetInteger("actionState", (int)ActionStateType.Event);
                _animator.SetInteger("eventState", (int)EventStateType.Appearance);
            }
        } while (currState.tagHash != eventSceneState);

        _data.doingAwakenEvent = false;
    }

    public void AttackAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.Attack);
        _animator.SetBool("isAttack", true);
        
        if (_data.status.type == CharacterType.Player)
        {
            // Players also get attackType 1 or 2, because Random.Range with int arguments excludes
            // the upper bound 3.
            _animator.SetInteger("attackType", UnityEngine.Random.Range(1, 3));
        }
    }

    public void AttackDrawAni()
    {
        // Reuses the Stun action, with direction 0 and distance 0.
        _animator.SetInteger("actionState", (int)ActionStateType.Stun);
        _animator.SetInteger("direction", 0);
        _animator.SetFloat("distance", 0.0f);
    }

    public void HitFreeze()
    {
        StopCoroutine(HitFreezing());
        // The freeze starts only when speed is at least 1. A slowed animator (for example 0.6) is
        // not frozen, and one already frozen at 0 is not frozen again.
        if (_animator.speed >= 1.0f)
        {
            StartCoroutine(HitFreezing());
        }
    }

    /// <summary>
    /// Holds speed at 0 for 0.2 seconds of scaled time, then restores _savedAniSpeed. That value
    /// includes any speed set meanwhile through the setters above.
    /// </summary>
    private IEnumerator HitFreezing()
    {
        _animator.speed = 0.0f;
        yield return new WaitForSeconds(0.2f);
        _animator.speed = _savedAniSpeed;
    }

    public IEnumerator SkillAni(int id)
    {
        // Forces Idle, waits one frame, then each frame requests Skill with skillIndex id + 1 (id
        // 0 sends 1). This continues until the Skill tag is current or the scene leaves battle.
        ForceIdleAni(0.0f);

        yield return null;
        while (AfSceneStateManager.SceneState == eSceneState.eSS_Battle)
        {
            var currState = _animator.GetCurrentAnimatorStateInfo(0);
            var nextState = _animator.GetNextAnimatorStateInfo(0);
            if (currState.tagHash == skillState) // 스킬에 진입하면 끝.
            {
                break;
            }
            else if (nextState.tagHash != skillState)
            {
                _animator.SetInteger("actionState", (int)ActionStateType.Skill);
                _animator.SetInteger("skillIndex", id + 1);
            }

            // 몬스터는 다른 스킬 재생중일 때 나가리.
            if (_data.status.type == CharacterType.Monster)
            {
                // A monster abandons its request and returns to Idle whenever the battle data
                // shows a skill or fever event running.
                if (_battleData.doingSkillEvent || _battleData.doingFeverEvent)
                {
                    ForceIdleAni(0.0f);
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator FeverStartAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.FeverStart);
        yield return StartCoroutine(DoFeverStartAni());
    }

    private IEnumerator DoFeverStartAni()
    {
        // Once FeverStart is current, actionState is switched to Run so the following transition
        // goes there. The loop ends on the first frame FeverStart is no longer current. Until it
        // starts, the request is reissued whenever FeverStart is neither current nor next.
        var started = false;

        while (true)
        {
            var currState = _animator.GetCurrentAnimatorStateInfo(0);
            var nextState = _animator.GetNextAnimatorStateInfo(0);
            if (currState.tagHash == feverStartState)
            {                
                _animator.SetInteger("actionState", (int)ActionStateType.Run);
                started = true;
            }
            else if (started)
            {
                break;
            }
            else if (currState.tagHash != feverStartState && nextState.tagHash != feverStartState)
            {
                _animator.SetInteger("actionState", (int)ActionStateType.FeverStart);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator FeverAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.Fever);
        yield return StartCoroutine(WaitForFeverAni());
    }

    private IEnumerator WaitForFeverAni()
    {
        // Follows the same started/left pattern as the fever-start wait. It also ends when
        // doingFeverEvent turns false or the scene leaves battle, and it waits one frame before
        // its first check.
        var started = false;
        while (_battleData.doingFeverEvent && AfSceneStateManager.SceneState == eSceneState.eSS_Battle)
        {
            yield return new WaitForEndOfFrame();
            var currState = _animator.GetCurrentAnimatorStateInfo(0);
            var nextState = _animator.GetNextAnimatorStateInfo(0);
            if (currState.tagHash == feverState)
            {
                started = true;
            }
            else if (started)
            {
                break;
            }
            else if (currState.tagHash != feverState && nextState.tagHash != feverState)
            {
                _animator.SetInteger("actionState", (int)ActionStateType.Fever);
            }
        }
    }

    public void DamageAni()
    {
        // Resets speed and crossfades over 0.25 seconds directly to a Damage state, bypassing
        // actionState. The state path differs by character type; other types get no crossfade.
        _savedAniSpeed = _animator.speed = 1.0f;

        if (_data.status.type == CharacterType.Player)
        {
            _animator.CrossFade("Base Layer.Damage", 0.25f);
        }
        else if (_data.status.type == CharacterType.Monster)
        {
            _animator.CrossFade("Damage.Front", 0.25f);
        }
    }

    public void PushAni()
    {
        // Same crossfade as DamageAni, but the animation speed is left as it is.
        if (_data.status.type == CharacterType.Player)
        {
            _animator.CrossFade("Base Layer.Damage", 0.25f);
        }
        else if (_data.status.type == CharacterType.Monster)
        {
            _animator.CrossFade("Damage.Front", 0.25f);
        }
    }

    public void DodgeAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.Step);
        // dodgeSuccess is a trigger, so it stays set until a transition consumes it.
        _animator.SetTrigger("dodgeSuccess");
    }

    public void StunAni()
    {
        _animator.SetInteger("actionState", (int)ActionStateType.Stun);
        _animator.SetInteger("direction", (int)AnimationDirection.OnlyEnd);
    }

    public void DieAni()
    {
        _savedAniSpeed = _animator.speed = 1.0f;
        
        _animator.SetInteger("actionState", (int)ActionStateType.Die);
        // Die plays immediately. For players, any pending revival trigger is cleared so a revival
        // set earlier is not carried into the new death. DoDieAni then keeps requesting Die.
        _animator.Play("Base Layer.Die");
        if (_data.status.type == CharacterType.Player)
        {
            _animator.ResetTrigger("revival");
        }
        StartCoroutine(DoDieAni());
    }

    private IEnumerator DoDieAni()
    {
        // Each frame it reissues the Die request while neither the current nor the next state is
        // Die. The loop ends once Die is current or the character is alive again.
        AnimatorStateInfo currState;
        do
        {
            yield return new WaitForEndOfFrame();
            currState = _animator.GetCurrentAnimatorStateInfo(0);
            var nextState = _animator.GetNextAnimatorStateInfo(0);
            if (currState.tagHash != dieState && nextState.tagHash != dieState)
            {
                _animator.SetInteger("actionState", (int)ActionStateType.Die);
            }
        } while (currState.tagHash != dieState && !_data.isAlive);
    }

    public void WinAni()
    {
        _savedAniSpeed = _animator.speed = 1.0f;
        // Win is requested through parameters. While alive, IdleAni and ForceIdleAni then refuse
        // to leave EventScene.WinPose.
        _animator.SetInteger("actionState", (int)ActionStateType.Event);
        _animator.SetInteger("eventState", (int)EventStateType.Win);
    }

    public void RevivalAni()
    {
        _savedAniSpeed = _animator.speed = 1.0f;
        // Revival is a trigger; DieAni clears it for players.
        _animator.SetTrigger("revival");
    }

    public bool IsIdleState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        // True only when Idle is current and there is no transition target, which shows as a next
        // tagHash of 0.
        return currState.tagHash == idleState && nextState.tagHash == 0;
    }

    public bool IsStepState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        if (currState.tagHash == stepState)
        {
            // True during the first 90% of a Step state's first pass; normalizedTime 0.95, or any
            // later loop above 1, returns false.
            return currState.normalizedTime <= 0.9f;
        }
        return false;
    }

    public bool IsRunState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        return currState.tagHash == runState;
    }

    public bool IsNextRunState()
    {
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return nextState.tagHash == runState;
    }

    public bool CanMoveAnimation()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        // Movement is allowed only in Idle or Rollover states and in the two named step end
        // states.
        return (currState.tagHash == idleState) || (currState.tagHash == rolloverState) ||
            (currState.IsName("Step.LeftEnd")) || (currState.IsName("Step.RightEnd"));
    }

    public bool IsAttackState()
    {
        // The non-Current checks also count the transition target, so they turn true as soon as a
        // transition toward the tag begins.
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return (currState.tagHash == attackState) || (nextState.tagHash == attackState);
    }

    public bool IsCurrentAttackState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        return currState.tagHash == attackState;
    }

    public bool IsNextAttackState()
    {
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return nextState.tagHash == attackState;
    }

    public bool CanAttackAnimation()
    {
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        // Attacks are refused during any layer 0 transition, or when a Damage state is next.
        if (_animator.IsInTransition(0) || nextState.tagHash == damageState)
        {
            return false;
        }
        return true;
    }

    public bool IsSkillState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return (currState.tagHash == skillState) || (nextState.tagHash == skillState);
    }

    public bool IsCurrentSkillState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        return currState.tagHash == skillState;
    }

    public bool IsDamageState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return (currState.tagHash == damageState) || (nextState.tagHash == damageState);
    }

    public bool IsDieState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return (currState.tagHash == dieState) || (nextState.tagHash == dieState);
    }

    public bool IsCurrentDieState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        return currState.tagHash == dieState;
    }

    public bool IsEventState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return (currState.tagHash == eventSceneState) || (nextState.tagHash == eventSceneState);
    }

    public bool IsCurrentEventState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        return currState.tagHash == eventSceneState;
    }

    public bool IsFeverStartState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        var nextState = _animator.GetNextAnimatorStateInfo(0);
        return (currState.tagHash == feverStartState) || (nextState.tagHash == feverStartState);
    }

    public bool IsFeverAttackState()
    {
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        // Only the current state is checked, for the Fever tag; FeverStart does not count.
        return currState.tagHash == feverState;
    }

    public float GetCurrentStateLength()
    {
        // Returns the duration in seconds that AnimatorStateInfo reports for the current layer 0
        // state.
        var currState = _animator.GetCurrentAnimatorStateInfo(0);
        return currState.length;
    }
}
}
