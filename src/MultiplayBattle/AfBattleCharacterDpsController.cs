/*
 * Measures damage per second over active time and compares it with a baseline set by Setup. Time
 * advances only while pause is false, AddDamage accumulates damage, and Reset clears both totals.
 * Both balance methods return base divided by current, clamped to [0.125, 8] or [0.5, 2]. They
 * return 1 when either value is near zero.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace MultiplayBattle {
public class AfBattleCharacterDpsController : MonoBehaviour {
	ObscuredFloat _base = 0.0f;
	ObscuredFloat _current = 0.0f;
	ObscuredInt _damage = 0;
	ObscuredFloat _time = 0.0f;

	public bool pause = true;

	public float baseDPS {
		get { return _base; }
	}

	public float currentDPS {
		get { return _current; }
	}
	
	public void Setup(float baseDps) {
		_base = baseDps;
	}

	void Update() {
		if(pause == false) {
			_time = _time + Time.deltaTime;
		} 

		// Recomputed every frame even while paused; with _time at 0 the current DPS is held at 0.
		_current = ((float)_time > 0.0f) ? (int)_damage / (float)_time : 0.0f;
	}

	public void Reset() {
		_damage = 0;
		_time = 0.0f;
	}

	public void AddDamage(int damage) {
		_damage = _damage + damage;
	}

	public float GetDPSBalance() {
		if(Mathf.Abs(_base) <= System.Single.Epsilon) {
			return 1.0f;
		}

		if(Mathf.Abs(_current) <= System.Single.Epsilon) {
			return 1.0f;
		}

		// For example, base 100 with current 400 gives 0.25, and current 10 gives 10, which is
		// clamped to 8.
		float value = _base / _current;
		if(value > 8.0f) {
			value = 8.0f;
		} else if(value < 0.125f) {
			value = 0.125f;
		}
		
		return value;
	}

	public float GetDPSBalanceHalfLimit() {
		if(Mathf.Abs(_base) <= System.Single.Epsilon) {
			return 1.0f;
		}

		if(Mathf.Abs(_current) <= System.Single.Epsilon) {
			return 1.0f;
		}

		float value = _base / _current;
		if(value > 2.0f) {
			value = 2.0f;
		} else if(value < 0.5f) {
			value = 0.5f;
		}
		
		return value;
	}
}
}
