// Stand-in for the Camera Path plug-in (CameraPathBezier, CameraPathBezierControlPoint,
// CameraPathBezierAnimator). The animator runs along the control points at pathSpeed (straight
// lines between points) with the engine loop, raises AnimationPointReachedWithNumber at each
// point, AnimationFinished at the end, and then plays nextAnimation. The camera it would move
// (animationTarget) is kept but not moved: nothing is drawn.
using System;
using UnityEngine;

public class CameraPathBezierControlPoint : MonoBehaviour
{
}

public class CameraPathBezier : MonoBehaviour
{
	public enum viewmodes { usercontrolled, target }

	public viewmodes mode;
	public Transform target;
	public CameraPathBezierControlPoint[] controlPoints = new CameraPathBezierControlPoint[0];
}

public class CameraPathBezierAnimator : MonoBehaviour
{
	public enum modes { once, reverse }

	public event Action AnimationStarted;
	public event Action AnimationFinished;
	public event Action<int> AnimationPointReachedWithNumber;

	public CameraPathBezier bezier;
	public Transform animationTarget;
	public modes mode;
	public float pathSpeed = 10f;
	public CameraPathBezierAnimator nextAnimation;

	private bool m_bPlaying;
	// Distance travelled along the path, from its start (or from its end in reverse).
	private float m_fDistance;

	/// <summary>Sets the place on the path, 0 the start and 1 the end.</summary>
	public void Seek(float value)
	{
		float fLength = PointDistance(PointCount() - 1);
		m_fDistance = (mode == modes.reverse ? 1f - value : value) * fLength;
	}

	public void Play()
	{
		m_bPlaying = true;
		if (AnimationStarted != null)
			AnimationStarted();
		int iStart = mode == modes.reverse ? PointCount() - 1 : 0;
		if (iStart >= 0 && AnimationPointReachedWithNumber != null)
			AnimationPointReachedWithNumber(iStart);
	}

	void Update()
	{
		if (!m_bPlaying)
			return;

		int iCount = PointCount();
		float fLength = PointDistance(iCount - 1);
		float fFrom = m_fDistance;
		m_fDistance = Mathf.Min(fLength, m_fDistance + pathSpeed * Time.deltaTime);

		// Points passed this frame, in the order of travel.
		for (int i = 1; i < iCount; ++i)
		{
			float fAt = mode == modes.reverse ? fLength - PointDistance(iCount - 1 - i) : PointDistance(i);
			if (fAt > fFrom && fAt <= m_fDistance && AnimationPointReachedWithNumber != null)
				AnimationPointReachedWithNumber(mode == modes.reverse ? iCount - 1 - i : i);
		}

		if (m_fDistance >= fLength)
		{
			m_bPlaying = false;
			if (AnimationFinished != null)
				AnimationFinished();
			if (nextAnimation != null)
				nextAnimation.Play();
		}
	}

	private int PointCount()
	{
		return bezier != null ? bezier.controlPoints.Length : 0;
	}

	// Distance along the path from point 0 to point a_iIndex.
	private float PointDistance(int a_iIndex)
	{
		float fDistance = 0f;
		for (int i = 1; i <= a_iIndex; ++i)
			fDistance += Vector3.Distance(bezier.controlPoints[i - 1].transform.position, bezier.controlPoints[i].transform.position);
		return fDistance;
	}
}
