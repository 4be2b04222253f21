/*
 * Configures each level run. StartLevel zeroes the inherited circle and obstacle counters and
 * speed bounds, then dispatches by id to a tutorial setup, the mill level or a generated field
 * level. Generated levels size resource counts from the field's saved tier and roll a one-in-five
 * chance of static resources before calling OnLevelStart. They then pick one obstacle family that
 * unlocks with the opened-resource count and add the player's circle, possibly in a net. Mill and
 * field paths count the play, may award bux every tenth play, and show and record a one-sun cost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class LevelController : BaseLevelController
{
    /// <summary>
    /// Counts plays on this controller instance; setLevel0 and setLevel raise it before
    /// AddBuxIfCan, so the first check already sees 1.
    /// </summary>
    int levelsPlayCount = 0;
    public void StartLevel(int id)
    {
        this.Id = id;
        // The counters are zeroed first, so each level path sets only the counts it needs.
        this._obstaclesCount = 0;
        this._weedsCount = 0;
        this._firstCirclesCount = 0;
        this._secondCirclesCount = 0;
        this._thirdCirclesCount = 0;
        this._staticCirclesCount = 0;
        this._firstStaticCirclesCount = 0;
        this._secondStaticCirclesCount = 0;
        this._thirdStaticCirclesCount = 0;
        // Circle speed bounds return to 2–3 on every start.
        this.CircleMagnitude.MaxMagnitude = 3;
        this.CircleMagnitude.MinMagnitude = 2;

        // Ids -1 and -2 are tutorials and 0 is the mill level. Any other id is a field whose saved
        // progress setLevel reads through this.Id.
        if (id == -1)
        {
            this.setTutorialLevel0();
            return;
        }
        if (id == -2)
        {
            this.setTutorialLevel1();
            return;
        }
        if (id == 0)
        {
            this.setLevel0();
            return;
        }
        this.setLevel();
    }

    private void setTutorialLevel0()
    {
        this._firstCirclesCount = 1;
        this.Id = 0;

        OnLevelStart();
        // The first argument is the net flag that setLevel passes as tied; tutorials always pass
        // false.
        AddDefaultCircle(false, false, false, true);

        string message = "Tap and hold\non a resource to grow it!";
        TutorialLevelPopup.Instance().Show("Hi!", message, 1);
    }

    private void setTutorialLevel1()
    {
        this._firstCirclesCount = 4;
        this.Id = 0;

        OnLevelStart();

        AddDefaultCircle(false, false, false, true);

        TutorialLevelPopup.Instance().Show("Caution!", "Don't hit other circles\nwhen growing!", 2);
    }

    private void setLevel0()
    {
        int millLevel = SaveLoadController.GetMillLevel();
        // Adds one extra circle per mill level above 1: mill level 1 gives 6 circles, level 3
        // gives 8.
        this._firstCirclesCount = 6 + (millLevel - 1);
        OnLevelStart();
        AddDefaultCircle(false, false, false, true);
        levelsPlayCount++;
        AddBuxIfCan();
        ShowSunSpend();

    }

    /// <summary>
    /// Default is always a candidate, and the rest unlock by opened-resource count; Spider,
    /// HedgeHog, Bug and Growing also need no static resources. At level 12 without statics the
    /// pool is Default, Spider, Removable, HedgeHog, Clonable and Bug, each 1 in 6; with statics it
    /// shrinks to Default, Removable and Clonable. None is never added.
    /// </summary>
    private PossibleLevelObstackles GetPossibleLevelObstacles(int currentGameLevel, bool hasStaticResources)
    {
        List<PossibleLevelObstackles> possibleObstackles = new List<PossibleLevelObstackles>();

        possibleObstackles.Add(PossibleLevelObstackles.Default);

        if (currentGameLevel > 4 && !hasStaticResources)
        {
            possibleObstackles.Add(PossibleLevelObstackles.Spider);
        }

        if (currentGameLevel > 6)
        {
            possibleObstackles.Add(PossibleLevelObstackles.Removable);
        }

        if (currentGameLevel > 7 && !hasStaticResources)
        {
            possibleObstackles.Add(PossibleLevelObstackles.HedgeHog);
        }


        if (currentGameLevel >= 10)
        {
            possibleObstackles.Add(PossibleLevelObstackles.Clonable);
        }

        if (currentGameLevel > 11 && !hasStaticResources)
        {
            possibleObstackles.Add(PossibleLevelObstackles.Bug);
        }

        if (currentGameLevel > 20 && !hasStaticResources)
        {
            possibleObstackles.Add(PossibleLevelObstackles.Growing);
        }

        // The integer upper bound is exclusive, so every list index is reachable.
        int obstackleIndex = UnityEngine.Random.Range(0, possibleObstackles.Count);
        return possibleObstackles[obstackleIndex];
    }

    private void setLevel()
    {
        // This is the field's saved tier, expected 1 to 3; any other value matches no case and
        // leaves every count at zero.
        int selectedLevel = SaveLoadController.GetFieldProgressLevel(this.Id);
        int currentGameLevel = SaveLoadController.GetOpenedREsourcesCount();

        // A one-in-five roll makes one resource of a tier static.
        bool hasStaticResources = UnityEngine.Random.Range(0, 5) == 0;

        switch (selectedLevel)
        {
            case 1:
                if (!hasStaticResources)
                {
                    this._firstCirclesCount = 3;
                }
                else
                {
                    this._firstStaticCirclesCount = 1;
                    this._firstCirclesCount = 2;
                }
                break;
            case 2:
                this._firstCirclesCount = 3;
                if (!hasStaticResources)
                {
                    this._secondCirclesCount = 3;
                }
                else
                {
                    this._secondCirclesCount = 2;
                    this._secondStaticCirclesCount = 1;
                }
                break;
            // Tier 3 always totals nine resources, three of each tier, with one second-tier
            // resource static when statics are on.
            case 3:
                this._firstCirclesCount = 3;
                this._thirdCirclesCount = 3;
                if (!hasStaticResources)
                {
                    this._secondCirclesCount = 3;
                }
                else
                {
                    this._secondCirclesCount = 2;
                    this._secondStaticCirclesCount = 1;
                }
                break;
        }

        // Counts are final before OnLevelStart, the same order the tutorial and mill paths use.
        OnLevelStart();

        PossibleLevelObstackles levelObstackle = GetPossibleLevelObstacles(currentGameLevel, hasStaticResources);

        // Only Default, HedgeHog, Spider and Bug roll for a net; Clonable, Removable and Growing
        // leave the circle untied.
        bool tied = false;

        if (hasStaticResources)
        {
            AddStaticCircles();
        }


        switch (levelObstackle)
        {
            case PossibleLevelObstackles.Default:
                {
                    tied = IsTied(currentGameLevel);

                    // Below level 3 a Default level gets no weeds; the net roll still runs, but
                    // IsTied returns false under 4.
                    if (currentGameLevel >= 3)
                    {

                        AddDefaultObstacles(selectedLevel, currentGameLevel, hasStaticResources);
                    }
                    break;
                }
            case PossibleLevelObstackles.Clonable:
                {
                    AddClonableObstacles(currentGameLevel);
                    break;
                }
            case PossibleLevelObstackles.Removable:
                {
                    AddRemovableObstacles(currentGameLevel);
                    break;
                }
            case PossibleLevelObstackles.Growing:
                {
                    AddGrowingWeed();
                    break;
                }
            case PossibleLevelObstackles.HedgeHog:
                {
                    int count = 1;
                    // Integer Range(1, 3) yields 1 or 2, so levels above 10 may get a second
                    // hedgehog.
                    if (currentGameLevel > 10)
                    {
                        count = UnityEngine.Random.Range(1, 3);
                    }

                    AddHadgeHog(count);
                    tied = IsTied(currentGameLevel);
                    break;
                }
            case PossibleLevelObstackles.Spider:
                {
                    // Spiders are only candidates above level 4; above 7 the count becomes 1 or 2.
                    int count = 1;
                    if (currentGameLevel > 7)
                    {
                        count = UnityEngine.Random.Range(1, 3);
                    }
                    AddSpider(count);
                    tied = IsTied(currentGameLevel);
                    break;
                }
            case PossibleLevelObstackles.Bug:
                {
                    // Later checks override earlier ones: 4–6 bugs by default, 6–8 above level 14
                    // and 7–10 above 17.
                    int count = UnityEngine.Random.Range(4, 7);
                    if (currentGameLevel > 14)
                    {
                        count = UnityEngine.Random.Range(6, 9);
                    }
                    if (currentGameLevel > 17)
                    {
                        count = UnityEngine.Random.Range(7, 11);
                    }


                    AddBugs(count);

                    tied = IsTied(currentGameLevel);

                    break;
                }
        }

        // The player's circle is added after all obstacles and is tied only if a roll above came
        // up.
        AddDefaultCircle(tied, false, false, true);


        if (tied)
        {
            // The net explanation shows on the first tied level only; the flag set below
            // suppresses it afterwards.
            if (!SaveLoadController.IsNetExplained())
            {
                TutorialLevelPopup.Instance().Show("Caution!", "Tap the net to tear it\nand release the resource", 5);
                SaveLoadController.SetNetExplained();
            }
        }

        levelsPlayCount++;

        AddBuxIfCan();
        ShowSunSpend();

    }

    /// <summary>
    /// The bands don't overlap, so at most one roll happens. Level 4 ties 1 in 2, level 5 1 in 3,
    /// levels 6–7 1 in 6, levels 8–11 1 in 9, and 12 and above 1 in 16; below 4 the circle is never
    /// tied.
    /// </summary>
    private bool IsTied(int currentGameLevel)
    {
        if (currentGameLevel >= 4 && currentGameLevel < 5)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                return true;
            }
        }


        if (currentGameLevel >= 5 && currentGameLevel < 6)
        {
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                return true;
            }
        }


        if (currentGameLevel >= 6 && currentGameLevel < 8)
        {
            if (UnityEngine.Random.Range(0, 6) == 0)
            {
                return true;
            }
        }

        if (currentGameLevel >= 8 && currentGameLevel < 12)
        {
            if (UnityEngine.Random.Range(0, 9) == 0)
            {
                return true;
            }
        }

        if (currentGameLevel >= 12)
        {
            if (UnityEngine.Random.Range(0, 16) == 0)
            {
                return true;
            }
        }

        return false;
    }

    private void AddBuxIfCan()
    {
        // Only every tenth play is eligible, and then Range(0, 2) == 1 gives a 50% chance.
        if (this.levelsPlayCount % 10 == 0 && UnityEngine.Random.Range(0, 2) == 1)
        {
            AddBux();
        }
    }

    /// <summary>
    /// Clears existing circles and regenerates a field level; this also counts a play and shows and
    /// records the sun cost.
    /// </summary>
    void testCirclesPlacememnt()
    {
        this.DestroyAllCircles();
        this.setLevel();
    }

    //weeds

    private void AddDefaultObstacles(int selectedFieldLevel, int currentGameLevel, bool hasStatciResources)
    {
        // Builds a list of weed sizes, makes up to two of them static and spawns the rest as
        // moving weeds with rolled speed bounds and move scripts. The weed popup appears only
        // while the tutorial step is 13, which it then advances to 14.
        if (TutorialController.GetTutorialStep() == 13)
        {
            TutorialController.SetTutorialStep(14);

            TutorialLevelPopup.Instance().Show("Caution!", "Be aware of weeds\nwhile growing your crops!", 3);
        }


        int maxWeedSize = GetMaxWeedSizeForLevel(currentGameLevel, hasStatciResources);

        int weedCount = GetWeedCountForFieldLevel(currentGameLevel, selectedFieldLevel, hasStatciResources);
        // Only indices 0 and 1 are ever drawn below, so random weeds are types 0 and 1; sizes 3
        // and 4 enter only through maxWeedSize.
        List<int> weedTypes = new List<int>() { 0, 1, 3, 4 };


        List<int> weedsList = new List<int>();

        // Large weeds replace part of a count of 2 or 3: size 4 takes exactly one slot, and size 3
        // takes one or two. Example: max size 3, count 3 and a roll of 2 give two size-3 weeds and
        // one random small weed.
        if (maxWeedSize == 4 || maxWeedSize == 3)
        {
            if (weedCount > 1 && weedCount < 4)
            {
                int weed4Count = 1;
                if (maxWeedSize == 3)
                {
                    weed4Count = UnityEngine.Random.Range(1, 3);
                }

                weedCount -= weed4Count;
                for (int i = 0; i < weed4Count; i++)
                {
                    weedsList.Add(maxWeedSize);
                }
            }
        }

        for (int i = 0; i < weedCount; i++)
        {
            weedsList.Add(weedTypes[UnityEngine.Random.Range(0, 2)]);
        }

        // With more than two weeds, 0 to 2 of them become static; otherwise none do.
        int staticCount = weedsList.Count > 2 ? UnityEngine.Random.Range(0, 3) : 0;
        string scriptType = this.GetWeedMoveScriptType(currentGameLevel, hasStatciResources);


        // Descending order places the largest weeds first, so they are the first to become static.
        weedsList.Sort((int a, int b) => -1 * a.CompareTo(b));
        foreach (int weedType in weedsList)
        {
            if (weedType == 4 && staticCount > 0)
            {
                AddStaticWeeds(1, weedType);
                staticCount--;
            }
            else if (staticCount > 0)
            {
                AddStaticWeeds(1, weedType);
                staticCount--;
            }
            else
            {
                string moveScriptTypeToAdd = scriptType;
                if (weedType == 4)
                {
                    // Size-4 weeds never receive a move script.
                    moveScriptTypeToAdd = string.Empty;
                }

                float maxMagnitude = 5f;
                float minMagnitude = 3f;
                // Weeds given ACCEL_RETUR_MOVE_SCRIPT get lower bounds, 1.1–1.5 and 1.6–2, than
                // the 2.7–3 and 4.6–5 used with every other script.
                if (moveScriptTypeToAdd != ACCEL_RETUR_MOVE_SCRIPT)
                {
                    minMagnitude = UnityEngine.Random.Range(2.7f, 3f);
                    maxMagnitude = UnityEngine.Random.Range(4.6f, 5f);
                }
                else
                {
                    minMagnitude = UnityEngine.Random.Range(1.1f, 1.5f);
                    maxMagnitude = UnityEngine.Random.Range(1.6f, 2f);
                }
                bool increaceSize = false;
                // Above level 10, half of the moving weeds get the size-increase flag.
                if (currentGameLevel > 10)
                {
                    increaceSize = UnityEngine.Random.Range(0, 2) > 0;
                }

                this.AddWeeds(1, weedType, maxMagnitude, minMagnitude, moveScriptTypeToAdd, false, increaceSize, false);
            }
        }
    }

    /// <summary>
    /// One type, 0 or 1, is used for the whole group. Range(4, maxCount) excludes maxCount and
    /// returns 4 when both are equal, so counts are 4 up to level 18, 4–5 above 18 and 4–6 above
    /// 25.
    /// </summary>
    public void AddClonableObstacles(int currentGameLevel)
    {

        List<int> weedTypes = new List<int>() { 0, 1 };

        int weedTypeIndex = UnityEngine.Random.Range(0, weedTypes.Count);
        int weedType = weedTypes[weedTypeIndex];

        int maxCount = 4;
        if (currentGameLevel > 14)
        {
            maxCount = 5;
        }
        if (currentGameLevel > 18)
        {
            maxCount = 6;
        }
        if (currentGameLevel > 25)
        {
            maxCount = 7;
        }

        int weedCount = UnityEngine.Random.Range(4, maxCount);
        this.AddWeeds(weedCount, weedType, 5, 3, string.Empty, true, false, true);
}

    public void AddRemovableObstacles(int currentGameLevel)
    {
        List<int> weedTypes = new List<int>() { 0, 1 };

        int weedTypeIndex = UnityEngine.Random.Range(0, weedTypes.Count);
        int weedType = weedTypes[weedTypeIndex];
        int maxCount = 5;

        // Raising the step to 15 makes the popping hint a one-time message.
        if (TutorialController.GetTutorialStep() < 15)
        {
            TutorialController.SetTutorialStep(15);
            TutorialLevelPopup.Instance().Show("Attention!", "You can pop\nsome types of weeds!", 4);
        }

        if (currentGameLevel > 14)
        {
            maxCount = 7;
        }
        if (currentGameLevel > 18)
        {
            maxCount = 8;
        }
        if (currentGameLevel > 25)
        {
            maxCount = 10;
        }

        // The exclusive upper bound gives 4 weeds up to level 14, 4–6 above 14, 4–7 above 18 and
        // 4–9 above 25.
        int weedCount = UnityEngine.Random.Range(4, maxCount);
        this.AddWeeds(weedCount, weedType, 5, 3, string.Empty, false, false, true);
    }

    /// <summary>
    /// Tier 1 gives 1 weed, tier 2 gives 1 or 2, and tier 3 gives 1 to 3 whatever the level or
    /// statics; any other tier gives 1.
    /// </summary>
    public int GetWeedCountForFieldLevel(int currentGameLevel, int selectedFieldLevel, bool hasStaticResource)
    {

        switch (selectedFieldLevel)
        {
            case 1:
                return 1;
            case 2:
                {
                    if (currentGameLevel > 3)
                    {
                        return UnityEngine.Random.Range(1, 3);
                    }

                    return UnityEngine.Random.Range(1, 3);
                }
            case 3:
                {
                    if (currentGameLevel > 6)
                    {
                        return UnityEngine.Random.Range(1, 4);
                    }

                    if (hasStaticResource)
                    {
                        return UnityEngine.Random.Range(1, 4);
                    }

                    return UnityEngine.Random.Range(1, 4);
                }
        }

        return 1;
    }

    /// <summary>
    /// Level 3 and below gives 0, levels 4–6 give 1, 7–9 give 3, and 10 or more give 4; with static
    /// resources the value stays at 1 from level 4 on.
    /// </summary>
    public int GetMaxWeedSizeForLevel(int currentGameLevel, bool hasStaticResources)
    {
        int maxWeedSieze = 0;
        if (currentGameLevel > 3)
        {
            maxWeedSieze = 1;
        }

        if (currentGameLevel > 6 && !hasStaticResources)
        {
            maxWeedSieze = 3;
        }

        if (currentGameLevel > 9 && !hasStaticResources)
        {
            maxWeedSieze = 4;
        }

        return maxWeedSieze;
    }

    /// <summary>
    /// The empty string is always a candidate; the pool grows with level, and the two accelerating
    /// scripts are left out when statics are present. Example: level 10 without statics picks
    /// empty, change-direction or accelerate-return, 1 in 3 each.
    /// </summary>
    public string GetWeedMoveScriptType(int currentGameLevel, bool hasStaticResources)
    {
        List<string> moveScripts = new List<string>();

        moveScripts.Add(string.Empty);

        if (currentGameLevel > 4)
        {
            moveScripts.Add(CHANGE_DIRECTION_MOVE_SCRIPT);
        }

        if (currentGameLevel > 8 && !hasStaticResources)
        {
            moveScripts.Add(ACCEL_RETUR_MOVE_SCRIPT);
        }

        if (currentGameLevel > 12 && !hasStaticResources)
        {
            moveScripts.Add(ACCEL_STOP_MOVE_SCRIPT);
        }


        int moveScriptIndex = UnityEngine.Random.Range(0, moveScripts.Count);
        return moveScripts[moveScriptIndex];
    }

    private void ShowSunSpend()
    {
        GameObject textEffectPrefab = UnityEngine.Resources.Load<GameObject>("SpendSunEffectLevel");
        // Spawns the cost effect two units above the play-area center, keeping the prefab's own z.
        UnityEngine.GameObject textEffect = UnityEngine.Object.Instantiate(
           textEffectPrefab,
           new Vector3(LevelSceneHelper.GetCenter().x, LevelSceneHelper.GetCenter().y + 2, textEffectPrefab.transform.position.z),
           Quaternion.identity);

        textEffect.GetComponent<CollectedValueTextEffect>().EffectTime = 2;
        textEffect.GetComponentInChildren<Text>().text = "- " + 1;
        // Records one garden play alongside the displayed cost of one.
        SaveLoadController.SaveGardensPlayCountStats(1);

    }

    /// <summary>
    /// None is never chosen by GetPossibleLevelObstacles and has no case in setLevel.
    /// </summary>
    private enum PossibleLevelObstackles
    {
        Default = 0,
        Clonable = 1,
        Removable = 2,
        Growing = 3,
        None = 4,
        HedgeHog = 5,
        Spider = 6,
        Bug = 7,
    }

}
