/*
 * Announces an unlocked delivery vehicle with a title and its picture, and logs the unlock to
 * GameAnalytics.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class NewVehiclePopup : Popup {

	// buttons and text fields for ui
	public Text TitleText;
	public Button OkButton;
	public GameObject modalPanelObject;
	public Image VehickleImage;

	public List<Sprite> VehiclesSpritesList;


	private static NewVehiclePopup _instance;
	public static NewVehiclePopup Instance(){

		if (!_instance){
			_instance = FindObjectOfType(typeof(NewVehiclePopup)) as NewVehiclePopup;
		}

		return _instance;
	}

	void OnEnable(){
		transform.SetAsLastSibling ();
	}


	/// <summary>
	/// Truck keys start at 2, so key 2 selects the first sprite. The analytics event combines the
	/// truck key with the current opened-resources count after a colon, for example key 3 with 7
	/// resources gives "...3:7".
	/// </summary>
	public void Show(string titleText, int truckKey) {

		if (HomeSceneController.Instance ()) {
			HomeSceneController.Instance ().CloseAllWindows ();
		}

		SetActive (true);
		VehickleImage.sprite = VehiclesSpritesList[truckKey - 2];

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener (Close);

		GameAnalytics.NewDesignEvent (AnalyticsEvents.TRANSPORT_OPENED + truckKey + ":" + SaveLoadController.GetOpenedREsourcesCount ());
		TitleText.text = titleText;
	}

	public override void Close() {
		SetActive(false);
	}
}
