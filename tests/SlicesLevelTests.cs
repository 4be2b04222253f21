/*
 * Plays the plum slices level through scripted clicks, waits and drags, and checks the screen text
 * and SaveLoadController. StartPlumSlices opens the level from the counter, so each test passes
 * its own extra values to Saved before calling it. Signs reads the balloon signs, and Draw maps
 * each sign to the drag that pops it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The slices level as a player meets it: started from the counter, signs drawn with drags.</summary>
public class SlicesLevelTests : GameTest
{
    // The strokes a player draws for each sign, in the level camera's world units (centre x=-100, half-height 10).
    static readonly Dictionary<string, string> Draw = new Dictionary<string, string> {
        { "i", "drag -100 5 -100 -5" }, { "-", "drag -104 0 -96 0" }, { "v", "drag -103 5 -100 -5 -97 5" } };

    void StartPlumSlices()
    {
        // These Saved calls come before Start, and the waits give each screen time to open before
        // the next click.
        Saved("TutorialStep", 15);
        Saved("FieldBuilt5", "True");
        Start();
        Run("click Counter", "wait 0.5", "click GetSlicesButton", "click PlumSlicesButton", "wait 2");
    }

    /// <summary>The signs on the balloons on screen.</summary>
    string[] Signs()
    {
        // Group 1 is the text after "SliceSigns/" up to whitespace, so "sprite:SliceSigns/v"
        // yields "v".
        return Regex.Matches(Screen("SlicesLevelSpawner"), @"sprite:SliceSigns/(\S+)").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void TheTutorialTeachesTheThreeSignsThenTheRoundIsWonIntoTheStock()
    {
        Saved("slice0", 2);
        StartPlumSlices();

        // Entering the level costs one life.
        Assert.Equal(SaveLoadController.InitialLifesCount - 1, SaveLoadController.GetLifesCount());
        var screen = Screen("SlicesLevelController");
        Assert.Contains("Tutor1Anim", screen);
        Assert.Contains("sprite:LevelPopupIcons/PlumResource", screen);
        Assert.Equal(new[] { "i" }, Signs());

        Run(Draw["i"], "wait 1");
        Assert.Contains("Tutor2Anim", Screen("SliceLevelTutor"));
        Assert.Equal(new[] { "-" }, Signs());

        Run(Draw["-"], "wait 1");
        Assert.Contains("Tutor3Anim", Screen("SliceLevelTutor"));
        Assert.Equal(new[] { "v" }, Signs());
        Assert.False(SaveLoadController.IsSlicesLevelExplained());

        Run(Draw["v"], "wait 1");
        Assert.False(Active("SliceLevelTutor"));
        Assert.True(SaveLoadController.IsSlicesLevelExplained());

        // The round goes on: draw each sign seen until the final popup has a title.
        for (int i = 0; i < 100 && !Screen("SlicesLevelFinalPopup").Contains("TitleTextField  \""); i++)
        {
            // Distinct draws each visible sign once per pass, and the 100-pass cap ends the loop
            // if the popup never gets a title.
            foreach (var sign in Signs().Distinct()) Run(Draw[sign]);
            Run("wait 0.5");
        }
        var popup = Screen("SlicesLevelFinalPopup");
        Assert.Contains("\"You Won:\"", popup);
        Assert.Contains("BagsWonCountTest  \"3\"", popup);
        Assert.True(Active("WonBag3"));
        // slice0 was saved as 2, so 5 means the three won bags reached the stock.
        Assert.Equal(5, SaveLoadController.GetSlicesCount("slice0"));
    }

    [Fact]
    public void AWrongSignPopsNothingAndThreeLostFruitsLoseTheRound()
    {
        Saved("IS_SLICES_LEVEL_EXPLAINED", "True");
        StartPlumSlices();
        Assert.False(Active("SliceLevelTutor"));
        var shown = Signs();
        Assert.NotEmpty(shown);

        // The drawn sign is a Draw key not on screen, so the Subset check passes only if no
        // balloon outside the first set appears.
        Run(Draw[Draw.Keys.Except(shown).First()], "wait 1");
        Assert.Subset(Signs().ToHashSet(), shown.ToHashSet());

        // Twenty seconds without drawing lets three fruits go unpopped.
        Run("wait 20");
        var popup = Screen("SlicesLevelFinalPopup");
        Assert.Contains("You've lost three fruits", popup);
        Assert.False(Active("WonBag1"));
        Assert.Equal(0, SaveLoadController.GetSlicesCount("slice0"));
    }
}
