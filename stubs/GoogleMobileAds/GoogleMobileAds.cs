// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api) with no ad network: a banner or an interstitial
// loads at once and "shows" as a log line. AdPosition, Gender and NativeAdType are in the game's src/GoogleMobileAds.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize SmartBanner = new AdSize(-1, 50);
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    // A banner at x, y (pixels from the top left); it shows once loaded, as the SDK's does.
    public class BannerView
    {
        private readonly string m_AdUnitId;
        public bool IsShown { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Show();
        }

        public void Show()
        {
            if (IsShown) return;
            IsShown = true;
            UnityEngine.Debug.Log("Ad: " + m_AdUnitId + " shown");
        }

        public void Hide()
        {
            if (!IsShown) return;
            IsShown = false;
            UnityEngine.Debug.Log("Ad: " + m_AdUnitId + " hidden");
        }
    }

    // A full-screen ad: loads at once, shows once per load.
    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public InterstitialAd(string adUnitId) { m_AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
        }

        public bool IsLoaded() { return m_Loaded; }

        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            UnityEngine.Debug.Log("Ad: " + m_AdUnitId + " shown");
        }
    }
}
