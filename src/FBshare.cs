using UnityEngine;
using Facebook.Unity;
#if UNITY_IOS
using GameAnalyticsSDK;
#endif

public class FBshare : MonoBehaviour {

    public static string AppID = "YOUR_FACEBOOK_APP_ID";
    public static string Link = "http://www.games.example";
    public static string Picture = "http://games.example/BakeIt/shareImages/";
    public static string Description = "Open all fruits and vegies in 'Bake it!' game!";

    public static void FacebookShare(string message, string resourceName, string resourceId)
    {
        Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=" + AppID
                + "&description=" + SpaceHere(message) + "&display=touch&link=" + Link + "&picture=" + Picture + resourceId + ".png"
                + "&name=" + SpaceHere("I've opened " + resourceName + "!") + "&caption=" + SpaceHere(Description)
                + "&redirect_uri=https://facebook.com/");

		print ("===== " + Picture + resourceId + ".png");

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.VIRAL + AnalyticsEvents.SHARED_NEW_RES);
    }

    private static string SpaceHere(string text)
    {
		print ("=====1 " + text.Replace ("%20", " "));
        return WWW.EscapeURL(text.Replace("%20", " "));
    }
}
