/*
 * A simple popup announcing that a fair has started. Show closes the other home windows, turns the
 * inherited panel on and wires OK to Close; Close turns it off again. When enabled, the popup
 * moves to the end of its sibling list so it draws on top.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using UnityEngine.Advertisements;

public class FairStartPopup : Popup
{
	/** Singleton instance */
	private static FairStartPopup _instance;

	/** Reference on inspector */
	public Button OkButton;
	public GameObject modalPanelObject;

	/** Get an instance */
	public static FairStartPopup Instance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<FairStartPopup> ();	
		}
		
		return _instance;
	}


    private void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    public void Show()
    {
		// Other windows are closed only when a HomeSceneController can be found.
		if (HomeSceneController.Instance ()) {
			HomeSceneController.Instance ().CloseAllWindows ();
		}

		SetActive (true);
		
		OkButton.onClick.RemoveAllListeners ();
		OkButton.onClick.AddListener (Close);
    }

	public override void Close()
	{
		SetActive (false);
	}

	
}
