/*
 * Drives one row of a customer's delivery list: the ordered pie's icon, the wheat and an optional
 * second ingredient with stock/needed counts and tick marks, and a bake button. The constructor
 * binds the child widgets by name once. Update then refills the row for a given pie type, count
 * and customer, setting the pie id, save key, readiness flags and layout. Clicking runs
 * OnPieClicked, which uses hasEnoughResource to choose between opening a field, a shortage popup
 * or BakePie. BakePie spends the ingredients, publishes events and, for trucks, lets
 * HideTransportPopup decide whether the truck popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PieInDeliveryList
{
    private string _name;

    private GameObject _pieInOrderGameObject;

    private Image _pieImage;

    private Image _resourceImage;

    private Image _flourImage;

    private Text _resourceCountText;

    private Text _flourCountText;

    private string _pieType;

    private int _pieNeededCount;

    /// <summary>
    /// Set by Update to true once the stored pie count under _pieKey reaches _pieNeededCount.
    /// </summary>
    public bool IsReady;

    /// <summary>
    /// Parsed in Update from the pie type; indexes PiesData.ResourcesNeededDictionary in Update,
    /// OnPieClicked and BakePie.
    /// </summary>
    public int _pieId;

    public GameObject _customerGameObject;

    /// <summary>
    /// Save key for pies held by this customer: the customer-type prefix, the pie type, then the
    /// man's Id or the truck's TruckId; built in Update.
    /// </summary>
    public string _pieKey;

    private Sprite _pieReadyImage;

    private Sprite _enoughResourcesImage;

    private Sprite _notEnoughResourcesImage;

    private Image _flourReadyImage;

    private Image _resourceReadyImage;

    private Image _pieBack;

    private GameObject _equialSign;

    private GameObject _plusSign;

    private GameObject _redyText;

    private Button _bakeButton;

    private bool _isManOrder;

    private GameObject _backLine;

    /// <summary>
    /// Set by BakePie and never cleared in this class, so every later Update keeps this row's
    /// button non-interactable.
    /// </summary>
    private bool _isBaking;

    /// <summary>
    /// Recomputed by each Update; false if wheat or the second ingredient is below its needed
    /// amount, and it selects the button sprite.
    /// </summary>
    public bool HasEnoughResrources;

    private Sprite GetItSprite;

    private Sprite BakeItSprite;

    /// <summary>
    /// Only the "Button" and "BackLine" children are optional; every other child is looked up and
    /// dereferenced directly, so a missing one throws. Update and BakePie use the button without a
    /// check, and SetPositionsTransportOrder uses BackLine, so truck rows need both children.
    /// </summary>
    public PieInDeliveryList(string name, GameObject resourceGameObject, Sprite pieReady, Sprite enoughRes, Sprite notEnoughRes, Sprite bakeIt, Sprite getIt)
    {
        _name = name;
        BakeItSprite = bakeIt;
        GetItSprite = getIt;
        _pieReadyImage = pieReady;
        _enoughResourcesImage = enoughRes;
        _notEnoughResourcesImage = notEnoughRes;
        _isBaking = false;
        _pieInOrderGameObject = resourceGameObject;
        _pieImage = resourceGameObject.transform.Find("PieImage").GetComponent<Image>();
        if (resourceGameObject.transform.Find("Button"))
        {
            _bakeButton = resourceGameObject.transform.Find("Button").GetComponent<Button>();
            // Removing earlier runtime listeners leaves this object's OnPieClicked as the only
            // handler added from code, so a button wrapped again does not call several rows.
            _bakeButton.onClick.RemoveAllListeners();
            _bakeButton.interactable = true;
            _bakeButton.onClick.AddListener(OnPieClicked);
        }
        _flourReadyImage = resourceGameObject.transform.Find("flourReady").GetComponent<Image>();
        _resourceReadyImage = resourceGameObject.transform.Find("resReady").GetComponent<Image>();
        _resourceImage = resourceGameObject.transform.Find("ResourceImage").GetComponent<Image>();
        _pieBack = resourceGameObject.transform.Find("pieBack").GetComponent<Image>();
        _flourImage = resourceGameObject.transform.Find("FlourImage").GetComponent<Image>();
        _resourceCountText = resourceGameObject.transform.Find("ResourceCount").GetComponent<Text>();
        _flourCountText = resourceGameObject.transform.Find("FlourText").GetComponent<Text>();
        _redyText = resourceGameObject.transform.Find("ReadyText").gameObject;
        _plusSign = resourceGameObject.transform.Find("Plus").gameObject;
        _equialSign = resourceGameObject.transform.Find("Equial").gameObject;
        if (resourceGameObject.transform.Find("BackLine"))
        {
            _backLine = resourceGameObject.transform.Find("BackLine").gameObject;
        }
    }

    private static string NOT_OPENED = "notOpened";
    private void OnPieClicked()
    {
        // Nothing happens once the customer already holds the needed count of this pie.
        if (SaveLoadController.GetPiesCount(_pieKey) < _pieNeededCount)
        {
            // An empty resKey means every ingredient in every group is covered.
            var shortage = hasEnoughResource(_pieId);
            if (shortage.resKey.Length != 0)
            {
                if (!shortage.isOpened) 
                {                    
                    // A locked ingredient leads to the field that produces it; the field key
                    // returned for that resource must parse as an int or Convert throws.
                    int fieldId = System.Convert.ToInt32(FieldsData.GetFiedlKeyByResourceKey(shortage.resKey));  
                    HomeSceneController.Instance().ShowFieldForceBuild(fieldId);
                }

                else
                {
                    // An unlocked but short ingredient opens the shortage popup for that key.
                    HomeSceneController.Instance().NotEnoughResourcesPopup.Show(shortage.resKey, null);
                }
            }
            else
            {
                HomeSceneController.Instance().CloseAllWindows();
                BakePie(_pieId);
            }
        }
    }
    
    void  BakePie(int pieId)
    {
        // Listeners get the pie id and the customer object; a man customer's order popup is hidden
        // next.
        EventsBus.Publish(new StartBakeEvent(pieId, _customerGameObject));
        if (_customerGameObject.GetComponent<OrderingManScript>())
        {
            _customerGameObject.GetComponent<OrderingManScript>().HideOrderPopup();
        }
        // The first spend effect is shown at -2.5 when the pie needs more than one group, else at
        // 0; every later one is shown at 0.5. For a wheat group plus one more group, wheat shows
        // at -2.5 and the other at 0.5.
        float position = 0f;
        if (PiesData.ResourcesNeededDictionary[pieId].Count > 1)
        {
            position = -2.5f;
        }
        foreach (KeyValuePair<int, Dictionary<string, int>> entry in PiesData.ResourcesNeededDictionary[pieId])
        {
            foreach (KeyValuePair<string, int> resource in entry.Value)
            {
                HomeSceneController.Instance().SowResourcesSpendForBake(resource.Key, position);
                // Amounts come straight from PiesData with no check here; OnPieClicked only calls
                // BakePie after hasEnoughResource finds no shortage.
                SaveLoadController.DecreaseRsource(resource.Key, resource.Value);
                position = 0.5f;
            }
        }
        // The flag disables the button at once and persists, so Update keeps it disabled.
        _isBaking = true;
        _bakeButton.interactable = !_isBaking;
        HideTransportPopup();
        // Published after the stock is decreased, so listeners read the new amounts.
        EventsBus.Publish(new ResourcesUpdateEvent());
    }

    /// <summary>
    /// Counts pie types in the truck order that are full once the pie just started baking is
    /// counted for its own type; the popup hides when every type is full.
    /// </summary>
    private void HideTransportPopup()
    {
        if (_customerGameObject.GetComponent<TruckScript>())
        {
            TruckScript truck = _customerGameObject.GetComponent<TruckScript>();
            // Order slots are keyed as orderType plus the index i, e.g. slot 0 of truck 3 is
            // TruckOrderType + "3" + "0".
            string orderType = OrdersManager.TruckOrderType + truck.TruckId;
            int fullPieTypesCount = 0;
            for (int i = 0; i < OrdersManager.GetPieTypesCountInOrder(orderType); i++)
            {
                // The pie just started is not yet in the saved count, so one is added for this
                // row's own type. A slot wanting 3 with 2 saved becomes 2 + 1 = 3 and counts as
                // full; a slot of another type holding 2 of 3 does not.
                int piesCount = SaveLoadController.GetPiesCount(SaveLoadController.CUSTOMER_TRANSPORT_TYPE + OrdersManager.GetPieTypeInOrder(orderType + i) + truck.TruckId) + (OrdersManager.GetPieTypeInOrder(orderType + i) == _pieType ? 1 : 0);
                int pieCountInOrder = OrdersManager.GetPieCountInOrder(orderType + i);
                // Only an exact match counts, so a slot holding more than its count is not counted
                // as full.
                if (piesCount == pieCountInOrder)
                {
                    fullPieTypesCount++;
                }
            }
            // The delivery list closes on every truck bake; only hiding the popup depends on the
            // count.
            truck.CloseDeliveryList();
            if (fullPieTypesCount >= OrdersManager.GetPieTypesCountInOrder(orderType))
            {
                truck.HidePopup();
            }
        }
    }
    /// <summary>
    /// Result of hasEnoughResource: resKey names the first short ingredient or is empty when none
    /// is short; isOpened tells whether that ingredient is unlocked and is false when none is
    /// short.
    /// </summary>
    private struct EnoughResData
    {
        public string resKey;
        public bool isOpened;
        
    }

    

    /// <summary>
    /// Walks the groups by index from 0 to Count - 1 and each group's entries, returning on the
    /// first ingredient whose needed amount exceeds stock; the groups must therefore have
    /// consecutive int keys starting at 0. Example: 5 wheat needed with 3 in stock returns the
    /// wheat key.
    /// </summary>
    private EnoughResData hasEnoughResource(int pieId)
    {
        int groupIndex = 0;
        bool isOpened;
        EnoughResData resData;
        while (groupIndex < PiesData.ResourcesNeededDictionary[pieId].Count)
        {
            foreach (KeyValuePair<string, int> entry in PiesData.ResourcesNeededDictionary[pieId][groupIndex])
            {
                isOpened = SaveLoadController.IsResourceAvailable(entry.Key);
                if (entry.Value > SaveLoadController.ResourcesDictionary[entry.Key])
                {
                    resData = new EnoughResData();
                    resData.resKey = entry.Key;
                    resData.isOpened = isOpened;
                    return resData;
                }
            }
            groupIndex++;
        }
        resData = new EnoughResData();
        resData.resKey = string.Empty;
        resData.isOpened = false;
        return resData;
    }

    /// <summary>
    /// Must run after construction and before the button is clicked, since it sets _pieId, _pieKey
    /// and _customerGameObject, which OnPieClicked and BakePie read.
    /// </summary>
    public void Update(string pieType, int pieNeededCount, GameObject customerGameObject)
    {
        _pieType = pieType;
        // Drops the first three characters of the type and parses the rest, so a type whose tail
        // is "12" gives id 12; a non-numeric tail throws.
        _pieId = System.Convert.ToInt32(_pieType.Substring(3));
        _customerGameObject = customerGameObject;
        _isManOrder = false;
        HasEnoughResrources = true;
        _pieNeededCount = pieNeededCount;
        _pieImage.sprite = HomeSceneController.Instance().PieSpritesDictionary[_pieType];
        _bakeButton.interactable = !_isBaking;
        // If the customer had both components, the truck key set below would win while _isManOrder
        // stayed true.
        if (_customerGameObject.GetComponent<OrderingManScript>())
        {
            _pieKey = SaveLoadController.CUSTOMER_MAN_TYPE + _pieType + _customerGameObject.GetComponent<OrderingManScript>().Id;
            _isManOrder = true;
        }
        if (_customerGameObject.GetComponent<TruckScript>())
        {
            _pieKey = SaveLoadController.CUSTOMER_TRANSPORT_TYPE + _pieType + _customerGameObject.GetComponent<TruckScript>().TruckId;
        }
        // The count this customer already holds of this pie, compared with _pieNeededCount below.
        int piesCount = SaveLoadController.GetPiesCount(_pieKey);
        _flourImage.gameObject.SetActive(true);
        _flourCountText.gameObject.SetActive(true);
        _flourReadyImage.gameObject.SetActive(true);
        _equialSign.gameObject.SetActive(true);
        // Group 0 must contain the wheat entry; the text shows stock over needed, e.g. 4 in stock
        // and 6 needed gives "4/6".
        int wheatCount = SaveLoadController.ResourcesDictionary[SaveLoadController.WheatResource];
        int wheatNeeded = PiesData.ResourcesNeededDictionary[_pieId][0][SaveLoadController.WheatResource];
        _flourCountText.text = wheatCount.ToString() + "/" + wheatNeeded.ToString();
        // A pie needs either wheat alone or wheat plus a second group; the layout is chosen for
        // one or two ingredients and for a man or truck row.
        if (PiesData.ResourcesNeededDictionary[_pieId].Count == 2)
        {
            if (_isManOrder)
            {
                SetPositionsManOrder(2);
            }
            else
            {
                SetPositionsTransportOrder(2);
            }
            // Each entry of group 1 writes the same widgets, so with several entries the row shows
            // the last one, while any shortfall still clears HasEnoughResrources.
            foreach (KeyValuePair<string, int> entry in PiesData.ResourcesNeededDictionary[_pieId][1])
            {
                _plusSign.SetActive(true);
                _resourceImage.gameObject.SetActive(true);
                _resourceCountText.gameObject.SetActive(true);
                _resourceReadyImage.gameObject.SetActive(true);
                // Resources.Load returns null when no sprite exists at that path, which leaves the
                // image without a sprite.
                _resourceImage.sprite = Resources.Load<Sprite>("ResourcesWithStroke/" + entry.Key);
                int resourceCount = SaveLoadController.ResourcesDictionary[entry.Key];
                int resourceNeeded = entry.Value;
                _resourceCountText.text = resourceCount.ToString() + "/" + resourceNeeded.ToString();
                if (resourceCount < resourceNeeded)
                {
                    _resourceReadyImage.sprite = _notEnoughResourcesImage;
                    HasEnoughResrources = false;
                }
                else
                {
                    _resourceReadyImage.sprite = _enoughResourcesImage;
                }
            }
        }
        else
        {
            if (_isManOrder)
            {
                SetPositionsManOrder(1);
            }
            else
            {
                SetPositionsTransportOrder(1);
            }
            _plusSign.SetActive(false);
            _resourceImage.gameObject.SetActive(false);
            _resourceCountText.gameObject.SetActive(false);
            _resourceReadyImage.gameObject.SetActive(false);
        }
        // The wheat mark checks stock against the needed amount.
        if (SaveLoadController.ResourcesDictionary[SaveLoadController.WheatResource] < wheatNeeded)
        {
            _flourReadyImage.sprite = _notEnoughResourcesImage;
            HasEnoughResrources = false;
        }
        else
        {
            _flourReadyImage.sprite = _enoughResourcesImage;
        }
        // The bake sprite shows when stock covers the recipe and the get sprite otherwise; while
        // the button is interactable, a click runs OnPieClicked either way.
        if (HasEnoughResrources)
        {
            _bakeButton.GetComponent<Image>().sprite = BakeItSprite;
        }
        else
        {
            _bakeButton.GetComponent<Image>().sprite = GetItSprite;
        }
        // A ready row hides the ingredients and disables the button with the bake sprite,
        // overriding the choices above; truck rows switch to the two-ingredient layout here.
        IsReady = (piesCount >= _pieNeededCount);
        if (IsReady)
        {
            _pieImage.sprite = _pieReadyImage;
            _redyText.SetActive(true);
            _flourCountText.gameObject.SetActive(false);
            _flourReadyImage.gameObject.SetActive(false);
            _flourImage.gameObject.SetActive(false);
            _resourceCountText.gameObject.SetActive(false);
            _resourceImage.gameObject.SetActive(false);
            _resourceReadyImage.gameObject.SetActive(false);
            _equialSign.gameObject.SetActive(false);
            _plusSign.gameObject.SetActive(false);
            if (!_isManOrder)
            {
                SetPositionsTransportOrder(2);
            }
            _bakeButton.interactable = false;
            _bakeButton.GetComponent<Image>().sprite = BakeItSprite;
        }
        else
        {
            _redyText.SetActive(false);
        }
    }

    /// <summary>
    /// Sets fixed anchored positions for a man's order, placing flour, the equals sign and the pie
    /// further apart when a second ingredient shows; the resource image and plus sign are not moved
    /// here.
    /// </summary>
    private void SetPositionsManOrder(int resourcesCount = 1)
    {
        if (resourcesCount == 2)
        {
            _flourReadyImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-3f, -1.07f, 0f);
            _flourImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-2.45f, 0.29f, 0f);
            _flourCountText.GetComponent<RectTransform>().anchoredPosition = new Vector3(-3.09f, -1.06f, 0f);
            _pieImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(4.27f, -0.24f, 0f);
            _pieBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(4.27f, -0.29f, 0f);
            _equialSign.GetComponent<RectTransform>().anchoredPosition = new Vector3(2.68f, 0f, -1f);
        }
        else
        {
            _flourReadyImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1.26f, -1.4f, 0f);
            _flourImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-0.71f, -0.04f, 0f);
            _flourCountText.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1.35f, -1.39f, 0f);
            _pieImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(2.22f, -0.29f, 0f);
            _pieBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(2.22f, -0.29f, 0f);
            _equialSign.GetComponent<RectTransform>().anchoredPosition = new Vector3(0.63f, 0f, -1f);
        }
    }

    /// <summary>
    /// Truck layout, which also moves and resizes the back line: 7.04 wide for two ingredients
    /// against 4 for one.
    /// </summary>
    private void SetPositionsTransportOrder(int resourcesCount = 1)
    {
        if (resourcesCount == 2)
        {
            _flourReadyImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1.86f, -0.11f, 0f);
            _flourImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1.48f, 1.03f, 0f);
            _flourCountText.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1.95f, -0.11f, 0f);
            _pieImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(4.72f, 0.53f, 0f);
            _pieBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(4.72f, 0.47f, 0f);
            _equialSign.GetComponent<RectTransform>().anchoredPosition = new Vector3(3.12f, 0.77f, -1f);
            _backLine.GetComponent<RectTransform>().anchoredPosition = new Vector3(4.82f, 0.58f, 0f);
            _backLine.GetComponent<RectTransform>().sizeDelta = new Vector2(7.04f, 1.31f);
        }
        else
        {
            _flourReadyImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-0.52f, -0.16f, 0f);
            _flourImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-0.14f, 0.98f, 0f);
            _flourCountText.GetComponent<RectTransform>().anchoredPosition = new Vector3(-0.61f, -0.16f, 0f);
            _pieImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(3.07f, 0.53f, 0f);
            _pieBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(3.07f, 0.47f, 0f);
            _equialSign.GetComponent<RectTransform>().anchoredPosition = new Vector3(1.15f, 0.77f, -1f);
            _backLine.GetComponent<RectTransform>().anchoredPosition = new Vector3(3.17f, 0.58f, 0f);
            _backLine.GetComponent<RectTransform>().sizeDelta = new Vector2(4f, 1.31f);
        }
        
    }

    /// <summary>
    /// Shows or hides the whole row.
    /// </summary>
    public void SetActive(bool active)
    {
        _pieInOrderGameObject.SetActive(active);
    }
}
