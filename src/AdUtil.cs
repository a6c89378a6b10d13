/*
 * Whether the player bought the ads off: kept in the settings save as "IsBuyAd".
 */
namespace Common
{
    public static class AdUtil
    {
        public static bool IsBuyAd
        {
            get { return GameDataManager.GetSetttingData("IsBuyAd", false); }
            set { GameDataManager.SaveSetting("IsBuyAd", value ? "1" : "0"); }
        }
    }
}
