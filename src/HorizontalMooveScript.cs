/*
 * Forces the body's velocity each physics step unless a collision has opened a one-second window
 * in which physics picks the direction. When the window closes, the x sign is kept and a new speed
 * between 1.2 and 1.6 is drawn.
 */
using UnityEngine;


/// <summary>
/// Moves along x, at unit speed at first. After a hit, it keeps the bounced direction and uses a new speed.
/// </summary>
public class HorizontalMooveScript : CircleMoveScript
{
    private bool _changingDirection = false;
    private float _direction = -1f;
    private float _speed = 1f;
    protected void Start()
    {
        if (!_pause)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(_direction, 0);
        }
    }

    void FixedUpdate()
    {
        if (!_pause)
        {
            if (!_changingDirection)
            {
                MooveHorizontally();
            }
            else
            {
                // Keeps the bounced direction, including any y part, and rescales it to _speed.
                GetComponent<Rigidbody2D>().velocity = _speed * GetComponent<Rigidbody2D>().velocity.normalized;
            }
        }

        this.MagnitudeTrace = GetComponent<Rigidbody2D>().velocity.magnitude;
    }

    protected void MooveHorizontally()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(_direction * _speed, 0);
    }

    protected void OnCollisionEnter2D(Collision2D col)
    {
        if (_changingDirection)
        {
            return;
        }

        _changingDirection = true;
        // Hits during an open window are ignored, so only one timer runs at a time.
        Invoke("onDirectionChanged", 1);
    }


    private void onDirectionChanged()
    {
        _changingDirection = false;

        _direction = Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x);
        _speed = UnityEngine.Random.Range(1.2f, 1.6f);
    }

}
