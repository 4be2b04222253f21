/*
 * Runs one round of the slices level. StartLevel resets the counters, picks the level colour for
 * the fruit id, starts every UI piece, the walls and the spawner, and runs a three-step tutorial
 * on first play. Spawner and gesture callbacks feed OnFruitSliced and OnFruitLost, which update
 * the bag bar and the crosses bar. After nine slices or three losses they set _levelEnded and show
 * the final popup half a second later. The static Instance accessor is how the bag bar and the
 * final popup read the colour, slice id and difficulty.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlicesLevelController : MonoBehaviour {
    public Camera Camera;
    public SecondLevelWallsController WallSetupController;
    public Button ReturnFromLevelButton;
    public FruitSlicesBar SlicesBar;
    public SliceLevelTutor TutorialAnim;
    public SlicesLevelFinalPopup FinalPopup;
    public GameObject TopWall;

    private int MAX_FRUITS_LOST = 3;
    private int MAX_SLICES_BOX = 3;
    public string SliceID;
    private int _fruitLostCount = 0;
    private int _fruitSlicedCount = 0;
    private bool _levelEnded = false;
    public int GlassToFill;
    public CrossesCounter CrossesBar;
    public SecondLevelExitPopup LevelExitPopup;
    private int SLICES_FOR_ONE_BOX = 3;
    public int DifficultyLevel = 0;  
    public static SlicesLevelController _instance;
    public LemonadeLevelBack BackGround;
    public SlicesLevelSpawner Spawner;
    public Color LevelColour;
    public GameObject GestureRecognizer;
    /// <summary>
    /// Keys must match the fruit ids passed to StartLevel; any other id makes the colour lookup
    /// throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Color> SliceColorDictionary = new Dictionary<string, Color>() {
        { "slice0", CircleScript.CircleColouringDictionary["apple"][0]},
        { "slice1", CircleScript.CircleColouringDictionary["strawberry"][0]},
        { "slice2", CircleScript.CircleColouringDictionary["orange"][0]}
    };

    public static SlicesLevelController Instance() {
        // Unity's overloaded bool test treats a destroyed controller as missing, so a stale cached
        // reference is looked up again.
        if (!_instance) {
            _instance = FindObjectOfType<SlicesLevelController>();
        }
        return _instance;
    }

    public void StartLevel(string fruitID) {
        SliceID = fruitID;
        // With 3 bags of 3 slices plus 3 allowed losses, maxScore is 3*3+3 = 12, which is passed
        // to the spawner.
        int maxScore = MAX_SLICES_BOX * SLICES_FOR_ONE_BOX + MAX_FRUITS_LOST;

        // The int overload excludes the upper bound, so difficulty is 1, 2 or 3. The tutorial
        // branch overrides it with 0, which the final popup uses to pick the tutorial analytics
        // events.
        DifficultyLevel = UnityEngine.Random.Range(1, 4);
        LevelColour = SliceColorDictionary[SliceID];
        _fruitSlicedCount = _fruitLostCount = 0;
        
        SecondLevelSceneHelper.Init(Camera, TopWall);

        _levelEnded = false;
        
        ReturnFromLevelButton.GetComponent<ReturnFromSecondLevelButton>().LevelStart(Camera);
        // Removing the listener before adding it keeps a single listener when StartLevel runs
        // again for a replay.
        ReturnFromLevelButton.onClick.RemoveListener(OnReturnFromLevelClicked);
        ReturnFromLevelButton.onClick.AddListener(OnReturnFromLevelClicked);
        BackGround.LevelStart(Camera, true);
        LevelExitPopup.LevelStart(Camera);
        CrossesBar.LevelStart(Camera);
        SlicesBar.LevelStart(Camera);

        WallSetupController.LevelStart();
        WallSetupController.ShowBottomWall();

        FinalPopup.LevelStart(Camera);
        GestureRecognizer.SetActive(true);
        if (!SaveLoadController.IsSlicesLevelExplained()) {
            DifficultyLevel = 0;
            TutorialAnim.gameObject.SetActive(true);
            TutorialAnim.Tutor1Anim.SetActive(true);
            TutorialAnim.Tutor2Anim.SetActive(false);
            TutorialAnim.Tutor3Anim.SetActive(false);
            TutorialAnim.gameObject.transform.position = new Vector3(SecondLevelSceneHelper.GetCenter().x, SecondLevelSceneHelper.GetLeftTopY());
            // The "i" sign starts the tutorial chain, which OnTutorFruitSliced continues with "-"
            // and then "v".
            Spawner.LevelStart(maxScore, DifficultyLevel, "i");
        }
        else {
            TutorialAnim.gameObject.SetActive(false);
            Spawner.LevelStart(maxScore, DifficultyLevel, string.Empty);
        }
    }

    public void OnBaloonPopped(string fruitSign) {
        TutorialAnim.TextField.text = "Great!";
        TutorialAnim.Tutor1Anim.SetActive(false);
        TutorialAnim.Tutor2Anim.SetActive(false);
        TutorialAnim.Tutor3Anim.SetActive(false);
    }

    /// <summary>
    /// Each tutorial sign spawns the next one. After "v" the spawner resumes normal play and the
    /// explained flag is saved, so later starts skip the tutorial.
    /// </summary>
    public void OnTutorFruitSliced(string fruitSign) {
        TutorialAnim.TextField.text = "Draw a sign\nto\nblow a balloon";
        if(fruitSign == "i") {
            TutorialAnim.Tutor1Anim.SetActive(false);
            TutorialAnim.Tutor2Anim.SetActive(true);
            TutorialAnim.Tutor3Anim.SetActive(false);
            Spawner.SpawnSingleFruit("-");
        }
        else if(fruitSign == "-") {
            TutorialAnim.Tutor1Anim.SetActive(false);
            TutorialAnim.Tutor2Anim.SetActive(false);
            TutorialAnim.Tutor3Anim.SetActive(true);
            Spawner.SpawnSingleFruit("v");
        }
        else if(fruitSign == "v") {
            TutorialAnim.gameObject.SetActive(false);
            Spawner.ContinueTutorLevel();
            SaveLoadController.SetSlicesLevelExplained(true);
        }
    }

    private void OnReturnFromLevelClicked() {
        LevelExitPopup.Show(exit);
    }

    public void exit() {
        onLevelEnd();
        HomeSceneController.Instance().ReturnFromSlicesLevel();
    }

    void Update() {
        // Escape opens the exit popup only while its cancel button is hidden, so a second press
        // does not reopen it.
        if (Input.GetKeyDown(KeyCode.Escape) && ReturnFromLevelButton.enabled && !SecondLevelExitPopup.Instance().CancelButton.gameObject.activeSelf) {
            SecondLevelExitPopup.Instance().Show(exit);
        }
    }

    public void OnFruitLost() {
       
        // Once the level has ended, further losses and slices are ignored, so the final popup is
        // scheduled only once.
        if(_levelEnded) {
            return;
        }

        _fruitLostCount ++;
        CrossesBar.Show(_fruitLostCount);
        if(_fruitLostCount >= MAX_FRUITS_LOST) {
            _levelEnded = true;

            Invoke("ShowFinalPopup", 0.5f);
        }
 	}

    public void OnFruitSliced() {
        if(_levelEnded) {
            return;
        }

        _fruitSlicedCount++;

        // With 4 sliced, fullBags is 1 and slicesInLastBag is 1, so bag 2 holds 1 fruit. With 6
        // sliced it is bag 2 with 3.
        int fullBags = _fruitSlicedCount / SLICES_FOR_ONE_BOX;
        int slicesInLastBag = _fruitSlicedCount % SLICES_FOR_ONE_BOX;
        
        GlassToFill = fullBags;
        if(slicesInLastBag != 0) {
            GlassToFill = fullBags + 1;
        }

        // This equals slicesInLastBag; a remainder of 0 means the bag has just filled, so it is
        // shown as 3.
        int fruits = _fruitSlicedCount - fullBags * SLICES_FOR_ONE_BOX;
        fruits = fruits == 0 ? SLICES_FOR_ONE_BOX : fruits;

        SlicesBar.Show(GlassToFill, fruits);

        if(_fruitSlicedCount >= SLICES_FOR_ONE_BOX * MAX_SLICES_BOX) {
            _levelEnded = true;
            Invoke("ShowFinalPopup", 0.5f);
        }
    }

    public void OnGestureRecognition(string gesture) {
        // The recognizer's "line" name becomes the "-" sign that the spawner and the tutorial use.
        if(gesture == "line") 
            gesture = "-";
        Spawner.OnGestureRecognized(gesture);
    }

    private void ShowFinalPopup() {
        GestureRecognizer.SetActive(false);
        Spawner.StopAndHideAllBubles();

        // Fewer than 3 slices counts as a loss. Otherwise integer division gives the number of
        // whole bags, so 7 slices gives 2 and 9 gives 3.
        bool isLostWithoutBags = _fruitSlicedCount < SLICES_FOR_ONE_BOX;
        int bagsWon = 0;
        if(!isLostWithoutBags) {
            bagsWon = _fruitSlicedCount / SLICES_FOR_ONE_BOX;
        }
        FinalPopup.Show(isLostWithoutBags, bagsWon);
    }

    public void onLevelEnd() {
        Spawner.LevelEnd();
        GestureRecognizer.SetActive(false);
    }
}    
