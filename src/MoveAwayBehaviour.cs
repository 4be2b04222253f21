/*
 * Walks a man toward one of two edge objects, chosen with even odds. When he touches either edge,
 * it stops him and publishes ManMovedAwayEvent with his id.
 */
using UnityEngine;

public class MoveAwayBehaviour : MoveToPointBehaviour
{
	GameObject _leftEdge;
	GameObject _rightEdge;

	public override void InitBehaviour (GameObject manGameObject, GameObject manSprite, float moveSpeed)
	{
		_rightEdge = GameObject.Find ("respawnArea2");
		_leftEdge = GameObject.Find ("respawnArea1");
	
		int rnd = UnityEngine.Random.Range (0, 2);
		_finalMovePoint = rnd == 0 ? _leftEdge : _rightEdge;

		base.InitBehaviour (manGameObject, manSprite, moveSpeed);
		// This is set after the base call, which resets isTrigger to false, so that edge contacts
		// reach OnTriggerEnter2D.
		_manCollider.isTrigger = true;
	}

	void OnTriggerEnter2D (Collider2D pointReached)
	{
		if (pointReached.gameObject == _leftEdge || pointReached.gameObject == _rightEdge) {
			PauseMoving ();
			EventsBus.Publish (new ManMovedAwayEvent(_manId));
		}
	}
}
