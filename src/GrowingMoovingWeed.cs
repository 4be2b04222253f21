/*
 * A GrowingWeed that, on Start, narrows its diameter range to 2–9 and changes both scale rates.
 */
using UnityEngine;
using Assets.Scripts.levelScene.Events;

public class GrowingMoovingWeed : GrowingWeed
{
    // Use this for initialization
    void Start()
    {
        MAX_DIAMETR = 9;
        MIN_DIAMETR = 2;
        DeflatingIndex = 0.04f;
        GrowIndex = 0.005f;
    }
}
