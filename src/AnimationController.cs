/*
 * Forwards an animation-completion callback to the assigned truck script's handler.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public TruckScript TruckScript;
    public void OnGoOutAnimationCompleted()
    {
        TruckScript.OnGoOutanimationCompleted();
    }
}
