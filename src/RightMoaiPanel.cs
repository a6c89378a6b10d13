/*
 * Handles the second crystal ball panel: placing the ball tilts the hand and opens the lock, and
 * taking it back undoes the display and returns the item. Progress depends on two recorded
 * operations, m_completeLockName and "M7MoaiLock". Together they decide whether the bridge image
 * shows and whether removing the ball resets this lock's mission data. m_takeDownName is recorded
 * when the ball is taken and saved as mission data after it is placed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RightMoaiPanel : LockBase
{
    public string m_NeedItemName;
    public string m_FloatingTextId;
    public Image m_handImage;
    public string m_completeLockName;
    public Image m_crystalBallImage;
    public Image m_bridgeRastImage;
    public string m_takeDownName;
    private bool m_isFirst;

    public override void Open()
    {
        base.Open();
    }

    protected override void OpenInit()
    {
        base.OpenInit();
        if (!string.IsNullOrEmpty(m_completeLockName))
        {
            // Either the linked lock or "M7MoaiLock" being recorded is enough to show the bridge.
            if (GameDataManager.GetOperationData(m_completeLockName) || GameDataManager.GetOperationData("M7MoaiLock"))
            {
                m_bridgeRastImage.Show();
            }
        }
    }

    public void Btn_GetCrystalBall()
    {
        Window_Bag l_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            l_Bag.GetItem(GameDataManager.GetItemInfo(m_NeedItemName), true, true);
        }

        // Once "M7MoaiLock" is recorded, removing the ball plays a chat instead of clearing this
        // lock's mission value.
        if (!GameDataManager.GetOperationData("M7MoaiLock"))
        {
            GameDataManager.SaveMissionData(m_OpreationName, "0");
        }
        else
        {
            Window_Chat.ChargeStartChat("mission6_10292", delegate ()
            {

            }, false);
        }
        // Recorded on every removal, whichever branch ran above.
        GameDataManager.SaveOperationData(m_takeDownName);
        m_handImage.transform.DORotate(new Vector3(0, 0, 0), 1);

        // Reverses the lock-open display: hidden images come back, shown ones hide, and the
        // raycast flags swap.
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Show();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Hide();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = true;
        }

        if (!string.IsNullOrEmpty(m_completeLockName) && GameDataManager.GetOperationData(m_completeLockName))
        {
            m_bridgeRastImage.Show();
        }
    }

    public void Btn_SetCrystalBall()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_Bag l_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            if (l_Bag.IsSelect(m_NeedItemName))
            {
                l_Bag.UseItem(true);
            }
            else
            {
                if (!string.IsNullOrEmpty(m_FloatingTextId))
                {
                    UIRoot.Instance.ShowTop(m_FloatingTextId);
                }
                return;
            }
        }

        // Input stays blocked through the 1 s fade and the 1 s hand rotation, until the callback
        // clears it.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        Sequence seq = DOTween.Sequence();
        seq.Append(m_crystalBallImage.DOFade(1, 1));
        seq.Append(m_handImage.transform.DORotate(new Vector3(0, 0, handMoveY), 1));
        seq.AppendCallback(delegate ()
        {
            LockOpen();
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            // Saves "0" under m_takeDownName only after the sequence has finished and LockOpen has
            // run.
            GameDataManager.SaveMissionData(m_takeDownName, "0");
            if (!m_isFirst)
            {
                m_isFirst = true;
                Window_Chat.ChargeStartChat("mission7_10323", delegate ()
                {

                }, false);
            }
        });
    }

    public float handMoveY = -10f;
}
