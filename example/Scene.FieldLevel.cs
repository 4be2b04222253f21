/*
 * Builds the field level off screen: first a camera at x = 1000 that carries the level canvas,
 * then the LevelController. The controller is handed the camera, the exit popup, the resources
 * bar, the return and stock buttons, the final, nothing-to-grow and tutorial popups, and the field
 * with its walls, grass and touch circle. Several parts are shared by reference: the top wall and
 * the grass go to both the walls' ScaleToFit and the controller, and the bar container also goes
 * to ScaleToFit. The canvas starts with its CanvasGroup neither interactable nor blocking
 * raycasts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The field level: its camera "LevelTk2dCamera" (the main camera while a level runs, far from the home
    /// map) with the level canvas (bar, return and stock buttons, the result, nothing-to-grow, exit and tutorial popups),
    /// and the LevelController with its field (walls, grass) and the touch ring. Both stay off until a level starts.</summary>
    static partial void BuildFieldLevel()
    {
        var camera = Obj("LevelTk2dCamera", null, typeof(Camera), typeof(LevelCamera));
        // Tagged MainCamera like the map camera, but switched off at the end of this method, so it
        // takes that role only once a level turns it on.
        camera.tag = "MainCamera";
        // x = 1000 keeps the field level far from the home map and from the GUI at x = 100.
        camera.transform.position = new Vector3(1000, 0, -10);
        var cam = camera.GetComponent<Camera>();
        // Orthographic size 10 shows 20 units of height, more than the 12.8 units of the home
        // cameras.
        cam.orthographicSize = 10;
        Home.LevelCamereGameObject = camera;
        // The canvas is a child of the camera, so it moves with it. While its group neither takes
        // input nor blocks raycasts, presses pass through it.
        var canvas = Obj("LevelCanvas", camera.transform, typeof(Canvas)).AddComponent<CanvasGroup>();
        canvas.interactable = canvas.blocksRaycasts = false;
        Home.LevelCanvasGroup = canvas;
        var ui = canvas.transform;

        // Made before the controller, so its Escape check runs first in a frame and doesn't close what the controller opens.
        var exit = LevelExitPopup<ExitPopup>("LevelExitPopup", ui, "Leave the field?");

        var level = Add<LevelController>("LevelController", null);
        level.gameObject.AddComponent<BonusesController>();
        Home.LevelController = level;
        level.Camera = cam;
        level.LevelExitPopup = exit;

        var bar = Add<LevelUIBar>("LevelUIBar", ui);
        bar.Container = Obj("Container", bar.transform);
        // The bar is 11.25 wide, the same width as the top and bottom walls built below.
        LevelRect(bar.Container, 11.25f, 1.5f);
        bar.ResourcesList = new List<GameObject>();
        // Nine slots, Resource1..Resource9, are added to ResourcesList in that order, each with a
        // shadow, a resource and a won image.
        for (int i = 1; i <= 9; i++)
        {
            var res = Add<UIResource>("Resource" + i, bar.Container.transform);
            res.ShadowImage = Img("Shadow", res.transform);
            res.ResourceImage = Img("Resource", res.transform);
            res.WinImage = Img("Won", res.transform);
            bar.ResourcesList.Add(res.gameObject);
        }
        // The controller receives the bar twice: as its GameObject and as its LevelUIBar
        // component.
        level.LevelUiBar = bar.gameObject;
        level.LevelUIBar = bar;

        var back = Btn("ReturnFromLevelButton", ui);
        LevelRect(back.gameObject, 1.2f, 1.2f);
        var backScript = back.gameObject.AddComponent<ReturnFromLevelButton>();
        backScript.X2Label = Img("X2Label", back.transform, "LevelUI/X2");
        LevelRect(backScript.X2Label.gameObject, 1.2f, 0.6f);
        // The label's X2LevelLabel is given the return button's script, which links the label back
        // to its button.
        backScript.X2Label.gameObject.AddComponent<X2LevelLabel>().closeButton = backScript;
        level.ReturnFromLevelButton = back;

        level.LevelStockBtn = Add<LevelStockBtn>("LevelStockBtn", ui);
        level.LevelStockBtn.tag = "StockButton";
        LevelRect(level.LevelStockBtn.gameObject, 1.5f, 1.5f);

        var popup = Add<PopupScript>("FinalLevelPopup", ui);
        var p = popup.transform;
        popup.BlackBack = Img("BlackBack", p).gameObject;
        popup.Panel = Img("Panel", p, "LevelUI/FinalPopup").gameObject;
        LevelRect(popup.Panel, 9, 8);
        popup.TitleTextField = Txt("Title", p);
        popup.ResourcesImagesList = new List<Image>();
        popup.ResourcesTextList = new List<Text>();
        // For each i, the image and the count of won resource i sit at the same index of
        // ResourcesImagesList and ResourcesTextList.
        for (int i = 1; i <= 3; i++)
        {
            var won = Img("WonResource" + i, p);
            won.gameObject.AddComponent<DancingScript>();
            popup.ResourcesImagesList.Add(won);
            popup.ResourcesTextList.Add(Txt("WonCount" + i, p));
        }
        ResultButtons(popup, "Play again");
        var next = Btn("ContinueBtn", p);
        next.gameObject.AddComponent<ContinueBtnScript>();
        Txt("Text", next.transform, "Continue");
        popup.flawlessEffect = Prefab("FlawlessLevelEffect");
        popup.FlashEffect = Prefab("FlashEffect");
        level.FinalLevelPopup = popup;

        var nothing = Add<NothingToGrowPopup>("NothingToGrowPopup", ui);
        var n = nothing.transform;
        nothing.BlackBack = Img("BlackBack", n).gameObject;
        nothing.modalPanelObject = Img("Panel", n, "LevelUI/Popup").gameObject;
        nothing.TitleText = Txt("Title", n, "Nothing grown this time").gameObject;
        nothing.OkButton = Btn("OkButton", n);
        Txt("Text", nothing.OkButton.transform, "To bakery");
        nothing.TryAgain = Btn("TryAgain", n);
        Txt("Text", nothing.TryAgain.transform, "Try again");
        level.NothingToGrowPopup = nothing;

        var tutorial = Add<TutorialLevelPopup>("TutorialLevelPopup", ui);
        var t = tutorial.transform;
        tutorial.BlackBack = Img("BlackBack", t).gameObject;
        tutorial.modalPanelObject = Img("Panel", t, "LevelUI/Popup").gameObject;
        tutorial.TitleText = Txt("Title", t);
        tutorial.MainText = Txt("MainText", t);
        tutorial.Zenja = Img("Zenja", t, "LevelTutorial/Zenja").gameObject;
        tutorial.OkButton = Btn("OkButton", t);
        Txt("Text", tutorial.OkButton.transform, "OK");
        tutorial.TutorialAnim = TutorialPicture("TutorialAnim", t);
        tutorial.ImageExp2 = TutorialPicture("ImageExp2", t);
        tutorial.ImageExp3 = TutorialPicture("ImageExp3", t);
        tutorial.ImageExp4 = TutorialPicture("ImageExp4", t);
        tutorial.NetExplanationAnim = TutorialPicture("NetExplanationAnim", t);
        tutorial.BugAnimExplain = TutorialPicture("BugAnimExplain", t);
        level.TutorialLevelPopup = tutorial;

        var field = Obj("LevelScene", level.transform);
        level.LevelScene = field;
        var walls = level.WallSetupController = Add<ScaleToFit>("Walls", field.transform);
        walls.Camera = cam;
        walls.LEvelScene = field;
        walls.UIBar = bar.Container;
        walls.LeftWall = LevelWall("LeftWall", walls.transform, 0.5f, 20);
        walls.RightWall = LevelWall("RightWall", walls.transform, 0.5f, 20);
        // One top wall object is stored both in the walls' ScaleToFit and in the level controller.
        walls.TopWall = level.TopWall = LevelWall("TopWall", walls.transform, 11.25f, 0.5f);
        walls.BottomWall = LevelWall("BottomWall", walls.transform, 11.25f, 0.5f);
        var grass = Add<GrassUtilLevel>("Grass", field.transform);
        grass.Camera = cam;
        grass.gameObject.AddComponent<SpriteRenderer>().sprite = Art("LevelScene/Grass");
        // The same grass component is shared by the walls and the controller.
        walls.GrassUtil = level.GrassUtil = grass;
        level.TouchCiricle = Obj("TouchCircle", level.transform, typeof(SpriteRenderer), typeof(TouchCircel));

        camera.SetActive(false);
        level.gameObject.SetActive(false);
    }

    /// <summary>A tutorial picture, shown only with its own step.</summary>
    static GameObject TutorialPicture(string name, Transform parent)
    {
        // The art is "LevelTutorial/" plus the name; for example, "ImageExp2" gives
        // "LevelTutorial/ImageExp2". Each picture starts inactive.
        var g = Img(name, parent, "LevelTutorial/" + name).gameObject;
        g.SetActive(false);
        return g;
    }
}
