/*
 * Moves the body along one of four diagonals by resetting its velocity every physics step. After
 * each hit, physics bounces it freely for one second before it locks onto the new diagonal. The
 * start direction takes a random sign on each axis, and MagnitudeTrace records the speed every
 * step, paused or not.
 */
using System;
using UnityEngine;

public class DiagonalMooveScript : CircleMoveScript
{

    private bool _changingDirection = false;
    private float _directionX = -1f;
    private float _directionY = -1f;
    private float _speed = 1f;
    protected void Start()
    {
        if (!_pause)
        {
            _directionX *= GeneralUtils.RandomSign();
            _directionY *= GeneralUtils.RandomSign();

            GetComponent<Rigidbody2D>().velocity = new Vector2(_directionX, _directionY);
        }
    }

    void FixedUpdate()
    {
        if (!_pause)
        {
            if (!_changingDirection)
            {
                MoveDiagonally();
            }
            else
            {
                // During the window the bounced direction is kept and only its length is set to
                // _speed, which starts at 1.
                GetComponent<Rigidbody2D>().velocity = _speed * GetComponent<Rigidbody2D>().velocity.normalized;
            }
        }

        this.MagnitudeTrace = GetComponent<Rigidbody2D>().velocity.magnitude;
    }

    protected void MoveDiagonally()
    {
        // Uses the unscaled signs, so steady speed is the square root of 2 whatever _speed holds.
        GetComponent<Rigidbody2D>().velocity = new Vector2(_directionX, _directionY);
    }

    protected void OnCollisionEnter2D(Collision2D col)
    {
        if (_changingDirection)
        {
            return;
        }

        _changingDirection = true;
        Invoke("onDirectionChanged", 1);
    }


    private void onDirectionChanged()
    {
        _changingDirection = false;

        // Mathf.Sign returns 1 for zero, so a stalled axis resumes in the positive direction.
        _directionX = Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x);
        _directionY = Mathf.Sign(GetComponent<Rigidbody2D>().velocity.y);
        _speed = UnityEngine.Random.Range(1.2f, 1.6f);
    }

    private Vector3 getRandomDirection()
    {
        int id = UnityEngine.Random.Range(1, 5);
        switch (id)
        {
            case 1: return Vector3.right;
            case 2: return Vector3.left;

            default: return Vector3.left;
        }
    }
}
