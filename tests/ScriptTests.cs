/*
 * Calls the tube builder, the easing functions, CylindricalCoord and Util directly and checks
 * their numbers: mesh sizes and facing, easing end points and symmetry, coordinate round trips and
 * arithmetic, and angle wrapping.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The tube's mesh and the helpers, called as the scripts call them.</summary>
public class ScriptTests
{
	[Fact]
	public void TheTubeIsBuiltRoundItsAxisFacingOutOrInWhenInsideOut()
	{
		var tube = new Scene().tube;
		tube.heightSegments = 3;
		foreach(bool insideOut in new[] { false, true })
		{
			tube.insideOut = insideOut;
			tube.RebuildMesh();
			var mesh = tube.gameObject.GetComponent<MeshFilter>().mesh;
			// One extra row and column of vertices closes the seam; 8 radial by 3 height segments
			// give 9·4 = 36 vertices and 2·8·3·3 = 144 triangle indices.
			int vertexCount = (1 + tube.radialSegments) * (1 + tube.heightSegments);
			Assert.Equal(vertexCount, mesh.vertices.Length);
			Assert.Equal(vertexCount, mesh.uv.Length);
			Assert.Equal(new Vector2(tube.uvRepeatH, tube.uvRepeatV), mesh.uv[vertexCount - 1]);
			Assert.Equal(2 * tube.radialSegments * tube.heightSegments * 3, mesh.triangles.Length);
			Assert.All(mesh.vertices, v => Assert.Equal(tube.radius, new CylindricalCoord(v).r, 3));
			for(int i = 0; i < mesh.triangles.Length; i += 3)
			{
				var a = mesh.vertices[mesh.triangles[i]];
				var b = mesh.vertices[mesh.triangles[i + 1]];
				var c = mesh.vertices[mesh.triangles[i + 2]];
				var outward = a + b + c;
				outward.y = 0f;
				// The cross product's sign against the outward direction from the axis, with
				// height dropped, gives +1 for a face that points out.
				Assert.Equal(insideOut ? -1 : 1, Math.Sign(Vector3.Dot(Vector3.Cross(b - a, c - a), outward)));
			}
		}
	}

	[Fact]
	public void EveryEasingRunsFromZeroToOneAndItsHalvesMirrorEachOther()
	{
		foreach(Easing.EaseType type in Enum.GetValues(typeof(Easing.EaseType)))
		{
			var ease = Easing.GetEasingFunc(type);
			string name = type.ToString();
			// An X_IN type is paired with X_OUT by swapping the suffix; the other types, such as
			// _INOUT, are paired with themselves.
			var mirror = name.EndsWith("_IN") ? Easing.GetEasingFunc(Enum.Parse<Easing.EaseType>(name[..^3] + "_OUT")) : ease;
			Assert.Equal(0f, ease(0f), 4);
			Assert.Equal(1f, ease(1f), 4);
			// A step of 0.125 is exact in binary, so t reaches 1 exactly and gives 9 samples.
			for(float t = 0f; t <= 1f; t += 0.125f)
			{
				Assert.Equal(ease(t), Easing.DoEasing(type, t));
				if(name.EndsWith("_IN") || name.EndsWith("_INOUT"))
				{
					// Mirror symmetry: ease(t) + mirror(1 - t) = 1; for example t² and 1 - (1 -
					// t)².
					Assert.Equal(1f, ease(t) + mirror(1f - t), 4);
				}
			}
		}
		// An undefined easing type returns t unchanged.
		Assert.Equal(0.3f, Easing.DoEasing((Easing.EaseType)99, 0.3f));
	}

	[Fact]
	public void CylindricalCoordinatesConvertBothWaysAndCombine()
	{
		var a = new CylindricalCoord(2f, 0.5f, 3f);
		var b = new CylindricalCoord(1f, 1f, 1f);
		var cartesian = a.toCartesian();
		Assert.Equal(new Vector3(2f * Mathf.Cos(0.5f), 3f, 2f * Mathf.Sin(0.5f)), cartesian);
		var back = new CylindricalCoord(cartesian);
		Assert.Equal(new[] { a.r, a.theta, a.z }, new[] { back.r, back.theta, back.z }, (x, y) => Math.Abs(x - y) < 1e-5f);
		Assert.Equal(new CylindricalCoord(3f, 1.5f, 4f), a + b);
		Assert.Equal(new CylindricalCoord(1f, -0.5f, 2f), a - b);
		Assert.Equal(new CylindricalCoord(4f, 1f, 6f), a * 2f);
		Assert.Equal(a * 2f, 2f * a);
		Assert.Equal(new CylindricalCoord(1.5f, 0.75f, 2f), CylindricalCoord.Lerp(a, b, 0.5f));
		var moved = CylindricalCoord.MoveTowards(a, b, 0.1f).toCartesian();
		// MoveTowards moves 0.1 in a straight line in Cartesian space; the next check puts the
		// moved point on the segment toward b.
		Assert.Equal(0.1f, (cartesian - moved).magnitude, 4);
		Assert.Equal(0f, (b.toCartesian() - moved).magnitude + 0.1f - (b.toCartesian() - cartesian).magnitude, 4);
		// A step longer than the distance stops at b.
		Assert.Equal(0f, (b.toCartesian() - CylindricalCoord.MoveTowards(a, b, 100f).toCartesian()).magnitude, 4);
	}

	[Fact]
	public void AnglesAndRangesWrapAndLerpTheShortWayRound()
	{
		Assert.Equal(-0.5f * Mathf.PI, Util.WrapRadians(1.5f * Mathf.PI), 4);
		Assert.Equal(0.25f, Util.WrapRadians(0.25f), 5);
		// 5 wraps to 5 - 3 = 2, and -1 wraps to -1 + 3 = 2.
		Assert.Equal(2f, Util.WrapRange(5f, 0f, 3f), 5);
		Assert.Equal(2f, Util.WrapRange(-1f, 0f, 3f), 5);
		// An empty range returns its bound, and reversed bounds act like ordered ones.
		Assert.Equal(1f, Util.WrapRange(5f, 1f, 1f));
		Assert.Equal(2f, Util.WrapRange(5f, 3f, 0f), 5);
		// Halfway from 0.9π to -0.9π goes the short way through ±π, not through 0.
		Assert.Equal(Mathf.PI, Mathf.Abs(Util.WrappedLerp(0.9f * Mathf.PI, -0.9f * Mathf.PI, 0.5f, -Mathf.PI, Mathf.PI)), 4);
		Assert.Equal(0.5f, Util.WrappedLerp(0f, 1f, 0.5f, -Mathf.PI, Mathf.PI), 5);
	}
}
