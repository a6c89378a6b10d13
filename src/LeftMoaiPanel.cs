/*
 * Handles a panel where placing a crystal ball tilts a hand and opens the lock, and taking the
 * ball back undoes that. Btn_SetCrystalBall needs the named bag item to be selected. It blocks
 * input while a two-step tween plays and then calls LockOpen. Btn_GetCrystalBall returns the item
 * to the bag and reverses the show, hide and raycast lists. When the operation named
 * m_completeLockName is recorded, the bridge image is shown with the tree clickable and the lake
 * not; taking the ball back flips that.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
public class LeftMoaiPanel : LockBase
{
    public string m_NeedItemName;
    public string m_FloatingTextId;
    public Image m_handImage;
    public string m_completeLockName;
    public Image m_crystalBallImage;
    public Image m_bridgeImage;
    public Image m_treeImage;
    public Image m_lakeImage;
    /// <summary>
    /// Set after the first placement so the follow-up chat plays only once per instance; this flag
    /// is not saved.
    /// </summary>
    private bool m_isFirst;

    public override void Open()
    {
        base.Open();
    }

    protected override void OpenInit()
    {
        base.OpenInit();
        // Restores the bridge state on open when the linked lock is already recorded as done.
        if (!string.IsNullOrEmpty(m_completeLockName) && GameDataManager.GetOperationData(m_completeLockName))
        {
            m_bridgeImage.Show();
            m_treeImage.raycastTarget = true;
            m_lakeImage.raycastTarget = false;
        }
    }

    public void Btn_GetCrystalBall()
    {
        Window_Bag l_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            l_Bag.GetItem(GameDataManager.GetItemInfo(m_NeedItemName), true, true);
        }

        // Writes "0" as this lock's mission data when the ball is removed.
        GameDataManager.SaveMissionData(m_OpreationName, "0");
        m_handImage.transform.DORotate(new Vector3(0, 0, 0), 1);

        // These four loops invert the lock-open display: hidden images come back, shown ones hide,
        // and the raycast flags are swapped.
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
        if (GameDataManager.GetOperationData(m_completeLockName))
        {
            m_bridgeImage.Hide();
            m_treeImage.raycastTarget = false;
            m_lakeImage.raycastTarget = true;
        }
    }

    public void Btn_SetCrystalBall()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_Bag l_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            // If the item is not selected, this optionally shows the floating text and stops
            // before any state changes.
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

        if (!string.IsNullOrEmpty(m_completeLockName) && GameDataManager.GetOperationData(m_completeLockName))
        {
            m_bridgeImage.Show();
            m_treeImage.raycastTarget = true;
            m_lakeImage.raycastTarget = false;
            UIRoot.Instance.ShowTop("30706");
        }

        // Blocks all clicks through the loading background until the callback clears it, about two
        // seconds later (a 1 s fade plus a 1 s rotation).
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        Sequence seq = DOTween.Sequence();
        seq.Append(m_crystalBallImage.DOFade(1, 1));
        seq.Append(m_handImage.transform.DORotate(new Vector3(0, 0, handMoveY), 1));
        seq.AppendCallback(delegate ()
        {
            LockOpen();
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            if (!m_isFirst)
            {
                m_isFirst = true;
                Window_Chat.ChargeStartChat("mission6_10290", delegate ()
                {

                }, false);
            }
        });
    }

    /// <summary>
    /// Z angle, in degrees, that the hand rotates to when the ball is placed.
    /// </summary>
    public float handMoveY = -10f;
}
