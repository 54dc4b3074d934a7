using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state (the phase, the score, the pools), so the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene as the host does: frames of 1/60 s with keys held.</summary>
static class Play
{
	/// <summary>A new scene, played up to its first frame of play; the launcher only runs when waves are wanted.</summary>
	public static Scene Start(bool waves = false)
	{
		var scene = new Scene();
		// The launcher stays off unless waves are wanted, so random spawners cannot get in a
		// test's way.
		scene.launcher.SetActive(waves);
		Frames(1);
		// The first frame brings up the instructions, and Return then starts the game.
		Frames(1, KeyCode.Return);
		while(G.currentResetPhase != G.ResetPhase.DONE)
		{
			Frames(1);
		}
		return scene;
	}

	public static void Frames(int count, params KeyCode[] keys)
	{
		for(int i = 0; i < count; i++)
		{
			// Every frame has the same fixed step, so a number of frames stands for a time: 60
			// frames is one second.
			Engine.RunFrame(1f / 60f, keys);
		}
	}

	/// <summary>Takes an object from the pool and puts it on the worm's path, this far round the tube ahead of it.</summary>
	public static GameObject Ahead(Scene scene, GameObject prefab, float theta = 0.06f)
	{
		var item = Poolable.GetFromPool(prefab);
		var at = scene.player.position;
		at.theta += theta;
		item.transform.position = at.toCartesian();
		return item;
	}

	/// <summary>Holds the right arrow until the worm has met the item or play has stopped.</summary>
	public static void RunInto(GameObject item)
	{
		// The loop stops after 60 frames, so an item the worm misses cannot hold the test up.
		for(int i = 0; i < 60 && item.activeSelf && G.currentResetPhase == G.ResetPhase.DONE; i++)
		{
			Frames(1, KeyCode.RightArrow);
		}
	}

	/// <summary>Runs into an electrode, then plays on through the reset to the next frame of play.</summary>
	public static void Die(Scene scene)
	{
		RunInto(Ahead(scene, scene.electrodePrefab));
		while(G.currentResetPhase != G.ResetPhase.DONE)
		{
			Frames(1);
		}
	}

	/// <summary>The active copies that the pool has made of the prefab of this name.</summary>
	public static GameObject[] Copies(string name)
	{
		// Unity names each instantiated copy after its prefab with "(Clone)" added.
		return Engine.objects.Where(o => o.activeInHierarchy && o.name == name + "(Clone)").ToArray();
	}
}
