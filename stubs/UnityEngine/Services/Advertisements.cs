// Stand-in for Unity Ads (UnityEngine.Advertisements): ready unless the host says not; shows report their result at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;
        public static int shown;

        public static bool IsReady()
        {
            return ready;
        }

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show()
        {
            shown++;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown++;
            // Reports the result at once, while Unity calls back after the ad closes.
            showOptions.resultCallback(result);
        }
    }
}
