// A stand-in for the Unity engine, not Unity itself: objects, components and transforms,
// with Unity's life cycle, as the game's scripts and the scene call them.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return a && b ? ReferenceEquals(a, b) : !a && !b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Copies the object with its children and components; references inside it point at the copies.</summary>
		public static GameObject Instantiate(GameObject original)
		{
			var copies = new Dictionary<Object, Object>();
			var copy = Copy(original, null, original.name + "(Clone)", copies);
			foreach(var pair in copies)
			{
				if(pair.Value is Transform || pair.Value is GameObject)
				{
					continue;
				}
				for(var type = pair.Value.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach(var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(field.GetValue(pair.Value) is Object value && copies.TryGetValue(value, out var inCopy))
						{
							field.SetValue(pair.Value, inCopy);
						}
					}
				}
			}
			if(copy.activeInHierarchy)
			{
				Engine.Activate(copy);
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, string name, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(name) { tag = original.tag, layer = original.layer, active = false };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach(var component in original.components)
			{
				if(!(component is Transform))
				{
					var clone = component.Clone(copy);
					copy.components.Add(clone);
					copies[component] = clone;
				}
			}
			foreach(var child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform, child.gameObject.name, copies);
			}
			copy.active = original.active;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			// Only activation is handled: turning an object off sends no OnDisable here, whereas
			// Unity sends it to the behaviours that go inactive.
			active = value;
			if(!wasActive && activeInHierarchy)
			{
				Engine.Activate(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if(activeInHierarchy)
			{
				Engine.Enable(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach(var component in components)
			{
				if(component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>The object's own component first, then its children's, depth first.</summary>
		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too; Unity's GetComponentInChildren<T>() skips
			// inactive objects unless asked to include them.
			var found = GetComponent<T>();
			for(int i = 0; found == null && i < transform.children.Count; i++)
			{
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		internal virtual Component Clone(GameObject owner)
		{
			// MemberwiseClone copies every field, private and unserialized ones included, and
			// shares arrays and lists with the original; Unity's Instantiate copies only
			// serialized fields and gives the copy its own lists.
			var clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			return clone;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		internal override Component Clone(GameObject owner)
		{
			var clone = (MonoBehaviour)base.Clone(owner);
			clone.awake = clone.started = false;
			return clone;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>Setting it keeps the local position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			// Unity's parent setter keeps the world position, rotation and scale instead.
			set
			{
				if(parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? point : parent.TransformPoint(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if(parent != null)
			{
				point = parent.InverseTransformPoint(point);
			}
			point = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
		}

		/// <summary>A direct child by name.</summary>
		public Transform Find(string name)
		{
			foreach(var child in children)
			{
				if(child.gameObject.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}
}
