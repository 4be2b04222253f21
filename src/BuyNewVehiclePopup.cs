/*
 * Popup that offers a new vehicle for bux, with a title supplied by the caller and truck keys in
 * place of building keys. Show sets the price and its affordability dimming, the hearts hint and
 * the sprite, then wires OK and Cancel. OK spends bux and asks HomeSceneController to add the
 * truck, or opens the shop when funds are short, and closes in either case. _truckKey carries the
 * key from Show to OnBuyClicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class BuyNewVehiclePopup : Popup
{

    private static BuyNewVehiclePopup _instance;


    public Text TitleText;

    public Button OkButton;
    public Button CancelButton;

    public GameObject modalPanelObject;
    public Text BuyPriceText;
    public Image BuxImage;

    public Image VehickleImage;
    public List<Sprite> VehiclesSpritesList;
    public Text ExplanationText;

    int _truckKey;

    public static BuyNewVehiclePopup Instance()
    {
        if (!_instance)
        {
            // Cached after the first search; searched again if the cached object was destroyed.
            _instance = FindObjectOfType(typeof(BuyNewVehiclePopup)) as BuyNewVehiclePopup;

        }

        return _instance;
    }

    private void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    public void Show(string titleText, int truckKey)
    {
        if(HomeSceneController.Instance())
            HomeSceneController.Instance().CloseAllWindows();

        SetActive(true);


        BuyPriceText.text = "Buy " + BuxPricesData.AddTruckPriceDyctionary[truckKey];
        _truckKey = truckKey;
        // When bux are below the price, the text and icon drop to 70% alpha; whether the purchase
        // happens is decided in OnBuyClicked.
        if (SaveLoadController.GetTotalBux() < BuxPricesData.AddTruckPriceDyctionary[truckKey])
        {
            BuyPriceText.color = new Color(1, 1, 1, 0.7f);
            BuxImage.color = new Color(1, 1, 1, 0.7f);
        }
        else
        {
            BuyPriceText.color = new Color(1, 1, 1, 1);
            BuxImage.color = new Color(1, 1, 1, 1);
        }

        // Finds the rating that unlocks this truck. If several match, the last one wins; if none
        // match, the rating stays -1 for the next search.
        int unlockRating = -1;
        foreach (var entry in BakeriesRatingData.RatingTruckDictionary)
        {

            if (entry.Value == truckKey)
            {
                unlockRating = entry.Key;

            }
        }

        // The hearts needed are the pies-sold threshold for that rating minus the pies sold so
        // far, so 200 minus 150 shows 50.
        foreach (var entry in BakeriesRatingData.PiesSoldRatingDictionary)
        {
            if (entry.Value == unlockRating)
            {
                ExplanationText.text = "Buy it now or get " + (entry.Key - SaveLoadController.GetPiesSoldCount()) + " hearts";
     
            }

        }
      


        // Truck key 2 maps to sprite index 0.
        VehickleImage.sprite = VehiclesSpritesList[truckKey - 2];

        //  Button interactions
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(OnBuyClicked);

        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);

        TitleText.text = titleText;

        StartCoroutine(PlaceBuxImageBesidePrice());

    }

    /// <summary>
    /// After 0.01 s, places the bux icon just right of the price text: the text's center x plus
    /// half its scaled width, plus half the icon width and 0.2.
    /// </summary>
    System.Collections.IEnumerator PlaceBuxImageBesidePrice()
    {
        yield return new WaitForSeconds(0.01f);
        float xPos = BuyPriceText.rectTransform.anchoredPosition.x + BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;
        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f, BuxImage.rectTransform.anchoredPosition.y);

    }

    void OnBuyClicked()
    {
        // The balance is checked again at click time, because it can change while the popup is
        // open.
        if (SaveLoadController.GetTotalBux() >= BuxPricesData.AddTruckPriceDyctionary[_truckKey])
        {
            SaveLoadController.SpendBux(BuxPricesData.AddTruckPriceDyctionary[_truckKey]);
            HomeSceneController.Instance().AddNewTruck(_truckKey);
            ShowNumberEffect(transform.position, BuxPricesData.AddTruckPriceDyctionary[_truckKey]);

			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_BUY_VEHICLE);
        }
        else
        {
            ShopPopup.Instance().Show();
        }

        Close();
    }

    void ShowNumberEffect(Vector3 position, int count)
    {
        // Spawns the effect at the given x and y, keeping the prefab's z, and shows the spent
        // amount as "- count".
        GameObject effectPrefab = Resources.Load<GameObject>("SpendBuxEffect");
        GameObject effect = Instantiate(effectPrefab, new Vector3(position.x, position.y, effectPrefab.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effect.GetComponentInChildren<Text>().text = "- " + count;
    }

    public override void Close()
    {
        SetActive(false);
    }
}
