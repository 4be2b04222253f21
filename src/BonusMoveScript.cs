/*
 * Keeps a bonus pickup drifting. It launches the Rigidbody2D in a random direction at Speed. On
 * each physics step it wakes the body and scales the speed by 1.2 toward the range from
 * MinMagnitude to MaxMagnitude.
 */
using UnityEngine;

public class BonusMoveScript : MonoBehaviour {

	private float MinMagnitude { get { return 0.6f; } }

	public float Speed = 2f;
	public float MaxMagnitude = 1f;

	void Start () {
		GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * Speed;
	}

	void FixedUpdate () {
		if(GetComponent<Rigidbody2D>().IsSleeping())
        	GetComponent<Rigidbody2D>().WakeUp();
        // For example, a speed of 0.5 becomes 0.6 in one step and is then no longer raised.
        if(GetComponent<Rigidbody2D>().velocity.magnitude < MinMagnitude){
        	GetComponent<Rigidbody2D>().velocity *= 1.2f;
        }
        if(GetComponent<Rigidbody2D>().velocity.magnitude > MaxMagnitude){
        	GetComponent<Rigidbody2D>().velocity /= 1.2f;
        } 
	}
}
