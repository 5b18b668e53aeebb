// Stand-in for Unity Ads: no ad is shown; the viewer's result is the one the host or a test set.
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
        static bool initialized;
        // How the viewer ends the next ad.
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Initialize(string gameId) => initialized = true;

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback(nextResult);
    }
}
