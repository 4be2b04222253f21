/*
 * Steers a man straight at a target built from _finalMovePoint's x and a randomised y. Each resume
 * sets the velocity to the unit vector toward that target times the speed.
 */
using UnityEngine;


public class MoveToPointBehaviour : BaseMoveBehaviour
{

	protected GameObject _finalMovePoint;
	private Vector3 _targetPointToMoveTo;

	public override void InitBehaviour (GameObject manGameObject, GameObject manSprite, float moveSpeed)
	{
		// This needs _finalMovePoint already set by the subclass. The y offset is rolled here, so
		// a point at y 0 gives a target y between -1 and 2.
		SetTargetToMove ();
		base.InitBehaviour (manGameObject, manSprite, moveSpeed);
	}

	protected void SetTargetToMove ()
	{
		_targetPointToMoveTo = new Vector3 (_finalMovePoint.transform.position.x, GetTargetY ());
	}

	virtual protected float GetTargetY() {
		return _finalMovePoint.transform.position.y + UnityEngine.Random.Range (-1f, 2f);

	}

	protected override void ResumeMoving ()
	{
		SetMovingDirection ();
		_rigidBody.velocity = _movingDirection;
		if (_manScript.isJumping) {
			_rigidBody.velocity = new Vector2 (0, 0);
		}
	}

	protected override void SetMovingDirection ()
	{
		_movingDirection = (_targetPointToMoveTo - transform.position).normalized * _movingSpeed;
		setMovinAnim ();
	}
	
}
