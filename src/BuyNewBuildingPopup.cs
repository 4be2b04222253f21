/*
 * Popup that offers a new building for bux. Show fills in income, capacity, price and the hearts
 * hint for a building key, dims the price when the player can't afford it, and wires the buttons.
 * OK spends the price through SaveLoadController, asks HomeSceneController to add the building,
 * plays a floating minus-number effect and logs an analytics event. When funds fall short it opens
 * the shop instead, and both paths close the popup. _buildingKey carries the key from Show to the
 * click handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class BuyNewBuildingPopup : Popup
{

    private static BuyNewBuildingPopup _instance;

    public Button OkButton;
    public Button CancelButton;

    public GameObject modalPanelObject;
    public Text BuyPriceText;
    public Image BuxImage;

    public Image VehickleImage;
    public List<Sprite> BuildingsSpriteList;
    public Text ExplanationText;

    public Text Speed;
    public Text Capacity;

    int _buildingKey;

    /// <summary>
    /// Finds the popup once and caches it; Unity's null check makes a destroyed cached instance be
    /// searched for again.
    /// </summary>
    public static BuyNewBuildingPopup Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(BuyNewBuildingPopup)) as BuyNewBuildingPopup;

        }

        return _instance;
    }

    private void OnEnable()
    {
        // Moving to the last sibling draws the popup over other UI under the same parent.
        transform.SetAsLastSibling();
    }

    public void Show(int buildingKey, int speed, int capacity)
    {

        if(HomeSceneController.Instance())
            HomeSceneController.Instance().CloseAllWindows();

        SetActive(true);
        Speed.text = speed.ToString() + " coins/min";
        Capacity.text = capacity.ToString() + " coins\ncapacity";
        BuyPriceText.text = "Buy " + BuxPricesData.AddBuildingPriceDyctionary[buildingKey];
        _buildingKey = buildingKey;
        // A 0.7 alpha marks the price as unaffordable; the button stays clickable, and
        // OnBuyClicked checks the balance again.
        if (SaveLoadController.GetTotalBux() < BuxPricesData.AddBuildingPriceDyctionary[buildingKey])
        {
            BuyPriceText.color = new Color(1, 1, 1, 0.7f);
            BuxImage.color = new Color(1, 1, 1, 0.7f);
        }
        else
        {
            BuyPriceText.color = new Color(1, 1, 1, 1);
            BuxImage.color = new Color(1, 1, 1, 1);
        }

        UpdateHeartsNeededText(buildingKey);

        // The sprite list starts at building key 2, so key 2 uses index 0 and key 4 uses index 2.
        VehickleImage.sprite = BuildingsSpriteList[buildingKey - 2];

        //  Button interactions
        OkButton.onClick.RemoveAllListeners();
        // Clearing first keeps repeated Show calls from stacking handlers.
        OkButton.onClick.AddListener(OnBuyClicked);

        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);

        StartCoroutine(PlaceBuxImageBesidePrice());

    }

    /// <summary>
    /// Looks up the rating that unlocks building id, then the pies-sold count for that rating, and
    /// shows the remainder. For example, 500 required minus 320 sold reads "get 180 hearts". If
    /// several entries match, the last one wins; if none match, the text keeps its previous value.
    /// </summary>
    void UpdateHeartsNeededText(int id)
    {
        int unlockRating = -1;
        foreach (var entry in BakeriesRatingData.RatingBuildingDictionary)
        {

            if (entry.Value == id)
            {
                unlockRating = entry.Key;

            }
        }

        if (unlockRating == -1)
            return;

        foreach (var entry in BakeriesRatingData.PiesSoldRatingDictionary)
        {
            if (entry.Value == unlockRating)
            {
                ExplanationText.text = "Buy it now or get " + (entry.Key - SaveLoadController.GetPiesSoldCount()) + " hearts";
          
            }

        }
    }

    /// <summary>
    /// After 0.01 s, puts the bux icon right of the price: the text's center x plus half its scaled
    /// width, then half the icon width plus 0.2.
    /// </summary>
    System.Collections.IEnumerator PlaceBuxImageBesidePrice()
    {
        yield return new WaitForSeconds(0.01f);
        float xPos = BuyPriceText.rectTransform.anchoredPosition.x + BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;
        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f, BuxImage.rectTransform.anchoredPosition.y);

    }

    void OnBuyClicked()
    {
        if (SaveLoadController.GetTotalBux() >= BuxPricesData.AddBuildingPriceDyctionary[_buildingKey])
        {
            SaveLoadController.SpendBux(BuxPricesData.AddBuildingPriceDyctionary[_buildingKey]);
           HomeSceneController.Instance().AddNewBuilding(_buildingKey);
            ShowNumberEffect(transform.position, BuxPricesData.AddBuildingPriceDyctionary[_buildingKey]);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_BUY_BUILDING);
        }
        else
        {
            ShopPopup.Instance().Show();
        }
    
        Close();
    }

    /// <summary>
    /// Loads the SpendBuxEffect prefab on each call and spawns it at the given x and y, using the
    /// prefab's own z.
    /// </summary>
    void ShowNumberEffect(Vector3 position, int count)
    {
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
