using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers to bring a truck back from its delivery at once for bux; the price grows with the truck
/// id.
/// </summary>
public class FastenVehiclePopup : Popup
{
    public Button BuyButton;
    public Button CancelButton;
    public Text BuyPriceText;
    public Image BuxImage;
    public Text RewardText;

    private int _truckId;
    private Action _onFasten;

    private static FastenVehiclePopup _instance;
    public static FastenVehiclePopup Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(FastenVehiclePopup)) as FastenVehiclePopup;
        }
        return _instance;
    }

    void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// price is the order's reward, shown as it is; onFasten ends the truck's trip.
    /// </summary>
    public void Show(int truckId, Action onFasten, string price)
    {
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }
        SetActive(true);

        _truckId = truckId;
        _onFasten = onFasten;
        RewardText.text = price;
        BuyPriceText.text = "Speed up for " + BuxPricesData.FastenVehicleBuxPriceDictionary[truckId];

        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(OnFastenClicked);

        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);

        StartCoroutine(PlaceBuxImageBesidePrice());
    }

    private IEnumerator PlaceBuxImageBesidePrice()
    {
        // Waits a moment so the price text has its final width before the bux icon is placed beside it.
        yield return new WaitForSeconds(0.01f);
        float xPos = BuyPriceText.rectTransform.anchoredPosition.x + BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;
        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f, BuxImage.rectTransform.anchoredPosition.y);
    }

    /// <summary>
    /// The balance is checked at click time; a shortfall opens the shop instead. The popup closes
    /// either way.
    /// </summary>
    private void OnFastenClicked()
    {
        var buxPrice = BuxPricesData.FastenVehicleBuxPriceDictionary[_truckId];
        if (SaveLoadController.GetTotalBux() >= buxPrice)
        {
            SaveLoadController.SpendBux(buxPrice);
            ShowSpendBux(buxPrice);
            _onFasten();
        }
        else
        {
            ShopPopup.Instance().Show();
        }
        Close();
    }

    private void ShowSpendBux(int count)
    {
        GameObject effectPrefab = Resources.Load<GameObject>("SpendBuxEffect");
        GameObject effect = (GameObject)Instantiate(effectPrefab,
            new Vector3(BuyButton.transform.position.x, BuyButton.transform.position.y, effectPrefab.transform.position.z),
            Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
        effect.GetComponentInChildren<Text>().text = "- " + count;
    }

    public override void Close()
    {
        SetActive(false);
    }
}
