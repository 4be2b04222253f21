/*
 * Announces a newly unlocked building with its picture, income rate and coin capacity. The stats
 * for each building index are fixed in Show.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewBuildingPopup : Popup {

	// buttons and text fields for ui
	public Text CoinsText;
	public Text CapacityText;
	public Button OkButton;
	public GameObject modalPanelObject;
	public Image VehickleImage;

	public List<Sprite> BuildingSpritesList;


	private static NewBuildingPopup _instance;
	public static NewBuildingPopup Instance(){

		if (!_instance){
			_instance = FindObjectOfType(typeof(NewBuildingPopup)) as NewBuildingPopup;
		}

		return _instance;
	}

	void OnEnable(){
		transform.SetAsLastSibling ();
	}


	/// <summary>
	/// Index is 1-based: sprite index - 1 is used, so index 1 maps to the first sprite. Index 1,
	/// and any index not in the switch, shows 3 coins/min and 15 capacity. For example, index 3
	/// shows "Earns 7 coins/min" and "210 coins capacity".
	/// </summary>
	public void Show(int index) {
		if (HomeSceneController.Instance ()) {
			HomeSceneController.Instance ().CloseAllWindows ();
		}

		SetActive (true);
		VehickleImage.sprite = BuildingSpritesList[index - 1];

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener (Close);

		int coinsIncome = 3;
		int capacity = 15;
		switch (index) {
		case 2: 
			coinsIncome = 5;
			capacity = 75;
			break;
		case 3: 
			coinsIncome = 7;
			capacity = 210;
			break;
		case 4: 
			coinsIncome = 10;
			capacity = 600;
			break;
		}

		CoinsText.text = "Earns " + coinsIncome + " coins/min";
		CapacityText.text = capacity + " coins capacity";
	}

	public override void Close() {
		SetActive(false);
	}
}
