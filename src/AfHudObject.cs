/*
 * Base for pooled HUD text objects. It caches the first child's local pose in Awake, replays every
 * child UITweener on StartAni and restores that pose on StopAni, so reused instances start from
 * the prefab layout. Subclasses decide how values and colors reach their labels, and OnComplete
 * hands the object back to its manager.
 */
using UnityEngine;

public abstract class AfHudObject : MonoBehaviour
{
    /// <summary>
    /// Pose captured once in Awake; tweens move the child, and ResetTransform writes these values
    /// back.
    /// </summary>
    protected Vector3 _cachedPosition;
    protected Quaternion _cachedRotation;
    protected Vector3 _cachedScale;

    /// <summary>
    /// Set by the pool's create callback in AfHudManager.MakePools; OnComplete needs both to find
    /// the right pool.
    /// </summary>
    public AfHudManager.HudType type;
    public AfHudManager manager;

    void Awake()
    {
        Transform obj = transform.GetChild(0);
        if (obj != null)
        {
            _cachedPosition = obj.localPosition;
            _cachedRotation = obj.localRotation;
            _cachedScale = obj.localScale;
        }
        else
        {
            _cachedPosition = transform.localPosition;
            _cachedRotation = transform.localRotation;
            _cachedScale = transform.localScale;
        }
    }

    public virtual void StartAni()
    {
        // Covers this object and all of its children; each tweener is rewound and played forward,
        // so a reused instance animates from the start.
        UITweener[] tweenArray = gameObject.GetComponentsInChildren<UITweener>();

        foreach (UITweener tween in tweenArray)
        {
            tween.Reset();
            tween.Play(true);
        }
    }

    public virtual void StopAni()
    {
        ResetTransform();
    }

    protected void ResetTransform()
    {
        Transform obj = transform.GetChild(0);
        if (obj != null)
        {
            obj.localPosition = _cachedPosition;
            obj.localRotation = _cachedRotation;
            obj.localScale = _cachedScale;
        }
        else
        {
            transform.localPosition = _cachedPosition;
            transform.localRotation = _cachedRotation;
            transform.localScale = _cachedScale;
        }
    }

    public abstract void SetValue(int value);
    public abstract void SetValue(int mainValue, int subValue);

    /// <summary>
    /// Empty by default, so color requests do nothing unless a subclass overrides this.
    /// </summary>
    public virtual void SetTextColor(Color color)
    {
    }

    public void OnComplete()
    {
        manager.ShowComplete(type, gameObject);
    }
}
