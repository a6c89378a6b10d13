/*
 * Contract for a native ad loader: LoadAd starts a request and the result arrives through one of
 * its two events.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for loading Native ads via the AdLoader class.
    public interface IAdLoaderClient
    {
        // Occurs when the Native Ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;     //事件处理加载失败

        // Occurs when the Native Custom Template Ad loads.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;     //事件处理加载成功响应自定义模板

        /// <summary>
        /// Returns nothing; success or failure arrives only through the events above.
        /// </summary>
        void LoadAd(AdRequest request);    //传出通知请求
    }
}
