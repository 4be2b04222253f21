/*
 * Controls the end-of-level popup. LevelStart parks it above the screen and resets the buttons for
 * doubling the reward. Show writes the title and the won bags, saves and reports the result, lays
 * out the dancing bag icons, then moves the popup to the screen centre and bounces it in. The won
 * slices can be doubled once, by spending 2 bux or by watching a rewarded ad, and both paths go
 * through DoubleResources. Restart, the bakery button and Escape all leave the popup through
 * SlicesLevelController, either exiting the level or starting it again.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

public class SlicesLevelFinalPopup : MonoBehaviour {
    public Text TitleTextField;
    public GameObject Panel;
    public Button WatchAdButton;
    public Button DoubleResourcesButton;
    public GameObject BlackBack;
    public Button RestartBtn;
    public Button ToBackery;
    private Vector3 _rightTopWordPos;
    private Vector3 _leftBottomWordPos;
    private float _windowHeight;
    
    public List<GameObject> BagsList;
    public List<Image> BagsListFill;
    public Text BagsWonCountTest;

    private bool _exit;
    private bool _replay;
    private float _screenWidth;
    private float _screenHeight;
    
    private int _bagsWonCount = 0;
    public Text BuyPriceText;
    public Image BuxImage;
    public GameObject flawlessEffect;

    private Camera _camera;
    private bool _isShown = false;

    /// <summary>
    /// The restart and bakery listeners are added once here, while LevelStart re-adds the ad and
    /// double listeners for each level.
    /// </summary>
    private void Awake() {
        RestartBtn.onClick.AddListener(OnRestartClicked);
        ToBackery.onClick.AddListener(OnToBackeryClicked);
    }

    public void LevelStart(Camera camera) {
        _camera = camera;
        Hide(_camera);
        // Removing each listener before adding it keeps one listener per button across repeated
        // level starts.
        WatchAdButton.onClick.RemoveListener(OnWatchAdClicked);
        WatchAdButton.onClick.AddListener(OnWatchAdClicked);
        DoubleResourcesButton.onClick.RemoveListener(OnDoubleResourcesClicked);
        DoubleResourcesButton.onClick.AddListener(OnDoubleResourcesClicked);
        WatchAdButton.gameObject.SetActive(true);
        DoubleResourcesButton.gameObject.SetActive(true);
        RestartBtn.gameObject.SetActive(true);
        WatchAdButton.interactable = true;
        DoubleResourcesButton.interactable = true;
        RestartBtn.interactable = true;
        // This replaces the true set just above, so the ad button follows ADManager.IsReady() as
        // it stood at level start.
        WatchAdButton.interactable = ADManager.IsReady();
        BuyPriceText.text = "Double for " + 2;
        // The bux icon is placed after a 0.01 s wait, so it reads the price text's rect after that
        // delay rather than immediately.
        StartCoroutine(PlaceBuxImageBesidePrice());
    }

    private void Hide(Camera camera) {
        _leftBottomWordPos = camera.ScreenToWorldPoint(Vector3.zero);
        _rightTopWordPos = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _windowHeight = Panel.GetComponent<Image>().rectTransform.rect.height;

        _screenWidth = (_rightTopWordPos.x - _leftBottomWordPos.x);
        _screenHeight = (_rightTopWordPos.y - _leftBottomWordPos.y);
        // The hidden position is centred horizontally, with the popup's centre half a screen
        // height above the top edge, so it is off screen.
        transform.position = new Vector3(_leftBottomWordPos.x + _screenWidth / 2, _rightTopWordPos.y + _screenHeight / 2, transform.position.z);
        _isShown = false;
        foreach (GameObject bag in BagsList) {
            bag.SetActive(false);
            bag.GetComponent<DancingScript>().StopDancing();
        }
        BlackBack.SetActive(false);
    }

    public void Show(bool isLostWithoutBags, int bagsWon, bool isFlawless = false) {
        _bagsWonCount = bagsWon;
        _isShown = true;
        // Only losses below 3 slices take the else branch. A win with 0 bags leaves the title and
        // count text unchanged.
        if(!isLostWithoutBags) {
            if(bagsWon > 0) {
                SoundManager.PlaySound("levelWin");
                TitleTextField.text = "You Won:";
                BagsWonCountTest.text = bagsWon.ToString();
                // The won bags are saved here, before any doubling; DoubleResources later adds the
                // same count again.
                SaveLoadController.IncreaseSlices(SlicesLevelController.Instance().SliceID, bagsWon);

                if (SlicesLevelController.Instance().DifficultyLevel == 0) {
                    // Event names are the analytics constant with the bag count appended, so 2
                    // bags gives SLICES_WON followed by 2.
                    GameAnalytics.NewDesignEvent(AnalyticsEvents.SLICES_TUTORIAL_WON + bagsWon);
                } else {
                    GameAnalytics.NewDesignEvent(AnalyticsEvents.SLICES_WON + bagsWon);
                }
            }
        }
        else {

            if (SlicesLevelController.Instance().DifficultyLevel == 0) {
                GameAnalytics.NewDesignEvent(AnalyticsEvents.SLICES_TUTORIAL_LOST);
            } else {
                GameAnalytics.NewDesignEvent(AnalyticsEvents.SLICES_LOST + bagsWon);
            }

            SoundManager.PlaySound("levelLost");
            TitleTextField.text = "Ooops(\n\nYou've lost\nthree fruits";
            BagsWonCountTest.text = string.Empty;
            // A loss hides both double buttons, and LevelStart shows them again next round.
            WatchAdButton.gameObject.SetActive(false);
            DoubleResourcesButton.gameObject.SetActive(false);
        }
 
        PositionBags();

        // The shown position keeps the same x and centres the popup vertically, using the screen
        // bounds cached by the last Hide call.
        transform.position = new Vector3(_leftBottomWordPos.x + _screenWidth / 2, _rightTopWordPos.y - _screenHeight / 2, transform.position.z);
        
        // The popup grows from 0.01 scale to full size over 0.5 s with a bouncing ease.
        transform.localScale = new Vector3(0.01f,0.01f);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
        BlackBack.SetActive(true);

    }

    private IEnumerator PlaceBuxImageBesidePrice() {        
        yield return new WaitForSeconds(0.01f);
        // The price text's right edge is its anchored x plus half its scaled width. The icon is
        // centred half its own width plus 0.2 beyond that edge.
        float xPos = BuyPriceText.rectTransform.anchoredPosition.x + BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;
        BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f, BuxImage.rectTransform.anchoredPosition.y);
    }

    private void DoubleResources() {
        // Adding _bagsWonCount on top of the amount saved in Show makes the stored gain double.
        SaveLoadController.IncreaseSlices(SlicesLevelController.Instance().SliceID, _bagsWonCount);
        OnBagsDoubled();
    }

    private void OnDoubleResourcesClicked() {
        // The price is 2 bux; with fewer, the click does nothing.
        if (SaveLoadController.GetTotalBux() >= 2) {
            SaveLoadController.SpendBux(2);
            DoubleResources();
            // This runs after DoubleResources, so it overrides the bux-based state that
            // OnBagsDoubled just set.
            WatchAdButton.interactable = false;
            DoubleResourcesButton.interactable = false;
            GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_DOUBLE);
            // The spend effect appears at the popup's own position.
            ShowSpendBuxEffect(transform.position, 2);
        }
    }

    private void ShowResourcesAddedEffect(Vector3 position, int count) {
        GameObject effectPrefab = Resources.Load<GameObject>("ResourcesAddEffectLevel");
        GameObject effect = Instantiate(effectPrefab, new Vector3(position.x, position.y, effectPrefab.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effect.GetComponentInChildren<Text>().color = Color.white;
        effect.GetComponentInChildren<Text>().fontSize = 96;
        // The gain effect shows the count with a plus sign, in white at size 96.
        effect.GetComponentInChildren<Text>().text = "+"+count;
    }

    private void ShowSpendBuxEffect(Vector3 position, int count) {
        GameObject effectPrefab = Resources.Load<GameObject>("SpendBuxEffectLevel");
        GameObject effect = Instantiate(effectPrefab, new Vector3(position.x, position.y, effectPrefab.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effect.GetComponentInChildren<Text>().text = "- " + count;
    }

    private void OnWatchAdClicked() {
        ADManager.ShowRewardedAd(HandleAdWatched);
    }

    private void HandleAdWatched(ShowResult result) {
        // Only a finished ad doubles the reward; any other result leaves the buttons as they were.
        switch (result) {
            case ShowResult.Finished:
                DoubleResources();
                WatchAdButton.interactable = false;
                DoubleResourcesButton.interactable = false;
                GameAnalytics.NewDesignEvent(AnalyticsEvents.AD_CLICKED + AnalyticsEvents.TO_DOUBLE);
                break;
        }
    }

    private void OnBagsDoubled() {
        // The price and icon are dimmed to 70% alpha when fewer than the 2 bux price remain.
        DoubleResourcesButton.interactable = SaveLoadController.GetTotalBux() >= 2;
        if (SaveLoadController.GetTotalBux() < 2) {
            BuyPriceText.color = new Color(1, 1, 1, 0.7f);
            BuxImage.color = new Color(1, 1, 1, 0.7f);
        }
        else {
            BuyPriceText.color = new Color(1, 1, 1, 1);
            BuxImage.color = new Color(1, 1, 1, 1);
        }
        // The shown count is doubled, so 2 bags won shows 4.
        BagsWonCountTest.text = (_bagsWonCount * 2).ToString();
    }

    /// <summary>
    /// Uses BagsList entries 0 to 2, so the list needs at least three items. Counts of 1, 2 or 3
    /// bags get fixed local x positions; any other count shows no bag. Every fill image is tinted
    /// with the level colour first.
    /// </summary>
    private void PositionBags() {
        BagsList[0].SetActive(false);
        BagsList[1].SetActive(false); 
        BagsList[2].SetActive(false);

        foreach (Image filling in BagsListFill) {
            filling.color = SlicesLevelController.Instance().LevelColour;
        }

        switch (_bagsWonCount) {
            case 1:
                BagsList[0].SetActive(true); BagsList[0].transform.localPosition = new Vector3(0.08f, -0.05f, 0); break;
            case 2:
                BagsList[0].SetActive(true); BagsList[0].transform.localPosition = new Vector3(-1.07f, -0.05f, 0); 
                BagsList[1].SetActive(true);BagsList[1].transform.localPosition = new Vector3(1.62f, -0.05f, 0); break;
            case 3:
                BagsList[0].SetActive(true); BagsList[0].transform.localPosition = new Vector3(-2.57f, -0.05f, 0);
                BagsList[1].SetActive(true); BagsList[1].transform.localPosition = new Vector3(0.08f, -0.05f, 0);
                BagsList[2].SetActive(true); BagsList[2].transform.localPosition = new Vector3(2.7f, -0.05f, 0);
                break;
            default:break;
        }
        if (_bagsWonCount > 0) {
            StartDance();
        }
    }

    private void StartDance() {
        // The first _bagsWonCount bags dance, which are the same bags made visible in
        // PositionBags.
        for(int i = 0; i < _bagsWonCount; i++) {
            BagsList[i].GetComponent<DancingScript>().StarDance();
        }
    }

    private void onTweenComplete() {
        LevelEvent levelEvent = new LevelEvent();
        levelEvent.Exit = _exit;
        levelEvent.Replay = _replay;

        // Publishes the current _exit and _replay flags on the EventsBus as a LevelEvent.
        EventsBus.Publish(levelEvent);
    }

    public void OnRestartClicked() {
        Hide(_camera);
        // With fewer than one life, the level is exited and MoreSunPopup is shown. Otherwise the
        // level is ended and restarted with the same slice id.
        if (SaveLoadController.GetLifesCount() < 1) {
            SlicesLevelController.Instance().exit();
            MoreSunPopup.Instance().Show();
        } else {
            SlicesLevelController.Instance().onLevelEnd();
            HomeSceneController.Instance().OnStartSlicesClicked(SlicesLevelController.Instance().SliceID);
        }
    }

    private void OnToBackeryClicked() {
        Hide(_camera);
        SlicesLevelController.Instance().exit();
    }

    private void Update() {
        // Escape exits only while the popup is shown, since Hide clears _isShown.
        if(Input.GetKeyDown(KeyCode.Escape) && _isShown) {
            SlicesLevelController.Instance().exit();
        }
    }
}
