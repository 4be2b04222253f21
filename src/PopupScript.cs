/*
 * Drives the end-of-level popup. LevelStart must run first: it caches the camera's world-space
 * bounds, parks the popup above the view and sets the buttons for the current tutorial step. A
 * ShowPopupEvent locks level clicks and fills _wonResources, with the won counts on a win or empty
 * on a loss. It then brings the popup to the screen centre and lays out and animates the won
 * icons. Doubling, bought with bux or earned by a finished rewarded ad, pays the won amounts a
 * second time and redraws them doubled; Continue or Escape publishes a LevelEvent and unlocks
 * clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PopupScript : MonoBehaviour
{
    public Text TitleTextField;
    public GameObject Panel;
    public Button WatchAdButton;
    public Button DoubleResourcesButton;
    public GameObject BlackBack;
    public Button RestartBtn;
    private Vector3 _rightTopWordPos;
    private Vector3 _leftBottomWordPos;
    private float _windowHeight;
    public List<Image> ResourcesImagesList;
    public List<Text> ResourcesTextList;
    /// <summary>
    /// These hold the exit and replay choice from the last ContinueClickedEvent, copied into each
    /// LevelEvent.
    /// </summary>
    private bool _exit;
    private bool _replay;

    /// <summary>
    /// Maps each resource key to the count shown. After doubling it holds the doubled counts, so a
    /// second doubling would pay those.
    /// </summary>
    private Dictionary<string, int> _wonResources;
    private float _screenWidth;
    private float _screenHeight;
    /// <summary>
    /// Set when the popup is shown and used by OnRestartClicked to request the same level again.
    /// </summary>
    private int CurrentLevelId;
    public Text BuyPriceText;
    public Image BuxImage;
    public GameObject flawlessEffect;


    /// <summary>
    /// One phrase is drawn at random for each flawless-win effect.
    /// </summary>
    List<string> _flowlessVictoryWords = new List<string>()
        {"Cool!", "Great!", "Flawless!", "Perfect!", "Ideal!", "Splendid!", "Super!", "Classy!", "Incredible!",
            "Terrific!", "Breathtaking!", "Fabulous!", "Unbelievable!", "Unstoppable!", "Absolute!", "Clean!",
            "Brilliant!", "Juicy!", "Sweet!"};

    /// <summary>
    /// True from ShowPopupEvent until continue; it gates the Escape key in Update.
    /// </summary>
    private bool _isShown;

    public GameObject FlashEffect;

    /// <summary>
    /// Kept so a restart can destroy the effect, which is parented to the popup.
    /// </summary>
    private GameObject flawlessEffetGO;

    // Use this for initialization
    void Awake()
    {
        // These subscriptions are made once per object, while LevelStart may run many times.
        EventsBus.AddEventListener(typeof(ContinueClickedEvent), OnContinueClicked);
        EventsBus.AddEventListener(typeof(ShowPopupEvent), OnShowPpopupEvent);
        RestartBtn.onClick.AddListener(OnRestartClicked);
    }

    public void LevelStart()
    {
        _isShown = false;
        _leftBottomWordPos = BaseLevelController.Instance().Camera.ScreenToWorldPoint(Vector3.zero);
        _rightTopWordPos =
            BaseLevelController.Instance().Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _windowHeight = Panel.GetComponent<Image>().rectTransform.rect.height;
        _screenWidth = _rightTopWordPos.x - _leftBottomWordPos.x;
        _screenHeight = _rightTopWordPos.y - _leftBottomWordPos.y;
        // The centre is placed half a screen height above the top edge, so the popup waits outside
        // the view until shown.
        transform.position = new Vector3(_leftBottomWordPos.x + _screenWidth / 2,
            _rightTopWordPos.y + _screenHeight / 2, transform.position.z);
        foreach (var image in ResourcesImagesList)
        {
            image.enabled = false;
            image.GetComponent<DancingScript>().StopDancing();
        }

        foreach (var text in ResourcesTextList)
        {
            text.enabled = false;
        }

        BlackBack.SetActive(false);
        // Removing before adding keeps one listener per button when LevelStart runs again.
        WatchAdButton.onClick.RemoveListener(OnWatchAdClicked);
        WatchAdButton.onClick.AddListener(OnWatchAdClicked);
        DoubleResourcesButton.onClick.RemoveListener(OnDoubleResourcesClicked);
        DoubleResourcesButton.onClick.AddListener(OnDoubleResourcesClicked);
        // Before tutorial step 8 the ad and double buttons are hidden, and restart shows only from
        // step 2.
        if (TutorialController.GetTutorialStep() < 8)
        {
            WatchAdButton.gameObject.SetActive(false);
            DoubleResourcesButton.gameObject.SetActive(false);
            if (TutorialController.GetTutorialStep() >= 2)
            {
                RestartBtn.gameObject.SetActive(true);
            }
            else
            {
                RestartBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            WatchAdButton.gameObject.SetActive(true);
            DoubleResourcesButton.gameObject.SetActive(true);
            RestartBtn.gameObject.SetActive(true);
            WatchAdButton.interactable = true;
            DoubleResourcesButton.interactable = true;
            RestartBtn.interactable = true;
        }

        // Applies after both branches and overrides their setting: the ad button works only when
        // an ad is ready.
        WatchAdButton.interactable = ADManager.IsReady();
        // At step 8 doubling is free: the label shows 0 and OnDoubleResourcesClicked spends
        // nothing.
        if (TutorialController.GetTutorialStep() == 8)
        {
            BuyPriceText.text = "Double for 0 ";
        }
        else
        {
            BuyPriceText.text = "Double for " + BuxPricesData.DoubleResourcesBuxPrice + " ";
        }

        // The coroutine waits 0.01 s and then reads the price text's rect width.
        StartCoroutine(PlaceBuxImageBesidePrice());
    }


    private void OnShowPpopupEvent(IEvent _event)
    {
        _isShown = true;
        ShowPopupEvent showPopupEvent = _event as ShowPopupEvent;
        // Level clicks stay locked until OnContinueClicked releases them.
        BaseLevelController.Instance().ClickLocked = true;
        if (showPopupEvent.Win)
        {
            // A win with no won resources returns here, before the popup is moved into view;
            // _isShown and the click lock set above stay in place.
            if (showPopupEvent.WonResources.Count > 0)
            {
                TitleTextField.text = "You Won:";
                PrepareWinPopup(showPopupEvent.WonResources);
                SoundManager.PlaySound("levelWin");
                if (showPopupEvent.Flawless)
                {
                    // The streak is saved before the delayed ShowFlawlessEffect, which reads it
                    // 0.4 s later to size the bonus.
                    SaveLoadController.SaveFlawlessInARow();
                    Invoke("ShowFlawlessEffect", 0.4f);
                    int fstreak = SaveLoadController.GetFlawlessInARow();
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.LEVEL_WON + SaveLoadController.GetOpenedREsourcesCount());
                }
                else
                {
                    // A win that is not flawless ends the streak.
                    SaveLoadController.ResetFlawlessInARow();
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.LEVEL_FAILED + SaveLoadController.GetOpenedREsourcesCount());

                }
            }
            else
            {
                return;
            }
        }
        else
        {
            TitleTextField.text = "No more resources to grow";
            // A loss wins nothing, so there is nothing to list or double.
            _wonResources = new Dictionary<string, int>();
            WatchAdButton.interactable = false;
            DoubleResourcesButton.interactable = false;

            SoundManager.PlaySound("levelLost");
        }

        // Top minus half the screen height puts the centre in the middle of the view.
        transform.position = new Vector3(_leftBottomWordPos.x + _screenWidth / 2,
            _rightTopWordPos.y - _screenHeight / 2, transform.position.z);
        // Grows from 1% to full size over 0.5 s with a bounce.
        transform.localScale = new Vector3(0.01f, 0.01f);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
        CurrentLevelId = BaseLevelController.Instance().LevelId;
        var timeLeft = SaveLoadController.GetTimeLeft(CurrentLevelId, "FieldType");
        BlackBack.SetActive(true);


        // Needs _wonResources, which PrepareWinPopup sets on a win and the loss branch empties.
        PositionResources();
    }

    IEnumerator PlaceBuxImageBesidePrice()
    {
        yield return new WaitForSeconds(0.01f);
        // Right edge of the price text: its anchored x plus half its scaled width. The icon's
        // centre goes half its own width further plus 0.2. For example, x 1, scale 1 and width 4
        // give 3, and an icon 1 wide lands at 3.7.
        var xPos = BuyPriceText.rectTransform.anchoredPosition.x +
                   BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;

        BuxImage.rectTransform.anchoredPosition = new Vector2(
            (xPos + BuxImage.rectTransform.rect.width / 2) + 0.2f,
            BuxImage.rectTransform.anchoredPosition.y
        );
    }

    void ShowFlawlessEffect()
    {
        flawlessEffetGO = Instantiate(flawlessEffect,
            new Vector3(transform.position.x, transform.position.y + 3, flawlessEffect.transform.position.z),
            Quaternion.identity);
        // Parented to the popup so it moves and scales with it; the flash below is not.
        flawlessEffetGO.transform.SetParent(transform);
        string phrase = _flowlessVictoryWords[Random.Range(0, _flowlessVictoryWords.Count)];
        var streak = SaveLoadController.GetFlawlessInARow();
        // Bonus coins equal the streak capped at 3, and doubleX marks the cap. A streak of 2 gives
        // +2; a streak of 5 gives x5, +3 and doubleX true.
        var coins = streak >= 3 ? 3 : streak;
        bool doubleX = coins == 3;
        SaveLoadController.AddCoins(coins);
        flawlessEffetGO.transform.GetComponent<FlawlessLevelEffect>()
            .SetTextFields(phrase, "x" + streak, "+" + coins, doubleX);
        flawlessEffetGO.transform.GetComponent<FlawlessLevelEffect>().StartEffect();
        Instantiate(FlashEffect,
            new Vector3(transform.position.x, transform.position.y + 5, flawlessEffect.transform.position.z),
            Quaternion.identity);
    }

    /// <summary>
    /// Each won amount is added again to the saved resources, so the player ends with twice the
    /// win, while the popup shows the doubled count. For example, 4 won adds 4 more, the label
    /// shows 8 and the floating effect shows +4 through shownPart 2. An empty _wonResources, as
    /// after a loss, adds nothing.
    /// </summary>
    void DoubleResources()
    {
        var resDouble = new Dictionary<string, int>();
        foreach (var wonResource in _wonResources)
        {
            SaveLoadController.IncreaseResource(wonResource.Key, _wonResources[wonResource.Key]);
            resDouble[wonResource.Key] = _wonResources[wonResource.Key] * 2;
        }

        PrepareWinPopup(resDouble, 2);
    }

    private void OnDoubleResourcesClicked()
    {
        // Does nothing when the balance is below the price, even at step 8 where no bux are spent.
        if (SaveLoadController.GetTotalBux() >= BuxPricesData.DoubleResourcesBuxPrice)
        {
            // Tutorial step 8 doubles for free and moves the tutorial on to step 9.
            if (TutorialController.GetTutorialStep() == 8)
            {
                DoubleResources();
                WatchAdButton.interactable = false;
                DoubleResourcesButton.interactable = false;
                TutorialController.SetTutorialStep(9);
            }
            else
            {
                // Bux are spent before doubling. Both buttons are then disabled, since
                // _wonResources now holds the doubled counts.
                SaveLoadController.SpendBux(BuxPricesData.DoubleResourcesBuxPrice);
                DoubleResources();
                WatchAdButton.interactable = false;
                DoubleResourcesButton.interactable = false;
                // The spend is reported to analytics only from tutorial step 12 on.
                if (TutorialController.GetTutorialStep() >= 12)
                {
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_DOUBLE);
                }

                ShowSpendBuxEffect(transform.position, BuxPricesData.DoubleResourcesBuxPrice);
            }
        }
    }

    void ShowResourcesAddedEffect(Vector3 position, int count, string resKey)
    {
        // The prefab and the sprite are loaded from Resources by name on each call; the sprite
        // path ends in the resource key.
        var effectPrefab = Resources.Load<GameObject>("ResourcesAddEffectLevel");
        var effect = Instantiate(effectPrefab,
            new Vector3(position.x, position.y, effectPrefab.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
        effect.GetComponentInChildren<SpriteRenderer>().sprite =
            Resources.Load<Sprite>("ResourcesWithStroke/" + resKey);
        effect.GetComponentInChildren<Text>().color = Color.white;
        effect.GetComponentInChildren<Text>().fontSize = 96;
        effect.GetComponentInChildren<Text>().text = "+" + count;
    }

    private void ShowSpendBuxEffect(Vector3 position, int count)
    {
        var effectPrefab = Resources.Load<GameObject>("SpendBuxEffectLevel");
        var effect = Instantiate(effectPrefab,
            new Vector3(position.x, position.y, effectPrefab.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
        effect.GetComponentInChildren<Text>().text = "- " + count;
    }


    private void OnWatchAdClicked()
    {
        // The tutorial moves from step 8 to 9 as soon as the ad is requested, whatever its result.
        ADManager.ShowRewardedAd(HandleShowResult);
        if (TutorialController.GetTutorialStep() == 8)
        {
            TutorialController.SetTutorialStep(9);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad doubles; other results leave the rewards and buttons as they
            // were.
            case ShowResult.Finished:
                DoubleResources();
                WatchAdButton.interactable = false;
                DoubleResourcesButton.interactable = false;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.AD_CLICKED + AnalyticsEvents.TO_DOUBLE);
                break;
        }
    }

    private void PrepareWinPopup(Dictionary<string, int> wonResources, int shownPart = 1)
    {
        _wonResources = wonResources;
        // Re-checked on each call, including after a purchase. The label and icon are dimmed to
        // 70% alpha while the balance is below the price.
        DoubleResourcesButton.interactable = SaveLoadController.GetTotalBux() >= BuxPricesData.DoubleResourcesBuxPrice;
        if (SaveLoadController.GetTotalBux() < BuxPricesData.DoubleResourcesBuxPrice)
        {
            BuyPriceText.color = new Color(1, 1, 1, 0.7f);
            BuxImage.color = new Color(1, 1, 1, 0.7f);
        }
        else
        {
            BuyPriceText.color = new Color(1, 1, 1, 1);
            BuxImage.color = new Color(1, 1, 1, 1);
        }

        // Slots are filled in the dictionary's enumeration order. The image and text lists need at
        // least as many entries as there are won resources.
        for (int i = 0; i < wonResources.Count; i++)
        {
            ResourcesImagesList[i].enabled = true;
            ResourcesTextList[i].enabled = true;
            var wonResource = wonResources.ElementAt(i);
            var resourceName = wonResource.Key;
            var resCount = wonResource.Value;
            // The floating effect shows the amount just added: the count on a win, half of it
            // when doubled.
            ShowResourcesAddedEffect(ResourcesTextList[i].transform.position, resCount / shownPart, wonResource.Key);
            ResourcesTextList[i].text = resCount.ToString();
            var sprite = Resources.Load<Sprite>("ResourcesWithStroke/" + resourceName);
            ResourcesImagesList[i].sprite = sprite;
        }
    }

    private void PositionResources()
    {
        // Fixed layouts exist for one to three resources, and each text sits 1.24 below its image.
        // Any other count, including the empty loss case, keeps the earlier positions.
        switch (_wonResources.Count)
        {
            case 1:
                ResourcesImagesList[0].rectTransform.localPosition = new Vector3(0.08f, -0.05f, 0);
                ResourcesTextList[0].rectTransform.localPosition = new Vector3(0.08f, -1.29f, 0);
                break;
            case 2:
                ResourcesImagesList[0].rectTransform.localPosition = new Vector3(-1.07f, -0.05f, 0);
                ResourcesTextList[0].rectTransform.localPosition = new Vector3(-1.07f, -1.29f, 0);
                ResourcesImagesList[1].rectTransform.localPosition = new Vector3(1.62f, -0.05f, 0);
                ResourcesTextList[1].rectTransform.localPosition = new Vector3(1.62f, -1.29f, 0);
                break;
            case 3:
                ResourcesImagesList[0].rectTransform.localPosition = new Vector3(-2.57f, -0.05f, 0);
                ResourcesTextList[0].rectTransform.localPosition = new Vector3(-2.57f, -1.29f, 0);
                ResourcesImagesList[1].rectTransform.localPosition = new Vector3(0.08f, -0.05f, 0);
                ResourcesTextList[1].rectTransform.localPosition = new Vector3(0.08f, -1.29f, 0);
                ResourcesImagesList[2].rectTransform.localPosition = new Vector3(2.7f, -0.05f, 0);
                ResourcesTextList[2].rectTransform.localPosition = new Vector3(2.7f, -1.29f, 0);
                break;
        }

        StartDance();
    }

    private void StartDance()
    {
        // Only the shown slots dance; LevelStart stops every slot.
        for (int i = 0; i < _wonResources.Count; i++)
        {
            ResourcesImagesList[i].GetComponent<DancingScript>().StarDance();
        }
    }

    /// <summary>
    /// Counts circles of the given type in CirclesToGrow, skipping objects without a CircleScript.
    /// </summary>
    private int ResourcesWonCount(string resource)
    {
        var count = 0;
        foreach (var circleGo in BaseLevelController.Instance().CirclesToGrow)
        {
            var circle = circleGo.GetComponent<CircleScript>();
            if (circle && circle.ResourceType == resource)
            {
                count++;
            }
        }

        return count;
    }

    void OnContinueClicked(IEvent e)
    {
        ContinueClickedEvent continueEvent = (ContinueClickedEvent) e;
        _isShown = false;
        _exit = continueEvent.Exit;
        _replay = continueEvent.Replay;
        // The LevelEvent is published right away; the shrink tween below does not delay it.
        LevelEvent levelEvent = new LevelEvent();
        levelEvent.Exit = _exit;
        levelEvent.Replay = _replay;
        BaseLevelController.Instance().ClickLocked = false;
        EventsBus.Publish(levelEvent);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 1f, "easetype", iTween.EaseType.easeOutBounce));
        // These checks run in sequence, but each matches a different starting step, so at most one
        // step advances per call: 0 to 1, 2 to 3 or 8 to 9.
        if (TutorialController.GetTutorialStep() == 0)
        {
            TutorialController.SetTutorialStep(1);
        }

        if (TutorialController.GetTutorialStep() == 2)
        {
            TutorialController.SetTutorialStep(3);
        }

        if (TutorialController.GetTutorialStep() == 8)
        {
            TutorialController.SetTutorialStep(9);
        }
    }

    private void onTweenComplete()
    {
        // Publishes a LevelEvent built from the choices stored by the last OnContinueClicked.
        LevelEvent levelEvent = new LevelEvent();
        levelEvent.Exit = _exit;
        levelEvent.Replay = _replay;
        EventsBus.Publish(levelEvent);
    }

    public void OnRestartClicked()
    {
        // Without a life, the restart only opens the more-sun popup.
        if (SaveLoadController.GetLifesCount() < 1)
        {
            MoreSunPopup.Instance().Show();
            return;
        }

        if (flawlessEffetGO)
        {
            Destroy(flawlessEffetGO);
        }

        // Clears the field and requests the same level again, using the id stored when the popup
        // was shown.
        BaseLevelController.Instance().DestroyAllCircles();
        EventsBus.Publish(new FieldEvent( CurrentLevelId, "clickType"));
        if (TutorialController.GetTutorialStep() == 8)
        {
            TutorialController.SetTutorialStep(9);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape acts as an exit continue only while the popup is shown. OnContinueClicked clears
        // _isShown, so later presses publish nothing.
        if (Input.GetKeyDown(KeyCode.Escape) && _isShown)
        {
            ContinueClickedEvent continueEvent = new ContinueClickedEvent();
            continueEvent.Exit = true;
            EventsBus.Publish(continueEvent);
        }
    }
}
