/*
 * Gives a balloon a repeating squash-and-stretch wobble. It records the starting scale in Awake
 * and queues four iTween scale tweens staggered by delays. When the last tween finishes, the next
 * wobble is scheduled after a random pause, so the cycle repeats for as long as the object lives.
 */
using System;

using UnityEngine;

public class FairBaloonMagickEffect : MonoBehaviour
{
	/// <summary>
	/// Base scale that every wobble step is measured from, so the object always ends back at its
	/// original size.
	/// </summary>
	private Vector3 _initScale;

	void Awake()
	{


		_initScale = gameObject.transform.localScale;
		MakeMagic ();
	}

	private void MakeMagic()
	{
		// For a base scale of (1,1), the steps go to (0.8,1.2), (1.2,0.8), (0.9,1.1) and back to
		// (1,1), starting at 0, 0.4, 0.8 and 1.0 s.
		iTween.ScaleTo( gameObject, iTween.Hash( "x", _initScale.x - 0.2f, "y", _initScale.y + 0.2f,
		                                        "time", 0.4f, "easetype", iTween.EaseType.easeOutBack ) );
		
		
		iTween.ScaleTo( gameObject, iTween.Hash( "x", _initScale.x + 0.2f, "y", _initScale.y - 0.2f,
		                                        "time", 0.4f, "easetype", iTween.EaseType.easeOutBack , "delay", 0.4f ) );
		
		
		iTween.ScaleTo( gameObject, iTween.Hash( "x", _initScale.x - 0.1f, "y", _initScale.y + 0.1f,
		                                        "time", 0.4f, "easetype", iTween.EaseType.easeOutBack , "delay", 0.8f) );
		
		
		iTween.ScaleTo( gameObject, iTween.Hash( "x", _initScale.x, "y", _initScale.y,
		                                        "time", 0.4f, "easetype", iTween.EaseType.easeOutBack , "delay", 1f, "oncomplete", "OnMagicComplete", "onCompleteTarget", gameObject) );
	}

	private void OnMagicComplete()
	{
		// The float Range returns a pause between 1 and 4 seconds before the next wobble.
		Invoke ("MakeMagic", UnityEngine.Random.Range(1f, 4f));
	}
}
