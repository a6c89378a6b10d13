/*
 * The game's ads: banners and interstitials through Google Mobile Ads, the rewarded video through Unity Ads,
 * and the game's own promotion banner. No ad shows once ads are bought off (AdUtil.IsBuyAd).
 */
using System;
using Common;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class Ad_Manager : MonoBehaviour
{
    private static Ad_Manager m_Instance;
    public static Ad_Manager Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed component, so after a destroy the next
            // access adds a fresh one to GameManager's object. Adding it runs Awake at once, which
            // initializes MobileAds and starts loading the first interstitial.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<Ad_Manager>();
            }
            return m_Instance;
        }
    }

    // Ad units (the scripts hold no ad ids: these names stand for them)
    private const string AppId = "app";
    private const string BottomBannerId = "bottom banner";
    private const string CenterBannerId = "center banner";
    private const string InterstitialId = "interstitial";

    private BannerView m_BottomBanner;
    private BannerView m_CenterBanner;
    private InterstitialAd m_Interstitial;
    /// <summary>
    /// Starts one cooldown in the past, so the first ShowInterstitialAd passes the cooldown check:
    /// at 10 s since start with a cooldown of 60, 10 - (-60) = 70, which is not below 60.
    /// </summary>
    private float m_LastInterstitialTime = -AppConst.NormalAdCd;
    /// <summary>
    /// Public flag that ShowAd sets and SelfBannerHiden clears; it keeps a repeated call from
    /// logging the same change again.
    /// </summary>
    public bool m_SelfBannerShown; //自家推广横幅

    void Awake()
    {
        MobileAds.Initialize(AppId);
        m_Interstitial = new InterstitialAd(InterstitialId);
        m_Interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// An existing banner is shown again rather than rebuilt, and the caller stores the returned
    /// view. A new one is placed from Screen: centered, a 300x250 MediumRectangle on a 1080x1920
    /// screen gets x = 390 and y = 835. Otherwise x is 0 and y puts its bottom edge at the screen's
    /// bottom. A new banner is only built and loaded here, with no Show call.
    /// </summary>
    private BannerView ShowBanner(BannerView banner, string id, AdSize size, bool center)
    {
        if (banner != null)
        {
            banner.Show();
            return banner;
        }
        int x = center ? (Screen.width - size.Width) / 2 : 0;
        int y = center ? (Screen.height - size.Height) / 2 : Screen.height - size.Height;
        banner = new BannerView(id, size, x, y);
        banner.LoadAd(new AdRequest.Builder().Build());
        return banner;
    }

    //底部横幅
    public void ShowBottmBanner()
    {
        if (AdUtil.IsBuyAd)
            return;
        m_BottomBanner = ShowBanner(m_BottomBanner, BottomBannerId, AdSize.SmartBanner, false);
    }

    public void HidenBottomBanner()
    {
        // Hides without destroying, so the next ShowBottmBanner shows the same view again.
        if (m_BottomBanner != null)
            m_BottomBanner.Hide();
    }

    //中间大横幅 (暂停时)
    public void ShowCenterBanner()
    {
        if (AdUtil.IsBuyAd)
            return;
        m_CenterBanner = ShowBanner(m_CenterBanner, CenterBannerId, AdSize.MediumRectangle, true);
    }

    //隐藏所有广告
    public void Hiden()
    {
        HidenBottomBanner();
        if (m_CenterBanner != null)
            m_CenterBanner.Hide();
        SelfBannerHiden();
    }

    //自家推广横幅, 由推广开关控制
    public void ShowAd()
    {
        // IsShowAd reads false until it is saved as "1", so the promotion stays off on a fresh
        // save.
        if (AdUtil.IsBuyAd || !GameDataManager.IsShowAd || m_SelfBannerShown)
            return;
        m_SelfBannerShown = true;
        Debug.Log("Ad: promotion banner shown");
    }

    public void SelfBannerHiden()
    {
        if (!m_SelfBannerShown)
            return;
        m_SelfBannerShown = false;
        Debug.Log("Ad: promotion banner hidden");
    }

    //插屏广告, 间隔 AppConst.NormalAdCd 秒
    public void ShowInterstitialAd()
    {
        if (AdUtil.IsBuyAd || !GameDataManager.IsShowAd)
            return;
        if (Time.realtimeSinceStartup - m_LastInterstitialTime < AppConst.NormalAdCd)
            return;
        // Not loaded yet: it asks for a load and returns without stamping the time, so the next
        // call tries again at once instead of waiting out the cooldown.
        if (!m_Interstitial.IsLoaded())
        {
            m_Interstitial.LoadAd(new AdRequest.Builder().Build());
            return;
        }
        // The time is stamped only when an ad really shows, and the next one is requested right
        // after Show.
        m_LastInterstitialTime = Time.realtimeSinceStartup;
        m_Interstitial.Show();
        m_Interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    // Rewarded video: onWatched when watched to the end (ads bought off: the reward without a video)
    public void ShowRewardVideo(Action onWatched)
    {
        if (AdUtil.IsBuyAd)
        {
            // With ads bought off the reward is paid at once and no video plays.
            if (onWatched != null)
                onWatched();
            return;
        }
        if (!Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            Debug.Log("Ad: rewarded video not ready");
            return;
        }
        Advertisement.Show(AppConst.UnityRewardPlaceId, new ShowOptions
        {
            resultCallback = result =>
            {
                // Only a finished view pays out; a skipped or failed show does not call onWatched.
                if (result == ShowResult.Finished && onWatched != null)
                    onWatched();
            }
        });
    }
}
