/*
 * Lock worked by a RockerPart joystick: the cells it moves through are recorded and, when the last
 * moves spell m_Key, the lock opens once the joystick has settled.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LockRockerBase : LockBase
{
    /// <summary>
    /// 正确的格子顺序
    /// </summary>
    public int[] m_Key;
    public RockerPart m_Rocker;
    List<int> m_MyKey = new List<int>();

    protected override void CloseInit()
    {
        m_MyKey.Clear();
        base.CloseInit();
    }

    /// <summary>
    /// 摇杆移到新格子
    /// </summary>
    public void AddMyKey(int cell, Tween settle)
    {
        if (m_LockOpend)
            return;
        m_MyKey.Add(cell);
        if (m_MyKey.Count > m_Key.Length)
            m_MyKey.RemoveAt(0);
        if (m_Key.Length == 0 || m_MyKey.Count < m_Key.Length)
            return;
        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        //回弹结束后开锁（摇杆不再可拖）
        if (settle != null)
            settle.OnComplete(LockOpen);
        else
            LockOpen();
    }

    public override void LockReset()
    {
        m_MyKey.Clear();
        if (m_Rocker != null)
            m_Rocker.ResetRocker();
    }
}
