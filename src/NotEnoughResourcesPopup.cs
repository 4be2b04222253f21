/*
 * Lets the player get six of a missing resource, then runs an optional caller-supplied action once
 * the resource is in the save data. Show stores the key and callback, derives a field id from the
 * resource key to label and enable the play-field button, hides the paid options during early
 * tutorial steps, and opens the popup. A finished rewarded ad or a bux purchase adds
 * _resToGiveCount, spawns a "+6" effect, invokes the callback and logs a GameAnalytics design
 * event. With too few bux the shop opens instead, and the play-field button publishes a FieldEvent
 * for the stored field id.
 */
using System;
using System.Collections;
using Assets.Scripts.levelScene.Events;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class NotEnoughResourcesPopup : Popup {


    private static NotEnoughResourcesPopup _instance;
    /// <summary>
    /// Replaced on each Show and invoked only after a successful grant; it may be null, which both
    /// grant paths check.
    /// </summary>
    private Action _callBackAction;
    private int _fieldId;
    private string _neededResourceKey;

    public Button CancelButton;
    public Button GetForBuxxButton;
    public Button WatchAdButton;

    public GameObject modalPanelObject;
    public Button PlayFieldButton;

    public Image ResourceImage;
    public Text PlayFieldText;

    public Text BuyPriceText;
    public Image BuxImage;
    public GameObject FlourBuyBlock;
    private int _resToGiveCount = 6;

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
    /// Runs after the popup has closed, so it relies on _neededResourceKey and _callBackAction
    /// still holding the values from the last Show.
    /// </summary>
    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:

                SaveLoadController.IncreaseResource(_neededResourceKey, _resToGiveCount);
                ShowResourcesAddedEffect(transform.position, _resToGiveCount, _neededResourceKey);
                if (_callBackAction != null) {
                    _callBackAction();
                }
                // The event name is two constants joined, so ad grants and bux grants (BUX_SPENT)
                // log under different names with the same suffix.
                GameAnalytics.NewDesignEvent(AnalyticsEvents.AD_CLICKED + AnalyticsEvents.TO_GET_RESOURCE);
                break;
        }
    }

    private void OnGetForBuxClicked() {
        // BuxPricesData.BuyResourceBuxPrice is used for the check, the spend and the "- N" effect
        // alike.
        if (SaveLoadController.GetTotalBux() >= BuxPricesData.BuyResourceBuxPrice) {
            SaveLoadController.SpendBux(BuxPricesData.BuyResourceBuxPrice);
            SaveLoadController.IncreaseResource(_neededResourceKey, _resToGiveCount);
            ShowResourcesAddedEffect(transform.position, _resToGiveCount, _neededResourceKey);
            // The callback runs after the resource was added, so it sees the new amount.
            if (_callBackAction != null) {
                _callBackAction();
            }

            GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_GET_RESOURCE);
            ShowNumberEffect(GetForBuxxButton.transform.position, BuxPricesData.BuyResourceBuxPrice);
        }
        else {
            ShopPopup.Instance().Show();
        }

        Close();
    }

    private void OnEnable() {
        transform.SetAsLastSibling();
    }

    public void Show(string neededResourceKey, Action callBackAction) {
        _neededResourceKey = neededResourceKey;
        _callBackAction = callBackAction;
        ResourceImage.sprite = Resources.Load<Sprite>("ResourcesWithStroke/" + neededResourceKey);

        // Must agree with _resToGiveCount (6).
        BuyPriceText.text = "Get 6 for " + BuxPricesData.BuyResourceBuxPrice;
        if (SaveLoadController.GetTotalBux() < BuxPricesData.BuyResourceBuxPrice) {
            BuyPriceText.color = new Color(1, 1, 1, 0.7f);
            BuxImage.color = new Color(1, 1, 1, 0.7f);
        }
        else {
            BuyPriceText.color = new Color(1, 1, 1, 1);
            BuxImage.color = new Color(1, 1, 1, 1);
        }

        // The field id both labels the play button and is sent with the FieldEvent when the player
        // chooses to play.
        _fieldId = Convert.ToInt32(FieldsData.GetFiedlKeyByResourceKey(_neededResourceKey));

        SetActive(true);
        // Id 0 labels the button as the mill and any positive id as "play field N"; any other
        // value leaves whatever label was set before.
        if (_fieldId > 0)
            PlayFieldText.text = "play field " + _fieldId;
        if (_fieldId == 0)
            PlayFieldText.text = "play mill";

        // The popup still opens when CanPlayField refuses; only the play button is disabled.
        PlayFieldButton.interactable = HomeSceneController.Instance().CanPlayField(_fieldId);

        StartCoroutine(PlaceBuxImageBesidePrice());

        // Before tutorial step 4 both the ad and bux options are hidden, leaving only cancel and
        // play-field.
        if (TutorialController.GetTutorialStep() < 4) {
            WatchAdButton.gameObject.SetActive(false);
            GetForBuxxButton.gameObject.SetActive(false);
        }
        else {
            WatchAdButton.gameObject.SetActive(true);
            GetForBuxxButton.gameObject.SetActive(true);
        }
        
        WatchAdButton.interactable = ADManager.IsReady();


        // Records in the save data that the popup has been shown, on every Show.
        SaveLoadController.SetNotEnoughResourcesExplained(true);

        // The flour block appears only for WheatResource with a bakery rating of 10 or more; for
        // example, rating 9 hides it and 10 shows it.
        if (neededResourceKey == "WheatResource" && SaveLoadController.GetBakeryRating() >= 10) {
            FlourBuyBlock.SetActive(true);
        }
        else {
            FlourBuyBlock.SetActive(false);
        }
    }


    private IEnumerator PlaceBuxImageBesidePrice() {
        yield return new WaitForSeconds(0.01f);

        var xPos = BuyPriceText.rectTransform.anchoredPosition.x +
                   BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;

        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f,
            BuxImage.rectTransform.anchoredPosition.y);
    }

    private void PlayField() {
        Close();
        EventsBus.Publish(new FieldEvent(_fieldId, "clickType"));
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
    /// Unlike the lemonade and slice popups, the sprite is loaded by path from Resources rather
    /// than taken from a controller dictionary.
    /// </summary>
    private void ShowResourcesAddedEffect(Vector3 position, int count, string resKey) {
        var effectPrefab = Resources.Load<GameObject>("ResourcesAddEffect");
        var effectGo =
            Instantiate(effectPrefab,
                new Vector3(position.x, position.y, effectPrefab.transform.position.z),
                Quaternion.identity);

        effectGo.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effectGo.GetComponentInChildren<SpriteRenderer>().sprite =
            Resources.Load<Sprite>("ResourcesWithStroke/" + resKey);
        effectGo.GetComponentInChildren<Text>().color = Color.white;
        effectGo.GetComponentInChildren<Text>().fontSize = 96;
        effectGo.GetComponentInChildren<Text>().text = "+" + count;
    }
}
