/*
 * Runs a mill's upgrade and go-farming buttons. Start loads the level from the save, wires the
 * listeners and shows the tutorial arrow only at step 2. Each upgrade spends the price listed for
 * the current level, stops at level 3 and saves. UpdateMill refreshes the button on every coin
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MillScript : MonoBehaviour 
{
	private int _currentLevel = 1;
	
	public int CurrentLevel
	{
		get { return _currentLevel;	}
	}

	public Button UpgradeButton;
	public Button GoFarmingButton;
	public GameObject TutorialArrow;
	private int _id;
	private bool _init;
	
	void Start ()
	{
		_currentLevel = SaveLoadController.GetMillLevel();
		UpgradeButton.onClick.AddListener(OnUpgradeClicked);
		EventsBus.AddEventListener(typeof(CoinsCountUpdatedEvent), OnCoinsCountChanged);
		EventsBus.AddEventListener(typeof(TutorialStepUpdated),OnTutorialStepUpdated);
		UpdateMill();
		GoFarmingButton.onClick.AddListener(OnGoFarmigClicked);

		if (TutorialController.GetTutorialStep() == 2)
		{
			TutorialArrow.gameObject.SetActive(true);
		}
		else
		{
			TutorialArrow.gameObject.SetActive(false);
		}

	}
	
	
	
	private void OnUpgradeClicked()
	{
		if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked)
			return;

		// The price is keyed by the current level, so level 1 pays the entry for 1 and becomes
		// level 2.
		if (_currentLevel < 3 && SaveLoadController.GetTotalCoins() >= FieldsData.MillUpgradePriceDyctionary[_currentLevel])
		{
			SaveLoadController.SpendCoins(FieldsData.MillUpgradePriceDyctionary[_currentLevel]);
			_currentLevel ++;
			SaveLoadController.SaveMillState(gameObject);
		}
		
		UpdateMill();
	}
	
	private void OnCoinsCountChanged(IEvent e)
	{
		UpdateMill();
	}

	void OnGoFarmigClicked ()
	{

		// The popup is shown without returning, so the overlay and camera checks still decide
		// whether the mill opens.
		if (SaveLoadController.GetLifesCount() < 1)
		{
			MoreSunPopup.Instance().Show();
		}
		if (GoFarmingButton.gameObject.GetComponent<UIButton>().IsOverlayedByOtherObjects )
		{
			return;
		}
		if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked)
			return;
		
		HomeSceneController.Instance().OnMillClicked();	
	}

	/// <summary>
	/// The button is hidden at level 3 and elsewhere clickable only while coins cover the price.
	/// </summary>
	private void UpdateMill()
	{
		var buttonVisible = CurrentLevel < 3;

		UpgradeButton.gameObject.SetActive(buttonVisible);
		
		if (buttonVisible)
		{
			var upgradePrice = FieldsData.MillUpgradePriceDyctionary[_currentLevel];
			UpgradeButton.GetComponentInChildren<Text>().text = upgradePrice.ToString();
			UpgradeButton.interactable = SaveLoadController.GetTotalCoins() >= upgradePrice;
		}
	}

	public void OnTutorialStepUpdated(IEvent e)
	{
		TutorialStepUpdated stepEvent =(TutorialStepUpdated) e;
		if (stepEvent.StepID == 2)
		{
			TutorialArrow.gameObject.SetActive(true);

		}else
		{
			TutorialArrow.gameObject.SetActive(false);

		}
	}
}
