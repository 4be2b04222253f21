/*
 * Serializable pair of integer bounds; the constructor takes the minimum first.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Count
{

    public int MaxCount;
    public int MinCount;

    public Count(int min, int max)
    {
        this.MinCount = min;
        this.MaxCount = max;
    }
}
