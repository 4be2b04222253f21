/*
 * Lets the player get three more slices of one kind. Show stores the slice key, takes its sprite
 * from HomeSceneController's slice dictionary, sets the price and opens the popup through the base
 * Popup animation. A finished rewarded ad or a bux purchase both call GiveSlice, which adds
 * _resToGiveCount slices to the save data and spawns a "+3" effect with the slice sprite. With too
 * few bux the shop opens instead, and the play-field button asks HomeSceneController to start the
 * slices level for the stored key.
 */
using System.Collections;
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class NotEnoughSlicesPopup : Popup {
    private static NotEnoughSlicesPopup _instance;

    private string neededSlicesKey;

    public Button CancelButton;
    public Button GetForBuxxButton;
    public Button WatchAdButton;

    public GameObject modalPanelObject;
    public Button PlayFieldButton;

    public Image ResourceImage;

    public Text BuyPriceText;
    public Image BuxImage;
    /// <summary>
    /// Slices per grant; the "Get 3" label in Show is a literal and must agree with it.
    /// </summary>
    private int _resToGiveCount = 3;

    void Awake() {
        CancelButton.onClick.AddListener(Close);
        PlayFieldButton.onClick.AddListener(PlayField);
        GetForBuxxButton.onClick.AddListener(OnGetForBuxClicked);
        WatchAdButton.onClick.AddListener(OnWatchAd);
    }

    private void OnWatchAd() {
        ADManager.ShowRewardedAd(HandleShowResult);
        Close();
    }

    /// <summary>
    /// Called by the ad manager after the popup has closed, when neededSlicesKey still holds the
    /// last Show's key; only Finished grants slices.
    /// </summary>
    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                GiveSlice();
                break;
        }
    }

    private void GiveSlice() {
        SaveLoadController.IncreaseSlices(neededSlicesKey, _resToGiveCount);
        ShowResourcesAddedEffect(transform.position, _resToGiveCount);
    }

    private void OnGetForBuxClicked() {
        // Price here is 2 bux, unlike 1 in the other popups.
        if (SaveLoadController.GetTotalBux() >= BuxPricesData.BuyResourceSlicePrice) {
            // The same BuyResourceSlicePrice drives the check, the spend and the "- N" effect, so
            // the three stay in step.
            SaveLoadController.SpendBux(BuxPricesData.BuyResourceSlicePrice);
            GiveSlice();
            ShowNumberEffect(GetForBuxxButton.transform.position, BuxPricesData.BuyResourceSlicePrice);
        }
        else {
            ShopPopup.Instance().Show();
        }

        Close();
    }

    private void OnEnable() {
        transform.SetAsLastSibling();
    }

    public void Show(string key) {
        neededSlicesKey = key;
        ResourceImage.sprite = HomeSceneController.Instance().SlicesSpritesDictionary[neededSlicesKey];

        BuyPriceText.text = "Get 3 for " + BuxPricesData.BuyResourceSlicePrice;
        // A short balance dims the price and icon to 70% alpha but leaves the button active, so
        // clicking it opens the shop.
        if (SaveLoadController.GetTotalBux() < BuxPricesData.BuyResourceSlicePrice) {
            BuyPriceText.color = new Color(1, 1, 1, 0.7f);
            BuxImage.color = new Color(1, 1, 1, 0.7f);
        }
        else {
            BuyPriceText.color = new Color(1, 1, 1, 1);
            BuxImage.color = new Color(1, 1, 1, 1);
        }

        SetActive(true);

        StartCoroutine(PlaceBuxImageBesidePrice());


        WatchAdButton.gameObject.SetActive(true);
        GetForBuxxButton.gameObject.SetActive(true);
        // Ad availability is read only here, once per Show.
        WatchAdButton.interactable = ADManager.IsReady();
    }

    /// <summary>
    /// Waits 0.01 s before measuring, so the text rect is read in a later frame than the Show call
    /// that changed the text.
    /// </summary>
    private IEnumerator PlaceBuxImageBesidePrice() {
        yield return new WaitForSeconds(0.01f);

        var xPos = BuyPriceText.rectTransform.anchoredPosition.x +
                   BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;

        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f,
            BuxImage.rectTransform.anchoredPosition.y);
    }

    private void PlayField() {
        Close();
        HomeSceneController.Instance().OnStartSlicesClicked(neededSlicesKey);
    }


    public override void Close() {
        SetActive(false);
    }

    private void ShowNumberEffect(Vector3 position, int count) {
        var effectPrefab = Resources.Load<GameObject>("SpendBuxEffect");
        var effectGo =
            Instantiate(effectPrefab,
                new Vector3(position.x, position.y, effectPrefab.transform.position.z),
                Quaternion.identity);

        effectGo.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effectGo.GetComponentInChildren<Text>().text = "- " + count;
    }

    /// <summary>
    /// Loads the ResourcesAddEffect prefab on every call and places it at the given x and y with
    /// the prefab's own z, with EffectTime 2 on its CollectedValueTextEffect.
    /// </summary>
    private void ShowResourcesAddedEffect(Vector3 position, int count) {
        var effectPrefab = Resources.Load<GameObject>("ResourcesAddEffect");
        var effectGo =
            Instantiate(effectPrefab,
                new Vector3(position.x, position.y, effectPrefab.transform.position.z),
                Quaternion.identity);

        effectGo.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        print("===== key "+ neededSlicesKey);
        effectGo.GetComponentInChildren<SpriteRenderer>().sprite =
            HomeSceneController.Instance().SlicesSpritesDictionary[neededSlicesKey];
        effectGo.GetComponentInChildren<Text>().color = Color.white;
        effectGo.GetComponentInChildren<Text>().fontSize = 96;
        effectGo.GetComponentInChildren<Text>().text = "+" + count;
    }
}
