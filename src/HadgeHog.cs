/*
 * Uses the CircleMoveScript Pause flag as its sleep switch alongside _isSleeping: Update holds
 * Pause on while asleep, and WakeUp clears both. While awake, it faces its velocity and gets
 * kicked in a random direction whenever it slows below speed 1.
 */
using UnityEngine;

/// <summary>
/// Roams after a 3 second sleep and shrinks back any circle it hits that has grown from its initial
/// size and is not tied, then sleeps 5 seconds.
/// </summary>
public class HadgeHog : MonoBehaviour
{
    private CircleMoveScript _moveScript;
    private bool _isSleeping = true;

    void Start()
    {
        _moveScript = GetComponent<CircleMoveScript>();
        // Magnitude limits passed to the shared CircleMoveScript.
        _moveScript.MaxMagnitude = 2;
        _moveScript.MinMagnitude = 1;
        Invoke("WakeUp", 3);
    }

    private void Pause() {
        _moveScript.Pause = true;
    }

    private void WakeUp()
    {
        _isSleeping = false;
        _moveScript.Pause = false;
        GetComponent<Animator>().SetTrigger("move");
    }

    void Update()
    {
        if (_isSleeping)
        {
            _moveScript.Pause = true;
            return;
        }
        Vector2 rigidbodyVelocity = gameObject.GetComponent<Rigidbody2D>().velocity;
        if (rigidbodyVelocity != Vector2.zero)
        {
            // Faces the direction of travel; for example, velocity (0, 1) gives atan2 90°, a
            // quarter turn about z.
            float angle = Mathf.Atan2(rigidbodyVelocity.y, rigidbodyVelocity.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        if (GetComponent<Rigidbody2D>().velocity.magnitude < 1f)
        {
            KeepMoving();
        }
    }

    private void KeepMoving()
    {
        // No new kick is given while paused.
        if (_moveScript.Pause)
        {
            return;
        }
        GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * 5f;
        GetComponent<Rigidbody2D>().velocity *= 1.2f;
    }

    private void OnCollisionEnter2D(Collision2D col) {
        if (_isSleeping) {
            return;
        }
        CircleScript circleScript = col.gameObject.GetComponent<CircleScript>();
        // isAtInitSize excludes circles already at their starting size, and tied circles are left
        // alone.
        if (circleScript && (!circleScript.isAtInitSize()) && (!circleScript.IsTied))
        {
            GetComponent<Animator>().SetTrigger("hit");
            circleScript.ResetSize();
            _isSleeping = true;
            Invoke("WakeUp", 5);
        }
        // Runs on every awake collision; right after a hit Pause is still false, so it gets one
        // last kick before Update pauses it.
        KeepMoving();
    }
}
