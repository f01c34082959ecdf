/*
 * Counts a battle timer down from the value given to Setup. While pause is false, a coroutine
 * subtracts frame time at the end of each frame and reports the remaining time through
 * onUpdateTime. At zero it clamps the time to 0 and raises onTimeOver, while StopTime cancels the
 * countdown and raises onStopTime instead.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	/// <summary>
	///  타임 관련 컨트롤러
	/// </summary>
	public class AfBattleTimeController : MonoBehaviour 
	{
		public event System.Action<float>	onUpdateTime;
		public event System.Action			onStopTime;
		public event System.Action			onTimeOver;
		
		private float _time;
		private float _currentTime;
		
		public float current
		{
			get{ return _currentTime; }
		}

		public bool pause;

		public void Setup(float time)
		{
			// _time keeps the starting value as GetRatio's denominator.
			_time = _currentTime = time;
		}
		
		public void StartTime()
		{
			// Stopping first keeps a repeated StartTime from running two countdowns.
			StopAllCoroutines();
			StartCoroutine(UpdateTime());
		}
		
		public void StopTime()
		{
			StopAllCoroutines();
			if(onStopTime != null)
				onStopTime();
		}
		
		private IEnumerator UpdateTime()
		{
			// If time is already 0, TimeOver fires at once.
			while(_currentTime > 0.0f)
			{
				yield return new WaitForEndOfFrame();

				if (pause == false)
				{
					// The last step can go below zero, and onUpdateTime reports that value before
					// TimeOver resets it to 0.
					_currentTime -= Time.deltaTime;
					if(onUpdateTime != null)
						onUpdateTime(_currentTime);
				}
			}
			TimeOver();
		}
		
		private void TimeOver()
		{
			_currentTime = 0.0f;
			if(onTimeOver != null)
				onTimeOver();
		}
		
		public float GetRatio()
		{
			// For example, Setup(60) with 15 seconds left gives 0.25.
			return _currentTime / _time;
		}

		public bool IsTimeOver()
		{
			return _currentTime <= 0.0f;
		}
	}
}
