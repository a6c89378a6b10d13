/*
 * Runs a colour lock. Each trigger steps through m_Sprites, and a twin image in m_mainTriggers
 * mirrors it. The lock opens once every entry equals m_Key.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 银行保险柜12种颜色选择
/// </summary>
public class ColorPanel : LockSpriteBase
{
    public Image[] m_mainTriggers;//12种颜色按钮

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        for (int i = 0; i < m_mainTriggers.Length; i++)
        {
            m_mainTriggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {

        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // The value wraps around, so with 12 sprites, 11 becomes 0.
        m_MyKey[index] = (m_MyKey[index] += 1) % m_Sprites.Length;
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
        m_mainTriggers[index].sprite = m_Sprites[m_MyKey[index]];
        // The first mismatch returns early; LockOpen runs only when every entry matches.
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
