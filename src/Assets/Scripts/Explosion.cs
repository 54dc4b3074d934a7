/*
 * Plays a pooled particle effect and returns its GameObject to the pool once the particles stop;
 * OnEnable restarts the effect each time the pooled object is reused.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	private ParticleSystem cachedParticleSystem;

	private void Start()
	{
		cachedParticleSystem = gameObject.GetComponent<ParticleSystem>();
		if(!cachedParticleSystem.isPlaying)
		{
			cachedParticleSystem.Play(false);
		}
	}

	private void OnEnable()
	{
		// On the very first enable Start has not yet cached the system, so Start handles playback.
		if(!cachedParticleSystem)
		{
			return;
		}
		cachedParticleSystem.Stop();
		cachedParticleSystem.Clear();
		if(!cachedParticleSystem.isPlaying)
		{
			cachedParticleSystem.Play(false);
		}
	}

	private void Update()
	{
		if(!cachedParticleSystem.isPlaying)
		{
			Poolable.ReturnToPool(gameObject);
		}
	}

	public static void SpawnExplosion(Vector3 position)
	{
		var explosionGO = Poolable.GetFromPool(G.instance.explosionPrefab);
		explosionGO.transform.position = position;
		explosionGO.transform.rotation = Quaternion.LookRotation(Camera.main.transform.position - position);
	}
}
