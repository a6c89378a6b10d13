/*
 * Offers a reset button for m_Lock while the lock is closed, and pressing the button calls
 * LockReset. The button is shown through UIRoot when isPop is set, or through the Window_Common
 * window otherwise. If m_NeedPreOperation names an operation GameDataManager has not recorded yet,
 * a coroutine polls each frame until it is recorded and then shows the button. OnDisable hides the
 * button when the lock is still closed and the precondition holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 重置按钮
/// </summary>
public class ComponentReset : MonoBehaviour
{
    public LockBase m_Lock;

    /// <summary>
    /// 需要前置操作
    /// </summary>
    public string m_NeedPreOperation;
    public bool isPop = true;

    private void OnEnable()
    {
        if (string.IsNullOrEmpty(m_NeedPreOperation)
            || GameDataManager.GetOperationData(m_NeedPreOperation))
        {
            if (!m_Lock.m_LockOpend)
            {
                if (isPop)
                {
                    UIRoot.Instance.ShowResetBtn(() =>
                    {
                        m_Lock.LockReset();
                    });
                }
                else
                {
                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowResetBtn(() =>
                    {
                        m_Lock.LockReset();
                    });
                }
            }
            else
            {
                // An already opened lock needs no reset, so the component switches itself off.
                enabled = false;
            }
        }
        else
        {
            StartCoroutine(ChargeCondition());
        }
    }

    private void OnDisable()
    {
        // Uses the same lock and precondition checks as OnEnable before hiding the button in the
        // matching place.
        if (!m_Lock.m_LockOpend)
        {
            if (string.IsNullOrEmpty(m_NeedPreOperation)
            || GameDataManager.GetOperationData(m_NeedPreOperation))
            {
                if(isPop)
                {
                    UIRoot.Instance.HideReset();
                }
                else
                {
                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideReset();
                }         
            }
        }
    }

    private IEnumerator ChargeCondition()
    {
        while (!GameDataManager.GetOperationData(m_NeedPreOperation))
        {
            yield return null;
        }

        // The lock is checked again after the wait, because it may have opened while the coroutine
        // was polling.
        if (!m_Lock.m_LockOpend)
        {
            if (isPop)
            {
                UIRoot.Instance.ShowResetBtn(() =>
                {
                    m_Lock.LockReset();
                });
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowResetBtn(() =>
                {
                    m_Lock.LockReset();
                });
            }          
        }
    }
}
