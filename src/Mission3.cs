/*
 * On init, opens the illustration and registers IllustrationComplete, which starts chat "3" and an
 * interstitial ad. Btn_Next saves "Mission3Finish" and goes to mission 4.
 */
using UnityEngine;

public class Mission3 : MissionBase
{
    public Window_Illustration m_illustration;//水魔法书


    public override  void Init(MissionName Name)
    {
        base.Init(Name);
        m_illustration.Open();
        m_illustration.SetCompleteAction( IllustrationComplete);
    }
    public void Btn_Next()
    {

               GameManager.Instance.GoTo((int)MissionName.Mission4);


           GameDataManager.SaveSetting("Mission3Finish", "3");


           GameDataManager.IsCompleteTwoMission = true;

    }
    //插画结束调用此方法
    public void IllustrationComplete()
    {
        Window_Chat.ChargeStartChat("3");
        Ad_Manager.Instance.ShowInterstitialAd();

    }


}
