/*
 * Each late frame, while G.currentResetPhase is DO_RESET or DONE, places the camera outside the
 * followed player at the player's angle and aims it at the player, so it orbits with them.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
	[SerializeField]
	public PlayerControl playerToFollow;

	[SerializeField]
	public float distance = 50f;
	[SerializeField]
	public float yMovementScale = 0.25f;
	[SerializeField]
	public float yLookAtScale = 0.5f;

	private void LateUpdate()
	{
		switch (G.currentResetPhase)
		{
			case G.ResetPhase.DO_RESET:
			case G.ResetPhase.DONE:
				if (playerToFollow)
				{
					var coord = playerToFollow.position;
					// With r 100 and distance 50 the camera sits 150 out along theta, raised by
					// yMovementScale times the player's z.
					transform.position = playerToFollow.center + yMovementScale * coord.z * Vector3.up + (coord.r + distance) * new Vector3(Mathf.Cos(coord.theta), 0f, Mathf.Sin(coord.theta));
					// yLookAtScale 0.5 aims halfway between the center's height and the player's
					// height.
					transform.LookAt(new Vector3(playerToFollow.transform.position.x, Mathf.Lerp(playerToFollow.center.y, playerToFollow.transform.position.y, yLookAtScale), playerToFollow.transform.position.z));
				}
				break;
		}
	}
}
