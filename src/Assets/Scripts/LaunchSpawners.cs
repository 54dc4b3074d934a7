/*
 * Runs a timed script of stages that fires spawner projectiles from this object's position. Each
 * stage sets its length, its launches per second and which prefabs a launch may carry. Update
 * advances the script in DONE and rewinds it in DO_RESET. Each launch picks a prefab and a landing
 * point, then hands both to a pooled Spawner.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaunchSpawners : MonoBehaviour
{
	[SerializeField]
	public GameObject spawnerPrefab;
	[SerializeField]
	public GameObject batteryPrefab;
	[SerializeField]
	public GameObject electrodePrefab;
	[SerializeField]
	public GameObject gruntPrefab;

	[SerializeField]
	public float minTargetZ = -25f;
	[SerializeField]
	public float maxTargetZ = 25f;

	class SpawnerStage
	{
		public float duration;
		public float spawnRate;
		public List<GameObject> spawnables;

		public SpawnerStage(float duration, float spawnRate, List<GameObject> spawnables)
		{
			this.duration = duration;
			this.spawnRate = spawnRate;
			this.spawnables = spawnables;
		}
	}

	List<SpawnerStage> script;
	int stageIndex = 0;
	float stageTime = 0f;
	float launchProgress = 0f;

	SpawnerStage currentStage
	{
		get { return script[stageIndex]; }
	}
	
	private void Start()
	{
		if(script == null)
		{
			// The script is built from the prefab fields as they stand at Start. A null list makes
			// a stage launch nothing, and repeated entries weight the pick, so two electrodes, two
			// grunts and one battery give 40/40/20 odds.
			script = new List<SpawnerStage> {
				new SpawnerStage(0f,	0f,		null),
				new SpawnerStage(0.25f,	0.25f,	new List<GameObject>{gruntPrefab}),
				new SpawnerStage(1f,	10f,		new List<GameObject>{batteryPrefab}),
				new SpawnerStage(10f,	1f,		null),
				new SpawnerStage(10f,	0.25f,	new List<GameObject>{electrodePrefab, gruntPrefab}),					

				new SpawnerStage(3f,	2f,		new List<GameObject>{batteryPrefab}),
				new SpawnerStage(10f,	0.5f,	new List<GameObject>{electrodePrefab, batteryPrefab, gruntPrefab}),

				new SpawnerStage(10f,	0.5f,	new List<GameObject>{electrodePrefab, gruntPrefab}),
				new SpawnerStage(2.5f,	2f,		new List<GameObject>{electrodePrefab, gruntPrefab}),
				new SpawnerStage(5f,	1f,		null),

				new SpawnerStage(1f,	1f,		new List<GameObject>{batteryPrefab}),
				new SpawnerStage(30f,	0.25f,	new List<GameObject>{electrodePrefab, batteryPrefab, gruntPrefab}),

				new SpawnerStage(30f,	0.25f,	new List<GameObject>{electrodePrefab, batteryPrefab, gruntPrefab}),
				new SpawnerStage(30f,	0.2f,	new List<GameObject>{electrodePrefab, electrodePrefab, gruntPrefab, gruntPrefab, batteryPrefab}),
				new SpawnerStage(2.5f,	2f,		new List<GameObject>{electrodePrefab, gruntPrefab}),
				new SpawnerStage(60f,	0.2f,	new List<GameObject>{electrodePrefab, electrodePrefab, gruntPrefab, gruntPrefab, batteryPrefab})
			};
		}
	}

	private void Update()
	{
		switch(G.currentResetPhase)
		{
			case G.ResetPhase.DO_RESET:
				Reset();
				break;
			case G.ResetPhase.DONE:
				ProcessStage();
				break;
		}
	}

	private void ProcessStage()
	{
		stageTime += Time.deltaTime;
		ProcessLaunchCountdown();
		// The countdown runs at the old stage's rate before the stage check, so a stage's last
		// frame still launches under its own settings.
		if(stageTime >= currentStage.duration)
		{
			// Subtracting instead of zeroing carries the overshoot into the next stage, so timings
			// do not drift.
			stageTime -= currentStage.duration;
			MoveToNextStage();
		}
	}

	private void MoveToNextStage()
	{
		// The last stage never ends and keeps repeating its rate and list.
		if(stageIndex < script.Count - 1)
		{
			++stageIndex;
			// Setting progress to full makes the new stage launch on its next frame instead of
			// waiting one interval.
			launchProgress = 1f;
		}
	}

	private void ProcessLaunchCountdown()
	{
		// spawnRate counts launches per second, so 0.25 means one every 4 seconds; at most one
		// launch happens per frame.
		launchProgress += currentStage.spawnRate * Time.deltaTime;
		if(launchProgress >= 1f)
		{
			launchProgress -= 1f;
			DoLaunch();
		}
	}

	private void DoLaunch()
	{
		var list = currentStage.spawnables;
		if(list != null)
		{
			var what = list[Random.Range(0, list.Count)];
			if(null != what)
			{
				var cylStart = new CylindricalCoord(transform.position);
				var targetZ = Random.Range(minTargetZ, maxTargetZ);
				// The landing point keeps the radius, shifts the angle by up to ±π/8 and picks a
				// random height between minTargetZ and maxTargetZ.
				var cylEnd = new CylindricalCoord(cylStart.r, cylStart.theta + Random.Range(-0.125f, 0.125f) * Mathf.PI, targetZ);
				ShootSpawner(cylStart, cylEnd, what);
			}
		}
	}

	public void ShootSpawner(CylindricalCoord startPosition, CylindricalCoord endPosition, GameObject whatToSpawn)
	{
		var spawnerGO = Poolable.GetFromPool(spawnerPrefab);
		var spawner = spawnerGO.GetComponentInChildren<Spawner>();

		spawner.lifeTime = Spawner.MAXLIFETIME;
		spawner.startPosition = startPosition;
		spawner.endPosition = endPosition;
		spawner.whatToSpawn = whatToSpawn;
		spawner.transform.position = startPosition.toCartesian();
	}

	private void Reset()
	{
		stageIndex = 0;
		stageTime = 0f;
		launchProgress = 0f;
	}
}
