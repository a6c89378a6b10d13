/*
 * Mission 8 controller whose Btn_Next moves to mission 9 and saves "8" under the "Mission8Finish"
 * setting.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission8 : MissionBase
{
    public override void InitOperation()
    {
        base.InitOperation();
    }

    public void Btn_Next()
    {
        GameManager.Instance.GoTo((int)MissionName.Mission9);
        GameDataManager.SaveSetting("Mission8Finish", "8");
    }

    public void GrailButton()
    {

    }
}
