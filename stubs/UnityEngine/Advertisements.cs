// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements). No ad service is here: ads are supported
// and ready once initialized, and Show reports Finished to the callback (no video to play).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isSupported { get { return true; } }
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady(string placement) { return isInitialized; }
        public static void Show(string placement, ShowOptions options)
        {
            Debug.Output("[ad] show " + placement);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
