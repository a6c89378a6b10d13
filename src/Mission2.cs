/*
 * Chapter two: Init starts chat 2 with no callback, and Btn_Next moves to Mission3 and saves the
 * Mission2Finish setting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 章节2
/// </summary>
public class Mission2 : MissionBase
{
    public override void Init(MissionName Name)
    {
        base.Init(Name);
        Window_Chat.ChargeStartChat("2", (System.Action)null, true);
    }

    public void Btn_Next()
    {
        GameManager.Instance.GoTo((int)MissionName.Mission3, true);
        GameDataManager.SaveSetting("Mission2Finish", "1");
    }

}
