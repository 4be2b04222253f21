/*
 * Every two seconds sets a random direction at speed 5, and every four seconds from the two-second
 * mark sets a random direction at speed 0.2.
 */
using System;
using UnityEngine;

public class ChangeDirectionMooveScript : CircleMoveScript
{

    void Start()
    {
        InvokeRepeating("Accelerate", 0f, 2F);
        InvokeRepeating("Deccelerate", 2f, 4f);

    }

    void Accelerate()
    {
        GetComponent<Rigidbody2D>().velocity = UnityEngine.Random.insideUnitCircle.normalized * 5;

    }

    void Deccelerate()
    {
        GetComponent<Rigidbody2D>().velocity = UnityEngine.Random.insideUnitCircle.normalized / 5;
    }
}
