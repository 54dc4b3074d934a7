using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part: builds the scene, then reads standard input a line at a time, "frames [KeyCode ...]",
/// runs that many frames of 1/60 s with those keys held and prints what the game shows.
/// Escape (Application.quitting) or the end of the input ends the run.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var scene = new Scene();
		bool quitting = false;
		Application.quitting += () => quitting = true;
		string line;
		while(!quitting && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var keys = new KeyCode[Math.Max(0, words.Length - 1)];
			int frames = 0;
			bool read = words.Length > 0 && int.TryParse(words[0], out frames) && frames >= 0;
			for(int i = 0; read && i < keys.Length; i++)
			{
				read = Enum.TryParse(words[i + 1], out keys[i]) && Enum.IsDefined(keys[i]);
			}
			if(!read)
			{
				Console.WriteLine("can't read \"" + line + "\": expected <frames> [KeyCode ...]");
				continue;
			}
			for(int i = 0; i < frames && !quitting; i++)
			{
				Engine.RunFrame(1f / 60f, keys);
			}
			Console.WriteLine(Status(scene));
		}
	}

	static string Status(Scene scene)
	{
		var player = scene.player;
		var counts = new[] { "Spawner", "Battery", "Electrode", "Grunt", "Explosion" }
			.Select(name => name + " " + Engine.objects.Count(o => o.activeInHierarchy && o.name == name + "(Clone)"));
		return string.Format("{0} | labels: {1} | theta {2:F2} z {3:F2} | power {4}/{5}{6} | {7}",
			G.currentResetPhase,
			string.Join(" + ", Engine.labels.Select(label => "\"" + label.Replace("\n", " / ") + "\"")),
			player.position.theta, player.position.z, player.currentPower, player.maxPower,
			player.isInvulnerable ? " invulnerable" : "",
			string.Join(", ", counts));
	}
}
