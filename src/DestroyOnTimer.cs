/*
 * Destroys its game object Time seconds after Awake, using the serialized Time.
 */
using UnityEngine;

public class DestroyOnTimer : MonoBehaviour
{
    public float Time;
    private void Awake()
    {
        Invoke("DestroyThaySelf", Time);
    }

    void DestroyThaySelf()
    {
        Destroy(gameObject);
    }
}
