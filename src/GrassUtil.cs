using UnityEngine;

/// <summary>
/// Stretches the grass sprite across the width that the camera shows.
/// </summary>
public class GrassUtil : MonoBehaviour
{
    public Camera Camera;

    public void Set()
    {
        var width = Camera.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - Camera.ScreenToWorldPoint(Vector3.zero).x;
        var size = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        transform.localScale = new Vector3(width / size, transform.localScale.y, transform.localScale.z);
    }
}
