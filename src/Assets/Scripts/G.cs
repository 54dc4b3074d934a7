/*
 * Runs the game's global phase machine, which every other script reads through the static
 * currentResetPhase to decide what to do each frame. Start moves from DO_RESET to GAME_LOADED,
 * then Update advances through TickTimer: INSTRUCTIONS waits for a key, then DO_RESET, RESET_DONE
 * and END_WIPE lead to DONE, where play happens. A baddy hit sets BEGIN from outside, which leads
 * through WAIT_FOR_EXPLODE and BEGIN_WIPE back to DO_RESET. OnGUI draws wipeTexture over the whole
 * screen, with the timer's progress giving its alpha, so the screen is covered while objects
 * reset.
 */
using UnityEngine;

public class G : MonoBehaviour {
    public enum ResetPhase {
        GAME_LOADED, INSTRUCTIONS, BEGIN,
        WAIT_FOR_EXPLODE, BEGIN_WIPE, DO_RESET, RESET_DONE, END_WIPE, DONE
    };

    public static readonly float
        WAIT_FOR_EXPLODE_TIME = 1.0f;

    public static readonly float
        WIPE_IN_TIME = 0.5f,
        WIPE_OUT_TIME = 0.5f;
    public static readonly string instructions =
        "<size=50><b>BATTERY WORM</b></size>\n" +
        "\n" +
        "<size=20>Arrows to move\n" +
        "Collect batteries for points, and to increase speed\n" +
        "(can't collect if full on power)\n" +
        "Once full on power, press space to go invulverable!\n" +
        "Avoid the baddies!\n" +
        "Go for a high score!\n" +
        "</size>\n" +
        "<b>Press any key to begin</b>";
    public static ResetPhase currentResetPhase = ResetPhase.DO_RESET;
    /// <summary>
    /// Seconds spent in the current phase; it is zeroed on each change, and OnGUI divides it by the
    /// wipe time to get fade progress.
    /// </summary>
    private static float ResetTimer = -1;

    public static PlayerControl player;
    public Texture wipeTexture;

    public static G instance;

    public GameObject explosionPrefab;
    public GUIStyle style;

    void Start() {
        instance = this;
        currentResetPhase = ResetPhase.GAME_LOADED;
        ResetTimer = 0.0f;
    }

    void Update() {
        // A phase with a zero limit lasts one G.Update, yet each script still sees it once:
        // scripts that update before G see it in the next frame, and those after G see it in the
        // same frame.
        switch (currentResetPhase) {
            case ResetPhase.GAME_LOADED:
                TickTimer(0.0f, ResetPhase.INSTRUCTIONS);
                break;
            case ResetPhase.INSTRUCTIONS:
                // Input.anyKey stays true while any key is held; with a limit of 0 the phase
                // changes on the first such frame.
                if (Input.anyKey) {
                    TickTimer(0.0f, ResetPhase.DO_RESET);
                }
                break;
            case ResetPhase.BEGIN:
                TickTimer(0.0f, ResetPhase.WAIT_FOR_EXPLODE);
                break;
            case ResetPhase.WAIT_FOR_EXPLODE:
                TickTimer(WAIT_FOR_EXPLODE_TIME, ResetPhase.BEGIN_WIPE);
                break;
            case ResetPhase.BEGIN_WIPE:
                TickTimer(WIPE_IN_TIME, ResetPhase.DO_RESET);
                break;
            case ResetPhase.DO_RESET:
                TickTimer(0.0f, ResetPhase.RESET_DONE);
                break;
            case ResetPhase.RESET_DONE:
                TickTimer(0.0f, ResetPhase.END_WIPE);
                break;
            case ResetPhase.END_WIPE:
                TickTimer(WIPE_OUT_TIME, ResetPhase.DONE);
                break;
            case ResetPhase.DONE:
            default:
                break;
        }
    }

    /// <summary>
    /// Adds this frame's time and, once the total reaches limit, switches to next and zeroes the
    /// timer, dropping any overshoot. A limit of 0 switches on the first call;
    /// WAIT_FOR_EXPLODE_TIME of 1.0 takes about 60 frames at 60 fps.
    /// </summary>
    private bool TickTimer(float limit, ResetPhase next) {
        bool triggerred = false;
        G.ResetTimer += Time.deltaTime;
        if (G.ResetTimer >= limit) {
            G.currentResetPhase = next;
            G.ResetTimer = 0;
            triggerred = true;
        }

        return triggerred;
    }

    private readonly Easing.EasingFunc
        wipeInEasing = Easing.quadInOut,
        wipeOutEasing = Easing.quadInOut;

    void OnGUI() {
        // OnGUI runs for several events per frame; drawing only on Repaint draws once.
        if (Event.current.type.Equals(EventType.Repaint))
            switch (currentResetPhase) {
                case ResetPhase.BEGIN_WIPE: {
                        // The ratio runs from 0 to 1 over 0.5 s, so the eased alpha fades the
                        // cover in; at 0.25 s the input is 0.5.
                        float alpha = wipeInEasing(ResetTimer / WIPE_IN_TIME);
                        GUI.color = new Color(1f, 1f, 1f, alpha);
                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), wipeTexture);
                    }
                    break;
                case ResetPhase.GAME_LOADED:
                case ResetPhase.DO_RESET:
                case ResetPhase.RESET_DONE:
                    // Load and the two one-frame reset phases keep the screen fully covered.
                    GUI.color = new Color(1f, 1f, 1f, 1f);
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), wipeTexture);
                    break;
                case ResetPhase.END_WIPE: {
                        float alpha = wipeOutEasing(ResetTimer / WIPE_OUT_TIME);
                        // The eased value rises over WIPE_OUT_TIME, so 1 minus it fades the cover
                        // out.
                        GUI.color = new Color(1f, 1f, 1f, 1f - alpha);
                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), wipeTexture);
                    }
                    break;
                case ResetPhase.INSTRUCTIONS: {
                        GUI.color = new Color(1f, 1f, 1f, 1f);
                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), wipeTexture);

                        GUI.color = new Color(0f, 0f, 0f, 1f);
                        // The black text sits in the middle half of the screen, starting a quarter
                        // of the way in on each axis.
                        GUI.Label(new Rect(0.25f * Screen.width, 0.25f * Screen.height, 0.5f * Screen.width, 0.5f * Screen.height), instructions, style);
                    }
                    break;
                default:
                    break;
            }
    }
}
