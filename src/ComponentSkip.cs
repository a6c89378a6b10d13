/*
 * Offers a skip button for m_Lock while the lock is closed, passing m_Num to the button. The
 * button is shown through UIRoot when isPop is set, or through Window_Common otherwise, and
 * pressing it calls LockOpen on the lock. If m_NeedPreOperation names an operation GameDataManager
 * has not recorded yet, a coroutine waits frame by frame for it before showing the button.
 * OnDisable hides the button while the lock is still closed and the precondition holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 引导按钮
/// </summary>
public class ComponentSkip : MonoBehaviour
{
    public LockBase m_Lock;

    /// <summary>
    /// 需要前置操作
    /// </summary>
    public string m_NeedPreOperation;

    public int m_Num=1;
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
                    UIRoot.Instance.ShowSkipBtn(m_Num, () =>
                    {
                        m_Lock.LockOpen();
                        // The button is hidden right after the lock opens, in the same place it
                        // was shown.
                        UIRoot.Instance.HideSkipBtn();
                    });
                }
                else {
                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_Num, () =>
                    {
                        m_Lock.LockOpen();
                        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
                    });
                }  
            }
            else
            {
                // There is nothing to skip when the lock is already open, so the component
                // disables itself.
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
        if(!m_Lock.m_LockOpend)
        {
            if (string.IsNullOrEmpty(m_NeedPreOperation)
            || GameDataManager.GetOperationData(m_NeedPreOperation))
            {
                if (isPop)
                {
                    UIRoot.Instance.HideSkipBtn();
                }
                else
                {
                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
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

        // The lock is checked again after waiting, since it may have opened in the meantime.
        if (!m_Lock.m_LockOpend)
        {
            if (isPop)
            {
                UIRoot.Instance.ShowSkipBtn(m_Num,() =>
                {
                m_Lock.LockOpen();
                });
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_Num,() =>
                {
                    m_Lock.LockOpen();
                });
            }        
        }
    }
}
