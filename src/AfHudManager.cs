/*
 * Displays floating combat text (damage, heal, fever, dodge) by pulling pooled prefab instances
 * for each HudType, placing them under this manager and starting their tweens. Start builds one
 * AfObjectPool per shown type. Each pooled object is stamped with its type and this manager, so
 * when its animation ends, AfHudObject.OnComplete calls ShowComplete to return it to the same
 * pool. The Show overloads either project a world Transform through the main camera into the UI
 * camera, or take a position already local to the manager, then optionally add random jitter. If
 * Start has not run yet, every pool lookup fails and Show displays nothing.
 */
using MultiplayBattle;
using UnityEngine;
using System.Collections.Generic;

public class AfHudManager : MonoSingleton<AfHudManager>
{
    /// <summary>
    /// Selects both the pool and the prefab: MakePools loads Hud_ plus the value name for each
    /// type, e.g. Hud_CriticalDamage.
    /// </summary>
    public enum HudType
    {
        NormalDamage,
        AdditionalDamage,    // 증가하는 추가 데미지.
        ReducedDamage,       // 감소하는 추가 데미지.
        CriticalDamage,
        NormalHeal,
        AdditionalHeal,      // (미구현)증가하는 회복.
        ReducedHeal,         // (미구현)감소하는 회복.
        Fever,               // Fever 아이콘 위쪽에 표시
        FeverBonus,          // 피버 보너스 표시
        FeverFly,            // 플레이어 머리위에 표시
        Dodge
    }

    /// <summary>
    /// Camera the HUD is drawn with; GetWorldToScreenPoint maps viewport coordinates back to world
    /// space through it.
    /// </summary>
    public Camera uiCamera;
    /// <summary>
    /// Camera that sees the battle targets; their world positions are projected through it to
    /// viewport coordinates.
    /// </summary>
    public Camera mainCamera;

    /// <summary>
    /// One pool per HudType, filled in Start. Types without an entry, such as AdditionalHeal and
    /// ReducedHeal, make every Show call do nothing.
    /// </summary>
    private Dictionary<HudType, AfObjectPool> _pools = new Dictionary<HudType, AfObjectPool>();

    /// <summary>
    /// Preload counts set how many instances each pool creates up front, e.g. six for Fever and one
    /// for Dodge.
    /// </summary>
    void Start()
    {
        MakePools(HudType.NormalDamage, 3);
        MakePools(HudType.AdditionalDamage, 3);
        MakePools(HudType.ReducedDamage, 3);
        MakePools(HudType.CriticalDamage, 2);
        MakePools(HudType.NormalHeal, 1);
        MakePools(HudType.Fever, 6);
        MakePools(HudType.FeverBonus, 1);
        MakePools(HudType.FeverFly, 1);
        MakePools(HudType.Dodge, 1);
    }

