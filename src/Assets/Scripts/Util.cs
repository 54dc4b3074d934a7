/*
 * Wraps angles and values into ranges, which PlayerControl uses to keep headings and theta in [-π,
 * π). WrappedLerp moves a by a fraction of the wrapped difference toward b. For a = 3 and b = -3,
 * the difference of -6 wraps to 0.283, so it turns the short way past π.
 */
using UnityEngine;

public class Util {
    public static float WrapRadians(float angle) {
        // 4 becomes 7.142, repeats to 0.858, and minus π gives -2.283.
        return Mathf.Repeat((angle + Mathf.PI), 2 * Mathf.PI) - Mathf.PI;
    }

    public static float WrapRange(float value, float min, float max) {
        float range = max - min;
        // A zero-width range has only one value, so it returns min.
        if (0 == range) {
            return min;
        }

        if (range < 0) {
            float swap = max;
            max = min;
            min = swap;
            range = -range;
        }

        return Mathf.Repeat(value - min, range) + min;
    }

    public static float WrappedLerp(float a, float b, float t, float rangeMin, float rangeMax) {
        float shortDistance = WrapRange(b - a, rangeMin, rangeMax);
        return WrapRange(t * shortDistance + a, rangeMin, rangeMax);
    }
}
