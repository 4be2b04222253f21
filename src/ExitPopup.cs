/*
 * A confirm-to-quit modal for a level. LevelStart centres it on the level camera and hides it.
 * Show locks level clicks, wires OK to run the caller's action and then close, and wires Cancel to
 * close. Close, or Escape while shown, unlocks clicks at once and hides the controls after a short
 * shrink tween.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class ExitPopup : MonoBehaviour
{
	/** Singleton instance */
	private static ExitPopup _instance;

	/** Reference on inspector */
	public Button OkButton;
	public Button CancelButton;

	public GameObject modalPanelObject;
	public GameObject BlackBack;

	public Text QuitText;

	/** Get an instance */
	public static ExitPopup Instance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<ExitPopup> ();	
		}
		
		return _instance;
	}

	/// <summary>
	/// True from Show until Close. Escape only closes the popup while this is set.
	/// </summary>
	public bool IsShown;

	public void LevelStart() {

		IsShown = false;

		// The world positions of the screen's top-right and bottom-left corners give the visible
		// area.
		Vector3 screenCorner = BaseLevelController.Instance ().Camera.ScreenToWorldPoint (new Vector3(Screen.width, Screen.height));
		Vector3 screenOrg = BaseLevelController.Instance ().Camera.ScreenToWorldPoint (Vector3.zero);
		
		float xDis = screenCorner.x - screenOrg.x;
		float yDis = screenCorner.y - screenOrg.y;
		
		// Halfway between the corners, for example org (-5,-3) and corner (5,3) give (0,0), while
		// keeping the current z.
		transform.position = new Vector3 (screenOrg.x + xDis / 2f,
		                                  screenCorner.y - yDis / 2f,
		                                  transform.position.z);

		SetActive (false);
	}
	
	private void SetActive(Boolean active)
	{
		OkButton.gameObject.SetActive (active);
		CancelButton.gameObject.SetActive (active);
		modalPanelObject.gameObject.SetActive (active);
		BlackBack.gameObject.SetActive (active);
		QuitText.gameObject.SetActive (active);
	}

	private void OnEnable()
	{
		transform.SetAsLastSibling();
	}

	public void Show(UnityEngine.Events.UnityAction okEvent)
	{
		IsShown = true;

		SetActive (true);

		// Clicks in the level stay locked until Close clears the flag.
		BaseLevelController.Instance ().ClickLocked = true;

		OkButton.onClick.RemoveAllListeners ();

		// The caller's action is added before Close, so it runs first when OK is pressed; a null
		// action leaves OK as close-only.
		if (okEvent != null) {
			OkButton.onClick.AddListener (okEvent);
		}

		OkButton.onClick.AddListener (Close);
		
		CancelButton.onClick.RemoveAllListeners ();
		CancelButton.onClick.AddListener (Close);

		ShowAffect ();
	}

	private void ShowAffect()
	{
		// The popup grows from 95% to full scale over 0.1 s.
		transform.localScale = new Vector3 (0.95f, 0.95f, 1f);
		iTween.ScaleTo( gameObject, iTween.Hash( "x", 1, "y", 1,
			                                    "time", 0.1f, "easetype", iTween.EaseType.easeOutBack ) );
	}

	private void Close()
	{
		IsShown = false;
		iTween.ScaleTo( gameObject, iTween.Hash( "x", 0.95f, "y", 0.95f,
		                                        "time", 0.04f, "easetype", iTween.EaseType.easeOutBack , "oncomplete", "OnTweenCompleted", "onCompleteTarget", gameObject) );
		
		
		// The lock is released right away, not when the shrink tween ends.
		BaseLevelController.Instance ().ClickLocked = false;
	}
	
	private void OnTweenCompleted()
	{
		SetActive(false);
	}
	
	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape) && IsShown) {
			Close();
		}

	}
}
