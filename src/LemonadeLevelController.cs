/*
 * Runs one round of the lemonade slicing level. StartLevel resets the counters, prepares each
 * scene widget and picks the glass colour. It then either shows one pending tutorial popup or
 * calls InitLevel itself, which builds the spawn settings and starts the spawner. OnFruitLost and
 * OnFruitSliced are the per-fruit callbacks. They update the crosses and glass bars, and once
 * three fruits are lost or nine are sliced they set _levelEnded and schedule ShowFinalPopup half a
 * second later. The return button and the Escape key both leave through exit, which stops slicing
 * and spawning before handing control back to the home scene.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class LemonadeLevelController : MonoBehaviour {
	public SecondLevelWallsController WallSetupController;

	public Button ReturnFromLevelButton;
	/// <summary>
	/// Cached by Instance, which fills it lazily with the first controller found in the scene and
	/// searches again whenever it is missing or destroyed.
	/// </summary>
	protected static LemonadeLevelController _instance;
	public Camera Camera;
	public LemonadeLevelBack BackGround;
	public int LevelId = -100;
	public bool ClickLocked;
	public TouchSlicer Slicer;
	public SecondLevelExitPopup LevelExitPopup;
	public GameObject TopWall;
    public FruitsSpawner Spawner;

    public LemonadeLevelFinalPopupScript FinalPopup;

	public LemonadesLevelBar LemonadesBar;
	public CrossesCounter CrossesBar;

	public LemonadeLevelTutorialPopup TutorialPopup;

	private int _fruitLostCount = 0;
    private int _fruitSlicedCount = 0;
    private int _lemonadesCount = 3;

    /// <summary>
    /// With these values a round spawns 3*3+3 = 12 fruits: enough for three full glasses plus the
    /// three misses that end it.
    /// </summary>
    private int MAX_FRUITS_LOST = 3;
    private int MAX_LEMONADES_COUNT = 3;
    private int FRUITS_FOR_ONE_LEMONADE = 3;

    private bool _levelEnded = false;

	public Color LevelColour;

	public string LemonadeID;

	public OnLevelTutor OnLevelTutorClip;
	
	/// <summary>
	/// Thresholds on the lifetime lemonades-sold count that unlock tied fruit (10) and bombs (20),
	/// both for their tutorials and in SetLevelData.
	/// </summary>
	private int TIED_FRUITS_FROM_COUNT = 10;
	private int CAN_BE_BOMBS_FROM_COUNT = 20;

	public LemonadeLevelData LevelData = new LemonadeLevelData();

	/// <summary>
	/// StartLevel indexes this directly, so an id that is not one of these keys throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<string,Color> LemonadeColorDictionary = new Dictionary<string, Color>
	{
		{"lem0", new Color(255f/255f, 71f/255f , 71f/255f,1) },
		{"lem1", new Color(255f/255f, 204f/255f , 76f/255f,1) },
		{"lem2", new Color(255f/255f, 126f/255f , 133f/255f,1) }
	};

	public int GlassToFill;
	/// <summary>
	/// 0 marks a tutorial round and normal rounds roll 1 to 3; the final popup reads it to choose
	/// analytics events.
	/// </summary>
	public int DifficultyLevel;

	public static LemonadeLevelController Instance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType<LemonadeLevelController>();
		}
		return _instance;
	}

	public void StartLevel(string lemonadeId)
	{
		LemonadeID = lemonadeId;
		_fruitSlicedCount = _fruitLostCount = _lemonadesCount = 0;
		// Must be cleared so the fruit callbacks respond again after a previous round ended.
		_levelEnded = false;

		SecondLevelSceneHelper.Init(Camera,TopWall);
		WallSetupController.LevelStart();
	    ReturnFromLevelButton.GetComponent<ReturnFromSecondLevelButton>().LevelStart(Camera);
	    LevelExitPopup.LevelStart(Camera);
	    BackGround.LevelStart(Camera, false);
	    FinalPopup.LevelStart();
		LemonadesBar.LevelStart(Camera);
		CrossesBar.LevelStart(Camera);
		LevelColour = LemonadeColorDictionary[lemonadeId];

		// The tutorials are checked in order, so at most one is shown per start, and InitLevel is
		// not called here when one is.
		if (!SaveLoadController.IsLemonadesLevelExplained())
		{
			TutorialPopup.LevelStart(0);
			TutorialPopup.Show();

			OnLevelTutorClip.gameObject.SetActive(true);
			OnLevelTutorClip.Anim.SetActive(false);
			OnLevelTutorClip.Explanation.SetActive(false);
			OnLevelTutorClip.Wait.SetActive(false);

			OnLevelTutorClip.gameObject.transform.position = new Vector3(
				SecondLevelSceneHelper.GetCenter().x,
				SecondLevelSceneHelper.GetLeftTopY()
				);
		}
		else if (SaveLoadController.GetLemonadesSoldCount() >= TIED_FRUITS_FROM_COUNT && !SaveLoadController.IsLemonadesTiedExplained())
		{
			// Reached only once the basic tutorial is done, with 10 or more lemonades sold and the
			// tied-fruit explanation not yet saved.
			TutorialPopup.LevelStart(1);
			TutorialPopup.Show();
		}
		else if (SaveLoadController.GetLemonadesSoldCount() >= CAN_BE_BOMBS_FROM_COUNT && !SaveLoadController.IsBombExplained())
		{
			TutorialPopup.LevelStart(2);
			TutorialPopup.Show();
		}
		else
		{
			InitLevel(false);
		}
	}

	public void InitLevel(bool isTutorial, int step = -1)
	{
		Slicer.LevelStart();
		int fruitsCount = MAX_LEMONADES_COUNT*FRUITS_FOR_ONE_LEMONADE + MAX_FRUITS_LOST;
		// Integer Random.Range excludes the upper bound, so this gives 1, 2 or 3; tutorial steps
		// overwrite it with 0.
		DifficultyLevel = Random.Range(1, 4);

		LevelData = new LemonadeLevelData()
		{
			CanBeTied = false,
			MAX_TIED_COUNT = 0,
			isTiedTutorialLevel = false
		};

		if (isTutorial)
		{
			// Each step enables only its own feature and saves its explained flag immediately, so
			// that tutorial is not offered again even if the round is abandoned.
			if (step == 0)
			{
				OnLevelTutorClip.Wait.SetActive(true);
				GameAnalytics.NewDesignEvent(AnalyticsEvents.LEMONADES_TUTORIAL_STARTED);
				SaveLoadController.SetLemonadesLevelExplained(true);
			}
			if (step == 1)
			{
				LevelData.isTiedTutorialLevel = true;
				LevelData.CanBeTied = true;
				LevelData.MAX_TIED_COUNT = 3;
				SaveLoadController.SetLemonadesTiedExplained(true);
			}
			if (step == 2)
			{
				LevelData.CanBeBomb = true;
				SaveLoadController.SetBombExplained(true);
			}
			
			DifficultyLevel = 0;
		}
		else
		{
			// Normal rounds replace the defaults above with settings scaled by lemonades sold.
			LevelData = SetLevelData();
		}
		
		Spawner.LevelStart(fruitsCount, DifficultyLevel, LevelData);

		// Removing before adding keeps a single handler when InitLevel runs again on the same
		// button.
		ReturnFromLevelButton.onClick.RemoveListener(OnReturnFromLevelClicked);
		ReturnFromLevelButton.onClick.AddListener(OnReturnFromLevelClicked);

		ShowSunSpend();
    }

    public void OnFruitLost()
    {
        // Fruits can still arrive during the 0.5 s delay before the popup; this guard keeps them
        // from changing the result.
        if (_levelEnded)
        {
            return;
        }

        _fruitLostCount++;
		CrossesBar.Show(_fruitLostCount);

		// lose!
		if (_fruitLostCount >= MAX_FRUITS_LOST)
        {
            _levelEnded = true;
            Invoke("ShowFinalPopup",0.5f);
        }
    }

    public void OnFruitSliced()
    {
        if (_levelEnded)
        {
            return;
        }
        _fruitSlicedCount++;
        // Example: 4 slices give glassNumber 1, remainder 1, so glass 2 shows 1 fruit; 6 slices
        // give 2 and 0, so glass 2 shows 3 fruits.
        var glassNumber = _fruitSlicedCount/FRUITS_FOR_ONE_LEMONADE;
		var fruitsInLastGlass = _fruitSlicedCount%FRUITS_FOR_ONE_LEMONADE;

		GlassToFill = glassNumber;
		if (fruitsInLastGlass != 0)
		{
			GlassToFill = glassNumber + 1;
		}

		var fruitsleft = _fruitSlicedCount - (glassNumber*FRUITS_FOR_ONE_LEMONADE);
		// A zero remainder means the current glass has just filled, so it is shown full rather
		// than empty.
		fruitsleft = fruitsleft == 0 ? FRUITS_FOR_ONE_LEMONADE : fruitsleft;

		Instance().LemonadesBar.Show(GlassToFill, fruitsleft);

        // win!
        if (_fruitSlicedCount >= FRUITS_FOR_ONE_LEMONADE * MAX_LEMONADES_COUNT)
        {
            _levelEnded = true;
			Invoke("ShowFinalPopup",0.5f);
        }
    }

    private void ShowFinalPopup()
    {
        Spawner.StopAndHideAllBubles();
  		// Integer division counts full glasses, so a loss after 7 slices still pays 2.
  		var isLostWithoutLemonades = _fruitSlicedCount < FRUITS_FOR_ONE_LEMONADE;
  		var won = 0;
        if (!isLostWithoutLemonades)
        {
            won = _fruitSlicedCount / FRUITS_FOR_ONE_LEMONADE;
        }

		FinalPopup.Show(isLostWithoutLemonades, won, _fruitLostCount == 0);
    }

    private void OnReturnFromLevelClicked()
    {
		LevelExitPopup.Show(exit);
    }

	public void exit()
	{
		// onLevelEnd runs first so slicing and spawning stop before the home scene takes over.
		onLevelEnd();
		// save double resources
		SaveLoadController.SetFieldDoubleResourse(LevelId, false);
		HomeSceneController.Instance().ReturnFromLemonadeLevel();
	}

	public void onLevelEnd()
	{
		Slicer.LevelEnd();
        Spawner.LevelEnd();
		OnLevelTutorClip.gameObject.SetActive(false);
	}

	private void ShowSunSpend()
	{
		var prefab = Resources.Load<GameObject>("SpendSunEffectLevel");
		var effect = Instantiate(prefab,
			new Vector3(SecondLevelSceneHelper.GetCenter().x,SecondLevelSceneHelper.GetCenter().y + 2f, prefab.transform.position.z), 
			Quaternion.identity);
		effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		effect.GetComponentInChildren<Text>().text = "- " + 1;
	}

	private void Update()
	{
		// The check on the cancel button keeps a second Escape press from reopening the exit popup
		// while it is already up.
		if (Input.GetKeyDown(KeyCode.Escape)  && ReturnFromLevelButton.enabled && !SecondLevelExitPopup.Instance().CancelButton.gameObject.activeSelf)
		{
			SecondLevelExitPopup.Instance().Show(exit);
		}
	}

	public LemonadeLevelData SetLevelData()
	{
		var data = new LemonadeLevelData();
		// Random.Range excludes max, so 10 to 19 lemonades sold give 2 or 3 tied fruits, and 200
		// or more give 2 to 9.
		if (SaveLoadController.GetLemonadesSoldCount() >= TIED_FRUITS_FROM_COUNT)
		{
			data.CanBeTied = true;
			int min = 2;
			int max = 4;
			if(SaveLoadController.GetLemonadesSoldCount() >=  20)
				max = 6;
			if(SaveLoadController.GetLemonadesSoldCount() >=  40)
				max = 7;
			if(SaveLoadController.GetLemonadesSoldCount() >=  60)
				max = 8;
			if(SaveLoadController.GetLemonadesSoldCount() >=  100)
				max = 9;
			if(SaveLoadController.GetLemonadesSoldCount() >=  200)
				max = 10;

			
			data.MAX_TIED_COUNT = Random.Range(min, max);
		}
					
		// Bombs unlock independently of tied fruit, so rounds from 20 sold on can allow both.
		if (SaveLoadController.GetLemonadesSoldCount() >= CAN_BE_BOMBS_FROM_COUNT)
		{
			data.CanBeBomb = true;
		}
		
		return data;
	}

}
