/*
 * Lets the player pick a bird, confirmed through Window_CW, and then shows that bird's
 * illustration. When the illustration finishes, choice 0 stays in the mission with the mission 9
 * music, and any other choice closes the mission and returns to the start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Mission9 : MissionBase
{
    public IllustrationOver m_illustration;
    public override void InitOperation()
    {
        base.InitOperation();
        Window_Chat.ChargeStartChat("mission9");
    }

    public void Btn_Next()
    {

    }

    public void BtnBirdTouch(int index)
    {
        // Stored before confirmation so that IllustrationComplete can read it later.
        chooseIndex = index;
        Window_CW l_Window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        l_Window.ConfirmChooseBird(delegate ()
        {
            MissionManager.Instance.ClosePop();
            m_illustration.Open(index);
            m_illustration.SetCompleteAction(IllustrationComplete);
        });
    }

    private int chooseIndex;
    public void IllustrationComplete()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // Only bird 0 continues the mission.
        if (chooseIndex != 0)
        {
            Close();
            GameManager.Instance.BackToStart();
        }
        else
        {
            SoundManager.Instance.PlayBGM(SoundName.mission9Bgm);
        }

    }
}
