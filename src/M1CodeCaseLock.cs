/*
 * Adds tutorial follow-up to the digit lock. When the lock opens, or is opened again after being
 * solved, it may start a chain of chats and click guides. Solving it also records "guidGetM1Code",
 * and the chain starts unless "guid06" is already saved. Each step opens a chat, and on the chat's
 * finish it points the guide at a screen position and chains the next step from its click
 * callback. The chain ends by starting the finger hint timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class M1CodeCaseLock : LockTextBase
{
    public override void Btn_Open()
    {
        base.Btn_Open();
        // m_LockOpend is read after base.Btn_Open, so this branch also covers reopening a lock
        // that was already solved.
        if (m_LockOpend)
        {
            if (!GameDataManager.GetQuidData("guid06"))
            {
                guid06();
            }
        }
    }
    public override void LockOpen()
    {
        base.LockOpen();
        GameDataManager.SaveQuidData("guidGetM1Code");
        if (!GameDataManager.GetQuidData("guid06"))
        {
            guid06();
        }
    }

    void guid06() {
        Window_Chat.ChargeStartChat("guid6", delegate() {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            // The click callback passed here is what moves the tutorial on to guid07.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(132, 20), 60, "guid06", delegate() { guid07(); });
        },false);    
    }

    void guid07()
    {
        Window_Chat.ChargeStartChat("guid7", delegate () {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            UIRoot.Instance.m_Guide.InitClick(new Vector2(-465, 0), 80, "guid07", delegate() {

                Window_Chat.ChargeStartChat("guid8", delegate () {
                    UIRoot.Instance.m_fingerHint.BeginFingerTime();
                }, false);
            
            });
        }, false);
      
    }
}
