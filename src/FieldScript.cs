/*
 * Drives one garden field on the home scene. It reads the field's saved build state and level,
 * then shows either the build offer or the built field with its upgrade and go-farming buttons.
 * Clicks become coin spending, saves and FieldEvent broadcasts. OnSceneActivate must run before
 * the buttons do anything, since it derives the id, loads the level and wires the click listeners
 * once. Coin, field, fair and tutorial events all lead to UpdateField, which repaints the built or
 * unbuilt view. Build and upgrade pass scene guards, a coin check and, after tutorial step 12, a
 * confirmation popup before state changes.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
public class FieldScript : MonoBehaviour
{
    /// <summary>
    /// Upgrade level, starting at 1 and capped at 3 by UpgradeField. It selects the visible
    /// resource objects and the index into the upgrade price table.
    /// </summary>
    private int _currentLevel = 1;
    private int _id;
    private int _goFarmingPrice;
    
    /// <summary>
    /// Set on the first OnSceneActivate, so the id parse, level load and listener wiring happen
    /// only once per instance.
    /// </summary>
    private bool _init;
    
    public GameObject NotBuiltGameObject;
    public GameObject BuiltGameObject;

    public GameObject Res1;
    public GameObject Res2;
    public GameObject Res3;

    public Button GoFarmingButton;
    public Button UpgradeButton;
    public Button BuildButton;

    public GameObject Question1;
    public GameObject Question2;
    public GameObject Question3;

    public Text BuildButtonPrice;

    public Image BuildButtonCoinImage;
    public Image GoFarmingButtonImage;

	public Sprite NormalGoFaringSprite;
	public Sprite FairGoFaringSprite;
    public GameObject X2Labels;

    /// <summary>
    /// Written through SetVisibility in the shown code. Building requires it false; upgrading and
    /// farming require it true.
    /// </summary>
    public bool IsBuilt
    {
        get { return _isBuilt; }
        set { _isBuilt = value; }
    }
    private bool _isBuilt;

    public Image UnbuildText;

    public Image UpgradeCoinImage;
    public Text UpgradePriceTextField;

    string _goFarmingText = "Go\nfarming";
    Vector2 _goFarmingSize = new Vector2(6.12f, 2.17f);
    Vector2 _goFarmingFairSize = new Vector2(6.67f, 3.68f);

    
    public int CurrentLevel
    {
        get { return _currentLevel; }
    }

    public int Id
    {
        get { return _id; }
    }
    
    public Text UpgradeButtonTitleText;
    public Text BuildButtonTitleText;

    /// <summary>
    /// Subscriptions are made in Awake. FairEvent goes straight to UpdateField, whose optional
    /// IEvent parameter fits the handler shape.
    /// </summary>
    void Awake()
    {
        EventsBus.AddEventListener(typeof(CoinsCountUpdatedEvent), OnCoinsCountChanged);
        EventsBus.AddEventListener(typeof (FieldEvent), OnFieldEvent);
        EventsBus.AddEventListener(typeof (SceneLockedEvent), OnSceneLockedEvent);
        EventsBus.AddEventListener(typeof (FairEvent), UpdateField);
        EventsBus.AddEventListener(typeof(TutorialStepUpdated), OnTutorialStepUpdated);
    }

    public void OnSceneActivate()
    {
        // Re-enabled on every activation, and built fields refresh their farming button look,
        // before the one-time setup below.
        GoFarmingButton.interactable = true;
        if(IsBuilt)
        {
            UpdateFarmingButton();
        }

        if (_init)
            return;
        
       _init = true;

        // The id is the object name after its first five characters, so "field3" gives 3.
        // BuildField finds the object again with the same "field" + id pattern.
        _id = Convert.ToInt32(transform.name.Substring(5));
        _currentLevel = SaveLoadController.GetFieldProgressLevel(_id);
        
        // Cleared before adding, so repeated setup would not stack a second copy of these
        // handlers.
        GoFarmingButton.onClick.RemoveAllListeners();
        BuildButton.onClick.RemoveAllListeners();
        UpgradeButton.onClick.RemoveAllListeners();
       
		GoFarmingButton.onClick.AddListener(OnGoFarmigClicked);
        BuildButton.onClick.AddListener(() => OnBuildClicked());
        UpgradeButton.onClick.AddListener(() => OnUpgradeClicked());

        // Applies the saved build flag; SetVisibility also runs the first UpdateField.
        SetVisibility(SaveLoadController.IsFieldBuilt(_id));

    }

    void OnSceneLockedEvent(IEvent e)
    {
        
    }

    void ActivateFarmingButton()
    {
        GoFarmingButton.gameObject.GetComponent<Image>().color = Color.white;
        GoFarmingButton.interactable = true;
    }

    void DeActivateFarmingButton()
    {
        GoFarmingButton.interactable = false;
    }
    
    
    void OnCoinsCountChanged(IEvent e)
    {
        UpdateField();
    }

    void OnFieldEvent(IEvent e)
    {
        UpdateField();
    }

    public void OnBuildClicked(bool forceBuild = false)
    {
        // Refused while the camera moves, once built, or while the scene is locked. forceBuild
        // lifts only the lock.
        if (HomeSceneController.Instance().IsCameraMoving() || _isBuilt || (HomeSceneController.Instance().IsScenLocked && !forceBuild))
            return;
        
        // A field can be bought only after the previous field's rating is done.
        // UpdateNotBuiltField hides the build button in the same case.
        if (RatingData.isPreviousFieldRatingDone(Id) == false)
        {
            return;
        }

        // An unaffordable build opens the coin-shortage popup instead of the confirmation.
        if (SaveLoadController.GetTotalCoins() < FieldsData.FieldBuildPrice[Id])
        {
            SellMorePiesPopup.Instance().Show();
            return;
        }
        // Past tutorial step 12 the purchase is confirmed through the modal, which calls
        // BuildField on accept. During the tutorial the field builds at once.
        if (TutorialController.GetTutorialStep() > 12)
        {
            ModalPopup.Instance().Show("Buy Garden "+_id + " ?", BuildField, null, FieldsData.FieldBuildPrice[Id].ToString(), "Buy");
        }
        else
        {
            BuildField();
        }

	}

	void BuildField()
	{
		// Spends the price and shows a floating "- price" effect at the field. It then switches to
		// the built view, saves the field and widens the scroll range.
		SaveLoadController.SpendCoins(FieldsData.FieldBuildPrice[Id]);	
        ShowNumberEffect(transform.position, FieldsData.FieldBuildPrice[Id]);
        
        SetVisibility(true);

		SaveLoadController.SaveFieldState(GameObject.Find ("field" + _id), _id);

		HomeSceneController.Instance().SetMaxScrollPosition();

		// Listeners, including this script's OnFieldEvent, react to the "buildType" broadcast.
		EventsBus.Publish(new FieldEvent(_id, "buildType"));

        // Step 7 is the step that OnTutorialStepUpdated opens on field 1; building moves the
        // tutorial on to 8.
        if (TutorialController.GetTutorialStep() == 7)
        {
            TutorialController.SetTutorialStep(8);
        }

		// For a logged-in user, each field id from 2 to 10 reports 100 progress on a growing run
		// of achievements. Id 2 reports the first, id 5 the first four, id 10 the first nine. The
		// result callbacks are empty.
		if (Id == 2) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 3) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 4) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 5) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 6) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 7) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 8) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 9) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_8", 100.0, (bool success) => {
				});
			}
		}
		if (Id == 10) {
			if(HomeSceneController.IsUserLoggedIn)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_8", 100.0, (bool success) => {
				});
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_9", 100.0, (bool success) => {
				});
			}
		}
	}
    public void OnUpgradeClicked(bool forceBuild = false)
    {
        // Clicks on a button covered by another UI object are ignored.
        if (UpgradeButton.gameObject.GetComponent<UIButton>().IsOverlayedByOtherObjects)
            return;
        // Upgrading needs a built field; forceBuild lifts only the scene lock.
        if (HomeSceneController.Instance().IsCameraMoving() || !_isBuilt || (HomeSceneController.Instance().IsScenLocked && !forceBuild))
            return;

        if (TutorialController.GetTutorialStep() > 12)
        {
            // The price is indexed by field id, then current level. At level 1 it reads [_id][1],
            // and a successful upgrade moves the field to level 2.
            int price = FieldsData.UpgradePriceDictionary[_id][_currentLevel];
            if (SaveLoadController.GetTotalCoins() < price)
            {
                SellMorePiesPopup.Instance().Show();
                return;
            }
            UpgradePopup.Instance().Show("Upgrade Garden " + _id + " ?", UpgradeField, null, FieldsData.UpgradePriceDictionary[_id][_currentLevel].ToString());
        }
        else
        {
            // During the tutorial the upgrade runs without a popup or price check here.
            UpgradeField();
        }
    }

    void UpgradeField()
    {
        // Level 3 is the top, so further calls do nothing. Coins are checked again here because
        // the tutorial path reaches this method without OnUpgradeClicked's check.
        if (_currentLevel < 3)
        {
            if (SaveLoadController.GetTotalCoins() >= FieldsData.UpgradePriceDictionary[_id][_currentLevel])
            {
                SaveLoadController.SpendCoins(FieldsData.UpgradePriceDictionary[_id][_currentLevel]);
                ShowNumberEffect(transform.position, FieldsData.UpgradePriceDictionary[_id][_currentLevel]);
                // The level rises only after spending; it is then saved and broadcast as
                // "upgradeType". Tutorial step 12 completes on the upgrade made there.
                _currentLevel++;
                SaveLoadController.SaveFieldLevel(_id, _currentLevel);
                EventsBus.Publish(new FieldEvent(_id, "upgradeType"));
                if (TutorialController.GetTutorialStep() == 12)
                {
                    TutorialController.SetTutorialStep(13);
                }
                
            }
        }
   }

    public void OnGoFarmigClicked()
    {
        // Lives are checked first, so the sun popup can open even when the later guards would
        // reject the click.
        if (SaveLoadController.GetLifesCount() < 1)
        {
            MoreSunPopup.Instance().Show();
            return;
        }
        if (GoFarmingButton.gameObject.GetComponent<UIButton>().IsOverlayedByOtherObjects)
            return;
        if (HomeSceneController.Instance().IsCameraMoving() || !_isBuilt || HomeSceneController.Instance().IsScenLocked)
            return;

        // The field does no farming itself; it publishes a "clickType" FieldEvent carrying its id.
        EventsBus.Publish(new FieldEvent(_id, "clickType"));
    }

    void SetVisibility(bool isBuilt)
    {
        // Forces the field object active, then shows exactly one of the built and unbuilt roots.
        // The activeSelf checks skip redundant SetActive calls.
        IsBuilt = isBuilt;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (BuiltGameObject.activeSelf != isBuilt)
            BuiltGameObject.SetActive(isBuilt);

        if (NotBuiltGameObject.activeSelf != !isBuilt)
            NotBuiltGameObject.SetActive(!isBuilt);

        UpdateField();

    }

    /// <summary>
    /// Shared refresh run on coin, field and fair events and after every visibility change. IsBuilt
    /// picks the view.
    /// </summary>
    void UpdateField(IEvent ev = null)
    {
        if (IsBuilt)
            UpdateBuiltField();
        else
            UpdateNotBuiltField();
    }

    void UpdateNotBuiltField()
    {
        // The unbuilt label shows while the previous field's rating is incomplete, and the build
        // button shows in the opposite case.
        bool showUnbuildText = !RatingData.isPreviousFieldRatingDone(Id);
        if (UnbuildText.gameObject.activeSelf != showUnbuildText)
        {
            UnbuildText.gameObject.SetActive(showUnbuildText);
        }
        if (RatingData.isPreviousFieldRatingDone(Id))
        {
            if (!BuildButton.gameObject.activeSelf)
            {
                BuildButton.gameObject.SetActive(true);
            }
            BuildButtonPrice.text = FieldsData.FieldBuildPrice[_id].ToString();
            StartCoroutine(PlaceBuildCoinImageBesidePrice());
            // An unaffordable price dims the button parts to 0.8 alpha instead of disabling the
            // button; OnBuildClicked handles the shortage.
            if (SaveLoadController.GetTotalCoins() >= FieldsData.FieldBuildPrice[_id])
            {
                BuildButtonCoinImage.color = new Color(1,1,1,1);
                BuildButtonPrice.color = new Color(1,1,1,1);
                BuildButtonTitleText.color = new Color(1,1,1,1);
            }
            else
            {
                BuildButtonCoinImage.color = new Color(1,1,1,0.8f);
                BuildButtonPrice.color = new Color(1,1,1,0.8f);
                BuildButtonTitleText.color = new Color(1,1,1,0.8f);
            }
        }
        else
        {
            if (BuildButton.gameObject.activeSelf)
                BuildButton.gameObject.SetActive(false);
        }
        
        // Before tutorial step 7 the build button stays hidden, whatever the rating says.
        if (TutorialController.GetTutorialStep() < 7)
        {
            BuildButton.gameObject.SetActive(false);
        }
    }

    public void OnTutorialStepUpdated(IEvent e)
    {
        // Only field 1 reveals its build button when the tutorial reaches step 7.
        if (TutorialController.GetTutorialStep() == 7 && _id == 1)
        {
            BuildButton.gameObject.SetActive(true);
        }
    }

    void UpdateBuiltField()
    {
        // Each resource object shows at or above its level, and its question marker shows
        // otherwise. At level 2, Res1 and Res2 show along with only Question3.
        bool active1 = _currentLevel >= 1;
        bool active2 = _currentLevel >= 2;
        bool active3 = _currentLevel >= 3;

        if (Res1.activeSelf != active1)
            Res1.SetActive(active1);
        if (Res2.activeSelf != active2)
            Res2.SetActive(active2);
        if (Res3.activeSelf != active3)
            Res3.SetActive(active3);

        Question1.SetActive(!active1);
        Question2.SetActive(!active2);
        Question3.SetActive(!active3);

		bool isUp = true;
        if (UpgradeButton.gameObject.activeSelf != isUp)
        {
            UpgradeButton.gameObject.SetActive(isUp);
        }

        if (isUp)
        {
            // Price of the next upgrade, dimmed to 0.7 alpha when coins fall short.
            int upgradePrise = FieldsData.UpgradePriceDictionary[_id][_currentLevel];
            UpgradePriceTextField.text = upgradePrise.ToString();
            StartCoroutine(PlaceCoinImageBesidePrice());
            if (SaveLoadController.GetTotalCoins() < upgradePrise)
            {
                UpgradePriceTextField.color = new Color(1,1,1,0.7f);
                UpgradeCoinImage.color = new Color(1,1,1,0.7f);
                UpgradeButtonTitleText.color = new Color(1,1,1,0.7f);
            }
            else
            {
                UpgradePriceTextField.color = new Color(1,1,1,1);
                UpgradeCoinImage.color = new Color(1,1,1,1);
                UpgradeButtonTitleText.color = new Color(1,1,1,1);
            }
        }
        // At level 3 the upgrade button is hidden after the price refresh.
        if (CurrentLevel == 3)
        {
            UpgradeButton.gameObject.SetActive(false);
        }
        UpdateFarmingButton();
    }
    
    IEnumerator PlaceBuildCoinImageBesidePrice()
    {
        // Waits briefly before measuring, so the price text has a chance to take its new size
        // after the text change.
        yield return new WaitForSeconds(0.01f);
        // Unity's object test skips placement if the image was destroyed during the wait.
        if (BuildButtonCoinImage)
        {
            // The right edge of the price is anchored x plus half its scaled width, and the coin's
            // centre goes half its own width plus 0.15 past it. With x 0, scale 1, width 2 and a
            // 0.5 coin: 1 + 0.25 + 0.15 = 1.4.
            float xPos = BuildButtonPrice.rectTransform.anchoredPosition.x 
                         + BuildButtonPrice.rectTransform.localScale.x * BuildButtonPrice.rectTransform.rect.width/2;
            BuildButtonCoinImage.rectTransform.anchoredPosition = new Vector2(
                xPos + BuildButtonCoinImage.rectTransform.rect.width/2 + 0.15f,
                BuildButtonCoinImage.rectTransform.anchoredPosition.y);
        }
    }

    IEnumerator PlaceCoinImageBesidePrice()
    {
        yield return new WaitForSeconds(0.01f);
        if (UpgradeCoinImage)
        {
            // Same placement as the build price, with a 0.2 gap.
            float xPos = UpgradePriceTextField.rectTransform.anchoredPosition.x 
                         + UpgradePriceTextField.rectTransform.localScale.x * UpgradePriceTextField.rectTransform.rect.width/2;
            UpgradeCoinImage.rectTransform.anchoredPosition = new Vector2(
                xPos + UpgradeCoinImage.rectTransform.rect.width/2 + 0.2f,
                UpgradeCoinImage.rectTransform.anchoredPosition.y);
        }
    }

    void UpdateFarmingButton()
    {
        // Double-resource fields get the fair sprite and x2 labels: x2_2 always, x2_1 from level
        // 2, x2_3 from level 3. Other fields get the normal sprite with all labels hidden.
        if (SaveLoadController.isFieldDoubleResourse(Id))
        {
            bool active2 = _currentLevel >= 2;
            bool active3 = _currentLevel >= 3;
            
            GoFarmingButtonImage.sprite = FairGoFaringSprite;
            X2Labels.transform.Find("x2_2").gameObject.SetActive(true);
            if (active2)
            {
                X2Labels.transform.Find("x2_1").gameObject.SetActive(true);
            }
            else
            {
                X2Labels.transform.Find("x2_1").gameObject.SetActive(false);
            }     
            if (active3)
            {
                X2Labels.transform.Find("x2_3").gameObject.SetActive(true);
            }
            else
            {
                X2Labels.transform.Find("x2_3").gameObject.SetActive(false);
            }     
            X2Labels.SetActive(true);
            
        }
        else
        {
            GoFarmingButtonImage.sprite = NormalGoFaringSprite;
            X2Labels.SetActive(false);

            X2Labels.transform.Find("x2_1").gameObject.SetActive(false);
            X2Labels.transform.Find("x2_2").gameObject.SetActive(false);
            X2Labels.transform.Find("x2_3").gameObject.SetActive(false);

        }
    }
    
    private void ShowNumberEffect(Vector3 position, int count)
    {
        // Maps the field's world position to the screen with the scene camera, then back to world
        // space with the GUI camera. The effect thus appears over the field on the GUI layer, at
        // the prefab's own depth.
        GameObject prefab = Resources.Load<GameObject>("SpendCoinEffect");
        Vector3 screenPos = HomeSceneController.Instance().Camera.
            ScreenCamera.WorldToScreenPoint(new Vector3(position.x, position.y));
        Vector3 guiPos = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(screenPos);
        GameObject effect = Instantiate(prefab, 
            new Vector3(guiPos.x, guiPos.y, prefab.transform.position.z), Quaternion.identity);
        // The effect runs for 2 seconds and reads "- " plus the amount, e.g. "- 150".
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        effect.GetComponentInChildren<Text>().text = "- " + count;
    }
}
