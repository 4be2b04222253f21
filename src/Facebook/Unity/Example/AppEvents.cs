/*
 * Example menu button that logs the standard achievement-unlocked app event with a description
 * parameter, then writes a log note about where analytics results appear.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                string logEvent = "fb_mobile_achievement_unlocked";
                // A null value sends the event with no numeric amount attached.
                float? logValue = null;
                Dictionary<string, object> parameters = new Dictionary<string, object>
                 {
                     { "fb_description", "Clicked 'Log AppEvent' button" }
                 };

                FB.LogAppEvent(
                    logEvent,
                    logValue,
                    parameters);

                LogView.AddLog(
                    "You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
