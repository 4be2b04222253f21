/*
 * Drives a man's 2D rigidbody with randomly timed walking and stopping. InitBehaviour caches his
 * components and starts a repeating PauseResumeMoving timer, which switches between a
 * random-direction velocity and standing still. On each physics step, FixedUpdate works out the
 * direction from the change in position, turns the sprite to face it and drives the legs animation
 * through ManScript. Subclasses override ResumeMoving, SetMovingDirection and GetMovPauseInterval
 * to steer toward a target instead.
 */
using UnityEngine;


public class BaseMoveBehaviour : MonoBehaviour, IMoveBehaviour
{

	protected GameObject _manGameObject;

	protected Vector3 _movingDirection;

	protected float _movingPauseInterval;

	protected bool _isMoving;

	protected Rigidbody2D _rigidBody;

	protected GameObject _manSprite;

	protected Collider2D _manCollider;

	protected int _manId;

	protected ManScript _manScript;

	protected float _movingSpeed = 5;

	protected Vector3 _lastPos;
	public virtual void InitBehaviour (GameObject manGameObject, GameObject manSprite, float moveSpeed)
	{
		_manGameObject = manGameObject;
		_rigidBody = _manGameObject.GetComponent<Rigidbody2D> ();
		_manSprite = manSprite;
		_movingSpeed = moveSpeed;
		_manCollider = _manGameObject.GetComponent<Collider2D> ();
		_manScript = _manGameObject.GetComponent<ManScript> ();
		_movingPauseInterval = GetMovPauseInterval ();
		_manId = _manScript.Id;
		// Cancelling first stops a re-initialised behaviour from running two toggle timers at
		// once. On a fresh component the zero start delay makes the first toggle set _isMoving to
		// true, so walking starts at once.
		CancelInvoke ("PauseResumeMoving");
		InvokeRepeating ("PauseResumeMoving", 0f, _movingPauseInterval);
		// Subclasses that need trigger contacts set isTrigger again after calling this method,
		// because it is reset to false here.
		_manCollider.isTrigger = false;
	}

	protected virtual float GetMovPauseInterval ()
	{
		return UnityEngine.Random.Range (0.5f, 5f);
	}

	protected void PauseResumeMoving ()
	{
		_movingPauseInterval = UnityEngine.Random.Range (0.5f, 5f);
		_isMoving = !_isMoving;
		if (_isMoving) {
			ResumeMoving ();
		} else {
			PauseMoving ();
		}
	}

	protected void PauseMoving ()
	{
		_rigidBody.velocity = new Vector2 (0, 0);
		_manScript.PauseLegsAnim ();
	}

	protected virtual void ResumeMoving ()
	{
		// The velocity is a random unit direction times the speed, so a speed of 5 gives a
		// velocity of length 5. A jumping man is held still instead.
		_rigidBody.velocity = Random.insideUnitCircle.normalized * _movingSpeed;
		if (_manScript.isJumping) {
			_rigidBody.velocity = new Vector2 (0, 0);
		}
	}

	protected void RotateToMovingDirection ()
	{
		if (_movingDirection.x < 0) {
			if (_manSprite.transform.localScale.x == -1) {
				_manSprite.transform.localScale = new Vector3 (1, 1, 1);
			}
		}

		if (_movingDirection.x > 0) {
			if (_manSprite.transform.localScale.x == 1) {
				_manSprite.transform.localScale = new Vector3 (-1, 1, 1);
			}
		}

		// Purely vertical movement resets the x scale to 1 and gives the z scale a random sign.
		if (_movingDirection.x == 0 && _lastPos != transform.position) {
			_manSprite.transform.localScale = new Vector3 (1, 1, GeneralUtils.RandomSign ());
		}
	}

	void FixedUpdate ()
	{
		SetMovingDirection ();
		RotateToMovingDirection ();
	}

	protected virtual void SetMovingDirection ()
	{
		_movingDirection = transform.position - _lastPos;
		_lastPos = transform.position;
		setMovinAnim ();
	}

	protected void setMovinAnim ()
	{
		// No displacement since the last step stops the legs. Otherwise the leg speed is updated
		// only while the body has a velocity.
		if (_movingDirection.x == 0 && _movingDirection.y == 0) {

			_manScript.PauseLegsAnim ();
		} else if (_rigidBody.velocity != Vector2.zero) {
			_manScript.SetLegsAnimSpeed ();
		}
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		// Hitting a wall picks a new heading through the virtual ResumeMoving.
		if (coll.gameObject.tag == "Wall") {
			ResumeMoving ();
		}
	}
}
