/*
 * Plays the field level through host command lines. It runs the tutorial's first level, the
 * go-farming buttons of a field and of the mill, and growing by holding circles. It then checks
 * the result popup and its doubling, and leaving through the exit popup. Tests write the save,
 * then Start and Run. They read the outcome from the printed popup, from PlayerPrefs and from
 * SaveLoadController. StartWithField1 marks field 1 as built and the tutorial as past step 15.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The field level as a player meets it: the tutorial's first level, a field's and the mill's go-farming
/// buttons, growing circles by holding them, the result popup and its doubling, leaving through the exit popup.</summary>
public class FieldLevelTests : GameTest
{
    void StartWithField1()
    {
        Saved("TutorialStep", 15);
        Saved("FieldBuilt1", "True");
        Start();
    }

    /// <summary>Holds each circle still on the field until the result popup shows.</summary>
    void GrowAll()
    {
        // At most 30 rounds, each holding a still circle first, else a moving one, for 1.5
        // seconds, or waiting half a second when no circle is shown, until the popup's black back
        // appears.
        for (int i = 0; i < 30 && !Active("FinalLevelPopup/BlackBack"); i++)
            Run(Active("StaticCircle") ? "hold StaticCircle 1.5" : Active("Circle") ? "hold Circle 1.5" : "wait 0.5");
    }

    /// <summary>
    /// Reads the digits after WonCount1 in the printed popup; int.Parse throws when the popup shows
    /// no count.
    /// </summary>
    int WonCount() { return int.Parse(Regex.Match(Screen("FinalLevelPopup"), "WonCount1  \"(\\d+)\"").Groups[1].Value); }

    /// <summary>
    /// Home means the map camera is found and the level controller is not.
    /// </summary>
    static void AtHome()
    {
        Assert.True(Active("MapCamera"));
        Assert.False(Active("LevelController"));
    }

    [Fact]
    public void ANewGameStartsInTheTutorialsFirstLevelAndItsWheatGoesHome()
    {
        Start();
        Run("wait 2.2");
        var tutorial = Screen("TutorialLevelPopup");
        Assert.Contains("\"Hi!\"", tutorial);
        Assert.Contains("\"Tap and hold on a resource to grow it!\"", tutorial);
        Assert.Contains("OkButton", tutorial);

        // The return button is off in this level, so Escape doesn't offer to leave it.
        Run("click TutorialLevelPopup/OkButton", "key escape");
        Assert.DoesNotContain("OkButton", Screen("LevelExitPopup"));

        // Holding the single circle for two seconds wins one wheat; the popup shows no doubling
        // button in this level.
        Run("hold Circle 2", "wait 1.5");
        var popup = Screen("FinalLevelPopup");
        Assert.Contains("\"You Won:\"", popup);
        Assert.Contains("WonResource1  image:ResourcesWithStroke/WheatResource", popup);
        Assert.Contains("WonCount1  \"1\"", popup);
        Assert.False(Active("DoubleResourcesButton"));

        Run("click ContinueBtn", "wait 1");
        AtHome();
        Assert.Equal(1, TutorialController.GetTutorialStep());
        Assert.Equal(11, PlayerPrefs.GetInt("WheatResource"));
        // The tutorial level costs no life.
        Assert.Equal(SaveLoadController.InitialLifesCount, SaveLoadController.GetLifesCount());
    }

    [Fact]
    public void EscapeBeforeTheTutorialsOkButtonShowsClosesThePopupForGood()
    {
        Start();
        Run("wait 1", "key escape", "wait 2");
        Assert.DoesNotContain("OkButton", Screen("TutorialLevelPopup"));
    }

    [Fact]
    public void AFieldLevelSpendsALifeItsWinningsDoubleForABuxAndTheNextStartKeepsThem()
    {
        StartWithField1();
        Run("click field1/Built/GoFarmingButton", "wait 3");
        // Entering a field level spends one life.
        Assert.Equal(SaveLoadController.InitialLifesCount - 1, SaveLoadController.GetLifesCount());
        Assert.Contains("image:LevelPopupIcons/AppleResource", Screen("LevelUIBar"));

        GrowAll();
        Assert.Contains("WonResource1  image:ResourcesWithStroke/AppleResource", Screen("FinalLevelPopup"));
        int won = WonCount();
        Assert.True(won > 0);
        // The winnings are saved already while the popup shows, before Continue.
        Assert.Equal(won, PlayerPrefs.GetInt("AppleResource"));

        Run("click DoubleResourcesButton");
        var popup = Screen("FinalLevelPopup");
        Assert.Equal(2 * won, WonCount());
        // After one doubling, both the ad and the bux buttons are turned off.
        Assert.Contains("WatchAdButton  [button off]", popup);
        Assert.Contains("DoubleResourcesButton  [button off]", popup);
        Assert.Equal(2 * won, PlayerPrefs.GetInt("AppleResource"));
        Assert.Equal(4, SaveLoadController.GetTotalBux());

        Run("click ContinueBtn", "wait 1");
        AtHome();
        int coins = SaveLoadController.GetTotalCoins();
        // Quitting and starting again checks that bux, coins, lives and the apples were kept in
        // the save.
        Run("quit");

        Start();
        Run("wait 0.5");
        Assert.False(Active("LevelController"));
        Assert.Contains("Bux  \"4\"", Screen("coinsField"));
        Assert.Contains("Coins  \"" + coins + "\"", Screen("coinsField"));
        Assert.Contains("LifesText  \"9\"", Screen("EnergyBar"));
        Assert.Equal(2 * won, SaveLoadController.ResourcesDictionary["AppleResource"]);
        Assert.Contains("GoFarmingButton", Screen("field1"));
    }

    [Fact]
    public void PlayAgainStartsTheLevelAfreshForALifeAndItsNewCirclesGrow()
    {
        StartWithField1();
        Run("click field1/Built/GoFarmingButton", "wait 3");
        GrowAll();
        int first = WonCount();

        Run("click RestartBtn", "wait 3");
        Assert.False(Active("FinalLevelPopup/BlackBack"));
        Assert.True(Active("Circle") || Active("StaticCircle"));
        // Play again spends a second life and lays out new circles.
        Assert.Equal(SaveLoadController.InitialLifesCount - 2, SaveLoadController.GetLifesCount());
        GrowAll();
        Assert.Contains("\"You Won:\"", Screen("FinalLevelPopup"));
        Assert.True(WonCount() > 0);
        // Both rounds' apples add up in the save.
        Assert.Equal(first + WonCount(), PlayerPrefs.GetInt("AppleResource"));
    }

    [Fact]
    public void TheMillGrowsWheatByItsLevelAndWithoutBuxOnlyAnAdDoublesIt()
    {
        Saved("TutorialStep", 15);
        Saved("MillLevel", 2);
        Saved("TotalBux", 0);
        Saved("WheatResource", 0);
        Start();
        Run("click Mill/GoFarmingButton", "wait 3");
        Assert.Equal(SaveLoadController.InitialLifesCount - 1, SaveLoadController.GetLifesCount());
        // Mill level 2 lays out seven wheat shadows in the bar.
        Assert.Equal(7, Regex.Matches(Screen("LevelUIBar"), "Shadow  image:LevelPopupIcons/WheatResource").Count);

        GrowAll();
        Assert.Contains("WonResource1  image:ResourcesWithStroke/WheatResource", Screen("FinalLevelPopup"));
        int won = WonCount();
        // With no bux the doubling button is off, so clicking it changes neither the count nor the
        // save.
        Assert.Contains("DoubleResourcesButton  [button off]", Screen("FinalLevelPopup"));
        Run("click DoubleResourcesButton");
        Assert.Equal(won, WonCount());
        Assert.Equal(won, PlayerPrefs.GetInt("WheatResource"));
        Assert.Equal(0, SaveLoadController.GetTotalBux());

        // The ad doubles the wheat without spending any bux.
        Run("click WatchAdButton", "wait 0.5");
        Assert.Equal(2 * won, WonCount());
        Assert.Equal(2 * won, PlayerPrefs.GetInt("WheatResource"));
        Assert.Equal(0, SaveLoadController.GetTotalBux());
        Run("click ContinueBtn", "wait 1");
        AtHome();
    }

    [Fact]
    public void ASpiderOnTheFieldSleepsStillUntilItWakes()
    {
        Saved("FieldBuilt2", "True");
        // Field 2 at progress level 2 is used so that a spider is on the field.
        Saved("FileldProgressLevel2", 2);
        StartWithField1();
        Run("click field2/Built/GoFarmingButton", "wait 0.2");
        var spider = GameObject.Find("Spider").transform;
        var asleep = spider.position;
        Run("wait 2.5");
        // After 2.7 seconds the spider is still where it started, and by 3.7 seconds it has moved.
        Assert.Equal(asleep, spider.position);
        Run("wait 1");
        Assert.NotEqual(asleep, spider.position);
    }

    [Fact]
    public void LeavingThroughTheExitPopupGivesNothing()
    {
        StartWithField1();
        Run("click field1/Built/GoFarmingButton", "wait 3");

        Run("key escape");
        Assert.Contains("\"Leave the field?\"", Screen("LevelExitPopup"));
        // A second Escape closes the exit popup and the level goes on.
        Run("key escape", "wait 0.5");
        Assert.DoesNotContain("OkButton", Screen("LevelExitPopup"));
        Assert.True(Active("LevelController"));

        Run("click ReturnFromLevelButton", "click LevelExitPopup/OkButton", "wait 1");
        AtHome();
        // Leaving gives no apples, though the life spent on entering stays spent.
        Assert.Equal(0, PlayerPrefs.GetInt("AppleResource"));
        Assert.Equal(SaveLoadController.InitialLifesCount - 1, SaveLoadController.GetLifesCount());
    }

    [Fact]
    public void WithNoLivesNeitherAFieldNorTheMillStartsALevel()
    {
        Saved("EnergyTypeLifesLeft", 0);
        // No lives left, and the time for the next one is an hour ahead, written as DateTime
        // binary.
        Saved("EnergyTypeTimeLeft0", DateTime.Now.AddHours(1).ToBinary().ToString());
        StartWithField1();

        Run("click field1/Built/GoFarmingButton", "wait 1");
        Assert.False(Active("LevelController"));
        Assert.Contains("BuyButtonButton", Screen("MoreSunPopup"));

        Run("click MoreSunPopup/CancelButton", "wait 1");
        // Cancel closes the popup before the mill's button is tried.
        Assert.DoesNotContain("BuyButtonButton", Screen("MoreSunPopup"));
        Run("click Mill/GoFarmingButton", "wait 1");
        Assert.False(Active("LevelController"));
        Assert.Contains("BuyButtonButton", Screen("MoreSunPopup"));
        Assert.Equal(0, SaveLoadController.GetLifesCount());
    }
}
