/*
 * Monster AI controller that never starts the base class's polling coroutine. After Play's 0.5 s
 * idle, it changes state only through OnChangeState, which applies a given state, duration and
 * data directly.
 */
namespace MultiplayBattle
{
	public class AfBattleMultiplayMonsterAIController : AfBattleCharacterAIController
	{
	    public override void Play()
	    {
	        if (_isPlaying)
	            return;
	        _isPlaying = true;
	        StopCoroutine("DelayPlay");
	        if (ChangingState(AIState.AfAIIdle))
	        {
	            _behaviour.duration = 0.5f;
	        }
	    }
	    
	    public void OnChangeState(short aiState, float duration, float data)
	    {
	        if(ChangingState((AIState)aiState))
	        {
	            _behaviour.duration = duration;
	            _behaviour.data = data;
	        }
	    }
	}
}
