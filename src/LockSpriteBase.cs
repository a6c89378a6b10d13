/*
 * Lock whose triggers each step through m_Sprites; open when every trigger shows its m_Key sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger i shows m_Sprites[m_MyKey[i]], and m_Key holds the target sprite index of each trigger.
/// </summary>
public class LockSpriteBase : LockBase
{
    public Sprite[] m_Sprites;
    public int[] m_Key;
    public int[] m_MyKey;
    int[] m_InitKey;

    protected override void CloseInit()
    {
        // An unset or mismatched m_MyKey starts every trigger on sprite 0.
        if (m_MyKey == null || m_MyKey.Length != m_Key.Length)
            m_MyKey = new int[m_Key.Length];
        m_InitKey = (int[])m_MyKey.Clone();
        ShowKey(m_MyKey);
        base.CloseInit();
    }

    protected override void OpenInit()
    {
        m_MyKey = (int[])m_Key.Clone();
        ShowKey(m_Key);
        base.OpenInit();
    }

    protected void ShowKey(int[] key)
    {
        // With no sprites there is nothing to show, and the modulo below would divide by zero.
        if (m_Sprites.Length == 0)
            return;
        // The modulo wraps indices beyond the sprite count; for example, key 5 with 3 sprites
        // shows sprite 2.
        for (int i = 0; i < m_Triggers.Length && i < key.Length; i++)
            m_Triggers[i].sprite = m_Sprites[key[i] % m_Sprites.Length];
    }

    public override void Btn_TriggerClick(int index)
    {
        base.Btn_TriggerClick(index);
        // Example: with 3 sprites, index 2 wraps to 0.
        m_MyKey[index] = (m_MyKey[index] + 1) % m_Sprites.Length;
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
        OpenOnKey(m_MyKey, m_Key);
    }

    public override void LockOpen()
    {
        // Skipping also reaches LockOpen, so the triggers are made to show the answer.
        m_MyKey = (int[])m_Key.Clone();
        ShowKey(m_Key);
        base.LockOpen();
    }

    public override void LockReset()
    {
        // A lock that started open never set m_InitKey, so reset does nothing.
        if (m_InitKey == null)
            return;
        m_MyKey = (int[])m_InitKey.Clone();
        ShowKey(m_MyKey);
    }
}
