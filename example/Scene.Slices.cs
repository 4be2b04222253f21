using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The slices level: its controller with the bar of bags, the tutor, the spawner, the sign recogniser and
    /// the final popup under it; the camera, background, walls, crosses, exit popup and return button are the second
    /// levels' shared ones that BuildLemonadeLevel made.</summary>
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
        level.ReturnFromLevelButton = lemonade.ReturnFromLevelButton;

        var bar = Add<FruitSlicesBar>("SlicesBar", t);
        ((RectTransform)bar.transform).sizeDelta = new Vector2(4.5f, 1.5f);
        bar.Bag1 = SliceBag("Bag1", bar.transform);
        bar.Bag2 = SliceBag("Bag2", bar.transform);
        bar.Bag3 = SliceBag("Bag3", bar.transform);
        level.SlicesBar = bar;

        var tutor = Add<SliceLevelTutor>("SliceLevelTutor", t);
        tutor.Tutor1Anim = Img("Tutor1Anim", tutor.transform, "SlicesLevel/TutorSign_i").gameObject;
        tutor.Tutor2Anim = Img("Tutor2Anim", tutor.transform, "SlicesLevel/TutorSign_line").gameObject;
        tutor.Tutor3Anim = Img("Tutor3Anim", tutor.transform, "SlicesLevel/TutorSign_v").gameObject;
        tutor.TextField = Txt("TextField", tutor.transform, "Draw a sign\nto\nblow a balloon");
        tutor.gameObject.SetActive(false);
        level.TutorialAnim = tutor;

        level.Spawner = Add<SlicesLevelSpawner>("SlicesLevelSpawner", t);
        level.Spawner.FruitPrefab = Prefab("SliceFruitBaloon");
        level.GestureRecognizer = Obj("GestureRecognizer", t, typeof(SlicesGestureRecognizer));
        level.GestureRecognizer.SetActive(false);

        var popup = Add<SlicesLevelFinalPopup>("SlicesLevelFinalPopup", t);
        var p = popup.transform;
        popup.BlackBack = Img("BlackBack", p).gameObject;
        popup.Panel = Img("Panel", p, "SlicesLevel/FinalPopup").gameObject;
        popup.TitleTextField = Txt("Title", p);
        popup.BagsWonCountTest = Txt("BagsWonCount", p);
        popup.BagsList = new List<GameObject>();
        popup.BagsListFill = new List<Image>();
        for (int i = 1; i <= 3; i++)
        {
            var bag = Img("WonBag" + i, p, "SlicesLevel/Bag");
            bag.gameObject.AddComponent<DancingScript>();
            popup.BagsList.Add(bag.gameObject);
            popup.BagsListFill.Add(Img("Fill", bag.transform, "SlicesLevel/BagFill"));
        }
        popup.WatchAdButton = Btn("WatchAdButton", p);
        Txt("Text", popup.WatchAdButton.transform, "Double for an ad");
        popup.DoubleResourcesButton = Btn("DoubleResourcesButton", p);
        popup.BuyPriceText = Txt("BuyPriceText", popup.DoubleResourcesButton.transform);
        popup.BuxImage = Img("BuxImage", popup.DoubleResourcesButton.transform, "UI/Bux");
        popup.RestartBtn = Btn("RestartBtn", p);
        Txt("Text", popup.RestartBtn.transform, "Replay");
        popup.ToBackery = Btn("ToBackery", p);
        Txt("Text", popup.ToBackery.transform, "To bakery");
        popup.flawlessEffect = Obj("FlawlessEffect", p);
        popup.flawlessEffect.SetActive(false);
        level.FinalPopup = popup;
        level.gameObject.SetActive(false);
    }

    /// <summary>A bag of the slices bar: the bag, its two fill states and the ready mark.</summary>
    static SlicesBagInBar SliceBag(string name, Transform parent)
    {
        var bag = Add<SlicesBagInBar>(name, parent);
        var t = bag.transform;
        Add<SpriteRenderer>("Bag", t).sprite = Art("SlicesLevel/Bag");
        bag.State2 = Obj("State2", t);
        bag.Renderer1 = Add<SpriteRenderer>("Fill", bag.State2.transform);
        bag.Renderer1.sprite = Art("SlicesLevel/BagFill2");
        bag.State3 = Obj("State3", t);
        bag.Renderer2 = Add<SpriteRenderer>("Fill", bag.State3.transform);
        bag.Renderer2.sprite = Art("SlicesLevel/BagFill3");
        bag.Ready = Add<SpriteRenderer>("Ready", t).gameObject;
        bag.Ready.GetComponent<SpriteRenderer>().sprite = Art("SlicesLevel/BagReady");
        return bag;
    }
}
