// Stand-in for NGUI's UITweener, written for this project (not NGUI's source):
// the frame-driven base of the tweens. Each Update adds Time.deltaTime, waits out the delay, turns the
// elapsed time into a 0..1 factor by style (Once ends, Loop wraps, PingPong goes back and forth),
// shapes it by method (or animationCurve) and hands it to the tween. A Once tween applies its end
// value, disables itself and then runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mElapsed;

	// Gets or adds the tween on go and starts it from the beginning (style, method and
	// onFinished are kept).
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mElapsed = 0f;
		comp.enabled = true;
		return comp;
	}

	public void ResetToBeginning()
	{
		mElapsed = 0f;
		Sample(0f);
	}

	protected void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay) return;

		float f = duration > 0f ? (mElapsed - delay) / duration : 1f;

		if (style == Style.Once)
		{
			if (f >= 1f)
			{
				Sample(1f);
				enabled = false;
				EventDelegate.Execute(onFinished);
				return;
			}
		}
		else if (style == Style.Loop)
		{
			f = f - (float)Math.Floor(f);
		}
		else
		{
			f = f - 2f * (float)Math.Floor(f / 2f);
			if (f > 1f) f = 2f - f;
		}
		Sample(f);
	}

	void Sample(float factor)
	{
		OnUpdate(Shape(factor));
	}

	float Shape(float f)
	{
		if (animationCurve != null) return animationCurve.Evaluate(f);
		switch (method)
		{
			case Method.EaseIn:
				return 1f - (float)Math.Cos(f * Math.PI * 0.5);
			case Method.EaseOut:
				return (float)Math.Sin(f * Math.PI * 0.5);
			case Method.EaseInOut:
				return (1f - (float)Math.Cos(f * Math.PI)) * 0.5f;
			case Method.BounceIn:
				return 1f - Bounce(1f - f);
			case Method.BounceOut:
				return Bounce(f);
			default:
				return f;
		}
	}

	// A ball dropped from 1 to 0 that bounces three times, each bounce lower, landing at f = 1.
	static float Bounce(float f)
	{
		const float k = 7.5625f;
		if (f < 1f / 2.75f) return k * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return k * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return k * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return k * f * f + 0.984375f;
	}

	// Applies the shaped factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);
}
