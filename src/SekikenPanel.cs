/*
 * Runs a key lock with four position sets: m_MoveTrans plus a light copy, a main light copy and a
 * main key copy. Each place that sets m_MoveTrans copies its position to the three copies. Reset
 * and close place the keys at 3,4,1,3. A click advances one key and wraps at m_MaxKey, and when
 * all keys match m_Key, LockOpen snaps every key to the answer.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 银行保险柜七把钥匙
/// </summary>
public class SekikenPanel : LockMoveBase {

    public GameObject m_sekikenLightObject;//钥匙发光
    public GameObject m_sekikenObject;//钥匙
    public RectTransform[] m_lightMoveTrans;//钥匙发光【】
    public RectTransform[] m_mainLightMoveTrans;
    public RectTransform[] m_mainSekikenMoveTrans;
    public GameObject m_mainSekikenLightObject;
    public GameObject m_mainSekikenObject;

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OpenInit()
    {
        base.OpenInit();
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // After the base setup places m_MoveTrans, the three copies are moved to match.
            m_lightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainLightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainSekikenMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
        }
    }
    /// <summary>
    /// 重写重置
    /// </summary>
    public override void LockReset()
    {
        // This fixed start pattern has 4 entries, so m_Triggers can have at most 4. Position is
        // region plus value times distance; for example, a value of 3 with an m_Distance of (0,20)
        // gives region plus (0,60).
        m_MyKey = new int[4] { 3, 4, 1, 3 };
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            Vector2 targetPos = m_MyKey[i] * m_Distance;
            m_MoveTrans[i].anchoredPosition = m_RegionPos[i] + targetPos;
            m_lightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainLightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainSekikenMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
        }


    }
    /// <summary>
    /// 重写关闭
    /// </summary>
    protected override void CloseInit()
    {
        base.CloseInit();

        // This runs after base.CloseInit, so these positions replace whatever the base set.
        m_MyKey = new int[4] { 3, 4, 1, 3 };
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            Vector2 targetPos = m_MyKey[i] * m_Distance;
            m_MoveTrans[i].anchoredPosition = m_RegionPos[i] + targetPos;
            m_lightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainLightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainSekikenMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
        }
    }

    /// <summary>
    /// 重写解锁
    /// </summary>
    public override void LockOpen()
    {
        // Keys are placed at the answer before base.LockOpen runs.
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            Vector2 targetPos = m_Key[i] * m_Distance;
            m_MoveTrans[i].anchoredPosition = m_RegionPos[i] + targetPos;
            m_lightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainLightMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
            m_mainSekikenMoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition;
        }
        base.LockOpen();

    }

    /// <summary>
    /// 重写点击
    /// </summary>
    /// <param name="index">Index.</param>
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.rub);//在这里调用声音较好

        // The value wraps around, so with an m_MaxKey of 5, 4 becomes 0.
        m_MyKey[index] = (m_MyKey[index] += 1) % m_MaxKey;
        Vector2 targetPos = m_MyKey[index] * m_Distance;
        // Only m_MoveTrans animates, over 0.1 s; the three copies are updated only by LockOpen,
        // reset and close.
        m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + targetPos, 0.1f);

        // The first key that differs from m_Key returns early.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }

        LockOpen();
        m_mainSekikenMoveTrans[index].anchoredPosition = m_MoveTrans[index].anchoredPosition;

    }

}
