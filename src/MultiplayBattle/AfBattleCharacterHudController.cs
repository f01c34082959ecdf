/*
 * Shows floating HUD feedback for a character: damage, heal, dodge, fever and combo-bonus popups,
 * plus spirit particles. Awake anchors popups to the "Dummy_Hit" child of the model and caches
 * positions from the battle UI manager. The model and the UI must therefore exist before this
 * component wakes.
 */
using UnityEngine;

namespace MultiplayBattle
{
public class AfBattleCharacterHudController : MonoBehaviour
{
	Transform _hudTarget;

	Vector3		_comboHudPos;
	Vector3		_comboBonusPos;

	Vector3		_feverHudPos;

	void Awake() {
        AfBattleCharacterModelController modelController = gameObject.GetComponent<AfBattleCharacterModelController>();
        _hudTarget = AfUtility.RecursiveFindChild(modelController.modelObject.transform, "Dummy_Hit");

		Transform comboHudTarget = MonoSingleton<AfBattleUIManager>.Instance.combo.feverPos;
		_comboHudPos = comboHudTarget.localPosition;
		// The combo popup uses the local position, and the spirit particles start from the world
		// position.
		_comboBonusPos = comboHudTarget.position;

		Transform feverHudTarget = MonoSingleton<AfBattleUIManager>.Instance.playerStatus.ProgressBar_Fever.transform;
		_feverHudPos = feverHudTarget.localPosition;
	}

	public void ShowDamage(DamageInfo damage) {
		switch(damage.damageType) {
		case DamageType.Normal:
		case DamageType.DamageOverTime:
		case DamageType.Skill:
			// The sign of subDamage picks the popup type: positive is additional, negative (for
			// example -30 after defense) is reduced, and zero is normal. Normal damage is red on
			// the object named "Player" and white elsewhere. Damage types not listed here show
			// nothing.
			if(damage.subDamage > 0) {
				MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.AdditionalDamage, _hudTarget, damage.totalDamage, true);
			} else if(damage.subDamage < 0) {
				MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.ReducedDamage, _hudTarget, damage.totalDamage, true);
			} else {
				if (gameObject.name == "Player")
					MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.NormalDamage, _hudTarget, damage.totalDamage, Color.red, true);
				else
					MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.NormalDamage, _hudTarget, damage.totalDamage, Color.white, true);
			}
			break;
		case DamageType.Critical:
			MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.CriticalDamage, _hudTarget, damage.totalDamage, true);
			break;
		}
	}

	public void ShowHeal(int heal) {
		MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.NormalHeal , _hudTarget, heal, true);
	}

	public void ShowDodge() {
		MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.Dodge , _hudTarget, false);
	}

	public void ShowComboBonus(int value, System.Action absorbSoul) {		
		MonoSingleton<AfHudManager>.Instance.Show (AfHudManager.HudType.FeverBonus, _comboHudPos, false);
		MonoSingleton<AfSpiritEffect>.Instance.ShootSpiritFromUIPoint(_comboBonusPos, 5, absorbSoul);
	}

	/// <summary>
	/// FeverHUD shows the value at the fever bar. Player makes the value fly from the hit anchor to
	/// the bar. Fever is rounded, so 14.6 shows as 15.
	/// </summary>
	public void ShowFever(float fever, FeverHudPos hudPos, bool randomPos) {
		switch(hudPos) {
		case FeverHudPos.FeverHUD:
			MonoSingleton<AfHudManager>.Instance.Show (AfHudManager.HudType.Fever, _feverHudPos, Mathf.RoundToInt(fever), true);
			break;
		case FeverHudPos.Player:
			MonoSingleton<AfHudManager>.Instance.Show (AfHudManager.HudType.FeverFly, _hudTarget, _feverHudPos , Mathf.RoundToInt(fever), true);
			break;
		}
	}

	public void CreateSoul(System.Action absorbSoul) {
		MonoSingleton<AfSpiritEffect>.Instance.ShootSpiritFromWorldPoint(_hudTarget.position, 6, absorbSoul);
	}
}
}
