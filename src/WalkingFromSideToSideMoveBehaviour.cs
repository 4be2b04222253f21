/*
 * Paces a man between two edge objects. He starts toward a random one, and on reaching an edge he
 * turns toward the other and ManMovedAwayEvent is published.
 */
using UnityEngine;


public class WalkingFromSideToSideMoveBehaviour : MoveToPointBehaviour
{

	GameObject _leftEdge;
	GameObject _rightEdge;

	public override void InitBehaviour (GameObject manGameObject, GameObject manSprite, float moveSpeed)
	{

		_rightEdge = GameObject.Find ("respawnArea2");
		_leftEdge = GameObject.Find ("respawnArea1");
		//RandomPoints
		int rnd = UnityEngine.Random.Range (0, 2);
		_finalMovePoint = rnd == 0 ? _leftEdge : _rightEdge;

		base.InitBehaviour (manGameObject, manSprite, moveSpeed);
		_manCollider.isTrigger = true;
	}

	void OnTriggerEnter2D (Collider2D pointReached)
	{
		if (pointReached.gameObject == _leftEdge) {
			_finalMovePoint = _rightEdge;
			EventsBus.Publish(new ManMovedAwayEvent(_manId));
		}
		if (pointReached.gameObject == _rightEdge) {
			_finalMovePoint = _leftEdge;
			EventsBus.Publish(new ManMovedAwayEvent(_manId));
		}

		// Runs on every trigger entry, rerolling the target's y offset even for contacts that are
		// not edges.
		SetTargetToMove ();
	}
}