    /// <summary>
    /// Shows a HUD with no value, such as Dodge, at the target's projected position. Assigning
    /// parent keeps the world scale, so localScale is reset to one afterwards.
    /// </summary>
    public void Show(HudType type, Transform target, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.position = GetWorldToScreenPoint(target.position, randomPos);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.StartAni();
        }
    }

    /// <summary>
    /// Variant for positions already in the manager's local space: it sets localPosition and, when
    /// randomPos is true, adds up to ±20 units of jitter on x and y.
    /// </summary>
    public void Show(HudType type, Vector3 uiPosition, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.localPosition =
                uiPosition + (randomPos ? new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0) : Vector3.zero);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.StartAni();
        }
    }

    /// <summary>
    /// Same as the Transform variant, but it passes value to SetValue before StartAni, so the label
    /// text is in place when the tween begins.
    /// </summary>
    public void Show(HudType type, Transform target, int value, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.position = GetWorldToScreenPoint(target.position, randomPos);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.SetValue(value);
            hudObject.StartAni();
        }
    }

    public void Show(HudType type, Vector3 uiPosition, int value, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.localPosition =
                uiPosition + (randomPos ? new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0) : Vector3.zero);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.SetValue(value);
            hudObject.StartAni();
        }
    }

    /// <summary>
    /// Spawns at the target's projected position and then flies toward uiPosition. The prefab must
    /// carry AfHudOneLabelFlyToUI. targetUIPosition, jittered by up to ±20 when randomPos is true,
    /// is set before StartAni so the flight coroutine reads the intended target.
    /// </summary>
    public void Show(HudType type, Transform target, Vector3 uiPosition, int value, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.position = GetWorldToScreenPoint(target.position, randomPos);
            go.transform.localScale = Vector3.one;
            AfHudOneLabelFlyToUI hudObject = go.GetComponent<AfHudOneLabelFlyToUI>();
            hudObject.SetValue(value);
            hudObject.targetUIPosition = uiPosition + (randomPos ? new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0) : Vector3.zero);
            hudObject.StartAni();
        }
    }

    /// <summary>
    /// Adds a text color, applied after the value; label classes that do not override SetTextColor
    /// ignore it.
    /// </summary>
    public void Show(HudType type, Transform target, int value, Color textColor, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.position = GetWorldToScreenPoint(target.position, randomPos);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.SetValue(value);
            hudObject.SetTextColor(textColor);
            hudObject.StartAni();
        }
    }

    /// <summary>
    /// Two-value variant. How subValue appears depends on the prefab's subclass: AfHudTwoLabel
    /// prints it signed, while the one-label types drop it.
    /// </summary>
    public void Show(HudType type, Transform target, int mainValue, int subValue, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.position = GetWorldToScreenPoint(target.position, randomPos);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.SetValue(mainValue, subValue);
            hudObject.StartAni();
        }
    }

    public void Show(HudType type, Transform target, int mainValue, int subValue, Color textColor, bool randomPos)
    {
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            GameObject go = pool.GetObject();
            go.transform.parent = transform;
            go.transform.position = GetWorldToScreenPoint(target.position, randomPos);
            go.transform.localScale = Vector3.one;
            AfHudObject hudObject = go.GetComponent<AfHudObject>();
            hudObject.SetValue(mainValue, subValue);
            hudObject.SetTextColor(textColor);
            hudObject.StartAni();
        }
    }

    /// <summary>
    /// Reached through AfHudObject.OnComplete. StopAni runs first, so the pose and any coroutine
    /// are reset before the object goes back to its pool; with no pool for the type, the object is
    /// destroyed instead.
    /// </summary>
    public void ShowComplete(HudType type, GameObject go)
    {
        AfHudObject hudObject = go.GetComponent<AfHudObject>();
        hudObject.StopAni();
        AfObjectPool pool = GetPool(type);
        if (pool != null)
        {
            pool.PoolObject(go);
        }
        else
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Projects to viewport space and clamps x to 0.15–0.85 so text near the screen edges stays
    /// visible; e.g. x 0.95 becomes 0.85 and 0.05 becomes 0.15, while y and depth pass through. The
    /// point is then mapped to world space through the UI camera and, when random is true, jittered
    /// by up to ±0.1 units.
    /// </summary>
    private Vector3 GetWorldToScreenPoint(Vector3 pos, bool random)
    {
        Vector3 screenPos = mainCamera.WorldToViewportPoint(pos);
        screenPos.x = screenPos.x > 0.85f ? 0.85f : screenPos.x < 0.15f ? 0.15f : screenPos.x;
        return uiCamera.ViewportToWorldPoint(screenPos) + (random ? new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0) : Vector3.zero);
    }

    /// <summary>
    /// Creates a child holder named after the type, e.g. NormalDamagePool. The onCreateObject
    /// handler is attached before preloading, so preloaded instances also receive their type and
    /// manager. Registering the same type twice makes Dictionary.Add throw.
    /// </summary>
    private void MakePools(HudType type, int preloadCount)
    {
        GameObject go = new GameObject(type.ToString() + "Pool");
        go.transform.parent = transform;
        AfObjectPool pool = go.AddComponent<AfObjectPool>();
        pool.onCreateObject += (hudObject) =>
            {
                AfHudObject hud = hudObject.GetComponent<AfHudObject>();
                hud.type = type;
                hud.manager = this;
            };
        pool.PreloadObject(preloadCount, Resources.Load("Prefabs/UI/UIControls/HUDText/Hud_" + type, typeof(GameObject)) as GameObject);
        _pools.Add(type, pool);
    }

    /// <summary>
    /// Returns null for unregistered types; callers treat null as nothing to show or, in
    /// ShowComplete, as a reason to destroy.
    /// </summary>
    private AfObjectPool GetPool(HudType type)
    {
        AfObjectPool pool;
        if (_pools.TryGetValue(type, out pool))
        {
            return pool;
        }
        return null;
    }
}
