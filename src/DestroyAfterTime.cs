/*
 * Destroys its own game object two seconds after Awake.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    void Awake() {
        Invoke("DestroyThaySelf", 2.0f);
    }

    void DestroyThaySelf() {
        Destroy(gameObject);
    }
}
