/*
 * Flies a pooled marker from startPosition to endPosition over MAXLIFETIME seconds and drops a
 * pooled copy of whatToSpawn at endPosition near the end. It does nothing outside DONE, and its
 * fields are filled in by LaunchSpawners.ShootSpawner.
 */
using UnityEngine;

/// <summary>
/// This moves the spawner along its path and shrinks its inner quad;
/// when it shrinks out of existence, it returns to the pool
/// </summary>
public class Spawner : MonoBehaviour
{
	public static readonly float MAXLIFETIME = 2.5f;

	public CylindricalCoord startPosition = CylindricalCoord.zero;
	public CylindricalCoord endPosition = CylindricalCoord.zero;
	private readonly Easing.EasingFunc moveEasing = Easing.quadInOut;
	private readonly Easing.EasingFunc shrinkEasing = Easing.quadInOut;
	private readonly float SHRINKTIME = 0.5f;
	private readonly float SPAWNTIME = 0.25f;
	public GameObject whatToSpawn = null;

	[SerializeField]
	public float lifeTime;

	private Transform innerQuad;
	private float usualSize = 3.5f;

	protected static GameObject originalInstance;

	private void Awake()
	{
		if(null == originalInstance)
		{
			originalInstance = gameObject;
		}
	}

	private void Start()
	{
		if(!innerQuad)
		{
			innerQuad = transform.Find("Quad");
			usualSize = innerQuad.localScale.x;
		}
	}

	private void Update()
	{
		if(G.currentResetPhase != G.ResetPhase.DONE)
		{
			return;
		}

		float oldLifeTime = lifeTime;
		lifeTime -= Time.deltaTime;

		// This fires once, on the frame lifeTime crosses 0.25, which falls inside the shrink
		// phase.
		if(oldLifeTime > SPAWNTIME && lifeTime <= SPAWNTIME)
		{
			if(whatToSpawn)
			{
				var whatGO = Poolable.GetFromPool(whatToSpawn);
				whatGO.transform.position = endPosition.toCartesian();
			}
		}

		if(lifeTime > 0f)
		{
			// The argument reaches 1 when lifeTime hits SHRINKTIME, (2.5 − 0.5) / (2.5 − 0.5), so
			// travel ends as shrinking begins.
			var t = moveEasing((MAXLIFETIME - lifeTime) / (MAXLIFETIME - SHRINKTIME));
			var cyl = CylindricalCoord.Lerp(startPosition, endPosition, t);
			transform.position = cyl.toCartesian();
			innerQuad.localScale = Vector3.one * usualSize;
			if(lifeTime <= SHRINKTIME)
			{
				// The scale falls from full size at lifeTime 0.5 to zero at 0, following
				// quadInOut.
				var s = shrinkEasing(lifeTime / SHRINKTIME);
				innerQuad.localScale = Vector3.one * usualSize * s;
			}
		}
		else
		{
			Poolable.ReturnToPool(gameObject);
		}
	}
}
