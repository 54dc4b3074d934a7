/*
 * Steers an enemy over the cylinder at the player's radius, turning by degrees toward the player,
 * ramping up to desiredSpeed and staying between minHeight and maxHeight. Each step is sphere-cast
 * so that hits on Baddy or Player objects are acted on.
 */
using UnityEngine;

public class Grunt : MonoBehaviour
{
	[SerializeField]
	public float maxHeight = 10f;
	[SerializeField]
	public float minHeight = -10f;
	[SerializeField]
	public float desiredSpeed = 15f;
	[SerializeField]
	public float accelTime = 0.5f;
	[SerializeField]
	public float turnRadius = 10f;
	[SerializeField]
	public float collisionRadius = 1.5f;

	private float currentSpeed;
	private float currentDirection;
	private bool initTurnNeeded;

	private void OnEnable()
	{
		initTurnNeeded = true;
		currentDirection = 0f;
		currentSpeed = 0f;
	}

	private void Update()
	{
		switch(G.currentResetPhase)
		{
			case G.ResetPhase.DO_RESET:

				break;
			case G.ResetPhase.DONE:
				var myCylPos = new CylindricalCoord(transform.position);
				var playerCylPos = G.player.position;

				// With desiredSpeed 15 and accelTime 0.5 this is 30 per second², so full speed
				// comes after half a second.
				float accel = desiredSpeed / accelTime;
				currentSpeed = Mathf.MoveTowards(currentSpeed, desiredSpeed, Time.deltaTime * accel);

				float dZ = playerCylPos.z - myCylPos.z;
				float dTheta = Util.WrapRange(playerCylPos.theta - myCylPos.theta, -Mathf.PI, Mathf.PI);
				// Multiplying by r turns the angle gap into arc length, so 10 up and 10 along
				// gives a heading of π/4.
				float targetDirection = Mathf.Atan2(dZ, playerCylPos.r * dTheta);

				float lerpSpeed = currentSpeed / turnRadius;
				// The turn rate is speed over turnRadius, 15/10 = 1.5 per second, and the first
				// frame after enabling snaps straight to the target.
				currentDirection = initTurnNeeded ? targetDirection : Util.WrappedLerp(currentDirection, targetDirection, lerpSpeed * Time.deltaTime, -Mathf.PI, Mathf.PI);
				initTurnNeeded = false; 

				// Dividing the sideways speed by r turns it into an angular rate.
				var velocity = new CylindricalCoord(0f, currentSpeed * Mathf.Cos(currentDirection) / playerCylPos.r, currentSpeed * Mathf.Sin(currentDirection));
				myCylPos.r = playerCylPos.r;
				myCylPos.theta = Util.WrapRadians(myCylPos.theta + velocity.theta * Time.deltaTime);
				myCylPos.z += velocity.z * Time.deltaTime;
				if(myCylPos.z < minHeight)
				{
					myCylPos.z = minHeight;
					velocity.z = 0f;
				}
				if(myCylPos.z > maxHeight)
				{
					myCylPos.z = maxHeight;
					velocity.z = 0f;
				}

				var oldPos = transform.position;
				transform.position = CollisionCheckMotion(transform.position, myCylPos.toCartesian());
				var stepMovement = transform.position - oldPos;
				var pointMe = Vector3.ProjectOnPlane(stepMovement, Camera.main.transform.position - transform.position);
				transform.rotation = Quaternion.LookRotation(Camera.main.transform.position, pointMe);

				break;
		}
	}

	private Vector3 CollisionCheckMotion(Vector3 from, Vector3 to)
	{
		int oldLayer = gameObject.layer;
		// Moving to Ignore Raycast during the cast keeps the sphere from hitting this grunt's own
		// collider, and the old layer is restored afterward.
		gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

		RaycastHit hit;
		var delta = (to - from);
		var deltaDir = delta.normalized;
		// The floor of 0.5 lets a nearly still grunt still probe around itself.
		float dist = Mathf.Max(0.5f, delta.magnitude);
		var ray = new Ray(from, deltaDir);
		if(Physics.SphereCast(ray, collisionRadius, out hit, dist))
		{
			switch(hit.collider.tag)
			{
				case "Baddy":
					Explosion.SpawnExplosion(hit.point);
					// A coin flip picks which of the two colliding enemies goes back to the pool.
					if(Random.value < 0.5f)
					{
						Poolable.ReturnToPool(this.gameObject);
					}
					else
					{
						Poolable.ReturnToPool(hit.collider.gameObject);
					}
					break;
				case "Player":
					PlayerCollision.DoPlayerBaddyCollision(hit.collider.gameObject, this.gameObject, hit.point);
					break;
			}
		}

		gameObject.layer = oldLayer;
		return to;
	}
}
