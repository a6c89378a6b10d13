/*
 * Holds static settings read elsewhere: the ad interval, the ad image and privacy policy
 * addresses, the rewarded placement id, an ad test flag and store links.
 */
using UnityEngine;

public class AppConst : MonoBehaviour {
    //广告播放间隔时间
    public static readonly int NormalAdCd = 240;

    /*广告图片获取路径*/
    public static readonly string AdUrlCN = "http://api.xyx.norvario.example/littlegame.php?gameid=78";
    public static readonly string AdUrl = "http://api.xyx.weldevik.example/littlegame.php?gameid=78";

    /// <summary>
    /// isPlayAd and MoreGameUrl are the only writable members; the others are fixed once the type
    /// initialises.
    /// </summary>
    public static bool isPlayAd = false;

    public static readonly bool AdTestMode = false;

    public static readonly string UnityRewardPlaceId = "rewardedVideo";
    /*政策路径*/
    public static readonly string UrlPolicy = "http://www.norvario.example/privacy.html";

    public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.norvario.princess.ggplay";

    public static string MoreGameUrl = "https://play.google.com/store/apps/developer?id=NorvaRio";
}
