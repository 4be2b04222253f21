/*
 * Moves the body along y at unit speed, re-imposing the velocity every physics step except in the
 * one-second free-bounce window a collision opens; MagnitudeTrace records the speed every step.
 */
using UnityEngine;


public class VerticalMoveScript : CircleMoveScript
{
    private bool _changingDirection = false;
    private float _direction = -1f;
    private float _speed = 1f;

    protected void Start()
    {
        if (!_pause)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, _direction);
        }
    }

    void FixedUpdate()
    {
        if (!_pause)
        {
            if (!_changingDirection)
            {
                MoveVertically();
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = _speed * GetComponent<Rigidbody2D>().velocity.normalized;
            }
        }

        this.MagnitudeTrace = GetComponent<Rigidbody2D>().velocity.magnitude;
    }

    protected void MoveVertically()
    {
        // Ignores _speed, so the drawn speed only applies inside the bounce window.
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, _direction);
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

        // The new sign comes from the bounced y velocity; Mathf.Sign turns zero into 1.
        _direction = Mathf.Sign(GetComponent<Rigidbody2D>().velocity.y);
        _speed = UnityEngine.Random.Range(1.2f, 1.6f);
    }

}
