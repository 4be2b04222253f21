/*
 * Order panel for a walking customer, built on the shared order list. Open fills in the avatar,
 * name, price and currency icon, then shows only the container matching the first item type
 * (lemonade, slice or pie) and refreshes it. Deliver and skip publish events carrying the man's id
 * and then close the panel. The panel locks the scene while open, unlocks it on close, closes on
 * Escape, and drives two tutorial arrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManOrderList : OrderList {

    public Image ManImage;
    public Text ManNameTextField;
    private int _manId;
    public Text PriceTextField;
    public GameObject BlackBack;
    private bool _opened;
    public Image CurrencyIcon;
    public Sprite CoinIcon;
    public Sprite BuxIcon;
	public GameObject TutorialArrow;
    public GameObject NotEnoughTutorArrow;

	/// <summary>
	/// Skipping clears the stored order before announcing it and closes without taking anything
	/// from storage.
	/// </summary>
	protected override void OnSkipButtonClicked(){
		OrdersManager.ClearOrder (_orderKey);
		EventsBus.Publish (new ManOrderSkippedEvent(_manId));
		Close ();
	}

    protected override void OnAwake()
    {
        // Lemonade and slice rows refresh on their own events; the base class refreshes pie rows
        // on resource updates.
        EventsBus.AddEventListener(typeof(LemonadesUpdateEvent), UpdateLemonadesList);
        EventsBus.AddEventListener(typeof(SlicesUpdateEvent), UpdateSlicesList);
    }

    protected override void OnDeliverButtonClicked()
    {
        // The base delivery deducts the pies from storage first; the event and close follow.
        base.OnDeliverButtonClicked();
        EventsBus.Publish(new ManOrderSendEvent(_manId));
        Close();
    }

    public void Open(int id, string orderKey, int skinIndex, GameObject manGameObject, string manName)
    {
        // Removing before adding keeps repeated opens from registering HideArrow more than once.
        EventsBus.RemoveEventListener(HideArrow );
        EventsBus.AddEventListener(typeof(NotEnoughResExplained), HideArrow);
        _opened = true;
        NotEnoughTutorArrow.SetActive(false);
        _customerGameObject = manGameObject;
        HomeSceneController.Instance().CloseAllWindows();
        SetPosition();
        _manId = id;
        ManImage.sprite = Resources.Load<Sprite>("PeopleAvatars/man" + skinIndex);
        ManNameTextField.text = manName;
        gameObject.SetActive(true);

        _orderKey = orderKey;
        // Only the first item (the key plus "0") decides which container is shown, so an order is
        // treated as a single kind.
        var pieType = OrdersManager.GetPieTypeInOrder(_orderKey + 0);
        if (pieType.Contains("lem"))
        {
            PiesContainer.SetActive(false);
            LemonadesContainer.SetActive(true);
            SlicesContainer.SetActive(false);
            // Clearing forces the following update to rebuild the rows from the container's
            // children.
            LemonadesInDeliveryListDictionary.Clear();
            UpdateLemonadesList();
        }
        else if(pieType.Contains("slice"))
        {
            PiesContainer.SetActive(false);
            LemonadesContainer.SetActive(false);
            SlicesContainer.SetActive(true);
            SlicesInDeliveryListDictionary.Clear();
            UpdateSlicesList();
        }
        else
        {
            PiesContainer.SetActive(true);
            LemonadesContainer.SetActive(false);
            SlicesContainer.SetActive(false);
            PiesInDeliveryListDictionary.Clear();
            UpdateList();
        }
        // Example: a price of 15 in "bux" shows "+15" with the bux icon; any other currency string
        // shows the coin icon.
        PriceTextField.text = "+" + OrdersManager.GetOrderPrice(_orderKey);

        string currency = OrdersManager.GetOrderCurrnecy(_orderKey);
        if(currency == "bux")
        {
            CurrencyIcon.sprite = BuxIcon;
        }
        else
        {
            CurrencyIcon.sprite = CoinIcon;
        }

        isOpened = true;
        HomeSceneController.Instance().SetSceneLock(gameObject, true);

        ShowAffect();
		// Before tutorial step 2 the delivery arrow is shown. Afterwards the not-enough-resources
		// arrow appears only while that explanation has not been given and some pie row lacks
		// resources.
		if (TutorialController.GetTutorialStep () < 2) {
			TutorialArrow.gameObject.SetActive (true);
		} else {
			TutorialArrow.gameObject.SetActive (false);
            if(!TutorialController.IsNotEnoughResourcesExplained() && HasNotEnoughResources())
            {
                NotEnoughTutorArrow.SetActive(true);
            }
		}
    }

    /// <summary>
    /// A lemonade row is shown only for a single-item order, and it is always in slot "lem0". For
    /// multi-item orders every row stays hidden and _isOrderReady stays true.
    /// </summary>
    protected virtual void UpdateLemonadesList(IEvent e = null)
    {
        if (LemonadesInDeliveryListDictionary.Count == 0)
        {
            ParseLemonadesGameObjectsToDictionary();
        }
        _isOrderReady = true;
        foreach (var kvpair in LemonadesInDeliveryListDictionary)
        {
            kvpair.Value.SetActive(false);
        }

        if (OrdersManager.GetPieTypesCountInOrder(_orderKey) == 1)
        {
            var pieType = OrdersManager.GetPieTypeInOrder(_orderKey + 0);
            // A pie order returns here with all lemonade rows hidden and the order still marked
            // ready.
            if (pieType.Contains("pie"))
            {
                return;
            }
            LemonadesInDeliveryListDictionary["lem0"].SetActive(true);
            LemonadesInDeliveryListDictionary["lem0"].Update(OrdersManager.GetPieTypeInOrder(_orderKey + 0), _customerGameObject);
            if (!LemonadesInDeliveryListDictionary["lem0"].IsReady)
            {
                _isOrderReady = false;
            }
        }
    }

    /// <summary>
    /// Mirrors the lemonade update using slot "slice0": single-item non-pie orders show that one
    /// row, and readiness depends on it.
    /// </summary>
    protected virtual void UpdateSlicesList(IEvent e = null)
    {
        if (SlicesInDeliveryListDictionary.Count == 0)
        {
            ParseSlicesGameObjectsToDictionary();
        }
        _isOrderReady = true;
        foreach (var kvpair in SlicesInDeliveryListDictionary)
        {
            kvpair.Value.SetActive(false);
        }

        if (OrdersManager.GetPieTypesCountInOrder(_orderKey) == 1)
        {
            var pieType = OrdersManager.GetPieTypeInOrder(_orderKey + 0);
            if (pieType.Contains("pie"))
            {
                return;
            }
            SlicesInDeliveryListDictionary["slice0"].SetActive(true);
            SlicesInDeliveryListDictionary["slice0"].Update(OrdersManager.GetPieTypeInOrder(_orderKey + 0), _customerGameObject);
            if (!SlicesInDeliveryListDictionary["slice0"].IsReady)
            {
                _isOrderReady = false;
            }
        }
    }

    private void ShowAffect()
    {
        // Starts at 0.6, the same scale Close shrinks to, and overshoots to full size with
        // easeOutBack.
        transform.localScale = new Vector3(0.6f, 0.6f, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    private void SetPosition()
    {
        // Centres the panel in the GUI camera's viewport while keeping its own z.
        var newPos = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
        transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
    }
    
     public override void Close(){
        base.Close();
		// Releases the scene lock taken in Open.
		HomeSceneController.Instance().SetSceneLock(gameObject, false);
    }

    private void Update()
    {
        // Close clears isOpened, so repeated Escape presses after closing do nothing.
        if(Input.GetKeyDown(KeyCode.Escape) && isOpened)
        {
            Close();
        }
    }

    public void HideArrow(IEvent e)
    {
        // Fires when the not-enough-resources explanation event arrives; Open also hides this
        // arrow first.
        this.NotEnoughTutorArrow.SetActive(false);
    }
}
