/*
 * A single fair balloon that randomises its look, floats upward and pops. Awake shows one head,
 * tints the heads with random colours from the list, picks a rod sprite and a rise speed, then
 * starts the movement coroutine. The balloon pops into a poof effect and destroys itself on
 * reaching the top limit or when clicked.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class FairBaloonScript : MonoBehaviour
{
	public List<GameObject> BalloonHeads;
	public List<Sprite> BalloonRods;
	public List<SpriteRenderer> BalloonHeadsSpriteRenderers;

	public SpriteRenderer BalloonRod;

	public List<string> Colors;

	public GameObject PoofEffect;

	void Awake () 
	{
		// The integer Range excludes its upper bound, so the head index is 0, 1 or 2.
		int headNumber = UnityEngine.Random.Range (0, 3);

		for (int i = 0; i < BalloonHeads.Count; i++) {

			if (i != headNumber) {
				BalloonHeads[i].SetActive(false);
			} else {
				BalloonHeads[i].SetActive(true);
			}
		}

		for (int i = 0; i < BalloonHeads.Count; i++) {
			Color color = new Color ();
			// Each head gets its own random entry from Colors, parsed as an HTML colour string.
			ColorUtility.TryParseHtmlString (Colors [UnityEngine.Random.Range (0, Colors.Count)],out color);
			BalloonHeadsSpriteRenderers[i].color = color;
		}

		BalloonRod.sprite = BalloonRods [UnityEngine.Random.Range (0, BalloonRods.Count)];

		// The rise per frame is between 0.03 and 0.08 world units.
		_speed = UnityEngine.Random.Range (0.03f, 0.08f);

		StartCoroutine ("SmoothMovement");
	}

	private float _speed;
	IEnumerator SmoothMovement () {
		while ( transform.position.y < 90 ) {
			// Tilting the device drifts the balloon sideways, clamped to 0.1 units per frame in
			// either direction.
			float acceleration = Mathf.Clamp (Input.acceleration.x, -0.1f, 0.1f); 
			// The rebuilt Vector3 has a z of 0.
			transform.position = new Vector3(transform.position.x + acceleration, transform.position.y + _speed);
			yield return null; 
		}
		DestroyBalloon ();
	}

	private void DestroyBalloon()
	{
		Instantiate(PoofEffect,new Vector3(transform.position.x, transform.position.y), Quaternion.identity);
		Destroy (gameObject);
	}

	/// <summary>
	/// OnMouseDown needs a collider on this object, and clicking pops the balloon.
	/// </summary>
	protected void OnMouseDown()
	{
		DestroyBalloon ();
	}
}
