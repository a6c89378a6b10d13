/*
 * Runs coroutines for plain classes: delayed calls and named, stoppable coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            //销毁后(假null)重新创建
            if (m_Instance == null)
            {
                if (GameManager.Instance != null)
                    m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
                else
                    m_Instance = new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    /// <summary>
    /// 延时调用
    /// </summary>
    public void DelayStart(float seconds, Action callBack)
    {
        StartCoroutine(Delay(seconds, callBack));
    }

    private IEnumerator Delay(float seconds, Action callBack)
    {
        yield return new WaitForSeconds(seconds);
        if (callBack != null)
            callBack();
    }

    /// <summary>
    /// 添加具名协程, 同名的先停掉
    /// </summary>
    public void AddCoroutine(string name, IEnumerator routine)
    {
        RemoveCoroutine(name);
        m_Coroutines[name] = StartCoroutine(Run(name, routine));
    }

    public void RemoveCoroutine(string name)
    {
        Coroutine Co;
        if (m_Coroutines.TryGetValue(name, out Co))
        {
            m_Coroutines.Remove(name);
            if (Co != null)
                StopCoroutine(Co);
        }
    }

    // Steps the routine itself, so stopping it stops the whole coroutine (a yielded IEnumerator would run on its own)
    private IEnumerator Run(string name, IEnumerator routine)
    {
        while (routine.MoveNext())
            yield return routine.Current;
        m_Coroutines.Remove(name);
    }
}
