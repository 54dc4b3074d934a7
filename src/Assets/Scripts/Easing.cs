/*
 * Gathers easing curves that remap a progress value t, meant to run from 0 to 1, onto shaped
 * outputs that start at 0 and end at 1; callers choose one by EaseType through GetEasingFunc, or
 * evaluate it at once with DoEasing.
 */
using UnityEngine;

public class Easing
{
	public enum EaseType
	{
		LINEAR,
		QUAD_IN,
		QUAD_OUT,
		QUAD_INOUT,
		CIRCLE_IN,
		CIRCLE_OUT,
		CIRCLE_INOUT,
		OVERSHOOT_IN,
		OVERSHOOT_OUT,
		OVERSHOOT_INOUT,
		BIGOVERSHOOT_IN,
		BIGOVERSHOOT_OUT,
		BIGOVERSHOOT_INOUT,
		EXTREME_IN,
		EXTREME_OUT,
		EXTREME_INOUT
	}

	public delegate float EasingFunc(float t);
	
	public static float linear(float t)
	{
		return t;
	}

	public static float quadIn(float t)
	{
		return t * t;
	}

	public static float quadOut(float t)
	{
		return -t * (t - 2f);
	}

	public static float quadInOut(float t)
	{
		// Two parabola halves meet at t 0.5 with value 0.5, and the second half reaches 1 at t 1.
		return t < 0.5f ? 2f * t * t : 2f * t * (2f - t) - 1f;
	}

	public static float circleIn(float t)
	{
		// Clamp01 keeps the root's argument non-negative, so t slightly outside 0..1 yields no
		// NaN.
		return 1f - Mathf.Sqrt(Mathf.Clamp01(1f - t * t));
	}

	public static float circleOut(float t)
	{
		return Mathf.Sqrt(Mathf.Clamp01(2f * t - t * t));
	}

	public static float circleInOut(float t)
	{
		if(t < 0.5f)
		{
			t = Mathf.Clamp01(2f * t);
			return 0.5f * (1f - Mathf.Sqrt(1f - t * t));
		}
		else
		{
			t = Mathf.Clamp01(2f - 2f * t);
			return 0.5f * (1f + Mathf.Sqrt(1f - t * t));
		}
	}

	public static float overshootIn(float t)
	{
		// Equals 2t² − t, which dips to −0.125 at t 0.25 before rising to 1.
		return 2f * t * (t - 0.5f);
	}

	public static float overshootOut(float t)
	{
		// Equals 3t − 2t², which peaks at 1.125 at t 0.75 and then settles back to 1.
		return -2f * t * (t - 3f / 2f);
	}

	public static float overshootInOut(float t)
	{
		return t * (-9f * t * t + 27f / 2f * t - 7f / 2f);
	}

	public static float bigOvershootIn(float t)
	{
		float tt = t * t;
		float tt_t = tt * t;
		// Dips to −0.25 at t 0.5 before reaching 1 at t 1.
		return 4f * tt_t - 3f * tt;
	}

	public static float bigOvershootOut(float t)
	{
		float tt = t * t;
		float tt_t = tt * t;
		// Peaks at 1.25 at t 0.5, where its slope is zero, then comes back to 1.
		return 4f * tt_t - 9f * tt + 6f * t;
	}

	public static float bigOvershootInOut(float t)
	{
		float tt = t * t;
		float tt_t = tt * t;
		// This quintic gives 0.5 at t 0.5 and 1 at t 1, falls below 0 just after t 0, and rises
		// above 1 just before t 1.
		return 13f * tt_t * tt - 65f / 2f * tt * tt + 21f * tt_t + tt - 3f / 2f * t;
	}

	public static float extremeIn(float t)
	{
		float tt = t * t;
		return tt * tt;
	}

	public static float extremeOut(float t)
	{
		float to = 1f - t;
		float too = to * to;
		float toto = too * too;
		return 1f - toto;
	}

	public static float extremeInOut(float t)
	{
		if(t < 0.5f)
		{
			float tt = 2f * t;
			float ttt = tt * tt;
			float tttt = ttt * ttt;
			return 0.5f * tttt;
		}
		else
		{
			// Mirrors the first half: with to = 2 − 2t, t 0.5 gives 0.5 and t 1 gives 1.
			float to = 2f - 2f * t;
			float too = to * to;
			float toto = too * too;
			return 0.5f * (2f - toto);
		}
	}

	public static EasingFunc GetEasingFunc(EaseType type)
	{
		switch(type)
		{
			case EaseType.LINEAR:
				return linear;
			case EaseType.QUAD_IN:
				return quadIn;
			case EaseType.QUAD_OUT:
				return quadOut;
			case EaseType.QUAD_INOUT:
				return quadInOut;
			case EaseType.CIRCLE_IN:
				return circleIn;
			case EaseType.CIRCLE_OUT:
				return circleOut;
			case EaseType.CIRCLE_INOUT:
				return circleInOut;
			case EaseType.OVERSHOOT_IN:
				return overshootIn;
			case EaseType.OVERSHOOT_OUT:
				return overshootOut;
			case EaseType.OVERSHOOT_INOUT:
				return overshootInOut;
			case EaseType.BIGOVERSHOOT_IN:
				return bigOvershootIn;
			case EaseType.BIGOVERSHOOT_OUT:
				return bigOvershootOut;
			case EaseType.BIGOVERSHOOT_INOUT:
				return bigOvershootInOut;
			case EaseType.EXTREME_IN:
				return extremeIn;
			case EaseType.EXTREME_OUT:
				return extremeOut;
			case EaseType.EXTREME_INOUT:
				return extremeInOut;
			// Values outside the enum fall back to linear.
			default:
				return linear;
		}
	}

	public static float DoEasing(EaseType type, float t)
	{
		return GetEasingFunc(type)(t);
	}
}
