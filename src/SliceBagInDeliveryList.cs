/*
 * Drives one row of a delivery list. The constructor binds the row to an existing UI object and
 * finds its child elements by name. Update then rebinds the row to a slice type and a customer,
 * and shows the stock, a ready marker and a sell or get button sprite. A click checks stock
 * through SaveLoadController; with at least one slice it spends one and hands it to the customer
 * through HomeSceneController. Update must run before any click, because it sets the slice type,
 * id and customer that the click path reads.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SliceBagInDeliveryList
{
    private static string NOT_OPENED = "notOpened";

    private string _name;

    private GameObject _scliveInOrderGameObject;

    private Image _sliceImage;
    private Text _sliceCount;
    private string _sliceType;
    public bool IsReady;
    public int _sliceId;

    public GameObject _customerGameObject;

    public string _sliceKey;

    private GameObject _redyText;

    private Button _sellButton;
    private bool _isManOrder;
    private bool _isSelling;
    public bool HasEnoughResrources;

    private Sprite GetItSprite;
    private Sprite SellItSprite;
    private Sprite _enoughResourcesImage;
    private Sprite _notEnoughResourcesImage;
    public Image _resourceReadyImage;

    /// <summary>
    /// Child objects are found by name: "LemonadeImage", "LemonadesCount", "resReady" and
    /// "ReadyText" are required, while "Button" is checked for first.
    /// </summary>
    public SliceBagInDeliveryList(string name, GameObject resourceGameObject, Sprite enoughRes, Sprite notEnoughRes, Sprite sellIt, Sprite getIt)
    {
        _name = name;
        SellItSprite = sellIt;
        GetItSprite = getIt;
        _enoughResourcesImage = enoughRes;
        _notEnoughResourcesImage = notEnoughRes;
        _isSelling = false;
        _scliveInOrderGameObject = resourceGameObject;

        if (resourceGameObject.transform.Find("Button"))
        {
            _sellButton = resourceGameObject.transform.Find("Button").GetComponent<Button>();
            // Old listeners are cleared before adding the handler, so building a new row on the
            // same UI object does not stack click handlers.
            _sellButton.onClick.RemoveAllListeners();
            _sellButton.interactable = true;
            _sellButton.onClick.AddListener(OnSliceClicked);
        }

        _sliceImage = resourceGameObject.transform.Find("LemonadeImage").GetComponent<Image>();
        _sliceCount = resourceGameObject.transform.Find("LemonadesCount").GetComponent<Text>();

        _resourceReadyImage = resourceGameObject.transform.Find("resReady").GetComponent<Image>();

        _redyText = resourceGameObject.transform.Find("ReadyText").gameObject;
    }

    /// <summary>
    /// With fewer than one slice in stock, the not-enough popup opens for this slice type and
    /// nothing is spent; otherwise open windows are closed before the slice is given.
    /// </summary>
    private void OnSliceClicked()
    {
        if (SaveLoadController.GetSlicesCount(_sliceType) < 1)
        {
            HomeSceneController.Instance().NotEnoughSlicesPopup.Show(_sliceType);
            return;
        }
        else
        {
            HomeSceneController.Instance().CloseAllWindows();
        }
          
        GliveSliceToCustomer(_sliceId);
    }

    /// <summary>
    /// Hides the customer's order popup when the customer is an OrderingManScript, spends one slice
    /// from saved stock, and passes the customer and the stored _sliceId to HomeSceneController.
    /// The button is then disabled through _isSelling.
    /// </summary>
    private void GliveSliceToCustomer(int sliceId)
    {
        if (_customerGameObject.GetComponent<OrderingManScript>())
        {
            _customerGameObject.GetComponent<OrderingManScript>().HideOrderPopup();
        }

        SaveLoadController.DecreaseSlices(_sliceType, 1);
        HomeSceneController.Instance().GiveSliceToCustomer(_customerGameObject, _sliceId);
        _isSelling = true;
        _sellButton.interactable = !_isSelling;
    }

    public void Update(string sliceName, GameObject customerGameObject)
    {
        _sliceType = sliceName;
        // Keeps everything after the first five characters of the slice name, which must parse as
        // an integer or Convert.ToInt32 throws; a name whose tail is "12" gives id 12.
        _sliceId = Convert.ToInt32(_sliceType.Substring(5));
        _customerGameObject = customerGameObject;
        _isManOrder = false;
        HasEnoughResrources = true;
        _sellButton.interactable = !_isSelling;
        _sliceImage.sprite = HomeSceneController.Instance().SlicesSpritesDictionary[_sliceType];
        // The key is customer type + slice name + customer id; if the object has both scripts, the
        // truck branch runs second and its key wins.
        if (_customerGameObject.GetComponent<OrderingManScript>())
        {
            _sliceKey = SaveLoadController.CUSTOMER_MAN_TYPE + _sliceType + _customerGameObject.GetComponent<OrderingManScript>().Id;
            _isManOrder = true;
        }
        if (_customerGameObject.GetComponent<TruckScript>())
        {
            _sliceKey = SaveLoadController.CUSTOMER_TRANSPORT_TYPE + _sliceType + _customerGameObject.GetComponent<TruckScript>().TruckId;
        }
        
        int slicesCount = SaveLoadController.GetSlicesCount(_sliceType);
        // The counter always shows against a target of one, e.g. 0 in stock shows "0/1" and 3
        // shows "3/1".
        _sliceCount.text = slicesCount + "/1";

        if (slicesCount < 1)
        {
            _resourceReadyImage.sprite = _notEnoughResourcesImage;
            HasEnoughResrources = false;
        }
        else
        {
            _resourceReadyImage.sprite = _enoughResourcesImage;
        }

        // The sell sprite appears when at least one slice is in stock, and the get sprite when
        // there is none.
        if (HasEnoughResrources)
        {
            _sellButton.GetComponent<Image>().sprite = SellItSprite;
        }
        else
        {
            _sellButton.GetComponent<Image>().sprite = GetItSprite;
        }


        IsReady = slicesCount >= 1;
        _redyText.SetActive(false);
    }

    public void SetActive(bool active)
    {
        _scliveInOrderGameObject.SetActive(active);
    }
}
