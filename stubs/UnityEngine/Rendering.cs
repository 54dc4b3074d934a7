// A stand-in for the Unity engine, not Unity itself: cameras, particles, meshes, materials, trails and the GUI.
// Nothing is drawn: they keep their values, and the GUI's labels and drawn textures are kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach(var gameObject in Engine.objects)
				{
					var camera = gameObject.GetComponent<Camera>();
					if(gameObject.tag == "MainCamera" && gameObject.activeInHierarchy && camera)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	/// <summary>Plays for its duration, or until stopped where it loops; no particles are drawn.</summary>
	public class ParticleSystem : Component
	{
		bool loop = true;
		float duration = 5f;
		float time;

		public bool isPlaying { get; private set; }

		public MainModule main { get { return new MainModule(this); } }

		public void Play(bool withChildren = true)
		{
			if(!isPlaying)
			{
				isPlaying = true;
				time = 0f;
			}
		}

		public void Stop(bool withChildren = true)
		{
			isPlaying = false;
		}

		public void Clear(bool withChildren = true)
		{
		}

		internal void Advance(float deltaTime)
		{
			time += deltaTime;
			if(!loop && time >= duration)
			{
				isPlaying = false;
			}
		}

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool loop { get { return system.loop; } set { system.loop = value; } }
			public float duration { get { return system.duration; } set { system.duration = value; } }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;

		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void RecalculateTangents() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Component
	{
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 value)
		{
			offsets[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			offsets.TryGetValue(name, out var value);
			return value;
		}
	}

	public class TrailRenderer : Component
	{
		public float time = 5f;
		public Material material;

		public void Clear() { }
	}

	public class GUIStyle
	{
	}

	public enum EventType
	{
		Repaint
	}

	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed and writable here; in Unity they are read-only and give the current
		/// window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class GUI
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);

		/// <summary>
		/// This is empty: it draws nothing and, unlike Graphics.DrawTexture here, adds nothing to
		/// Engine.drawn, while Unity draws the texture in the GUI.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.labels.Add(text);
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			Engine.drawn.Add(texture);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}
