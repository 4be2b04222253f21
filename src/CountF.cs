/*
 * Serializable pair of float speed bounds; the constructor takes the minimum before the maximum.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CountF
{

    public float MaxMagnitude;
    public float MinMagnitude;

    public CountF(float min, float max)
    {
        this.MinMagnitude = min;
        this.MaxMagnitude = max;
    }
}
