/*
 * Reuses GameObjects by deactivating them instead of destroying them. A static dictionary maps
 * each prototype to a list of deactivated copies. ReturnToPool deactivates an object and files it
 * under its Poolable's prototype, while GetFromPool takes the most recently filed copy, or
 * instantiates one and stamps its prototype, then activates it. Objects with killOnReset return
 * themselves on DO_RESET.
 */
using UnityEngine;
using System.Collections.Generic;

public class Poolable : MonoBehaviour {
    public GameObject prototype;
    public bool killOnReset = true;
    /// <summary>
    /// Shared by every pooled type; either method creates it on first use.
    /// </summary>
    protected static Dictionary<GameObject, LinkedList<GameObject>> deadPools;

    // Use this for initialization
    void Start() {

    }

    public static void ReturnToPool(GameObject gameObject) {
        if (null == deadPools) {
            deadPools = new Dictionary<GameObject, LinkedList<GameObject>>();
        }

        GameObject prototype;

        // An object that is itself a prototype key is filed under itself.
        if (deadPools.ContainsKey(gameObject)) {
            prototype = gameObject;
        } else {
            Poolable poolable = gameObject.GetComponentInChildren<Poolable>();
            prototype = poolable.prototype;
        }

        // An object without a prototype is still deactivated but not filed, so it can't be handed
        // out again.
        if (prototype) {
            if (!deadPools.ContainsKey(prototype)) {
                deadPools.Add(prototype, new LinkedList<GameObject>());
            }

            deadPools[prototype].AddLast(gameObject);
        }

        // Deactivation also stops this Update, so a killOnReset object returns once per DO_RESET.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (killOnReset) {
            switch (G.currentResetPhase) {
                case G.ResetPhase.DO_RESET:
                    ReturnToPool(gameObject);
                    break;
            }
        }
    }

    public static GameObject GetFromPool(GameObject prototype) {
        GameObject pooledGO = null;

        if (prototype) {
            if (null == deadPools) {
                deadPools = new Dictionary<GameObject, LinkedList<GameObject>>();
            }

            if (deadPools.ContainsKey(prototype)) {
                LinkedList<GameObject> suitablePrototypeGOs = deadPools[prototype];
                if (suitablePrototypeGOs.Count > 0) {
                    // Taking from the end makes the pool last-in, first-out.
                    pooledGO = suitablePrototypeGOs.Last.Value;
                    suitablePrototypeGOs.RemoveLast();
                }
            }

            if (null == pooledGO) {
                pooledGO = Instantiate(prototype);
                // The prototype's hierarchy needs a Poolable, so the copy can later be filed.
                Poolable poolable = pooledGO.GetComponentInChildren< Poolable>();

                poolable.prototype = prototype;
            }

            pooledGO.SetActive(true);
        }

        // Stays null only when no prototype was given.
        return pooledGO;
    }
}
