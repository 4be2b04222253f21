/*
 * Walks a man to the market point, aiming at a randomly offset height. When his trigger touches
 * that point, it publishes ManEnteredMarketPlaceEvent once per initialisation.
 */
using UnityEngine;

public class MoveToMarketBehaviour : MoveToPointBehaviour
{
	bool _eventSend;

	public override void InitBehaviour (GameObject manGameObject, GameObject manSprite, float moveSpeed)
	{
		
		_finalMovePoint = GameObject.Find ("marketMovePoint");
		base.InitBehaviour (manGameObject, manSprite, moveSpeed);
		_manCollider.isTrigger = true;
		_eventSend = false;
	}

	void OnTriggerEnter2D (Collider2D pointReached)
	{
		if (pointReached.gameObject == _finalMovePoint && !_eventSend) {
			_eventSend = true;
			EventsBus.Publish(new ManEnteredMarketPlaceEvent(_manId));
		}
	
	}

	/// <summary>
	/// Covers a man who already overlaps the point when the behaviour starts, where no enter
	/// callback fires. _eventSend keeps this to one event.
	/// </summary>
	void OnTriggerStay2D(Collider2D pointReached) {
		if (pointReached.gameObject == _finalMovePoint && !_eventSend) {
			_eventSend = true;
			EventsBus.Publish(new ManEnteredMarketPlaceEvent(_manId));
		}
	}

	protected override float GetTargetY ()
	{
		return _finalMovePoint.transform.position.y + UnityEngine.Random.Range (-1f, 1.5f);
	}
}
