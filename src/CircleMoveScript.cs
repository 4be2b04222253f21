/*
 * Moves a circle freely by its Rigidbody2D. The circle starts paused and begins moving half a
 * second later in a random direction at Speed. On each physics step it either holds still while
 * paused or keeps its speed between MinMagnitude and MaxMagnitude by factors of 1.2. Objects
 * tagged Spikes also spin at a constant rate in a randomly chosen direction.
 */
using UnityEngine;

public class CircleMoveScript : MonoBehaviour {

	protected bool _pause;
	protected float _maxMagnitude = 3.5f;
	protected float _minMagnitude = 0.1f;

	public float Speed = 4f;

	bool _isWeed;
	float _randomRotaitionDirection = -1;

	public float MagnitudeTrace;

	public float MinMagnitude
	{ get { return _minMagnitude;} set { _minMagnitude = value; } }
	public float MaxMagnitude { get { return _maxMagnitude; } 
		set { _maxMagnitude = value; } }

	/// <summary>
	/// Setting Pause stops the body at once. Clearing it gives a fresh random heading at Speed, not
	/// the earlier velocity.
	/// </summary>
	public bool Pause { get { return _pause; } set { 
			_pause = value;
			if(_pause){
				GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
			}
			else {
				GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * Speed;
			}
	} }

	protected void Start () {
		Pause = true;
		Invoke("StartMoving", 0.5f);

		// With int arguments RandomRange(1, 3) returns 1 or 2, so each spin direction has an even
		// chance.
		if(Random.RandomRange(1, 3) > 1){
			_randomRotaitionDirection = 1f;
		}

		if(transform.tag == "Spikes"){
			_isWeed = true;
		}

		if(!_pause){
			GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * Speed;
		}
	}

	private void StartMoving(){
		_pause = false;
		CircleScript circle = GetComponent<CircleScript>();

		// Tied circles stay still after the start delay, although they are no longer paused.
		if(circle && circle.IsTied){
			return;
		}

		GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * Speed;
	}

	void FixedUpdate () {
		Moove();
	}

	protected void Moove(){
		if(_pause){
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);;
		}
		else if(_isWeed){
			float angularSpeed = 10;
			// 6 × 10 gives 60 degrees per second.
			transform.Rotate(0,0,6 * angularSpeed  * Time.deltaTime * _randomRotaitionDirection);
		}

		if(GetComponent<Rigidbody2D>().IsSleeping())
        	GetComponent<Rigidbody2D>().WakeUp();

		MagnitudeTrace =  GetComponent<Rigidbody2D>().velocity.magnitude;
		if(!_pause){
	        KeepMoving();
		}
	}

	/// <summary>
	/// Subclasses can replace this correction. For example, a speed of 4 against the 3.5 maximum
	/// drops to about 3.33 in one step.
	/// </summary>
	protected virtual void KeepMoving(){
		if(GetComponent<Rigidbody2D>().velocity.magnitude < MinMagnitude){
        	GetComponent<Rigidbody2D>().velocity *= 1.2f;
        }
        if(GetComponent<Rigidbody2D>().velocity.magnitude > MaxMagnitude){
        	GetComponent<Rigidbody2D>().velocity /= 1.2f;
        }
	}
}
