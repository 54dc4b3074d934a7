// A stand-in for the Unity engine, not Unity itself: keys, time, random numbers, quitting and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Return, Escape, Space, A, D, S, W,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, LeftControl, LeftAlt
	}

	/// <summary>The keys held in this frame, as the frame loop sets them.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = held;

		internal static void Hold(IEnumerable<KeyCode> keys)
		{
			heldLastFrame = held;
			held = new HashSet<KeyCode>(keys);
		}

		public static bool anyKey { get { return held.Count > 0; } }

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key) && !heldLastFrame.Contains(key);
		}

		/// <summary>Horizontal: the right and left arrows, D and A; Vertical: the up and down arrows, W and S.</summary>
		public static float GetAxis(string axisName)
		{
			switch(axisName)
			{
				case "Horizontal":
					return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical":
					return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
				default:
					throw new ArgumentException("Input Axis " + axisName + " is not setup");
			}
		}

		static float Axis(KeyCode key, KeyCode other)
		{
			return GetKey(key) || GetKey(other) ? 1f : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			switch(buttonName)
			{
				case "Fire1":
					return GetKey(KeyCode.LeftControl);
				case "Fire2":
					return GetKey(KeyCode.LeftAlt);
				case "Fire3":
					return GetKey(KeyCode.LeftShift);
				case "Jump":
					return GetKey(KeyCode.Space);
				default:
					throw new ArgumentException("Input Button " + buttonName + " is not setup");
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>From min up to max, max left out.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}

	public static class Application
	{
		public static event Action quitting;

		public static void Quit()
		{
			quitting?.Invoke();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
