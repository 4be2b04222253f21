/*
 * Base order panel listing the items of an order stored under a string key. Item rows are built
 * lazily from container children named with a type prefix and an index, wrapped with the panel's
 * sprites, and refreshed on resource updates. Each refresh recomputes whether every shown row is
 * ready. Delivery deducts each item from storage keyed by customer and type. Close shrinks the
 * panel and deactivates it when the tween ends. Subclasses hook in through OnAwake,
 * OnSkipButtonClicked and the virtual update and deliver methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OrderList : MonoBehaviour {
    /// <summary>
    /// Set true at the start of each refresh and cleared by any shown row that is not ready;
    /// exposed read-only through isOrderReady.
    /// </summary>
    protected bool _isOrderReady;
    public bool isOrderReady
    {
        get { return _isOrderReady; }
    }
    /// <summary>
    /// Items are read as this key followed by an index: key+"0", key+"1", and so on.
    /// </summary>
    protected string _orderKey;
    public Button CloseButton;

    public GameObject PiesContainer;
    public GameObject LemonadesContainer;
    public GameObject SlicesContainer;
    public Button SkipButton;
    public Sprite PieReady;
    public Sprite EnoughRes;
    public Sprite NotEnoughRes;

    public Sprite GetItButtonSprite;
    public Sprite BakeItButtonSprite;
    public Sprite SellItButtonSprite;

    protected Dictionary<string, PieInDeliveryList> PiesInDeliveryListDictionary = new Dictionary<string, PieInDeliveryList>();
    protected Dictionary<string, LemonadeInDeliveryList> LemonadesInDeliveryListDictionary = new Dictionary<string, LemonadeInDeliveryList>();
    protected Dictionary<string, SliceBagInDeliveryList> SlicesInDeliveryListDictionary = new Dictionary<string, SliceBagInDeliveryList>();
    protected GameObject _customerGameObject;
    protected bool isOpened;

    public int PiesDelivered;
    
    void Awake() {
        // OnAwake runs first, so subclass listeners are registered during Awake as well.
        OnAwake();
        CloseButton.onClick.AddListener(OnCloseButtonClicked);         
        SkipButton.onClick.AddListener(OnSkipButtonClicked);		
        EventsBus.AddEventListener(typeof(ResourcesUpdateEvent), UpdateList);        
    }

    void OnDestroy()
    {
        // Only the UpdateList listener is removed here.
        EventsBus.RemoveEventListener(UpdateList);
    }

    protected virtual void OnDeliverButtonClicked()
    {
        PiesDelivered = 0;
        for(var i = 0; i < OrdersManager.GetPieTypesCountInOrder(_orderKey); i++)
        {
            // The customer id is the truck's id when a TruckScript is present and the man's id
            // when an OrderingManScript is present; the man's id wins if both exist, and -1 is
            // used if neither does.
            var customerId = -1;
            if (_customerGameObject.GetComponent<TruckScript>())
            {
                customerId = _customerGameObject.GetComponent<TruckScript>().TruckId;
            }
            if (_customerGameObject.GetComponent<OrderingManScript>())
            {
                customerId = _customerGameObject.GetComponent<OrderingManScript>().Id;
            }
            // The storage key is the customer transport prefix plus the item's pie type plus the
            // customer id. Example: type t for customer 3 reduces the entry prefix+t+"3" by that
            // item's count.
            SaveLoadController.DecreasePie(SaveLoadController.CUSTOMER_TRANSPORT_TYPE + OrdersManager.GetPieTypeInOrder(_orderKey + i) + customerId, 
                                                                              OrdersManager.GetPieCountInOrder(_orderKey + i), OrdersManager.GetPieTypeInOrder(_orderKey + i));
            PiesDelivered += OrdersManager.GetPieCountInOrder(_orderKey + i);
        }
        // Cleared so the pie rows are rebuilt from the container on the next refresh.
        PiesInDeliveryListDictionary.Clear();        
    }

    protected virtual void OnAwake() { 
    }
    protected virtual void OnSkipButtonClicked() { 
    }
        
    protected virtual void UpdateList(IEvent e = null)
    {
		// Rows are built only on the first refresh after the dictionary is emptied.
		if (PiesInDeliveryListDictionary.Count == 0) {
			ParsePiesGameObjectsToDictionary ();
		}
        _isOrderReady = true;
        foreach (var kvpair in PiesInDeliveryListDictionary)
        {
            kvpair.Value.SetActive(false);
        }
        for (var i = 0; i < OrdersManager.GetPieTypesCountInOrder(_orderKey); i++)
        {
            var pieType = OrdersManager.GetPieTypeInOrder(_orderKey + i);
            // Returns at the first lemonade or slice item. Rows for earlier pie items stay shown
            // and readiness reflects only those.
            if (pieType.Contains("lem") || pieType.Contains("slice"))
            {
                return;
            }
            // Needs a child row named "pie"+i for every item index; a missing one makes the lookup
            // throw KeyNotFoundException.
            PiesInDeliveryListDictionary["pie" + i].SetActive(true);
            PiesInDeliveryListDictionary["pie" + i].Update(OrdersManager.GetPieTypeInOrder(_orderKey + i), OrdersManager.GetPieCountInOrder(_orderKey + i),
				_customerGameObject);
            if (!PiesInDeliveryListDictionary["pie" + i].IsReady)
            {
                _isOrderReady = false;
            }
        }
    }

    protected bool HasNotEnoughResources()
    {
        // Lemonade and slice orders never report a shortage here; only pie rows are checked.
        var pieType = OrdersManager.GetPieTypeInOrder(_orderKey + 0);
        if (pieType.Contains("lem") || pieType.Contains("slice"))
        {
            return false;
        }

        for (var i = 0; i < OrdersManager.GetPieTypesCountInOrder(_orderKey); i++)
        {
            // Reads rows built by UpdateList, so a refresh must have run for this order first.
            if (!PiesInDeliveryListDictionary["pie" + i].HasEnoughResrources)
            {
                return true;
            }
        }
        return false;
    }

    protected void ParsePiesGameObjectsToDictionary()
    {
		// Children are found by name, not position. Indices with no matching child are skipped,
		// and a name with an index at or above childCount is never looked up.
		for (var i = 0; i < PiesContainer.transform.childCount; i++) {
			var pieGameObject = PiesContainer.transform.Find ("pie" + i);
			if (pieGameObject) {
				var pieInDList = new PieInDeliveryList ("pie" + i, pieGameObject.gameObject, PieReady, EnoughRes,
					NotEnoughRes, BakeItButtonSprite, GetItButtonSprite);
				PiesInDeliveryListDictionary.Add ("pie" + i, pieInDList);
				// New rows start hidden; a refresh activates only the ones the order uses.
				pieGameObject.gameObject.SetActive (false);
			}
		}
    }

    protected void ParseLemonadesGameObjectsToDictionary()
    {
        for (var i = 0; i < LemonadesContainer.transform.childCount; i++)
        {
            var lemGameObject = LemonadesContainer.transform.Find("lem" + i);
            if (lemGameObject)
            {
                var lemInDList = new LemonadeInDeliveryList("lem" + i, lemGameObject.gameObject, EnoughRes,
                    NotEnoughRes, SellItButtonSprite, GetItButtonSprite);
                LemonadesInDeliveryListDictionary.Add("lem" + i, lemInDList);
                lemGameObject.gameObject.SetActive(false);
            }
        }
    }

    protected void ParseSlicesGameObjectsToDictionary()
    {
        for (var i = 0; i < SlicesContainer.transform.childCount; i++)
        {
            var sliceGameObject = SlicesContainer.transform.Find("slice" + i);
            if (sliceGameObject)
            {
                var sliceInDList = new SliceBagInDeliveryList("slice" + i, sliceGameObject.gameObject, EnoughRes,
                    NotEnoughRes, SellItButtonSprite, GetItButtonSprite);
                SlicesInDeliveryListDictionary.Add("slice" + i, sliceInDList);
                sliceGameObject.gameObject.SetActive(false);
            }
        }
    }

    public virtual void OnCloseButtonClicked() {
        Close();
    }

    public virtual void Close()
    {
        if (isOpened)
        {
            isOpened = false;            
        }
        // The shrink always plays, even if the panel is already closed. iTween then calls
        // OnCloseTweenCompleted on this object to deactivate it.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "OnCloseTweenCompleted", "onCompleteTarget", gameObject));
    }

    protected void OnCloseTweenCompleted()
    {
        gameObject.SetActive(false);
    }
}
