/*
 * Shows the end-of-round result popup for the lemonade level and handles its buttons. LevelStart,
 * run at each round start, rewires the ad and double buttons and parks the panel one screen height
 * above the camera view through Hide. Show awards the lemonades, records analytics and the
 * flawless streak, lays out the won glasses, and drops the panel into view with a bouncing scale.
 * Doubling, either through a finished rewarded ad or by spending bux, adds the won amount once
 * more and disables both buttons. Restart, Back and Escape all leave through the level controller,
 * whose LemonadeID, LevelData and DifficultyLevel this popup reads throughout.
 */
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LemonadeLevelFinalPopupScript : MonoBehaviour
{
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


	public List<GameObject> LemonadesList;

	public List<Image> LemonadesListFill;

	public Text LemonadesWonCountText;

    private bool _exit;
    private bool _replay;
    private float _screenWidth;
    private float _screenHeight;

    /// <summary>
    /// Glasses won in the last Show; doubling adds this amount again and displays twice it.
    /// </summary>
    private int _lemonadesWonCount = 0;

	public Text BuyPriceText;

	public Image BuxImage;

    public GameObject flawlessEffect;

    public GameObject FlashEffect;
    private GameObject flawlessEffetGO;

    /// <summary>
    /// Set by Show and cleared by Hide; Update lets Escape exit only while this is true.
    /// </summary>
    private bool _isShown;

    private List<string> _flowlessVictoryWords = new List<string>
    {
        "Cool!",
        "Great!",
        "Flawless!",
        "Perfect!",
        "Ideal!",
        "Splendid!",
        "Super!",
        "Classy!",
        "Incredible!",
        "Terrific!",
        "Breathtaking!",
        "Fabulous!",
        "Unbelievable!",
        "Unstoppable!",
        "Absolute!",
        "Clean!",
        "Brilliant!",
        "Juicy!",
        "Sweet!"
    };

	void Awake()
	{
		// Wired once here, while the ad and double buttons are rewired in LevelStart with
		// remove-then-add so their handlers never stack.
		RestartBtn.onClick.AddListener(OnRestartClicked);
	    ToBackery.onClick.AddListener(OnToBackeryClicked);
	}

    public void LevelStart()
    {
        Hide();
		WatchAdButton.onClick.RemoveListener(OnWatchAdClicked);
		WatchAdButton.onClick.AddListener(OnWatchAdClicked);

		DoubleResourcesButton.onClick.RemoveListener(OnDoubleResourcesClicked);
		DoubleResourcesButton.onClick.AddListener(OnDoubleResourcesClicked);

		// Both visibility and interactability are reset, because a lost round hides the ad and
		// double buttons and a doubling disables them.
		WatchAdButton.gameObject.SetActive(true);
		DoubleResourcesButton.gameObject.SetActive(true);
		RestartBtn.gameObject.SetActive(true);

		WatchAdButton.interactable = true;
		DoubleResourcesButton.interactable = true;
		RestartBtn.interactable = true;


		if (!ADManager.IsReady())
		{
			WatchAdButton.interactable = false;
		}
		else
		{
			WatchAdButton.interactable = true;
		}

		BuyPriceText.text = "Double for "+BuxPricesData.DoubleLemonadesBuxPrice;
		StartCoroutine(PlaceBuxImageBesidePrice());
    }

    private void Hide()
    {
	    // The camera view's world corners are recomputed on each Hide, so the positions follow the
	    // current camera and screen size.
	    _leftBottomWordPos = LemonadeLevelController
		    .Instance()
		    .Camera
		    .ScreenToWorldPoint(Vector3.zero);
	    _rightTopWordPos = LemonadeLevelController
		    .Instance()
		    .Camera
		    .ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
	    _windowHeight = Panel.GetComponent<Image>()
				              .rectTransform.rect.height;
	    _screenWidth = (_rightTopWordPos.x - _leftBottomWordPos.x);
	    _screenHeight = (_rightTopWordPos.y - _leftBottomWordPos.y);

	    // Centre x, with y half a screen above the top edge, which places the panel one screen
	    // height up and out of view.
	    transform.position =
		    new Vector3(_leftBottomWordPos.x + _screenWidth / 2, _rightTopWordPos.y + _screenHeight / 2,
			    transform.position.z);

	    _isShown = false;
		foreach (var lemonade in LemonadesList)
		{
			lemonade.SetActive(false);
			lemonade.GetComponent<DancingScript>().StopDancing();
		}
	    BlackBack.SetActive(false);
    }

    public void Show(bool isLostWithoutLemonades, int lemonadesWon, bool isFlawless = false)
    {
        _lemonadesWonCount = lemonadesWon;

        _isShown = true;

        // This is false whenever at least one glass was filled, including rounds that ended on
        // three misses, so those still pay out.
        if (!isLostWithoutLemonades)
        {
            if (lemonadesWon > 0)
            {
	            SoundManager.PlaySound("levelWin");

                TitleTextField.text = "You Won:";

                LemonadesWonCountText.text = lemonadesWon.ToString();

                // The lemonades are saved at once; doubling later adds the same amount again.
                SaveLoadController.IncreaseLemonade(LemonadeLevelController.Instance().LemonadeID,
                    lemonadesWon);

                if (isFlawless)
                {
                    // The streak is saved before ShowFlawlessEffect runs 0.4 s later, so the bonus
                    // reads the updated streak.
                    SaveLoadController.SaveFlawlessInARow();
                    Invoke("ShowFlawlessEffect", 0.4f);
                }
                else
                {
                    SaveLoadController.ResetFlawlessInARow();
                }

				// The tied and bomb events can both fire when both features are enabled, and the
				// per-lemonade event fires on every win.
				if (LemonadeLevelController.Instance().LevelData.CanBeTied)
					GameAnalytics.NewDesignEvent(AnalyticsEvents.TIED_LEVEL + AnalyticsEvents.LEMONADES_WON + lemonadesWon);
				if (LemonadeLevelController.Instance().LevelData.CanBeBomb)
					GameAnalytics.NewDesignEvent(AnalyticsEvents.BOMB_LEVEL + AnalyticsEvents.LEMONADES_WON + lemonadesWon);

				GameAnalytics.NewDesignEvent(LemonadeLevelController.Instance().LemonadeID + AnalyticsEvents.LEMONADES_WON + lemonadesWon);

				if (LemonadeLevelController.Instance().DifficultyLevel == 0)
				{
					GameAnalytics.NewDesignEvent(AnalyticsEvents.LEMONADES_TUTORIAL_WON + lemonadesWon);
					if(LemonadeLevelController.Instance().LevelData.isTiedTutorialLevel)
						GameAnalytics.NewDesignEvent(AnalyticsEvents.TIED_TUTORIAL_WON + lemonadesWon);
				}
            }
						
        }
        else
        {
	        SoundManager.PlaySound("levelLost");

			// With no glass filled nothing is awarded, and the ad and double buttons are hidden
			// for this result.
			TitleTextField.text = "Ooops(\n\nYou've lost\nthree fruits";
			LemonadesWonCountText.text = string.Empty;
			WatchAdButton.gameObject.SetActive(false);
			DoubleResourcesButton.gameObject.SetActive(false);
			// Unlike the win path, exactly one loss event fires here, taking tied before bomb
			// before the per-lemonade event.
			if (LemonadeLevelController.Instance().LevelData.CanBeTied)
				GameAnalytics.NewDesignEvent(AnalyticsEvents.TIED_LEVEL + AnalyticsEvents.TIED_LEVEL_LOST);
			else if(LemonadeLevelController.Instance().LevelData.CanBeBomb)
				GameAnalytics.NewDesignEvent(AnalyticsEvents.BOMB_LEVEL + AnalyticsEvents.BOMB_LEVEL_LOST);
			else
				GameAnalytics.NewDesignEvent(LemonadeLevelController.Instance().LemonadeID + AnalyticsEvents.LEMONADES_LEVEL_LOST);

			if (LemonadeLevelController.Instance().DifficultyLevel == 0)
			{
				if(LemonadeLevelController.Instance().LevelData.isTiedTutorialLevel)
					GameAnalytics.NewDesignEvent(AnalyticsEvents.TIED_TUTORIAL_LOST);
				else
				GameAnalytics.NewDesignEvent(AnalyticsEvents.LEMONADES_TUTORIAL_LOST);
			}
			
        }

        PositionLemonades();

        // Top minus half a screen puts the panel at the view's centre; it then grows from 1% to
        // full size over 0.5 s with a bounce.
        transform.position =
	        new Vector3(_leftBottomWordPos.x + _screenWidth / 2, _rightTopWordPos.y - _screenHeight / 2 , transform.position.z);
	    transform.localScale = new Vector3(0.01f, 0.01f);
	    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype",
		    iTween.EaseType.easeOutBounce));
		BlackBack.SetActive(true);

    }

	IEnumerator PlaceBuxImageBesidePrice()
	{
		// The measurement is taken after a short wait rather than in the same call that set the
		// price text.
		yield return new WaitForSeconds(0.01f);
		// Right edge of the price text for a centred pivot; the icon is then centred half its own
		// width plus 0.2 beyond it.
		float xPos = BuyPriceText.rectTransform.anchoredPosition.x +
					 BuyPriceText.rectTransform.localScale.x *
					 BuyPriceText.rectTransform.rect.width / 2;
		BuxImage.rectTransform.anchoredPosition = new Vector2(xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f, BuxImage.rectTransform.anchoredPosition.y);
	}

    private void ShowFlawlessEffect()
    {
        flawlessEffetGO = Instantiate(flawlessEffect,
            new Vector3(transform.position.x, transform.position.y+3, flawlessEffect.transform.position.z), Quaternion.identity);
	    flawlessEffetGO.transform.SetParent(transform);
        var text = _flowlessVictoryWords[Random.Range(0, _flowlessVictoryWords.Count)];
	    var count = SaveLoadController.GetFlawlessInARow();
	    // The coin bonus is the streak capped at 3. For example, a streak of 5 shows "x5" and "+3"
	    // and is legendary, while a streak of 1 adds 1 coin.
	    var countShow = count >=3 ? 3 : count;
	    var isLegendary = countShow == 3;
		SaveLoadController.AddCoins(countShow);
		flawlessEffetGO.transform.GetComponent<FlawlessLevelEffect>().SetTextFields(text, "x"+count, "+"+ countShow, isLegendary);
	    flawlessEffetGO.transform.GetComponent<FlawlessLevelEffect>().StartEffect();
	    Instantiate(FlashEffect, new Vector3(transform.position.x, transform.position.y + 5, flawlessEffect.transform.position.z), Quaternion.identity);
    }

	private void DoubleResources()
	{ 
		// A second IncreaseLemonade with the same amount makes the total twice the original award.
		SaveLoadController.IncreaseLemonade(LemonadeLevelController.Instance().LemonadeID,
			_lemonadesWonCount);
		OnLemonadesDoubled();
	}

	private void OnDoubleResourcesClicked()
	{
		// Nothing happens when bux are short; otherwise the bux are spent before the lemonades are
		// added.
		if (SaveLoadController.GetTotalBux() >= BuxPricesData.DoubleLemonadesBuxPrice)
		{
			SaveLoadController.SpendBux(BuxPricesData.DoubleLemonadesBuxPrice);
			DoubleResources();
			// Both buttons end disabled so a round can be doubled only once; this also replaces
			// the interactable value set in OnLemonadesDoubled.
			WatchAdButton.interactable = false;
			DoubleResourcesButton.interactable = false;
			GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_DOUBLE);
			ShowSpendBuxEffect(transform.position, BuxPricesData.DoubleLemonadesBuxPrice);
		}
	}

	private void ShowResourcesAddedEffect(Vector3 position, int count)
	{
		var prefab = Resources.Load<GameObject>("ResourcesAddEffectLevel");
		var effect = Instantiate(prefab,
			new Vector3(position.x,position.y, prefab.transform.position.z), Quaternion.identity);
		effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		effect.GetComponentInChildren<SpriteRenderer>().sprite = HomeSceneController.Instance().LemondesSpritesDictionary[LemonadeLevelController.Instance().LemonadeID];
		effect.GetComponentInChildren<Text>().color = Color.white;
		effect.GetComponentInChildren<Text>().fontSize = 96;
		effect.GetComponentInChildren<Text>().text = "+" + count;
	}

	private void ShowSpendBuxEffect(Vector3 position, int count)
	{
		var prefab = Resources.Load<GameObject>("SpendBuxEffectLevel");
		var effect = Instantiate(prefab,
			new Vector3(position.x,position.y, prefab.transform.position.z), Quaternion.identity);
		effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		effect.GetComponentInChildren<Text>().text = "- " + count;
	}

	private void OnWatchAdClicked()
	{
		ADManager.ShowRewardedAd(HandleAdWatched);
	}

	private void HandleAdWatched(ShowResult result)
	{
		// Only a finished ad doubles; skipped or failed results leave the buttons unchanged.
		switch (result)
		{
			case ShowResult.Finished:
				DoubleResources();
				WatchAdButton.interactable = false;
				DoubleResourcesButton.interactable = false;
				GameAnalytics.NewDesignEvent(AnalyticsEvents.AD_CLICKED + AnalyticsEvents.TO_DOUBLE);
				break;
		}
	}

	private void OnLemonadesDoubled()
	{
		// The price and bux icon are dimmed to 70% alpha when another doubling is no longer
		// affordable.
		DoubleResourcesButton.interactable = SaveLoadController.GetTotalBux() >= BuxPricesData.DoubleLemonadesBuxPrice;
		if (SaveLoadController.GetTotalBux() < BuxPricesData.DoubleLemonadesBuxPrice)
		{
			BuyPriceText.color = new Color(1f,1f,1f ,0.7f);
			BuxImage.color = new Color(1f,1f,1f ,0.7f);
		}
		else
		{
			BuyPriceText.color = new Color(1f,1f,1f);
			BuxImage.color = new Color(1f,1f,1f);
		}
		ShowResourcesAddedEffect(LemonadesWonCountText.transform.position, _lemonadesWonCount);
		// The label shows the doubled total, while the effect above shows only the added amount.
		LemonadesWonCountText.text = (_lemonadesWonCount*2).ToString();
	}

    private void PositionLemonades()
    {
		// LemonadesList needs at least three entries; all are hidden first and only the won count
		// is shown again.
		LemonadesList[0].SetActive(false);
		LemonadesList[1].SetActive(false);
		LemonadesList[2].SetActive(false);
		foreach (var image in LemonadesListFill)
	    {
			image.color = LemonadeLevelController.Instance().LevelColour;
	    }

        // Counts outside 1 to 3 show no glass; the x offsets centre one, two or three glasses in
        // the panel.
        switch (_lemonadesWonCount)
        {
            case 1:
                LemonadesList[0].SetActive(true);
                LemonadesList[0].transform.localPosition = new Vector3(+0.08f, -0.05f, 0f);
                break;
            case 2:
                LemonadesList[0].SetActive(true);
                LemonadesList[0].transform.localPosition = new Vector3(-1.07f, -0.05f, 0f);

                LemonadesList[1].SetActive(true);
                LemonadesList[1].transform.localPosition = new Vector3(+1.62f, -0.05f, 0f);
                break;
            case 3:
                LemonadesList[0].SetActive(true);
                LemonadesList[0].transform.localPosition = new Vector3(-2.57f, -0.05f, 0f);

                LemonadesList[1].SetActive(true);
                LemonadesList[1].transform.localPosition = new Vector3(0.08f, -0.05f, 0f);

                LemonadesList[2].SetActive(true);
                LemonadesList[2].transform.localPosition = new Vector3(2.7f, -0.05f, 0f);
                break;
        }

	    if (_lemonadesWonCount > 0)
	    {
		    StartDance();
	    }
    }

    private void StartDance()
    {
        // Only the glasses shown by PositionLemonades dance.
        for (int i = 0; i < _lemonadesWonCount; i++)
        {
			LemonadesList[i].GetComponent<DancingScript>().StarDance();
        }
    }

    private void onTweenComplete()
    {
        LevelEvent levelEvent = new LevelEvent()
        {
            Exit = _exit,
            Replay = _replay
        };
        EventsBus.Publish(levelEvent);
    }

    public void OnRestartClicked()
	{
		// With no lives left, restart becomes an exit followed by the more-sun popup instead of a
		// new round.
		if (SaveLoadController.GetLifesCount() < 1)
		{
			LemonadeLevelController.Instance().exit();
			MoreSunPopup.Instance().Show();
		}
		else
		{
		
		// The flawless effect is parented to this popup, which Hide only moves, so it is destroyed
		// before the popup is reused.
		if(flawlessEffetGO)
			Destroy(flawlessEffetGO);
		
		Hide();
			LemonadeLevelController.Instance().onLevelEnd();
		// Slicing and spawning are stopped before the home controller starts the same lemonade
		// again.
		HomeSceneController.Instance().OnStartLemonadeLevelClicked(LemonadeLevelController.Instance().LemonadeID);
		}
	}

    void OnToBackeryClicked()
    {
		Hide();
		LemonadeLevelController.Instance().exit();
    }

    void Update()
    {
	    // Escape on the result popup exits straight to the home scene, without the exit
	    // confirmation.
	    if (Input.GetKeyDown(KeyCode.Escape) && _isShown)
	    {
		    LemonadeLevelController.Instance().exit();
	    }
    }
}
