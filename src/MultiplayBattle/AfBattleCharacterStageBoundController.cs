/*
 * Keeps a character inside the circular stage. The radius is read from the stage object's sphere
 * collider. While enabled, Update clamps the character's position every frame, and any clamp shows
 * the boundary effect for two seconds.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
public class AfBattleCharacterStageBoundController : MonoBehaviour
{
    /// <summary>
    /// Starts disabled; SetActive turns clamping on.
    /// </summary>
    bool _isEnabled = false;

    float _colliderRadius = 100;
    float _colliderSqrRadius = 10000;
    GameObject _boundEffect;
    Transform _moveTransform;

    void Awake()
    {
        AfBattleResourceData resourceData = MonoSingleton <AfBattleManager>.Instance.GetData <AfBattleResourceData>();
        SphereCollider sphereCollider = resourceData.stageObject.GetComponent <SphereCollider>();
        // Scales the radius by the x scale only; radius 5 at scale 20 gives 100 and a squared
        // radius of 10000.
        _colliderRadius = sphereCollider.radius * sphereCollider.gameObject.transform.localScale.x;
        _colliderSqrRadius = _colliderRadius * _colliderRadius;
        _boundEffect = resourceData.boundEffect;
    }

    void Start()
    {
        _moveTransform = gameObject.GetComponent <AfBattleCharacterMoveController>().moveTransform;
    }

    public void SetActive(bool enabled)
    {
        // Turning it off also hides the boundary effect at once.
        _isEnabled = enabled;
        if (!_isEnabled)
            HideBound();
    }

    void Update()
    {
        if (!_isEnabled)
            return;
        _moveTransform.position = ClosestPointOnStage(_moveTransform.position);
    }

    /// <summary>
    /// Compares squared lengths to avoid a square root. Distance is measured from the world origin
    /// and includes y.
    /// </summary>
    public Vector3 ClosestPointOnStage(Vector3 pos)
    {
        Vector3 closestPos = pos;
        if (pos.sqrMagnitude > _colliderSqrRadius && _isEnabled)
        {
            // Scales the point back onto the circle's edge: (300, 0, 400) with radius 100 becomes
            // (60, 0, 80).
            closestPos = pos.normalized * _colliderRadius;
            // Restarting the coroutine by name resets the two-second timer, so the effect stays
            // visible while the character keeps pushing outward.
            StopCoroutine("ShowBounds");
            StartCoroutine("ShowBounds");
        }
        return closestPos;
    }

    IEnumerator ShowBounds()
    {
        if (_boundEffect != null)
        {
            _boundEffect.SetActive(true);
            yield return new WaitForSeconds(2.0f);
            _boundEffect.SetActive(false);
        }
    }

    void HideBound()
    {
        StopCoroutine("ShowBounds");
        if (_boundEffect != null)
            _boundEffect.SetActive(false);
    }
}
}
