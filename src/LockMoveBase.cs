/*
 * Lock of sliding pieces: a trigger click moves its piece one m_Distance step (wrapping at m_MaxKey)
 * from its m_RegionPos; open when every piece stands at its m_Key step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Each piece i is drawn at m_RegionPos[i] + m_Distance * m_MyKey[i]. m_MyKey holds the current
/// step of each piece and m_Key the target steps; both are indexed like m_MoveTrans.
/// </summary>
public class LockMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;
    /// <summary>
    /// 起始位置（第0格）, 未设置时取 m_MoveTrans 的位置
    /// </summary>
    public Vector2[] m_RegionPos;
    public Vector2 m_Distance;
    public int[] m_Key;
    public int[] m_MyKey;
    public int m_MaxKey = 10;
    /// <summary>
    /// A copy of the steps taken when the lock initialises closed, used by LockReset. It stays null
    /// if the lock started open.
    /// </summary>
    int[] m_InitKey;

    public override void Init()
    {
        // This runs before base.Init because that call leads to CloseInit or OpenInit, which place
        // the pieces from m_RegionPos. An array that is too short is replaced as a whole by the
        // pieces' current positions.
        if (m_RegionPos == null || m_RegionPos.Length < m_MoveTrans.Length)
        {
            m_RegionPos = new Vector2[m_MoveTrans.Length];
            for (int i = 0; i < m_MoveTrans.Length; i++)
                m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
        }
        base.Init();
    }

    protected override void CloseInit()
    {
        // An unset or mismatched m_MyKey starts every piece at step 0.
        if (m_MyKey == null || m_MyKey.Length != m_Key.Length)
            m_MyKey = new int[m_Key.Length];
        m_InitKey = (int[])m_MyKey.Clone();
        PlaceKey(m_MyKey);
        base.CloseInit();
    }

    protected override void OpenInit()
    {
        m_MyKey = (int[])m_Key.Clone();
        PlaceKey(m_Key);
        base.OpenInit();
    }

    protected void PlaceKey(int[] key)
    {
        for (int i = 0; i < m_MoveTrans.Length && i < key.Length; i++)
            m_MoveTrans[i].anchoredPosition = m_RegionPos[i] + m_Distance * key[i];
    }

    public override void Btn_TriggerClick(int index)
    {
        base.Btn_TriggerClick(index);
        // Example: with m_MaxKey 10, step 9 becomes (9+1)%10 = 0 and the piece returns to its
        // m_RegionPos. Mathf.Max keeps the divisor at least 1.
        m_MyKey[index] = (m_MyKey[index] + 1) % Mathf.Max(1, m_MaxKey);
        m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + m_Distance * m_MyKey[index], 0.1f);
        // OpenOnKey compares step values, so the lock can open while the 0.1s tween is still
        // moving the piece.
        OpenOnKey(m_MyKey, m_Key);
    }

    public override void LockOpen()
    {
        // Skipping also reaches LockOpen, so the pieces are snapped to the answer here.
        m_MyKey = (int[])m_Key.Clone();
        PlaceKey(m_Key);
        base.LockOpen();
    }

    public override void LockReset()
    {
        // A lock that started open never set m_InitKey, so reset does nothing.
        if (m_InitKey == null)
            return;
        m_MyKey = (int[])m_InitKey.Clone();
        PlaceKey(m_MyKey);
    }
}
