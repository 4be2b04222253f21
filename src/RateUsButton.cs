/*
 * Opens the game's store listing when its button is clicked, and records a rate-click analytics
 * design event.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsButton : MonoBehaviour {

    public Button ButtonGameObject;

    void Start () {
        ButtonGameObject.onClick.AddListener(OnClikced);
    }

    public void OnClikced()
    {
        Application.OpenURL("market://details?id=com.aldara.bake");
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.VIRAL + AnalyticsEvents.CLICK_RATE);
    }
}
