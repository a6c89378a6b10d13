/*
 * Enums for banner placement, targeting gender and native ad type in the Google Mobile Ads API
 * namespace.
 */
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Constants for ad position, used with adPosition property in AdRequest
    /// </summary>
    public enum AdPosition
    {
        Top,                    //横幅广告 位置 顶端
        Bottom,                 //横幅广告位置 底端
        TopLeft,                //横幅广告位置 顶端偏左
        TopRight,               //横幅广告位置 顶端偏右
        BottomLeft,             //横幅广告位置 底端偏左
        BottomRight,            //横幅广告位置 底端偏右
        Center,                 //横幅广告位置 中间
    }

    /// <summary>
    /// Enum for ad's gender preference.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is value 0 and so the default of an unset Gender.
        /// </summary>
        Unknown,           //未知
        Male,              //男
        Female,            //女
    }

    /// <summary>
    /// The type of Native Ad to create.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom templates are the only native ad type listed.
        /// </summary>
        CustomTemplate,     //自定义模板
    }
}
