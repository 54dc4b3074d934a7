/*
 * Scrolls the trail material's main texture sideways at a rate tied to the player's speed during
 * play, and manages the trail's lifetime around a death. WAIT_FOR_EXPLODE raises the trail time to
 * 60 s so the existing trail lingers, and RESET_DONE clears the trail and restores the original
 * time.
 */
using UnityEngine;

public class ScrollTrailTexture : MonoBehaviour {
    public PlayerControl playerControl;
    protected Material material;
    protected TrailRenderer trailRenderer;
    protected float originalTimeSetting;
    public float scale = -0.05f;
    public float constant = -1.0f;

    protected Vector2 offset = new Vector2();
    // Use this for initialization
    void Start() {
        trailRenderer = gameObject.GetComponent<TrailRenderer>();
        originalTimeSetting = trailRenderer.time;
        // Unity's renderer.material gives this renderer its own material instance, so the
        // scrolling offset affects only this trail.
        material = trailRenderer.material;
    }

    // Update is called once per frame
    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.WAIT_FOR_EXPLODE:
                trailRenderer.time = 60;
                break;
            case G.ResetPhase.DONE:
                float speed = 0;
                if (playerControl) {
                    speed = playerControl.GetCurrentSpeed();
                }

                // The rate is scale·speed + constant per second: at speed 30 that is -0.05·30 − 1
                // = -2.5. The C# remainder keeps the sign, so the offset stays within (-1, 1).
                offset.x = (offset.x + (scale * speed + constant) * Time.deltaTime) % 1;
                material.SetTextureOffset("_MainTex", offset);
                break;
            case G.ResetPhase.RESET_DONE:
                trailRenderer.Clear();
                trailRenderer.time = originalTimeSetting;
                break;
        }

    }
}
