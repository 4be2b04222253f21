using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The lemonade level as a player meets it: started from the counter, ripe fruit sliced with drags.</summary>
public class LemonadeLevelTests : GameTest
{
    void StartAppleLemonade()
    {
        Saved("TutorialStep", 15);
        Saved("FieldBuilt1", "True");
        Saved("FieldBuilt3", "True");
        Saved("lem0", 2);
        Start();
        Run("wait 1", "click Counter", "click GetLemonadesButton", "click AppleLemonadeButton", "wait 0.5");
    }

    /// <summary>The fruit bubbles still on screen, not yet popped or lost.</summary>
    static LemonadeFruitBubble[] Bubbles() { return Object.FindObjectsOfType<LemonadeFruitBubble>().Where(b => b.BaloonCollider.enabled).ToArray(); }

    string Popup() { return Screen("LemonadeLevelFinalPopup"); }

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

        // A drag down through each ripe fruit, until the final popup has a title.
        for (int i = 0; i < 600 && !Popup().Contains("Title  \""); i++)
        {
            foreach (var b in Bubbles().Where(b => b.Fruit.CanBeSliced && !b.Fruit.isSliced))
            {
                var p = b.transform.position;
                Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {2}", p.x, p.y + 1.5f, p.y - 2.5f));
            }
            Run("wait 0.1");
        }
        var popup = Popup();
        Assert.Contains("\"You Won:\"", popup);
        Assert.Contains("LemonadesWonCount  \"3\"", popup);
        Assert.True(Active("WonLemonade3"));
        Assert.Equal(0, LostCrosses());
        Assert.Equal(5, SaveLoadController.GetLemonadesCount("lem0"));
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
    public void ABombLosesEveryFruitOnScreen()
    {
        Saved("IS_LEMONADE_LEVEL_EXPLAINED", "True");
        Saved("IS_LEMONADE_TIED_EXPLAINED", "True");
        Saved("Lemonades_SOLD_KEY", 20);
        StartAppleLemonade();
        Assert.Contains("Don't slice the bomb!", Screen("LemonadeLevelTutorialPopup"));
        Run("click LemonadeLevelTutorialPopup/Panel/OkButton");

        for (int i = 0; i < 300 && !(Active("BombBubble") && Bubbles().Length > 1); i++) Run("wait 0.1");
        var fruits = Bubbles();
        Assert.NotEmpty(fruits);
        var lost = LostCrosses();

        Run("click BombBubble", "wait 0.1");
        Assert.Equal(System.Math.Min(3, lost + fruits.Length), LostCrosses());
        Assert.All(fruits, b => Assert.False(b.BaloonCollider.enabled));
    }
}
