/*
 * Runs a passer-by who never orders in a loop: he walks to the market, wanders there, leaves after
 * five seconds, and then, on his moved-away event, takes a new sprite and heads back. Listeners
 * filter the shared bus events by the man's id, and the man stays hidden until tutorial step 5.
 */
using UnityEngine;

public class NoBuyManScript : ManScript
{

	void Awake ()
	{
		Init ();
		// The id is the number after the first 8 characters of the object's name, so a name of 8
		// letters followed by "3" gives 3.
		_id = System.Convert.ToInt32 (this.transform.name.Substring (8));

		SetMoveBehaviour (MovingType.MoveToMarket, UnityEngine.Random.Range (1f, 3f));

		EventsBus.AddEventListener (typeof(ManEnteredMarketPlaceEvent), OnMarketEntered);
		EventsBus.AddEventListener (typeof(ManMovedAwayEvent), OnMovedAway);

		SetManSprite ();

		if (TutorialController.GetTutorialStep () < 5) {
			this.gameObject.SetActive (false);
		}
		EventsBus.AddEventListener(typeof(TutorialStepUpdated), OnTutorialStepUpdated);

	}

	public void OnTutorialStepUpdated (IEvent e)
	{
		TutorialStepUpdated handledEvent = (TutorialStepUpdated)e;
		if (handledEvent.StepID >= 5) {
			this.gameObject.SetActive (true);
		} 
	}

	private void OnMarketEntered (IEvent e)
	{
		ManEnteredMarketPlaceEvent handledEvent = (ManEnteredMarketPlaceEvent)e;
		if (handledEvent.Id == _id) {
			SetMoveBehaviour (MovingType.BaseMove, UnityEngine.Random.Range (0.5f, 2f));
			Invoke ("GoAwayFromMarket", 5f);
		}
	}

	private void OnMovedAway (IEvent e)
	{
		ManMovedAwayEvent handledEvent = (ManMovedAwayEvent)e;
		if (handledEvent.Id == _id) {
			SetManSprite ();
			SetMoveBehaviour (MovingType.MoveToMarket, UnityEngine.Random.Range (1f, 3f));
		}
	}

	private void GoAwayFromMarket ()
	{
		SetMoveBehaviour (MovingType.WalkFromLeftToRight, UnityEngine.Random.Range (0.5f, 3f));
	}

}
