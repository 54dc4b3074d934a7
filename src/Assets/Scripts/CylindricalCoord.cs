/*
 * Stores a point as radius, angle and height around the vertical y axis, converts it to and from
 * Cartesian vectors, and adds componentwise arithmetic and interpolation for moving objects over a
 * cylinder.
 */
using UnityEngine;

[System.Serializable]
public struct CylindricalCoord
{
	public float r;
	public float theta;
	public float z;

	public static readonly CylindricalCoord zero = new CylindricalCoord(0f, 0f, 0f);
	public static readonly CylindricalCoord up = new CylindricalCoord(0f, 0f, 1f);
	public static readonly CylindricalCoord outward = new CylindricalCoord(1f, 0f, 0f);
	public static readonly CylindricalCoord right = new CylindricalCoord(0f, 1f, 0f);


	public CylindricalCoord(float r, float theta, float z)
	{
		this.r = r;
		this.theta = theta;
		this.z = z;
	}

	public CylindricalCoord(Vector3 cartesian)
	{
		// The angle is measured from +x toward +z, so (3, 5, 4) gives r 5, theta atan2(4, 3) ≈
		// 0.93 and z 5, with theta kept within -π..π.
		this.r = Mathf.Sqrt(cartesian.x * cartesian.x + cartesian.z * cartesian.z);
		this.theta = Mathf.Atan2(cartesian.z, cartesian.x);
		this.z = cartesian.y;
	}

	public Vector3 toCartesian()
	{
		return new Vector3(
			r * Mathf.Cos(theta),
			z,
			r * Mathf.Sin(theta)
		);
	}

	public static CylindricalCoord operator+(CylindricalCoord a, CylindricalCoord b)
	{
		return new CylindricalCoord(a.r + b.r, a.theta + b.theta, a.z + b.z);
	}
	public static CylindricalCoord operator-(CylindricalCoord a, CylindricalCoord b)
	{
		return new CylindricalCoord(a.r - b.r, a.theta - b.theta, a.z - b.z);
	}
	public static CylindricalCoord operator*(CylindricalCoord a, float s)
	{
		return new CylindricalCoord(a.r * s, a.theta * s, a.z * s);
	}
	public static CylindricalCoord operator*(float s, CylindricalCoord a)
	{
		return new CylindricalCoord(a.r * s, a.theta * s, a.z * s);
	}

	/// <summary>
	/// Each component is interpolated on its own with no angle wrapping, so going from theta 3 to
	/// theta -3 sweeps through 0 rather than across π.
	/// </summary>
	public static CylindricalCoord Lerp(CylindricalCoord a, CylindricalCoord b, float t)
	{
		return (1f - t) * a + t * b;
	}

	/// <summary>
	/// Steps along the straight chord between the two Cartesian points, not over the cylinder
	/// surface, and the result has theta in Atan2's range.
	/// </summary>
	public static CylindricalCoord MoveTowards(CylindricalCoord current, CylindricalCoord target, float maxDistance)
	{
		var vCurrent = current.toCartesian();
		var vTarget = target.toCartesian();

		return new CylindricalCoord(Vector3.MoveTowards(vCurrent, vTarget, maxDistance));
	}
}
