/*
 * Copies the target's world rotation onto this object each frame, falling back to the main camera,
 * and keeps the last rotation during WAIT_FOR_EXPLODE and BEGIN_WIPE.
 */
using UnityEngine;

class MatchRotation : MonoBehaviour {
    public Transform target;
    // Use this for initialization
    void Start() {
        if (null == target) {
            target = Camera.main.transform;
        }
    }

    // Update is called once per frame
    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.WAIT_FOR_EXPLODE:
            case G.ResetPhase.BEGIN_WIPE:
                break;
            default:
                transform.rotation = target.rotation;
                break;
        }
    }
}
