// Stand-in for Stan's Assets' GoogleMobileAd and its banner receiver. No ad service is here: it
// records Init, prints each interstitial, and the banner keeps its visibility.
using UnityEngine;

public static class GoogleMobileAd
{
    public static bool IsInited { get; private set; }
    public static void Init() { IsInited = true; }
    public static void StartInterstitialAd() { Debug.Output("[ad] interstitial"); }
}

/// <summary>Receives ADController's SendMessage("ShowBanner") and ("HideBanner").</summary>
public class GoogleMobileAdBanner : MonoBehaviour
{
    public bool visible;
    void ShowBanner() { visible = true; }
    void HideBanner() { visible = false; }
}
