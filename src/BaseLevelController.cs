/*
 * Runs one level of a circle-growing game scene. OnLevelStart resets the level UI parts, builds
 * pools of resource type names and measures the screen, and the protected Add* methods then spawn
 * resource circles, weeds, obstacles and pickups onto the field. Most placement scans a grid of
 * non-overlapping slots with a test prefab (FindFreePositions), keeps them in _freePositionsList,
 * and pops random slots with GetRandomPosition; obstacles and static omnoms pick random sector
 * rows instead. Every spawned object goes into InstantiatedCirclesList, which later slot scans and
 * the win check both read. Circle events from EventsBus update saved resources and can trigger a
 * delayed win popup, while level events handle loss, exit and replay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.levelScene.Events;

/// <summary>
/// Level scene controller; one instance is looked up through Instance() and the event handlers
/// registered in Awake.
/// </summary>
public class BaseLevelController : MonoBehaviour
{
    /// <summary>
    /// Level key returned by LevelId and passed to resource type lookups, the double-resource save
    /// flag and the end popup event.
    /// </summary>
    protected int Id;
    /// <summary>
    /// Cached result of Instance().
    /// </summary>
    protected static BaseLevelController _instance;

    /// <summary>
    /// Move script keys matched in the switch of addCircles and AddWeeds; a string matching none of
    /// them, such as "default", gets the base CircleMoveScript. Keys must match the strings level
    /// code passes exactly, spelling included.
    /// </summary>
    protected const string ACCEL_RETUR_MOVE_SCRIPT = "accelReturn";
    protected const string ACCEL_STOP_MOVE_SCRIPT = "accelStop";
    protected const string CHANGE_DIRECTION_MOVE_SCRIPT = "changeDirecion";
    protected const string DIAGONAL_MOVE_SCRIPT = "diagonalMoove";
    protected const string HORIZONTAL_MOVE_SCRIPT = "horizontalMoove";
    protected const string VERTICAL_MOVE_SCRIPT = "verticalMoove";

    /// <summary>
    /// Every object spawned on the field: FindFreePositions rejects slots that overlap these,
    /// hasCirclesToGrow scans them for the win check, and DestroyAllCircles destroys and clears
    /// them.
    /// </summary>
    protected List<GameObject> _instantiatedCirclesList = new List<GameObject>();
    /// <summary>
    /// Resource circles only, added by addCircles and AddStaticCircles and cleared by
    /// DestroyAllCircles.
    /// </summary>
    protected readonly List<GameObject> _circlesToGrow = new List<GameObject>();

    /// <summary>
    /// Built by ShowEndPopup and published later by PublishPopupEvent.
    /// </summary>
    protected ShowPopupEvent PopUpEvent;
    /// <summary>
    /// Incremented once per resource circle reported grown rather than lost.
    /// </summary>
    protected int CirclesReady;

    /// <summary>
    /// Sum of the three moving per-type counts, recomputed in OnLevelStart.
    /// </summary>
    int _defaultCirclesCount;
    /// <summary>
    /// Per-type counts of moving resource circles; each feeds one addCircles call in
    /// AddDefaultCircle and one AddResourcesTypesToList call in OnLevelStart.
    /// </summary>
    protected int _firstCirclesCount; //type 1
    protected int _secondCirclesCount; //type 2
    protected int _thirdCirclesCount; //type 3
    /// <summary>
    /// Recomputed in OnLevelStart as the sum of the three static counts below; sets how many
    /// circles AddStaticCircles spawns.
    /// </summary>
    protected int _staticCirclesCount; //static circles
    protected int _firstStaticCirclesCount;
    protected int _secondStaticCirclesCount;
    protected int _thirdStaticCirclesCount;
    protected int _obstaclesCount;
    protected int _weedsCount;
    protected int _minResourcesOnField = 2;
    /// <summary>
    /// Move script key for each resource type's circles; "default" matches no switch case, so the
    /// base CircleMoveScript is used.
    /// </summary>
    protected string _firstCirclesMooveScriptType = "default";
    protected string _secondCirclesMooveScriptType = "default";
    protected string _thirdCirclesMooveScriptType = "default";
    /// <summary>
    /// Pools of resource type names built in OnLevelStart; circles draw from them at random without
    /// replacement, so each name is used once.
    /// </summary>
    private List<string> _defaultCirlceTypesList = new List<string>();
    private List<string> _staticCirlceTypesList = new List<string>();

    public bool ClickLocked;

    public GameObject TouchCiricle;
    public Camera Camera;
    public GameObject LevelScene;
    public bool IsSceneLocked;
    
    public GameObject TopWall; // set it in inspector
    
    public GameObject LevelUiBar;
    public Button ReturnFromLevelButton;
    public LevelStockBtn LevelStockBtn;
    
    /// <summary>
    /// Objects that are not in InstantiatedCirclesList but must still be destroyed by
    /// DestroyAllCircles, such as spider nets from tied circles.
    /// </summary>
    [HideInInspector]
    public List<GameObject> ObjectsToRemoveOnLevelEnd = new List<GameObject>();

    /// <summary>
    /// Slots for the size currently being placed; each Add* method that uses GetRandomPosition
    /// recomputes it first, since earlier spawns have taken space.
    /// </summary>
    private List<Vector3> _freePositionsList;

    public PopupScript FinalLevelPopup;
    public NothingToGrowPopup NothingToGrowPopup;
    public TutorialLevelPopup TutorialLevelPopup;
    public LevelUIBar LevelUIBar;
    public ExitPopup LevelExitPopup;
    public ScaleToFit WallSetupController;

    /// <summary>
    /// OnLevelStart copies CircleMagnitude's min and max into CircleStartSpeed, so starting speeds
    /// are drawn from the same bounds the move scripts are given.
    /// </summary>
    protected CountF CircleMagnitude = new CountF(2, 3);
    protected CountF CircleStartSpeed = new CountF(2, 3);
    protected Count StaticCircles = new Count(0,0);
    protected Count Obstacles = new Count(0, 0);
    protected Count FirstResCount = new Count(0, 0);
    protected Count SecondResCount = new Count(0, 0);
    protected Count ThirdResCount = new Count(0, 0);
    /// <summary>
    /// Set when any resource circle is lost and reset in OnLevelStart; a win with it set is not
    /// flawless.
    /// </summary>
    private bool _hasLostCircles;

    public GrassUtilLevel GrassUtil;

    /// <summary>
    /// World-space corners and size of the screen, computed from the camera in OnLevelStart.
    /// </summary>
    private Vector3 _leftBottomWordPos;
    private Vector3 _rightTopWordPos;
    private float _screenWidth;
    private float _screenHeight;

    /// <summary>
    /// Per-type totals awarded during this level, double-resource bonus included; handed to the win
    /// popup.
    /// </summary>
    private Dictionary<string, int> _wonResources = new Dictionary<string, int>();

    /// <summary>
    /// Reset to zero by DestroyAllCircles.
    /// </summary>
    public int DuplicatedRemovableWeedsCount;

    public bool LevelEnded { get; set; }

    /// <summary>
    /// Folder and prefab names of the test circles that FindFreePositions loads to measure the slot
    /// size.
    /// </summary>
    const string TestCirclesUrl = "Circles/testCircles/";
    const string MinimumTestCircle = "MinimumCircleTest";
    const string DefaultTestCircle = "CircleDefaultRadiusTest";
    const string GrownTestCircle = "CircleGrownRadiusTest";
    const string HugeTestCircle = "CircleHugeRadiusTest";
    const string MaxTestCircle = "MaxObstacle";
    /// <summary>
    /// Re-activated by exit when it is not null.
    /// </summary>
    private GameObject fields { get; set; }

    public int LevelId { get { return Id; } }

    /// <summary>
    /// Returns the cached instance, or searches the scene with FindObjectOfType when the cache is
    /// null or refers to a destroyed object (Unity's bool check is false for both).
    /// </summary>
    public static BaseLevelController Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType<BaseLevelController>();
        }

        return _instance;
    }

    public List<GameObject> CirclesToGrow
    {
        get { return _circlesToGrow; }
    }

    public List<GameObject> InstantiatedCirclesList
    {
        get { return _instantiatedCirclesList; }
    }

    /// <summary>
    /// Subscribes as soon as the component wakes, so circle and level events are handled from the
    /// first level on.
    /// </summary>
    private void Awake()
    {
        EventsBus.AddEventListener(typeof(CircleEvent), onCircleGrown);
        EventsBus.AddEventListener(typeof(LevelEvent), onLevelEvent);
    }

    /// <summary>
    /// Reads Id and the per-type counts, so they must be set before this runs; the Add* methods
    /// then draw types from the pools built here and use the field bounds LevelSceneHelper.Init
    /// sets up here.
    /// </summary>
    public void OnLevelStart()
    {
        WallSetupController.LevelStart();
        FinalLevelPopup.LevelStart();
        ReturnFromLevelButton.GetComponent<ReturnFromLevelButton>().LevelStart();
        LevelStockBtn.LevelStart();
        LevelUIBar.LevelStart();
        LevelExitPopup.LevelStart();
        NothingToGrowPopup.LevelStart();
        TutorialLevelPopup.LevelStart();
        LevelEnded = false;
        ClickLocked = false;
        _hasLostCircles = false;
        // Makes starting speeds use the level's magnitude bounds.
        CircleStartSpeed.MinMagnitude = CircleMagnitude.MinMagnitude;
        CircleStartSpeed.MaxMagnitude = CircleMagnitude.MaxMagnitude;
        // For example, counts of 2, 1 and 0 give 3 moving resource circles.
        _defaultCirclesCount = _firstCirclesCount + _secondCirclesCount + _thirdCirclesCount;
        _staticCirclesCount = _firstStaticCirclesCount + _secondStaticCirclesCount + _thirdStaticCirclesCount;
        // Clearing first keeps type names left over from a previous level out of the new pools.
        _defaultCirlceTypesList.Clear();
        _staticCirlceTypesList.Clear();
        // One call per type number 1 to 3 with that type's count; moving and static types go to
        // separate pools.
        LevelSceneHelper.AddResourcesTypesToList(_defaultCirlceTypesList, Id, _firstCirclesCount, 1);
        LevelSceneHelper.AddResourcesTypesToList(_defaultCirlceTypesList, Id, _secondCirclesCount, 2);
        LevelSceneHelper.AddResourcesTypesToList(_defaultCirlceTypesList, Id, _thirdCirclesCount, 3);

        LevelSceneHelper.AddResourcesTypesToList(_staticCirlceTypesList, Id, _firstStaticCirclesCount, 1);
        LevelSceneHelper.AddResourcesTypesToList(_staticCirlceTypesList, Id, _secondStaticCirclesCount, 2);
        LevelSceneHelper.AddResourcesTypesToList(_staticCirlceTypesList, Id, _thirdStaticCirclesCount, 3);

        LevelSceneHelper.Init(Camera, TopWall, LevelUiBar.GetComponent<LevelUIBar>().Container);

        // Removing before adding keeps repeated level starts from stacking handlers, which would
        // open the exit popup several times per click.
        ReturnFromLevelButton.onClick.RemoveListener(OnReturnFromLevelClicked);
        ReturnFromLevelButton.onClick.AddListener(OnReturnFromLevelClicked);
        // The UI bar gets every type of the level, moving types first, then static ones.
        var resourceTypes = _defaultCirlceTypesList.Concat(_staticCirlceTypesList).ToList();
        LevelUiBar.GetComponent<LevelUIBar>().Init(resourceTypes, 0);
        // A fresh dictionary so wins from an earlier level are not counted again.
        _wonResources = new Dictionary<string, int>();
        _leftBottomWordPos = Camera.ScreenToWorldPoint(Vector3.zero);
        _rightTopWordPos = Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _screenWidth = _rightTopWordPos.x - _leftBottomWordPos.x;
        _screenHeight = _rightTopWordPos.y - _leftBottomWordPos.y;

        // Moves the touch circle to (-300, -300), away from the field, before hiding it.
        TouchCiricle.transform.position = new Vector3(-300, -300);
        TouchCiricle.GetComponent<TouchCircel>().Hide();

        this.GrassUtil.Set();
    }

    /// <summary>
    /// Clamps below at zero: -2 gives 0, 5 gives 5.
    /// </summary>
    protected int convertToZeroIfNegative(int number)
    {
        return number < 0 ? 0 : number;
    }

    /// <summary>
    /// Opens the exit popup with exit as its callback.
    /// </summary>
    private void OnReturnFromLevelClicked()
    {
        ExitPopup.Instance().Show(exit);
    }

    private void Update()
    {
        // Escape opens the exit popup only while the return button is interactable, which
        // ShowEndPopup turns off, and only when the popup's cancel button is not already shown, so
        // it does not reopen.
        if (Input.GetKeyDown (KeyCode.Escape) && ReturnFromLevelButton.interactable && !ExitPopup.Instance().CancelButton.gameObject.activeSelf) {
            ExitPopup.Instance().Show(exit);
            print ("====== shown");
        }
    }

    /// <summary>
    /// Destroys every spawned object and empties the list.
    /// </summary>
    private void testCirclesPlacememnt()
    {
        foreach (GameObject circle in InstantiatedCirclesList)
        {
            Destroy(circle);
        }
        InstantiatedCirclesList.Clear();
    }

    /// <summary>
    /// Places count test prefabs of the given type into random free slots; each one takes a slot
    /// and is added to the list, so later scans avoid it.
    /// </summary>
    void TestCirclesPlacement(string type, int count)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = FindFreePositions(type);

        for (int i = 0; i < count; i++)
        {
            var testCircle = (GameObject)Instantiate(Resources.Load(TestCirclesUrl + type));
            testCircle.transform.position = GetRandomPosition();
            InstantiatedCirclesList.Add(testCircle);
        }

    }

    /// <summary>
    /// Places two max-size test obstacles at random X, one at a random sector 5 Y and one at a
    /// random sector 6 Y.
    /// </summary>
    void TestMaxObstaclesPlacement()
    {
        var maxCircleRadius = LevelSceneHelper.GetMaxCircleRadius();
        var SectorsList = new List<float>()
        {
            LevelSceneHelper.GetRandomSector5Y(maxCircleRadius),
            LevelSceneHelper.GetRandomSector6Y(maxCircleRadius),
        };

        for (int i = 0; i < SectorsList.Count; i++)
        {
            var obstacleCircle = (GameObject)Instantiate(Resources.Load(TestCirclesUrl + MaxTestCircle));
            obstacleCircle.transform.position = new Vector3(LevelSceneHelper.GetRandomX(maxCircleRadius), SectorsList[i]);
            InstantiatedCirclesList.Add(obstacleCircle);
        }
    }

    /// <summary>
    /// Scans default-size slots once and spawns all three types from that same list, so circles of
    /// different types never share a slot; the flags are applied to every circle.
    /// </summary>
    protected void AddDefaultCircle(bool isTied = false, bool isDeflating = false, bool isDeflatingOnCollision = false, bool isFatal = true)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = FindFreePositions(DefaultTestCircle);
        addCircles(_firstCirclesCount, _firstCirclesMooveScriptType, isTied, isDeflating, isDeflatingOnCollision, isFatal);
        addCircles(_secondCirclesCount, _secondCirclesMooveScriptType, isTied, isDeflating, isDeflatingOnCollision, isFatal);
        addCircles(_thirdCirclesCount, _thirdCirclesMooveScriptType, isTied, isDeflating, isDeflatingOnCollision, isFatal);
    }

    protected void AddSpider(int count)
    {
        //3 - size of spider circle
        _freePositionsList = new List<Vector3>();
        // Size 3 maps to the grown test circle in GetFreePositionsListForSize.
        _freePositionsList = GetFreePositionsListForSize(3);
        for (var i = 0; i < count; i++)
        {
            var spider = (GameObject)Instantiate(Resources.Load("Obstacles/Spider"));
            InstantiatedCirclesList.Add(spider);

            spider.transform.position = GetRandomPosition();
            spider.transform.SetParent(LevelScene.transform);
        }
    }

    /// <summary>
    /// The explanation popup shows only the first time, then the saved flag suppresses it.
    /// </summary>
    protected void AddBugs(int count)
    {
        if (!SaveLoadController.IsBugsExplained())
        {
            TutorialLevelPopup.Instance().Show("Caution!", "Tap the bug to shoo it\nand release the resource", 6);
            SaveLoadController.SetBugsExplained();
        }
        for (var i = 0; i < count; i++)
        {
            // Bugs start at the fixed point (-50, -50, -3) rather than in a free slot, but are
            // still added to the list, so later slot scans test against them.
            var bug = (GameObject)Instantiate(Resources.Load("Obstacles/Bug"), new Vector3(-50, -50, -3), Quaternion.identity);
            InstantiatedCirclesList.Add(bug);
            bug.transform.SetParent(LevelScene.transform);
        }
    }

    /// <summary>
    /// Places hedgehogs in grown-size free slots, one slot each.
    /// </summary>
    protected void AddHadgeHog(int count)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = GetFreePositionsListForSize(3);
        for (int i = 0; i < count; i++)
        {
            var hadgeHog = (GameObject)Instantiate(Resources.Load("Obstacles/HadgeHog"));
            InstantiatedCirclesList.Add(hadgeHog);

            hadgeHog.transform.position = GetRandomPosition();
            hadgeHog.transform.SetParent(LevelScene.transform);
        }
    }

    /// <summary>
    /// For each circle: instantiate, attach the move component chosen by mooveScriptType, set speed
    /// bounds through GetComponent&lt;CircleMoveScript&gt;(), then set resource type, flags and a
    /// free slot.
    /// </summary>
    void addCircles(int count, string mooveScriptType, bool isTied, bool isDeflating, bool isDeflatingOnCollision, bool isFatal)
    {
        for (int i = 0; i < count; i++)
        {
            var resourceCircle = (GameObject)Instantiate(Resources.Load("Circles/Circle"));
            resourceCircle.transform.SetParent(LevelScene.transform);

            switch (mooveScriptType)
            {
                case ACCEL_RETUR_MOVE_SCRIPT:
                    resourceCircle.AddComponent<AccelReturnMovementScript>();
                    break;
                case ACCEL_STOP_MOVE_SCRIPT:
                    resourceCircle.AddComponent<AccelStopMoveScript>();
                    break;
                case CHANGE_DIRECTION_MOVE_SCRIPT:
                    resourceCircle.AddComponent<ChangeDirectionMooveScript>();
                    break;
                case DIAGONAL_MOVE_SCRIPT:
                    resourceCircle.AddComponent<DiagonalMooveScript>();
                    break;
                case HORIZONTAL_MOVE_SCRIPT:
                    resourceCircle.AddComponent<HorizontalMooveScript>();
                    break;
                case VERTICAL_MOVE_SCRIPT:
                    resourceCircle.AddComponent<VerticalMoveScript>();
                    break;
                default:
                    resourceCircle.AddComponent<CircleMoveScript>();
                    break;
            }

            CircleMoveScript moveScript = resourceCircle.GetComponent<CircleMoveScript>();
            // Starting speed is random between the start bounds; the move script is also given the
            // level's magnitude bounds.
            moveScript.Speed = Random.Range(CircleStartSpeed.MinMagnitude, CircleStartSpeed.MaxMagnitude);
            moveScript.MaxMagnitude = CircleMagnitude.MaxMagnitude;
            moveScript.MinMagnitude = CircleMagnitude.MinMagnitude;

            // Draws a type name without replacement; once the pool is empty the circle gets an
            // empty string.
            string type = GetRandomDefaultRecourceType();
            resourceCircle.GetComponent<CircleScript>().ResourceType = type;
            resourceCircle.GetComponent<CircleScript>().IsDeflatingOnCollision = isDeflatingOnCollision;
            resourceCircle.GetComponent<CircleScript>().IsFatal = isFatal;
            // Small resources cap MaxScore at 3.
            if (SaveLoadController.IsSmallRecource(type))
            {
                resourceCircle.GetComponent<CircleScript>().MaxScore = 3;
            }

            // Pops a slot from the list the caller filled; listing the circle in both lists makes
            // later scans avoid it and makes it count toward the win check.
            resourceCircle.transform.position = GetRandomPosition();
            InstantiatedCirclesList.Add(resourceCircle);
            _circlesToGrow.Add(resourceCircle);

            if (isTied)
            {
                //tying
                var spiderNet = (GameObject)Instantiate(Resources.Load("Obstacles/spiderNet"));
                // The net sits on the circle, keeps a reference to it, and is registered in
                // ObjectsToRemoveOnLevelEnd because it is not in InstantiatedCirclesList.
                spiderNet.transform.position = resourceCircle.transform.position;
                spiderNet.GetComponent<SpiderNet>().CircleGameObject = resourceCircle;

                BaseLevelController.Instance().ObjectsToRemoveOnLevelEnd.Add(spiderNet);
                resourceCircle.GetComponent<CircleScript>().IsTied = true;
            }
        }
    }

    /// <summary>
    /// Places one growing weed at the field center without checking slots; being listed, it still
    /// blocks later slot scans.
    /// </summary>
    protected void AddGrowingWeed()
    {
        var growingWeed = (GameObject)Instantiate(Resources.Load("Circles/GrowingWeed"));
        InstantiatedCirclesList.Add(growingWeed);
        growingWeed.transform.position = LevelSceneHelper.GetCenter();
        growingWeed.transform.SetParent(LevelScene.transform);
    }

    /// <summary>
    /// Places count growing moving weeds in grown-size free slots.
    /// </summary>
    protected void AddGrowingMoovingCircle(int count)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = GetFreePositionsListForSize(3);

        for (int i = 0; i < count; i++)
        {

            var gmWeed = (GameObject)Instantiate(Resources.Load("Obstacles/GrowingMoovingWeed"));
            InstantiatedCirclesList.Add(gmWeed);

            gmWeed.transform.position = GetRandomPosition();
            gmWeed.transform.SetParent(LevelScene.transform);
        }
    }

    /// <summary>
    /// Static omnoms go to random X on sector rows and skip the slot scan; moving ones use free
    /// slots of the given size.
    /// </summary>
    protected void AddOmnom(int count, int size = 3, bool isStatic = true)
    {
        var maxCircleRadius = LevelSceneHelper.GetMaxCircleRadius();
        if (!isStatic)
        {
            _freePositionsList = new List<Vector3>();
            _freePositionsList = GetFreePositionsListForSize(size);
        }

        List<float> SectorsList = new List<float>()
        {
            LevelSceneHelper.GetRandomSector5Y(maxCircleRadius),
            LevelSceneHelper.GetRandomSector6Y(maxCircleRadius),

        };
        // Up to two omnoms use sectors 5 and 6, more use sectors 1 to 4. Each static omnom takes a
        // random remaining row that is then removed, so no two share a row; with four rows a fifth
        // finds the list empty and Random.Range(0, 0) gives index 0, which throws.
        if (count > 2)
        {
            SectorsList = new List<float>()
            {
                LevelSceneHelper.GetRandomSector1Y(maxCircleRadius),
                LevelSceneHelper.GetRandomSector2Y(maxCircleRadius),
                LevelSceneHelper.GetRandomSector3Y(maxCircleRadius),
                LevelSceneHelper.GetRandomSector4Y(maxCircleRadius),
            };
        }

        for (int i = 0; i < count; i++)
        {
            var omnom = (GameObject)Instantiate(Resources.Load("Obstacles/omnom"));
            InstantiatedCirclesList.Add(omnom);

            if (isStatic)
            {
                var rndIndex = Random.Range(0, SectorsList.Count);
                omnom.transform.position = new Vector3(LevelSceneHelper.GetRandomX(maxCircleRadius), SectorsList[rndIndex]);
                SectorsList.RemoveAt(rndIndex);
            }
            else
            {
                omnom.transform.position = GetRandomPosition();
            }
            omnom.transform.SetParent(LevelScene.transform);
        }
    }

    /// <summary>
    /// Like addCircles but for weeds: speed bounds come from the arguments instead of the level
    /// magnitudes, and size picks both the slot size and the sprite.
    /// </summary>
    protected void AddWeeds(int count, int size, float maxSpeed, float minSpeed, string mooveScriptType = "", bool isClonable = false, bool isDisappearing = false, bool isRemovable = false)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = GetFreePositionsListForSize(size);

        for (int i = 0; i < count; i++)
        {
            var resourceCircle = (GameObject)Instantiate(Resources.Load("Circles/WeedCircle"));
            resourceCircle.transform.SetParent(LevelScene.transform);
            switch (mooveScriptType)
            {
                case ACCEL_RETUR_MOVE_SCRIPT:
                    resourceCircle.AddComponent<AccelReturnMovementScript>();
                    break;
                case ACCEL_STOP_MOVE_SCRIPT:
                    resourceCircle.AddComponent<AccelStopMoveScript>();
                    break;
                case CHANGE_DIRECTION_MOVE_SCRIPT:
                    resourceCircle.AddComponent<ChangeDirectionMooveScript>();
                    break;
                case DIAGONAL_MOVE_SCRIPT:
                    resourceCircle.AddComponent<DiagonalMooveScript>();
                    break;
                case HORIZONTAL_MOVE_SCRIPT:
                    resourceCircle.AddComponent<HorizontalMooveScript>();
                    break;
                case VERTICAL_MOVE_SCRIPT:
                    resourceCircle.AddComponent<VerticalMoveScript>();
                    break;
                default:
                    resourceCircle.AddComponent<CircleMoveScript>();
                    break;
            }

            CircleMoveScript moveScript = resourceCircle.GetComponent<CircleMoveScript>();
            // Starting speed is random between minSpeed and maxSpeed, which also become the move
            // script's bounds.
            moveScript.Speed = Random.Range(minSpeed, maxSpeed);
            moveScript.MaxMagnitude = maxSpeed;
            moveScript.MinMagnitude = minSpeed;

            resourceCircle.transform.position = GetRandomPosition();

            resourceCircle.GetComponent<CircleScript>().IsRemovable = isRemovable;
            resourceCircle.GetComponent<CircleScript>().IsClonable = isClonable;
            resourceCircle.GetComponent<CircleScript>().IsDisappearing = isDisappearing;
            // The disappearing timer starts only for disappearing weeds.
            if (isDisappearing)
            {
                resourceCircle.GetComponent<CircleScript>().SetDisappearingTimer();
            }
            resourceCircle.GetComponent<CircleScript>().SetNewSprite(size);
            // Size-4 weeds get a very small mass.
            if (size == 4)
            {
                resourceCircle.GetComponent<Rigidbody2D>().mass = 0.0003f;
            }

            InstantiatedCirclesList.Add(resourceCircle);
        }
    }

    /// <summary>
    /// Places count static weeds of the given size in free slots; they get no move script.
    /// </summary>
    protected void AddStaticWeeds(int count, int size)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = GetFreePositionsListForSize(size);

        for (int i = 0; i < count; i++)
        {
            var resourceCircle = (GameObject)Instantiate(Resources.Load("Circles/StaticWeed"));
            resourceCircle.transform.parent = LevelScene.transform;
            resourceCircle.transform.position = GetRandomPosition();
            resourceCircle.GetComponent<CircleScript>().SetNewSprite(size);

            InstantiatedCirclesList.Add(resourceCircle);
        }
    }

    /// <summary>
    /// Maps a size to its test prefab: 0 minimum, 1 default, 3 grown, 4 huge; any other size, such
    /// as 2, falls back to grown.
    /// </summary>
    List<Vector3> GetFreePositionsListForSize(int size)
    {
        var sizeUrl = GrownTestCircle;
        switch (size)
        {
            case 0:
                sizeUrl = MinimumTestCircle;
                break;
            case 1:
                sizeUrl = DefaultTestCircle;
                break;
            case 3:
                sizeUrl = GrownTestCircle;
                break;
            case 4:
                sizeUrl = HugeTestCircle;
                break;
        }
        return FindFreePositions(sizeUrl);
    }

    /// <summary>
    /// Places _staticCirclesCount circles in grown-size slots. While HasBigRadiusResources is true
    /// a circle takes a big type, MaxScore 15 and mass 999 so collisions barely move it; otherwise
    /// it draws a random static type and small types cap MaxScore at 3.
    /// </summary>
    protected void AddStaticCircles()
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = FindFreePositions(GrownTestCircle);

        for (int i = 0; i < _staticCirclesCount; i++)
        {
            var resourceCircle = (GameObject)Instantiate(Resources.Load("Circles/StaticCircle"));
            resourceCircle.transform.SetParent(LevelScene.transform);
            resourceCircle.transform.position = GetRandomPosition();
            if (HasBigRadiusResources())
            {                
                resourceCircle.GetComponent<CircleScript>().ResourceType = GetBigRecourceType();
                resourceCircle.GetComponent<CircleScript>().MaxScore = 15;
                resourceCircle.GetComponent<Rigidbody2D>().mass = 999;
            }
            else
            {
                var type = GetRandomStaticRecourceType();
                resourceCircle.GetComponent<CircleScript>().ResourceType = type;
                if (SaveLoadController.IsSmallRecource(type))
                {
                    resourceCircle.GetComponent<CircleScript>().MaxScore = 3;
                }
            }
            
            InstantiatedCirclesList.Add(resourceCircle);
            _circlesToGrow.Add(resourceCircle);
        }
    }

    /// <summary>
    /// Draws a static type without replacement; an empty pool gives an empty string.
    /// </summary>
    string GetRandomStaticRecourceType()
    {
        if (_staticCirlceTypesList.Count == 0)
        {
            return string.Empty;
        }
        var typeIndex = Random.Range(0, _staticCirlceTypesList.Count);
        var type = _staticCirlceTypesList[typeIndex];
        _staticCirlceTypesList.RemoveAt(typeIndex);
        return type;
    }

    /// <summary>
    /// Obstacles skip the slot scan: each gets a random scale from 0.7 to 2 and random X on one of
    /// four sector rows, removed once used, so at most four fit. They are listed, so slot scans run
    /// after this avoid them.
    /// </summary>
    protected void AddObstacles()
    {
        var maxCircleRadius = LevelSceneHelper.GetMaxCircleRadius();

        var SectorsList = new List<float>()
        {
            LevelSceneHelper.GetRandomSector1Y(maxCircleRadius),
            LevelSceneHelper.GetRandomSector2Y(maxCircleRadius),
            LevelSceneHelper.GetRandomSector3Y(maxCircleRadius),
            LevelSceneHelper.GetRandomSector4Y(maxCircleRadius),
        };

        for (int i = 0; i < _obstaclesCount; i++)
        {
            var obstacleCircle = (GameObject)Instantiate(Resources.Load("Circles/Obstacle"));
            obstacleCircle.transform.SetParent(LevelScene.transform);
            var scale = Random.Range(0.7f, 2f);
            obstacleCircle.transform.localScale = new Vector3(scale, scale, 1);
            var rndIndex = Random.Range(0, SectorsList.Count);
            obstacleCircle.transform.position = new Vector3(LevelSceneHelper.GetRandomX(maxCircleRadius), SectorsList[rndIndex]);

            SectorsList.RemoveAt(rndIndex);
            InstantiatedCirclesList.Add(obstacleCircle);
        }
    }

    /// <summary>
    /// Coins use default-size slots, the base move script and the level's speed bounds.
    /// </summary>
    protected void AddCoins(int coinsCount)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = FindFreePositions(DefaultTestCircle);
        for (int i = 0; i < coinsCount; i++)
        {
            var coin = (GameObject)Instantiate(Resources.Load("Circles/CoinCircle"));
            coin.transform.SetParent(LevelScene.transform);
            coin.AddComponent<CircleMoveScript>();
            CircleMoveScript moveScript = coin.GetComponent<CircleMoveScript>();
            moveScript.Speed = Random.Range(CircleStartSpeed.MinMagnitude, CircleStartSpeed.MaxMagnitude);
            moveScript.MaxMagnitude = CircleMagnitude.MaxMagnitude;
            moveScript.MinMagnitude = CircleMagnitude.MinMagnitude;

            coin.transform.position = GetRandomPosition();
            InstantiatedCirclesList.Add(coin);
        }
    }

    /// <summary>
    /// Loads the bonus prefab named resourceType from Bonuses/TapBonus/ and sets it up like a coin.
    /// </summary>
    protected void AddBonus(int bonusCount, string resourceType)
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = FindFreePositions(DefaultTestCircle);
        for (int i = 0; i < bonusCount; i++)
        {
            var resourseBonus = (GameObject)Instantiate(Resources.Load("Bonuses/TapBonus/" + resourceType));
            resourseBonus.transform.SetParent(LevelScene.transform);
            resourseBonus.AddComponent<CircleMoveScript>();
            CircleMoveScript moveScript = resourseBonus.GetComponent<CircleMoveScript>();
            moveScript.Speed = Random.Range(CircleStartSpeed.MinMagnitude, CircleStartSpeed.MaxMagnitude);
            moveScript.MaxMagnitude = CircleMagnitude.MaxMagnitude;
            moveScript.MinMagnitude = CircleMagnitude.MinMagnitude;

            resourseBonus.transform.position = GetRandomPosition();
            InstantiatedCirclesList.Add(resourseBonus);
        }
    }

    /// <summary>
    /// Spawns a single bux circle set up like a coin.
    /// </summary>
    protected void AddBux()
    {
        _freePositionsList = new List<Vector3>();
        _freePositionsList = FindFreePositions(DefaultTestCircle);

        var buxCircle = (GameObject)Instantiate(Resources.Load("Circles/BuxCircle"));
        buxCircle.transform.SetParent(LevelScene.transform);
        buxCircle.AddComponent<CircleMoveScript>();
        CircleMoveScript moveScript = buxCircle.GetComponent<CircleMoveScript>();
        moveScript.Speed = Random.Range(CircleStartSpeed.MinMagnitude, CircleStartSpeed.MaxMagnitude);
        moveScript.MaxMagnitude = CircleMagnitude.MaxMagnitude;
        moveScript.MinMagnitude = CircleMagnitude.MinMagnitude;

        buxCircle.transform.position = GetRandomPosition();
        InstantiatedCirclesList.Add(buxCircle);
    }

    /// <summary>
    /// Only instantiates the prefab; it is not parented, placed or listed.
    /// </summary>
    protected void AddCoinBonus(int value)
    {
        var coinBonus = (GameObject)Instantiate(Resources.Load("Bonuses/TapBonus/CoinBonus"));
    }

    protected void AddTimeLapseBonus()
    {
        var timeLapseBonus = (GameObject)Instantiate(Resources.Load("Bonuses/TapBonus/TimeLapseBonus"));
    }

    /// <summary>
    /// Removes and returns a random slot so no two objects get the same one. An empty list gives
    /// Random.Range(0, 0) = 0 and the index throws, so the list needs at least as many slots as
    /// objects placed.
    /// </summary>
    Vector3 GetRandomPosition()
    {
        var positionIndex = Random.Range(0, _freePositionsList.Count);
        var position = _freePositionsList[positionIndex];
        _freePositionsList.RemoveAt(positionIndex);
        return position;
    }

    /// <summary>
    /// Draws a moving-circle type without replacement; an empty pool gives an empty string.
    /// </summary>
    string GetRandomDefaultRecourceType()
    {
        if (_defaultCirlceTypesList.Count == 0)
        {
            return string.Empty;
        }
        var typeIndex = Random.Range(0, _defaultCirlceTypesList.Count);
        var type = _defaultCirlceTypesList[typeIndex];
        _defaultCirlceTypesList.RemoveAt(typeIndex);
        return type;
    }

    /// <summary>
    /// Measures the test prefab's sprite radius, then walks a grid stepping by one diameter from
    /// the top-left corner inset by one radius. For a field from x = -5 to 5 with radius 1, the
    /// columns are at -4, -2, 0 and 2, since 4 &lt; 4 fails.
    /// </summary>
    List<Vector3> FindFreePositions(string circleTye)
    {
        var positions = new List<Vector3>();
        var testObject = (GameObject)Instantiate(Resources.Load(TestCirclesUrl + circleTye));
        var testCircleBounds = testObject.GetComponent<SpriteRenderer>().bounds;
        float radius = testCircleBounds.size.x / 2;

        var leftTopX = LevelSceneHelper.GetLeftTopX() + radius;
        var leftTopY = LevelSceneHelper.GetLeftTopY() - radius;

        var rigthBottomX = LevelSceneHelper.RightBottomX() - radius;
        var rigthBottomY = LevelSceneHelper.RightBottomY() + radius;

        // Strict comparisons keep every slot inside the inset bounds; Y decreases because the scan
        // runs top to bottom.
        for (float x = leftTopX; x < rigthBottomX; x += radius * 2)
        {
            for (float y = leftTopY; y > rigthBottomY; y -= radius * 2)
            {
                var position = new Vector3(x, y);
                testObject.transform.position = position;
                testCircleBounds = testObject.GetComponent<SpriteRenderer>().bounds;
                // Slots overlapping any listed object are dropped, so the result depends on what
                // was spawned before this call.
                if (!IntersectsWithOther(testCircleBounds))
                {
                    positions.Add(position);
                }
            }
        }

        // The test object was never listed, so it blocks no slot even before its deferred
        // destruction.
        Destroy(testObject);

        return positions;
    }

    /// <summary>
    /// Compares axis-aligned bounding boxes with each listed object's "ResourceSprite" child, so
    /// two circles can be rejected when only their box corners overlap.
    /// </summary>
    bool IntersectsWithOther(Bounds bounds)
    {
        for (int i = 0; i < InstantiatedCirclesList.Count; i++)
        {
            var rendererComp = InstantiatedCirclesList[i].transform.FindChild("ResourceSprite").GetComponent<SpriteRenderer>();
            if (rendererComp && bounds.Intersects(rendererComp.bounds))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pauses every live object with a CircleMoveScript; destroyed entries fail the Unity bool
    /// check and are skipped.
    /// </summary>
    void PauseAllMovingCircles()
    {
        foreach (var circle in InstantiatedCirclesList)
        {
            if (circle && circle.GetComponent<CircleMoveScript>())
            {
                circle.GetComponent<CircleMoveScript>().Pause = true;
            }
        }
    }

    /// <summary>
    /// Registered only for CircleEvent, so the direct cast holds. A win adds 2 to the saved
    /// resource when the field has the double-resource flag, else 1; winning one type twice with
    /// the flag gives _wonResources[type] = 4. Every event, resource or not, ends with a win check.
    /// </summary>
    void onCircleGrown(IEvent e)
    {
        CircleEvent circleEvent = (CircleEvent)e;
        if (circleEvent.isResource)
        {
            if (circleEvent.isLost)
            {
                _hasLostCircles = true;
                LevelUiBar.GetComponent<LevelUIBar>().SetResourceLost(circleEvent.Type);
            }
            else
            {
                CirclesReady++;
                LevelUiBar.GetComponent<LevelUIBar>().SetResourceAsWin(circleEvent.Type);

                int countOfResourcesToAdd = 1;
                if (SaveLoadController.isFieldDoubleResourse(Id))
                {
                    countOfResourcesToAdd = 2;
                }
                SaveLoadController.IncreaseResource(circleEvent.Type, countOfResourcesToAdd);
                SaveLoadController.ResourcesToDrop.Add(circleEvent.Type);

                if (!_wonResources.ContainsKey(circleEvent.Type))
                {
                    _wonResources.Add(circleEvent.Type, countOfResourcesToAdd);
                }
                else
                {
                    _wonResources[circleEvent.Type] += countOfResourcesToAdd;
                }
            }
        }

        CheckIfWin();
    }

    /// <summary>
    /// The level is won once no listed circle can still grow; moving circles pause before the popup
    /// is queued.
    /// </summary>
    private void CheckIfWin()
    {
        if (!hasCirclesToGrow())
        {
            PauseAllMovingCircles();
            ShowEndPopup(true, _wonResources);
        }
    }

    /// <summary>
    /// Clonable circles get isDestroying set before Destroy. The count fields reset to zero so the
    /// next level starts from the counts its code sets, and both lists are emptied after the loops.
    /// </summary>
    public void DestroyAllCircles()
    {
        foreach (GameObject circle in InstantiatedCirclesList)
        {
            if (circle.gameObject != null)
            {
                CircleScript circleScript = circle.GetComponent<CircleScript>();
                if (circleScript && circleScript.IsClonable)
                {
                    circleScript.isDestroying = true;
                }
                Destroy(circle);
            }
        }

        foreach (GameObject objectToRemove in ObjectsToRemoveOnLevelEnd)
        {
            if (objectToRemove.gameObject != null)
            {
                Destroy(objectToRemove);
            }
        }
        ObjectsToRemoveOnLevelEnd.Clear();

        _firstCirclesCount = _secondCirclesCount = _thirdCirclesCount = _firstStaticCirclesCount = _secondStaticCirclesCount = _thirdStaticCirclesCount = 0;
        _staticCirclesCount = 0;
        _weedsCount = 0;

        InstantiatedCirclesList.Clear();

        _circlesToGrow.Clear();
        DuplicatedRemovableWeedsCount = 0;
    }

    /// <summary>
    /// Any live listed object with a CircleScript that is neither max size nor lost keeps the level
    /// going, weeds included, not only those in _circlesToGrow.
    /// </summary>
    bool hasCirclesToGrow()
    {
        foreach (var circle in InstantiatedCirclesList)
        {
            if (circle)
            {
                var circleScript = circle.GetComponent<CircleScript>();
                if (circleScript && !circleScript.IsMaxSize && !circleScript.IsLost)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only clears the field; it spawns nothing.
    /// </summary>
    protected void RestartLevel()
    {
        DestroyAllCircles();
    }

    /// <summary>
    /// Returns the first big-radius type in pool order and removes it; changing the list inside the
    /// foreach is harmless because the method returns at once.
    /// </summary>
    string GetBigRecourceType()
    {
        if (_staticCirlceTypesList.Count == 0)
        {
            return string.Empty;
        }

        foreach (var type in _staticCirlceTypesList)
        {
            if (SaveLoadController.BigRadiusResources.Contains(type))
            {
                _staticCirlceTypesList.RemoveAt(_staticCirlceTypesList.IndexOf(type));
                return type;
            }
        }
        return string.Empty;
    }

    bool HasBigRadiusResources()
    {
        return GeneralUtils.ContainsSequence(_staticCirlceTypesList, SaveLoadController.BigRadiusResources);
    }

    /// <summary>
    /// Called by name through Invoke in ShowEndPopup, so renaming it breaks the delayed popup
    /// without a compile error.
    /// </summary>
    private void PublishPopupEvent()
    {
        if (PopUpEvent != null)
        {
            EventsBus.Publish(PopUpEvent);
        }
    }

    /// <summary>
    /// Win events carry Flawless when no circle was lost; losses pass null resources. The event is
    /// published 0.7 seconds later, and disabling the return button also blocks the Escape path in
    /// Update.
    /// </summary>
    void ShowEndPopup(bool winPopup, Dictionary<string, int> wonResources)
    {
        PopUpEvent = new ShowPopupEvent();
        LevelEnded = true;
        if (winPopup)
        {
            PopUpEvent.Win = true;
            PopUpEvent.Flawless = !_hasLostCircles;
        }
        else
        {
            PopUpEvent.Lost = true;
        }
        PopUpEvent.WonResources = wonResources;
        PopUpEvent.LevelId = Id;
        PopUpEvent.RecourcesCount = SaveLoadController.GetFieldProgressLevel(Id);

        Invoke("PublishPopupEvent", 0.7f);
        ReturnFromLevelButton.interactable = false;
    }

    /// <summary>
    /// Other event types are ignored. The three flags are checked separately, so one event can
    /// trigger more than one action.
    /// </summary>
    private void onLevelEvent(IEvent e)
    {
        LevelEvent levelEvent = e as LevelEvent;
        if (levelEvent == null)
        {
            return;
        }

        if (levelEvent.LevelLost)
        {
            PauseAllMovingCircles();
            ShowEndPopup(false, null);
        }

        if (levelEvent.Exit)
        {
            exit();
        }
        if (levelEvent.Replay)
        {
            RestartLevel();
        }
    }

    /// <summary>
    /// Re-activates the stored object, clears this field's double-resource flag, clears the field,
    /// then hands control back to the home scene.
    /// </summary>
    void exit()
    {
        if (fields != null)
        {
            fields.SetActive(true);
        }

        SaveLoadController.SetFieldDoubleResourse(Id,false);
        DestroyAllCircles();
        HomeSceneController.Instance().ReturnFromLevelScene();
    }

    void OnDestroy()
    {
    }
}
