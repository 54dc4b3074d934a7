/*
 * Finds what the player touches in the DONE phase by sweeping a sphere from last frame's position
 * to this one's, with an overlap test as a fallback. A battery adds one power and one point when
 * power isn't full, and goes back to the pool. A baddy is pooled if the player is invulnerable;
 * otherwise setting phase BEGIN starts the death sequence. DO_RESET copies the reset position into
 * oldPosition, so the first sweep after a reset doesn't span the jump back to the start.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour {

    PlayerControl playerControl;

    Vector3 oldPosition;

    public float collisionRadius = 1.5f;

    void Start() {
        if (null == playerControl) {
            playerControl = gameObject.GetComponent<PlayerControl>();
            // Seeds the sweep start, so the first CollisionCheck doesn't sweep from the origin.
            oldPosition = playerControl.position.toCartesian();
        }
    }

    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.DO_RESET:
                Reset();
                break;
            case G.ResetPhase.DONE:
                CollisionCheck();
                break;
        }
    }

    void CollisionCheck() {
        Vector3 newPosition = playerControl.position.toCartesian();

        RaycastHit hitInfo;

        Vector3 displacement = newPosition - oldPosition;
        Vector3 direction = displacement.normalized;
        // The sweep covers at least 0.5 units, so a 0.2 unit step still casts 0.5 units.
        float distance = Mathf.Max(0.5f, displacement.magnitude);


        Ray castRay = new Ray(oldPosition, direction);

        Collider hit = null;
        if (Physics.SphereCast(castRay, collisionRadius, out hitInfo, distance)) {
            hit = hitInfo.collider;
        }
        else {
            // the cast passes over what the worm already touches, and sweeps nothing while it stands still
            foreach (Collider touching in Physics.OverlapSphere(newPosition, collisionRadius)) {
                // Skips the player's own collider; when several others overlap, the last one in
                // the array is kept.
                if (touching.gameObject != gameObject) {
                    hit = touching;
                    // An overlap gives no contact point, so the other object's position stands in
                    // as the explosion spot.
                    hitInfo.point = touching.transform.position;
                }
            }
        }

        if (hit) {
            switch (hit.tag) {
                case "Battery":
                    // At full power the battery is left in place and isn't collected.
                    if (playerControl.currentPower < playerControl.maxPower) {
                        playerControl.currentPower = Mathf.Min(playerControl.maxPower, playerControl.currentPower + 1);
                        Poolable.ReturnToPool(hit.gameObject);
                        Score.current++;
                        Debug.Log("<<SOUND AND PARTICLES HERE - power up>>");

                        if (playerControl.currentPower >= playerControl.maxPower) {
                            Debug.Log("<<SOUND AND PARTICLES HERE - invuln ready>>");
                        }
                    }
                    break;
                case "Baddy":
                    DoPlayerBaddyCollision(hit.gameObject, hitInfo.point);
                    break;
            }
        }

        // Updated whether or not something was hit, so the next sweep starts where this one ended.
        oldPosition = newPosition;
    }

    void Reset() {
        oldPosition = playerControl.position.toCartesian();
    }

    /// <summary>
    /// Lets callers that hold only the player GameObject trigger the hit; that object needs a
    /// PlayerCollision component.
    /// </summary>
    public static void DoPlayerBaddyCollision( GameObject player, GameObject baddy, Vector3 where ) {
        player.GetComponent<PlayerCollision>().DoPlayerBaddyCollision(baddy, where);
    }
    /// <summary>
    /// Both branches explode at where. Invulnerable, the baddy is pooled; otherwise phase BEGIN
    /// hands control to G's death sequence.
    /// </summary>
    public void DoPlayerBaddyCollision( GameObject baddy, Vector3 where ) {
        if (playerControl.isInvulnerable) {
            Explosion.SpawnExplosion(where);
            Poolable.ReturnToPool(baddy);
            Debug.Log("<<DESTROY SOUND AND PARTICLES HERE>>");
        }
        else {
            Explosion.SpawnExplosion(where);
            G.currentResetPhase = G.ResetPhase.BEGIN;
            Debug.Log("<<DEATH SOUND HERE>>");
        }
    }
}
