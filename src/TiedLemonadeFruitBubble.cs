/*
 * The speeds are the same as the base bubble, but the ready-time ranges are longer. For example,
 * tier 0 ripens after 5 to 7.5 s instead of 3.5 to 7 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class TiedLemonadeFruitBubble : LemonadeFruitBubble
{
    protected override void SetPredefinedParameters()
    {
        preDefinedSpeed = new List<float>() { 0.05f, 0.08f, 0.1f, 0.13f, 0.15f };
        
        predefinedReadyToCutMinTime = new List<float>() { 5.0f, 3.5f, 2.2f, 2.0f, 1.5f };
        predefinedReadyToCutMaxTime = new List<float>() { 7.5f, 4.5f, 3.5f, 2.8f, 2.5f };

    }
    
}
