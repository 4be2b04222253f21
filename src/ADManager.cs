using System;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video ads through Unity Ads.
/// </summary>
public static class ADManager
{
    private const string RewardedPlacement = "rewardedVideo";

    public static bool IsReady()
    {
        return Advertisement.IsReady(RewardedPlacement);
    }

    /// <summary>
    /// onResult gets Finished, Skipped or Failed when the ad ends.
    /// </summary>
    public static void ShowRewardedAd(Action<ShowResult> onResult)
    {
        Advertisement.Show(RewardedPlacement, new ShowOptions { resultCallback = onResult });
    }
}
