/*
 * Fills one grade's ranking rows. The player's row, with pies sold as its rating, is added to a
 * copy of the grade's rival list. The highest entry is then taken and removed once per row, so
 * rows come out in descending order with the player highlighted. Finally the tab picks whether the
 * truck or the bux reward is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BakeriesRatingTab : MonoBehaviour {

    public List<BakeryRatingField> BakeriesRatingFields;
    public int TabId = 1;
    public GameObject TransportReward;
    public GameObject BuxReward;

    private struct BakeryRating
    {
        public string title;
        public int rating;
    }

    public void SetRatings()
    {
        // Copied because GetRatingListForGrade returns the shared static list and the loop below
        // removes entries.
        List<BakeriesRatingData.BakeryData> ratingTempList = new List<BakeriesRatingData.BakeryData>(BakeryRatingController.Instance().GetRatingListForGrade(TabId));

        ratingTempList.Add(new BakeriesRatingData.BakeryData()
        {
            Title = SaveLoadController.GetBakeryName(),
            Rating = SaveLoadController.GetPiesSoldCount(),
            isUser = true
        });

        for (int i = 0; i < BakeriesRatingFields.Count; i++)
        {
            // On a tie the player's row wins, so with 60 pies in grade 1 the player is placed
            // above The CinnaMan. Remove drops the first entry equal field by field to the one
            // chosen.
            var highestBakery = BakeryRatingController.Instance().GetHighestRatedBakery(ratingTempList);
            ratingTempList.Remove(highestBakery);

            BakeriesRatingFields[i].Title.text = (i + 1) + " " + highestBakery.Title;
            BakeriesRatingFields[i].Rating.text = highestBakery.Rating.ToString();

            // Rows keep their look between calls, so both branches set the two colours and the
            // highlight back.
            if (highestBakery.isUser)
            {
                BakeriesRatingFields[i].Title.color = new Color32(255, 255, 255, 255);
                BakeriesRatingFields[i].Rating.color = new Color32(255, 255, 255, 255);
                BakeriesRatingFields[i].UserSelectionBack.SetActive(true);

            }
            else
            {
                BakeriesRatingFields[i].Title.color = new Color32(104, 0, 28, 255);
                BakeriesRatingFields[i].Rating.color = new Color32(104, 0, 28, 255);
                BakeriesRatingFields[i].UserSelectionBack.SetActive(false);
            }
        }

        // A tab's truck counts as earned once more than TabId trucks are open: tab 1 with two
        // trucks shows bux. This matches the 10 bux GiveNewRatingReward pays when the truck is
        // already owned. Tab 5 leaves both objects as they are.
        if(TabId != 5)
        {
            if(SaveLoadController.GetOpenedTrucksCount() > TabId)
            {
                TransportReward.SetActive(false);
                BuxReward.SetActive(true);
            }
            else
            {
                TransportReward.SetActive(true);
                BuxReward.SetActive(false);
            }
        }
    }
}
