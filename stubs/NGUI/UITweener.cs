// Stand-in for NGUI (the interface kit): UITweener and the tweens the game uses (TweenPosition,
// TweenScale, TweenAlpha, TweenColor, TweenRotation). A tween runs over the loop's time while it
// is enabled, applies its value (linearly) every Update, and when a Once tween reaches its end it
// sends callWhenFinished to eventReceiver and disables itself. As in NGUI, the time scale does not
// slow them.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public string callWhenFinished;
	GameObject mEventReceiver;

	bool mStarted;
	float mStartTime;
	float mFactor;
	float mAmountPerDelta = 1f;
	float mDuration;

	/// <summary>Receives callWhenFinished when the tween ends.</summary>
	public GameObject eventReceiver { get { return mEventReceiver; } set { mEventReceiver = value; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>Factor change per second: positive playing forward, negative in reverse.</summary>
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	/// <summary>Direction the tween plays in now.</summary>
	public AnimationOrTween.Direction direction { get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	void Start() { Update(); }

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		float time = Time.unscaledTime;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);

			if (mEventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				mEventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);

			// A receiver may have played the tween again; only a tween still at its end stops.
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
				enabled = false;
		}
		else Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Plays forward (true) or in reverse (false) from where the tween is now.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction (from when forward, to when in reverse) and waits its delay again.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedTransform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedTransform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedTransform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

/// <summary>Fades the widget on this object, else its panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 0f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Tints the widget on this object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}
