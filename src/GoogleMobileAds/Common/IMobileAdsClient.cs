/*
 * Contract for global mobile ads setup: initialisation with an app id and app-wide volume, mute
 * and iOS pause settings.
 */
namespace GoogleMobileAds.Common
{
    // Interface representing a MobileAds object.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);  //初始化

        void SetApplicationVolume(float volume);      //设置应用声音大小

        void SetApplicationMuted(bool muted);      //设置应用静音

        void SetiOSAppPauseOnBackground(bool pause);      //设置iOSAPP后台情况
    }
}
