/*
 * Event type with no data, where the type alone identifies the event.
 */
using UnityEngine;


public class ShowRatingTutorialArrow : IEvent
{
    public ShowRatingTutorialArrow()
    {
    }
}
