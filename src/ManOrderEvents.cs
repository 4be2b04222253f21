/*
 * Event payloads that carry a man's id, so bus listeners can ignore other men's events.
 */
using UnityEngine;

public class ManEnteredMarketPlaceEvent : IEvent
{
	public int Id;

	public ManEnteredMarketPlaceEvent (int id)
	{
		Id = id;
	}
}

public class ManMovedAwayEvent : IEvent
{
	public int Id;

	public ManMovedAwayEvent (int id)
	{
		Id = id;
	}
}
