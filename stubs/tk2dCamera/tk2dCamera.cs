// Stands in for 2D Toolkit's tk2dCamera, plain: the camera on its object and a zoom factor.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1f;
    public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}
