/*
 * Orbits this object at fixed radius r and height z with an angular speed that changes steadily by
 * acceleration, and restarts from startTheta and startingSpeed on DO_RESET.
 */
using UnityEngine;

public class SpawnerLauncherMovement : MonoBehaviour
{
	[SerializeField]
	public float r = 100f;
	[SerializeField]
	public float z = 26f;
	[SerializeField]
	public float acceleration = -0.25f;
	public float startTheta;
	public float startingSpeed;

	protected float speed;
	protected CylindricalCoord position;

	private void Start()
	{
		Reset();
	}


	private void Update()
	{
		if(G.currentResetPhase == G.ResetPhase.DO_RESET)
		{
			Reset();
		}
		else if(G.currentResetPhase != G.ResetPhase.DONE)
		{
			return;
		}

		var oldSpeed = speed;
		speed += acceleration * Time.deltaTime;

		position.r = r;
		// Averaging old and new speed integrates exactly under constant acceleration: speed 1 with
		// acceleration −0.25 adds 0.875 radians over one second.
		position.theta += 0.5f * (speed + oldSpeed) * Time.deltaTime;
		position.z = z;

		transform.position = position.toCartesian();
	}

	private void Reset()
	{
		position.r = r;
		position.theta = startTheta;
		position.z = z;
		speed = startingSpeed;
	}

}
