/*
 * Drops a confetti piece from a random x along the top of the GUI camera's view to its bottom,
 * drifting with device tilt, then restarts it; TurnOn must run first to measure the screen
 * corners.
 */
using UnityEngine;
using System.Collections;

public class ConfettiScript : MonoBehaviour {
	private Vector3 rightTopWordPos;
	private Vector3 leftBottomWordPos;
	private float _speed = 0.09f;
	public void TurnOn() {
		gameObject.SetActive(false);
		rightTopWordPos = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		leftBottomWordPos = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(Vector3.zero);
		// Clearing a pending start stops repeated TurnOn calls from queuing several drops.
		CancelInvoke("startAnim");
		Invoke("startAnim", Random.Range(0.1f, 1.5f));
	}
	private IEnumerator SmoothMovement (Vector3 leftBottomWordPos) {
		while (transform.position.y > leftBottomWordPos.y) {
			// Clamping keeps tilt drift within 0.1 world units per frame.
			var acceleration = Mathf.Clamp(Input.acceleration.x,-0.1f,0.1f);
			transform.position = new Vector3 ( 
                transform.position.x + acceleration,
                transform.position.y - _speed);
			yield return null;		
		}
		onBottomReached();
	}
	private void startAnim () {
		 gameObject.SetActive(true);
		// Speed is per frame, not per second, so the fall rate follows the frame rate.
		_speed = Random.Range(0.03f, 0.15f);

		var x = Random.Range (leftBottomWordPos.x, rightTopWordPos.x);
		transform.position = new Vector3 (x, rightTopWordPos.y);
		
		StartCoroutine (SmoothMovement (leftBottomWordPos));
	}
	public void TurnOff() {
		CancelInvoke("startAnim");
		gameObject.SetActive(false);
	}
	/// <summary>
	/// By default the piece loops, restarting from the top each time it lands.
	/// </summary>
	protected virtual void onBottomReached(){
		startAnim ();
	}
}
