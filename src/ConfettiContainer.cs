/*
 * Switches its child confetti on or off to match the fair: first from saved state at Start, then
 * on each FairEvent from EventsBus.
 */
using UnityEngine;

public class ConfettiContainer : MonoBehaviour
{
	void Awake ()
	{
		EventsBus.AddEventListener(typeof(FairEvent), UpdateState);
	}

	void OnDestroy ()
	{
		EventsBus.RemoveEventListener(UpdateState);
	}

    void Start()
    {
		setActive(SaveLoadController.IsFairActve());
    }

	void UpdateState(IEvent e)
	{
		FairEvent fairEvent = (FairEvent)e;
 
		// Any other fair type string leaves the confetti unchanged.
		if (fairEvent.FairType == "fairStartType")
		{
			setActive(true);
		} 
		if (fairEvent.FairType == "fairStopedType")
		{
			setActive(false);
		} 
	}

	void setActive(bool value)
	{
		
		// Only direct children are visited, and each must carry a ConfettiScript.
		foreach(Transform child in this.transform) {
			if (value)
			{
				child.gameObject.GetComponent<ConfettiScript>().TurnOn();
			} else
			{
				child.gameObject.GetComponent<ConfettiScript>().TurnOff();
			}
		}
	}
}
