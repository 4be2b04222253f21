/*
 * Exercises the home scene end to end through the GameTest harness, mostly from a finished
 * tutorial with the coins and bux chosen by StartAfterTutorial. Each test drives the UI with Run
 * commands, then checks the Screen dump of a named object and the values saved through
 * SaveLoadController or PlayerPrefs. Logged captures what the commands log by swapping Debug.Sink,
 * which is how billing failures and the Facebook menu answers are read. Layer reads the ice-cream
 * game's poured layers by child index. The later tests cover the refusals and edge cases behind
 * the same jobs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The home scene's jobs as a player meets them: building and upgrading, the rating, the shop, the
/// not-enough-resources popup, the tutorial's name entry, the panels and dialogs, the ice-cream game, the Facebook menus.</summary>
public class HomeSceneTests : GameTest
{
    void StartAfterTutorial(int coins, int bux)
    {
        // Step 15 is the step the tests treat as the finished tutorial. The wait 1 runs a second
        // of the scene before the test's own commands.
        Saved("TutorialStep", 15);
        Saved("TotalCoins", coins);
        Saved("TotalBux", bux);
        Start();
        Run("wait 1");
    }

    /// <summary>The log lines written while the commands run.</summary>
    List<string> Logged(params string[] lines)
    {
        var log = new List<string>();
        var sink = UnityEngine.Debug.Sink;
        // Each log line goes into the list in the order it is written.
        UnityEngine.Debug.Sink = log.Add;
        try { Run(lines); }
        finally { UnityEngine.Debug.Sink = sink; }
        return log;
    }

    /// <summary>Waits for a customer, opens the order and taps its first pie.</summary>
    void BakeFirstOrder()
    {
        // The 20 s wait gives a customer's order popup time to appear before it is tapped.
        Run("wait 20", "click OrderPopup/OrderPopupImage", "click pie0/Button");
    }

    /// <summary>
    /// After one pour the container holds two children: the poured layer at index 0 and the next,
    /// not yet enabled, at index 1.
    /// </summary>
    static Image Layer(int i) { return Commands.Find("IceCreamGamePopup/Container").transform.GetChild(i).GetComponent<Image>(); }

    [Fact]
    public void AFieldIsBuiltAndUpgradedWithCoinsAndTheMillIsUpgraded()
    {
        StartAfterTutorial(2000, 20);
        Run("click field1/NotBuilt/BuildButton");
        Assert.Contains("\"Buy Garden 1 ?\"", Screen("ModalPopup"));
        Run("click ModalPopup/OkButton", "wait 1");
        Assert.Contains("MainText  \"Apple\"", Screen("NewResourcePopup"));
        Assert.Contains("GoFarmingButton", Screen("field1"));
        // Building the first field costs 10 coins, 2000 to 1990.
        Assert.Equal(1990, SaveLoadController.GetTotalCoins());

        Run("click NewResourcePopup/OkButton", "wait 1", "click field1/Built/UpgradeButton");
        Assert.Contains("\"Upgrade Garden 1 ?\"", Screen("UpgradePopup"));
        Run("click UpgradePopup/OkButton", "wait 1");
        Assert.Contains("MainText  \"Banana\"", Screen("NewResourcePopup"));
        Assert.Contains("Res2  image:ResourcesWithStroke/BananaResource", Screen("field1"));
        // The upgrade costs 50, 1990 to 1940.
        Assert.Equal(1940, SaveLoadController.GetTotalCoins());

        Run("click NewResourcePopup/OkButton", "wait 1", "click TutorialFinalPopup/OkButton", "wait 1", "click Mill/UpgradeButton");
        // The mill upgrade costs 1000, 1940 to 940, and the button then shows the next price,
        // 1500.
        Assert.Equal(940, SaveLoadController.GetTotalCoins());
        Assert.Contains("\"1500\"", Screen("Mill/UpgradeButton"));
        Assert.Equal(2, SaveLoadController.GetFieldProgressLevel(1));
        Assert.Equal(2, SaveLoadController.GetMillLevel());
    }

    [Fact]
    public void ThePieThatReachesANewRatingOpensItsPopupItsFairRewardStartsAndTheLeagueTableShowsThePlace()
    {
        Saved("TutorialStep", 15);
        // 34 pies sold at rating 7, so the next sale is the 35th.
        Saved("PIES_SOLD_KEY", 34);
        Saved("BAKERY_RATING_KEY", 7);
        Saved("BAKERY_NAME_KEY", "Alice");
        // 50 of every resource, so the order can be baked without a shortage popup.
        foreach (var r in SaveLoadController.ResourcesList) Saved(r, 50);
        Start();
        BakeFirstOrder();
        // The wait covers baking and the sale, which lifts the rating to 8.
        Run("wait 8");
        var popup = Screen("NewRatingPopup");
        Assert.Contains("\"Alice got in top 3 !\"", popup);
        Assert.Contains("FairReward", popup);
        Assert.DoesNotContain("ResourceReward", popup);
        Assert.Equal(8, SaveLoadController.GetBakeryRating());

        Run("click NewRatingPopup/OkButton", "wait 1");
        Assert.DoesNotContain("OkButton", Screen("NewRatingPopup"));
        // The fair reward starts a fair whose timer is under ten minutes, so only the prefix is
        // checked.
        Assert.Contains("TimerText  \"Fair 0", Screen("FairButton"));

        Run("click RatingButton", "wait 1");
        var league = Screen("BakeriesRatingPopup/Tab1");
        // The player's row: place 3, the name, 35 pies (34 + 1), and the selection backing that
        // marks it.
        Assert.Contains("Title  \"3 Alice\"\n    Rating  \"35\"\n    UserSelectionBack", league);
        Assert.Contains("Title  \"1 The CinnaMan\"", league);
    }

    [Fact]
    public void TheShopsBuyButtonsReachTheBillingWhichAnswersUnpaidAndTheLikeButtonGivesWheatOnce()
    {
        Saved("WheatResource", 0);
        StartAfterTutorial(100, 3);
        Run("click coinsField/ShopButton", "wait 1");
        // Clicks every bux pack in turn while capturing the log.
        var log = Logged(new[] { 10, 55, 120, 250, 700 }.Select(n => "click ShopPopup/Buy" + n + "BuxButton").ToArray());
        // The test billing logs OnPurchaseFailed with the product id between single quotes.
        // Split('\'')[1] takes that id, and the ids must come in click order.
        Assert.Equal(new[] { Purchaser.buy10Bux, Purchaser.buy55Bux, Purchaser.buy120Bux, Purchaser.buy150Bux, Purchaser.buy700Bux },
            log.Where(l => l.StartsWith("OnPurchaseFailed")).Select(l => l.Split('\'')[1]));
        // No purchase went through, so bux stays 3 in storage and on screen.
        Assert.Equal(3, SaveLoadController.GetTotalBux());
        Assert.Contains("Bux  \"3\"", Screen("coinsField"));

        Run("click ShopPopup/likeUsButton", "wait 1");
        // Liking the page grants 15 wheat.
        Assert.Equal(15, PlayerPrefs.GetInt("WheatResource"));
        Assert.Equal("https://www.facebook.com/ExampleGamePage/", Application.LastOpenedURL);
        Run("click coinsField/ShopButton", "wait 1");
        // Once given, the like button is gone from the shop.
        Assert.DoesNotContain("likeUsButton", Screen("ShopPopup"));
    }

    [Theory]
    [InlineData("PlayFieldButton", 0, 1, 9)]
    [InlineData("WatchAdButton", 6, 1, 10)]
    [InlineData("GetForBuxxButton", 6, 0, 10)]
    public void ShortOfWheatThePlayerPlaysTheMillWatchesAnAdOrPaysABux(string button, int wheat, int bux, int lives)
    {
        // No wheat, so the first order raises the not-enough-resources popup.
        Saved("WheatResource", 0);
        StartAfterTutorial(100, 1);
        BakeFirstOrder();
        var popup = Screen("NotEnoughResourcesPopup");
        Assert.Contains("ResourceImage  image:ResourcesWithStroke/WheatResource", popup);
        Assert.Contains("\"play mill\"", popup);

        // Each row traced: playing the mill opens the level and spends a life, 10 to 9, with no
        // wheat. The ad gives 6 wheat for nothing. Paying gives 6 wheat for the only bux, 1 to 0.
        Run("click NotEnoughResourcesPopup/" + button, "wait 3");
        Assert.Equal(button == "PlayFieldButton", Active("LevelController"));
        Assert.Equal(wheat, PlayerPrefs.GetInt("WheatResource"));
        Assert.Equal(bux, SaveLoadController.GetTotalBux());
        Assert.Equal(lives, SaveLoadController.GetLifesCount());
    }

    [Fact]
    public void ANewGamesMarketStandsOnTheHomeScreenAndItsFirstCustomerKeepsTheArrowAcrossARestart()
    {
        // No saved keys, so this is a fresh game starting in the tutorial level.
        Start();
        Run("wait 2.5", "click TutorialLevelPopup/OkButton", "hold Circle 2", "wait 1.5", "click ContinueBtn", "wait 6");
        float left = Camera.main.ScreenToWorldPoint(Vector3.zero).x, right = Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width, 0)).x;
        // Both market walls must lie within the visible x range of the main camera.
        Assert.InRange(Commands.Find("MenController/LeftWall").transform.position.x, left, right);
        Assert.InRange(Commands.Find("MenController/RightWall").transform.position.x, left, right);
        Assert.True(Active("TutorialManArrow"));

        Run("quit");
        Start();
        Run("wait 3");
        // Across the quit the tutorial stays at step 1 and the arrow to the first customer is
        // shown again.
        Assert.Equal(1, TutorialController.GetTutorialStep());
        Assert.True(Active("TutorialManArrow"));
    }

    [Fact]
    public void AfterTheFirstHarvestTheBakeryIsNamedAndTheStovesArrowLeadsToTheLeagueTable()
    {
        Saved("TutorialStep", 8);
        // Step 8 with the first field built.
        Saved("FieldBuilt1", "True");
        Start();
        Run("click field1/Built/GoFarmingButton", "wait 3");
        // Plays the field until the win popup appears, holding whichever circle is shown. The
        // 30-round bound keeps the test from running forever.
        for (int i = 0; i < 30 && !Screen("FinalLevelPopup").Contains("\"You Won:\""); i++)
            Run(Active("StaticCircle") ? "hold StaticCircle 1.5" : Active("Circle") ? "hold Circle 1.5" : "wait 0.5");
        Run("click ContinueBtn", "wait 2");
        // The harvest moves the tutorial to step 9, the naming step, with an empty field.
        Assert.Equal(9, TutorialController.GetTutorialStep());
        Assert.Contains("InputTextField  input:\"\"", Screen("EnterBakeryNamePopup"));

        // An emptied name falls back to the default one.
        Run("type InputTextField ");
        Assert.Contains("\"Dream Pies\"", Screen("BakeryName"));
        Run("type InputTextField Alice", "click EnterBakeryNamePopup/OkButton", "wait 1");
        Assert.DoesNotContain("InputTextField", Screen("EnterBakeryNamePopup"));
        Assert.Contains("\"Alice\"", Screen("BakeryName"));
        Assert.Equal(10, TutorialController.GetTutorialStep());
        // At step 10 the stove carries the arrow toward the league table.
        Assert.Contains("TutorialArrow", Screen("Stove1"));

        Run("click RatingButton", "wait 1");
        Assert.Contains("Tab1", Screen("BakeriesRatingPopup"));
        Assert.DoesNotContain("TutorialArrow", Screen("Stove1"));
        // Opening the rating removes the arrow and advances to step 11.
        Assert.Equal(11, TutorialController.GetTutorialStep());
    }

    [Fact]
    public void PanelsOpenAndCloseSoundStaysOffAndDeletedProgressStartsANewGame()
    {
        Saved("WheatResource", 7);
        StartAfterTutorial(100, 2);
        Run("click ResourcesPanelButton", "wait 1");
        // The dump nests the image, closed image and count text under the wheat entry, so all four
        // lines are matched together.
        Assert.Contains("WheatResource\n      OpenedImage  image:ResourcesWithStroke/WheatResource\n      ClosedImage\n      CountText  \"7\"",
            Screen("ResourcesPanel"));
        // Panels open at the viewport centre, compared as Vector2 so depth is ignored.
        var centre = (Vector2)LevelCamera.Instance().ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
        Assert.Equal(centre, (Vector2)Commands.Find("ResourcesPanel").transform.position);
        // The second click on the resources button closes that panel before the pies panel opens.
        Run("click ResourcesPanelButton", "click PiesPanelButton", "wait 1");
        Assert.False(Active("ResourcesPanel"));
        Assert.Contains("PiesContainer", Screen("PiesPanel"));
        Assert.Equal(centre, (Vector2)Commands.Find("PiesPanel").transform.position);
        Run("click PiesPanel/CloseButton", "wait 1");
        Assert.False(Active("PiesPanel"));

        Run("click SoundIcon", "quit");
        Start();
        // The sound setting survives the quit.
        Assert.Contains("image:UI/soundOff", Screen("SoundIcon"));
        Run("click DeleteProgressButton", "wait 1");
        Assert.Contains("\"Delete all progress?\"", Screen("DeleteProgressPopup"));
        Run("click DeleteProgressPopup/OkButton", "wait 1", "quit");
        // Deleting progress and quitting leaves PlayerPrefs empty.
        Assert.Empty(PlayerPrefs.All);

        Start();
        Run("wait 2.2");
        Assert.Contains("\"Tap and hold on a resource to grow it!\"", Screen("TutorialLevelPopup"));
        // A new game starts with 5 bux and sound on, since the saved setting is gone.
        Assert.Equal(5, SaveLoadController.GetTotalBux());
        Assert.Contains("image:UI/soundOn", Screen("SoundIcon"));
    }

    [Fact]
    public void AHeldColourButtonPoursALayerOfIceCreamAndEscapeClosesTheGame()
    {
        StartAfterTutorial(100, 2);
        Run("click IceCreamGameButton", "wait 1", "hold RedBtn 2");
        // One held pour leaves two children named Layer.
        Assert.Equal(2, Screen("IceCreamGamePopup/Container").Split('\n').Count(l => l.Trim() == "Layer"));
        Assert.True(Layer(0).enabled);
        // The red button pours (221, 21, 21) out of 255.
        Assert.Equal(new Color(221f / 255, 21f / 255, 21f / 255), Layer(0).color);
        // Held for two seconds, the layer grows wider than the 1.5 minimum.
        Assert.True(((RectTransform)Layer(0).transform).rect.width > 1.5f);
        // The next layer waits, disabled, for the following pour.
        Assert.False(Layer(1).enabled);

        Run("key escape", "wait 1");
        Assert.DoesNotContain("Container", Screen("IceCreamGamePopup"));
    }

    [Fact]
    public void TheFacebookMenusLogAnEventAndAnswerTheirLinkAndTokenButtons()
    {
        Scene.BuildFacebook();
        // Commands runs on its own clock here, not real time.
        Host = new Commands(Out, realTime: false);
        var log = Logged("click Log FB App Event", "click Get App Link", "click Fetch Deferred App Link", "click Refresh Access Token");
        // Expected in order: the logged event, the analytics hint, an empty JSON object for each
        // app-link query, and the token refresh refused without login.
        Assert.Equal(new[] { "FB app event: fb_mobile_achievement_unlocked",
            "You may see results showing up at https://www.facebook.com/analytics/", "{}", "{}", "Not logged in" }, log);
    }

    // The rules under these jobs.

    [Fact]
    public void WithTooFewCoinsNoFieldIsBuiltAndTheMillIsNotUpgraded()
    {
        StartAfterTutorial(5, 0);
        Run("click field1/NotBuilt/BuildButton", "wait 1");
        // With 5 coins the field cannot be built, and the sell-more-pies popup opens instead.
        Assert.Contains("OkButton", Screen("SellMorePiesPopup"));
        Assert.False(SaveLoadController.IsFieldBuilt(1));
        Assert.Contains("BuildButton", Screen("field1"));

        Run("click SellMorePiesPopup/CancelButton", "wait 1");
        // The mill button shows as off, and clicking it changes neither the level nor the coins.
        Assert.Contains("UpgradeButton  [button off]", Screen("Mill"));
        Run("click Mill/UpgradeButton");
        Assert.Equal(1, SaveLoadController.GetMillLevel());
        Assert.Equal(5, SaveLoadController.GetTotalCoins());
    }

    [Fact]
    public void WithoutBuxBuyingTheMissingResourceOpensTheShopAndGivesNothing()
    {
        Saved("WheatResource", 0);
        StartAfterTutorial(100, 0);
        BakeFirstOrder();
        Run("click GetForBuxxButton", "wait 1");
        // With no bux, the buy button opens the shop; the missing wheat is not granted and nothing
        // is charged.
        Assert.Contains("Buy10BuxButton", Screen("ShopPopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("WheatResource"));
        Assert.Equal(0, SaveLoadController.GetTotalBux());
    }

    [Fact]
    public void AColourButtonLetGoAtOnceStillPoursTheNarrowestLayer()
    {
        StartAfterTutorial(100, 2);
        Run("click IceCreamGameButton", "wait 1", "click GreenBtn", "wait 2");
        // A click releases at once, so the layer has exactly the minimum width of 1.5.
        Assert.Equal(1.5f, ((RectTransform)Layer(0).transform).rect.width, 3);
        // The green button pours (4, 202, 54) out of 255.
        Assert.Equal(new Color(4f / 255, 202f / 255, 54f / 255), Layer(0).color);
        Assert.Equal(2, Commands.Find("IceCreamGamePopup/Container").transform.childCount);
    }

    [Fact]
    public void TheIceCreamGameClosedMidPourPoursAfreshWhenOpenedAgain()
    {
        StartAfterTutorial(100, 2);
        // Closes the game 0.3 s into a pour.
        Run("click IceCreamGameButton", "wait 1", "hold RedBtn 0.3", "key escape", "wait 1.5");
        Run("click IceCreamGameButton", "wait 1", "hold RedBtn 2");
        // On reopening, a full hold still pours exactly one layer plus the waiting next one.
        Assert.Equal(2, Commands.Find("IceCreamGamePopup/Container").transform.childCount);
        Assert.True(Layer(0).enabled);
    }

    [Fact]
    public void AColourButtonPressedWhileTheIceCreamGameOpensPoursNothingYet()
    {
        StartAfterTutorial(100, 2);
        // The press comes before the second-long opening wait and pours nothing. The full hold
        // after it gives the usual two children.
        Run("click IceCreamGameButton", "hold RedBtn 0.1", "wait 1", "hold RedBtn 2");
        Assert.Equal(2, Commands.Find("IceCreamGamePopup/Container").transform.childCount);
        Assert.True(Layer(0).enabled);
    }

    [Fact]
    public void ACustomerShortOfLemonadeGetsItForBuxAndPaysForIt()
    {
        Saved("ManOrderType1PieTypesCount", 1);
        Saved("ManOrderType10PieTypeKey", "lem0");
        Saved("ManOrderType10PieCountKey", 1);
        // One lemonade for 3 coins.
        Saved("ManOrderType1OrderPriceKey", 3);
        Saved("ManOrderType1OrderCurrencyKey", "coin");
        StartAfterTutorial(10, 5);
        Run("wait 2", "click Man1/OrderPopup/OrderPopupImage", "click LemonadesContainer/lem0/Button");
        // With no lemonade in stock, the popup offers 3 for 1 bux.
        Assert.Contains("\"Get 3 for 1\"", Screen("NotEnoughLemonadesPopup"));

        Run("click NotEnoughLemonadesPopup/GetForBuxxButton", "wait 1");
        // 5 bux minus 1.
        Assert.Equal(4, SaveLoadController.GetTotalBux());
        // 3 now in stock against 1 needed.
        Assert.Contains("\"3/1\"", Screen("LemonadesContainer"));

        Run("click LemonadesContainer/lem0/Button", "wait 8");
        // Serving the order and waiting out the sale pays 3 coins, 10 to 13, and counts one
        // lemonade sold.
        Assert.Equal(13, SaveLoadController.GetTotalCoins());
        Assert.Equal(1, PlayerPrefs.GetInt(SaveLoadController.LemonadesSoldKey));
    }

    [Fact]
    public void ADragScrollsTheMapUpAndTheToMarketButtonScrollsItBack()
    {
        // Step 6 is the scrolling step.
        Saved("TutorialStep", 6);
        Start();
        var camera = GameObject.Find("MapCamera").transform;
        Run("wait 1", "drag 0 -6 0 -14");
        // The drag moves the map camera up to about y = -1.08 and advances the tutorial to 7.
        Assert.Equal(-1.08f, camera.position.y, 1);
        Assert.Equal(7, TutorialController.GetTutorialStep());
        Assert.False(Active("ToMarketBtn"));

        Run("drag 0 -2 0 -20", "wait 1");
        // A longer drag scrolls far enough for the To market button to appear.
        Assert.Contains("\"To market\"", Screen("ToMarketBtn"));
        Run("click ToMarketBtn", "wait 2");
        // The button scrolls the camera back to y = -9.08 and then hides itself.
        Assert.Equal(-9.08f, camera.position.y, 2);
        Assert.False(Active("ToMarketBtn"));
    }

    [Fact]
    public void SignInAnswersNotSignedInRateUsOpensTheStoreAndANewCropIsShared()
    {
        StartAfterTutorial(2000, 0);
        // Sign-in is recorded as denied, so the achievements button only shows its icon.
        Assert.True(SaveLoadController.IsLoginDenied());
        Run("click AchievementsButton");
        Assert.Contains("image:UI/Achievements ", Screen("AchievementsButton"));
        Run("click RateUsButton");
        // Rate us opens the store page for the app.
        Assert.StartsWith("market://details?id=", Application.LastOpenedURL);

        Run("click field1/NotBuilt/BuildButton", "click ModalPopup/OkButton", "wait 1", "click NewResourcePopup/ShareBtn", "wait 1");
        Assert.StartsWith("https://www.facebook.com/dialog/feed?app_id=", Application.LastOpenedURL);
        // Sharing the new crop opens a feed dialog whose query names the crop's image and message;
        // the popup then closes.
        Assert.Contains("shareImages/AppleResource.png&name=I%27ve+opened+Apple%21", Application.LastOpenedURL);
        Assert.DoesNotContain("OkButton", Screen("NewResourcePopup"));
    }
}
