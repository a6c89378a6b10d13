/*
 * Starts chat "5" after the base operation setup. Btn_Next goes to mission 5 and saves
 * "Mission4Finish".
 */
using UnityEngine;
using UnityEngine.UI;


public class Mission4 : MissionBase
{
    public Text m_computersContet;

    public override void InitOperation()
    {
        base.InitOperation();
        Window_Chat.ChargeStartChat("5");


    }
    public void Btn_Next()
    {
     
        GameManager.Instance.GoTo((int)MissionName.Mission5);
        GameDataManager.SaveSetting("Mission4Finish", "4");
    }

}
