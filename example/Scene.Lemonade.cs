/*
 * Builds the lemonade level at x = -100. A camera there carries the shared background, walls and
 * canvas, and the LemonadeLevelController then gets its own pieces. The controller is handed
 * references to each shared part, including the walls' TopWall on its own. The pieces that should
 * not show at first start hidden: the exit popup's children, the tutor, the tutorial popup's back
 * and panel, and each glass's juice and ready mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The lemonade level and the parts both second levels share. The camera "SecondLevelCamera" (the main
    /// camera while a second level runs, left of the map) holds the shared parts: the background "SecondLevelBack",
    /// the walls "SecondLevelWalls" (TopWall...) and the canvas "SecondLevelCanvas" with the exit popup
    /// "SecondLevelExitPopup" and the crosses "CrossesBar"; the slices level takes them from the LemonadeLevelController's
    /// fields. The controller holds its return button "ReturnFromSecondLevelButton", the slicer, the spawner, the
    /// glasses bar, the tutor, the tutorial popup and the final popup. Both stay off until a level starts.</summary>
    static partial void BuildLemonadeLevel()
    {
        var camera = Obj("SecondLevelCamera", null, typeof(Camera));
        camera.tag = "MainCamera";
        // x = -100 is on the opposite side of the map from the field level at 1000 and from the
        // GUI at 100.
        camera.transform.position = new Vector3(-100, 0, -10);
        var cam = camera.GetComponent<Camera>();
        cam.orthographicSize = 10;
        Home.SecondLevelCamera = camera;

        var back = Add<LemonadeLevelBack>("SecondLevelBack", camera.transform);
        // The back keeps its SpriteRenderer together with both backgrounds, lemonade and slices,
        // so the same object can show either one.
        back.BackSpriteRenderer = back.gameObject.AddComponent<SpriteRenderer>();
        back.LemonadesBack = Art("LemonadeLevel/Back");
        back.SlicesBack = Art("SlicesLevel/Back");

        var walls = Add<SecondLevelWallsController>("SecondLevelWalls", camera.transform);
        walls.Camera = cam;
        // The walls have the same sizes as the field level's, but each uses the
        // "LemonadeLevel/Wall" art.
        walls.LeftWall = LevelWall("LeftWall", walls.transform, 0.5f, 20, "LemonadeLevel/Wall");
        walls.RightWall = LevelWall("RightWall", walls.transform, 0.5f, 20, "LemonadeLevel/Wall");
        walls.TopWall = LevelWall("TopWall", walls.transform, 11.25f, 0.5f, "LemonadeLevel/Wall");
        walls.BottomWall = LevelWall("BottomWall", walls.transform, 11.25f, 0.5f, "LemonadeLevel/Wall");

        var canvas = Obj("SecondLevelCanvas", camera.transform, typeof(Canvas)).AddComponent<CanvasGroup>();
        // As in the field level, the canvas takes no input and blocks no raycasts until a level
        // starts.
        canvas.interactable = canvas.blocksRaycasts = false;
        Home.SecondLevelCanvas = canvas;
        var ui = canvas.transform;

        // Made before the controller, so its Escape check runs first in a frame and doesn't close what the controller opens.
        var exit = LevelExitPopup<SecondLevelExitPopup>("SecondLevelExitPopup", ui, "Leave the level?");
        // Only the exit popup's children are hidden; the popup object itself stays active.
        foreach (Transform part in exit.transform) part.gameObject.SetActive(false);

        var crosses = Add<CrossesCounter>("CrossesBar", ui);
        LevelRect(crosses.gameObject, 3.6f, 1.2f);
        crosses.EmptyCross = Art("LemonadeLevel/Cross");
        crosses.LostCross = Art("LemonadeLevel/LostCross");
        crosses.Crosses = new List<Image>();
        for (int i = 1; i <= 3; i++)
        {
            var cross = Img("Cross" + i, crosses.transform, "LemonadeLevel/Cross");
            // x = (i - 2) * 1.2 gives -1.2, 0 and 1.2, which spreads three crosses across the
            // bar's 3.6 width. Each cross starts with the empty-cross art.
            cross.transform.localPosition = new Vector3((i - 2) * 1.2f, 0);
            crosses.Crosses.Add(cross);
        }

        var level = Add<LemonadeLevelController>("LemonadeLevelController", null);
        var t = level.transform;
        Home.LemonadeLevelController = level;
        level.Camera = cam;
        level.BackGround = back;
        level.WallSetupController = walls;
        // TopWall is passed inside the walls controller and also on its own.
        level.TopWall = walls.TopWall;
        level.LevelExitPopup = exit;
        // The return button lives under the controller rather than on the canvas, as
        // SecondLevelReturnButton builds it.
        level.ReturnFromLevelButton = SecondLevelReturnButton(t);
        level.CrossesBar = crosses;

        level.Slicer = Add<TouchSlicer>("TouchSlicer", t);
        level.Slicer.Camera = cam;
        level.Spawner = Add<FruitsSpawner>("FruitsSpawner", t);
        // Three bubble prefabs: plain, tied and bomb.
        level.Spawner.FruitBubble = Prefab("LemonadeLevel/FruitBubble");
        level.Spawner.TiedFruitBubble = Prefab("LemonadeLevel/TiedFruitBubble");
        level.Spawner.BombBubble = Prefab("LemonadeLevel/BombBubble");

        var bar = Add<LemonadesLevelBar>("LemonadesBar", t);
        LevelRect(bar.gameObject, 1.5f, 4.5f);
        // The glasses sit at y = 1.5, 0 and -1.5, evenly spaced in the 4.5-tall bar, with Glass1
        // on top.
        bar.Glass1 = BarGlass("Glass1", bar.transform, 1.5f);
        bar.Glass2 = BarGlass("Glass2", bar.transform, 0);
        bar.Glass3 = BarGlass("Glass3", bar.transform, -1.5f);
        level.LemonadesBar = bar;

        var tutor = Add<OnLevelTutor>("OnLevelTutor", t);
        tutor.Wait = Txt("Wait", tutor.transform, "Wait until the fruit is ripe").gameObject;
        tutor.Anim = Img("Anim", tutor.transform, "LemonadeLevel/TutorSwipe").gameObject;
        tutor.Explanation = Txt("Explanation", tutor.transform, "Great! Three fruits fill a glass").gameObject;
        tutor.gameObject.SetActive(false);
        level.OnLevelTutorClip = tutor;

        var tutorial = Add<LemonadeLevelTutorialPopup>("LemonadeLevelTutorialPopup", t);
        tutorial.BlackBack = Img("BlackBack", tutorial.transform).gameObject;
        tutorial.Panel = Img("Panel", tutorial.transform, "LemonadeLevel/TutorialPopup").gameObject;
        var tp = tutorial.Panel.transform;
        tutorial.MainText = Txt("MainText", tp);
        tutorial.StepImages = new List<GameObject>();
        // The step images are added in the order slice, net, bomb, all under the panel.
        foreach (var image in new[] { "SliceImage", "NetImage", "BombImage" })
            tutorial.StepImages.Add(Img(image, tp, "LemonadeLevel/" + image).gameObject);
        tutorial.OkButton = Btn("OkButton", tp);
        Txt("Text", tutorial.OkButton.transform, "OK");
        // Only the back and the panel are hidden; the popup's own object stays active.
        tutorial.BlackBack.SetActive(false);
        tutorial.Panel.SetActive(false);
        level.TutorialPopup = tutorial;

        var popup = Add<LemonadeLevelFinalPopupScript>("LemonadeLevelFinalPopup", t);
        var p = popup.transform;
        popup.BlackBack = Img("BlackBack", p).gameObject;
        popup.Panel = Img("Panel", p, "LemonadeLevel/FinalPopup").gameObject;
        LevelRect(popup.Panel, 9, 12);
        popup.TitleTextField = Txt("Title", p);
        popup.LemonadesWonCountText = Txt("LemonadesWonCount", p);
        popup.LemonadesList = new List<GameObject>();
        popup.LemonadesListFill = new List<Image>();
        // Each of the three won glasses has a Fill image child. LemonadesList[i] and
        // LemonadesListFill[i] always belong to the same glass.
        for (int i = 1; i <= 3; i++)
        {
            var glass = Img("WonLemonade" + i, p, "LemonadeLevel/WonGlass");
            glass.gameObject.AddComponent<DancingScript>();
            popup.LemonadesList.Add(glass.gameObject);
            popup.LemonadesListFill.Add(Img("Fill", glass.transform, "LemonadeLevel/WonGlassFill"));
        }
        ResultButtons(popup, "Replay");
        popup.ToBackery = Btn("ToBackery", p);
        Txt("Text", popup.ToBackery.transform, "To bakery");
        popup.flawlessEffect = Prefab("FlawlessLevelEffect");
        popup.FlashEffect = Prefab("FlashEffect");
        level.FinalPopup = popup;

        // The controller is turned off first, then the camera that holds the shared parts.
        level.gameObject.SetActive(false);
        camera.SetActive(false);
    }

    /// <summary>A second level's own return button, under its controller so that it shows with its level.</summary>
    static Button SecondLevelReturnButton(Transform level)
    {
        var ret = Btn("ReturnFromSecondLevelButton", level);
        // The Image added to the button's object gives it the return art. The button then gets its
        // script and a 1.5 by 1.5 size.
        ret.gameObject.AddComponent<Image>().sprite = Art("LemonadeLevel/ReturnButton");
        ret.gameObject.AddComponent<ReturnFromSecondLevelButton>();
        LevelRect(ret.gameObject, 1.5f, 1.5f);
        return ret;
    }

    /// <summary>A glass of the lemonades bar: its glass, the juice renderer it fills and the ready mark.</summary>
    static LemonadeGlassInBar BarGlass(string name, Transform parent, float y)
    {
        var glass = Add<LemonadeGlassInBar>(name, parent);
        glass.transform.localPosition = new Vector3(0, y);
        Add<SpriteRenderer>("Glass", glass.transform).sprite = Art("LemonadeLevel/Glass");
        // The juice renderer starts disabled, with State1..State3 as the juice sprites. The ready
        // mark starts inactive.
        glass.Renderer = Add<SpriteRenderer>("Juice", glass.transform);
        glass.Renderer.enabled = false;
        glass.State1 = Art("LemonadeLevel/Juice1");
        glass.State2 = Art("LemonadeLevel/Juice2");
        glass.State3 = Art("LemonadeLevel/Juice3");
        glass.Ready = Add<SpriteRenderer>("Ready", glass.transform).gameObject;
        glass.Ready.GetComponent<SpriteRenderer>().sprite = Art("LemonadeLevel/GlassReady");
        glass.Ready.SetActive(false);
        return glass;
    }
}
