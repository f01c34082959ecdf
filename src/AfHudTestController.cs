/*
 * Drives the HUD from the keypad for testing and routes battle events to AfHudManager.Show calls.
 * Awake caches the combo and fever gauge positions. Start initializes the effect manager and
 * points the spirit effect at the HUD cameras and the fever gauge. Update turns key presses into
 * random damage, heal, dodge, combo and fever events. The Show helpers choose a HudType and an
 * overload from the event data.
 */
using UnityEngine;
using System;

public class AfHudTestController : MonoBehaviour
{
    public Transform _hudTarget;
    public Transform comboUI;
    public Transform feverGagePos;

    /// <summary>
    /// The combo position is kept both local, for the HUD text placed under the manager, and world,
    /// for the spirit shot; ShowComboBonus refreshes both.
    /// </summary>
    private Vector3 _comboHudPos;
    private Vector3 _comboBonusPos;
    private Vector3 _feverHudPos;

    void Awake()
    {
      _comboHudPos = comboUI.localPosition;
      _comboBonusPos = comboUI.position;
      _feverHudPos = feverGagePos.localPosition;
    }

    void Start()
    {
      MultiplayBattle.AfEffectManager effectManager = MonoSingletonPersistent<MultiplayBattle.AfEffectManager>.Instance;
        effectManager.Init();

        MultiplayBattle.AfSpiritEffect soulEffect = MonoSingleton<MultiplayBattle.AfSpiritEffect>.Instance;
        soulEffect.uiCamera = MonoSingleton<AfHudManager>.Instance.uiCamera;
        soulEffect.mainCamera = MonoSingleton<AfHudManager>.Instance.mainCamera;
        soulEffect.target = feverGagePos.gameObject;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            MultiplayBattle.DamageInfo damageInfo = new MultiplayBattle.DamageInfo();
            // The integer Random.Range excludes its upper bound, so damage runs from 1 to 1999.
            damageInfo.totalDamage = UnityEngine.Random.Range(1, 2000);
            damageInfo.subDamage = 0;
            damageInfo.damageType = DamageType.Normal;
            ShowDamage(damageInfo);
        }

        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            MultiplayBattle.DamageInfo damageInfo = new MultiplayBattle.DamageInfo();
            damageInfo.totalDamage = UnityEngine.Random.Range(1, 2000);
            // Ranges over -1000 to 999; a zero roll falls back to plain NormalDamage.
            damageInfo.subDamage = UnityEngine.Random.Range(-1000, 1000);
            damageInfo.damageType = DamageType.Normal;
            ShowDamage(damageInfo);
        }

        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            MultiplayBattle.DamageInfo damageInfo = new MultiplayBattle.DamageInfo();
            damageInfo.totalDamage = UnityEngine.Random.Range(1, 2000);
            damageInfo.subDamage = UnityEngine.Random.Range(-1000, 1000);
            damageInfo.damageType = DamageType.Critical;
            ShowDamage(damageInfo);
        }

        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            ShowHeal(UnityEngine.Random.Range(1, 2000));
        }

        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            // This callback runs when the spirit effect invokes absorbSoul. It plays an effect on
            // the fever gauge and shows a fixed fever value there.
            ShowComboBonus(20, () =>
            {
                MonoSingletonPersistent<MultiplayBattle.AfEffectManager>.Instance.ShowEffect(324, feverGagePos.gameObject);
                var value = 4;
                ShowFever(value, MultiplayBattle.FeverHudPos.FeverHUD, true);
            });
        }

        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
          ShowFever(UnityEngine.Random.Range(1, 100), MultiplayBattle.FeverHudPos.Player, true);
        }

        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
          // Dodge appears without jitter, and the fever gain flies from the target to the gauge.
          ShowDodge();
          ShowFever(UnityEngine.Random.Range(1, 100), MultiplayBattle.FeverHudPos.Player, false);
        }
    }

    /// <summary>
    /// Chooses the HudType from the damage type and the sign of subDamage. Positive gives
    /// AdditionalDamage, negative gives ReducedDamage, and zero gives NormalDamage, in red when
    /// this object is named Player and in white otherwise. Critical uses CriticalDamage; any other
    /// type shows nothing. Only totalDamage is passed, so subDamage sets the style but not the
    /// text.
    /// </summary>
    public void ShowDamage(MultiplayBattle.DamageInfo damage)
    {
        switch (damage.damageType)
        {
            case DamageType.Normal:
            case DamageType.DamageOverTime:
            case DamageType.Skill:
                {
                    if (damage.subDamage > 0)
                    {
                        MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.AdditionalDamage, _hudTarget, damage.totalDamage, true);
                    }
                    else if (damage.subDamage < 0)
                    {
                        MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.ReducedDamage, _hudTarget, damage.totalDamage, true);
                    }
                    else
                    {
                        if (gameObject.name == "Player")
                        {
                            MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.NormalDamage, _hudTarget, damage.totalDamage, Color.red, true);
                        }
                        else
                        {
                            MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.NormalDamage, _hudTarget, damage.totalDamage, Color.white, true);
                        }
                    }
                }
                break;

            case DamageType.Critical:
                {
                    MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.CriticalDamage, _hudTarget, damage.totalDamage, true);
                }
                break;
            default:
                break;
        }
    }

    public void ShowHeal(int heal)
    {
        MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.NormalHeal, _hudTarget, heal, true);
    }

    public void ShowDodge()
    {
      MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.Dodge, _hudTarget, false);
    }

    /// <summary>
    /// Reads the combo UI position at call time, so the bonus appears where the combo UI currently
    /// sits. The text uses the local position and the spirit shot starts from the world position.
    /// </summary>
    public void ShowComboBonus(int value, Action absorbSoul)
    {
      _comboHudPos = comboUI.localPosition;
      _comboBonusPos = comboUI.position;

      MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.FeverBonus, _comboHudPos, false);
      MonoSingleton<MultiplayBattle.AfSpiritEffect>.Instance.ShootSpiritFromUIPoint(_comboBonusPos, 5, absorbSoul);
    }

    /// <summary>
    /// Rounds fever to an integer, e.g. 3.4 to 3. FeverHUD shows the value at the gauge; Player
    /// spawns FeverFly at the target and sends it toward the gauge's local position; any other
    /// FeverHudPos shows nothing.
    /// </summary>
    public void ShowFever(float fever, MultiplayBattle.FeverHudPos hudPos, bool randomPos)
    {
      switch (hudPos)
      {
          case MultiplayBattle.FeverHudPos.FeverHUD:
              MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.Fever, _feverHudPos, Mathf.RoundToInt(fever), randomPos);
              break;
          case MultiplayBattle.FeverHudPos.Player:
              MonoSingleton<AfHudManager>.Instance.Show(AfHudManager.HudType.FeverFly, _hudTarget, _feverHudPos, Mathf.RoundToInt(fever), randomPos);
              break;
      }
    }
}
