/*
 * Slides RectTransforms to target anchored positions when tapped, optionally requiring a selected
 * item. With m_CanRewind, Init builds a reusable paused sequence that each tap plays forward or
 * backward. Without it, the move happens once and later taps do nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One slide: m_Delay is its start time inside the sequence and m_Time its duration. For example,
/// delays of 0 and 0.5 with times of 1 give a 1.5-second sequence.
/// </summary>
[Serializable]
public class MoveInfo
{
    public RectTransform m_Trans;
    public Vector2 m_TargetPos;
    public float m_Delay;
    public float m_Time = 1;
}

public class MoveItem : OperationBase, IPointerClickHandler
{
    public MoveInfo[] m_MoveInfos;

    public bool m_CanRewind;

    private Sequence m_Tweener;
    public override void Init()
    {
        if (m_CanRewind)
        {
            // Auto-kill is off so the sequence survives completion and can be replayed in both
            // directions; Complete jumps it to the end when the move was already saved.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            for (int i = 0; i < m_MoveInfos.Length; i++)
            {
                m_Tweener.Insert(m_MoveInfos[i].m_Delay, m_MoveInfos[i].m_Trans.DOAnchorPos(m_MoveInfos[i].m_TargetPos, m_MoveInfos[i].m_Time));
            }
            if (m_Value == 1)
            {
                m_Tweener.Complete();
            }
        }
        else
        {
            if (m_Value == 1)
            {
                for (int i = 0; i < m_MoveInfos.Length; i++)
                {
                    // Without a rewind sequence, the saved state is restored by placing each
                    // transform directly at its target.
                    m_MoveInfos[i].m_Trans.anchoredPosition = m_MoveInfos[i].m_TargetPos;
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            if (bag.IsSelect(m_NeedItemName))
            {
                if (m_ItemDestroy && (m_CanRewind || m_Value != 1))
                {
                    bag.UseItem(m_ItemDestroy);
                }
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

        if (m_Value == 1)
        {
            if (!m_CanRewind)
            {
                return;
            }
            m_Tweener.PlayBackwards();
            m_Value = 0;
        }
        else
        {
            if (m_CanRewind)
            {
                m_Tweener.PlayForward();
            }
            else
            {
                // A one-shot sequence that starts on its own and is not stored.
                Sequence seq = DOTween.Sequence();
                for (int i = 0; i < m_MoveInfos.Length; i++)
                {
                    seq.Insert(m_MoveInfos[i].m_Delay, m_MoveInfos[i].m_Trans.DOAnchorPos(m_MoveInfos[i].m_TargetPos, m_MoveInfos[i].m_Time));
                }
            }
            m_Value = 1;
        }
    }
}
