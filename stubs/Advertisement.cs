// Stand-in for the Unity Ads service, which is not rebuilt here: no ad is shown. An ad is ready
// and is reported watched to the end, unless a test says otherwise.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
    }
}
