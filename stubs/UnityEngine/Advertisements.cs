// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements). No ad service is here: ads are supported
// and ready once initialized, and Show reports Finished to the callback on the next frame, through the
// engine stand-in's frame loop, as the real service reports when the video ends (no video to play).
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
            if (options?.resultCallback != null) EngineLoop.nextFrame.Add(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
