// Stand-in for the Unity Ads SDK (an ad service: not rebuilt), with only the members AdsManager
// calls. It prints what it shows. Placements are ready once the SDK is initialised; how the viewer
// watches a video (to the end unless set) is the host's viewerResult.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static string gameId { get; set; } = "";
        public static ShowResult viewerResult = ShowResult.Finished;
        static bool initialized;

        public static void Initialize(string gameId) { initialized = true; }
        public static bool IsReady(string placementId) { return initialized; }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions options)
        {
            EngineHost.Print("UnityAds: showing " + placementId);
            options?.resultCallback?.Invoke(viewerResult);
        }

        internal static void Forget()
        {
            initialized = false;
            viewerResult = ShowResult.Finished;
        }
    }
}
