/*
 * Runs a delivery truck as a timed customer. It shows the state of the current order on a popup,
 * opens a delivery list when clicked, and leaves on a timer when a SendTruckEvent with its id
 * arrives. When the timer ends a coin icon appears, and the next click pays the order price,
 * clears the order and creates a new one. State lives in the base class's CurrentState together
 * with saved timers from SaveLoadController and order data from OrdersManager, keyed by
 * TruckOrderType + TruckId. Two private flags, _readyToDeliver and _deliveryListOpened, keep the
 * order popup hidden while a delivery is pending or the list is open.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class TruckScript : ObjectWithTimer
{
    public GameObject Coin;
    public Sprite TruckHome;
    public Sprite TruckOnDelivery;
    public Image ProgressBar;
    public Text ProgressText;
    public Button CoinIcon;
    public Button FastenButton;
    public Button VehicleButton;
    public GameObject OrderPopupImage;
    public Sprite OrderReadyImage;
    public Sprite OrderNotReadyImage;
    public Sprite OrderHalfReadyImage;
    public GameObject DeliveryList;

    [Header("Fields,Stove,mill")] 
    public GameObject GoOutAnimation;
    public GameObject GoInAnimation;
    public GameObject GoOutEffect;
    public GameObject GoOutEffect2;
    public GameObject GoInEffect;

    private bool isAnimationPlaying = false;
    
    public int TruckId { get; private set; }

    /// <summary>
    /// A thin wrapper over the base class's CurrentState; setting it changes no visuals until
    /// SetTransportSprites or UpdateState runs.
    /// </summary>
    public string State
    {
        get { return CurrentState; }
        set
        {
            CurrentState = value;
        }
    }

    public int SellingPieId { get; set; }
    public int PiecesSoldDuringFair { get; set; }
    /// <summary>
    /// While the truck is away it is moved off-screen to x = -50, keeping its y and z, and the
    /// go-out and go-in animation objects show in its place.
    /// </summary>
    private Vector3 _hiddenPosition;
    private Vector3 _visiblePosition;

    void Awake()
    {
        EventsBus.AddEventListener(typeof(SendTruckEvent), SendTruck);
        EventsBus.AddEventListener(typeof(PiesUpdateEvent), UpdateState);
        EventsBus.AddEventListener(typeof(SkipTruckEvent), UpdateState);
        EventsBus.AddEventListener(typeof(TransportOrderListClosedEvent), UpdateState);
		EventsBus.AddEventListener(typeof(PieDeliveredToCustomerEvent), OnGettingPie);

        // Captured in Awake, before any animation moves the truck, so it holds the scene position.
        _visiblePosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        _hiddenPosition = new Vector3(-50, transform.position.y, transform.position.z);

        // The truck id is the integer after the first five characters of the object name, and
        // every order and save key is built from it.
        TruckId = Convert.ToInt32(transform.name.Substring(5));
        
    }

    /// <summary>
    /// Restores the saved time left, reset flag, state and total time before base.Activate runs. A
    /// saved total of 0 or less falls back to 30 seconds, e.g. 0 gives 30 and 120 stays 120.
    /// Listeners are cleared before being added, so repeated activation does not stack handlers.
    /// </summary>
    public void Activate()
    {
        SecondsTotal = 30;

        SecondsLeft = SaveLoadController.GetTimeLeft(TruckId, SaveLoadController.TruckType);
        _needToResetTimer = SaveLoadController.NeedToResetTimer(TruckId, SaveLoadController.TruckType);
        CurrentState = SaveLoadController.GetState(TruckId, SaveLoadController.TruckType);
        var totalTimer = SaveLoadController.GetTimeTotal(TruckId, SaveLoadController.TruckType);
        SecondsTotal = totalTimer <= 0 ? SecondsTotal : totalTimer;

        base.Activate();
        SetTransportSprites();
        OrderPopupImage.GetComponent<Button>().onClick.RemoveAllListeners();
        OrderPopupImage.GetComponent<Button>().onClick.AddListener(OnOrderClicked);
        VehicleButton.onClick.RemoveAllListeners();
        VehicleButton.onClick.AddListener(OnVehicleButtonClicked);
    }

    private void Start()
    {
        // Hides a go-out animation left active in the scene, then refreshes the popup.
        if (GoOutAnimation && GoOutAnimation.activeSelf)
        {
            GoOutAnimation.SetActive(false);
            if (GoOutEffect)
                GoOutEffect.SetActive(false);
            if (GoOutEffect2)
                GoOutEffect2.SetActive(false);
        }
        UpdateState();

        var orderName = OrdersManager.TruckOrderType + TruckId;
        var orderTime = OrdersManager.GetOrderTime(orderName);
        // A fully stocked order that still has time and a truck that is not working is handed to
        // the delivery list at once.
        if (isOrderReady() && orderTime > 0 && State != WorkingState)
        {
            DeliveryList.GetComponent<TransportOrderList>().Deliver(gameObject);
        }
    }

    /// <summary>
    /// Re-runs the Start checks and then snaps the truck back to its visible position with every
    /// animation and effect hidden.
    /// </summary>
    public void OnClosing()
    {
        Start();
        OnGoOutanimationCompleted();
    }

    /// <summary>
    /// Each order line i is stored under orderName + i. Stock is read under CUSTOMER_TRANSPORT_TYPE
    /// + pie type + TruckId. Any line short of its count makes the order not ready, e.g. 2 stocked
    /// against 3 required. An order with no lines counts as ready.
    /// </summary>
    private bool isOrderReady()
    {
        var orderReady = true;
        var orderName = OrdersManager.TruckOrderType + TruckId;
        for (var i = 0; i < OrdersManager.GetPieTypesCountInOrder(orderName); i++)
        {
            var piesProducts = SaveLoadController.GetPiesCount(SaveLoadController.CUSTOMER_TRANSPORT_TYPE + OrdersManager.GetPieTypeInOrder(orderName + i) + TruckId);
            var piesOrdersPieCount = OrdersManager.GetPieCountInOrder(orderName + i);

            if (piesProducts < piesOrdersPieCount)
            {
                orderReady = false;
            }
        }

        return orderReady;
    }

    private void SetTransportSprites()
    {
        var isWorking = State == WorkingState;
        // Each element is toggled only when its active state differs from the target.
        if (ProgressBar.gameObject.activeSelf != isWorking)
        {
            ProgressBar.gameObject.SetActive(isWorking);
        }
        if (FastenButton.gameObject.activeSelf != isWorking)
        {
            FastenButton.gameObject.SetActive(isWorking);
        }
        if (ProgressText.gameObject.activeSelf != isWorking)
        {
            ProgressText.gameObject.SetActive(isWorking);
        }
        if (State != WorkingState)
            gameObject.GetComponent<SpriteRenderer>().sprite = TruckHome;
        else
            gameObject.GetComponent<SpriteRenderer>().sprite = TruckOnDelivery;

    }

    /// <summary>
    /// The event is optional so other methods can call this directly. A list-closed event clears
    /// _deliveryListOpened only when its id matches this truck.
    /// </summary>
    private void UpdateState(IEvent e = null)
    {
        if (e != null && e is TransportOrderListClosedEvent)
        {
            var closedEvent = (TransportOrderListClosedEvent) e;
            if (closedEvent.Id == TruckId)
            {
                _deliveryListOpened = false;
            }
        }

        // The coin icon is hidden on every refresh and shown again below only when the order can
        // be paid.
        if (CoinIcon.gameObject.activeSelf)
        {
            CoinIcon.gameObject.SetActive(false);
        }

        var isNotWorking = State != WorkingState;
        // The state is compared with isNotWorking, but the value written is stricter, so while a
        // delivery is pending or the list is open the popup is turned off.
        if (OrderPopupImage.gameObject.activeSelf != isNotWorking)
        {
            OrderPopupImage.gameObject.SetActive(isNotWorking && !_readyToDeliver && !_deliveryListOpened);
        }
        

        if (State == EmptyState || State == TaskCompletedState)
        {
            var orderReady = true;
            var orderName = OrdersManager.TruckOrderType + TruckId;
            var readyProductCount = 0;


            // An empty or completed truck always gets a new order if it has none, so the popup has
            // lines to count.
            if (OrdersManager.GetPieTypesCountInOrder(orderName) == 0)
            {
                OrdersManager.CreateNewOrder(orderName, TruckId, false);
            }
            for (var i = 0; i < OrdersManager.GetPieTypesCountInOrder(orderName); i++)
            {
                var piesProducts = SaveLoadController.GetPiesCount(SaveLoadController.CUSTOMER_TRANSPORT_TYPE + OrdersManager.GetPieTypeInOrder(orderName + i) + TruckId);
                var piesOrdersPieCount = OrdersManager.GetPieCountInOrder(orderName + i);
                
                if (piesProducts < piesOrdersPieCount)
                {
                    orderReady = false;
                }else
                {
                    readyProductCount++;
                }
            }
            // Counting fully stocked lines chooses the sprite: none stocked shows not-ready, all
            // stocked hides the popup, and some stocked shows half-ready, e.g. 2 of 3 lines.
            if (readyProductCount == 0)
            {
                OrderPopupImage.GetComponent<Image>().sprite = OrderNotReadyImage;
            }
            else if(orderReady)
            {
                OrderPopupImage.gameObject.SetActive(false);
            }
           
            if (!orderReady && readyProductCount > 0)
            {
                OrderPopupImage.GetComponent<Image>().sprite = OrderHalfReadyImage;
            }

            var orderPrice = OrdersManager.GetOrderPrice(orderName);
            var orderTime = OrdersManager.GetOrderTime(orderName);
            // This is the payable state, with a completed task, a positive price and the order
            // time cleared by OnTimerEnded; the coin replaces the popup.
            if (State == TaskCompletedState && orderPrice > 0 && orderTime == 0)
            {
                if (!CoinIcon.gameObject.activeSelf) CoinIcon.gameObject.SetActive(true);
                if (OrderPopupImage.gameObject.activeSelf) OrderPopupImage.gameObject.SetActive(false);
            }
        }
    }

    private void OnVehicleButtonClicked()
    {
        // Clicks are ignored while other UI covers the truck.
        if (VehicleButton.gameObject.GetComponent<UIButton>().IsOverlayedByOtherObjects)
        {
            return;
        }

        OnOrderClicked();
    }

    private void OnOrderClicked()
    {
        // Clicks are ignored while the camera moves or the scene is locked.
        if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked)
        {
            return;
        }

        var orderName = OrdersManager.TruckOrderType + TruckId;
        var orderPrice = OrdersManager.GetOrderPrice(orderName);
        var orderTime = OrdersManager.GetOrderTime(orderName);
        if (State == EmptyState || State == TaskCompletedState)
        {

            // Pays out: drops a coin worth the order price, then clears the pending-delivery flag
            // and coin icon, creates the next order and refreshes the popup.
            if (State == TaskCompletedState && orderPrice > 0 && orderTime == 0)
            {
                DropCoin(orderPrice);
                OrdersManager.ClearOrder(orderName);
                print("=== reset ready to deliver" + _visiblePosition.x);
                _readyToDeliver = false;
                CoinIcon.gameObject.SetActive(false);
                OrdersManager.CreateNewOrder(orderName, TruckId, false);
                UpdateState();
                return;
            }

            // Order screen
            if (OrdersManager.GetPieTypesCountInOrder(orderName) == 0)
            {
                OrdersManager.CreateNewOrder(orderName, TruckId, false);
            }
            // The delivery list does not open while a delivery is pending.
            if (!_readyToDeliver)
            {
                OpenDeliveryList();
            }
        }
        else if (State == WorkingState)
        {
            // Working, show fasten window
            FastenVehiclePopup.Instance().Show(TruckId, Fasten, orderPrice.ToString());
        }
    }

    /// <summary>
    /// True while this truck's delivery list is open; it keeps the order popup hidden until
    /// CloseDeliveryList or a matching list-closed event clears it.
    /// </summary>
    private bool _deliveryListOpened;
    public void OpenDeliveryList()
    {
        DeliveryList.GetComponent<TransportOrderList>().Open(gameObject);
        _deliveryListOpened = true;
        OrderPopupImage.gameObject.SetActive(false);
    }

    public void CloseDeliveryList()
    {
        DeliveryList.GetComponent<TransportOrderList>().Close();
        _deliveryListOpened = false;
        // The popup returns only when the truck is not working, no coin waits to be collected and
        // no delivery is pending.
        OrderPopupImage.gameObject.SetActive(State != WorkingState && !CoinIcon.gameObject.activeSelf && !_readyToDeliver);
    }
    
    /// <summary>
    /// Every truck receives every SendTruckEvent and ignores those for other ids. One heart is
    /// dropped per pie delivered. Total and remaining time are both set to the event's time before
    /// the timer starts.
    /// </summary>
    public void SendTruck(IEvent e)
    {
        SendTruckEvent sendTruckEvent = (SendTruckEvent) e;
        if (sendTruckEvent.TruckId != TruckId)
        {
            return;
        }
        DropHeart(sendTruckEvent.PiesDelivered);
       

        CurrentState = WorkingState;
        SecondsTotal = sendTruckEvent.Time;
        SecondsLeft = sendTruckEvent.Time;
        StartTimer();

        PlayGoOutAnimation();
        SoundManager.PlaySound("recieveOrder");
    }
    void DropHeart(int count)
    {
        var heartPrefab = (GameObject)Resources.Load("HeartReward");
        // A count of zero or less spawns no hearts; each heart that is spawned is collected at
        // once.
        for (int i = 0; i < count; i++)
        {
            var rewardGameObject = Instantiate(heartPrefab,
                new Vector3(transform.position.x, transform.position.y, heartPrefab.transform.position.z),
                Quaternion.identity);
            rewardGameObject.GetComponent<HeartReward>().Collect();
        }
        
    }
    /// <summary>
    /// Called with the completed fraction. The text shows hours, minutes and seconds from
    /// SecondsLeft, e.g. 3725 seconds gives "01:02:05".
    /// </summary>
    protected override void SetTimerImageProgress(float percentCompleted)
    {
        ProgressBar.fillAmount = percentCompleted;
        ProgressBar.gameObject.SetActive(State == WorkingState);
        FastenButton.gameObject.SetActive(State == WorkingState);
        TimeSpan timeLeft = TimeSpan.FromSeconds(SecondsLeft);
        ProgressText.text = String.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
        SetTransportSprites();
    }

    private void DropCoin(int rewardValue)
    {
        var coinPrefab = (GameObject)Resources.Load("CoinReward");
        var rewardGameObject = Instantiate(coinPrefab, new Vector3(transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
        
        rewardGameObject.GetComponent<CoinBase>().CoinValue = rewardValue;
        // Advances the tutorial from step 5 to 6 only, leaving any other step unchanged.
        if (TutorialController.GetTutorialStep() == 5)
        {
            TutorialController.SetTutorialStep(6);
        }
    }

    /// <summary>
    /// Does nothing unless the truck is working. It ends the trip at once by zeroing the time,
    /// stopping every coroutine on this behaviour (including pending pie-received effects), ending
    /// the timer as if the scene were open, and filling the bar.
    /// </summary>
    private void Fasten()
    {
        if (State != WorkingState)
        {
            return;
        }
        SecondsLeft = 0;
        StopAllCoroutines();
        OnTimerEnded(false);
        SetTimerImageProgress(1);
    }
	
    /// <summary>
    /// Finishes any running trip in the same way as a paid speed-up.
    /// </summary>
    public void OnFairStateReset()
    {
        Fasten();
    }

    /// <summary>
    /// Clearing the order time makes orderTime 0, one of the conditions UpdateState and
    /// OnOrderClicked check before paying out. Advances the tutorial from step 4 to 5.
    /// </summary>
    protected override void OnTimerEnded(bool endedWhileWasClosed)
    {
        base.OnTimerEnded(endedWhileWasClosed);
        
        var orderName = OrdersManager.TruckOrderType+TruckId;
        OrdersManager.ClearOrderTime(orderName);
                
        CoinIcon.gameObject.SetActive(true);

        if (TutorialController.GetTutorialStep() == 4)
        {
            TutorialController.SetTutorialStep(5);
        }
        OrderPopupImage.gameObject.SetActive(false);

        // When the timer ran out while the scene was closed, the return animation and popup close
        // are skipped.
        if (!endedWhileWasClosed)
        {
            PlayGoInAnimation();
            FastenVehiclePopup.Instance().Close();
        }

    }


    /// <summary>
    /// Without a go-out animation object the method returns early, and the truck stays in place
    /// instead of moving off-screen.
    /// </summary>
    private void PlayGoOutAnimation()
    {
        if (!GoOutAnimation)
        {
            return;
        }
        GoOutAnimation.SetActive(true);
        GoOutAnimation.GetComponent<Animation>().Play();
        
        if (GoOutEffect)
            GoOutEffect.SetActive(true);
        if (GoOutEffect2)
            GoOutEffect2.SetActive(true);
        
        gameObject.transform.position = _hiddenPosition;
    }

    /// <summary>
    /// The truck stays hidden until OnGoOutanimationCompleted moves it back.
    /// </summary>
    private void PlayGoInAnimation()
    {
        if (!GoInAnimation)
        {
            return;
        }
        
        gameObject.transform.position = _hiddenPosition;
        GoInAnimation.SetActive(true);
        GoInAnimation.GetComponent<Animation>().Play();
        
        if (GoInEffect)
            GoInEffect.SetActive(true);
    }

    public void OnGoOutanimationCompleted()
    {
        gameObject.transform.position = _visiblePosition;
        if(GoInAnimation)
            GoInAnimation.SetActive(false);
        if (GoOutAnimation)
            GoOutAnimation.SetActive(false);
        if (GoInEffect)
            GoInEffect.SetActive(false);
        if (GoOutEffect)
            GoOutEffect.SetActive(false);
        if (GoOutEffect2)
            GoOutEffect2.SetActive(false);
    }

    /// <summary>
    /// Set by HidePopup and cleared when the coin is collected. While it is true the delivery list
    /// will not open and the order popup stays hidden.
    /// </summary>
    private bool _readyToDeliver;

    public void HidePopup()
    {
        _readyToDeliver = true;
        OrderPopupImage.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Spawns a white "+" effect with the pie's sprite over the truck that lasts 2 seconds.
	/// </summary>
	public void SowPieReceivedEffect(int pieKey)
	{
		GameObject addPieEffectPrefab = Resources.Load <GameObject> ("PieAddEffect");
		var addPieEffect = Instantiate(addPieEffectPrefab, new Vector3(transform.position.x, transform.position.y, addPieEffectPrefab.transform.position.z), 
			Quaternion.identity);
		
		addPieEffect.GetComponent<CollectedValueTextEffect>().EffectTime =2f;
		
		addPieEffect.GetComponentInChildren<SpriteRenderer>().sprite = HomeSceneController.Instance().PieSpritesDictionary["pie"+pieKey];
		addPieEffect.GetComponentInChildren<Text>().color = Color.white;
		addPieEffect.GetComponentInChildren<Text>().fontSize = 96;
		addPieEffect.GetComponentInChildren<Text>().text = "+";

	}
	public void OnGettingPie(IEvent e)
	{
		PieDeliveredToCustomerEvent pieDeliveredToCustomerEvent = (PieDeliveredToCustomerEvent)e;

		// Only pies delivered to a transport customer with this truck's id trigger the effect,
		// after a 1 second delay.
		if (pieDeliveredToCustomerEvent.CustomerType == SaveLoadController.CUSTOMER_TRANSPORT_TYPE && pieDeliveredToCustomerEvent.CustomerId == TruckId) {
			StartCoroutine (SowPieReceivedEffect (pieDeliveredToCustomerEvent.PieKey , 1f));
		}
		
	}
	
	/// <summary>
	/// Counts order lines whose stock equals the required count exactly, then closes the list. The
	/// popup is hidden when that count is one less than the number of lines, e.g. 2 exact lines in
	/// a 3-line order.
	/// </summary>
	private void CheckOrderIsReadyAndCLoseFuckingPopup()
	{
		var truckOrderName = OrdersManager.TruckOrderType + TruckId;

		int readyPieTypesCount = 0;	

		for (int i = 0; i < OrdersManager.GetPieTypesCountInOrder(truckOrderName); i++) 
		{
			var piesProducts = SaveLoadController.GetPiesCount(SaveLoadController.CUSTOMER_TRANSPORT_TYPE + OrdersManager.GetPieTypeInOrder(truckOrderName + i) + TruckId);
			var piesOrdersPieCount = OrdersManager.GetPieCountInOrder(truckOrderName + i);
				
			if (piesProducts == piesOrdersPieCount) 
			{ 
				readyPieTypesCount ++;
			}
		}
		CloseDeliveryList ();

		if (readyPieTypesCount == OrdersManager.GetPieTypesCountInOrder(truckOrderName) - 1) 
		{	
			HidePopup ();
		}
	}

	/// <summary>
	/// Waits the given delay, then shows the received effect and plays the receive sound.
	/// </summary>
	private IEnumerator SowPieReceivedEffect(int pieKey,float delayTime)
	{
		yield return new WaitForSeconds(delayTime); 
		
		SowPieReceivedEffect (pieKey);
        SoundManager.PlaySound("transportRecieve");
	}
}
