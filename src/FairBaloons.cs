/*
 * Spawns fair balloons while a fair runs. It listens for FairEvent from Awake; on Start it matches
 * the fair's saved active state, and after that start and stop events switch it on or off. While
 * on, it instantiates the balloon prefab at a random listed position on a repeating timer.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

public class FairBaloons : MonoBehaviour
{
	public GameObject FairBalloon;
	public List<Vector3> SpawnPositions;

	void Awake () {
		
		EventsBus.AddEventListener (typeof(FairEvent), UpdateState);

	}

	void Start()
	{

        gameObject.SetActive( SaveLoadController.IsFairActve() );

		if (SaveLoadController.IsFairActve ()) {
			CancelInvoke ();
			// The integer Range picks one interval from 5 to 19 seconds, which then stays fixed
			// for this run of repeats.
			InvokeRepeating ("SpawnBalloon", 2f, UnityEngine.Random.Range (5, 20));
		}

	}


	private void UpdateState(IEvent e) {

		FairEvent fairEvent = (FairEvent)e;
		
		if (fairEvent.FairType == "fairStartType") {
			// Any earlier schedule is cancelled first, so a repeated start event does not make two
			// spawn timers.
			CancelInvoke ();
			InvokeRepeating ("SpawnBalloon", 2f, UnityEngine.Random.Range (5, 20));
			gameObject.SetActive(true);
		}
		
		if (fairEvent.FairType == "fairStopedType") {
			CancelInvoke ();
			gameObject.SetActive(false);
		}
	}

	private void SpawnBalloon()
	{
		Vector3 spawnPosition = SpawnPositions[UnityEngine.Random.Range(0, SpawnPositions.Count)];
		
		Instantiate( FairBalloon, spawnPosition, Quaternion.identity);
	}
}
