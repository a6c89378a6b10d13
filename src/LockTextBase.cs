/*
 * Implements a rolling-digit combination lock: each trigger click advances its digit by one,
 * wrapping at m_MaxKey. The lock opens once every digit equals m_Key at the same index. OpenInit
 * shows the solved combination on the labels, and CloseInit starts every digit at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LockTextBase : LockBase {

    public Text[] m_Texts;
    public int[] m_Key;
    protected int[] m_MyKey;
    public int m_MaxKey = 10;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].text = m_Key[i].ToString();
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
      
        // A new int array is all zeros, which is the starting combination; its length follows
        // m_Key, so m_Key, m_Texts and the triggers must line up.
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();
    }
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        m_MyKey[index]++;
        // Wrap example: with m_MaxKey 10, a 9 becomes 10 and then 0.
        m_MyKey[index] = m_MyKey[index] % m_MaxKey;
        m_Texts[index].text = m_MyKey[index].ToString();
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }
}
