/*
 * Defines order events keyed by an id: ManOrderEvent stores the id, and the send and skipped
 * subclasses only tag which outcome happened, passing the id through.
 */
using UnityEngine;
using System;
using DTO;

public class ManOrderEvent : IEvent {
	protected TransactionOrderType _orderType;
	protected int _orderPrice;
	protected int _id;

	[HideInInspector] public int Id {
		get { return _id; }
	}
	[HideInInspector] public int OrderPrice {
		get { return _orderPrice; }
	}

	public ManOrderEvent( int id) {
		_id = id;
	}
}

public class ManOrderSendEvent : ManOrderEvent {
	public ManOrderSendEvent(int id) : base(id) {
	}
}

public class ManOrderSkippedEvent : ManOrderEvent {
	public ManOrderSkippedEvent(int id) : base(id) {
	}
}
