/*
 * The popup shown when a fair ends with coins earned. It listens for FairEvent: a stop with a
 * positive fair-coin balance opens it, and a start closes it. Show closes the other home windows,
 * displays the amount and sets up the buttons. A finished rewarded ad adds the fair coins to the
 * player's coins and counts the display up to double. Closing clears the fair-coin balance, and
 * Cancel or Cool also try to sign in and report an achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairEndedPopup : Popup
{
	/** Singleton instance */
	private static FairEndedPopup _instance;

	/** Reference on inspector */
    public Button WatchAdButton;
    public Button CoolButton;
    public Button CancelButton;
    
    public GameObject modalPanelObject;

    public Text CoinsEarnedAmountText;

	public Image CoinImage;

	/** Get an instance */
	public static FairEndedPopup Instance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<FairEndedPopup> ();	
		}
		
		return _instance;
	}

	void Awake () {
		
		EventsBus.AddEventListener (typeof(FairEvent), UpdateState);

	}


	private void UpdateState(IEvent e) {

		FairEvent fairEvent = (FairEvent)e;

		// A stop event with zero fair coins shows nothing.
		if (fairEvent.FairType == "fairStopedType" && SaveLoadController.GetFairCoins () > 0) {
			Show();
		}

		if (fairEvent.FairType == "fairStartType") {
			Close();
		}


	}

    private void OnEnable()
    {
    }

	private void Show()
	{
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }

		Vector3 screenCenter = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
		
        // _openedPosition is set to the GUI camera's viewport centre before the inherited
        // SetActive runs.
        _openedPosition = screenCenter;

		SetActive (true);

		WatchAdButton.onClick.RemoveAllListeners ();
        WatchAdButton.onClick.AddListener (OnWatchAdClicked);

        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);
        // Cancel and Cool each close first and then run loginUser.
        CancelButton.onClick.AddListener(loginUser);
		
		CoolButton.onClick.RemoveAllListeners ();
        CoolButton.onClick.AddListener(Close);
        CoolButton.onClick.AddListener(loginUser);

        // The ad button can only be pressed if an ad is ready when the popup opens.
        WatchAdButton.interactable = ADManager.IsReady();

        CoinsEarnedAmountText.text = SaveLoadController.GetFairCoins().ToString();

        StartCoroutine(PlaceCoinImageBesideAmount());

        // Cool starts hidden, and a finished ad swaps it in for the ad button.
        CoolButton.gameObject.SetActive(false);

	}

    private System.Collections.IEnumerator PlaceCoinImageBesideAmount()
    {
		// The text rect is read after a short wait rather than in the same frame the text changed.
		yield return new WaitForSeconds(0.01f);
        // xPos is the text's right edge, its anchored x plus half its scaled width. For x 0, width
        // 100 and scale 1 that gives 50, and a coin 40 wide lands at 50+20+0.2 = 70.2.
        float xPos = CoinsEarnedAmountText.rectTransform.anchoredPosition.x +
            CoinsEarnedAmountText.rectTransform.localScale.x * CoinsEarnedAmountText.rectTransform.rect.width / 2;
        CoinImage.rectTransform.anchoredPosition = new Vector2(xPos + CoinImage.rectTransform.rect.width / 2 + 0.2f, CoinImage.rectTransform.anchoredPosition.y);

    } 

    private void OnWatchAdClicked()
    {     
        ADManager.ShowRewardedAd(HandleShowResult);
    }


    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            // Skipped and failed ads change nothing, and the popup stays as it was.
            case UnityEngine.Advertisements.ShowResult.Skipped:

                break;

            case UnityEngine.Advertisements.ShowResult.Finished:

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.AD_CLICKED + AnalyticsEvents.TO_DOUBLE_FAIR);

				// With 25 fair coins, 25 are added to the player's coins, the label shows 50, and
				// the tween counts 25 up to 50 over 2 s.
				SaveLoadController.AddCoins (SaveLoadController.GetFairCoins ());
                CoinsEarnedAmountText.text = (SaveLoadController.GetFairCoins() * 2 ).ToString();
                iTween.ValueTo(gameObject, iTween.Hash("onupdatetarget", gameObject, "time", 2f, "from", SaveLoadController.GetFairCoins(), "to", SaveLoadController.GetFairCoins() * 2, "onUpdate", "AnimateCoinsUpdate"));

                CoolButton.gameObject.SetActive(true);
                WatchAdButton.gameObject.SetActive(false);

                // The balance is cleared only after the tween has read it; clearing first would
                // make the count run from 0 to 0.
                SaveLoadController.ClearFairCoins();

                loginUser();

                break;

            case UnityEngine.Advertisements.ShowResult.Failed:
                break;
        }
    }

	private void AnimateCoinsUpdate(float newValue) {
		// Each tween value is truncated to an int, and the coin image is placed again to fit the
		// new width.
		CoinsEarnedAmountText.text = ((int)newValue).ToString ();
        StartCoroutine(PlaceCoinImageBesideAmount());
	}

	public override void Close()
	{
		SetActive (false);
        // Closing clears the fair-coin balance whether or not the ad was watched.
        SaveLoadController.ClearFairCoins();
	}

    private void loginUser()
    {

        // Once sign-in has failed, the denial is saved and later calls skip authentication.
        if (!SaveLoadController.IsLoginDenied())
        {
            UnityEngine.SocialPlatforms.ILocalUser user = Social.localUser;

            user.Authenticate((bool success) =>
            {
                if (success)
                {
                    HomeSceneController.IsUserLoggedIn = true;
					HomeSceneController.Instance().AchieveButton.SetLoggedInSprite ();
                }
                else
                {
                    SaveLoadController.SetLoginDenied();
                }
            });


        }

        // This reads the static flag, which the authentication callback sets to true, and reports
        // the achievement at 100% when it is set.
        if (HomeSceneController.IsUserLoggedIn)
        {

            Social.ReportProgress("YOUR_ACHIEVEMENT_ID", 100.0, (bool onsuccess) => {
            });

        }

    }
    
}
