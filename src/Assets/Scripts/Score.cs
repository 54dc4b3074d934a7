/*
 * Keeps best, last and current scores as statics, which PlayerCollision raises during play. On
 * DO_RESET it moves current into last, updates best and zeroes current. Outside the load and
 * instructions screens it draws the three values in a half-transparent box at the top right.
 */
using UnityEngine;

public class Score : MonoBehaviour {
    public static int best = 0, last = 0, current = 0;
    public GUIStyle style;

    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.DO_RESET:
                last = current;
                // best is updated before current is zeroed, so the run just ended counts.
                best = Mathf.Max(best, current);
                current = 0;
                break;
        }
    }

    void OnGUI() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.GAME_LOADED:
            case G.ResetPhase.INSTRUCTIONS:
                break;
            default:
                if (Event.current.type.Equals(EventType.Repaint)) {
                    float w = 160, h = 82, v = 10;
                    Rect textBack = new Rect(Screen.width - w, 0, w, h);

                    // A 10 px inset on each side leaves a 140×62 label area.
                    Rect textMargin = new Rect(textBack.xMin + v, textBack.yMin + v, textBack.width - 2 * v, textBack.height - 2 * v);

                    GUI.color = new Color(0, 0, 0, 0.5f);
                    // Borrows G's wipe texture tinted half-transparent black, so G.instance must
                    // already be set.
                    GUI.DrawTexture(textBack, G.instance.wipeTexture);

                    GUI.color = new Color(1, 1, 1, 1);
                    GUI.Label(textMargin, string.Format("best: {0}\nlast: {1}\ncurrent: {2}", best, last, current), style);
                }
                break;
        }
    }
}
