using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>The slices level: its controller with its return button, the bar of bags, the tutor, the spawner, the
    /// sign recogniser and the final popup under it; the camera, background, walls, crosses and exit popup are the
    /// second levels' shared ones that BuildLemonadeLevel made.</summary>
    static partial void BuildSlicesLevel()
    {
        var lemonade = Home.LemonadeLevelController;
        var level = Add<SlicesLevelController>("SlicesLevelController", null);
        var t = level.transform;
        Home.SlicesLevelCntrl = level;
        level.Camera = Home.SecondLevelCamera.GetComponent<Camera>();
        level.BackGround = lemonade.BackGround;
        level.TopWall = lemonade.TopWall;
        level.WallSetupController = lemonade.WallSetupController;
        level.CrossesBar = lemonade.CrossesBar;
        level.LevelExitPopup = lemonade.LevelExitPopup;
        level.ReturnFromLevelButton = SecondLevelReturnButton(t);

        // The bar's rect size is read as world units.
        level.SlicesBar = Add<FruitSlicesBar>("SlicesBar", t);
        ((RectTransform)level.SlicesBar.transform).sizeDelta = new Vector2(4.5f, 1.5f);
        level.SlicesBar.Bag1 = FillUi(Add<SlicesBagInBar>("Bag1", level.SlicesBar.transform));
        level.SlicesBar.Bag2 = FillUi(Add<SlicesBagInBar>("Bag2", level.SlicesBar.transform));
        level.SlicesBar.Bag3 = FillUi(Add<SlicesBagInBar>("Bag3", level.SlicesBar.transform));

        var tutor = Add<SliceLevelTutor>("SliceLevelTutor", t);
        tutor.Tutor1Anim = Img("Tutor1Anim", tutor.transform, "SlicesLevel/TutorSign_i").gameObject;
        tutor.Tutor2Anim = Img("Tutor2Anim", tutor.transform, "SlicesLevel/TutorSign_line").gameObject;
        tutor.Tutor3Anim = Img("Tutor3Anim", tutor.transform, "SlicesLevel/TutorSign_v").gameObject;
        tutor.TextField = Txt("TextField", tutor.transform, "Draw a sign\nto\nblow a balloon");
        level.TutorialAnim = tutor;

        level.Spawner = Add<SlicesLevelSpawner>("SlicesLevelSpawner", t);
        level.Spawner.FruitPrefab = Prefab("SliceFruitBaloon");
        level.GestureRecognizer = Obj("GestureRecognizer", t, typeof(SlicesGestureRecognizer));
        level.GestureRecognizer.SetActive(false);

        var popup = Add<SlicesLevelFinalPopup>("SlicesLevelFinalPopup", t);
        popup.Panel = Img("Panel", popup.transform, "SlicesLevel/FinalPopup").gameObject;
        popup.BagsList = Enumerable.Range(1, 3).Select(i => Obj("WonBag" + i, popup.transform, typeof(DancingScript))).ToList();
        popup.BagsListFill = popup.BagsList.Select(bag => Img("Fill", bag.transform, "SlicesLevel/Bag")).ToList();
        level.FinalPopup = FillUi(popup);

        level.gameObject.SetActive(false);
    }
}
