/*
 * Builds the whole scene in code: it ends any earlier scene, then makes the game, camera, player,
 * tube and launcher objects, links the behaviours' fields to one another, and makes inactive
 * prefabs for the launcher and the game to copy. On an active object, the stub's AddComponent runs
 * Awake and OnEnable at once. Fields assigned on the lines after it are therefore first seen from
 * Start, which the first Engine.RunFrame calls.
 */
using UnityEngine;

/// <summary>
/// The game's scene, built in code from the real scripts as the editor's scene did, with plain values
/// (the scripts' own defaults where they have them) and blank placeholder art.
/// The prefabs are inactive templates that Poolable copies.
/// </summary>
public class Scene
{
	public readonly G game;
	public readonly PlayerControl player;
	public readonly Camera camera;
	public readonly ProceduralCylinder tube;
	public readonly GameObject launcher;
	public readonly GameObject spawnerPrefab, batteryPrefab, electrodePrefab, gruntPrefab, explosionPrefab;

	public Scene()
	{
		// This must come first: it marks everything in Engine.objects destroyed and empties the
		// list, so calling it later would also wipe the objects made here.
		Engine.NewScene();
		var blank = new Texture();

		var gameObject = new GameObject("Game");
		game = gameObject.AddComponent<G>();
		game.wipeTexture = blank;
		game.style = new GUIStyle();
		gameObject.AddComponent<Score>().style = new GUIStyle();
		gameObject.AddComponent<Escape>();

		var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		camera = cameraObject.AddComponent<Camera>();
		var cameraBehavior = cameraObject.AddComponent<CameraBehavior>();

		var playerObject = new GameObject("Player") { tag = "Player" };
		playerObject.AddComponent<SphereCollider>().radius = 1f;
		var invulnParticles = Child(playerObject, "Invuln Particles").AddComponent<ParticleSystem>();
		player = playerObject.AddComponent<PlayerControl>();
		player.invulnParticles = invulnParticles;
		player.unfilledPowerIconTexture = blank;
		// This is a second Texture, so the filled and unfilled icons are different objects in
		// Engine.drawn.
		player.filledPowerIconTexture = new Texture();
		player.iconMaterial = new Material();
		cameraBehavior.playerToFollow = player;
		playerObject.AddComponent<PlayerCollision>();
		var playerDie = playerObject.AddComponent<PlayerDie>();
		var eyes = Child(playerObject, "Eyes");
		eyes.AddComponent<EyeLook>();
		eyes.AddComponent<MatchRotation>();
		playerDie.eyeWhite = Child(eyes, "Eye White").transform;
		playerDie.eyePupil = Child(eyes, "Eye Pupil").transform;
		var trail = Child(playerObject, "Trail");
		trail.AddComponent<TrailRenderer>().material = new Material();
		trail.AddComponent<ScrollTrailTexture>().playerControl = player;

		var tubeObject = new GameObject("Tube");
		tubeObject.AddComponent<MeshFilter>();
		tubeObject.AddComponent<MeshRenderer>();
		tube = tubeObject.AddComponent<ProceduralCylinder>();
		tube.radius = 95f;
		tube.height = 20f;
		tube.radialSegments = 64;
		// RebuildMesh is called after radius, height and radialSegments are set, since whatever
		// the cylinder ran inside AddComponent saw only their defaults.
		tube.RebuildMesh();

		launcher = new GameObject("Launcher");
		launcher.AddComponent<SpawnerLauncherMovement>();
		var launchSpawners = launcher.AddComponent<LaunchSpawners>();

		// Prefab makes the object inactive before any behaviour is added, so none of the prefabs'
		// behaviours get Awake or OnEnable here; a copy gets them once it is set active.
		launchSpawners.spawnerPrefab = spawnerPrefab = Prefab("Spawner", "Untagged");
		spawnerPrefab.AddComponent<Spawner>();
		var quad = Child(spawnerPrefab, "Quad");
		quad.transform.localScale = Vector3.one * 3.5f;
		quad.AddComponent<MatchRotation>();
		launchSpawners.batteryPrefab = batteryPrefab = Item("Battery", "Battery");
		launchSpawners.electrodePrefab = electrodePrefab = Item("Electrode", "Baddy");
		launchSpawners.gruntPrefab = gruntPrefab = Item("Grunt", "Baddy");
		gruntPrefab.AddComponent<Grunt>();

		game.explosionPrefab = explosionPrefab = Prefab("Explosion", "Untagged");
		// main wraps this ParticleSystem, so setting loop and duration on the local copy changes
		// the prefab's system; its copies keep these values and stop playing once 1 s has passed
		// after Play.
		var explosionParticles = explosionPrefab.AddComponent<ParticleSystem>().main;
		explosionParticles.loop = false;
		explosionParticles.duration = 1f;
		explosionPrefab.AddComponent<Explosion>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Copies of these prefabs are named with "(Clone)" added, which is the name Program's Status
	/// counts by.
	/// </summary>
	static GameObject Prefab(string name, string tag)
	{
		var prefab = new GameObject(name) { tag = tag };
		prefab.SetActive(false);
		prefab.AddComponent<Poolable>();
		return prefab;
	}

	static GameObject Item(string name, string tag)
	{
		var item = Prefab(name, tag);
		item.AddComponent<SphereCollider>().radius = 1f;
		item.AddComponent<MatchRotation>();
		return item;
	}
}
