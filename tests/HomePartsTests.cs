/*
 * Drives the home scene through the GameTest harness and checks what a player would see. Each test
 * seeds PlayerPrefs with Saved, launches with Start, plays scripted commands with Run, then checks
 * both the text dump from Screen and the values SaveLoadController reads back. Reopen stands in
 * for real closed time: it shifts every stored time key into the past before the next Start, so
 * lives, fair and sale timers all see the gap. Most tests save TutorialStep as 14 or 15 first,
 * which sets where the tutorial stands when the scene loads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The home scene's lives, fair, fair buildings, sale and resources panel button as a player meets them. Time while the game is
/// closed passes by moving the saved deadlines and close time back, never by sleeping.</summary>
public class HomePartsTests : GameTest
{
    /// <summary>Quits and starts again as if the game had stayed closed the given seconds: every saved deadline and
    /// the close time moved that far back.</summary>
    void Reopen(float closedSeconds)
    {
        // The quit comes before the rewrite, so whatever the game stores while quitting is among
        // the values shifted and cannot overwrite them afterwards.
        Run("quit");
        // Keys are matched by substring, plus GameCloseTime exactly. ToList takes the matches
        // before Saved starts writing to PlayerPrefs. Each value is a DateTime.ToBinary long kept
        // as a string. For example, Reopen(170) turns a deadline 179 s ahead into one 9 s ahead.
        foreach (var key in PlayerPrefs.All.Select(p => p.Key).Where(k => k.Contains("TimeLeft") || k.Contains("TimeStamp") || k == "GameCloseTime").ToList())
            Saved(key, DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key))).AddSeconds(-closedSeconds).ToBinary());
        // Start loads the shifted values, so the scene works out elapsed time as if closedSeconds
        // had passed.
        Start();
    }

    /// <summary>
    /// Range(6, 10) yields 6 to 15, the ten order slots a fair fills. A slot counts when it holds
    /// at least one pie type, so this is 10 during a fair and 0 once it ends.
    /// </summary>
    static int FairOrders() { return Enumerable.Range(6, 10).Count(i => OrdersManager.GetPieTypesCountInOrder("ManOrderType" + i) > 0); }

    [Fact]
    public void TheResourcesPanelButtonStandsInTheTopRightCornerOnScreen()
    {
        Saved("TutorialStep", 15);
        Start();
        // The top-right screen corner in world space. The button's right edge is its centre x plus
        // half its rect width, compared to two decimal places.
        var corner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height));
        var button = (RectTransform)GameObject.Find("ResourcesPanelButton").transform;
        Assert.Equal(corner.x, button.position.x + button.rect.width / 2, 2);
    }

    [Fact]
    public void ALevelSpendsALifeThatComesBackAfterTheRestoreTimeCountingTheTimeClosed()
    {
        Saved("TutorialStep", 14);
        Start();
        Run("click Mill/GoFarmingButton");
        // Starting a level spends one life, 10 to 9, and the restore timer starts below three
        // minutes.
        Assert.Contains("LifesText  \"9\"", Screen("EnergyBar"));
        Assert.Contains("TimerText  \"02:59\"", Screen("EnergyBar"));

        // About 179 s were left. Reopen(170) leaves about 9 s, and the following wait 10 crosses
        // zero, so the life comes back and the bar reads Full.
        Reopen(170);
        Assert.Contains("LifesText  \"9\"", Screen("EnergyBar"));
        Assert.Contains("TimerText  \"00:09\"", Screen("EnergyBar"));
        Run("wait 10");
        Assert.Contains("LifesText  \"10\"", Screen("EnergyBar"));
        Assert.Contains("TimerText  \"Full\"", Screen("EnergyBar"));
        // Checks the saved count as well as the label.
        Assert.Equal(10, SaveLoadController.GetLifesCount());
    }

    [Fact]
    public void LivesComeBackOnlyUpToTheMaximumAndAFullBarStartsItsTimerAfresh()
    {
        Saved("TutorialStep", 14);
        Saved("EnergyTypeLifesLeft", 7);
        // A deadline an hour in the past is worth far more than the three lives missing from 7,
        // yet the count stops at EnergyMaxCount.
        Saved("EnergyTypeTimeLeft0", DateTime.Now.AddHours(-1).ToBinary());
        Start();
        Run("wait 1");
        Assert.Contains("LifesText  \"10\"", Screen("EnergyBar"));
        Assert.Equal(SaveLoadController.EnergyMaxCount, SaveLoadController.GetLifesCount());

        Run("click Mill/GoFarmingButton", "wait 1");
        Assert.Contains("LifesText  \"9\"", Screen("EnergyBar"));
        // The timer runs from the new spend, 02:58 after the extra second, and not from the old
        // deadline an hour back.
        Assert.Contains("TimerText  \"02:58\"", Screen("EnergyBar"));
    }

    [Fact]
    public void TheFairButtonStartsAFairForItsCustomersAndItsEndShowsTheCoinsEarned()
    {
        Saved("TutorialStep", 14);
        // One opened building, so FairBuilding1 earns coins during the fair.
        Saved("BuildingsCount", 1);
        Start();
        Run("click FairButton");
        Assert.Contains("FairButton  [button off]", Screen("FairButton"));
        // The button is off while the fair runs, and the timer starts just under five minutes.
        Assert.Contains("TimerText  \"Fair 04:59\"", Screen("FairButton"));
        Assert.Equal(10, FairOrders());

        // The first building earns 3 coins a minute, twice as fast during the fair.
        Run("wait 20", "click FairBuilding1");
        // 20 s at the doubled 6 coins a minute gives 2 coins.
        Assert.Equal(2, SaveLoadController.GetFairCoins());

        // 300 s closed takes the fair past its end. The ending is found at start: the fair is
        // over, the orders are gone, and the popup reports the 2 coins.
        Reopen(300);
        Assert.False(SaveLoadController.IsFairActve());
        Assert.Equal(0, FairOrders());
        Assert.Contains("CoinsEarnedAmountText  \"2\"", Screen("FairEndedPopup"));
        Assert.Contains("FairButton  [button off]", Screen("FairButton"));
        Run("wait 2");
        // None of Confetti1, Confetti2 or Confetti3 is still active two seconds after the end.
        Assert.DoesNotContain(new[] { 1, 2, 3 }, i => Active("Confetti" + i));
    }

    [Fact]
    public void AFairStartsForItsCustomersOnceTheConfettiIsGone()
    {
        Saved("TutorialStep", 14);
        Start();
        // With the confetti removed first, the fair must still fill all ten order slots.
        UnityEngine.Object.Destroy(GameObject.Find("ConfettiContainer"));
        Run("wait 1", "click FairButton", "wait 1");
        Assert.Equal(10, FairOrders());
    }

    [Fact]
    public void ARunningFairGoesOnAcrossARestartCountingTheTimeClosed()
    {
        Saved("TutorialStep", 14);
        Start();
        Run("click FairButton", "wait 10");
        Reopen(100);
        Assert.True(SaveLoadController.IsFairActve());
        // 10 s played plus 100 s closed leaves about 190 s of the 300, shown as 03:09 once a tick
        // has passed.
        Assert.Contains("TimerText  \"Fair 03:09\"", Screen("FairButton"));
        Assert.Equal(10, FairOrders());
        // While the fair still runs, the end popup has no coin text.
        Assert.DoesNotContain("CoinsEarnedAmountText", Screen("FairEndedPopup"));
    }

    [Fact]
    public void AFairBuildingIsBoughtWithBuxAndEarnsCoinsToCollect()
    {
        Saved("TutorialStep", 14);
        Saved("BuildingsCount", 1);
        Saved("TotalBux", 100);
        Start();
        Run("click FairBuilding2");
        var popup = Screen("BuyNewBuildingPopup");
        Assert.Contains("\"Buy 50\"", popup);
        Assert.Contains("\"5 coins/min\"", popup);

        Run("click BuyNewBuildingPopup/OkButton");
        // 100 bux minus the 50 price.
        Assert.Equal(50, SaveLoadController.GetTotalBux());
        Assert.Equal(2, SaveLoadController.GetOpenedBuildingsNumber());
        Assert.Contains("FairBuilding2  sprite:FairBuildings/Building2", Screen("FairBuildings"));

        Run("click NewBuildingPopup/OkButton", "wait 24");
        // 24 s at 5 coins a minute gives 2 coins, held in the building up to its capacity of 75.
        Assert.Contains("CoinsText  \"2/75\"", Screen("FairBuilding2"));
        int coins = SaveLoadController.GetTotalCoins();
        Run("click FairBuilding2");
        // Tapping moves the held coins into the total and empties the building.
        Assert.Equal(coins + 2, SaveLoadController.GetTotalCoins());
        Assert.Contains("CoinsText  \"0/75\"", Screen("FairBuilding2"));
    }

    [Fact]
    public void TheLastLifeSpentOffersTheSaleWhosePackageGrantsNothingUnpaidAndEndsTheSaleOncePaid()
    {
        Saved("TutorialStep", 14);
        Saved("EnergyTypeLifesLeft", 1);
        // One life left, with its restore deadline 100 s away.
        Saved("EnergyTypeTimeLeft0", DateTime.Now.AddSeconds(100).ToBinary());
        Start();
        Assert.False(Active("SaleButton"));
        // Entering the level spends the last life; the exit popup brings the player back home.
        Run("click Mill/GoFarmingButton", "click ReturnFromLevelButton", "click LevelExitPopup/OkButton", "wait 1");
        Assert.Equal(0, SaveLoadController.GetLifesCount());
        // The sale timer starts at 24 hours. Only the prefix is checked, so a tick or two of drift
        // still matches.
        Assert.Contains("TimerText  \"23:59:5", Screen("SaleButton"));

        int bux = SaveLoadController.GetTotalBux();
        Run("click SaleButton");
        Assert.Contains("\"Starting package!\"", Screen("StartingPackagePopup"));
        Run("click StartingPackagePopup/BuyButton", "wait 1");
        // An unpaid purchase grants nothing: bux, lives and wheat are unchanged, and the sale
        // stays offered.
        Assert.Equal(bux, SaveLoadController.GetTotalBux());
        Assert.Equal(0, SaveLoadController.GetLifesCount());
        Assert.Equal(0, PlayerPrefs.GetInt("WheatResource"));
        Assert.True(Active("SaleButton"));
        Assert.Contains("BuyButton", Screen("StartingPackagePopup"));

        // Makes the next purchase through the test billing succeed.
        UnityEngine.Purchasing.UnityPurchasing.TestPaysNextPurchase = true;
        Run("click StartingPackagePopup/BuyButton", "wait 1");
        // The paid package grants 55 bux and a full bar of lives, and the sale button goes away.
        Assert.Equal(bux + 55, SaveLoadController.GetTotalBux());
        Assert.Equal(SaveLoadController.EnergyMaxCount, SaveLoadController.GetLifesCount());
        Assert.False(Active("SaleButton"));
        Assert.DoesNotContain("BuyButton", Screen("StartingPackagePopup"));
    }

    [Fact]
    public void WithNoLivesTheSunPopupSellsAFullBarForBuxAndThreeLivesForAnAd()
    {
        Saved("TutorialStep", 14);
        Saved("TotalBux", 6);
        Saved("EnergyTypeLifesLeft", 0);
        Saved("EnergyTypeTimeLeft0", DateTime.Now.AddHours(1).ToBinary());
        Start();
        Run("click Mill/GoFarmingButton", "wait 1", "click MoreSunPopup/BuyButtonButton", "wait 1");
        Assert.Contains("\"10\"", Screen("EnergyBar"));
        // A full bar costs 5 bux, 6 to 1.
        Assert.Equal(1, SaveLoadController.GetTotalBux());

        // Resets lives to zero for a second start; bux stays at 1.
        Saved("EnergyTypeLifesLeft", 0);
        Start();
        Run("click Mill/GoFarmingButton", "wait 1", "click MoreSunPopup/WatchAdButton", "wait 1");
        Assert.Contains("\"3\"", Screen("EnergyBar"));
        // The ad grants three lives and charges no bux.
        Assert.Equal(1, SaveLoadController.GetTotalBux());
    }

    [Theory]
    [InlineData("lem0", "LemonadesContainer", "NotEnoughLemonadesPopup")]
    [InlineData("slice0", "SlicesContainer", "NotEnoughSlicesPopup")]
    public void WithNoLivesACustomersLevelShowsTheSunPopupAndLeavesTheSceneFree(string drink, string container, string popup)
    {
        Saved("TutorialStep", 15);
        Saved("ManOrderType1PieTypesCount", 1);
        Saved("ManOrderType10PieTypeKey", drink);
        Saved("ManOrderType10PieCountKey", 1);
        Saved("EnergyTypeLifesLeft", 0);
        Saved("EnergyTypeTimeLeft0", DateTime.Now.AddHours(1).ToBinary());
        Start();
        // The saved order keys give Man1 a one-item order of the drink under test. Choosing it
        // with no stock opens that drink's not-enough popup.
        Run("wait 2", "click Man1/OrderPopup/OrderPopupImage", "click " + container + "/" + drink + "/Button", "click ManOrderList/CloseButton", "wait 1");
        Run("click " + popup + "/PlayFieldButton", "wait 1");
        // With no lives, playing from the not-enough popup opens the sun popup instead of a level.
        Assert.Contains("CancelButton", Screen("MoreSunPopup"));

        // Once the sun popup is cancelled, the scene must still accept input, shown here by a fair
        // starting.
        Run("click MoreSunPopup/CancelButton", "wait 1", "click FairButton");
        Assert.Contains("TimerText  \"Fair 04:59\"", Screen("FairButton"));
    }
}
