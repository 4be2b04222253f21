/*
 * Makes an object bob up and down and rock side to side with iTween until it is disabled or told
 * to stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class DancingScript : MonoBehaviour {

	private int rotateZ = -15;
	public List<iTween.EaseType> easeTypes = new List<iTween.EaseType> {
		iTween.EaseType.easeOutBack
	};

	void StartRotationTween ()
	{
		iTween.RotateTo (gameObject, iTween.Hash ("z", rotateZ, "time", 0.3f, "easetype", iTween.EaseType.linear, "loopType", "pingPong", "oncomplete", "OnTweenCompleted", "onCompleteTarget", gameObject)
		                 );		
	}

	private int loopCount;

	/// <summary>
	/// Every second completion callback negates the target angle, so -15 becomes 15 and then -15
	/// again, and a new rotation tween is started toward it.
	/// </summary>
	void OnTweenCompleted ()
	{			
		loopCount++;	
		if(loopCount%2==0)
		{
			rotateZ=rotateZ*-1;	
			StartRotationTween ();	
		}
	}

	public void StarDance ()
	{
		// Bobs one unit up in local space and back, looping ping-pong every 0.3 seconds.
		iTween.MoveTo(this.gameObject, iTween.Hash("y", transform.localPosition.y+1, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuart, "loopType", "pingPong", "islocal", true));
		StartRotationTween ();
	}
	
	/// <summary>
	/// Disabling ends both the bob and the rock, since iTween.Stop removes every tween on the
	/// object.
	/// </summary>
	void OnDisable()
	{
		StopDancing ();
	}

	public void StopDancing ()
	{
		iTween.Stop (gameObject);
	}
}
