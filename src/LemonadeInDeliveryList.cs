/*
 * Drives one lemonade row in a customer's delivery list. The constructor binds the row's child
 * widgets once. Update rebinds the row to a lemonade type and a customer and refreshes the stock
 * display. The sell button hands one lemonade to that customer. Stock lives in SaveLoadController,
 * so each Update reads the current count, and a row that has already given its lemonade keeps its
 * button disabled on later Updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class LemonadeInDeliveryList
{
    private static string NOT_OPENED = "notOpened";
    public int _lemondaeId;
    public bool IsReady ;
    private string _name;
    private GameObject _lemonadeInOrderGameObject;

    private Image _lemonadeImage;
    private Text _lemonadesCount;
    private GameObject _redyText;
    private Button _sellButton; //We can or not to sell pies so it's buttom
    private string _lemonadeType;
    public GameObject _customerGameObject;
    public string _lemonadeKey;
    private bool _isManOrder;
    private bool _isSelling;
    public bool HasEnoughResrources;
    private Sprite GetItSprite ;
    private Sprite SellItSprite ;
    private Sprite _enoughResourcesImage;
    private Sprite _notEnoughResourcesImage;
    public Image _resourceReadyImage;

    /// <summary>
    /// Looks up children by the names "Button", "LemonadeImage", "LemonadesCount", "resReady" and
    /// "ReadyText"; every one except the button must exist, because the lookup result is used
    /// directly.
    /// </summary>
    public LemonadeInDeliveryList(string name, GameObject resourceGameObject, Sprite enoughRes, Sprite notEnoughRes,
        Sprite sellIt, Sprite getIt)
    {
        _name = name;
        SellItSprite = sellIt;
        GetItSprite = getIt;
        _enoughResourcesImage = enoughRes;
        _notEnoughResourcesImage = notEnoughRes;
        _isSelling = false;
        _lemonadeInOrderGameObject = resourceGameObject;
        if (resourceGameObject.transform.Find("Button"))
        {
            _sellButton = resourceGameObject.transform.Find("Button").GetComponent<Button>();
            // Clearing the listeners first stops a reused row object from running several handlers
            // on one click.
            _sellButton.onClick.RemoveAllListeners();
            _sellButton.interactable = true;
            _sellButton.onClick.AddListener(OnLemonadeClicked);
        }
        _lemonadeImage = resourceGameObject.transform.Find("LemonadeImage").GetComponent<Image>();
        _lemonadesCount = resourceGameObject.transform.Find("LemonadesCount").GetComponent<Text>();
        _resourceReadyImage = resourceGameObject.transform.Find("resReady").GetComponent<Image>();
        _redyText = resourceGameObject.transform.Find("ReadyText").gameObject;
    }

    private void OnLemonadeClicked()
    {
        // Each order needs exactly one lemonade, so any stock below one shows the shortage popup
        // instead of selling.
        if (SaveLoadController.GetLemonadesCount(_lemonadeType) < 1)
        {
            HomeSceneController.Instance().NotEnoughLemonadesPopup.Show(_lemonadeType);
        }
        else
        {
            HomeSceneController.Instance().CloseAllWindows();
            GiveLemonade(_lemondaeId);
        }
    }

    private void GiveLemonade(int lemonadeId)
    {
        // Only a customer that carries OrderingManScript has an order popup to hide here.
        if (_customerGameObject.GetComponent<OrderingManScript>())
        {
            _customerGameObject.GetComponent<OrderingManScript>().HideOrderPopup();
        }
        // Stock is decremented before the customer is served, and _isSelling then keeps this row's
        // button disabled for the rest of this instance's life.
        SaveLoadController.DecreaseLemonade(_lemonadeType, 1);
        HomeSceneController.Instance().GiveLemonadeToCustomer(_customerGameObject, _lemondaeId);
        _isSelling = true;
        _sellButton.interactable = !_isSelling;
    }

    public void Update(string lemonadeType, GameObject customerGameObject)
    {
        _lemonadeType = lemonadeType;
        // Drops the first three characters of the type and parses the rest as an integer, so the
        // type must be a three-character prefix followed by digits, or Convert throws.
        _lemondaeId = System.Convert.ToInt32(_lemonadeType.Substring(3));
        _customerGameObject = customerGameObject;
        _isManOrder = false;
        HasEnoughResrources = true;
        _sellButton.interactable = !_isSelling;
        _lemonadeImage.sprite = HomeSceneController.Instance().LemondesSpritesDictionary[_lemonadeType];
        // The truck check runs second, so an object carrying both scripts gets the transport key
        // while _isManOrder stays true.
        if (_customerGameObject.GetComponent<OrderingManScript>())
        {
            _lemonadeKey = SaveLoadController.CUSTOMER_MAN_TYPE + _lemonadeType + _customerGameObject.GetComponent<OrderingManScript>().Id;
            _isManOrder = true;
        }
        if (_customerGameObject.GetComponent<TruckScript>())
        {
            _lemonadeKey = SaveLoadController.CUSTOMER_TRANSPORT_TYPE + _lemonadeType + _customerGameObject.GetComponent<TruckScript>().TruckId;
        }
        int lemonadeCount = SaveLoadController.GetLemonadesCount(_lemonadeType);
        // Always shows the stock against a requirement of one, e.g. "3/1".
        _lemonadesCount.text = "" + lemonadeCount + "/" + 1;
        if (lemonadeCount < 1)
        {
            _resourceReadyImage.sprite = _notEnoughResourcesImage;
            HasEnoughResrources = false;
        }
        else
        {
            _resourceReadyImage.sprite = _enoughResourcesImage;
        }
        // The button sprite follows the stock: the sell sprite when at least one is held,
        // otherwise the get-it sprite.
        if (HasEnoughResrources)
        {
            _sellButton.GetComponent<Image>().sprite = SellItSprite;
        }
        else
        {
            _sellButton.GetComponent<Image>().sprite = GetItSprite;
        }
        IsReady = lemonadeCount >= 1;
        _redyText.SetActive(false);
    }
    public void SetActive(bool active)
    {
        _lemonadeInOrderGameObject.SetActive(active);
    }
}
