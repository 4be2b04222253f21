/*
 * Adds the top panel and the remaining home pieces: the energy bar, the fair controller with its
 * balloons and confetti, the fair buttons, four fair buildings, the sale button, the
 * starting-package popup, the to-market button, the grass, and the achievements and leaderboard
 * buttons. It reads PopupsLayer, PopupsBlackBack, Home.Camera and the object named "Purchaser", so
 * all of these must already exist when it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>Lives, fair, fair buildings, sale and the small home components: the top panel with the energy bar,
    /// the fair buttons and the sale button; the fair controller, its balloons and confetti; the four fair buildings above the market; the
    /// starting-package popup; the back-to-market button; the grass; the achievements and leaderboard buttons.</summary>
    static partial void BuildHomeParts()
    {
        var top = Add<UIPannel>("TopUIPanel", HomeCanvas);
        Home.TopUIPanel = top;

        var energy = Add<EnergyBar>("EnergyBar", top.transform);
        Img("Sun", energy.transform, "UI/Sun");
        energy.LifesText = Txt("LifesText", energy.transform);
        energy.TimerText = Txt("TimerText", energy.transform);
        Home.EnergyBarGameObject = energy;

        Home.FairController = Obj("FairController", null, typeof(FairController));
        var balloons = Add<FairBaloons>("FairBaloons", null);
        balloons.FairBalloon = Prefab("FairBalloon");
        // Balloons spawn at x = -3, 0 and 3, all at y = -16, below the market line at -13.5.
        balloons.SpawnPositions = new List<Vector3> { new Vector3(-3, -16), new Vector3(0, -16), new Vector3(3, -16) };
        var confetti = Add<ConfettiContainer>("ConfettiContainer", HomeCanvas);
        for (int i = 1; i <= 3; i++) Img("Confetti" + i, confetti.transform, "Fair/Confetti").gameObject.AddComponent<ConfettiScript>();

        var fairButton = Btn("FairButton", top.transform).gameObject.AddComponent<FairButton>();
        fairButton.ButtonGameObject = fairButton.GetComponent<Button>();
        fairButton.ButtonGameObject.onClick.AddPersistentListener(fairButton.OnClicked);
        fairButton.TimerText = Txt("TimerText", fairButton.transform);
        Home.FairButtonGameObject = fairButton;
        Btn("FairBtn", top.transform).gameObject.AddComponent<FairBtn>();

        // Income and capacity as NewBuildingPopup tells them.
        var income = new[] { 3, 5, 7, 10 };
        // Income and capacity are read by index i - 1: building 3 earns 7 coins a minute and holds
        // 210.
        var capacity = new[] { 15, 75, 210, 600 };
        var buildings = Obj("FairBuildings", null).transform;
        buildings.position = new Vector3(0, -7.5f);
        Home.BuildingList = new List<FairBuilding>();
        for (int i = 1; i <= 4; i++)
        {
            var building = Obj("FairBuilding" + i, buildings, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<FairBuilding>();
            // Buildings stand 2 units apart, at x = -3, -1, 1 and 3, on the parent's y of -7.5.
            building.transform.localPosition = new Vector3(-3f + 2f * (i - 1), 0);
            building.Id = i;
            building.CoinsPerMinute = income[i - 1];
            building.Capacity = capacity[i - 1];
            building.BuildSprite = Art("FairBuildings/Building" + i);
            building.UnbuildSprite = Art("FairBuildings/Unbuilt" + i);
            building.CoinsText = Txt("CoinsText", building.transform);
            Home.BuildingList.Add(building);
        }

        var sale = Add<SaleController>("SaleController", top.transform);
        var saleButton = Btn("SaleButton", sale.transform, sale.OnSaleButtonClicked);
        Img("Icon", saleButton.transform, "UI/StartingPackage");
        sale.SaleButton = saleButton.gameObject;
        sale.TimerText = Txt("TimerText", saleButton.transform);
        Home.SaleControllerInstance = sale;

        // The starting-package popup is put on the popups canvas and given the shared black back.
        var package = Add<StartingPackagePopup>("StartingPackagePopup", PopupsLayer);
        package.BackGameObject = PopupsBlackBack;
        var p = package.transform;
        Txt("Title", p, "Starting package!");
        Txt("Text", p, "1000 flour, 55 bux and suns");
        // GameObject.Find returns only an active object with that name. It must find the Purchaser
        // made in BuildCore; if it finds nothing, GetComponent is called on null.
        Txt("Text", Btn("BuyButton", p, GameObject.Find("Purchaser").GetComponent<Purchaser>().BuyStartingPackage).transform, "Buy");
        Btn("CancelButton", p, package.Close);
        // All of the popup's children start hidden.
        foreach (Transform child in p) child.gameObject.SetActive(false);

        var toMarket = Btn("ToMarketBtn", HomeCanvas).gameObject.AddComponent<ToMarketkBtn>();
        toMarket.GetComponent<Button>().onClick.AddPersistentListener(toMarket.OnClicked);
        Txt("Text", toMarket.transform, "To market");
        Home.ReturnToMarketBtn = toMarket;

        var grass = Obj("Grass", null, typeof(SpriteRenderer)).AddComponent<GrassUtil>();
        grass.GetComponent<SpriteRenderer>().sprite = Art("Grass");
        // The grass is given the map camera's ScreenCamera, not the GUI camera.
        grass.Camera = Home.Camera.ScreenCamera;
        Home.GrassUtil = grass;

        var achievements = Btn("AchievementsButton", top.transform).gameObject.AddComponent<AchievementsButton>();
        achievements.ButtonImage = achievements.gameObject.AddComponent<Image>();
        achievements.ButtonImage.sprite = Art("UI/Achievements");
        achievements.LoggedInSprite = Art("UI/AchievementsLoggedIn");
        achievements.GetComponent<Button>().onClick.AddPersistentListener(achievements.OnClicked);
        Home.AchieveButton = achievements;

        var leaderBoard = Add<LeaderBoardsIcon>("LeaderBoardButton", top.transform);
        Img("Icon", leaderBoard.transform, "UI/LeaderBoard");
        leaderBoard.ScoreText = Txt("ScoreText", leaderBoard.transform);
        Home.LeaderBoardButton = leaderBoard.gameObject;
    }
}
