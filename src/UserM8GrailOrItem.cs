/*
 * After the base item handling, starts chat "12" and, when it ends, moves to mission 9 and saves
 * the "Mission8Finish" setting.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UserM8GrailOrItem : GetOrSetItem
{
    public override void SmoothHandle()
    {
        base.SmoothHandle();
        Window_Chat.ChargeStartChat("12");
        Window_Chat.SetFinishCallBack(delegate ()
        {
            GameManager.Instance.GoTo((int)MissionName.Mission9);
            GameDataManager.SaveSetting("Mission8Finish", "8");
        });
    }
}
