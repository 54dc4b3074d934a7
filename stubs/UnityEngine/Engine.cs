// A stand-in for the Unity engine, not Unity itself: the host's side of it, the scene's objects
// and the frame loop that calls the behaviours' messages in Unity's order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Every object of the scene, in the order they were made.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>The texts of GUI.Label and the textures of Graphics.DrawTexture, drawn in the last frame.</summary>
		public static readonly List<string> labels = new List<string>();
		public static readonly List<Texture> drawn = new List<Texture>();

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Ends the last scene, as a scene load does: its objects are gone.</summary>
		public static void NewScene()
		{
			foreach(var gameObject in objects)
			{
				gameObject.destroyed = true;
				foreach(var component in gameObject.components)
				{
					component.destroyed = true;
				}
			}
			objects.Clear();
			Time.time = 0f;
			Input.Hold(new KeyCode[0]);
		}

		/// <summary>
		/// One frame of deltaTime with these keys held: Start of those due, then Update,
		/// the particles' time, LateUpdate and OnGUI (Repaint), each over the objects made before the frame.
		/// </summary>
		public static void RunFrame(float deltaTime, params KeyCode[] keys)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.Hold(keys);
			var frame = new List<Component>();
			foreach(var gameObject in objects)
			{
				frame.AddRange(gameObject.components);
			}
			foreach(var component in frame)
			{
				if(component is MonoBehaviour behaviour && !behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			SendToAll(frame, "Update");
			foreach(var component in frame)
			{
				if(component is ParticleSystem particles && particles.gameObject.activeInHierarchy)
				{
					particles.Advance(deltaTime);
				}
			}
			SendToAll(frame, "LateUpdate");
			labels.Clear();
			drawn.Clear();
			Event.current.type = EventType.Repaint;
			SendToAll(frame, "OnGUI");
		}

		static void SendToAll(List<Component> frame, string message)
		{
			foreach(var component in frame)
			{
				if(component is MonoBehaviour behaviour && behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					Send(behaviour, message);
				}
			}
		}

		/// <summary>Awake (the first time) and OnEnable of the behaviours of an object that has become active, and of its active children.</summary>
		internal static void Activate(GameObject gameObject)
		{
			foreach(var component in gameObject.components.ToArray())
			{
				Enable(component);
			}
			foreach(var child in gameObject.transform.children.ToArray())
			{
				if(child.gameObject.activeSelf)
				{
					Activate(child.gameObject);
				}
			}
		}

		internal static void Enable(Component component)
		{
			if(component is MonoBehaviour behaviour)
			{
				if(!behaviour.awake)
				{
					behaviour.awake = true;
					Send(behaviour, "Awake");
				}
				Send(behaviour, "OnEnable");
			}
		}

		static void Send(MonoBehaviour behaviour, string message)
		{
			var key = (behaviour.GetType(), message);
			if(!messages.TryGetValue(key, out var method))
			{
				method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
