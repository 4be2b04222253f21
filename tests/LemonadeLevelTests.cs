using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The lemonade level as a player meets it: started from the counter, ripe fruit sliced with drags.</summary>
public class LemonadeLevelTests : GameTest
{
    /// <summary>Starts the game, runs the commands given, then opens the apple lemonade level. No customer order
    /// comes during the test, so the random pick of the customer to order leaves each round the same.</summary>
    void StartAppleLemonade(params string[] first)
    {
        Saved(SaveLoadController.DefaultOrderSecondsLeftTimeStamp, System.DateTime.Now.AddHours(1).ToBinary());
        Saved("TutorialStep", 15);
        Saved("FieldBuilt1", "True");
        Saved("FieldBuilt3", "True");
        Saved("lem0", 2);
        Start();
        Run(first);
        Run("wait 1", "click Counter", "click GetLemonadesButton", "click AppleLemonadeButton", "wait 0.5");
    }

    /// <summary>The fruit bubbles still on screen, not yet popped or lost.</summary>
    static LemonadeFruitBubble[] Bubbles() { return Object.FindObjectsOfType<LemonadeFruitBubble>().Where(b => b.BaloonCollider.enabled).ToArray(); }

    string Popup() { return Screen("LemonadeLevelFinalPopup"); }

    /// <summary>A drag down through each ripe fruit not yet sliced.</summary>
    void SliceRipeFruit()
    {
        foreach (var b in Bubbles().Where(b => b.Fruit.CanBeSliced && !b.Fruit.isSliced))
        {
            var p = b.transform.position;
            Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {2}", p.x, p.y + 1.5f, p.y - 2.5f));
        }
    }

    /// <summary>Starts a round with bombs and plays it, slicing the ripe fruit while no bomb is on screen, until a
    /// bomb is on screen and the condition holds, with fewer than three fruits lost even if the bomb clears all.</summary>
    void PlayBombRoundUntil(System.Func<bool> ready)
    {
        Saved("IS_LEMONADE_LEVEL_EXPLAINED", "True");
        Saved("IS_LEMONADE_TIED_EXPLAINED", "True");
        Saved("Lemonades_SOLD_KEY", 20);
        StartAppleLemonade();
        Assert.Contains("Don't slice the bomb!", Screen("LemonadeLevelTutorialPopup"));
        Run("click LemonadeLevelTutorialPopup/Panel/OkButton");
        for (int i = 0; i < 600 && !(Active("BombBubble") && LostCrosses() + Bubbles().Length < 3 && ready()); i++)
        {
            if (!Active("BombBubble")) SliceRipeFruit();
            Run("wait 0.1");
        }
        Assert.True(Active("BombBubble"));
    }

    int LostCrosses() { return Regex.Matches(Screen("CrossesBar"), "image:LemonadeLevel/LostCross").Count; }

    [Fact]
    public void TheTutorialRoundSlicesNineFruitsIntoThreeLemonadesInStock()
    {
        StartAppleLemonade();
        Assert.Equal(SaveLoadController.InitialLifesCount - 1, SaveLoadController.GetLifesCount());
        Assert.Contains("Wait until the fruit is ripe", Screen("LemonadeLevelTutorialPopup"));
        Assert.False(SaveLoadController.IsLemonadesLevelExplained());

        Run("click LemonadeLevelTutorialPopup/Panel/OkButton");
        Assert.True(SaveLoadController.IsLemonadesLevelExplained());
        Assert.True(Active("LemonadeLevelController/OnLevelTutor/Wait"));
        var coins = SaveLoadController.GetTotalCoins();

        for (int i = 0; i < 600 && !Popup().Contains("Title  \""); i++)
        {
            SliceRipeFruit();
            Run("wait 0.1");
        }
        var popup = Popup();
        Assert.Contains("\"You Won:\"", popup);
        Assert.Contains("LemonadesWonCount  \"3\"", popup);
        Assert.True(Active("WonLemonade3"));
        Assert.Equal(0, LostCrosses());
        Assert.Equal(5, SaveLoadController.GetLemonadesCount("lem0"));

        // No fruit lost: the flawless banner shows and its bonus coin is credited.
        Run("wait 0.5");
        Assert.Contains("HeartsCount  \"+1\"", Popup());
        Assert.Equal(coins + 1, SaveLoadController.GetTotalCoins());
    }

    [Fact]
    public void AfterASlicesRoundTheLemonadeLevelsOwnReturnButtonLeavesIt()
    {
        Saved("FieldBuilt5", "True");
        StartAppleLemonade("click Counter", "wait 0.5", "click GetSlicesButton", "click PlumSlicesButton", "wait 2",
            "click ReturnFromSecondLevelButton", "click SecondLevelExitPopup/OkButton", "wait 1");
        Assert.Contains("Wait until the fruit is ripe", Screen("LemonadeLevelTutorialPopup"));

        // Until the tutorial popup is closed, the lemonade level's button has no listener yet.
        Run("click ReturnFromSecondLevelButton");
        Assert.DoesNotContain("OkButton", Screen("SecondLevelExitPopup"));
        Run("click LemonadeLevelTutorialPopup/Panel/OkButton", "click ReturnFromSecondLevelButton", "click SecondLevelExitPopup/OkButton", "wait 1", "key escape");
        Assert.False(Active("LemonadeLevelController"));
        Assert.True(Active("MapCamera"));
    }

    [Fact]
    public void ThreeMissedFruitsLoseTheRoundWithNothingWon()
    {
        Saved("IS_LEMONADE_LEVEL_EXPLAINED", "True");
        StartAppleLemonade();
        Assert.False(Active("LemonadeLevelController/LemonadeLevelTutorialPopup/Panel"));

        Run("wait 25");
        Assert.Equal(3, LostCrosses());
        Assert.Contains("You've lost three fruits", Popup());
        Assert.False(Active("WonLemonade1"));
        Assert.Equal(2, SaveLoadController.GetLemonadesCount("lem0"));
    }

    [Fact]
    public void ABombLosesEveryFruitOnScreenAndNoneThatIsGone()
    {
        var seen = new List<LemonadeFruitBubble>();
        PlayBombRoundUntil(() => { seen.AddRange(Bubbles().Except(seen)); return seen.Any(b => !b) && Bubbles().Length > 0; });
        var fruits = Bubbles();
        var lost = LostCrosses();

        Run("click BombBubble", "wait 0.1");
        Assert.Equal(lost + fruits.Length, LostCrosses());
        Assert.All(fruits, b => Assert.False(b.BaloonCollider.enabled));
    }

    [Fact]
    public void AFallingFruitClearedByABombIsNotCountedLostAgain()
    {
        LemonadeFruitBubble falling = null;
        PlayBombRoundUntil(() => (falling = Bubbles().FirstOrDefault(b => !b.Fruit.isSliced && b.RigidBody.velocity.y < -1)) != null);
        Run("click BombBubble", "wait 0.1");
        var lost = LostCrosses();

        for (int i = 0; i < 200 && falling; i++)
        {
            SliceRipeFruit();
            var others = Bubbles();
            Run("wait 0.1");
            // Another fruit that falls out unsliced meanwhile is lost as usual.
            lost += others.Count(b => !b && !b.Fruit.isSliced);
        }
        Assert.False(falling);
        Assert.Equal(lost, LostCrosses());
    }
}
