/*
 * Recomputes each frame the renderer's world-space width as a public diameter.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    public float Diametr;

    private void Update()
    {
        Diametr = GetComponent<Renderer>().bounds.size.x;
    }
}
