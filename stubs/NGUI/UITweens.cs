// Stand-in for NGUI 2 (Tasharen): UITweener and the tweens the game's scripts use (TweenPosition,
// TweenScale, TweenAlpha, TweenColor). While enabled, a tween moves its factor by the frame's time over
// its duration, applies the eased value and, at the end, disables itself and sends callWhenFinished
// to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	/// <summary>As NGUI 2: on by default, so a tween also runs while the game is paused (timeScale 0).</summary>
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;			// 0 = from, 1 = to
	bool mForward = true;
	float mLastRealTime = -1f;

	/// <summary>Sets the direction and lets it run from where it is.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	/// <summary>Back to the start of the present direction, applied at once.</summary>
	public void Reset()
	{
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}

	protected virtual void OnEnable() { mLastRealTime = -1f; }

	protected virtual void Update()
	{
		float delta = FrameDelta();
		bool finished;
		if (duration <= 0f)
		{
			mFactor = mForward ? 1f : 0f;
			finished = true;
		}
		else
		{
			mFactor += (mForward ? delta : -delta) / duration;
			finished = mForward ? mFactor >= 1f : mFactor <= 0f;
			if (finished) mFactor = mForward ? 1f : 0f;
		}
		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished);
	}

	// The frame's time: scaled, or (ignoreTimeScale) the real time since the last update.
	float FrameDelta()
	{
		if (!ignoreTimeScale) return Time.deltaTime;
		float now = Time.realtimeSinceStartup;
		float delta;
		if (mLastRealTime < 0f)
			delta = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
		else
			delta = now - mLastRealTime;
		mLastRealTime = now;
		return Mathf.Clamp(delta, 0f, 1f);
	}

	/// <summary>Applies the eased value of factor.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(method, Mathf.Clamp01(factor)), isFinished);
	}

	public static float Ease(Method m, float f)
	{
		const float PI = 3.14159265f;
		switch (m)
		{
			case Method.EaseIn: return 1f - Mathf.Sin(0.5f * PI * (1f - f));
			case Method.EaseOut: return Mathf.Sin(0.5f * PI * f);
			case Method.EaseInOut: return f - Mathf.Sin(2f * PI * f) / (2f * PI);
			case Method.BounceIn: return Bounce(f);
			case Method.BounceOut: return 1f - Bounce(1f - f);
			default: return f;
		}
	}

	// Falls from 0 to 1 and bounces on 1 (a ball landing), 0 -> 0 and 1 -> 1.
	static float Bounce(float f)
	{
		if (f < 1f / 2.75f) return 7.5625f * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}

	/// <summary>Applies the eased value (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the alpha of the widget on its object (or, on a panel's object without one, of the
/// widgets under it, as a panel's alpha would show).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : from; }
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			foreach (UIWidget child in GetComponentsInChildren<UIWidget>()) child.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		w.color = new Color(
			from.r + (to.r - from.r) * factor,
			from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor,
			from.a + (to.a - from.a) * factor);
	}
}
