/*
 * Starts chat "8" when mission 7 initializes and moves to mission 8 once the crystal laurel drama
 * finishes, recording "Mission7Finish" in the settings.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission7 : MissionBase
{
    public GetOrSetItem m_M7CrystalLaurel;
    public override void InitOperation()
    {
        base.InitOperation();
        Window_Chat.ChargeStartChat("8");
        m_M7CrystalLaurel.m_DramaFinishedCallBack = delegate ()
        {
            Btn_Next();
        };
    }

    public void Btn_Next()
    {
        GameManager.Instance.GoTo((int)MissionName.Mission8);
        GameDataManager.SaveSetting("Mission7Finish", "7");
    }

}
