/*
 * Final tutorial popup: it is shown over other windows, closes on either button, and then raises
 * ShowRatingTutorialArrow on the EventsBus.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class TutorialFinalPopup : Popup
{
	private static TutorialFinalPopup _instance;

	public Button OkButton;
	public Button CancelButton;

	public static TutorialFinalPopup Instance ()
	{
		// Unity's overloaded null check treats a destroyed object as false, so a stale cached
		// instance triggers a fresh scene search.
		if (!_instance) {
			_instance = FindObjectOfType<TutorialFinalPopup> ();
		}
	
		return _instance;
	}

	private void OnEnable()
	{
		transform.SetAsLastSibling();
	}

	public void Show()
	{
		if (HomeSceneController.Instance ()) {
			HomeSceneController.Instance ().CloseAllWindows ();
		}
		SetActive(true);
		
		// Clearing listeners first keeps repeated Show calls from stacking handlers.
		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(OkClicked);
		CancelButton.onClick.RemoveAllListeners();
		CancelButton.onClick.AddListener(Close);
	}

	public override void Close()
	{
		SetActive(false);

		EventsBus.Publish (new ShowRatingTutorialArrow ());
	}
	
	public void OkClicked()
	{
		Close();
	}
}
