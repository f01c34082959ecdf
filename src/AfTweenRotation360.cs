/*
 * An NGUI rotation tween that applies the slerped euler angles directly, without AfTweenRotation's
 * 30-degree snapping.
 */
using UnityEngine;

using Jboy;

[AddComponentMenu("NGUI/Tween/Rotation")]
public class AfTweenRotation360 : TweenRotation 
{
	protected override void OnUpdate (float factor, bool isFinished)
    {
		Vector3 result = Vector3.Slerp(from, to, factor);
        cachedTransform.localRotation = Quaternion.Euler(result);
    }
}
