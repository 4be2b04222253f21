/*
 * Turns the saved pies-sold count into league progress. On each PiesUpdateEvent it steps through
 * every count since the last one it saw. For each count it may promote the grade, set a new rating
 * and pay that rating's rewards, unlocks, popup and analytics event, update the sign board text,
 * and report platform achievements. The other methods are helpers shared with the rating popup and
 * tab: the top entry of a list, a grade's rival list, the player's league place, hearts to the
 * next rating and the highest building id earned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class BakeryRatingController : MonoBehaviour
{
    private static BakeryRatingController _instance;

    int currentLevel = 2;

    /// <summary>
    /// Last pies-sold count already processed. Its difference from the saved count is what the next
    /// update checks.
    /// </summary>
    int _piesSoldSaveCount;

    public static BakeryRatingController Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(BakeryRatingController)) as BakeryRatingController;
        }

        return _instance;
    }

    void Start()
    {
        EventsBus.AddEventListener(typeof(PiesUpdateEvent), OnPiesCountUpdated);
        _piesSoldSaveCount = SaveLoadController.GetPiesSoldCount();
        OnPiesCountUpdated();
    }


    /// <summary>
    /// Recomputes the building count from the saved rating and never lowers the saved value. With
    /// rating 27, thresholds 7, 18 and 27 are met, giving 3, which is saved only if it exceeds the
    /// stored number.
    /// </summary>
    public int GetMaxOpenedBuildingId()
    {
        int rating = SaveLoadController.GetBakeryRating();

        int calcId = 0;

        for (int i = 0; i < BakeriesRatingData.BuildingOpenRatingList.Count; i++)
        {
            if (rating >= BakeriesRatingData.BuildingOpenRatingList[i])
            {
                calcId = i + 1;
            }
        }

        int savedNumber = SaveLoadController.GetOpenedBuildingsNumber();

        if (calcId > savedNumber)
        {
            SaveLoadController.SaveOpenedBuildingsNumber(calcId);
            return calcId;
        }

        return savedNumber;

    }

    public void OnPiesCountUpdated(IEvent e = null)
    {
        int piesSold = SaveLoadController.GetPiesSoldCount();
        // A jump of several pies is walked one count at a time so no exact threshold is skipped:
        // from 58 to 61 it checks 59, 60 and 61. A zero or negative difference checks nothing.
        int diff = piesSold - _piesSoldSaveCount;

        if (diff > 1)
        {
            for (int i = 0; i < diff; i++)
            {
                CheckForNewRating(_piesSoldSaveCount + (i + 1));
            }
        }
        else if(diff == 1)
        {
            CheckForNewRating(piesSold);
        }

        _piesSoldSaveCount = SaveLoadController.GetPiesSoldCount();
    }

    void CheckForNewRating(int piesSoldCount)
    {
        int bakeryRating = SaveLoadController.GetBakeryRating();

        // The grade is updated first, so at 60 pies it becomes 2 before rating 10 is awarded.
        // Anything read afterwards, such as the league place, uses the new grade.
        checkAndSaveCurrentBakeryGrade(piesSoldCount);

        if (BakeriesRatingData.PiesSoldRatingDictionary.ContainsKey(piesSoldCount))
        {
            int newRating = BakeriesRatingData.PiesSoldRatingDictionary[piesSoldCount];

            if (bakeryRating != newRating)
            {
                bakeryRating = newRating;
                SaveLoadController.SaveBakeryRating(newRating);
                GiveNewRatingReward(bakeryRating);
                LogRatingReached(bakeryRating);
            }
        }
        else
        {
            // Counts that are not thresholds only refresh the sign board. The hearts-left hint
            // appears on every fourth count when the next rating is 1 to 49 pies away; otherwise
            // the total is shown. The total is the saved count, not the count being checked, which
            // differs while a jump is walked.
            int heartsLeft = CalculateHowMuchPiesLeft(piesSoldCount);

            if (heartsLeft > 0 && heartsLeft < 50 && piesSoldCount % 4 == 0)
            {
                HomeSceneController.Instance().SetBakerySignBoardText(heartsLeft + " hearts to\nlevel up!");
            }
            else
            {
                HomeSceneController.Instance().SetBakerySignBoardText(SaveLoadController.GetPiesSoldCount() + "\n hearts");
            }
        }


        // Each block covers a range of ten counts and also re-reports every lower achievement. A
        // progress of 100.0 marks an achievement complete, and the empty callbacks ignore the
        // result.
        if (piesSoldCount >= 10 && piesSoldCount < 20 && HomeSceneController.IsUserLoggedIn)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, new Action<bool>((success) => { }));
        }

        if (piesSoldCount >= 50 && piesSoldCount < 60 && HomeSceneController.IsUserLoggedIn)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_02", 100.0f, new Action<bool>((success) => { })); 
        }

        if (piesSoldCount >= 100 && piesSoldCount < 110 && HomeSceneController.IsUserLoggedIn)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_02", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_03", 100.0f, new Action<bool>((success) => { }));
        }

        if (piesSoldCount >= 500 && piesSoldCount < 510 && HomeSceneController.IsUserLoggedIn)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_02", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_03", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_04", 100.0f, new Action<bool>((success) => { }));
        }

        if (piesSoldCount >= 1000 && piesSoldCount < 1010 && HomeSceneController.IsUserLoggedIn)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_02", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_03", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_04", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_05", 100.0f, new Action<bool>((success) => { }));
        }

        if (piesSoldCount >= 5000 && piesSoldCount < 5010 && HomeSceneController.IsUserLoggedIn)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_02", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_03", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_04", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_05", 100.0f, new Action<bool>((success) => { }));
            Social.ReportProgress("ACHIEVEMENT_ID_06", 100.0f, new Action<bool>((success) => { }));
        }
    }

    /// <summary>
    /// The analytics id is the rating minus one, padded to two digits: rating 1 sends "00", rating
    /// 10 sends "09" and rating 11 sends "10". Ratings of 0 or less send nothing.
    /// </summary>
    void LogRatingReached(int ratingId)
    {
        if(ratingId > 0)
        {
            String eventId = "0";

            if (ratingId - 1 < 10)
            {
                eventId = "0" + (ratingId - 1);
            }
            else
            {
                eventId = (ratingId - 1).ToString();
            }

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.RATING_REACHED + eventId);
        }
    }

    /// <summary>
    /// Applies every pair of the rating's reward map. rewardType and rewardValue keep the last pair
    /// handled, and the popup shows only those.
    /// </summary>
    public void GiveNewRatingReward(int newRating)
    {
        String rewardType =  String.Empty;
        int rewardValue = 0;

        if (BakeriesRatingData.RatingRewardDictionary.ContainsKey(newRating))
        {
            var reward = BakeriesRatingData.RatingRewardDictionary[newRating];

            foreach (var pair in reward)
            {
                switch (pair.Key)
                {
                    case BakeriesRatingData.COIN_REWARD:
                        SaveLoadController.AddCoins(pair.Value);
                        rewardType = pair.Key;
                        rewardValue = pair.Value;
                        break;

                    case BakeriesRatingData.BUX_REWARD:
                        SaveLoadController.AddBux(pair.Value);
                        rewardType = pair.Key;
                        rewardValue = pair.Value;
                        break;

                    case BakeriesRatingData.CUSTOMER_SKIN_REWARD:
                        rewardType = pair.Key;
                        rewardValue = pair.Value;
                        break;

                    case BakeriesRatingData.RESOURCE_REWARD:
                        SaveLoadController.IncreaseResource(SaveLoadController.WheatResource, pair.Value);
                        rewardType = pair.Key;
                        rewardValue = pair.Value;
                        break;

                    case BakeriesRatingData.PIES_REWARD:
                        // A pies reward needs a PIE_ID entry in the same map, or this indexer
                        // throws. The PIE_ID pair itself matches no case and is skipped.
                        int pieId = reward[BakeriesRatingData.PIE_ID];
                        rewardType = pair.Key;
                        rewardValue = pair.Value;
                        break;

                    case BakeriesRatingData.FAIR_REWARD:
                        rewardType = pair.Key;
                        break;

                }
            }
        }

        bool openedNewTruck = false;

        if (BakeriesRatingData.RatingTruckDictionary.ContainsKey(newRating))
        {
            int truckId = BakeriesRatingData.RatingTruckDictionary[newRating];

            // When the truck is already owned, 10 bux are paid and replace any reward type
            // recorded above.
            if (SaveLoadController.GetOpenedTrucksCount() < truckId)
            {
                openedNewTruck = HomeSceneController.Instance().AddNewTruck(truckId);
            }
            else
            {
                SaveLoadController.AddBux(10);

                rewardType = BakeriesRatingData.BUX_REWARD;
                rewardValue = 10;
            }
        }


        if (BakeriesRatingData.RatingBuildingDictionary.ContainsKey(newRating))
        {
            int buildingId = BakeriesRatingData.RatingBuildingDictionary[newRating];

            // Buildings open without affecting whether the popup is shown.
            if (SaveLoadController.GetOpenedBuildingsNumber() < buildingId)
            {
                HomeSceneController.Instance().AddNewBuilding(buildingId);
            }
        }

        // Rating 18 pays 5 bux and opens building 2, so the popup shows the bux. Rating 12 has no
        // entry in any table, so only the league place goes on the sign board.
        if (openedNewTruck || rewardType.Length > 0)
        {
            NewRatingPopup.Instance().Show(rewardType, rewardValue, openedNewTruck, newRating);
        }
        else
        {
            HomeSceneController.Instance().SetBakerySignBoardText("New Place!\n" + GetCurrentLeaguePlace());
        }
    }

    /// <summary>
    /// Promotes when the count exactly equals the top rival's rating in the current grade: 500 pies
    /// in grade 2 gives grade 3. The grade stops at 5, but a match at 5 is still saved and its
    /// achievements are reported again. Reaching a grade also reports the achievements for every
    /// grade before it.
    /// </summary>
    void checkAndSaveCurrentBakeryGrade(int piesSoldCount)
    {
        int currentBakeryGrade = SaveLoadController.GetBakeryGrade();

        var ratingList = GetRatingListForGrade(currentBakeryGrade);
        var highestBakery = GetHighestRatedBakery(ratingList);

        if(highestBakery.Rating == piesSoldCount)
        {
            if (currentBakeryGrade <= 4)
            {
                currentBakeryGrade = currentBakeryGrade + 1;
            }

            SaveLoadController.SaveBakeryGrade(currentBakeryGrade);

            if(currentBakeryGrade == 2)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_07", 100.0f, new Action<bool>((success) => { }));
            }

            if (currentBakeryGrade == 3)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_07", 100.0f, new Action<bool>((success) => { }));
                Social.ReportProgress("ACHIEVEMENT_ID_08", 100.0f, new Action<bool>((success) => { }));
            }

            if (currentBakeryGrade == 4)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_07", 100.0f, new Action<bool>((success) => { }));
                Social.ReportProgress("ACHIEVEMENT_ID_08", 100.0f, new Action<bool>((success) => { }));
                Social.ReportProgress("ACHIEVEMENT_ID_09", 100.0f, new Action<bool>((success) => { }));
            }

            if (currentBakeryGrade == 5)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_07", 100.0f, new Action<bool>((success) => { }));
                Social.ReportProgress("ACHIEVEMENT_ID_08", 100.0f, new Action<bool>((success) => { }));
                Social.ReportProgress("ACHIEVEMENT_ID_09", 100.0f, new Action<bool>((success) => { }));
                Social.ReportProgress("ACHIEVEMENT_ID_10", 100.0f, new Action<bool>((success) => { }));
            }
        }
    }

    /// <summary>
    /// Linear scan starting from a -1 sentinel, so an empty list returns an entry with an empty
    /// title and rating -1. Among equal ratings the first rival seen is kept, but the player's row
    /// replaces any rival with the same rating.
    /// </summary>
    public BakeriesRatingData.BakeryData GetHighestRatedBakery(List<BakeriesRatingData.BakeryData> ratings)
    {
        BakeriesRatingData.BakeryData highestBakery = new BakeriesRatingData.BakeryData()
        {
            Title = String.Empty,
            Rating = -1
        };

        foreach (BakeriesRatingData.BakeryData bakeryData in ratings)
        {

            if (bakeryData.Rating >= highestBakery.Rating)
            {
                if (bakeryData.Rating == highestBakery.Rating)
                {
                    if (bakeryData.isUser)
                    {
                        highestBakery = bakeryData;
                    }
                }
                else
                {
                    highestBakery = bakeryData;
                }
            }
        }
        return highestBakery;
    }

    /// <summary>
    /// Returns the shared static list itself, so callers that remove entries must copy it first.
    /// Any grade outside 1 to 5 falls back to grade 1.
    /// </summary>
    public List<BakeriesRatingData.BakeryData> GetRatingListForGrade(int grade)
    {
        switch (grade)
        {
            case 1:
                return BakeriesRatingData.Bakeries1Grade;

            case 2:
                return BakeriesRatingData.Bakeries2Grade;

            case 3:
                return BakeriesRatingData.Bakeries3Grade;

            case 4:
                return BakeriesRatingData.Bakeries4Grade;

            case 5:
                return BakeriesRatingData.Bakeries5Grade;

            default:
                return BakeriesRatingData.Bakeries1Grade;
        }
    }

    /// <summary>
    /// Uses the same descending selection as the ranking tab and returns the 1-based position of
    /// the player's row. With 32 pies in grade 1, the player comes after 60, 40 and 35, giving
    /// place 4. The ten passes cover nine rivals plus the player, and 0 means the player's row was
    /// not reached.
    /// </summary>
    public int GetCurrentLeaguePlace()
    {
        var ratingList = Instance().GetRatingListForGrade(SaveLoadController.GetBakeryGrade());
        List<BakeriesRatingData.BakeryData> ratingTempList = new List<BakeriesRatingData.BakeryData>(ratingList);

        ratingTempList.Add(new BakeriesRatingData.BakeryData()
        {
            Title = SaveLoadController.GetBakeryName(),
            Rating = SaveLoadController.GetPiesSoldCount(),
            isUser = true
        });

        for (int i = 0; i < 10; i++)
        {
            var highestBakery = Instance().GetHighestRatedBakery(ratingTempList);
            ratingTempList.Remove(highestBakery);

            if (highestBakery.isUser)
            {
                return i + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Hearts left is the pies-sold key of the rating after the saved one, minus the given count.
    /// At rating 50 no next rating exists, so 0 is returned, which suppresses the sign board hint.
    /// </summary>
    public int CalculateHowMuchPiesLeft(int piesSold)
    {
        int rating = SaveLoadController.GetBakeryRating();

        foreach (KeyValuePair<int, int> entry in BakeriesRatingData.PiesSoldRatingDictionary)
        {
            if (entry.Value == rating + 1)
            {
                return entry.Key - piesSold;
            }
        }
        return 0;
    }
}
