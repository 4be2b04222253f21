/*
 * Launches the body at speed 5 in a random direction and multiplies its velocity by 15 every
 * second, while KeepMoving nudges speed back by factors of 1.2.
 */
using System;
using UnityEngine;

public class AccelReturnMovementScript : CircleMoveScript
{
    float _accelLength = 2;

    private void Start()
    {
        InvokeRepeating("Accelerate", 0f, 1f);
        GetComponent<Rigidbody2D>().velocity = UnityEngine.Random.insideUnitCircle.normalized * 5;
    }

    private void Accelerate()
    {
        GetComponent<Rigidbody2D>().velocity *= 15f;
    }

    protected override void KeepMoving()
    {
        if (GetComponent<Rigidbody2D>().velocity.magnitude < MinMagnitude)
        {
            GetComponent<Rigidbody2D>().velocity *= 1.2f;
        }

        // The cap is twice MaxMagnitude: with 5, a burst to 75 shrinks by 1.2 per call until it is
        // at most 10.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > MaxMagnitude * _accelLength)
        {
            GetComponent<Rigidbody2D>().velocity /= 1.2f;
        }
    }
}
