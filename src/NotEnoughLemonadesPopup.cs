/*
 * Lets the player get more of one lemonade kind when it runs short. Show stores the lemonade key,
 * sets the icon and price, and opens through the base Popup animation. A finished rewarded ad or a
 * 1-bux purchase both go through GiveLemonade, which adds _resToGiveCount to the save data and
 * spawns a floating "+N" effect. With too few bux the shop opens instead, and the play-field
 * button starts the lemonade level for the stored key.
 */
using System.Collections;
using Assets.Scripts.levelScene.Events;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class NotEnoughLemonadesPopup : Popup {
    private static NotEnoughLemonadesPopup _instance;
    private string _neededLemonadeKey;

    public Button CancelButton;
    public Button GetForBuxxButton;
    public Button WatchAdButton;

    public GameObject modalPanelObject;
    public Button PlayFieldButton;

    public Image ResourceImage;

    public Text BuyPriceText;
    public Image BuxImage;
    /// <summary>
    /// Number of lemonades each grant adds; the "Get 3" label in Show is a literal and must agree
    /// with it.
    /// </summary>
    private int _resToGiveCount = 3;

    void Awake() {
        CancelButton.onClick.AddListener(Close);
        PlayFieldButton.onClick.AddListener(PlayField);
        GetForBuxxButton.onClick.AddListener(OnGetForBuxClicked);
        WatchAdButton.onClick.AddListener(OnWatchAd);
    }

    /// <summary>
    /// The popup closes at once while the ad plays, and the reward arrives later through
    /// HandleShowResult, which reads the key still kept from the last Show.
    /// </summary>
    private void OnWatchAd() {
        ADManager.ShowRewardedAd(HandleShowResult);
        Close();
    }

    /// <summary>
    /// Only a finished ad grants anything; skipped or failed results fall through the switch and
    /// give nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                GiveLemonade();
                break;
        }
    }

    private void GiveLemonade() {
        SaveLoadController.IncreaseLemonade(_neededLemonadeKey, _resToGiveCount);
        ShowResourcesAddedEffect(transform.position, _resToGiveCount);
    }

    /// <summary>
    /// With at least 1 bux, spends it, grants the lemonades and floats "- 1" over the button;
    /// otherwise opens the shop. The popup closes on both branches.
    /// </summary>
    private void OnGetForBuxClicked() {
        if (SaveLoadController.GetTotalBux() >= 1) {
            SaveLoadController.SpendBux(1);
            GiveLemonade();
            ShowNumberEffect(GetForBuxxButton.transform.position, 1);
        }
        else {
            ShopPopup.Instance().Show();
        }

        Close();
    }

    private void OnEnable() {
        transform.SetAsLastSibling();
    }

    public void Show(string neededLemonadeKey) {
        _neededLemonadeKey = neededLemonadeKey;
     
        ResourceImage.sprite = HomeSceneController.Instance().LemondesSpritesDictionary[neededLemonadeKey];

        BuyPriceText.text = "Get 3 for " + 1;
        // A short balance only dims the price and the bux icon to 70% alpha; the button stays
        // clickable and then leads to the shop.
        if (SaveLoadController.GetTotalBux() < 1) {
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
        // Ad availability is sampled once per Show and is not updated while the popup stays open.
        WatchAdButton.interactable = ADManager.IsReady();
    }

    private IEnumerator PlaceBuxImageBesidePrice() {
        yield return new WaitForSeconds(0.01f);

        // Right edge of the price text: its anchored x plus half its scaled width. Example: x 10,
        // scale 1 and width 40 give 30, so an icon 8 wide is centred at 30 + 4 + 0.2 = 34.2 and
        // keeps its own y.
        var xPos = BuyPriceText.rectTransform.anchoredPosition.x +
                   BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;

        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f,
            BuxImage.rectTransform.anchoredPosition.y);
    }

    private void PlayField() {
        Close();
        HomeSceneController.Instance().OnStartLemonadeLevelClicked(_neededLemonadeKey);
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

    private void ShowResourcesAddedEffect(Vector3 position, int count) {
        var effectPrefab = Resources.Load<GameObject>("ResourcesAddEffect");
        var effectGo =
            Instantiate(effectPrefab,
                new Vector3(position.x, position.y, effectPrefab.transform.position.z),
                Quaternion.identity);

        effectGo.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effectGo.GetComponentInChildren<SpriteRenderer>().sprite =
            HomeSceneController.Instance().LemondesSpritesDictionary[_neededLemonadeKey];
        effectGo.GetComponentInChildren<Text>().color = Color.white;
        effectGo.GetComponentInChildren<Text>().fontSize = 96;
        effectGo.GetComponentInChildren<Text>().text = "+" + count;
    }
}
