/*
 * Celebrates a new bakery rating with a ranking message, a heart for the current grade and one
 * reward panel. Rewards are coins, bux or resources, a fair, a customer skin or a new vehicle.
 * Show resets every panel and then picks one, and the rating text is chosen from the rating
 * number. The vehicle and fair rewards are deferred: flags set while showing are acted on in
 * Close. Close then opens the vehicle popup or starts the fair, and always refreshes the bakery
 * rating UI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class NewRatingPopup : Popup {

	// buttons and text fields for ui
	public Button OkButton;
	public GameObject modalPanelObject;
	[Header("ResoursesReward")]
	public GameObject ResourceReward;
	public Image ResourceImage;
	public Text ResourceText;
	[Header("FairReward")]
	public GameObject FairReward;
	[Header("Customer Skin")]
	public GameObject CustomerSkinRewardGameObject;
	public Image CustomerSkinImage;
	/// <summary>
	/// Both flags are consumed and cleared in Close, so each deferred reward fires once per
	/// showing.
	/// </summary>
	private bool _hasNewTransport;
	private bool _startFair;
	[Header("Transport")]
	public GameObject TransportReward;
	public Image TransportRewardImage;

	public Image Heart;
	public Text NewRatingText;

	public List<Sprite> ResourcesList = new List<Sprite>();
	public List<Sprite> HeartsList = new List<Sprite>();
	public List<Sprite> TransportList = new List<Sprite>();

	private static NewRatingPopup _instance;
	public static NewRatingPopup Instance(){

		if (!_instance){
			_instance = FindObjectOfType(typeof(NewRatingPopup)) as NewRatingPopup;
		}

		return _instance;
	}

	void OnEnable(){
		transform.SetAsLastSibling ();
	}


	/// <summary>
	/// The heart sprite uses grade - 1, so grade 1 picks the first heart. The resource panel starts
	/// visible and the others hidden, so the reward method only has to swap panels where needed.
	/// </summary>
	public void Show(string rewardKey, int rewardValue, bool hasNewTransport, int newRating) {

		if (HomeSceneController.Instance ()) {
			HomeSceneController.Instance ().CloseAllWindows ();
		}
		_hasNewTransport = hasNewTransport;
		Heart.sprite = HeartsList [(SaveLoadController.GetBakeryGrade () - 1)];

		SetActive (true);

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener (Close);

		_startFair = false;
		ResourceReward.SetActive (true);
		FairReward.SetActive (false);
		TransportReward.SetActive (false);
		CustomerSkinRewardGameObject.SetActive (false);

		SetNewRatingText (newRating);
		SetRewardImages (rewardKey, rewardValue, _hasNewTransport);

	}

	public override void Close() {
		SetActive(false);
		if (_hasNewTransport) {
			GiveNewTruck();
			_hasNewTransport = false;
		}
		if (_startFair) {
			HomeSceneController.Instance ().StartFairAsReward ();
			_startFair = false;
		}
		BakeryRatingUIScript.Instance ().OnPiesSoldCountUpdated (null);
	}

	/// <summary>
	/// The truck is chosen by the saved bakery rating, not the rating passed to Show. Ratings with
	/// no dictionary entry open no vehicle popup.
	/// </summary>
	private void GiveNewTruck() {

		int rating = SaveLoadController.GetBakeryRating();
		if(BakeriesRatingData.RatingTruckDictionary.ContainsKey(rating))
		{
			int truckId = BakeriesRatingData.RatingTruckDictionary [rating];
			NewVehiclePopup.Instance().Show("New vehicle!", truckId);
		}
	}


	/// <summary>
	/// A new vehicle replaces every other reward. The sprite is taken at grade - 2, since vehicles
	/// start from grade 2. The vehicle choice comes from the _hasNewTransport field rather than
	/// from isTransport. Coin, bux and resource rewards share one panel and differ only by sprite
	/// index 0, 1 or 2. An unknown key leaves the resource panel showing its previous image and
	/// text.
	/// </summary>
	public void SetRewardImages(string rewardKey, int rewardValue, bool isTransport){
		if (_hasNewTransport) {
			TransportReward.SetActive (true);
			ResourceReward.SetActive (false);
			TransportRewardImage.sprite = TransportList [SaveLoadController.GetBakeryGrade () - 2];
			return;
		}

		switch (rewardKey) {
		case BakeriesRatingData.COIN_REWARD:
			ResourceImage.sprite = ResourcesList [0];
			ResourceText.text = "+" + rewardValue;
			break;
		case BakeriesRatingData.BUX_REWARD:
			ResourceImage.sprite = ResourcesList [1];
			ResourceText.text = "+" + rewardValue;
			break;
		case BakeriesRatingData.RESOURCE_REWARD:
			ResourceImage.sprite = ResourcesList [2];
			ResourceText.text = "+" + rewardValue;
			break;
		case BakeriesRatingData.FAIR_REWARD:
			ResourceReward.SetActive (false);
			CustomerSkinRewardGameObject.SetActive (false);
			FairReward.SetActive (true);
			_startFair = true;
			break;
		case BakeriesRatingData.CUSTOMER_SKIN_REWARD:
			ResourceReward.SetActive (false);
			CustomerSkinImage.sprite = Resources.Load<Sprite>("PeopleAvatars/man" + rewardValue);
			CustomerSkinRewardGameObject.SetActive (true);
			FairReward.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Ratings ending in 4, 6 or 8, up to 48, show 7th place, 5th place or top 3. Multiples of 10
	/// below 50 announce a new league, and 50 is the top. For example, 26 gives "&lt;name&gt;\ngot
	/// in 5th place !". Any other rating shows just the bakery name.
	/// </summary>
	public void SetNewRatingText(int newRating){
		string resultText = (SaveLoadController.GetBakeryName () + "\n");

		if (newRating == 4 || newRating == 14 || newRating == 24 || newRating == 34 || newRating == 44) {
			resultText += "got in 7th place !";
		}
		if (newRating == 6 || newRating == 16 || newRating == 26 || newRating == 36 || newRating == 46) {
			resultText += "got in 5th place !";
		}
		if (newRating == 8 || newRating == 18 || newRating == 28 || newRating == 38 || newRating == 48) {
			resultText += "got in top 3 !";
		}

		if (newRating == 10 || newRating == 20 || newRating == 30 || newRating == 40) {
			resultText += "got in 1st place!\nNext league is opened!";
		}
		if (newRating == 50) {
			resultText += "is the best bakery ever !";
		}
		NewRatingText.text = resultText;
	}
}
