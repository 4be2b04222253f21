// Stands in for the Facebook SDK for Unity, plain: no network; nobody is logged in and there is no app link.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }

    class Result : IAppLinkResult, IAccessTokenRefreshResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        public static string AppId { get { return ""; } }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            // Only logs the name; the SDK sends the event, with valueToSum and parameters, to
            // Facebook.
            Debug.Log("FB app event: " + logEvent);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) { callback(new Result { RawResult = "{}" }); }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                // Always reports an error, and at once.
                callback(new Result { Error = "Not logged in" });
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) { callback(new Result { RawResult = "{}" }); }
        }
    }
}
