/*
 * Moves this object away from where it started toward the arrow-key direction, by at most
 * offsetScale, and holds it still during the BEGIN_WIPE phase.
 */
using UnityEngine;

public class EyeLook : MonoBehaviour {
    Vector3 originalOffset;
    public float offsetScale = 0.2f;
    void Start() {
        originalOffset = transform.localPosition;
    }

    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.BEGIN_WIPE:
                return;
        }

        Vector3 tilt = new Vector3(
            Input.GetAxis("Horizontal"),
            Input.GetAxis("Vertical"),
            0);
        // A diagonal press gives (1,1) with magnitude 1.414, and normalizing it to (0.707,0.707)
        // keeps the shift within offsetScale.
        if (tilt.magnitude > 1) {
            tilt.Normalize();
        }
        Vector3 displace = new Vector3(offsetScale * tilt.x, offsetScale * tilt.y, 0);
        transform.localPosition = originalOffset + displace;
    }
}
