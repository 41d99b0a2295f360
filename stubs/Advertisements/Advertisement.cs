// Stand-in for the Unity Ads service (an ad network, not rebuilt here). An ad is always ready;
// showing one prints its placement and reports the result that nextResult holds (Finished
// unless a test picks Skipped or Failed).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("(ad: " + placementId + ", " + nextResult + ")");
            if (options != null && options.resultCallback != null)
                options.resultCallback(nextResult);
        }
    }
}
