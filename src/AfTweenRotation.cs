/*
 * An NGUI rotation tween that snaps z down to whole 30-degree steps and negates it, so a slerped z
 * of 75 becomes -60.
 */
using UnityEngine;

using Jboy;

[AddComponentMenu("NGUI/Tween/Rotation")]
public class AfTweenRotation : TweenRotation {
	
	protected override void OnUpdate (float factor, bool isFinished)
    {
		Vector3 result = Vector3.Slerp(from, to, factor);
        int rot = (int)(result.z / 30f);
        result.z = rot * 30;
        result.z *= -1;
        cachedTransform.localRotation = Quaternion.Euler(result);
    }
}
