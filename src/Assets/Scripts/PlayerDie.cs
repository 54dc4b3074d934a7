/*
 * Shrinks the player's eye white and pupil to nothing over the death sequence and restores them on
 * reset. BEGIN zeroes the timer and spawns an explosion at the player. WAIT_FOR_EXPLODE and
 * BEGIN_WIPE scale both eyes by an eased fraction of the time left, and DO_RESET puts the original
 * scales back.
 */
using UnityEngine;

public class PlayerDie : MonoBehaviour {
    /// <summary>
    /// Matches the two phases DoDeath runs in, 1.0 + 0.5 = 1.5 s, so the eyes finish shrinking as
    /// the wipe completes.
    /// </summary>
    private static readonly float DEATH_TIME = G.WAIT_FOR_EXPLODE_TIME + G.WIPE_IN_TIME;
    private readonly Easing.EasingFunc sizeEasing = Easing.quadInOut;

    public Transform eyeWhite, eyePupil;
    Vector3 eyeWhiteOriginalScale, eyePupilOriginalScale;

    float timer;

    // Use this for initialization
    void Start() {
        if (eyeWhite) {
            eyeWhiteOriginalScale = eyeWhite.localScale;
        }

        if (eyePupil) {
            eyePupilOriginalScale = eyePupil.localScale;
        }
    }

    // Update is called once per frame
    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.BEGIN:
                timer = 0;
                Explosion.SpawnExplosion(transform.position);
                break;
            case G.ResetPhase.WAIT_FOR_EXPLODE:
            case G.ResetPhase.BEGIN_WIPE:
                DoDeath();
                break;
            case G.ResetPhase.DO_RESET:
                Reset();
                break;
        }
    }
    void DoDeath() {
        timer += Time.deltaTime;
        // Halfway, at 0.75 s, t is 0.5 and the easing gets 1 − 0.5.
        float t = timer / DEATH_TIME;
        float fac = sizeEasing(1 - t);
        eyePupil.localScale = eyePupilOriginalScale * fac;
        eyeWhite.localScale = eyeWhiteOriginalScale * fac;

    }

    void Reset() {
        eyePupil.localScale = eyePupilOriginalScale;
        eyeWhite.localScale = eyeWhiteOriginalScale;
    }
}
