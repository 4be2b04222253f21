// Stand-in for Unity Ads (UnityEngine.Advertisements), plain: always ready; an ad shows nothing and ends
// Finished on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            var ad = new GameObject("Advertisement") { hideFlags = HideFlags.HideAndDontSave };
            ad.AddComponent<ShownAd>().options = options;
        }

        /// <summary>Ends the ad at its Start, which comes on the frame after Show.</summary>
        class ShownAd : MonoBehaviour
        {
            internal ShowOptions options;

            void Start()
            {
                Destroy(gameObject);
                options?.resultCallback?.Invoke(ShowResult.Finished);
            }
        }
    }
}
