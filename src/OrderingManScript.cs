/*
 * Controls an ordering customer whose order lives in OrdersManager under _orderKey, with each item
 * line stored under _orderKey plus its index. While he has an order he walks to the market,
 * wanders there and shows a pulsing order bubble whose icon shows whether the first item can be
 * made; clicking opens ManOrderList. Delivery, either by event or when a loaded order is already
 * fulfilled, pays coins or bux, records the sale, clears the order and sends him away. His
 * moved-away event then gives him a new skin and name. Bus events are shared by all men, so each
 * handler compares ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class OrderingManScript : ManScript
{

	public GameObject Coin;
	public GameObject OrderPopup;
	public GameObject OrderPopupImage;
	public Sprite OrderReadyImage;
	public Sprite OrderNotReadyImage;
	public Sprite OrderHalfReadyImage;
	public ManOrderList ManOrderList;
	public bool MaleGender;
	public GameObject CoinReward;
	public GameObject BuxReward;
	public Image PieImage;
	public GameObject HeartDroppable;

	string _name;
	public Button OrderPopupButton;

	List<string> _boysNames = new List<string> () {"Oliver", "Henry", "Jasper", "Levi", "Jack", "Theo", "Finn", "Miles", "Felix", "Thomas", "Andrew", "Axel", "Julian", "Owen", "Sawyer", "Daniel", "Archer", "Ryder", "Logan", "Rupert", "Graham", "Hugo", "Nathan", "Tobias", "Simon", "Hunter", "Weston", "Landon", "Edward", "Evan", "Aaron", "Cole", "Lewis", "Ian", "Patrick", "Maverick", "Cassius", "Jace", "Caspian", "Flynn", "Finnegan", "Jett", "Fox", "Byron", "Angus", "Enzo", "Victor", "Torin", "Wolf", "Grant", "Casper", "Matteo", "Orson", "Cosmo", "Malcolm", "Barnaby", "Desmond"};
	List<string> _girlsNames = new List<string> () {"Olivia", "Alice", "Emma", "Eleanor", "Cora", "Evelyn", "Lucy", "Penelope", "Adelaide", "Aurora", "Scarlett", "Claire", "Rose", "Imogen", "Odette", "Caroline", "Genevieve", "Mia", "Ivy", "Beatrice", "Isabella", "Eloise", "Matilda", "Grace", "Ella", "Aurelia", "Anna", "Aria", "Clara", "Harlow", "Sophia", "Ruby", "Mae", "Josephine", "Mila", "Maya", "Audrey", "Chloe", "Poppy", "Julia", "Cordelia", "Hannah", "Eliza", "Clementine", "Everly", "Stella", "Sienna", "Isabel", "Ellie", "Evie", "Wren", "Elodie", "Margaret", "Eden", "Hadley", "Lydia", "Annabelle", "Willa", "Piper", "Victoria", "Lily", "Riley", "Sadie", "Zoe", "Madeline", "Daisy", "Willow", "Emilia", "Eliana", "Celeste", "Catherine", "Elise", "Gemma", "Lola", "Delilah", "Astrid", "Rowan"};

	List<string> _emotions = new List<string> {
		"Cool!",
		"Yummy:)",
		"Mmmm...",
		"Tasty!",
		"Delicious!",
		"Thanks!",
		"Super!",
		"Great!",
		"Awesome!",
		"Nice!"
	};

	public float EmotionOffset = 0.2f;
	public float TextEmotionOffset = 0.5f;
	/// <summary>
	/// Possible jump counts, picked by a random index whenever the man jumps.
	/// </summary>
	private int[] jumpsCount = new int[3] {1, 3, 5};

	/// <summary>
	/// True while the stored order lists at least one item type.
	/// </summary>
	public bool HasOrder {
		get {
			return OrdersManager.GetPieTypesCountInOrder (_orderKey) > 0;
		}
	}

	string _orderKey;
	public GameObject _marketPlace;
	GameObject _tutorialArrow;
	public int skinIndex;
	/// <summary>
	/// Guards the one-time part of Init, which both Awake and UpdateOnStart can reach.
	/// </summary>
	bool _inited = false;

	void Awake ()
	{
		Init ();

		OrderPopupButton.onClick.AddListener (OnOrderClicked);

		EventsBus.AddEventListener (typeof(ManOrderSkippedEvent), UpdateState);
		EventsBus.AddEventListener (typeof(ManOrderSendEvent), OnManSendOrder);
		EventsBus.AddEventListener (typeof(PieDeliveredToCustomerEvent), OnGettingPie);
		EventsBus.AddEventListener (typeof(ManEnteredMarketPlaceEvent), OnMarketEntered);
		EventsBus.AddEventListener (typeof(ManMovedAwayEvent), OnMovedAwayEvent);

		// Stock changes can change whether the first item can be made, so these three events
		// refresh the bubble icon.
		EventsBus.AddEventListener (typeof(ResourcesUpdateEvent), SetOrderReadyImage);

		EventsBus.AddEventListener (typeof(LemonadesUpdateEvent), SetOrderReadyImage);

		EventsBus.AddEventListener (typeof(SlicesUpdateEvent), SetOrderReadyImage);

		// The arrow child is optional; without it, the tutorial arrow code is skipped.
		if (this.gameObject.transform.FindChild ("TutorialManArrow")) {
			_tutorialArrow = this.gameObject.transform.FindChild ("TutorialManArrow").gameObject;
		}
		EventsBus.AddEventListener(typeof(TutorialStepUpdated), OnTutorialStepUpdated);
	}

	protected override void Init ()
	{
		base.Init ();

		// base.Init runs on every call; only the part below runs once.
		if (_inited) {
			return;
		}
		_inited = true;

		// The id is parsed from the digits after the first 3 characters of the object's name, so
		// "abc12" gives 12.
		_id = System.Convert.ToInt32 (this.transform.name.Substring (3));

		// An id of 7 appends "7" to ManOrderType. Line i of the order is then read under that key
		// followed by i.
		_orderKey = OrdersManager.ManOrderType + _id;

		_marketPlace = GameObject.Find ("marketMovePoint");

		ChangeSkin ();

	}
		
	public void OnTutorialStepUpdated (IEvent e)
	{
		TutorialStepUpdated handledEvent = (TutorialStepUpdated)e;
		// Reactivates the man from step 8 on. Before that step, SetTutorial ties his visibility to
		// having an order.
		if (handledEvent.StepID >= 8) {
			this.gameObject.SetActive (true);
		} 
	}


	void OnGettingPie (IEvent e = null)
	{
		PieDeliveredToCustomerEvent handledEvent = (PieDeliveredToCustomerEvent)e;
		// Only deliveries addressed to a man-type customer with this id count.
		if (handledEvent.CustomerType == SaveLoadController.CUSTOMER_MAN_TYPE && handledEvent.CustomerId == _id) {
			StartCoroutine (SowPieReceivedEffect (e, 1f));
		}
	}

	/// <summary>
	/// After the delay, shows one of two reactions with even odds. It then completes the order as a
	/// local call, so OnManSendOrder skips its id check.
	/// </summary>
	IEnumerator SowPieReceivedEffect(IEvent e, float delayTime) {
		yield return new WaitForSeconds (delayTime);
		if (Random.Range (0, 2) > 0) {
			ShowTextEmptions (_emotions[Random.Range (0, _emotions.Count)]);
		} else {
			ManImageEmotion ();
		}
		OnManSendOrder ();
		SoundManager.PlaySound ("recieveOrder");
	}

	public void UpdateOnStart ()
	{
		Init ();

		UpdateState ();

		// Completes, at load time, an order whose items the player already holds for this
		// customer.
		if (HasOrder && IsOrderReady ()) {
			OnManSendOrder ();
		}
	}

	bool IsOrderReady ()
	{
		
		bool isOk = true;

		// Each line i must have at least its requested count saved for this customer and item
		// type, and any line that falls short makes the result false. An order with no lines
		// returns true.
		for (int i = 0; i < OrdersManager.GetPieTypesCountInOrder (_orderKey); i++) {
			int playerPiesCount = SaveLoadController.GetPiesCount (SaveLoadController.CUSTOMER_MAN_TYPE + OrdersManager.GetPieTypeInOrder (_orderKey + i) + Id);
			int requestedPiesCount = OrdersManager.GetPieCountInOrder (_orderKey + i);
			if (playerPiesCount < requestedPiesCount) {
				isOk = false;
			}
		}
		return isOk;
	}

	bool HasEnoughResourcesToBake ()
	{
		string firstPieType = OrdersManager.GetPieTypeInOrder (_orderKey + 0);

		int firstPieIndex = -1;

		// The index is the number after the prefix: three characters for pie or lemonade types and
		// five otherwise. For example, "pie2" gives 2 and "slice3" gives 3. Types of three
		// characters or fewer keep -1.
		if (firstPieType.Length > 3) {
			if (firstPieType.Contains ("pie") || firstPieType.Contains ("lem")) {
				firstPieIndex = System.Convert.ToInt32 (firstPieType.Substring (3));
			} else {
				firstPieIndex = System.Convert.ToInt32(firstPieType.Substring(5));	
			}
		}

		// A lemonade or slice counts as ready when at least one of that exact type is in stock.
		if (firstPieType.Contains ("lem")) {
			if (SaveLoadController.GetLemonadesCount (firstPieType) >= 1) {
				return true;
				}
		} else if (firstPieType.Contains ("slice")) {
			if (SaveLoadController.GetSlicesCount (firstPieType) >= 1) {
				return true;
			}
		} else {

			// For pies, index 1 needs only wheat. Any other index also needs every resource listed
			// in its PiesData entry under key 1. Index -1 falls through to false.
			int wheatCount = SaveLoadController.ResourcesDictionary [SaveLoadController.WheatResource];
			if (firstPieIndex != -1) {			
				if (firstPieIndex == 1) {
					return wheatCount > 0;
				} else {
					foreach (KeyValuePair<string, int> pair in PiesData.ResourcesNeededDictionary[firstPieIndex] [1]) {
						// Every listed resource must be in stock, along with the wheat.
						if (SaveLoadController.ResourcesDictionary [pair.Key] < pair.Value || wheatCount <= 0) {
							return false;
						}
					}
					return true;
				}
			}

		}
		return false;
	}

	void OnManSendOrder (IEvent e = null)
	{
		// A null event means a local call, which completes the order without checking the id.
		if (e != null && ((ManOrderSendEvent)e).Id != _id) {
			return;
		}

		// The price, currency and item data are read before ClearOrder, which deletes them.
		var rewardValue = OrdersManager.GetOrderPrice (_orderKey);
		var rewardCurrency = OrdersManager.GetOrderCurrnecy (_orderKey);

		if (rewardCurrency == "bux") {
			DropBux (rewardValue);
		} else {
			DropCoin (rewardValue);
		}

		if (OrdersManager.GetPieTypeInOrder (_orderKey + 0).Contains ("lem")) {
			SaveLoadController.SavePiesSoldCount (null, 1);
			SaveLoadController.LemonadesSoldCount (1);
		} else if (OrdersManager.GetPieTypeInOrder (_orderKey + 0).Contains ("slice")) {
			SaveLoadController.SavePiesSoldCount (null, 1);
			SaveLoadController.SlicesSoldCount (1);
		} else {
			SaveLoadController.DecreasePie (SaveLoadController.CUSTOMER_MAN_TYPE + OrdersManager.GetPieTypeInOrder (_orderKey + 0) + Id, OrdersManager.GetPieCountInOrder (_orderKey + 0), OrdersManager.GetPieTypeInOrder (_orderKey + 0));
		}

		// With the order gone, the UpdateState call below hides the bubble.
		ClearOrder ();

		DropHeart ();

		UpdateState ();

		HomeSceneController.Instance().MenControllerCheckFairEnded();


		// One time in three, a man who is not already jumping jumps first and moves away when the
		// jump ends; otherwise he leaves at once.
		if (Random.Range (0, 3) == 0 && !isJumping) {			
			Jump(jumpsCount[Random.Range(0, jumpsCount.Length - 1)], MoveAway);
		} else {
			MoveAway ();
		}

		// Delivering the first order moves the tutorial from step 1 to step 2.
		if (TutorialController.GetTutorialStep () == 1) {
			TutorialController.SetTutorialStep (2);
		}
	}

	private void DropCoin (int rewardValue)
	{
		// Spawns the reward at the man's x and y but keeps the prefab's own z.
		var coinRewardPrefab = (GameObject)Resources.Load ("CoinReward");
		GameObject coin = Instantiate (coinRewardPrefab, new Vector3 (this.transform.position.x, this.transform.position.y, coinRewardPrefab.transform.position.z), Quaternion.identity);

		coin.GetComponent<CoinBase> ().CoinValue = rewardValue;
	}

	private void DropHeart ()
	{		
		var heartRewardPrefab = (GameObject)Resources.Load ("HeartReward");
		GameObject heart = Instantiate (heartRewardPrefab, new Vector3 (this.transform.position.x, this.transform.position.y, heartRewardPrefab.transform.position.z), Quaternion.identity);

		heart.GetComponent<HeartReward> ().Collect ();
	}

	private void DropBux (int rewardValue)
	{
		var coinRewardPrefab = (GameObject)Resources.Load ("CoinReward");
		GameObject coin = Instantiate (coinRewardPrefab, new Vector3 (this.transform.position.x, this.transform.position.y, coinRewardPrefab.transform.position.z), Quaternion.identity);

		coin.GetComponent<CoinBase> ().CoinValue = rewardValue;
		// Uses the same prefab as DropCoin, flagged to pay bux.
		coin.GetComponent<CoinReward> ().isBux = true;
	}

	private void OnOrderClicked ()
	{
	
		// Orders cannot be opened while the camera is moving or the scene is locked.
		if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked) {
			return;
		}
		ManOrderList.Open (_id, _orderKey, skinIndex, gameObject, _name);
	}

	private void OnMouseDown ()
	{
		// Tapping the man's own collider also opens the order, but only while the bubble is shown.
		if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked || !OrderPopup.activeSelf) {
			return;
	    }

		OnOrderClicked ();

	}


	public void MakeNewOrder(bool isFairOrder = false)
	{
		var isLemonadeOrder = false;
		var isSliceOrder = false;


		// Recovers the id when the order is made before Init has parsed it.
		if (_id == 0) {
			_id = System.Convert.ToInt32 (this.transform.name.Substring (3));
		}

		// With both fields built, slice wins whenever its roll hits, so the odds are 50% slice,
		// 25% lemonade and 25% pie. With neither field built, the order is always a pie.
		if (SaveLoadController.IsFieldBuilt (3)) {
			isLemonadeOrder = Random.Range(0, 2) == 0;
		}

		if (SaveLoadController.IsFieldBuilt (5)) {
			isSliceOrder = Random.Range(0, 2) == 0;
		}

		if (isSliceOrder)
		{
			OrdersManager.CreateNewSliceManOrder(OrdersManager.ManOrderType + _id, _id, isFairOrder);
		}
		else if (isLemonadeOrder)
		{
			OrdersManager.CreateNewLemonadeManOrder (OrdersManager.ManOrderType + _id, _id, isFairOrder);
		}
		else
		{
			OrdersManager.CreateNewOrder(OrdersManager.ManOrderType + _id, _id, isFairOrder);
		}
		UpdateState ();
	}

	void SetName (bool maleGender)
	{
		if (maleGender) {
			_name = _boysNames [Random.Range (0, _boysNames.Count)];
		} else {
			_name = _girlsNames [Random.Range (0, _girlsNames.Count)];
		}
	}

	public void ClearOrder ()
	{
		OrdersManager.ClearOrder (_orderKey);

		HideOrderPopup ();
	}

	void UpdateState (IEvent e = null)
	{

		if (HasOrder) {
			string pieType = OrdersManager.GetPieTypeInOrder (_orderKey + 0);

			if (pieType.Contains ("lem")) {
				PieImage.sprite = HomeSceneController.Instance ().LemondesSpritesDictionary [OrdersManager.GetPieTypeInOrder (_orderKey + 0)];
			} else if  (pieType.Contains ("slice")) {
				PieImage.sprite = HomeSceneController.Instance ().SlicesSpritesDictionary [OrdersManager.GetPieTypeInOrder (_orderKey + 0)];
			} 
			else {
				PieImage.sprite = HomeSceneController.Instance ().PieSpritesDictionary [OrdersManager.GetPieTypeInOrder (_orderKey + 0)];
			}


			CancelInvoke ("AnimateOrderBubble");
			// Restarts the bubble pulse 0.5 s from now. It repeats at an interval rolled once per
			// call, between 10 and 20 s.
			InvokeRepeating ("AnimateOrderBubble", 0.5f, Random.Range (10f, 20f));

			// Men outside the market walk there; men already inside just wander.
			if (!IsInMarketPlace ()) {
				SetMoveBehaviour (MovingType.MoveToMarket, 3f);
			} else {
				SetBaseMovement ();
			}
			SetTutorial (true);
			SetOrderReadyImage (null);
		} else {
			HideOrderPopup ();
		}

	}

	public void SetTutorial (bool active)
	{
		// The arrow is only touched before step 2, and visibility only before step 8. After that,
		// the object's active state is left as it is.
		if (_tutorialArrow && TutorialController.GetTutorialStep () < 2) {
			_tutorialArrow.SetActive (active);
		}
		if (TutorialController.GetTutorialStep () < 8) {
			this.gameObject.SetActive (active);
		}
	}

	void AnimateOrderBubble ()
	{
		// Turning the popup off and on again re-enables it. The pie icon stays hidden until
		// ShowPieImage runs 0.3 s later.
		OrderPopup.SetActive (false);
		PieImage.enabled = false;
		OrderPopup.SetActive (true);

		Invoke ("ShowPieImage", 0.3f);
	}

	void ShowPieImage ()
	{
		PieImage.enabled = true;
	}

	public void HideOrderPopup ()
	{
		OrderPopup.SetActive (false);
		PieImage.enabled = false;
		// Stopping the repeat keeps the bubble from popping up again when there is no order.
		CancelInvoke ("AnimateOrderBubble");
		if (_tutorialArrow) {
			_tutorialArrow.SetActive (false);
		}
	}

	void OnMarketEntered (IEvent e)
	{
		ManEnteredMarketPlaceEvent handledEvent = (ManEnteredMarketPlaceEvent)e;
		if (handledEvent.Id == _id) {
			// One time in three the man jumps, after a random delay of 0 to 3 s, while he starts
			// to wander.
			if (Random.Range (0, 3) == 0) {
				Invoke ("JumpOnMarketEntered", Random.Range(0f, 3f));
			}
			SetBaseMovement ();
		}
	}


	void JumpOnMarketEntered ()
	{
		// The range covers the whole array, so 1, 3 or 5 jumps can be chosen.
		Jump (jumpsCount [Random.Range (0, jumpsCount.Length)]);
	}

	void SetBaseMovement ()
	{
		SetMoveBehaviour (MovingType.BaseMove, UnityEngine.Random.Range (0.5f, 2f));
	}

	public void OnMovedAwayEvent (IEvent e)
	{
		ManMovedAwayEvent handledEvent = (ManMovedAwayEvent)e;
		if (handledEvent.Id == _id) {
			// He stops and gets a new look and name for his next visit.
			SetMoveBehaviour (MovingType.None, 0f);
			ChangeSkin ();
		}
		// This runs for every moved-away event, whatever its id, and hides this man while the
		// tutorial is before step 8.
		SetTutorial (false);
	}

	void ChangeSkin ()
	{
		// SetManSprite returns the chosen skin index, and that skin's gender picks the name list.
		skinIndex = SetManSprite ();
		SetName (ManSkinData.SkinMaleGenderDictionary [skinIndex]);
	}

	bool IsInMarketPlace ()
	{
		// Tests the collider's axis-aligned bounding box, so points in its corners that lie
		// outside the polygon still count as inside.
		if (_marketPlace.GetComponent<PolygonCollider2D> ().bounds.Contains (this.gameObject.transform.position)) {
			return true;
		}
		return false;
	}

	public void MoveAway ()
	{
		// The man is only switched to leaving when he has a movement behaviour component.
		BaseMoveBehaviour behaviour = this.gameObject.GetComponent<BaseMoveBehaviour> ();
		if (behaviour != null) {
			SetMoveBehaviour (MovingType.MoveAway, 3f);
		}
	}
		
	void ShowTextEmptions (string emotion)
	{		
		GameObject emotionTextPrefab = Resources.Load<GameObject> ("ManEmotion");
		// Placed 0.3 to the left of and TextEmotionOffset above the man, then parented to him so
		// it follows him.
		GameObject textInstance = Instantiate(emotionTextPrefab, new Vector3 (this.transform.position.x - 0.3f, this.transform.position.y + TextEmotionOffset, emotionTextPrefab.transform.position.z), Quaternion.identity);
		textInstance.transform.SetParent (this.transform);
		textInstance.GetComponentInChildren<Text> ().text = emotion;
	}

	void ManImageEmotion ()
	{		
		GameObject emotionPrefab = Resources.Load<GameObject> ("ManImageEmotion");
		GameObject emotionInstance = Instantiate(emotionPrefab, new Vector3 (this.transform.position.x, this.transform.position.y + 0.15f, emotionPrefab.transform.position.z), Quaternion.identity);
		Transform emotionInstanceImage = emotionInstance.transform.Find ("Emotion");

		// Random.Range(1, 8) on ints excludes 8, so one of the sprites numbered 1 to 7 is used.
		emotionInstanceImage.gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("ManEmotions/" + Random.Range(1, 8));
		emotionInstance.transform.SetParent (this.transform);
	}
	/// <summary>
	/// Called both directly and as a bus handler for stock events; the event argument is ignored.
	/// </summary>
	public void SetOrderReadyImage (IEvent e)
	{		
		if (HasEnoughResourcesToBake ()) {
			OrderPopupImage.GetComponent<Image> ().sprite = OrderReadyImage;
		} else {
			OrderPopupImage.GetComponent<Image> ().sprite = OrderNotReadyImage;
		
		}
	}

}
