// Stands in for the GameAnalytics SDK: each design event is only logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics design event: " + eventName); }
    }
}
