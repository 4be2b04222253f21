/*
 * Every two seconds launches the body at speed 25 in a random direction and stops it one second
 * later; KeepMoving is empty, so no speed correction applies.
 */
using System;
using UnityEngine;

public class AccelStopMoveScript : CircleMoveScript
{

    float _accelLength = 2;

    void Start()
    {
        InvokeRepeating("Accelerate", 0f, 2F);
    }

    void Accelerate()
    {
        GetComponent<Rigidbody2D>().velocity = UnityEngine.Random.insideUnitCircle.normalized * 5;
        GetComponent<Rigidbody2D>().velocity *= 5f;

        Invoke("Stop", 1f);
    }

    void Stop()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    protected override void KeepMoving()
    {
    }
}
