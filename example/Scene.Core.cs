/*
 * Builds the home scene's core by code: two tk2d cameras, the controllers and purchaser, the
 * sprite tables, the HUD on the home canvas, the resources and pies panels, the loading fader, the
 * popups canvas and, on the map, the fields, mill, stove and counter. Each part is stored in a
 * field of Home or of the component that owns it, which is where the game's scripts look for it.
 * The GUI camera and every canvas here sit at x = GuiX, while the map lies around x = 0. The small
 * helpers at the end build the repeated pieces: cameras, sprite lists, panel slots, farming
 * buttons and field plots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The x of the GUI camera and the canvases, away from the map so that a press on a button lies over no
    /// collider of the map.</summary>
    const float GuiX = 100f;
    /// <summary>The canvas of the home popups (HomeSceneController.UILayerCanvas); it is outside the home canvas group,
    /// so popups also work over a level.</summary>
    public static Transform PopupsLayer;
    /// <summary>The black back that the home popups share (Popup.BackGameObject).</summary>
    public static GameObject PopupsBlackBack;

    /// <summary>Cameras, controllers, HUD, panels, fields, mill, stove and counter; the popups' canvas.</summary>
    static partial void BuildCore()
    {
        // SaveSceneState saves only in the scene of this name.
        Application.loadedLevelName = "homeScene";
        // The map camera looks along z from -10 at y = -9.08, and the MainCamera tag lets
        // Camera.main find it while no level camera is on.
        Home.Camera = HomeCamera("MapCamera", new Vector3(0, -9.08f, -10));
        Home.Camera.tag = "MainCamera";
        // The Scroller on the same object is handed the Unity camera behind the tk2d one
        // (ScreenCamera), not the tk2d component itself.
        Home.Camera.gameObject.AddComponent<Scroller>().MapCamera = Home.Camera.ScreenCamera;
        Home.GuiCamera = HomeCamera("GuiCamera", new Vector3(GuiX, 0, -10));
        Obj("Controllers", null, typeof(DontDestroyControllers), typeof(BakeryRatingController));
        Obj("Purchaser", null, typeof(Purchaser));
        Home.CollectedValueTextField = Prefab("CollectedValue");
        // Pie sprites are numbered from 1 up to the number of pies in PiesDictionary. With 4 pies
        // the ids are pie1..pie4 and the art is "Pies/pie1".."Pies/pie4". Lemonades and slices
        // below count from 0 instead, giving lem0..lem2 and slice0..slice2.
        Home.PieSpritesArray = Enumerable.Range(1, SaveLoadController.PiesDictionary.Count)
            .Select(i => new HomeSceneController.PieSprites { pieId = "pie" + i, pieSprite = Art("Pies/pie" + i) }).ToArray();
        Home.LemonadeSpritesArray = Enumerable.Range(0, 3)
            .Select(i => new HomeSceneController.LemonadeSprites { lemonadeId = "lem" + i, lemonadeSprite = Art("Lemonades/lem" + i) }).ToArray();
        Home.SlicesSpritesArray = Enumerable.Range(0, 3)
            .Select(i => new HomeSceneController.SlicesSprites { sliceID = "slice" + i, sliceSprite = Art("Slices/slice" + i) }).ToArray();

        // The HUD.
        HomeCanvas.position = new Vector3(GuiX, 0);
        // The CanvasGroup kept in Home.HomescenCanvasGroup lets the whole HUD be faded or made
        // unclickable at once. The popups canvas made below is outside it.
        Home.HomescenCanvasGroup = HomeCanvas.gameObject.AddComponent<CanvasGroup>();
        var coins = Add<CoinsFieldScript>("coinsField", HomeCanvas);
        coins.CoinsTextField = Txt("Coins", coins.transform, "0");
        coins.BuxTextField = Txt("Bux", coins.transform, "0");
        Btn("ShopButton", coins.transform, () => ShopPopup.Instance().Show());
        Home.BakeryName = Txt("BakeryName", HomeCanvas);
        Home.PiesSoldCountTextField = Txt("BakerySign", HomeCanvas);
        var rating = Add<BakeryRatingUIScript>("BakeryRating", HomeCanvas);
        rating.PiesText = Txt("PiesText", rating.transform, "0");
        rating.CurrentLevelText = Txt("Place", rating.transform);
        rating.Heart = Img("Heart", rating.transform);
        // Five heart sprites, heart1..heart5, for the rating's heart image to switch between.
        rating.HearSprites = ArtList("Hearts/heart", 1, 5);
        rating.RatingButton = Btn("RatingButton", rating.transform);
        Btn("RatingProgressButton", rating.transform, () => RatingProgressPopup.Instance().Show());
        // The Image is added after the button. The icon's script gets that Image together with
        // both the on and the off sprite.
        var sound = Btn("SoundIcon", HomeCanvas).gameObject.AddComponent<SounIcon>();
        sound.iconImage = sound.gameObject.AddComponent<Image>();
        sound.OnSprite = Art("UI/soundOn");
        sound.OffSprite = Art("UI/soundOff");
        var rate = Btn("RateUsButton", HomeCanvas);
        rate.gameObject.AddComponent<RateUsButton>().ButtonGameObject = rate;
        Btn("IceCreamGameButton", HomeCanvas, () => IceCreamGamePopup.Instance().Show());
        Btn("DeleteProgressButton", HomeCanvas, () => DeleteProgressPopup.Instance().Show("Delete all progress?"));

        // Both panels follow one pattern: a panel component on the HUD, an open button placed on
        // the HUD outside the panel, a close button inside the panel, and a container of slots.
        var resources = Add<ResourcesPanel>("ResourcesPanel", HomeCanvas);
        resources.OpenButton = Btn("ResourcesPanelButton", HomeCanvas);
        resources.OpenButton.gameObject.AddComponent<ResourcesPanelButton>();
        resources.CloseButton = Btn("CloseButton", resources.transform);
        // One slot per resource name, with its opened art taken from "ResourcesWithStroke/".
        resources.ResourcesContainer = PanelSlots("ResourcesContainer", resources.transform, SaveLoadController.ResourcesList, "ResourcesWithStroke/");
        Home.ResourcesPanel = resources;
        var pies = Add<PiesPanel>("PiesPanel", HomeCanvas);
        pies.OpenButton = Btn("PiesPanelButton", HomeCanvas);
        pies.OpenButton.gameObject.AddComponent<PiesPanelButton>();
        pies.CloseButton = Btn("CloseButton", pies.transform);
        // Pie slots are keyed by PiesDictionary's keys, so a key "pie2" gives a slot named "pie2"
        // with the art "Pies/pie2".
        pies.PiesContainer = PanelSlots("PiesContainer", pies.transform, SaveLoadController.PiesDictionary.Keys, "Pies/");

        var fader = Obj("LoadSceneFader", HomeCanvas, typeof(CanvasGroup)).AddComponent<LoadSceneFader>();
        // Alpha 0 makes the fader start fully transparent.
        fader.GetComponent<CanvasGroup>().alpha = 0;
        fader.LoadingImage = Img("LoadingImage", fader.transform, "UI/loading").gameObject;

        // The popups canvas has no parent, so it lies outside HomeCanvas and its CanvasGroup. It
        // is moved to GuiX like the HUD.
        PopupsLayer = Obj("UILayerCanvas", null, typeof(Canvas)).transform;
        PopupsLayer.position = new Vector3(GuiX, 0);
        Home.UILayerCanvas = PopupsLayer.gameObject;
        // One black back is built for all home popups and left off. Each popup that takes
        // PopupsBlackBack shares this same object.
        PopupsBlackBack = Obj("BlackBack", PopupsLayer, typeof(Button), typeof(BlackBack));
        PopupsBlackBack.SetActive(false);

        // The map: fields above the market, the mill, the stove and the counter.
        var fields = Obj("FieldsGameObject", null);
        fields.tag = "FieldsGameObject";
        // Field ids run from 1 to MaxFields inclusive. FieldPlot stacks the fields 6 units apart
        // under this parent.
        for (int id = 1; id <= SaveLoadController.MaxFields; id++) FieldPlot(fields.transform, id);

        var mill = Add<MillScript>("Mill", null);
        mill.transform.position = new Vector3(-2, -4);
        mill.UpgradeButton = Btn("UpgradeButton", mill.transform);
        Txt("Price", mill.UpgradeButton.transform);
        mill.GoFarmingButton = FarmingButton(mill.transform);
        mill.TutorialArrow = Obj("TutorialArrow", mill.transform);
        Home.Mill = mill.gameObject;

        var stove = Add<StoveScript>("Stove1", null);
        stove.transform.position = new Vector3(2, -12);
        stove.StoveImage = Img("StoveImage", stove.transform, "Home/stove");
        stove._pieImage = Img("PieImage", stove.transform);
        stove.AnimationGameObject = Obj("Baking", stove.transform);
        stove.TutorialArrow = Obj("TutorialArrow", stove.transform);
        // The stove's and the counter's tutorial arrows start hidden.
        stove.TutorialArrow.SetActive(false);
        stove.DropResource = Prefab("DropResource");
        Home.Stove = stove.gameObject;

        var counter = Add<ShopHouseBtn>("Counter", null);
        counter.transform.position = new Vector3(-2, -11);
        counter.shopButton = counter.gameObject.AddComponent<Button>();
        counter.TutorArrow = Obj("TutorArrow", counter.transform);
        counter.TutorArrow.SetActive(false);
        Home.Counter = counter.gameObject;
    }

    /// <summary>A tk2d camera: the camera on its object, orthographic, 6.4 units half height.</summary>
    static tk2dCamera HomeCamera(string name, Vector3 position)
    {
        // The Camera is added and sized first, and the tk2dCamera is added afterwards on the same
        // object. Orthographic size 6.4 shows 12.8 units of height.
        var go = Obj(name, null, typeof(Camera));
        go.transform.position = position;
        go.GetComponent<Camera>().orthographicSize = 6.4f;
        return go.AddComponent<tk2dCamera>();
    }

    /// <summary>Blank sprites path+from .. path+(from+count-1).</summary>
    static List<Sprite> ArtList(string path, int from, int count)
    {
        // Enumerable.Range takes a start and a count, not an end: (1, 5) gives 1..5, and a count
        // of 0 gives an empty list.
        return Enumerable.Range(from, count).Select(i => Art(path + i)).ToList();
    }

    /// <summary>A panel's container with one slot per key: OpenedImage, ClosedImage and CountText.</summary>
    static GameObject PanelSlots(string name, Transform parent, IEnumerable<string> keys, string art)
    {
        // Every slot gets the same three children. Only OpenedImage's art depends on the key;
        // ClosedImage always shows "UI/locked".
        var container = Obj(name, parent);
        foreach (var key in keys)
        {
            var slot = Obj(key, container.transform).transform;
            Img("OpenedImage", slot, art + key);
            Img("ClosedImage", slot, "UI/locked");
            Txt("CountText", slot);
        }
        return container;
    }

    /// <summary>A go-farming button: its image, and UIButton, which tells whether a coin lies over it.</summary>
    static Button FarmingButton(Transform parent)
    {
        // The button gets its own Image and a UIButton beside the Button. FieldPlot later reads
        // that Image back as GoFarmingButtonImage.
        var b = Btn("GoFarmingButton", parent);
        b.gameObject.AddComponent<Image>();
        b.gameObject.AddComponent<UIButton>();
        return b;
    }

    /// <summary>Field "field"+id, 6 units above the one before: built part (crops, go-farming and upgrade buttons) and
    /// unbuilt part (build button, locked sign).</summary>
    static void FieldPlot(Transform parent, int id)
    {
        var f = Add<FieldScript>("field" + id, parent);
        f.tag = "field";
        // y = (id - 1) * 6, relative to FieldsGameObject: field1 sits at 0, field2 at 6 and field3
        // at 12.
        f.transform.localPosition = new Vector3(0, (id - 1) * 6f);
        var built = (f.BuiltGameObject = Obj("Built", f.transform)).transform;
        var notBuilt = (f.NotBuiltGameObject = Obj("NotBuilt", f.transform)).transform;
        // The crop table is keyed by the id as a string ("1", "2", ...). Crop(level) reads
        // crops[level] for levels 1 to 3, so each entry must reach index 3.
        var crops = FieldsData.FiledsRecourcesDictionary[id.ToString()];
        GameObject Crop(int level) { return Img("Res" + level, built, "ResourcesWithStroke/" + crops[level]).gameObject; }
        GameObject Question(int level) { return Img("Question" + level, built, "Home/question").gameObject; }
        f.Res1 = Crop(1);
        f.Res2 = Crop(2);
        f.Res3 = Crop(3);
        f.Question1 = Question(1);
        f.Question2 = Question(2);
        f.Question3 = Question(3);
        f.GoFarmingButton = FarmingButton(built);
        f.GoFarmingButtonImage = f.GoFarmingButton.GetComponent<Image>();
        f.NormalGoFaringSprite = Art("Home/goFarming");
        f.FairGoFaringSprite = Art("Home/goFarmingFair");
        f.X2Labels = Obj("X2Labels", built);
        // x2_1..x2_3, one label under X2Labels for each crop level.
        for (int k = 1; k <= 3; k++) Obj("x2_" + k, f.X2Labels.transform);
        f.UpgradeButton = Btn("UpgradeButton", built);
        f.UpgradeButton.gameObject.AddComponent<UIButton>();
        f.UpgradeButtonTitleText = Txt("Title", f.UpgradeButton.transform, "Upgrade");
        f.UpgradePriceTextField = Txt("Price", f.UpgradeButton.transform);
        f.UpgradeCoinImage = Img("Coin", f.UpgradeButton.transform, "Icons/coin");
        // The unbuilt part mirrors the upgrade button: a title, a price and a coin image.
        f.BuildButton = Btn("BuildButton", notBuilt);
        f.BuildButtonTitleText = Txt("Title", f.BuildButton.transform, "Build");
        f.BuildButtonPrice = Txt("Price", f.BuildButton.transform);
        f.BuildButtonCoinImage = Img("Coin", f.BuildButton.transform, "Icons/coin");
        f.UnbuildText = Img("UnbuildText", notBuilt, "Home/locked");
    }
}
