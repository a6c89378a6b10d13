/*
 * Polls m_Lock once per frame until it opens, then starts the m_ParagraphId chat with saving on
 * and disables itself. If the lock is already open when the component is enabled, it just disables
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 满足条件触发对话
/// 对话ID不对 会影响触发对话
/// </summary>
public class ComponentLockChat : MonoBehaviour
{
    public LockBase m_Lock;
    public string m_ParagraphId;

    private void OnEnable()
    {
        if(!m_Lock.m_LockOpend)
        {
            StartCoroutine(ChargeCondition());
        }
        else
        {
            enabled = false;
        }
    }

    private IEnumerator ChargeCondition()
    {
        while (!m_Lock.m_LockOpend)
        {
            yield return 0;
        }

        Window_Chat.ChargeStartChat(m_ParagraphId, (System.Action)null, true);
        enabled = false;
    }
}
