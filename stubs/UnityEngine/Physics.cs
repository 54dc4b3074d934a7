// A stand-in for the Unity engine, not Unity itself: sphere colliders, and the sphere cast and overlap test against them.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	/// <summary>A sphere of radius about its object's position.</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only these two names are known here; other layers Unity defines, such as "Water" or
		/// "UI", give -1 in this stub.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			switch(layerName)
			{
				case "Default":
					return 0;
				case "Ignore Raycast":
					return 2;
				default:
					return -1;
			}
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Sweeps a sphere along the ray for maxDistance and gives the nearest active sphere collider it meets,
		/// leaving out the layer "Ignore Raycast" and the colliders that the sphere overlaps where it starts.
		/// </summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			foreach(var sphere in Spheres())
			{
				var centre = sphere.transform.position;
				var toCentre = centre - ray.origin;
				// The radius is used as is, while Unity scales a sphere collider's radius by its
				// object's scale.
				float reach = sphere.radius + radius;
				float along = Vector3.Dot(toCentre, ray.direction);
				float offRaySquared = Vector3.Dot(toCentre, toCentre) - along * along;
				if(toCentre.magnitude < reach || offRaySquared > reach * reach)
				{
					continue;
				}
				float distance = along - Mathf.Sqrt(reach * reach - offRaySquared);
				if(distance < 0f || distance > maxDistance || (hitInfo.collider && distance >= hitInfo.distance))
				{
					continue;
				}
				var sphereAt = ray.origin + ray.direction * distance;
				hitInfo.collider = sphere;
				hitInfo.distance = distance;
				hitInfo.point = centre + (sphereAt - centre).normalized * sphere.radius;
			}
			return hitInfo.collider;
		}

		/// <summary>The active sphere colliders that touch or lie in the sphere, leaving out the layer "Ignore Raycast".</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var touching = new System.Collections.Generic.List<Collider>();
			foreach(var sphere in Spheres())
			{
				if((sphere.transform.position - position).magnitude <= sphere.radius + radius)
				{
					touching.Add(sphere);
				}
			}
			return touching.ToArray();
		}

		static System.Collections.Generic.IEnumerable<SphereCollider> Spheres()
		{
			foreach(var gameObject in Engine.objects)
			{
				if(!gameObject.activeInHierarchy || gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
				{
					continue;
				}
				foreach(var component in gameObject.components)
				{
					if(component is SphereCollider sphere)
					{
						yield return sphere;
					}
				}
			}
		}
	}
}
