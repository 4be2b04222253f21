/*
 * Runs the home scene. On Awake it builds sprite lookups, orders the tagged field objects by the
 * number after the first five characters of their names, subscribes to bus events and restores
 * saved state through PrepareScene. A click on a field, the mill, a lemonade button or a slice
 * button checks for a remaining life and spends one. It then locks the scene through SetSceneLock
 * and swaps the home cameras and canvas for those of a level; the matching Return method reverses
 * the swap and releases the lock. Pausing or losing focus runs DisableApp, which clears the
 * prepared flag and writes state through SaveLoadController, so resuming runs PrepareScene again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class HomeSceneController : MonoBehaviour {
    /// <summary>
    /// Upper bound checked by AddNewTruck; TrucksList needs at least this many entries before every
    /// truck can be opened.
    /// </summary>
    public const int MaxTrucksCount = 5;
    const int StoveCount = 1;

    [Header("Cameras")]
    public tk2dCamera Camera;
    public tk2dCamera GuiCamera;

    [Header("Collectables")]
    public GameObject CollectedValueTextField;
    public GameObject DropResource;

    [Header("Trucks")]
    public Button TruckAddButton;
    public List<GameObject> TrucksList;
    public GameObject TurcksPanel;

    public GameObject UILayerCanvas;

    public GameObject FairController;
    public GameObject StartFairPopup;

    public NotEnoughResourcesPopup NotEnoughResourcesPopup;
    public NotEnoughLemonadesPopup NotEnoughLemonadesPopup;
    public NotEnoughSlicesPopup NotEnoughSlicesPopup;

    public MenControllerScript MenControllerScript;
    public EnergyBar EnergyBarGameObject;
    public FairButton FairButtonGameObject;
    public UIPannel TopUIPanel;
    public ToMarketkBtn ReturnToMarketBtn;
    public GrassUtil GrassUtil;

    [Header("Fields,Stove,mill")]
    List<GameObject> FieldList;
    public GameObject Mill;
    public GameObject Stove;

    [Header("Fair Buildings")]
    public List<FairBuilding> BuildingList = new List<FairBuilding>();

    [Header("Others")]
    public bool Save = true;

    [Header("Windows To Close")]
    public ResourcesPanel ResourcesPanel;
    public ManOrderList ManOrderList;

    //==============================PIES LEVEL
    [Header("Level Stuff")]
    public LevelController LevelController;
    public GameObject LevelCamereGameObject;
    public CanvasGroup HomescenCanvasGroup;
    public CanvasGroup LevelCanvasGroup;

    [Header("Rating")]
    public Text PiesSoldCountTextField;

    int _coinsFromPiesToSave = 0;

    /// <summary>
    /// Stops PrepareScene from running twice in a row; only DisableApp clears it.
    /// </summary>
    bool _isScenePrapared = false;
    public SaleController SaleControllerInstance;
    public AchievementsButton AchieveButton;
    public Text BakeryName;
    /// <summary>
    /// Set by the authentication callback in Start; it is static, so it outlives this component.
    /// </summary>
    public static bool IsUserLoggedIn = false;

    /// <summary>
    /// Copied into PieSpritesDictionary in Awake; a repeated pieId makes Dictionary.Add throw
    /// there, and the lemonade and slice arrays below behave the same way.
    /// </summary>
    public PieSprites[] PieSpritesArray;


    public Dictionary<string, Sprite> PieSpritesDictionary = new Dictionary<string, Sprite>();

    [Serializable]
    public struct PieSprites
    {
        public string pieId;
        public Sprite pieSprite;
    }

    public LemonadeSprites[] LemonadeSpritesArray;

    public Dictionary<string, Sprite> LemondesSpritesDictionary = new Dictionary<string, Sprite>();

    [Serializable]
    public struct LemonadeSprites
    {
        public string lemonadeId;
        public Sprite lemonadeSprite;
    }

    public SlicesSprites[] SlicesSpritesArray;

    public Dictionary<string, Sprite> SlicesSpritesDictionary = new Dictionary<string, Sprite>();

    [Serializable]
    public struct SlicesSprites
    {
        public string sliceID;
        public Sprite sliceSprite;
    }

    //================================LEMONADE LEVEL
    [Header("Lemonade Level")]
    public GameObject SecondLevelCamera;
    public LemonadeLevelController LemonadeLevelController;
    public CanvasGroup SecondLevelCanvas;

    [Header("Slices Level")]
    public SlicesLevelController SlicesLevelCntrl;

    public GameObject Counter;

    public GameObject LeaderBoardButton;

    private static HomeSceneController _instance;

    /// <summary>
    /// Together with _sceneLocker it records whether the scene is locked and which object took the
    /// lock.
    /// </summary>
    bool _scenLocked;
    GameObject _sceneLocker;

    public bool IsScenLocked
    {
        get { return _scenLocked; }
    }

    /// <summary>
    /// Only the object that holds the lock can change it. If A locks, a call from B is ignored
    /// until A unlocks, and unlocking clears the owner. With no owner, any caller takes the lock or
    /// releases it. Each accepted call publishes SceneLockedEvent and turns camera scrolling off
    /// while the scene is locked.
    /// </summary>
    public void SetSceneLock(GameObject locker, bool value)
    {
        if (_sceneLocker && locker != _sceneLocker)
            return;
        if (!_sceneLocker)
            _sceneLocker = locker;
        if (value)
        {
            _scenLocked = true;
        }
        else
        {
            _scenLocked = false;
            _sceneLocker = null;
        }
        EventsBus.Publish(new SceneLockedEvent(_scenLocked));
        Camera.GetComponent<Scroller>().CanScroll = !_scenLocked;
    }

    /// <summary>
    /// Looks the controller up in the scene on first use and caches it; it returns null if none
    /// exists.
    /// </summary>
    public static HomeSceneController Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType<HomeSceneController>();
        }
        return _instance;
    }

    /// <summary>
    /// The sprite dictionaries are filled before PrepareScene runs, and the bus listeners are
    /// registered before it, so events published during restoration reach this controller.
    /// </summary>
    void Awake()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();

        var fieldsParent = GameObject.FindGameObjectWithTag("FieldsGameObject");

        PieSpritesDictionary.Clear();

        foreach (var pieSprite in PieSpritesArray)
        {
            PieSpritesDictionary.Add(pieSprite.pieId, pieSprite.pieSprite);
        }

        LemondesSpritesDictionary.Clear();

        foreach (var lemonsSprite in LemonadeSpritesArray)
        {
            LemondesSpritesDictionary.Add(lemonsSprite.lemonadeId, lemonsSprite.lemonadeSprite);
        }

        SlicesSpritesDictionary.Clear();

        foreach (var fruitSprite in SlicesSpritesArray)
        {
            SlicesSpritesDictionary.Add(fruitSprite.sliceID, fruitSprite.sliceSprite);
        }

        if (fieldsParent != null)
        {
            // Only y is forced to a fixed value; x stays where it was placed.
            fieldsParent.transform.position = new Vector2(fieldsParent.transform.position.x, 8.03f);
        }

        FieldList = new List<GameObject>(GameObject.FindGameObjectsWithTag("field"));
        // Sorts by number, so a name like "field10" comes after "field9" and not after "field1".
        // int.Parse throws if any tagged object's name has no integer after its fifth character.
        FieldList = FieldList.OrderBy(field => int.Parse(field.gameObject.name.Substring(5))).ToList<GameObject>();

        EventsBus.AddEventListener(typeof (FieldEvent), OnFieldEvent);
        EventsBus.AddEventListener(typeof (PiesUpdateEvent), OnPiesSoldCountUpdated);
        EventsBus.AddEventListener(typeof (TutorialStepUpdated), OnTutorialStepUpdated);

        GrassUtil.Set();

        SoundManager.PlayMusic("main");
        PrepareScene();
    }

    void Start()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();

        // Sign-in is tried only from tutorial step 13 on, and it is skipped once a failed attempt
        // has been recorded through SetLoginDenied.
        if (TutorialController.GetTutorialStep()>=13)
        {
            if (!SaveLoadController.IsLoginDenied())
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        IsUserLoggedIn = true;
                        AchieveButton.SetLoggedInSprite();
                    }
                    else
                    {
                        SaveLoadController.SetLoginDenied();
                    }
                });
            }
            // The flag is read right after Authenticate is called, not inside its callback, so it
            // shows the state from before this attempt completes.
            if (IsUserLoggedIn)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool success) =>
                {
                    //nothing
                });
            }
        }
    }

    //=========================== Tutorial Steps Listeners

    public void OnTutorialStepUpdated(IEvent e)
    {
        var stepEvent = (TutorialStepUpdated)e;
        // Step 3 shows the truck panel, step 9 opens the bakery-name popup and step 13 shows the
        // first building slot as ready to build.
        if (stepEvent.StepID == 3)
        {
            TurcksPanel.SetActive(true);
        }
        else
        if (stepEvent.StepID == 9)
        {
            EnterBakeryNamePopup.Instance().Show();
        }
        else
        if (stepEvent.StepID == 13)
        {
            BuildingList[0].SetUnbuildImage();
        }
    }

    //===========================
    static int SortByName(GameObject o1, GameObject o2)
    {
        return o1.name.CompareTo(o2.name);
    }

    /// <summary>
    /// Restores everything from saved data and runs once per prepared cycle, because the flag is
    /// set here and cleared only by DisableApp. Resources are loaded first, then the scroller is
    /// activated, then each subsystem resumes its own state.
    /// </summary>
    void PrepareScene()
    {
        if (_isScenePrapared)
        {
            return;
        }

        ReturnToMarketBtn.Init();

        SaveLoadController.LoadResources();

        Camera.GetComponent<Scroller>().Activate();

        _isScenePrapared = true;

        MenControllerScript.PrepareAfterRestoration();
        FairController.GetComponent<FairController>().PrepareFairAfterRestoration();

        EnergyBarGameObject.ActivateTimers();
        FairButtonGameObject.ActivateTimers();

        foreach (var building in BuildingList)
        {
            building.SetUnbuildImage();
        }

        // Buildings below the highest opened id are switched to built and resumed; every other
        // building keeps the unbuilt look set just above.
        for (int i = 0; i < BakeryRatingController.Instance().GetMaxOpenedBuildingId(); i++)
        {
            BuildingList[i].SetBuildImage();
            BuildingList[i].ResumeOnAppStarted();
        }

        SaleControllerInstance.ActivateTimers();

        // Field numbers start at 1, so field i sits at FieldList[i - 1]; FieldList needs at least
        // MaxFields entries.
        for (int i = 1; i <= SaveLoadController.MaxFields; i++)
        {
            FieldList[i - 1].GetComponent<FieldScript>().OnSceneActivate();
        }
        Stove.GetComponent<StoveScript>().Activate();

        // Every truck is hidden first, so that only the opened count is shown again below.
        foreach (var truck in TrucksList)
        {
            if (truck.activeSelf)
            {
                truck.SetActive(false);
            }
        }

        // Init Trucks After Dissappear
        for (int i = 0; i < SaveLoadController.GetOpenedTrucksCount(); i++)
        {
            if (!TrucksList[i].activeSelf)
            {
                TrucksList[i].SetActive(true);
            }

            TrucksList[i].GetComponent<TruckScript>().Activate();

            // Each pass moves the add button 3 units to the right of the truck just shown, so it
            // ends up beside the last opened truck; with no opened trucks it stays where it is.
            TruckAddButton.transform.position = new Vector3(TrucksList[i].transform.position.x + 3f,
                                                            TruckAddButton.transform.position.y,
                                                            TruckAddButton.transform.position.z);
        }

        SetBakeryName();

        Camera.GetComponent<Scroller>().SetLastPosition(SaveLoadController.GetLastCameraPosition());
        SetMaxScrollPosition();

        OnPiesSoldCountUpdated();

        // At tutorial step 0, while the home canvas still accepts input, level -1 starts at once,
        // without a scene lock or a life spent.
        if (HomescenCanvasGroup.interactable && TutorialController.GetTutorialStep() == 0)
        {
            StartLevel(-1);
        }

        if (TutorialController.GetTutorialStep() < 3)
        {
            TurcksPanel.SetActive(false);
        }
    }

    public void SetBakeryName()
    {
        BakeryName.text = SaveLoadController.GetBakeryName();
    }

    /// <summary>
    /// The event defaults to null so PrepareScene can call this directly; the event's contents are
    /// never read.
    /// </summary>
    void OnPiesSoldCountUpdated(IEvent e = null)
    {
        int soldPies = SaveLoadController.GetPiesSoldCount();

        PiesSoldCountTextField.text = soldPies + "\n hearts";
        // A count of 0 shows the welcome text instead of "0 hearts".
        if (soldPies == 0)
        {
            PiesSoldCountTextField.text = "Welcome!";
        }
    }

    public void SetBakerySignBoardText(string txt)
    {
        PiesSoldCountTextField.text = txt;
    }

    /// <summary>
    /// Spawns a floating "-2" near the stove, shifted by resGap along x and shown with the sprite
    /// under ResourcesWithStroke/ named by resKey; the wheat resource shows "-1" instead.
    /// </summary>
    public void SowResourcesSpendForBake(string resKey, float resGap)
    {
        GameObject resSpendEffectPref = Resources.Load<GameObject>("ResourcesAddEffect");
        GameObject resEffect = Instantiate(resSpendEffectPref, new Vector3(Stove.transform.position.x + resGap, Stove.transform.position.y, resSpendEffectPref.transform.position.z), Quaternion.identity);
        resEffect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
        resEffect.GetComponentInChildren<SpriteRenderer>().sprite = Resources.Load<Sprite>("ResourcesWithStroke/" + resKey);
        resEffect.GetComponentInChildren<Text>().color = Color.white;
        resEffect.GetComponentInChildren<Text>().fontSize = 96;
        resEffect.GetComponentInChildren<Text>().text = "-2";
        if (resKey == SaveLoadController.WheatResource)
            resEffect.GetComponentInChildren<Text>().text = "-1";
    }

    /// <summary>
    /// Drops appear at the mill when the last played field id is 0 and at the stove otherwise; the
    /// list is replaced with an empty one at the end so the same drops are not repeated.
    /// </summary>
    void DropResourcesFromField()
    {
        var dropPosition = new Vector3();

        if (SaveLoadController.LastPlayedFieldId == 0)
        {
            dropPosition = Mill.transform.position;
        }
        else
        {
            dropPosition = Stove.transform.position;
        }

        foreach (var resKey in SaveLoadController.ResourcesToDrop)
        {
            // Set on the prefab before Instantiate, so each copy starts with a delay of 1.
            this.DropResource.GetComponent<DropResource>().ColletctDelay = 1f;
            var droppedResource =
                Instantiate(this.DropResource,
                            new Vector3(dropPosition.x, dropPosition.y, this.DropResource.transform.position.z),
                            Quaternion.identity);

            droppedResource.GetComponent<DropResource>().NeedMoveToGuiLayer = false;
            droppedResource.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("LevelPopupIcons/" + resKey);
        }
        SaveLoadController.ResourcesToDrop = new List<string>();
    }

    /// <summary>
    /// Collects every object tagged RewardCoin that has a CoinBase, adds up their values, and shows
    /// one "+ sum" text at the average position of the collected coins.
    /// </summary>
    public void CollectPiesCoins()
    {
        var piesCoins = GameObject.FindGameObjectsWithTag("RewardCoin");
        var collectedSum = 0;
        var collectedCount = 0;

        Vector3 totalSumPos = new Vector3();
        Vector3 averageCoinsPos = new Vector3();

        foreach (var coin in piesCoins)
        {
            if (coin.GetComponent<CoinBase>())
            {
                coin.GetComponent<CoinBase>().Collect();
                collectedSum += coin.GetComponent<CoinBase>().CoinValue;
                totalSumPos += coin.gameObject.transform.position;
                // Running average: coins at x = 2 and x = 4 give totals of 2 and then 6 over
                // counts 1 and 2, so the text appears at x = 3.
                averageCoinsPos = totalSumPos/++collectedCount;
            }
        }
        // No text appears when no CoinBase was found or when the values add up to 0.
        if (collectedSum > 0)
        {
            ShowAddCoinsTextEffect(averageCoinsPos, collectedSum);
        }
    }

    public void AddLife(int count)
    {
        EnergyBarGameObject.AddLife(count);
    }

    public void ReFillLifes()
    {
        EnergyBarGameObject.ReFill();
    }

    void ShowAddCoinsTextEffect(Vector3 coinsGroupCenter, int coinsValue)
    {
        var valueText =
            Instantiate(CollectedValueTextField,
                        new Vector3(coinsGroupCenter.x, coinsGroupCenter.y, CollectedValueTextField.transform.position.z),
                        Quaternion.identity);
        valueText.GetComponentInChildren<Text>().text = "+ " + coinsValue;
    }


    public bool IsCameraMoving()
    {
        return Camera.GetComponent<Scroller>().isMooving;
    }

    //Called when player click on field or updates it
    void OnFieldEvent(IEvent e)
    {
        // Only "clickType" events are handled; other types, such as the "updateType" that
        // ReturnFromLevelScene publishes, fall through. With no life left, the more-sun popup
        // opens instead.
        var fieldEvent = (FieldEvent)e;

        if (fieldEvent.Type == "clickType")
        {
            if (SaveLoadController.GetLifesCount() < 1)
            {
                MoreSunPopup.Instance().Show();
                return;
            }
            else
            {
                // Id 0 is the mill. OnMillClicked applies its own tutorial checks and spends the
                // life itself, so this branch returns before the spend below.
                if (fieldEvent.Id == 0)
                {
                    OnMillClicked();
                    return;
                }

                // Stored before the level starts, so that ReturnFromLevelScene knows where to drop
                // resources and which field to refresh.
                SaveLoadController.LastPlayedFieldId = fieldEvent.Id;

                EnergyBarGameObject.SpendLife();
                StartPlayFieldScene(fieldEvent.Id);
            }
        }
    }

    public void OnStartLemonadeLevelClicked(string lemonadeId)
    {
        if (SaveLoadController.GetLifesCount() < 1)
        {
            MoreSunPopup.Instance().Show();
            return;
        }

        // Locks before spending, the same order StartPlayFieldScene uses.
        Instance().SetSceneLock(gameObject, true);
        EnergyBarGameObject.SpendLife();
        StartLemonadeLevel(lemonadeId);
    }

    public void OnStartSlicesClicked(string fruitId)
    {
        if (SaveLoadController.GetLifesCount() < 1)
        {
            MoreSunPopup.Instance().Show();
            return;
        }

        Instance().SetSceneLock(gameObject, true);
        EnergyBarGameObject.SpendLife();
        StartSlicesLevel(fruitId);
    }

    /// <summary>
    /// Before tutorial step 2 the mill does nothing. At step 2 it locks the scene and starts level
    /// -2 without spending a life. After that it plays as field 0. It does not check lives itself.
    /// </summary>
    public void OnMillClicked()
    {
        if (TutorialController.GetTutorialStep() < 2)
            return;
        if (TutorialController.GetTutorialStep() == 2)
        {
            SetSceneLock(gameObject, true);
            StartLevel(-2);
            return;
        }

        SaveLoadController.LastPlayedFieldId = 0;
        EnergyBarGameObject.SpendLife();
        StartPlayFieldScene(0);
    }

    /// <summary>
    /// Opens truck number truckId (1-based) only while fewer than MaxTrucksCount are open and
    /// truckId is above the opened count. For example, with 2 opened, truckId 3 activates
    /// TrucksList[2], saves 3 and returns true, while truckId 2 returns false.
    /// </summary>
    public bool AddNewTruck(int truckId)
    {
        var trucksCount = SaveLoadController.GetOpenedTrucksCount();
        if (SaveLoadController.GetOpenedTrucksCount() >= MaxTrucksCount || trucksCount >= truckId)
        { 
            return false;
        }

        var truck = TrucksList[truckId - 1];

        if (!truck.activeSelf)
        {
            truck.SetActive(true);
        }

        truck.GetComponent<TruckScript>().Activate();

        SaveLoadController.SaveOpenedTrucksCount(trucksCount + 1);

        TruckAddButton.GetComponent<AddTruckButton>().UpdateState();

        TruckAddButton.transform.position = new Vector3(truck.transform.position.x + 3f,
                                                            TruckAddButton.transform.position.y,
                                                            TruckAddButton.transform.position.z);
        return true;
    }

    /// <summary>
    /// Opens building number buildingNumber while fewer than 4 are open and the number is above the
    /// opened count. For example, with 1 opened, number 2 saves 2, builds BuildingList[1] and shows
    /// BuildingList[2] as the next slot to build.
    /// </summary>
    public void AddNewBuilding(int buildingNumber)
    {
    
        var buildCount = SaveLoadController.GetOpenedBuildingsNumber();

        if (buildCount >= 4 || buildCount >= buildingNumber)
        {
            return;
        }

        SaveLoadController.SaveOpenedBuildingsNumber(buildingNumber);
        BuildingList[buildingNumber - 1].SetBuildImage();
        BuildingList[buildingNumber - 1].Reset();
        NewBuildingPopup.Instance().Show(buildingNumber);

        GameAnalytics.NewDesignEvent(AnalyticsEvents.BUILDING__OPENED + buildingNumber + ":" + SaveLoadController.GetOpenedREsourcesCount());

        // The next slot is shown only below number 4, so BuildingList needs at least 4 entries.
        if (buildingNumber < 4)
        {
            BuildingList[buildingNumber].SetUnbuildImage();
        }
    }

    void StartPlayFieldScene(int levelId)
    {
        Instance().SetSceneLock(gameObject, true);
        StartLevel(levelId);
    }

    /// <summary>
    /// Hides the home cameras and turns off input on the home canvas, then hands the level id to
    /// LevelController. Negative ids come from the tutorial paths in PrepareScene and
    /// OnMillClicked.
    /// </summary>
    void StartLevel(int levelId)
    {
        SoundManager.PlayMusic("level");

        HomescenCanvasGroup.interactable = false;
        HomescenCanvasGroup.blocksRaycasts = false;
        Camera.gameObject.SetActive(false);
        GuiCamera.gameObject.SetActive(false);
        LevelCanvasGroup.interactable = true;
        LevelCanvasGroup.blocksRaycasts = true;
        LevelCamereGameObject.SetActive(true);
        LevelController.gameObject.SetActive(true);
        LevelController.StartLevel(levelId);

        // When no lives remain at this point, sale 0 starts, plus one more sale at each rating
        // threshold; a rating of 27 starts sales 0, 1 and 2.
        if (SaveLoadController.GetLifesCount() == 0)
        {
            SaleControllerInstance.InitSale(0);
            if (SaveLoadController.GetBakeryRating() >= 17)
                SaleControllerInstance.InitSale(1);
            if (SaveLoadController.GetBakeryRating() >= 27)
                SaleControllerInstance.InitSale(2);
            if (SaveLoadController.GetBakeryRating() >= 37)
                SaleControllerInstance.InitSale(3);
        }
    }

    /// <summary>
    /// Lemonade and slice levels share SecondLevelCamera and SecondLevelCanvas. This method takes
    /// no lock itself; OnStartLemonadeLevelClicked takes it before calling.
    /// </summary>
    public void StartLemonadeLevel(string lemonadeId)
    {
        SoundManager.PlayMusic("level");

        HomescenCanvasGroup.interactable = false;
        HomescenCanvasGroup.blocksRaycasts = false;
        Camera.gameObject.SetActive(false);
        GuiCamera.gameObject.SetActive(false);
        SecondLevelCanvas.interactable = true;
        SecondLevelCanvas.blocksRaycasts = true;
        SecondLevelCamera.SetActive(true);
        LemonadeLevelController.gameObject.SetActive(true);
        LemonadeLevelController.StartLevel(lemonadeId);
    }

    /// <summary>
    /// Reverses StartLemonadeLevel and releases the lock this controller holds; SetSceneLock
    /// ignores the release if another object holds the lock.
    /// </summary>
    public void ReturnFromLemonadeLevel()
    {
        HomescenCanvasGroup.interactable = true;
        HomescenCanvasGroup.blocksRaycasts = true;
        Instance().SetSceneLock(gameObject, false);
        SecondLevelCamera.SetActive(false);
        LemonadeLevelController.gameObject.SetActive(false);
        SecondLevelCanvas.interactable = false;
        SecondLevelCanvas.blocksRaycasts = false;
        Camera.gameObject.SetActive(true);
        GuiCamera.gameObject.SetActive(true);

        SoundManager.PlayMusic("main");
    }

    public void StartSlicesLevel(string fruitId)
    {
        SoundManager.PlayMusic("level");

        HomescenCanvasGroup.interactable = false;
        HomescenCanvasGroup.blocksRaycasts = false;
        Camera.gameObject.SetActive(false);
        GuiCamera.gameObject.SetActive(false);
        SecondLevelCanvas.interactable = true;
        SecondLevelCanvas.blocksRaycasts = true;
        SecondLevelCamera.SetActive(true);
        SlicesLevelCntrl.gameObject.SetActive(true);
        SlicesLevelCntrl.StartLevel(fruitId);
    }

    public void ReturnFromSlicesLevel()
    {
        HomescenCanvasGroup.interactable = true;
        HomescenCanvasGroup.blocksRaycasts = true;
        Instance().SetSceneLock(gameObject, false);
        SecondLevelCamera.SetActive(false);
        SlicesLevelCntrl.gameObject.SetActive(false);
        SecondLevelCanvas.interactable = false;
        SecondLevelCanvas.blocksRaycasts = false;
        Camera.gameObject.SetActive(true);
        GuiCamera.gameObject.SetActive(true);

        SoundManager.PlayMusic("main");
    }

    /// <summary>
    /// Reverses StartLevel, drops any resources the level queued, then publishes an "updateType"
    /// FieldEvent for the last played field so it can refresh.
    /// </summary>
    public void ReturnFromLevelScene()
    {
        HomescenCanvasGroup.interactable = true;
        HomescenCanvasGroup.blocksRaycasts = true;
        Instance().SetSceneLock(gameObject, false);
        LevelCamereGameObject.SetActive(false);
        LevelController.gameObject.SetActive(false);
        LevelCanvasGroup.interactable = false;
        LevelCanvasGroup.blocksRaycasts = false;
        Camera.gameObject.SetActive(true);
        GuiCamera.gameObject.SetActive(true);

        if (SaveLoadController.ResourcesToDrop.Count > 0)
        {
            DropResourcesFromField();
        }

        EventsBus.Publish(new FieldEvent(SaveLoadController.LastPlayedFieldId, "updateType"));

        if (TutorialController.GetTutorialStep() == 9)
        {
            // At tutorial step 9 the camera moves to a fixed position instead of staying at the
            // restored one.
            Camera.GetComponent<Scroller>().SetLastPosition(-9.08f);
        }

        SoundManager.PlayMusic("main");
    }

    /// <summary>
    /// Does nothing outside the scene named "homeScene" or when Save is false. Otherwise it
    /// collects pending coins and asks each subsystem to store its state, then records the camera
    /// height and the close time.
    /// </summary>
    void SaveSceneState()
    {
        if (Application.loadedLevelName != "homeScene")
        {
            return;
        }

        if (!Save)
	    {
            return;
	    }
        CollectPiesCoins();
        FairController.GetComponent<FairController>().SaveStateOnClose();
        EnergyBarGameObject.SaveStateOnClose();
        FairButtonGameObject.SaveStateOnClose();
        SaleControllerInstance.SaveStateOnClose();
        MenControllerScript.SaveStateOnClose();
        // Only opened buildings save, matching the range that PrepareScene resumes.
        for (int i = 0; i < BakeryRatingController.Instance().GetMaxOpenedBuildingId(); i++)
        {
            BuildingList[i].SaveStateOnClose();
        }

        for (int i = 1; i <= SaveLoadController.MaxFields; i++)
        {
            SaveLoadController.SaveFieldState(FieldList[i - 1], i);
        }
        Stove.GetComponent<StoveScript>().OnClosing();
        for (int i = 0; i < SaveLoadController.GetOpenedTrucksCount(); i++)
        {
            // The id is read before OnClosing and passed to SaveTruckState with the truck object.
            var id = TrucksList[i].GetComponent<TruckScript>().TruckId;
            TrucksList[i].GetComponent<TruckScript>().OnClosing();
            SaveLoadController.SaveTruckState(TrucksList[i], id);
        }
        SaveLoadController.SaveMillState(Mill);

        // Coins that have a CoinReward are collected before the close time is saved.
        var coins = GameObject.FindGameObjectsWithTag("RewardCoin");
        foreach (var coin in coins)
        {
            if (coin.GetComponent<CoinReward>())
            {
                coin.GetComponent<CoinReward>().Collect();
            }
        }

        // Only the camera's y is saved; PrepareScene restores it through Scroller.SetLastPosition.
        SaveLoadController.SaveCameraPosition(Camera.transform.position.y);
        SaveLoadController.SaveGameCloseTime();
    }

    public void MenControllerCheckFairEnded()
    {
        MenControllerScript.CheckFairEnded();
    }

    public void StartFairAsReward()
    {
        FairButtonGameObject.StartFairAsReward();
    }

    public void SetMaxScrollPosition()
    {
        // Needs at least ten fields; the scroll limit is 5 units below the tenth field's y.
        var lastField = FieldList[9];
        Camera.GetComponent<Scroller>().SetMaxPosition(lastField.transform.position.y - 5f);
    }

    public void CloseAllWindows()
    {
        ManOrderList.Close();
    }


    void CloseTransportOrderLists()
    {
        // Only opened trucks are reached.
        for (int i = 0; i < SaveLoadController.GetOpenedTrucksCount(); i++)
        {
            TrucksList[i].GetComponent<TruckScript>().CloseDeliveryList();
        }
    }

    //=======================WINDOW STATES================================

    void OnApplicationQuit()
    {
        DisableApp();
    }

    /// <summary>
    /// Clearing the flag first lets the next resume or focus gain run PrepareScene again.
    /// </summary>
    void DisableApp()
    {
        _isScenePrapared = false;
        SaveSceneState();

        GameAnalytics.NewDesignEvent(AnalyticsEvents.GAME_ENDED + AnalyticsEvents.SUNS + SaveLoadController.GetLifesCount());
    }

    void OnApplicationPause(bool pause)
    {
        // A pause and a focus loss can both arrive, so DisableApp can run twice. After the first
        // resume the flag is set, so a second resume event does not restore again.
        if (!pause)
        {
            PrepareScene();
        }
        else
        {
            DisableApp();
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            PrepareScene();
        }
        else
        {
            DisableApp();
        }
    }

    void RemoveListeners()
    {
        // Removes the field listener, then clears the bus.
        EventsBus.RemoveEventListener(OnFieldEvent);
        EventsBus.Clear();
    }

    //==========FAIR SETTINGS==========

    public void SetFair(bool isFairActive, string type)
    {
    }

    public bool CanPlayField(int fieldId)
    {
        // Id 0 reads the mill's button; any other id n reads field n's button at FieldList[n - 1].
        return fieldId == 0
            ? Mill.GetComponent<MillScript>().GoFarmingButton.interactable
            : FieldList[fieldId - 1].GetComponent<FieldScript>().GoFarmingButton.interactable;
    }

    public void ShowFieldForceBuild(int fieldId)
    {
        // Here fieldId is 1-based and has no mill case. The force flag goes to the upgrade handler
        // if the field is built and to the build handler if it is not.
        var field = FieldList[fieldId - 1].GetComponent<FieldScript>();

        if (field.IsBuilt)
        {
            field.OnUpgradeClicked(true);
        }
        else
        {
            field.OnBuildClicked(true);
        }
    }

    //=================================
    public void GiveLemonadeToCustomer(GameObject customer, int lemonadeKey)
    {
        // The zero delay is set on the prefab so that the copy starts without a collect delay.
        this.DropResource.GetComponent<DropResource>().ColletctDelay = 0f;
        var droppedLemonade =
                Instantiate(this.DropResource,
                            new Vector3(Counter.transform.position.x, Counter.transform.position.y, this.DropResource.transform.position.z),
                            Quaternion.identity);

        droppedLemonade.GetComponent<DropResource>().Customer = customer;
        droppedLemonade.GetComponent<DropResource>().PieKey = lemonadeKey;
        droppedLemonade.GetComponent<DropResource>().NeedMoveToGuiLayer = false;
        droppedLemonade.transform.localScale = new Vector2(0.7f, 0.7f);
        // The sprite key is "lem" followed by the number, for example 2 gives "lem2"; a missing
        // key makes the indexer throw KeyNotFoundException.
        droppedLemonade.GetComponent<SpriteRenderer>().sprite = Instance().LemondesSpritesDictionary["lem" + lemonadeKey];
    }

    public void GiveSliceToCustomer(GameObject customer, int sliceKey)
    {
        this.DropResource.GetComponent<DropResource>().ColletctDelay = 0f;
        var droppedSlice =
               Instantiate(this.DropResource,
                           new Vector3(Counter.transform.position.x, Counter.transform.position.y, this.DropResource.transform.position.z),
                           Quaternion.identity);

        droppedSlice.GetComponent<DropResource>().Customer = customer;
        droppedSlice.GetComponent<DropResource>().PieKey = sliceKey;
        droppedSlice.GetComponent<DropResource>().NeedMoveToGuiLayer = false;
        droppedSlice.transform.localScale = new Vector2(0.7f, 0.7f);
        // The key is "slice" followed by the number, for example 4 gives "slice4"; a missing key
        // throws, as for lemonades.
        droppedSlice.GetComponent<SpriteRenderer>().sprite = SlicesSpritesDictionary["slice" + sliceKey];
    }
}
