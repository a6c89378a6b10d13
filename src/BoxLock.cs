/*
 * Shows a text lock as already opened: on open every text holds its answer digit, and the open
 * object replaces the closed one. Closing replaces m_MyKey with a zeroed array the length of
 * m_Key.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 银行保险柜钥匙插入
/// </summary>
public class BoxLock : LockTextBase
{
    public GameObject m_openObject;//开的对象
    public GameObject m_closeObject; //关的对象

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Texts.Length; i++)
        {
            // m_Key needs at least as many entries as m_Texts.
            m_Texts[i].text = m_Key[i].ToString();
        }
        base.OpenInit();
        m_openObject.SetActive(true);
        m_closeObject.SetActive(false);
    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();

    }

    public override void LockOpen()
    {
        base.LockOpen();
        m_openObject.SetActive(true);
        m_closeObject.SetActive(false);
    }
}
